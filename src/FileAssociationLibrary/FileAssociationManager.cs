using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace FileAssociationLibrary
{
    /// <summary>
    /// Reads and writes file types, context-menu verbs, "Open with" lists, registered programs and
    /// AutoPlay handlers. RegistryLocation System and User stand for the classes roots
    /// HKLM\Software\Classes and HKCU\Software\Classes. Every writer has a registry form and a form
    /// that leaves the registry alone and appends .reg text, in blocks starting with "\r\n", to
    /// the text begun from ExportAction().
    /// </summary>
    public class FileAssociationManager
    {
        private const string Classes = @"Software\Classes";
        private const string FileExts = @"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\";
        private const string AppPaths = @"Software\Microsoft\Windows\CurrentVersion\App Paths\";
        private const string ExplorerPolicies = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\Explorer";
        private const string AutoplayHandlers = @"SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\AutoplayHandlers\";

        /// <summary>
        /// The verb locations from the highest precedence to the lowest, the user's above the
        /// machine's each time.
        /// </summary>
        private static readonly RegistryLocation[] VerbLocations =
        {
            RegistryLocation.UserProgID, RegistryLocation.SystemProgID,
            RegistryLocation.UserExtension, RegistryLocation.SystemExtension,
            RegistryLocation.UserPerceivedType, RegistryLocation.SystemPerceivedType,
            RegistryLocation.UserBaseClass, RegistryLocation.SystemBaseClass,
            RegistryLocation.UserAllFSObjects, RegistryLocation.SystemAllFSObjects
        };

        /// <summary>
        /// The keys of a classes root that hold other classes or registrations, not a file type.
        /// </summary>
        private static readonly string[] ClassContainers = { "*", "AllFilesystemObjects", "Applications", "SystemFileAssociations", "CLSID", "Interface", "TypeLib", "AppID", "MIME", "Wow6432Node" };

        private static readonly RegistryLocation[] UserThenSystem = { RegistryLocation.User, RegistryLocation.System };

        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        private static extern int SHLoadIndirectString(string pszSource, StringBuilder pszOutBuf, int cchOutBuf, IntPtr ppvReserved);

        #region Resource strings, paths and key names

        /// <summary>
        /// Resolves an indirect string such as "@shell32.dll,-123"; other text comes back as it is.
        /// Null when the string cannot be resolved.
        /// </summary>
        public static string GetResourceString(string indirect)
        {
            if (indirect == null)
            {
                return null;
            }

            StringBuilder text = new StringBuilder(1024);
            return SHLoadIndirectString(indirect, text, text.Capacity, IntPtr.Zero) == 0 ? text.ToString() : null;
        }

        /// <summary>
        /// Loads the string stored in a value of key, resolving an indirect string. Null when the
        /// key or value is missing or the string cannot be resolved.
        /// </summary>
        public static string GetResourceString(RegistryKey key, string valueName) => GetResourceString(key.TryGetValue(valueName));

        /// <summary>
        /// Reduces a shell command line to the path of its program: quotes and arguments are
        /// removed, %variables% expanded and a bare file name resolved through App Paths. An
        /// unquoted path with spaces ends at the first part that is an existing file, else after
        /// its .exe, .com, .bat or .cmd, else at the first space. Null or empty gives "".
        /// </summary>
        public static string CleanExePath(string commandLine) => CleanExePath(commandLine, false);

        /// <summary>
        /// As CleanExePath(string) when isIconReference is false. When it is true the text is an
        /// icon resource reference "file,index": the ",index" suffix is stripped and the rest,
        /// unquoted and expanded, is the file path as a whole.
        /// </summary>
        public static string CleanExePath(string path, bool isIconReference)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return string.Empty;
            }

            string text = Environment.ExpandEnvironmentVariables(path).Trim();
            string file;
            if (isIconReference)
            {
                file = Regex.Replace(text, @",\s*-?\d+$", string.Empty).Trim().Trim('"');
            }
            else if (text.StartsWith("\""))
            {
                int end = text.IndexOf('"', 1);
                file = end < 0 ? text.Substring(1) : text.Substring(1, end - 1);
            }
            else
            {
                file = UnquotedProgram(text);
            }

            return file.Length == 0 || file.IndexOfAny(new[] { '\\', '/' }) >= 0 ? file : AppPath(file) ?? file;
        }

        private static string UnquotedProgram(string text)
        {
            for (int space = text.IndexOf(' '); space > 0; space = text.IndexOf(' ', space + 1))
            {
                if (File.Exists(text.Substring(0, space)))
                {
                    return text.Substring(0, space);
                }
            }

            Match program = Regex.Match(text, @"^.*?\.(exe|com|bat|cmd)(?=[\s,]|$)", RegexOptions.IgnoreCase);
            if (program.Success)
            {
                return program.Value;
            }

            int first = text.IndexOf(' ');
            return first < 0 ? text : text.Substring(0, first);
        }

        /// <summary>
        /// The path registered for a program name under App Paths, the user's first, or null.
        /// </summary>
        private static string AppPath(string fileName)
        {
            foreach (RegistryKey hive in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                foreach (string name in new[] { fileName, fileName + ".exe" })
                {
                    string path = hive.TryOpenSubKey(AppPaths + name).TryGetValue(string.Empty);
                    if (!string.IsNullOrEmpty(path))
                    {
                        return Environment.ExpandEnvironmentVariables(path).Trim().Trim('"');
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The classes root of a location: HKCU\Software\Classes for User (and the User... verb
        /// locations), HKLM\Software\Classes otherwise. It is created when missing.
        /// </summary>
        public static RegistryKey LocationToKey(RegistryLocation location, bool writable) => Hive(location).TryOpenSubKey(Classes, writable) ?? Hive(location).CreateSubKey(Classes);

        /// <summary>
        /// A key name made from proposed without backslashes, with a counter added while a key of
        /// that name stands in the classes root of any of the locations.
        /// </summary>
        public static string EnsureValidKeyName(RegistryLocation[] locations, string proposed) => EnsureValidKeyName(locations.Select(ClassesKey).ToArray(), proposed);

        public static string EnsureValidKeyName(RegistryLocation location, string proposed) => EnsureValidKeyName(new[] { location }, proposed);

        /// <summary>
        /// The same, checked against the subkeys of parent; a null parent has none.
        /// </summary>
        public static string EnsureValidKeyName(RegistryKey parent, string proposed) => EnsureValidKeyName(new[] { parent }, proposed);

        private static string EnsureValidKeyName(RegistryKey[] parents, string proposed) => EnsureValidKeyName(name => parents.Any(parent => parent.TryOpenSubKey(name) != null), proposed);

        private static string EnsureValidKeyName(Func<string, bool> taken, string proposed)
        {
            string name = proposed.Replace(@"\", string.Empty).Trim();
            string candidate = name;
            for (int count = 2; taken(candidate); count++)
            {
                candidate = name + count;
            }

            return candidate;
        }

        /// <summary>
        /// The header lines of a .reg file; callers join them with "\r\n".
        /// </summary>
        public static string[] ExportAction() => new[] { "Windows Registry Editor Version 5.00", string.Empty };

        /// <summary>
        /// The User... values of RegistryLocation lie between User and UserAllFSObjects.
        /// </summary>
        private static bool IsUser(RegistryLocation location) => location >= RegistryLocation.User && location <= RegistryLocation.UserAllFSObjects;

        private static RegistryKey Hive(RegistryLocation location) => IsUser(location) ? Registry.CurrentUser : Registry.LocalMachine;

        /// <summary>
        /// The classes root of a location, or null when it is missing.
        /// </summary>
        private static RegistryKey ClassesKey(RegistryLocation location) => Hive(location).TryOpenSubKey(Classes);

        /// <summary>
        /// The full name of a location's classes root, as used in .reg text.
        /// </summary>
        private static string ClassesName(RegistryLocation location) => Hive(location).Name + @"\" + Classes;

        private static string UserChoiceName(string extension) => Registry.CurrentUser.Name + @"\" + FileExts + extension + @"\UserChoice";

        /// <summary>
        /// A value of root\path in HKCU, else in HKLM Software\Classes; null when neither has it.
        /// </summary>
        private static string ClassValue(string path, string name)
        {
            foreach (RegistryLocation location in UserThenSystem)
            {
                string value = ClassesKey(location).TryOpenSubKey(path).TryGetValue(name);
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
            }

            return null;
        }

        /// <summary>
        /// Opens a key given by its full name, such as HKEY_CURRENT_USER\Software\Classes; null
        /// when it is missing.
        /// </summary>
        private static RegistryKey OpenKey(string keyName, bool writable = false) => RootOf(keyName).TryOpenSubKey(SubPath(keyName), writable);

        private static RegistryKey RootOf(string keyName)
        {
            switch (keyName.Substring(0, keyName.IndexOf('\\')).ToUpperInvariant())
            {
                case "HKEY_CURRENT_USER":
                    return Registry.CurrentUser;
                case "HKEY_CLASSES_ROOT":
                    return Registry.ClassesRoot;
                default:
                    return Registry.LocalMachine;
            }
        }

        private static string SubPath(string keyName) => keyName.Substring(keyName.IndexOf('\\') + 1);

        /// <summary>
        /// The name under which key holds a value, matched ignoring case (Mono compares value names
        /// by case); name itself when there is none.
        /// </summary>
        private static string ValueName(RegistryKey key, string name) => key?.GetValueNames().FirstOrDefault(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) ?? name;

        private static string FileName(string path) => path.Substring(path.LastIndexOfAny(new[] { '\\', '/' }) + 1);

        #endregion

        #region Reading extensions, ProgIDs, descriptions and icons

        /// <summary>
        /// One ExtensionInfo per extension key of HKCU and HKLM Software\Classes; an extension in
        /// both comes twice.
        /// </summary>
        public List<ExtensionInfo> GetExtensionsWithDetails()
        {
            List<ExtensionInfo> extensions = new List<ExtensionInfo>();
            foreach (RegistryLocation location in UserThenSystem)
            {
                RegistryKey root = ClassesKey(location);
                if (root != null)
                {
                    extensions.AddRange(root.GetSubKeyNames().Where(name => name.StartsWith(".")).Select(GetExtensionInfo));
                }
            }

            return extensions;
        }

        /// <summary>
        /// The extension with its ProgID: the user's choice, else the default value of the
        /// extension key (HKCU over HKLM). Without one, ProgID has an empty KeyName.
        /// </summary>
        public ExtensionInfo GetExtensionInfo(string extension)
        {
            string choice = OpenKey(UserChoiceName(extension)).TryGetValue("Progid");
            string name = string.IsNullOrEmpty(choice) ? ClassValue(extension, string.Empty) : choice;
            if (name == null)
            {
                return new ExtensionInfo(extension, new ProgID() { KeyName = string.Empty });
            }

            bool user = ClassesKey(RegistryLocation.User).TryOpenSubKey(name) != null;
            return new ExtensionInfo(extension, new ProgID(ClassesKey(user ? RegistryLocation.User : RegistryLocation.System), name, name == choice)
            {
                Location = user ? RegistryLocation.UserProgID : RegistryLocation.SystemProgID
            });
        }

        /// <summary>
        /// Every key of HKCU and HKLM Software\Classes that is neither an extension nor one of the
        /// classes root's containers, once per hive.
        /// </summary>
        public List<ProgID> GetProgIDs()
        {
            List<ProgID> progIDs = new List<ProgID>();
            foreach (RegistryLocation location in UserThenSystem)
            {
                RegistryKey root = ClassesKey(location);
                if (root != null)
                {
                    progIDs.AddRange(root.GetSubKeyNames().Where(name => !name.StartsWith(".") && !ClassContainers.Contains(name, StringComparer.OrdinalIgnoreCase)).Select(name => new ProgID(root, name, false)
                    {
                        Location = location == RegistryLocation.User ? RegistryLocation.UserProgID : RegistryLocation.SystemProgID
                    }));
                }
            }

            return progIDs;
        }

        /// <summary>
        /// The PerceivedType value of the extension key, HKCU over HKLM; null when there is none.
        /// </summary>
        public static string GetPerceivedType(string extension) => ClassValue(extension, "PerceivedType");

        public static FileTypeDescription GetTypeDescriptionView(ExtensionInfo ext) => GetTypeDescriptionView(ext.ProgID);

        /// <summary>
        /// The default value of the ProgID key, the user's chained above the machine's through
        /// LesserPrecedenceDescription. Never null: without one, Data is empty.
        /// </summary>
        public static FileTypeDescription GetTypeDescriptionView(ProgID progID)
        {
            FileTypeDescription top = null;
            FileTypeDescription last = null;
            foreach (RegistryLocation location in UserThenSystem)
            {
                RegistryKey key = string.IsNullOrEmpty(progID?.KeyName) ? null : ClassesKey(location).TryOpenSubKey(progID.KeyName);
                string data = key.TryGetValue(string.Empty);
                if (!string.IsNullOrEmpty(data))
                {
                    FileTypeDescription description = new FileTypeDescription(key, null, data);
                    if (top == null)
                    {
                        top = description;
                    }
                    else
                    {
                        last.LesserPrecedenceDescription = description;
                    }

                    last = description;
                }
            }

            return top ?? new FileTypeDescription() { Data = string.Empty };
        }

        /// <summary>
        /// The DefaultIcon of the ProgID, else of the extension key (HKCU over HKLM each); null
        /// when there is none.
        /// </summary>
        public string GetIconView(ExtensionInfo ext)
        {
            string progID = ext.ProgID?.KeyName;
            return (string.IsNullOrEmpty(progID) ? null : ClassValue(progID + @"\DefaultIcon", string.Empty)) ?? ClassValue(ext.Extension + @"\DefaultIcon", string.Empty);
        }

        #endregion

        #region Verbs (context menu)

        /// <summary>
        /// The merged context menu: one verb per key name from the highest-precedence location,
        /// each chained to its namesakes below through LesserPrecedenceVerb. The default verb is
        /// the ProgID's shell default value, else "open".
        /// </summary>
        public static VerbList GetContextMenu(ExtensionInfo ext)
        {
            VerbList menu = new VerbList();
            foreach (RegistryLocation location in VerbLocations)
            {
                VerbList verbs = ReadVerbs(VerbClassKey(location, ext).TryOpenSubKey("shell"), location);
                verbs?.Verbs.ForEach(verb => AddToChain(menu, verb));
            }

            string progID = ext.ProgID?.KeyName;
            menu.DefaultVerbKeyName = (string.IsNullOrEmpty(progID) ? null : ClassValue(progID + @"\shell", string.Empty)) ?? "open";
            return menu;
        }

        /// <summary>
        /// The shellex\ContextMenuHandlers entries of the same locations, merged the same way.
        /// </summary>
        public static VerbList GetContextMenuShellExtensions(ExtensionInfo ext)
        {
            VerbList handlers = new VerbList();
            foreach (RegistryLocation location in VerbLocations)
            {
                RegistryKey key = VerbClassKey(location, ext).TryOpenSubKey(@"shellex\ContextMenuHandlers");
                foreach (string name in key?.GetSubKeyNames() ?? new string[0])
                {
                    AddToChain(handlers, new Verb() { KeyName = name, Location = location, Key = key.TryOpenSubKey(name), isShellExtension = true });
                }
            }

            return handlers;
        }

        /// <summary>
        /// The unmerged verbs, one list per location that has a shell key.
        /// </summary>
        public static Dictionary<RegistryLocation, VerbList> GetRawVerbList(ExtensionInfo ext)
        {
            Dictionary<RegistryLocation, VerbList> raw = new Dictionary<RegistryLocation, VerbList>();
            foreach (RegistryLocation location in VerbLocations)
            {
                VerbList verbs = ReadVerbs(VerbClassKey(location, ext).TryOpenSubKey("shell"), location);
                if (verbs != null)
                {
                    verbs.HomogenousVerbsLocation = location;
                    raw.Add(location, verbs);
                }
            }

            return raw;
        }

        /// <summary>
        /// The verbs of classKey\shell; null when classKey or its shell key is missing.
        /// </summary>
        public static VerbList GetVerbs(RegistryKey classKey)
        {
            if (classKey == null)
            {
                return null;
            }

            return ReadVerbs(classKey.TryOpenSubKey("shell"), classKey.Name.StartsWith(Registry.CurrentUser.Name) ? RegistryLocation.UserProgID : RegistryLocation.SystemProgID);
        }

        /// <summary>
        /// Merges the verbs of one class read from two places; second takes precedence, as HKCU
        /// over HKLM. Each merged verb's Command holds the effective command. Either list may be
        /// null.
        /// </summary>
        public static VerbList HorizontalMerge(VerbList first, VerbList second)
        {
            if (first == null || second == null)
            {
                return first ?? second;
            }

            VerbList merged = new VerbList() { DefaultVerbKeyName = string.IsNullOrEmpty(second.DefaultVerbKeyName) ? first.DefaultVerbKeyName : second.DefaultVerbKeyName };
            second.Verbs.ForEach(verb => AddToChain(merged, verb));
            first.Verbs.ForEach(verb => AddToChain(merged, verb));
            foreach (Verb verb in merged.Verbs)
            {
                if (string.IsNullOrEmpty(verb.Command))
                {
                    verb.Command = verb.GetShellCommandPath();
                }
            }

            return merged;
        }

        public static List<DropTargetInfo> GetCLSIDsAsDropTargets() => ReadCLSIDs((key, clsid) => new DropTargetInfo(key, clsid));

        public static List<DelegateExecuteInfo> GetCLSIDsAsDelegateExecutes() => ReadCLSIDs((key, clsid) => new DelegateExecuteInfo(key, clsid));

        /// <summary>
        /// One object per subkey of HKEY_CLASSES_ROOT\CLSID.
        /// </summary>
        private static List<T> ReadCLSIDs<T>(Func<RegistryKey, string, T> create)
        {
            RegistryKey clsids = Registry.ClassesRoot.TryOpenSubKey("CLSID");
            return clsids == null ? new List<T>() : clsids.GetSubKeyNames().Select(clsid => create(clsids.TryOpenSubKey(clsid), clsid)).ToList();
        }

        /// <summary>
        /// Writes the verb at verb.Location for the extension (ProgID locations under the
        /// extension's ProgID, or at the extension's own scope when it has no ProgID). A key name
        /// used in that shell key, as the changes so far leave it, gets a counter, so no command
        /// is overwritten.
        /// </summary>
        public void CreateVerb(ExtensionInfo ext, Verb verb) => CreateVerb(ext, verb, new RegChanges());

        public void CreateVerb(ExtensionInfo ext, Verb verb, ref string reg) => reg = CreateVerb(ext, verb, new RegChanges(reg));

        private static string CreateVerb(ExtensionInfo ext, Verb verb, RegChanges changes)
        {
            if (VerbClassPath(verb.Location, ext) == null && (verb.Location == RegistryLocation.UserProgID || verb.Location == RegistryLocation.SystemProgID))
            {
                verb.Location = verb.Location == RegistryLocation.UserProgID ? RegistryLocation.UserExtension : RegistryLocation.SystemExtension;
            }

            string shell = ShellKeyName(ext, verb.Location);
            verb.KeyName = EnsureValidKeyName(name => changes.KeyExists(shell + @"\" + name), verb.KeyName);
            string key = VerbKeyName(ext, verb);
            changes.CreateKey(key);
            changes.SetValueIfAny(key, string.Empty, verb.DefaultValue);
            changes.SetValueIfAny(key + @"\command", string.Empty, verb.Command);
            changes.SetValueIfAny(key + @"\command", "DelegateExecute", verb.DelegateExecute?.CLSID);
            changes.SetValueIfAny(key + @"\DropTarget", "Clsid", verb.DropTarget?.CLSID);
            if (verb.DDE != null)
            {
                changes.CreateKey(key + @"\ddeexec");
                changes.SetValueIfAny(key + @"\ddeexec", string.Empty, verb.DDE.Message);
                changes.SetValueIfAny(key + @"\ddeexec\Application", string.Empty, verb.DDE.Application);
                changes.SetValueIfAny(key + @"\ddeexec\Topic", string.Empty, verb.DDE.Topic);
            }

            return changes.Text;
        }

        /// <summary>
        /// Deletes this one verb's key at verb.Location; its LesserPrecedenceVerb chain stays.
        /// </summary>
        public void DeleteVerb(ExtensionInfo ext, Verb verb) => DeleteVerb(ext, verb, new RegChanges());

        public void DeleteVerb(ExtensionInfo ext, Verb verb, ref string reg) => reg = DeleteVerb(ext, verb, new RegChanges(reg));

        private static string DeleteVerb(ExtensionInfo ext, Verb verb, RegChanges changes)
        {
            changes.DeleteKey(VerbKeyName(ext, verb));
            return changes.Text;
        }

        /// <summary>
        /// The path, below a classes root, of the class that holds a location's verbs for the
        /// extension; null when the extension has none there.
        /// </summary>
        private static string VerbClassPath(RegistryLocation location, ExtensionInfo ext)
        {
            switch (location)
            {
                case RegistryLocation.SystemProgID:
                case RegistryLocation.UserProgID:
                    return string.IsNullOrEmpty(ext.ProgID?.KeyName) ? null : ext.ProgID.KeyName;
                case RegistryLocation.SystemExtension:
                case RegistryLocation.UserExtension:
                    return @"SystemFileAssociations\" + ext.Extension;
                case RegistryLocation.SystemPerceivedType:
                case RegistryLocation.UserPerceivedType:
                    return string.IsNullOrEmpty(ext.PerceivedType) ? null : @"SystemFileAssociations\" + ext.PerceivedType;
                case RegistryLocation.SystemBaseClass:
                case RegistryLocation.UserBaseClass:
                    return "*";
                case RegistryLocation.SystemAllFSObjects:
                case RegistryLocation.UserAllFSObjects:
                    return "AllFileSystemObjects";
                default:
                    return null;
            }
        }

        private static RegistryKey VerbClassKey(RegistryLocation location, ExtensionInfo ext) => ClassesKey(location).TryOpenSubKey(VerbClassPath(location, ext));

        private static string VerbKeyName(ExtensionInfo ext, Verb verb) => ShellKeyName(ext, verb.Location) + @"\" + verb.KeyName;

        private static string ShellKeyName(ExtensionInfo ext, RegistryLocation location)
        {
            string classPath = VerbClassPath(location, ext);
            if (classPath == null)
            {
                throw new ArgumentException(ext.Extension + " has no key for verbs at " + location);
            }

            return ClassesName(location) + @"\" + classPath + @"\shell";
        }

        /// <summary>
        /// The verbs of a shell key, with its default value as the default verb; null when the
        /// key is missing.
        /// </summary>
        private static VerbList ReadVerbs(RegistryKey shell, RegistryLocation location)
        {
            if (shell == null)
            {
                return null;
            }

            VerbList verbs = new VerbList() { DefaultVerbKeyName = shell.TryGetValue(string.Empty) };
            foreach (string name in shell.GetSubKeyNames())
            {
                verbs.Add(ReadVerb(shell, name, location));
            }

            return verbs;
        }

        private static Verb ReadVerb(RegistryKey shell, string name, RegistryLocation location)
        {
            RegistryKey key = shell.TryOpenSubKey(name);
            RegistryKey command = key.TryOpenSubKey("command");
            RegistryKey dropTarget = key.TryOpenSubKey("DropTarget");
            RegistryKey dde = key.TryOpenSubKey("ddeexec");
            string delegateExecute = command.TryGetValue("DelegateExecute");
            string dropTargetCLSID = dropTarget.TryGetValue("Clsid");
            return new Verb()
            {
                KeyName = name,
                Location = location,
                Key = key,
                DefaultValue = key.TryGetValue(string.Empty),
                MUIVerb = key.TryGetValue("MUIVerb"),
                Command = command.TryGetValue(string.Empty),
                DelegateExecute = delegateExecute == null ? null : new DelegateExecuteInfo(command, delegateExecute),
                DropTarget = dropTargetCLSID == null ? null : new DropTargetInfo(dropTarget, dropTargetCLSID),
                DDE = dde == null ? null : new DDEInfo(dde.TryGetValue(string.Empty), dde.TryOpenSubKey("Application").TryGetValue(string.Empty), dde.TryOpenSubKey("Topic").TryGetValue(string.Empty))
            };
        }

        /// <summary>
        /// Adds the verb to the list, or to the end of the chain of the verb of the same name
        /// already in it.
        /// </summary>
        private static void AddToChain(VerbList list, Verb verb)
        {
            Verb last = list.Verbs.Find(v => string.Equals(v.KeyName, verb.KeyName, StringComparison.OrdinalIgnoreCase));
            if (last == null)
            {
                list.Add(verb);
                return;
            }

            while (last.LesserPrecedenceVerb != null)
            {
                last = last.LesserPrecedenceVerb;
            }

            last.LesserPrecedenceVerb = verb;
        }

        #endregion

        #region Writing file types

        /// <summary>
        /// Creates LocationKey\KeyName with the description and, when chosen, the icon.
        /// </summary>
        public void CreateProgID(ProgID progID) => CreateProgID(progID, new RegChanges());

        public void CreateProgID(ProgID progID, ref string reg) => reg = CreateProgID(progID, new RegChanges(reg));

        private static string CreateProgID(ProgID progID, RegChanges changes)
        {
            string key = progID.LocationKey.Name + @"\" + progID.KeyName;
            changes.SetValue(key, string.Empty, progID.Name?.Data ?? string.Empty);
            changes.SetValueIfAny(key + @"\DefaultIcon", string.Empty, progID.Icon?.ResourcePath);
            return changes.Text;
        }

        /// <summary>
        /// Points the extension at the ProgID in the location's classes root. For User the user's
        /// choice, which would override it, is removed.
        /// </summary>
        public void ChangeProgID(ExtensionInfo ext, RegistryLocation location, ProgID progID)
        {
            ChangeProgID(ext, location, progID, new RegChanges());
            ext.ProgID = progID;
            ext.DescriptionInfo = null;
        }

        public void ChangeProgID(ExtensionInfo ext, RegistryLocation location, ProgID progID, ref string reg) => reg = ChangeProgID(ext, location, progID, new RegChanges(reg));

        private static string ChangeProgID(ExtensionInfo ext, RegistryLocation location, ProgID progID, RegChanges changes)
        {
            changes.SetValue(ClassesName(location) + @"\" + ext.Extension, string.Empty, progID.KeyName);
            if (IsUser(location))
            {
                changes.DeleteKey(UserChoiceName(ext.Extension));
            }

            return changes.Text;
        }

        /// <summary>
        /// Deletes the extension key from HKLM (System), HKCU (User, with the user's
        /// FileExts\ext key) or both. The ProgID stays.
        /// </summary>
        public static void DeleteExtension(string extension, RegistryLocation location) => DeleteExtension(extension, location, new RegChanges());

        public void DeleteExtension(string extension, RegistryLocation location, ref string reg) => reg = DeleteExtension(extension, location, new RegChanges(reg));

        private static string DeleteExtension(string extension, RegistryLocation location, RegChanges changes)
        {
            if (location != RegistryLocation.User)
            {
                changes.DeleteKey(ClassesName(RegistryLocation.System) + @"\" + extension);
            }

            if (location != RegistryLocation.System)
            {
                changes.DeleteKey(ClassesName(RegistryLocation.User) + @"\" + extension);
                changes.DeleteKey(Registry.CurrentUser.Name + @"\" + FileExts + extension);
            }

            return changes.Text;
        }

        #endregion

        #region "Open with" list and the web-service dialog

        /// <summary>
        /// One entry per "Open with" reference of the extension: OpenWithList subkeys of the
        /// extension, of its SystemFileAssociations keys (extension and perceived type) and of its
        /// ProgID, OpenWithProgids values, and the user's MRU list. KeyLocation is the full name of
        /// the key holding the entry.
        /// </summary>
        public static List<ApplicationInfo> GetOpenWithList(ExtensionInfo ext)
        {
            List<ApplicationInfo> apps = new List<ApplicationInfo>();
            string progID = ext.ProgID?.KeyName;
            foreach (RegistryLocation location in UserThenSystem)
            {
                string root = ClassesName(location) + @"\";
                AddOpenWithKeys(apps, root + ext.Extension + @"\OpenWithList");
                AddOpenWithKeys(apps, root + @"SystemFileAssociations\" + ext.Extension + @"\OpenWithList");
                if (!string.IsNullOrEmpty(ext.PerceivedType))
                {
                    AddOpenWithKeys(apps, root + @"SystemFileAssociations\" + ext.PerceivedType + @"\OpenWithList");
                }

                if (!string.IsNullOrEmpty(progID))
                {
                    AddOpenWithKeys(apps, root + progID + @"\OpenWithList");
                }

                string progIDs = root + ext.Extension + @"\OpenWithProgids";
                foreach (string name in OpenKey(progIDs)?.GetValueNames() ?? new string[0])
                {
                    apps.Add(new ApplicationInfo(ClassVerb(name, null), false) { KeyLocation = progIDs, ValueName = name });
                }
            }

            string mru = Registry.CurrentUser.Name + @"\" + FileExts + ext.Extension + @"\OpenWithList";
            RegistryKey mruKey = OpenKey(mru);
            foreach (string name in mruKey?.GetValueNames() ?? new string[0])
            {
                string exe = mruKey.TryGetValue(name);
                if (name != "MRUList" && !string.IsNullOrEmpty(exe))
                {
                    apps.Add(OpenWithApplication(exe, mru, null, name));
                }
            }

            return apps;
        }

        private static void AddOpenWithKeys(List<ApplicationInfo> apps, string keyLocation)
        {
            foreach (string exe in OpenKey(keyLocation)?.GetSubKeyNames() ?? new string[0])
            {
                apps.Add(OpenWithApplication(exe, keyLocation, exe, null));
            }
        }

        /// <summary>
        /// An entry for a program: its verb from Applications\exe, else a verb running the exe.
        /// </summary>
        private static ApplicationInfo OpenWithApplication(string exe, string keyLocation, string keyName, string valueName)
        {
            bool noOpenWith = UserThenSystem.Any(location => ClassesKey(location).TryOpenSubKey(@"Applications\" + exe)?.GetValue("NoOpenWith") != null);
            return new ApplicationInfo(ClassVerb(@"Applications\" + exe, exe), noOpenWith) { KeyLocation = keyLocation, KeyName = keyName, ValueName = valueName };
        }

        /// <summary>
        /// The verb a class runs: its shell default, else "open", else its first verb; the user's
        /// chained above the machine's. Never null: without one, a verb with fallbackCommand.
        /// </summary>
        private static Verb ClassVerb(string classPath, string fallbackCommand)
        {
            VerbList verbs = new VerbList();
            foreach (RegistryLocation location in UserThenSystem)
            {
                RegistryKey shell = ClassesKey(location).TryOpenSubKey(classPath + @"\shell");
                string name = shell.TryGetValue(string.Empty);
                name = string.IsNullOrEmpty(name) && shell != null && !shell.SubkeyExists("open") ? shell.GetSubKeyNames().FirstOrDefault() : name;
                name = string.IsNullOrEmpty(name) ? "open" : name;
                if (shell.TryOpenSubKey(name) != null)
                {
                    AddToChain(verbs, ReadVerb(shell, name, location == RegistryLocation.User ? RegistryLocation.UserProgID : RegistryLocation.SystemProgID));
                }
            }

            return verbs.Verbs.Count > 0 ? verbs.Verbs[0] : new Verb() { KeyName = "open", Command = fallbackCommand };
        }

        /// <summary>
        /// Adds the program to the user's OpenWithList of the extension, registering its command
        /// under Applications when the program is not registered yet.
        /// </summary>
        public static void AddOpenWithReference(string extension, ApplicationInfo app) => AddOpenWithReference(extension, app, new RegChanges());

        public static void AddOpenWithReference(string extension, ApplicationInfo app, ref string reg) => reg = AddOpenWithReference(extension, app, new RegChanges(reg));

        private static string AddOpenWithReference(string extension, ApplicationInfo app, RegChanges changes)
        {
            string command = app.OpenWithVerb.GetShellCommandPath();
            string exe = FileName(CleanExePath(command));
            string root = ClassesName(RegistryLocation.User) + @"\";
            changes.CreateKey(root + extension + @"\OpenWithList\" + exe);
            if (!UserThenSystem.Any(location => ClassesKey(location).TryOpenSubKey(@"Applications\" + exe) != null))
            {
                changes.SetValue(root + @"Applications\" + exe + @"\shell\open\command", string.Empty, command);
            }

            return changes.Text;
        }

        /// <summary>
        /// Removes one reference: the key KeyLocation\KeyName, or the value ValueName of
        /// KeyLocation (and its letter from an MRUList there).
        /// </summary>
        public static void DeleteOpenWithReference(ApplicationInfo app) => DeleteOpenWithReference(app, new RegChanges());

        public static void DeleteOpenWithReference(ApplicationInfo app, ref string reg) => reg = DeleteOpenWithReference(app, new RegChanges(reg));

        private static string DeleteOpenWithReference(ApplicationInfo app, RegChanges changes)
        {
            if (app.KeyName != null)
            {
                changes.DeleteKey(app.KeyLocation + @"\" + app.KeyName);
                return changes.Text;
            }

            string mruList = changes.GetValue(app.KeyLocation, "MRUList");
            changes.DeleteValue(app.KeyLocation, app.ValueName);
            if (mruList != null)
            {
                changes.SetValue(app.KeyLocation, "MRUList", mruList.Replace(app.ValueName, string.Empty));
            }

            return changes.Text;
        }

        /// <summary>
        /// True unless the NoInternetOpenWith policy is set to a non-zero value.
        /// </summary>
        public bool InternetOpenWithDialogActive()
        {
            object value = Registry.LocalMachine.TryOpenSubKey(ExplorerPolicies).TryGetValue("NoInternetOpenWith", null);
            return !(value is int) || (int)value == 0;
        }

        public void EnableInternetOpenWithDialog() => new RegChanges().DeleteValue(Registry.LocalMachine.Name + @"\" + ExplorerPolicies, "NoInternetOpenWith");

        public void DisableInternetOpenWithDialog() => new RegChanges().SetValue(Registry.LocalMachine.Name + @"\" + ExplorerPolicies, "NoInternetOpenWith", 1);

        #endregion

        #region Default Programs (registered applications)

        /// <summary>
        /// One entry per value of HKLM\Software\RegisteredApplications, whose data, the path of the
        /// program's Capabilities key below HKLM, is its RegPath.
        /// </summary>
        public List<RegisteredApplication> GetRegisteredApplications()
        {
            List<RegisteredApplication> apps = new List<RegisteredApplication>();
            RegistryKey registered = Registry.LocalMachine.TryOpenSubKey(@"Software\RegisteredApplications");
            foreach (string name in registered?.GetValueNames() ?? new string[0])
            {
                string regPath = registered.TryGetValue(name);
                RegistryKey capabilities = Registry.LocalMachine.TryOpenSubKey(regPath);
                RegisteredApplication app = new RegisteredApplication(capabilities.TryGetValue("ApplicationName") ?? name, regPath)
                {
                    Description = capabilities.TryGetValue("ApplicationDescription"),
                    DefaultIconPath = capabilities.TryGetValue("ApplicationIcon")
                };
                RegistryKey associations = capabilities.TryOpenSubKey("FileAssociations");
                foreach (string extension in associations?.GetValueNames() ?? new string[0])
                {
                    string progID = associations.TryGetValue(extension);
                    app.Capabilities.Add(extension);
                    app.ProgIDs[extension] = progID;
                    string choice = OpenKey(UserChoiceName(extension)).TryGetValue("Progid");
                    if (choice != null && string.Equals(choice, progID, StringComparison.OrdinalIgnoreCase))
                    {
                        app.Controlled.Add(extension);
                    }
                }

                apps.Add(app);
            }

            return apps;
        }

        /// <summary>
        /// Makes the ProgID the user's choice for the extension. False when it cannot be written.
        /// </summary>
        public bool AssumeSPADControl(string extension, string progID)
        {
            try
            {
                new RegChanges().SetValue(UserChoiceName(extension), "Progid", progID);
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("*AssumeSPADControl " + extension + ": " + ex.Message);
                return false;
            }
        }

        public void AssumeSPADControl(string extension, string progID, ref string reg)
        {
            RegChanges changes = new RegChanges(reg);
            changes.SetValueIfAny(UserChoiceName(extension), "Progid", progID);
            reg = changes.Text;
        }

        /// <summary>
        /// Removes the user's choice for the extension. False when it cannot be deleted.
        /// </summary>
        public bool RevokeSPADControl(string extension)
        {
            try
            {
                new RegChanges().DeleteKey(UserChoiceName(extension));
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("*RevokeSPADControl " + extension + ": " + ex.Message);
                return false;
            }
        }

        public void RevokeSPADControl(string extension, ref string reg)
        {
            RegChanges changes = new RegChanges(reg);
            changes.DeleteKey(UserChoiceName(extension));
            reg = changes.Text;
        }

        #endregion

        #region AutoPlay

        /// <summary>
        /// One handler per subkey of AutoplayHandlers\Handlers.
        /// </summary>
        public List<AutoplayHandler> GetAllAutoplayHandlers()
        {
            RegistryKey handlers = Registry.LocalMachine.TryOpenSubKey(AutoplayHandlers + "Handlers");
            return (handlers?.GetSubKeyNames() ?? new string[0]).Select(name => ReadHandler(handlers, name)).ToList();
        }

        /// <summary>
        /// One MediaFormat per event under AutoplayHandlers\EventHandlers, with the handlers named
        /// by its values and the user's choice from UserChosenExecuteHandlers.
        /// </summary>
        public List<MediaFormat> GetMediaFormats()
        {
            List<MediaFormat> formats = new List<MediaFormat>();
            RegistryKey events = Registry.LocalMachine.TryOpenSubKey(AutoplayHandlers + "EventHandlers");
            RegistryKey handlers = Registry.LocalMachine.TryOpenSubKey(AutoplayHandlers + "Handlers");
            RegistryKey choices = Registry.CurrentUser.TryOpenSubKey(AutoplayHandlers + "UserChosenExecuteHandlers");
            foreach (string name in events?.GetSubKeyNames() ?? new string[0])
            {
                RegistryKey key = events.TryOpenSubKey(name);
                List<AutoplayHandler> options = key.GetValueNames().Select(handler => ReadHandler(handlers, handler)).Where(handler => handler != null).ToList();
                string chosen = choices.TryGetValue(ValueName(choices, name));
                AutoplayHandler choice = chosen == null ? null : options.Find(handler => string.Equals(handler.KeyName, chosen, StringComparison.OrdinalIgnoreCase)) ?? ReadHandler(handlers, chosen);
                formats.Add(new MediaFormat(name, options, choice) { Key = key });
            }

            return formats;
        }

        /// <summary>
        /// The handler of the key Handlers\name, or null when there is none. Handlers with neither
        /// InvokeProgID nor InitCmdLine are built in: they have no program to edit.
        /// </summary>
        private static AutoplayHandler ReadHandler(RegistryKey handlers, string name)
        {
            RegistryKey key = handlers.TryOpenSubKey(name);
            if (key == null)
            {
                return null;
            }

            string initCmdLine = key.TryGetValue("InitCmdLine");
            string invokeProgID = key.TryGetValue("InvokeProgID");
            return new AutoplayHandler(name, key.TryGetValue("Action") ?? string.Empty, key.TryGetValue("CLSID"), key.TryGetValue("CLSIDForCancel"),
                key.TryGetValue("DefaultIcon"), key.TryGetValue("DynamicHWHandlerCLSID"), initCmdLine, invokeProgID, key.TryGetValue("InvokeVerb"),
                key.TryGetValue("Provider") ?? string.Empty, invokeProgID == null && initCmdLine == null);
        }

        /// <summary>
        /// Writes Handlers\KeyName. A CommandPath is stored as the command of InvokeProgID's
        /// InvokeVerb, which become KeyName and "open" when not set. A handler that runs through
        /// InitCmdLine, without InvokeProgID, keeps it and gets no ProgID or command.
        /// </summary>
        public void SaveAutoplayHandler(AutoplayHandler handler) => SaveAutoplayHandler(handler, new RegChanges());

        public void SaveAutoplayHandler(AutoplayHandler handler, ref string reg) => reg = SaveAutoplayHandler(handler, new RegChanges(reg));

        private static string SaveAutoplayHandler(AutoplayHandler handler, RegChanges changes)
        {
            string command = handler.InvokeProgIDName == null && !string.IsNullOrEmpty(handler.InitCmdLine) ? null : handler.CommandPath;
            if (!string.IsNullOrEmpty(command))
            {
                handler.InvokeProgIDName = handler.InvokeProgIDName ?? handler.KeyName;
                handler.InvokeVerbName = handler.InvokeVerbName ?? "open";
            }

            string key = Registry.LocalMachine.Name + @"\" + AutoplayHandlers + @"Handlers\" + handler.KeyName;
            changes.CreateKey(key);
            changes.SetValueIfAny(key, "Action", handler.Action);
            changes.SetValueIfAny(key, "Provider", handler.Provider);
            changes.SetValueIfAny(key, "DefaultIcon", handler.DefaultIconResourcePath);
            changes.SetValueIfAny(key, "InvokeProgID", handler.InvokeProgIDName);
            changes.SetValueIfAny(key, "InvokeVerb", handler.InvokeVerbName);
            if (!string.IsNullOrEmpty(command))
            {
                changes.SetValue(ClassesName(RegistryLocation.System) + @"\" + handler.InvokeProgIDName + @"\shell\" + handler.InvokeVerbName + @"\command", string.Empty, command);
            }

            return changes.Text;
        }

        /// <summary>
        /// Offers the handler for the media: a value named KeyName in EventHandlers\media.
        /// </summary>
        public void AddAutoplayHandler(MediaFormat media, AutoplayHandler handler) => AddAutoplayHandler(media, handler, new RegChanges());

        public void AddAutoplayHandler(MediaFormat media, AutoplayHandler handler, ref string reg) => reg = AddAutoplayHandler(media, handler, new RegChanges(reg));

        private static string AddAutoplayHandler(MediaFormat media, AutoplayHandler handler, RegChanges changes)
        {
            changes.SetValue(Registry.LocalMachine.Name + @"\" + AutoplayHandlers + @"EventHandlers\" + media.KeyName, handler.KeyName, string.Empty);
            return changes.Text;
        }

        public void RemoveAutoplayHandler(MediaFormat media, AutoplayHandler handler) => RemoveAutoplayHandler(media, handler, new RegChanges());

        public void RemoveAutoplayHandler(MediaFormat media, AutoplayHandler handler, ref string reg) => reg = RemoveAutoplayHandler(media, handler, new RegChanges(reg));

        private static string RemoveAutoplayHandler(MediaFormat media, AutoplayHandler handler, RegChanges changes)
        {
            changes.DeleteValue(Registry.LocalMachine.Name + @"\" + AutoplayHandlers + @"EventHandlers\" + media.KeyName, handler.KeyName);
            return changes.Text;
        }

        #endregion

        #region Registry changes

        /// <summary>
        /// The changes of one writer call, on keys given by their full names. Made without text
        /// they go to the registry; made from .reg text they are appended to it, each section
        /// starting with "\r\n", and the registry is left alone.
        /// </summary>
        private class RegChanges
        {
            private readonly bool toText;
            private string section;

            public RegChanges()
            {
            }

            public RegChanges(string reg)
            {
                toText = true;
                Text = reg;
            }

            public string Text { get; private set; }

            public void CreateKey(string key)
            {
                if (toText)
                {
                    Section(key);
                }
                else
                {
                    RootOf(key).CreateSubKey(SubPath(key));
                }
            }

            /// <summary>
            /// Sets a string value, or a DWORD for an int.
            /// </summary>
            public void SetValue(string key, string name, object value)
            {
                if (!toText)
                {
                    RegistryKey target = RootOf(key).CreateSubKey(SubPath(key));
                    target.SetValue(ValueName(target, name), value);
                    return;
                }

                Section(key);
                Text += (name.Length == 0 ? "@" : Quote(name)) + "=" + (value is int ? "dword:" + ((int)value).ToString("x8") : Quote((string)value)) + "\r\n";
            }

            /// <summary>
            /// A string value as these changes leave it: in text, the last one set for it there,
            /// else the registry's.
            /// </summary>
            public string GetValue(string key, string name)
            {
                string value = OpenKey(key).TryGetValue(name);
                string prefix = Quote(name) + "=\"";
                string current = null;
                foreach (string line in Lines)
                {
                    current = line.StartsWith("[") ? line : current;
                    if (current == "[" + key + "]" && line.StartsWith(prefix))
                    {
                        value = line.Substring(prefix.Length, line.Length - prefix.Length - 1).Replace("\\\"", "\"").Replace(@"\\", @"\");
                    }
                }

                return value;
            }

            /// <summary>
            /// Whether a key stands as these changes leave it: in text, as the last section made
            /// for it or deleted for it or a parent there says, else as in the registry.
            /// </summary>
            public bool KeyExists(string key)
            {
                bool exists = OpenKey(key) != null;
                foreach (string line in Lines)
                {
                    if (line.Equals("[" + key + "]", StringComparison.OrdinalIgnoreCase))
                    {
                        exists = true;
                    }
                    else if (line.StartsWith("[-") && (key + @"\").StartsWith(line.Substring(2, line.Length - 3) + @"\", StringComparison.OrdinalIgnoreCase))
                    {
                        exists = false;
                    }
                }

                return exists;
            }

            private string[] Lines => (Text ?? string.Empty).Split(new[] { "\r\n" }, StringSplitOptions.None);

            public void SetValueIfAny(string key, string name, string value)
            {
                if (value != null)
                {
                    SetValue(key, name, value);
                }
            }

            public void DeleteKey(string key)
            {
                if (toText)
                {
                    Text += "\r\n[-" + key + "]\r\n";
                    section = null;
                }
                else
                {
                    RootOf(key).DeleteSubKeyTree(SubPath(key), false);
                }
            }

            public void DeleteValue(string key, string name)
            {
                if (toText)
                {
                    Section(key);
                    Text += Quote(name) + "=-\r\n";
                }
                else
                {
                    RegistryKey target = OpenKey(key, true);
                    target?.DeleteValue(ValueName(target, name), false);
                }
            }

            private void Section(string key)
            {
                if (key != section)
                {
                    Text += "\r\n[" + key + "]\r\n";
                    section = key;
                }
            }

            private static string Quote(string text) => "\"" + text.Replace(@"\", @"\\").Replace("\"", "\\\"") + "\"";
        }

        #endregion
    }
}
