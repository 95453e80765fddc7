using System.Windows.Forms;

namespace Aero.Controls
{
    /// <summary>
    /// The main instruction heading of a page. Its font and colour are set by the page.
    /// </summary>
    public class MainInstructionsLabel : Label
    {
    }
}
