/*
 * Pairs a directory with a filename; GetFilePath concatenates them directly, inserting no
 * separator.
 */
namespace Selberix.GISTools.Generators
{
    public class GeneratedFile
    {
        public string Directory { get; set; }
        public string Filename { get; set; }

        public string GetFilePath()
        {
            return Directory + Filename;
        }
    }
}
