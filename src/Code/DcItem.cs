namespace dcch30_gost5_5_2007.Code
{
    /// <summary>
    /// A row of the degassed condensate composition.
    /// </summary>
    public class DcItem
    {
        public string Name { get; set; }
        public double MolarMass { get; set; }
        public double AverageC { get; set; }
        public double Midc { get; set; }
        public double Ni { get; set; }
        public double Cic { get; set; }
        public double Vidc { get; set; }
    }
}
