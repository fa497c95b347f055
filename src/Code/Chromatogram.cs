using OpenMcdf;

namespace dcch30_gost5_5_2007.Code
{
    /// <summary>
    /// One .stg file: a compound file whose root storage holds the Passport, Data and Peaks
    /// streams.
    /// </summary>
    public class Chromatogram
    {
        public Passport Passport { get; private set; }
        public PeeksTable Peaks { get; private set; }
        public Lattice Data { get; private set; }

        public Chromatogram()
        {
            Passport = new Passport();
            Peaks = new PeeksTable();
            Data = new Lattice();
        }

        public void ReadPassport(string path)
        {
            using (var file = new CompoundFile(path))
            {
                Passport.Read(file.GetStream("Passport"));
            }
        }

        /// <summary>
        /// The signal is read before the peak table, which computes each peak's time, height and
        /// area from it.
        /// </summary>
        public void ReadAll(string path)
        {
            using (var file = new CompoundFile(path))
            {
                Passport.Read(file.GetStream("Passport"));
                Data.Read(file.GetStream("Data"));
                Peaks.Clear();
                Peaks.SetData(Data);
                Peaks.Read(file.GetStream("Peaks"));
            }
        }
    }
}
