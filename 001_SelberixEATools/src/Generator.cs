using EA;
using Attribute = EA.Attribute;

namespace Selberix.EA.Tools
{
    public abstract class Generator
    {
        protected readonly global::EA.Repository _repository;

        protected Generator(global::EA.Repository repository)
        {
            _repository = repository;
        }
        protected void Log(string message, string category = "System")
        {
            _repository.WriteOutput(category, message, 0);
        }

        protected void LogDebug(string message, string category = "System")
        {
    #if DEBUG
            Log(message, category);
    #endif
        }

        protected bool AttributeIsGroupElement(Attribute attribute)
        {
            if (attribute.ClassifierID == 0)
            {
                return false;
            }

            return true;
        }

        protected global::EA.Element GetElementByClassifierId(Attribute attribute)
        {
            global:: EA.Element element = null;

            try
            {
                element = _repository.GetElementByID(attribute.ClassifierID);
            }
            catch (System.Exception ex)
            {
                Log("ERROR: Cannot find datatype for attribute [name=" + attribute.Name + ", classifierID=" + attribute.ClassifierID + "]. " + ex.Message, "System");
            }

            return element;
        }

        protected string GetTaggedValueFromCollection(Collection taggedValues, string taggedValueName)
        {
            return RepositoryUtil.GetTaggedValue(taggedValues, taggedValueName);
        }

        protected string GetTaggedValueFromAttribute(Attribute attribute, string taggedValueName)
        {
            return RepositoryUtil.GetTaggedValueFromAttribute(attribute, taggedValueName);
        }

        protected string GetTaggedValueFromElement(Element element, string taggedValueName)
        {
            return RepositoryUtil.GetTaggedValueFromElement(element, taggedValueName);
        }
    }
}
