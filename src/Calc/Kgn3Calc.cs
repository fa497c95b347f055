/*
 * Result container for Kgn3Item rows: error flag, result text, the sums SumMikgn, SumCikgn and
 * SumXikgn, a Mavg figure and a second row list, SumItems. Like the other Calc holders, it has
 * only auto-properties.
 */
namespace dcch30_gost5_5_2007.Calc
{
    using dcch30_gost5_5_2007.Code;
    using System.Collections.Generic;
    
    
    public class Kgn3Calc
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
        
        public System.Collections.Generic.List<dcch30_gost5_5_2007.Code.Kgn3Item> Items
        {
            get;
            set;
        }
        
        public double SumMikgn
        {
            get;
            set;
        }
        
        public double SumCikgn
        {
            get;
            set;
        }
        
        public double SumXikgn
        {
            get;
            set;
        }
        
        /// <summary>
        /// Independent of Items; both lists are null until the filling code assigns them.
        /// </summary>
        public System.Collections.Generic.List<dcch30_gost5_5_2007.Code.Kgn3Item> SumItems
        {
            get;
            set;
        }
        
        public double Mavg
        {
            get;
            set;
        }
    }
}
