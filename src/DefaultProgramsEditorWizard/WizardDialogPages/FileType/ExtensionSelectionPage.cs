/*
 * Lists registered file extensions in a virtual list view so the user can pick some to edit or, on
 * a delete page, one to remove. On load a worker fills CompleteList from FileAssociationManager,
 * and LoadListView turns any list into the deduplicated CurrentList that the virtual-item
 * callbacks index into. Typing in the search box starts a timer whose Elapsed handler calls
 * Filter, which runs a cancellable BackgroundWorker over the full list or the previous result
 * subset and reloads the view with the matches. Next, Enter and double-click map selected row
 * indices back into CurrentList, then switch wizard pages or delete through the registry or a .reg
 * file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows.Forms;

using Aero.Wizard;
using Aero.Controls;

using DefaultProgramsEditorWizard.Properties;

using FileAssociationLibrary;

namespace DefaultProgramsEditorWizard.WizardDialogPages.FileType
{
    public partial class ExtensionSelectionPage : System.Windows.Forms.UserControl
    {
        #region Protected fields
        /// <summary>
        /// Host dialog, used to switch pages, check the page history and close.
        /// </summary>
        private WizardDialog Wizard;

        /// <summary>
        /// Set from ShowProgIDColumn; when true, the general search also matches ProgID key names.
        /// </summary>
        private bool SearchProgIDs;

        /// <summary>
        /// Rows built for the range the view last asked to cache; entry i holds row firstItem + i.
        /// </summary>
        private ListViewItem[] ListViewCache;
        /// <summary>
        /// The sequence now shown; every row index in the view is an index into it, so LoadListView
        /// replaces it together with VirtualListSize.
        /// </summary>
        private IEnumerable<ExtensionInfo> CurrentList;
        /// <summary>
        /// Matches of the last finished, uncancelled search, reused when a new query starts with
        /// LastSearchTerm.
        /// </summary>
        private List<ExtensionInfo> LastSearchSubset = null;
        /// <summary>
        /// Row index of ListViewCache[0].
        /// </summary>
        private int firstItem;
        #endregion
        #region Public fields
        /// <summary>
        /// Page that Next opens when set; when null, Next builds a ContextMenuPage from the
        /// selection.
        /// </summary>
        public Control NextDestination { get; set; }

        /// <summary>
        /// Forwards to the list view; with false only one row can be selected.
        /// </summary>
        public bool MultiSelect
        {
            get { return lvExtensions.MultiSelect; }
            set { lvExtensions.MultiSelect = value; }
        }

        /// <summary>
        /// Fixed at construction; in delete mode Enter and double-click press the delete button
        /// instead of Next.
        /// </summary>
        public bool isDeleteExtensionPage { get; private set; }

        /// <summary>
        /// Rebuilt from the view's selection, after a Clear, by Next and by both delete handlers.
        /// </summary>
        public List<ExtensionInfo> SelectedExtensions = new List<ExtensionInfo>();
        #endregion

        /// <summary>
        /// Full extension set; empty until the load worker assigns it, and the source for cleared
        /// searches and non-prefix queries.
        /// </summary>
        private IEnumerable<ExtensionInfo> CompleteList = new List<ExtensionInfo>();
        /// <summary>
        /// Query of the last completed search; while empty, no subset is reused.
        /// </summary>
        private string LastSearchTerm = string.Empty;
        /// <summary>
        /// Searches still running; each new search cancels those listed, and each worker removes
        /// itself when it completes.
        /// </summary>
        private List<BackgroundWorker> ActiveQueries = new List<BackgroundWorker>();
        /// <summary>
        /// Started on every non-empty text change; Elapsed stops it and filters on the text present
        /// at that moment.
        /// </summary>
        private System.Timers.Timer delay = new System.Timers.Timer(2000);

        #region Constructor
        /// <summary>
        /// ShowProgIDColumn adds a third column and turns on ProgID matching; isDeleteExtension
        /// puts the page into delete mode.
        /// </summary>
        public ExtensionSelectionPage(WizardDialog HostWizard, Control NextPage, bool ShowProgIDColumn, bool isDeleteExtension)
        {
            this.Wizard = HostWizard;
            this.SearchProgIDs = ShowProgIDColumn;

            this.NextDestination = NextPage;

            InitializeComponent();

            if (ShowProgIDColumn)
            {
                lvExtensions.Columns.Add("File type");

                lvExtensions.Columns[0].Width = 100;
                lvExtensions.Columns[1].Width = 220;
                // With the designer width of 516: 516 - (220 + 100) - 25 = 171 pixels for the new
                // column.
                lvExtensions.Columns[2].Width = lvExtensions.Width - (lvExtensions.Columns[1].Width + 100) - 25;
            }

            this.isDeleteExtensionPage = isDeleteExtension;

            if (isDeleteExtensionPage)
            {
                this.lbMainInstructions.Text = "Select an extension to delete";
                // Next is hidden in delete mode, so the delete button takes Next's right edge: 429
                // + 75 - 138 = 366 with the designer sizes.
                sbDeleteExtension.Location = new Point(this.btNext.Location.X + this.btNext.Width - sbDeleteExtension.Width,
                    sbDeleteExtension.Location.Y);
                sbDeleteExtension.Visible = true;
                // The shield marks that saving to the registry needs elevation.
                tsmiRegistry.Image = SystemIcons.Shield.ToBitmap();
                btNext.Visible = false;
            }

            // In virtual mode rows come from these two handlers, not from an Items collection.
            lvExtensions.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(RetrieveVirtualItem);
            lvExtensions.CacheVirtualItems += new CacheVirtualItemsEventHandler(CacheVirtualItems);

            sbSearch.SearchTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(SearchTextBox_KeyDown);
            sbSearch.TextChanged += new System.EventHandler(sbSearch_TextChanged);

            // Elapsed is the only path from typed text into Filter, apart from clearing the box.
            delay.Elapsed += new ElapsedEventHandler(delay_Elapsed);
            // The timer raises Elapsed on the UI thread, so searches start and finish there.
            delay.SynchronizingObject = this;
        }
        #endregion

        #region Events
        private void ExtensionSelectionPage_Load(object sender, EventArgs e)
        {
            // Marquee shows that loading is under way; the completion handler sets it back.
            this.pbActivity.Style = ProgressBarStyle.Marquee;
            BackgroundWorker loadFilesWorker = new BackgroundWorker();
            loadFilesWorker.DoWork += delegate
            {
                // Extensions are loaded on a worker thread and shown on the UI thread. The
                // completion handler then returns the progress bar to its idle style.
                CompleteList = new FileAssociationManager().GetExtensionsWithDetails();
                // DoWork runs off the UI thread, so the view is filled through BeginInvoke.
                lvExtensions.BeginInvoke((MethodInvoker)delegate ()
                {
                    LoadListView(CompleteList);
                    lvExtensions.Focus();
                });
            };
            // The worker is created on the UI thread, so this handler runs there.
            loadFilesWorker.RunWorkerCompleted += delegate
            {
                pbActivity.Style = ProgressBarStyle.Continuous;
            };
            loadFilesWorker.RunWorkerAsync();
        }

        private void SearchTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter: on the delete page it deletes, otherwise it moves to the next
            // page.
            if (e.KeyValue == (int)Keys.Enter)
            {
                if (isDeleteExtensionPage)
                {
                    sbDeleteExtension.PerformClick();
                    return;
                }

                btNext.PerformClick();
            }
        }

        /// <summary>
        /// Stopping first makes each start give one search.
        /// </summary>
        private void delay_Elapsed(object sender, ElapsedEventArgs e)
        {
            Console.WriteLine("STOP");
            delay.Stop();
            Filter(sbSearch.Text);
        }

        private void sbSearch_TextChanged(object sender, EventArgs e)
        {
            // Clearing the box filters at once, cancelling searches and restoring the full list,
            // with no delay.
            if (sbSearch.Text == string.Empty)
            {
                Filter(sbSearch.Text);
            }
            else
            {
                try
                {
                    Console.WriteLine("started...");

                    // A later change restarts the timer; failures from a missing or disposed timer
                    // are only traced.
                    delay.Interval = 10;
                    delay.Start();
                }
                catch (NullReferenceException NR)
                {
                    Trace.WriteLine("ExtensionSelectionPage: SearchBox TextChanged Exception: " + NR.GetBaseException());
                }
                catch (ObjectDisposedException OD)
                {
                    Trace.WriteLine("ExtensionSelectionPage: SearchBox TextChanged Exception: " + OD.GetBaseException());
                }
            }
        }
        #endregion
        #region Buttons and Clicking Stuff
        /// <summary>
        /// Each selected row index picks the entry at that position in CurrentList, the same order
        /// the rows were built from; e.g. row 3 yields the fourth entry.
        /// </summary>
        private void btNext_Click(object sender, EventArgs e)
        {
            this.SelectedExtensions.Clear();

            foreach (int selectedIndex in lvExtensions.SelectedIndices)
            {
                if (selectedIndex >= -1)
                {
                    // ToArray enumerates CurrentList again for every selected index.
                    this.SelectedExtensions.Add(this.CurrentList.ToArray()[selectedIndex]);
                }
            }

            // With nothing selected the user is told and the page stays.
            if (SelectedExtensions.Count > 0)
            {
                if (NextDestination != null)
                {
                    this.Wizard.SwitchToPage(NextDestination);
                }
                else
                {
                    this.Wizard.SwitchToPage(new ContextMenuPage(this.Wizard, this.SelectedExtensions));
                }
            }
            else
            {
                MessageBox.Show(this, "You must select at least one extension to edit.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Double-click acts like Enter: delete on the delete page, Next otherwise.
        /// </summary>
        private void lvExtensions_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (isDeleteExtensionPage)
            {
                sbDeleteExtension.PerformClick();
            }
            else
            {
                btNext.PerformClick();
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // With no earlier page the whole dialog closes with Cancel; otherwise it goes back one
            // page.
            if (Wizard.History.Count == 0)
            {
                Wizard.Close(DialogResult.Cancel);
            }
            else
            {
                Wizard.GoBack(sender, e);
            }
        }

        private void lvExtensions_KeyDown(object sender, KeyEventArgs e)
        {
            // Same routing as the search box's Enter key.
            if (e.KeyValue == (int)Keys.Enter)
            {
                if (isDeleteExtensionPage)
                {
                    sbDeleteExtension.PerformClick();
                }
                else
                {
                    btNext.PerformClick();
                }
            }
        }
        #endregion

        #region Last Page an SearchBox 

        /// <summary>
        /// Empties the view and drops the cache first, so no callback reads old rows against the
        /// new list.
        /// </summary>
        private void LoadListView(IEnumerable<ExtensionInfo> info)
        {
            lvExtensions.VirtualListSize = 0;
            ListViewCache = null;
            // Distinct is lazy, so Count, ToList and ToArray each run the dedup again over the
            // source.
            CurrentList = info.Distinct(new Helper.ExtensionComparer());

            // VirtualListSize and the selection are set in a later message of the UI thread.
            lvExtensions.BeginInvoke((MethodInvoker)delegate ()
            {
                // Deferred to a later message on the UI thread, after the current handler returns.
                lvExtensions.VirtualListSize = CurrentList.Count();

                if (lvExtensions.VirtualListSize > 0)
                {
                    // select first item
                    ListView.SelectedIndexCollection selectedIndices = new ListView.SelectedIndexCollection(lvExtensions);
                    selectedIndices.Clear();
                    // Row 0 is selected so Next or Enter works without a click.
                    selectedIndices.Add(0);
                }
            });


        }

        /// <summary>
        /// Empty queries are handled at once on the caller's thread; others run on a new worker
        /// that cancels older ones.
        /// </summary>
        private void Filter(string RawQuery)
        {
            string CleanQuery = RawQuery.Trim();

            // A query of only spaces counts as empty after Trim.
            if (CleanQuery == string.Empty) // user deleted their search query
            {
                this.ActiveQueries.ForEach((query) =>
                {
                    query.CancelAsync(); // cancel any searches in progress
                });

                lvExtensions.HideSelection = false;
                lvExtensions.Enabled = true;
                this.pbActivity.Style = ProgressBarStyle.Continuous;

                LoadListView(CompleteList);
                return;
            }

            BackgroundWorker background = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };

            // Runs on a pool thread; the view is disabled and the marquee started through
            // BeginInvoke.
            background.DoWork += delegate (object o, DoWorkEventArgs args)
            {
                this.BeginInvoke((MethodInvoker)delegate ()
                {
                    lvExtensions.HideSelection = true;
                    lvExtensions.Enabled = false;
                    this.pbActivity.Style = ProgressBarStyle.Marquee;
                });

                List<ExtensionInfo> results = new List<ExtensionInfo>();

                // Prefix shortcut: after "jp", a search for "jpg" scans only the "jp" matches,
                // since any extension, description or ProgID matching "jpg" also matches "jp".
                IEnumerable<ExtensionInfo> SearchSubset = this.LastSearchTerm.Length > 0 && CleanQuery.StartsWith(this.LastSearchTerm)
                    ? this.LastSearchSubset // partial results from last search, shortcut for faster searches
                    : CompleteList.ToList();

                // A colon switches to the Editor:Command form, matched against each extension's
                // context menu verbs.
                int colon = CleanQuery.IndexOf(':');
                if (colon > -1)
                {
                    // A query ending in ':' scans the full list, since the subset of a longer
                    // query is too narrow.
                    if (CleanQuery.EndsWith(":"))
                    {
                        SearchSubset = CompleteList.ToList(); // user deleted part of Editor:Exe, restore SearchSubset
                    }

                    // "open:notepad" gives tEditor "open" and tCommand "notepad"; either part as
                    // "*" matches anything.
                    string tEditor = CleanQuery.Substring(0, colon);
                    string tCommand = CleanQuery.Substring(colon + 1);

                    foreach (ExtensionInfo Ext in SearchSubset)
                    {
                        foreach (Verb CurrentVerb in Ext.ContextMenuVerbs.Verbs)
                        {
                            string sCommand = FileAssociationManager.CleanExePath(CurrentVerb.Command);
                            string sFileName = Path.GetFileName(sCommand);

                            // Shell extension verbs are never matched.
                            if (CurrentVerb.isShellExtension == false)
                            {
                                // first search editor, if provided
                                if (tEditor != "*" ? string.Equals(Helper.SmartRemoveAmpersands(CurrentVerb.GetShellDisplayText()), tEditor, StringComparison.InvariantCultureIgnoreCase) : true)
                                {
                                    // then, if the user provided a 'command' part AND it isn't set to all or is null
                                    if (tCommand != "*" ? (!string.IsNullOrEmpty(sFileName) && sFileName.StartsWith(tCommand, System.StringComparison.InvariantCultureIgnoreCase) || Helper.GetProgramFriendlyName(sCommand).StartsWith(tCommand, System.StringComparison.InvariantCultureIgnoreCase)) : true)
                                    {
                                        // Break after the first matching verb so an extension is
                                        // added only once.
                                        results.Add(Ext);
                                        break;
                                    }
                                }
                            }

                            // Cancellation is checked after each verb and each extension so a
                            // stale search ends early.
                            if (background.CancellationPending)
                            {
                                break;
                            }
                        }

                        if (background.CancellationPending)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // not searching for (program:command), do general search
                    foreach (ExtensionInfo Ext in SearchSubset)
                    {
                        // Matches an extension prefix with or without the dot ("png" hits ".png"
                        // by the second test), a substring of the description, or a ProgID
                        // substring when SearchProgIDs is set.
                        if (Ext.Extension.StartsWith(CleanQuery, System.StringComparison.InvariantCultureIgnoreCase) || // searching .jpg or .png
                                Ext.Extension.StartsWith("." + CleanQuery, System.StringComparison.InvariantCultureIgnoreCase) || // searching jpg or png
                                Ext.DescriptionInfo.Description.IndexOf(CleanQuery, System.StringComparison.InvariantCultureIgnoreCase) > -1 ||
                                SearchProgIDs && Ext.ProgID != null && !String.IsNullOrEmpty(Ext.ProgID.KeyName) && Ext.ProgID.KeyName.IndexOf(CleanQuery, System.StringComparison.InvariantCultureIgnoreCase) > -1 // searching simple interface for open with, does the ProgID contain this string
                            )
                        {
                            results.Add(Ext);
                        }

                        if (background.CancellationPending)
                        {
                            break;
                        }
                    }
                }

                // The cancellation flag goes with the results so the completion handler can drop
                // stale ones.
                args.Result = new ResultsGroup()
                {
                    SearchQuery = CleanQuery,
                    ResultList = results,
                    IsCancelled = background.CancellationPending
                };
            };

            // Only uncancelled results become the new shortcut subset and are shown.
            background.RunWorkerCompleted += delegate (object o, RunWorkerCompletedEventArgs args)
            {
                ResultsGroup result = (args.Result as ResultsGroup);
                if (result.IsCancelled == false)
                {
                    List<ExtensionInfo> SearchResults = result.ResultList;

                    this.LastSearchTerm = CleanQuery;
                    this.LastSearchSubset = SearchResults; // store last results for future searches

                    this.BeginInvoke((MethodInvoker)delegate ()
                    {
                        this.lvExtensions.HideSelection = false;
                        this.lvExtensions.Enabled = true;
                        this.pbActivity.Style = ProgressBarStyle.Continuous;
                        LoadListView(SearchResults);
                    });
                }
                // The worker leaves ActiveQueries whether or not it was cancelled.
                this.ActiveQueries.Remove(background);
            };

            // Older searches are cancelled before this one is added, so only the newest can update
            // the view.
            foreach (BackgroundWorker q in this.ActiveQueries)
            {
                if (q != null)
                {
                    q.CancelAsync();
                }
            }

            this.ActiveQueries.Add(background);

            background.RunWorkerAsync();
        } // end of filter()
        #endregion
        #region Virtual ListView Stuff
        // https://msdn.microsoft.com/en-us/library/system.windows.forms.listview.retrievevirtualitem(v=vs.110).aspx
        private void RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Check to see if the requested item is currently in the cache.
            if (ListViewCache != null && e.ItemIndex >= this.firstItem && e.ItemIndex < this.firstItem + ListViewCache.Length)
            {
                // A cache hit, so get the ListViewItem from the cache instead of making a
                // new one.
                e.Item = this.ListViewCache[e.ItemIndex - this.firstItem];
            }
            else
            {
                // A cache miss, so create a new ListViewItem and pass it back.
                e.Item = new ListViewItem(BuildExtListItem(this.CurrentList.ToList()[e.ItemIndex]));
            }
        }

        // https://msdn.microsoft.com/en-us/library/system.windows.forms.listview.cachevirtualitems(v=vs.110).aspx
        private void CacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
        {
            // Check if the cache needs to be updated.
            if (ListViewCache != null && e.StartIndex >= firstItem && e.EndIndex <= firstItem + ListViewCache.Length)
            {
                // If so, then it isn't necessary to recreate the cache.
                return;
            }

            // Rebuilds the cache for the requested range; StartIndex 10 and EndIndex 19 give 10
            // rows.
            firstItem = e.StartIndex;
            int length = e.EndIndex - e.StartIndex + 1; // indexes are inclusive

            ListViewCache = new ListViewItem[length];

            // Fill the cache with the appropriate ListViewItems.
            for (int i = 0; i < length; i++)
            {
                // Each row calls ToList on CurrentList, which runs Distinct over the source again.
                ListViewCache[i] = new ListViewItem(BuildExtListItem(this.CurrentList.ToList()[firstItem + i]));
            }
        }

        /// <summary>
        /// Cells are extension, description and ProgID key name; the third shows only when the
        /// ProgID column was added.
        /// </summary>
        private string[] BuildExtListItem(ExtensionInfo extensionInfo)
        {
            return new string[] { extensionInfo.Extension, extensionInfo.DescriptionInfo.Description, extensionInfo.ProgID.KeyName };
        }
        #endregion
        #region DLL calling + Design
        protected override void OnPaint(PaintEventArgs e)
        {
            // Without visual styles a 1-pixel border frames the area above the cancel panel; at
            // 600×370 with a 45-pixel panel it ends at (599, 324).
            if (!Application.RenderWithVisualStyles)
            {
                using (Pen border = new Pen(SystemColors.ControlDark, 1))
                {
                    e.Graphics.DrawRectangle(border, 0, 0, this.Width - 1, this.Height - this.CancelPanel.Height - 1);
                }
            }
            base.OnPaint(e);
        }

        private void btHelp_Click(object sender, EventArgs e)
        {
            // Opens help under this page's key.
            Helper.RemoteHelp("ExtensionSelectionPage");
        }

        private void lvExtensions_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Items not tagged "group" use default drawing; "group" items get background, focus
            // rectangle and a 20-pixel green square.
            if ((string)e.Item.Tag != "group")
            {
                e.DrawDefault = true;
                return;
            }
            e.DrawBackground();
            e.DrawFocusRectangle();
            e.Graphics.DrawRectangle(Pens.Green, 0, 0, 20, 20);
        }

        private void lvExtensions_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Sub-items always use default drawing.
            e.DrawDefault = true;
        }

        private void lvExtensions_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Column headers always use default drawing.
            e.DrawDefault = true;
        }
        #endregion

        #region Delete Extension Code + Context Menu
        /// <summary>
        /// Only the first selected extension is deleted; any exception is traced and reported in a
        /// message box.
        /// </summary>
        private void sbDeleteExtension_Click(object sender, EventArgs e)
        {
            try
            {
                this.SelectedExtensions.Clear();
                // The index overload of Where keeps entry i of CurrentList when row i is selected.
                this.SelectedExtensions.AddRange(this.CurrentList.Where((ExtensionInfo ext, int i) => lvExtensions.Items[i].Selected));

                if (this.SelectedExtensions.Count == 0)
                {
                    MessageBox.Show(this, "You must select an extension to delete.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    // When elevated, the extension is removed from both system and user locations
                    // and the success page is shown.
                    if (Helper.isElevated)
                    {
                        FileAssociationManager.DeleteExtension(this.SelectedExtensions[0].Extension, RegistryLocation.BothSystemAndUser);
                        this.Wizard.SwitchToPage(new SuccessPage(this.Wizard, string.Format("File type information for {0} files has been removed.", this.SelectedExtensions[0].Extension)));
                    }
                    else
                    {
                        // Otherwise the wizard restarts elevated with "-DeleteExtension" and the
                        // extension, e.g. "-DeleteExtension .xyz".
                        UACHelperExtension.RestartElevated(this.Wizard, "-DeleteExtension " + this.SelectedExtensions[0].Extension);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("*ExtensionSelectionPage (Delete Extension) Exception: " + ex.ToString());
                System.Windows.Forms.MessageBox.Show(this, "An error occurred when attempting to save your changes to the registry.\n\nTry saving these changes to a .reg file, then merging that into the registry manually.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void tsmiRegistry_Click(object sender, EventArgs e)
        {
            // The menu item takes the same path as the button.
            this.sbDeleteExtension_Click(sender, e);
        }

        /// <summary>
        /// Builds the .reg text for removing the first selected extension and writes it to a file
        /// the user picks.
        /// </summary>
        private void tsmiRegFile_Click(object sender, EventArgs e)
        {
            this.SelectedExtensions.Clear();
            this.SelectedExtensions.AddRange(this.CurrentList.Where((ExtensionInfo ext, int i) => lvExtensions.Items[i].Selected));

            if (this.SelectedExtensions.Count == 0)
            {
                MessageBox.Show(this, "You must select an extension to delete.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            else
            {
                // The joined ExportAction lines start the file text.
                string regFileContents = string.Join(Environment.NewLine, FileAssociationManager.ExportAction());

                var FAM = new FileAssociationManager();
                // The text is passed by ref, so what this adds is in regFileContents before the
                // file is written.
                FAM.DeleteExtension(this.SelectedExtensions[0].Extension, RegistryLocation.BothSystemAndUser, ref regFileContents);

                using (SaveFileDialog save = new SaveFileDialog())
                {
                    save.Filter = "Registry Key files (*.reg)|*.reg|Text files (*.txt)|*.txt|All files (*.*)|*.*";

                    // If the dialog is cancelled nothing is written and the page stays.
                    if (save.ShowDialog(this) == DialogResult.OK)
                    {
                        File.WriteAllText(save.FileName, regFileContents);
                        Trace.WriteLine("Exported .reg file: " + Convert.ToBase64String(Encoding.UTF8.GetBytes(regFileContents)));
                        this.Wizard.SwitchToPage(new SuccessPage(this.Wizard, string.Format("Removal of file type information for {0} file has been saved,", this.SelectedExtensions[0]), save.FileName));
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Carries a worker's matches with its query and whether it was cancelled, from DoWork to
        /// RunWorkerCompleted.
        /// </summary>
        private class ResultsGroup
        {
            public List<ExtensionInfo> ResultList { get; set; }

            public string SearchQuery { get; set; }

            public bool IsCancelled { get; set; }
        }
    } // end of ExtensionSelectionPage
}
