/*
 * Builds the settings form in code. Each setting gets one row made of a label and an input,
 * stacked from the top in the order the constructor adds them. Row position and tab order both
 * come from how many controls the form already holds, so the order of the Add calls is the layout
 * order.
 */
using System.Drawing;
using System.Windows.Forms;

namespace evreNo
{
    /// <summary>
    /// Settings form of the O2 Telefonica connection. Each input is named after the setting key
    /// that Main.OnConfigure reads, so the host binds controls to settings by name.
    /// </summary>
    public class EvreNo_ConfigForm : Form
    {
        public EvreNo_ConfigForm()
        {
            this.Name = "EvreNo_ConfigForm";
            this.Text = "UK, O2 Telefonica Connection";
            // There are 19 rows. The last row starts at 12 + 18 × 26 = 480 and ends at 500, which
            // fits inside the 520-pixel height.
            this.ClientSize = new Size(560, 520);
            AddTextBox("tSendUrl", "Send URL");
            AddTextBox("tListenUrl", "Notification listen URL");
            AddTextBox("tUserNameCredential", "Username");
            AddTextBox("PasswordCredential", "Password").PasswordChar = '*';
            AddTextBox("tCustomerId", "Customer ID");
            AddTextBox("tServiceId", "Service ID");
            // These combo boxes keep the default DropDown style, so a user can still type a value
            // that is not in the list.
            AddComboBox("tContentType", "Content type", "0", "1", "2", "4", "8");
            AddComboBox("tReceiptMethod", "Receipt method", "0", "1", "2", "3", "4", "5", "6", "7");
            AddTextBox("tCostCentreID", "Cost centre ID");
            AddTextBox("tPricePoint", "Price point");
            AddTextBox("tCustomBillingTag1", "Custom billing tag 1");
            AddTextBox("tCustomBillingTag2", "Custom billing tag 2");
            AddTextBox("tSubmitAt", "Submit at");
            AddTextBox("tExpireAt", "Expire at");
            AddTextBox("tExpireAfter", "Expire after");
            AddTextBox("tAntisocialStart", "Antisocial start");
            AddTextBox("tAntisocialEnd", "Antisocial end");
            // A check box still adds an empty label, which keeps the count at two controls per
            // row.
            AddCheckBox("tFlashMessage", "Flash message");
            AddCheckBox("tIncludeEmptyValues", "Include empty values");
        }

        private int NextTop()
        {
            // Count / 2 is the number of rows already placed. For example, with 6 controls (3
            // rows) the next row starts at 12 + 3 × 26 = 90.
            return 12 + this.Controls.Count / 2 * 26;
        }

        private TextBox AddTextBox(string name, string label)
        {
            // NextTop runs before AddLabeled adds anything, so the new row's position uses the
            // count as it stands.
            return AddLabeled(new TextBox { Name = name, Location = new Point(200, NextTop()), Size = new Size(340, 20) }, label);
        }

        private ComboBox AddComboBox(string name, string label, params string[] items)
        {
            ComboBox comboBox = AddLabeled(new ComboBox { Name = name, Location = new Point(200, NextTop()), Size = new Size(200, 21) }, label);
            comboBox.Items.AddRange(items);
            return comboBox;
        }

        private CheckBox AddCheckBox(string name, string text)
        {
            return AddLabeled(new CheckBox { Name = name, Text = text, Location = new Point(200, NextTop()), Size = new Size(340, 20) }, "");
        }

        private T AddLabeled<T>(T control, string label) where T : Control
        {
            // The first input gets tab index 0 and the next gets 2, so tabbing follows the rows.
            control.TabIndex = this.Controls.Count;
            // The label sits 3 pixels below the input's top, and its name is the input's name
            // followed by _LABEL.
            this.Controls.Add(new Label { Name = control.Name + "_LABEL", Text = label, Location = new Point(12, control.Top + 3), Size = new Size(185, 16) });
            this.Controls.Add(control);
            return control;
        }
    }
}
