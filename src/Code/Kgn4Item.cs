namespace dcch30_gost5_5_2007.Code
{
    /// <summary>
    /// A row of the KGN fraction table.
    /// </summary>
    public class Kgn4Item
    {
        public string Name { get; set; }
        public double Cidc { get; set; }
        public double Fikgn { get; set; }
        public double Dikgn { get; set; }

        public static double CalcDelta(double x)
        {
            return Kgn1Item.CalcDelta(x);
        }
    }
}
