/*
 * Reports an error when an application schema package has an xsdDocument tagged value that fails
 * the NCName test. The check runs only while GML validation is enabled.
 */
using EA;
using Selberix.EA.Tools;

namespace Selberix.GISTools.Generators.Validator
{
    public class PackageHasValidGmlXsdDocument : BaseValidator
    {
        public static string MessageTemplate = ValidatorMessageTemplates.PackageHasValidGmlXsdDocument;

        public PackageHasValidGmlXsdDocument(Repository repository, ValidatorSettings settings)
            : base(repository, settings)
        {
        }

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Valideringsregler";
        }

        public override string GetRuleId()
        {
            return "V1028";
        }

        public override void RunValidation(Element element)
        {
            if (ValidateForGml() && IsApplicationSchemaPackage(element))
            {
                string xsdDocument = RepositoryUtil.GetTaggedValueFromElement(element, "xsdDocument");
                // The whole tag value must pass the same name test that ElementNameIsValid applies
                // to class and schema names.
                if (!RepositoryUtil.IsNCName(xsdDocument))
                {
                    AddError(string.Format(MessageTemplate, element.Name), element.ElementID);
                }
            }
        }

        public override string GetFriendlyName()
        {
            // This display name carries no rule URL. The disabled marker is appended only when GML
            // validation is off.
            string enabled = ValidatorRuleDefinitions.PackageHasValidGmlXsdDocument;
            if (!ValidateForGml())
            {
                enabled = enabled + " (Deaktivert/Disabled)";
            }
            return enabled;
        }
    }
}
