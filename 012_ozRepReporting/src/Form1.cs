using System.Windows.Forms;

namespace ozRepReporting
{
    /// <summary>
    /// The plugin's config form: the reporting page has no settings of its own, so it holds no
    /// controls.
    /// </summary>
    public class Form1 : Form
    {
    }
}
