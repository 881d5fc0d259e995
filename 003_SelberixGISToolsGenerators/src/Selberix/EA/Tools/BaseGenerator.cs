using EA;
using Attribute = EA.Attribute;

namespace Selberix.EA.Tools
{
    public abstract class BaseGenerator
    {
        protected readonly global::EA.Repository _repository;

        protected BaseGenerator(global::EA.Repository repository)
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

        /// <summary>
        /// Sets the value of the element's tag with this name, or adds the tag when it is missing.
        /// </summary>
        public static void SaveTaggedValueOnElement(Element element, string taggedValueName, string value)
        {
            foreach (TaggedValue taggedValue in element.TaggedValues)
            {
                if (taggedValue.Name == taggedValueName)
                {
                    taggedValue.Value = value;
                    taggedValue.Update();
                    return;
                }
            }

            TaggedValue newTaggedValue = element.TaggedValues.AddNew(taggedValueName, "");
            newTaggedValue.Value = value;
            newTaggedValue.Update();
            element.TaggedValues.Refresh();
        }
    }
}
