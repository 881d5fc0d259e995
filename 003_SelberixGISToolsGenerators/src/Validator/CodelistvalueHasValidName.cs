/*
 * Warns about codelist attributes whose code value fails RepositoryUtil.IsNCName, testing the
 * default value when there is one and the attribute name otherwise.
 */
using System;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    public class CodelistvalueHasValidName : BaseValidator
    {
        public static string MessageTemplateInvalidNCName = ValidatorMessageTemplates.CodelistvalueHasValidName;

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Navneregler";
        }

        public override string GetRuleId()
        {
            return "V1017";
        }

        public CodelistvalueHasValidName(Repository repository, ValidatorSettings settings) : base(repository, settings)
        { }

        public override void RunValidation(Element element)
        {
            if (IsCodelist(element))
            {
                foreach (global::EA.Attribute attribute in element.Attributes)
                {
                    // Default takes precedence: a non-blank Default is tested and Name is ignored,
                    // even if Name would fail. In both branches an underscore is prepended to the
                    // text before the check.
                    if (!String.IsNullOrWhiteSpace(attribute.Default) && !Selberix.EA.Tools.RepositoryUtil.IsNCName("_" + attribute.Default))
                    {
                        // The warning quotes the tested text and the codelist name, and it is
                        // anchored on the attribute ID.
                        AddWarning(string.Format(MessageTemplateInvalidNCName, attribute.Default, element.Name), attribute.AttributeID);
                    }
                    else if (String.IsNullOrWhiteSpace(attribute.Default) && !Selberix.EA.Tools.RepositoryUtil.IsNCName("_" + attribute.Name))
                    {
                        AddWarning(string.Format(MessageTemplateInvalidNCName, attribute.Name, element.Name), attribute.AttributeID);
                    }
                }
            }
        }
        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.CodelistvalueHasValidName + " - " + GetRuleUrl();
        }
    }
}
