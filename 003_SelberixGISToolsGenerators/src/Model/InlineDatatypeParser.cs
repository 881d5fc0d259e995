/*
 * Holds an EA repository reference given at construction and defines no other behaviour.
 */
using EA;

namespace Selberix.GISTools.Generators.Model
{
    public class InlineDatatypeParser
    {
        private readonly Repository _repository;

        public InlineDatatypeParser(Repository repository)
        {
            _repository = repository;
        }
    }
}
