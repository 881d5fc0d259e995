/*
 * Holds one codelist value as an identifier and description pair, which TableWriter inserts as one
 * row of a codelist table.
 */
namespace Selberix.GISTools.Generators.Model
{
    public class DataCodelist
    {
        public DataCodelist()
        {
            
        }

        /// <summary>
        /// An attribute with a default uses the default as identifier and its name as description;
        /// otherwise its name and notes are used.
        /// </summary>
        public DataCodelist(global::EA.Attribute attribute)
        {
            if (string.IsNullOrEmpty(attribute.Default))
            {
                Identifier = attribute.Name;
                Description = attribute.Notes;
            }
            else
            {
                Identifier = attribute.Default;
                Description = attribute.Name;
            }
        }

        public string Identifier { get; set; }
        public string Description { get; set; }
    }
}
