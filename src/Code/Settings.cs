/*
 * Holds the report rounding digit count as a bindable property that raises change notification
 * whenever it is set.
 */
using Caliburn.Micro;

namespace dcch30_gost5_5_2007.Code
{
    public class Settings : PropertyChangedBase
    {
        private int _roundCount;
        public int RoundCount
        {
            get { return _roundCount; }
            set
            {
                _roundCount = value;
                NotifyOfPropertyChange("RoundCount");
            }
        }
    }
}
