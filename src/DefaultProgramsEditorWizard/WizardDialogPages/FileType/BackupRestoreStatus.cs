using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace DefaultProgramsEditorWizard.WizardDialogPages.FileType
{
    /// <summary>
    /// Modal form that runs one backup or restore on a BackgroundWorker and closes itself when the
    /// work ends. The marquee bar shows only that work is running, not how far along it is.
    /// </summary>
    public class BackupRestoreStatus : Form
    {
        private IContainer components;
        private Aero.Controls.MainInstructionsLabel mainInstructionsLabel1;
        private ProgressBar pbStatus;
        private Label label1;
        BackgroundWorker worker = new BackgroundWorker();

        public BackupRestoreStatus(string BackupDir)
        {
            InitializeComponent();
            mainInstructionsLabel1.Text = "Creating backup...";

            worker.DoWork += delegate
            {
                // The backup processes may still be running when CreateBackup returns. The loop
                // waits until every one has exited, and on each pass moves any that are still
                // running to BelowNormal priority.
                List<Process> procs = Backup.CreateBackup(BackupDir);
                //the following loop is necessary for slow systems
                //some of these take quite a while to complete
                do
                {
                    //
                    //In a perfect world, this shouldn't work ... A foreach loop evaluates a collection once at the beggining,
                    //then assigns procs[i] to the enumerator at each iteration until there are no elements left. But the
                    //variable "procs" gets re-evaluated each time we loop, so our this behavior works.
                    //
                    try
                    {
                        foreach (Process p in procs.Where(bp => !bp.HasExited && bp.PriorityClass != ProcessPriorityClass.BelowNormal))
                            p.PriorityClass = ProcessPriorityClass.BelowNormal;
                    }
                    catch (Exception ex) when (ex is InvalidOperationException || ex is Win32Exception)
                    {
                        // A process exited between its HasExited check and its priority access
                        // (Mono reports this as a Win32Exception); the loop condition sees it as
                        // exited.
                    }
                    Thread.Sleep(200); //sleep for less than a second to keep slow pc's from pegging the cpu
                } while (procs.Any(bp => !bp.HasExited));
                procs.ForEach(p => p.Dispose());
                return;
            };

            // The worker is started from Load on the UI thread, so this handler also runs there
            // and can call Close directly. An exception thrown in DoWork also ends here and is
            // shown before the form closes.
            worker.RunWorkerCompleted += (sender, e) => WorkCompleted(e, "An error occurred when attempting to create the backup.");
            // Work starts on Load rather than in the constructor, so the form exists and is shown
            // before the worker can finish and close it.
            this.Load += BackupRestoreStatus_Load;
        }

         public BackupRestoreStatus(string[] datfiles)
        {
            InitializeComponent();
            mainInstructionsLabel1.Text = "Restoring backup...";

            worker.DoWork += delegate
            {
                // Files are restored one at a time in array order. An empty array closes the
                // dialog at once.
                foreach (string datfile in datfiles)
                {
                    Backup.RestoreBackup(datfile);
                }
                return;
            };
            worker.RunWorkerCompleted += (sender, e) => WorkCompleted(e, "An error occurred when attempting to restore the backup.");
            this.Load += BackupRestoreStatus_Load;
        }

        private void BackupRestoreStatus_Load(object sender, EventArgs e)
        {
            worker.RunWorkerAsync();
        }

        private void WorkCompleted(RunWorkerCompletedEventArgs e, string error)
        {
            if (e.Error != null)
            {
                Trace.WriteLine("*BackupRestoreStatus Exception: " + e.Error.ToString());
                MessageBox.Show(this, error, "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Close();
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BackupRestoreStatus));
            this.pbStatus = new ProgressBar();
            this.label1 = new Label();
            this.mainInstructionsLabel1 = new Aero.Controls.MainInstructionsLabel();
            this.SuspendLayout();
            // 
            // pbStatus
            // 
            this.pbStatus.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.pbStatus.Location = new Point(33, 78);
            this.pbStatus.Name = "pbStatus";
            this.pbStatus.Size = new Size(497, 23);
            this.pbStatus.Style = ProgressBarStyle.Marquee;
            this.pbStatus.TabIndex = 75;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(30, 60);
            this.label1.Name = "label1";
            this.label1.Size = new Size(285, 15);
            this.label1.TabIndex = 76;
            this.label1.Text = "This could take a couple minutes, please be patient...";
            // 
            // mainInstructionsLabel1
            // 
            this.mainInstructionsLabel1.AutoSize = true;
            this.mainInstructionsLabel1.Font = new Font("Segoe UI", 12F);
            this.mainInstructionsLabel1.ForeColor = Color.FromArgb(0, 51, 153);
            this.mainInstructionsLabel1.Location = new Point(29, 19);
            this.mainInstructionsLabel1.Margin = new Padding(20, 10, 3, 20);
            this.mainInstructionsLabel1.Name = "mainInstructionsLabel1";
            this.mainInstructionsLabel1.Size = new Size(132, 21);
            this.mainInstructionsLabel1.TabIndex = 74;
            this.mainInstructionsLabel1.Text = "Creating backup...";
            // 
            // BackupRestoreStatus
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(545, 145);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pbStatus);
            this.Controls.Add(this.mainInstructionsLabel1);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackupRestoreStatus";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Default Programs Editor";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
