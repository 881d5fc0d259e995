using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EA;

namespace Selberix.Tests
{
    /// <summary>
    /// What the job tests share: a model file of the EA stand-in in a folder of its own, a form's control by name, and a
    /// job whose last step opens its result with Process.Start, which Mono here cannot hand to a program.
    /// </summary>
    public static class TestModel
    {
        /// <summary>Writes the model file ("<model>…</model>") into a new temporary folder and opens it.</summary>
        public static Repository Open(string model, string fileName = "model.eap")
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, fileName);
            File.WriteAllText(file, model);
            var repository = new Repository();
            repository.OpenFile(file);
            return repository;
        }

        public static string Folder(Repository repository) => Path.GetDirectoryName(repository.ConnectionString);

        public static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        public static void OpensResult(Action job)
        {
            try
            {
                job();
            }
            catch (Win32Exception e) when (e.StackTrace.Contains("System.Diagnostics.Process.Start"))
            {
            }
        }
    }
}
