using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace DefaultProgramsEditorWizard
{
    /// <summary>
    /// Registry backups with the registry tool (reg save / reg restore). A backup is a folder
    /// with one .dat file per registry area the program edits; each file is named after its key.
    /// Both methods run on BackupRestoreStatus's worker thread, so they do no UI work.
    /// </summary>
    public static class Backup
    {
        /// <summary>
        /// The areas the pages write: file types, per-user choices, AutoPlay and default programs.
        /// </summary>
        private static readonly string[] BackupKeys =
        {
            @"HKLM\Software\Classes",
            @"HKCU\Software\Classes",
            @"HKCU\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts",
            @"HKLM\Software\Microsoft\Windows\CurrentVersion\Explorer\AutoplayHandlers",
            @"HKCU\Software\Microsoft\Windows\CurrentVersion\Explorer\AutoplayHandlers",
            @"HKLM\Software\RegisteredApplications",
        };

        /// <summary>
        /// Creates backupDir and starts one "reg save" per area. Returns the started processes
        /// without waiting for them.
        /// </summary>
        public static List<Process> CreateBackup(string backupDir)
        {
            Trace.WriteLine("*Backup: CreateBackup " + backupDir);
            Directory.CreateDirectory(backupDir);
            List<Process> processes = new List<Process>();
            foreach (string key in BackupKeys)
            {
                // "HKLM\Software\Classes" is saved as "HKLM_Software_Classes.dat".
                string file = Path.Combine(backupDir, key.Replace('\\', '_') + ".dat");
                processes.Add(StartReg("save \"" + key + "\" \"" + file + "\" /y"));
            }
            return processes;
        }

        /// <summary>
        /// Restores one .dat file into the key its name stands for, and returns when done.
        /// </summary>
        public static void RestoreBackup(string datFile)
        {
            Trace.WriteLine("*Backup: RestoreBackup " + datFile);
            string key = Path.GetFileNameWithoutExtension(datFile).Replace('_', '\\');
            using (Process reg = StartReg("restore \"" + key + "\" \"" + datFile + "\""))
            {
                reg.WaitForExit();
            }
        }

        private static Process StartReg(string arguments)
        {
            return Process.Start(new ProcessStartInfo("reg", arguments) { UseShellExecute = false, CreateNoWindow = true });
        }
    }
}
