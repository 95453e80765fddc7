/*
 * A wizard page that creates a new file type ProgID at the user registry location, gives it the
 * typed description and chosen icon, and associates the selected extension with it. The ProgID
 * name starts as a generated one built from the extension and is restored whenever the auto
 * checkbox is rechecked. Saving either writes directly through the association manager or builds
 * the same changes as text and writes them to a chosen .reg file. Both routes read the same fields
 * and end on a success page.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Aero.Wizard;
using DefaultProgramsEditorWizard.Properties;
using FileAssociationLibrary;

namespace DefaultProgramsEditorWizard.WizardDialogPages.FileType
{
    public class AddFileTypePage : UserControl
    {
        private WizardDialog Wizard;
        ExtensionInfo SelectedExtension;
        /// <summary>
        /// Computed once from the extension minus its first character, so ".xyz" yields
        /// "xyz_auto_file" before EnsureValidKeyName checks it against both System and User
        /// locations.
        /// </summary>
        string SafeNewProgIDName;
        /// <summary>
        /// Stays null until an icon is chosen; a dialog result with IconFile "app.dll" and Index 3
        /// is stored as "app.dll,3", and both save routes pass this value as the ProgID icon.
        /// </summary>
        string IconResourcePath;
        private IContainer components;
        private Label lbIcon;
        private Button btSelectIcon;
        private PictureBox pbIcon;
        private TextBox tbDescription;
        private Label lbDescription;
        private PageCancelPanel CancelPanel;
        private Button btHelp;
        private Button btSave;
        private Button btCancel;
        private TextBox tbNewProgID;
        private Label lbNewProgID;
        public Label lbMainInstructions;
        private CheckBox cbUseAutoProgID;
        private Aero.Controls.SplitButton sbSave;
        private ContextMenuStrip cmsSaveAs;
        private ToolStripMenuItem tsmiRegistry;
        private ToolStripMenuItem tsmiRegFile;
        FileAssociationManager AssocManager = new FileAssociationManager();

        public AddFileTypePage(WizardDialog HostWizard, ExtensionInfo SelectedExtension)
        {
            Wizard = HostWizard;
            this.SelectedExtension = SelectedExtension;
            InitializeComponent();
            //
            //SafeNewProgIDName wont change if cbUseAutoProgID later gets unchecked
            //
            SafeNewProgIDName = FileAssociationManager.EnsureValidKeyName(
                new RegistryLocation[] { RegistryLocation.System, RegistryLocation.User },
                this.SelectedExtension.Extension.Substring(1) + "_auto_file");
            //
            //allow user to specify own progID name if they want in the ui designer
            if (cbUseAutoProgID.Checked) {tbNewProgID.Text = SafeNewProgIDName;}
        }

        #region event handling
        private void cbUseAutoProgID_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking only enables editing and keeps the current text; rechecking overwrites
            // any typed name with the generated one.
            if (cbUseAutoProgID.Checked)
            {
                tbNewProgID.Enabled = false;
                tbNewProgID.Text = SafeNewProgIDName;
            }
            else
            {
                tbNewProgID.Enabled = true;
            }
        }

        private void btSelectIcon_Click(object sender, EventArgs e)
        {
            // The current path is passed so the dialog can start from the previous choice; an
            // invalid result leaves both the path and the shown image unchanged.
            Helper.IconInfo NewIconInfo = Helper.ShowIconDialog(this.Handle,IconResourcePath);
            if (NewIconInfo.Valid)
            {
                IconResourcePath = NewIconInfo.IconFile + "," + NewIconInfo.Index;
                pbIcon.Image = Helper.LoadIcon(IconResourcePath);
            }
        }

        private void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Only null or empty text is rejected; any other name goes to CreateProgID exactly
                // as typed.
                if (string.IsNullOrEmpty(tbNewProgID.Text))
                    {MessageBox.Show(this, "File Type ProgID must not be blank.", "Add File Type", MessageBoxButtons.OK, MessageBoxIcon.Warning); return;}
                //
                ProgID progID = new ProgID(FileAssociationManager.LocationToKey(RegistryLocation.User, true),
                    tbNewProgID.Text, false) { Name = new FileTypeDescription() { Description = tbDescription.Text },
                    Icon = new IconInfo() { ResourcePath = IconResourcePath } };
                // The ProgID is created before the extension's user-level association is changed
                // to point at it.
                AssocManager.CreateProgID(progID);
                AssocManager.ChangeProgID(SelectedExtension, RegistryLocation.User, progID);
                Wizard.SwitchToPage(new SuccessPage(Wizard,
                    $"The file type \"{progID}\" has been created and associated with \"{SelectedExtension.Extension}\" files."));
            }
            catch (Exception ex)
            {
                // A failure in either registry call ends here, and the message points the user to
                // the .reg menu item instead.
                System.Diagnostics.Trace.WriteLine("*AddFileTypePage Exception: " + ex.ToString());
                MessageBox.Show(this, "An error occurred when attempting to save your changes to the registry.\n\nTry saving these changes to a .reg file, then merging that into the registry manually.",
                    "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btHelp_Click(object sender, EventArgs e)
        {
            Helper.RemoteHelp("AddFileTypePage");
        }
        #endregion //event handling

        private void tsmiRegFile_Click(object sender, EventArgs e)
        {
            SaveToReg();
        }

        #region action helpers
        private void SaveToReg()
        {
            // The export text starts from ExportAction's lines joined with CRLF; the two ref calls
            // below receive this text and leave the final file content in it. LocationToKey gets
            // false here and true in btSave_Click.
            string export = string.Join("\r\n", FileAssociationManager.ExportAction());
            ProgID progID = new ProgID(FileAssociationManager.LocationToKey(RegistryLocation.User, false), tbNewProgID.Text, false)
                { Name = new FileTypeDescription() { Description = tbDescription.Text },
                  Icon = new IconInfo() { ResourcePath = IconResourcePath } };
            AssocManager.CreateProgID(progID, ref export);
            AssocManager.ChangeProgID(SelectedExtension, RegistryLocation.User, progID, ref export);
            //
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "Registry Key files (*.reg)|*.reg|Text files (*.txt)|*.txt|All files (*.*)|*.*";
                // If the dialog is cancelled, nothing is written, the page stays open and the
                // built text is dropped.
                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    File.WriteAllText(sfd.FileName, export);
                    // Logging the export as Base64 of its UTF-8 bytes keeps the multi-line text on
                    // a single trace line.
                    Trace.WriteLine("Exported .reg file: " + Convert.ToBase64String(Encoding.UTF8.GetBytes(export)));
                    Wizard.SwitchToPage(new SuccessPage(Wizard,
                        $"The creation of \"{progID}\" and its association with \"{SelectedExtension.Extension}\" files has been saved,",
                        sfd.FileName));
                }
            }
        }
        #endregion //action helpers

        /// <summary>
        /// Returns to the previous wizard page and passes the click's sender and args through.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e) => Wizard.GoBack(sender, e);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.lbIcon = new Label();
            this.btSelectIcon = new Button();
            this.pbIcon = new PictureBox();
            this.tbDescription = new TextBox();
            this.lbDescription = new Label();
            this.cmsSaveAs = new ContextMenuStrip(this.components);
            this.tsmiRegistry = new ToolStripMenuItem();
            this.tsmiRegFile = new ToolStripMenuItem();
            this.tbNewProgID = new TextBox();
            this.lbNewProgID = new Label();
            this.lbMainInstructions = new Label();
            this.cbUseAutoProgID = new CheckBox();
            this.CancelPanel = new PageCancelPanel();
            this.btHelp = new Button();
            this.btSave = new Button();
            this.btCancel = new Button();
            this.sbSave = new Aero.Controls.SplitButton(this.components);
            ((ISupportInitialize)(this.pbIcon)).BeginInit();
            this.cmsSaveAs.SuspendLayout();
            this.CancelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbIcon
            // 
            this.lbIcon.AutoSize = true;
            this.lbIcon.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbIcon.ForeColor = SystemColors.ControlText;
            this.lbIcon.Location = new Point(122, 155);
            this.lbIcon.Margin = new Padding(60, 20, 3, 0);
            this.lbIcon.Name = "lbIcon";
            this.lbIcon.Size = new Size(33, 15);
            this.lbIcon.TabIndex = 99;
            this.lbIcon.Text = "Icon:";
            // 
            // btSelectIcon
            // 
            this.btSelectIcon.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btSelectIcon.ForeColor = SystemColors.ControlText;
            this.btSelectIcon.Location = new Point(201, 155);
            this.btSelectIcon.Name = "btSelectIcon";
            this.btSelectIcon.Size = new Size(78, 23);
            this.btSelectIcon.TabIndex = 40;
            this.btSelectIcon.Text = "Browse...";
            this.btSelectIcon.UseVisualStyleBackColor = true;
            this.btSelectIcon.Click += new EventHandler(this.btSelectIcon_Click);
            // 
            // pbIcon
            // 
            this.pbIcon.Location = new Point(163, 155);
            this.pbIcon.Margin = new Padding(80, 3, 3, 3);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new Size(32, 32);
            this.pbIcon.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pbIcon.TabIndex = 97;
            this.pbIcon.TabStop = false;
            // 
            // tbDescription
            // 
            this.tbDescription.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tbDescription.Location = new Point(163, 117);
            this.tbDescription.Margin = new Padding(5);
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.Size = new Size(275, 23);
            this.tbDescription.TabIndex = 30;
            // 
            // lbDescription
            // 
            this.lbDescription.AutoSize = true;
            this.lbDescription.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbDescription.ForeColor = SystemColors.ControlText;
            this.lbDescription.Location = new Point(85, 120);
            this.lbDescription.Margin = new Padding(60, 20, 3, 0);
            this.lbDescription.Name = "lbDescription";
            this.lbDescription.Size = new Size(70, 15);
            this.lbDescription.TabIndex = 96;
            this.lbDescription.Text = "Description:";
            // 
            // cmsSaveAs
            // 
            this.cmsSaveAs.Items.AddRange(new ToolStripItem[] {
            this.tsmiRegistry,
            this.tsmiRegFile});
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
            // tbNewProgID
            // 
            this.tbNewProgID.Enabled = false;
            this.tbNewProgID.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tbNewProgID.Location = new Point(163, 48);
            this.tbNewProgID.Margin = new Padding(5);
            this.tbNewProgID.Name = "tbNewProgID";
            this.tbNewProgID.Size = new Size(275, 23);
            this.tbNewProgID.TabIndex = 10;
            // 
            // lbNewProgID
            // 
            this.lbNewProgID.AutoSize = true;
            this.lbNewProgID.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbNewProgID.ForeColor = SystemColors.ControlText;
            this.lbNewProgID.Location = new Point(59, 51);
            this.lbNewProgID.Margin = new Padding(60, 0, 60, 0);
            this.lbNewProgID.Name = "lbNewProgID";
            this.lbNewProgID.Size = new Size(96, 15);
            this.lbNewProgID.TabIndex = 93;
            this.lbNewProgID.Text = "File Type ProgID:";
            // 
            // lbMainInstructions
            // 
            this.lbMainInstructions.AutoSize = true;
            this.lbMainInstructions.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbMainInstructions.ForeColor = Color.FromArgb(0, 51, 153);
            this.lbMainInstructions.Location = new Point(40, 10);
            this.lbMainInstructions.Margin = new Padding(40, 10, 3, 20);
            this.lbMainInstructions.Name = "lbMainInstructions";
            this.lbMainInstructions.Size = new Size(187, 21);
            this.lbMainInstructions.TabIndex = 92;
            this.lbMainInstructions.Text = "Enter new file type details";
            // 
            // cbUseAutoProgID
            // 
            this.cbUseAutoProgID.AutoSize = true;
            this.cbUseAutoProgID.Checked = true;
            this.cbUseAutoProgID.CheckState = CheckState.Checked;
            this.cbUseAutoProgID.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cbUseAutoProgID.Location = new Point(163, 79);
            this.cbUseAutoProgID.Name = "cbUseAutoProgID";
            this.cbUseAutoProgID.Size = new Size(264, 19);
            this.cbUseAutoProgID.TabIndex = 20;
            this.cbUseAutoProgID.Text = "Use auto-generated ProgID (reccommended)";
            this.cbUseAutoProgID.UseVisualStyleBackColor = true;
            this.cbUseAutoProgID.CheckedChanged += new EventHandler(this.cbUseAutoProgID_CheckedChanged);
            // 
            // CancelPanel
            // 
            this.CancelPanel.BackColor = SystemColors.Control;
            this.CancelPanel.Controls.Add(this.sbSave);
            this.CancelPanel.Controls.Add(this.btHelp);
            this.CancelPanel.Controls.Add(this.btSave);
            this.CancelPanel.Controls.Add(this.btCancel);
            this.CancelPanel.Dock = DockStyle.Bottom;
            this.CancelPanel.Location = new Point(0, 325);
            this.CancelPanel.Name = "CancelPanel";
            this.CancelPanel.ShowAccentLine = true;
            this.CancelPanel.Size = new Size(600, 45);
            this.CancelPanel.TabIndex = 95;
            // 
            // btHelp
            // 
            this.btHelp.Anchor = AnchorStyles.Left;
            this.btHelp.ForeColor = SystemColors.ControlText;
            this.btHelp.Image = Resources.help_19x19;
            this.btHelp.Location = new Point(12, 9);
            this.btHelp.Margin = new Padding(12, 12, 3, 3);
            this.btHelp.Name = "btHelp";
            this.btHelp.Size = new Size(27, 27);
            this.btHelp.TabIndex = 80;
            this.btHelp.UseVisualStyleBackColor = true;
            this.btHelp.Click += new EventHandler(this.btHelp_Click);
            // 
            // btSave
            // 
            this.btSave.Anchor = AnchorStyles.Right;
            this.btSave.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btSave.ForeColor = SystemColors.ControlText;
            this.btSave.Location = new Point(266, 11);
            this.btSave.Name = "btSave";
            this.btSave.Size = new Size(112, 23);
            this.btSave.TabIndex = 50;
            this.btSave.Text = "Save File Type";
            this.btSave.UseVisualStyleBackColor = true;
            this.btSave.Visible = false;
            this.btSave.Click += new EventHandler(this.btSave_Click);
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
            this.btCancel.TabIndex = 70;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // sbSave
            // 
            this.sbSave.Anchor = AnchorStyles.Right;
            this.sbSave.ContextMenuStrip = this.cmsSaveAs;
            this.sbSave.DropDownMenu = this.cmsSaveAs;
            this.sbSave.Font = new Font("Segoe UI", 9F);
            this.sbSave.Location = new Point(384, 11);
            this.sbSave.Name = "sbSave";
            this.sbSave.Size = new Size(120, 23);
            this.sbSave.TabIndex = 60;
            this.sbSave.Text = "Save File Type   ";
            this.sbSave.UseVisualStyleBackColor = true;
            this.sbSave.Click += new EventHandler(this.btSave_Click);
            // 
            // AddFileTypePage
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.cbUseAutoProgID);
            this.Controls.Add(this.lbIcon);
            this.Controls.Add(this.btSelectIcon);
            this.Controls.Add(this.pbIcon);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.lbDescription);
            this.Controls.Add(this.CancelPanel);
            this.Controls.Add(this.tbNewProgID);
            this.Controls.Add(this.lbNewProgID);
            this.Controls.Add(this.lbMainInstructions);
            this.Name = "AddFileTypePage";
            this.Size = new Size(600, 370);
            ((ISupportInitialize)(this.pbIcon)).EndInit();
            this.cmsSaveAs.ResumeLayout(false);
            this.CancelPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
