/*
 * Warns about package elements whose name begins with a lowercase letter.
 */
using System;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    public class PackageNameStartsWithUppercaseLetter : BaseValidator
    {
        public static readonly string MessageTemplate = ValidatorMessageTemplates.PackageNameStartsWithUppercaseLetter;

        public PackageNameStartsWithUppercaseLetter(Repository repository, ValidatorSettings settings)
            : base(repository, settings)
        {
        }

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Navneregler";
        }

        public override string GetRuleId()
        {
            return "V1031";
        }

        public override void RunValidation(Element element)
        {
            // Only the first character counts, and only lowercase triggers the warning: "roads"
            // warns, while "Roads" or "3D_Roads" does not.
            if (IsPackage(element) && Char.IsLower(element.Name, 0))
            {
                AddWarning(string.Format(MessageTemplate, element.Name), element.ElementID);
            }
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.PackageNameStartsWithUppercaseLetter + " - " + GetRuleUrl();
        }
    }
}
