/*
 * Warns about each package element whose notes are empty or contain only whitespace.
 */
using System;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    public class PackageHasDescription : BaseValidator
    {
        public static readonly string MessageTemplate = ValidatorMessageTemplates.PackageHasDescription;

        public PackageHasDescription(Repository repository, ValidatorSettings settings)
            : base(repository, settings)
        {
        }

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Attributt+mangler+beskrivelse";
        }

        public override string GetRuleId()
        {
            return "V1030";
        }

        public override void RunValidation(Element element)
        {
            if (IsPackage(element) && DescriptionIsEmpty(element))
            {
                AddWarning(string.Format(MessageTemplate, element.Name), element.ElementID);
            }
        }

        private bool DescriptionIsEmpty(Element element)
        {
            // Notes are trimmed first, so a description made only of spaces or newlines still
            // triggers the warning.
            return element.Notes.Trim().Length == 0;
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.PackageHasDescription + " - " + GetRuleUrl();
        }
    }
}
