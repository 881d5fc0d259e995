using System.IO;
using System.Text;

namespace Selberix.EA.Tools
{
    /// <summary>
    /// A StringWriter that reports windows-1252, so an XML declaration written through it names the
    /// encoding the file is written in.
    /// </summary>
    public class Windows1252StringWriter : StringWriter
    {
        public override Encoding Encoding => Encoding.GetEncoding(1252);
    }
}
