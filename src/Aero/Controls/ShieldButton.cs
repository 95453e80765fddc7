using System.Drawing;
using System.Windows.Forms;

namespace Aero.Controls
{
    /// <summary>
    /// A button that can show the UAC shield before its text, for actions that need elevation.
    /// It draws itself, because a FlatStyle.System button draws no image.
    /// </summary>
    public class ShieldButton : Button
    {
        private static readonly Bitmap shieldImage = new Bitmap(SystemIcons.Shield.ToBitmap(), 16, 16);
        private bool _shield;

        public ShieldButton()
        {
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        /// <summary>
        /// Shows the shield before the text. The shield is the button's image, so AutoSize makes
        /// room for it.
        /// </summary>
        public bool Shield
        {
            get
            {
                return _shield;
            }
            set
            {
                _shield = value;
                Image = value ? shieldImage : null;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            ButtonFace.Draw(this, e.Graphics, Focused && ShowFocusCues);

            // The image and the text are centred together, the image first.
            int textWidth = TextRenderer.MeasureText(e.Graphics, Text, Font).Width;
            int left = (Width - textWidth - (Image == null ? 0 : Image.Width)) / 2;
            if (Image != null)
            {
                e.Graphics.DrawImage(Image, left, (Height - Image.Height) / 2, Image.Width, Image.Height);
                left += Image.Width;
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(left, 0, textWidth, Height),
                Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }
    }
}
