using System.Collections.Generic;
using System.IO;

namespace dcch30_gost5_5_2007.Code
{
    public static class DopParamsExtensions
    {
        /// <summary>
        /// From version 4: an int32 count, then that many (key, value) strings as BinaryWriter
        /// writes them. Earlier versions hold no parameters.
        /// </summary>
        public static void Serialize(this Dictionary<string, string> dopParams, BinaryReader stream, int version)
        {
            if (version < 4) return;
            dopParams.Clear();
            var count = stream.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var key = stream.ReadString();
                dopParams[key] = stream.ReadString();
            }
        }
    }
}
