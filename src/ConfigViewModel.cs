/*
 * Configuration screen that binds to the alkane boiling points, gas components, settings, customer
 * names and place names handed in by its creator. It adds or removes the text typed into
 * CurrentCustomer or CurrentPlace in the matching list.
 */
using System.Collections.ObjectModel;
using Caliburn.Micro;
using dcch30_gost5_5_2007.Code;

namespace dcch30_gost5_5_2007
{
    class ConfigViewModel : Screen
    {
        public ObservableCollection<BoilingPointAlkanes> BoilingPoints { get; set; }
        public ObservableCollection<GazComponent> GazComponents { get; set; }
        public Settings Settings { get; set; }

        public ObservableCollection<string> Customers { get; set; }
        public ObservableCollection<string> Places { get; set; }

        public string CurrentCustomer { get; set; }
        public string CurrentPlace { get; set; }

        public ConfigViewModel(ObservableCollection<BoilingPointAlkanes> boilingPoints,
            ObservableCollection<GazComponent> gazComponents, Settings settings, ObservableCollection<string> customers, ObservableCollection<string> places)
        {
            DisplayName = "Конфигурация";
            // The constructor keeps the caller's collection references, so every addition or
            // removal made here is visible to the creator's lists.
            BoilingPoints = boilingPoints;
            GazComponents = gazComponents;
            Settings = settings;
            Customers = customers;
            Places = places;
        }

        public void AddCustomer()
        {
            if (string.IsNullOrEmpty(CurrentCustomer)) return;
            // Empty names and names already present are ignored, and the comparison is exact and
            // case-sensitive.
            if (Customers.Contains(CurrentCustomer)) return;
            Customers.Add(CurrentCustomer);
        }

        public void RemoveCustomer()
        {
            if (string.IsNullOrEmpty(CurrentCustomer)) return;
            // Removing a name that is not in the list does nothing.
            Customers.Remove(CurrentCustomer);
        }

        public void AddPlace()
        {
            if (string.IsNullOrEmpty(CurrentPlace)) return;
            if (Places.Contains(CurrentPlace)) return;
            Places.Add(CurrentPlace);
        }

        public void RemovePlace()
        {
            if (string.IsNullOrEmpty(CurrentPlace)) return;
            Places.Remove(CurrentPlace);
        }
    }
}
