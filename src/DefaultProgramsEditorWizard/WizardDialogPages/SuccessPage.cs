/*
 * Final wizard page, shown after settings are saved or exported to a .reg file. The constructor
 * chosen sets the heading. The .reg variant also reveals the file path with copy and
 * show-in-folder buttons. When the page appears with history behind it, it clears that history and
 * refreshes Explorer. It stops listening for page changes once another page is shown. OK either
 * restarts at a new FirstPage or closes the wizard.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Aero.Wizard;
using System.Diagnostics;
using System.Drawing;

namespace DefaultProgramsEditorWizard.WizardDialogPages
{
    public class SuccessPage : UserControl
    {
        private WizardDialog Wizard;
        public String BackupFilePath;
        private System.ComponentModel.IContainer components = null;
        private PageCancelPanel CancelPanel;
        private Button btClose;
        public Label lbMainInstructions;
        private Label lbFilePathInfo;
        private TextBox tbFilePath;
        private Button btCopyPath;
        private Button btOpenFolder;
        private Label lbSuccessNote;
        private Label label1;
        private Button pbDonate;

        /// <summary>
        /// Save variant: the path box and its buttons stay hidden, as the designer leaves them.
        /// </summary>
        public SuccessPage(WizardDialog HostWizard, string SuccessNote)
        {
            
            Trace.WriteLine("*Success Page: [" + SuccessNote + "]");
            Wizard = HostWizard;
            InitializeComponent();
            lbMainInstructions.Text = "Settings successfully saved";
            lbSuccessNote.Text = SuccessNote;
            Wizard.DialogContentChanged += Wizard_DialogContentChanged;
        }

        /// <summary>
        /// .reg export variant: shows SaveAsRegPath in the read-only box and reveals the label and
        /// both path buttons.
        /// </summary>
        public SuccessPage(WizardDialog HostWizard, string SuccessNote, string SaveAsRegPath)
        {
            Trace.WriteLine("*Success Page: (.reg export) [" + SuccessNote + "]");
            Wizard = HostWizard;
            InitializeComponent();

            tbFilePath.Text = SaveAsRegPath;
            tbFilePath.Visible = true;
            lbFilePathInfo.Visible = true;
            btCopyPath.Visible = true;
            btOpenFolder.Visible = true;
            lbMainInstructions.Text = "Settings successfully exported to .reg file";
            lbSuccessNote.Text = SuccessNote;
            Wizard.DialogContentChanged += Wizard_DialogContentChanged;
        }
        private void Wizard_DialogContentChanged(Control NowVisible)
        {
            // Runs only when this page appears with more than one page of history. It clears
            // history, then refreshes Explorer. Once another page is shown, this one can only be
            // gone back to, with at most one page of history before it, so it stops listening.
            if (NowVisible.Equals(this) && Wizard.History.Count > 1)
            {
                Wizard.ClearHistory();
                Helper.RefreshExplorer();
            }
            else if (!NowVisible.Equals(this))
            {
                Wizard.DialogContentChanged -= Wizard_DialogContentChanged;
            }
        }
        /// <summary>
        /// Goes to a new FirstPage if history is empty or holds any FirstPage; otherwise closes the
        /// wizard with DialogResult.OK.
        /// </summary>
        private void btClose_Click(object sender, EventArgs e)
        {
            if (((Wizard.History.Any(page => page is FirstPage)) || Wizard.History.Count == 0))
            {
                Wizard.SwitchToPage(new FirstPage(Wizard));
                return;
            }
            Wizard.Close(DialogResult.OK);
        }

        private void btOpenFolder_Click(object sender, EventArgs e)
        {
            Trace.WriteLine("*Success Page: Open in folder");
            // Strips quotes from the path, then wraps it in one pair, so a path such as x y.reg
            // becomes /select,"x y.reg" and reaches Explorer as a single argument.
            Helper.StartExplorer("/select,\"" + tbFilePath.Text.Replace("\"", "") + "\"");
        }

        private void btCopyPath_Click(object sender, EventArgs e)
        {
            Trace.WriteLine("*Success Page: Copy file path");
            // Clipboard.SetText rejects an empty string, so this needs a non-empty SaveAsRegPath.
            Clipboard.SetText(tbFilePath.Text);
        }

        /// <summary>
        /// Without visual styles, draws a 1-pixel border around the area above the cancel panel.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!Application.RenderWithVisualStyles)
            {
                using (Pen Border = new Pen(SystemColors.ControlDark, 1))
                    e.Graphics.DrawRectangle(Border, 0, 0, Width - 1, Height - CancelPanel.Height - 1);
            }
            base.OnPaint(e);
        }

        private void pbDonate_Click(object sender, EventArgs e)
        {
            Trace.WriteLine("*Success Page: Donate");
            // Opens the donation page with this page's name and Application.ProductVersion as
            // query values.
            Helper.OpenWebPage("http://software.example/donate?from_page=SuccessPage&version=" + Application.ProductVersion);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The path label, box and buttons start hidden; only the .reg constructor shows them.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbMainInstructions = new Label();
            this.lbFilePathInfo = new Label();
            this.tbFilePath = new TextBox();
            this.btCopyPath = new Button();
            this.btOpenFolder = new Button();
            this.lbSuccessNote = new Label();
            this.label1 = new Label();
            this.pbDonate = new Button();
            this.CancelPanel = new PageCancelPanel();
            this.btClose = new Button();
            this.CancelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbMainInstructions
            // 
            this.lbMainInstructions.AutoSize = true;
            this.lbMainInstructions.Font = new Font("Segoe UI", 11.78182F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbMainInstructions.ForeColor = Color.FromArgb(0, 51, 153);
            this.lbMainInstructions.Location = new Point(40, 10);
            this.lbMainInstructions.Margin = new Padding(40, 10, 3, 20);
            this.lbMainInstructions.Name = "lbMainInstructions";
            this.lbMainInstructions.Size = new Size(215, 21);
            this.lbMainInstructions.TabIndex = 60;
            this.lbMainInstructions.Text = "Settings successfully changed";
            // 
            // lbFilePathInfo
            // 
            this.lbFilePathInfo.AutoSize = true;
            this.lbFilePathInfo.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbFilePathInfo.Location = new Point(60, 66);
            this.lbFilePathInfo.Name = "lbFilePathInfo";
            this.lbFilePathInfo.Size = new Size(171, 15);
            this.lbFilePathInfo.TabIndex = 61;
            this.lbFilePathInfo.Text = "and the .reg file is located here:";
            this.lbFilePathInfo.Visible = false;
            // 
            // tbFilePath
            // 
            this.tbFilePath.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tbFilePath.Location = new Point(63, 113);
            this.tbFilePath.Name = "tbFilePath";
            this.tbFilePath.ReadOnly = true;
            this.tbFilePath.Size = new Size(477, 23);
            this.tbFilePath.TabIndex = 30;
            this.tbFilePath.Visible = false;
            // 
            // btCopyPath
            // 
            this.btCopyPath.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btCopyPath.Location = new Point(439, 142);
            this.btCopyPath.Name = "btCopyPath";
            this.btCopyPath.Size = new Size(101, 26);
            this.btCopyPath.TabIndex = 20;
            this.btCopyPath.Text = "Copy file path";
            this.btCopyPath.UseVisualStyleBackColor = true;
            this.btCopyPath.Visible = false;
            this.btCopyPath.Click += new EventHandler(this.btCopyPath_Click);
            // 
            // btOpenFolder
            // 
            this.btOpenFolder.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btOpenFolder.Location = new Point(329, 142);
            this.btOpenFolder.Name = "btOpenFolder";
            this.btOpenFolder.Size = new Size(104, 26);
            this.btOpenFolder.TabIndex = 10;
            this.btOpenFolder.Text = "Show in folder";
            this.btOpenFolder.UseVisualStyleBackColor = true;
            this.btOpenFolder.Visible = false;
            this.btOpenFolder.Click += new EventHandler(this.btOpenFolder_Click);
            // 
            // lbSuccessNote
            // 
            this.lbSuccessNote.AutoSize = true;
            this.lbSuccessNote.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbSuccessNote.Location = new Point(60, 51);
            this.lbSuccessNote.Name = "lbSuccessNote";
            this.lbSuccessNote.Size = new Size(231, 15);
            this.lbSuccessNote.TabIndex = 65;
            this.lbSuccessNote.Text = "The changes were successfully completed.";
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Bottom;
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(60, 256);
            this.label1.Name = "label1";
            this.label1.Size = new Size(499, 30);
            this.label1.TabIndex = 66;
            this.label1.Text = "Thanks for using Default Programs Editor!\r\nIf you've found this application useful, consider donating to support continued development.";
            // 
            // pbDonate
            // 
            this.pbDonate.Anchor = AnchorStyles.Bottom;
            this.pbDonate.AutoSize = true;
            this.pbDonate.BackgroundImageLayout = ImageLayout.None;
            this.pbDonate.Cursor = Cursors.Hand;
            this.pbDonate.FlatAppearance.BorderSize = 0;
            this.pbDonate.FlatStyle = FlatStyle.Flat;
            this.pbDonate.Image = global::DefaultProgramsEditorWizard.Properties.Resources.btn_donate_LG;
            this.pbDonate.Location = new Point(251, 289);
            this.pbDonate.Name = "pbDonate";
            this.pbDonate.Size = new Size(98, 32);
            this.pbDonate.TabIndex = 40;
            this.pbDonate.UseVisualStyleBackColor = true;
            this.pbDonate.Click += new EventHandler(this.pbDonate_Click);
            // 
            // CancelPanel
            // 
            this.CancelPanel.BackColor = SystemColors.Control;
            this.CancelPanel.Controls.Add(this.btClose);
            this.CancelPanel.Dock = DockStyle.Bottom;
            this.CancelPanel.Location = new Point(0, 325);
            this.CancelPanel.Name = "CancelPanel";
            this.CancelPanel.ShowAccentLine = true;
            this.CancelPanel.Size = new Size(600, 45);
            this.CancelPanel.TabIndex = 59;
            // 
            // btClose
            // 
            this.btClose.Anchor = AnchorStyles.Right;
            this.btClose.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btClose.ForeColor = SystemColors.ControlText;
            this.btClose.Location = new Point(510, 11);
            this.btClose.Margin = new Padding(3, 3, 15, 3);
            this.btClose.Name = "btClose";
            this.btClose.Size = new Size(75, 23);
            this.btClose.TabIndex = 50;
            this.btClose.Text = "OK";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new EventHandler(this.btClose_Click);
            // 
            // SuccessPage
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.pbDonate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbSuccessNote);
            this.Controls.Add(this.btOpenFolder);
            this.Controls.Add(this.btCopyPath);
            this.Controls.Add(this.CancelPanel);
            this.Controls.Add(this.tbFilePath);
            this.Controls.Add(this.lbFilePathInfo);
            this.Controls.Add(this.lbMainInstructions);
            this.Name = "SuccessPage";
            this.Size = new Size(600, 370);
            this.CancelPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
