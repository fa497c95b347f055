/*
 * Bindable item with a name, a default name, a temperature and an array of nullable values. Name,
 * DefaultName and Temp raise Caliburn.Micro change notifications on every set, even for an
 * unchanged value. Time does not, so views bound to it are not told when the array or its elements
 * change.
 */
using Caliburn.Micro;

namespace dcch30_gost5_5_2007.Code
{
    public class BoilingPointAlkanes : PropertyChangedBase
    {
        private string _name;
        private string _defaultName;
        private double _temp;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyOfPropertyChange(() => Name);
            }
        }

        public string DefaultName
        {
            get { return _defaultName; }
            set
            {
                _defaultName = value;
                NotifyOfPropertyChange(() => DefaultName);
            }
        }

        public double Temp
        {
            get { return _temp; }
            set
            {
                _temp = value;
                NotifyOfPropertyChange(() => Temp);
            }
        }

        /// <summary>
        /// Объемное содержание в процентах
        /// </summary>
        public double?[] Time { get; set; }
    }
}
