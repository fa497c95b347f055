namespace dcch30_gost5_5_2007.Code
{
    /// <summary>
    /// A row of the KGN composition joined from the gas and condensate rows.
    /// </summary>
    public class Kgn1Item
    {
        public string Name { get; set; }
        public double Vikgn { get; set; }
        public double Mikgn { get; set; }
        public double Cikgn { get; set; }
        public double Xikgn { get; set; }
        public double Dikgn { get; set; }

        /// <summary>
        /// The relative uncertainty, in %, of a mass fraction x.
        /// </summary>
        public static double CalcDelta(double x)
        {
            if (x < 0.01) return 50;
            if (x < 0.1) return 25;
            if (x < 1) return 10;
            if (x < 10) return 5;
            return 2;
        }
    }
}
