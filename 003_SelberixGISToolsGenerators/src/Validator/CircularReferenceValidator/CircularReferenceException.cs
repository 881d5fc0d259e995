/*
 * Exception whose message comes with the list of references that make up a detected circle.
 */
using System;
using System.Collections.Generic;

namespace Selberix.GISTools.Generators.Validator.CircularReferenceValidator
{
    public class CircularReferenceException : Exception
    {
        public List<Reference> ReferenceCircle { get; }

        public CircularReferenceException(string message, List<Reference> referenceCircle) : base(message)
        {
            // Keeps the caller's list itself, not a copy.
            ReferenceCircle = referenceCircle;
        }
    }
}
