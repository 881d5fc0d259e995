using EA;
using Selberix.GISTools.Generators.Validator.CircularReferenceValidator;
using Selberix.GISTools.Generators.Validator.CircularReferenceValidator.EATreeModel;
using Selberix.GISTools.Generators.Validator.CircularReferenceValidator.TreeModel;

namespace Selberix.GISTools.Generators.Validator
{
    /// <summary>
    /// Gives an error for a class from which a chain of attribute types leads to a type already on
    /// the chain, e.g. A.b : B and B.a : A.
    /// </summary>
    public class ModelHasNoCircularReferences : BaseValidator
    {
        public static readonly string MessageTemplate = ValidatorMessageTemplates.ModelHasNoCircularReferences;

        public ModelHasNoCircularReferences(Repository repository, ValidatorSettings settings) : base(repository, settings)
        {
        }

        public override string GetRuleUrl()
        {
            return "https://wiki.example/display/gistools/Valideringsregler";
        }

        public override string GetRuleId()
        {
            return "V1029";
        }

        public override void RunValidation(Element element)
        {
            if (!IsClass(element))
                return;

            try
            {
                AddReferences(new Node(new EANodeIdentifier(element.Name, element.ElementID)), element);
            }
            catch (CircularReferenceException e)
            {
                AddError(string.Format(MessageTemplate, element.Name, e.Message), element.ElementID);
            }
        }

        /// <summary>
        /// Attributes with ClassifierID 0 have a primitive type and end the chain.
        /// </summary>
        private void AddReferences(Node node, Element element)
        {
            foreach (global::EA.Attribute attribute in element.Attributes)
            {
                if (attribute.ClassifierID == 0)
                    continue;

                Element type = Repository.GetElementByID(attribute.ClassifierID);
                AddReferences(node.AddChild(new EANodeIdentifier(type.Name, type.ElementID), attribute.Name), type);
            }
        }

        public override string GetFriendlyName()
        {
            return ValidatorRuleDefinitions.ModelHasNoCircularReferences + " - " + GetRuleUrl();
        }
    }
}
