/*
 * These tests run the program as Main starts it, through Program.CreateWizard, with the arguments
 * its pages pass on restart. They also drive OptionsPage and BackupPage by pressing their buttons
 * and links. Effects are observed in three places: registry values read through Scratch, files on
 * disk, and lines that launched processes append to the log file. The constructor resets Scratch
 * and deletes the log and the backups folder, so every test starts from the same state. Start
 * disposes the previous wizard before making the next one, and Dispose removes the last one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Aero.Wizard;
using DefaultProgramsEditorWizard;
using DefaultProgramsEditorWizard.WizardDialogPages;
using DefaultProgramsEditorWizard.WizardDialogPages.FileType;
using FileAssociationLibrary;
using Xunit;
using ListView = System.Windows.Forms.ListView;

namespace Tests
{
    /// <summary>
    /// The program as it starts (Program.CreateWizard, which Main runs), with and without the
    /// arguments the pages restart it with, and the jobs of OptionsPage and BackupPage.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// NoInternetOpenWith under this key is 1 while the Internet open-with dialog is disabled;
        /// any other value counts as enabled.
        /// </summary>
        const string Policy = @"HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\Explorer";
        const string ControlPanelItem = @"HKCR\CLSID\{06823A48-3767-45D3-9046-809EDB98C9F9}";
        /// <summary>
        /// Tests look for this line with Contains over whole log lines, so it has to match a logged
        /// line exactly.
        /// </summary>
        const string Refreshed = "SHChangeNotify: event 0x08000000 flags 0x0000";
        /// <summary>
        /// Each key is saved to a file named after the key, with backslashes replaced by
        /// underscores and ".dat" added. For example, HKLM\Software\Classes is saved as
        /// HKLM_Software_Classes.dat.
        /// </summary>
        static readonly string[] BackupKeys =
        {
            @"HKLM\Software\Classes", @"HKCU\Software\Classes", @"HKCU\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts",
            @"HKLM\Software\Microsoft\Windows\CurrentVersion\Explorer\AutoplayHandlers",
            @"HKCU\Software\Microsoft\Windows\CurrentVersion\Explorer\AutoplayHandlers", @"HKLM\Software\RegisteredApplications",
        };

        WizardDialog wizard;

        public ProgramTests()
        {
            Scratch.Reset();
            File.Delete(LogFile);
            // Removing earlier backups makes the backup tests start with an empty list, so a
            // single new backup gives exactly one row.
            string backups = Path.Combine(Application.LocalUserAppDataPath, "backups");
            if (Directory.Exists(backups))
                Directory.Delete(backups, true);
        }

        public void Dispose() => wizard?.Dispose();

        /// <summary>
        /// The log path comes from STUBS_LOG, or stubs.log in HOME when that variable is not set.
        /// </summary>
        static string LogFile => Environment.GetEnvironmentVariable("STUBS_LOG") ?? Path.Combine(Environment.GetEnvironmentVariable("HOME"), "stubs.log");

        /// <summary>Waits up to 10 s for a stand-in (started as a process) to write a matching line.</summary>
        static bool Logged(Func<string, bool> match)
        {
            // The check runs before the first sleep, so a line that is already written returns at
            // once. After that it polls 100 times at 100 ms intervals. Launched processes write to
            // the log on their own schedule, which is why a single read is not enough.
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
                if (File.Exists(LogFile) && File.ReadAllLines(LogFile).Any(match))
                    return true;
            return false;
        }

        /// <summary>
        /// Log reads the file once without waiting, so it sees only the lines present at that
        /// moment. A missing file yields an empty array.
        /// </summary>
        static string[] Log() => File.Exists(LogFile) ? File.ReadAllLines(LogFile) : new string[0];

        WizardDialog Start(params string[] args)
        {
            wizard?.Dispose();
            // CreateWizard can return null, as it does for -Uninstall, so Show is skipped in that
            // case.
            wizard = Program.CreateWizard(args);
            wizard?.Show();
            return wizard;
        }

        /// <summary>
        /// Page&lt;T&gt; returns the visible control of type T inside the wizard, or null when no
        /// such page is shown.
        /// </summary>
        T Page<T>() where T : Control => Scratch.Find<T>(wizard, c => c.Visible);

        static void Click(Control page, string button) => Scratch.Field<Button>(page, button).PerformClick();

        static void ClickLink(Control page, string link)
        {
            LinkLabel label = Scratch.Field<LinkLabel>(page, link);
            // The protected OnLinkClicked is called with the label's first link, which raises
            // LinkClicked as a user click would.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(label, new object[] { new LinkLabelLinkClickedEventArgs(label.Links[0]) });
        }

        [Fact]
        public void Start_WithoutArgumentsOrWithUnknownOnes_OpensOnFirstPage()
        {
            Start();
            Assert.NotNull(Page<FirstPage>());
            Assert.Empty(wizard.History);
            // An unknown argument is ignored, so the program opens on FirstPage just as it does
            // without arguments.
            Start("-nonsense");
            Assert.NotNull(Page<FirstPage>());
        }

        [Fact]
        public void Options_FourTogglesPersistForANewPage()
        {
            string[] boxes = { "cbRegistryLinks", "cbDisallowTracing", "cbShowShellExtensions", "cbAutoAddFileParameter" };
            Start();
            Click(Page<FirstPage>(), "btOptions");
            OptionsPage options = Page<OptionsPage>();
            // By default only the last box, which controls adding the file parameter
            // automatically, is checked.
            Assert.Equal(new[] { false, false, false, true }, boxes.Select(b => Scratch.Field<CheckBox>(options, b).Checked));

            // XOR with true flips each box, which turns the default pattern into its inverse.
            foreach (string b in boxes)
                Scratch.Field<CheckBox>(options, b).Checked ^= true;

            // A page built later (as after a restart) reads what the boxes stored, per user.
            OptionsPage reopened = new OptionsPage(new WizardDialog());
            // A newly built OptionsPage reads the stored values, and Helper's properties report
            // the same four settings.
            Assert.Equal(new[] { true, true, true, false }, boxes.Select(b => Scratch.Field<CheckBox>(reopened, b).Checked));
            Assert.True(Helper.ShowJumpToVerbLink && Helper.ForbidTraceReport && Helper.ShowShellExtensions && !Helper.AutoAddFilePathParameter);
            // A cleared box is stored as 0 under HKCU, for the current user only.
            Assert.Equal(0, Scratch.Value(@"HKCU\Software\Example Software\Default Programs Editor", "AutoAddFilePathParameter"));
        }

        [Fact]
        public void ControlPanel_InstallThenUninstallThroughTheArguments()
        {
            string dir = Path.Combine(Environment.GetEnvironmentVariable("ProgramFiles"), "Default Programs Editor");
            string exe = Path.Combine(dir, "DefaultProgramsEditorWizard.exe");
            // -Install copies the program and its libraries into the folder and registers the
            // Control Panel item, whose command is the quoted path of the exe. The program then
            // opens on OptionsPage, where the button now offers to uninstall.
            Start("-Install");
            Assert.True(Helper.IsInstalled());
            Assert.True(new[] { "Aero.dll", "FileAssociationLibrary.dll", "System.Resources.Extensions.dll" }.All(f => File.Exists(Path.Combine(dir, f))));
            Assert.Equal("\"" + exe + "\"", Scratch.Value(ControlPanelItem + @"\Shell\Open\Command", ""));
            Assert.Equal("Uninstall from Control Panel", Scratch.Field<Control>(Page<OptionsPage>(), "btToggleControlPanelApplet").Text);

            // OptionsPage starts the copy PrepUninstall makes with -Uninstall; that instance shows nothing.
            string uninstaller = Helper.PrepUninstall();
            Assert.True(File.Exists(uninstaller));
            // The uninstaller copy lives outside the install folder, so it can delete that folder
            // while it runs.
            Assert.NotEqual(dir, Path.GetDirectoryName(uninstaller));
            // An -Uninstall run returns no wizard. It removes the registration, the Control Panel
            // key and the install folder.
            Assert.Null(Start("-Uninstall"));
            Assert.False(Helper.IsInstalled());
            Assert.False(Scratch.Exists(ControlPanelItem));
            Assert.False(Directory.Exists(dir));
            // Removing the uninstaller's own folder is left to the test.
            Directory.Delete(Path.GetDirectoryName(uninstaller), true);
        }

        [Fact]
        public void InternetOpenWith_ArgumentsAndButtonToggleThePolicy()
        {
            // The switch is matched without regard to case, and DISABLE sets the policy to 1. The
            // program opens on OptionsPage, whose button offers the opposite action.
            Start("-internetopenwithdialog", "DISABLE");
            Assert.Equal(1, Scratch.Value(Policy, "NoInternetOpenWith"));
            Button button = Scratch.Field<Button>(Page<OptionsPage>(), "btInternetOpenWith");
            Assert.StartsWith("Enable", button.Text);

            // Elevated (root), so the page changes the policy itself.
            button.PerformClick();
            // Enabling only has to make the value something other than 1; it may also remove the
            // value.
            Assert.NotEqual(1, Scratch.Value(Policy, "NoInternetOpenWith"));
            Assert.StartsWith("Disable", button.Text);
            button.PerformClick();
            Assert.Equal(1, Scratch.Value(Policy, "NoInternetOpenWith"));

            // Any case of the switch and of Enable is accepted, and the button then offers to
            // disable.
            Start("-InternetOpenWithDialog", "Enable");
            Assert.NotEqual(1, Scratch.Value(Policy, "NoInternetOpenWith"));
            Assert.StartsWith("Disable", Scratch.Field<Button>(Page<OptionsPage>(), "btInternetOpenWith").Text);
        }

        [Fact]
        public void Links_RefreshExplorerAndWebPagesGoThroughTheShell()
        {
            Start();
            Click(Page<FirstPage>(), "btOptions");
            OptionsPage options = Page<OptionsPage>();
            // The refresh button writes the Refreshed line to the log.
            Click(options, "btRefreshExplorer");
            Assert.Contains(Refreshed, Log());

            Click(options, "btHelp");
            ClickLink(options, "allLeaveFeedback");
            // A SuccessPage is built directly, because the donate button exists only on that page.
            wizard.SwitchToPage(new SuccessPage(wizard, "Saved"));
            Click(Page<SuccessPage>(), "pbDonate");
            // Web pages open through explorer.exe as launched processes, so the test waits with
            // Logged. Only the start of each line is compared, because the version suffix varies.
            Assert.True(Logged(l => l.StartsWith("explorer.exe: http://software.example/help?topic=OptionsPage&version=")));
            Assert.True(Logged(l => l.StartsWith("explorer.exe: http://feedback.example/feedback?from=options-page-link&version=")));
            Assert.True(Logged(l => l.StartsWith("explorer.exe: http://software.example/donate?from_page=SuccessPage&version=")));
        }

        [Fact]
        public void Backup_CreateListAndRestoreOnBackupPage()
        {
            Start();
            ClickLink(Page<FirstPage>(), "llBackup");
            BackupPage page = Page<BackupPage>();
            // Creating a backup adds one row whose Tag is the backup's folder.
            Click(page, "btCreateBackup");

            ListView list = Scratch.Field<ListView>(page, "lvBackups");
            Assert.Equal(1, list.Items.Count);
            string dir = (string)list.Items[0].Tag;
            // The folder holds exactly one file per key in BackupKeys and nothing else.
            Assert.Equal(BackupKeys.Select(k => Path.Combine(dir, k.Replace('\\', '_') + ".dat")).OrderBy(f => f),
                Directory.GetFiles(dir).OrderBy(f => f));
            // Each key is saved with reg save and /y, which overwrites without asking.
            Assert.True(BackupKeys.All(k => Log().Contains("reg: save " + k + " " + Path.Combine(dir, k.Replace('\\', '_') + ".dat") + " /y")));

            list.Items[0].Selected = true;
            // The answer is set before the click, because restoring asks for confirmation first.
            Scratch.Answer(DialogResult.OK);
            Click(page, "btRestoreBackup");
            // Each file goes back into the key its name stands for.
            Assert.True(BackupKeys.All(k => Log().Contains("reg: restore " + k + " " + Path.Combine(dir, k.Replace('\\', '_') + ".dat"))));

            // A backup whose folder cannot be made is reported, not passed off as made.
            string backups = Path.GetDirectoryName(dir);
            Directory.Delete(backups, true);
            // A file now has the backups folder's name, so the program cannot create a backup
            // folder under it.
            File.WriteAllText(backups, "");
            string error = null;
            // The handler records the message text of the first form that is not
            // BackupRestoreStatus and closes that form with OK.
            Scratch.Answer(f => { error = Scratch.Field<string>(f, "msgbox_text"); f.DialogResult = DialogResult.OK; }, f => !(f is BackupRestoreStatus));
            Click(page, "btCreateBackup");
            // The constructor's cleanup only deletes a directory, so a file left here would make
            // backups in later tests fail. It is removed before the assertion for that reason.
            File.Delete(backups);
            Assert.Equal("An error occurred when attempting to create the backup.", error);
        }

        [Fact]
        public void Arguments_BackupThenRestoreAFolderWithSpacesAfterTheWarning()
        {
            // -backup opens BackupPage with one new backup already listed, and its files are
            // copied into a folder whose name contains spaces.
            Start("-backup");
            ListView list = Scratch.Field<ListView>(Page<BackupPage>(), "lvBackups");
            Assert.Equal(1, list.Items.Count);
            // The Guid makes the folder name unique to this run.
            string folder = Path.Combine(Path.GetTempPath(), "backup with spaces " + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles((string)list.Items[0].Tag))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));

            // BackupPage passes the folder unquoted, so it arrives split on its spaces.
            Scratch.Answer(DialogResult.Cancel);
            // Cancelling at the warning means nothing is restored.
            Start(("-restore " + folder).Split(' '));
            Assert.DoesNotContain(Log(), l => l.StartsWith("reg: restore"));
            Scratch.Answer(DialogResult.OK);
            // After OK, every restore line names the whole folder, spaces included, so the split
            // arguments are joined back together before use.
            Start(("-restore " + folder).Split(' '));
            Assert.NotNull(Page<BackupPage>());
            Assert.Equal(BackupKeys.Select(k => "reg: restore " + k + " " + Path.Combine(folder, k.Replace('\\', '_') + ".dat")).OrderBy(l => l),
                Log().Where(l => l.StartsWith("reg: restore")).OrderBy(l => l));
            Assert.Contains(Refreshed, Log());
            Directory.Delete(folder, true);
        }

        [Fact]
        public void Arguments_DeleteExtensionRemovesItInBothHivesAndShowsSuccess()
        {
            // .dpetest exists in both hives, together with the file type it points to.
            Scratch.Import(@"[HKLM\Software\Classes\.dpetest]
@=""dpetest_file""
[HKCU\Software\Classes\.dpetest]
@=""dpetest_file""
[HKLM\Software\Classes\dpetest_file]
@=""Test file""");
            Start("-DeleteExtension", ".dpetest");
            Assert.False(Scratch.Exists(@"HKLM\Software\Classes\.dpetest"));
            Assert.False(Scratch.Exists(@"HKCU\Software\Classes\.dpetest"));
            // Only the extension keys go; the file type key they point to stays.
            Assert.True(Scratch.Exists(@"HKLM\Software\Classes\dpetest_file"));
            Assert.Equal("File type information for .dpetest files has been removed.", Scratch.Field<Label>(Page<SuccessPage>(), "lbSuccessNote").Text);
            Assert.Contains(Refreshed, Log());
        }

        [Fact]
        public void Arguments_WizardUpdateOpenWithDeletesBeforeAdding()
        {
            // One OpenWithList entry sits in each hive, and each program has an Applications
            // command.
            Scratch.Import(@"[HKLM\Software\Classes\.dpetest\OpenWithList\old.exe]
[HKCU\Software\Classes\.dpetest\OpenWithList\again.exe]
[HKCR\Applications\old.exe\shell\open\command]
@=""old.exe %1""
[HKCR\Applications\again.exe\shell\open\command]
@=""again.exe %1""");
            // The lists OpenWithPage hands on: both present entries go, one of them comes back.
            List<ApplicationInfo> present = FileAssociationManager.GetOpenWithList(new FileAssociationManager().GetExtensionInfo(".dpetest"));
            // The serialized lists are passed by file name, and new.apps.temp sits in the temp
            // folder, where the run deletes it after reading it.
            Helper.SerializeParameter("delete.apps.temp", present);
            Helper.SerializeParameter("new.apps.temp", new List<ApplicationInfo> { new ApplicationInfo(new Verb { Command = "\"/apps/again.exe\" \"%1\"" }, false) });

            // Deleting runs before adding, so again.exe is removed with old.exe and then written
            // back under HKCU. It exists at the end while old.exe does not.
            Start("-WizardUpdateOpenWith", ".dpetest", "-Delete", "delete.apps.temp", "-Add", "new.apps.temp");
            Assert.False(Scratch.Exists(@"HKLM\Software\Classes\.dpetest\OpenWithList\old.exe"));
            Assert.True(Scratch.Exists(@"HKCU\Software\Classes\.dpetest\OpenWithList\again.exe"));
            Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "new.apps.temp")));
            Assert.Equal("The 'Open with' programs list for \".dpetest\" files has been updated.", Scratch.Field<Label>(Page<SuccessPage>(), "lbSuccessNote").Text);
            Assert.Contains(Refreshed, Log());
        }
    }
}
