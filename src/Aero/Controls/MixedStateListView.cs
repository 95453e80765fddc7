using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Aero.Controls
{
    /// <summary>
    /// A list whose rows carry a three-state tick as their ImageKey: "checked", "mixed" or
    /// "unchecked", drawn from its own image list. A click on a row's glyph, or Space on the
    /// selected row, ticks an unchecked or mixed row and unticks a checked one.
    /// </summary>
    public class MixedStateListView : ListView
    {
        public MixedStateListView()
        {
            SmallImageList = new ImageList { ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit };
            AddGlyph("checked", CheckBoxState.CheckedNormal);
            AddGlyph("mixed", CheckBoxState.MixedNormal);
            AddGlyph("unchecked", CheckBoxState.UncheckedNormal);
        }

        private void AddGlyph(string key, CheckBoxState state)
        {
            Bitmap glyph = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(glyph))
            {
                Size size = CheckBoxRenderer.GetGlyphSize(g, state);
                CheckBoxRenderer.DrawCheckBox(g, new Point((16 - size.Width) / 2, (16 - size.Height) / 2), state);
            }
            SmallImageList.Images.Add(key, glyph);
        }

        private static void Toggle(ListViewItem item)
        {
            item.ImageKey = item.ImageKey == "checked" ? "unchecked" : "checked";
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            ListViewHitTestInfo hit = HitTest(e.Location);
            if (e.Button == MouseButtons.Left && hit.Item != null && hit.Location == ListViewHitTestLocations.Image)
            {
                Toggle(hit.Item);
            }
            base.OnMouseDown(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space && SelectedItems.Count > 0)
            {
                Toggle(SelectedItems[0]);
            }
            base.OnKeyDown(e);
        }
    }
}
