using Caliburn.Micro;

namespace dcch30_gost5_5_2007.Code
{
    /// <summary>
    /// An opened chromatogram file with the role it was opened under; IsSelected is its tick in
    /// the main window's list.
    /// </summary>
    public class Doc : PropertyChangedBase
    {
        public enum DocType
        {
            Calib,
            GazChromotogramm1,
            GazChromotogramm2,
            GazChromotogramm3,
            WatC1,
            WatC61,
            WatC62,
            WatC63
        }

        private bool _isSelected;

        public Chromatogram Chromatogram { get; set; }
        public string FileName { get; set; }
        public DocType Type { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyOfPropertyChange(() => IsSelected);
            }
        }
    }
}
