/*
 * Warns about each connector on an element whose direction is empty or set to unspecified, except
 * note links. Connector IDs already checked are kept for the life of the instance, so a connector
 * reached again, for example from the element at its other end, is reported only once. The warning
 * names the client element as source and the supplier element as target.
 */
using System.Collections.Generic;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    public class AssociationDirectionIsSpecified : BaseValidator
    {
        public static string MessageTemplate = ValidatorMessageTemplates.AssociationDirectionIsSpecified;
        /// <summary>
        /// Grows with every connector checked and is never cleared, so a reused instance skips
        /// connectors it has seen before.
        /// </summary>
        private readonly List<int> _validatedConnectorsIDs;

        public AssociationDirectionIsSpecified(Repository repository, ValidatorSettings settings) : base(repository, settings)
        {
            _validatedConnectorsIDs = new List<int>();
        }

        public override void RunValidation(global::EA.Element element)
        {
            foreach (Connector connector in element.Connectors)
            {
                if (ConnectorIsValidated(connector))
                {
                    continue;
                }

                // Note-link connectors are left out even when their direction is unspecified.
                if (DirectionIsNotSpecified(connector) && !IsNoteLinkConnector(connector))
                {
                    AddWarning(connector);
                }

                _validatedConnectorsIDs.Add(connector.ConnectorID);
            }
        }

        private bool ConnectorIsValidated(Connector connector)
        {
            return _validatedConnectorsIDs.Contains(connector.ConnectorID);
        }

        /// <summary>
        /// The text comparison ignores case: "Unspecified" is lowercased to "unspecified" and
        /// matches, while null or "" matches through the first test.
        /// </summary>
        private bool DirectionIsNotSpecified(Connector connector)
        {
            return string.IsNullOrEmpty(connector.Direction) || connector.Direction.ToLower().Equals("unspecified");
        }

        private void AddWarning(Connector connector)
        {
            // Looks up both ends by element ID to turn the IDs into names for the message.
            var source = Repository.GetElementByID(connector.ClientID).Name;
            var target = Repository.GetElementByID(connector.SupplierID).Name;
            var message = string.Format(MessageTemplate, source, target);
            AddWarning(message, connector.ConnectorID);
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.AssociationDirectionIsSpecified + " - " + GetRuleUrl();
        }

        public override string GetRuleUrl()
        {
            return "https://modelling-docs.example/wiki/display/gistools/Assosiasjon+mangler+retning";
        }

        public override string GetRuleId()
        {
            return "V1001";
        }
    }
}
