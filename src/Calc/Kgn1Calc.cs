/*
 * Result container for Kgn1Item rows with an error flag, a result text and four totals: SumV,
 * SumC, SumM and SumX. No member computes anything; the totals hold whatever the filling code
 * assigns and default to zero, while Items stays null until set.
 */
namespace dcch30_gost5_5_2007.Calc
{
    using dcch30_gost5_5_2007.Code;
    using System.Collections.Generic;
    
    
    public class Kgn1Calc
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
        
        public System.Collections.Generic.List<dcch30_gost5_5_2007.Code.Kgn1Item> Items
        {
            get;
            set;
        }
        
        public double SumV
        {
            get;
            set;
        }
        
        public double SumC
        {
            get;
            set;
        }
        
        public double SumM
        {
            get;
            set;
        }
        
        public double SumX
        {
            get;
            set;
        }
    }
}
