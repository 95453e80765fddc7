/*
 * Collects the details of one new context menu verb inside a wizard and hands it to the context
 * menu page. The constructor fills the scope labels from the selected extension, sets the starting
 * display and subscribes to the wizard's BackClick. The user types a name and picks a command kind
 * (program path, DropTarget or DelegateExecute, plus optional DDE) and a registry scope. Browse
 * and editor dialogs store their picks in the Selected fields, and RefreshDisplayInfo shows them
 * in the shared path box. Next validates the name, copies everything into NewlyCreatedVerb, adds
 * it to ContextMenuPage.NewVerbs, drops the BackClick subscription and switches pages.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Aero.Wizard;
using FileAssociationLibrary;
using System.Collections.Generic;
using System.Drawing;
using DefaultProgramsEditorWizard.WizardDialogPages.FileType;

namespace DefaultProgramsEditorWizard.Wizard_Dialog_Pages.File_Type
{
    public class AddVerbPage : UserControl
    {
        private WizardDialog Wizard;
        private ContextMenuPage ContextMenuPage;
        /// <summary>
        /// The single verb this page builds. It is added to ContextMenuPage.NewVerbs only when Next
        /// passes validation, and Back removes it again only while its DefaultValue is still empty.
        /// </summary>
        private Verb NewlyCreatedVerb = new Verb();
        private DropTargetInfo SelectedDropTarget;
        private string SelectedProgramPath;
        private DDEInfo SelectedDDE;
        private DelegateExecuteInfo SelectedDelegateExecute;
        /// <summary>
        /// Mirrors the three command radio buttons. rbCommandType_CheckedChanged keeps it in step,
        /// and btBrowse_Click and tbProgramPath_TextChanged branch on it.
        /// </summary>
        private enum CommandType
        {
            ProgramPath,
            DropTarget,
            DelegateExecute
        }
        private CommandType SelectedCommandType;
        /// <summary>
        /// Both browsers are created on first use in btBrowse_Click and then reused for later
        /// clicks.
        /// </summary>
        private DropTargetBrowser DTBrowser;
        private DelegateExecuteBrowser DEBrowser;

        private System.ComponentModel.IContainer components;
        public Label lbMainInstructions;
        private Label label1;
        private TextBox tbVerbLabel;
        private Panel CancelPanel;
        private Button btNext;
        private Button btCancel;
        private Button btHelp;
        private TextBox tbProgramPath;
        private Button btBrowseCommand;
        private CheckBox cbUseDDE;
        private RadioButton rbUseCommand;
        private RadioButton rbUseDropTarget;
        private Button btEditDDE;
        private TextBox tbDDEMessage;
        private Panel pnAdvanced;
        private Label lbProgramPath;
        private Label label3;
        private ImageButton ibExpander;
        private Panel pnScope;
        private RadioButton rbAddToFileType;
        private RadioButton rbAddToBaseClass;
        private RadioButton rbAddToExtension;
        private Label lbCommandScope;
        private Label label4;
        private RadioButton rbUseDelegateExecute;

        /// <summary>
        /// SelectedExtension is read only here, to fill the {0} placeholders of two scope labels.
        /// The BackClick handler subscribed at the end stays attached until Next, or a Back from
        /// this page, removes it.
        /// </summary>
        public AddVerbPage(Aero.Wizard.WizardDialog HostWizard, ContextMenuPage ContextMenuPage, ExtensionInfo SelectedExtension)
        {
            Wizard = HostWizard;
            this.ContextMenuPage = ContextMenuPage;

            InitializeComponent();

            // The designer already hides the panel. SetToExpand supplies the hover, press and
            // disabled images that the designer leaves null, so the expander matches the hidden
            // state.
            pnAdvanced.Visible = false;
            SetToExpand();

            rbAddToFileType.Text = string.Format(rbAddToFileType.Text, SelectedExtension.DescriptionInfo.Description);
            rbAddToExtension.Text = string.Format(rbAddToExtension.Text, SelectedExtension.Extension);

            SelectedCommandType = CommandType.ProgramPath;
            RefreshDisplayInfo();

            Wizard.BackClick += new WizardDialog.ClickDelegate(Wizard_BackClick);
        }

        #region Control event handlers

        private void btNext_Click(object sender, EventArgs e)
        {
            // Stripping every character outside A-Z and 0-9 (case-insensitive) rejects only names
            // with no letter or digit at all: "!!" becomes empty and is refused, while "&Open"
            // becomes "Open" and passes.
            if (string.IsNullOrEmpty(Regex.Replace(tbVerbLabel.Text, "[^A-Z0-9]*", string.Empty, RegexOptions.IgnoreCase)))
            {
                MessageBox.Show(this, "Command name must only consist of alphanumeric characters.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            NewlyCreatedVerb.DefaultValue = tbVerbLabel.Text;
            // Scope follows the radio buttons: "Only this extension" gives UserExtension, "All
            // extensions" gives UserBaseClass, and the default file-type choice falls through to
            // UserProgID.
            NewlyCreatedVerb.Location = rbAddToExtension.Checked ? RegistryLocation.UserExtension : rbAddToBaseClass.Checked ? RegistryLocation.UserBaseClass : RegistryLocation.UserProgID;
            // The command radio buttons are mutually exclusive, so at most one of Command,
            // DropTarget and DelegateExecute is set and the others are null.
            NewlyCreatedVerb.Command = rbUseCommand.Checked ? tbProgramPath.Text : null;
            NewlyCreatedVerb.DropTarget = rbUseDropTarget.Checked ? SelectedDropTarget : null;
            NewlyCreatedVerb.DelegateExecute = rbUseDelegateExecute.Checked ? SelectedDelegateExecute : null;
            NewlyCreatedVerb.DDE = cbUseDDE.Checked ? SelectedDDE : null;
            // The key name comes from the verb's display text run through the same alphanumeric
            // filter, then passed with the chosen location to EnsureValidKeyName.
            NewlyCreatedVerb.KeyName = FileAssociationManager.EnsureValidKeyName(NewlyCreatedVerb.Location, Regex.Replace(NewlyCreatedVerb.GetShellDisplayText(), "[^A-Z0-9]*", "", RegexOptions.IgnoreCase));
            ContextMenuPage.NewVerbs.Add(NewlyCreatedVerb);

            // Next leaves this page for good, as Back does.
            Wizard.BackClick -= Wizard_BackClick;
            Wizard.SwitchToPage(ContextMenuPage);
        }

        /// <summary>
        /// Fills the shared path box for the current command kind. A typed program path wins over
        /// the verb's stored Command, and a browsed object wins over the one the verb already has.
        /// Objects show their friendly name, or their CLSID when that name is empty. Nothing is
        /// written when no object is known.
        /// </summary>
        private void RefreshDisplayInfo()
        {
            if (SelectedDDE != null)
            {
                tbDDEMessage.Text = SelectedDDE.Message;
            }

            if (rbUseCommand.Checked)
            {
                tbProgramPath.Text = string.IsNullOrEmpty(SelectedProgramPath) ? NewlyCreatedVerb.Command : SelectedProgramPath;
            }

            else if (rbUseDropTarget.Checked)
            {
                DropTargetInfo dropTarget = SelectedDropTarget != null ? SelectedDropTarget : NewlyCreatedVerb.GetShellDropTarget();
                if (dropTarget != null)
                {
                    tbProgramPath.Text = string.IsNullOrEmpty(dropTarget.FriendlyTargetName) ? dropTarget.CLSID : dropTarget.FriendlyTargetName;
                }
            }

            else if (rbUseDelegateExecute.Checked)
            {
                DelegateExecuteInfo delegateExecute = SelectedDelegateExecute != null ? SelectedDelegateExecute : NewlyCreatedVerb.GetShellDelegateExecute();
                if (delegateExecute != null)
                {
                    tbProgramPath.Text = string.IsNullOrEmpty(delegateExecute.FriendlyTargetName) ? delegateExecute.CLSID : delegateExecute.FriendlyTargetName;
                }
            }
        }

        /// <summary>
        /// Swaps all five expander images to the expand set. SetToCollapse is its mirror, and
        /// ibExpander_Click picks between them by the panel's current visibility.
        /// </summary>
        private void SetToExpand()
        {
            ibExpander.Image = global::DefaultProgramsEditorWizard.Properties.Resources.ExpandNormal;
            ibExpander.HoveredImage = global::DefaultProgramsEditorWizard.Properties.Resources.ExpandHover;
            ibExpander.DisabledImage = global::DefaultProgramsEditorWizard.Properties.Resources.ExpandNormal;
            ibExpander.EnabledImage = global::DefaultProgramsEditorWizard.Properties.Resources.ExpandNormal;
            ibExpander.PressedImage = global::DefaultProgramsEditorWizard.Properties.Resources.ExpandPress;
        }

        private void SetToCollapse()
        {
            ibExpander.Image = global::DefaultProgramsEditorWizard.Properties.Resources.CollapseNormal;
            ibExpander.HoveredImage = global::DefaultProgramsEditorWizard.Properties.Resources.CollapseHover;
            ibExpander.DisabledImage = global::DefaultProgramsEditorWizard.Properties.Resources.CollapseNormal;
            ibExpander.EnabledImage = global::DefaultProgramsEditorWizard.Properties.Resources.CollapseNormal;
            ibExpander.PressedImage = global::DefaultProgramsEditorWizard.Properties.Resources.CollapsePress;
        }

        /// <summary>
        /// Serves whichever command kind is selected. For a program path it writes the chosen file
        /// straight into the box; for DropTarget and DelegateExecute it stores the pick in a field
        /// and lets RefreshDisplayInfo show it.
        /// </summary>
        private void btBrowse_Click(object sender, EventArgs e)
        {
            switch (SelectedCommandType)
            {
                case CommandType.ProgramPath:
                    OpenFileDialog open = new OpenFileDialog();
                    open.AutoUpgradeEnabled = true;
                    open.CheckFileExists = true;
                    open.CheckPathExists = true;
                    open.Filter = "Programs (*.exe)|*.exe|All files (*.*)|*.*";
                    open.FilterIndex = 0;
                    open.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                    open.Multiselect = false;
                    open.RestoreDirectory = false;
                    open.Title = "Open With...";
                    open.ValidateNames = true;

                    if (open.ShowDialog() == DialogResult.OK)
                    {
                        // The path is wrapped in quotes so that a path containing spaces stays one
                        // token on the command line. The caret is then placed after the closing
                        // quote so arguments can be typed next.
                        tbProgramPath.Text = "\"" + open.FileName + "\"";
                        tbProgramPath.Focus();
                        tbProgramPath.Select(tbProgramPath.Text.Length, 0);
                    }
                    break;
                case CommandType.DropTarget:
                    if (DTBrowser == null)
                        DTBrowser = new DropTargetBrowser();
                    if (DTBrowser.ShowDialog(this) == DialogResult.OK)
                    {
                        SelectedDropTarget = DTBrowser.SelectedDropTarget;
                        RefreshDisplayInfo();
                    }
                    break;
                case CommandType.DelegateExecute:
                    if (DEBrowser == null)
                        DEBrowser = new DelegateExecuteBrowser();
                    if(DEBrowser.ShowDialog(this) == DialogResult.OK)
                    {
                        SelectedDelegateExecute = DEBrowser.SelectedDelegateExecute;
                        RefreshDisplayInfo();
                    }
                    break;
            }
        }

        private void ibExpander_Click(object sender, EventArgs e)
        {
            if (pnAdvanced.Visible == true)
            {
                SetToExpand();
                pnAdvanced.Visible = false;
            }
            else
            {
                SetToCollapse();
                pnAdvanced.Visible = true;
            }
        }

        /// <summary>
        /// The DDE text box and Edit button follow the check box; rbCommandType_CheckedChanged also
        /// gates them by command kind.
        /// </summary>
        private void cbUseDDE_CheckedChanged(object sender, EventArgs e)
        {
            tbDDEMessage.Enabled = cbUseDDE.Checked;
            btEditDDE.Enabled = cbUseDDE.Checked;
        }

        /// <summary>
        /// All three command radio buttons share this handler, so it runs for the button turning
        /// off as well as for the one turning on. Each run therefore reads the current Checked
        /// states rather than the sender.
        /// </summary>
        private void rbCommandType_CheckedChanged(object sender, EventArgs e)
        {
            cbUseDDE.Enabled = rbUseCommand.Checked;
            tbDDEMessage.Enabled = rbUseCommand.Checked && cbUseDDE.Checked;
            btEditDDE.Enabled = rbUseCommand.Checked && cbUseDDE.Checked;

            if (rbUseDropTarget.Checked)
            {
                lbProgramPath.Text = "DropTarget object:";
                tbProgramPath.ReadOnly = true;
                SelectedCommandType = CommandType.DropTarget;
            }
            else if (rbUseDelegateExecute.Checked)
            {
                lbProgramPath.Text = "DelegateExecute object:";
                tbProgramPath.ReadOnly = true;
                SelectedCommandType = CommandType.DelegateExecute;
            }
            else
            {
                lbProgramPath.Text = "Program path:";
                tbProgramPath.ReadOnly = false;
                SelectedCommandType = CommandType.ProgramPath;
            }
            // SelectedCommandType is set before Clear because Clear raises TextChanged, and
            // tbProgramPath_TextChanged records the text as SelectedProgramPath only in
            // program-path mode. Switching to DropTarget therefore leaves the saved path
            // untouched.
            tbProgramPath.Clear();
            RefreshDisplayInfo();
            // The label is AutoSize, so its width changes with the new text. This keeps its right
            // edge 8 pixels left of the box: with the box at Left 168 and a label width of 83,
            // Left becomes 77.
            lbProgramPath.Left = tbProgramPath.Left - lbProgramPath.Width - 8;
        }

        /// <summary>
        /// Enter in either text box acts like clicking Next, including its name validation.
        /// </summary>
        private void tbVerbLabel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == (int)Keys.Enter)
            {
                btNext.PerformClick();
                return;
            }
        }

        private void tbProgramPath_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == (int)Keys.Enter)
            {
                btNext.PerformClick();
                return;
            }
        }

        /// <summary>
        /// The wizard raises this for every page's Back, so both steps check that this page is
        /// current. The verb is removed only if it is already listed but was never given a name.
        /// </summary>
        private void Wizard_BackClick(Control CurrentPage, Control PreviousPage)
        {
            if (CurrentPage.Equals(this) && ContextMenuPage.NewVerbs.Contains(NewlyCreatedVerb) && string.IsNullOrEmpty(NewlyCreatedVerb.DefaultValue))
            {
                ContextMenuPage.NewVerbs.Remove(NewlyCreatedVerb);
            }
            // Back and Cancel leave this page for good.
            if (CurrentPage.Equals(this))
            {
                Wizard.BackClick -= Wizard_BackClick;
            }
        }

        /// <summary>
        /// Cancel reuses the wizard's Back navigation instead of switching pages itself.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            Wizard.GoBack(sender, e);
        }

        private void btHelp_Click(object sender, EventArgs e)
        {
            Helper.RemoteHelp("AddVerbPage");
        }

        /// <summary>
        /// Without visual styles, a one-pixel border is drawn around the page above the button
        /// panel. With a page of 600 by 370 and a CancelPanel 50 high, the rectangle is 599 by 319.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!Application.RenderWithVisualStyles)
            {
                using (Pen pen = new Pen(SystemColors.ControlDark, 1))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - CancelPanel.Height - 1);
                }
            }
            base.OnPaint(e);
        }

        #endregion

        /// <summary>
        /// The editor starts from the current SelectedDDE, which is null until a first edit. On OK,
        /// a new DDEInfo is built from the editor's message, application and topic boxes, and its
        /// message is shown in the read-only box.
        /// </summary>
        private void btEditDDE_Click(object sender, EventArgs e)
        {
            DDEInfoEditor dde = new DDEInfoEditor(SelectedDDE, null);
            if (dde.ShowDialog() == DialogResult.OK)
            {
                SelectedDDE = new DDEInfo(dde.tbMessage.Text, dde.tbApplication.Text, dde.tbTopic.Text);
                tbDDEMessage.Text = SelectedDDE.Message;
            }
        }

        /// <summary>
        /// The box's text is kept only in program-path mode, so the friendly names or CLSIDs shown
        /// for DropTarget and DelegateExecute never become the saved path.
        /// </summary>
        private void tbProgramPath_TextChanged(object sender, EventArgs e)
        {
            if (SelectedCommandType == CommandType.ProgramPath)
            {
                SelectedProgramPath = tbProgramPath.Text;
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns ibExpander because the expander was created
        /// with components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The scope labels carry {0} placeholders that the constructor fills,
        /// pnAdvanced starts hidden, and the three command radio buttons are wired to one
        /// CheckedChanged handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbMainInstructions = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbVerbLabel = new System.Windows.Forms.TextBox();
            this.CancelPanel = new System.Windows.Forms.Panel();
            this.btHelp = new System.Windows.Forms.Button();
            this.btNext = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.tbProgramPath = new System.Windows.Forms.TextBox();
            this.btBrowseCommand = new System.Windows.Forms.Button();
            this.cbUseDDE = new System.Windows.Forms.CheckBox();
            this.rbUseCommand = new System.Windows.Forms.RadioButton();
            this.rbUseDropTarget = new System.Windows.Forms.RadioButton();
            this.btEditDDE = new System.Windows.Forms.Button();
            this.tbDDEMessage = new System.Windows.Forms.TextBox();
            this.pnAdvanced = new System.Windows.Forms.Panel();
            this.rbUseDelegateExecute = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.pnScope = new System.Windows.Forms.Panel();
            this.rbAddToFileType = new System.Windows.Forms.RadioButton();
            this.rbAddToBaseClass = new System.Windows.Forms.RadioButton();
            this.rbAddToExtension = new System.Windows.Forms.RadioButton();
            this.lbCommandScope = new System.Windows.Forms.Label();
            this.lbProgramPath = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.ibExpander = new Aero.Wizard.ImageButton(this.components);
            this.CancelPanel.SuspendLayout();
            this.pnAdvanced.SuspendLayout();
            this.pnScope.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ibExpander)).BeginInit();
            this.SuspendLayout();
            // 
            // lbMainInstructions
            // 
            this.lbMainInstructions.AutoSize = true;
            this.lbMainInstructions.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbMainInstructions.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
            this.lbMainInstructions.Location = new System.Drawing.Point(40, 10);
            this.lbMainInstructions.Margin = new System.Windows.Forms.Padding(40, 10, 3, 20);
            this.lbMainInstructions.Name = "lbMainInstructions";
            this.lbMainInstructions.Size = new System.Drawing.Size(261, 21);
            this.lbMainInstructions.TabIndex = 58;
            this.lbMainInstructions.Text = "Enter new context menu item details";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label1.Location = new System.Drawing.Point(60, 51);
            this.label1.Margin = new System.Windows.Forms.Padding(60, 0, 60, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 15);
            this.label1.TabIndex = 59;
            this.label1.Text = "Command name:";
            // 
            // tbVerbLabel
            // 
            this.tbVerbLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbVerbLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbVerbLabel.Location = new System.Drawing.Point(168, 48);
            this.tbVerbLabel.Margin = new System.Windows.Forms.Padding(5);
            this.tbVerbLabel.Name = "tbVerbLabel";
            this.tbVerbLabel.Size = new System.Drawing.Size(332, 23);
            this.tbVerbLabel.TabIndex = 5;
            this.tbVerbLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbVerbLabel_KeyDown);
            // 
            // CancelPanel
            // 
            this.CancelPanel.BackColor = System.Drawing.SystemColors.Control;
            this.CancelPanel.Controls.Add(this.btHelp);
            this.CancelPanel.Controls.Add(this.btNext);
            this.CancelPanel.Controls.Add(this.btCancel);
            this.CancelPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.CancelPanel.Location = new System.Drawing.Point(0, 320);
            this.CancelPanel.Name = "CancelPanel";
            this.CancelPanel.Size = new System.Drawing.Size(600, 50);
            this.CancelPanel.TabIndex = 64;
            // 
            // btHelp
            // 
            this.btHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btHelp.Image = global::DefaultProgramsEditorWizard.Properties.Resources.help_19x19;
            this.btHelp.Location = new System.Drawing.Point(12, 12);
            this.btHelp.Margin = new System.Windows.Forms.Padding(12, 12, 3, 3);
            this.btHelp.Name = "btHelp";
            this.btHelp.Size = new System.Drawing.Size(27, 27);
            this.btHelp.TabIndex = 50;
            this.btHelp.UseVisualStyleBackColor = true;
            this.btHelp.Click += new System.EventHandler(this.btHelp_Click);
            // 
            // btNext
            // 
            this.btNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btNext.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btNext.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btNext.Location = new System.Drawing.Point(429, 14);
            this.btNext.Name = "btNext";
            this.btNext.Size = new System.Drawing.Size(75, 23);
            this.btNext.TabIndex = 40;
            this.btNext.Text = "Next";
            this.btNext.UseVisualStyleBackColor = true;
            this.btNext.Click += new System.EventHandler(this.btNext_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btCancel.Location = new System.Drawing.Point(510, 14);
            this.btCancel.Margin = new System.Windows.Forms.Padding(3, 3, 15, 3);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 45;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // tbProgramPath
            // 
            this.tbProgramPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbProgramPath.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbProgramPath.Location = new System.Drawing.Point(168, 81);
            this.tbProgramPath.Margin = new System.Windows.Forms.Padding(5);
            this.tbProgramPath.Name = "tbProgramPath";
            this.tbProgramPath.Size = new System.Drawing.Size(332, 23);
            this.tbProgramPath.TabIndex = 15;
            this.tbProgramPath.TextChanged += new System.EventHandler(this.tbProgramPath_TextChanged);
            this.tbProgramPath.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbProgramPath_KeyDown);
            // 
            // btBrowseCommand
            // 
            this.btBrowseCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btBrowseCommand.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btBrowseCommand.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btBrowseCommand.Location = new System.Drawing.Point(510, 81);
            this.btBrowseCommand.Margin = new System.Windows.Forms.Padding(5, 5, 60, 5);
            this.btBrowseCommand.Name = "btBrowseCommand";
            this.btBrowseCommand.Size = new System.Drawing.Size(75, 23);
            this.btBrowseCommand.TabIndex = 10;
            this.btBrowseCommand.Text = "Browse...";
            this.btBrowseCommand.UseVisualStyleBackColor = true;
            this.btBrowseCommand.Click += new System.EventHandler(this.btBrowse_Click);
            // 
            // cbUseDDE
            // 
            this.cbUseDDE.AutoSize = true;
            this.cbUseDDE.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbUseDDE.Location = new System.Drawing.Point(184, 107);
            this.cbUseDDE.Name = "cbUseDDE";
            this.cbUseDDE.Size = new System.Drawing.Size(119, 19);
            this.cbUseDDE.TabIndex = 100;
            this.cbUseDDE.Text = "Use DDE Message";
            this.cbUseDDE.UseVisualStyleBackColor = true;
            this.cbUseDDE.CheckedChanged += new System.EventHandler(this.cbUseDDE_CheckedChanged);
            // 
            // rbUseCommand
            // 
            this.rbUseCommand.AutoSize = true;
            this.rbUseCommand.Checked = true;
            this.rbUseCommand.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbUseCommand.Location = new System.Drawing.Point(165, 86);
            this.rbUseCommand.Name = "rbUseCommand";
            this.rbUseCommand.Size = new System.Drawing.Size(221, 19);
            this.rbUseCommand.TabIndex = 99;
            this.rbUseCommand.TabStop = true;
            this.rbUseCommand.Text = "Use Command line (reccommended)";
            this.rbUseCommand.UseVisualStyleBackColor = true;
            this.rbUseCommand.CheckedChanged += new System.EventHandler(this.rbCommandType_CheckedChanged);
            // 
            // rbUseDropTarget
            // 
            this.rbUseDropTarget.AutoSize = true;
            this.rbUseDropTarget.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbUseDropTarget.Location = new System.Drawing.Point(165, 132);
            this.rbUseDropTarget.Name = "rbUseDropTarget";
            this.rbUseDropTarget.Size = new System.Drawing.Size(107, 19);
            this.rbUseDropTarget.TabIndex = 98;
            this.rbUseDropTarget.Text = "Use DropTarget";
            this.rbUseDropTarget.UseVisualStyleBackColor = true;
            this.rbUseDropTarget.CheckedChanged += new System.EventHandler(this.rbCommandType_CheckedChanged);
            // 
            // btEditDDE
            // 
            this.btEditDDE.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btEditDDE.Enabled = false;
            this.btEditDDE.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btEditDDE.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btEditDDE.Location = new System.Drawing.Point(507, 105);
            this.btEditDDE.Margin = new System.Windows.Forms.Padding(5, 5, 60, 5);
            this.btEditDDE.Name = "btEditDDE";
            this.btEditDDE.Size = new System.Drawing.Size(75, 23);
            this.btEditDDE.TabIndex = 94;
            this.btEditDDE.Text = "Edit...";
            this.btEditDDE.UseVisualStyleBackColor = true;
            this.btEditDDE.Click += new System.EventHandler(this.btEditDDE_Click);
            // 
            // tbDDEMessage
            // 
            this.tbDDEMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbDDEMessage.Enabled = false;
            this.tbDDEMessage.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbDDEMessage.Location = new System.Drawing.Point(311, 105);
            this.tbDDEMessage.Margin = new System.Windows.Forms.Padding(5);
            this.tbDDEMessage.Name = "tbDDEMessage";
            this.tbDDEMessage.ReadOnly = true;
            this.tbDDEMessage.Size = new System.Drawing.Size(186, 23);
            this.tbDDEMessage.TabIndex = 95;
            // 
            // pnAdvanced
            // 
            this.pnAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnAdvanced.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnAdvanced.Controls.Add(this.rbUseDelegateExecute);
            this.pnAdvanced.Controls.Add(this.label4);
            this.pnAdvanced.Controls.Add(this.pnScope);
            this.pnAdvanced.Controls.Add(this.lbCommandScope);
            this.pnAdvanced.Controls.Add(this.rbUseCommand);
            this.pnAdvanced.Controls.Add(this.cbUseDDE);
            this.pnAdvanced.Controls.Add(this.tbDDEMessage);
            this.pnAdvanced.Controls.Add(this.btEditDDE);
            this.pnAdvanced.Controls.Add(this.rbUseDropTarget);
            this.pnAdvanced.Location = new System.Drawing.Point(3, 138);
            this.pnAdvanced.Name = "pnAdvanced";
            this.pnAdvanced.Size = new System.Drawing.Size(594, 179);
            this.pnAdvanced.TabIndex = 101;
            this.pnAdvanced.Visible = false;
            // 
            // rbUseDelegateExecute
            // 
            this.rbUseDelegateExecute.AutoSize = true;
            this.rbUseDelegateExecute.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbUseDelegateExecute.Location = new System.Drawing.Point(165, 157);
            this.rbUseDelegateExecute.Name = "rbUseDelegateExecute";
            this.rbUseDelegateExecute.Size = new System.Drawing.Size(133, 19);
            this.rbUseDelegateExecute.TabIndex = 105;
            this.rbUseDelegateExecute.Text = "Use DelegateExecute";
            this.rbUseDelegateExecute.UseVisualStyleBackColor = true;
            this.rbUseDelegateExecute.CheckedChanged += new System.EventHandler(this.rbCommandType_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label4.Location = new System.Drawing.Point(64, 88);
            this.label4.Margin = new System.Windows.Forms.Padding(60, 10, 3, 5);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(93, 15);
            this.label4.TabIndex = 103;
            this.label4.Text = "Command type:";
            // 
            // pnScope
            // 
            this.pnScope.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnScope.BackColor = System.Drawing.Color.Transparent;
            this.pnScope.Controls.Add(this.rbAddToFileType);
            this.pnScope.Controls.Add(this.rbAddToBaseClass);
            this.pnScope.Controls.Add(this.rbAddToExtension);
            this.pnScope.Location = new System.Drawing.Point(162, 3);
            this.pnScope.Name = "pnScope";
            this.pnScope.Size = new System.Drawing.Size(429, 76);
            this.pnScope.TabIndex = 102;
            // 
            // rbAddToFileType
            // 
            this.rbAddToFileType.AutoSize = true;
            this.rbAddToFileType.Checked = true;
            this.rbAddToFileType.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbAddToFileType.Location = new System.Drawing.Point(3, 5);
            this.rbAddToFileType.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.rbAddToFileType.Name = "rbAddToFileType";
            this.rbAddToFileType.Size = new System.Drawing.Size(303, 19);
            this.rbAddToFileType.TabIndex = 78;
            this.rbAddToFileType.TabStop = true;
            this.rbAddToFileType.Text = "Only extensions of this file type ({0}) (recommended)";
            this.rbAddToFileType.UseVisualStyleBackColor = true;
            // 
            // rbAddToBaseClass
            // 
            this.rbAddToBaseClass.AutoSize = true;
            this.rbAddToBaseClass.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbAddToBaseClass.Location = new System.Drawing.Point(3, 55);
            this.rbAddToBaseClass.Name = "rbAddToBaseClass";
            this.rbAddToBaseClass.Size = new System.Drawing.Size(97, 19);
            this.rbAddToBaseClass.TabIndex = 80;
            this.rbAddToBaseClass.Text = "All extensions";
            this.rbAddToBaseClass.UseVisualStyleBackColor = true;
            // 
            // rbAddToExtension
            // 
            this.rbAddToExtension.AutoSize = true;
            this.rbAddToExtension.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbAddToExtension.Location = new System.Drawing.Point(3, 30);
            this.rbAddToExtension.Name = "rbAddToExtension";
            this.rbAddToExtension.Size = new System.Drawing.Size(150, 19);
            this.rbAddToExtension.TabIndex = 79;
            this.rbAddToExtension.Text = "Only this extension ({0})";
            this.rbAddToExtension.UseVisualStyleBackColor = true;
            // 
            // lbCommandScope
            // 
            this.lbCommandScope.AutoSize = true;
            this.lbCommandScope.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCommandScope.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbCommandScope.Location = new System.Drawing.Point(56, 10);
            this.lbCommandScope.Margin = new System.Windows.Forms.Padding(60, 10, 3, 5);
            this.lbCommandScope.Name = "lbCommandScope";
            this.lbCommandScope.Size = new System.Drawing.Size(101, 15);
            this.lbCommandScope.TabIndex = 101;
            this.lbCommandScope.Text = "Command scope:";
            // 
            // lbProgramPath
            // 
            this.lbProgramPath.AutoSize = true;
            this.lbProgramPath.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbProgramPath.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbProgramPath.Location = new System.Drawing.Point(77, 84);
            this.lbProgramPath.Margin = new System.Windows.Forms.Padding(60, 0, 60, 0);
            this.lbProgramPath.Name = "lbProgramPath";
            this.lbProgramPath.Size = new System.Drawing.Size(83, 15);
            this.lbProgramPath.TabIndex = 103;
            this.lbProgramPath.Text = "Program path:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(55, 116);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(105, 15);
            this.label3.TabIndex = 105;
            this.label3.Text = "Advanced Settings";
            // 
            // ibExpander
            // 
            this.ibExpander.DisabledImage = null;
            this.ibExpander.EnabledImage = null;
            this.ibExpander.HoveredImage = null;
            this.ibExpander.Image = global::DefaultProgramsEditorWizard.Properties.Resources.ExpandNormal;
            this.ibExpander.Location = new System.Drawing.Point(168, 112);
            this.ibExpander.Name = "ibExpander";
            this.ibExpander.PressedImage = null;
            this.ibExpander.Size = new System.Drawing.Size(20, 26);
            this.ibExpander.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.ibExpander.TabIndex = 106;
            this.ibExpander.TabStop = false;
            this.ibExpander.UseLinkCursor = false;
            this.ibExpander.Click += new System.EventHandler(this.ibExpander_Click);
            // 
            // AddVerbPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.ibExpander);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lbProgramPath);
            this.Controls.Add(this.pnAdvanced);
            this.Controls.Add(this.CancelPanel);
            this.Controls.Add(this.btBrowseCommand);
            this.Controls.Add(this.tbProgramPath);
            this.Controls.Add(this.tbVerbLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbMainInstructions);
            this.Name = "AddVerbPage";
            this.Size = new System.Drawing.Size(600, 370);
            this.CancelPanel.ResumeLayout(false);
            this.pnAdvanced.ResumeLayout(false);
            this.pnAdvanced.PerformLayout();
            this.pnScope.ResumeLayout(false);
            this.pnScope.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ibExpander)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
