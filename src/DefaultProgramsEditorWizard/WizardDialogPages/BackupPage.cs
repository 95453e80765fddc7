/*
 * Lists, creates and restores registry backups for this wizard. Each backup is a subfolder of the
 * user's local app data "backups" folder, and only subfolders named with exactly 14 digits are
 * listed. The list is rebuilt each time the wizard shows this page and after each create attempt.
 * Creating or restoring needs elevation. Without it, the wizard restarts elevated with a "-backup"
 * or "-restore <folder>" argument. With it, a BackupRestoreStatus dialog does the work, given
 * either a new timestamp folder or the selected folder's .dat files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Aero.Wizard;
using System.Text.RegularExpressions;
using DefaultProgramsEditorWizard.WizardDialogPages.FileType;

namespace DefaultProgramsEditorWizard.WizardDialogPages
{
    public class BackupPage : UserControl
    {
        /// <summary>
        /// Host wizard, used for page switching, history lookups and elevated restarts.
        /// </summary>
        private WizardDialog Wizard;
        private System.ComponentModel.IContainer components = null;
        private PageCancelPanel CancelPanel;
        private Button btCancel;
        public Label lbMainInstructions;
        private Aero.Controls.ShieldButton btCreateBackup;
        private Aero.Controls.ShieldButton btRestoreBackup;
        private ListView lvBackups;
        private Button btHelp;
        private ColumnHeader chBackupDate;
        private Label lbNoBackups;
        /// <summary>
        /// btCreateBackup_Click names new subfolders here as yyyyMMddHHmmss, which is the 14-digit
        /// form RefreshBackupList accepts.
        /// </summary>
        private String BackupsDir = Path.Combine(Application.LocalUserAppDataPath, "backups");

        public BackupPage(WizardDialog HostWizard)
        {
            Wizard = HostWizard;
            InitializeComponent();
            Wizard.DialogContentChanged += Wizard_DialogContentChanged;
        }
        /// <summary>
        /// Rebuilds the list whenever this page becomes visible, so backups made since it was last
        /// shown appear.
        /// </summary>
        private void Wizard_DialogContentChanged(Control NowVisible)
        {
            if (NowVisible.Equals(this))
            {
                RefreshBackupList();
            }
        }
        private void RefreshBackupList()
        {
            lvBackups.Items.Clear();
            if (Directory.Exists(BackupsDir))
            {
                // Reverses the order Directory.GetDirectories returns; when that order is by name,
                // the newest timestamp comes first.
                foreach (String FoundBackup in Directory.GetDirectories(BackupsDir).Reverse())
                {
                    // Removes the parent path and its separator, leaving only the last path
                    // segment.
                    var directory = FoundBackup.Remove(0, Path.GetDirectoryName(FoundBackup).Length + 1);
                    
                    // Any other folder name is skipped silently.
                    if (Regex.IsMatch(directory, @"^[0-9]{14}$"))
                    {
                        // Digits 0-3 give the year, 4-5 the month, 6-7 the day, 8-9 the hour,
                        // 10-11 the minute and 12-13 the second. The result is shown as a local
                        // time string.
                        var backupDate = (new DateTime(
                            Convert.ToInt32(directory.Substring(0, 4)),
                            Convert.ToInt32(directory.Substring(4, 2)),
                            Convert.ToInt32(directory.Substring(6, 2)),
                            Convert.ToInt32(directory.Substring(8, 2)),
                            Convert.ToInt32(directory.Substring(10, 2)),
                            Convert.ToInt32(directory.Substring(12, 2)),
                            DateTimeKind.Local
                            )).ToString();
                        // The Tag keeps the full folder path, which btRestoreBackup_Click reads
                        // back.
                        lvBackups.Items.Add(new ListViewItem(new String[] { backupDate }) { Tag = FoundBackup });
                    }
                }
            }
            // An empty list is disabled and "No backups found." is shown in its place.
            lvBackups.Enabled = (lvBackups.Items.Count > 0);
            lbNoBackups.Visible = !lvBackups.Enabled;
            // Clear drops any selection, so Restore is disabled after each refresh until a row is
            // picked.
            btRestoreBackup.Enabled = (lvBackups.SelectedIndices.Count > 0 && lvBackups.SelectedIndices[0] > -1);
            // The shield marks that clicking will restart the program elevated, so it is shown
            // only when not already elevated.
            btCreateBackup.Shield = !Helper.isElevated;
            btRestoreBackup.Shield = !Helper.isElevated;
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
        private void lvBackups_SelectedIndexChanged(object sender, EventArgs e)
        {
            btRestoreBackup.Enabled = (lvBackups.SelectedIndices.Count > 0 && lvBackups.SelectedIndices[0] > -1);
        }
        private void btCreateBackup_Click(object sender, EventArgs e)
        {
            Trace.WriteLine("*BackupPage: CreateBackup");
            // A Win32Exception from the elevated restart is ignored, leaving this page open and
            // unchanged.
            if (!Helper.isElevated)
            {
                try
                {
                    Wizard.RestartElevated("-backup");
                }
                catch (System.ComponentModel.Win32Exception)
                {
                }
            }
            else
            {
                // Uses the current local time in the same 14-digit format that RefreshBackupList
                // parses.
                new BackupRestoreStatus(Path.Combine(BackupsDir, DateTime.Now.ToString("yyyyMMddHHmmss"))).ShowDialog();
            }
            RefreshBackupList();
        }
        private void btCancel_Click(object sender, EventArgs e)
        {
            // With empty history, starts a new FirstPage. Otherwise it returns to the most recent
            // FirstPage; Last throws InvalidOperationException if history holds none.
            if (Wizard.History.Count == 0)
            {
                Wizard.SwitchToPage(new FirstPage(Wizard));
                return;
            }
            Wizard.SwitchToPage(Wizard.History.Last(page => page is FirstPage));
        }
        private void btHelp_Click(object sender, EventArgs e)
        {
            Helper.RemoteHelp("BackupPage");
        }
        private void btRestoreBackup_Click(object sender, EventArgs e)
        {
            Trace.WriteLine("*BackupPage: RestoreBackup");
            // Nothing happens unless a row is selected and its folder still exists.
            if ((lvBackups.SelectedIndices.Count > 0 && lvBackups.SelectedIndices[0] > -1))
            {
                var selectedDir = (lvBackups.Items[lvBackups.SelectedIndices[0]].Tag as String);
                if (Directory.Exists(selectedDir))
                {
                    if (!Helper.isElevated)
                    {
                        try
                        {
                            // The folder path is appended after a single space, without quotes.
                            Wizard.RestartElevated("-restore " + selectedDir);
                        }
                        catch (System.ComponentModel.Win32Exception)
                        {
                        }
                    }
                    else
                    {
                        // The restore runs only if the user confirms the warning, and then every
                        // .dat file in the folder is passed to BackupRestoreStatus.
                        if (MessageBox.Show(
                            this, "Registry restore operations can take quite a few minutes and monopolize system resources. Please pause doing anything important and leave your computer alone while the backup restores.", "Default Programs Editor", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation
                            ) == DialogResult.OK)
                        {
                            new BackupRestoreStatus(Directory.GetFiles(selectedDir, "*.dat")).ShowDialog();
                        }
                    }
                }
            }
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
        /// The rows added here are replaced by RefreshBackupList each time the page is shown.
        /// </summary>
        private void InitializeComponent()
        {
            ListViewItem listViewItem1 = new ListViewItem(new string[] { "Open", "Edit Plus 3", "File Type" }, -1);
            ListViewItem listViewItem2 = new ListViewItem(new string[] { "Edit", "something.exe", "Extension" }, -1);
            this.lbMainInstructions = new Label();
            this.lbNoBackups = new Label();
            this.CancelPanel = new PageCancelPanel();
            this.btHelp = new Button();
            this.btCancel = new Button();
            this.lvBackups = new ListView();
            this.chBackupDate = new ColumnHeader();
            this.btRestoreBackup = new Aero.Controls.ShieldButton();
            this.btCreateBackup = new Aero.Controls.ShieldButton();
            this.CancelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbMainInstructions
            // 
            this.lbMainInstructions.AutoSize = true;
            this.lbMainInstructions.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbMainInstructions.ForeColor = Color.FromArgb(0, 51, 153);
            this.lbMainInstructions.Location = new Point(40, 10);
            this.lbMainInstructions.Margin = new Padding(40, 10, 3, 20);
            this.lbMainInstructions.Name = "lbMainInstructions";
            this.lbMainInstructions.Size = new Size(256, 21);
            this.lbMainInstructions.TabIndex = 59;
            this.lbMainInstructions.Text = "Create and restore registry backups";
            // 
            // lbNoBackups
            // 
            this.lbNoBackups.Anchor = AnchorStyles.Top;
            this.lbNoBackups.AutoSize = true;
            this.lbNoBackups.BackColor = SystemColors.Control;
            this.lbNoBackups.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbNoBackups.ForeColor = SystemColors.ControlText;
            this.lbNoBackups.Location = new Point(246, 152);
            this.lbNoBackups.Margin = new Padding(60, 0, 3, 0);
            this.lbNoBackups.Name = "lbNoBackups";
            this.lbNoBackups.Size = new Size(108, 15);
            this.lbNoBackups.TabIndex = 78;
            this.lbNoBackups.Text = "No backups found.";
            // 
            // CancelPanel
            // 
            this.CancelPanel.BackColor = SystemColors.Control;
            this.CancelPanel.Controls.Add(this.btHelp);
            this.CancelPanel.Controls.Add(this.btCancel);
            this.CancelPanel.Dock = DockStyle.Bottom;
            this.CancelPanel.Location = new Point(0, 325);
            this.CancelPanel.Name = "CancelPanel";
            this.CancelPanel.ShowAccentLine = true;
            this.CancelPanel.Size = new Size(600, 45);
            this.CancelPanel.TabIndex = 40;
            // 
            // btHelp
            // 
            this.btHelp.Anchor = AnchorStyles.Left;
            this.btHelp.ForeColor = SystemColors.ControlText;
            this.btHelp.Image = global::DefaultProgramsEditorWizard.Properties.Resources.help_19x19;
            this.btHelp.Location = new Point(12, 9);
            this.btHelp.Margin = new Padding(12, 12, 3, 3);
            this.btHelp.Name = "btHelp";
            this.btHelp.Size = new Size(27, 27);
            this.btHelp.TabIndex = 50;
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
            this.btCancel.TabIndex = 40;
            this.btCancel.Text = "OK";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            // 
            // lvBackups
            // 
            this.lvBackups.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.lvBackups.Columns.AddRange(new ColumnHeader[] {
            this.chBackupDate});
            this.lvBackups.Enabled = false;
            this.lvBackups.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lvBackups.ForeColor = SystemColors.ControlText;
            this.lvBackups.FullRowSelect = true;
            this.lvBackups.HideSelection = false;
            this.lvBackups.Items.AddRange(new ListViewItem[] {
            listViewItem1,
            listViewItem2});
            this.lvBackups.Location = new Point(62, 93);
            this.lvBackups.Margin = new Padding(3, 5, 60, 3);
            this.lvBackups.MultiSelect = false;
            this.lvBackups.Name = "lvBackups";
            this.lvBackups.Size = new Size(477, 185);
            this.lvBackups.TabIndex = 20;
            this.lvBackups.UseCompatibleStateImageBehavior = false;
            this.lvBackups.View = View.Details;
            this.lvBackups.SelectedIndexChanged += new EventHandler(this.lvBackups_SelectedIndexChanged);
            // 
            // chBackupDate
            // 
            this.chBackupDate.Text = "Backup Date";
            this.chBackupDate.Width = 461;
            // 
            // btRestoreBackup
            // 
            this.btRestoreBackup.FlatStyle = FlatStyle.System;
            this.btRestoreBackup.Font = new Font("Segoe UI", 9F);
            this.btRestoreBackup.Location = new Point(216, 56);
            this.btRestoreBackup.Margin = new Padding(5);
            this.btRestoreBackup.Name = "btRestoreBackup";
            this.btRestoreBackup.Shield = true;
            this.btRestoreBackup.Size = new Size(186, 27);
            this.btRestoreBackup.TabIndex = 30;
            this.btRestoreBackup.Text = "Restore selected backup";
            this.btRestoreBackup.UseVisualStyleBackColor = true;
            this.btRestoreBackup.Click += new EventHandler(this.btRestoreBackup_Click);
            // 
            // btCreateBackup
            // 
            this.btCreateBackup.FlatStyle = FlatStyle.System;
            this.btCreateBackup.Font = new Font("Segoe UI", 9F);
            this.btCreateBackup.Location = new Point(62, 56);
            this.btCreateBackup.Margin = new Padding(5);
            this.btCreateBackup.Name = "btCreateBackup";
            this.btCreateBackup.Shield = true;
            this.btCreateBackup.Size = new Size(144, 27);
            this.btCreateBackup.TabIndex = 10;
            this.btCreateBackup.Text = "Create a backup";
            this.btCreateBackup.UseVisualStyleBackColor = true;
            this.btCreateBackup.Click += new EventHandler(this.btCreateBackup_Click);
            // 
            // BackupPage
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.lbNoBackups);
            this.Controls.Add(this.lvBackups);
            this.Controls.Add(this.btRestoreBackup);
            this.Controls.Add(this.btCreateBackup);
            this.Controls.Add(this.CancelPanel);
            this.Controls.Add(this.lbMainInstructions);
            this.Name = "BackupPage";
            this.Size = new Size(600, 370);
            this.CancelPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
