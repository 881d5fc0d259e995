/*
 * Warns when an element stereotyped datatype, in any letter case, takes part in any connector that
 * IsAssociationConnector accepts.
 */
using System;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    /// <summary>
    /// V1033 Datatypen må være sluttpunkt for "assosiasjon"
    /// </summary>
    public class DatatypeElementHasValidConnectors : BaseValidator
    {
        public static string MessageTemplate = ValidatorMessageTemplates.DatatypeElementHasValidConnectors;
        public override string GetRuleUrl()
        {
            return "https://wiki.example/pages/viewpage.action?pageId=26837015";
        }

        public override string GetRuleId()
        {
            return "V1033";
        }

        public DatatypeElementHasValidConnectors(Repository repository, ValidatorSettings settings) : base(repository, settings)
        { }

        public override void RunValidation(Element element)
        {
            if (element.Stereotype.ToLower() == "datatype")
            {
                // Every connector of the element is examined, whichever end the element sits on.
                foreach (Connector conn in element.Connectors)
                {
                    if (IsAssociationConnector(conn))
                    {
                        // One warning is added per matching connector, so a datatype with two
                        // associations gets two identical warnings, both on the element ID.
                        AddWarning(string.Format(MessageTemplate, element.Name), element.ElementID);
                    }
                }
            }
        }
        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.DatatypeElementHasValidConnectors + " - " + GetRuleUrl();
        }
    }
}
