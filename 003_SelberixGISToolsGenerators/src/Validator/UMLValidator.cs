using System;
using System.Collections.Generic;
using System.Linq;
using EA;

namespace Selberix.GISTools.Generators.Validator
{
    /// <summary>
    /// Runs every rule (each concrete BaseValidator in this assembly) on a package, its elements and
    /// its sub-packages.
    /// </summary>
    public class UMLValidator
    {
        private readonly Repository _repository;
        private readonly ValidatorSettings _settings;

        public UMLValidator(Repository repository, ValidatorSettings settings)
        {
            _repository = repository;
            _settings = settings;
        }

        /// <summary>
        /// A new instance of every rule, ordered by class name.
        /// </summary>
        public List<BaseValidator> GetValidators()
        {
            return typeof(BaseValidator).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(BaseValidator)) && !t.IsAbstract)
                .OrderBy(t => t.Name)
                .Select(t => (BaseValidator)Activator.CreateInstance(t, _repository, _settings))
                .ToList();
        }

        public List<ValidationResult> Validate(Package package)
        {
            var results = new List<ValidationResult>();
            Validate(package, GetValidators(), results);
            return results;
        }

        private void Validate(Package package, List<BaseValidator> validators, List<ValidationResult> results)
        {
            // A model root has no element of its own.
            if (package.Element != null)
            {
                validators.ForEach(v => results.AddRange(v.Validate(package.Element)));
            }
            foreach (Element element in package.Elements)
            {
                validators.ForEach(v => results.AddRange(v.Validate(element)));
            }
            foreach (Package subPackage in package.Packages)
            {
                Validate(subPackage, validators, results);
            }
        }

        /// <summary>
        /// Writes every result to the "System" output tab; true when there is none.
        /// </summary>
        public bool IsValid(Package package)
        {
            var results = Validate(package);
            var logger = new RepositoryLogger(_repository);
            results.ForEach(r => logger.Log(r.ToString()));
            return results.Count == 0;
        }
    }
}
