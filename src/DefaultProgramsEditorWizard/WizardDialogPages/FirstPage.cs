/*
 * Opening menu of the wizard: it fills the host dialog and offers three command-link buttons, an
 * options button and a backup link. Each click builds a fresh page with the same host and passes
 * it to SwitchToPage, while Close ends the dialog with Cancel. On Windows releases below major
 * version 6, such as XP, the autoplay and default-program buttons are disabled with a note.
 */
using DefaultProgramsEditorWizard.WizardDialogPages.Autoplay;
using DefaultProgramsEditorWizard.WizardDialogPages.DefaultPrograms;
using DefaultProgramsEditorWizard.WizardDialogPages.FileType;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DefaultProgramsEditorWizard.WizardDialogPages
{
    public class FirstPage : UserControl
    {
        /// <summary>
        /// Host dialog handed to every page created here; all navigation and closing go through it.
        /// </summary>
        private Aero.Wizard.WizardDialog Wizard;
        private IContainer components;
        private Aero.Wizard.PageCancelPanel CancelPanel;
        private Button btCancel;
        public Label lbMainInstructions;
        public Aero.Controls.CommandLinkButton clbFileTypeSettings;
        private Button btOptions;
        public Aero.Controls.CommandLinkButton clbAutoplaySettings;
        public Aero.Controls.CommandLinkButton clbDefaultProgramsSettings;
        private Aero.Controls.LinkLabel llBackup;

        public FirstPage(Aero.Wizard.WizardDialog HostWizard)
        {
            Wizard = HostWizard;
            InitializeComponent();
            Dock = DockStyle.Fill;

            if (Environment.OSVersion.Version.Major < 6)
            {
                clbAutoplaySettings.Enabled = false;
                clbAutoplaySettings.Note = "This feature is not available on Windows XP";
                clbDefaultProgramsSettings.Enabled = false;
                clbDefaultProgramsSettings.Note = "This feature is not available on Windows XP";
            }
        }

        private void clbFileTypeSettings_Click(object sender, EventArgs e)
        {
            // A new page instance is built on every click, so nothing from an earlier visit is
            // reused.
            Wizard.SwitchToPage(new FileTypeFirstPage(Wizard));
        }

        private void clbDefaultProgramsSettings_Click(object sender, EventArgs e)
        {
            Wizard.SwitchToPage(new DefaultProgramsSelectionPage(Wizard));
        }

        private void clbAutoplaySettings_Click(object sender, EventArgs e)
        {
            Wizard.SwitchToPage(new AutoplayMediaSelectionPage(Wizard));
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            Wizard.Close(DialogResult.Cancel);
        }

        private void btOptions_Click(object sender, EventArgs e)
        {
            Wizard.SwitchToPage(new OptionsPage(Wizard));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The border is drawn only without visual styles, and it stops above the bottom cancel
            // panel: at the designer size of 600x370 with a 45-pixel panel, the rectangle is
            // 0,0,599,324.
            if (!Application.RenderWithVisualStyles)
            {
                using (Pen Border = new Pen(SystemColors.ControlDark, 1))
                    e.Graphics.DrawRectangle(Border, 0, 0, Width - 1, Height - CancelPanel.Height - 1);
            }
            base.OnPaint(e);
        }

        private void llBackup_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Wizard.SwitchToPage(new BackupPage(Wizard));
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit Dispose, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is designed at 96 DPI and scaled by DPI; CancelPanel is docked at the bottom, and
        /// OnPaint subtracts its height.
        /// </summary>
        private void InitializeComponent()
        {
            lbMainInstructions = new Label();
            llBackup = new Aero.Controls.LinkLabel();
            CancelPanel = new Aero.Wizard.PageCancelPanel();
            btOptions = new Button();
            btCancel = new Button();
            clbDefaultProgramsSettings = new Aero.Controls.CommandLinkButton();
            clbAutoplaySettings = new Aero.Controls.CommandLinkButton();
            clbFileTypeSettings = new Aero.Controls.CommandLinkButton();
            CancelPanel.SuspendLayout();
            SuspendLayout();
            //
            // lbMainInstructions
            //
            lbMainInstructions.AutoSize = true;
            lbMainInstructions.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbMainInstructions.ForeColor = Color.FromArgb(0, 51, 153);
            lbMainInstructions.Location = new Point(40, 10);
            lbMainInstructions.Margin = new Padding(40, 10, 3, 20);
            lbMainInstructions.Name = "lbMainInstructions";
            lbMainInstructions.Size = new Size(272, 21);
            lbMainInstructions.TabIndex = 59;
            lbMainInstructions.Text = "Which settings would you like to edit?";
            //
            // llBackup
            //
            llBackup.ActiveLinkColor = Color.FromArgb(0, 102, 204);
            llBackup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            llBackup.AutoSize = true;
            llBackup.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            llBackup.LinkColor = Color.FromArgb(0, 102, 204);
            llBackup.Location = new Point(41, 297);
            llBackup.Margin = new Padding(5);
            llBackup.Name = "llBackup";
            llBackup.Size = new Size(245, 15);
            llBackup.TabIndex = 40;
            llBackup.TabStop = true;
            llBackup.Text = "Create or restore a backup of registry settings";
            llBackup.VisitedLinkColor = Color.FromArgb(0, 102, 204);
            llBackup.LinkClicked += new LinkLabelLinkClickedEventHandler(llBackup_LinkClicked);
            //
            // CancelPanel
            //
            CancelPanel.BackColor = SystemColors.Control;
            CancelPanel.Controls.Add(btOptions);
            CancelPanel.Controls.Add(btCancel);
            CancelPanel.Dock = DockStyle.Bottom;
            CancelPanel.Location = new Point(0, 325);
            CancelPanel.Name = "CancelPanel";
            CancelPanel.ShowAccentLine = true;
            CancelPanel.Size = new Size(600, 45);
            CancelPanel.TabIndex = 40;
            //
            // btOptions
            //
            btOptions.Anchor = AnchorStyles.Left;
            btOptions.Image = DefaultProgramsEditorWizard.Properties.Resources.gear_19x19;
            btOptions.Location = new Point(12, 9);
            btOptions.Margin = new Padding(12, 12, 3, 3);
            btOptions.Name = "btOptions";
            btOptions.Size = new Size(27, 27);
            btOptions.TabIndex = 50;
            btOptions.UseVisualStyleBackColor = true;
            btOptions.Click += new EventHandler(btOptions_Click);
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
            btCancel.TabIndex = 60;
            btCancel.Text = "Close";
            btCancel.UseVisualStyleBackColor = true;
            btCancel.Click += new EventHandler(btCancel_Click);
            //
            // clbDefaultProgramsSettings
            //
            clbDefaultProgramsSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            clbDefaultProgramsSettings.FlatStyle = FlatStyle.System;
            clbDefaultProgramsSettings.ForeColor = SystemColors.GrayText;
            clbDefaultProgramsSettings.Location = new Point(44, 206);
            clbDefaultProgramsSettings.Name = "clbDefaultProgramsSettings";
            clbDefaultProgramsSettings.Note = "Add or remove registered default programs and change their assigned types";
            clbDefaultProgramsSettings.Size = new Size(480, 70);
            clbDefaultProgramsSettings.TabIndex = 30;
            clbDefaultProgramsSettings.Text = "Default Programs Settings";
            clbDefaultProgramsSettings.UseVisualStyleBackColor = true;
            clbDefaultProgramsSettings.Click += new EventHandler(clbDefaultProgramsSettings_Click);
            //
            // clbAutoplaySettings
            //
            clbAutoplaySettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            clbAutoplaySettings.FlatStyle = FlatStyle.System;
            clbAutoplaySettings.ForeColor = SystemColors.GrayText;
            clbAutoplaySettings.Location = new Point(44, 130);
            clbAutoplaySettings.Name = "clbAutoplaySettings";
            clbAutoplaySettings.Note = "Add, edit, or remove autoplay handlers";
            clbAutoplaySettings.Size = new Size(480, 70);
            clbAutoplaySettings.TabIndex = 20;
            clbAutoplaySettings.Text = "Autoplay Settings";
            clbAutoplaySettings.UseVisualStyleBackColor = true;
            clbAutoplaySettings.Click += new EventHandler(clbAutoplaySettings_Click);
            //
            // clbFileTypeSettings
            //
            clbFileTypeSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            clbFileTypeSettings.FlatStyle = FlatStyle.System;
            clbFileTypeSettings.ForeColor = SystemColors.GrayText;
            clbFileTypeSettings.Location = new Point(44, 54);
            clbFileTypeSettings.Name = "clbFileTypeSettings";
            clbFileTypeSettings.Note = "Edit the default program, context menu, description, and icon of file types";
            clbFileTypeSettings.Size = new Size(480, 70);
            clbFileTypeSettings.TabIndex = 10;
            clbFileTypeSettings.Text = "File Type Settings";
            clbFileTypeSettings.UseVisualStyleBackColor = true;
            clbFileTypeSettings.Click += new EventHandler(clbFileTypeSettings_Click);
            //
            // FirstPage
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(llBackup);
            Controls.Add(CancelPanel);
            Controls.Add(lbMainInstructions);
            Controls.Add(clbDefaultProgramsSettings);
            Controls.Add(clbAutoplaySettings);
            Controls.Add(clbFileTypeSettings);
            Name = "FirstPage";
            Size = new Size(600, 370);
            CancelPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
