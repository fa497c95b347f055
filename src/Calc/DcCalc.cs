/*
 * Plain result container with no logic: an error flag, a result text, the DcItem rows and one
 * figure, Mavdc. All members are auto-properties, so Items is null until a caller assigns it.
 */
namespace dcch30_gost5_5_2007.Calc
{
    using dcch30_gost5_5_2007.Code;
    using System.Collections.Generic;
    
    
    public class DcCalc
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
        
        public System.Collections.Generic.List<dcch30_gost5_5_2007.Code.DcItem> Items
        {
            get;
            set;
        }
        
        public double Mavdc
        {
            get;
            set;
        }
    }
}
