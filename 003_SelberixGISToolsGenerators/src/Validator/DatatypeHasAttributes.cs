using EA;
using System;
using System.Linq;

namespace Selberix.GISTools.Generators.Validator
{
    /// <summary>
    /// V1034 Datatyper må inneholde attributter ("Encapsulation rule")
    /// </summary>
    public class DatatypeHasAttributes : BaseValidator
    {
        public static string MessageTemplate = ValidatorMessageTemplates.DatatypeHasAttributes;

        public DatatypeHasAttributes(Repository repository, ValidatorSettings settings) : base(repository, settings)
        { }

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Valideringsregler";
        }

        public override string GetRuleId()
        {
            return "V1034";
        }

        public override void RunValidation(Element element)
        {
            // The stereotype check ignores case, so "DataType" and "datatype" are both checked;
            // other elements are skipped.
            if (element.Stereotype.ToLower() != "datatype")
                return;

            bool hasAttributes = element.Attributes.Count > 0;
            // This passes when some generalization connector has this element at its client end,
            // i.e. it has a supertype; no attributes on the other element are inspected.
            bool hasSuperClass =
                element.Connectors.Cast<Connector>().Any(c =>
                    IsGeneralizationConnector(c) && c.ClientID.Equals(element.ElementID));

            // The error needs both conditions to fail.
            if (!hasAttributes && !hasSuperClass)
                AddError(string.Format(MessageTemplate, element.Name), element.ElementID);
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.DatatypeHasAttributes + " - " + GetRuleUrl();
        }
    }
}
