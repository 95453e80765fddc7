/*
 * Lists each file extension that the selected registered application declares as a capability,
 * with its description and current default program, and lets the user choose which of them the
 * application should control. The list is rebuilt whenever the wizard shows this page, and each
 * row's image key ("checked", "mixed" or "unchecked") holds that row's state. Saving compares
 * those keys with the application's Controlled list. It either applies the differences to the
 * registry through FileAssociationManager or writes them into exported text saved as a file, and
 * then moves to a success page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Aero.Controls;
using Aero.Wizard;
using FileAssociationLibrary;

namespace DefaultProgramsEditorWizard.Wizard_Dialog_Pages.Default_Programs
{
    public class DefaultProgramsCapabilitiesPage : UserControl
    {
        private IContainer components;
        private Panel CancelPanel;
        private Button btHelp;
        private Button btCancel;
        public Label lbMainInstructions;
        private MixedStateListView lvCapabilities;
        private ColumnHeader chExtension;
        private ColumnHeader chDescription;
        private ColumnHeader chCurrentDefault;
        private SplitButton sbSave;
        private ContextMenuStrip cmsSaveAs;
        private ToolStripMenuItem tsmiRegistry;
        private ToolStripMenuItem tsmiRegFile;
        private Label lbNoExts;
        private CheckBox cbSelectAll;

        private WizardDialog Wizard;
        /// <summary>
        /// Replaced each time the page is shown by a freshly loaded copy, so both save paths
        /// compare against Controlled and ProgIDs as they were when the list was built.
        /// </summary>
        private RegisteredApplication SelectedApplication;

        /// <summary>
        /// Shared by list building and both save paths.
        /// </summary>
        private FileAssociationManager AssocManager = new FileAssociationManager();

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.CancelPanel = new Panel();
            this.cmsSaveAs = new ContextMenuStrip(this.components);
            this.tsmiRegistry = new ToolStripMenuItem();
            this.tsmiRegFile = new ToolStripMenuItem();
            this.btHelp = new Button();
            this.btCancel = new Button();
            this.lbMainInstructions = new Label();
            this.lbNoExts = new Label();
            this.cbSelectAll = new CheckBox();
            this.sbSave = new SplitButton(this.components);
            this.lvCapabilities = new MixedStateListView();
            this.chExtension = new ColumnHeader();
            this.chDescription = new ColumnHeader();
            this.chCurrentDefault = new ColumnHeader();
            this.CancelPanel.SuspendLayout();
            this.cmsSaveAs.SuspendLayout();
            this.SuspendLayout();
            // 
            // CancelPanel
            // 
            this.CancelPanel.BackColor = SystemColors.Control;
            this.CancelPanel.Controls.Add(this.sbSave);
            this.CancelPanel.Controls.Add(this.btHelp);
            this.CancelPanel.Controls.Add(this.btCancel);
            this.CancelPanel.Dock = DockStyle.Bottom;
            this.CancelPanel.Location = new Point(0, 320);
            this.CancelPanel.Name = "CancelPanel";
            this.CancelPanel.Size = new Size(600, 50);
            this.CancelPanel.TabIndex = 61;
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
            // btHelp
            // 
            this.btHelp.ForeColor = SystemColors.ControlText;
            this.btHelp.Image = global::DefaultProgramsEditorWizard.Properties.Resources.help_19x19;
            this.btHelp.Location = new Point(12, 12);
            this.btHelp.Margin = new Padding(12, 12, 3, 3);
            this.btHelp.Name = "btHelp";
            this.btHelp.Size = new Size(27, 27);
            this.btHelp.TabIndex = 6;
            this.btHelp.UseVisualStyleBackColor = true;
            this.btHelp.Click += new EventHandler(this.btHelp_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btCancel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btCancel.ForeColor = SystemColors.ControlText;
            this.btCancel.Location = new Point(510, 14);
            this.btCancel.Margin = new Padding(3, 3, 15, 3);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new Size(75, 23);
            this.btCancel.TabIndex = 0;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // lbMainInstructions
            // 
            this.lbMainInstructions.AutoSize = true;
            this.lbMainInstructions.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbMainInstructions.ForeColor = Color.FromArgb(0, 51, 153);
            this.lbMainInstructions.Location = new Point(40, 10);
            this.lbMainInstructions.Margin = new Padding(40, 10, 3, 20);
            this.lbMainInstructions.Name = "lbMainInstructions";
            this.lbMainInstructions.Size = new Size(343, 21);
            this.lbMainInstructions.TabIndex = 62;
            this.lbMainInstructions.Text = "Choose which extensions are associated with {0}";
            // 
            // lbNoExts
            // 
            this.lbNoExts.AutoSize = true;
            this.lbNoExts.BackColor = SystemColors.Control;
            this.lbNoExts.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbNoExts.ForeColor = SystemColors.ControlText;
            this.lbNoExts.Location = new Point(163, 122);
            this.lbNoExts.Margin = new Padding(60, 0, 3, 0);
            this.lbNoExts.Name = "lbNoExts";
            this.lbNoExts.Size = new Size(297, 15);
            this.lbNoExts.TabIndex = 78;
            this.lbNoExts.Text = "There are no registered file extensions for this program.";
            this.lbNoExts.Visible = false;
            // 
            // cbSelectAll
            // 
            this.cbSelectAll.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cbSelectAll.AutoSize = true;
            this.cbSelectAll.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cbSelectAll.Location = new Point(50, 295);
            this.cbSelectAll.Name = "cbSelectAll";
            this.cbSelectAll.Size = new Size(74, 19);
            this.cbSelectAll.TabIndex = 79;
            this.cbSelectAll.Text = "Select All";
            this.cbSelectAll.UseVisualStyleBackColor = true;
            this.cbSelectAll.CheckedChanged += new EventHandler(this.cbSelectAll_CheckedChanged);
            // 
            // sbSave
            // 
            this.sbSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.sbSave.ContextMenuStrip = this.cmsSaveAs;
            this.sbSave.DropDownMenu = this.cmsSaveAs;
            this.sbSave.Font = new Font("Segoe UI", 9F);
            this.sbSave.Location = new Point(341, 14);
            this.sbSave.Name = "sbSave";
            this.sbSave.Size = new Size(163, 23);
            this.sbSave.TabIndex = 8;
            this.sbSave.Text = "Save Default Programs   ";
            this.sbSave.UseVisualStyleBackColor = true;
            this.sbSave.Click += new EventHandler(this.btSave_Click);
            // 
            // lvCapabilities
            // 
            this.lvCapabilities.AllowColumnReorder = true;
            this.lvCapabilities.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvCapabilities.Columns.AddRange(new ColumnHeader[] {
            this.chExtension,
            this.chDescription,
            this.chCurrentDefault});
            this.lvCapabilities.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lvCapabilities.FullRowSelect = true;
            this.lvCapabilities.HideSelection = false;
            this.lvCapabilities.Location = new Point(44, 63);
            this.lvCapabilities.Margin = new Padding(2, 2, 40, 30);
            this.lvCapabilities.MultiSelect = false;
            this.lvCapabilities.Name = "lvCapabilities";
            this.lvCapabilities.ShowGroups = false;
            this.lvCapabilities.Size = new Size(516, 224);
            this.lvCapabilities.TabIndex = 63;
            this.lvCapabilities.UseCompatibleStateImageBehavior = false;
            this.lvCapabilities.View = View.Details;
            // 
            // chExtension
            // 
            this.chExtension.Text = "Extension";
            this.chExtension.Width = 80;
            // 
            // chDescription
            // 
            this.chDescription.Text = "Description";
            this.chDescription.Width = 210;
            // 
            // chCurrentDefault
            // 
            this.chCurrentDefault.Text = "Current Default";
            this.chCurrentDefault.Width = 200;
            // 
            // DefaultProgramsCapabilitiesPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.CancelPanel);
            this.Controls.Add(this.cbSelectAll);
            this.Controls.Add(this.lbNoExts);
            this.Controls.Add(this.lvCapabilities);
            this.Controls.Add(this.lbMainInstructions);
            this.Name = "DefaultProgramsCapabilitiesPage";
            this.Size = new Size(600, 370);
            this.CancelPanel.ResumeLayout(false);
            this.cmsSaveAs.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public DefaultProgramsCapabilitiesPage(WizardDialog HostWizard, RegisteredApplication SelectedApplication)
        {
            Wizard = HostWizard;
            this.SelectedApplication = SelectedApplication;

            InitializeComponent();
            // The designer text holds a {0} placeholder, but it is overwritten by concatenation
            // here rather than formatted.
            lbMainInstructions.Text = "Choose which extensions are associated with " + SelectedApplication.DisplayName;

            // The list is filled from this handler, not in the constructor, so it reflects the
            // registry each time the page appears.
            Wizard.DialogContentChanged += new WizardDialog.DialogContentChangedDelegate(Wizard_DialogContentChanged);
        }

        //   --=== EVENT HANDLERS ===--   //

        private void Wizard_DialogContentChanged(Control NowVisible)
        {
            // The wizard raises this for every page change, so work is done only when this page is
            // the one becoming visible.
            if(NowVisible.Equals(this))
            {
                lvCapabilities.Items.Clear();

                // Re-reads the registered applications and matches on RegPath, so changes saved
                // earlier in the wizard are picked up.
                SelectedApplication = new FileAssociationManager().GetRegisteredApplications().Find(delegate(RegisteredApplication App) { return App.RegPath == SelectedApplication.RegPath; });
                SelectedApplication.Capabilities.Sort();

                foreach(string Extension in SelectedApplication.Capabilities)
                {
                    ExtensionInfo Info = AssocManager.GetExtensionInfo(Extension);

                    string Command = string.Empty;

                    // The Current Default column is chosen in order: no default verb gives "None";
                    // a default verb with a command gives that program's friendly name; an
                    // extension ProgID equal (ignoring case) to this application's ProgID for the
                    // extension gives the application's display name; otherwise the "open" verb's
                    // program, or "None".
                    if(Info.ContextMenuVerbs.DefaultVerb == null)
                    {
                        Command = "None";
                    }
                    else if(!string.IsNullOrEmpty(Info.ContextMenuVerbs.DefaultVerb.Command))
                    {
                        Command = Helper.GetProgramFriendlyName(FileAssociationManager.CleanExePath(Info.ContextMenuVerbs.DefaultVerb.Command, false));
                    }
                    else if(Info.ProgID != null && string.Equals(Info.ProgID.KeyName, SelectedApplication.ProgIDs[Extension] as string, StringComparison.OrdinalIgnoreCase))
                    {
                        Command = SelectedApplication.DisplayName;
                    }
                    else
                    {
                        Verb OpenCommandVerb = Info.ContextMenuVerbs.Verbs.Find(delegate(Verb V) { return string.Equals(V.KeyName, "open", StringComparison.OrdinalIgnoreCase); });

                        if(OpenCommandVerb != null)
                        {
                            Command = Helper.GetProgramFriendlyName(FileAssociationManager.CleanExePath(OpenCommandVerb.Command));
                        }
                        else
                        {
                            Command = "None";
                            Trace.WriteLine("DefaultProgramsCapabilitiesPage: Could not find application name");
                        }
                    }

                    // Cells follow the column order Extension, Description, Current Default.
                    ListViewItem ListItem = new ListViewItem(new string[] { Extension, Info.DescriptionInfo.Description, Command });
                    // Naming the item by its extension lets Save and SaveToReg find the row with
                    // Items[Extension].
                    ListItem.Name = Extension;
                    // A controlled extension (case-insensitive match) shows "checked". An
                    // uncontrolled one whose ProgID equals the application's ProgID
                    // (case-sensitive here) shows "mixed". Anything else shows "unchecked". For
                    // example, ".txt" not in Controlled but with that matching ProgID becomes
                    // "mixed".
                    ListItem.ImageKey = CaseInsensitiveContains.Contains(SelectedApplication.Controlled, Extension, true) ? "checked" :
                        (Info.ProgID != null && Info.ProgID.KeyName == (string) SelectedApplication.ProgIDs[Extension]) ? "mixed" : "unchecked";

                    lvCapabilities.Items.Add(ListItem);
                }

                // With no capabilities the list stays empty, so the message is shown and every
                // action except Cancel and Help is disabled.
                if(SelectedApplication.Capabilities.Count == 0)
                {
                    lbNoExts.Visible = true;
                    lvCapabilities.Enabled = false;
                    sbSave.Enabled = false;
                    cbSelectAll.Enabled = false;
                }
            }
        }

        //   --=== BUTTONS ===--   //

        private void btSave_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void Save()
        {
            // Failures are collected so one failed extension does not stop the rest from being
            // saved.
            List<string> ExtensionsThatFailed = new List<string>();

            foreach(string Extension in SelectedApplication.Capabilities)
            {
                // Only changes are written. A controlled extension whose row is no longer
                // "checked" is revoked, and an uncontrolled one now "checked" is assumed. A
                // "mixed" row is never "checked", so it is left as it is.
                if(CaseInsensitiveContains.Contains(SelectedApplication.Controlled, Extension, true))
                {
                    if(!string.Equals(lvCapabilities.Items[Extension].ImageKey, "checked", StringComparison.OrdinalIgnoreCase))
                    {
                        if(!AssocManager.RevokeSPADControl(Extension))
                            ExtensionsThatFailed.Add(Extension);
                    }
                }
                else
                {
                    if(string.Equals(lvCapabilities.Items[Extension].ImageKey, "checked", StringComparison.OrdinalIgnoreCase))
                    {
                        if(!AssocManager.AssumeSPADControl(Extension, SelectedApplication.ProgIDs[Extension] as string))
                            ExtensionsThatFailed.Add(Extension);
                    }
                }
            }

            // The error lists each failed extension on its own line. The page still proceeds to
            // the success page afterward.
            if(ExtensionsThatFailed.Count > 0)
            {
                MessageBox.Show(this, "The default programs association for some extensions could not be saved due to a registry permissions issue. This could be a result of previous tweaks by other programs to your settings.\n\nThe affected extensions are:\n"
                    + string.Join("\n", ExtensionsThatFailed.ToArray()), "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Explorer is refreshed so the new defaults show before the success page appears.
            Helper.RefreshExplorer();
            Wizard.SwitchToPage(new DefaultProgramsSuccessPage(Wizard, SelectedApplication));
        }

        private void SaveToReg()
        {
            // Data starts as the exported lines joined with CRLF. The ref overloads below take the
            // same decisions as Save but apply them to this text instead of the registry.
            string Data = String.Join("\r\n", FileAssociationManager.ExportAction());

            foreach(string Extension in SelectedApplication.Capabilities)
            {
                if(CaseInsensitiveContains.Contains(SelectedApplication.Controlled, Extension, true))
                {
                    if(!string.Equals(lvCapabilities.Items[Extension].ImageKey, "checked", StringComparison.OrdinalIgnoreCase))
                    {
                        AssocManager.RevokeSPADControl(Extension, ref Data);
                    }
                }
                else
                {
                    if(string.Equals(lvCapabilities.Items[Extension].ImageKey, "checked", StringComparison.OrdinalIgnoreCase))
                    {
                        AssocManager.AssumeSPADControl(Extension, SelectedApplication.ProgIDs[Extension] as string, ref Data);
                    }
                }
            }

            SaveFileDialog Save = new SaveFileDialog();
            Save.Filter = "Registry Key files (*.reg)|*.reg|Text files (*.txt)|*.txt|All files (*.*)|*.*";

            // If the dialog is cancelled, nothing is written and the wizard stays on this page.
            if(Save.ShowDialog(this) == DialogResult.OK)
            {
                File.WriteAllText(Save.FileName, Data);
                Wizard.SwitchToPage(new DefaultProgramsSuccessPage(Wizard, SelectedApplication, Save.FileName));
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // Returns to the previous wizard page without writing anything.
            Wizard.GoBack(sender, e);
        }

        //   --=== DRAWING ===--   //

        protected override void OnPaint(PaintEventArgs e)
        {
            // Without visual styles, a one-pixel border is drawn around the content area, stopping
            // above CancelPanel.
            if(!System.Windows.Forms.Application.RenderWithVisualStyles)
            {
                using (Pen Border = new Pen(SystemColors.ControlDark, 1))
                    e.Graphics.DrawRectangle(Border, 0, 0, Width - 1, Height - CancelPanel.Height - 1);
            }
            base.OnPaint(e);
        }

        //   --=== MENU ITEMS ===--   //

        private void btHelp_Click(object sender, EventArgs e)
        {
            Helper.RemoteHelp("DefaultProgramsCapabilitiesPage");
        }

        private void tsmiRegFile_Click(object sender, EventArgs e)
        {
            SaveToReg();
        }

        private void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            foreach(ListViewItem Item in lvCapabilities.Items)
            {
                // Every row is overwritten, including "mixed" ones. Unchecking turns them to
                // "unchecked", which Save still leaves alone because they were never controlled.
                Item.ImageKey = cbSelectAll.Checked ? "checked" : "unchecked";
            }
        }
    }
}
