/*
 * Drives the wizard's Default Programs path on a scratch registry seeded with one registered
 * application, Picture Viewer, and three extensions in different states. OpenCapabilities leads
 * every test from FirstPage through program selection to the capabilities page, where .png is
 * unticked and .jpg is ticked. The tests then either save to the registry or export a .reg file,
 * check what was written, and close the success page back to FirstPage. A separate test checks
 * that pressing Next with no program selected shows a message and leaves the wizard on the
 * selection page.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aero.Controls;
using Aero.Wizard;
using DefaultProgramsEditorWizard.Wizard_Dialog_Pages.Default_Programs;
using DefaultProgramsEditorWizard.WizardDialogPages;
using DefaultProgramsEditorWizard.WizardDialogPages.DefaultPrograms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Default Programs Settings: FirstPage → DefaultProgramsSelectionPage →
    /// DefaultProgramsCapabilitiesPage → DefaultProgramsSuccessPage, saved to the registry or to a
    /// .reg file.
    /// </summary>
    public class DefaultProgramsTests
    {
        /// <summary>
        /// Prefix of the per-user extension keys; the tests append an extension and \UserChoice to
        /// read or probe the stored choice.
        /// </summary>
        const string FileExts = @"HKCU\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\";

        // Picture Viewer declares .png (its user choice: checked), .jpg (its ProgID, no user
        // choice: mixed) and .gif (another file type: unchecked).
        const string Seed = @"
[HKLM\Software\RegisteredApplications]
""Pictures""=""Software\\Vendor\\Pictures\\Capabilities""
[HKLM\Software\Vendor\Pictures\Capabilities]
""ApplicationName""=""Picture Viewer""
""ApplicationDescription""=""Shows pictures""
""ApplicationIcon""=""C:\\Vendor\\pics.exe,0""
[HKLM\Software\Vendor\Pictures\Capabilities\FileAssociations]
"".png""=""Vendor.png""
"".jpg""=""Vendor.jpg""
"".gif""=""Vendor.gif""
[HKLM\Software\Classes\.png]
@=""pngfile""
[HKLM\Software\Classes\.jpg]
@=""Vendor.jpg""
[HKLM\Software\Classes\.gif]
@=""giffile""
[HKLM\Software\Classes\Vendor.jpg\shell\open\command]
@=""C:\\Vendor\\pics.exe \""%1\""""
[HKCU\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.png\UserChoice]
""Progid""=""Vendor.png""
";

        /// <summary>
        /// Takes the visible control of type T as the page the wizard shows now.
        /// </summary>
        static T Shown<T>(Form wizard) where T : Control => Scratch.Find<T>(wizard, c => c.Visible);

        /// <summary>
        /// Starts the wizard on FirstPage, opens Default Programs Settings, picks Picture Viewer
        /// and unticks .png and ticks the mixed .jpg on the capabilities page.
        /// </summary>
        static WizardDialog OpenCapabilities()
        {
            // Reset before Import so each test starts from exactly the seed and not from what an
            // earlier test wrote.
            Scratch.Reset();
            Scratch.Import(Seed);
            WizardDialog wizard = new WizardDialog();
            wizard.Show();
            wizard.SwitchToPage(new FirstPage(wizard));
            Shown<FirstPage>(wizard).clbDefaultProgramsSettings.PerformClick();

            DefaultProgramsSelectionPage selection = Shown<DefaultProgramsSelectionPage>(wizard);
            System.Windows.Forms.ListView programs = Scratch.Field<System.Windows.Forms.ListView>(selection, "lvPrograms");
            // The row's columns come from ApplicationName and ApplicationDescription under the
            // program's Capabilities key.
            Assert.Equal(new[] { "Picture Viewer", "Shows pictures" }, programs.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            programs.Items[0].Selected = true;
            Scratch.Field<Button>(selection, "btNext").PerformClick();

            MixedStateListView list = Scratch.Field<MixedStateListView>(Shown<DefaultProgramsCapabilitiesPage>(wizard), "lvCapabilities");
            // .png is checked because its UserChoice names the program's ProgID, .jpg is mixed
            // because only its class default is Vendor.jpg, and .gif points at another file type.
            Assert.Equal(new[] { "mixed", "checked", "unchecked" }, new[] { ".jpg", ".png", ".gif" }.Select(e => list.Items[e].ImageKey));
            Toggle(list, ".png");
            Toggle(list, ".jpg");
            // Toggling moves checked to unchecked and mixed to checked, so only .jpg is left to be
            // written.
            Assert.Equal(new[] { "checked", "unchecked", "unchecked" }, new[] { ".jpg", ".png", ".gif" }.Select(e => list.Items[e].ImageKey));
            return wizard;
        }

        /// <summary>Selects the row and presses Space on it, as a user would.</summary>
        static void Toggle(MixedStateListView list, string extension)
        {
            list.Items[extension].Selected = true;
            // OnKeyDown is protected, so it is called through reflection to deliver a Space press
            // without giving the list focus.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { new KeyEventArgs(Keys.Space) });
        }

        /// <summary>OK on the success page returns to a new FirstPage.</summary>
        static void FinishOnFirstPage(WizardDialog wizard, DefaultProgramsSuccessPage success)
        {
            Scratch.Field<Button>(success, "btClose").PerformClick();
            // Closing must lead back to FirstPage; the form is disposed only after that check.
            Assert.NotNull(Shown<FirstPage>(wizard));
            wizard.Dispose();
        }

        [Fact]
        public void ChosenExtensionsAreSavedToTheRegistry()
        {
            WizardDialog wizard = OpenCapabilities();
            Scratch.Field<Button>(Shown<DefaultProgramsCapabilitiesPage>(wizard), "sbSave").PerformClick();

            // Only the ticked .jpg gets a UserChoice; the seeded .png choice is removed because it
            // was unticked, and .gif is never written.
            Assert.Equal("Vendor.jpg", Scratch.Value(FileExts + @".jpg\UserChoice", "Progid"));
            Assert.False(Scratch.Exists(FileExts + @".png\UserChoice"));
            Assert.False(Scratch.Exists(FileExts + @".gif\UserChoice"));
            DefaultProgramsSuccessPage success = Shown<DefaultProgramsSuccessPage>(wizard);
            Assert.Contains("Picture Viewer", success.lbMainInstructions.Text);
            FinishOnFirstPage(wizard, success);
        }

        [Fact]
        public void ChosenExtensionsAreExportedToARegFile()
        {
            WizardDialog wizard = OpenCapabilities();
            string file = Path.Combine(Path.GetTempPath(), "defaultprograms-test.reg");
            // Removes any file left by an earlier run, so the asserts cannot pass on stale
            // content.
            File.Delete(file);
            // Supplies this path as the answer to the save dialog that the export opens.
            Scratch.AnswerFile(file);
            Scratch.Field<ToolStripMenuItem>(Shown<DefaultProgramsCapabilitiesPage>(wizard), "tsmiRegFile").PerformClick();

            string reg = File.ReadAllText(file);
            // The unticked .png is written as a key deletion, with the hive spelled out in full.
            Assert.Contains(@"[-HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.png\UserChoice]", reg);
            Assert.Contains(@"FileExts\.jpg\UserChoice]", reg);
            Assert.Contains("\"Progid\"=\"Vendor.jpg\"", reg);
            Assert.DoesNotContain(".gif", reg);
            // Exporting leaves the registry untouched: the seeded .png choice stays and no .jpg
            // choice appears.
            Assert.Equal("Vendor.png", Scratch.Value(FileExts + @".png\UserChoice", "Progid"));
            Assert.False(Scratch.Exists(FileExts + @".jpg\UserChoice"));

            DefaultProgramsSuccessPage success = Shown<DefaultProgramsSuccessPage>(wizard);
            Assert.Contains("Picture Viewer", success.lbMainInstructions.Text);
            // The success page shows the path of the exported file.
            Assert.Equal(file, Scratch.Field<TextBox>(success, "tbFilePath").Text);
            FinishOnFirstPage(wizard, success);
        }

        [Fact]
        public void NextWithoutAProgramStaysOnTheSelectionPage()
        {
            Scratch.Reset();
            Scratch.Import(Seed);
            WizardDialog wizard = new WizardDialog();
            wizard.Show();
            DefaultProgramsSelectionPage selection = new DefaultProgramsSelectionPage(wizard);
            wizard.SwitchToPage(selection);
            string shown = null;
            // Records the title of the dialog that pops up and closes it with OK.
            Scratch.Answer(f => { shown = f.Text; f.DialogResult = DialogResult.OK; });
            Scratch.Field<Button>(selection, "btNext").PerformClick();

            Assert.Equal("Default Programs Editor", shown);
            // Same instance, so no page switch happened.
            Assert.Same(selection, Shown<DefaultProgramsSelectionPage>(wizard));
            wizard.Dispose();
        }
    }
}
