namespace dcch30_gost5_5_2007.Calc
{
    /// <summary>
    /// The model of the error report.
    /// </summary>
    public class Error
    {
        public string Message { get; set; }
    }
}
