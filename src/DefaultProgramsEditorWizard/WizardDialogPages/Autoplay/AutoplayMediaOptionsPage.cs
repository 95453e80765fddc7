/*
 * Collects pending autoplay changes for one media type and applies them either to the registry or
 * to exported .reg text. The child pages opened from Add and Edit are given this page and fill its
 * three public collections. Each time the wizard shows the page again, the list is rebuilt from
 * the media's own handlers merged with those collections. Both save paths run the same fixed
 * sequence: write handler definitions, then attach and detach handlers on the media, then switch
 * to the success page.
 */
using Aero.Wizard;
using DefaultProgramsEditorWizard.Wizard_Dialog_Pages.Autoplay;
using FileAssociationLibrary;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace DefaultProgramsEditorWizard.WizardDialogPages.Autoplay
{
    /// <summary>
    /// Wizard page listing the autoplay handlers of one media type. The child pages record their
    /// changes in NewHandlers, DeletedHandlers and EditMap; nothing is written before Save.
    /// </summary>
    public class AutoplayMediaOptionsPage : UserControl
    {
        /// <summary>Handlers to attach to this media: picked existing ones and brand-new ones.</summary>
        public List<AutoplayHandler> NewHandlers = new List<AutoplayHandler>();
        /// <summary>Handlers to detach from this media.</summary>
        public List<AutoplayHandler> DeletedHandlers = new List<AutoplayHandler>();
        /// <summary>Each edited handler mapped to its edited copy.</summary>
        public Dictionary<AutoplayHandler, AutoplayHandler> EditMap = new Dictionary<AutoplayHandler, AutoplayHandler>();

        /// <summary>
        /// Host wizard used for all navigation; the constructor subscribes to its
        /// DialogContentChanged event.
        /// </summary>
        readonly WizardDialog Wizard;
        /// <summary>
        /// The media being edited: its AutoplayHandlerOptions is the starting list and its
        /// UserAutoplayChoice decides which row is bold.
        /// </summary>
        readonly MediaFormat SelectedMedia;

        private IContainer components;
        private PageCancelPanel CancelPanel;
        private Button btHelp;
        private Button btCancel;
        private Aero.Controls.SplitButton sbSave;
        private ContextMenuStrip cmsSaveAs;
        private ToolStripMenuItem tsmiRegistry;
        private ToolStripMenuItem tsmiRegFile;
        public Label lbMainInstructions;
        private ListView lvHandlers;
        private ColumnHeader chAction;
        private ColumnHeader chProvider;
        private Button btAdd;
        private Button btEdit;
        private Button btRemove;

        public AutoplayMediaOptionsPage(WizardDialog HostWizard, MediaFormat SelectedMedia)
        {
            Wizard = HostWizard;
            this.SelectedMedia = SelectedMedia;

            InitializeComponent();
            Dock = DockStyle.Fill;

            // The image list is created here rather than in InitializeComponent, and
            // RefreshHandlerList clears and refills it on every visit; 32-bit depth keeps the
            // icons' alpha channel.
            lvHandlers.SmallImageList = new ImageList();
            lvHandlers.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;
            // The designer text holds a {0} placeholder that receives the media name; the format
            // runs only once, in the constructor.
            lbMainInstructions.Text = string.Format(lbMainInstructions.Text, SelectedMedia.Name);

            // The list is not filled here; it is built the first time the wizard reports this page
            // as visible.
            Wizard.DialogContentChanged += Wizard_DialogContentChanged;
        }

        void Wizard_DialogContentChanged(Control NowVisible)
        {
            // Rebuilt each time the page is shown, so the child pages' changes appear.
            if (NowVisible.Equals(this))
                RefreshHandlerList();
        }

        /// <summary>
        /// The media's handlers plus NewHandlers, less DeletedHandlers, each replaced by its edited
        /// copy when EditMap has one. Handlers are matched by KeyName. The user's current choice is
        /// shown in bold.
        /// </summary>
        void RefreshHandlerList()
        {
            lvHandlers.Items.Clear();
            lvHandlers.SmallImageList.Images.Clear();

            var handlers = new List<AutoplayHandler>();
            // Concat puts the media's own handlers first, then pending additions; a handler that
            // is in both appears once, and anything in DeletedHandlers is skipped.
            foreach (AutoplayHandler handler in SelectedMedia.AutoplayHandlerOptions.Concat(NewHandlers))
                if (!handlers.Contains(handler) && !DeletedHandlers.Contains(handler))
                    handlers.Add(handler);

            foreach (AutoplayHandler original in handlers)
            {
                // The EditMap key equal to this handler is looked up with Equals, and its value
                // replaces the row, so the row's Tag is the edited copy that Edit and Remove then
                // receive.
                AutoplayHandler edited = EditMap.Keys.FirstOrDefault(key => key.Equals(original));
                AutoplayHandler handler = edited != null ? EditMap[edited] : original;

                // Row n uses image n: one image is added per row, in the same order.
                lvHandlers.SmallImageList.Images.Add(Helper.LoadIcon(FileAssociationManager.CleanExePath(handler.DefaultIconResourcePath, true)));
                // ImageIndex is the item count before the add, which equals the index of the image
                // just added, because both lists were cleared together and grow by one per row.
                ListViewItem item = new ListViewItem(new[] { handler.ActionText, handler.ProviderText }) { Tag = handler, ImageIndex = lvHandlers.Items.Count };
                if (handler.Equals(SelectedMedia.UserAutoplayChoice))
                    item.Font = new Font(lvHandlers.Font, FontStyle.Bold);
                lvHandlers.Items.Add(item);
            }

            // An empty list is disabled, so it cannot take focus or a selection.
            lvHandlers.Enabled = lvHandlers.Items.Count > 0;
            // Called directly because clearing the items leaves nothing selected, so Edit and
            // Remove are disabled until the user picks a row.
            lvHandlers_SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// MultiSelect is off, so there is at most one selected row; null when there is none.
        /// </summary>
        AutoplayHandler SelectedHandler
            => lvHandlers.SelectedItems.Count > 0 ? (AutoplayHandler)lvHandlers.SelectedItems[0].Tag : null;

        void lvHandlers_SelectedIndexChanged(object sender, EventArgs e)
        {
            btEdit.Enabled = SelectedHandler != null;
            btRemove.Enabled = SelectedHandler != null;
        }

        /// <summary>
        /// Goes through the Edit button, so a double-click does nothing while btEdit is disabled.
        /// </summary>
        void lvHandlers_MouseDoubleClick(object sender, MouseEventArgs e) => btEdit.PerformClick();

        /// <summary>
        /// A new selection page is built on every click; it reports back through this page's
        /// collections.
        /// </summary>
        void btAdd_Click(object sender, EventArgs e)
            => Wizard.SwitchToPage(new AutoplayHandlerSelectionPage(Wizard, this, SelectedMedia));

        void btEdit_Click(object sender, EventArgs e)
        {
            if (SelectedHandler != null)
                Wizard.SwitchToPage(new AutoplayHandlerPage(Wizard, this, SelectedHandler));
        }

        void btRemove_Click(object sender, EventArgs e)
        {
            // A pending addition is simply dropped; a handler the media already has is marked for
            // removal.
            AutoplayHandler handler = SelectedHandler;
            if (handler == null)
                return;

            // RemoveAll matches with Equals, so a row showing an edited copy still cancels the
            // matching pending addition.
            NewHandlers.RemoveAll(h => h.Equals(handler));
            if (SelectedMedia.AutoplayHandlerOptions.Contains(handler))
                DeletedHandlers.Add(handler);

            RefreshHandlerList();
        }

        /// <summary>
        /// True for a new handler whose Handlers key must be written: one that is not in the
        /// registry yet.
        /// </summary>
        static bool isUnregistered(AutoplayHandler handler)
        {
            // Read-only lookup under HKLM; a missing key yields null, which means the handler has
            // to be written first.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\explorer\AutoplayHandlers\Handlers\" + handler.KeyName))
                return key == null;
        }

        void btSave_Click(object sender, EventArgs e)
        {
            try
            {
                // New handlers are written before the edits, so an edited copy of a new handler
                // wins.
                FileAssociationManager manager = new FileAssociationManager();
                // ToList runs every registry check before the first write, so the filter never
                // sees keys written in this same loop; handlers that are already registered are
                // only attached below, not rewritten.
                foreach (AutoplayHandler handler in NewHandlers.Where(isUnregistered).ToList())
                    manager.SaveAutoplayHandler(handler);
                foreach (AutoplayHandler handler in EditMap.Values)
                    manager.SaveAutoplayHandler(handler);
                // Every pending addition is attached to the media, whether or not its definition
                // was written above.
                foreach (AutoplayHandler handler in NewHandlers)
                    manager.AddAutoplayHandler(SelectedMedia, handler);
                foreach (AutoplayHandler handler in DeletedHandlers)
                    manager.RemoveAutoplayHandler(SelectedMedia, handler);

                // Reached only if every step succeeded; when an exception is thrown, the steps
                // already written are not undone.
                Wizard.SwitchToPage(new AutoplaySuccessPage(Wizard, SelectedMedia));
            }
            catch (Exception ex)
            {
                // On any failure the details go to the trace and the page stays open, so the user
                // can still use the .reg export.
                Trace.WriteLine("*AutoplayMediaOptionsPage Exception: " + ex.ToString());
                MessageBox.Show(this, "An error occurred when attempting to save your changes to the registry.\n\nTry saving these changes to a .reg file, then merging that into the registry manually.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        void tsmiRegFile_Click(object sender, EventArgs e)
        {
            try
            {
                // The same changes as btSave_Click, appended to the export text in the same order.
                string reg = String.Join("\r\n", FileAssociationManager.ExportAction());
                FileAssociationManager manager = new FileAssociationManager();
                // Same snapshot of unregistered handlers as btSave_Click, taken before anything is
                // appended.
                foreach (AutoplayHandler handler in NewHandlers.Where(isUnregistered).ToList())
                    manager.SaveAutoplayHandler(handler, ref reg);
                foreach (AutoplayHandler handler in EditMap.Values)
                    manager.SaveAutoplayHandler(handler, ref reg);
                foreach (AutoplayHandler handler in NewHandlers)
                    manager.AddAutoplayHandler(SelectedMedia, handler, ref reg);
                foreach (AutoplayHandler handler in DeletedHandlers)
                    manager.RemoveAutoplayHandler(SelectedMedia, handler, ref reg);

                SaveFileDialog saveDialog = new SaveFileDialog();
                saveDialog.Filter = "Registry Key files (*.reg)|*.reg|Text files (*.txt)|*.txt|All files (*.*)|*.*";
                // If the dialog is cancelled, nothing is written and the page stays as it was.
                if (saveDialog.ShowDialog(this) == DialogResult.OK)
                {
                    File.WriteAllText(saveDialog.FileName, reg);
                    // Base64 keeps the multi-line content on a single trace line.
                    Trace.WriteLine("Exported .reg file: " + Convert.ToBase64String(Encoding.UTF8.GetBytes(reg)));
                    // The success page receives the chosen file name, unlike the direct-save path.
                    Wizard.SwitchToPage(new AutoplaySuccessPage(Wizard, SelectedMedia, saveDialog.FileName));
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("*AutoplayMediaOptionsPage Exception: " + ex.ToString());
                MessageBox.Show(this, "An error occurred when attempting to save your changes to the registry.\n\nTry saving these changes to a .reg file, then merging that into the registry manually.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Leaves without writing anything.
        /// </summary>
        void btCancel_Click(object sender, EventArgs e) => Wizard.GoBack(sender, e);

        void btHelp_Click(object sender, EventArgs e)
            => Helper.RemoteHelp("MediaOptionsPage");

        protected override void OnPaint(PaintEventArgs e)
        {
            //Draw a border if visualstyles are off
            if (!Application.RenderWithVisualStyles)
                e.Graphics.DrawRectangle(new Pen(SystemColors.ControlDark), 0, 0, Width - 1, Height - CancelPanel.Height - 1);

            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// sbSave and its Save to Registry menu item both call btSave_Click; the split button's
        /// drop-down adds the .reg export.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.CancelPanel = new PageCancelPanel();
            this.sbSave = new Aero.Controls.SplitButton(this.components);
            this.cmsSaveAs = new ContextMenuStrip(this.components);
            this.tsmiRegistry = new ToolStripMenuItem();
            this.tsmiRegFile = new ToolStripMenuItem();
            this.btHelp = new Button();
            this.btCancel = new Button();
            this.lbMainInstructions = new Label();
            this.lvHandlers = new ListView();
            this.chAction = new ColumnHeader();
            this.chProvider = new ColumnHeader();
            this.btAdd = new Button();
            this.btEdit = new Button();
            this.btRemove = new Button();
            this.CancelPanel.SuspendLayout();
            this.cmsSaveAs.SuspendLayout();
            this.SuspendLayout();
            // 
            // CancelPanel
            // 
            this.CancelPanel.BackColor = SystemColors.Control;
            this.CancelPanel.Controls.Add(this.sbSave);
            this.CancelPanel.Controls.Add(this.btHelp);
            this.CancelPanel.Controls.Add(this.btCancel);
            this.CancelPanel.Dock = DockStyle.Bottom;
            this.CancelPanel.Location = new Point(0, 325);
            this.CancelPanel.Name = "CancelPanel";
            this.CancelPanel.ShowAccentLine = true;
            this.CancelPanel.Size = new Size(600, 45);
            this.CancelPanel.TabIndex = 77;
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
            this.sbSave.Text = "Save Handlers   ";
            this.sbSave.UseVisualStyleBackColor = true;
            this.sbSave.Click += new EventHandler(this.btSave_Click);
            // 
            // cmsSaveAs
            // 
            this.cmsSaveAs.Items.AddRange(new ToolStripItem[] { this.tsmiRegistry, this.tsmiRegFile });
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
            // lbMainInstructions
            // 
            this.lbMainInstructions.AutoSize = true;
            this.lbMainInstructions.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lbMainInstructions.ForeColor = Color.FromArgb(0, 51, 153);
            this.lbMainInstructions.Location = new Point(40, 10);
            this.lbMainInstructions.Margin = new Padding(40, 10, 3, 20);
            this.lbMainInstructions.Name = "lbMainInstructions";
            this.lbMainInstructions.Size = new Size(282, 21);
            this.lbMainInstructions.TabIndex = 79;
            this.lbMainInstructions.Text = "Choose the autoplay handlers for {0}";
            // 
            // lvHandlers
            // 
            this.lvHandlers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvHandlers.Columns.AddRange(new ColumnHeader[] { this.chAction, this.chProvider });
            this.lvHandlers.Enabled = false;
            this.lvHandlers.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lvHandlers.ForeColor = SystemColors.ControlText;
            this.lvHandlers.FullRowSelect = true;
            this.lvHandlers.HideSelection = false;
            this.lvHandlers.Location = new Point(44, 56);
            this.lvHandlers.Margin = new Padding(3, 5, 40, 3);
            this.lvHandlers.MultiSelect = false;
            this.lvHandlers.Name = "lvHandlers";
            this.lvHandlers.Size = new Size(516, 215);
            this.lvHandlers.TabIndex = 10;
            this.lvHandlers.UseCompatibleStateImageBehavior = false;
            this.lvHandlers.View = View.Details;
            this.lvHandlers.MouseDoubleClick += new MouseEventHandler(this.lvHandlers_MouseDoubleClick);
            this.lvHandlers.SelectedIndexChanged += new EventHandler(this.lvHandlers_SelectedIndexChanged);
            // 
            // chAction
            // 
            this.chAction.Text = "Action";
            this.chAction.Width = 220;
            // 
            // chProvider
            // 
            this.chProvider.Text = "Program";
            this.chProvider.Width = 250;
            // 
            // btAdd
            // 
            this.btAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btAdd.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btAdd.ForeColor = SystemColors.ControlText;
            this.btAdd.Location = new Point(323, 284);
            this.btAdd.Name = "btAdd";
            this.btAdd.Size = new Size(75, 23);
            this.btAdd.TabIndex = 20;
            this.btAdd.Text = "Add...";
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new EventHandler(this.btAdd_Click);
            // 
            // btEdit
            // 
            this.btEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btEdit.Enabled = false;
            this.btEdit.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btEdit.ForeColor = SystemColors.ControlText;
            this.btEdit.Location = new Point(404, 284);
            this.btEdit.Name = "btEdit";
            this.btEdit.Size = new Size(75, 23);
            this.btEdit.TabIndex = 25;
            this.btEdit.Text = "Edit...";
            this.btEdit.UseVisualStyleBackColor = true;
            this.btEdit.Click += new EventHandler(this.btEdit_Click);
            // 
            // btRemove
            // 
            this.btRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btRemove.Enabled = false;
            this.btRemove.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btRemove.ForeColor = SystemColors.ControlText;
            this.btRemove.Location = new Point(485, 284);
            this.btRemove.Name = "btRemove";
            this.btRemove.Size = new Size(75, 23);
            this.btRemove.TabIndex = 30;
            this.btRemove.Text = "Remove";
            this.btRemove.UseVisualStyleBackColor = true;
            this.btRemove.Click += new EventHandler(this.btRemove_Click);
            // 
            // AutoplayMediaOptionsPage
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.CancelPanel);
            this.Controls.Add(this.btRemove);
            this.Controls.Add(this.btEdit);
            this.Controls.Add(this.btAdd);
            this.Controls.Add(this.lvHandlers);
            this.Controls.Add(this.lbMainInstructions);
            this.Name = "AutoplayMediaOptionsPage";
            this.Size = new Size(600, 370);
            this.CancelPanel.ResumeLayout(false);
            this.cmsSaveAs.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
