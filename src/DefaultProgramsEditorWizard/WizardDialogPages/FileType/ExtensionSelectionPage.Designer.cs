namespace DefaultProgramsEditorWizard.WizardDialogPages.FileType
{
    partial class ExtensionSelectionPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Special Items", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Perceived Types", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup3 = new System.Windows.Forms.ListViewGroup("File Extensions", System.Windows.Forms.HorizontalAlignment.Left);
            this.lbMainInstructions = new System.Windows.Forms.Label();
            this.lvExtensions = new ListView();
            this.chExt = new System.Windows.Forms.ColumnHeader();
            this.chFriendlyTypeName = new System.Windows.Forms.ColumnHeader();
            this.cmsSaveAs = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiRegistry = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRegFile = new System.Windows.Forms.ToolStripMenuItem();
            this.pbActivity = new System.Windows.Forms.ProgressBar();
            this.CancelPanel = new Aero.Wizard.PageCancelPanel();
            this.btHelp = new System.Windows.Forms.Button();
            this.btNext = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.sbDeleteExtension = new Aero.Controls.SplitButton(this.components);
            this.sbSearch = new Aero.Controls.SearchBox(this.components);
            this.cmsSaveAs.SuspendLayout();
            this.CancelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbMainInstructions
            // 
            this.lbMainInstructions.AutoSize = true;
            this.lbMainInstructions.Font = new System.Drawing.Font("Segoe UI", 11.78182F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbMainInstructions.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
            this.lbMainInstructions.Location = new System.Drawing.Point(40, 10);
            this.lbMainInstructions.Margin = new System.Windows.Forms.Padding(40, 10, 3, 0);
            this.lbMainInstructions.Name = "lbMainInstructions";
            this.lbMainInstructions.Size = new System.Drawing.Size(214, 21);
            this.lbMainInstructions.TabIndex = 3;
            this.lbMainInstructions.Text = "Select an extension to change";
            // 
            // lvExtensions
            // 
            this.lvExtensions.AllowColumnReorder = true;
            this.lvExtensions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvExtensions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chExt,
            this.chFriendlyTypeName});
            this.lvExtensions.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvExtensions.FullRowSelect = true;
            listViewGroup1.Header = "Special Items";
            listViewGroup1.Name = "lvgSpecialItems";
            listViewGroup2.Header = "Perceived Types";
            listViewGroup2.Name = "lvgPerceivedTypes";
            listViewGroup3.Header = "File Extensions";
            listViewGroup3.Name = "lvgExtensions";
            this.lvExtensions.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1,
            listViewGroup2,
            listViewGroup3});
            this.lvExtensions.HideSelection = false;
            this.lvExtensions.Location = new System.Drawing.Point(44, 63);
            this.lvExtensions.Margin = new System.Windows.Forms.Padding(2, 2, 40, 5);
            this.lvExtensions.Name = "lvExtensions";
            this.lvExtensions.Size = new System.Drawing.Size(516, 223);
            this.lvExtensions.TabIndex = 35;
            this.lvExtensions.UseCompatibleStateImageBehavior = false;
            this.lvExtensions.View = System.Windows.Forms.View.Details;
            this.lvExtensions.VirtualMode = true;
            this.lvExtensions.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvExtensions_MouseDoubleClick);
            this.lvExtensions.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lvExtensions_DrawColumnHeader);
            this.lvExtensions.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lvExtensions_DrawItem);
            this.lvExtensions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvExtensions_KeyDown);
            this.lvExtensions.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.lvExtensions_DrawSubItem);
            // 
            // chExt
            // 
            this.chExt.Text = "File Extension";
            this.chExt.Width = 200;
            // 
            // chFriendlyTypeName
            // 
            this.chFriendlyTypeName.Text = "Description";
            this.chFriendlyTypeName.Width = 270;
            // 
            // cmsSaveAs
            // 
            this.cmsSaveAs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiRegistry,
            this.tsmiRegFile});
            this.cmsSaveAs.Name = "cmsSaveAs";
            this.cmsSaveAs.Size = new System.Drawing.Size(166, 70);
            // 
            // tsmiRegistry
            // 
            this.tsmiRegistry.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tsmiRegistry.Name = "tsmiRegistry";
            this.tsmiRegistry.Size = new System.Drawing.Size(165, 22);
            this.tsmiRegistry.Text = "Save to Registry";
            this.tsmiRegistry.Click += new System.EventHandler(this.tsmiRegistry_Click);
            // 
            // tsmiRegFile
            // 
            this.tsmiRegFile.Name = "tsmiRegFile";
            this.tsmiRegFile.Size = new System.Drawing.Size(165, 22);
            this.tsmiRegFile.Text = "Save to .reg file...";
            this.tsmiRegFile.Click += new System.EventHandler(this.tsmiRegFile_Click);
            // 
            // pbActivity
            // 
            this.pbActivity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pbActivity.Location = new System.Drawing.Point(44, 296);
            this.pbActivity.Margin = new System.Windows.Forms.Padding(3, 5, 3, 10);
            this.pbActivity.Name = "pbActivity";
            this.pbActivity.Size = new System.Drawing.Size(516, 20);
            this.pbActivity.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pbActivity.TabIndex = 38;
            // 
            // CancelPanel
            // 
            this.CancelPanel.BackColor = System.Drawing.SystemColors.Control;
            this.CancelPanel.Controls.Add(this.btHelp);
            this.CancelPanel.Controls.Add(this.btNext);
            this.CancelPanel.Controls.Add(this.btCancel);
            this.CancelPanel.Controls.Add(this.sbDeleteExtension);
            this.CancelPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.CancelPanel.Location = new System.Drawing.Point(0, 325);
            this.CancelPanel.Name = "CancelPanel";
            this.CancelPanel.ShowAccentLine = true;
            this.CancelPanel.Size = new System.Drawing.Size(600, 45);
            this.CancelPanel.TabIndex = 37;
            // 
            // btHelp
            // 
            this.btHelp.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btHelp.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btHelp.Image = global::DefaultProgramsEditorWizard.Properties.Resources.help_19x19;
            this.btHelp.Location = new System.Drawing.Point(12, 9);
            this.btHelp.Margin = new System.Windows.Forms.Padding(12, 12, 3, 3);
            this.btHelp.Name = "btHelp";
            this.btHelp.Size = new System.Drawing.Size(27, 27);
            this.btHelp.TabIndex = 5;
            this.btHelp.UseVisualStyleBackColor = true;
            this.btHelp.Click += new System.EventHandler(this.btHelp_Click);
            // 
            // btNext
            // 
            this.btNext.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btNext.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btNext.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btNext.Location = new System.Drawing.Point(429, 11);
            this.btNext.Name = "btNext";
            this.btNext.Size = new System.Drawing.Size(75, 23);
            this.btNext.TabIndex = 1;
            this.btNext.Text = "Next";
            this.btNext.UseVisualStyleBackColor = true;
            this.btNext.Click += new System.EventHandler(this.btNext_Click);
            // 
            // btCancel
            // 
            this.btCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btCancel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btCancel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btCancel.Location = new System.Drawing.Point(510, 11);
            this.btCancel.Margin = new System.Windows.Forms.Padding(3, 3, 15, 3);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 0;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // sbDeleteExtension
            // 
            this.sbDeleteExtension.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.sbDeleteExtension.ContextMenuStrip = this.cmsSaveAs;
            this.sbDeleteExtension.DropDownMenu = this.cmsSaveAs;
            this.sbDeleteExtension.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.sbDeleteExtension.Location = new System.Drawing.Point(285, 11);
            this.sbDeleteExtension.Name = "sbDeleteExtension";
            this.sbDeleteExtension.Shield = true;
            this.sbDeleteExtension.Size = new System.Drawing.Size(138, 23);
            this.sbDeleteExtension.TabIndex = 7;
            this.sbDeleteExtension.Text = "Delete Extension   ";
            this.sbDeleteExtension.UseVisualStyleBackColor = true;
            this.sbDeleteExtension.Visible = false;
            this.sbDeleteExtension.Click += new System.EventHandler(this.sbDeleteExtension_Click);
            // 
            // sbSearch
            // 
            this.sbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sbSearch.BackColor = System.Drawing.SystemColors.Window;
            this.sbSearch.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sbSearch.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbSearch.Location = new System.Drawing.Point(328, 34);
            this.sbSearch.Name = "sbSearch";
            this.sbSearch.Size = new System.Drawing.Size(232, 24);
            this.sbSearch.TabIndex = 36;
            // 
            // ExtensionSelectionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.CancelPanel);
            this.Controls.Add(this.sbSearch);
            this.Controls.Add(this.lvExtensions);
            this.Controls.Add(this.lbMainInstructions);
            this.Controls.Add(this.pbActivity);
            this.Name = "ExtensionSelectionPage";
            this.Size = new System.Drawing.Size(600, 370);
            this.Load += new System.EventHandler(this.ExtensionSelectionPage_Load);
            this.cmsSaveAs.ResumeLayout(false);
            this.CancelPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btNext;
        private System.Windows.Forms.Button btCancel;

        #endregion

        public System.Windows.Forms.Label lbMainInstructions;
        private ListView lvExtensions;
        private System.Windows.Forms.ColumnHeader chExt;
        private System.Windows.Forms.ColumnHeader chFriendlyTypeName;
        private Aero.Controls.SearchBox sbSearch;
        private Aero.Wizard.PageCancelPanel CancelPanel;
        private System.Windows.Forms.Button btHelp;
        private System.Windows.Forms.ProgressBar pbActivity;
        private System.Windows.Forms.ContextMenuStrip cmsSaveAs;
        private System.Windows.Forms.ToolStripMenuItem tsmiRegistry;
        private System.Windows.Forms.ToolStripMenuItem tsmiRegFile;
        private Aero.Controls.SplitButton sbDeleteExtension;
    }
}
