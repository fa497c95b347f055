/*
 * Holds an error flag, a result text and the table as WPF Point pairs.
 */
using System.Collections.Generic;
using System.Windows;

namespace dcch30_gost5_5_2007.Calc
{
    public class DistTableCheck
    {
        public bool HasError { get; set; }
        public string Result { get; set; }
        public List<Point> Items { get; set; }
    }
}
