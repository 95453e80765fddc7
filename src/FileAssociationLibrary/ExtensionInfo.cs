                /*
                 * Collects what is shown for one file extension: its ProgID, perceived type,
                 * description, icon, context-menu verbs, shell extensions and Open With entries.
                 * Each derived view is fetched from FileAssociationManager on first read and kept
                 * on the instance, so later reads do not go back to the registry. Setters let
                 * callers replace a cached view. RefreshVerbView drops only the merged context
                 * menu, so that view alone is rebuilt on the next read.
                 */
                using System.Collections.Generic;
                using Microsoft.Win32;

                namespace FileAssociationLibrary {
                    public class ExtensionInfo : System.IComparable<ExtensionInfo> {
                        public RegistryLocation Location;
                        private string _perceivedType;
                        private FileTypeDescription _descriptioninfo;
                        private VerbList _shellexverbview;
                        private VerbList _verbview;
                        private Dictionary<RegistryLocation, VerbList> _rawverblist;
                        private bool iconpathisnull;
                        private string _iconresourcepath;
                        public string Extension { get; set; }

                        public ProgID ProgID { get; set; }

                        /// <summary>
                        /// A null lookup result is stored as an empty string, so an extension with
                        /// no perceived type is not looked up again; assigning null re-enables the
                        /// lookup.
                        /// </summary>
                        public string PerceivedType {
                            get {
                                if (_perceivedType == null) {
                                    _perceivedType = FileAssociationManager.GetPerceivedType(this.Extension);
                                    if (_perceivedType == null) {
                                        _perceivedType = string.Empty;
                                    }
                                }

                                return _perceivedType;
                            }
                            set => _perceivedType = value;
                        }

                        /// <summary>
                        /// Cached after the first read; unlike PerceivedType, a null result is
                        /// fetched again next time.
                        /// </summary>
                        public FileTypeDescription DescriptionInfo {
                            get {
                                if (_descriptioninfo == null) {
                                    _descriptioninfo = FileAssociationManager.GetTypeDescriptionView(this);
                                }

                                return _descriptioninfo;
                            }
                            set => _descriptioninfo = value;
                        }

                        public VerbList ContextMenuShellExtensions {
                            get {
                                if (_shellexverbview == null) {
                                    _shellexverbview = FileAssociationManager.GetContextMenuShellExtensions(this);
                                }

                                return _shellexverbview;
                            }
                            set => _shellexverbview = value;
                        }
                        public VerbList ContextMenuVerbs {
                            get {
                                if (_verbview == null) {
                                    _verbview = FileAssociationManager.GetContextMenu(this);
                                }

                                return _verbview;
                            }
                            set => _verbview = value;
                        }

                        /// <summary>
                        /// Has no setter and is never cleared, unlike ContextMenuVerbs, so the
                        /// per-location verb lists stay as first read.
                        /// </summary>
                        public Dictionary<RegistryLocation, VerbList> RawVerbList {
                            get {
                                if (_rawverblist == null) {
                                    _rawverblist = FileAssociationManager.GetRawVerbList(this);
                                }

                                return _rawverblist;
                            }
                        }

                        /// <summary>
                        /// Leaves ContextMenuShellExtensions and RawVerbList cached.
                        /// </summary>
                        public void RefreshVerbView() => _verbview = null;

                        /// <summary>
                        /// GetIconView runs at most once per instance. A null result sets
                        /// iconpathisnull, after which the getter returns null without asking
                        /// again.
                        /// </summary>
                        public string IconResourcePath {
                            get {
                                if (this._iconresourcepath == null && !this.iconpathisnull) {
                                    this._iconresourcepath = new FileAssociationManager().GetIconView(this);
                                }

                                if (this._iconresourcepath == null) {
                                    this.iconpathisnull = true;
                                }

                                return this._iconresourcepath;
                            }
                            // Assigning null marks the icon as absent, so the getter will not look
                            // it up; a non-null value is returned as is.
                            set {
                                if (value == null) {
                                    this.iconpathisnull = true;
                                }

                                this._iconresourcepath = value;
                            }
                        }

                        /// <summary>
                        /// Starts empty and is filled by callers; nothing in this class populates
                        /// it.
                        /// </summary>
                        public List<ApplicationInfo> OpenWithList = new List<ApplicationInfo>();

                        public ExtensionInfo() { }

                        /// <summary>
                        /// Passing null for PerceivedType leaves it to be looked up on first read.
                        /// </summary>
                        public ExtensionInfo(string Extension, ProgID ProgID, string PerceivedType) {
                            this.Extension = Extension;
                            this.ProgID = ProgID;
                            this.PerceivedType = PerceivedType;
                        }

                        /// <summary>
                        /// PerceivedType is left unset here and is resolved lazily.
                        /// </summary>
                        public ExtensionInfo(string Extension, ProgID ProgID) {
                            this.Extension = Extension;
                            this.ProgID = ProgID;
                        }

                        public override string ToString() => this.Extension;

                        /// <summary>
                        /// This is an explicit implementation, so it is reached through
                        /// IComparable&lt;ExtensionInfo&gt;, for example by a List sort with the
                        /// default comparer. It compares Extension with culture-sensitive string
                        /// ordering, and a null Extension on the left throws.
                        /// </summary>
                        int System.IComparable<ExtensionInfo>.CompareTo(ExtensionInfo other) => Extension.CompareTo(other.Extension);
                    }
                }
