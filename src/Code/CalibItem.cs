namespace dcch30_gost5_5_2007.Code
{
    /// <summary>
    /// A component's calibration factors from two runs and whether they agree.
    /// </summary>
    public class CalibItem
    {
        public string Name { get; set; }
        public double K1 { get; set; }
        public double K2 { get; set; }
        public double Kavg { get; set; }
        public double Delt { get; set; }
        public double Limit { get; set; }
        public bool Grade { get; set; }

        /// <summary>
        /// The allowed spread of two calibration factors, in %, at concentration c.
        /// </summary>
        public static double GetLimit(double c)
        {
            if (c < 0.1) return 10;
            if (c < 1) return 5;
            if (c < 10) return 3;
            return 2;
        }
    }
}
