                /*
                 * Describes one registered application by name and registry path, with its
                 * capability, controlled-item and ProgID collections. DisplayName and
                 * DisplayDescription resolve "@" indirect strings through
                 * FileAssociationManager.GetResourceString and cache a successful result; other
                 * values are returned as stored.
                 */
                using System.Collections;
                using System.Collections.Generic;
                using Microsoft.Win32;

                namespace FileAssociationLibrary {
                    public class RegisteredApplication {
                        /// <summary>
                        /// All three collections are created here, so they are never null on a new
                        /// instance.
                        /// </summary>
                        public RegisteredApplication(string Name, string RegPath) {
                            this.Name = Name;
                            this.RegPath = RegPath;
                            this.Capabilities = new List<string>();
                            this.ProgIDs = new Hashtable();
                            this.Controlled = new List<string>();
                        }

                        public string Name { get; set; }
                        private string ResolvedName;
                        /// <summary>
                        /// A null Name gives an empty string. Plain names are returned unchanged
                        /// and not cached. An "@" name whose resolution fails falls back to the raw
                        /// Name and is resolved again on the next read.
                        /// </summary>
                        public string DisplayName {
                            get {
                                if (ResolvedName != null) {
                                    return ResolvedName;
                                }

                                if (Name == null) {
                                    return string.Empty;
                                }

                                if (Name.StartsWith("@")) {
                                    ResolvedName = FileAssociationManager.GetResourceString(Name);
                                }

                                if (ResolvedName != null) {
                                    return ResolvedName;
                                }

                                return Name;
                            }
                        }

                        private string ResolvedDescription;
                        public string DefaultIconPath;
                        public string Description { get; set; }
                        /// <summary>
                        /// Follows the same resolution rules as DisplayName, applied to
                        /// Description.
                        /// </summary>
                        public string DisplayDescription {
                            get {
                                if (ResolvedDescription != null) {
                                    return ResolvedDescription;
                                }

                                if (Description == null) {
                                    return string.Empty;
                                }

                                if (Description.StartsWith("@")) {
                                    ResolvedDescription = FileAssociationManager.GetResourceString(Description);
                                }

                                if (ResolvedDescription != null) {
                                    return ResolvedDescription;
                                }

                                return Description;
                            }
                        }
                        public List<string> Capabilities;
                        public List<string> Controlled;
                        /// <summary>
                        /// A non-generic table; the types of its keys and values are decided by
                        /// whoever fills it.
                        /// </summary>
                        public Hashtable ProgIDs;
                        public string RegPath;
                        public override string ToString() => DisplayName;
                    }
                }
