using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Aero.Controls
{
    /// <summary>
    /// A button with an arrow part at its right. A click on the arrow shows DropDownMenu below the
    /// button; any other click, PerformClick, Enter or Space raises Click.
    /// </summary>
    public class SplitButton : ShieldButton
    {
        private const int ArrowWidth = 18;
        private bool _arrowPressed;

        public SplitButton()
        {
        }

        public SplitButton(IContainer container) : this()
        {
            container.Add(this);
        }

        public ContextMenuStrip DropDownMenu { get; set; }

        private Rectangle ArrowBounds
        {
            get
            {
                return new Rectangle(Width - ArrowWidth, 0, ArrowWidth, Height);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _arrowPressed = e.Button == MouseButtons.Left && ArrowBounds.Contains(e.Location);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The base raises the click of this press, if any, before this returns.
            base.OnMouseUp(e);
            _arrowPressed = false;
        }

        protected override void OnClick(EventArgs e)
        {
            if (_arrowPressed)
            {
                DropDownMenu?.Show(this, new Point(0, Height));
                return;
            }
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int x = Width - ArrowWidth;
            e.Graphics.DrawLine(SystemPens.ControlDark, x, 4, x, Height - 5);
            int middle = x + ArrowWidth / 2;
            int top = Height / 2 - 2;
            e.Graphics.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText,
                new[] { new Point(middle - 4, top), new Point(middle + 4, top), new Point(middle, top + 4) });
        }
    }
}
