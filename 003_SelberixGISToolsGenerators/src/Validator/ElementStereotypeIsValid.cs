/*
 * Warns about classes and packages whose stereotype is outside a fixed allowed set for their kind.
 * RunValidation lowercases the stereotype and passes it to the class or package lookup. Each
 * lookup starts false and turns true only for a listed value.
 */
using System;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    public class ElementStereotypeIsValid : BaseValidator
    {
        public static readonly string MessageTemplate = ValidatorMessageTemplates.ElementStereotypeIsValid;

        public ElementStereotypeIsValid(Repository repository, ValidatorSettings settings)
            : base(repository, settings)
        {
        }

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Stereotype";
        }

        public override string GetRuleId()
        {
            return "V1032";
        }

        public override void RunValidation(Element element)
        {
            // Lowercasing first makes the match case-insensitive: "FeatureType" and "featureType"
            // both pass, while "Feature Type" does not.
            if (IsClass(element) && !AllowedStereotypeForClass(element.Stereotype.ToLower()))
            {
                AddWarning(string.Format(MessageTemplate, element.Name), element.ElementID);
            }

            if (IsPackage(element) && !AllowedStereotypeForPackage(element.Stereotype.ToLower()))
            {
              AddWarning(string.Format(MessageTemplate, element.Name), element.ElementID);
            }
        }

        private bool AllowedStereotypeForClass (string stereotype)
        {
            var result = false;
            switch (stereotype)
            {
            case "featuretype":
                result = true;
                break;

            case "datatype":
                result = true;
                break;

            case "codelist":
                result = true;
                break;

            case "union":
                result = true;
                break;

            case "enumeration":
                result = true;
                break;

            // A class with no stereotype at all is accepted.
            case "":
                result = true;
                break;
            }

            return result;
        }

        private bool AllowedStereotypeForPackage(string stereotype)
        {
            var result = false;
            switch (stereotype)
            {
            case "applicationschema":
                result = true;
                break;

            case "leaf":
                result = true;
                break;

            // Packages with no stereotype are accepted as well. A class stereotype such as
            // "featuretype" on a package is warned about.
            case "":
                result = true;
                break;
            }

            return result;
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.ElementStereotypeIsValid + " - " + GetRuleUrl();
        }
    }
}
