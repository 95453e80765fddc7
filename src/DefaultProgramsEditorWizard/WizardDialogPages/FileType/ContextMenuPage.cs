/*
 * Keeps every add and delete for one extension's context menu in memory, and writes nothing until
 * the user chooses a save. The list is rebuilt from the extension's verbs each time the wizard
 * shows this page. A deleted verb gives way to the verb it overrides, an edited verb is replaced
 * by its copy, and new verbs go at the end. The registry save and the .reg export apply deletions
 * and creations in the same order. Both clear the pending lists only once they have finished.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Aero.Wizard;
using DefaultProgramsEditorWizard.Wizard_Dialog_Pages.File_Type;
using FileAssociationLibrary;

namespace DefaultProgramsEditorWizard.WizardDialogPages.FileType
{
    /// <summary>
    /// Lists the context menu of the first selected extension with the pending changes applied.
    /// AddVerbPage and DeleteVerbPage fill the pending lists and return here; Save writes them.
    /// </summary>
    public class ContextMenuPage : UserControl
    {
        /// <summary>
        /// The hosting wizard, used for switching pages, reading its history on cancel and raising
        /// the content-changed event subscribed below.
        /// </summary>
        private WizardDialog Wizard;
        private ExtensionInfo SelectedExtension;

        /// <summary>Verbs to create on Save.</summary>
        public List<Verb> NewVerbs = new List<Verb>();
        /// <summary>Verbs whose keys are deleted on Save.</summary>
        public List<Verb> DeletedVerbs = new List<Verb>();
        /// <summary>Maps an original verb to its edited copy, which is listed in its place.</summary>
        public Dictionary<Verb, Verb> EditMap = new Dictionary<Verb, Verb>();

        private System.ComponentModel.IContainer components;
        private PageCancelPanel CancelPanel;
        public Label lbMainInstructions;
        private ListView lvContextMenu;
        private ColumnHeader chCommand;
        private ColumnHeader chProgram;
        private ColumnHeader chScope;
        private Button btAdd;
        private Button btDelete;
        private Button btHelp;
        private Button btCancel;
        private Aero.Controls.LinkLabel llRegistryVerb;
        private Aero.Controls.SplitButton sbSave;
        private ContextMenuStrip cmsSaveAs;
        private ToolStripMenuItem tsmiRegistry;
        private ToolStripMenuItem tsmiRegFile;

        public ContextMenuPage(WizardDialog HostWizard, List<ExtensionInfo> SelectedExtensions)
        {
            Wizard = HostWizard;
            // The selection page refills its list on its next Next click, so the extension is
            // kept here.
            SelectedExtension = SelectedExtensions[0];

            InitializeComponent();

            // The designer text holds a {0} placeholder, so this must follow InitializeComponent;
            // ".txt" gives "Change the context menu for .txt files".
            lbMainInstructions.Text = string.Format(lbMainInstructions.Text, SelectedExtension.Extension);
            // Helper.ShowJumpToVerbLink decides once, at construction, whether the registry jump
            // link is shown.
            llRegistryVerb.Visible = Helper.ShowJumpToVerbLink;

            // The constructor never fills the list; it is first filled when the wizard reports
            // this page as visible.
            Wizard.DialogContentChanged += new WizardDialog.DialogContentChangedDelegate(Wizard_DialogContentChanged);
        }

        void Wizard_DialogContentChanged(Control NowVisible)
        {
            // Rebuilt on every visit, because the add and delete pages return here.
            if (NowVisible.Equals(this))
            {
                RefreshContextMenuList();
            }
        }

        /// <summary>
        /// Each existing verb is resolved through DeletedVerbs, then through EditMap, and new verbs
        /// are appended after all of them.
        /// </summary>
        private void RefreshContextMenuList()
        {
            IEnumerable<Verb> verbs = SelectedExtension.ContextMenuVerbs.Verbs;
            // Shell extension verbs are added only when Helper.ShowShellExtensions is set, and
            // they get the same deletion and edit lookup.
            if (Helper.ShowShellExtensions)
            {
                verbs = verbs.Concat(SelectedExtension.ContextMenuShellExtensions.Verbs);
            }

            lvContextMenu.Items.Clear();
            foreach (Verb listed in verbs)
            {
                // A deleted verb gives way to the verb it overrides, as the context menu will.
                Verb verb = listed;
                // Example: if A is deleted and overrides B, the row shows B; if B is also deleted
                // and overrides nothing, verb ends as null and no row is added.
                while (verb != null && DeletedVerbs.Contains(verb))
                {
                    verb = verb.LesserPrecedenceVerb;
                }
                if (verb != null)
                {
                    // The edit lookup runs on the resolved verb, so an edit made to an overridden
                    // verb shows once the verb above it is deleted.
                    AddListItem(EditMap.ContainsKey(verb) ? EditMap[verb] : verb);
                }
            }
            // New verbs are listed as they are, with no DeletedVerbs or EditMap lookup.
            foreach (Verb verb in NewVerbs)
            {
                AddListItem(verb);
            }

            // Calling the handler directly brings the Delete button in line with the rebuilt,
            // unselected list.
            lvContextMenu_SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each row holds the command text, the program and the scope, and its Tag holds the verb
        /// that SelectedVerb reads back.
        /// </summary>
        private void AddListItem(Verb verb)
        {
            ListViewItem item = new ListViewItem(new[] {
                Helper.SmartRemoveAmpersands(verb.GetShellDisplayText()),
                GetDisplayCommand(verb),
                GetLocationDisplayText(verb)
            });
            item.Tag = verb;
            // The default verb, run on double-click, is shown in bold.
            if (verb == SelectedExtension.ContextMenuVerbs.DefaultVerb)
            {
                item.Font = new Font(lvContextMenu.Font, FontStyle.Bold);
            }
            lvContextMenu.Items.Add(item);
        }

        /// <summary>
        /// The program a verb runs: its DelegateExecute or DropTarget object (name, else CLSID),
        /// otherwise the friendly name of the program in its command line.
        /// </summary>
        private string GetDisplayCommand(Verb verb)
        {
            DelegateExecuteInfo delegateExecute = verb.GetShellDelegateExecute();
            if (delegateExecute != null)
            {
                return string.IsNullOrEmpty(delegateExecute.FriendlyTargetName) ? delegateExecute.CLSID : delegateExecute.FriendlyTargetName;
            }
            DropTargetInfo dropTarget = verb.GetShellDropTarget();
            // Unlike DelegateExecute, a DropTarget counts only when its CLSID is non-empty;
            // otherwise the command line decides.
            if (dropTarget != null && !string.IsNullOrEmpty(dropTarget.CLSID))
            {
                return string.IsNullOrEmpty(dropTarget.FriendlyTargetName) ? dropTarget.CLSID : dropTarget.FriendlyTargetName;
            }
            return Helper.GetProgramFriendlyName(verb.GetShellCommandPath());
        }

        /// <summary>
        /// The scope texts of DeleteVerbPage, for the verb's own location.
        /// </summary>
        private string GetLocationDisplayText(Verb verb)
        {
            // The system and user variants of each location share one label; a UserExtension verb
            // on ".txt" shows ".txt files", and any other location shows "Unknown".
            switch (verb.Location)
            {
                case RegistryLocation.SystemProgID:
                case RegistryLocation.UserProgID:
                    // The label uses the ProgID description, so "Text Document" gives "Text
                    // Document files".
                    return SelectedExtension.DescriptionInfo.Description + " files";
                case RegistryLocation.SystemExtension:
                case RegistryLocation.UserExtension:
                    return SelectedExtension.Extension + " files";
                case RegistryLocation.SystemPerceivedType:
                case RegistryLocation.UserPerceivedType:
                    return SelectedExtension.PerceivedType + " files";
                case RegistryLocation.SystemBaseClass:
                case RegistryLocation.UserBaseClass:
                    return "All extensions";
                case RegistryLocation.SystemAllFSObjects:
                case RegistryLocation.UserAllFSObjects:
                    return "All file system objects";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Null when nothing is selected; MultiSelect is off, so item 0 is the only selected row.
        /// </summary>
        private Verb SelectedVerb
        {
            get { return lvContextMenu.SelectedItems.Count > 0 ? lvContextMenu.SelectedItems[0].Tag as Verb : null; }
        }

        private void lvContextMenu_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any listed row can be deleted, including new verbs, which are then only dropped from
            // NewVerbs.
            btDelete.Enabled = SelectedVerb != null;
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            // The new page gets this instance itself, so its changes go into these same pending
            // lists.
            Wizard.SwitchToPage(new AddVerbPage(Wizard, this, SelectedExtension));
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            Verb verb = SelectedVerb;
            if (verb == null)
            {
                return;
            }

            // A verb that was never saved is simply forgotten, and nothing will be written for it.
            if (NewVerbs.Contains(verb))
            {
                NewVerbs.Remove(verb);
            }
            else if (verb.LesserPrecedenceVerb != null)
            {
                // The user chooses whether the overridden verbs go too; that page returns here.
                Wizard.SwitchToPage(new DeleteVerbPage(Wizard, this, SelectedExtension, verb));
                return;
            }
            else
            {
                // A verb that overrides nothing is queued at once, with no confirmation page.
                DeletedVerbs.Add(verb);
            }
            // Not reached on the DeleteVerbPage path; there the list is rebuilt when the wizard
            // shows this page again.
            RefreshContextMenuList();
        }

        private void llRegistryVerb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Verb verb = SelectedVerb;
            if (verb == null)
            {
                return;
            }

            // A null Key is treated as a verb not yet written, so only a notice is shown.
            if (verb.Key != null)
            {
                Helper.JumpToKey(verb.Key);
            }
            else
            {
                MessageBox.Show(this, "This command has not been saved to the registry yet.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Both the split button and its Save to Registry item call this; any exception stops the
        /// remaining writes, keeps both lists and points the user to the .reg export.
        /// </summary>
        private void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Deletions first, so a new verb may take the key name of a deleted one.
                FileAssociationManager manager = new FileAssociationManager();
                foreach (Verb verb in DeletedVerbs)
                {
                    manager.DeleteVerb(SelectedExtension, verb);
                }
                foreach (Verb verb in NewVerbs)
                {
                    manager.CreateVerb(SelectedExtension, verb);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("*ContextMenuPage Save Exception: " + ex.ToString());
                MessageBox.Show(this, "An error occurred when attempting to save your changes to the registry.\n\nTry saving these changes to a .reg file, then merging that into the registry manually.",
                    "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The lists are cleared only after every write has succeeded, so a retry after an
            // error sends all of them again.
            NewVerbs.Clear();
            DeletedVerbs.Clear();
            Wizard.SwitchToPage(new SuccessPage(Wizard,
                "The context menu for \"" + SelectedExtension.Extension + "\" files has been updated."));
        }

        /// <summary>
        /// Builds the same deletions and creations as btSave_Click, in the same order, as .reg text
        /// rather than registry writes.
        /// </summary>
        private void tsmiRegFile_Click(object sender, EventArgs e)
        {
            // The export starts with the ExportAction lines; the ref overloads append to it.
            string reg = string.Join("\r\n", FileAssociationManager.ExportAction());
            FileAssociationManager manager = new FileAssociationManager();
            foreach (Verb verb in DeletedVerbs)
            {
                manager.DeleteVerb(SelectedExtension, verb, ref reg);
            }
            foreach (Verb verb in NewVerbs)
            {
                manager.CreateVerb(SelectedExtension, verb, ref reg);
            }

            // .reg is the first filter, so it is the type offered by default.
            SaveFileDialog save = new SaveFileDialog();
            save.Filter = "Registry Key files (*.reg)|*.reg|Text files (*.txt)|*.txt|All files (*.*)|*.*";

            // Cancelling the save dialog keeps the pending changes.
            if (save.ShowDialog(this) == DialogResult.OK)
            {
                File.WriteAllText(save.FileName, reg);
                Trace.WriteLine("Exported .reg file: " + Convert.ToBase64String(Encoding.UTF8.GetBytes(reg)));

                // As with the registry save, the pending lists are emptied only after the file has
                // been written.
                NewVerbs.Clear();
                DeletedVerbs.Clear();
                Wizard.SwitchToPage(new SuccessPage(Wizard,
                    "The context menu for \"" + SelectedExtension.Extension + "\" files has been saved,", save.FileName));
            }
        }

        /// <summary>
        /// With several FileTypeFirstPage entries in History, Last picks the most recent; the
        /// pending changes stay unwritten in this page's lists.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            // Like OpenWithPage: back to the latest FileTypeFirstPage, or close the wizard.
            if (Wizard.History.Any(page => page is FileTypeFirstPage))
            {
                Wizard.SwitchToPage(Wizard.History.Last(page => page is FileTypeFirstPage));
            }
            else
            {
                Wizard.Close(DialogResult.Cancel);
            }
        }

        private void btHelp_Click(object sender, EventArgs e)
        {
            Helper.RemoteHelp("ContextMenuPage");
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!Application.RenderWithVisualStyles)
            {
                // The border leaves out the docked CancelPanel: at the design size it is 370 - 45
                // - 1 = 324 pixels high.
                e.Graphics.DrawRectangle(new Pen(SystemColors.ControlDark, 1), 0, 0, Width - 1, Height - CancelPanel.Height - 1);
            }
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the list with Add and Delete above the docked CancelPanel, which holds the Save
        /// split button, Help, Cancel and the registry link. The sbSave click and the tsmiRegistry
        /// item both run btSave_Click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            cmsSaveAs = new ContextMenuStrip(components);
            tsmiRegistry = new ToolStripMenuItem();
            tsmiRegFile = new ToolStripMenuItem();
            lbMainInstructions = new Label();
            lvContextMenu = new ListView();
            chCommand = new ColumnHeader();
            chProgram = new ColumnHeader();
            chScope = new ColumnHeader();
            btAdd = new Button();
            btDelete = new Button();
            CancelPanel = new PageCancelPanel();
            sbSave = new Aero.Controls.SplitButton(components);
            btHelp = new Button();
            btCancel = new Button();
            llRegistryVerb = new Aero.Controls.LinkLabel();
            cmsSaveAs.SuspendLayout();
            CancelPanel.SuspendLayout();
            SuspendLayout();
            //
            // cmsSaveAs
            //
            cmsSaveAs.Items.AddRange(new ToolStripItem[] { tsmiRegistry, tsmiRegFile });
            cmsSaveAs.Name = "cmsSaveAs";
            cmsSaveAs.Size = new Size(166, 48);
            //
            // tsmiRegistry
            //
            tsmiRegistry.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            tsmiRegistry.Name = "tsmiRegistry";
            tsmiRegistry.Size = new Size(165, 22);
            tsmiRegistry.Text = "Save to Registry";
            tsmiRegistry.Click += new EventHandler(btSave_Click);
            //
            // tsmiRegFile
            //
            tsmiRegFile.Name = "tsmiRegFile";
            tsmiRegFile.Size = new Size(165, 22);
            tsmiRegFile.Text = "Save to .reg file...";
            tsmiRegFile.Click += new EventHandler(tsmiRegFile_Click);
            //
            // lbMainInstructions
            //
            lbMainInstructions.AutoSize = true;
            lbMainInstructions.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbMainInstructions.ForeColor = Color.FromArgb(0, 51, 153);
            lbMainInstructions.Location = new Point(40, 10);
            lbMainInstructions.Margin = new Padding(40, 10, 3, 20);
            lbMainInstructions.Name = "lbMainInstructions";
            lbMainInstructions.Size = new Size(300, 21);
            lbMainInstructions.TabIndex = 5;
            lbMainInstructions.Text = "Change the context menu for {0} files";
            //
            // lvContextMenu
            //
            lvContextMenu.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvContextMenu.Columns.AddRange(new ColumnHeader[] { chCommand, chProgram, chScope });
            lvContextMenu.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lvContextMenu.FullRowSelect = true;
            lvContextMenu.HideSelection = false;
            lvContextMenu.Location = new Point(63, 56);
            lvContextMenu.Margin = new Padding(3, 5, 60, 3);
            lvContextMenu.MultiSelect = false;
            lvContextMenu.Name = "lvContextMenu";
            lvContextMenu.Size = new Size(477, 185);
            lvContextMenu.TabIndex = 10;
            lvContextMenu.UseCompatibleStateImageBehavior = false;
            lvContextMenu.View = View.Details;
            lvContextMenu.SelectedIndexChanged += new EventHandler(lvContextMenu_SelectedIndexChanged);
            //
            // chCommand
            //
            chCommand.Text = "Command";
            chCommand.Width = 140;
            //
            // chProgram
            //
            chProgram.Text = "Program";
            chProgram.Width = 180;
            //
            // chScope
            //
            chScope.Text = "Scope";
            chScope.Width = 135;
            //
            // btAdd
            //
            btAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btAdd.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btAdd.ForeColor = SystemColors.ControlText;
            btAdd.Location = new Point(384, 247);
            btAdd.Name = "btAdd";
            btAdd.Size = new Size(75, 23);
            btAdd.TabIndex = 20;
            btAdd.Text = "Add...";
            btAdd.UseVisualStyleBackColor = true;
            btAdd.Click += new EventHandler(btAdd_Click);
            //
            // btDelete
            //
            btDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btDelete.Enabled = false;
            btDelete.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btDelete.ForeColor = SystemColors.ControlText;
            btDelete.Location = new Point(465, 247);
            btDelete.Name = "btDelete";
            btDelete.Size = new Size(75, 23);
            btDelete.TabIndex = 30;
            btDelete.Text = "Delete...";
            btDelete.UseVisualStyleBackColor = true;
            btDelete.Click += new EventHandler(btDelete_Click);
            //
            // CancelPanel
            //
            CancelPanel.BackColor = SystemColors.Control;
            CancelPanel.Controls.Add(sbSave);
            CancelPanel.Controls.Add(btHelp);
            CancelPanel.Controls.Add(btCancel);
            CancelPanel.Controls.Add(llRegistryVerb);
            CancelPanel.Dock = DockStyle.Bottom;
            CancelPanel.Location = new Point(0, 325);
            CancelPanel.Name = "CancelPanel";
            CancelPanel.ShowAccentLine = true;
            CancelPanel.Size = new Size(600, 45);
            CancelPanel.TabIndex = 40;
            //
            // sbSave
            //
            sbSave.Anchor = AnchorStyles.Right;
            sbSave.ContextMenuStrip = cmsSaveAs;
            sbSave.DropDownMenu = cmsSaveAs;
            sbSave.Font = new Font("Segoe UI", 9F);
            sbSave.Location = new Point(340, 11);
            sbSave.Name = "sbSave";
            sbSave.Size = new Size(164, 23);
            sbSave.TabIndex = 40;
            sbSave.Text = "Save Context Menu   ";
            sbSave.UseVisualStyleBackColor = true;
            sbSave.Click += new EventHandler(btSave_Click);
            //
            // btHelp
            //
            btHelp.Anchor = AnchorStyles.Left;
            btHelp.ForeColor = SystemColors.ControlText;
            btHelp.Image = DefaultProgramsEditorWizard.Properties.Resources.help_19x19;
            btHelp.Location = new Point(12, 9);
            btHelp.Margin = new Padding(12, 12, 3, 3);
            btHelp.Name = "btHelp";
            btHelp.Size = new Size(27, 27);
            btHelp.TabIndex = 60;
            btHelp.UseVisualStyleBackColor = true;
            btHelp.Click += new EventHandler(btHelp_Click);
            //
            // btCancel
            //
            btCancel.Anchor = AnchorStyles.Right;
            btCancel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btCancel.ForeColor = SystemColors.ControlText;
            btCancel.Location = new Point(510, 11);
            btCancel.Margin = new Padding(3, 3, 15, 3);
            btCancel.Name = "btCancel";
            btCancel.Size = new Size(75, 23);
            btCancel.TabIndex = 50;
            btCancel.Text = "Cancel";
            btCancel.UseVisualStyleBackColor = true;
            btCancel.Click += new EventHandler(btCancel_Click);
            //
            // llRegistryVerb
            //
            llRegistryVerb.ActiveLinkColor = Color.FromArgb(0, 102, 204);
            llRegistryVerb.Anchor = AnchorStyles.Left;
            llRegistryVerb.AutoSize = true;
            llRegistryVerb.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            llRegistryVerb.LinkColor = Color.FromArgb(0, 102, 204);
            llRegistryVerb.Location = new Point(47, 15);
            llRegistryVerb.Margin = new Padding(5);
            llRegistryVerb.Name = "llRegistryVerb";
            llRegistryVerb.Size = new Size(163, 15);
            llRegistryVerb.TabIndex = 35;
            llRegistryVerb.TabStop = true;
            llRegistryVerb.Text = "Jump to key in Registry Editor";
            llRegistryVerb.VisitedLinkColor = Color.FromArgb(0, 102, 204);
            llRegistryVerb.LinkClicked += new LinkLabelLinkClickedEventHandler(llRegistryVerb_LinkClicked);
            //
            // ContextMenuPage
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(CancelPanel);
            Controls.Add(btDelete);
            Controls.Add(lvContextMenu);
            Controls.Add(btAdd);
            Controls.Add(lbMainInstructions);
            Name = "ContextMenuPage";
            Size = new Size(600, 370);
            cmsSaveAs.ResumeLayout(false);
            CancelPanel.ResumeLayout(false);
            CancelPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
