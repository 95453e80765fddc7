using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using FileAssociationLibrary;
using Microsoft.Win32;

namespace DefaultProgramsEditorWizard
{
    /// <summary>
    /// Settings, elevation, Control Panel registration, web links and the small shell calls the
    /// pages share.
    /// </summary>
    public static class Helper
    {
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern void SHChangeNotify(int wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int PickIconDlg(IntPtr hwnd, StringBuilder pszIconPath, uint cchIconPath, ref int piIconIndex);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern uint ExtractIconEx(string lpszFile, int nIconIndex, IntPtr[] phiconLarge, IntPtr[] phiconSmall, uint nIcons);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        private const int SHCNE_ASSOCCHANGED = 0x08000000;
        private const uint SHCNF_IDLIST = 0;

        // Read from this assembly rather than through Application, which names the entry
        // assembly (a test runner, when tests call in).
        private static readonly Assembly ProgramAssembly = typeof(Helper).Assembly;
        private static readonly string Company = ProgramAssembly.GetCustomAttribute<AssemblyCompanyAttribute>().Company;
        internal static readonly string Product = ProgramAssembly.GetCustomAttribute<AssemblyProductAttribute>().Product;

        /// <summary>
        /// The Control Panel item's CLSID, under HKCR\CLSID and the Control Panel NameSpace key.
        /// </summary>
        internal const string ControlPanelClsid = "{06823A48-3767-45D3-9046-809EDB98C9F9}";
        internal const string ControlPanelNameSpace = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\ControlPanel\NameSpace\" + ControlPanelClsid;

        /// <summary>
        /// Where Install puts its copy of the program: "%ProgramFiles%\&lt;product&gt;".
        /// </summary>
        internal static string InstallDir
        {
            get { return Environment.ExpandEnvironmentVariables(Path.Combine("%ProgramFiles%", Product)); }
        }

        #region Settings

        // Each setting is a DWORD 0/1 under HKCU\Software\<company>\<product>, read on every get
        // and written on every set, so the option boxes show what was stored.
        private static string SettingsKey
        {
            get { return @"Software\" + Company + @"\" + Product; }
        }

        private static bool GetSetting(string name, bool defaultValue)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SettingsKey))
            {
                object value = (key == null ? null : key.GetValue(name));
                return (value is int ? (int)value != 0 : defaultValue);
            }
        }

        private static void SetSetting(string name, bool value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey))
            {
                key.SetValue(name, value ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        public static bool ShowJumpToVerbLink
        {
            get { return GetSetting("ShowJumpToVerbLink", false); }
            set { SetSetting("ShowJumpToVerbLink", value); }
        }

        public static bool ForbidTraceReport
        {
            get { return GetSetting("ForbidTraceReport", false); }
            set { SetSetting("ForbidTraceReport", value); }
        }

        public static bool ShowShellExtensions
        {
            get { return GetSetting("ShowShellExtensions", false); }
            set { SetSetting("ShowShellExtensions", value); }
        }

        public static bool AutoAddFilePathParameter
        {
            get { return GetSetting("AutoAddFilePathParameter", true); }
            set { SetSetting("AutoAddFilePathParameter", value); }
        }

        #endregion

        /// <summary>
        /// True when the process runs with an administrator token.
        /// </summary>
        public static bool isElevated
        {
            get { return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator); }
        }

        #region Control Panel

        /// <summary>
        /// True when the Control Panel registration exists. Reading needs no elevation.
        /// </summary>
        public static bool IsInstalled()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ControlPanelNameSpace))
            {
                return key != null;
            }
        }

        /// <summary>
        /// Copies the program's folder to InstallDir and registers that copy as a Control Panel
        /// item. Needs elevation.
        /// </summary>
        public static void Install()
        {
            string exe = Path.Combine(InstallDir, Path.GetFileName(ProgramAssembly.Location));
            Trace.WriteLine("*Helper: Install to " + exe);
            CopyFolder(Path.GetDirectoryName(ProgramAssembly.Location), InstallDir);

            using (RegistryKey clsid = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + ControlPanelClsid))
            {
                clsid.SetValue("", Product);
                clsid.SetValue("System.ApplicationName", Company.Replace(" ", "") + "." + Product.Replace(" ", ""));
                // Category 8 is "Programs".
                clsid.SetValue("System.ControlPanel.Category", "8");
                using (RegistryKey icon = clsid.CreateSubKey("DefaultIcon"))
                    icon.SetValue("", exe + ",0");
                using (RegistryKey command = clsid.CreateSubKey(@"Shell\Open\Command"))
                    command.SetValue("", "\"" + exe + "\"");
            }
            using (RegistryKey nameSpace = Registry.LocalMachine.CreateSubKey(ControlPanelNameSpace))
            {
                nameSpace.SetValue("", Product);
            }
        }

        /// <summary>
        /// Copies the installed program (or, when that folder is gone, the running one) to a new
        /// temporary folder and returns the exe there, which is started with -Uninstall so that
        /// the installed files can be deleted.
        /// </summary>
        public static string PrepUninstall()
        {
            string source = (Directory.Exists(InstallDir) ? InstallDir : Path.GetDirectoryName(ProgramAssembly.Location));
            string target = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            CopyFolder(source, target);
            return Path.Combine(target, Path.GetFileName(ProgramAssembly.Location));
        }

        private static void CopyFolder(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
        }

        #endregion

        /// <summary>
        /// Opens the online help of a page in the browser.
        /// </summary>
        public static void RemoteHelp(string topic)
        {
            OpenWebPage("http://software.example/help?topic=" + topic + "&version=" + Application.ProductVersion);
        }

        /// <summary>
        /// Opens a web address in the default browser through Explorer. Every web link of the
        /// program goes through here.
        /// </summary>
        public static void OpenWebPage(string url)
        {
            Trace.WriteLine("*Helper: OpenWebPage " + url);
            StartExplorer("\"" + url + "\"");
        }

        /// <summary>
        /// Starts %SystemRoot%\explorer.exe with the arguments: a web address, a folder, or
        /// /select,"file". Mono's Process.Start of an address or a folder never reaches a program.
        /// </summary>
        public static void StartExplorer(string arguments)
        {
            Process.Start(Path.Combine(Environment.ExpandEnvironmentVariables("%SystemRoot%"), "explorer.exe"), arguments);
        }

        /// <summary>
        /// Tells the shell that file associations changed, so Explorer picks them up at once.
        /// </summary>
        public static void RefreshExplorer()
        {
            Trace.WriteLine("*Helper: RefreshExplorer");
            SHChangeNotify(SHCNE_ASSOCCHANGED, SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Removes menu mnemonic ampersands: "&amp;Open" gives "Open", and "&amp;&amp;" gives a
        /// literal "&amp;". Null gives "".
        /// </summary>
        public static string SmartRemoveAmpersands(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; text != null && i < text.Length; i++)
            {
                if (text[i] != '&')
                    result.Append(text[i]);
                else if (i + 1 < text.Length && text[i + 1] == '&')
                    result.Append(text[++i]);
            }
            return result.ToString();
        }

        /// <summary>
        /// A readable program name for a command line or path: the exe's file description, else
        /// its file name without extension. Never null and never throws; "" for no program.
        /// </summary>
        public static string GetProgramFriendlyName(string commandOrPath)
        {
            try
            {
                string path = Environment.ExpandEnvironmentVariables(FileAssociationManager.CleanExePath(commandOrPath) ?? "");
                if (path.Length == 0)
                    return "";
                if (File.Exists(path))
                {
                    string description = FileVersionInfo.GetVersionInfo(path).FileDescription;
                    if (!string.IsNullOrWhiteSpace(description))
                        return description.Trim();
                }
                // Split on both separators, so that a Windows path from the registry also gives
                // its name on Mono, where a backslash is no separator.
                return Path.GetFileNameWithoutExtension(path.Substring(path.LastIndexOfAny(new[] { '\\', '/' }) + 1));
            }
            catch (Exception ex)
            {
                Trace.WriteLine("*Helper: GetProgramFriendlyName " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Result of ShowIconDialog. Nested, so that it does not hide FileAssociationLibrary.IconInfo.
        /// </summary>
        public struct IconInfo
        {
            public bool Valid;
            public string IconFile;
            public int Index;
        }

        /// <summary>
        /// Shows the shell's Change Icon dialog, starting at resourcePath ("file,index") or at
        /// shell32.dll. Valid is false when the user cancels.
        /// </summary>
        public static IconInfo ShowIconDialog(IntPtr owner, string resourcePath)
        {
            string file = Environment.ExpandEnvironmentVariables(@"%SystemRoot%\system32\shell32.dll");
            int index = 0;
            if (!string.IsNullOrEmpty(resourcePath))
                SplitResourcePath(resourcePath, out file, out index);
            StringBuilder path = new StringBuilder(file, 260);
            bool ok = PickIconDlg(owner, path, (uint)path.Capacity, ref index) != 0;
            return new IconInfo { Valid = ok, IconFile = path.ToString(), Index = index };
        }

        private static void SplitResourcePath(string resourcePath, out string file, out int index)
        {
            file = resourcePath.Replace("\"", "");
            index = 0;
            int comma = file.LastIndexOf(',');
            if (comma >= 0 && int.TryParse(file.Substring(comma + 1).Trim(), out index))
                file = file.Substring(0, comma);
        }

        /// <summary>
        /// A 16x16 image of an icon given as "file,index", a plain (quoted, %var%) path or a .ico
        /// file. Unreadable or missing icons give the application icon; never null.
        /// </summary>
        public static Image LoadIcon(string resourcePath)
        {
            try
            {
                if (!string.IsNullOrEmpty(resourcePath))
                {
                    string file;
                    int index;
                    SplitResourcePath(Environment.ExpandEnvironmentVariables(resourcePath), out file, out index);
                    if (file.EndsWith(".ico", StringComparison.OrdinalIgnoreCase) && File.Exists(file))
                    {
                        using (Icon icon = new Icon(file, 16, 16))
                            return new Bitmap(icon.ToBitmap(), 16, 16);
                    }
                    IntPtr[] small = new IntPtr[1];
                    if (ExtractIconEx(file, index, null, small, 1) > 0 && small[0] != IntPtr.Zero)
                    {
                        Bitmap image;
                        using (Icon icon = Icon.FromHandle(small[0]))
                            image = new Bitmap(icon.ToBitmap(), 16, 16);
                        DestroyIcon(small[0]);
                        return image;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("*Helper: LoadIcon " + resourcePath + ": " + ex.Message);
            }
            return new Bitmap(SystemIcons.Application.ToBitmap(), 16, 16);
        }

        /// <summary>
        /// Writes a value with XmlSerializer to fileName in the temp folder, for an elevated
        /// restart that gets only the bare file name.
        /// </summary>
        public static void SerializeParameter<T>(string fileName, T value)
        {
            using (FileStream stream = File.Create(Path.Combine(Path.GetTempPath(), fileName)))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }

        /// <summary>
        /// Reads a value written by SerializeParameter, then deletes the file.
        /// </summary>
        public static T DeserializeParameter<T>(string fileName)
        {
            string path = Path.Combine(Path.GetTempPath(), fileName);
            T value;
            using (FileStream stream = File.OpenRead(path))
            {
                value = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
            File.Delete(path);
            return value;
        }

        /// <summary>
        /// Opens Registry Editor at the key, through the last key it remembers.
        /// </summary>
        public static void JumpToKey(RegistryKey key)
        {
            Trace.WriteLine("*Helper: JumpToKey " + key.Name);
            using (RegistryKey regedit = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Applets\Regedit"))
            {
                regedit.SetValue("LastKey", @"Computer\" + key.Name);
            }
            Process.Start("regedit");
        }

        /// <summary>
        /// Extensions are equal when their names match, ignoring case.
        /// </summary>
        public class ExtensionComparer : IEqualityComparer<ExtensionInfo>
        {
            public bool Equals(ExtensionInfo x, ExtensionInfo y)
            {
                return string.Equals(x == null ? null : x.Extension, y == null ? null : y.Extension, StringComparison.OrdinalIgnoreCase);
            }

            public int GetHashCode(ExtensionInfo obj)
            {
                return (obj == null || obj.Extension == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Extension));
            }
        }

        /// <summary>
        /// ProgIDs are equal when their key names match, ignoring case.
        /// </summary>
        public class ProgIDComparer : IEqualityComparer<ProgID>
        {
            public bool Equals(ProgID x, ProgID y)
            {
                return string.Equals(x == null ? null : x.KeyName, y == null ? null : y.KeyName, StringComparison.OrdinalIgnoreCase);
            }

            public int GetHashCode(ProgID obj)
            {
                return (obj == null || obj.KeyName == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.KeyName));
            }
        }
    }
}
