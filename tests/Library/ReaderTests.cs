/*
 * Seeds the scratch registry with .reg text and checks how FileAssociationManager reads it back.
 * It covers the merged context menu of an extension and the ProgID, description and icon
 * fallbacks. It also covers the gathered Open With list, how CleanExePath reduces a command line,
 * and an XML round trip of ApplicationInfo. Each test that reads the registry first calls
 * Scratch.Reset and then Scratch.Import, so no test sees another test's keys. Types is reused by
 * three tests, and Verbs is appended to it only where context-menu keys are needed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FileAssociationLibrary;
using Xunit;

namespace Tests
{
    /// <summary>
    /// FileAssociationManager's readers and Verb's merged view, on the scratch registry.
    /// </summary>
    public class LibraryReaderTests
    {
        /// <summary>
        /// Seed for file types. .abc maps to abcfile in HKLM with a perceived type of text. abcfile
        /// has a description in both hives and an icon only in HKLM. .noprog has an icon but no
        /// ProgID. .xyz has an empty extension key, so its ProgID can only come from the UserChoice
        /// value.
        /// </summary>
        const string Types = @"
[HKLM\Software\Classes\.abc]
@=""abcfile""
""PerceivedType""=""text""
[HKLM\Software\Classes\.abc\DefaultIcon]
@=""ext.ico""
[HKLM\Software\Classes\abcfile]
@=""Machine desc""
[HKLM\Software\Classes\abcfile\DefaultIcon]
@=""C:\\Apps\\viewer.exe,1""
[HKCU\Software\Classes\abcfile]
@=""User desc""
[HKLM\Software\Classes\.noprog\DefaultIcon]
@=""noprog.ico""
[HKCU\Software\Classes\.xyz]
[HKCU\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.xyz\UserChoice]
""Progid""=""abcfile""
";

        /// <summary>
        /// Verb keys spread over the locations the merge reads: both ProgID hives, the user
        /// extension under SystemFileAssociations, the text perceived type, the * class and
        /// AllFileSystemObjects. HKLM's shell default value names edit as the default verb. open's
        /// label is in HKCU while its command is in HKLM.
        /// </summary>
        const string Verbs = @"
[HKCU\Software\Classes\abcfile\shell\open]
@=""&Open in user""
[HKLM\Software\Classes\abcfile\shell]
@=""edit""
[HKLM\Software\Classes\abcfile\shell\open\command]
@=""\""C:\\Apps\\viewer.exe\"" \""%1\""""
[HKLM\Software\Classes\abcfile\shell\edit]
""MUIVerb""=""@res.dll,-5""
[HKCU\Software\Classes\SystemFileAssociations\.abc\shell\edit\command]
@=""notepad.exe %1""
[HKLM\Software\Classes\SystemFileAssociations\text\shell\print\DropTarget]
""Clsid""=""{D1}""
[HKLM\Software\Classes\*\shell\open\command]
""DelegateExecute""=""{DE}""
[HKCU\Software\Classes\AllFileSystemObjects\shell\share]
";

        [Fact]
        public void ContextMenuMergesLocationsByPrecedence()
        {
            Scratch.Reset();
            // One import of both seeds, so every location holds its keys before the extension is
            // read.
            Scratch.Import(Types + Verbs);
            ExtensionInfo ext = new FileAssociationManager().GetExtensionInfo(".abc");
            VerbList menu = ext.ContextMenuVerbs;

            // Each key name is listed once, however many locations hold it. Names are lowercased
            // so the check does not depend on the case a key was read with.
            Assert.Equal(new[] { "open", "edit", "print", "share" }, menu.Verbs.Select(v => v.KeyName.ToLower()));
            // The default comes from the default value of HKLM's abcfile\shell, not from the first
            // verb listed.
            Assert.Equal("edit", menu.DefaultVerb.KeyName);

            Verb open = menu.Verbs[0];
            // The chain runs from highest to lowest precedence: the user ProgID key that has only
            // a label, then the system ProgID key with the command, then the * key that has only
            // DelegateExecute.
            Assert.Equal(new[] { RegistryLocation.UserProgID, RegistryLocation.SystemProgID, RegistryLocation.SystemBaseClass },
                Chain(open).Select(v => v.Location).ToArray());
            // The top entry has no command subkey, so its own Command is null. The getters below
            // still find a label, a command path and a DelegateExecute by searching down the
            // chain.
            Assert.Null(open.Command);
            Assert.Equal("&Open in user", open.GetShellDisplayText());
            Assert.Equal("\"C:\\Apps\\viewer.exe\" \"%1\"", open.GetShellCommandPath());
            Assert.Equal("{DE}", open.GetShellDelegateExecute().CLSID);

            // An unresolved "@" label falls back to the standard label; the command comes from below.
            Verb edit = menu.Verbs[1];
            // edit starts at the system ProgID, which has only a MUIVerb, and its command is found
            // one step down under the user extension in SystemFileAssociations.
            Assert.Equal(new[] { RegistryLocation.SystemProgID, RegistryLocation.UserExtension }, Chain(edit).Select(v => v.Location).ToArray());
            Assert.Equal("Edit", edit.GetShellDisplayText());
            Assert.Equal("notepad.exe %1", edit.GetShellCommandPath());

            Verb print = menu.Verbs[2];
            Assert.Equal(RegistryLocation.SystemPerceivedType, print.Location);
            // print exists only under the text perceived type and has only a DropTarget key, so it
            // is expected to be an autoplay drop target with no command path.
            Assert.Equal("{D1}", print.GetShellDropTarget().CLSID);
            Assert.True(print.isAutoplayDropTarget);
            Assert.Null(print.GetShellCommandPath());
            // share has no label of its own, so its key name is shown as it is.
            Assert.Equal("share", menu.Verbs[3].GetShellDisplayText());

            // A clone's verbs are its own; key names are matched ignoring case only when asked.
            ((VerbList)menu.Clone()).Verbs.Clear();
            // Clearing the clone's list must leave the original's four verbs in place.
            Assert.Equal(4, menu.Verbs.Count);
            string[] names = menu.Verbs.Select(v => v.KeyName.ToUpper()).ToArray();
            // names holds upper-case key names, so with true these Contains overloads must ignore
            // case, both for a single string and for any item of a list.
            Assert.True(names.Contains("open", true) && names.Contains(new List<string> { "x", "edit" }, true));
            // With false the same calls compare exactly and find nothing.
            Assert.False(names.Contains("open", false) || names.Contains(new List<string> { "edit" }, false));

            // Without a ProgID only the shared locations count, and the default verb is "open".
            VerbList plain = new FileAssociationManager().GetExtensionInfo(".noprog").ContextMenuVerbs;
            // edit and print drop out because they hang off abcfile, .abc and the text perceived
            // type. Only open from * and share from AllFileSystemObjects remain.
            Assert.Equal(new[] { "open", "share" }, plain.Verbs.Select(v => v.KeyName.ToLower()));
            Assert.Equal("open", plain.DefaultVerbKeyName);

            // A new verb shows its own label before it has a key name, and never null.
            Assert.Equal("My Tool", new Verb() { DefaultValue = "My Tool" }.GetShellDisplayText());
            Assert.Equal(string.Empty, new Verb().GetShellDisplayText());
        }

        /// <summary>
        /// Follows the LesserPrecedenceVerb links from a verb to the end of its chain, yielding the
        /// verb itself first; a null argument yields nothing.
        /// </summary>
        static IEnumerable<Verb> Chain(Verb verb)
        {
            for (; verb != null; verb = verb.LesserPrecedenceVerb)
                yield return verb;
        }

        [Fact]
        public void DescriptionIconAndProgIDFallBack()
        {
            Scratch.Reset();
            Scratch.Import(Types);
            FileAssociationManager manager = new FileAssociationManager();
            // Every extension key from Types is listed, including .xyz, whose key exists only in
            // HKCU. The result is sorted before comparing, so the check does not rely on the order
            // returned.
            List<ExtensionInfo> all = manager.GetExtensionsWithDetails();
            Assert.Equal(new[] { ".abc", ".noprog", ".xyz" }, all.Select(e => e.Extension).OrderBy(e => e));
            // Even an extension with no ProgID gets a ProgID object whose key name is not null, as
            // .noprog shows below with an empty string.
            Assert.All(all, e => Assert.NotNull(e.ProgID.KeyName));

            ExtensionInfo abc = all.Single(e => e.Extension == ".abc");
            Assert.Equal("abcfile", abc.ProgID.KeyName);
            // The ProgID came from the extension key's default value, not from UserChoice, so
            // isSPAD is false.
            Assert.False(abc.ProgID.isSPAD);
            // HKCU's description wins, and HKLM's stays reachable one step down the
            // LesserPrecedenceDescription chain.
            Assert.Equal("User desc", abc.DescriptionInfo.Description);
            Assert.Equal("Machine desc", abc.DescriptionInfo.LesserPrecedenceDescription.Description);
            // The ProgID's DefaultIcon is preferred over the extension's own DefaultIcon value,
            // ext.ico.
            Assert.Equal(@"C:\Apps\viewer.exe,1", abc.IconResourcePath);
            Assert.Equal("text", abc.PerceivedType);

            // The user's choice wins over the extension key's default value.
            ExtensionInfo xyz = all.Single(e => e.Extension == ".xyz");
            Assert.Equal("abcfile", xyz.ProgID.KeyName);
            // This ProgID was read from the UserChoice key, which is what sets isSPAD.
            Assert.True(xyz.ProgID.isSPAD);

            ExtensionInfo noprog = all.Single(e => e.Extension == ".noprog");
            Assert.Equal(string.Empty, noprog.ProgID.KeyName);
            Assert.Equal(string.Empty, noprog.DescriptionInfo.Description);
            // With no ProgID, the icon falls back to the extension's own DefaultIcon.
            Assert.Equal("noprog.ico", noprog.IconResourcePath);
            // An extension with no key and a null ProgID gives no icon view at all.
            Assert.Null(manager.GetIconView(new ExtensionInfo(".none", null)));
            // A ProgID name with no key gives an empty description rather than null.
            Assert.Equal(string.Empty, FileAssociationManager.GetTypeDescriptionView(new ProgID() { KeyName = "missing" }).Description);
        }

        [Fact]
        public void OpenWithListGathersEveryReference()
        {
            Scratch.Reset();
            // Seeds each kind of reference once: OpenWithList subkeys under the extension in both
            // hives, an OpenWithProgids value, the OpenWithList of the perceived type and of the
            // ProgID, and MRU values under FileExts. Applications and App Paths keys supply
            // commands for some names, and hidden.exe is flagged NoOpenWith.
            Scratch.Import(Types + @"
[HKCU\Software\Classes\.abc\OpenWithList\viewer.exe]
[HKLM\Software\Classes\.abc\OpenWithList\hidden.exe]
[HKLM\Software\Classes\.abc\OpenWithProgids]
""abcfile""=""""
[HKLM\Software\Classes\abcfile\shell\open\command]
@=""C:\\Apps\\abc.exe %1""
[HKLM\Software\Classes\SystemFileAssociations\text\OpenWithList\notepad.exe]
[HKLM\Software\Classes\abcfile\OpenWithList\tool.exe]
[HKLM\Software\Classes\Applications\viewer.exe\shell\open\command]
@=""\""C:\\Apps\\viewer.exe\"" \""%1\""""
[HKLM\Software\Classes\Applications\hidden.exe]
""NoOpenWith""=""""
[HKCU\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.abc\OpenWithList]
""a""=""tool.exe""
""MRUList""=""a""
[HKLM\Software\Microsoft\Windows\CurrentVersion\App Paths\notepad.exe]
@=""C:\\Windows\\notepad.exe""
");
            List<ApplicationInfo> apps = FileAssociationManager.GetOpenWithList(new FileAssociationManager().GetExtensionInfo(".abc"));
            // Every entry gets an OpenWithVerb, even one with no Applications key; its command
            // path is then the bare exe name, as the expected list shows.
            Assert.All(apps, a => Assert.NotNull(a.OpenWithVerb));
            // Formats an entry as key path, then the key name or =value name for value-based
            // entries, then the reduced exe path, then |no when NoOpenWith is set. For example,
            // MRU value a with data tool.exe becomes =a|tool.exe.
            string Entry(ApplicationInfo a) => a.KeyLocation + "|" + (a.KeyName ?? "=" + a.ValueName) + "|" + FileAssociationManager.CleanExePath(a.OpenWithVerb.GetShellCommandPath()) + (a.isNoOpenWith ? "|no" : "");
            // Extension subkeys come first, HKCU before HKLM, then the perceived type's, then the
            // ProgID's, then OpenWithProgids, then MRU values. notepad.exe's path comes from App
            // Paths and abcfile's from its open command.
            Assert.Equal(new[]
            {
                @"HKEY_CURRENT_USER\Software\Classes\.abc\OpenWithList|viewer.exe|C:\Apps\viewer.exe",
                @"HKEY_LOCAL_MACHINE\Software\Classes\.abc\OpenWithList|hidden.exe|hidden.exe|no",
                @"HKEY_LOCAL_MACHINE\Software\Classes\SystemFileAssociations\text\OpenWithList|notepad.exe|C:\Windows\notepad.exe",
                @"HKEY_LOCAL_MACHINE\Software\Classes\abcfile\OpenWithList|tool.exe|tool.exe",
                @"HKEY_LOCAL_MACHINE\Software\Classes\.abc\OpenWithProgids|=abcfile|C:\Apps\abc.exe",
                @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.abc\OpenWithList|=a|tool.exe",
            }, apps.Select(Entry));
        }

        [Fact]
        public void CleanExePathReducesCommandLines()
        {
            Scratch.Reset();
            // App Paths gives wordpad.exe a quoted path containing an environment variable, which
            // the bare name wordpad must resolve to.
            Scratch.Import(@"
[HKLM\Software\Microsoft\Windows\CurrentVersion\App Paths\wordpad.exe]
@=""\""%ProgramFiles%\\Windows NT\\wordpad.exe\""""
");
            // Expected paths use this machine's own value, so the test does not assume where that
            // folder lives.
            string programFiles = System.Environment.ExpandEnvironmentVariables("%ProgramFiles%");
            // Quotes and arguments are stripped.
            Assert.Equal(@"C:\Program Files\App\app.exe", FileAssociationManager.CleanExePath("\"C:\\Program Files\\App\\app.exe\" \"%1\""));
            // An unquoted path keeps its inner spaces; only the arguments after app.exe are
            // removed.
            Assert.Equal(@"C:\Program Files\App\app.exe", FileAssociationManager.CleanExePath(@"C:\Program Files\App\app.exe /open %1"));
            Assert.Equal(programFiles + @"\App\app.exe", FileAssociationManager.CleanExePath(@"%ProgramFiles%\App\app.exe"));
            // Everything after rundll32.exe is dropped, including the comma argument.
            Assert.Equal(@"C:\Windows\rundll32.exe", FileAssociationManager.CleanExePath(@"C:\Windows\rundll32.exe shell32.dll,Control_RunDLL"));
            // A bare name with no extension and no folder is resolved through the App Paths entry
            // seeded above, then expanded.
            Assert.Equal(programFiles + @"\Windows NT\wordpad.exe", FileAssociationManager.CleanExePath("wordpad %1"));
            // An unknown name with no App Paths entry comes back unchanged.
            Assert.Equal("unknown.exe", FileAssociationManager.CleanExePath("unknown.exe"));
            // Empty and null input both give an empty string, with or without the second argument.
            Assert.Equal(string.Empty, FileAssociationManager.CleanExePath(""));
            Assert.Equal(string.Empty, FileAssociationManager.CleanExePath(null));
            Assert.Equal(@"C:\Program Files\App\app.exe", FileAssociationManager.CleanExePath(@"C:\Program Files\App\app.exe /open", false));
            // With true, the ,-6 resource index is removed as well as the variable being expanded.
            Assert.Equal(programFiles + @"\App\icons.dll", FileAssociationManager.CleanExePath(@"%ProgramFiles%\App\icons.dll,-6", true));
            Assert.Equal(string.Empty, FileAssociationManager.CleanExePath(null, true));
        }

        [Fact]
        public void OpenWithEntriesRoundTripThroughXml()
        {
            // Only the lower verb has a Command, so after the round trip the command path can be
            // found only through the LesserPrecedenceVerb link.
            Verb lower = new Verb() { KeyName = "open", Location = RegistryLocation.SystemProgID, Command = "\"C:\\old.exe\" \"%1\"" };
            Verb verb = new Verb()
            {
                KeyName = "open",
                Location = RegistryLocation.UserExtension,
                DefaultValue = "Open",
                DropTarget = new DropTargetInfo(null, "{D1}"),
                DelegateExecute = new DelegateExecuteInfo(null, "{DE}"),
                DDE = new DDEInfo("[open]", "app", "system"),
                LesserPrecedenceVerb = lower
            };
            // The true argument sets isNoOpenWith, as the checks after deserializing show.
            List<ApplicationInfo> apps = new List<ApplicationInfo>()
            {
                new ApplicationInfo(verb, true) { KeyLocation = @"HKEY_CURRENT_USER\Software\Classes\.abc\OpenWithList", KeyName = "app.exe" }
            };
            XmlSerializer serializer = new XmlSerializer(typeof(List<ApplicationInfo>));
            StringWriter text = new StringWriter();
            serializer.Serialize(text, apps);
            // Serializing and reading back through text, not sharing objects, makes every check
            // below depend on what XmlSerializer carries.
            ApplicationInfo copy = ((List<ApplicationInfo>)serializer.Deserialize(new StringReader(text.ToString()))).Single();

            Assert.Equal(apps[0].KeyLocation, copy.KeyLocation);
            Assert.Equal("app.exe", copy.KeyName);
            Assert.True(copy.isNoOpenWith);
            Assert.Equal(RegistryLocation.UserExtension, copy.OpenWithVerb.Location);
            Assert.Equal("Open", copy.OpenWithVerb.GetShellDisplayText());
            Assert.Equal(lower.Command, copy.OpenWithVerb.GetShellCommandPath());
            // DropTarget was set before serializing, yet it comes back null, so it is not carried
            // through XML.
            Assert.Null(copy.OpenWithVerb.DropTarget);
        }
    }
}
