/*
 * Lets the user create or edit one autoplay handler inside a wizard, showing its action text,
 * program path or init command line, program name and icon. The constructor fills the controls
 * from the handler it is given, then hides or locks fields for built-in handlers, drop targets and
 * handlers that only have an init command line. While the infer boxes are checked, each change to
 * the path text re-derives the program name and icon. Next checks for blank fields and then either
 * stores an edited clone in the options page's EditMap or writes the fields into the handler in
 * place, giving a new handler a key name and adding it to NewHandlers. Both Next and Cancel return
 * to the options page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using Aero.Wizard;
using Aero.Controls;
using Microsoft.Win32;
using FileAssociationLibrary;

namespace DefaultProgramsEditorWizard.WizardDialogPages.Autoplay
{
    public class AutoplayHandlerPage : UserControl
    {
        /// <summary>
        /// Set by the icon dialog as "file,index"; null means no explicit choice, so Next and the
        /// icon preview fall back to the handler's DefaultIconResourcePath.
        /// </summary>
        public string ChosenIconResourcePath { get; set; }
        /// <summary>
        /// Recomputed from the path text while the infer-icon box is checked; Next uses it only
        /// when that box is checked.
        /// </summary>
        public string InferredIconResourcePath { get; set; }

        WizardDialog Wizard;
        AutoplayMediaOptionsPage AutoplayMediaOptionsPage;
        AutoplayHandler SelectedHandler;
        /// <summary>
        /// True when the handler already had a KeyName on arrival; it decides between the EditMap
        /// path and adding to NewHandlers.
        /// </summary>
        bool Editing;

        private IContainer components;
        private Button btNext;
        private PageCancelPanel CancelPanel;
        private Button btCancel;
        private Button btBrowse;
        private TextBox tbProgramPath;
        private Label lbProgramPath;
        private TextBox tbActionName;
        private Label lbActionName;
        public Label lbMainInstructions;
        private TextBox tbProvider;
        private Label lbProviderName;
        private Button btHelp;
        private Label lbBuiltInHelp;
        private Button btSelectIcon;
        private PictureBox pbIcon;
        private Label lbIcon;
        private CheckBox cbInferProviderText;
        private CheckBox cbInferHandlerIcon;
        private Aero.Controls.LinkLabel llRegistryVerb;

        public AutoplayHandlerPage(WizardDialog HostWizard, AutoplayMediaOptionsPage AutoplayMediaOptionsPage, AutoplayHandler SelectedHandler)
        {
            Wizard = HostWizard;
            this.AutoplayMediaOptionsPage = AutoplayMediaOptionsPage;
            this.SelectedHandler = SelectedHandler;

            // Controls must exist before any of the property assignments below.
            InitializeComponent();
            this.Dock = DockStyle.Fill;

            // A null KeyName marks a handler with no key name yet; Next assigns one. Checking both
            // infer boxes here runs their CheckedChanged handlers, which lock the name and icon
            // fields before the path text is filled in.
            if (SelectedHandler.KeyName == null)
            {
                lbMainInstructions.Text = "Enter new autoplay handler details";
                cbInferProviderText.Checked = true;
                cbInferHandlerIcon.Checked = true;
                Editing = false;
            }

            else
            {
                lbMainInstructions.Text = "Edit the autoplay handler";
                Editing = true; 
            }

            // With no command path but an init command line, the box shows the command line
            // read-only and inference is switched off, since there is no program path to derive
            // from.
            if ((SelectedHandler.CommandPath == null || SelectedHandler.CommandPath == "") && SelectedHandler.InitCmdLine != null && SelectedHandler.InitCmdLine != "")
            {
                tbProgramPath.Text = SelectedHandler.InitCmdLine;
                lbProgramPath.Enabled = false;
                tbProgramPath.Enabled = false;
                btBrowse.Enabled = false;
                cbInferProviderText.Enabled = false;
                cbInferHandlerIcon.Enabled = false;
            }

            else
                tbProgramPath.Text = SelectedHandler.CommandPath;

            tbActionName.Text = SelectedHandler.ActionText;
            tbProvider.Text = SelectedHandler.ProviderText;
            // Runs after the path assignment, so the preview starts on the handler's stored icon
            // even when an inferred path was just computed.
            pbIcon.Image = Helper.LoadIcon(SelectedHandler.DefaultIconResourcePath);

            // Built-in handlers leave only the disabled action name visible, with an explanatory
            // label in place of the other fields.
            if(SelectedHandler.isBuiltIn)
            {
                tbActionName.Enabled = false;
                lbProgramPath.Visible = false;
                tbProgramPath.Visible = false;
                cbInferProviderText.Visible = false;
                lbProviderName.Visible = false;
                tbProvider.Visible = false;
                btBrowse.Visible = false;
                cbInferHandlerIcon.Visible = false;
                btSelectIcon.Visible = false;
                lbIcon.Visible = false;
                pbIcon.Visible = false;
                lbBuiltInHelp.Visible = true;
            }

            if(SelectedHandler.isCommandDropTarget)
            {
                lbProgramPath.Enabled = false;
                tbProgramPath.Enabled = false;
                btBrowse.Enabled = false;
                cbInferProviderText.Enabled = false;
                cbInferHandlerIcon.Enabled = false;
            }

            llRegistryVerb.Visible = Helper.ShowJumpToVerbLink;

            // Both subscriptions are removed in Wizard_DialogContentChanged once another page is
            // shown.
            Wizard.BackClick += new WizardDialog.ClickDelegate(Wizard_BackClick);
            Wizard.DialogContentChanged += new WizardDialog.DialogContentChangedDelegate(Wizard_DialogContentChanged);
        }

        void Wizard_DialogContentChanged(Control NowVisible)
        {
            // DialogContentChanged fires on every page switch, so focus is set only when this page
            // is shown. Once another page is shown this one is never shown again (it is left only
            // by Back or for the options page, which both drop it from History), so it stops
            // listening to the wizard.
            if(NowVisible.Equals(this))
            {
                tbActionName.Focus();
            }

            else
            {
                Wizard.BackClick -= Wizard_BackClick;
                Wizard.DialogContentChanged -= Wizard_DialogContentChanged;
            }
        }

        void Wizard_BackClick(Control CurrentPage, Control PreviousPage)
        {
            if (CurrentPage.Equals(this))
            {
                // Every page subscribes to the wizard's BackClick, so this acts only when this
                // page is the one being left. Going back drops the pending new handler; a handler
                // being edited stays in NewHandlers.
                if(!Editing && AutoplayMediaOptionsPage.NewHandlers.Contains(SelectedHandler))
                    AutoplayMediaOptionsPage.NewHandlers.Remove(SelectedHandler);
            }
        }

        private void btNext_Click(object sender, EventArgs e)
        {
            if (!ValidateCommandPath())
                return;

            // The dialog caption reads "Add" or "Edit" depending on whether the handler had a
            // KeyName on arrival.
            if(tbActionName.Text == "" || tbActionName.Text == null)
            {
                MessageBox.Show(this, "Action name must not be blank.", (SelectedHandler.KeyName == null ? "Add" : "Edit") + " Autoplay Handler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (tbProvider.Text == null || tbProvider.Text == "")
            {
                MessageBox.Show(this, "Program name must not be blank.", (SelectedHandler.KeyName == null ? "Add" : "Edit") + " Autoplay Handler", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }     

            string IconText;

            // Example: infer unchecked and no icon chosen in the dialog, so IconText keeps the
            // handler's existing DefaultIconResourcePath.
            if(cbInferHandlerIcon.Checked)
                IconText = InferredIconResourcePath;
            else
                IconText = (ChosenIconResourcePath == null ? SelectedHandler.DefaultIconResourcePath : ChosenIconResourcePath);

            // A disabled path box shows the init command line or a drop target's fixed path, which
            // the user cannot change, so the handler's own command path is kept.
            string PathText = tbProgramPath.Enabled ? tbProgramPath.Text : SelectedHandler.CommandPath;

            // Only an edit that changes something goes through EditMap as a clone. New handlers
            // and unchanged edits update SelectedHandler in place, and only new handlers are added
            // to NewHandlers.
            if (Editing
                && (SelectedHandler.ActionText != tbActionName.Text
                || SelectedHandler.CommandPath != PathText
                || SelectedHandler.ProviderText != tbProvider.Text
                || SelectedHandler.DefaultIconResourcePath != IconText))
            {
                // If SelectedHandler is itself a clone held as an EditMap value, its original key
                // is looked up so the map stays original → latest edit instead of chaining clones.
                AutoplayHandler OldHandler = AutoplayMediaOptionsPage.EditMap.Values.Contains(SelectedHandler) ?
                AutoplayMediaOptionsPage.EditMap.Keys.Single(handler => AutoplayMediaOptionsPage.EditMap[handler] == SelectedHandler) :
                SelectedHandler;
                // Cloning leaves the original handler's values unchanged while the edited values
                // go into the map.
                AutoplayHandler NewHandler = (AutoplayHandler)SelectedHandler.Clone();
                
                NewHandler.ActionText = tbActionName.Text;
                NewHandler.CommandPath = PathText;
                NewHandler.ProviderText = tbProvider.Text;
                NewHandler.DefaultIconResourcePath = IconText;

                // A repeated edit of the same original replaces the earlier clone rather than
                // adding a second entry.
                if (AutoplayMediaOptionsPage.EditMap.Keys.Contains(OldHandler))
                    AutoplayMediaOptionsPage.EditMap[OldHandler] = NewHandler;
                else
                    AutoplayMediaOptionsPage.EditMap.Add(OldHandler, NewHandler);
            }

            else
            {
                SelectedHandler.ActionText = tbActionName.Text;
                SelectedHandler.CommandPath = PathText;
                SelectedHandler.ProviderText = tbProvider.Text;
                SelectedHandler.DefaultIconResourcePath = IconText;

                try
                {
                    // Exceptions from the name lookup are swallowed, so a path that cannot be
                    // resolved keeps the text from the Program name box.
                    if (SelectedHandler.Provider == null || SelectedHandler.Provider == "")
                        SelectedHandler.ProviderText = Helper.GetProgramFriendlyName(tbProgramPath.Text);
                }

                catch { }

                // The key name is built from ActionText + "_using_" + ProviderText, e.g.
                // "Play_using_Player", and passed with the opened HKLM Handlers key to
                // EnsureValidKeyName.
                if (SelectedHandler.KeyName == null)
                    using (RegistryKey Handlers = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\explorer\\AutoplayHandlers\\Handlers"))
                        SelectedHandler.KeyName = FileAssociationManager.EnsureValidKeyName(Handlers, SelectedHandler.ActionText + "_using_" + SelectedHandler.ProviderText);

                // New handlers join NewHandlers only here, so leaving through Cancel before Next
                // leaves nothing in the list.
                if (!Editing)
                    AutoplayMediaOptionsPage.NewHandlers.Add(SelectedHandler);
            }

            // Showing the options page also makes this page unsubscribe from the wizard's events.
            Wizard.SwitchToPage(AutoplayMediaOptionsPage);
        }

        private bool ValidateCommandPath()
        {
            return true;
        }

        private void btBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog OpenFile = new OpenFileDialog())
            {
                OpenFile.AutoUpgradeEnabled = true;
                OpenFile.CheckFileExists = true;
                OpenFile.CheckPathExists = true;
                OpenFile.Filter = "Programs (*.exe)|*.exe|Batch Scripts (*.bat)|*.bat|All files (*.*)|*.*";
                OpenFile.FilterIndex = 0;
                OpenFile.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                OpenFile.Multiselect = false;
                OpenFile.RestoreDirectory = false;
                OpenFile.Title = "Open With...";
                OpenFile.ValidateNames = true;

                if (OpenFile.ShowDialog() == DialogResult.OK)
                {
                    // The path is quoted so spaces survive; e.g. C:\Apps\p.exe becomes
                    // "C:\Apps\p.exe", plus " "%1"" when AutoAddFilePathParameter is set. Setting
                    // Text re-runs inference.
                    tbProgramPath.Text = "\"" + OpenFile.FileName + "\"";

                    if (Helper.AutoAddFilePathParameter)
                        tbProgramPath.Text += " \"%1\"";

                    tbProgramPath.Focus();
                    // Puts the caret after the last character so the user can append arguments.
                    tbProgramPath.Select(tbProgramPath.Text.Length, 0);
                }
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // Leaves the handler and both handler lists as they were.
            Wizard.SwitchToPage(AutoplayMediaOptionsPage);
        }

        private void btClearIcon_Click(object sender, EventArgs e)
        {
            // With no chosen path, Next falls back to DefaultIconResourcePath unless the infer box
            // is checked.
            ChosenIconResourcePath = null;
            pbIcon.Image = null;
        }

        private void btSelectIcon_Click(object sender, EventArgs e)
        {
            // The current choice is passed so the dialog can open on it; this control's Handle is
            // passed along with it.
            Helper.IconInfo SelectedIcon = Helper.ShowIconDialog(Handle, ChosenIconResourcePath);

            if (SelectedIcon.Valid)
            {
                // Example: file C:\x.dll with index 3 is stored as "C:\x.dll,3".
                ChosenIconResourcePath = SelectedIcon.IconFile + "," + SelectedIcon.Index;
                pbIcon.Image = Helper.LoadIcon(ChosenIconResourcePath);
            }
        }

        private void tbProgramPath_TextChanged(object sender, EventArgs e)
        {
            if (cbInferProviderText.Checked)
                tbProvider.Text = Helper.GetProgramFriendlyName(tbProgramPath.Text);

            if (cbInferHandlerIcon.Checked)
            {
                InferredIconResourcePath = FileAssociationManager.CleanExePath(tbProgramPath.Text);
                pbIcon.Image = Helper.LoadIcon(InferredIconResourcePath);
            }
        }

        /// <summary>
        /// Checking the box locks the name field and derives the name from the path; unchecking
        /// restores the handler's stored ProviderText and discards the inferred text.
        /// </summary>
        private void cbInferProviderText_CheckedChanged(object sender, EventArgs e)
        {
            if(cbInferProviderText.Checked)
            {
                lbProviderName.Enabled = false;
                tbProvider.Enabled = false;

                tbProvider.Text = Helper.GetProgramFriendlyName(tbProgramPath.Text);
            }

            else
            {
                lbProviderName.Enabled = true;
                tbProvider.Enabled = true;

                tbProvider.Text = SelectedHandler.ProviderText;
            }
        }

        /// <summary>
        /// Unchecking shows the chosen icon if there is one, otherwise the handler's stored icon.
        /// </summary>
        private void cbInferHandlerIcon_CheckedChanged(object sender, EventArgs e)
        {
            if (cbInferHandlerIcon.Checked)
            {
                lbIcon.Enabled = false;
                pbIcon.Enabled = false;
                btSelectIcon.Enabled = false;

                InferredIconResourcePath = FileAssociationManager.CleanExePath(tbProgramPath.Text);
                pbIcon.Image = Helper.LoadIcon(InferredIconResourcePath);
            }

            else
            {
                lbIcon.Enabled = true;
                pbIcon.Enabled = true;
                btSelectIcon.Enabled = true;

                pbIcon.Image = Helper.LoadIcon(ChosenIconResourcePath != null ? ChosenIconResourcePath : SelectedHandler.DefaultIconResourcePath);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Without visual styles a one-pixel border is drawn around the area above CancelPanel;
            // the -1 keeps the right and bottom edges inside the control.
            if (!Application.RenderWithVisualStyles)
            {
                using (Pen Border = new Pen(SystemColors.ControlDark, 1f))
                    e.Graphics.DrawRectangle(Border, 0, 0, Width - 1, (Height - CancelPanel.Height) - 1);
            }

            base.OnPaint(e);
        }

        private void btHelp_Click(object sender, EventArgs e)
        {
            Helper.RemoteHelp("HandlerPage");
        }

        private void llRegistryVerb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The key is opened under HKLM from the handler's KeyName; when it does not exist, a
            // message box says so instead.
            RegistryKey VerbKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\explorer\\AutoplayHandlers\\Handlers\\" + SelectedHandler.KeyName);

            if (VerbKey != null)
                Helper.JumpToKey(VerbKey);

            else
                MessageBox.Show(this, "This command does not have a registry key.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// CancelPanel is docked at the bottom and holds the Help, link, Next and Cancel controls;
        /// OnPaint subtracts its height. Tab order runs action name (5), browse (10), path (15),
        /// program name (20).
        /// </summary>
        private void InitializeComponent()
        {
            btNext = new Button();
            CancelPanel = new PageCancelPanel();
            btHelp = new Button();
            llRegistryVerb = new Aero.Controls.LinkLabel();
            btCancel = new Button();
            btBrowse = new Button();
            tbProgramPath = new TextBox();
            lbProgramPath = new Label();
            tbActionName = new TextBox();
            lbActionName = new Label();
            lbMainInstructions = new Label();
            tbProvider = new TextBox();
            lbProviderName = new Label();
            lbBuiltInHelp = new Label();
            btSelectIcon = new Button();
            lbIcon = new Label();
            cbInferProviderText = new CheckBox();
            cbInferHandlerIcon = new CheckBox();
            pbIcon = new PictureBox();
            CancelPanel.SuspendLayout();
            ((ISupportInitialize)pbIcon).BeginInit();
            SuspendLayout();

            // btNext
            btNext.Anchor = AnchorStyles.Right;
            btNext.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btNext.ForeColor = SystemColors.ControlText;
            btNext.Location = new Point(429, 11);
            btNext.Name = "btNext";
            btNext.Size = new Size(75, 23);
            btNext.TabIndex = 35;
            btNext.Text = "Next";
            btNext.UseVisualStyleBackColor = true;
            btNext.Click += new EventHandler(btNext_Click);

            // CancelPanel
            CancelPanel.BackColor = SystemColors.Control;
            CancelPanel.Controls.Add(btHelp);
            CancelPanel.Controls.Add(llRegistryVerb);
            CancelPanel.Controls.Add(btNext);
            CancelPanel.Controls.Add(btCancel);
            CancelPanel.Dock = DockStyle.Bottom;
            CancelPanel.Location = new Point(0, 325);
            CancelPanel.Name = "CancelPanel";
            CancelPanel.ShowAccentLine = true;
            CancelPanel.Size = new Size(600, 45);
            CancelPanel.TabIndex = 76;

            // btHelp
            btHelp.Anchor = AnchorStyles.Left;
            btHelp.ForeColor = SystemColors.ControlText;
            btHelp.Image = Properties.Resources.help_19x19;
            btHelp.Location = new Point(12, 9);
            btHelp.Margin = new Padding(12, 12, 3, 3);
            btHelp.Name = "btHelp";
            btHelp.Size = new Size(27, 27);
            btHelp.TabIndex = 41;
            btHelp.UseVisualStyleBackColor = true;
            btHelp.Click += new EventHandler(btHelp_Click);

            // llRegistryVerb
            llRegistryVerb.ActiveLinkColor = Color.FromArgb(0, 102, 204);
            llRegistryVerb.Anchor = AnchorStyles.Left;
            llRegistryVerb.AutoSize = true;
            llRegistryVerb.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            llRegistryVerb.LinkColor = Color.FromArgb(0, 102, 204);
            llRegistryVerb.Location = new Point(47, 15);
            llRegistryVerb.Margin = new Padding(5);
            llRegistryVerb.Name = "llRegistryVerb";
            llRegistryVerb.Size = new Size(205, 15);
            llRegistryVerb.TabIndex = 88;
            llRegistryVerb.TabStop = true;
            llRegistryVerb.Text = "Jump to registry key in Registry Editor";
            llRegistryVerb.VisitedLinkColor = Color.FromArgb(0, 102, 204);
            llRegistryVerb.LinkClicked += new LinkLabelLinkClickedEventHandler(llRegistryVerb_LinkClicked);

            // btCancel
            btCancel.Anchor = AnchorStyles.Right;
            btCancel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btCancel.ForeColor = SystemColors.ControlText;
            btCancel.Location = new Point(510, 11);
            btCancel.Margin = new Padding(3, 3, 15, 3);
            btCancel.Name = "btCancel";
            btCancel.Size = new Size(75, 23);
            btCancel.TabIndex = 40;
            btCancel.Text = "Cancel";
            btCancel.UseVisualStyleBackColor = true;
            btCancel.Click += new EventHandler(btCancel_Click);

            // btBrowse
            btBrowse.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btBrowse.ForeColor = SystemColors.ControlText;
            btBrowse.Location = new Point(465, 80);
            btBrowse.Margin = new Padding(5, 5, 60, 5);
            btBrowse.Name = "btBrowse";
            btBrowse.Size = new Size(78, 23);
            btBrowse.TabIndex = 10;
            btBrowse.Text = "Browse...";
            btBrowse.UseVisualStyleBackColor = true;
            btBrowse.Click += new EventHandler(btBrowse_Click);

            // tbProgramPath
            tbProgramPath.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbProgramPath.Location = new Point(163, 81);
            tbProgramPath.Margin = new Padding(5);
            tbProgramPath.Name = "tbProgramPath";
            tbProgramPath.Size = new Size(292, 23);
            tbProgramPath.TabIndex = 15;
            tbProgramPath.TextChanged += new EventHandler(tbProgramPath_TextChanged);

            // lbProgramPath
            lbProgramPath.AutoSize = true;
            lbProgramPath.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbProgramPath.ForeColor = SystemColors.ControlText;
            lbProgramPath.Location = new Point(72, 84);
            lbProgramPath.Margin = new Padding(60, 20, 3, 0);
            lbProgramPath.Name = "lbProgramPath";
            lbProgramPath.Size = new Size(83, 15);
            lbProgramPath.TabIndex = 73;
            lbProgramPath.Text = "Program path:";

            // tbActionName
            tbActionName.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbActionName.Location = new Point(163, 48);
            tbActionName.Margin = new Padding(5);
            tbActionName.Name = "tbActionName";
            tbActionName.Size = new Size(292, 23);
            tbActionName.TabIndex = 5;

            // lbActionName
            lbActionName.AutoSize = true;
            lbActionName.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbActionName.ForeColor = SystemColors.ControlText;
            lbActionName.Location = new Point(77, 51);
            lbActionName.Margin = new Padding(60, 0, 60, 0);
            lbActionName.Name = "lbActionName";
            lbActionName.Size = new Size(78, 15);
            lbActionName.TabIndex = 71;
            lbActionName.Text = "Action name:";

            // lbMainInstructions
            lbMainInstructions.AutoSize = true;
            lbMainInstructions.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbMainInstructions.ForeColor = Color.FromArgb(0, 51, 153);
            lbMainInstructions.Location = new Point(40, 10);
            lbMainInstructions.Margin = new Padding(40, 10, 3, 20);
            lbMainInstructions.Name = "lbMainInstructions";
            lbMainInstructions.Size = new Size(183, 21);
            lbMainInstructions.TabIndex = 70;
            lbMainInstructions.Text = "Edit the autoplay handler";

            // tbProvider
            tbProvider.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbProvider.Location = new Point(163, 139);
            tbProvider.Margin = new Padding(5);
            tbProvider.Name = "tbProvider";
            tbProvider.Size = new Size(292, 23);
            tbProvider.TabIndex = 20;

            // lbProviderName
            lbProviderName.AutoSize = true;
            lbProviderName.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbProviderName.ForeColor = SystemColors.ControlText;
            lbProviderName.Location = new Point(66, 142);
            lbProviderName.Margin = new Padding(60, 20, 3, 0);
            lbProviderName.Name = "lbProviderName";
            lbProviderName.Size = new Size(89, 15);
            lbProviderName.TabIndex = 79;
            lbProviderName.Text = "Program name:";

            // lbBuiltInHelp
            lbBuiltInHelp.AutoSize = true;
            lbBuiltInHelp.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbBuiltInHelp.Location = new Point(160, 76);
            lbBuiltInHelp.Name = "lbBuiltInHelp";
            lbBuiltInHelp.Size = new Size(334, 15);
            lbBuiltInHelp.TabIndex = 80;
            lbBuiltInHelp.Text = "This handler cannot be edited because it is built into Windows";
            lbBuiltInHelp.Visible = false;

            // btSelectIcon
            btSelectIcon.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btSelectIcon.ForeColor = SystemColors.ControlText;
            btSelectIcon.Location = new Point(201, 195);
            btSelectIcon.Name = "btSelectIcon";
            btSelectIcon.Size = new Size(78, 23);
            btSelectIcon.TabIndex = 82;
            btSelectIcon.Text = "Browse...";
            btSelectIcon.UseVisualStyleBackColor = true;
            btSelectIcon.Click += new EventHandler(btSelectIcon_Click);

            // lbIcon
            lbIcon.AutoSize = true;
            lbIcon.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbIcon.ForeColor = SystemColors.ControlText;
            lbIcon.Location = new Point(122, 195);
            lbIcon.Margin = new Padding(60, 20, 3, 0);
            lbIcon.Name = "lbIcon";
            lbIcon.Size = new Size(33, 15);
            lbIcon.TabIndex = 84;
            lbIcon.Text = "Icon:";

            // cbInferProviderText
            cbInferProviderText.AutoSize = true;
            cbInferProviderText.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cbInferProviderText.Location = new Point(163, 112);
            cbInferProviderText.Name = "cbInferProviderText";
            cbInferProviderText.Size = new Size(188, 19);
            cbInferProviderText.TabIndex = 86;
            cbInferProviderText.Text = "Infer program name from path";
            cbInferProviderText.UseVisualStyleBackColor = true;
            cbInferProviderText.CheckedChanged += new EventHandler(cbInferProviderText_CheckedChanged);

            // cbInferHandlerIcon
            cbInferHandlerIcon.AutoSize = true;
            cbInferHandlerIcon.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cbInferHandlerIcon.Location = new Point(163, 170);
            cbInferHandlerIcon.Name = "cbInferHandlerIcon";
            cbInferHandlerIcon.Size = new Size(154, 19);
            cbInferHandlerIcon.TabIndex = 87;
            cbInferHandlerIcon.Text = "Infer icon from program";
            cbInferHandlerIcon.UseVisualStyleBackColor = true;
            cbInferHandlerIcon.CheckedChanged += new EventHandler(cbInferHandlerIcon_CheckedChanged);

            // pbIcon
            pbIcon.Location = new Point(163, 195);
            pbIcon.Margin = new Padding(80, 3, 3, 3);
            pbIcon.Name = "pbIcon";
            pbIcon.Size = new Size(32, 32);
            pbIcon.SizeMode = PictureBoxSizeMode.StretchImage;
            pbIcon.TabIndex = 81;
            pbIcon.TabStop = false;

            // AutoplayHandlerPage
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(CancelPanel);
            Controls.Add(cbInferHandlerIcon);
            Controls.Add(cbInferProviderText);
            Controls.Add(lbIcon);
            Controls.Add(btSelectIcon);
            Controls.Add(pbIcon);
            Controls.Add(lbBuiltInHelp);
            Controls.Add(tbProvider);
            Controls.Add(lbProviderName);
            Controls.Add(btBrowse);
            Controls.Add(tbProgramPath);
            Controls.Add(lbProgramPath);
            Controls.Add(tbActionName);
            Controls.Add(lbActionName);
            Controls.Add(lbMainInstructions);
            Name = "AutoplayHandlerPage";
            Size = new Size(600, 370);
            CancelPanel.ResumeLayout(false);
            CancelPanel.PerformLayout();
            ((ISupportInitialize)pbIcon).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
