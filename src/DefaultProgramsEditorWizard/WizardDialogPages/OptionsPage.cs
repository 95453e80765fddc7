/*
 * Options page of the wizard: a user control that shows toggles for settings kept on Helper and
 * buttons for system features such as the Control Panel entry and the web-search dialog for
 * unknown extensions. The constructor builds the controls, then reads the current state into each
 * checkbox and button caption. Each checkbox handler flips its Helper setting and, in most cases,
 * writes the stored value back to the checkbox. IgnoreCheckChanges stops those handlers from
 * reacting while code sets Checked. Actions that need admin rights run directly when the process
 * is elevated; otherwise they restart the wizard elevated with a command-line switch.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Aero.Wizard;
using FileAssociationLibrary;
using DefaultProgramsEditorWizard.Properties;

namespace DefaultProgramsEditorWizard.WizardDialogPages
{
    public class OptionsPage : UserControl
    {
        /// <summary>
        /// Host wizard, used for page navigation and for elevated restarts.
        /// </summary>
        private WizardDialog Wizard;

        public OptionsPage(WizardDialog HostWizard)
        {
            Wizard = HostWizard;
            // Must run before the Refresh calls below, since they write to controls created here.
            InitializeComponent();
            // The crash-test button is shown only in debug mode.
            sbCrashTest.Visible = Program.isDebugMode;
            btInternetOpenWith.Text = (new FileAssociationManager().InternetOpenWithDialogActive() ? "Disable" : "Enable") + " 'Search web for unknown extension' Dialog Box";
            RefreshInstallButtonText();
            RefreshToggleRegistryLinkText();
            RefreshToggleTraceReportText();
            RefreshToggleShellEx();
            RefreshAutoAddFileParameter();
            lbVersion.Text = "Version " + Application.ProductVersion;
            // Version text changes the label's auto-sized width, so the label is placed again to
            // line its right edge up with the OK button's right edge.
            lbVersion.Left = btCancel.Right - lbVersion.Width;
        }

        private void RefreshInstallButtonText()
        {
            this.btToggleControlPanelApplet.Text = (Helper.IsInstalled() ? "Uninstall from Control Panel" : "Install to Control Panel");
        }

        /// <summary>
        /// True while code writes Checked values. Without it, setting Checked would raise
        /// CheckedChanged, and the handler would flip the stored setting again.
        /// </summary>
        private bool IgnoreCheckChanges;

        private void RefreshToggleRegistryLinkText()
        {
            IgnoreCheckChanges = true;
            cbRegistryLinks.Checked = Helper.ShowJumpToVerbLink;
            IgnoreCheckChanges = false;
        }

        private void RefreshToggleTraceReportText()
        {
            IgnoreCheckChanges = true;
            cbDisallowTracing.Checked = Helper.ForbidTraceReport;
            IgnoreCheckChanges = false;
        }

        private void RefreshToggleShellEx()
        {
            IgnoreCheckChanges = true;
            cbShowShellExtensions.Checked = Helper.ShowShellExtensions;
            IgnoreCheckChanges = false;
        }

        private void RefreshAutoAddFileParameter()
        {
            IgnoreCheckChanges = true;
            cbAutoAddFileParameter.Checked = Helper.AutoAddFilePathParameter;
            IgnoreCheckChanges = false;
        }

        /// <summary>
        /// Goes back through the wizard history; with an empty history it opens a new FirstPage
        /// instead.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            if (Wizard.History.Count > 0)
            {
                Wizard.GoBack(sender, e);
            }
            else
            {
                Wizard.SwitchToPage(new FirstPage(Wizard));
            }
        }

        private void btToggleControlPanelApplet_Click(object sender, EventArgs e)
        {
            // Major version below 6 means Windows XP or earlier, where this feature is not
            // offered.
            if (Environment.OSVersion.Version.Major < 6)
            {
                MessageBox.Show(this, "This feature is not available on Windows XP", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Install runs in place when already elevated. Uninstall always goes through
            // RestartElevated with the value from PrepUninstall.
            if (!Helper.IsInstalled())
            {
                if (Helper.isElevated)
                {
                    Helper.Install();
                }
                else
                {
                    Wizard.RestartElevated("-Install");
                }
            }
            else
            {
                Wizard.RestartElevated(Helper.PrepUninstall(), "-Uninstall");
            }
            // Reads IsInstalled again, so the caption matches whatever state the branch above left
            // behind.
            this.RefreshInstallButtonText();
        }

        private void btInternetOpenWith_Click(object sender, EventArgs e)
        {
            FileAssociationManager fam = new FileAssociationManager();
            // The state before the click decides whether to enable or disable.
            bool bWasActive = fam.InternetOpenWithDialogActive();
            bool bIsElevated = Helper.isElevated;
            if (!bWasActive)
            {
                if (bIsElevated)
                {
                    fam.EnableInternetOpenWithDialog();
                }
                else
                {
                    Wizard.RestartElevated("-InternetOpenWithDialog Enable");
                }
            }
            else
            {
                if (bIsElevated)
                {
                    fam.DisableInternetOpenWithDialog();
                }
                else
                {
                    Wizard.RestartElevated("-InternetOpenWithDialog Disable");
                }
            }
            // Queries the state again instead of inverting bWasActive, so the caption shows the
            // actual result even when only an elevated restart was requested.
            btInternetOpenWith.Text = (fam.InternetOpenWithDialogActive() ? "Disable" : "Enable") + " 'Search web for unknown extension' Dialog Box";
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Draws a border only without visual styles and leaves out the bottom panel. For
            // example, at 600x370 with a 45-pixel panel the rectangle is 599 by 324.
            if (!Application.RenderWithVisualStyles)
            {
                using (Pen Border = new Pen(SystemColors.ControlDark, 1))
                    e.Graphics.DrawRectangle(Border, 0, 0, this.Width - 1, this.Height - this.CancelPanel.Height - 1);
            }
            base.OnPaint(e);
        }

        private void allLeaveFeedback_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Helper.OpenWebPage("http://feedback.example/feedback?from=options-page-link&version=" + Application.ProductVersion);
        }

        private void sbCrashTest_Click(object sender, EventArgs e)
        {
            // Deliberate throw for testing. It is reachable only when the button is visible in
            // debug mode.
            throw new Exception("Testing the exception handler");
        }

        private void btHelp_Click(object sender, EventArgs e)
        {
            Helper.RemoteHelp("OptionsPage");
        }

        private void btRefreshExplorer_Click(object sender, EventArgs e)
        {
            Helper.RefreshExplorer();
        }

        private void cbShowShellExtensions_CheckedChanged(object sender, EventArgs e)
        {
            if (IgnoreCheckChanges)
                return;
            // Toggles the stored value instead of reading Checked, then writes it back. For
            // example, stored false and the user checks the box: it becomes true and Checked is
            // set to true under the guard.
            Helper.ShowShellExtensions = !Helper.ShowShellExtensions;
            RefreshToggleShellEx();
        }

        private void cbDisallowTracing_CheckedChanged(object sender, EventArgs e)
        {
            if (IgnoreCheckChanges)
                return;
            // Same toggle-then-sync pattern as the shell extensions option.
            Helper.ForbidTraceReport = !Helper.ForbidTraceReport;
            RefreshToggleTraceReportText();
        }

        private void cbRegistryLinks_CheckedChanged(object sender, EventArgs e)
        {
            if (IgnoreCheckChanges)
                return;
            // Same toggle-then-sync pattern for the registry key links option.
            Helper.ShowJumpToVerbLink = !Helper.ShowJumpToVerbLink;
            RefreshToggleRegistryLinkText();
        }

        private void cbAutoAddFileParameter_CheckedChanged(object sender, EventArgs e)
        {
            if (IgnoreCheckChanges)
                return;
            // Only the stored flag is toggled here; this handler does not call
            // RefreshAutoAddFileParameter.
            Helper.AutoAddFilePathParameter = !Helper.AutoAddFilePathParameter;
        }

        private IContainer components;
        private PageCancelPanel CancelPanel;
        private Button btCancel;
        private Button btHelp;
        private Aero.Controls.ShieldButton sbCrashTest;
        private Button btRefreshExplorer;
        private Panel panel1;
        private CheckBox cbRegistryLinks;
        private CheckBox cbDisallowTracing;
        private CheckBox cbShowShellExtensions;
        private Aero.Controls.ShieldButton btToggleControlPanelApplet;
        private Aero.Controls.ShieldButton btInternetOpenWith;
        private Label lbVersion;
        private Aero.Controls.LinkLabel allLeaveFeedback;
        public Label lbMainInstructions;
        private CheckBox cbAutoAddFileParameter;

        /// <summary>
        /// Frees the designer components container, then the control's base resources.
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
        /// Builds the layout. panel1 fills the page above CancelPanel, which is docked to the
        /// bottom at 45 pixels. The designer captions on the toggle buttons and checkboxes are
        /// replaced by the constructor's Refresh calls.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.cbAutoAddFileParameter = new CheckBox();
            this.cbRegistryLinks = new CheckBox();
            this.cbDisallowTracing = new CheckBox();
            this.cbShowShellExtensions = new CheckBox();
            this.btToggleControlPanelApplet = new Aero.Controls.ShieldButton();
            this.btInternetOpenWith = new Aero.Controls.ShieldButton();
            this.lbVersion = new Label();
            this.allLeaveFeedback = new Aero.Controls.LinkLabel();
            this.lbMainInstructions = new Label();
            this.CancelPanel = new PageCancelPanel();
            this.btHelp = new Button();
            this.btCancel = new Button();
            this.sbCrashTest = new Aero.Controls.ShieldButton();
            this.btRefreshExplorer = new Button();
            this.panel1.SuspendLayout();
            this.CancelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.cbAutoAddFileParameter);
            this.panel1.Controls.Add(this.cbRegistryLinks);
            this.panel1.Controls.Add(this.cbDisallowTracing);
            this.panel1.Controls.Add(this.cbShowShellExtensions);
            this.panel1.Controls.Add(this.btToggleControlPanelApplet);
            this.panel1.Controls.Add(this.btInternetOpenWith);
            this.panel1.Controls.Add(this.lbVersion);
            this.panel1.Controls.Add(this.allLeaveFeedback);
            this.panel1.Controls.Add(this.lbMainInstructions);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(600, 325);
            this.panel1.TabIndex = 73;
            // 
            // cbAutoAddFileParameter
            // 
            this.cbAutoAddFileParameter.AutoSize = true;
            this.cbAutoAddFileParameter.Checked = true;
            this.cbAutoAddFileParameter.CheckState = CheckState.Checked;
            this.cbAutoAddFileParameter.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cbAutoAddFileParameter.Location = new Point(62, 223);
            this.cbAutoAddFileParameter.Name = "cbAutoAddFileParameter";
            this.cbAutoAddFileParameter.Size = new Size(391, 19);
            this.cbAutoAddFileParameter.TabIndex = 60;
            this.cbAutoAddFileParameter.Text = "Automatically add file parameter (\"%1\") after browsing for a program";
            this.cbAutoAddFileParameter.UseVisualStyleBackColor = true;
            this.cbAutoAddFileParameter.CheckedChanged += new EventHandler(this.cbAutoAddFileParameter_CheckedChanged);
            // 
            // cbRegistryLinks
            // 
            this.cbRegistryLinks.AutoSize = true;
            this.cbRegistryLinks.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cbRegistryLinks.Location = new Point(62, 148);
            this.cbRegistryLinks.Margin = new Padding(3, 10, 3, 3);
            this.cbRegistryLinks.Name = "cbRegistryLinks";
            this.cbRegistryLinks.Size = new Size(145, 19);
            this.cbRegistryLinks.TabIndex = 30;
            this.cbRegistryLinks.Text = "Show registry key links";
            this.cbRegistryLinks.UseVisualStyleBackColor = true;
            this.cbRegistryLinks.CheckedChanged += new EventHandler(this.cbRegistryLinks_CheckedChanged);
            // 
            // cbDisallowTracing
            // 
            this.cbDisallowTracing.AutoSize = true;
            this.cbDisallowTracing.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cbDisallowTracing.Location = new Point(62, 198);
            this.cbDisallowTracing.Name = "cbDisallowTracing";
            this.cbDisallowTracing.Size = new Size(254, 19);
            this.cbDisallowTracing.TabIndex = 50;
            this.cbDisallowTracing.Text = "Disallow anonymous internal tracing report";
            this.cbDisallowTracing.UseVisualStyleBackColor = true;
            this.cbDisallowTracing.CheckedChanged += new EventHandler(this.cbDisallowTracing_CheckedChanged);
            // 
            // cbShowShellExtensions
            // 
            this.cbShowShellExtensions.AutoSize = true;
            this.cbShowShellExtensions.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cbShowShellExtensions.Location = new Point(62, 173);
            this.cbShowShellExtensions.Name = "cbShowShellExtensions";
            this.cbShowShellExtensions.Size = new Size(216, 19);
            this.cbShowShellExtensions.TabIndex = 40;
            this.cbShowShellExtensions.Text = "Show context menu shell extensions";
            this.cbShowShellExtensions.UseVisualStyleBackColor = true;
            this.cbShowShellExtensions.CheckedChanged += new EventHandler(this.cbShowShellExtensions_CheckedChanged);
            // 
            // btToggleControlPanelApplet
            // 
            this.btToggleControlPanelApplet.AutoSize = true;
            this.btToggleControlPanelApplet.FlatStyle = FlatStyle.System;
            this.btToggleControlPanelApplet.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btToggleControlPanelApplet.Location = new Point(62, 56);
            this.btToggleControlPanelApplet.Margin = new Padding(5);
            this.btToggleControlPanelApplet.Name = "btToggleControlPanelApplet";
            this.btToggleControlPanelApplet.Padding = new Padding(20, 0, 20, 0);
            this.btToggleControlPanelApplet.Shield = true;
            this.btToggleControlPanelApplet.Size = new Size(181, 27);
            this.btToggleControlPanelApplet.TabIndex = 10;
            this.btToggleControlPanelApplet.Text = "Install to Control Panel";
            this.btToggleControlPanelApplet.UseVisualStyleBackColor = true;
            this.btToggleControlPanelApplet.Click += new EventHandler(this.btToggleControlPanelApplet_Click);
            // 
            // btInternetOpenWith
            // 
            this.btInternetOpenWith.AutoSize = true;
            this.btInternetOpenWith.FlatStyle = FlatStyle.System;
            this.btInternetOpenWith.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btInternetOpenWith.Location = new Point(62, 93);
            this.btInternetOpenWith.Margin = new Padding(5);
            this.btInternetOpenWith.Name = "btInternetOpenWith";
            this.btInternetOpenWith.Padding = new Padding(20, 0, 20, 0);
            this.btInternetOpenWith.Shield = true;
            this.btInternetOpenWith.Size = new Size(326, 27);
            this.btInternetOpenWith.TabIndex = 20;
            this.btInternetOpenWith.Text = "Enable 'Search web for unknown extension' Dialog";
            this.btInternetOpenWith.UseVisualStyleBackColor = true;
            this.btInternetOpenWith.Click += new EventHandler(this.btInternetOpenWith_Click);
            // 
            // lbVersion
            // 
            this.lbVersion.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.lbVersion.AutoSize = true;
            this.lbVersion.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbVersion.Location = new Point(539, 297);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new Size(46, 15);
            this.lbVersion.TabIndex = 77;
            this.lbVersion.Text = "Version";
            // 
            // allLeaveFeedback
            // 
            this.allLeaveFeedback.ActiveLinkColor = Color.FromArgb(0, 102, 204);
            this.allLeaveFeedback.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.allLeaveFeedback.AutoSize = true;
            this.allLeaveFeedback.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.allLeaveFeedback.LinkColor = Color.FromArgb(0, 102, 204);
            this.allLeaveFeedback.Location = new Point(59, 297);
            this.allLeaveFeedback.Margin = new Padding(5, 5, 5, 10);
            this.allLeaveFeedback.Name = "allLeaveFeedback";
            this.allLeaveFeedback.Size = new Size(237, 15);
            this.allLeaveFeedback.TabIndex = 70;
            this.allLeaveFeedback.TabStop = true;
            this.allLeaveFeedback.Text = "Send a comment, suggestion, or bug report";
            this.allLeaveFeedback.VisitedLinkColor = Color.FromArgb(0, 102, 204);
            this.allLeaveFeedback.LinkClicked += new LinkLabelLinkClickedEventHandler(this.allLeaveFeedback_LinkClicked);
            // 
            // lbMainInstructions
            // 
            this.lbMainInstructions.AutoSize = true;
            this.lbMainInstructions.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbMainInstructions.ForeColor = Color.FromArgb(0, 51, 153);
            this.lbMainInstructions.Location = new Point(40, 10);
            this.lbMainInstructions.Margin = new Padding(40, 10, 3, 20);
            this.lbMainInstructions.Name = "lbMainInstructions";
            this.lbMainInstructions.Size = new Size(130, 21);
            this.lbMainInstructions.TabIndex = 73;
            this.lbMainInstructions.Text = "Program Options";
            // 
            // CancelPanel
            // 
            this.CancelPanel.BackColor = SystemColors.Control;
            this.CancelPanel.Controls.Add(this.btHelp);
            this.CancelPanel.Controls.Add(this.btCancel);
            this.CancelPanel.Controls.Add(this.sbCrashTest);
            this.CancelPanel.Controls.Add(this.btRefreshExplorer);
            this.CancelPanel.Dock = DockStyle.Bottom;
            this.CancelPanel.Location = new Point(0, 325);
            this.CancelPanel.Name = "CancelPanel";
            this.CancelPanel.ShowAccentLine = true;
            this.CancelPanel.Size = new Size(600, 45);
            this.CancelPanel.TabIndex = 60;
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
            this.btHelp.TabIndex = 110;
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
            this.btCancel.TabIndex = 80;
            this.btCancel.Text = "OK";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // sbCrashTest
            // 
            this.sbCrashTest.Anchor = AnchorStyles.Left;
            this.sbCrashTest.FlatStyle = FlatStyle.System;
            this.sbCrashTest.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.sbCrashTest.Location = new Point(233, 9);
            this.sbCrashTest.Name = "sbCrashTest";
            this.sbCrashTest.Size = new Size(75, 27);
            this.sbCrashTest.TabIndex = 90;
            this.sbCrashTest.Text = "Crash";
            this.sbCrashTest.UseVisualStyleBackColor = true;
            this.sbCrashTest.Visible = false;
            this.sbCrashTest.Click += new EventHandler(this.sbCrashTest_Click);
            // 
            // btRefreshExplorer
            // 
            this.btRefreshExplorer.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btRefreshExplorer.Location = new Point(45, 9);
            this.btRefreshExplorer.Name = "btRefreshExplorer";
            this.btRefreshExplorer.Size = new Size(182, 27);
            this.btRefreshExplorer.TabIndex = 100;
            this.btRefreshExplorer.Text = "Refresh Windows Explorer";
            this.btRefreshExplorer.UseVisualStyleBackColor = true;
            this.btRefreshExplorer.Click += new EventHandler(this.btRefreshExplorer_Click);
            // 
            // OptionsPage
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.CancelPanel);
            this.Name = "OptionsPage";
            this.Size = new Size(600, 370);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.CancelPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
