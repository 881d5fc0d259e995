using System.Collections.Generic;
using System.Text.RegularExpressions;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    /// <summary>
    /// Base of every validation rule. UMLValidator finds the rules as the concrete subclasses of this
    /// type and runs each on every element of a package.
    /// </summary>
    public abstract class BaseValidator
    {
        protected Repository Repository { get; }
        private readonly ValidatorSettings _settings;
        private readonly List<ValidationResult> _results = new List<ValidationResult>();

        protected BaseValidator(Repository repository, ValidatorSettings settings)
        {
            Repository = repository;
            _settings = settings;
        }

        public abstract void RunValidation(Element element);

        public abstract string GetFriendlyName();

        public abstract string GetRuleUrl();

        public abstract string GetRuleId();

        /// <summary>
        /// Runs this rule on one element (a package's own element, a class, ...) and returns the
        /// results of this run. Rules that skip connectors already seen keep that memory for as
        /// long as the instance lives.
        /// </summary>
        public List<ValidationResult> Validate(Element element)
        {
            _results.Clear();
            RunValidation(element);
            return new List<ValidationResult>(_results);
        }

        /// <param name="id">ElementID, AttributeID or ConnectorID of what the message is about.</param>
        protected void AddError(string message, int id)
        {
            _results.Add(new ValidationResult(ValidationResult.SeverityType.Error, message, id, this));
        }

        protected void AddWarning(string message, int id)
        {
            _results.Add(new ValidationResult(ValidationResult.SeverityType.Warning, message, id, this));
        }

        protected bool ValidateForGml()
        {
            return _settings.ValidateForGml;
        }

        protected bool ValidateForDatabase()
        {
            return _settings.ValidateForDatabase;
        }

        protected bool IsPackage(Element element)
        {
            return element.Type == "Package";
        }

        protected bool IsClass(Element element)
        {
            return element.Type == "Class";
        }

        protected bool IsCodelist(Element element)
        {
            return element.Stereotype.ToLower() == "codelist";
        }

        protected bool IsEnum(Element element)
        {
            return element.Stereotype.ToLower() == "enumeration" || element.MetaType.ToLower() == "enumeration";
        }

        protected bool IsApplicationSchemaPackage(Element element)
        {
            return IsPackage(element) && element.Stereotype.ToLower() == "applicationschema";
        }

        protected bool IsGeneralizationConnector(Connector connector)
        {
            return connector.MetaType == "Generalization";
        }

        protected bool IsAssociationConnector(Connector connector)
        {
            return connector.MetaType == "Association";
        }

        protected bool IsAggregationConnector(Connector connector)
        {
            return connector.MetaType == "Aggregation";
        }

        protected bool IsNoteLinkConnector(Connector connector)
        {
            return connector.Type == "NoteLink";
        }

        /// <summary>
        /// Anything but the letters a-z/A-Z, digits and underscore (e.g. æøå, '-', '.') is allowed in
        /// an NCName but not recommended.
        /// </summary>
        protected bool NameHasNotRecommendedCharacters(string name)
        {
            return Regex.IsMatch(name, "[^A-Za-z0-9_]");
        }
    }
}
