/*
 * Loads every registered COM class as a DelegateExecute candidate on a background worker, along
 * with the distinct objects that context-menu verbs of all extensions already use, and shows them
 * in a grouped list. The constructor disables the list and the search box and runs a marquee until
 * the worker finishes. Completion re-enables them and fills the list through LoadListContent,
 * which the search box also calls with a filtered subset. Selecting an item stores it in
 * SelectedDelegateExecute and enables OK; the jump link opens that object's registry key.
 */
using FileAssociationLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DefaultProgramsEditorWizard.WizardDialogPages.FileType
{
    /// <summary>
    /// Picks a registered COM object to run a verb as its DelegateExecute, the way
    /// DropTargetBrowser picks a DropTarget.
    /// </summary>
    public class DelegateExecuteBrowser : Form
    {
        /// <summary>
        /// Every registered object, sorted by friendly name; the worker replaces this list
        /// wholesale and the search filter reads it.
        /// </summary>
        private List<DelegateExecuteInfo> DelegateExecutes = new List<DelegateExecuteInfo>();
        /// <summary>
        /// Distinct objects already referenced by some verb; every list refresh shows them in full,
        /// whatever the search text.
        /// </summary>
        private List<DelegateExecuteInfo> UsedDelegateExecutes = new List<DelegateExecuteInfo>();
        /// <summary>
        /// Result read by the caller after the dialog closes; OK is enabled only once it is set.
        /// </summary>
        public DelegateExecuteInfo SelectedDelegateExecute;

        private IContainer components;
        private Panel CancelPanel;
        private Button btHelp;
        private Button btNext;
        private Button btCancel;
        private Aero.Controls.LinkLabel llRegistryVerb;
        private ListView lvCLSIDObjects;
        private ColumnHeader chDisplayName;
        private ColumnHeader chCLSID;
        private Aero.Controls.SearchBox sbSearch;
        private ProgressBar pbActivity;

        public DelegateExecuteBrowser()
        {
            InitializeComponent();
            llRegistryVerb.Visible = Helper.ShowJumpToVerbLink;
            // Both controls stay disabled until the worker has filled DelegateExecutes, so the
            // filter never runs against the empty initial list.
            lvCLSIDObjects.Enabled = false;
            sbSearch.Enabled = false;
            sbSearch.TextChanged += sbSearch_TextChanged;
            pbActivity.Style = ProgressBarStyle.Marquee;

            var CLSIDObjects = new BackgroundWorker();
            CLSIDObjects.DoWork += delegate
            {
                // Null names compare as empty strings and case is ignored, so unnamed objects sort
                // ahead of named ones.
                Comparison<DelegateExecuteInfo> byName = (a, b) => string.Compare(a.FriendlyTargetName ?? string.Empty, b.FriendlyTargetName ?? string.Empty, true);
                DelegateExecutes = FileAssociationManager.GetCLSIDsAsDelegateExecutes();
                DelegateExecutes.Sort(byName);

                // Each object used by some verb is listed once, keyed by CLSID ignoring case.
                UsedDelegateExecutes = new List<DelegateExecuteInfo>();
                // Walks the context-menu verbs of every extension; a verb without a
                // DelegateExecute yields null and is skipped below.
                foreach (ExtensionInfo Ext in new FileAssociationManager().GetExtensionsWithDetails())
                {
                    foreach (Verb Item in Ext.ContextMenuVerbs.Verbs)
                    {
                        var DE = Item.GetShellDelegateExecute();
                        if (DE != null && !UsedDelegateExecutes.Any(U => string.Equals(U.CLSID, DE.CLSID, StringComparison.OrdinalIgnoreCase)))
                        {
                            UsedDelegateExecutes.Add(DE);
                        }
                    }
                }
                UsedDelegateExecutes.Sort(byName);
            };
            // Completion runs on the UI thread, so the list is filled there.
            CLSIDObjects.RunWorkerCompleted += delegate
            {
                // Switching back to Continuous stops the marquee animation once loading is done.
                pbActivity.Style = ProgressBarStyle.Continuous;
                sbSearch.Enabled = true;
                lvCLSIDObjects.Enabled = true;
                // The first fill shows every object, matching the still-empty search box.
                LoadListContent(DelegateExecutes);
            };
            CLSIDObjects.RunWorkerAsync();
        }

        private void sbSearch_TextChanged(object sender, EventArgs e)
        {
            // A match is a CLSID prefix or a name containing the text in any case.
            string query = sbSearch.Text;
            // For example, a query of "{ab" matches a CLSID beginning "{AB12" by prefix, and "zip"
            // matches a name such as "Zipped Folder" by containment.
            LoadListContent(DelegateExecutes.Where(DE => DE.CLSID.StartsWith(query, StringComparison.OrdinalIgnoreCase) ||
                (DE.FriendlyTargetName ?? string.Empty).IndexOf(query, StringComparison.OrdinalIgnoreCase) > -1));
        }

        /// <summary>
        /// The search narrows only the all-objects group; the used group is always listed.
        /// </summary>
        private void LoadListContent(IEnumerable<DelegateExecuteInfo> AllObjects)
        {
            // Clearing first makes each call a full rebuild, so repeated keystrokes don't pile up
            // items.
            lvCLSIDObjects.Items.Clear();
            foreach (var DE in AllObjects)
            {
                // Groups are found by the names set in InitializeComponent; Tag carries the info
                // object back to the selection handler.
                lvCLSIDObjects.Items.Add(new ListViewItem(new[] { DE.FriendlyTargetName, DE.CLSID }) { Group = lvCLSIDObjects.Groups["lvgAllObjects"], Tag = DE });
            }
            foreach (var DE in UsedDelegateExecutes)
            {
                // An object that is both registered and in use appears once in each group, each
                // row with its own Tag.
                lvCLSIDObjects.Items.Add(new ListViewItem(new[] { DE.FriendlyTargetName, DE.CLSID }) { Group = lvCLSIDObjects.Groups["lvgUsedObjects"], Tag = DE });
            }
        }

        private void btHelp_Click(object sender, EventArgs e)
        {
            Helper.RemoteHelp("DelegateExecuteBrowser");
        }

        private void llRegistryVerb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Without a selection the link does nothing.
            if (SelectedDelegateExecute != null)
            {
                Helper.JumpToKey(SelectedDelegateExecute.Key);
            }
        }

        private void lvCLSIDObjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A selection change to zero items leaves the previous selection and the enabled OK
            // button as they were.
            if (lvCLSIDObjects.SelectedItems.Count > 0)
            {
                SelectedDelegateExecute = lvCLSIDObjects.SelectedItems[0].Tag as DelegateExecuteInfo;
                btNext.Enabled = true;
            }
        }

        private void lvCLSIDObjects_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking before anything has been selected leaves the dialog open.
            if (SelectedDelegateExecute != null)
            {
                // Setting DialogResult closes the modal form, just as btNext does through its own
                // DialogResult.
                DialogResult = DialogResult.OK;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. The two list groups are named lvgUsedObjects and lvgAllObjects,
        /// which LoadListContent relies on. btNext starts disabled and carries DialogResult OK, so
        /// once it is enabled it both closes the form and returns OK.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var usedObjectsGroup = new ListViewGroup("Objects used as DelegateExecute objects", HorizontalAlignment.Left);
            var allObjectsGroup = new ListViewGroup("All registered objects", HorizontalAlignment.Left);
            CancelPanel = new Panel();
            btHelp = new Button();
            btNext = new Button();
            btCancel = new Button();
            llRegistryVerb = new Aero.Controls.LinkLabel();
            lvCLSIDObjects = new ListView();
            chDisplayName = new ColumnHeader();
            chCLSID = new ColumnHeader();
            sbSearch = new Aero.Controls.SearchBox(components);
            pbActivity = new ProgressBar();
            CancelPanel.SuspendLayout();
            SuspendLayout();
            //
            // CancelPanel
            //
            CancelPanel.BackColor = SystemColors.Control;
            CancelPanel.Controls.Add(btHelp);
            CancelPanel.Controls.Add(btNext);
            CancelPanel.Controls.Add(btCancel);
            CancelPanel.Controls.Add(llRegistryVerb);
            CancelPanel.Dock = DockStyle.Bottom;
            CancelPanel.Location = new Point(0, 515);
            CancelPanel.Name = "CancelPanel";
            CancelPanel.Size = new Size(595, 45);
            CancelPanel.TabIndex = 65;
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
            btHelp.Click += btHelp_Click;
            //
            // btNext
            //
            btNext.Anchor = AnchorStyles.Right;
            btNext.DialogResult = DialogResult.OK;
            btNext.Enabled = false;
            btNext.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btNext.ForeColor = SystemColors.ControlText;
            btNext.Location = new Point(424, 11);
            btNext.Name = "btNext";
            btNext.Size = new Size(75, 23);
            btNext.TabIndex = 40;
            btNext.Text = "OK";
            btNext.UseVisualStyleBackColor = true;
            //
            // btCancel
            //
            btCancel.Anchor = AnchorStyles.Right;
            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btCancel.ForeColor = SystemColors.ControlText;
            btCancel.Location = new Point(505, 11);
            btCancel.Margin = new Padding(3, 3, 15, 3);
            btCancel.Name = "btCancel";
            btCancel.Size = new Size(75, 23);
            btCancel.TabIndex = 45;
            btCancel.Text = "Cancel";
            btCancel.UseVisualStyleBackColor = true;
            //
            // llRegistryVerb
            //
            llRegistryVerb.ActiveLinkColor = Color.FromArgb(0, 102, 204);
            llRegistryVerb.Anchor = AnchorStyles.Left;
            llRegistryVerb.AutoSize = true;
            llRegistryVerb.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            llRegistryVerb.LinkColor = Color.FromArgb(0, 102, 204);
            llRegistryVerb.Location = new Point(47, 15);
            llRegistryVerb.Margin = new Padding(5);
            llRegistryVerb.Name = "llRegistryVerb";
            llRegistryVerb.Size = new Size(163, 15);
            llRegistryVerb.TabIndex = 35;
            llRegistryVerb.TabStop = true;
            llRegistryVerb.Text = "Jump to key in Registry Editor";
            llRegistryVerb.VisitedLinkColor = Color.FromArgb(0, 102, 204);
            llRegistryVerb.LinkClicked += llRegistryVerb_LinkClicked;
            //
            // lvCLSIDObjects
            //
            lvCLSIDObjects.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvCLSIDObjects.Columns.AddRange(new ColumnHeader[] { chDisplayName, chCLSID });
            lvCLSIDObjects.FullRowSelect = true;
            usedObjectsGroup.Header = "Objects used as DelegateExecute objects";
            usedObjectsGroup.Name = "lvgUsedObjects";
            allObjectsGroup.Header = "All registered objects";
            allObjectsGroup.Name = "lvgAllObjects";
            lvCLSIDObjects.Groups.AddRange(new ListViewGroup[] { usedObjectsGroup, allObjectsGroup });
            lvCLSIDObjects.Location = new Point(12, 42);
            lvCLSIDObjects.Margin = new Padding(3, 3, 3, 5);
            lvCLSIDObjects.MultiSelect = false;
            lvCLSIDObjects.Name = "lvCLSIDObjects";
            lvCLSIDObjects.Size = new Size(568, 430);
            lvCLSIDObjects.TabIndex = 67;
            lvCLSIDObjects.UseCompatibleStateImageBehavior = false;
            lvCLSIDObjects.View = View.Details;
            lvCLSIDObjects.SelectedIndexChanged += lvCLSIDObjects_SelectedIndexChanged;
            lvCLSIDObjects.DoubleClick += lvCLSIDObjects_DoubleClick;
            //
            // chDisplayName
            //
            chDisplayName.Text = "Display Name";
            chDisplayName.Width = 250;
            //
            // chCLSID
            //
            chCLSID.Text = "CLSID";
            chCLSID.Width = 290;
            //
            // sbSearch
            //
            sbSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            sbSearch.BackColor = SystemColors.Window;
            sbSearch.BorderStyle = BorderStyle.Fixed3D;
            sbSearch.Location = new Point(348, 12);
            sbSearch.Name = "sbSearch";
            sbSearch.Size = new Size(232, 24);
            sbSearch.TabIndex = 68;
            //
            // pbActivity
            //
            pbActivity.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pbActivity.Location = new Point(12, 482);
            pbActivity.Margin = new Padding(3, 5, 3, 10);
            pbActivity.Name = "pbActivity";
            pbActivity.Size = new Size(568, 20);
            pbActivity.Style = ProgressBarStyle.Continuous;
            pbActivity.TabIndex = 70;
            //
            // DelegateExecuteBrowser
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = btCancel;
            ClientSize = new Size(595, 560);
            Controls.Add(pbActivity);
            Controls.Add(sbSearch);
            Controls.Add(lvCLSIDObjects);
            Controls.Add(CancelPanel);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DelegateExecuteBrowser";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "DelegateExecute Browser";
            CancelPanel.ResumeLayout(false);
            CancelPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
