/*
 * Result container for DcInitialItemC1C5 rows: error flag, result text, the rows, a pair count, a
 * ConcentrationSum array and AverageSum. Its members match the C6C44 holders, but it is a separate
 * type.
 */
namespace dcch30_gost5_5_2007.Calc
{
    using dcch30_gost5_5_2007.Code;
    using System.Collections.Generic;
    
    
    public class DcCheckC1C5
    {
        public bool HasError
        {
            get;
            set;
        }
        
        public string Result
        {
            get;
            set;
        }
        
        public System.Collections.Generic.List<dcch30_gost5_5_2007.Code.DcInitialItemC1C5> Items
        {
            get;
            set;
        }

        public int CountPair { get; set; }

        public double[] ConcentrationSum { get; set; }

        public double AverageSum { get; set; }
    }
}
