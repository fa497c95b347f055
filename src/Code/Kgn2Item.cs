namespace dcch30_gost5_5_2007.Code
{
    /// <summary>
    /// A row of the KGN composition from the gas and condensate shares.
    /// </summary>
    public class Kgn2Item
    {
        public string Name { get; set; }
        public double MolarMass { get; set; }
        public double Cigd { get; set; }
        public double Xigd { get; set; }
        public double Migd { get; set; }
        public double Xidc { get; set; }
        public double Midc { get; set; }
        public double Cidc { get; set; }
    }
}
