/*
 * Builds a one-column settings form in code, with a label on the left and an input on the right in
 * each row. Rows are placed in the order they are added. NextTop derives each row's height from
 * how many controls already exist, and AddLabeled always adds exactly two controls per row, a
 * label and the input, which keeps that count in step.
 */
using System.Drawing;
using System.Windows.Forms;

namespace torneLioSunrise
{
    /// <summary>
    /// Settings form of the Sunrise connection. Each input is named after the setting key that
    /// Main.OnConfigure reads, so the host binds controls to settings by name.
    /// </summary>
    public class TorneLioSunrise_ConfigForm : Form
    {
        /// <summary>
        /// The order of these calls fixes both the vertical order and the tab order. Inserting a
        /// row moves every row below it down by 26 pixels.
        /// </summary>
        public TorneLioSunrise_ConfigForm()
        {
            this.Name = "TorneLioSunrise_ConfigForm";
            this.Text = "Switzerland, Sunrise Connection";
            this.ClientSize = new Size(560, 720);
            AddTextBox("UsernameHTTP", "Username");
            // PasswordChar masks the typed password on screen.
            AddTextBox("PasswordHTTP", "Password").PasswordChar = '*';
            AddTextBox("SubmitURL", "Submit URL");
            AddTextBox("ReceiveMessageUrl", "Incoming message URL");
            AddTextBox("ReceiveNotificationUrl", "Delivery receipt URL");
            AddTextBox("PHONENUMBER", "Sender ID");
            // A check box still gets an empty label, so it uses two controls and the row
            // arithmetic stays right.
            AddCheckBox("IDOVERRIDE", "Always send with this sender ID");
            AddTextBox("tCollerator", "Correlator");
            AddCheckBox("RequestDeliveryReports", "Request delivery reports");
            AddTextBox("tDescription", "Charging description");
            AddTextBox("tAmount", "Charging amount (CHF)");
            AddTextBox("tCode", "Charging code");
            AddTextBox("tServiceType", "SMPP SERVICE_TYPE");
            AddTextBox("tSourceAddrTon", "SMPP SOURCE_ADDR_TON");
            AddTextBox("tSourceAddrNpi", "SMPP SOURCE_ADDR_NPI");
            AddTextBox("tDestAddrTon", "SMPP DEST_ADDR_TON");
            AddTextBox("tDestAddrNpi", "SMPP DEST_ADDR_NPI");
            AddTextBox("tEsmClass", "SMPP ESM_CLASS");
            AddTextBox("tProtocolId", "SMPP PROTOCOL_ID");
            AddTextBox("tPriorityFlag", "SMPP PRIORITY_FLAG");
            AddTextBox("tScheduleDeliveryTime", "SMPP SCHEDULE_DELIVERY_TIME");
            AddTextBox("tValidityPeriod", "SMPP VALIDITY_PERIOD");
            AddTextBox("tDataCoding", "SMPP DATA_CODING");
            AddTextBox("tSmDefaultMsgId", "SMPP SM_DEFAULT_MSG_ID");
            AddCheckBox("tReceiptedMessageId", "Send SMPP RECEIPTED_MESSAGE_ID");
            AddCheckBox("IncludeSmppParameters", "Include empty SMPP parameters");
            AddTextBox("tAdditionalSmppParameters", "Other SMPP parameters (KEY:value;...)");
        }

        /// <summary>
        /// Example: before any row the count is 0, giving 12. After two rows it is 4, giving 12 + 2
        /// * 26 = 64. The 27th and last row sits at 12 + 26 * 26 = 688, and with its height of 20
        /// that fits the 720-pixel client area.
        /// </summary>
        private int NextTop()
        {
            // Integer division turns the control count into a row index. This holds only while
            // each row adds exactly two controls.
            return 12 + this.Controls.Count / 2 * 26;
        }

        private TextBox AddTextBox(string name, string label)
        {
            return AddLabeled(new TextBox { Name = name, Location = new Point(200, NextTop()), Size = new Size(340, 20) }, label);
        }

        private CheckBox AddCheckBox(string name, string text)
        {
            return AddLabeled(new CheckBox { Name = name, Text = text, Location = new Point(200, NextTop()), Size = new Size(340, 20) }, "");
        }

        private T AddLabeled<T>(T control, string label) where T : Control
        {
            // The index is taken before both adds, so inputs get 0, 2, 4 and so on, rising in the
            // order rows are added.
            control.TabIndex = this.Controls.Count;
            // The label goes 3 pixels below the input's top to line up with its text. Its name is
            // the input's name plus _LABEL.
            this.Controls.Add(new Label { Name = control.Name + "_LABEL", Text = label, Location = new Point(12, control.Top + 3), Size = new Size(185, 16) });
            this.Controls.Add(control);
            return control;
        }
    }
}
