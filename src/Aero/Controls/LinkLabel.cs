using System.Windows.Forms;

namespace Aero.Controls
{
    /// <summary>
    /// A link that is underlined only while the mouse is over it; like any LinkLabel, it shows
    /// the hand cursor over the link.
    /// </summary>
    public class LinkLabel : System.Windows.Forms.LinkLabel
    {
        public LinkLabel()
        {
            LinkBehavior = LinkBehavior.HoverUnderline;
        }
    }
}
