// Stand-in for the part of OpenMcdf 1.x/2.x that the project calls (ICFStream and opening a
// compound file to get a named stream), which no registry serves. Written from the project's
// callers; the reading is handed on to the served OpenMcdf 3.3.0.
using System;
using System.IO;

namespace OpenMcdf
{
    public interface ICFStream
    {
        byte[] GetData();
    }

    /// <summary>
    /// A compound file opened for reading; its root storage's streams come out as ICFStream.
    /// </summary>
    public sealed class CompoundFile : IDisposable
    {
        private readonly RootStorage _root;

        public CompoundFile(string path)
        {
            _root = RootStorage.OpenRead(path);
        }

        public ICFStream GetStream(string name)
        {
            using (var stream = _root.OpenStream(name))
            {
                var memory = new MemoryStream();
                stream.CopyTo(memory);
                return new CFStream(memory.ToArray());
            }
        }

        public void Dispose()
        {
            _root.Dispose();
        }

        private sealed class CFStream : ICFStream
        {
            private readonly byte[] _data;

            public CFStream(byte[] data)
            {
                _data = data;
            }

            public byte[] GetData()
            {
                return _data;
            }
        }
    }
}
