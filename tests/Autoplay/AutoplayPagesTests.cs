/*
 * These tests drive the AutoPlay editing pages from FirstPage on a registry seeded with Seed.
 * Start resets and seeds the registry, shows FirstPage and opens the media list. OpenMedia then
 * selects a media type by its event name and presses Next to reach that type's options page. Each
 * saving test is a theory run twice, once writing to the registry and once exporting a .reg file
 * that is then imported. Save checks through the saved predicate that exporting alone leaves the
 * registry unchanged. Offered reads the handlers back through FileAssociationManager, so checks
 * reflect what the program would read rather than what the page holds.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aero.Wizard;
using DefaultProgramsEditorWizard.WizardDialogPages;
using DefaultProgramsEditorWizard.WizardDialogPages.Autoplay;
using DefaultProgramsEditorWizard.Wizard_Dialog_Pages.Autoplay;
using FileAssociationLibrary;
using Xunit;
using ListView = System.Windows.Forms.ListView;

namespace Tests
{
    /// <summary>
    /// The AutoPlay jobs, run from FirstPage through the pages as the program joins them, saved to
    /// the registry or to a .reg file that is then imported.
    /// </summary>
    public class AutoplayPagesTests
    {
        /// <summary>
        /// AP ends with a backslash, so "Handlers\" or "EventHandlers\" plus a key name can be
        /// appended directly.
        /// </summary>
        const string AP = @"HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\AutoplayHandlers\";

        /// <summary>
        /// PlayMusicFilesOnArrival offers only the Player handler. ShowPicturesOnArrival offers the
        /// Viewer handler and the camera handler, and the camera handler has InitCmdLine and a
        /// CLSID instead of a ProgID and verb. The last line creates an empty HKCU Classes key.
        /// </summary>
        const string Seed = @"
[HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\AutoplayHandlers\Handlers\PlayMusic_using_Player]
""Action""=""Play music""
""Provider""=""Player""
""DefaultIcon""=""C:\\player.exe,0""
""InvokeProgID""=""Player.AutoPlay""
""InvokeVerb""=""play""
[HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\AutoplayHandlers\Handlers\ShowPics_using_Viewer]
""Action""=""Show pictures""
""Provider""=""Viewer""
""DefaultIcon""=""C:\\viewer.exe,0""
""InvokeProgID""=""Viewer.AutoPlay""
""InvokeVerb""=""open""
[HKLM\Software\Classes\Player.AutoPlay\shell\play\command]
@=""\""C:\\player.exe\"" \""%1\""""
[HKLM\Software\Classes\Viewer.AutoPlay\shell\open\command]
@=""\""C:\\viewer.exe\"" \""%1\""""
[HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\AutoplayHandlers\EventHandlers\PlayMusicFilesOnArrival]
""PlayMusic_using_Player""=""""
[HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\AutoplayHandlers\Handlers\SampleCamImportOnArrival]
""Action""=""Import with camera tool""
""Provider""=""Sample Cam""
""InitCmdLine""=""/usr/bin/camtool --import""
""CLSID""=""{33333333-3333-3333-3333-333333333333}""
[HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\AutoplayHandlers\EventHandlers\ShowPicturesOnArrival]
""ShowPics_using_Viewer""=""""
""SampleCamImportOnArrival""=""""
[HKCU\Software\Classes]
";

        /// <summary>Starts the wizard at FirstPage on the seeded registry and opens the media list.</summary>
        static AutoplayMediaSelectionPage Start(WizardDialog w)
        {
            // The registry is reset before seeding, so each test sees only Seed and not what an
            // earlier test saved.
            Scratch.Reset();
            Scratch.Import(Seed);
            w.Show();
            w.SwitchToPage(new FirstPage(w));
            // clbAutoplaySettings is reachable directly as a field of FirstPage, and clicking it
            // shows AutoplayMediaSelectionPage.
            Page<FirstPage>(w).clbAutoplaySettings.PerformClick();
            return Page<AutoplayMediaSelectionPage>(w);
        }

        /// <summary>Walks from FirstPage to the options page of one media type.</summary>
        static AutoplayMediaOptionsPage OpenMedia(WizardDialog w, string eventName)
        {
            // Mono returns key names lower-cased, so the media is found by its event name.
            var selection = Start(w);
            // Single fails the test when no media type, or more than one, has that event name.
            Scratch.Field<ListView>(selection, "lvMediaSelection").Items.Cast<ListViewItem>()
                .Single(i => Same(((MediaFormat)i.Tag).KeyName, eventName)).Selected = true;
            Scratch.Field<Button>(selection, "btNext").PerformClick();
            return Page<AutoplayMediaOptionsPage>(w);
        }

        /// <summary>
        /// Key names are compared with an ordinal, case-insensitive match, so a key returned in
        /// different case still counts as the same.
        /// </summary>
        static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        /// <summary>Whether the program's reader lists the handler for the event.</summary>
        static bool Offered(string eventName, string handler)
            => new FileAssociationManager().GetMediaFormats().Single(m => Same(m.KeyName, eventName)).AutoplayHandlerOptions.Any(h => Same(h.KeyName, handler));

        /// <summary>The page now shown by the wizard.</summary>
        static T Page<T>(WizardDialog w) where T : Control
            => Scratch.Find<T>(w, p => p.Visible) ?? throw new Exception(typeof(T).Name + " is not shown");

        /// <summary>
        /// Rows are matched by their exact text, and Single fails when no row, or several rows,
        /// show that action.
        /// </summary>
        static void SelectRow(Control page, string list, string action)
            => Scratch.Field<ListView>(page, list).Items.Cast<ListViewItem>().Single(i => i.Text == action).Selected = true;

        /// <summary>
        /// Saves the options page to the registry, or to a .reg file that must leave the registry
        /// as it was (saved is still false) and is then imported. Returns the success page.
        /// </summary>
        static AutoplaySuccessPage Save(WizardDialog w, AutoplayMediaOptionsPage options, bool toFile, Func<bool> saved)
        {
            if (toFile)
            {
                string file = Path.Combine(Path.GetTempPath(), "autoplay-test.reg");
                // The file name is supplied for the save dialog that the reg-file menu item opens.
                Scratch.AnswerFile(file);
                Scratch.Field<ToolStripMenuItem>(options, "tsmiRegFile").PerformClick();
                // Right after the export, saved() must still be false, which shows the export did
                // not write to the registry.
                Assert.False(saved());
                Assert.StartsWith("Windows Registry Editor Version 5.00", File.ReadAllText(file));
                // Importing the file must bring about the same change a direct save would make.
                Scratch.Import(File.ReadAllText(file));
                File.Delete(file);
            }
            else
                Scratch.Field<Button>(options, "sbSave").PerformClick();

            // Both paths must end with saved() true and the success page shown.
            Assert.True(saved());
            return Page<AutoplaySuccessPage>(w);
        }

        [Theory, InlineData(false), InlineData(true)]
        public void AddsAnExistingHandlerToAMediaTypeAndReturnsToFirstPage(bool toFile)
        {
            using (var w = new WizardDialog())
            {
                var options = OpenMedia(w, "PlayMusicFilesOnArrival");
                Scratch.Field<Button>(options, "btAdd").PerformClick();

                var selection = Page<AutoplayHandlerSelectionPage>(w);
                // A search continued after coming back from a new handler's page scans the list
                // read anew, which holds a handler that another program registered meanwhile.
                Func<System.Collections.Generic.List<AutoplayHandler>> listed = () => Scratch.Field<System.Collections.Generic.List<AutoplayHandler>>(selection, "CurrentList");
                var search = Scratch.Field<Aero.Controls.SearchBox>(selection, "sbSearch");
                search.Text = "s";
                // The filter is not applied the moment Text changes, so the test waits with
                // Scratch.Pump until CurrentList holds two handlers.
                Scratch.Pump(() => listed().Count == 2);
                Scratch.Field<Button>(selection, "clbAddHandler").PerformClick();
                // The handler imported while the new handler's page is open is meant to stand for
                // another program registering one in the meantime.
                Scratch.Import("[" + AP + @"Handlers\ShowSlides_using_Slides]
""Action""=""Show slides""
""Provider""=""Slides""");
                w.GoBack(null, EventArgs.Empty);
                search.Text = "sh";
                // After going back, the search reads the handlers anew, so the imported Show
                // slides handler appears next to Show pictures.
                Scratch.Pump(() => listed().All(h => h.ActionText.StartsWith("Show")));
                Assert.Equal(new[] { "Show pictures", "Show slides" }, listed().Select(h => h.ActionText).OrderBy(a => a));

                var all = listed();
                var list = Scratch.Field<ListView>(selection, "lvHandlerSelection");
                list.SelectedIndices.Clear();
                // Rows are selected by their index in CurrentList, which relies on the list view
                // showing CurrentList in the same order.
                list.SelectedIndices.Add(all.FindIndex(h => Same(h.KeyName, "ShowPics_using_Viewer")));
                Scratch.Field<Button>(selection, "btNext").PerformClick();

                // Next returns to the same options page instance, not a new one.
                Assert.Same(options, Page<AutoplayMediaOptionsPage>(w));
                // Going back from editing the added handler keeps it added.
                SelectRow(options, "lvHandlers", "Show pictures");
                // The added handler is opened for editing, and going back without saving must
                // leave it added.
                Scratch.Field<Button>(options, "btEdit").PerformClick();
                Page<AutoplayHandlerPage>(w);
                w.GoBack(null, EventArgs.Empty);
                Assert.Same(options, Page<AutoplayMediaOptionsPage>(w));
                // The added handler is listed once when Add is opened again.
                Scratch.Field<Button>(options, "btAdd").PerformClick();
                selection = Page<AutoplayHandlerSelectionPage>(w);
                // Exactly one entry for the Viewer handler shows that opening Add again did not
                // add it a second time.
                Assert.Single(Scratch.Field<System.Collections.Generic.List<AutoplayHandler>>(selection, "CurrentList"), h => Same(h.KeyName, "ShowPics_using_Viewer"));
                // Cancel returns to the options page without adding anything.
                Scratch.Field<Button>(selection, "btCancel").PerformClick();

                Assert.Same(options, Page<AutoplayMediaOptionsPage>(w));
                SelectRow(options, "lvHandlers", "Show pictures");
                var success = Save(w, options, toFile, () => Offered("PlayMusicFilesOnArrival", "ShowPics_using_Viewer"));
                // Adding the Viewer handler leaves the handler that was already on the event in
                // place.
                Assert.True(Offered("PlayMusicFilesOnArrival", "PlayMusic_using_Player"));

                // Close returns to FirstPage, and Page throws when that page is not shown.
                Scratch.Field<Button>(success, "btClose").PerformClick();
                Page<FirstPage>(w);
            }
        }

        [Theory, InlineData(false), InlineData(true)]
        public void CreatesANewHandler(bool toFile)
        {
            using (var w = new WizardDialog())
            {
                var options = OpenMedia(w, "ShowPicturesOnArrival");
                Scratch.Field<Button>(options, "btAdd").PerformClick();
                Scratch.Field<Button>(Page<AutoplayHandlerSelectionPage>(w), "clbAddHandler").PerformClick();

                var handlerPage = Page<AutoplayHandlerPage>(w);
                Scratch.Field<TextBox>(handlerPage, "tbActionName").Text = "Import photos";
                Scratch.Field<TextBox>(handlerPage, "tbProgramPath").Text = "\"C:\\importer.exe\" \"%1\"";
                // Turning off inference makes the typed provider and the chosen icon the values
                // that are saved.
                Scratch.Field<CheckBox>(handlerPage, "cbInferProviderText").Checked = false;
                Scratch.Field<TextBox>(handlerPage, "tbProvider").Text = "Importer";
                Scratch.Field<CheckBox>(handlerPage, "cbInferHandlerIcon").Checked = false;
                Scratch.Field<Button>(handlerPage, "btSelectIcon").PerformClick();
                string icon = handlerPage.ChosenIconResourcePath;
                Assert.NotNull(icon);
                Scratch.Field<Button>(handlerPage, "btNext").PerformClick();

                // The page creates the new handler's key name itself, so the test reads it from
                // NewHandlers.
                string key = options.NewHandlers.Single().KeyName;
                Save(w, options, toFile, () => Scratch.Exists(AP + @"Handlers\" + key));
                Assert.Equal("Import photos", Scratch.Value(AP + @"Handlers\" + key, "Action"));
                Assert.Equal("Importer", Scratch.Value(AP + @"Handlers\" + key, "Provider"));
                Assert.Equal(icon, Scratch.Value(AP + @"Handlers\" + key, "DefaultIcon"));

                var read = new FileAssociationManager().GetMediaFormats().Single(m => Same(m.KeyName, "ShowPicturesOnArrival"))
                    .AutoplayHandlerOptions.Single(h => Same(h.KeyName, key));
                // The command typed on the page is read back unchanged.
                Assert.Equal("\"C:\\importer.exe\" \"%1\"", read.CommandPath);
            }
        }

        [Theory, InlineData(false), InlineData(true)]
        public void EditsAHandler(bool toFile)
        {
            using (var w = new WizardDialog())
            {
                var options = OpenMedia(w, "ShowPicturesOnArrival");
                // The camera handler runs through InitCmdLine, shown read-only: it is opened and left
                // unchanged, then only its action changes.
                foreach (var edit in new[] { new[] { "Import with camera tool", "Import with camera tool", null }, new[] { "Show pictures", "Show all pictures", "\"C:\\viewer2.exe\" \"%1\"" }, new[] { "Import with camera tool", "Import photos", null } })
                {
                    // Each step names the row to edit, the new action and a new command, where
                    // null means the command is left as it is. The first step changes nothing, and
                    // the last one renames the camera handler.
                    SelectRow(options, "lvHandlers", edit[0]);
                    Scratch.Field<Button>(options, "btEdit").PerformClick();
                    var handlerPage = Page<AutoplayHandlerPage>(w);
                    Scratch.Field<TextBox>(handlerPage, "tbActionName").Text = edit[1];
                    if (edit[2] != null)
                        Scratch.Field<TextBox>(handlerPage, "tbProgramPath").Text = edit[2];
                    Scratch.Field<Button>(handlerPage, "btNext").PerformClick();
                }
                // An unchanged edit adds nothing; the camera's edited copy keeps its empty command path.
                Assert.Empty(options.NewHandlers);
                // The edited copy of the camera handler keeps an empty CommandPath, because that
                // handler runs through InitCmdLine.
                Assert.Equal("", options.EditMap.Values.Single(h => h.InitCmdLine != null).CommandPath);

                SelectRow(options, "lvHandlers", "Show all pictures");
                Save(w, options, toFile, () => "Show all pictures".Equals(Scratch.Value(AP + @"Handlers\ShowPics_using_Viewer", "Action")));
                // The new command is written under the ProgID and verb the Viewer handler already
                // uses.
                Assert.Equal("\"C:\\viewer2.exe\" \"%1\"", Scratch.Value(@"HKLM\Software\Classes\Viewer.AutoPlay\shell\open\command", ""));
                // Saving keeps the fields that were not edited, such as Provider.
                Assert.Equal("Viewer", Scratch.Value(AP + @"Handlers\ShowPics_using_Viewer", "Provider"));

                string cam = AP + @"Handlers\SampleCamImportOnArrival";
                Assert.Equal("Import photos", Scratch.Value(cam, "Action"));
                // The camera handler keeps its InitCmdLine, gains no InvokeProgID, and gets no
                // class key of its own.
                Assert.Equal("/usr/bin/camtool --import", Scratch.Value(cam, "InitCmdLine"));
                Assert.Null(Scratch.Value(cam, "InvokeProgID"));
                Assert.False(Scratch.Exists(@"HKLM\Software\Classes\SampleCamImportOnArrival"));
            }
        }

        [Theory, InlineData(false), InlineData(true)]
        public void RemovesAHandlerFromAMediaType(bool toFile)
        {
            using (var w = new WizardDialog())
            {
                var options = OpenMedia(w, "PlayMusicFilesOnArrival");
                SelectRow(options, "lvHandlers", "Play music");
                Scratch.Field<Button>(options, "btRemove").PerformClick();
                // Removing the only handler leaves the list empty before anything is saved.
                Assert.Empty(Scratch.Field<ListView>(options, "lvHandlers").Items);

                Save(w, options, toFile, () => !Offered("PlayMusicFilesOnArrival", "PlayMusic_using_Player"));
                // Saving only unlinks the handler from the event; its definition under Handlers
                // stays.
                Assert.True(Scratch.Exists(AP + @"Handlers\PlayMusic_using_Player"));
            }
        }

        /// <summary>
        /// A new handler that is edited before saving is written with its edited values, and one
        /// removed again before saving is not written at all.
        /// </summary>
        [Fact]
        public void PendingNewHandlersAreEditedOrDroppedBeforeSaving()
        {
            using (var w = new WizardDialog())
            {
                var options = OpenMedia(w, "ShowPicturesOnArrival");
                foreach (string action in new[] { "First", "Second" })
                {
                    Scratch.Field<Button>(options, "btAdd").PerformClick();
                    Scratch.Field<Button>(Page<AutoplayHandlerSelectionPage>(w), "clbAddHandler").PerformClick();
                    var page = Page<AutoplayHandlerPage>(w);
                    Scratch.Field<TextBox>(page, "tbActionName").Text = action;
                    Scratch.Field<TextBox>(page, "tbProgramPath").Text = "C:\\new.exe";
                    Scratch.Field<Button>(page, "btNext").PerformClick();
                }
                // The two pending handlers keep their order in NewHandlers.
                string first = options.NewHandlers[0].KeyName, second = options.NewHandlers[1].KeyName;

                SelectRow(options, "lvHandlers", "First");
                Scratch.Field<Button>(options, "btEdit").PerformClick();
                var edit = Page<AutoplayHandlerPage>(w);
                Scratch.Field<TextBox>(edit, "tbActionName").Text = "First edited";
                Scratch.Field<Button>(edit, "btNext").PerformClick();

                SelectRow(options, "lvHandlers", "Second");
                Scratch.Field<Button>(options, "btRemove").PerformClick();
                // A handler that was never saved is dropped from the pending list, not recorded as
                // deleted.
                Assert.Empty(options.DeletedHandlers);

                Save(w, options, false, () => Scratch.Exists(AP + @"Handlers\" + first));
                Assert.Equal("First edited", Scratch.Value(AP + @"Handlers\" + first, "Action"));
                // The removed pending handler is neither written as a handler nor linked to the
                // event.
                Assert.False(Scratch.Exists(AP + @"Handlers\" + second));
                Assert.False(Offered("ShowPicturesOnArrival", second));
                Assert.True(Offered("ShowPicturesOnArrival", first));
            }
        }

        [Fact]
        public void NextWithoutAMediaTypeSelectedShowsAMessage()
        {
            using (var w = new WizardDialog())
            {
                var selection = Start(w);
                Scratch.Field<ListView>(selection, "lvMediaSelection").SelectedItems.Clear();

                bool asked = false;
                // The handler records that a message was shown and closes it with OK.
                Scratch.Answer(f => { asked = true; f.DialogResult = DialogResult.OK; });
                Scratch.Field<Button>(selection, "btNext").PerformClick();
                Assert.True(asked);
                // With no media type selected, Next leaves the same selection page in view.
                Assert.Same(selection, Page<AutoplayMediaSelectionPage>(w));
            }
        }
    }
}
