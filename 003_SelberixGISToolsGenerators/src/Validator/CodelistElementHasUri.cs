/*
 * RunValidation requires four checks in order and stops at the first that fails: the element is a
 * codelist, GML validation is enabled in settings, an asDictionary tag equals "true", and the
 * codelist tag check fails. Only when all four hold is a warning added against the element ID.
 */
using System;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    /// <summary>
    /// Warns about codelist classes that are flagged asDictionary=true for GML and whose "codelist"
    /// tags fail the value check below.
    /// </summary>
    public class CodelistElementHasUri : BaseValidator
    {
        public static readonly string MessageTemplate = ValidatorMessageTemplates.CodelistElementHasUri;

        public CodelistElementHasUri(Repository repository, ValidatorSettings settings)
            : base(repository, settings)
        {
        }

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Eksterne+kodelister";
        }

        public override string GetRuleId()
        {
            return "V1016";
        }

        public override void RunValidation(Element element)
        {
            if (IsCodelist(element) && ValidateForGml() && ValiderTag(element, "asDictionary", "true") && !ValiderKodelisteFilReferanse(element))
            {
                var message = string.Format(MessageTemplate, element.Name);
                AddWarning(message, element.ElementID);
            }
        }

        private bool ValiderKodelisteFilReferanse(Element elm)
        {
            // Starts as passing, so an element with no tag named codelist, in any letter case, is
            // never warned about. The first codelist tag that is empty or equals the fixed URI
            // string below fails the check and ends the loop.
            bool iSjekkOK = true;
            foreach (dynamic tag in elm.TaggedValues)
            {
                if (tag.Name.ToLower() == "codelist")
                {
                    if (tag.Value.Length < 1 || tag.Value == "http://skjema.geonorge.no/legg_inn_riktig_url")
                    {
                        iSjekkOK = false;
                        break;
                    }
                }
            }

            return iSjekkOK;
        }
    
        /// <summary>
        /// Matching is case-sensitive on both name and value. A tag "asDictionary" with value
        /// "True", or a tag named "AsDictionary", does not match, so the rule is skipped. The
        /// method returns true at the first matching tag.
        /// </summary>
        private bool ValiderTag(Element elm, string tagname, string tagvalue)
        {
            bool iSjekkOK = false;
            foreach (dynamic tag in elm.TaggedValues)
            {
                string iaTaggedValueName = tag.Name;
                if (iaTaggedValueName == tagname)
                {
                    string iaTaggedValue = tag.Value;
                    if (iaTaggedValue == tagvalue)
                    {
                        iSjekkOK = true;
                        break;
                    }
                }                
            }

            return iSjekkOK;
        }

        public override string GetFriendlyName()
        {
            string enabled = ValidatorRuleDefinitions.CodelistElementHasUri + " - " + GetRuleUrl();
            // When GML validation is off, RunValidation never warns, so the display name marks the
            // rule as disabled.
            if (!ValidateForGml())
            {
                enabled = enabled + " (Deaktivert/Disabled)";
            }
            return enabled;
        }
    }
}
