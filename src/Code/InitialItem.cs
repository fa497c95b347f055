namespace dcch30_gost5_5_2007.Code
{
    /// <summary>
    /// A component's concentrations in parallel runs and whether their spread is within
    /// tolerance.
    /// </summary>
    public abstract class InitialItem
    {
        /// <summary>
        /// The critical range factor of three results over that of two.
        /// </summary>
        protected const double ThreeRunsFactor = 3.3 / 2.8;

        public string Name { get; set; }
        public double MolarMass { get; set; }
        public double[] Concentration { get; set; }
        public double AverageC { get; set; }
        public double Convergence { get; set; }
        public double Tolerance { get; set; }
        public bool True { get; set; }

        protected static double ForRuns(int countPair, double tolerance)
        {
            return countPair == 3 ? tolerance * ThreeRunsFactor : tolerance;
        }
    }

    public class GdInitialItem : InitialItem
    {
        /// <summary>
        /// The allowed spread of parallel runs, in % of their mean.
        /// </summary>
        public static double CalcTolerance(int countPair, double averageC)
        {
            double tolerance;
            if (averageC < 0.01) tolerance = 30;
            else if (averageC < 0.1) tolerance = 20;
            else if (averageC < 1) tolerance = 10;
            else if (averageC < 10) tolerance = 5;
            else if (averageC < 50) tolerance = 2;
            else tolerance = 1;
            return ForRuns(countPair, tolerance);
        }
    }

    public class DcInitialItemC1C5 : InitialItem
    {
        /// <summary>
        /// The allowed absolute difference of parallel runs.
        /// </summary>
        public static double CalcTolerance(int countPair, double averageC)
        {
            double tolerance;
            if (averageC < 0.1) tolerance = 0.02;
            else if (averageC < 1) tolerance = 0.1;
            else if (averageC < 5) tolerance = 0.3;
            else tolerance = 0.5;
            return ForRuns(countPair, tolerance);
        }
    }

    public class DcInitialItemC6C44 : InitialItem
    {
        /// <summary>
        /// The allowed spread of parallel runs, in % of their mean.
        /// </summary>
        public static double CalcTolerance(int countPair, double averageC)
        {
            double tolerance;
            if (averageC < 0.1) tolerance = 30;
            else if (averageC < 1) tolerance = 15;
            else if (averageC < 5) tolerance = 8;
            else tolerance = 5;
            return ForRuns(countPair, tolerance);
        }
    }
}
