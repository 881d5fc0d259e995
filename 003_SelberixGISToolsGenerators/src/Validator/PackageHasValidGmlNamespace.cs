/*
 * Reports an error when an application schema package has a targetNamespace tagged value that is
 * not an absolute URI. The check runs only while GML validation is enabled, and GetFriendlyName
 * marks the rule disabled when it is off.
 */
using System;
using EA;
using Selberix.EA.Tools;

namespace Selberix.GISTools.Generators.Validator
{
    public class PackageHasValidGmlNamespace : BaseValidator
    {
        public static string MessageTemplate = ValidatorMessageTemplates.PackageHasValidGmlNamespace;

        public PackageHasValidGmlNamespace(Repository repository, ValidatorSettings settings)
            : base(repository, settings)
        {
        }

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Ugyldige+tegn+i+targetNamespace";
        }

        public override string GetRuleId()
        {
            return "V1027";
        }

        public override void RunValidation(Element element)
        {
            if (ValidateForGml() && IsApplicationSchemaPackage(element))
            {
                // The value is read through RepositoryUtil and passed straight to the URI test
                // without trimming.
                string uri = RepositoryUtil.GetTaggedValueFromElement(element, "targetNamespace");
                if (!IsValidURI(uri))
                {
                    AddError(string.Format(MessageTemplate, element.Name), element.ElementID);
                }
            }
        }

        private bool IsValidURI(string uri)
        {
            bool isValidUri = false;
            Uri myUriResult;
            // UriKind.Absolute rejects relative values such as "schemas/roads". A null or empty
            // value also makes TryCreate return false, so it produces the error as well.
            if (Uri.TryCreate(uri, UriKind.Absolute, out myUriResult))
            {
                isValidUri = true;
            }
            return isValidUri;
        }

        public override string GetFriendlyName()
        {
            string enabled = ValidatorRuleDefinitions.PackageHasValidGmlNamespace + " - " + GetRuleUrl();
            if (!ValidateForGml())
            {
                enabled = enabled + " (Deaktivert/Disabled)";
            }
            return enabled;
        }
    }
}
