using EA;
using Attribute = EA.Attribute;

namespace Selberix.EA.Tools
{
    /// <summary>
    /// Tagged-value and name helpers for 001. Where 003's RepositoryUtil holds the same job, the
    /// call is passed on to it.
    /// </summary>
    public static class geoUtil
    {
        public static string Æøåfix(string tekst)
        {
            return RepositoryUtil.Æøåfix(tekst);
        }

        public static string GetTaggedValueFromElement(Element element, string taggedValueName)
        {
            return RepositoryUtil.GetTaggedValueFromElement(element, taggedValueName);
        }

        /// <summary>
        /// The attribute's SOSI_navn, else that of its classifier, else the attribute name in upper
        /// case (the value "Legg inn SOSI_navn" writes).
        /// </summary>
        public static string HentSOSI_Navn(Attribute attribute, Repository repository)
        {
            var sosiNavn = RepositoryUtil.GetTaggedValueFromAttribute(attribute, "SOSI_navn");
            if (string.IsNullOrEmpty(sosiNavn) && attribute.ClassifierID != 0)
            {
                sosiNavn = RepositoryUtil.GetTaggedValueFromElement(repository.GetElementByID(attribute.ClassifierID), "SOSI_navn");
            }
            return string.IsNullOrEmpty(sosiNavn) ? attribute.Name.ToUpper() : sosiNavn;
        }

        /// <summary>
        /// Always adds a new tag, so one name can hold several values (REST_REL).
        /// </summary>
        public static void SaveNewTaggedValueOnElement(Element element, string name, string value)
        {
            TaggedValue tv = element.TaggedValues.AddNew(name, "");
            tv.Value = value;
            tv.Update();
            element.TaggedValues.Refresh();
        }

        /// <summary>
        /// Sets the value of the tag with this name, or adds the tag when there is none.
        /// </summary>
        public static void SaveTaggedValueOnElement(Element element, string name, string value)
        {
            BaseGenerator.SaveTaggedValueOnElement(element, name, value);
        }

        public static void SaveTaggedValueOnAttribute(Attribute attribute, string name, string value)
        {
            foreach (AttributeTag tv in attribute.TaggedValues)
            {
                if (tv.Name == name)
                {
                    tv.Value = value;
                    tv.Update();
                    return;
                }
            }
            AttributeTag nyTv = attribute.TaggedValues.AddNew(name, "");
            nyTv.Value = value;
            nyTv.Update();
            attribute.TaggedValues.Refresh();
        }

        /// <summary>
        /// Role tags (RoleTag: Tag, Value) are reached through dynamic. The caller updates the
        /// connector.
        /// </summary>
        public static void SaveTaggedValueOnConnectorEnd(ConnectorEnd connectorEnd, string name, string value)
        {
            foreach (dynamic tv in connectorEnd.TaggedValues)
            {
                if ((string)tv.Tag == name)
                {
                    tv.Value = value;
                    tv.Update();
                    return;
                }
            }
            dynamic nyTv = connectorEnd.TaggedValues.AddNew(name, "");
            nyTv.Value = value;
            nyTv.Update();
            connectorEnd.TaggedValues.Refresh();
        }
    }
}
