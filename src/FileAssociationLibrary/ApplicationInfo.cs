                /*
                 * Holds one Open With application entry: where it was found in the registry (key
                 * location, key name and value name), the verb that launches it, and the
                 * isNoOpenWith flag. Its text form is the verb's text form.
                 */
                namespace FileAssociationLibrary {
                    public class ApplicationInfo {
                        public string KeyLocation { get; set; }

                        public string KeyName { get; set; }

                        public string ValueName { get; set; }

                        public Verb OpenWithVerb { get; set; }

                        public bool isNoOpenWith { get; set; }

                        public ApplicationInfo(Verb OpenWithVerb, bool isNoOpenWith) {
                            this.OpenWithVerb = OpenWithVerb;
                            this.isNoOpenWith = isNoOpenWith;
                        }

                        public ApplicationInfo() { }

                        /// <summary>
                        /// OpenWithVerb must be set before this is called; the parameterless
                        /// constructor leaves it null.
                        /// </summary>
                        public override string ToString() => OpenWithVerb.ToString();
                    }
                }
