/*
 * Runs UMLValidator on the chosen package with all three ValidatorSettings flags false and counts
 * its errors and warnings. It then returns a fixed validation base address joined to the package's
 * GUID, a string that depends only on that GUID.
 */
using System;
using System.Linq;

using Selberix.GISTools.Generators.Validator;

namespace Selberix.GISTools.Generators.Publish
{
    public class PublishUMLValidation
    {
        public string Publish(global::EA.Repository repository, global::EA.Package valgtPakke)
        {
            var validatorSettings = new ValidatorSettings(false, false, false);
            var validator         = new UMLValidator(repository, validatorSettings);
            var results           = validator.Validate(valgtPakke);

            var nErrors = results.Count(r => r.IsSeverity(ValidationResult.SeverityType.Error));
            var nWarnings = results.Count(r => r.IsSeverity(ValidationResult.SeverityType.Warning));

            return "https://sosi-validation.example/validation/package/" + valgtPakke.PackageGUID;
        }
    }
}
