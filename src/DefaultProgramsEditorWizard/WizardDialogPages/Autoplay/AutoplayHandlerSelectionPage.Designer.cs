namespace DefaultProgramsEditorWizard.WizardDialogPages.Autoplay
{
    partial class AutoplayHandlerSelectionPage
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
            this.CancelPanel = new Aero.Wizard.PageCancelPanel();
            this.btHelp = new System.Windows.Forms.Button();
            this.btNext = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.lbMainInstructions = new System.Windows.Forms.Label();
            this.lvHandlerSelection = new ListView();
            this.chAction = new System.Windows.Forms.ColumnHeader();
            this.chProvider = new System.Windows.Forms.ColumnHeader();
            this.clbAddHandler = new Aero.Controls.CommandLinkButton();
            this.sbSearch = new Aero.Controls.SearchBox(this.components);
            this.CancelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // CancelPanel
            // 
            this.CancelPanel.BackColor = System.Drawing.SystemColors.Control;
            this.CancelPanel.Controls.Add(this.btHelp);
            this.CancelPanel.Controls.Add(this.btNext);
            this.CancelPanel.Controls.Add(this.btCancel);
            this.CancelPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.CancelPanel.Location = new System.Drawing.Point(0, 325);
            this.CancelPanel.Name = "CancelPanel";
            this.CancelPanel.ShowAccentLine = true;
            this.CancelPanel.Size = new System.Drawing.Size(600, 45);
            this.CancelPanel.TabIndex = 77;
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
            this.btHelp.TabIndex = 41;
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
            this.btNext.TabIndex = 35;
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
            this.btCancel.TabIndex = 40;
            this.btCancel.Text = "Cancel";
            this.btCancel.UseVisualStyleBackColor = true;
            this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // lbMainInstructions
            // 
            this.lbMainInstructions.AutoSize = true;
            this.lbMainInstructions.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbMainInstructions.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
            this.lbMainInstructions.Location = new System.Drawing.Point(40, 10);
            this.lbMainInstructions.Margin = new System.Windows.Forms.Padding(40, 10, 3, 20);
            this.lbMainInstructions.Name = "lbMainInstructions";
            this.lbMainInstructions.Size = new System.Drawing.Size(204, 21);
            this.lbMainInstructions.TabIndex = 79;
            this.lbMainInstructions.Text = "Choose an autoplay handler";
            // 
            // lvHandlerSelection
            // 
            this.lvHandlerSelection.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvHandlerSelection.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chAction,
            this.chProvider});
            this.lvHandlerSelection.Enabled = false;
            this.lvHandlerSelection.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvHandlerSelection.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lvHandlerSelection.FullRowSelect = true;
            this.lvHandlerSelection.HideSelection = false;
            this.lvHandlerSelection.Location = new System.Drawing.Point(44, 63);
            this.lvHandlerSelection.Margin = new System.Windows.Forms.Padding(3, 5, 40, 3);
            this.lvHandlerSelection.MultiSelect = false;
            this.lvHandlerSelection.Name = "lvHandlerSelection";
            this.lvHandlerSelection.Size = new System.Drawing.Size(516, 161);
            this.lvHandlerSelection.TabIndex = 82;
            this.lvHandlerSelection.UseCompatibleStateImageBehavior = false;
            this.lvHandlerSelection.View = System.Windows.Forms.View.Details;
            this.lvHandlerSelection.VirtualMode = true;
            this.lvHandlerSelection.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvHandlerSelection_MouseDoubleClick);
            this.lvHandlerSelection.SelectedIndexChanged += new System.EventHandler(this.lvHandlerSelection_SelectedIndexChanged);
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
            // clbAddHandler
            // 
            this.clbAddHandler.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.clbAddHandler.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.clbAddHandler.Location = new System.Drawing.Point(44, 237);
            this.clbAddHandler.Margin = new System.Windows.Forms.Padding(44, 10, 3, 10);
            this.clbAddHandler.Name = "clbAddHandler";
            this.clbAddHandler.Note = "If the autoplay handler you want doesn't exist, you can create a new one";
            this.clbAddHandler.Size = new System.Drawing.Size(516, 70);
            this.clbAddHandler.TabIndex = 78;
            this.clbAddHandler.Text = "Add a new handler";
            this.clbAddHandler.UseVisualStyleBackColor = true;
            this.clbAddHandler.Click += new System.EventHandler(this.clbAddHandler_Click);
            // 
            // sbSearch
            // 
            this.sbSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sbSearch.BackColor = System.Drawing.SystemColors.Window;
            this.sbSearch.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sbSearch.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbSearch.Location = new System.Drawing.Point(328, 33);
            this.sbSearch.Name = "sbSearch";
            this.sbSearch.Size = new System.Drawing.Size(232, 24);
            this.sbSearch.TabIndex = 88;
            // 
            // AutoplayHandlerSelectionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.CancelPanel);
            this.Controls.Add(this.sbSearch);
            this.Controls.Add(this.lvHandlerSelection);
            this.Controls.Add(this.lbMainInstructions);
            this.Controls.Add(this.clbAddHandler);
            this.Name = "AutoplayHandlerSelectionPage";
            this.Size = new System.Drawing.Size(600, 370);
            this.CancelPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Aero.Wizard.PageCancelPanel CancelPanel;
        private System.Windows.Forms.Button btHelp;
        private System.Windows.Forms.Button btNext;
        private System.Windows.Forms.Button btCancel;
        private Aero.Controls.CommandLinkButton clbAddHandler;
        public System.Windows.Forms.Label lbMainInstructions;
        private ListView lvHandlerSelection;
        private System.Windows.Forms.ColumnHeader chAction;
        private System.Windows.Forms.ColumnHeader chProvider;
        private Aero.Controls.SearchBox sbSearch;
    }
}
