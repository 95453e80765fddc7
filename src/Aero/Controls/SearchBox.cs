using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Aero.Controls
{
    /// <summary>
    /// A search field: a borderless TextBox inside the control's own border.
    /// </summary>
    public class SearchBox : UserControl
    {
        // The inner box's text as of its last TextChanged.
        private string _text = "";

        /// <summary>
        /// The inner edit box; pages handle its KeyDown.
        /// </summary>
        public TextBox SearchTextBox { get; }

        public SearchBox()
        {
            SearchTextBox = new TextBox { BorderStyle = BorderStyle.None, Dock = DockStyle.Fill };
            SearchTextBox.TextChanged += SearchTextBox_TextChanged;
            Controls.Add(SearchTextBox);
        }

        public SearchBox(IContainer container) : this()
        {
            container.Add(this);
        }

        /// <summary>
        /// The search text. Raises TextChanged on every change, clearing included.
        /// </summary>
        public override string Text
        {
            get
            {
                return _text;
            }
            set
            {
                SearchTextBox.Text = value;
            }
        }

        private void SearchTextBox_TextChanged(object sender, EventArgs e)
        {
            _text = SearchTextBox.Text;
            OnTextChanged(e);
        }
    }
}
