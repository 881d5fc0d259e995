/*
 * Builds relations, each a column plus an optional foreign key constraint, from an element's
 * group-element attributes. Parse walks the attributes, keeps only group elements, and hands each
 * one to CreateRelationsForGroupElements. That method looks up the attribute's classifier in the
 * repository and decides which column and constraint to produce.
 */
using System;
using System.Collections.Generic;

using Selberix.GISTools.Generators.PostGIS;
using Selberix.GISTools.Generators.Model.Constraints;

using EA;

using log4net;

namespace Selberix.GISTools.Generators.Model
{
    public class GroupElementRelationParser : BaseRelationParser
    {
        private readonly RepositoryLogger _logger;

        public GroupElementRelationParser(
            Repository repository,
            PrimaryKeySettings primaryKeySettings,
            TransliterationStrategy transliterationStrategy)
            : base(repository, primaryKeySettings, transliterationStrategy)
        {
            _logger = new RepositoryLogger(repository);
        }

        public List<Relation> Parse(UmlElement element)
        {
            var relations = new List<Relation>();
            relations.AddRange(CreateRelationsFromAttributes(element));
            return relations;
        }

        /// <summary>
        /// Non-group attributes are skipped here, so the else branch of
        /// CreateRelationsForGroupElements is reached only when that public method is called
        /// directly.
        /// </summary>
        private List<Relation> CreateRelationsFromAttributes(UmlElement element)
        {
            var relations = new List<Relation>();
            foreach (var attribute in element.GetUmlAttributes())
            {
                if (attribute.IsGroupElement())
                {
                    relations.AddRange(CreateRelationsForGroupElements(element.GetName(), attribute));
                }
            }
            return relations;
        }

        public List<Relation> CreateRelationsForGroupElements(string originalElementName, UmlAttribute attribute)
        {
            var relations = new List<Relation>();
            try
            {
                if (attribute.IsGroupElement())
                {
                    var classifier = Repository.GetElementByID(attribute.GetClassifier()); // Må være type element, ikke datatype...
                    // Datatype classifiers yield no relation, and neither do attributes whose
                    // upper bound is not one, per the check below.
                    if (!SqlModelGenerator.IsDatatype(classifier))
                    {
                        if (attribute.UpperBoundIsOne())
                        {
                            var column = SqlModelGenerator.CreateColumnForAttribute(attribute);
                            column.IsForeignKeyColumn = true;

                            ForeignKeyConstraint foreignKeyConstraint = null;
                            // Codelist and enumeration values are stored as CharacterString and
                            // referenced by a foreign key to the table named after the classifier;
                            // any other classifier gives a key column with a null constraint.
                            if (SqlModelGenerator.IsCodelist(classifier) || SqlModelGenerator.IsEnumeration(classifier))
                            {
                                column.DataType = "CharacterString";
                                foreignKeyConstraint = new ForeignKeyConstraint(originalElementName, column, classifier.Name, null, null);
                            }
                            relations.Add(new Relation(column, foreignKeyConstraint));
                        }
                    }
                }
                else
                {
                    relations.Add(new Relation(SqlModelGenerator.CreateColumnForAttribute(attribute)));
                }
            }
            catch (Exception e)
            {
                _logger.Log("Warning: " + e.Message, "System");
            }
            return relations;
        }
    }
}
