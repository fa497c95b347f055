/*
 * Result container for Kgn4Item rows holding an error flag, a result text and two totals, SumCidc
 * and SumFikgn, which default to zero until assigned.
 */
namespace dcch30_gost5_5_2007.Calc
{
    using dcch30_gost5_5_2007.Code;
    using System.Collections.Generic;
    
    
    public class Kgn4Calc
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
        
        public System.Collections.Generic.List<dcch30_gost5_5_2007.Code.Kgn4Item> Items
        {
            get;
            set;
        }
        
        public double SumCidc
        {
            get;
            set;
        }
        
        public double SumFikgn
        {
            get;
            set;
        }
    }
}
