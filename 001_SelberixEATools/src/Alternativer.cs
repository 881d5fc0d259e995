/*
 * Holds the nested Spraak enum, whose only values are no and en.
 */
namespace Selberix.EA.Tools
{
    public class Alternativer
    {
        public enum Spraak
        {
            no, en
        }
    }
}
