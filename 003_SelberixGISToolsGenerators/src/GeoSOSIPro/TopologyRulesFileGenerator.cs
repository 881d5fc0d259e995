/*
 * Collects parent–child topology relations from object types and writes them as an XML rules file.
 * Each object type contributes from both sides: the names that bound it and the names it bounds
 * are merged into one map from parent name to a set of child names, so a relation declared at both
 * ends is stored once. After all types are processed, the map is written as one TopologyRule per
 * parent in sorted key order. The map is never cleared, so a second Generate on the same instance
 * also writes the first call's relations.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Text;
using Selberix.Kartverket.SOSI.Model;

namespace Selberix.GISTools.Generators.GeoSOSIPro
{
    public class TopologyRulesFileGenerator
    {
        #region Private fields

        /// <summary>
        /// Keys are parent names, kept sorted by the default string comparer; each set drops
        /// repeated child names.
        /// </summary>
        private readonly SortedDictionary<string, HashSet<string>> _topoObjects = new SortedDictionary<string, HashSet<string>>();
        private RepositoryLogger _repositoryLogger;

        #endregion

        #region Public methods

        public void Generate(List<Objekttype> objectTypes, string outputDirectoryName, RepositoryLogger repositoryLogger)
        {
            // Must be set first because CreateTopologyRelation logs through it.
            _repositoryLogger = repositoryLogger;

            CreateTopologyRelations(objectTypes);

            string outputFileFullName = Path.Combine(outputDirectoryName, Resources.TopologyRulesFileName);
            WriteTopologyRulesAsXml(outputFileFullName);
        }

        #endregion

        #region Private methods

        private void CreateTopologyRelations(List<Objekttype> objectTypes)
        {
            foreach (Objekttype objectType in objectTypes)
            {
                CreateTopologyRelation(objectType);
            }
        }

        private void CreateTopologyRelation(Objekttype objectType)
        {
            _repositoryLogger.LogDebug($"Processing '{objectType.UML_Navn}' for TopologyRulesFileGenerator", "GISTools-debug");

            string umlName = objectType.UML_Navn;

            List<string> constrainedBy = objectType.AvgrensesAv;
            List<string> constraints = objectType.Avgrenser;

            // AvgrensesAv lists the types that bound this one, so this type becomes the parent and
            // each listed name a child.
            if (constrainedBy.Any())
            {
                AddRelationFromConstrainedObject(umlName, constrainedBy);
            }

            // Avgrenser is the reverse view: this type becomes a child under each listed parent.
            // If A lists B in AvgrensesAv and B lists A in Avgrenser, both give parent A with
            // child B once.
            if (constraints.Any())
            {
                AddRelationFromConstraint(umlName, constraints);
            }
        }

        private void AddRelationFromConstrainedObject(string parentTopologyObjectName, List<string> constraints)
        {
            if (_topoObjects.ContainsKey(parentTopologyObjectName))
            {
                foreach (string constraint in constraints)
                {
                    _topoObjects[parentTopologyObjectName].Add(constraint);
                }
            }
            else
            {
                // The new set copies the list and drops repeated names.
                _topoObjects.Add(parentTopologyObjectName, new HashSet<string>(constraints));
            }
        }

        private void AddRelationFromConstraint(string childTopologyObjectName, List<string> constrainedObjectsNames)
        {
            foreach (string constrainedObject in constrainedObjectsNames)
            {
                if (_topoObjects.ContainsKey(constrainedObject))
                {
                    _topoObjects[constrainedObject].Add(childTopologyObjectName);
                }
                else
                {
                    _topoObjects.Add(constrainedObject, new HashSet<string> { childTopologyObjectName });
                }
            }
        }

        private void WriteTopologyRulesAsXml(string outputFileFullName)
        {
            var settings = new XmlWriterSettings()
            {
                NewLineHandling = NewLineHandling.Entitize,
                Encoding = Encoding.UTF8,
                Indent = true,
                IndentChars = "  ",
            };
            using (var writer = XmlWriter.Create(outputFileFullName, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("GeoSOSI");
                writer.WriteStartElement("TopologyRules");

                foreach (var item in _topoObjects)
                {
                    var umlName = item.Key;
                    var constraints = item.Value;

                    writer.WriteStartElement("TopologyRule");
                    writer.WriteAttributeString("ParentTopologyObjectType", umlName);
                    // Children come out in HashSet enumeration order, not sorted, and each gets
                    // the fixed priority 1.
                    foreach (var constraint in constraints)
                    {
                        writer.WriteStartElement("TopoEntry");
                        writer.WriteAttributeString("ChildTopologyObjectType", constraint);
                        writer.WriteAttributeString("Priority", "1");
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Flush();
            }
        }

        #endregion
    }
}
