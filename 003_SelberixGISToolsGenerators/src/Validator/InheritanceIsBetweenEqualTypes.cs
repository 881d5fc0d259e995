/*
 * Reports an error for each generalization connector of the element whose two ends carry different
 * stereotypes.
 */
using System;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    public class InheritanceIsBetweenEqualTypes : BaseValidator
    {
        public static string MessageTemplate = ValidatorMessageTemplates.InheritanceIsBetweenEqualTypes;

        public InheritanceIsBetweenEqualTypes(Repository repository, ValidatorSettings settings) : base(repository, settings)
        {
        }

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Arv+kun+mellom+like+typer";
        }

        public override string GetRuleId()
        {
            return "V1025";
        }

        public override void RunValidation(Element element)
        {
            foreach (Connector connector in element.Connectors)
            {
                if (IsGeneralizationConnector(connector))
                {
                    // Both ends are looked up by ID, so the child (client) and parent (supplier)
                    // stereotypes are compared whichever end the element itself is.
                    Element source = Repository.GetElementByID(connector.ClientID);
                    Element target = Repository.GetElementByID(connector.SupplierID);

                    // The comparison ignores case, so "FeatureType" and "featuretype" are equal. A
                    // stereotyped class inheriting from one with no stereotype is still an error.
                    if (source.Stereotype.ToLower() != target.Stereotype.ToLower())
                    {
                        // The error is attached to the connector ID, not to either element.
                        AddError(string.Format(MessageTemplate, source.Name, target.Name), connector.ConnectorID);
                    }
                }
            }
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.InheritanceIsBetweenEqualTypes + " - " + GetRuleUrl();
        }
    }
}
