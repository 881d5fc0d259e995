/*
 * Reports an error when a class name fails the NCName test from RepositoryUtil. It does the same
 * for the name of a package whose stereotype is applicationschema. The two checks run
 * independently and share one message template.
 */
using System;
using EA;
using Selberix.EA.Tools;

namespace Selberix.GISTools.Generators.Validator
{
    public class ElementNameIsValid : BaseValidator
    {
        public static readonly string MessageTemplate = ValidatorMessageTemplates.ElementNameIsValid;

        public ElementNameIsValid(Repository repository, ValidatorSettings settings)
            : base(repository, settings)
        {
        }

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Navneregler";
        }

        public override string GetRuleId()
        {
            return "V1023";
        }

        public override void RunValidation(Element element)
        {
            if (IsClass(element) && !RepositoryUtil.IsNCName(element.Name))
            {
                AddError(string.Format(MessageTemplate, element.Name), element.ElementID);
            }

            // The stereotype is lowercased, so "ApplicationSchema" matches too. Packages with any
            // other stereotype are not name-checked by this rule.
            if (IsPackage(element) && element.Stereotype.ToLower() == "applicationschema" && !RepositoryUtil.IsNCName(element.Name))
            {
                AddError(string.Format(MessageTemplate, element.Name), element.ElementID);
            }
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.ElementNameIsValid + " - " + GetRuleUrl();
        }
    }
}
