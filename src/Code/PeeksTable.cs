using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using OpenMcdf;

namespace dcch30_gost5_5_2007.Code
{
    /// <summary>
    ///     Список пиков хроматограммы.
    /// </summary>
    public class PeeksTable : List<Peak>
    {
        /// <summary>
        /// Both signatures must match for the versioned format; otherwise the stream is read as
        /// bare 112-byte records.
        /// </summary>
        public enum SignatureAnonym : uint
        {
            Signature1 = 0x125FFE11,
            Signature2 = 0xA2D28C45
        }

        public enum VersionAnonym
        {
            Version = 4
        }

        public enum FindType
        {
            FtBegin,
            FtFront,
            FtPlato,
            FtBack
        } ;

        public const double PointsPerPeek = 15.0;
        public List<double> Maximas;
        public int NPeekStart = -1; // сколько точек (значений) нужно взять для определения начала пика
        public int NGroupStart = -1; // сколько точек (значений) нужно взять для определения начала группы пиков 
        public int MFindType = (int) FindType.FtBegin; // метод индетификации пика
        public double MPeekThresh; // разница интенсивностей значений для начала отсчета пика
        public double MGroupThresh; // размер между пиками для начала поиска новой группы
        public double MAssim = 1; // коэффициент асимметрии пика
        public double MMinHeight; // минимальная высота для найденного пика
        public double MMinArea; // минимальная площадь пика 
        public double MMinTime; // минимальное время начала пика 
        public double MMinWidth; // минимальная ширина пика
        public double MNoise; // Уровень шумов(для ПИФа)
        public double MRiderHeight;
        public Dictionary<string, string> CommonDopParams = new Dictionary<string, string>();

        public Dictionary<int, CompEvent> EList;
        public Lattice LatticeData = new Lattice();

        public PeeksTable() : base()
        {
            LatticeData = null;
        }

        public void Read(ICFStream cfStream)
        {
            var m = new MemoryStream(cfStream.GetData());
            var stream = new BinaryReader(m, Encoding.Default);

            // A stream under 8 bytes cannot hold the signatures, so it is treated as an empty
            // table.
            if (m.Length < 8)
            {
                Clear();
                return;
            }
            int ver = 0;
            long count;
            uint sig1 = stream.ReadUInt32();
            uint sig2 = stream.ReadUInt32();
            bool mode = (sig1 == (uint) SignatureAnonym.Signature1 &&
                         sig2 == (uint) SignatureAnonym.Signature2);
            // Without the header the records start at offset 0, so the read signatures are
            // rewound.
            if (!mode) stream.BaseStream.Seek(0x00000000, SeekOrigin.Begin);
            if (mode)
            {
                ver = stream.ReadInt32();
                if (ver > (int) VersionAnonym.Version) throw new Exception("Version is bad");
                count = stream.ReadInt32();
            }
            else count = m.Length/0x0070;

            for (int i = 0; i < count; i++)
            {
                var pv = new Peak();
                pv.Serialize(stream, ver, i);
                Add(pv);
            }
            CommonDopParams.Serialize(stream, ver); //для версии 4
            // Right is an index of the next peak in a group; each valid link sets the back-link,
            // and an out-of-range one is dropped.
            for (int i = 0; i < count; i++)
            {
                int rt = this[i].Right;
                if (rt >= 0 && rt < count) this[rt].Left = i;
                else this[i].Right = -1;
            }
            // Needs LatticeData to be set beforehand; the constructor leaves it null.
            UpdatePeeks();
        }

        /// <summary>
        /// Нановая модель расчета - пофиг на левоаксиальность и правоаксиальность. Смысл в вычитании для всех пиков общей площади. 
        /// </summary>
        public void UpdatePeeks()
        {
            for (int i = 0; i < Count; i++) //Пробежка по пикам на предмет, во-первых, замены начала и конца пика
            {
                // Only the first peak of a chain has Right set and no Left.
                if (this[i].Right >= 0 && this[i].Left < 0)
                {
                    int j = this[i].Right;
                    int q = j;
                    while ((q = this[q].Right) >= 0) j = q;
                    double st = this[i].Front;
                    double fin = this[j].Back;
                    q = i;
                    do
                    {
                        // Every peak of the chain gets the one baseline from the chain's first
                        // Front to its last Back.
                        this[q].SetBaseLine(st, fin, LatticeData);
                        q = this[q].Right;
                    }
                    while (q >= 0);
                }
            } //конец цикла
            // Areas must be computed before the nesting pass below subtracts them.
            for (int i = 0; i < Count; i++) this[i].SetProperties(LatticeData); //Установка площадей пиков
            for (int i = 0; i < Count; i++)
            {
                double tst1 = this[i].Front;
                double tst2 = this[i].Back;
                for (int j = 0; j < Count; j++)
                {
                    if (i == j) continue;
                    double t1 = this[j].Front;
                    double t2 = this[j].Back;
                    // A peak whose bounds lie inside another peak's bounds has its area subtracted
                    // from the enclosing peak.
                    if (t1 >= tst1 && t2 <= tst2) this[i].SubsArea(this[j].Area);
                }
            }
        }

        public void SetData(Lattice fData)
        {
            LatticeData = fData;
        }

        public class CompEvent
        {
            public int EventNum;
            public double EventParam, EventStart;
        }
    }
}
