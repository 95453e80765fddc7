using System.Drawing;
using System.Windows.Forms;

namespace Aero.Wizard
{
    /// <summary>
    /// The command bar at the bottom of a page. ShowAccentLine draws a separator along its top.
    /// </summary>
    public class PageCancelPanel : Panel
    {
        private bool _showAccentLine;

        public bool ShowAccentLine
        {
            get
            {
                return _showAccentLine;
            }
            set
            {
                _showAccentLine = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_showAccentLine)
            {
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
            }
        }
    }
}
