/*
 * Reports an error for each attribute whose upper-cased name appears in a list of reserved SQL
 * words, read once from an embedded resource when the object is built. The rule only runs when
 * database validation is turned on in the settings, and it skips code lists and enumerations. The
 * friendly name marks the rule as disabled while database validation is off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selberix.EA.Tools;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    public class AttributeHasNotReservedSqlName : BaseValidator
    {
        public static string MessageTemplate = ValidatorMessageTemplates.AttributeHasNotReservedSqlName;
        private List<string> sqlwords;

        public override string GetRuleUrl()
        {
            return "https://modelling-docs.example/wiki/display/gistools/Valideringsregler";
        }

        public override string GetRuleId()
        {
            return "V1035";
        }

        public AttributeHasNotReservedSqlName(Repository repository, ValidatorSettings settings) : base(repository, settings)
        {
            // If the resource is missing the stream is null and StreamReader throws, so
            // construction fails.
            var streamSourceName = "Selberix.GISTools.Generators.sqlreservedwords.txt";
            using (var stream = GetType().Assembly.GetManifestResourceStream(streamSourceName))
            using (var reader = new StreamReader(stream))
            {
                var res = reader.ReadToEnd();
                // Each line of the resource becomes one entry, split only on Environment.NewLine
                // and kept as stored, with no trimming and no empty lines removed.
                var words = res.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                sqlwords = new List<string>();
                sqlwords.AddRange(words);
            } 
        }

        public override void RunValidation(global::EA.Element element)
        {
            //Ikke SQL-sjekk av klasser som er CodeList eller Enum
            if(ValidateForDatabase() && !IsCodelist(element) && !IsEnum(element))
            {
                foreach (global::EA.Attribute attribute in element.Attributes)
                {
                    // The match is exact against the upper-cased name, e.g. "select" becomes
                    // "SELECT"; entries stored in lowercase or with spaces around them never
                    // match.
                    if (sqlwords.Contains(attribute.Name.ToUpper()))
                    {
                        var message = string.Format(MessageTemplate, attribute.Name, element.Name);
                        AddError(message, attribute.AttributeID);
                    }
                }
            }
        }

        public override string GetFriendlyName()
        {
            string name = ValidatorRuleDefinitions.AttributeHasNotReservedSqlName + " - " + GetRuleUrl();
            // The rule is still listed when database checks are off, but with a disabled marker.
            if (!ValidateForDatabase())
            {
                name += " (Deaktivert/Disabled)";
            }

            return name;
        }
    }
}
