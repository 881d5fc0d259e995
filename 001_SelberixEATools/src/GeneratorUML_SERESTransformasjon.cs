/*
 * Copies the package selected in the model tree into a new model file made from an embedded
 * template, then renames class stereotypes in that copy. The selected package is exported as XMI
 * into an xmi folder beside the repository file. The embedded Selberix.EA.Tools.mal.eap resource
 * is written beside it as the package name plus _SERES.eap. A second Repository opens that copy,
 * imports the XMI under a fixed package GUID and hands the imported package to ConvertClasses. The
 * order matters: the XMI must exist before the import, the copy must be closed before it is
 * opened, and Exit runs before the file is launched.
 */
using System;
using System.Collections.Generic;
using EA;
using System.IO;
using System.Windows.Forms;
using Attribute = EA.Attribute;
using System.Net.Http;

namespace Selberix.EA.Tools
{
    public class GeneratorUML_SERESTransformasjon : BaseGenerator
    {
        public GeneratorUML_SERESTransformasjon(Repository repository) : base(repository)
        {            
        }

        public void ExecuteTransformerToSERES()
        {
            try
            {
                Package package = _repository.GetTreeSelectedPackage();

                // ConnectionString is treated as a file path. For D:\m\model.eap, eaFolder is D:\m
                // and xmiFile is D:\m\xmi\pakkekopiering.xmi, and a package named Veg gives
                // D:\m\Veg_SERES.eap.
                string eaFolder = Path.GetDirectoryName(_repository.ConnectionString);
                string xmiFile = eaFolder + @"\xmi\pakkekopiering.xmi";
                string xmiFolder = Path.GetDirectoryName(xmiFile);
                string temaPakkenavn = package.Name + "_SERES.eap";
                // File.Create below replaces any earlier file of this name, so a rerun discards
                // the previous output.
                string malPakkenavn = eaFolder + '\\' + temaPakkenavn;

                // The folder has to exist before the export writes xmiFile into it.
                if (!Directory.Exists(xmiFolder))
                {
                    Directory.CreateDirectory(xmiFolder);
                }

                // Keeps the tool's own dialogs from interrupting the export.
                _repository.SuppressEADialogs = true;
                _repository.GetProjectInterface().ExportPackageXMI(package.PackageGUID, EnumXMIType.xmiEADefault, 1, 0, 0, 0, xmiFile);
                _repository.SuppressEADialogs = false;

                // Create a file to write to.
                using (Stream myStream = this.GetType().Assembly.GetManifestResourceStream("Selberix.EA.Tools.mal.eap"))
                using (FileStream fileStream = File.Create(malPakkenavn))
                {
                    // The file is closed before the second repository opens it.
                    myStream.CopyTo(fileStream);
                }

                Repository newRepository = new Repository();
                newRepository.OpenFile(malPakkenavn);
                try
                {
                    //Importer 'tema'-pakken inn i den nye malen
                    newRepository.GetProjectInterface().ImportPackageXMI("{DF4541FF-7C2B-4f20-8340-F8592A3C03D2}", xmiFile, 1, 1);

                    // The lookup uses the same fixed GUID as the import target, so the conversion
                    // runs on the template package that received the XMI.
                    Package temaInEAFile = newRepository.GetPackageByGuid("{DF4541FF-7C2B-4f20-8340-F8592A3C03D2}");

                    // The stereotypes are changed only in newRepository, not in the model the
                    // export came from.
                    ConvertClasses(temaInEAFile, newRepository);
                }
                finally
                {
                    // Exit releases the file before it is opened in its associated program, also
                    // when the import or the conversion fails.
                    newRepository.Exit();
                }
                System.Diagnostics.Process.Start(malPakkenavn);


            }
            catch (Exception e)
            {
                // Any exception ends the run and only its message is logged, so the user sees no
                // error and the stack trace is lost.
                LogDebug(e.Message);
            }
        }

        /// <summary>
        /// Works depth-first, changing stereotypes only on elements whose Type is exactly Class and
        /// comparing the old stereotype in lower case. It then recurses into every subpackage, and
        /// each change is saved by its own Update call.
        /// </summary>
        private void ConvertClasses(Package childPackage, Repository repository)
        {
            foreach (Element eaClass in childPackage.Elements)
            {
                if (eaClass.Type == "Class")
                {
                    // Example: CodeList or ENUMERATION both become a match once lowered, so the
                    // class becomes Kodeliste and every attribute becomes Kodelisteelement.
                    if (eaClass.Stereotype.ToLower() == "codelist" || eaClass.Stereotype.ToLower() == "enumeration")
                    {
                        eaClass.Stereotype = "Kodeliste";
                        eaClass.Update();

                        foreach (Attribute attribute in eaClass.Attributes)
                        {
                            attribute.Stereotype = "Kodelisteelement";
                            attribute.Update();
                        }
                    } 
                    else if (eaClass.Stereotype.ToLower() == "datatype")
                    {
                        eaClass.Stereotype = "Objekttype";
                        eaClass.Update();
                    }
                    else
                    {
                        // Any other stereotype, including an empty one, becomes Komplekstype.
                        eaClass.Stereotype = "Komplekstype";
                        eaClass.Update();                        
                    }
                }
            }
            foreach (Package viewPackage in childPackage.Packages)
            {
                ConvertClasses(viewPackage, repository);
            }
        }

        private void LogDebug(string message, string category = @"System")
        {
            // The category argument is not passed on; base.LogDebug receives System whatever the
            // caller gives.
            base.LogDebug(message, "System");
        }
    }
}
