                /*
                 * Declares serializable records for file-type data: ProgID for a class entry,
                 * FileTypeDescription for its description text and IconInfo for its icon. The last
                 * two chain to lower-precedence entries. Live RegistryKey handles are kept out of
                 * serialization, and descriptions starting with "@" are resolved as resource
                 * strings on each read. A string-list extension adds an optional case-insensitive
                 * Contains.
                 */
                using System.Collections.Generic;
                using System.Linq;
                using System.Xml.Serialization;
                using Microsoft.Win32;

                namespace FileAssociationLibrary {
                    public class ProgID {
                        /// <summary>
                        /// Kept out of XML serialization; only the plain fields are written.
                        /// </summary>
                        [XmlIgnore]
                        public RegistryKey LocationKey;
                        /// <summary>
                        /// The parameterless constructor sets this to None; the three-argument
                        /// constructor leaves it at the field's default.
                        /// </summary>
                        public RegistryLocation Location;
                        public bool isSPAD;
                        public bool NeverShowExt;
                        public FileTypeDescription Name;
                        public IconInfo Icon;

                        public ProgID() {
                            isSPAD = false;
                            Location = RegistryLocation.None;
                        }

                        public string KeyName { get; set; }
                        /// <summary>
                        /// Location, Name and Icon are left for the caller to fill.
                        /// </summary>
                        public ProgID(RegistryKey LocationKey, string Name, bool isSPAD) {
                            this.LocationKey = LocationKey;
                            this.KeyName = Name;
                            this.isSPAD = isSPAD;
                        }
                        public override string ToString() => KeyName;
                    }

                    [System.Serializable]
                    public class FileTypeDescription {
                        public string Data;

                        public FileTypeDescription() { }

                        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
                        static extern System.IntPtr LoadLibraryEx(string lpFileName, System.IntPtr hFile, uint dwFlags);

                        [System.Runtime.InteropServices.DllImport("User32.dll")]
                        private static extern int LoadString(System.IntPtr hInstance, int uID, System.Text.StringBuilder lpBuffer, int nBufferMax);

                        /// <summary>
                        /// Null Data gives an empty string. Text starting with "@" is resolved on
                        /// every read, because the result is not cached.
                        /// </summary>
                        public string Description {
                            get {
                                if (Data == null) {
                                    return string.Empty;
                                }

                                if (Data.StartsWith("@")) {
                                    return FileAssociationManager.GetResourceString(Data);
                                }

                                return Data;
                            }
                            set => Data = value;
                        }

                        /// <summary>
                        /// The next description in the precedence chain, or null at the end.
                        /// </summary>
                        public FileTypeDescription LesserPrecedenceDescription;
                        /// <summary>
                        /// Excluded from binary serialization, so a deserialized instance has no
                        /// key and its Name returns null.
                        /// </summary>
                        [System.NonSerialized]
                        public RegistryKey LocationKey;

                        public FileTypeDescription(RegistryKey LocationKey, string Name, string Data) {
                            this.LocationKey = LocationKey;
                            this.Name = Name;
                            this.Data = Data;
                        }

                        public FileTypeDescription(string Name, string Data) {
                            this.Name = Name;
                            this.Data = Data;
                        }


                        /// <summary>
                        /// Derived only from LocationKey: the part of the key path from the last
                        /// backslash on, backslash included, so HKEY_CLASSES_ROOT\txtfile gives
                        /// \txtfile. The setter discards its value, so the Name passed to the
                        /// constructors has no effect.
                        /// </summary>
                        public string Name {
                            get => LocationKey == null ? null : LocationKey.Name.Substring(LocationKey.Name.LastIndexOf('\\'));
                            set { }
                        }

                        public override string ToString() => Description;
                    }

                    public class IconInfo {
                        public IconInfo() { }
                        /// <summary>
                        /// The next icon in the precedence chain, or null at the end.
                        /// </summary>
                        public IconInfo LesserPrecedenceIcon;
                        public string ResourcePath;
                    }

                    public static class CaseInsensitiveContains {
                        /// <summary>
                        /// Without IgnoreCase this defers to Enumerable.Contains with default
                        /// string equality. With it, items are compared ordinally ignoring case,
                        /// and the scan stops at the first match. An empty list gives false.
                        /// </summary>
                        public static bool Contains(this IEnumerable<string> List, string PotentialMatch, bool IgnoreCase) {
                            if (!IgnoreCase) {
                                return Enumerable.Contains(List, PotentialMatch);
                            }

                            foreach (string item in List) {
                                if (string.Compare(item, PotentialMatch, System.StringComparison.OrdinalIgnoreCase) == 0) {
                                    return true;
                                }
                            }

                            return false;
                        }

                        /// <summary>
                        /// True if any item equals any candidate. This overload uses string.Compare
                        /// with the current culture, not the ordinal comparison of the single-value
                        /// overload.
                        /// </summary>
                        public static bool Contains(this IEnumerable<string> List, List<string> PotentialMatches, bool IgnoreCase) => List.Any(item => PotentialMatches.Any(candidate => string.Compare(item, candidate, IgnoreCase) == 0));
                    }
                }
