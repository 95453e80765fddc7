/*
 * A wizard page that lets the user pick a ProgID to become the file type of the extension chosen
 * on an earlier ExtensionSelectionPage. Each time the wizard shows the page, it reloads the
 * ProgIDs and extension details from FileAssociationManager. It shows them in a virtual ListView
 * that reads rows from CurrentList through a small window cache. Typing in the search box starts a
 * BackgroundWorker filter and cancels older ones; the newest result replaces CurrentList on the UI
 * thread. Saving writes the change for the user registry location, or adds it to exported .reg
 * text saved to a file, then moves to a success page.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using FileAssociationLibrary;
using Aero.Wizard;

namespace DefaultProgramsEditorWizard.WizardDialogPages.FileType
{
	/// <summary>
	/// Dialog page lets users change the file type of an extension
	/// </summary>
	public class ChangeFileTypePage : UserControl
	{
		private WizardDialog Wizard;
		private ExtensionInfo SelectedExtension;
		private ProgID ReplacementProgID;
		private List<ExtensionInfo> AllExtensions;
		/// <summary>
		/// Unfiltered ProgIDs, replaced on every visit to the page; the empty search query falls
		/// back to this list.
		/// </summary>
		private List<ProgID> CompleteList = new List<ProgID>();
		/// <summary>
		/// Distinct, sorted rows on display; list view indexes, the selection and the cache all
		/// refer to positions in it, so it is only replaced through LoadListView.
		/// </summary>
		private List<ProgID> CurrentList;

		/// <summary>
		/// Last completed query and its matches; a new query that starts with it searches only
		/// LastSearchSubset.
		/// </summary>
		string LastSearchQuery = string.Empty;
		/// <summary>
		/// Workers started and not yet completed; each new filter cancels all of them.
		/// </summary>
		List<BackgroundWorker> ActiveQueries = new List<BackgroundWorker>();
		/// <summary>
		/// Holds built rows for indexes firstItem through firstItem + Length - 1.
		/// </summary>
		private ListViewItem[] ListViewCache;
		private int firstItem; //stores the index of the first item in the cache

		List<ProgID> LastSearchSubset;

		private IContainer components;
		private ListView lvFileTypes;
		private ColumnHeader chDescription;
		private ColumnHeader chProgID;
		public Label lbMainInstructions;
		private Aero.Controls.CommandLinkButton clbAddHandler;
		private PageCancelPanel CancelPanel;
		private Button btHelp;
		private Button btSave;
		private Button btCancel;
		private ColumnHeader chExtensions;
		private Aero.Controls.SearchBox sbSearch;
		private Aero.Controls.SplitButton sbSave;
		private ContextMenuStrip cmsSaveAs;
		private ToolStripMenuItem tsmiRegistry;
		private ToolStripMenuItem tsmiRegFile;

		/// <summary>
		/// Constructor - takes the current dialog as a parameter to hook up events and calls initialization code
		/// </summary>
		/// <param name="HostWizard"></param>
		public ChangeFileTypePage(WizardDialog HostWizard)
		{
			Wizard = HostWizard;
			InitializeComponent();

			lvFileTypes.RetrieveVirtualItem += lvFileTypes_RetrieveVirtualItem;
			lvFileTypes.CacheVirtualItems += lvFileTypes_CacheVirtualItems;
			sbSearch.TextChanged += sbSearch_TextChanged;
			// Because of this subscription the page refreshes every time the wizard shows it, not
			// just once after construction.
			Wizard.DialogContentChanged += Wizard_DialogContentChanged;
		}

		private void sbSearch_TextChanged(object sender, EventArgs e)
		{
			Filter(sbSearch.Text);
		}

		private void Wizard_DialogContentChanged(Control NowVisible)
		{
			// The event fires for every page change, so work is done only when this page is the
			// one now shown.
			if (NowVisible.Equals(this))
			{
				SelectedExtension = (Wizard.History.Last(page => page is ExtensionSelectionPage) as ExtensionSelectionPage).SelectedExtensions[0]; //this cast should always succeed, based on the IfTrueGoToPage settings in DefaultProgramsEditorWizard.cs.
				lbMainInstructions.Text = "Choose a file type for " + SelectedExtension.Extension +
					(SelectedExtension.ProgID != null && !string.IsNullOrEmpty(SelectedExtension.ProgID.KeyName)?
					" (" + SelectedExtension.ProgID.KeyName + ")"
					: string.Empty);

				// Both lists are read again on each visit, so registry changes made since the last
				// visit appear.
				CompleteList = new FileAssociationManager().GetProgIDs(); // List of all keys in HKEY_CLASSES_ROOT
				AllExtensions = new FileAssociationManager().GetExtensionsWithDetails(); // List of all extensions -> ProgIDs

				LoadListView(CompleteList);

				// The list stays disabled, as set in InitializeComponent, when no rows were
				// loaded.
				lvFileTypes.Enabled = (lvFileTypes.Items.Count > 0);
				lvFileTypes.Focus();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Without visual styles a 1-pixel border is drawn around the area above the cancel
			// panel; at 600x370 with a 45-high panel that is the rectangle 0,0,599,324.
			if (!Application.RenderWithVisualStyles)
			{
				//manually fill the background
				using (Pen border = new Pen(SystemColors.ControlDark))
				{
					e.Graphics.DrawRectangle(
						border,
						0,
						0,
						Width - 1,
						Height - CancelPanel.Height - 1);
				}
			}

			base.OnPaint(e);
		}

		private void lvFileTypes_CacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
		{
			// We've gotten a request to refresh the cache.
			// First check if it's really neccesary.
			if (ListViewCache != null && e.StartIndex >= firstItem && e.EndIndex <= firstItem + ListViewCache.Length)
			{
				// If the newly requested cache is a subset of the old cache,
				// no need to rebuild everything, so do nothing
				return;
			}

			// Now we need to rebuild the cache.
			firstItem = e.StartIndex;
			// EndIndex is inclusive, so a request for 5..14 gives 10 rows.
			int newCacheSize = e.EndIndex - e.StartIndex + 1;

			ListViewCache = new ListViewItem[newCacheSize];

			for (int count = 0; count < newCacheSize; count++)
			{
				ListViewCache[count] = new ListViewItem(BuildFileTypeListItem(CurrentList[firstItem + count]));
			}
		}

		private void lvFileTypes_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
		{
			// Rows outside the cached window are built fresh and not stored.
			if (ListViewCache != null && e.ItemIndex >= firstItem && e.ItemIndex < firstItem + ListViewCache.Length)
			{
				//it's within the cache, so get the item from the cache and wrap it into the event args object
				e.Item = ListViewCache[e.ItemIndex - firstItem];
				return;
			}
			//someone is requesting an item off the list that's not yet in the cache
			//So just create the item manually and set that.
			e.Item = new ListViewItem(BuildFileTypeListItem(CurrentList[e.ItemIndex]));
		}

		/// <summary>
		/// Columns are key name, description, and the comma-joined extensions whose ProgID key name
		/// matches ignoring case; each call scans all of AllExtensions, which the cache keeps from
		/// repeating.
		/// </summary>
		private string[] BuildFileTypeListItem(ProgID progID)
		{
			return new string[]
			{
				progID.KeyName,
				FileAssociationManager.GetTypeDescriptionView(progID).Description,
				string.Join(", ", AllExtensions.Where(Ext => string.Equals(Ext.ProgID.KeyName, progID.KeyName, StringComparison.OrdinalIgnoreCase)).Select(Ext => Ext.Extension).ToArray())
			};
		}

		private void LoadListView(IEnumerable<ProgID> info)
		{
			// The size drops to zero and the cache is cleared before CurrentList changes, so no
			// old index is read against the new list.
			lvFileTypes.VirtualListSize = 0;
			ListViewCache = null; //since the cache belongs to the old ListView, null it manually to get it garbage-collected

			// String.Compare here is culture-sensitive and case-sensitive; this order defines each
			// row's index.
			CurrentList = info.Distinct(new Helper.ProgIDComparer()).ToList();
			CurrentList.Sort(delegate(ProgID a, ProgID b)
			{
				return String.Compare(a.KeyName, b.KeyName);
			});
			lvFileTypes.VirtualListSize = CurrentList.Count;
			// The first row is selected only when the input was non-empty.
			if (info.Count() > 0)
			{
				ListView.SelectedIndexCollection selCollection = new ListView.SelectedIndexCollection(lvFileTypes);
				selCollection.Clear();
				selCollection.Add(0);
			}

		}

		/// <summary>
		/// Filter the list of file types to only those that match the user's filter query
		/// </summary>
		/// <param name="RawQuery">Raw search string input</param>
		private void Filter(string RawQuery)
		{
			
			// Only spaces are trimmed; tabs and other whitespace stay in the query.
			string CleanQuery = RawQuery.Trim(new[] { ' ' });
			// An empty query shows the full list at once and cancels pending filters.
			if (CleanQuery == string.Empty)
			{
				//If the query is empty string, cancel any queries that are running and return the full list
				ActiveQueries.ForEach(query => query.CancelAsync());
				LoadListView(CompleteList);
				return;
			}

			BackgroundWorker FilterTask = new BackgroundWorker();
			FilterTask.WorkerSupportsCancellation = true;


			//we need some way of telling the RunWorkerCompleted handler that we are still the current BackgroundWorker - incase the user changes the query
			//fast enough to spawn two worker processes.
			//[called during multithreaded user operation]
			FilterTask.DoWork += (object o, DoWorkEventArgs args) =>
			{
				// A ProgID matches when its key name or description contains the query ignoring
				// case, or when an extension mapped to it starts with the query with or without a
				// leading dot: "txt" and ".tx" both match ".txt".
				Func<ProgID, bool> Match = (progID => progID.KeyName.IndexOf(CleanQuery, StringComparison.OrdinalIgnoreCase) > -1 ||
					FileAssociationManager.GetTypeDescriptionView(progID).Description.IndexOf(CleanQuery, StringComparison.OrdinalIgnoreCase) > -1 ||
					AllExtensions.Any(Ext => string.Equals(Ext.ProgID.KeyName, progID.KeyName, StringComparison.OrdinalIgnoreCase) &&
						(Ext.Extension.StartsWith("." + CleanQuery, StringComparison.OrdinalIgnoreCase) || Ext.Extension.StartsWith(CleanQuery, StringComparison.OrdinalIgnoreCase))));

				// Narrowing: after "do" completes, "doc" searches LastSearchSubset instead of
				// CompleteList. Once cancellation is pending, the predicate rejects every
				// remaining item, so a cancelled worker yields a partial list.
				args.Result = (LastSearchQuery.Length > 0 && CleanQuery.StartsWith(LastSearchQuery) ? LastSearchSubset : CompleteList).Where(progID =>
					!FilterTask.CancellationPending && Match(progID)).ToList();
			};


			FilterTask.RunWorkerCompleted += (object o, RunWorkerCompletedEventArgs args) =>
			{

				//If we've been asked to cancel, don't bother writing the partial result to the listview:
				//the results will be invalid when the user changes the query.
				if (!FilterTask.CancellationPending)
				{
					// These two fields are set before the reload, so the next query can narrow
					// from this result.
					LastSearchSubset = args.Result as List<ProgID>;
					LastSearchQuery = CleanQuery;

					//[called in main thread]
					this.BeginInvoke((MethodInvoker)delegate
					{
						LoadListView(LastSearchSubset);
					});
				}

				// Removed whether or not it was cancelled, so ActiveQueries holds only unfinished
				// workers.
				ActiveQueries.Remove(FilterTask);
			};

			// Older workers are cancelled before this one is added, so only the newest stays
			// uncancelled.
			ActiveQueries.ForEach(query => query.CancelAsync()); //Kill these searches!
			ActiveQueries.Add(FilterTask);

			FilterTask.RunWorkerAsync();
		}

		private void lvFileTypes_SelectedIndexChanged(object sender, EventArgs e)
		{
			// MultiSelect is off, so at most one index is selected; it maps directly into
			// CurrentList.
			if (lvFileTypes.SelectedIndices.Count > 0)
			{
				btSave.Enabled = true;
				sbSave.Enabled = true;
				ReplacementProgID = CurrentList[lvFileTypes.SelectedIndices[0]];
			}
			else
			{
				btSave.Enabled = false;
				sbSave.Enabled = false;
				ReplacementProgID = null;
			}
		}

		#region EventHandlers

		private void clbAddHandler_Click(object sender, EventArgs e)
		{
			// The new page gets the same extension, so a created type can be tied to it.
			Wizard.SwitchToPage(new AddFileTypePage(Wizard, SelectedExtension));
		}

		private void btSave_Click(object sender, EventArgs e)
		{
			//save the registry changes

			try
			{
				// On failure the exception is traced and a message suggests the .reg export; the
				// page stays open.
				new FileAssociationManager().ChangeProgID(SelectedExtension, RegistryLocation.User, ReplacementProgID);
				Wizard.SwitchToPage(new SuccessPage(Wizard, string.Format("File type \"{0}\" has been associated with \"{1}\" files.", ReplacementProgID.ToString(), SelectedExtension.Extension)));
				return;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("*ChangeFileTypePage Exception: " + ex.ToString());
				MessageBox.Show(this, "An error occurred when attempting to save your changes to the registry.\n\nTry saving these changes to a .reg file, then merging that into the registry manually.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
		}

		private void btHelp_Click(object sender, EventArgs e)
		{
			Helper.RemoteHelp("ChangeFileTypePage");
		}

		private void tsmiRegFile_Click(object sender, EventArgs e)
		{
			// The exported text starts from ExportAction's lines joined with CRLF and is passed by
			// ref to ChangeProgID; the text it leaves is what gets saved.
			string RegFileContent = String.Join("\r\n", FileAssociationManager.ExportAction());
			new FileAssociationManager().ChangeProgID(SelectedExtension, RegistryLocation.User, ReplacementProgID, ref RegFileContent);

			using (SaveFileDialog saveDialog = new SaveFileDialog())
			{
				saveDialog.Filter = "Registry Key files (*.reg)|*.reg|Text files (*.txt)|*.txt|All files (*.*)|*.*";
				// If the dialog is cancelled, nothing is written and the page stays open.
				if (saveDialog.ShowDialog(this) == DialogResult.OK)
				{
					File.WriteAllText(saveDialog.FileName, RegFileContent);
					// The trace records the saved content as Base64 of its UTF-8 bytes.
					Trace.WriteLine("Exported .reg file: " + Convert.ToBase64String(Encoding.UTF8.GetBytes(RegFileContent)));
					Wizard.SwitchToPage(new SuccessPage(Wizard, string.Format("The association of \"{0}\" to \"{1}\" files has been saved,", ReplacementProgID.ToString(), SelectedExtension.Extension), saveDialog.FileName));
				}
			}
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			Wizard.GoBack(sender, e);
		}
		#endregion

		/// <summary>
		/// components owns sbSave, cmsSaveAs and sbSearch, so disposing it releases them.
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
		/// btSave is hidden; the visible split button sbSave and its "Save to Registry" item both
		/// call btSave_Click, and the list view runs in virtual mode.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.lvFileTypes = new ListView();
			this.chProgID = new ColumnHeader();
			this.chDescription = new ColumnHeader();
			this.chExtensions = new ColumnHeader();
			this.lbMainInstructions = new Label();
			this.CancelPanel = new PageCancelPanel();
			this.sbSave = new Aero.Controls.SplitButton(this.components);
			this.cmsSaveAs = new ContextMenuStrip(this.components);
			this.tsmiRegistry = new ToolStripMenuItem();
			this.tsmiRegFile = new ToolStripMenuItem();
			this.btHelp = new Button();
			this.btSave = new Button();
			this.btCancel = new Button();
			this.sbSearch = new Aero.Controls.SearchBox(this.components);
			this.clbAddHandler = new Aero.Controls.CommandLinkButton();
			this.CancelPanel.SuspendLayout();
			this.cmsSaveAs.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvFileTypes
			// 
			this.lvFileTypes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lvFileTypes.Columns.AddRange(new ColumnHeader[] {
				this.chProgID,
				this.chDescription,
				this.chExtensions});
			this.lvFileTypes.Enabled = false;
			this.lvFileTypes.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lvFileTypes.ForeColor = SystemColors.ControlText;
			this.lvFileTypes.FullRowSelect = true;
			this.lvFileTypes.HideSelection = false;
			this.lvFileTypes.Location = new Point(44, 63);
			this.lvFileTypes.Margin = new Padding(3, 3, 40, 5);
			this.lvFileTypes.MultiSelect = false;
			this.lvFileTypes.Name = "lvFileTypes";
			this.lvFileTypes.Size = new Size(516, 161);
			this.lvFileTypes.TabIndex = 10;
			this.lvFileTypes.UseCompatibleStateImageBehavior = false;
			this.lvFileTypes.View = View.Details;
			this.lvFileTypes.VirtualMode = true;
			this.lvFileTypes.SelectedIndexChanged += new EventHandler(this.lvFileTypes_SelectedIndexChanged);
			// 
			// chProgID
			// 
			this.chProgID.Text = "File Type";
			this.chProgID.Width = 170;
			// 
			// chDescription
			// 
			this.chDescription.Text = "Description";
			this.chDescription.Width = 200;
			// 
			// chExtensions
			// 
			this.chExtensions.Text = "Extensions";
			this.chExtensions.Width = 120;
			// 
			// lbMainInstructions
			// 
			this.lbMainInstructions.AutoSize = true;
			this.lbMainInstructions.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lbMainInstructions.ForeColor = Color.FromArgb(0, 51, 153);
			this.lbMainInstructions.Location = new Point(40, 10);
			this.lbMainInstructions.Margin = new Padding(40, 10, 3, 20);
			this.lbMainInstructions.Name = "lbMainInstructions";
			this.lbMainInstructions.Size = new Size(213, 21);
			this.lbMainInstructions.TabIndex = 85;
			this.lbMainInstructions.Text = "Choose a new file type for {0}";
			// 
			// CancelPanel
			// 
			this.CancelPanel.BackColor = SystemColors.Control;
			this.CancelPanel.Controls.Add(this.sbSave);
			this.CancelPanel.Controls.Add(this.btHelp);
			this.CancelPanel.Controls.Add(this.btSave);
			this.CancelPanel.Controls.Add(this.btCancel);
			this.CancelPanel.Dock = DockStyle.Bottom;
			this.CancelPanel.Location = new Point(0, 325);
			this.CancelPanel.Name = "CancelPanel";
			this.CancelPanel.ShowAccentLine = true;
			this.CancelPanel.Size = new Size(600, 45);
			this.CancelPanel.TabIndex = 83;
			// 
			// sbSave
			// 
			this.sbSave.Anchor = AnchorStyles.Right;
			this.sbSave.ContextMenuStrip = this.cmsSaveAs;
			this.sbSave.DropDownMenu = this.cmsSaveAs;
			this.sbSave.Font = new Font("Segoe UI", 9F);
			this.sbSave.Location = new Point(381, 11);
			this.sbSave.Name = "sbSave";
			this.sbSave.Size = new Size(123, 23);
			this.sbSave.TabIndex = 50;
			this.sbSave.Text = "Save File Type   ";
			this.sbSave.UseVisualStyleBackColor = true;
			this.sbSave.Click += new EventHandler(this.btSave_Click);
			// 
			// cmsSaveAs
			// 
			this.cmsSaveAs.Items.AddRange(new ToolStripItem[] {
				this.tsmiRegistry,
				this.tsmiRegFile});
			this.cmsSaveAs.Name = "cmsSaveAs";
			this.cmsSaveAs.Size = new Size(166, 48);
			// 
			// tsmiRegistry
			// 
			this.tsmiRegistry.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
			this.tsmiRegistry.Name = "tsmiRegistry";
			this.tsmiRegistry.Size = new Size(165, 22);
			this.tsmiRegistry.Text = "Save to Registry";
			this.tsmiRegistry.Click += new EventHandler(this.btSave_Click);
			// 
			// tsmiRegFile
			// 
			this.tsmiRegFile.Name = "tsmiRegFile";
			this.tsmiRegFile.Size = new Size(165, 22);
			this.tsmiRegFile.Text = "Save to .reg file...";
			this.tsmiRegFile.Click += new EventHandler(this.tsmiRegFile_Click);
			// 
			// btHelp
			// 
			this.btHelp.Anchor = AnchorStyles.Left;
			this.btHelp.ForeColor = SystemColors.ControlText;
			this.btHelp.Image = Properties.Resources.help_19x19;
			this.btHelp.Location = new Point(12, 9);
			this.btHelp.Margin = new Padding(12, 12, 3, 3);
			this.btHelp.Name = "btHelp";
			this.btHelp.Size = new Size(27, 27);
			this.btHelp.TabIndex = 70;
			this.btHelp.UseVisualStyleBackColor = true;
			this.btHelp.Click += new EventHandler(this.btHelp_Click);
			// 
			// btSave
			// 
			this.btSave.Anchor = AnchorStyles.Right;
			this.btSave.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.btSave.ForeColor = SystemColors.ControlText;
			this.btSave.Location = new Point(270, 11);
			this.btSave.Name = "btSave";
			this.btSave.Size = new Size(105, 23);
			this.btSave.TabIndex = 40;
			this.btSave.Text = "Save File Type";
			this.btSave.UseVisualStyleBackColor = true;
			this.btSave.Visible = false;
			this.btSave.Click += new EventHandler(this.btSave_Click);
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
			this.btCancel.TabIndex = 60;
			this.btCancel.Text = "Cancel";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new EventHandler(this.btCancel_Click);
			// 
			// sbSearch
			// 
			this.sbSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.sbSearch.BackColor = SystemColors.Window;
			this.sbSearch.BorderStyle = BorderStyle.Fixed3D;
			this.sbSearch.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.sbSearch.Location = new Point(328, 34);
			this.sbSearch.Name = "sbSearch";
			this.sbSearch.Size = new Size(232, 24);
			this.sbSearch.TabIndex = 20;
			// 
			// clbAddHandler
			// 
			this.clbAddHandler.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.clbAddHandler.FlatStyle = FlatStyle.System;
			this.clbAddHandler.Location = new Point(44, 237);
			this.clbAddHandler.Margin = new Padding(44, 10, 3, 10);
			this.clbAddHandler.Name = "clbAddHandler";
			this.clbAddHandler.Note = "If the file type you want doesn't exist, you can create a new one";
			this.clbAddHandler.Size = new Size(516, 70);
			this.clbAddHandler.TabIndex = 30;
			this.clbAddHandler.Text = "Add a new file type";
			this.clbAddHandler.UseVisualStyleBackColor = true;
			this.clbAddHandler.Click += new EventHandler(this.clbAddHandler_Click);
			// 
			// ChangeFileTypePage
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.CancelPanel);
			this.Controls.Add(this.sbSearch);
			this.Controls.Add(this.lvFileTypes);
			this.Controls.Add(this.lbMainInstructions);
			this.Controls.Add(this.clbAddHandler);
			this.Name = "ChangeFileTypePage";
			this.Size = new Size(600, 370);
			this.CancelPanel.ResumeLayout(false);
			this.cmsSaveAs.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
