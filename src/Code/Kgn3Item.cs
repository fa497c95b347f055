namespace dcch30_gost5_5_2007.Code
{
    /// <summary>
    /// A row of the KGN composition on the 1000-unit basis.
    /// </summary>
    public class Kgn3Item
    {
        public string Name { get; set; }
        public double MolarMass { get; set; }
        public double Mikgn { get; set; }
        public double Xikgn { get; set; }
        public double Ni { get; set; }
        public double Cikgn { get; set; }
        public double Dikgn { get; set; }

        public static double CalcDelta(double x)
        {
            return Kgn1Item.CalcDelta(x);
        }
    }
}
