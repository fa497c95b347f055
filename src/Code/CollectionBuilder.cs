/*
 * Builds new observable lists of defaults on each call. One list has 40 alkanes with boiling
 * points. The other has 24 gas components: four fixed gases, the nine light components listed
 * twice under two types, then hexanes and heptanes. Every entry starts with Name equal to
 * DefaultName, so a renamed Name can still be told from its default.
 */
using System.Collections.ObjectModel;

namespace dcch30_gost5_5_2007.Code
{
    /// <summary>
    /// The built-in lists in a fixed order: saved names are applied to them by position.
    /// </summary>
    public static class CollectionBuilder
    {
        /// <summary>
        /// Normal boiling points, °C, of the n-alkanes C5H12 to C44H90.
        /// </summary>
        private static readonly double[] AlkaneTemps =
        {
            36.1, 68.7, 98.4, 125.7, 150.8, 174.1, 195.9, 216.3, 235.4, 253.5,
            270.6, 286.8, 302.0, 316.3, 329.9, 343.0, 356.5, 368.6, 380.0, 391.3,
            402.0, 412.2, 422.0, 431.6, 440.8, 449.7, 458.0, 467.0, 474.0, 481.0,
            489.0, 496.0, 503.0, 509.0, 516.0, 522.0, 528.0, 534.0, 540.0, 545.0
        };

        /// <summary>
        /// Paired by index with LightMasses, so both arrays must keep the same length and order; a
        /// shorter mass array would make BuildGazComponent throw.
        /// </summary>
        private static readonly string[] LightNames =
        {
            "Метан", "Этан", "Пропан", "изо-Бутан", "н-Бутан", "нео-Пентан", "изо-Пентан", "н-Пентан", "Циклопентан"
        };

        private static readonly double[] LightMasses = { 16.043, 30.07, 44.097, 58.123, 58.123, 72.15, 72.15, 72.15, 70.134 };

        public static ObservableCollection<BoilingPointAlkanes> BuildBoilingPointAlkanes()
        {
            var result = new ObservableCollection<BoilingPointAlkanes>();
            for (int i = 0; i < AlkaneTemps.Length; i++)
            {
                // The formula CnH2n+2 is derived from the index; for example, i = 0 gives carbon
                // 5, the name C5H12 and 36.1 °C.
                var carbon = i + 5;
                var name = string.Format("C{0}H{1}", carbon, 2 * carbon + 2);
                result.Add(new BoilingPointAlkanes { DefaultName = name, Name = name, Temp = AlkaneTemps[i] });
            }
            return result;
        }

        public static ObservableCollection<GazComponent> BuildGazComponent()
        {
            var result = new ObservableCollection<GazComponent>
            {
                Component("Азот", 28.013, GazComponent.GazType.N2),
                Component("Кислород", 31.999, GazComponent.GazType.O2),
                Component("Диоксид углерода", 44.01, GazComponent.GazType.CO2),
                Component("Сероводород", 34.082, GazComponent.GazType.H2S)
            };
            // The nine light components are added twice, first typed C1 and then C1C5. This puts
            // them at zero-based positions 4 to 12 and 13 to 21, after the four fixed gases and
            // before the two heavier groups.
            foreach (var type in new[] { GazComponent.GazType.C1, GazComponent.GazType.C1C5 })
            {
                for (int i = 0; i < LightNames.Length; i++)
                {
                    result.Add(Component(LightNames[i], LightMasses[i], type));
                }
            }
            result.Add(Component("Гексаны", 86.177, GazComponent.GazType.C6));
            result.Add(Component("Гептаны", 100.204, GazComponent.GazType.C7));
            return result;
        }

        private static GazComponent Component(string name, double molarMass, GazComponent.GazType type)
        {
            return new GazComponent { DefaultName = name, Name = name, MolarMass = molarMass, Type = type };
        }
    }
}
