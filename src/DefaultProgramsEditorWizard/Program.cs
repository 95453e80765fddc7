using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Aero.Wizard;
using FileAssociationLibrary;
using Microsoft.Win32;
using DefaultProgramsEditorWizard.WizardDialogPages;
using DefaultProgramsEditorWizard.WizardDialogPages.FileType;

namespace DefaultProgramsEditorWizard
{
    /// <summary>
    /// Entry point. Without arguments the wizard opens on FirstPage. The pages restart the program
    /// elevated (RestartElevated) with an argument; this instance then does that work and shows
    /// the page that follows it, with an empty history.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Shows OptionsPage's Crash button, which exercises the exception handler.
        /// </summary>
#if DEBUG
        public static bool isDebugMode = true;
#else
        public static bool isDebugMode = false;
#endif

        /// <summary>
        /// Everything the program writes with Trace, for the anonymous report of an error.
        /// </summary>
        private static readonly StringBuilder TraceLog = new StringBuilder();

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Trace.Listeners.Add(new TextWriterTraceListener(new StringWriter(TraceLog)));
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (sender, e) => ReportException(e.Exception);
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => ReportException(e.ExceptionObject as Exception ?? new Exception(Convert.ToString(e.ExceptionObject)));

            WizardDialog wizard = CreateWizard(args);
            if (wizard != null)
            {
                Application.Run(wizard);
            }
        }

        /// <summary>
        /// Does what the arguments ask and returns the wizard showing the page that follows, or
        /// null when nothing is to be shown. Arguments are compared ignoring case; a folder or an
        /// extension split on spaces is joined back together.
        /// </summary>
        public static WizardDialog CreateWizard(string[] args)
        {
            Trace.WriteLine("*Program: " + string.Join(" ", args));
            WizardDialog wizard = new WizardDialog { Text = Helper.Product };
            Control page;
            string command = (args.Length > 0 ? args[0].ToLowerInvariant() : "");
            string rest = string.Join(" ", args.Skip(1));
            switch (command)
            {
                case "-install":
                    Helper.Install();
                    Helper.RefreshExplorer();
                    page = new OptionsPage(wizard);
                    break;
                case "-uninstall":
                    // This instance runs from the copy PrepUninstall made, so it can delete the
                    // installed folder.
                    Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + Helper.ControlPanelClsid, false);
                    Registry.LocalMachine.DeleteSubKeyTree(Helper.ControlPanelNameSpace, false);
                    if (Directory.Exists(Helper.InstallDir))
                        Directory.Delete(Helper.InstallDir, true);
                    Helper.RefreshExplorer();
                    wizard.Dispose();
                    return null;
                case "-internetopenwithdialog":
                    if (rest.Equals("Enable", StringComparison.OrdinalIgnoreCase))
                        new FileAssociationManager().EnableInternetOpenWithDialog();
                    else if (rest.Equals("Disable", StringComparison.OrdinalIgnoreCase))
                        new FileAssociationManager().DisableInternetOpenWithDialog();
                    Helper.RefreshExplorer();
                    page = new OptionsPage(wizard);
                    break;
                case "-backup":
                    // The same folder rule as BackupPage.
                    new BackupRestoreStatus(Path.Combine(Application.LocalUserAppDataPath, "backups", DateTime.Now.ToString("yyyyMMddHHmmss"))).ShowDialog();
                    page = new BackupPage(wizard);
                    break;
                case "-restore":
                    // BackupPage passes the folder unquoted.
                    if (Directory.Exists(rest) && MessageBox.Show(
                        "Registry restore operations can take quite a few minutes and monopolize system resources. Please pause doing anything important and leave your computer alone while the backup restores.", "Default Programs Editor", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation
                        ) == DialogResult.OK)
                    {
                        new BackupRestoreStatus(Directory.GetFiles(rest, "*.dat")).ShowDialog();
                        Helper.RefreshExplorer();
                    }
                    page = new BackupPage(wizard);
                    break;
                case "-deleteextension":
                    page = DeleteExtension(wizard, rest);
                    break;
                case "-wizardupdateopenwith":
                    page = UpdateOpenWith(wizard, args.Skip(1).ToArray());
                    break;
                default:
                    page = new FirstPage(wizard);
                    break;
            }
            wizard.SwitchToPage(page);
            return wizard;
        }

        private static Control DeleteExtension(WizardDialog wizard, string extension)
        {
            try
            {
                FileAssociationManager.DeleteExtension(extension, RegistryLocation.BothSystemAndUser);
                Helper.RefreshExplorer();
                return new SuccessPage(wizard, string.Format("File type information for {0} files has been removed.", extension));
            }
            catch (Exception ex)
            {
                Trace.WriteLine("*Program (Delete Extension) Exception: " + ex.ToString());
                MessageBox.Show("An error occurred when attempting to save your changes to the registry.\n\nTry saving these changes to a .reg file, then merging that into the registry manually.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return new FirstPage(wizard);
            }
        }

        /// <summary>
        /// -WizardUpdateOpenWith &lt;ext&gt; [-Delete file] [-Add file]: the files hold the lists
        /// OpenWithPage wrote with Helper.SerializeParameter. Deletions come first, as on the page.
        /// </summary>
        private static Control UpdateOpenWith(WizardDialog wizard, string[] args)
        {
            string extension = null;
            try
            {
                List<ApplicationInfo> deleted = new List<ApplicationInfo>();
                List<ApplicationInfo> added = new List<ApplicationInfo>();
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i].Equals("-Delete", StringComparison.OrdinalIgnoreCase) && i + 1 < args.Length)
                        deleted = Helper.DeserializeParameter<List<ApplicationInfo>>(args[++i]);
                    else if (args[i].Equals("-Add", StringComparison.OrdinalIgnoreCase) && i + 1 < args.Length)
                        added = Helper.DeserializeParameter<List<ApplicationInfo>>(args[++i]);
                    else
                        extension = (extension == null ? args[i] : extension + " " + args[i]);
                }
                foreach (ApplicationInfo app in deleted)
                {
                    FileAssociationManager.DeleteOpenWithReference(app);
                }
                foreach (ApplicationInfo app in added)
                {
                    FileAssociationManager.AddOpenWithReference(extension, app);
                }
                Helper.RefreshExplorer();
                return new SuccessPage(wizard, "The 'Open with' programs list for \"" + extension + "\" files has been updated.");
            }
            catch (Exception ex)
            {
                Trace.WriteLine("*Program (Update Open With) Exception: " + ex.ToString());
                MessageBox.Show("An error occurred when attempting to save your changes to the registry.\n\nTry saving these changes to a .reg file, then merging that into the registry manually.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return new FirstPage(wizard);
            }
        }

        /// <summary>
        /// Shows an unhandled error and, unless the user forbade it in the options, sends it with
        /// the end of the trace log as an anonymous report to the feedback address.
        /// </summary>
        private static void ReportException(Exception ex)
        {
            try
            {
                bool report = !Helper.ForbidTraceReport;
                MessageBox.Show("An unexpected error occurred:\n\n" + ex.Message
                    + (report ? "\n\nAn anonymous report with the program's trace log will be sent." : ""),
                    "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (report)
                {
                    // Only the end of the log fits in a web address.
                    string log = TraceLog.ToString();
                    log = log.Substring(Math.Max(0, log.Length - 2000));
                    Helper.OpenWebPage("http://feedback.example/feedback?from=exception-handler&version=" + Application.ProductVersion
                        + "&error=" + Uri.EscapeDataString(ex.ToString()) + "&trace=" + Uri.EscapeDataString(log));
                }
            }
            catch (Exception inner)
            {
                Trace.WriteLine("*Exception handler failed: " + inner.ToString());
            }
        }
    }
}
