/*
 * Checks each FileAssociationManager writer twice on the scratch registry. One run writes straight
 * to the registry; the other appends to .reg text that is then imported, and both must give the
 * same end state. BothForms drives that pattern: each test supplies a seed, a direct writer, an
 * exporter that threads the text through the ref overloads, and one check for both. The writers
 * cover ProgIDs and extensions, verbs, Open With references, Default Programs control, the
 * Internet Open With dialog switch, and Autoplay handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileAssociationLibrary;
using Xunit;

namespace Tests
{
    /// <summary>
    /// FileAssociationManager's writers, each in its registry form and its .reg form.
    /// </summary>
    public class LibraryWriterTests
    {
        /// <summary>
        /// One manager serves every test. Its ref overloads only extend the string passed in, which
        /// BothForms enforces by requiring check to fail before the import.
        /// </summary>
        readonly FileAssociationManager manager = new FileAssociationManager();

        /// <summary>
        /// Runs the registry form on the seed, then the .reg form on the same seed: the text must
        /// follow ExportAction's header and leave the registry alone, and once imported give the
        /// same result. check looks at the registry each time.
        /// </summary>
        static void BothForms(string seed, Action write, Func<string, string> export, Action check)
        {
            Scratch.Reset();
            Scratch.Import(seed);
            write();
            // The direct form must already give the expected state.
            check();

            // Reseeding undoes the direct write, so the export starts from the same state.
            Scratch.Reset();
            Scratch.Import(seed);
            // ExportAction's header lines are joined with CRLF and handed to the exporter to
            // extend.
            string reg = export(string.Join("\r\n", FileAssociationManager.ExportAction()));
            // The header must be followed by a blank line and a key line, so an exporter that
            // appended nothing fails here.
            Assert.StartsWith("Windows Registry Editor Version 5.00\r\n\r\n[", reg);
            // check must fail before the import, which shows the exporter did not write the
            // registry. Each check must therefore be one the seed alone cannot pass.
            Assert.ThrowsAny<Exception>(check);
            Scratch.Import(reg);
            check();
        }

        /// <summary>
        /// .abc points to abcfile through its key and through UserChoice, and abc_auto_file already
        /// exists, so the name requested below is taken.
        /// </summary>
        const string Abc = @"
[HKLM\Software\Classes\.abc]
@=""abcfile""
[HKLM\Software\Classes\abcfile\shell\open\command]
@=""C:\\Apps\\abc.exe %1""
[HKCU\Software\Classes\abcfile\shell\open]
@=""Open in user""
[HKLM\Software\Classes\abc_auto_file]
[HKCU\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.abc\UserChoice]
""Progid""=""abcfile""
";

        [Fact]
        public void FileTypeWriters()
        {
            Scratch.Reset();
            Scratch.Import(Abc);
            // The backslash in the requested name is dropped. Because abc_auto_file already exists
            // in the system hive, 2 is appended.
            string name = FileAssociationManager.EnsureValidKeyName(new[] { RegistryLocation.System, RegistryLocation.User }, @"abc_auto\_file");
            Assert.Equal("abc_auto_file2", name);
            // Builds a fresh ProgID on each call. The direct form passes true and the .reg form
            // false for LocationToKey's writable argument.
            ProgID NewProgID(bool writable) => new ProgID(FileAssociationManager.LocationToKey(RegistryLocation.User, writable), name, false)
            {
                Name = new FileTypeDescription() { Description = "ABC \"doc\"" },
                Icon = new IconInfo() { ResourcePath = @"C:\i.dll,2" }
            };

            BothForms(Abc,
                () =>
                {
                    ExtensionInfo ext = manager.GetExtensionInfo(".abc");
                    manager.CreateProgID(NewProgID(true));
                    manager.ChangeProgID(ext, RegistryLocation.User, NewProgID(true));
                    // ChangeProgID also updates the ExtensionInfo passed in, not just the
                    // registry.
                    Assert.Equal(name, ext.ProgID.KeyName);
                },
                reg =>
                {
                    // Nothing has been written yet, so GetExtensionInfo still reads the seed here.
                    manager.CreateProgID(NewProgID(false), ref reg);
                    manager.ChangeProgID(manager.GetExtensionInfo(".abc"), RegistryLocation.User, NewProgID(false), ref reg);
                    // In .reg text, double quotes in the description are escaped with a backslash,
                    // and the backslashes in the icon path are doubled.
                    Assert.Contains("\r\n@=\"ABC \\\"doc\\\"\"\r\n", reg);
                    Assert.Contains("\\DefaultIcon]\r\n@=\"C:\\\\i.dll,2\"\r\n", reg);
                    return reg;
                },
                () =>
                {
                    ExtensionInfo ext = manager.GetExtensionInfo(".abc");
                    // After the change, .abc must read back the new name, though the seed's
                    // UserChoice named abcfile.
                    Assert.Equal(name, ext.ProgID.KeyName);
                    Assert.Equal("ABC \"doc\"", ext.DescriptionInfo.Description);
                    Assert.Equal(@"C:\i.dll,2", ext.IconResourcePath);
                });

            // A user extension key is added to the seed, so deleting at both scopes has a key in
            // each hive.
            BothForms(Abc + "[HKCU\\Software\\Classes\\.abc]\n@=\"userfile\"",
                () => FileAssociationManager.DeleteExtension(".abc", RegistryLocation.BothSystemAndUser),
                reg =>
                {
                    manager.DeleteExtension(".abc", RegistryLocation.BothSystemAndUser, ref reg);
                    return reg;
                },
                () =>
                {
                    // Both extension keys and the FileExts entry go, while the abcfile ProgID they
                    // pointed to stays.
                    Assert.False(Scratch.Exists(@"HKLM\Software\Classes\.abc"));
                    Assert.False(Scratch.Exists(@"HKCU\Software\Classes\.abc"));
                    Assert.False(Scratch.Exists(@"HKCU\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.abc"));
                    Assert.True(Scratch.Exists(@"HKLM\Software\Classes\abcfile"));
                });

            // Missing levels below existing ones are created, also when the last is opened read-only.
            using (Microsoft.Win32.Registry.CurrentUser.OpenOrCreate(@"Software\Classes\.new\shell", false))
                Assert.True(Scratch.Exists(@"HKCU\Software\Classes\.new\shell"));
        }

        [Fact]
        public void VerbWriters()
        {
            // open is a system ProgID command with a user ProgID label above it, so deleting the
            // top entry leaves the system one.
            const string seed = @"
[HKLM\Software\Classes\.abc]
@=""abcfile""
[HKLM\Software\Classes\abcfile\shell\open\command]
@=""C:\\Apps\\abc.exe %1""
[HKCU\Software\Classes\abcfile\shell\open]
@=""Open in user""
";
            // The same sequence of edits runs in both forms, with create and delete bound either
            // to the direct writers or to their ref overloads.
            Action<Action<ExtensionInfo, Verb>, Action<ExtensionInfo, Verb>> edit = (create, delete) =>
            {
                ExtensionInfo ext = manager.GetExtensionInfo(".abc");
                Verb convert = new Verb()
                {
                    DefaultValue = "Con&vert",
                    Location = RegistryLocation.UserExtension,
                    Command = "\"C:\\Apps\\conv.exe\" \"%1\"",
                    DDE = new DDEInfo("[conv(\"%1\")]", "conv", null)
                };
                // The check finds this verb under the key name convert.
                convert.KeyName = FileAssociationManager.EnsureValidKeyName(convert.Location, "Convert");
                create(ext, convert);
                // send has no command, only DelegateExecute.
                create(ext, new Verb() { KeyName = "send", Location = RegistryLocation.UserProgID, DelegateExecute = new DelegateExecuteInfo(null, "{DE}") });
                // This removes the user ProgID entry with the label; the system ProgID command
                // below it survives, as the check shows.
                delete(ext, ext.ContextMenuVerbs.Verbs.Single(v => v.KeyName == "open"));
                // A new command takes the key name of a deleted one, and one already used gets a counter.
                create(ext, new Verb() { KeyName = "open", Location = RegistryLocation.UserProgID, Command = "edit.exe %1" });
                // send is already taken at this location, so the check finds this command under
                // send2.
                create(ext, new Verb() { KeyName = "send", Location = RegistryLocation.UserProgID, Command = "mail.exe %1" });
                // An extension without a file type takes a file-type command at its own scope.
                create(manager.GetExtensionInfo(".nop"), new Verb() { KeyName = "open", Location = RegistryLocation.UserProgID, Command = "nop.exe %1" });
            };

            BothForms(seed,
                () => edit(manager.CreateVerb, manager.DeleteVerb),
                reg =>
                {
                    edit((ext, verb) => manager.CreateVerb(ext, verb, ref reg), (ext, verb) => manager.DeleteVerb(ext, verb, ref reg));
                    return reg;
                },
                () =>
                {
                    VerbList menu = manager.GetExtensionInfo(".abc").ContextMenuVerbs;
                    Verb open = menu.Verbs.Single(v => v.KeyName == "open");
                    Assert.Equal(RegistryLocation.UserProgID, open.Location);
                    Assert.Equal("edit.exe %1", open.GetShellCommandPath());
                    // The deleted user label is not restored, so the new top entry has no
                    // DefaultValue.
                    Assert.Null(open.DefaultValue);
                    Assert.Equal(RegistryLocation.SystemProgID, open.LesserPrecedenceVerb.Location);
                    Verb convert = menu.Verbs.Single(v => v.KeyName == "convert");
                    Assert.Equal(RegistryLocation.UserExtension, convert.Location);
                    Assert.Equal("Con&vert", convert.GetShellDisplayText());
                    Assert.Equal("\"C:\\Apps\\conv.exe\" \"%1\"", convert.GetShellCommandPath());
                    Assert.Equal("[conv(\"%1\")]", convert.DDE.Message);
                    Assert.Equal("conv", convert.DDE.Application);
                    Verb send = menu.Verbs.Single(v => v.KeyName == "send");
                    Assert.Equal(RegistryLocation.UserProgID, send.Location);
                    Assert.Equal("{DE}", send.GetShellDelegateExecute().CLSID);
                    Assert.Null(send.GetShellCommandPath());
                    Assert.Equal("mail.exe %1", menu.Verbs.Single(v => v.KeyName == "send2").GetShellCommandPath());
                    // .nop has no ProgID, so its command lands under HKCU's SystemFileAssociations
                    // key for the extension.
                    Assert.Equal("nop.exe %1", Scratch.Value(@"HKCU\Software\Classes\SystemFileAssociations\.nop\shell\open\command", ""));
                });
        }

        [Fact]
        public void OpenWithWriters()
        {
            // gone.exe is a subkey reference, a, b and c are MRU values ordered cba, and known.exe
            // has an Applications key with a command.
            const string seed = @"
[HKLM\Software\Classes\.abc\OpenWithList\gone.exe]
[HKLM\Software\Classes\Applications\known.exe\shell\open\command]
@=""C:\\known.exe %1""
[HKCU\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.abc\OpenWithList]
""a""=""old.exe""
""b""=""keep.exe""
""c""=""other.exe""
""MRUList""=""cba""
";
            Action<Action<ApplicationInfo>, Action<ApplicationInfo>> edit = (delete, add) =>
            {
                // Removes the subkey reference and the MRU values a and c, leaving only b.
                foreach (ApplicationInfo app in FileAssociationManager.GetOpenWithList(manager.GetExtensionInfo(".abc")).Where(a => a.KeyName == "gone.exe" || a.ValueName == "a" || a.ValueName == "c"))
                    delete(app);
                // new.exe has no Applications key, while known.exe has one in HKLM; the check
                // shows no HKCU Applications key is made for known.exe.
                add(new ApplicationInfo(new Verb() { Command = "\"C:\\Apps\\new.exe\" \"%1\"" }, false));
                add(new ApplicationInfo(new Verb() { Command = "\"C:\\known.exe\" \"%1\"" }, false));
            };

            BothForms(seed,
                () => edit(FileAssociationManager.DeleteOpenWithReference, app => FileAssociationManager.AddOpenWithReference(".abc", app)),
                reg =>
                {
                    edit(app => FileAssociationManager.DeleteOpenWithReference(app, ref reg), app => FileAssociationManager.AddOpenWithReference(".abc", app, ref reg));
                    return reg;
                },
                () =>
                {
                    var apps = FileAssociationManager.GetOpenWithList(manager.GetExtensionInfo(".abc"));
                    // Paths are sorted by length, longest first, for a fixed order:
                    // C:\Apps\new.exe has 15 characters, C:\known.exe 12 and keep.exe 8.
                    Assert.Equal(new[] { @"C:\Apps\new.exe", @"C:\known.exe", "keep.exe" }, apps.Select(a => FileAssociationManager.CleanExePath(a.OpenWithVerb.GetShellCommandPath())).OrderBy(p => p.Length).Reverse());
                    // MRUList is rewritten to name only the one remaining value.
                    Assert.Equal("b", Scratch.Value(@"HKCU\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.abc\OpenWithList", "MRUList"));
                    Assert.False(Scratch.Exists(@"HKCU\Software\Classes\Applications\known.exe"));
                });
        }

        [Fact]
        public void DefaultProgramsWriters()
        {
            // One registered application whose Capabilities map .mp3 and .wav to its ProgIDs, and
            // a UserChoice that already gives it .wav.
            const string seed = @"
[HKLM\Software\RegisteredApplications]
""Player""=""Software\\Vendor\\Player\\Capabilities""
[HKLM\Software\Vendor\Player\Capabilities]
""ApplicationName""=""Vendor Player""
[HKLM\Software\Vendor\Player\Capabilities\FileAssociations]
"".mp3""=""Player.mp3""
"".wav""=""Player.wav""
[HKCU\Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.wav\UserChoice]
""Progid""=""Player.wav""
";
            Scratch.Reset();
            Scratch.Import(seed);
            RegisteredApplication player = manager.GetRegisteredApplications().Single();
            Assert.Equal("Vendor Player", player.DisplayName);
            Assert.Equal(@"Software\Vendor\Player\Capabilities", player.RegPath);
            Assert.Equal("Player.mp3", player.ProgIDs[".mp3"]);
            // Only .wav has a UserChoice naming the application's ProgID, and only .wav counts as
            // controlled.
            Assert.Equal(new[] { ".wav" }, player.Controlled);
            // Taking control of .ogg with no ProgID is refused with false.
            Assert.False(manager.AssumeSPADControl(".ogg", null));

            // Control swaps: .mp3 is gained and .wav released, and both calls must report success.
            BothForms(seed,
                () => Assert.True(manager.AssumeSPADControl(".mp3", "Player.mp3") && manager.RevokeSPADControl(".wav")),
                reg =>
                {
                    manager.AssumeSPADControl(".mp3", "Player.mp3", ref reg);
                    manager.RevokeSPADControl(".wav", ref reg);
                    return reg;
                },
                () => Assert.Equal(new[] { ".mp3" }, manager.GetRegisteredApplications().Single().Controlled));

            // These run only against the registry, and the second call must undo the first.
            manager.DisableInternetOpenWithDialog();
            Assert.False(manager.InternetOpenWithDialogActive());
            manager.EnableInternetOpenWithDialog();
            Assert.True(manager.InternetOpenWithDialogActive());
        }

        [Fact]
        public void AutoplayWriters()
        {
            // Prefix of the HKLM AutoplayHandlers key, including its opening bracket, so each
            // section only appends the rest of the path.
            const string handlers = @"[HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\AutoplayHandlers\";
            // Two handlers are both listed for PlayMusicFilesOnArrival: one with a CLSID, one
            // invoking the play verb of a ProgID. The user's choice is VendorPlay.
            string seed = handlers + @"Handlers\MSTakeNoAction]
""Action""=""Take no action""
""CLSID""=""{00}""
" + handlers + @"Handlers\VendorPlay]
""Action""=""Play""
""Provider""=""Vendor""
""InvokeProgID""=""Vendor.Media""
""InvokeVerb""=""play""
[HKLM\Software\Classes\Vendor.Media\shell\play\command]
@=""C:\\Vendor\\old.exe %1""
[HKCU\Software\Classes\Vendor.Media\shell\play]
@=""Play it""
" + handlers + @"EventHandlers\PlayMusicFilesOnArrival]
""VendorPlay""=""""
""MSTakeNoAction""=""""
[HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\AutoplayHandlers\UserChosenExecuteHandlers]
""PlayMusicFilesOnArrival""=""VendorPlay""
";
            Scratch.Reset();
            Scratch.Import(seed);
            MediaFormat music = manager.GetMediaFormats().Single();
            // The key name is lowercased so the check does not depend on its case.
            Assert.Equal("playmusicfilesonarrival", music.KeyName.ToLower());
            Assert.Equal(new[] { "MSTakeNoAction", "VendorPlay" }, music.AutoplayHandlerOptions.Select(h => h.KeyName).OrderBy(n => n));
            // The user's choice is the same object as the matching option, not a copy.
            Assert.Same(music.AutoplayHandlerOptions.Single(h => h.KeyName == "VendorPlay"), music.UserAutoplayChoice);
            // The user's key names the verb but not its command, which HKLM's holds.
            Assert.Equal(@"C:\Vendor\old.exe %1", music.UserAutoplayChoice.CommandPath);
            Assert.False(music.UserAutoplayChoice.isBuiltIn);
            Assert.True(music.AutoplayHandlerOptions.Single(h => h.KeyName == "MSTakeNoAction").isBuiltIn);
            // The set finds the handler from a new one holding only a lowercased key name, so
            // handler equality and hashing go by key name, ignoring case.
            Assert.Contains(new AutoplayHandler() { KeyName = "vendorplay" }, new HashSet<AutoplayHandler>(music.AutoplayHandlerOptions));

            // Saves a new handler, adds it to the event and removes MSTakeNoAction, in the same
            // order in both forms.
            Action<Action<AutoplayHandler>, Action<MediaFormat, AutoplayHandler>, Action<MediaFormat, AutoplayHandler>> edit = (save, add, remove) =>
            {
                MediaFormat media = manager.GetMediaFormats().Single();
                AutoplayHandler convert = new AutoplayHandler() { KeyName = "Convert_using_Vendor", Action = "Convert", Provider = "Vendor", DefaultIconResourcePath = @"C:\conv.exe,0", CommandPath = @"C:\conv.exe ""%1""" };
                save(convert);
                add(media, convert);
                remove(media, media.AutoplayHandlerOptions.Single(h => h.KeyName == "MSTakeNoAction"));
            };

            BothForms(seed,
                () => edit(manager.SaveAutoplayHandler, manager.AddAutoplayHandler, manager.RemoveAutoplayHandler),
                reg =>
                {
                    edit(h => manager.SaveAutoplayHandler(h, ref reg), (m, h) => manager.AddAutoplayHandler(m, h, ref reg), (m, h) => manager.RemoveAutoplayHandler(m, h, ref reg));
                    return reg;
                },
                () =>
                {
                    MediaFormat media = manager.GetMediaFormats().Single();
                    // The event now lists the new handler and VendorPlay, and MSTakeNoAction is
                    // gone.
                    Assert.Equal(new[] { "Convert_using_Vendor", "VendorPlay" }, media.AutoplayHandlerOptions.Select(h => h.KeyName).OrderBy(n => n));
                    AutoplayHandler convert = media.AutoplayHandlerOptions.Single(h => h.KeyName == "Convert_using_Vendor");
                    // ToString shows the key name with underscores as spaces.
                    Assert.Equal("Convert using Vendor", convert.ToString());
                    Assert.Equal(@"C:\conv.exe,0", convert.DefaultIconResourcePath);
                    Assert.Equal(@"C:\conv.exe ""%1""", convert.CommandPath);
                });
        }
    }
}
