using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Aero.Wizard.Properties;

namespace Aero.Wizard
{
    /// <summary>
    /// The wizard window. It shows one page at a time, docked to fill, below a strip holding the
    /// back button and the caption, and keeps the pages that were left in History.
    /// </summary>
    public class WizardDialog : Form
    {
        public delegate void DialogContentChangedDelegate(Control NowVisible);

        public delegate void ClickDelegate(Control CurrentPage, Control PreviousPage);

        /// <summary>
        /// Raised with the page just shown, after it is visible and History is updated.
        /// </summary>
        public event DialogContentChangedDelegate DialogContentChanged;

        /// <summary>
        /// Raised by GoBack before the previous page is shown.
        /// </summary>
        public event ClickDelegate BackClick;

        private readonly ImageButton btBack;
        private readonly Label lbCaption;
        private readonly Panel pnContent;
        private Control _currentPage;

        /// <summary>
        /// The pages that were left, oldest first.
        /// </summary>
        public List<Control> History { get; } = new List<Control>();

        /// <summary>
        /// True once the dialog has started closing and the close was not cancelled.
        /// </summary>
        public bool isFormClosing { get; private set; }

        public WizardDialog()
        {
            pnContent = new Panel { Dock = DockStyle.Fill, BackColor = SystemColors.Window };
            btBack = new ImageButton
            {
                Location = new Point(4, 5),
                Size = new Size(30, 30),
                DisabledImage = Resources.backbuttondisabled,
                EnabledImage = Resources.backbuttonleftenabled,
                HoveredImage = Resources.backbuttonlefthover,
                PressedImage = Resources.backbuttonleftpressed
            };
            // The image shows only once Enabled has been set through the ImageButton.
            btBack.Enabled = false;
            btBack.Click += GoBack;
            lbCaption = new Label { Location = new Point(40, 12), AutoSize = true };
            Panel pnHeader = new Panel { Dock = DockStyle.Top, Height = 40, BackColor = SystemColors.Window };
            pnHeader.Controls.Add(btBack);
            pnHeader.Controls.Add(lbCaption);

            // Docking runs from the last control added, so the header is placed before the content.
            Controls.Add(pnContent);
            Controls.Add(pnHeader);
            ClientSize = new Size(600, 410);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = SystemColors.Window;
        }

        /// <summary>
        /// Shows page and raises DialogContentChanged. The page being left is added to History
        /// first; when page is already in History, History is cut back to before its last entry,
        /// so that Back does not return to the page that led back to it.
        /// </summary>
        public void SwitchToPage(Control page)
        {
            if (_currentPage != null)
            {
                History.Add(_currentPage);
            }
            int index = History.LastIndexOf(page);
            if (index >= 0)
            {
                History.RemoveRange(index, History.Count - index);
            }
            ShowPage(page);
            DialogContentChanged?.Invoke(page);
            UpdateBackButton();
        }

        /// <summary>
        /// Returns to the last page of History: removes it, raises BackClick, shows it and raises
        /// DialogContentChanged. Does nothing when History is empty.
        /// </summary>
        public void GoBack(object sender, EventArgs e)
        {
            if (History.Count == 0)
            {
                return;
            }
            Control previous = History[History.Count - 1];
            History.RemoveAt(History.Count - 1);
            BackClick?.Invoke(_currentPage, previous);
            ShowPage(previous);
            DialogContentChanged?.Invoke(previous);
            UpdateBackButton();
        }

        public void ClearHistory()
        {
            History.Clear();
            UpdateBackButton();
        }

        /// <summary>
        /// Sets DialogResult, then closes the dialog.
        /// </summary>
        public void Close(DialogResult result)
        {
            DialogResult = result;
            Close();
        }

        private void ShowPage(Control page)
        {
            page.Dock = DockStyle.Fill;
            pnContent.Controls.Add(page);
            if (_currentPage != null && _currentPage != page)
            {
                pnContent.Controls.Remove(_currentPage);
            }
            _currentPage = page;
        }

        /// <summary>
        /// Runs after the DialogContentChanged handlers, since a page may clear History itself.
        /// </summary>
        private void UpdateBackButton()
        {
            btBack.Enabled = History.Count > 0;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            lbCaption.Text = Text;
            base.OnTextChanged(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            isFormClosing = !e.Cancel;
        }
    }
}
