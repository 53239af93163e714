/*
 * Builds the connection settings dialog; all its tabs and controls come from the designer partial
 * class.
 */
using System.Windows.Forms;

namespace renreTia {
    public partial class RenreTiaConfigForm : Form {
        public RenreTiaConfigForm() {
            // Control fields stay null until this call creates them, so it must run first.
            InitializeComponent();
        }
    }
}
