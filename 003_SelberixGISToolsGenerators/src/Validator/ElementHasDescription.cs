/*
 * Warns about each class element whose notes are empty or only whitespace, and reports it under
 * the element ID.
 */
using System;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    public class ElementHasDescription : BaseValidator
    {
        public static readonly string MessageTemplate = ValidatorMessageTemplates.ElementHasDescription;

        public ElementHasDescription(Repository repository, ValidatorSettings settings)
            : base(repository, settings)
        {
        }

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Attributt+mangler+beskrivelse";
        }

        public override string GetRuleId()
        {
            return "V1020";
        }

        public override void RunValidation(Element element)
        {
            if (IsClass(element) && DescriptionIsEmpty(element))
            {
                AddWarning(string.Format(MessageTemplate, element.Name), element.ElementID);
            }
        }

        private bool DescriptionIsEmpty(Element element)
        {
            // Trimming before the length test means notes made only of spaces or line breaks count
            // as empty. For example, "  \r\n" has length 0 after trimming and triggers the
            // warning.
            return element.Notes.Trim().Length == 0;
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.ElementHasDescription + " - " + GetRuleUrl();
        }
    }
}
