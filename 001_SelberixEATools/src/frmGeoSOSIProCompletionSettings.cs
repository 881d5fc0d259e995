/*
 * Second step of the generation. It receives the object types built earlier and lists every group
 * element name in them for the user to tick. It also offers a choice of how Norwegian letters are
 * transliterated. On the generate click it writes three files into a folder next to the repository
 * connection path and then opens that folder. Setup must run first, because it fills both lists
 * and stores the state the click handler reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Selberix.EA.Tools.Properties;
using Selberix.GISTools.Generators;
using Selberix.GISTools.Generators.GeoSOSIPro;
using Selberix.GISTools.Generators.PostGIS;
using Selberix.Kartverket.SOSI.Model;
using EA;
using File = System.IO.File;

namespace Selberix.EA.Tools
{
    public partial class frmGeoSOSIProCompletionSettings : Form
    {
        private Repository _repository;
        private RepositoryLogger _repositoryLogger;
        private List<Objekttype> _objectTypes;

        public frmGeoSOSIProCompletionSettings()
        {
            InitializeComponent();
        }

        public void Setup(Repository rep, List<Objekttype> objectTypes)
        {
            _repository = rep;
            _repositoryLogger = new RepositoryLogger(_repository);
            _objectTypes = objectTypes;

            // The names come from a set, so each appears once, in no sorted order, and all items
            // start unticked.
            checkedListBoxUseNonCompact.DataSource = GetGroupElementNames();
            InitComboBoxForTransliteration();
        }

        private void checkBoxSelectAllGroupElements_CheckedChanged(object sender, EventArgs e)
        {
            // Copies the select-all state to every item, so unticking the box also clears items
            // that were ticked by hand.
            for (var i = 0; i < checkedListBoxUseNonCompact.Items.Count; i++)
                checkedListBoxUseNonCompact.SetItemCheckState(i, checkBoxSelectAllGroupElements.CheckState);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            var package = _repository.GetTreeSelectedPackage();
            var packageName = package.Name;
            var modelShortName = GetModelShortName(package);
            // First throws if the package has no sosi_versjon tagged value in any letter case, so
            // generation stops before the folder or any file is created.
            var sosiVersion = package.Element.TaggedValues.Cast<TaggedValue>().First(t => t.Name
                .ToLower().Equals("sosi_versjon")).Value;

            // Example: a package named Roads gives a folder geososipro_Roads beside the connection
            // path, and an empty package name gives plain geososipro.
            var directoryPath = Path.Combine(Path.GetDirectoryName(_repository.ConnectionString),
                $"geososipro{(packageName != "" ? $"_{packageName}" : string.Empty)}");

            var groupElementsToInclude = checkedListBoxUseNonCompact.CheckedItems.Cast<object>()
                .Select(checkedItem => checkedItem.ToString()).ToList();

            if (!Directory.Exists(directoryPath))
                Directory.CreateDirectory(directoryPath);

            new SosiDefinitionFileGenerator().Generate(_objectTypes, directoryPath, sosiVersion, groupElementsToInclude,
                _repositoryLogger);
            new PostGisToSosiMappingFileGenerator().Generate(_objectTypes, directoryPath, modelShortName,
                ResolveTransliterationStrategy());
            new TopologyRulesFileGenerator().Generate(_objectTypes, directoryPath, _repositoryLogger);
            Process.Start(directoryPath);
        }

        /// <summary>
        /// Falls back from sosi_kortnavn to sosi_presentasjonsnavn to the lower-cased element name.
        /// A missing, empty or whitespace value counts as absent, so a blank kortnavn and a
        /// presentasjonsnavn of "vegnett" give "vegnett".
        /// </summary>
        private static string GetModelShortName(Package package)
        {
            var sosiKortnavn = package.Element.TaggedValues.Cast<TaggedValue>()
                .FirstOrDefault(t => t.Name.ToLower().Equals("sosi_kortnavn"))?.Value;

            if (string.IsNullOrWhiteSpace(sosiKortnavn))
                sosiKortnavn = package.Element.TaggedValues.Cast<TaggedValue>()
                    .FirstOrDefault(t => t.Name.ToLower().Equals("sosi_presentasjonsnavn"))?.Value;

            if (string.IsNullOrWhiteSpace(sosiKortnavn))
                sosiKortnavn = package.Element.Name.ToLower();

            return sosiKortnavn;
        }

        private List<string> GetGroupElementNames()
        {
            var groupElementNames = new HashSet<string>();

            foreach (var objectType in _objectTypes)
                AddElementsFromObjectType(objectType, groupElementNames);

            return groupElementNames.ToList();
        }

        /// <summary>
        /// Follows the Inkluder chain until it reaches null, so group elements from included object
        /// types are listed too.
        /// </summary>
        private static void AddElementsFromObjectType(Objekttype objectType, HashSet<string> groupElementNames)
        {
            while (objectType != null)
            {
                foreach (var egenskap in objectType.Egenskaper)
                    if (egenskap is Gruppeelement groupElement)
                        AddElementToList(groupElement, groupElementNames);

                objectType = objectType.Inkluder;
            }
        }

        /// <summary>
        /// Adds the name and then recurses into nested group elements, so names at any depth
        /// appear, and repeats collapse in the set.
        /// </summary>
        private static void AddElementToList(Gruppeelement groupElement, HashSet<string> groupElementNames)
        {
            groupElementNames.Add(groupElement.UML_Navn);

            foreach (var egenskap in groupElement.Egenskaper)
                if (egenskap is Gruppeelement groupElementRecursively)
                    AddElementToList(groupElementRecursively, groupElementNames);
        }

        private void InitComboBoxForTransliteration()
        {
            // Binding reads the Name and Value properties of these anonymous objects through
            // DisplayMember and ValueMember.
            var items = new List<object>
            {
                new {Name = "æ=>ae, ø=>oe, å=>aa", Value = "transliterate-norwegian-characters-to-two-chars"},
                new {Name = "æ=>e, ø=>o, å=>a", Value = "transliterate-norwegian-characters-to-single-char"}
            };

            comboBoxTransliteration.DataSource = items;
            comboBoxTransliteration.DisplayMember = "Name";
            comboBoxTransliteration.ValueMember = "Value";
            // ResolveTransliterationStrategy compares against these same value strings, so the two
            // places must stay in step.
            comboBoxTransliteration.SelectedValue = "transliterate-norwegian-characters-to-single-char";
        }

        private TransliterationStrategy ResolveTransliterationStrategy()
        {
            TransliterationStrategy transliterationStrategy;
            // Any value other than the two-character one, including the preselected default, leads
            // to the single-character strategy.
            if (comboBoxTransliteration.SelectedValue.Equals("transliterate-norwegian-characters-to-two-chars"))
                transliterationStrategy = new TransliterateNorwegianCharatersToTwoChars();
            else
                transliterationStrategy = new TransliterateNorwegianCharatersToSingleChar();

            return transliterationStrategy;
        }
    }
}
