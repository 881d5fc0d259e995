using System;
using System.Collections.Generic;
using EA;
using Selberix.GISTools.Generators.Validator;

namespace Selberix.EA.Tools.SOSI
{
    /// <summary>
    /// EA's model validation: one EA rule per rule of the validator, defined when "&amp;Valideringsregler..."
    /// has switched on SOSI syntax (the validator's SOSI setting) or geosync (its GML setting). Each
    /// run makes a fresh rule, runs it on the element and publishes the results about the element,
    /// connector or attribute EA asks about.
    /// </summary>
    public class ValideringSOSI
    {
        private string _kategoriId;
        private ValidatorSettings _innstillinger;
        private readonly Dictionary<string, Type> _regler = new Dictionary<string, Type>();

        public void ConfigureCategories(Repository repository)
        {
            _kategoriId = repository.GetProjectInterface().DefineRuleCategory("GISTools for UML");
        }

        public void ConfigureRules(Repository repository)
        {
            _regler.Clear();
            var validerSosi = Properties.Settings.Default.ValiderSOSISyntaks;
            var validerGml = Properties.Settings.Default.ValiderGeosynkregler;
            if (!validerSosi && !validerGml)
            {
                return;
            }
            _innstillinger = new ValidatorSettings(validerGml, validerSosi, false);
            foreach (var regel in new UMLValidator(repository, _innstillinger).GetValidators())
            {
                var regelId = repository.GetProjectInterface().DefineRule(_kategoriId, EnumMVErrorType.mvError, regel.GetRuleId() + " " + regel.GetFriendlyName());
                _regler[regelId] = regel.GetType();
            }
        }

        public void RunElementRule(Repository repository, string ruleId, Element element)
        {
            Publiser(repository, ruleId, element, element.ElementID);
        }

        public void RunConnectorRule(Repository repository, string ruleId, long connectorId)
        {
            // The rules check every connector of an element, so the connector is checked from one
            // of its ends.
            foreach (Package modell in repository.Models)
            {
                var element = FinnElementMedKonnektor(modell, (int)connectorId);
                if (element != null)
                {
                    Publiser(repository, ruleId, element, (int)connectorId);
                    return;
                }
            }
        }

        public void RunAttributeRule(Repository repository, string ruleId, string attributeGuid, long objectId)
        {
            Publiser(repository, ruleId, repository.GetElementByID((int)objectId), repository.GetAttributeByGuid(attributeGuid).AttributeID);
        }

        private void Publiser(Repository repository, string ruleId, Element element, int id)
        {
            Type regelType;
            if (!_regler.TryGetValue(ruleId, out regelType))
            {
                return;
            }
            // A fresh rule: some rules remember the connectors they have seen.
            var regel = (BaseValidator)Activator.CreateInstance(regelType, repository, _innstillinger);
            foreach (var resultat in regel.Validate(element))
            {
                if (resultat.ObjectId == id)
                {
                    var type = resultat.IsSeverity(ValidationResult.SeverityType.Error) ? EnumMVErrorType.mvError : EnumMVErrorType.mvWarning;
                    repository.GetProjectInterface().PublishResult(ruleId, type, resultat.Message);
                }
            }
        }

        private static Element FinnElementMedKonnektor(Package pakke, int connectorId)
        {
            foreach (Element element in pakke.Elements)
            {
                foreach (Connector connector in element.Connectors)
                {
                    if (connector.ConnectorID == connectorId)
                    {
                        return element;
                    }
                }
            }
            foreach (Package underpakke in pakke.Packages)
            {
                var element = FinnElementMedKonnektor(underpakke, connectorId);
                if (element != null)
                {
                    return element;
                }
            }
            return null;
        }
    }
}
