namespace dcch30_gost5_5_2007.Code
{
    /// <summary>
    /// A row of the degassing gas composition.
    /// </summary>
    public class GdItem
    {
        public string Name { get; set; }
        public double MolarMass { get; set; }
        public double AverageC { get; set; }
        public double Vigd { get; set; }
        public double Yi { get; set; }
        public double Xigd { get; set; }
        public double Migd { get; set; }
    }
}
