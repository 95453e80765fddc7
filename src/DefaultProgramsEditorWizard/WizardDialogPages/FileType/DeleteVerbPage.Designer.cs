namespace DefaultProgramsEditorWizard.WizardDialogPages.FileType
{
	partial class DeleteVerbPage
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
			if(disposing && (components != null))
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
			this.cmsSaveAs = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmiRegistry = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiRegFile = new System.Windows.Forms.ToolStripMenuItem();
			this.lbMainInstructions = new System.Windows.Forms.Label();
			this.CancelPanel = new Aero.Wizard.PageCancelPanel();
			this.shieldButton2 = new Aero.Controls.ShieldButton();
			this.btHelp = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.lbPrecedenceWarning = new System.Windows.Forms.Label();
			this.lvVerbPrecedence = new ListView();
			this.chCommand = new System.Windows.Forms.ColumnHeader();
			this.chProgram = new System.Windows.Forms.ColumnHeader();
			this.clbDeleteSelected = new Aero.Controls.CommandLinkButton();
			this.clbDeleteAll = new Aero.Controls.CommandLinkButton();
			this.chScope = new System.Windows.Forms.ColumnHeader();
			this.cmsSaveAs.SuspendLayout();
			this.CancelPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmsSaveAs
			// 
			this.cmsSaveAs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsmiRegistry,
			this.tsmiRegFile});
			this.cmsSaveAs.Name = "cmsSaveAs";
			this.cmsSaveAs.Size = new System.Drawing.Size(166, 48);
			// 
			// tsmiRegistry
			// 
			this.tsmiRegistry.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			this.tsmiRegistry.Name = "tsmiRegistry";
			this.tsmiRegistry.Size = new System.Drawing.Size(165, 22);
			this.tsmiRegistry.Text = "Save to Registry";
			// 
			// tsmiRegFile
			// 
			this.tsmiRegFile.Name = "tsmiRegFile";
			this.tsmiRegFile.Size = new System.Drawing.Size(165, 22);
			this.tsmiRegFile.Text = "Save to .reg file...";
			// 
			// lbMainInstructions
			// 
			this.lbMainInstructions.AutoSize = true;
			this.lbMainInstructions.Font = new System.Drawing.Font("Segoe UI", 11.78182F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbMainInstructions.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(51)))), ((int)(((byte)(153)))));
			this.lbMainInstructions.Location = new System.Drawing.Point(40, 10);
			this.lbMainInstructions.Margin = new System.Windows.Forms.Padding(40, 10, 3, 20);
			this.lbMainInstructions.Name = "lbMainInstructions";
			this.lbMainInstructions.Size = new System.Drawing.Size(246, 21);
			this.lbMainInstructions.TabIndex = 57;
			this.lbMainInstructions.Text = "Choose how {0} should be deleted";
			// 
			// CancelPanel
			// 
			this.CancelPanel.BackColor = System.Drawing.SystemColors.Control;
			this.CancelPanel.Controls.Add(this.shieldButton2);
			this.CancelPanel.Controls.Add(this.btHelp);
			this.CancelPanel.Controls.Add(this.btCancel);
			this.CancelPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.CancelPanel.Location = new System.Drawing.Point(0, 325);
			this.CancelPanel.Name = "CancelPanel";
			this.CancelPanel.ShowAccentLine = true;
			this.CancelPanel.Size = new System.Drawing.Size(600, 45);
			this.CancelPanel.TabIndex = 58;
			// 
			// shieldButton2
			// 
			this.shieldButton2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.shieldButton2.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.shieldButton2.Location = new System.Drawing.Point(131, 23);
			this.shieldButton2.Name = "shieldButton2";
			this.shieldButton2.Size = new System.Drawing.Size(0, 0);
			this.shieldButton2.TabIndex = 6;
			this.shieldButton2.Text = "shieldButton2";
			this.shieldButton2.UseVisualStyleBackColor = true;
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
			this.btHelp.TabIndex = 4;
			this.btHelp.UseVisualStyleBackColor = true;
			this.btHelp.Click += new System.EventHandler(this.btHelp_Click);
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
			// lbPrecedenceWarning
			// 
			this.lbPrecedenceWarning.AutoSize = true;
			this.lbPrecedenceWarning.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbPrecedenceWarning.Location = new System.Drawing.Point(60, 51);
			this.lbPrecedenceWarning.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.lbPrecedenceWarning.Name = "lbPrecedenceWarning";
			this.lbPrecedenceWarning.Size = new System.Drawing.Size(318, 15);
			this.lbPrecedenceWarning.TabIndex = 59;
			this.lbPrecedenceWarning.Text = "The selected item {0} supercedes the following commands:";
			// 
			// lvVerbPrecedence
			// 
			this.lvVerbPrecedence.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lvVerbPrecedence.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.chCommand,
			this.chProgram,
			this.chScope});
			this.lvVerbPrecedence.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lvVerbPrecedence.FullRowSelect = true;
			this.lvVerbPrecedence.Location = new System.Drawing.Point(63, 71);
			this.lvVerbPrecedence.Margin = new System.Windows.Forms.Padding(5);
			this.lvVerbPrecedence.Name = "lvVerbPrecedence";
			this.lvVerbPrecedence.Size = new System.Drawing.Size(477, 114);
			this.lvVerbPrecedence.TabIndex = 60;
			this.lvVerbPrecedence.UseCompatibleStateImageBehavior = false;
			this.lvVerbPrecedence.View = System.Windows.Forms.View.Details;
			// 
			// chCommand
			// 
			this.chCommand.Text = "Command";
			this.chCommand.Width = 140;
			// 
			// chProgram
			// 
			this.chProgram.Text = "Program";
			this.chProgram.Width = 225;
			// 
			// clbDeleteSelected
			// 
			this.clbDeleteSelected.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.clbDeleteSelected.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.clbDeleteSelected.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.clbDeleteSelected.Location = new System.Drawing.Point(63, 193);
			this.clbDeleteSelected.Name = "clbDeleteSelected";
			this.clbDeleteSelected.Note = "This will make {0} the dominant command";
			this.clbDeleteSelected.Size = new System.Drawing.Size(477, 60);
			this.clbDeleteSelected.TabIndex = 61;
			this.clbDeleteSelected.Text = "Delete only {0}";
			this.clbDeleteSelected.UseVisualStyleBackColor = true;
			this.clbDeleteSelected.Click += new System.EventHandler(this.clbDeleteSelected_Click);
			// 
			// clbDeleteAll
			// 
			this.clbDeleteAll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.clbDeleteAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.clbDeleteAll.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.clbDeleteAll.Location = new System.Drawing.Point(63, 259);
			this.clbDeleteAll.Name = "clbDeleteAll";
			this.clbDeleteAll.Note = "The nuclear option";
			this.clbDeleteAll.Size = new System.Drawing.Size(477, 60);
			this.clbDeleteAll.TabIndex = 62;
			this.clbDeleteAll.Text = "Delete {0} and all superceded items";
			this.clbDeleteAll.UseVisualStyleBackColor = true;
			this.clbDeleteAll.Click += new System.EventHandler(this.clbDeleteAll_Click);
			// 
			// chScope
			// 
			this.chScope.Text = "Scope";
			this.chScope.Width = 100;
			// 
			// DeleteVerbPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.clbDeleteAll);
			this.Controls.Add(this.clbDeleteSelected);
			this.Controls.Add(this.lbPrecedenceWarning);
			this.Controls.Add(this.CancelPanel);
			this.Controls.Add(this.lvVerbPrecedence);
			this.Controls.Add(this.lbMainInstructions);
			this.Name = "DeleteVerbPage";
			this.Size = new System.Drawing.Size(600, 370);
			this.cmsSaveAs.ResumeLayout(false);
			this.CancelPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private Aero.Wizard.PageCancelPanel CancelPanel;
		private System.Windows.Forms.Button btCancel;
		public System.Windows.Forms.Label lbMainInstructions;
		private System.Windows.Forms.Button btHelp;
		private Aero.Controls.ShieldButton shieldButton2;
		private System.Windows.Forms.ContextMenuStrip cmsSaveAs;
		private System.Windows.Forms.ToolStripMenuItem tsmiRegistry;
		private System.Windows.Forms.ToolStripMenuItem tsmiRegFile;
		private System.Windows.Forms.Label lbPrecedenceWarning;
		private ListView lvVerbPrecedence;
		private System.Windows.Forms.ColumnHeader chCommand;
		private System.Windows.Forms.ColumnHeader chProgram;
		private Aero.Controls.CommandLinkButton clbDeleteSelected;
		private Aero.Controls.CommandLinkButton clbDeleteAll;
		private System.Windows.Forms.ColumnHeader chScope;
	}
}
