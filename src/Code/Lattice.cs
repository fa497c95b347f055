using System;
using System.IO;
using OpenMcdf;

namespace dcch30_gost5_5_2007.Code
{
    /// <summary>
    /// The sampled signal of a chromatogram: sample n lies at T0 + n*Dt minutes.
    /// </summary>
    public class Lattice
    {
        public double T0 { get; set; }
        public double Dt { get; set; }
        public double[] DataArray { get; set; }

        public Lattice()
        {
            DataArray = new double[0];
        }

        public double this[int n]
        {
            get { return DataArray[n]; }
        }

        /// <summary>
        /// The signal at time t, linear between samples and held at the first or last sample
        /// outside them.
        /// </summary>
        public double this[double t]
        {
            get
            {
                var x = (t - T0) / Dt;
                if (x <= 0) return DataArray[0];
                var last = DataArray.Length - 1;
                if (x >= last) return DataArray[last];
                var n = (int) Math.Floor(x);
                return Approx(t, GetTime(n), GetTime(n + 1), DataArray[n], DataArray[n + 1]);
            }
        }

        public double GetTime(int n)
        {
            return T0 + n * Dt;
        }

        /// <summary>
        /// The straight line through (t1, h1) and (t2, h2), at t.
        /// </summary>
        public static double Approx(double t, double t1, double t2, double h1, double h2)
        {
            return h1 + (h2 - h1) * (t - t1) / (t2 - t1);
        }

        /// <summary>
        /// T0 (double), Dt (double), the sample count (int32), then the samples (double each).
        /// </summary>
        public void Read(ICFStream cfStream)
        {
            var stream = new BinaryReader(new MemoryStream(cfStream.GetData()));
            T0 = stream.ReadDouble();
            Dt = stream.ReadDouble();
            var count = stream.ReadInt32();
            DataArray = new double[count];
            for (int i = 0; i < count; i++)
            {
                DataArray[i] = stream.ReadDouble();
            }
        }
    }
}
