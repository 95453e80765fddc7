/*
 * Paints a themed push-button background over the button's client area, choosing its state at
 * paint time from the enabled flag, the cursor and mouse buttons, and focus.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Aero.Controls
{
    /// <summary>
    /// The face of the buttons that draw themselves: normal, hot, pressed, default or disabled.
    /// </summary>
    internal static class ButtonFace
    {
        public static void Draw(Button button, Graphics graphics, bool focusCues)
        {
            // Reads the live cursor position rather than tracking mouse events, so the state
            // reflects the moment of each paint.
            bool hot = button.ClientRectangle.Contains(button.PointToClient(Control.MousePosition));
            // Checks run in order: Disabled overrides everything, Pressed needs the cursor inside
            // with the left button held, and a focused button away from the cursor draws as
            // Default.
            PushButtonState state = !button.Enabled ? PushButtonState.Disabled
                : hot && Control.MouseButtons == MouseButtons.Left ? PushButtonState.Pressed
                : hot ? PushButtonState.Hot
                : button.Focused ? PushButtonState.Default : PushButtonState.Normal;
            ButtonRenderer.DrawButton(graphics, button.ClientRectangle, focusCues, state);
        }
    }
}
