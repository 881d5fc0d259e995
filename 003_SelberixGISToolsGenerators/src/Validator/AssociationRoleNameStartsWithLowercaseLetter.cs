/*
 * Warns when the role of a navigable end on an association or aggregation connector begins with an
 * uppercase letter. A connector is checked once per validator instance, since its ID is stored
 * after the first visit. Connectors with a missing role on any navigable end are skipped whole, as
 * in the other role-name rule. Both ends use the same template with the client and supplier
 * element names.
 */
using System.Collections.Generic;
using Selberix.EA.Tools;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    public class AssociationRoleNameStartsWithLowercaseLetter : BaseValidator
    {
        public static readonly string MessageTemplate = ValidatorMessageTemplates.AssociationRoleNameStartsWithLowercaseLetter;
        private readonly List<int> _validatedConnectorsIDs;

        public override string GetRuleUrl()
        {
            return "https://modelling-docs.example/wiki/display/gistools/Navneregler";
        }

        public override string GetRuleId()
        {
            return "V1006";
        }

        public AssociationRoleNameStartsWithLowercaseLetter(Repository repository, ValidatorSettings settings) : base(repository, settings)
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

                // Because connectors with an empty role on a navigable end are skipped here, each
                // navigable end reached below has at least one character, so reading Role[0] does
                // not run past the end.
                if (RoleNameIsRequired(connector) && ! RoleNameIsMissing(connector))
                {
                    // Only the first character is tested: "Eier" warns, "eier" and "_eier" do not,
                    // since char.IsUpper is false for digits and symbols.
                    if (connector.SupplierEnd.IsNavigable && char.IsUpper(connector.SupplierEnd.Role[0]))
                    {
                        var source = Repository.GetElementByID(connector.ClientID).Name;
                        var target = Repository.GetElementByID(connector.SupplierID).Name;

                        AddWarning(string.Format(MessageTemplate, source, target), connector.ConnectorID);
                    }

                    if (connector.ClientEnd.IsNavigable && char.IsUpper(connector.ClientEnd.Role[0]))
                    {
                        var source = Repository.GetElementByID(connector.ClientID).Name;
                        var target = Repository.GetElementByID(connector.SupplierID).Name;
                        
                        AddWarning(string.Format(MessageTemplate, source, target), connector.ConnectorID);
                    }
                }

                // Recorded even when no check ran, so the connector is not looked at again.
                _validatedConnectorsIDs.Add(connector.ConnectorID);
            }
        }

        private bool RoleNameIsRequired(Connector connector)
        {
            return IsAssociationConnector(connector) || IsAggregationConnector(connector);
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.AssociationRoleNameStartsWithLowercaseLetter + " - " + GetRuleUrl();
        }

        private bool ConnectorIsValidated(Connector connector)
        {
            return _validatedConnectorsIDs.Contains(connector.ConnectorID);
        }

        private bool RoleNameIsMissing(Connector connector)
        {
            return RequiredRoleNameIsMissing(connector.ClientEnd) || RequiredRoleNameIsMissing(connector.SupplierEnd);
        }

        /// <summary>
        /// A non-navigable end never counts as missing, even with an empty role.
        /// </summary>
        private bool RequiredRoleNameIsMissing(ConnectorEnd connectorEnd)
        {
            return connectorEnd.IsNavigable && string.IsNullOrEmpty(connectorEnd.Role);
        }
    }
}
