/*
 * Presents the File Type Settings hub inside a WizardDialog. Each of four command links hands off
 * to an ExtensionSelectionPage set up for one task. The next page is either built here or left
 * null for the selection page to build. The host wizard from the constructor is used for page
 * switching and for every page created here. Cancel steps back in the wizard rather than closing
 * it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Aero.Wizard;

namespace DefaultProgramsEditorWizard.WizardDialogPages.FileType
{
    /// <summary>
    /// The File Type Settings hub. Each task opens a fresh ExtensionSelectionPage with a fresh next
    /// page, so going Back and choosing another extension never reuses stale state.
    /// </summary>
    public class FileTypeFirstPage : UserControl
    {
        /// <summary>
        /// Shared with every page created here, so all of them switch within the same dialog.
        /// </summary>
        private WizardDialog Wizard;
        private PageCancelPanel CancelPanel;
        private Button btHelp;
        private Button btCancel;
        public Label lbMainInstructions;
        public Aero.Controls.CommandLinkButton clbContextMenu;
        public Aero.Controls.CommandLinkButton clbOpenWith;
        public Aero.Controls.CommandLinkButton clbFileType;
        public Aero.Controls.CommandLinkButton clbDeleteExtension;

        public FileTypeFirstPage(WizardDialog HostWizard)
        {
            Wizard = HostWizard;
            InitializeComponent();
        }

        /// <summary>
        /// Every next page edits only the first selected extension, so one selection is allowed.
        /// </summary>
        private void ShowExtensionSelection(Control NextPage, bool ShowProgIDColumn, bool isDeleteExtension)
        {
            // Only the File Type task passes true for ShowProgIDColumn, and only the delete task
            // passes true for isDeleteExtension.
            Wizard.SwitchToPage(new ExtensionSelectionPage(Wizard, NextPage, ShowProgIDColumn, isDeleteExtension) { MultiSelect = false });
        }

        private void clbContextMenu_Click(object sender, EventArgs e)
        {
            // A null next page makes the selection page build a ContextMenuPage.
            ShowExtensionSelection(null, false, false);
        }

        private void clbOpenWith_Click(object sender, EventArgs e)
        {
            ShowExtensionSelection(new OpenWithPage(Wizard), false, false);
        }

        private void clbFileType_Click(object sender, EventArgs e)
        {
            ShowExtensionSelection(new ChangeFileTypePage(Wizard), true, false);
        }

        private void clbDeleteExtension_Click(object sender, EventArgs e)
        {
            // Like the context menu task, delete passes no next page; isDeleteExtension is what
            // tells the two apart for the selection page.
            ShowExtensionSelection(null, false, true);
        }

        private void btHelp_Click(object sender, EventArgs e)
        {
            Helper.RemoteHelp("FileTypeFirstPage");
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // The button's sender and arguments are handed to GoBack as if it were the wizard's
            // own back handler.
            Wizard.GoBack(sender, e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!Application.RenderWithVisualStyles)
            {
                // The -1 keeps the right and bottom edges inside the control; for example, 600x370
                // with a 45-high panel gives a 599x324 border above the panel.
                e.Graphics.DrawRectangle(new Pen(SystemColors.ControlDark, 1), 0, 0, Width - 1, Height - CancelPanel.Height - 1);
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Lays out the instruction label, the four command links stacked 68 pixels apart with tab
        /// order 10 to 40, and the bottom panel with Help and Cancel wired to their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            lbMainInstructions = new Label();
            CancelPanel = new PageCancelPanel();
            btHelp = new Button();
            btCancel = new Button();
            clbContextMenu = new Aero.Controls.CommandLinkButton();
            clbOpenWith = new Aero.Controls.CommandLinkButton();
            clbFileType = new Aero.Controls.CommandLinkButton();
            clbDeleteExtension = new Aero.Controls.CommandLinkButton();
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
            lbMainInstructions.Size = new Size(296, 21);
            lbMainInstructions.TabIndex = 5;
            lbMainInstructions.Text = "Which file type settings would you like to edit?";
            //
            // CancelPanel
            //
            CancelPanel.BackColor = SystemColors.Control;
            CancelPanel.Controls.Add(btHelp);
            CancelPanel.Controls.Add(btCancel);
            CancelPanel.Dock = DockStyle.Bottom;
            CancelPanel.Location = new Point(0, 325);
            CancelPanel.Name = "CancelPanel";
            CancelPanel.ShowAccentLine = true;
            CancelPanel.Size = new Size(600, 45);
            CancelPanel.TabIndex = 50;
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
            btHelp.TabIndex = 50;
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
            btCancel.TabIndex = 60;
            btCancel.Text = "Cancel";
            btCancel.UseVisualStyleBackColor = true;
            btCancel.Click += new EventHandler(btCancel_Click);
            //
            // clbContextMenu
            //
            clbContextMenu.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            clbContextMenu.FlatStyle = FlatStyle.System;
            clbContextMenu.ForeColor = SystemColors.GrayText;
            clbContextMenu.Location = new Point(44, 48);
            clbContextMenu.Name = "clbContextMenu";
            clbContextMenu.Note = "Add or delete the commands in the context menu of an extension or file type";
            clbContextMenu.Size = new Size(480, 62);
            clbContextMenu.TabIndex = 10;
            clbContextMenu.Text = "Context Menu";
            clbContextMenu.UseVisualStyleBackColor = true;
            clbContextMenu.Click += new EventHandler(clbContextMenu_Click);
            //
            // clbOpenWith
            //
            clbOpenWith.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            clbOpenWith.FlatStyle = FlatStyle.System;
            clbOpenWith.ForeColor = SystemColors.GrayText;
            clbOpenWith.Location = new Point(44, 116);
            clbOpenWith.Name = "clbOpenWith";
            clbOpenWith.Note = "Add or remove the programs offered in the 'Open with' list of an extension";
            clbOpenWith.Size = new Size(480, 62);
            clbOpenWith.TabIndex = 20;
            clbOpenWith.Text = "'Open with' List";
            clbOpenWith.UseVisualStyleBackColor = true;
            clbOpenWith.Click += new EventHandler(clbOpenWith_Click);
            //
            // clbFileType
            //
            clbFileType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            clbFileType.FlatStyle = FlatStyle.System;
            clbFileType.ForeColor = SystemColors.GrayText;
            clbFileType.Location = new Point(44, 184);
            clbFileType.Name = "clbFileType";
            clbFileType.Note = "Change the file type of an extension, or create a new file type with a description and icon";
            clbFileType.Size = new Size(480, 62);
            clbFileType.TabIndex = 30;
            clbFileType.Text = "File Type";
            clbFileType.UseVisualStyleBackColor = true;
            clbFileType.Click += new EventHandler(clbFileType_Click);
            //
            // clbDeleteExtension
            //
            clbDeleteExtension.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            clbDeleteExtension.FlatStyle = FlatStyle.System;
            clbDeleteExtension.ForeColor = SystemColors.GrayText;
            clbDeleteExtension.Location = new Point(44, 252);
            clbDeleteExtension.Name = "clbDeleteExtension";
            clbDeleteExtension.Note = "Remove all file type information of an extension";
            clbDeleteExtension.Size = new Size(480, 62);
            clbDeleteExtension.TabIndex = 40;
            clbDeleteExtension.Text = "Delete an Extension";
            clbDeleteExtension.UseVisualStyleBackColor = true;
            clbDeleteExtension.Click += new EventHandler(clbDeleteExtension_Click);
            //
            // FileTypeFirstPage
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(CancelPanel);
            Controls.Add(lbMainInstructions);
            Controls.Add(clbContextMenu);
            Controls.Add(clbOpenWith);
            Controls.Add(clbFileType);
            Controls.Add(clbDeleteExtension);
            Name = "FileTypeFirstPage";
            Size = new Size(600, 370);
            CancelPanel.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
