/*
 * Holds a report's header as plain settable properties with no logic or checks; Docs carries the
 * opened chromatogram documents, each with its role and its selection tick.
 */
using System.Collections.Generic;
using dcch30_gost5_5_2007.Code;

namespace dcch30_gost5_5_2007.Calc
{
    /// <summary>
    /// The report header: the sample's data entered in the main window.
    /// </summary>
    public class CalcInfo
    {
        public string AnalysisDate { get; set; }
        public string SelectionDate { get; set; }
        public string Field { get; set; }
        public string Customer { get; set; }
        /// <summary>
        /// Any sequence can be assigned; nothing here copies it or checks it for null.
        /// </summary>
        public IEnumerable<Doc> Docs { get; set; }
        public double Mdc { get; set; }
        public string RegistrationNumber { get; set; }
        public string SelectionPlace { get; set; }
        public string SumplerNumber { get; set; }
        public double Vgd { get; set; }
        public string Operator { get; set; }
    }
}
