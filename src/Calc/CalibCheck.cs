/*
 * Carries an error flag, a result text and a list of CalibItem rows, with no logic of its own.
 */
using dcch30_gost5_5_2007.Code;
using System.Collections.Generic;

namespace dcch30_gost5_5_2007.Calc
{
    public class CalibCheck
    {
        public bool HasError { get; set; }

        public string Result { get; set; }

        public List<CalibItem> Items { get; set; }
    }
}
