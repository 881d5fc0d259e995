/*
 * Checks role names on association and aggregation connectors. A navigable end whose role is not
 * an NCName gives an error, and a role with characters that are not recommended gives a warning;
 * one end can give both. Connector IDs are recorded, so each connector is judged once per
 * validator instance. Every message uses the same template filled with the client and supplier
 * element names, whichever end failed.
 */
using System.Collections.Generic;
using Selberix.EA.Tools;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    public class AssociationHasValidRoleName : BaseValidator
    {
        public static readonly string MessageTemplate = ValidatorMessageTemplates.AssociationHasValidRoleName;
        /// <summary>
        /// Connector IDs already judged; the list is never cleared.
        /// </summary>
        private readonly List<int> _validatedConnectorsIDs;

        public override string GetRuleUrl()
        {
            return "https://modelling-docs.example/wiki/display/gistools/Navneregler";
        }

        public override string GetRuleId()
        {
            return "V1004";
        }

        public AssociationHasValidRoleName(Repository repository, ValidatorSettings settings) : base(repository, settings)
        {
            _validatedConnectorsIDs  = new List<int>();
        }

        public override void RunValidation(global::EA.Element element)
        {
            foreach (Connector connector in element.Connectors)
            {
                if (ConnectorIsValidated(connector))
                    continue;

                // If any navigable end has no role, the whole connector is skipped here, including
                // the role on its other end. Example: client navigable with an empty role and
                // supplier navigable with "Eier": neither end is checked.
                if (RoleNameIsRequired(connector) && ! RoleNameIsMissing(connector))
                {
                    // Only navigable ends are checked; a role on a non-navigable end is never
                    // looked at.
                    if (connector.SupplierEnd.IsNavigable && ! RepositoryUtil.IsNCName(connector.SupplierEnd.Role))
                    {
                        var source = Repository.GetElementByID(connector.ClientID).Name;
                        var target = Repository.GetElementByID(connector.SupplierID).Name;

                        // This is an error, while the not-recommended-characters case below is
                        // only a warning.
                        AddError(string.Format(MessageTemplate, source, target), connector.ConnectorID);
                    }

                    if (connector.SupplierEnd.IsNavigable && NameHasNotRecommendedCharacters(connector.SupplierEnd.Role))
                    {
                        var source = Repository.GetElementByID(connector.ClientID).Name;
                        var target = Repository.GetElementByID(connector.SupplierID).Name;

                        AddWarning(string.Format(MessageTemplate, source, target), connector.ConnectorID);
                    }

                    if (connector.ClientEnd.IsNavigable && ! RepositoryUtil.IsNCName(connector.ClientEnd.Role))
                    {
                        var source = Repository.GetElementByID(connector.ClientID).Name;
                        var target = Repository.GetElementByID(connector.SupplierID).Name;
                        
                        AddError(string.Format(MessageTemplate, source, target), connector.ConnectorID);
                    }

                    if (connector.ClientEnd.IsNavigable && NameHasNotRecommendedCharacters(connector.ClientEnd.Role))
                    {
                        var source = Repository.GetElementByID(connector.ClientID).Name;
                        var target = Repository.GetElementByID(connector.SupplierID).Name;

                        AddWarning(string.Format(MessageTemplate, source, target), connector.ConnectorID);
                    }
                }

                // Recorded whether or not the connector was checked, so skipped connectors are not
                // reconsidered either.
                _validatedConnectorsIDs.Add(connector.ConnectorID);
            }
        }

        /// <summary>
        /// Connectors of any other kind never get role checks.
        /// </summary>
        private bool RoleNameIsRequired(Connector connector)
        {
            return IsAssociationConnector(connector) || IsAggregationConnector(connector);
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.AssociationHasValidRoleName + " - " + GetRuleUrl();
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
        /// A non-navigable end with no role does not count as missing.
        /// </summary>
        private bool RequiredRoleNameIsMissing(ConnectorEnd connectorEnd)
        {
            return connectorEnd.IsNavigable && string.IsNullOrEmpty(connectorEnd.Role);
        }
    }
}
