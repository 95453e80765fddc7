/*
 * Lists the registered default programs with their icons and opens DefaultProgramsCapabilitiesPage
 * for the chosen one. The list is rebuilt from FileAssociationManager each time the wizard shows
 * this page. Programs appear in the order that call returns them, with no filtering or sorting.
 * Enter in the list and a double-click both go through the Next button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Aero.Wizard;
using DefaultProgramsEditorWizard.Wizard_Dialog_Pages.Default_Programs;
using FileAssociationLibrary;

namespace DefaultProgramsEditorWizard.WizardDialogPages.DefaultPrograms
{
    /// <summary>
    /// Wizard page that lists the registered default programs. Next opens the capabilities page
    /// of the chosen program.
    /// </summary>
    public class DefaultProgramsSelectionPage : UserControl
    {
        private IContainer components;
        private PageCancelPanel CancelPanel;
        private Button btHelp;
        private Button btNext;
        private Button btCancel;
        public Label lbMainInstructions;
        private ListView lvPrograms;
        private ColumnHeader chName;
        private ColumnHeader chDescription;

        /// <summary>
        /// Host wizard used for navigation; the constructor subscribes to its DialogContentChanged
        /// event.
        /// </summary>
        private WizardDialog Wizard;

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Unlike the autoplay pages, lvPrograms starts enabled and has no search box.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.CancelPanel = new PageCancelPanel();
            this.btHelp = new Button();
            this.btNext = new Button();
            this.btCancel = new Button();
            this.lbMainInstructions = new Label();
            this.lvPrograms = new ListView();
            this.chName = new ColumnHeader();
            this.chDescription = new ColumnHeader();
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
            this.btHelp.Image = global::DefaultProgramsEditorWizard.Properties.Resources.help_19x19;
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
            this.lbMainInstructions.Size = new Size(188, 21);
            this.lbMainInstructions.TabIndex = 79;
            this.lbMainInstructions.Text = "Choose a default program";
            // 
            // lvPrograms
            // 
            this.lvPrograms.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvPrograms.Columns.AddRange(new ColumnHeader[] {
            this.chName,
            this.chDescription});
            this.lvPrograms.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lvPrograms.ForeColor = SystemColors.ControlText;
            this.lvPrograms.FullRowSelect = true;
            this.lvPrograms.HideSelection = false;
            this.lvPrograms.Location = new Point(44, 63);
            this.lvPrograms.Margin = new Padding(3, 5, 40, 3);
            this.lvPrograms.MultiSelect = false;
            this.lvPrograms.Name = "lvPrograms";
            this.lvPrograms.Size = new Size(516, 244);
            this.lvPrograms.TabIndex = 82;
            this.lvPrograms.UseCompatibleStateImageBehavior = false;
            this.lvPrograms.View = View.Details;
            this.lvPrograms.MouseDoubleClick += new MouseEventHandler(this.lvPrograms_MouseDoubleClick);
            this.lvPrograms.KeyDown += new KeyEventHandler(this.lvPrograms_KeyDown);
            // 
            // chName
            // 
            this.chName.Text = "Program";
            this.chName.Width = 200;
            // 
            // chDescription
            // 
            this.chDescription.Text = "Description";
            this.chDescription.Width = 290;
            // 
            // DefaultProgramsSelectionPage
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.CancelPanel);
            this.Controls.Add(this.lvPrograms);
            this.Controls.Add(this.lbMainInstructions);
            this.Name = "DefaultProgramsSelectionPage";
            this.Size = new Size(600, 370);
            this.CancelPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public DefaultProgramsSelectionPage(WizardDialog HostWizard)
        {
            Wizard = HostWizard;

            InitializeComponent();

            // The image list is created in code and left at ImageList's default colour depth; each
            // visit clears it together with the rows.
            lvPrograms.SmallImageList = new ImageList();

            // The list is built when the wizard shows this page, so that it is fresh on every
            // visit.
            Wizard.DialogContentChanged += new WizardDialog.DialogContentChangedDelegate(Wizard_DialogContentChanged);
        }

        //   --=== EVENT HANDLERS ===--   //

        private void Wizard_DialogContentChanged(Control NowVisible)
        {
            // Any other page becoming visible is ignored, so the registry is read only when this
            // page is shown.
            if(NowVisible.Equals(this))
            {
                lvPrograms.Items.Clear();
                lvPrograms.SmallImageList.Images.Clear();

                // Each row keeps its program in Tag, and its icon at the same index as the row.
                foreach(RegisteredApplication App in new FileAssociationManager().GetRegisteredApplications())
                {
                    lvPrograms.SmallImageList.Images.Add(Helper.LoadIcon(App.DefaultIconPath));
                    ListViewItem ListItem = new ListViewItem(new string[] { App.DisplayName, App.DisplayDescription });
                    // Count - 1 is the index of the icon just added; for example, the third
                    // program gets icon 2.
                    ListItem.ImageIndex = lvPrograms.SmallImageList.Images.Count - 1;
                    ListItem.Tag = App;
                    lvPrograms.Items.Add(ListItem);
                }
            }
        }

        //   --=== BUTTONS ===--   //

        private void btNext_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so SelectedItems[0] is the only selection, and its Tag is the
            // RegisteredApplication stored when the list was built.
            if(lvPrograms.SelectedItems.Count > 0)
            {
                Wizard.SwitchToPage(new DefaultProgramsCapabilitiesPage(Wizard, (RegisteredApplication) lvPrograms.SelectedItems[0].Tag));
            }
            else
            {
                // No selection is possible only when the user has not picked a row, because the
                // list selects nothing by itself.
                MessageBox.Show(this, "You must select a program to edit.", "Default Programs Editor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }

        private void lvPrograms_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            btNext.PerformClick();
        }

        private void lvPrograms_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter triggers Next; other keys keep their normal list behaviour.
            if(e.KeyValue == (int)Keys.Enter)
            {
                btNext.PerformClick();
            }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            // Returns to the previous wizard page without changing anything.
            Wizard.GoBack(sender, e);
        }

        private void btHelp_Click(object sender, EventArgs e)
        {
            Helper.RemoteHelp("DefaultProgramsSelectionPage");
        }

        //   --=== DRAWING ===--   //

        protected override void OnPaint(PaintEventArgs e)
        {
            if(!System.Windows.Forms.Application.RenderWithVisualStyles)
            {
                // Without visual styles, a border is drawn by hand around the area above
                // CancelPanel.
                e.Graphics.DrawRectangle(new Pen(SystemColors.ControlDark, 1), 0, 0, Width - 1, Height - CancelPanel.Height - 1);
            }
            base.OnPaint(e);
        }
    }
}
