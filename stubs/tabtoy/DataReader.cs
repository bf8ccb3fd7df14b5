// Stand-in for tabtoy's binary table reader: not tabtoy. It reads and checks the header that a
// table file starts with ("TABTOY").
using System.IO;
using System.Text;

namespace tabtoy
{
    public class DataReader
    {
        readonly BinaryReader reader;
        public DataReader(Stream stream) { reader = new BinaryReader(stream); }

        public bool ReadHeader()
        {
            byte[] head = reader.ReadBytes(6);
            return Encoding.ASCII.GetString(head) == "TABTOY";
        }
    }
}
