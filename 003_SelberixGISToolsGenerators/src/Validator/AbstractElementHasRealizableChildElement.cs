/*
 * Warns about each abstract element that has no concrete descendant anywhere below it in its
 * generalization hierarchy. RunValidation first checks the element's own Abstract flag.
 * HasRealizableChildElement then walks the connectors depth-first, fetching each child from the
 * repository and recursing into abstract children until it finds a concrete one.
 */
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    public class AbstractElementHasRealizableChildElement : BaseValidator
    {
        public static string MessageTemplate = ValidatorMessageTemplates.AbstractElementHasRealizableChildElement;

        public AbstractElementHasRealizableChildElement(Repository repository, ValidatorSettings settings) : base(repository, settings)
        {
        }

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Valideringsregler";
        }

        public override string GetRuleId()
        {
            return "V1032";
        }

        public override void RunValidation(Element element)
        {
            // Abstract is compared as the string "1", so any other flag value skips the element
            // entirely.
            if (element.Abstract == "1" && !HasRealizableChildElement(element))
            {
                AddWarning(string.Format(MessageTemplate, element.Name), element.ElementID);
            }
        }

        private bool HasRealizableChildElement(Element element)
        {
            bool hasRealizableChild = false;
            foreach (Connector connector in element.Connectors)
            {
                // Keeps only generalizations whose client end is another element, which are the
                // connectors where this element is the parent.
                if (IsGeneralizationConnector(connector) && connector.ClientID != element.ElementID)
                {
                    Element childElement = Repository.GetElementByID(connector.ClientID);

                    if (childElement.Abstract == "0")
                    {
                        hasRealizableChild = true;
                        break;
                    }
                    else
                    {
                        // An abstract child still counts if one of its own descendants is
                        // concrete. For A(abstract) <- B(abstract) <- C(Abstract "0"), the search
                        // on A recurses into B, finds C and returns true.
                        hasRealizableChild = HasRealizableChildElement(childElement);
                        if (hasRealizableChild)
                        {
                            break;
                        }
                    }
                }
            }
            return hasRealizableChild;
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.AbstractElementHasRealizableChildElement + " - " + GetRuleUrl();
        }
    }
}
