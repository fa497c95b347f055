/*
 * Result container for a calculation over Kgn2Item rows. Besides the error flag and result text,
 * it carries seven sums, SumCigd through SumCigdMi, and the two figures Gf1 and Gf2. Nothing is
 * derived here; every value is assigned by the code that fills the object.
 */
namespace dcch30_gost5_5_2007.Calc
{
    using dcch30_gost5_5_2007.Code;
    using System.Collections.Generic;
    
    
    public class Kgn2Calc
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
        
        public System.Collections.Generic.List<dcch30_gost5_5_2007.Code.Kgn2Item> Items
        {
            get;
            set;
        }
        
        public double SumCigd
        {
            get;
            set;
        }
        
        public double SumXigd
        {
            get;
            set;
        }
        
        public double SumMigd
        {
            get;
            set;
        }
        
        public double SumXidc
        {
            get;
            set;
        }
        
        public double SumMidc
        {
            get;
            set;
        }
        
        public double SumCidc
        {
            get;
            set;
        }
        
        public double SumCigdMi
        {
            get;
            set;
        }
        
        public double Gf1
        {
            get;
            set;
        }
        
        public double Gf2
        {
            get;
            set;
        }
        
        /// <summary>
        /// A second Kgn2Item list, separate from Items. This class creates neither list, so both
        /// are null until assigned.
        /// </summary>
        public System.Collections.Generic.List<dcch30_gost5_5_2007.Code.Kgn2Item> SumItems
        {
            get;
            set;
        }
    }
}
