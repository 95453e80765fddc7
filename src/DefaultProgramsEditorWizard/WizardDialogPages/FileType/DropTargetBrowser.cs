/*
 * Shows a modal dialog for picking a registered COM object to use as a shell drop target. When the
 * form loads, a background worker reads every CLSID drop target and the drop targets already
 * referenced by context-menu verbs, sorts both lists by friendly name, and fills the list view on
 * the UI thread. The search box filters the full list on worker threads, narrowing the previous
 * result when the new query extends the old one. The selected row's DropTargetInfo is kept in
 * SelectedDropTarget for the caller to read after the dialog closes with OK.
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
    public class DropTargetBrowser : Form
    {
        /// <summary>
        /// The load worker replaces this list wholesale, and each search reads it as its starting
        /// set.
        /// </summary>
        private List<DropTargetInfo> DropTargets = new List<DropTargetInfo>();
        /// <summary>
        /// Holds no duplicate CLSIDs, ignoring case, and is appended under its own group on every
        /// refill of the list, whatever the search.
        /// </summary>
        private List<DropTargetInfo> UsedDropTargets = new List<DropTargetInfo>();
        /// <summary>
        /// This and LastSearchQuery are written together only on the UI thread, once a search
        /// result is accepted. It holds a deferred Where query, so each narrowing search chains
        /// another filter over the previous one.
        /// </summary>
        private IEnumerable<DropTargetInfo> LastSearchSet = new List<DropTargetInfo>();
        public DropTargetInfo SelectedDropTarget;
        private string LastSearchQuery = string.Empty;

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

        #region UI
        public DropTargetBrowser()
        {
            InitializeComponent();
            llRegistryVerb.Visible = Helper.ShowJumpToVerbLink;
            // Both stay disabled until LoadListContent first runs and enables them.
            lvCLSIDObjects.Enabled = false;
            sbSearch.Enabled = false;
            sbSearch.TextChanged += sbSearch_TextChanged;
            pbActivity.Style = ProgressBarStyle.Marquee;

            // Load drop targets
            var CLSIDObjects = new BackgroundWorker();
            CLSIDObjects.DoWork += delegate
            {
                DropTargets = FileAssociationManager.GetCLSIDsAsDropTargets();

                // sort it by name
                Func<string, string, int> Compare = (string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase) ? 0 : string.IsNullOrEmpty(a) ? 1 : string.IsNullOrEmpty(b) ? -1 : string.Compare(a, b, true);
                // Compare returns 0 for names equal ignoring case and puts empty or null names
                // last. For example, ("", "Foo") gives 1, so the unnamed entry sorts after "Foo".
                Comparison<DropTargetInfo> byName = (DropTargetInfo a, DropTargetInfo b) => Compare(a.FriendlyTargetName, b.FriendlyTargetName);
                DropTargets.Sort(byName);

                // Load used objects 
                UsedDropTargets = new List<DropTargetInfo>();
                new FileAssociationManager().GetExtensionsWithDetails().ForEach(delegate (ExtensionInfo Ext)
                {
                    Ext.ContextMenuVerbs.Verbs.ForEach(delegate (Verb Item)
                    {
                        var T = Item.GetShellDropTarget();
                        // The first verb found for a CLSID wins, and later verbs using the same
                        // CLSID in any letter case are skipped.
                        if (T != null && !UsedDropTargets.Any(DT => string.Equals(DT.CLSID, T.CLSID, StringComparison.OrdinalIgnoreCase)))
                        {
                            UsedDropTargets.Add(T);
                        }
                    });
                });
                // and sorting here
                UsedDropTargets.Sort(byName);

                // Load it to list on UI thread
                lvCLSIDObjects.BeginInvoke((MethodInvoker)delegate
                {
                    LoadListContent(DropTargets);
                });
            };
            CLSIDObjects.RunWorkerCompleted += (sender, e) =>
            {
                pbActivity.Style = ProgressBarStyle.Continuous;
                // If the worker throws before LoadListContent is queued, the list and search box
                // stay disabled.
                if (e.Error != null)
                {
                    System.Diagnostics.Trace.WriteLine("*DropTargetBrowser Exception: " + e.Error.ToString());
                    MessageBox.Show(this, "An error occurred when attempting to read the registered objects.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            // Started once the dialog has a window, because the worker ends with BeginInvoke,
            // which throws before the handle exists.
            Load += delegate { CLSIDObjects.RunWorkerAsync(); };
        }

        private void sbSearch_TextChanged(object sender, EventArgs e)
        {
            // An empty box restores the full set at once and resets the narrowing state, so the
            // next query starts from DropTargets.
            if (sbSearch.Text == string.Empty)
            {
                // If the user clear the search box, apply the BIG set
                LastSearchQuery = string.Empty;
                LoadListContent(DropTargets);
                return;
            }

            // Perform search. The text is read here, on the UI thread.
            string Query = sbSearch.Text;
            var Search = new BackgroundWorker();
            Search.DoWork += delegate
            {
                // if "Query" is started with the content of "LastSearchQuery"
                // the next search content will have less items, so we don't 
                // have to search through all items from the BIG set, use 
                // "LastSearchSet" instead
                IEnumerable<DropTargetInfo> SearchSet = LastSearchQuery != string.Empty && Query.StartsWith(LastSearchQuery)
                    ? LastSearchSet
                    : DropTargets;

                // CLSIDs match by prefix with the default culture-sensitive comparison, and names
                // match anywhere ignoring case. For example, "{00" matches "{0002...}" and "shell"
                // matches "Shell Extension". Because Where is lazy, the filter actually runs when
                // LoadListContent enumerates it.
                IEnumerable<DropTargetInfo> Result = SearchSet.
                    Where(DT => DT.CLSID.StartsWith(Query) ||
                    DT.FriendlyTargetName.IndexOf(Query, 0, StringComparison.OrdinalIgnoreCase) > -1);

                // Load it to list on UI thread, which also keeps the last query and its result.
                // A search whose text the box no longer holds is dropped.
                lvCLSIDObjects.BeginInvoke((MethodInvoker)delegate
                {
                    // Typing "ab" quickly starts workers for "a" and "ab", and if the "a" result
                    // arrives after the box reads "ab", it is dropped here.
                    if (Query != sbSearch.Text)
                        return;
                    LastSearchSet = Result;
                    LastSearchQuery = Query;
                    LoadListContent(LastSearchSet);
                });
            };
            Search.RunWorkerAsync();
        }

        /// <summary>
        /// Clears and refills the list: the given set goes under "All registered objects", then
        /// UsedDropTargets goes under the used group. It also enables the list and search box.
        /// </summary>
        private void LoadListContent(IEnumerable<DropTargetInfo> AllObjects)
        {
            sbSearch.Enabled = true;
            lvCLSIDObjects.Enabled = true;
            lvCLSIDObjects.Items.Clear();
            foreach (var DT in AllObjects)
            {
                lvCLSIDObjects.Items.Add(new ListViewItem(new[] { DT.FriendlyTargetName, DT.CLSID })
                {
                    // Groups are found by the Name values set in InitializeComponent, so renaming
                    // either group leaves items ungrouped.
                    Group = lvCLSIDObjects.Groups["lvgAllObjects"],
                    Tag = DT
                });
            }
            foreach (var DT in UsedDropTargets)
            {
                lvCLSIDObjects.Items.Add(new ListViewItem(new[] { DT.FriendlyTargetName, DT.CLSID })
                {
                    Group = lvCLSIDObjects.Groups["lvgUsedObjects"],
                    Tag = DT
                });
            }
        }

        private void btHelp_Click(object sender, EventArgs e)
        {
            Helper.RemoteHelp("DropTargetBrowser");
        }

        private void llRegistryVerb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Stays null until the user selects a row.
            if (SelectedDropTarget != null)
            {
                Helper.JumpToKey(SelectedDropTarget.Key);
            }
        }

        private void lvCLSIDObjects_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the selection is cleared, SelectedDropTarget keeps the previously selected
            // object.
            if (lvCLSIDObjects.SelectedItems.Count > 0 && lvCLSIDObjects.SelectedItems[0] != null)
            {
                SelectedDropTarget = lvCLSIDObjects.SelectedItems[0].Tag as DropTargetInfo;
            }
        }

        private void lvCLSIDObjects_DoubleClick(object sender, EventArgs e)
        {
            // Closes the dialog with the same result as the OK button, whose DialogResult is also
            // OK.
            DialogResult = DialogResult.OK;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var usedObjectsGroup = new ListViewGroup("Objects used as DropTarget objects", HorizontalAlignment.Left);
            var allObjectsGroup = new ListViewGroup("All registered objects", HorizontalAlignment.Left);
            var resources = new ComponentResourceManager(typeof(DropTargetBrowser));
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
            usedObjectsGroup.Header = "Objects used as DropTarget objects";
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
            // DropTargetBrowser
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
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DropTargetBrowser";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "DropTarget Browser";
            CancelPanel.ResumeLayout(false);
            CancelPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
