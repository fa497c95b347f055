/*
 * Two result holders for checks over DcInitialItemC6C44 rows. Each carries an error flag, a result
 * text, the rows, a pair count, a ConcentrationSum array and an AverageSum, with no logic of its
 * own.
 */
namespace dcch30_gost5_5_2007.Calc
{
    using dcch30_gost5_5_2007.Code;
    using System.Collections.Generic;
    
    
    public class DcCheckC6C44Group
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
        
        public System.Collections.Generic.List<dcch30_gost5_5_2007.Code.DcInitialItemC6C44> Items
        {
            get;
            set;
        }

        public int CountPair { get; set; }

        public double[] ConcentrationSum { get; set; }

        public double AverageSum { get; set; }
    }
    
    /// <summary>
    /// Same members as DcCheckC6C44Group, but a separate type with no shared base, so code that
    /// fills one cannot take the other.
    /// </summary>
    public class DcCheckC6C44Frac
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
        
        public System.Collections.Generic.List<dcch30_gost5_5_2007.Code.DcInitialItemC6C44> Items
        {
            get;
            set;
        }

        public int CountPair { get; set; }

        public double[] ConcentrationSum { get; set; }

        public double AverageSum { get; set; }
    }
}
