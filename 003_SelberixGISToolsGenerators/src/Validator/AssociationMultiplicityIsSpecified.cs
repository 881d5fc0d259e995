/*
 * Reports an error for an association or aggregation connector when any navigable end has no
 * cardinality. The connector ID is recorded after each visit, so a connector reached from both of
 * its elements gives at most one error per validator instance. The message names the client
 * element as source and the supplier element as target.
 */
using System.Collections.Generic;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    public class AssociationMultiplicityIsSpecified : BaseValidator
    {
        public static readonly string MessageTemplate = ValidatorMessageTemplates.AssociationMultiplicityIsSpecified;
        /// <summary>
        /// IDs of connectors already judged; the list only grows.
        /// </summary>
        private readonly List<int> _validatedConnectorsIDs;

        public override string GetRuleUrl()
        {
            return "https://modelling-docs.example/wiki/pages/viewpage.action?pageId=26017835";
        }

        public override string GetRuleId()
        {
            return "V1005";
        }

        public AssociationMultiplicityIsSpecified(Repository repository, ValidatorSettings settings) : base(repository, settings)
        {
            _validatedConnectorsIDs  = new List<int>();
        }

        public override void RunValidation(global::EA.Element element)
        {
            foreach (Connector connector in element.Connectors)
            {
                if (ConnectorIsValidated(connector))
                {
                    continue;
                }

                // Example: client navigable with "1", supplier navigable with "" gives an error;
                // the same connector with the supplier not navigable passes.
                if (MultiplicitySpecificationIsRequired(connector) && MultiplicitySpecificationIsMissing(connector))
                {
                    AddError(connector);
                }

                _validatedConnectorsIDs.Add(connector.ConnectorID);
            }
        }

        private bool MultiplicitySpecificationIsRequired(Connector connector)
        {
            return IsAssociationConnector(connector) || IsAggregationConnector(connector);
        }

        private bool MultiplicitySpecificationIsMissing(Connector connector)
        {
            return RequiredMultiplicitySpecificationIsMissing(connector.ClientEnd) || RequiredMultiplicitySpecificationIsMissing(connector.SupplierEnd);
        }

        /// <summary>
        /// Cardinality is only required on navigable ends, and any non-empty text counts as given,
        /// with no check of its form.
        /// </summary>
        private bool RequiredMultiplicitySpecificationIsMissing(ConnectorEnd connectorEnd)
        {
            return connectorEnd.IsNavigable && string.IsNullOrEmpty(connectorEnd.Cardinality);
        }

        private bool ConnectorIsValidated(Connector connector)
        {
            return _validatedConnectorsIDs.Contains(connector.ConnectorID);
        }

        /// <summary>
        /// Resolves the two element IDs to names for the message, and keys the error to the
        /// connector ID.
        /// </summary>
        private void AddError(Connector connector)
        {
            var source = Repository.GetElementByID(connector.ClientID).Name;
            var target = Repository.GetElementByID(connector.SupplierID).Name;
            var message = string.Format(MessageTemplate, source, target);
            AddError(message, connector.ConnectorID);
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.AssociationMultiplicityIsSpecified + " - " + GetRuleUrl();
        }
    }
}
