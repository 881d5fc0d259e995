/*
 * Reports connectors stereotyped topo whose two ends do not both carry an encoding rule, where an
 * end with an empty role counts as having one. RunValidation is called per element and walks that
 * element's connectors. It passes each topo connector not yet seen to ValiderTopo, which applies
 * the same test to the client and supplier ends. A failing connector goes to AddError, which names
 * both end elements in the message. The list of seen connector IDs lasts for the validator
 * instance, and both the check and the friendly name's disabled marker depend on ValidateForGml.
 */
using System;
using System.Collections.Generic;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    /// <summary>
    /// V1007 Forening med topologistereotype må være over forening med xsdEncodingRule
    /// </summary>
    public class AssociationValidTopo : BaseValidator
    {
        public static string MessageTemplate = ValidatorMessageTemplates.AssociationValidTopo;
        /// <summary>
        /// A connector is in the Connectors of both its ends; each is checked once per instance.
        /// </summary>
        private readonly List<int> _validatedConnectorsIDs = new List<int>();

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Topo+assosiasjoner";
        }

        public override string GetRuleId()
        {
            return "V1007";
        }

        public AssociationValidTopo(Repository repository, ValidatorSettings settings) : base(repository, settings)
        { }
        
        public override void RunValidation(Element element)
        {
            // When ValidateForGml returns false nothing is checked, which matches the disabled
            // marker that GetFriendlyName adds.
            if (ValidateForGml())
            {
                foreach (Connector conn in element.Connectors)
                {
                    // The stereotype comparison ignores case, so Topo and TOPO also qualify; the
                    // ID check skips a connector already met through its other end element.
                    if (conn.Stereotype.ToLower() == "topo" && !_validatedConnectorsIDs.Contains(conn.ConnectorID))
                    {
                        // The ID is recorded before the check, so a failing connector is also
                        // reported only once per instance.
                        _validatedConnectorsIDs.Add(conn.ConnectorID);
                        if (!ValiderTopo(conn))
                        {
                            AddError(conn);
                        }
                    }
                }
            }
            
        }

        private bool ValiderTopo(Connector conn)
        {
            bool retval = false;
            bool hasEncodingRuleOnSrcEnd = false;
            bool hasEncodingRuleOnDstEnd = false;

            // An end passes either through an empty role or through a tagged value named exactly
            // xsdEncodingRule, and that tag comparison is case-sensitive.
            if (string.IsNullOrEmpty(conn.ClientEnd.Role))
            {
                hasEncodingRuleOnSrcEnd = true; //Default-verdi for Role er null, og tilsvarer <<xsdEncodingRule>>
            }
            else
            {
                foreach (dynamic tag in conn.ClientEnd.TaggedValues)
                {
                    if ((string)tag.Tag == "xsdEncodingRule")
                    {
                        hasEncodingRuleOnSrcEnd = true;
                        break;
                    }
                }
            }

            if (string.IsNullOrEmpty(conn.SupplierEnd.Role))
            {
                hasEncodingRuleOnDstEnd = true; //Default-verdi for Role er null, og tilsvarer <<xsdEncodingRule>>
            }
            else
            {
                foreach (dynamic tag in conn.SupplierEnd.TaggedValues)
                {
                    if ((string)tag.Tag == "xsdEncodingRule")
                    {
                        hasEncodingRuleOnDstEnd = true;
                        break;
                    }
                }
            }

            // Both ends must pass. Example: a client role owner without the tag and an empty
            // supplier role give false and true, so the connector is reported.
            if (hasEncodingRuleOnSrcEnd && hasEncodingRuleOnDstEnd)
            {
                retval = true;
            }
            
            return retval;
        }
        private void AddError(Connector connector)
        {
            var elemSource = Repository.GetElementByID(connector.ClientID);
            var elemTarget = Repository.GetElementByID(connector.SupplierID);

            // The template receives the client element name first and the supplier name second,
            // and the error is tied to the connector ID.
            var message = string.Format(MessageTemplate, elemSource.Name, elemTarget.Name);
            AddError(message, connector.ConnectorID);
        }

        public override string GetFriendlyName()
        {
            var baseMessage = ValidatorRuleDefinitions.AssociationValidTopo + " - " + GetRuleUrl();
            // Må valideres før man nyttegjør seg av topo-tags
            if (!ValidateForGml())
                baseMessage += " (Deaktivert/Disabled)";
            return baseMessage;
        }
    }
}
