/*
 * Modal dialog whose OK and Cancel buttons close it through their DialogResult values, so it needs
 * no click handlers. Enter and Escape map to those buttons through AcceptButton and CancelButton.
 */
using FileAssociationLibrary;
using System.Drawing;
using System.Windows.Forms;

namespace DefaultProgramsEditorWizard.WizardDialogPages.FileType
{
    /// <summary>
    /// Edits the DDE message, application and topic of a verb. The caller reads the three boxes
    /// after OK.
    /// </summary>
    public class DDEInfoEditor : Form
    {
        public TextBox tbMessage;
        public TextBox tbApplication;
        public TextBox tbTopic;
        private Label lbMessage;
        private Label lbApplication;
        private Label lbTopic;
        private Button btOK;
        private Button btCancel;

        /// <summary>
        /// The boxes start from Current, or when that is null from Inherited, the DDE of the verbs
        /// it overrides; either may be null.
        /// </summary>
        public DDEInfoEditor(DDEInfo Current, DDEInfo Inherited)
        {
            InitializeComponent();

            // Current is used even when its fields are empty; Inherited is used only when Current
            // is null, and with both null the boxes stay empty.
            DDEInfo shown = Current ?? Inherited;
            if (shown != null)
            {
                tbMessage.Text = shown.Message;
                tbApplication.Text = shown.Application;
                tbTopic.Text = shown.Topic;
            }
        }

        private void InitializeComponent()
        {
            lbMessage = new Label();
            lbApplication = new Label();
            lbTopic = new Label();
            tbMessage = new TextBox();
            tbApplication = new TextBox();
            tbTopic = new TextBox();
            btOK = new Button();
            btCancel = new Button();
            SuspendLayout();
            //
            // lbMessage
            //
            lbMessage.AutoSize = true;
            lbMessage.Location = new Point(12, 15);
            lbMessage.Name = "lbMessage";
            lbMessage.Text = "DDE Message:";
            //
            // tbMessage
            //
            tbMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbMessage.Location = new Point(110, 12);
            tbMessage.Name = "tbMessage";
            tbMessage.Size = new Size(290, 23);
            tbMessage.TabIndex = 10;
            //
            // lbApplication
            //
            lbApplication.AutoSize = true;
            lbApplication.Location = new Point(12, 44);
            lbApplication.Name = "lbApplication";
            lbApplication.Text = "Application:";
            //
            // tbApplication
            //
            tbApplication.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbApplication.Location = new Point(110, 41);
            tbApplication.Name = "tbApplication";
            tbApplication.Size = new Size(290, 23);
            tbApplication.TabIndex = 20;
            //
            // lbTopic
            //
            lbTopic.AutoSize = true;
            lbTopic.Location = new Point(12, 73);
            lbTopic.Name = "lbTopic";
            lbTopic.Text = "Topic:";
            //
            // tbTopic
            //
            tbTopic.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbTopic.Location = new Point(110, 70);
            tbTopic.Name = "tbTopic";
            tbTopic.Size = new Size(290, 23);
            tbTopic.TabIndex = 30;
            //
            // btOK
            //
            btOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btOK.DialogResult = DialogResult.OK;
            btOK.Location = new Point(244, 106);
            btOK.Name = "btOK";
            btOK.Size = new Size(75, 23);
            btOK.TabIndex = 40;
            btOK.Text = "OK";
            btOK.UseVisualStyleBackColor = true;
            //
            // btCancel
            //
            btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.Location = new Point(325, 106);
            btCancel.Name = "btCancel";
            btCancel.Size = new Size(75, 23);
            btCancel.TabIndex = 50;
            btCancel.Text = "Cancel";
            btCancel.UseVisualStyleBackColor = true;
            //
            // DDEInfoEditor
            //
            AcceptButton = btOK;
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = btCancel;
            ClientSize = new Size(412, 141);
            Controls.Add(lbMessage);
            Controls.Add(tbMessage);
            Controls.Add(lbApplication);
            Controls.Add(tbApplication);
            Controls.Add(lbTopic);
            Controls.Add(tbTopic);
            Controls.Add(btOK);
            Controls.Add(btCancel);
            Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DDEInfoEditor";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Edit DDE Message";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
