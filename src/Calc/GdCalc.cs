/*
 * Data holder for a calculation over GdItem rows: the rows, an error flag and a result text, plus
 * the aggregates YiSum, AverageCSum, VigdSum, XigdSum, MigdSum and Pgd. It has no behaviour; the
 * double values read as zero and Items as null until the filling code sets them.
 */
namespace dcch30_gost5_5_2007.Calc
{
    using dcch30_gost5_5_2007.Code;
    using System.Collections.Generic;
    
    
    public class GdCalc
    {
        
        public System.Collections.Generic.List<dcch30_gost5_5_2007.Code.GdItem> Items
        {
            get;
            set;
        }
        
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
        
        public double YiSum
        {
            get;
            set;
        }
        
        public double AverageCSum
        {
            get;
            set;
        }
        
        public double VigdSum
        {
            get;
            set;
        }
        
        public double XigdSum
        {
            get;
            set;
        }
        
        public double MigdSum
        {
            get;
            set;
        }
        
        public double Pgd
        {
            get;
            set;
        }
    }
}
