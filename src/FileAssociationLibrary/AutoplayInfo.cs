                /*
                 * Models AutoPlay settings: MediaFormat pairs a media-arrival event key with its
                 * list of candidate handlers and the user's current choice, and AutoplayHandler
                 * describes one handler entry. Handler text values that begin with "@" are
                 * indirect resource strings, resolved on first read through
                 * FileAssociationManager.GetResourceString and then cached. A handler's launch
                 * command is found lazily: the verbs of its ProgID from the machine-wide and
                 * per-user classes keys are merged, and the verb the handler names is picked.
                 * Handlers compare equal by KeyName alone, ignoring case, so collections can find
                 * and deduplicate them by that name.
                 */
                using System;
                using System.Collections.Generic;
                using System.Diagnostics;
                using System.Linq;
                using Microsoft.Win32;

                namespace FileAssociationLibrary {
                    /// <summary>
                    /// One AutoPlay event, such as a blank CD or a DVD movie arriving, with the
                    /// handlers offered for it and the one currently chosen.
                    /// </summary>
                    public class MediaFormat {
                        public List<AutoplayHandler> AutoplayHandlerOptions;
                        public string KeyName;
                        /// <summary>
                        /// Not set by the constructor; it stays null unless the caller assigns it.
                        /// </summary>
                        public RegistryKey Key;
                        public AutoplayHandler UserAutoplayChoice;

                        public MediaFormat(string KeyName, List<AutoplayHandler> AutoplayHandlerOptions, AutoplayHandler UserAutoplayChoice) {
                            this.KeyName = KeyName;
                            this.AutoplayHandlerOptions = AutoplayHandlerOptions;
                            this.UserAutoplayChoice = UserAutoplayChoice;
                        }

                        /// <summary>
                        /// Maps the known event key names to readable labels; any other key is
                        /// shortened by stripping marker words rather than rejected.
                        /// </summary>
                        public string Name {
                            get {
                                switch (KeyName) {
                                    case "HandleCDBurningOnArrival": {
                                            return
                                                "Blank CD";
                                        }
                                    case "HandleDVDBurningOnArrival": {
                                            return
                                                "Blank DVD";
                                        }
                                    case "HandleBDBurningOnArrival": {
                                            return
                                                "Blank BD";
                                        }
                                    case "MixedContentOnArrival": {
                                            return
                                                "Mixed content";
                                        }
                                    case "PlayBluRayOnArrival": {
                                            return
                                                "Blu-ray disc movie";
                                        }
                                    case "PlayCDAudioOnArrival": {
                                            return
                                                "Audio CD";
                                        }
                                    case "PlayDVDAudioOnArrival": {
                                            return
                                                "DVD-Audio";
                                        }
                                    case "PlayDVDMovieOnArrival": {
                                            return
                                                "DVD movie";
                                        }
                                    case "PlayHDDVDOnArrival": {
                                            return
                                                "HD DVD movie";
                                        }
                                    case "PlayMusicFilesOnArrival": {
                                            return
                                                "Audio files";
                                        }
                                    case "PlaySuperVideoCDMovieOnArrival": {
                                            return
                                                "Super Video CD";
                                        }
                                    case "PlayVideoCDMovieOnArrival": {
                                            return
                                                "Video CD";
                                        }
                                    case "PlayVideoFilesOnArrival": {
                                            return
                                                "Video files";
                                        }
                                    case "ShowPicturesOnArrival": {
                                            return
                                                "Pictures";
                                        }
                                    case "UnknownContentOnArrival": {
                                            return
                                                "Unknown";
                                        }
                                    case "AutorunInfLegacyArrival": {
                                            return
                                                "Software and Games";
                                        }
                                    case "PlayEnhancedDVDOnArrival": {
                                            return
                                                "Enhanced DVD movie";
                                        }
                                    case "PlayEnhancedCDOnArrival": {
                                            return
                                                "Enhanced audio CD";
                                        }
                                    // Unlisted keys have every occurrence of Play, Handle, Show
                                    // and OnArrival removed, case-sensitively and in that order,
                                    // so PlayFooOnArrival becomes Foo. Removal is not limited to
                                    // prefixes and suffixes, so a word inside the name that
                                    // contains one of these is cut as well. A null KeyName also
                                    // lands here, and Replace on it throws.
                                    default: {
                                            string extrimmedname = KeyName;
                                            extrimmedname = extrimmedname.Replace("Play", "");
                                            extrimmedname = extrimmedname.Replace("Handle", "");
                                            extrimmedname = extrimmedname.Replace("Show", "");
                                            extrimmedname = extrimmedname.Replace("OnArrival", "");
                                            // Logged through Trace so that unmapped keys show up
                                            // in trace output.
                                            Trace.WriteLine("*MediaFormat.Name get: Unknown Key Name; " + KeyName + " reduced to " + extrimmedname);
                                            return extrimmedname;
                                        }
                                }
                            }
                        }

                        public override string ToString() => Name;
                    }

                    /// <summary>
                    /// One AutoPlay handler registered under the AutoplayHandlers\Handlers key,
                    /// holding its raw registry values; display text and the launch command are
                    /// resolved lazily.
                    /// </summary>
                    public class AutoplayHandler : ICloneable {
                        public string Action;
                        /// <summary>
                        /// Cache for ActionText; null means either not yet resolved or resolution
                        /// produced nothing.
                        /// </summary>
                        private string resolved_action_text;
                        public string CLSID;
                        public string CLSIDForCancel;
                        public string DefaultIconResourcePath;
                        public string DynamicHWHandlerCLSID;
                        public string InitCmdLine;
                        public string InvokeProgIDName;
                        public string InvokeVerbName;
                        public string Provider;
                        private string resolved_provider_text;
                        public string KeyName;
                        /// <summary>
                        /// Returns Action unchanged unless it begins with "@". In that case it
                        /// first asks for the handler key's Action value as a resource string, and
                        /// if that yields null it resolves the raw Action text itself. A null
                        /// result is not remembered, so both lookups are retried on the next read.
                        /// </summary>
                        public string ActionText {
                            get {
                                if (Action != null && Action.StartsWith("@")) {
                                    if (this.resolved_action_text == null) {
                                        // Reads from the machine-wide handlers key named by
                                        // KeyName, so KeyName must be set for this path.
                                        this.resolved_action_text = FileAssociationManager.GetResourceString(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\AutoplayHandlers\Handlers\" + KeyName), "Action");
                                    }

                                    if (resolved_action_text == null) {
                                        resolved_action_text = FileAssociationManager.GetResourceString(Action);
                                    }

                                    return resolved_action_text;
                                }

                                return Action;
                            }
                            // Writes the raw Action value that the getter starts from.
                            set => Action = value;
                        }

                        /// <summary>
                        /// Uses the same two-step resolution as ActionText, applied to Provider and
                        /// cached in resolved_provider_text.
                        /// </summary>
                        public string ProviderText {
                            get {
                                if (Provider != null && Provider.StartsWith("@")) {
                                    if (resolved_provider_text == null) {
                                        resolved_provider_text = FileAssociationManager.GetResourceString(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\AutoplayHandlers\Handlers\" + KeyName), "Provider");
                                    }

                                    if (resolved_provider_text == null) {
                                        resolved_provider_text = FileAssociationManager.GetResourceString(Provider);
                                    }

                                    return resolved_provider_text;
                                }

                                return Provider;
                            }
                            set => Provider = value;
                        }

                        /// <summary>
                        /// The verb found by CommandPath; it is set only by that getter.
                        /// </summary>
                        private Verb _commandverb;
                        private string _commandpath;
                        /// <summary>
                        /// Resolved on first read: the ProgID named by InvokeProgIDName is looked
                        /// up under HKLM and HKCU software\classes, their verb lists are combined
                        /// by FileAssociationManager.HorizontalMerge, and the verb whose key name
                        /// matches InvokeVerbName (ignoring case) supplies the command.
                        /// </summary>
                        public string CommandPath {
                            get {
                                if (_commandpath == null) {
                                    VerbList merged = FileAssociationManager.HorizontalMerge(
                                                    FileAssociationManager.GetVerbs(
                                                        Registry.LocalMachine.TryOpenSubKey(@"software\classes").TryOpenSubKey(InvokeProgIDName)),
                                                    FileAssociationManager.GetVerbs(
                                                        Registry.CurrentUser.OpenSubKey(@"software\classes").TryOpenSubKey(InvokeProgIDName)));
                                    // A null or empty merged list yields no verb. List.Find
                                    // returns the first match, so when names repeat, the earlier
                                    // one in merge order wins.
                                    Verb foundverb = merged != null && merged.Verbs.Count > 0 ?
                                        merged.Verbs.Find(verb => string.Equals(verb.KeyName, InvokeVerbName, System.StringComparison.InvariantCultureIgnoreCase)) : null;
                                    if (foundverb != null) {
                                        _commandpath = foundverb.Command;
                                        _commandverb = foundverb;
                                    } else {
                                        // Storing an empty string instead of null marks the lookup
                                        // as done, so a missing verb is not searched for again.
                                        _commandpath = string.Empty;
                                    }
                                }

                                return _commandpath;
                            }
                            // Assigning a path skips the lookup and leaves no verb attached, so
                            // isCommandDropTarget then stays false.
                            set => _commandpath = value;
                        }

                        public bool isBuiltIn { get; set; }

                        /// <summary>
                        /// Depends on the verb that CommandPath caches: this returns false until
                        /// CommandPath has been read and has found a verb, so read CommandPath
                        /// first.
                        /// </summary>
                        public bool isCommandDropTarget {
                            get {
                                if (_commandverb == null) {
                                    return false;
                                }

                                return _commandverb.isAutoplayDropTarget;
                            }
                        }

                        public AutoplayHandler() { }

                        /// <summary>
                        /// Stores the raw registry values; nothing is resolved until the text or
                        /// command properties are read.
                        /// </summary>
                        public AutoplayHandler(string KeyName, string Action, string CLSID, string CLSIDForCancel, string DefaultIcon, string DynamicHWHandlerCLSID, string InitCmdLine, string InvokeProgID, string InvokeVerb, string Provider, bool BuiltIn) {
                            this.KeyName = KeyName;
                            this.Action = Action;
                            this.CLSID = CLSID;
                            this.CLSIDForCancel = CLSIDForCancel;
                            this.DefaultIconResourcePath = DefaultIcon;
                            this.DynamicHWHandlerCLSID = DynamicHWHandlerCLSID;
                            this.InitCmdLine = InitCmdLine;
                            this.InvokeProgIDName = InvokeProgID;
                            this.InvokeVerbName = InvokeVerb;
                            this.Provider = Provider;
                            this.isBuiltIn = BuiltIn;
                        }

                        /// <summary>
                        /// Reading this triggers resource resolution for both Action and Provider.
                        /// </summary>
                        public override string ToString() => $"{ActionText} using {ProviderText}";

                        /// <summary>
                        /// Identity is KeyName alone, compared case-insensitively with the
                        /// invariant culture; two handlers whose KeyName is null are equal.
                        /// </summary>
                        public override bool Equals(object obj) => obj is AutoplayHandler && string.Equals(KeyName, ((AutoplayHandler)obj).KeyName, System.StringComparison.InvariantCultureIgnoreCase);
                        /// <summary>
                        /// Uses the same comparer as Equals so that equal handlers hash alike; a
                        /// null KeyName hashes to 0.
                        /// </summary>
                        public override int GetHashCode() => KeyName == null ? 0 : System.StringComparer.InvariantCultureIgnoreCase.GetHashCode(KeyName);
                        /// <summary>
                        /// Copies only the constructor's fields. The resolved texts and the cached
                        /// command are not copied, so the clone resolves them again on first use.
                        /// </summary>
                        public object Clone() => new AutoplayHandler(KeyName, Action, CLSID, CLSIDForCancel, DefaultIconResourcePath, DynamicHWHandlerCLSID, InitCmdLine, InvokeProgIDName, InvokeVerbName, Provider, isBuiltIn);
                    }
                }
