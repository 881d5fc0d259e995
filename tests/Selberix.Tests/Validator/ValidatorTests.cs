/*
 * Each rule test builds a small XML model with TestModel.Open, inside a root package named Model.
 * It then picks one rule from UMLValidator's list by class name and runs it on the tree-selected
 * package and on each of that package's elements. The rule's errors and warnings are counted and
 * compared with the row's numbers. Theory rows supply the rule name, a model fragment, the
 * expected counts and the GML and database flags. The last two facts call a rule directly to check
 * its message, and run the whole UMLValidator over nested packages to check the result and the
 * Output lines.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EA;
using Selberix.GISTools.Generators.Validator;
using Xunit;

namespace Selberix.Tests.Validator
{
    public class ValidatorTests
    {
        // Package App under the model root; each case closes it with "</package>".
        private const string App = "<package name='App' stereotype='applicationSchema'>";
        /// <summary>
        /// The name attribute is left open, so each case finishes the tag. For example, Cls +
        /// "'A'/&gt;" gives an empty feature type named A, and Cls + "'A'&gt;" lets attributes
        /// follow before "&lt;/element&gt;".
        /// </summary>
        private const string Cls = "<element type='Class' stereotype='featureType' notes='n' name=";
        /// <summary>
        /// The XML entity &amp;gt; decodes to '&gt;', so the parsed direction reads "Source -&gt;
        /// Destination". The tag stays open for client and supplier ends and a closing
        /// "&lt;/connector&gt;".
        /// </summary>
        private const string Assoc = "<connector type='Association' direction='Source -&gt; Destination' client='A' supplier='B'>";
        /// <summary>
        /// These are the two classes that Assoc's client='A' and supplier='B' refer to.
        /// </summary>
        private const string AB = Cls + "'A'/>" + Cls + "'B'/>";
        /// <summary>
        /// Cases close this tag with client and supplier attributes. The expected counts treat the
        /// client as the subtype: in the abstract and data-type rows, client='B' supplier='A' makes
        /// B inherit from A.
        /// </summary>
        private const string Gen = "<connector type='Generalization' direction='Source -&gt; Destination' ";

        /// <summary>
        /// The wrapper puts every case one level below the root package Model. The tests expect
        /// GetTreeSelectedPackage to return that case's first package.
        /// </summary>
        private static Repository Open(string packages) => TestModel.Open("<model><package name='Model'>" + packages + "</package></model>");

        /// <summary>
        /// Runs one rule (one instance, as UMLValidator does) on package App and on each of its elements.
        /// </summary>
        private static void AssertRule(string rule, string package, int errors, int warnings, bool gml = false, bool database = false)
        {
            // Each call writes a fresh model into its own temporary folder, so the two AssertRule
            // calls in Gml_package_tags share no state.
            var repository = Open(package);
            // The middle settings flag is always false here. Single throws when no rule or more
            // than one rule has that class name, so a misspelt rule name fails the test instead of
            // matching nothing.
            var validator = new UMLValidator(repository, new ValidatorSettings(gml, false, database))
                .GetValidators().Single(v => v.GetType().Name == rule);
            var app = repository.GetTreeSelectedPackage();
            // The package's own Element is checked first. Its result list is then grown with the
            // findings for each entry of app.Elements, and nested packages are not walked here.
            var results = validator.Validate(app.Element);
            foreach (Element element in app.Elements)
            {
                results.AddRange(validator.Validate(element));
            }

            // Only Error and Warning results are counted, so a result of any other severity
            // matches neither expectation.
            Assert.Equal(errors, results.Count(r => r.IsSeverity(ValidationResult.SeverityType.Error)));
            Assert.Equal(warnings, results.Count(r => r.IsSeverity(ValidationResult.SeverityType.Warning)));
            // Every message must be non-empty and free of braces, so a message that still holds a
            // format placeholder such as {0} fails.
            Assert.All(results, r => Assert.Matches(@"^[^{}]+$", r.Message));
            // Assert.Same checks reference identity: each result must point back to the very
            // instance that produced it.
            Assert.All(results, r => Assert.Same(validator, r.Rule));
        }

        /// <summary>
        /// Rows two and three use the same package name 'a:b'. It is expected to be an error only
        /// when the package carries an application-schema stereotype (here capitalised
        /// 'ApplicationSchema'), and not when it has none. A non-ASCII role name gives a warning,
        /// while '1b' gives an error.
        /// </summary>
        [Theory]
        [InlineData("ElementNameIsValid", App + Cls + "'1A'/></package>", 1, 0)]
        [InlineData("ElementNameIsValid", "<package name='a:b' stereotype='ApplicationSchema'>" + Cls + "'A'/></package>", 1, 0)]
        [InlineData("ElementNameIsValid", "<package name='a:b'>" + Cls + "'A'/></package>", 0, 0)]
        [InlineData("ElementNameStartsWithUppercaseLetter", App + Cls + "'a'/>" + Cls + "'_a'/></package>", 0, 1)]
        [InlineData("ElementNameStartsWithUppercaseLetter", App + Cls + "'A'/></package>", 0, 0)]
        [InlineData("PackageNameStartsWithUppercaseLetter", "<package name='app'></package>", 0, 1)]
        [InlineData("PackageNameStartsWithUppercaseLetter", "<package name='App'></package>", 0, 0)]
        [InlineData("ElementStereotypeIsValid", "<package name='App' stereotype='x'>" + Cls + "'A'/><element type='Class' name='B' stereotype='X'/></package>", 0, 2)]
        [InlineData("ElementStereotypeIsValid", "<package name='App' stereotype='Leaf'><element type='Class' name='B' stereotype='CodeList'/><element type='Class' name='C'/></package>", 0, 0)]
        [InlineData("AssociationHasValidRoleName", App + AB + Assoc + "<supplier role='1b' cardinality='1' navigable='true'/></connector></package>", 1, 0)]
        [InlineData("AssociationHasValidRoleName", App + AB + Assoc + "<client role='høyde' cardinality='1' navigable='true'/><supplier role='b' cardinality='1' navigable='true'/></connector></package>", 0, 1)]
        [InlineData("AssociationHasValidRoleName", App + AB + Assoc + "<client role='a' navigable='true'/><supplier role='b' navigable='true'/></connector></package>", 0, 0)]
        [InlineData("AssociationRoleNameStartsWithLowercaseLetter", App + AB + Assoc + "<client role='A' navigable='true'/><supplier role='B' navigable='true'/></connector></package>", 0, 2)]
        [InlineData("AssociationRoleNameStartsWithLowercaseLetter", App + AB + Assoc + "<client role='a' navigable='true'/><supplier role='b' navigable='true'/></connector></package>", 0, 0)]
        public void Names(string rule, string package, int errors, int warnings)
        {
            // Both settings flags stay false for naming rules.
            AssertRule(rule, package, errors, warnings);
        }

        /// <summary>
        /// These cases write their element tags by hand rather than using Cls, because Cls always
        /// sets notes. A notes value of only a space is expected to count as missing.
        /// </summary>
        [Theory]
        [InlineData("ElementHasDescription", App + "<element type='Class' name='A' notes=' '/></package>", 0, 1)]
        [InlineData("ElementHasDescription", App + "<element type='Class' name='A' notes='Et hus'/></package>", 0, 0)]
        [InlineData("PackageHasDescription", "<package name='App'></package>", 0, 1)]
        [InlineData("PackageHasDescription", "<package name='App' notes='Skjema'></package>", 0, 0)]
        public void Descriptions(string rule, string package, int errors, int warnings)
        {
            AssertRule(rule, package, errors, warnings);
        }

        /// <summary>
        /// This theory defaults gml to true, unlike AssertRule, and only the lowercase 'topo' row
        /// without a tag turns it off. The NoteLink connector in the first row adds nothing, so
        /// only the unspecified association warns. In the multiplicity rows, two navigable ends
        /// without cardinality give one error, and a non-navigable end without cardinality gives
        /// none.
        /// </summary>
        [Theory]
        [InlineData("AssociationDirectionIsSpecified", App + AB + "<connector type='Association' direction='Unspecified' client='A' supplier='B'/><connector type='NoteLink' client='A' supplier='B'/></package>", 0, 1)]
        [InlineData("AssociationDirectionIsSpecified", App + AB + Assoc + "</connector></package>", 0, 0)]
        [InlineData("AssociationMultiplicityIsSpecified", App + AB + Assoc + "<client role='a' navigable='true'/><supplier role='b' navigable='true'/></connector></package>", 1, 0)]
        [InlineData("AssociationMultiplicityIsSpecified", App + AB + Assoc + "<client role='a' navigable='false'/><supplier role='b' cardinality='0..*' navigable='true'/></connector></package>", 0, 0)]
        [InlineData("AssociationValidTopo", App + AB + "<connector type='Association' stereotype='Topo' client='A' supplier='B'><supplier role='b'/></connector></package>", 1, 0)]
        [InlineData("AssociationValidTopo", App + AB + "<connector type='Association' stereotype='topo' client='A' supplier='B'><supplier role='b'/></connector></package>", 0, 0, false)]
        [InlineData("AssociationValidTopo", App + AB + "<connector type='Association' stereotype='topo' client='A' supplier='B'><supplier role='b'><tag name='xsdEncodingRule' value='sosi'/></supplier></connector></package>", 0, 0)]
        [InlineData("DatatypeElementHasValidConnectors", App + "<element type='Class' name='A' stereotype='dataType'/>" + Cls + "'B'/>" + Assoc + "</connector></package>", 0, 1)]
        [InlineData("DatatypeElementHasValidConnectors", App + "<element type='Class' name='A' stereotype='dataType'/>" + Cls + "'B'/>" + Gen + "client='B' supplier='A'/></package>", 0, 0)]
        public void Associations(string rule, string package, int errors, int warnings, bool gml = true)
        {
            AssertRule(rule, package, errors, warnings, gml);
        }

        /// <summary>
        /// In the first row, A and B are both abstract and B extends A, so both warn. Adding a
        /// concrete C under B clears both, so a concrete grandchild counts. A feature type under a
        /// dataType gives two errors, but not under 'FeatureType', whose capital F is expected to
        /// match. In DatatypeHasAttributes, an attribute-less dataType passes only when it inherits
        /// from the one with an attribute.
        /// </summary>
        [Theory]
        [InlineData("AbstractElementHasRealizableChildElement", App + Cls + "'A' abstract='1'/>" + Cls + "'B' abstract='1'/>" + Gen + "client='B' supplier='A'/></package>", 0, 2)]
        [InlineData("AbstractElementHasRealizableChildElement", App + Cls + "'A' abstract='1'/>" + Cls + "'B' abstract='1'/>" + Cls + "'C' abstract='0'/>" + Gen + "client='B' supplier='A'/>" + Gen + "client='C' supplier='B'/></package>", 0, 0)]
        [InlineData("InheritanceIsBetweenEqualTypes", App + "<element type='Class' name='A' stereotype='dataType'/>" + Cls + "'B'/>" + Gen + "client='B' supplier='A'/></package>", 2, 0)]
        [InlineData("InheritanceIsBetweenEqualTypes", App + "<element type='Class' name='A' stereotype='FeatureType'/>" + Cls + "'B'/>" + Gen + "client='B' supplier='A'/></package>", 0, 0)]
        [InlineData("MultipleInheritance", App + AB + Cls + "'C'/>" + Gen + "client='C' supplier='A'/>" + Gen + "client='C' supplier='B'/></package>", 1, 0)]
        [InlineData("MultipleInheritance", App + AB + Cls + "'C'/>" + Gen + "client='B' supplier='A'/>" + Gen + "client='C' supplier='A'/></package>", 0, 0)]
        [InlineData("MultipleInheritance", App + AB + Cls + "'C'/>" + Gen + "client='C' supplier='A'/>" + Gen + "client='C' supplier='B'/><connector type='Association' client='C' supplier='A'/></package>", 1, 0)]
        [InlineData("DatatypeHasAttributes", App + "<element type='Class' name='A' stereotype='dataType'/></package>", 1, 0)]
        [InlineData("DatatypeHasAttributes", App + "<element type='Class' name='A' stereotype='DataType'><attribute name='a' type='Integer'/></element><element type='Class' name='B' stereotype='dataType'/>" + Gen + "client='A' supplier='B'/></package>", 1, 0)]
        [InlineData("DatatypeHasAttributes", App + "<element type='Class' name='A' stereotype='DataType'><attribute name='a' type='Integer'/></element><element type='Class' name='B' stereotype='dataType'/>" + Gen + "client='B' supplier='A'/></package>", 0, 0)]
        public void Inheritance(string rule, string package, int errors, int warnings)
        {
            AssertRule(rule, package, errors, warnings);
        }

        [Theory]
        [InlineData("CodelistElementHasUri", "<element type='Class' name='K' stereotype='codeList'><tag name='asDictionary' value='true'/><tag name='codeList' value='http://example.org/k'/></element></package>", 0, 0)]
        [InlineData("CodelistElementHasUri", "<element type='Class' name='K' stereotype='codeList'><tag name='asDictionary' value='true'/><tag name='codeList' value=''/></element></package>", 0, 1)]
        [InlineData("CodelistElementHasUri", "<element type='Class' name='K' stereotype='codeList'><tag name='asDictionary' value='True'/></element></package>", 0, 0)]
        [InlineData("CodelistvalueHasValidName", "<element type='Class' name='K' stereotype='codeList'><attribute name='a b'/><attribute name='x' default='1:2'/><attribute name='01'/></element></package>", 0, 2)]
        [InlineData("CodelistvalueHasValidName", "<element type='Class' name='K' stereotype='CodeList'><attribute name='a b' default='ab'/><attribute name='01'/></element></package>", 0, 0)]
        public void Codelists(string rule, string elements, int errors, int warnings)
        {
            // GML is always on for code-list rules.
            AssertRule(rule, App + elements, errors, warnings, gml: true);
        }

        /// <summary>
        /// Each row runs twice. The first run is on App with its applicationSchema stereotype and
        /// expects the row's error count. The second is on a plain App with the same tags and
        /// expects nothing. With GML off, even a missing xsdDocument gives no error.
        /// </summary>
        [Theory]
        [InlineData("PackageHasValidGmlNamespace", "<tag name='targetNamespace' value='ikke uri'/>", true, 1)]
        [InlineData("PackageHasValidGmlNamespace", "<tag name='targetNamespace' value='http://example.org/app'/>", true, 0)]
        [InlineData("PackageHasValidGmlNamespace", "", false, 0)]
        [InlineData("PackageHasValidGmlXsdDocument", "<tag name='xsdDocument' value='1app.xsd'/>", true, 1)]
        [InlineData("PackageHasValidGmlXsdDocument", "", true, 1)]
        [InlineData("PackageHasValidGmlXsdDocument", "<tag name='xsdDocument' value='app.xsd'/>", true, 0)]
        [InlineData("PackageHasValidGmlXsdDocument", "", false, 0)]
        public void Gml_package_tags(string rule, string tags, bool gml, int errors)
        {
            AssertRule(rule, App + tags + "</package>", errors, 0, gml);
            AssertRule(rule, "<package name='App'>" + tags + "</package>", 0, 0, gml);
        }

        /// <summary>
        /// With the database flag on, 'select' and 'Order' give two errors, so the capitalised
        /// 'Order' is expected to match too, and the third name passes. Attributes of code lists
        /// and enumerations are expected not to be checked.
        /// </summary>
        [Theory]
        [InlineData(Cls + "'A'><attribute name='select'/><attribute name='Order'/><attribute name='navn'/></element>", true, 2)]
        [InlineData(Cls + "'A'><attribute name='select'/></element>", false, 0)]
        [InlineData("<element type='Class' name='K' stereotype='codeList'><attribute name='select'/></element><element type='Enumeration' name='E'><attribute name='from'/></element>", true, 0)]
        public void Reserved_sql_names(string elements, bool database, int errors)
        {
            AssertRule("AttributeHasNotReservedSqlName", App + elements + "</package>", errors, 0, database: database);
        }

        /// <summary>
        /// Attribute classifiers form the reference graph. In row one, A and B point at each other
        /// and C points into that cycle, and three errors are expected. A self-reference gives one
        /// error. In row three, A reaches B through two attributes and the chain ends at
        /// CharacterString, which has no classifier, so no cycle is found.
        /// </summary>
        [Theory]
        [InlineData(Cls + "'A'><attribute name='b' type='B' classifier='B'/></element>" + Cls + "'B'><attribute name='a' type='A' classifier='A'/></element>" + Cls + "'C'><attribute name='a' type='A' classifier='A'/></element>", 3)]
        [InlineData(Cls + "'A'><attribute name='a' type='A' classifier='A'/></element>", 1)]
        [InlineData(Cls + "'A'><attribute name='b' type='B' classifier='B'/><attribute name='b2' type='B' classifier='B'/></element>" + Cls + "'B'><attribute name='c' type='C' classifier='C'/></element>" + Cls + "'C'><attribute name='n' type='CharacterString'/></element>", 0)]
        public void Circular_references(string elements, int errors)
        {
            AssertRule("ModelHasNoCircularReferences", App + elements + "</package>", errors, 0);
        }

        [Fact]
        public void Circular_reference_names_the_chain()
        {
            var repository = Open(App + Cls + "'A'><attribute name='b' type='B' classifier='B'/></element>" + Cls + "'B'><attribute name='a' type='A' classifier='A'/></element></package>");
            var a = (Element)repository.GetTreeSelectedPackage().Elements.GetByName("A");
            // The rule is built directly rather than taken from UMLValidator. Single requires
            // exactly one finding for A.
            var result = new ModelHasNoCircularReferences(repository, new ValidatorSettings(false, false, false)).Validate(a).Single();
            Assert.Equal(a.ElementID, result.ObjectId);
            // The message spells the path attribute by attribute, starting and ending at A.
            Assert.Contains("A.b -> B.a -> A", result.Message);
        }

        [Fact]
        public void UMLValidator_validates_nested_packages()
        {
            // Every package and element here has notes and a capitalised name. The string is left
            // open so one model can add nested packages and the other just closes it.
            const string clean = "<package name='App' notes='n'><element type='Class' name='A' notes='n'/>";
            // The only flaw is the lowercase class b, placed two package levels below App.
            var repository = Open(clean + "<package name='Sub' notes='n'><package name='Sub2' notes='n'>"
                + "<element type='Class' name='b' notes='n'/></package></package></package>");
            var validator = new UMLValidator(repository, new ValidatorSettings(false, false, false));
            var app = repository.GetTreeSelectedPackage();

            // With all settings off, the validator is expected to list exactly 22 rules, each with
            // a friendly name.
            Assert.Equal(22, validator.GetValidators().Count);
            Assert.All(validator.GetValidators(), v => Assert.False(string.IsNullOrEmpty(v.GetFriendlyName())));
            // Unlike AssertRule, Validate on the package is expected to reach b through Sub and
            // Sub2, and to report only that one finding.
            var result = validator.Validate(app).Single();
            Assert.Equal("ElementNameStartsWithUppercaseLetter", result.Rule.GetType().Name);
            Assert.False(validator.IsValid(app));
            // The same finding is expected in repository.Output as a line with this prefix that
            // mentions b.
            Assert.Contains(repository.Output, line => line.StartsWith("[System] Advarsel V1024: ") && line.Contains("b"));

            var cleanRepository = Open(clean + "</package>");
            // The clean model is checked with every flag turned on, and it is expected to pass and
            // to write nothing to Output.
            Assert.True(new UMLValidator(cleanRepository, new ValidatorSettings(true, true, true)).IsValid(cleanRepository.GetTreeSelectedPackage()));
            Assert.Empty(cleanRepository.Output);
        }
    }
}
