/*
 * Holds three names for one reference; CircularReferenceException carries a list of these to
 * describe a circle.
 */
namespace Selberix.GISTools.Generators.Validator.CircularReferenceValidator
{
    public class Reference
    {
        /// <summary>
        /// The fields are public and writable after construction.
        /// </summary>
        public string _nameReferencer;
        public string _nameReferencePointer;
        public string _nameReference;

        public Reference(string nameReferencer, string nameReferencePointer, string nameReference)
        {
            _nameReferencer = nameReferencer;
            _nameReferencePointer = nameReferencePointer;
            _nameReference = nameReference;
        }
    }
}
