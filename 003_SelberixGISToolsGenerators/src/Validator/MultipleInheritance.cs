/*
 * Flags elements that specialize more than one parent in an EA repository. RunValidation walks an
 * element's connectors and counts generalizations where the element is the client. Once that count
 * passes one, it reports an error through the base validator for each further generalization.
 * Reported connector IDs are kept for the validator's lifetime, so repeat runs skip them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    public class MultipleInheritance : BaseValidator
    {
        public static String MessageTemplate = ValidatorMessageTemplates.MultipleInheritance;
        /// <summary>
        /// Grows across RunValidation calls and is never cleared, so a connector reported once
        /// stays skipped.
        /// </summary>
        private readonly List<int> _validatedConnectorsIDs;

        public override string GetRuleUrl()
        {
            return "https://docs.example/wiki/display/gistools/Multippel+arv";
        }

        public override string GetRuleId()
        {
            return "V1026";
        }
        public MultipleInheritance(Repository repository, ValidatorSettings settings) : base(repository, settings)
        {
            _validatedConnectorsIDs = new List<int>();
        }

        public override void RunValidation(global::EA.Element element)
        {
            // Example: connectors G1, G2 and G3 with this element as client give counts 1, 2 and
            // 3. G2 and G3 are reported; G1 never is.
            int generalizationCount = 0;
            foreach (Connector connector in element.Connectors)
            {
                if (IsGeneralizationConnector(connector))
                {
                    if (connector.ClientID == element.ElementID)
                    {
                        generalizationCount++;
                    }
                }
                // Each parent after the first gives one error, on its own generalization.
                if (generalizationCount > 1 && IsGeneralizationConnector(connector) && connector.ClientID == element.ElementID && !ConnectorIsValidated(connector))
                {
                    base.AddError(string.Format(MessageTemplate, element.Name), element.ElementID);
                    _validatedConnectorsIDs.Add(connector.ConnectorID);
                }
            }
        }

        private bool ConnectorIsValidated(Connector connector)
        {
            return _validatedConnectorsIDs.Contains(connector.ConnectorID);
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.MultipleInheritance + " - " + GetRuleUrl();
        }
    }
}
