                /*
                 * Holds the verbs of one registry location or merged view, with the key name of
                 * the default verb and a lazily found reference to that verb.
                 */
                using System;
                using System.Collections.Generic;
                using System.Linq;

                namespace FileAssociationLibrary {
                    public class VerbList : ICloneable {
                        public List<Verb> Verbs;
                        private string _defaultverbkeyname;
                        private Verb _defaultverb;

                        public VerbList() {
                            this.Verbs = new List<Verb>();
                        }

                        public string DefaultVerbKeyName {
                            get => this._defaultverbkeyname;
                            set => this._defaultverbkeyname = value;
                        }

                        public Verb DefaultVerb {
                            get {
                                // The loop does not break, so if several verbs match
                                // case-insensitively the last one wins. Once found, the verb is
                                // cached; when none matches, null is returned and the search
                                // repeats on the next read.
                                if (this._defaultverb == null) {
                                    foreach (Verb v in this.Verbs) {
                                        if (string.Equals(v.KeyName, DefaultVerbKeyName, System.StringComparison.InvariantCultureIgnoreCase)) {
                                            this._defaultverb = v;
                                        }
                                    }

                                }
                                return this._defaultverb;
                            }
                        }

                        public RegistryLocation HomogenousVerbsLocation = RegistryLocation.None;

                        public void Add(Verb item) => this.Verbs.Add(item);

                        public object Clone() {
                            // MemberwiseClone also copies the cached default verb. The list is
                            // then copied, so adding or removing verbs in the clone leaves the
                            // original unchanged, while the Verb objects themselves are shared.
                            VerbList returnedclone = this.MemberwiseClone() as VerbList;
                            returnedclone.Verbs = new List<Verb>(this.Verbs);
                            return returnedclone;
                        }

                        internal bool VerbExists(string keyName) => Verbs.Any(verb => string.Equals(verb.KeyName, keyName, System.StringComparison.InvariantCultureIgnoreCase));

                        /// <summary>
                        /// For example, "open, 3 verbs".
                        /// </summary>
                        public override string ToString() => $"{this.DefaultVerbKeyName}, {Verbs.Count} verbs";
                    }
                }
