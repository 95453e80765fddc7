/*
 * Shows every autoplay handler from FileAssociationManager, plus the media options page's new
 * handlers and minus its deleted ones, in a virtual-mode list view that the search box filters.
 * Each time the wizard shows this page the complete list is rebuilt and loaded. Typing runs the
 * filter on a BackgroundWorker, and a newer search cancels older ones. LoadListView then swaps
 * CurrentList, the item cache and the icons together. RetrieveVirtualItem, the cache and the Next
 * button all index CurrentList, and Next adds the chosen handler to the media options page before
 * switching back to it.
 */
using Aero.Wizard;
using FileAssociationLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DefaultProgramsEditorWizard.WizardDialogPages.Autoplay
{
    public partial class AutoplayHandlerSelectionPage : UserControl
    {
        readonly WizardDialog Wizard;
        readonly AutoplayMediaOptionsPage AutoplayMediaOptionsPage;
        readonly MediaFormat SelectedMedia;

        /// <summary>
        /// CompleteList is the unfiltered set and CurrentList is the one on screen. lastSearchTerm
        /// and LastSearchSubset remember the last completed search so a longer term can narrow it.
        /// </summary>
        List<AutoplayHandler> CompleteList = new List<AutoplayHandler>();
        List<AutoplayHandler> CurrentList;
        ListViewItem[] ListViewCache;
        int firstItem;
        string lastSearchTerm = string.Empty;
        List<AutoplayHandler> LastSearchSubset;
        readonly List<BackgroundWorker> current_queries = new List<BackgroundWorker>();

        public AutoplayHandlerSelectionPage(WizardDialog HostWizard, AutoplayMediaOptionsPage AutoplayMediaOptionsPage, MediaFormat SelectedMedia)
        {
            Wizard = HostWizard;
            this.AutoplayMediaOptionsPage = AutoplayMediaOptionsPage;
            this.SelectedMedia = SelectedMedia;

            InitializeComponent();

            // Icons are added in CurrentList order by LoadListView, so an item's ImageIndex equals
            // its list index.
            lvHandlerSelection.SmallImageList = new ImageList();

            //Add virtual mode event handler for retrieving list view items
            lvHandlerSelection.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(lvHandlerSelection_RetrieveVirtualItem);
            lvHandlerSelection.CacheVirtualItems += new CacheVirtualItemsEventHandler(lvHandlerSelection_CacheVirtualItems);

            sbSearch.TextChanged += sbSearch_TextChanged;
            sbSearch.SearchTextBox.KeyDown += SearchTextBox_KeyDown;

            Wizard.DialogContentChanged += Wizard_DialogContentChanged;
        }

        private void SearchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            //if Enter key is pressed and Next button is enabled, perform the click
            if (e.KeyValue == (int)Keys.Enter && btNext.Enabled)
                btNext.PerformClick();
        }

        void lvHandlerSelection_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // With firstItem 10 and a cache of 5, index 12 is served from ListViewCache[2].
            // Indexes outside the cache get a freshly built item.
            if (ListViewCache != null && e.ItemIndex >= firstItem && e.ItemIndex < firstItem + ListViewCache.Length)
                e.Item = ListViewCache[e.ItemIndex - firstItem];
            else
                e.Item = new ListViewItem(BuildHandlerListItem(CurrentList[e.ItemIndex])) { ImageIndex = e.ItemIndex };
        }

        /// <summary>
        /// The cache is kept while the requested range lies within it; otherwise it is rebuilt for
        /// the requested range.
        /// </summary>
        void lvHandlerSelection_CacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
        {
            //Check if cache still valid
            if (ListViewCache != null && e.StartIndex >= firstItem && e.EndIndex <= firstItem + ListViewCache.Length)
                return;

            //Set up to update cache
            firstItem = e.StartIndex;
            // EndIndex is inclusive, so StartIndex 10 and EndIndex 14 give 5 items.
            int length = e.EndIndex - e.StartIndex + 1;
            ListViewCache = new ListViewItem[length];

            //Update the cache
            for (int i = 0; i < length; i++)
                ListViewCache[i] = new ListViewItem(BuildHandlerListItem(CurrentList[firstItem + i])) { ImageIndex = firstItem + i };
        }

        string[] BuildHandlerListItem(AutoplayHandler handler)
            => new string[] { handler.ActionText, handler.ProviderText };

        string ListToString(List<ExtensionInfo> exts)
        {
            string result = string.Empty;
            exts.ForEach(e =>
            {
                // An extension is appended only if its text is not already found, ignoring case,
                // in the result so far. An empty list gives an empty string.
                if (result.IndexOf(e.Extension, StringComparison.InvariantCultureIgnoreCase) == -1)
                    result += e.Extension + ", ";
            });
            // Removes the trailing ", " left by the last append.
            return result.Trim(',', ' ');
        }

        private void sbSearch_TextChanged(object sender, EventArgs e) => Filter(sbSearch.Text);

        void Filter(string term)
        {
            // Surrounding spaces and dots are dropped, so " .mp3 " searches for "mp3".
            var search = term.Trim(' ', '.');
            if (search.Length > 0)
            {
                var background = new BackgroundWorker() { WorkerSupportsCancellation = true };
                background.DoWork += (object o, DoWorkEventArgs args) =>
                {
                    List<AutoplayHandler> combined_result;
                    // When the new term extends the last completed one ("vl" then "vlc"), only the
                    // earlier matches are scanned. An action text starting with "vlc" also starts
                    // with "vl", and a provider text containing "vlc" also contains "vl".
                    if (lastSearchTerm.Length > 0 && search.StartsWith(lastSearchTerm))
                    {
                        // Once cancellation is requested, every remaining handler is rejected, so
                        // a cancelled worker finishes quickly with a partial result.
                        combined_result = LastSearchSubset.Where(handler => !background.CancellationPending && (
                        handler.ActionText.StartsWith(search, StringComparison.InvariantCultureIgnoreCase) || handler.ProviderText.IndexOf(search, StringComparison.InvariantCultureIgnoreCase) > -1
                        )).ToList();
                    }
                    else
                    {
                        combined_result = CompleteList.Where(handler => !background.CancellationPending && (
                        handler.ActionText.StartsWith(search, StringComparison.InvariantCultureIgnoreCase) || handler.ProviderText.IndexOf(search, StringComparison.InvariantCultureIgnoreCase) > -1
                        )).ToList();
                    }
                    args.Result = combined_result;
                };
                background.RunWorkerCompleted += (object o, RunWorkerCompletedEventArgs args) =>
                {
                    // A cancelled worker's partial result is dropped, so it cannot replace the
                    // list or the remembered search of a newer query.
                    if (!background.CancellationPending)
                    {
                        var combined_result = args.Result as List<AutoplayHandler>;
                        lastSearchTerm = search;
                        LastSearchSubset = combined_result;
                        this.BeginInvoke((MethodInvoker)(() => LoadListView(combined_result)));
                    }
                    // The worker is removed whether or not it was cancelled, so current_queries
                    // only holds searches still pending.
                    current_queries.Remove(background);
                };

                // Older workers are cancelled before the new one is added, so the new search is
                // not cancelled itself.
                current_queries.ForEach(query => query.CancelAsync());
                current_queries.Add(background);
                background.RunWorkerAsync();
            }
            else
            {
                // Running searches are cancelled, so none replaces the complete list afterwards.
                current_queries.ForEach(query => query.CancelAsync());
                LoadListView(CompleteList);
            }
        }


        void LoadListView(List<AutoplayHandler> info)
        {
            //Recreate the cache
            lvHandlerSelection.VirtualListSize = 0;
            // The size is zeroed and the cache dropped before CurrentList changes, so no retrieval
            // reads an old item or an index past the new list.
            ListViewCache = null;
            CurrentList = info;
            lvHandlerSelection.VirtualListSize = CurrentList.Count;
            lvHandlerSelection.SmallImageList.Images.Clear();

            // Icons must be added in the same order as info to keep ImageIndex aligned with item
            // indexes.
            foreach (AutoplayHandler handler in info)
                lvHandlerSelection.SmallImageList.Images.Add(Helper.LoadIcon(FileAssociationManager.CleanExePath(handler.DefaultIconResourcePath, true)));

            if (info.Count > 0)
            {
                // Selecting the first item raises SelectedIndexChanged, which enables Next.
                var indices = new ListView.SelectedIndexCollection(lvHandlerSelection);
                indices.Clear();
                indices.Add(0);
            }
        }

        void Wizard_DialogContentChanged(Control NowVisible)
        {
            // Runs only when this page becomes the visible one.
            if (NowVisible.Equals(this))
            {
                //Reset the list (a virtual list is emptied through VirtualListSize in
                // LoadListView; clearing its Items throws)
                lvHandlerSelection.SmallImageList.Images.Clear();

                // Union drops duplicates by handler equality before deleted handlers are filtered
                // out.
                var completeList = new FileAssociationManager().GetAllAutoplayHandlers()
                    .Union(AutoplayMediaOptionsPage.NewHandlers)
                    .Where(handler => !AutoplayMediaOptionsPage.DeletedHandlers.Contains(handler))
                    .ToList();

                // The previous search's matches come from the old list, so the next search scans
                // the new one.
                CompleteList = completeList;
                // Resetting the term makes the next search scan the new CompleteList.
                lastSearchTerm = string.Empty;
                LoadListView(completeList);

                // In virtual mode Items.Count is the VirtualListSize, so an empty list leaves the
                // view disabled.
                lvHandlerSelection.Enabled = lvHandlerSelection.Items.Count > 0;
                btNext.Enabled = lvHandlerSelection.SelectedIndices.Count > 0;
            }
        }

        void clbAddHandler_Click(object sender, EventArgs e)
        {
            AutoplayHandler handler = new AutoplayHandler();
            // The new handler page gets an empty handler to fill in.
            Wizard.SwitchToPage(new AutoplayHandlerPage(Wizard, AutoplayMediaOptionsPage, handler));
        }

        void btCancel_Click(object sender, EventArgs e) => Wizard.GoBack(sender, e);

        void btNext_Click(object sender, EventArgs e)
        {
            // The selected index refers to CurrentList, which may be a filtered subset, not
            // CompleteList.
            if (lvHandlerSelection.SelectedIndices.Count > 0)
                AutoplayMediaOptionsPage.NewHandlers.Add(CurrentList[lvHandlerSelection.SelectedIndices[0]]);

            Wizard.SwitchToPage(AutoplayMediaOptionsPage);
        }

        protected override void OnPaint(PaintEventArgs e)
        {

            //Draw a border if visualstyles are off
            if (!Application.RenderWithVisualStyles)
                using (Pen Border = new Pen(SystemColors.ControlDark))
                    e.Graphics.DrawRectangle(Border, 0, 0, Width - 1, Height - CancelPanel.Height - 1);

            base.OnPaint(e);
        }

        void lvHandlerSelection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Next is usable only while a handler is selected.
            if (lvHandlerSelection.SelectedIndices.Count > 0)
                btNext.Enabled = true;
            else
                btNext.Enabled = false;
        }

        /// <summary>
        /// Double-clicking acts like pressing Next.
        /// </summary>
        void lvHandlerSelection_MouseDoubleClick(object sender, MouseEventArgs e)
            => btNext.PerformClick();

        void btHelp_Click(object sender, EventArgs e)
            => Helper.RemoteHelp("HandlerSelectionPage");
    }
}
