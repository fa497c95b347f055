/*
 * Models one chromatogram peak between its Front and Back edge times, with baseline heights at
 * both edges and a computed time, height and area. Serialize fills the edges, comment,
 * concentration and the Right link from one binary record. Right and Left hold indexes of
 * neighbouring peaks in the same table, with -1 meaning none. A linked peak must get its baseline
 * from SetBaseLine before SetProperties runs, while an unlinked peak takes its baseline from the
 * data at its own edges. SetProperties reads the sampled signal through Lattice, both by time and
 * by sample index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace dcch30_gost5_5_2007.Code
{
    public class Peak
    {
        public enum PeekType
        {
            PtNormal,
            PtRider,
            PtGroup
        } ;

        public enum Edges
        {
            NoEdge,
            Front,
            Back,
            Automark,
            AutomarkEndgroup
        } ;

        public const string DopParIndexes = "Индекс";
        public string Comment { get; set; }
        public double Concent { get; set; }
        public double Time { get; private set; }
        public double Area { get; private set; }
        public double Height { get; private set; }
        public int Number { get; set; }
        public bool Fiducial { get; set; }
        public int Flags { get; set; }
        public bool BeginGroup { get; set; }
        public int Left { get; set; }
        public int Right { get; set; }
        public double BackHeight { get; private set; }
        public double FrontHeight { get; private set; }
        public double Front { get; set; }
        public double Back { get; set; }


        /// <summary>
        /// Width is measured in the same time units as Front and Back, and it is negative if Back
        /// is earlier than Front.
        /// </summary>
        public double Width { get { return Back - Front; } }

        /// <summary>
        ///     Additional parameters.
        /// </summary>
        /// <remarks>
        ///     !!! In one key must not be colons.
        ///     Key words with colon will be defined as dictionary.
        /// </remarks>
        public Dictionary<string, string> DopParams { get; set; }

        public Peak()
        {
            DopParams = new Dictionary<string, string>();
            // Left and Right both at -1 mark a peak with no linked neighbour, and that case makes
            // SetProperties take the baseline from the peak's own edge values.
            Left = -1;
            Right = -1;
        }

        /// <summary>
        ///     Determinate time, height and are of peak.
        /// </summary>
        /// <param name="data">Chrmatogram measurment indexes.</param>
        public void SetProperties(Lattice data)
        {
            double dt = data.Dt;
            // nstart is the first sample at or after Front, and nfinish is the last sample at or
            // before Back. For example, with T0 = 0 and dt = 0.5, Front = 1.2 and Back = 2.9 give
            // nstart = ceil(2.4) = 3 and nfinish = floor(5.8) = 5.
            var nstart = (int) Math.Ceiling((Front - data.T0)/dt);
            var nfinish = (int) Math.Floor((Back - data.T0)/dt);
            if (nfinish > data.DataArray.GetUpperBound(0)) nfinish = data.DataArray.GetUpperBound(0);
            if (nstart < 0) nstart = 0;
            double h1 = data[Front];
            double h2 = data[Back];
            // Linked peaks skip this step and keep the FrontHeight and BackHeight set earlier by
            // SetBaseLine.
            if (Left < 0 && Right < 0)
            {
                FrontHeight = h1;
                BackHeight = h2;
            }
            // No sample falls inside the peak, so time and height come from the edge midpoint and
            // area from one sample step; Height is already above the baseline, so Area is too.
            if (nfinish < nstart)
            {
                Time = (Front + Back)/2;
                Height = (h1 + h2)/2 - (FrontHeight + BackHeight)/2;
                Area = Height*(dt); // Prostoj sposob ustanovki ploschadi
            }
            else
            {
                // Height starts at Double.MinValue so that the first sample always replaces it.
                // Time ends at the sample with the largest absolute distance from the baseline
                // given by Lattice.Approx between the two edges.
                Time = 0;
                Height = Double.MinValue;
                Area = 0;
                for (int n = nstart; n <= nfinish; n++)
                {
                    double t = data.GetTime(n);
                    double h = Math.Abs(data[n] - Lattice.Approx(t, Front, Back, FrontHeight, BackHeight));
                    if (Height < h)
                    {
                        Time = t;
                        Height = h;
                    }
                    Area += data[n];
                }
                // Summing the samples times dt and then taking off half of each end sample gives
                // the trapezoid rule from nstart to nfinish. For example, samples 2, 4, 2 with dt
                // 0.5 give 8*0.5 - 0.5*(2+2)/2 = 3.
                Area *= dt;
                Area -= dt*(data[nstart] + data[nfinish])/2;
                // These two trapezoids cover the part-steps from Front to the first sample and
                // from the last sample to Back, using the edge values h1 and h2.
                Area += (h1 + data[nstart])*(data.GetTime(nstart) - Front)/2 +
                        (h2 + data[nfinish])*(Back - data.GetTime(nfinish))/2;
                // Subtracts the trapezoid under the straight line from FrontHeight to BackHeight
                // across the full width, so only the area above the baseline remains.
                Area -= ((FrontHeight + BackHeight) * (Back - Front)) / 2;
            }
        }

        /// <summary>
        /// Reads one 112-byte record in PeekBuff's order and, from version 4, the peak's
        /// DopParams. The record's index is the peak's Number.
        /// </summary>
        public void Serialize(BinaryReader stream, int version, int index)
        {
            var buff = new PeekBuff();
            buff.Concent = stream.ReadDouble();
            buff.Comment = stream.ReadBytes(buff.Comment.Length);
            buff.Back = stream.ReadDouble();
            buff.Front = stream.ReadDouble();
            buff.Right = stream.ReadInt32();
            buff.Reserved = stream.ReadBytes(buff.Reserved.Length);
            // These four bytes are skipped, which completes the record: 8 + 32 + 8 + 8 + 4 + 48 +
            // 4 = 112 bytes.
            stream.ReadInt32();
            Number = index;
            Concent = buff.Concent;
            // The comment is zero-terminated inside its 32-byte field; if there is no zero byte,
            // all 32 bytes are decoded.
            var length = Array.IndexOf(buff.Comment, (byte) 0);
            Comment = Encoding.Default.GetString(buff.Comment, 0, length < 0 ? buff.Comment.Length : length);
            Back = buff.Back;
            Front = buff.Front;
            Right = buff.Right;
            // The same version is passed on while the stream is positioned just past this peak's
            // record, so the parameters are read before the next peak starts.
            DopParams.Serialize(stream, version);
        }

        public void SubsArea(double a1)
        {
            // PeeksTable.UpdatePeeks calls this to remove the area of each other peak that lies
            // wholly between this peak's edges.
            Area -= a1;
        }

        public void SetBaseLine(double t1, double t2, Lattice data)
        {
            double h1 = data[t1];
            double h2 = data[t2];
            // The baseline runs through the data values at t1 and t2, which are the start of a
            // linked chain and its end; each peak keeps that line's Lattice.Approx values at its
            // own edges.
            FrontHeight = Lattice.Approx(Front, t1, t2, h1, h2);
            BackHeight = Lattice.Approx(Back, t1, t2, h1, h2);
        }

        //размер не 112 т.к. есть хитрость с выравниванием в файле
        public class PeekBuff
        {
            public double Concent;
            /// <summary>
            /// The array lengths set how many bytes Serialize reads for the comment block and for
            /// the reserved block.
            /// </summary>
            public byte[] Comment = new byte[32];
            public double Back { get; set; }
            public double Front { get; set; }
            public int Right;
            public byte[] Reserved = new byte[48];

            protected enum CommAnonym
            {
                CommLength = 32
            }
        }
    }
}
