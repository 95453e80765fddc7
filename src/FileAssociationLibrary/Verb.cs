using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace FileAssociationLibrary
{
    /// <summary>
    /// One context-menu verb, the key shell\KeyName of one location. Verbs of the same KeyName in
    /// lower-precedence locations hang from LesserPrecedenceVerb, and the GetShell... readers merge
    /// the chain, the higher-precedence value winning. Equality stays by reference, so an edited
    /// copy is told from its original. The RegistryKey and handler members are XmlIgnore'd, so a
    /// verb round-trips through XmlSerializer inside ApplicationInfo.
    /// </summary>
    public class Verb
    {
        private static readonly Dictionary<string, string> StandardLabels = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "open", "Open" },
            { "opennew", "Open in new window" },
            { "edit", "Edit" },
            { "print", "Print" },
            { "printto", "Print to" },
            { "explore", "Explore" },
            { "find", "Search..." },
            { "play", "Play" },
            { "preview", "Preview" },
            { "runas", "Run as administrator" },
        };

        /// <summary>
        /// The MUIVerb value of the key, which Explorer shows in place of the default value.
        /// </summary>
        internal string MUIVerb;

        public Verb()
        {
        }

        public string KeyName { get; set; }

        public RegistryLocation Location { get; set; }

        /// <summary>
        /// The default value of the command subkey; null for DropTarget and DelegateExecute verbs.
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// The default value of the verb key, the menu label.
        /// </summary>
        public string DefaultValue { get; set; }

        [XmlIgnore]
        public DropTargetInfo DropTarget { get; set; }

        [XmlIgnore]
        public DelegateExecuteInfo DelegateExecute { get; set; }

        [XmlIgnore]
        public DDEInfo DDE { get; set; }

        /// <summary>
        /// The verb's own key when it was read from the registry; null for a new verb.
        /// </summary>
        [XmlIgnore]
        public RegistryKey Key { get; set; }

        public Verb LesserPrecedenceVerb { get; set; }

        /// <summary>
        /// True for a shellex\ContextMenuHandlers entry rather than a shell verb.
        /// </summary>
        [XmlIgnore]
        public bool isShellExtension { get; internal set; }

        /// <summary>
        /// True when the verb runs through a DropTarget rather than a command line.
        /// </summary>
        public bool isAutoplayDropTarget => GetShellDropTarget()?.CLSID != null;

        /// <summary>
        /// The command line of this verb, else the first one down the chain.
        /// </summary>
        public string GetShellCommandPath()
        {
            for (Verb verb = this; verb != null; verb = verb.LesserPrecedenceVerb)
            {
                if (!string.IsNullOrEmpty(verb.Command))
                {
                    return verb.Command;
                }
            }

            return null;
        }

        /// <summary>
        /// The label Explorer shows: MUIVerb or DefaultValue ("@" references resolved) down the
        /// chain, else the standard label of a well-known verb, else KeyName. Never null.
        /// </summary>
        public string GetShellDisplayText()
        {
            for (Verb verb = this; verb != null; verb = verb.LesserPrecedenceVerb)
            {
                string text = string.IsNullOrEmpty(verb.MUIVerb) ? verb.DefaultValue : verb.MUIVerb;
                if (!string.IsNullOrEmpty(text))
                {
                    text = text.StartsWith("@") ? FileAssociationManager.GetResourceString(text) : text;
                    if (text != null)
                    {
                        return text;
                    }
                }
            }

            string label;
            if (KeyName != null && StandardLabels.TryGetValue(KeyName, out label))
            {
                return label;
            }

            return KeyName ?? string.Empty;
        }

        /// <summary>
        /// This verb's DropTarget, else the first one down the chain that has a CLSID.
        /// </summary>
        public DropTargetInfo GetShellDropTarget()
        {
            if (DropTarget != null)
            {
                return DropTarget;
            }

            for (Verb verb = LesserPrecedenceVerb; verb != null; verb = verb.LesserPrecedenceVerb)
            {
                if (verb.DropTarget != null && verb.DropTarget.CLSID != null)
                {
                    return verb.DropTarget;
                }
            }

            return null;
        }

        /// <summary>
        /// This verb's DelegateExecute, else the first one down the chain.
        /// </summary>
        public DelegateExecuteInfo GetShellDelegateExecute()
        {
            for (Verb verb = this; verb != null; verb = verb.LesserPrecedenceVerb)
            {
                if (verb.DelegateExecute != null)
                {
                    return verb.DelegateExecute;
                }
            }

            return null;
        }

        public override string ToString() => GetShellDisplayText() + ": " + GetShellCommandPath();
    }
}
