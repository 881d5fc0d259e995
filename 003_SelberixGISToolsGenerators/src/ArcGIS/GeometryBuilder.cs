/*
 * Finds geometry-typed attributes in a UML model and describes each one as a Geometri with an
 * ArcGIS geometry name, the attribute name, its multiplicity and its SF_NAME tagged value.
 * GetGeometriesFromAttributes lowercases each attribute type and maps it through
 * FindGeometryTypeFromAttributeType. It then follows the attribute's classifier into nested types.
 * IsGeometryType accepts the same eight lowercase type names that the mapping knows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selberix.EA.Tools;
using EA;
using Attribute = EA.Attribute;

namespace Selberix.GISTools.Generators.ArcGIS
{
    public static class GeometryBuilder
    {
        /// <summary>
        /// Collects geometries from the attributes and, recursively, from each classified
        /// attribute's element. Code lists are skipped. A classifier that cannot be looked up is
        /// logged and skipped, so one bad ID does not stop the scan. typesOnPath holds the
        /// elements whose attributes are being walked, so none of them is walked again.
        /// </summary>
        public static List<Geometri> GetGeometriesFromAttributes(Collection attributes, Repository repository, List<int> typesOnPath = null)
        {
            var geometriesFromAttributes = new List<Geometri>();

            // An attribute whose type maps to a geometry and that also has a classifier adds its
            // own Geometri first, then the geometries found under the classifier.
            foreach (Attribute attribute in attributes)
            {
                // Lowercasing makes the match case-insensitive: GM_Surface becomes gm_surface and
                // maps to Polygon. A type with no mapping gives null, and no Geometri is made for
                // it.
                var geometryType = FindGeometryTypeFromAttributeType(attribute.Type.ToLower());

                new RepositoryLogger(repository).LogDebug("processing attribute: " + attribute.Name + "(" + attribute.Alias + "), type=" + attribute.Type, "System");

                if (geometryType != null)
                {
                    new RepositoryLogger(repository).LogDebug("Found geometry type: " + geometryType, "System");

                    var newGeometry = new Geometri();
                    newGeometry.geometritype = geometryType;
                    newGeometry.attributtnavn = attribute.Name;
                    // The bounds are joined as written, so a lower bound of 0 and an upper bound
                    // of * give 0..*. primær keeps its default false here.
                    newGeometry.multiplisitet = $"{attribute.LowerBound}..{attribute.UpperBound}";

                    newGeometry.TaggedValueSfName = RepositoryUtil.GetTaggedValueFromAttribute(attribute, "SF_NAME");

                    geometriesFromAttributes.Add(newGeometry);
                }

                if (attribute.ClassifierID != 0) // This is a complex type. Find geometries from this element too.
                {
                    new RepositoryLogger(repository).LogDebug("attribute is complex type. Looking up classifier.", "System");
                    try
                    {
                        var element = repository.GetElementByID(attribute.ClassifierID);
                        if (element.Type == "Class" && element.Stereotype.ToLower() == "codelist")
                        {
                            new RepositoryLogger(repository).LogDebug(RepositoryUtil.GetElementNameWithAliasForPrinting(element) + " is a codelist - skip further processing", "System");
                            // Skips only the nested walk; a geometry already added for this
                            // attribute stays in the result.
                            continue;
                        }

                        new RepositoryLogger(repository).LogDebug("Fetching geometries from complex type: " + element.Name + "(" + element.Alias + ")", "System");

                        // A type that is already on the path (it refers to itself or to a type
                        // that refers back) is not walked again.
                        var typesWalked = new List<int>(typesOnPath ?? new List<int>()) { attribute.ParentID };
                        if (!typesWalked.Contains(element.ElementID))
                        {
                            geometriesFromAttributes.AddRange(GetGeometriesFromAttributes(element.Attributes, repository, typesWalked));
                        }
                    }
                    catch(Exception)
                    {
                        // Failures in the lookup or in the nested walk end up here. Nothing from
                        // that classifier is added, results from earlier attributes stay, and the
                        // loop goes on.
                        new RepositoryLogger(repository).LogDebug("Exception while looking up ClassifierID " + attribute.ClassifierID + " on attribute " + RepositoryUtil.GetAttributeNameWithAliasForPrinting(attribute), "System");
                    }

                }
            }

            return geometriesFromAttributes;
        }

        /// <summary>
        /// An exact match on lowercase names, so callers must lowercase first: GM_Point returns
        /// false.
        /// </summary>
        public static bool IsGeometryType(string attributeType)
        {
            bool found = false;
            switch (attributeType)
            {
                case "punkt":
                    found = true;
                    break;

                case "gm_point":
                    found = true;
                    break;

                case "flate":
                    found = true;
                    break;

                case "gm_surface":
                    found = true;
                    break;

                case "kurve":
                    found = true;
                    break;

                case "gm_curve":
                    found = true;
                    break;

                case "sverm":
                    found = true;
                    break;

                case "gm_multipoint":
                    found = true;
                    break;
            }

            return found;
        }

        /// <summary>
        /// Each name and its gm_ counterpart map to the same ArcGIS geometry name; any other input,
        /// including a name not in lowercase, gives null.
        /// </summary>
        private static string FindGeometryTypeFromAttributeType(string attributeType)
        {
            String found = null;
            switch (attributeType)
            {
                case "punkt":
                    found = "Point";
                    break;

                case "gm_point":
                    found = "Point";
                    break;

                case "flate":
                    found = "Polygon";
                    break;

                case "gm_surface":
                    found = "Polygon";
                    break;

                case "kurve":
                    found = "Polyline";
                    break;

                case "gm_curve":
                    found = "Polyline";
                    break;

                case "sverm":
                    found = "Multipoint";
                    break;

                case "gm_multipoint":
                    found = "Multipoint";
                    break;
            }

            return found;
        }
    }
}
