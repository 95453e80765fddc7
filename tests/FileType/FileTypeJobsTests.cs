/*
 * Runs each file-type job end to end on a scratch registry seeded with two extensions, .abc and
 * .xyz, their ProgIDs, commands split over HKLM and HKCU, one Open With entry and two CLSID
 * objects. Find starts the wizard at FirstPage, picks a task on FileTypeFirstPage and types a
 * query into the extension search; the test then walks the pages that job leads to. Because lists
 * fill and searches run asynchronously, every wait goes through Scratch.Pump with a condition
 * rather than assuming the UI is ready. Save runs each job either straight into the registry or
 * through an exported .reg file. The export must not change the registry, and importing the file
 * must then give the same result as a direct save.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aero.Wizard;
using DefaultProgramsEditorWizard.WizardDialogPages;
using DefaultProgramsEditorWizard.WizardDialogPages.FileType;
using DefaultProgramsEditorWizard.Wizard_Dialog_Pages.File_Type;
using FileAssociationLibrary;
using Xunit;
using ListView = System.Windows.Forms.ListView;

namespace Tests
{
    /// <summary>
    /// The file-type jobs, each run from FirstPage through FileTypeFirstPage and the pages as the
    /// program joins them, on the scratch registry.
    /// </summary>
    public class FileTypeJobsTests
    {
        /// <summary>
        /// Per-user classes root, where the wizard writes its changes.
        /// </summary>
        const string Classes = @"HKCU\Software\Classes\";
        /// <summary>
        /// CLSIDs registered in the seed with a description, so the object browsers list them.
        /// </summary>
        const string DropClsid = "{11111111-1111-1111-1111-111111111111}";
        const string ExecuteClsid = "{22222222-2222-2222-2222-222222222222}";

        // .abc: "open" in HKCU overrides "open" in HKLM; "print" is only in HKLM.
        const string Seed = @"
[HKLM\Software\Classes\.abc]
@=""abcfile""
[HKLM\Software\Classes\abcfile]
@=""ABC Document""
[HKLM\Software\Classes\abcfile\shell\open\command]
@=""\""/opt/tools/abcview.exe\"" \""%1\""""
[HKLM\Software\Classes\abcfile\shell\print\command]
@=""\""/opt/tools/abcview.exe\"" /p \""%1\""""
[HKCU\Software\Classes\abcfile\shell\open\command]
@=""\""/opt/tools/abcedit.exe\"" \""%1\""""
[HKCU\Software\Classes\.abc\OpenWithList\abcview.exe]
[HKCU\Software\Classes\Applications\abcview.exe\shell\open\command]
@=""\""/opt/tools/abcview.exe\"" \""%1\""""
[HKLM\Software\Classes\.xyz]
@=""xyzfile""
[HKLM\Software\Classes\xyzfile]
@=""XYZ Picture""
[HKLM\Software\Classes\xyzfile\shell\open\command]
@=""\""/opt/tools/xyzview.exe\"" \""%1\""""
[HKCR\CLSID\" + DropClsid + @"]
@=""Sample Drop Handler""
[HKCR\CLSID\" + ExecuteClsid + @"]
@=""Sample Execute Handler""
";

        /// <summary>The page the wizard shows now.</summary>
        static T Page<T>(WizardDialog w) where T : Control
        {
            T page = null;
            // Pumps messages until a visible page of type T exists, since page switches and list
            // loads may finish later.
            Scratch.Pump(() => (page = Scratch.Find<T>(w, p => p.Visible)) != null);
            return page;
        }

        static void Click(Control page, string button) => Scratch.Field<Button>(page, button).PerformClick();

        /// <summary>The extensions the selection page lists, in order.</summary>
        static string[] Listed(ListView list)
        {
            try
            {
                // The list is virtual, so rows are read by index up to VirtualListSize instead of
                // through an item collection.
                return Enumerable.Range(0, list.VirtualListSize).Select(i => list.Items[i].Text).ToArray();
            }
            catch (ArgumentOutOfRangeException)
            {
                // The search swapped the list while it was read.
                return null;
            }
        }

        /// <summary>
        /// Starts the wizard at FirstPage on the seeded registry, opens a file-type task and types
        /// the query into the extension search until just the expected extensions are listed.
        /// </summary>
        static ExtensionSelectionPage Find(WizardDialog w, string task, string query, params string[] expected)
        {
            Scratch.Reset();
            Scratch.Import(Seed);
            w.Show();
            w.SwitchToPage(new FirstPage(w));
            Page<FirstPage>(w).clbFileTypeSettings.PerformClick();
            Scratch.Field<Button>(Page<FileTypeFirstPage>(w), task).PerformClick();
            var selection = Page<ExtensionSelectionPage>(w);
            // Waits until the list has loaded more than one extension before searching, so the
            // search filters a full list.
            Scratch.Pump(() => Scratch.Field<ListView>(selection, "lvExtensions").VirtualListSize > 1);
            return Search(selection, query, expected);
        }

        static ExtensionSelectionPage Search(ExtensionSelectionPage selection, string query, params string[] expected)
        {
            var list = Scratch.Field<ListView>(selection, "lvExtensions");
            Scratch.Field<Aero.Controls.SearchBox>(selection, "sbSearch").Text = query;
            // Done when the rows equal the expected extensions and the first row is selected; for
            // an empty result no row may be selected, for example Math.Min(1, 0) = 0.
            Scratch.Pump(() => Listed(list)?.SequenceEqual(expected) == true && list.SelectedIndices.Count == Math.Min(1, expected.Length));
            return selection;
        }

        static ContextMenuPage OpenContextMenu(WizardDialog w)
        {
            Click(Find(w, "clbContextMenu", "abc", ".abc"), "btNext");
            return Page<ContextMenuPage>(w);
        }

        /// <summary>The listed verbs of the context menu page.</summary>
        static Verb[] Verbs(ContextMenuPage page) => Scratch.Field<ListView>(page, "lvContextMenu").Items.Cast<ListViewItem>().Select(i => (Verb)i.Tag).ToArray();

        static void SelectVerb(ContextMenuPage page, Verb verb)
        {
            var list = Scratch.Field<ListView>(page, "lvContextMenu");
            list.Items.Cast<ListViewItem>().Single(i => i.Tag == verb).Selected = true;
            // The delete button turning enabled shows that the page has processed the selection.
            Scratch.Pump(() => Scratch.Field<Button>(page, "btDelete").Enabled);
        }

        /// <summary>
        /// Saves to the registry, or to a .reg file that must leave the registry as it was and is
        /// then imported.
        /// </summary>
        static void Save(Control page, string registryButton, bool toFile, Func<bool> saved)
        {
            if (toFile)
            {
                string file = Path.Combine(Path.GetTempPath(), "filetype-test.reg");
                Scratch.AnswerFile(file);
                Scratch.Field<ToolStripMenuItem>(page, "tsmiRegFile").PerformClick();
                // Exporting alone must not meet the saved condition; the file is imported
                // afterwards so the same check can prove what it contains.
                Assert.False(saved());
                string text = File.ReadAllText(file);
                // The first line of the file must be the header of the .reg format.
                Assert.StartsWith("Windows Registry Editor Version 5.00", text);
                Scratch.Import(text);
                File.Delete(file);
            }
            else
                Click(page, registryButton);
            Assert.True(saved());
        }

        [Fact]
        public void FindsAnExtensionByTypingAndCancelsBackToTheFileTypePage()
        {
            using (var w = new WizardDialog())
            {
                // A query of the form verb:program matches extensions by their commands; here it
                // is the HKCU "open" that runs abcedit.
                var selection = Find(w, "clbContextMenu", "open:abcedit", ".abc");
                // The typing delay starts each search on the UI thread, the one thread that
                // changes the list of running searches.
                bool onUiThread = false;
                // InvokeRequired is false only on the thread that created the control, so this
                // records whether the timer's handler runs on the UI thread.
                Scratch.Field<System.Timers.Timer>(selection, "delay").Elapsed += delegate { onUiThread = !selection.InvokeRequired; };
                // With "*" as the verb the query matches a program in any command.
                Search(selection, "*:xyzview", ".xyz");
                Assert.True(onUiThread);
                // Plain text matches the file type's description.
                Search(selection, "ABC Doc", ".abc");
                // Nothing matches: the HKLM "open" that runs abcview is overridden by the HKCU
                // one, and "print" is a different verb.
                Search(selection, "open:abcview");
                Search(selection, "xy", ".xyz");

                Click(selection, "btNext");
                // The context menu page names the extension chosen last.
                Assert.Contains(".xyz", Page<ContextMenuPage>(w).lbMainInstructions.Text);
                Click(Page<ContextMenuPage>(w), "btCancel");
                // Cancel must bring back FileTypeFirstPage.
                Page<FileTypeFirstPage>(w);
            }
        }

        /// <summary>
        /// Adds a command line with DDE for the file type, a DropTarget for the extension and a
        /// DelegateExecute for all extensions, through AddVerbPage and its dialogs.
        /// </summary>
        [Theory, InlineData(false), InlineData(true)]
        public void AddsContextMenuCommandsOfEveryKindAndScope(bool toFile)
        {
            using (var w = new WizardDialog())
            {
                var menu = OpenContextMenu(w);

                // The file type has a command named "open" already: the new one must not replace it.
                var add = AddVerb(w, menu, "Open", "rbAddToFileType", "rbUseCommand");
                Scratch.Field<TextBox>(add, "tbProgramPath").Text = "\"/opt/tools/abcedit.exe\" \"%1\"";
                Scratch.Field<CheckBox>(add, "cbUseDDE").Checked = true;
                // The DDE editor opened by btEditDDE is filled in and closed with OK; its message
                // then appears on the page.
                Scratch.Answer(f =>
                {
                    var dde = (DDEInfoEditor)f;
                    dde.tbMessage.Text = "[open(\"%1\")]";
                    dde.tbApplication.Text = "abcedit";
                    dde.tbTopic.Text = "System";
                    dde.DialogResult = DialogResult.OK;
                });
                Click(add, "btEditDDE");
                Assert.Equal("[open(\"%1\")]", Scratch.Field<TextBox>(add, "tbDDEMessage").Text);
                Click(add, "btNext");

                add = AddVerb(w, menu, "Drop It", "rbAddToExtension", "rbUseDropTarget");
                Scratch.Answer(f => Pick(f, "lvCLSIDObjects", DropClsid));
                Click(add, "btBrowseCommand");
                // Browsing puts the chosen object's description into the command box.
                Assert.Equal("Sample Drop Handler", Scratch.Field<TextBox>(add, "tbProgramPath").Text);
                Click(add, "btNext");

                add = AddVerb(w, menu, "Run It", "rbAddToBaseClass", "rbUseDelegateExecute");
                Scratch.Answer(f => Pick(f, "lvCLSIDObjects", ExecuteClsid));
                Click(add, "btBrowseCommand");
                Assert.Equal("Sample Execute Handler", Scratch.Field<TextBox>(add, "tbProgramPath").Text);
                Click(add, "btNext");

                Assert.Same(menu, Page<ContextMenuPage>(w));
                // Key names drop the spaces of the labels, as "Drop It" becomes "DropIt"; the new
                // "Open" keeps its name on the page.
                Assert.Equal(new[] { "Open", "DropIt", "RunIt" }, menu.NewVerbs.Select(v => v.KeyName));
                // The new verbs are appended at the end of the listed verbs, in the order they
                // were added.
                Assert.Equal(menu.NewVerbs, Verbs(menu).Skip(Verbs(menu).Length - 3));

                // The three scopes land under the ProgID's shell, under SystemFileAssociations for
                // the extension, and under "*" for all files; the new "Open" is stored as Open2
                // beside the existing "open".
                string edit = Classes + @"abcfile\shell\Open2", drop = Classes + @"SystemFileAssociations\.abc\shell\DropIt", run = Classes + @"*\shell\RunIt";
                Save(menu, "sbSave", toFile, () => Scratch.Exists(edit));
                Assert.Equal("Open", Scratch.Value(edit, ""));
                // The existing "open" gets no label and keeps its command, so it was not replaced.
                Assert.Null(Scratch.Value(Classes + @"abcfile\shell\open", ""));
                Assert.Equal("\"/opt/tools/abcedit.exe\" \"%1\"", Scratch.Value(Classes + @"abcfile\shell\open\command", ""));
                Assert.Equal("\"/opt/tools/abcedit.exe\" \"%1\"", Scratch.Value(edit + @"\command", ""));
                Assert.Equal("[open(\"%1\")]", Scratch.Value(edit + @"\ddeexec", ""));
                Assert.Equal("abcedit", Scratch.Value(edit + @"\ddeexec\Application", ""));
                Assert.Equal("System", Scratch.Value(edit + @"\ddeexec\Topic", ""));
                Assert.Equal(DropClsid, Scratch.Value(drop + @"\DropTarget", "Clsid"));
                Assert.Equal(ExecuteClsid, Scratch.Value(run + @"\command", "DelegateExecute"));
                Page<SuccessPage>(w);
            }
        }

        static AddVerbPage AddVerb(WizardDialog w, ContextMenuPage menu, string label, string scope, string type)
        {
            Click(menu, "btAdd");
            var add = Page<AddVerbPage>(w);
            Scratch.Field<TextBox>(add, "tbVerbLabel").Text = label;
            // The expander shows the advanced settings.
            Scratch.Field<Panel>(add, "pnAdvanced").Visible = true;
            Scratch.Field<RadioButton>(add, scope).Checked = true;
            Scratch.Field<RadioButton>(add, type).Checked = true;
            return add;
        }

        /// <summary>Selects the object with that CLSID in a browser dialog, once listed, and clicks OK.</summary>
        static void Pick(Form browser, string list, string clsid)
        {
            var objects = Scratch.Field<ListView>(browser, list);
            // The second column holds the CLSID; the wait is needed because the browser fills its
            // list after opening.
            Scratch.Pump(() => objects.Items.Cast<ListViewItem>().Any(i => i.SubItems[1].Text == clsid));
            objects.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == clsid).Selected = true;
            Click(browser, "btNext");
        }

        /// <summary>
        /// Deletes the overriding "open" alone (the overridden one is listed in its place) or with
        /// the one it overrides, and "print", which overrides nothing, directly.
        /// </summary>
        [Theory, InlineData("clbDeleteSelected"), InlineData("clbDeleteAll")]
        public void DeletesCommandsAloneOrWithThoseTheyOverride(string choice)
        {
            using (var w = new WizardDialog())
            {
                var menu = OpenContextMenu(w);
                Verb open = Verbs(menu).Single(v => v.KeyName == "open"), print = Verbs(menu).Single(v => v.KeyName == "print");

                SelectVerb(menu, print);
                // "print" overrides nothing, so it is removed at once, without DeleteVerbPage.
                Click(menu, "btDelete");
                Assert.DoesNotContain(print, Verbs(menu));

                SelectVerb(menu, open);
                Click(menu, "btDelete");
                Click(Page<DeleteVerbPage>(w), choice);
                Assert.Same(menu, Page<ContextMenuPage>(w));
                // Deleting only the selected "open" lists the HKLM one it overrode in its place;
                // deleting all leaves no "open".
                Assert.Equal(choice == "clbDeleteSelected" ? new[] { open.LesserPrecedenceVerb } : new Verb[0], Verbs(menu).Where(v => v.KeyName == "open"));

                Save(menu, "sbSave", false, () => !Scratch.Exists(Classes + @"abcfile\shell\open"));
                // The HKLM "print" is gone, and the HKLM "open" survives only when the selected
                // one was deleted alone.
                Assert.False(Scratch.Exists(@"HKLM\Software\Classes\abcfile\shell\print"));
                Assert.Equal(choice == "clbDeleteSelected", Scratch.Exists(@"HKLM\Software\Classes\abcfile\shell\open"));
            }
        }

        [Theory, InlineData(false), InlineData(true)]
        public void ChangesTheFileTypeOfAnExtension(bool toFile)
        {
            using (var w = new WizardDialog())
            {
                Click(Find(w, "clbFileType", "abc", ".abc"), "btNext");
                var change = Page<ChangeFileTypePage>(w);
                var types = Scratch.Field<ListView>(change, "lvFileTypes");
                Scratch.Pump(() => types.VirtualListSize > 1);
                // Applications is a container of the classes root, not a file type.
                Assert.Equal(new[] { "abcfile", "xyzfile" }, Scratch.Field<System.Collections.Generic.List<ProgID>>(change, "CurrentList").Select(p => p.KeyName));
                Scratch.Field<Aero.Controls.SearchBox>(change, "sbSearch").Text = "xyzfile";
                // Waits until the search has narrowed the list to one row and the page has picked
                // xyzfile as the replacement.
                Scratch.Pump(() => types.VirtualListSize == 1 && Scratch.Field<ProgID>(change, "ReplacementProgID")?.KeyName == "xyzfile");

                Save(change, "sbSave", toFile, () => "xyzfile".Equals(Scratch.Value(Classes + ".abc", "")));
                Page<SuccessPage>(w);
            }
        }

        [Fact]
        public void CreatesANewFileTypeWithDescriptionAndIcon()
        {
            using (var w = new WizardDialog())
            {
                Click(Find(w, "clbFileType", "abc", ".abc"), "btNext");
                Click(Page<ChangeFileTypePage>(w), "clbAddHandler");
                var add = Page<AddFileTypePage>(w);
                // The suggested ProgID is built from the extension without its dot: "abc" gives
                // "abc_auto_file".
                Assert.Equal("abc_auto_file", Scratch.Field<TextBox>(add, "tbNewProgID").Text);
                Scratch.Field<TextBox>(add, "tbDescription").Text = "My ABC";
                Click(add, "btSelectIcon");

                Save(add, "sbSave", false, () => "abc_auto_file".Equals(Scratch.Value(Classes + ".abc", "")));
                Assert.Equal("My ABC", Scratch.Value(Classes + "abc_auto_file", ""));
                // The icon value must end with a comma and an icon index, which may be negative.
                Assert.Matches(@",-?\d+$", (string)Scratch.Value(Classes + @"abc_auto_file\DefaultIcon", ""));
                Page<SuccessPage>(w);
            }
        }

        [Fact]
        public void AddsAndRemovesOpenWithPrograms()
        {
            string tool = Path.Combine(Path.GetTempPath(), "newtool.exe"), other = Path.Combine(Path.GetTempPath(), "othertool.exe");
            // Empty files, so the paths chosen in the file dialog exist.
            File.WriteAllText(tool, "");
            File.WriteAllText(other, "");
            using (var w = new WizardDialog())
            {
                Click(Find(w, "clbOpenWith", "abc", ".abc"), "btNext");
                var openWith = Page<OpenWithPage>(w);
                var list = Scratch.Field<ListView>(openWith, "lvOpenWithApplications");
                // Waits for the one seeded Open With entry, abcview.exe.
                Scratch.Pump(() => list.Items.Count == 1);

                list.Items[0].Selected = true;
                Click(openWith, "btDelete");
                Scratch.AnswerFile(tool);
                Click(openWith, "btAdd");
                // After deleting abcview and adding newtool, one row is left.
                Assert.Single(list.Items);
                // A program added and then deleted again is not written.
                Scratch.AnswerFile(other);
                Click(openWith, "btAdd");
                list.Items.Cast<ListViewItem>().Single(i => i.Text == "othertool").Selected = true;
                Click(openWith, "btDelete");

                Save(openWith, "sbSave", false, () => Scratch.Exists(Classes + @".abc\OpenWithList\newtool.exe"));
                Assert.False(Scratch.Exists(Classes + @".abc\OpenWithList\abcview.exe"));
                // Neither the deleted seeded entry nor the program added and deleted again is
                // present after saving.
                Assert.False(Scratch.Exists(Classes + @".abc\OpenWithList\othertool.exe"));
                Page<SuccessPage>(w);
            }
            // Removed after the wizard is disposed, once the test no longer needs them.
            File.Delete(tool);
            File.Delete(other);
        }

        [Theory, InlineData(false), InlineData(true)]
        public void DeletesAnExtension(bool toFile)
        {
            using (var w = new WizardDialog())
            {
                var selection = Find(w, "clbDeleteExtension", "abc", ".abc");
                // Deleting the extension removes it from both HKLM and HKCU, while the other
                // extension stays.
                Save(selection, "sbDeleteExtension", toFile, () => !Scratch.Exists(@"HKLM\Software\Classes\.abc"));
                Assert.False(Scratch.Exists(Classes + ".abc"));
                Assert.True(Scratch.Exists(@"HKLM\Software\Classes\.xyz"));

                // The export shows where the file went.
                var success = Page<SuccessPage>(w);
                // The file path box is visible only when the job was exported to a file.
                Assert.Equal(toFile, Scratch.Field<TextBox>(success, "tbFilePath").Visible);
            }
        }
    }
}
