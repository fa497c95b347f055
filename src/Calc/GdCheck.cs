/*
 * Result of a check over GdInitialItem rows, shaped like the Dc check holders: error flag, result
 * text, pair count, ConcentrationSum array and AverageSum.
 */
using dcch30_gost5_5_2007.Code;
using System.Collections.Generic;

namespace dcch30_gost5_5_2007.Calc
{
    public class GdCheck
    {
        public List<GdInitialItem> Items { get; set; }
        public bool HasError { get; set; }
        public string Result { get; set; }
        public int CountPair { get; set; }
        public double[] ConcentrationSum { get; set; }
        public double AverageSum { get; set; }
    }
}
