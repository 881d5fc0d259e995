// Stands in for Enterprise Architect (EA) as the host program: loads the add-in assembly from a path, creates
// Selberix.EA.Tools.Main by name as EA does (by ProgID, no compile-time reference), calls its EA_* methods and reads
// typed commands from standard input:
//   open <file> | select <package path> | show | menu | click <item label> | validate | save | quit
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace EA
{
    internal static class Host
    {
        private const string Location = "MainMenu";

        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: mono EA.exe <path of Selberix.EA.Tools.dll> [model]");
                return 2;
            }
            // Commands and menu labels (e.g. "&Slå på/av alias i diagram") are UTF-8 whatever the locale.
            Console.InputEncoding = Console.OutputEncoding = new UTF8Encoding(false);
            var start = Directory.GetCurrentDirectory();
            var addinPath = Path.GetFullPath(args[0]);
            // The add-in's references to EA resolve to this program, as they do to the running EA; its other
            // references (whatever version they ask for) to the assemblies in its own folder.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                var name = new AssemblyName(e.Name).Name;
                var file = Path.Combine(Path.GetDirectoryName(addinPath), name + ".dll");
                return name == "EA" ? typeof(Host).Assembly : File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            var type = Assembly.LoadFrom(addinPath).GetType("Selberix.EA.Tools.Main", true);
            Directory.SetCurrentDirectory(Path.GetDirectoryName(addinPath));
            dynamic addin = Activator.CreateInstance(type);
            var repo = new Repository();
            // Commands typed by another program: a message box the add-in shows is printed and closed, as a user
            // would read and close it.
            if (Console.IsInputRedirected) System.Windows.Forms.Application.Idle += CloseMessageBoxes;
            Run(() => addin.EA_Connect(repo));
            Run(() => addin.EA_OnInitializeUserRules(repo));
            if (args.Length > 1) Run(() => Open(repo, Path.Combine(start, args[1])));

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                var space = line.IndexOf(' ');
                var command = space < 0 ? line : line.Substring(0, space);
                var arg = space < 0 ? "" : line.Substring(space + 1).Trim();
                if (command == "quit") break;
                Run(() =>
                {
                    switch (command)
                    {
                        case "": break;
                        case "open": Open(repo, Path.Combine(start, arg)); break;
                        case "select":
                            Console.WriteLine(repo.SelectPackage(arg) != null ? "selected " + arg : "no package " + arg);
                            break;
                        case "show": Show(repo.GetTreeSelectedPackage(), ""); break;
                        case "menu": Menu(addin, repo, "", "", true, new List<(string, string)>()); break;
                        case "click": Click(addin, repo, arg); break;
                        case "validate": Validate(addin, repo); break;
                        case "save":
                            repo.Save();
                            Console.WriteLine("saved " + repo.ConnectionString);
                            break;
                        default:
                            Console.WriteLine("commands: open <file>, select <package path>, show, menu, click <item label>, validate, save, quit");
                            break;
                    }
                });
            }
            Run(() => addin.EA_Disconnect());
            return 0;
        }

        // An error in the add-in is printed and the host goes on, as EA reports it and goes on.
        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
            }
        }

        private static void CloseMessageBoxes(object sender, EventArgs e)
        {
            foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
            {
                var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(form);
                Console.WriteLine("[message] " + form.Text + ": " + text);
                form.Close();
            }
        }

        private static void Open(Repository repo, string file)
        {
            Console.WriteLine(repo.OpenFile(file) ? "opened " + repo.ConnectionString : "cannot open " + file);
        }

        private static void Show(Package package, string indent)
        {
            if (package == null)
            {
                Console.WriteLine("no package selected");
                return;
            }
            var stereotype = package.Element == null || package.Element.Stereotype == "" ? "" : " «" + package.Element.Stereotype + "»";
            Console.WriteLine(indent + "package " + package.Name + stereotype);
            foreach (Element e in package.Elements.All)
            {
                Console.WriteLine(indent + "  " + e.Type + " " + e.Name + (e.Stereotype == "" ? "" : " «" + e.Stereotype + "»"));
                foreach (Attribute a in e.Attributes.All)
                    Console.WriteLine(indent + "    " + a.Name + " : " + a.Type + " [" + a.LowerBound + ".." + a.UpperBound + "]");
            }
            foreach (Package sub in package.Packages.All) Show(sub, indent + "  ");
        }

        // Asks for the menu as EA does: "" first, then the returned name, then each submenu name (starting with "-").
        private static void Menu(dynamic addin, Repository repo, string menu, string indent, bool print, List<(string Menu, string Item)> items)
        {
            object answer = addin.EA_GetMenuItems(repo, Location, menu);
            var labels = answer is string s ? (s == "" ? new string[0] : new[] { s })
                : ((IEnumerable)answer ?? new object[0]).Cast<object>().Select(o => o.ToString()).ToArray();
            foreach (var label in labels)
            {
                bool enabled = true, isChecked = false;
                addin.EA_GetMenuState(repo, Location, menu, label, ref enabled, ref isChecked);
                if (print) Console.WriteLine(indent + label + (enabled ? "" : " (disabled)") + (isChecked ? " (checked)" : ""));
                if (label.StartsWith("-"))
                    Menu(addin, repo, label, indent + "  ", print, items);
                else if (enabled)
                    items.Add((menu, label));
            }
        }

        // Only an item the current menu offers can be clicked: the add-in's licence check stays in force.
        private static void Click(dynamic addin, Repository repo, string label)
        {
            var items = new List<(string Menu, string Item)>();
            Menu(addin, repo, "", "", false, items);
            var found = items.FirstOrDefault(i => i.Item == label);
            if (found.Item == null)
            {
                Console.WriteLine("the menu does not offer \"" + label + "\"");
                return;
            }
            addin.EA_MenuClick(repo, Location, found.Menu, found.Item);
        }

        // Runs every rule the add-in defined on the selected package's elements, connectors and attributes.
        private static void Validate(dynamic addin, Repository repo)
        {
            var package = repo.GetTreeSelectedPackage();
            if (package == null)
            {
                Console.WriteLine("no package selected");
                return;
            }
            var elements = new List<Element>();
            Collect(package, elements);
            var connectors = elements.SelectMany(e => e.Connectors.All.Cast<Connector>()).Distinct().ToList();
            var project = repo.GetProjectInterface();
            var before = project.Results.Count;
            foreach (var rule in project.Rules)
            {
                foreach (var e in elements) addin.EA_OnRunElementRule(repo, rule.Id, e);
                foreach (var c in connectors) addin.EA_OnRunConnectorRule(repo, rule.Id, (long)c.ConnectorID);
                foreach (var e in elements)
                    foreach (Attribute a in e.Attributes.All) addin.EA_OnRunAttributeRule(repo, rule.Id, a.AttributeGUID, (long)e.ElementID);
            }
            Console.WriteLine((project.Results.Count - before) + " result(s) published");
        }

        private static void Collect(Package package, List<Element> elements)
        {
            foreach (Element e in package.Elements.All) elements.Add(e);
            foreach (Package sub in package.Packages.All) Collect(sub, elements);
        }
    }
}
