/*
 * Lets the user pick an AutoPlay media or content type and hands it to AutoplayMediaOptionsPage.
 * The media formats are read from FileAssociationManager every time the page is shown and cached
 * in CompleteList. Each change to the search text filters that cache again without reading the
 * formats again. Enter in the list or the search box, and a double-click, all act as Next.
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
    /// <summary>
    /// Wizard page listing the AutoPlay content and media types. Next opens the handler options of
    /// the selected one.
    /// </summary>
    public class AutoplayMediaSelectionPage : UserControl
    {
        readonly WizardDialog Wizard;
        /// <summary>
        /// Cache of every media format, filled when the page is shown; LoadList only filters and
        /// sorts it.
        /// </summary>
        List<MediaFormat> CompleteList = new List<MediaFormat>();

        private IContainer components;
        private PageCancelPanel CancelPanel;
        private Button btHelp;
        private Button btNext;
        private Button btCancel;
        public Label lbMainInstructions;
        private ListView lvMediaSelection;
        private ColumnHeader chMedia;
        private Aero.Controls.SearchBox sbSearch;

        public AutoplayMediaSelectionPage(WizardDialog HostWizard)
        {
            Wizard = HostWizard;
            InitializeComponent();
            Dock = DockStyle.Fill;

            // Filtering runs on every change to the search text.
            sbSearch.TextChanged += (sender, e) => LoadList();
            // Enter pressed in the search box also triggers Next, so the user can type and confirm
            // without moving focus.
            sbSearch.SearchTextBox.KeyDown += lvMediaSelection_KeyDown;
            Wizard.DialogContentChanged += Wizard_DialogContentChanged;
        }

        /// <summary>
        /// The media types are read each time the page is shown.
        /// </summary>
        void Wizard_DialogContentChanged(Control NowVisible)
        {
            if (NowVisible.Equals(this))
            {
                CompleteList = new FileAssociationManager().GetMediaFormats();
                LoadList();
                lvMediaSelection.Focus();
            }
        }

        /// <summary>
        /// Shows the media types whose name contains the search text, and selects the first one.
        /// </summary>
        void LoadList()
        {
            // Leading and trailing spaces in the search box are ignored.
            string search = sbSearch.Text.Trim();
            lvMediaSelection.Items.Clear();

            // Case-insensitive substring match, sorted by name; for example, the search text "dvd"
            // matches a name such as "DVD Movie", where IndexOf returns 0.
            foreach (MediaFormat media in CompleteList.Where(m => m.Name.IndexOf(search, StringComparison.InvariantCultureIgnoreCase) > -1).OrderBy(m => m.Name))
                lvMediaSelection.Items.Add(new ListViewItem(media.Name) { Tag = media });

            lvMediaSelection.Enabled = lvMediaSelection.Items.Count > 0;
            // Selecting the first row lets Next or Enter proceed at once after a search narrows
            // the list.
            if (lvMediaSelection.Items.Count > 0)
                lvMediaSelection.Items[0].Selected = true;
        }

        void btNext_Click(object sender, EventArgs e)
        {
            // The row's Tag holds the MediaFormat itself, so the next page receives the same
            // object that was read for the list.
            if (lvMediaSelection.SelectedItems.Count > 0)
                Wizard.SwitchToPage(new AutoplayMediaOptionsPage(Wizard, (MediaFormat)lvMediaSelection.SelectedItems[0].Tag));
            else
                MessageBox.Show(this, "You must select a media type to edit.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
        }

        void lvMediaSelection_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter triggers Next; other keys keep their normal behaviour.
            if (e.KeyValue == (int)Keys.Enter)
                btNext.PerformClick();
        }

        void lvMediaSelection_MouseDoubleClick(object sender, MouseEventArgs e)
            => btNext.PerformClick();

        void btCancel_Click(object sender, EventArgs e) => Wizard.GoBack(sender, e);

        void btHelp_Click(object sender, EventArgs e)
            => Helper.RemoteHelp("MediaSelectionPage");

        /// <summary>
        /// Without visual styles, a border is drawn around the area above CancelPanel.
        /// </summary>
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

        private void InitializeComponent()
        {
            this.components = new Container();
            this.CancelPanel = new PageCancelPanel();
            this.btHelp = new Button();
            this.btNext = new Button();
            this.btCancel = new Button();
            this.lbMainInstructions = new Label();
            this.lvMediaSelection = new ListView();
            this.chMedia = new ColumnHeader();
            this.sbSearch = new Aero.Controls.SearchBox(this.components);
            this.CancelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // CancelPanel
            // 
            this.CancelPanel.BackColor = SystemColors.Control;
            this.CancelPanel.Controls.Add(this.btHelp);
            this.CancelPanel.Controls.Add(this.btNext);
            this.CancelPanel.Controls.Add(this.btCancel);
            this.CancelPanel.Dock = DockStyle.Bottom;
            this.CancelPanel.Location = new Point(0, 325);
            this.CancelPanel.Name = "CancelPanel";
            this.CancelPanel.ShowAccentLine = true;
            this.CancelPanel.Size = new Size(600, 45);
            this.CancelPanel.TabIndex = 77;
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
            this.btHelp.TabIndex = 41;
            this.btHelp.UseVisualStyleBackColor = true;
            this.btHelp.Click += new EventHandler(this.btHelp_Click);
            // 
            // btNext
            // 
            this.btNext.Anchor = AnchorStyles.Right;
            this.btNext.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btNext.ForeColor = SystemColors.ControlText;
            this.btNext.Location = new Point(429, 11);
            this.btNext.Name = "btNext";
            this.btNext.Size = new Size(75, 23);
            this.btNext.TabIndex = 35;
            this.btNext.Text = "Next";
            this.btNext.UseVisualStyleBackColor = true;
            this.btNext.Click += new EventHandler(this.btNext_Click);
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
            this.lbMainInstructions.Size = new Size(234, 21);
            this.lbMainInstructions.TabIndex = 79;
            this.lbMainInstructions.Text = "Choose a type of media or content";
            // 
            // lvMediaSelection
            // 
            this.lvMediaSelection.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvMediaSelection.Columns.AddRange(new ColumnHeader[] { this.chMedia });
            this.lvMediaSelection.Enabled = false;
            this.lvMediaSelection.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lvMediaSelection.ForeColor = SystemColors.ControlText;
            this.lvMediaSelection.FullRowSelect = true;
            this.lvMediaSelection.HideSelection = false;
            this.lvMediaSelection.Location = new Point(44, 63);
            this.lvMediaSelection.Margin = new Padding(3, 5, 40, 12);
            this.lvMediaSelection.MultiSelect = false;
            this.lvMediaSelection.Name = "lvMediaSelection";
            this.lvMediaSelection.Size = new Size(516, 250);
            this.lvMediaSelection.TabIndex = 82;
            this.lvMediaSelection.UseCompatibleStateImageBehavior = false;
            this.lvMediaSelection.View = View.Details;
            this.lvMediaSelection.KeyDown += new KeyEventHandler(this.lvMediaSelection_KeyDown);
            this.lvMediaSelection.MouseDoubleClick += new MouseEventHandler(this.lvMediaSelection_MouseDoubleClick);
            // 
            // chMedia
            // 
            this.chMedia.Text = "Media or content";
            this.chMedia.Width = 470;
            // 
            // sbSearch
            // 
            this.sbSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.sbSearch.BackColor = SystemColors.Window;
            this.sbSearch.BorderStyle = BorderStyle.Fixed3D;
            this.sbSearch.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.sbSearch.Location = new Point(328, 33);
            this.sbSearch.Name = "sbSearch";
            this.sbSearch.Size = new Size(232, 24);
            this.sbSearch.TabIndex = 88;
            // 
            // AutoplayMediaSelectionPage
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.CancelPanel);
            this.Controls.Add(this.sbSearch);
            this.Controls.Add(this.lvMediaSelection);
            this.Controls.Add(this.lbMainInstructions);
            this.Name = "AutoplayMediaSelectionPage";
            this.Size = new Size(600, 370);
            this.CancelPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
