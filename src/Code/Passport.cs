/*
 * Reads a chromatogram's passport (sample, method, column, eluent, reagent and timing metadata)
 * from an OpenMcdf compound-file stream. The whole stream is copied into memory and read with no
 * field tags, so every field depends on the exact byte order the writer used. The first two uint
 * values, a signature and a layout version, are checked first. The version then decides which
 * trailing fields are present: Station from version 2, and Noise and ZeroDrift from version 3.
 */
using System;
using System.IO;
using System.Text;
using OpenMcdf;

namespace dcch30_gost5_5_2007.Code
{
    public class Passport
    {
        /// <summary>
        /// Read rejects a stream unless its first uint equals Signature; Version is the newest
        /// layout it accepts, and older layouts are read with fewer trailing fields.
        /// </summary>
        private const uint Signature = 0xE04561CC;
        private const uint Version = 3;

        public string Sample1 { get; set; }
        public string Sample2 { get; set; }
        public string Queue { get; set; }
        public string Detector { get; set; }
        public string Method { get; set; }
        public string Eluent { get; set; }
        public string Reagent { get; set; }
        public string Operator { get; set; }
        public string ChrmName { get; set; }
        public string FileName { get; set; }
        public string Place { get; set; }
        public string Column { get; set; }
        public int NumInSeria { get; set; }
        public int Graduation { get; set; }
        public int Viala { get; set; }
        public int Number { get; set; }
        public int Annamber { get; set; }
        public double Volume { get; set; }
        public double Dilution { get; set; }
        public double Norm { get; set; }
        public double Duration { get; set; }
        public double Size { get; set; }
        public double Diamiter { get; set; }
        public double Length { get; set; }
        public double Time { get; set; }
        public double EluentFlow { get; set; }
        public double EluentTemperature { get; set; }
        public double EluentPressuer { get; set; }
        public double ReagentFlow { get; set; }
        public double ReagentTemperature { get; set; }
        public double ReagentPressuer { get; set; }

        public string Station { get; set; }

        public double Noise { get; set; }
        public double ZeroDrift { get; set; }

        public DateTime Date { get; set; }
        public DateTime AnDate { get; set; }
        public string Comment { get; set; }

        public void Read(ICFStream cfStream)
        {
            var m = new MemoryStream(cfStream.GetData());
            // ReadString expects a 7-bit-encoded length prefix before each string's bytes, which
            // are decoded with Encoding.Default; a reordered or skipped read shifts every later
            // field.
            var stream = new BinaryReader(m, Encoding.Default);
            var sign = stream.ReadUInt32();
            var ver = stream.ReadUInt32();
            // Any version from 0 through 3 passes if the signature matches; only a newer version
            // is refused.
            if (sign != Signature || ver > Version) throw new Exception("Signature or version is bad");
            Sample1 = stream.ReadString();
            Sample2 = stream.ReadString();
            Volume = stream.ReadDouble();
            Dilution = stream.ReadDouble();
            Norm = stream.ReadDouble();
            // The date is stored as unsigned seconds since 1970-01-01 UTC, so 86400 gives
            // 1970-01-02 00:00 UTC, which is then shifted to the machine's local time zone.
            Date = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(stream.ReadUInt32())
                .ToLocalTime();
            Place = stream.ReadString();
            Method = stream.ReadString();
            Duration = stream.ReadDouble();
            Viala = stream.ReadInt32();
            NumInSeria = stream.ReadInt32();
            Graduation = stream.ReadInt32();
            Operator = stream.ReadString();
            Detector = stream.ReadString();
            Column = stream.ReadString();
            Number = stream.ReadInt32();
            Size = stream.ReadDouble();
            Diamiter = stream.ReadDouble();
            Length = stream.ReadDouble();
            Time = stream.ReadDouble();
            Eluent = stream.ReadString();
            EluentFlow = stream.ReadDouble();
            EluentPressuer = stream.ReadDouble();
            EluentTemperature = stream.ReadDouble();
            Reagent = stream.ReadString();
            ReagentFlow = stream.ReadDouble();
            ReagentPressuer = stream.ReadDouble();
            ReagentTemperature = stream.ReadDouble();
            // AnDate uses the same unsigned Unix-seconds encoding and the same local-time
            // conversion as Date.
            AnDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(stream.ReadUInt32())
                .ToLocalTime();
            Annamber = stream.ReadInt32();
            Queue = stream.ReadString();
            Comment = stream.ReadString();
            // Before version 2 there is no Station field, and Station keeps its previous value,
            // which is null on a new instance.
            if (ver >= 2) Station = stream.ReadString();
            // Before version 3 Noise and ZeroDrift are not read and stay 0 on a new instance.
            if (ver >= 3)
            {
                Noise = stream.ReadDouble();
                ZeroDrift = stream.ReadDouble();
            }
        }
    }
}
