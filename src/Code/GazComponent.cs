using Caliburn.Micro;

namespace dcch30_gost5_5_2007.Code
{
    /// <summary>
    /// A component of the gas or the condensate; Name is the peak comment it is matched by.
    /// </summary>
    public class GazComponent : PropertyChangedBase
    {
        public enum GazType
        {
            N2,
            O2,
            CO2,
            H2S,
            C1,
            C1C5,
            C6,
            C7
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyOfPropertyChange(() => Name);
            }
        }

        public string DefaultName { get; set; }
        public double MolarMass { get; set; }
        public GazType Type { get; set; }
    }
}
