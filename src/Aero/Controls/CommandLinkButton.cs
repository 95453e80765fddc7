using System.Drawing;
using System.Windows.Forms;

namespace Aero.Controls
{
    /// <summary>
    /// A command link: an arrow, the Text as a title and the Note beneath it. It draws itself
    /// rather than rely on the native BS_COMMANDLINK style, which not every platform honours.
    /// </summary>
    public class CommandLinkButton : Button
    {
        private string _note;

        /// <summary>
        /// The line shown beneath the title.
        /// </summary>
        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ButtonFace.Draw(this, e.Graphics, Focused && ShowFocusCues);

            Color titleColor = Enabled ? SystemColors.ControlText : SystemColors.GrayText;
            using (Font titleFont = new Font(Font.FontFamily, Font.Size + 2))
            using (Pen pen = new Pen(titleColor, 2))
            {
                // A right-pointing arrow before the title.
                int y = 10 + titleFont.Height / 2;
                e.Graphics.DrawLine(pen, 10, y, 20, y);
                e.Graphics.DrawLines(pen, new[] { new Point(15, y - 5), new Point(20, y), new Point(15, y + 5) });
                TextRenderer.DrawText(e.Graphics, Text, titleFont, new Point(28, 10), titleColor);
                Rectangle noteBounds = Rectangle.FromLTRB(28, 12 + titleFont.Height, Width - 8, Height - 4);
                TextRenderer.DrawText(e.Graphics, _note, Font, noteBounds, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.WordBreak | TextFormatFlags.Left | TextFormatFlags.Top);
            }
        }
    }
}
