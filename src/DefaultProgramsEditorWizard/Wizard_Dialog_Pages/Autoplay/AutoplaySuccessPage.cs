/*
 * Shows the last wizard page after the autoplay settings for a chosen media format were applied or
 * saved, and decides where its OK button leads. One constructor reports a direct change. The other
 * also shows the saved file's path, with buttons to open its folder or copy the path. Both
 * constructors subscribe to the host wizard's DialogContentChanged event. Without visual styles,
 * the page draws its own border above the button panel.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using FileAssociationLibrary;
using Aero.Wizard;
using DefaultProgramsEditorWizard.WizardDialogPages;
using System.Linq;

namespace DefaultProgramsEditorWizard.Wizard_Dialog_Pages.Autoplay
{
    public class AutoplaySuccessPage : UserControl
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lbMainInstructions = new System.Windows.Forms.Label();
            this.CancelPanel = new System.Windows.Forms.Panel();
            this.btClose = new System.Windows.Forms.Button();
            this.tbFilePath = new System.Windows.Forms.TextBox();
            this.lbFilePathInfo = new System.Windows.Forms.Label();
            this.btOpenFolder = new System.Windows.Forms.Button();
            this.btCopyPath = new System.Windows.Forms.Button();
            this.CancelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbMainInstructions
            // 
            this.lbMainInstructions.AutoSize = true;
            this.lbMainInstructions.Font = new System.Drawing.Font("Segoe UI", 11.78182F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbMainInstructions.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
            this.lbMainInstructions.Location = new System.Drawing.Point(40, 10);
            this.lbMainInstructions.Margin = new System.Windows.Forms.Padding(40, 10, 3, 20);
            this.lbMainInstructions.Name = "lbMainInstructions";
            this.lbMainInstructions.Size = new System.Drawing.Size(339, 21);
            this.lbMainInstructions.TabIndex = 62;
            this.lbMainInstructions.Text = "The settings for \"{0}\" were successfully changed";
            // 
            // CancelPanel
            // 
            this.CancelPanel.BackColor = System.Drawing.SystemColors.Control;
            this.CancelPanel.Controls.Add(this.btClose);
            this.CancelPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.CancelPanel.Location = new System.Drawing.Point(0, 320);
            this.CancelPanel.Name = "CancelPanel";
            this.CancelPanel.Size = new System.Drawing.Size(600, 50);
            this.CancelPanel.TabIndex = 61;
            // 
            // btClose
            // 
            this.btClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btClose.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btClose.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btClose.Location = new System.Drawing.Point(510, 14);
            this.btClose.Margin = new System.Windows.Forms.Padding(3, 3, 15, 3);
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(75, 23);
            this.btClose.TabIndex = 0;
            this.btClose.Text = "OK";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // tbFilePath
            // 
            this.tbFilePath.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbFilePath.Location = new System.Drawing.Point(60, 69);
            this.tbFilePath.Name = "tbFilePath";
            this.tbFilePath.ReadOnly = true;
            this.tbFilePath.Size = new System.Drawing.Size(439, 23);
            this.tbFilePath.TabIndex = 64;
            this.tbFilePath.Visible = false;
            // 
            // lbFilePathInfo
            // 
            this.lbFilePathInfo.AutoSize = true;
            this.lbFilePathInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbFilePathInfo.Location = new System.Drawing.Point(57, 51);
            this.lbFilePathInfo.Name = "lbFilePathInfo";
            this.lbFilePathInfo.Size = new System.Drawing.Size(251, 15);
            this.lbFilePathInfo.TabIndex = 63;
            this.lbFilePathInfo.Text = "The .reg file with your changes is located here:";
            this.lbFilePathInfo.Visible = false;
            // 
            // btOpenFolder
            // 
            this.btOpenFolder.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btOpenFolder.Location = new System.Drawing.Point(291, 98);
            this.btOpenFolder.Name = "btOpenFolder";
            this.btOpenFolder.Size = new System.Drawing.Size(101, 23);
            this.btOpenFolder.TabIndex = 66;
            this.btOpenFolder.Text = "Open folder";
            this.btOpenFolder.UseVisualStyleBackColor = true;
            this.btOpenFolder.Visible = false;
            this.btOpenFolder.Click += new System.EventHandler(this.btOpenFolder_Click);
            // 
            // btCopyPath
            // 
            this.btCopyPath.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btCopyPath.Location = new System.Drawing.Point(398, 98);
            this.btCopyPath.Name = "btCopyPath";
            this.btCopyPath.Size = new System.Drawing.Size(101, 23);
            this.btCopyPath.TabIndex = 65;
            this.btCopyPath.Text = "Copy file path";
            this.btCopyPath.UseVisualStyleBackColor = true;
            this.btCopyPath.Visible = false;
            this.btCopyPath.Click += new System.EventHandler(this.btCopyPath_Click);
            // 
            // AutoplaySuccessPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btOpenFolder);
            this.Controls.Add(this.btCopyPath);
            this.Controls.Add(this.CancelPanel);
            this.Controls.Add(this.tbFilePath);
            this.Controls.Add(this.lbFilePathInfo);
            this.Controls.Add(this.lbMainInstructions);
            this.Name = "AutoplaySuccessPage";
            this.Size = new System.Drawing.Size(600, 370);
            this.CancelPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public Label lbMainInstructions;
        private Panel CancelPanel;
        private Button btClose;
        private TextBox tbFilePath;
        private Label lbFilePathInfo;
        private Button btOpenFolder;
        private Button btCopyPath;

        /// <summary>
        /// Host wizard whose History list, page switching and closing the page's handlers drive.
        /// </summary>
        readonly WizardDialog Wizard;
        readonly MediaFormat SelectedMedia;

        public AutoplaySuccessPage(WizardDialog HostWizard, MediaFormat SelectedMedia)
        {
            Wizard = HostWizard;
            this.SelectedMedia = SelectedMedia;
            // Must run before any control is touched, since the controls are created here.
            InitializeComponent();
            Dock = DockStyle.Fill;

            // Replaces the designer text, whose {0} placeholder is never filled by itself.
            lbMainInstructions.Text = String.Format("The settings for \"{0}\" were successfully changed", SelectedMedia.Name);
            Wizard.DialogContentChanged += Wizard_DialogContentChanged;
        }

        public AutoplaySuccessPage(WizardDialog HostWizard, MediaFormat SelectedMedia, string SaveAsFilename)
        {
            Wizard = HostWizard;
            this.SelectedMedia = SelectedMedia;
            InitializeComponent();
            Dock = DockStyle.Fill;

            // The four path controls start hidden in InitializeComponent, so only this constructor
            // shows them.
            tbFilePath.Text = SaveAsFilename;
            tbFilePath.Visible = true;
            lbFilePathInfo.Visible = true;
            btCopyPath.Visible = true;
            btOpenFolder.Visible = true;

            lbMainInstructions.Text = String.Format("The settings for \"{0}\" were successfully saved", SelectedMedia.Name);
            Wizard.DialogContentChanged += Wizard_DialogContentChanged;
        }


        /// <summary>
        /// Runs whenever the wizard shows a page. When this page appears with more than one entry
        /// in the history, the history is cleared so the finished steps can't be navigated back
        /// into. Once another page is shown, this one can only be gone back to, with at most one
        /// entry before it, so it stops listening.
        /// </summary>
        void Wizard_DialogContentChanged(Control NowVisible)
        {
            if (NowVisible.Equals(this) && Wizard.History.Count > 1)
            {
                Wizard.History.Clear();
            }
            else if (!NowVisible.Equals(this))
            {
                Wizard.DialogContentChanged -= Wizard_DialogContentChanged;
            }
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            // If the history was cleared when this page appeared, Count is 0, so OK goes back to a
            // new FirstPage. A history that holds a FirstPage also leads there. Otherwise the
            // dialog closes with OK.
            if (Wizard.History.Any(page => page is FirstPage) || Wizard.History.Count == 0)
                Wizard.SwitchToPage(new FirstPage(Wizard));
            else Wizard.Close(DialogResult.OK);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!Application.RenderWithVisualStyles)
            {
                // Subtracting the panel height keeps the frame above the 50-pixel panel. At the
                // designer size of 600×370, the rectangle is 599×319.
                using (Pen Border = new Pen(SystemColors.ControlDark, 1))
                    e.Graphics.DrawRectangle(Border, 0, 0, this.Width - 1, this.Height - CancelPanel.Height - 1);
            }

            base.OnPaint(e);
        }

        private void btOpenFolder_Click(object sender, EventArgs e)
        {
            // Passes the folder that holds the saved file, not the file itself, wrapped in double
            // quotes.
            Helper.StartExplorer("\"" + Path.GetDirectoryName(tbFilePath.Text) + "\"");
        }

        private void btCopyPath_Click(object sender, EventArgs e)
        {
            // The copied path is the one given to the saving constructor, the only constructor
            // that makes this button visible.
            Clipboard.SetText(tbFilePath.Text);
        }
    }
}
