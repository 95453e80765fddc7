/*
 * Lets the user review and edit the 'Open with' program list for one file extension inside a
 * wizard. When the wizard shows the page, it reads the extension chosen on an earlier selection
 * page and loads that extension's entries. Additions and deletions go only into two pending lists,
 * and the list view is rebuilt from the loaded entries plus those lists, with one row per cleaned
 * program path. Saving writes the pending changes to the registry, or hands them to an elevated
 * restart when a deletion sits under HKEY_LOCAL_MACHINE and the process is not elevated. Exporting
 * writes them to a .reg file instead; a successful save or export clears both lists and switches
 * to a success page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Aero.Wizard;
using FileAssociationLibrary;
using System.Diagnostics;
using System.Drawing;
using System.Text;

namespace DefaultProgramsEditorWizard.WizardDialogPages.FileType
{

    /// <summary>
    /// Does no loading when constructed; its data is filled in only when the host wizard reports
    /// this page as the visible content.
    /// </summary>
    public class OpenWithPage : UserControl
    {
        /// <summary>
        /// Programs added by the user but not yet written; cleared only after a successful save or
        /// export.
        /// </summary>
        private List<ApplicationInfo> NewApplications = new List<ApplicationInfo>();
        /// <summary>
        /// Entries taken from OpenWithApplications that are queued for removal; any under
        /// HKEY_LOCAL_MACHINE make elevation necessary.
        /// </summary>
        private List<ApplicationInfo> DeletedApplications = new List<ApplicationInfo>();
        private WizardDialog Wizard;

        private ExtensionInfo SelectedExtension;
        /// <summary>
        /// The entries as loaded for SelectedExtension; edits never change this list, only the
        /// pending lists that are combined with it for display.
        /// </summary>
        private List<ApplicationInfo> OpenWithApplications;

        /// <summary>
        /// Created on the first Add click and reused afterwards.
        /// </summary>
        private OpenFileDialog open;

        private System.ComponentModel.IContainer components;
        private PageCancelPanel CancelPanel;
        private Button btCancel;
        public Label lbMainInstructions;
        private ListView lvOpenWithApplications;
        private ColumnHeader chProgramName;
        private Button btAdd;
        private Button btDelete;
        private Label lbNoPrograms;
        private ColumnHeader chVerbSource;
        private Button btHelp;
        private Aero.Controls.ShieldButton shieldButton2;
        private Aero.Controls.SplitButton sbSave;
        private ContextMenuStrip cmsSaveAs;
        private ToolStripMenuItem tsmiRegistry;
        private ToolStripMenuItem tsmiRegFile;
        private Aero.Controls.LinkLabel llViewCommunityItems;

        public OpenWithPage(WizardDialog HostWizard)
        {
            Wizard = HostWizard;

            InitializeComponent();

            // Removes the two sample rows that InitializeComponent puts in the list.
            lvOpenWithApplications.Items.Clear();

            // RefreshOpenWithList adds one icon per row in the same order, so row and image
            // indices stay aligned; 32-bit depth keeps icon transparency.
            lvOpenWithApplications.SmallImageList = new ImageList();
            lvOpenWithApplications.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;

            // DoubleBuffered is not public on ListView, so it is set through reflection to cut
            // flicker when the list is cleared and refilled.
            lvOpenWithApplications.GetType().GetProperty("DoubleBuffered",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(
                lvOpenWithApplications, true, null);

            lbNoPrograms.BackColor = Color.FromArgb(240, 240, 240);

            Wizard.DialogContentChanged += new WizardDialog.DialogContentChangedDelegate(Wizard_DialogContentChanged);
        }

        void Wizard_DialogContentChanged(Control NowVisible)
        {
            if (NowVisible.Equals(this))
            {
                // Last throws if no ExtensionSelectionPage is in the history; only the first
                // selected extension is edited.
                this.SelectedExtension = (Wizard.History.Last(page => page is ExtensionSelectionPage) as ExtensionSelectionPage).SelectedExtensions[0];
                // The designer text holds a {0} placeholder, which becomes for example ".txt
                // files"; once replaced, later calls find no placeholder and leave the text as is.
                lbMainInstructions.Text = string.Format(lbMainInstructions.Text, SelectedExtension.Extension + " files");
                // Reloaded each time the page is shown, while the pending lists are kept, so
                // earlier unsaved edits still apply to the new list.
                OpenWithApplications = FileAssociationManager.GetOpenWithList(SelectedExtension);

                RefreshOpenWithList();
            }
        }

        private void RefreshOpenWithList()
        {
            lvOpenWithApplications.Items.Clear();
            lvOpenWithApplications.SmallImageList.Images.Clear();

            // Drops every loaded entry whose cleaned exe path, compared case-insensitively,
            // matches an entry flagged isNoOpenWith (the flagged entry itself included), adds
            // pending additions, removes pending deletions and sorts by friendly name.
            var CombinedOpenWithApplications = OpenWithApplications
                .Where(App => !OpenWithApplications.Any(A => A.isNoOpenWith && 
                    string.Equals(FileAssociationManager.CleanExePath(A.OpenWithVerb.GetShellCommandPath()),
                    FileAssociationManager.CleanExePath(App.OpenWithVerb.GetShellCommandPath()),
                    StringComparison.OrdinalIgnoreCase)))
                .Union(NewApplications)
                .Except(DeletedApplications)
                .OrderBy(a => Helper.GetProgramFriendlyName(a.OpenWithVerb.GetShellCommandPath()),
                    StringComparer.OrdinalIgnoreCase).ToList();

            foreach (ApplicationInfo App in CombinedOpenWithApplications)
            {
                // Several entries can share one program path; only the first in sorted order gets
                // a row, and GetScope still looks at all of them.
                if (CombinedOpenWithApplications.First(a => string.Equals(
                    FileAssociationManager.CleanExePath(a.OpenWithVerb.GetShellCommandPath()),
                        FileAssociationManager.CleanExePath(App.OpenWithVerb.GetShellCommandPath()),
                        StringComparison.OrdinalIgnoreCase)) == App)
                {
                    string path = FileAssociationManager.CleanExePath(App.OpenWithVerb.GetShellCommandPath());

                    ListViewItem item = new ListViewItem(new[] { Helper.GetProgramFriendlyName(App.OpenWithVerb.GetShellCommandPath()), GetScope(App, CombinedOpenWithApplications) });
                    item.Tag = App;
                    // The row's index is the count before adding, which matches the index the icon
                    // receives when it is added just below.
                    item.ImageIndex = lvOpenWithApplications.Items.Count;
                    lvOpenWithApplications.Items.Add(item);

                    // The image list keeps a copy, so the extracted icon is released here.
                    using (Icon icon = SafeExtractAssociatedIcon(path))
                    {
                        lvOpenWithApplications.SmallImageList.Images.Add(icon);
                    }
                }
            }

            // With no rows the list is disabled and the "no programs" label is shown over it
            // instead.
            if (lvOpenWithApplications.Items.Count > 0)
            {
                lvOpenWithApplications.Enabled = true;
                lbNoPrograms.Visible = false;
            }
            else
            {
                lvOpenWithApplications.Enabled = false;
                lbNoPrograms.Visible = true;
            }
        }

        /// <summary>
        /// Any failure to read the icon, such as a missing file, is logged and replaced by the
        /// generic application icon.
        /// </summary>
        private Icon SafeExtractAssociatedIcon(string ProgramPath)
        {
            try
            {
                return Icon.ExtractAssociatedIcon(ProgramPath);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("OpenWithPage GetIcon " + ex.GetBaseException().Message);
                return SystemIcons.Application;
            }
        }


        /// <summary>
        /// Builds the Scope column text from where the program's registry entries sit; the list
        /// parameter hides the field of the same name.
        /// </summary>
        private string GetScope(ApplicationInfo SelectedApplication, List<ApplicationInfo> OpenWithApplications)
        {
            try
            {
                // A pending addition has no key yet, so it is shown as applying to the extension
                // itself.
                if (NewApplications.Contains(SelectedApplication))
                {
                    return SelectedExtension.Extension + " files";
                }

                bool AddExtension = false;
                bool AddDescription = false;
                bool AddPerceivedType = false;

                var FilteredApplications = OpenWithApplications.Where(a => 
                    string.Equals(FileAssociationManager.CleanExePath(a.OpenWithVerb.GetShellCommandPath()),
                    FileAssociationManager.CleanExePath(SelectedApplication.OpenWithVerb.GetShellCommandPath()), StringComparison.OrdinalIgnoreCase));

                foreach (ApplicationInfo App in FilteredApplications)
                {
                    // These are case-sensitive substring tests against the key path, so a key
                    // naming the extension, the ProgID or the perceived type each counts.
                    if (App.KeyLocation.Contains(SelectedExtension.Extension))
                        AddExtension = true;

                    if (App.KeyLocation.Contains(SelectedExtension.ProgID.KeyName))
                        AddDescription = true;

                    if (!string.IsNullOrEmpty(SelectedExtension.PerceivedType) &&
                        App.KeyLocation.Contains(SelectedExtension.PerceivedType))
                        AddPerceivedType = true;
                }

                // Later flags overwrite earlier ones: for description "Text Document" and
                // perceived type "text", Description alone gives "Text Document files",
                // Description with PerceivedType gives "Text Document files, text files", and all
                // three give "text files".
                string Scope = string.Empty;

                if (AddExtension)
                {
                    Scope = SelectedExtension.Extension + " files";
                }

                if (AddDescription)
                {
                    Scope = SelectedExtension.DescriptionInfo.Description + " files";
                }

                if (AddPerceivedType)
                {
                    Scope = (AddDescription && !AddExtension ? Scope + ", " : "")+ SelectedExtension.PerceivedType + " files";
                }

                return Scope;
            }
            catch (NullReferenceException)
            {
                System.Diagnostics.Trace.WriteLine("*OpenWithPage GetScope NullReferenceException: " +
                    (OpenWithApplications.Any(app=>app.OpenWithVerb == null) ? "[OpenWithVerb is null]" : "") +
                    (SelectedExtension == null ? "[SelectedExtension is null]" : "") +
                    (SelectedExtension != null ? (SelectedExtension.ProgID == null ? "[ProgID is null]" : "") : ""));
            }
            return string.Empty;
        }

        private void lvOpenWithApplications_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvOpenWithApplications.SelectedIndices.Count > 0)
            {
                btDelete.Enabled = true;
            }
            else
            {
                btDelete.Enabled = false;
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // Goes back to the latest FileTypeFirstPage in the wizard history when there is one,
            // otherwise closes the whole wizard.
            if (Wizard.History.Any(page => page is FileTypeFirstPage))
            {
                Wizard.SwitchToPage(
                    Wizard.History.Last(page => page is FileTypeFirstPage)
                );
            }
            else
            {
                Wizard.Close(DialogResult.Cancel);
            }
        }

        private void btSave_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void tsmiRegFile_Click(object sender, EventArgs e)
        {
            SaveToReg();
        }

        /// <summary>
        /// Called from the Save button and from the "Save to Registry" menu item.
        /// </summary>
        private void Save()
        {
            bool RestartElevated = false;

            try
            {
                // Without elevation, deletions are applied first, then additions.
                if (!isElevationRequired())
                {
                    foreach (var App in DeletedApplications)
                    {
                        FileAssociationManager.DeleteOpenWithReference(App);
                    }

                    foreach (var App in NewApplications)
                    {
                        FileAssociationManager.AddOpenWithReference(SelectedExtension.Extension, App);
                    }
                }
                else
                {
                    // For ".txt" with both lists non-empty this gives "-WizardUpdateOpenWith .txt
                    // -Delete delete.apps.temp -Add new.apps.temp"; each list is serialized to its
                    // file before it is named here.
                    string arguments = "-WizardUpdateOpenWith " + SelectedExtension.Extension;

                    if (DeletedApplications.Count > 0)
                    {
                        Helper.SerializeParameter("delete.apps.temp", DeletedApplications);
                        arguments += " -Delete delete.apps.temp";
                    }

                    if (NewApplications.Count > 0)
                    {
                        Helper.SerializeParameter("new.apps.temp", NewApplications);
                        arguments += " -Add new.apps.temp";
                    }

                    // The result decides below whether the pending lists are cleared and the
                    // success page shown.
                    RestartElevated = Aero.Wizard.UACHelperExtension.RestartElevated(Wizard, arguments);
                }
            }
            catch (Exception ex)
            {
                // Set so that the pending changes stay in place, letting the user retry or export
                // them to a .reg file.
                RestartElevated = true;

                Trace.WriteLine("*OpenWithPage Save Exception: " + ex.ToString());

                MessageBox.Show(this, "An error occurred when attempting to save your changes to the registry.\n\nTry saving these changes to a .reg file, then merging that into the registry manually.",
                        "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs after a direct save, or when the elevated restart returns false.
            if (!RestartElevated)
            {
                NewApplications.Clear();
                DeletedApplications.Clear();

                // No page switch is made while the wizard form is closing.
                if (!Wizard.isFormClosing)
                {
                    Wizard.SwitchToPage(new SuccessPage(Wizard,
                        "The 'Open with' programs list for \"" + SelectedExtension.Extension + "\" files has been updated."));
                }
            }
        }

        /// <summary>
        /// Builds the .reg text in memory from ExportAction's lines, a comment naming the deleted
        /// programs, then each deletion and addition appended through ref reg.
        /// </summary>
        private void SaveToReg()
        {
            FileAssociationManager manager = new FileAssociationManager();
            string reg = String.Join("\r\n", FileAssociationManager.ExportAction());

            // The comment lists each friendly name once, case-insensitively, since several entries
            // of one program are deleted together.
            reg += string.Format("\r\n; Delete all references to '{0}' for {1}\r\n",
                string.Join(", ", DeletedApplications.Select(App=> Helper.GetProgramFriendlyName(App.OpenWithVerb.GetShellCommandPath())).Distinct(StringComparer.OrdinalIgnoreCase).ToArray()), SelectedExtension.Extension);

            foreach (var App in DeletedApplications)
            {
                FileAssociationManager.DeleteOpenWithReference(App, ref reg);
            }

            foreach (var App in NewApplications)
            {
                FileAssociationManager.AddOpenWithReference(SelectedExtension.Extension, App, ref reg);
            }

            SaveFileDialog save = new SaveFileDialog();
            save.Filter = "Registry Key files (*.reg)|*.reg|Text files (*.txt)|*.txt|All files (*.*)|*.*";

            // If the dialog is cancelled nothing is written and the pending lists are kept.
            if (save.ShowDialog(this) == DialogResult.OK)
            {
                File.WriteAllText(save.FileName, reg);

                // The trace gets the file content Base64-encoded as a single line.
                System.Diagnostics.Trace.WriteLine("Exported .reg file: " + Convert.ToBase64String(Encoding.UTF8.GetBytes(reg)));

                NewApplications.Clear();
                DeletedApplications.Clear();

                Wizard.SwitchToPage(new SuccessPage(
                    Wizard,
                    "The 'Open with' programs list for \"" + SelectedExtension.Extension + "\" files has been saved,",
                    save.FileName
                ));
            }
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            if (open == null)
            {
                open = new OpenFileDialog();
                open.AutoUpgradeEnabled = true;
                open.CheckFileExists = true;
                open.CheckPathExists = true;
                open.Filter = "Programs (*.exe)|*.exe|Batch Scripts (*.bat)|*.bat|All files (*.*)|*.*";
                open.FilterIndex = 0;
                open.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                open.Multiselect = false;
                open.RestoreDirectory = false;
                open.Title = "Choose a program...";
                open.ValidateNames = true;
            }

            if (open.ShowDialog(Wizard) == DialogResult.OK)
            {
                // The command quotes the chosen path and the "%1" file argument, for example
                // "C:\Tools\app.exe" "%1".
                ApplicationInfo App = new ApplicationInfo(new Verb() { Command = "\"" + open.FileName + "\" \"%1\"" }, false);

                NewApplications.Add(App);
                RefreshOpenWithList();
            }
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            if (lvOpenWithApplications.SelectedIndices.Count > 0 && lvOpenWithApplications.SelectedIndices[0] > -1)
            {
                ApplicationInfo ApplicationToRemove = lvOpenWithApplications.Items[lvOpenWithApplications.SelectedIndices[0]].Tag as ApplicationInfo;

                // One row stands for every entry with the same cleaned exe path, so all of those
                // entries are queued for deletion, and pending additions of it are dropped.
                bool SameProgram(ApplicationInfo App) => string.Equals(FileAssociationManager.CleanExePath(ApplicationToRemove.OpenWithVerb.GetShellCommandPath()),
                    FileAssociationManager.CleanExePath(App.OpenWithVerb.GetShellCommandPath()), StringComparison.OrdinalIgnoreCase);
                DeletedApplications.AddRange(OpenWithApplications.Where(SameProgram));
                NewApplications.RemoveAll(SameProgram);

                // Keeps the selection at the same position: with 5 rows, removing index 1 leaves 4
                // and selects the new index 1; removing index 4 selects the new last row, index 3.
                int PreviousSelectedIndex = lvOpenWithApplications.SelectedIndices[0];
                // Only the row is removed; the image list is untouched, and the remaining rows
                // keep their own icon indices.
                lvOpenWithApplications.Items.RemoveAt(PreviousSelectedIndex);

                lvOpenWithApplications.SelectedIndices.Clear();

                if (lvOpenWithApplications.Items.Count > PreviousSelectedIndex + 1)
                {
                    lvOpenWithApplications.SelectedIndices.Add(PreviousSelectedIndex);
                }
                else if (lvOpenWithApplications.Items.Count > 0)
                {
                    lvOpenWithApplications.SelectedIndices.Add(lvOpenWithApplications.Items.Count - 1);
                }

                // Deletions can change whether saving needs elevation, so the shield on the Save
                // button is updated.
                this.sbSave.Shield = isElevationRequired();
            }
        }

        /// <summary>
        /// Only pending deletions under HKEY_LOCAL_MACHINE need elevation; additions never do here,
        /// and an already elevated process never needs it.
        /// </summary>
        private bool isElevationRequired()
        {
            if (Helper.isElevated)
                return false;
            else
                return DeletedApplications.Any(App => App.KeyLocation.StartsWith(@"HKEY_LOCAL_MACHINE", StringComparison.OrdinalIgnoreCase));
        }

        private void btHelp_Click(object sender, EventArgs e)
        {
            Helper.RemoteHelp("OpenWithPage");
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
        /// Builds the layout; the Save split button and the "Save to Registry" item both call
        /// btSave_Click, and the ".reg file" item calls SaveToReg.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ListViewItem listViewItem1 = new ListViewItem(new string[] { "Open", "Edit Plus 3", "File Type" }, -1);
            ListViewItem listViewItem2 = new ListViewItem(new string[] { "Edit", "something.exe", "Extension" }, -1);
            this.cmsSaveAs = new ContextMenuStrip(this.components);
            this.tsmiRegistry = new ToolStripMenuItem();
            this.tsmiRegFile = new ToolStripMenuItem();
            this.lbMainInstructions = new Label();
            this.btAdd = new Button();
            this.btDelete = new Button();
            this.lbNoPrograms = new Label();
            this.CancelPanel = new PageCancelPanel();
            this.sbSave = new Aero.Controls.SplitButton(this.components);
            this.shieldButton2 = new Aero.Controls.ShieldButton();
            this.btHelp = new Button();
            this.btCancel = new Button();
            this.llViewCommunityItems = new Aero.Controls.LinkLabel();
            this.lvOpenWithApplications = new ListView();
            this.chProgramName = new ColumnHeader();
            this.chVerbSource = new ColumnHeader();
            this.cmsSaveAs.SuspendLayout();
            this.CancelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmsSaveAs
            // 
            this.cmsSaveAs.Items.AddRange(new ToolStripItem[] { this.tsmiRegistry, this.tsmiRegFile });
            this.cmsSaveAs.Name = "cmsSaveAs";
            this.cmsSaveAs.Size = new Size(166, 48);
            // 
            // tsmiRegistry
            // 
            this.tsmiRegistry.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            this.tsmiRegistry.Name = "tsmiRegistry";
            this.tsmiRegistry.Size = new Size(165, 22);
            this.tsmiRegistry.Text = "Save to Registry";
            this.tsmiRegistry.Click += new EventHandler(this.btSave_Click);
            // 
            // tsmiRegFile
            // 
            this.tsmiRegFile.Name = "tsmiRegFile";
            this.tsmiRegFile.Size = new Size(165, 22);
            this.tsmiRegFile.Text = "Save to .reg file...";
            this.tsmiRegFile.Click += new EventHandler(this.tsmiRegFile_Click);
            // 
            // lbMainInstructions
            // 
            this.lbMainInstructions.AutoSize = true;
            this.lbMainInstructions.Font = new Font("Segoe UI", 11.78182F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbMainInstructions.ForeColor = Color.FromArgb(0, 51, 153);
            this.lbMainInstructions.Location = new Point(40, 10);
            this.lbMainInstructions.Margin = new Padding(40, 10, 3, 20);
            this.lbMainInstructions.Name = "lbMainInstructions";
            this.lbMainInstructions.Size = new Size(308, 21);
            this.lbMainInstructions.TabIndex = 57;
            this.lbMainInstructions.Text = "Select and change 'Open with' items for {0}";
            // 
            // btAdd
            // 
            this.btAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btAdd.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btAdd.ForeColor = SystemColors.ControlText;
            this.btAdd.Location = new Point(384, 247);
            this.btAdd.Name = "btAdd";
            this.btAdd.Size = new Size(75, 23);
            this.btAdd.TabIndex = 20;
            this.btAdd.Text = "Add...";
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new EventHandler(this.btAdd_Click);
            // 
            // btDelete
            // 
            this.btDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btDelete.Enabled = false;
            this.btDelete.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btDelete.ForeColor = SystemColors.ControlText;
            this.btDelete.Location = new Point(465, 247);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new Size(75, 23);
            this.btDelete.TabIndex = 30;
            this.btDelete.Text = "Delete...";
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new EventHandler(this.btDelete_Click);
            // 
            // lbNoPrograms
            // 
            this.lbNoPrograms.Anchor = AnchorStyles.Top;
            this.lbNoPrograms.AutoSize = true;
            this.lbNoPrograms.BackColor = SystemColors.Control;
            this.lbNoPrograms.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbNoPrograms.ForeColor = SystemColors.ControlText;
            this.lbNoPrograms.Location = new Point(161, 121);
            this.lbNoPrograms.Margin = new Padding(60, 0, 3, 0);
            this.lbNoPrograms.Name = "lbNoPrograms";
            this.lbNoPrograms.Size = new Size(287, 15);
            this.lbNoPrograms.TabIndex = 77;
            this.lbNoPrograms.Text = "There are no 'Open with' programs for this extension.";
            // 
            // CancelPanel
            // 
            this.CancelPanel.BackColor = SystemColors.Control;
            this.CancelPanel.Controls.Add(this.sbSave);
            this.CancelPanel.Controls.Add(this.shieldButton2);
            this.CancelPanel.Controls.Add(this.btHelp);
            this.CancelPanel.Controls.Add(this.btCancel);
            this.CancelPanel.Controls.Add(this.llViewCommunityItems);
            this.CancelPanel.Dock = DockStyle.Bottom;
            this.CancelPanel.Location = new Point(0, 325);
            this.CancelPanel.Name = "CancelPanel";
            this.CancelPanel.ShowAccentLine = true;
            this.CancelPanel.Size = new Size(600, 45);
            this.CancelPanel.TabIndex = 58;
            // 
            // sbSave
            // 
            this.sbSave.Anchor = AnchorStyles.Right;
            this.sbSave.ContextMenuStrip = this.cmsSaveAs;
            this.sbSave.DropDownMenu = this.cmsSaveAs;
            this.sbSave.Font = new Font("Segoe UI", 9F);
            this.sbSave.Location = new Point(340, 11);
            this.sbSave.Name = "sbSave";
            this.sbSave.Size = new Size(164, 23);
            this.sbSave.TabIndex = 40;
            this.sbSave.Text = "Save 'Open with' List    ";
            this.sbSave.UseVisualStyleBackColor = true;
            this.sbSave.Click += new EventHandler(this.btSave_Click);
            // 
            // shieldButton2
            // 
            this.shieldButton2.FlatStyle = FlatStyle.System;
            this.shieldButton2.Font = new Font("Segoe UI", 9F);
            this.shieldButton2.Location = new Point(131, 23);
            this.shieldButton2.Name = "shieldButton2";
            this.shieldButton2.Size = new Size(0, 0);
            this.shieldButton2.TabIndex = 6;
            this.shieldButton2.Text = "shieldButton2";
            this.shieldButton2.UseVisualStyleBackColor = true;
            // 
            // btHelp
            // 
            this.btHelp.Anchor = AnchorStyles.Left;
            this.btHelp.ForeColor = SystemColors.ControlText;
            this.btHelp.Image = Properties.Resources.help_19x19;
            this.btHelp.Location = new Point(12, 9);
            this.btHelp.Margin = new Padding(12, 12, 3, 3);
            this.btHelp.Name = "btHelp";
            this.btHelp.Size = new Size(27, 27);
            this.btHelp.TabIndex = 60;
            this.btHelp.UseVisualStyleBackColor = true;
            this.btHelp.Click += new EventHandler(this.btHelp_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = AnchorStyles.Right;
            this.btCancel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btCancel.ForeColor = SystemColors.ControlText;
            this.btCancel.Location = new Point(510, 11);
            this.btCancel.Margin = new Padding(3, 3, 15, 3);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(75, 23);
            this.btCancel.TabIndex = 50;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // llViewCommunityItems
            // 
            this.llViewCommunityItems.ActiveLinkColor = Color.FromArgb(0, 102, 204);
            this.llViewCommunityItems.Anchor = AnchorStyles.Left;
            this.llViewCommunityItems.AutoSize = true;
            this.llViewCommunityItems.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.llViewCommunityItems.LinkColor = Color.FromArgb(0, 102, 204);
            this.llViewCommunityItems.Location = new Point(60, 15);
            this.llViewCommunityItems.Margin = new Padding(5, 60, 5, 10);
            this.llViewCommunityItems.Name = "llViewCommunityItems";
            this.llViewCommunityItems.Size = new Size(163, 15);
            this.llViewCommunityItems.TabIndex = 70;
            this.llViewCommunityItems.TabStop = true;
            this.llViewCommunityItems.Text = "View community suggestions";
            this.llViewCommunityItems.Visible = false;
            this.llViewCommunityItems.VisitedLinkColor = Color.FromArgb(0, 102, 204);
            // 
            // lvOpenWithApplications
            // 
            this.lvOpenWithApplications.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvOpenWithApplications.Columns.AddRange(new ColumnHeader[] { this.chProgramName, this.chVerbSource });
            this.lvOpenWithApplications.Enabled = false;
            this.lvOpenWithApplications.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lvOpenWithApplications.ForeColor = SystemColors.ControlText;
            this.lvOpenWithApplications.FullRowSelect = true;
            this.lvOpenWithApplications.HideSelection = false;
            this.lvOpenWithApplications.Items.AddRange(new ListViewItem[] { listViewItem1, listViewItem2 });
            this.lvOpenWithApplications.Location = new Point(63, 56);
            this.lvOpenWithApplications.Margin = new Padding(3, 5, 60, 3);
            this.lvOpenWithApplications.MultiSelect = false;
            this.lvOpenWithApplications.Name = "lvOpenWithApplications";
            this.lvOpenWithApplications.Size = new Size(477, 185);
            this.lvOpenWithApplications.TabIndex = 10;
            this.lvOpenWithApplications.UseCompatibleStateImageBehavior = false;
            this.lvOpenWithApplications.View = View.Details;
            this.lvOpenWithApplications.SelectedIndexChanged += new EventHandler(this.lvOpenWithApplications_SelectedIndexChanged);
            // 
            // chProgramName
            // 
            this.chProgramName.Text = "Program";
            this.chProgramName.Width = 285;
            // 
            // chVerbSource
            // 
            this.chVerbSource.Text = "Scope";
            this.chVerbSource.Width = 175;
            // 
            // OpenWithPage
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.CancelPanel);
            this.Controls.Add(this.lbNoPrograms);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.lvOpenWithApplications);
            this.Controls.Add(this.btAdd);
            this.Controls.Add(this.lbMainInstructions);
            this.Name = "OpenWithPage";
            this.Size = new Size(600, 370);
            this.cmsSaveAs.ResumeLayout(false);
            this.CancelPanel.ResumeLayout(false);
            this.CancelPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
