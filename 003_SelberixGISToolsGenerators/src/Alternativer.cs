/*
 * Defines the language choice, Norwegian or English, used for product specifications.
 */
namespace Selberix.GISTools.Generators
{
    public class Alternativer
    {
        public enum Spraak
        {
            no,  // norsk
            en   // engelsk
        }
    }
}
