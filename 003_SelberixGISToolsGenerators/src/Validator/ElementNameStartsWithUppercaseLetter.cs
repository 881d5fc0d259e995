/*
 * Warns about class elements whose name begins with a lowercase letter.
 */
using System;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    public class ElementNameStartsWithUppercaseLetter : BaseValidator
    {
        public static readonly string MessageTemplate = ValidatorMessageTemplates.ElementNameStartsWithUppercaseLetter;

        public ElementNameStartsWithUppercaseLetter(Repository repository, ValidatorSettings settings)
            : base(repository, settings)
        {
        }

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Navneregler";
        }

        public override string GetRuleId()
        {
            return "V1024";
        }

        public override void RunValidation(Element element)
        {
            // Only the first character is tested, and only for being lowercase. Names such as
            // "Road", "_Road" or "3DRoad" raise no warning.
            if (IsClass(element) && Char.IsLower(element.Name, 0))
            {
                AddWarning(string.Format(MessageTemplate, element.Name), element.ElementID);
            }
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.ElementNameStartsWithUppercaseLetter + " - " + GetRuleUrl();
        }
    }
}
