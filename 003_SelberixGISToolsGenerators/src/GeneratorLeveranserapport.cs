/*
 * Writes a text report line by line through one StreamWriter opened in the constructor; Close must
 * be called to flush and release the file.
 */
using System.IO;

namespace Selberix.GISTools.Generators
{
    public class GeneratorLeveranserapport
    {
        private StreamWriter f;

        public GeneratorLeveranserapport(string file)
        {
            f = new StreamWriter(file);
        }

        public void addLine(string line)
        {
            f.WriteLine(line);
        }

        public void Close()
        {
            f.Close();
        }
    }
}
