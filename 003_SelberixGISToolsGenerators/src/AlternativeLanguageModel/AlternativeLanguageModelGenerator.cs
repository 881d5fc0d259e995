/*
 * Copies the selected package of an Enterprise Architect model into a new .eap file built from an
 * embedded template, then renames the package, its elements and their attributes in the copy to
 * the quoted name in each object's "designation" tagged value, and opens the result. The
 * constructor stores the source repository and a logger in static fields. Generate then reads the
 * target language from the package tag, exports the package as XMI, creates and imports into the
 * new file, and translates it recursively. The language must be stored before translation starts,
 * because every renamed object's language is compared against it.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using EA;

namespace Selberix.GISTools.Generators.AlternativeLanguageModel
{
    public class AlternativeLanguageModelGenerator
    {
        /// <summary>
        /// These static fields are shared by all instances, and each constructor call overwrites
        /// them.
        /// </summary>
        private static RepositoryLogger _repositoryLogger;
        private static string _alternativeLanguage;
        private static Repository _sourceRepository;

        /// <summary>
        /// Recomputed on every read from the current tree selection, so the two reads in Generate
        /// can differ. For a source at C:\models\a.eap with package Roads selected, this gives
        /// C:\models\Roads_translated.eap.
        /// </summary>
        internal string NewModelFilePath => GetNewModelName();

        public AlternativeLanguageModelGenerator(Repository sourceRepository)
        {
            _sourceRepository = sourceRepository;
            _repositoryLogger = SetUpLogger(sourceRepository);
        }

        public void Generate(Package sourcePackage)
        {
            Repository targetRepository = null;
            try
            {
                // Throws if the package has no designation tag or no language in it, before any
                // file is written.
                _alternativeLanguage = GetAlternativeLanguageFromPackage(sourcePackage);
                targetRepository = CopyModelToNewEapFile(sourcePackage.PackageGUID, NewModelFilePath);

                // Takes the first subpackage of the package selected in the new repository as the
                // imported copy.
                Package package = targetRepository.GetTreeSelectedPackage().Packages.GetAt(0);
                TranslatePackageObjects(package);

                // The model is refreshed, closed and exited before the file is launched, so the
                // second repository no longer holds it.
                targetRepository.RefreshModelView(0);
                targetRepository.CloseFile();
                targetRepository.Exit();

                Process.Start(NewModelFilePath); //Dette virker bare hvis det finnes en OCX-hendelseshåndterer, dvs mulig at ikke alle klarer denne operasjonen på egen hånd.
            }
            catch (Exception e)
            {
                // The second repository instance, if it was opened, is shut down on failure too,
                // before the exception is rethrown.
                targetRepository?.Exit();
                throw e;
            }
        }

        private static RepositoryLogger SetUpLogger(Repository repository)
        {
            repository.EnsureOutputVisible("System");
            return new RepositoryLogger(repository);
        }

        /// <summary>
        /// Works depth first: the package's own element, then its elements, then each subpackage in
        /// turn.
        /// </summary>
        internal void TranslatePackageObjects(IDualPackage package)
        {
            UpdateNameToAlternativeLanguageName(package.Element);
            UpdateNameOfElementsToAlternativeLanguageName(package.Elements);
            foreach (Package subPackage in package.Packages)
            {
                TranslatePackageObjects(subPackage);
            }
        }

        /// <summary>
        /// Recurses into nested elements after the element's attributes are renamed and the element
        /// is refreshed.
        /// </summary>
        private static void UpdateNameOfElementsToAlternativeLanguageName(IEnumerable elements)
        {
            foreach (Element element in elements)
            {
                UpdateNameToAlternativeLanguageName(element);

                foreach (global::EA.Attribute elementAttribute in element.Attributes)
                {
                    UpdateNameToAlternativeLanguageName(elementAttribute);
                }

                element.Refresh();
                UpdateNameOfElementsToAlternativeLanguageName(element.Elements);
            }
        }


        /// <summary>
        /// Takes a dynamic object so that elements and attributes share one path. Objects without a
        /// usable designation tag are logged and keep their name.
        /// </summary>
        private static void UpdateNameToAlternativeLanguageName(dynamic eaObject)
        {
            var designationTag = eaObject.TaggedValues.GetByName("designation");

            if (designationTag is TaggedValue || designationTag is AttributeTag)
            {
                bool isLocked = false;
                // Only elements are unlocked for the update, and the lock is restored afterwards.
                if (eaObject is Element && eaObject.Locked)
                {
                    isLocked = eaObject.Locked;
                    eaObject.Locked = false;
                }

                // The name is the text between the double quotes in the tag value, and the
                // language is the two letters after an '@'. For a value of
                // "Main Road"@en that gives Main Road and en.
                var baseName = GetAlternativeNameFromDesignationTag(designationTag);
                var alternativeLanguage = GetAlternativeLanguageFromDesignationTag(designationTag);
                // A language mismatch is only logged; the name is still replaced.
                if (alternativeLanguage != _alternativeLanguage)
                {
                    _repositoryLogger.Log(string.Format(Resources.WarningTaggedLanguageAndAlternativeLanguageMismatch, eaObject.Name, alternativeLanguage, _alternativeLanguage));
                }

                eaObject.Name = baseName;

                // A failed update is logged, and processing continues with the next object.
                if (!eaObject.Update())
                {
                    _repositoryLogger.Log(eaObject.GetLastError());
                }

                if (isLocked)
                {
                    eaObject.Locked = true;
                }
            }
            else
            {
                _repositoryLogger.Log(string.Format(Resources.ErrorObjectNotTranslatedMessage, eaObject.Name));
            }
        }

        internal static string GetAlternativeLanguageFromPackage(IDualPackage package)
        {
            // Because of the cast, any result that is not a TaggedValue counts as a missing tag.
            var designationTag = package.Element.TaggedValues.GetByName("designation") as TaggedValue;

            if (designationTag == null)
            {
                throw new Exception("Package is missing 'designation' tag");
            }
            var packageAlternativeLanguage = GetAlternativeLanguageFromDesignationTag(designationTag);

            if (!string.IsNullOrEmpty(packageAlternativeLanguage))
            {
                return packageAlternativeLanguage;
            }

            throw new Exception("Alternative language could not be found on the 'designation' tag of the package");
        }

        private static string GetAlternativeNameFromDesignationTag(dynamic designationTag)
        {
            // Matches the first run of non-quote characters that sits between two double quotes.
            // With no match, the result is an empty string.
            return new Regex(@"(?<=\" + '"' + @")[^""]+(?="")").Match(designationTag.Value).Value;
        }

        private static string GetAlternativeLanguageFromDesignationTag(dynamic designationTag)
        {
            // Takes only the first two letters after the first '@', so "Veg"@nob yields no.
            return new Regex(@"(?<=\" + '@' + @")[a-zA-Z]{2}").Match(designationTag.Value).Value;
        }

        private static string GetNewModelName()
        {
            var packageName = _sourceRepository.GetTreeSelectedPackage().Name;
            return Path.Combine(Path.GetDirectoryName(_sourceRepository.ConnectionString),$"{packageName}_translated.eap");
        }

        private Repository CopyModelToNewEapFile(string sourcePackageGuid, string newEapFilePath)
        {
            // The XMI goes to an xmi folder beside the source file; CreateDirectory does nothing
            // if the folder already exists.
            var sourcePackageAsFilePath = Path.GetDirectoryName(_sourceRepository.ConnectionString) + @"\xmi\pakkekopiering.xmi";
            Directory.CreateDirectory(Path.GetDirectoryName(sourcePackageAsFilePath));
            // Dialogs are suppressed so the export runs without prompting the user.
            _sourceRepository.SuppressEADialogs = true; 
            _sourceRepository.GetProjectInterface().ExportPackageXMI(sourcePackageGuid, EnumXMIType.xmiEADefault, 1, 0, 0, 0, sourcePackageAsFilePath);


            // File.Create replaces any existing file at the path. If the resource is missing, the
            // stream is null and the new file stays empty.
            using (var resourceStream = GetType().Assembly.GetManifestResourceStream("Selberix.GISTools.Generators.mal.eap"))
            {
                using (var fileStream = File.Create(newEapFilePath))
                {
                    resourceStream?.CopyTo(fileStream);
                }
            }

            var newModelAsRepository = new Repository();
            newModelAsRepository.OpenFile(newEapFilePath);

            // The import places the package under the package with this GUID, which has to exist
            // in the template.
            newModelAsRepository.GetProjectInterface().ImportPackageXMI("{DF4541FF-7C2B-4f20-8340-F8592A3C03D2}", sourcePackageAsFilePath, 1, 0);
            return newModelAsRepository;
        }
    }
}
