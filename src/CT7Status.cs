/*
 * Shows instrument readings in a two-column list, each row filled from one command sent through
 * Console.CT7SendReceive. Opening the window and pressing Refresh run the same handler, which
 * clears the list and then asks each command in turn. A missing or short reply adds a red row, and
 * the handler goes on to the next command. Ask checks that the reply echoes the command and
 * carries enough fields, so the row builders index those fields without further checks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CT7
{
    /// <summary>
    /// Read-only view of the instrument's current status: serial number, versions, clock,
    /// temperatures, battery, supply voltages and last calibrations, each read afresh from the
    /// instrument when the window opens and on Refresh.
    /// </summary>
    public class CT7Status : Form
    {
        private ListView m_StatusList;
        private Button m_RefreshBtn;
        private Button m_CloseBtn;

        public CT7Status()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            m_StatusList = new ListView();
            m_RefreshBtn = new Button();
            m_CloseBtn = new Button();
            SuspendLayout();

            m_StatusList.View = View.Details;
            m_StatusList.FullRowSelect = true;
            m_StatusList.GridLines = true;
            m_StatusList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            m_StatusList.Location = new Point(8, 8);
            m_StatusList.Size = new Size(424, 420);
            m_StatusList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            m_StatusList.Columns.Add("Item", 180);
            m_StatusList.Columns.Add("Value", 220);

            m_RefreshBtn.Text = "Refresh";
            m_RefreshBtn.Location = new Point(8, 436);
            m_RefreshBtn.Size = new Size(90, 25);
            m_RefreshBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            m_RefreshBtn.Click += new EventHandler(m_RefreshBtn_Click);

            m_CloseBtn.Text = "Close";
            m_CloseBtn.Location = new Point(342, 436);
            m_CloseBtn.Size = new Size(90, 25);
            m_CloseBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            m_CloseBtn.DialogResult = DialogResult.Cancel;

            ClientSize = new Size(440, 470);
            Controls.Add(m_StatusList);
            Controls.Add(m_RefreshBtn);
            Controls.Add(m_CloseBtn);
            CancelButton = m_CloseBtn;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            Text = "CT7 status";
            Shown += new EventHandler(m_RefreshBtn_Click);
            ResumeLayout(false);
        }

        private void m_RefreshBtn_Click(object sender, EventArgs e)
        {
            m_StatusList.Items.Clear();
            // Without a connection, a single red row replaces all readings and no command is sent.
            if (!Console.CT7Connected)
            {
                AddRow("Instrument", Console.ResMan().GetString("CT7NotConnected"), true);
                return;
            }
            // No branch below returns early, so the cursor is reset at the end after both good and
            // failed replies.
            Cursor = Cursors.WaitCursor;
            string[] f;
            if ((f = Ask(true, "GSNB", 2)) == null) Failed("Serial number");
            else
            {
                AddRow("Serial number", f[0], false);
                AddRow("Measures in memory", f[1], false);
            }
            if ((f = Ask(false, "GSVE", 4)) == null) Failed("Versions");
            else
            {
                AddRow("DSP version", f[0] + "  " + f[1], false);
                AddRow("OLED version", f[2] + "  " + f[3], false);
            }
            if ((f = Ask(false, "GTIM", 1)) == null) Failed("Instrument clock");
            else AddRow("Instrument clock", f[0], false);
            ReadValue("TDET", "Detector temperature", " °C");
            ReadValue("TBAT", "Battery temperature", " °C");
            ReadValue("TLED", "LED temperature", " °C");
            if ((f = Ask(false, "GBST", 3)) == null) Failed("Battery");
            else AddRow("Battery", f[0] + "% " + f[1] + ", " + f[2] + " V", false);
            // Field i of the GAUY reply is labelled with supplies[i]; the two arrays must stay in
            // the same order.
            string[] supplies = { "VLed", "3.3V digital", "V USB", "V battery", "5V digital", "+5V analog", "3.3V DSP", "DCDC input" };
            if ((f = Ask(false, "GAUY", 8)) == null) Failed("Supply voltages");
            else for (int i = 0; i < 8; i++) AddRow("Supply " + i + " " + supplies[i], f[i] + " V", false);
            if ((f = Ask(false, "RCDT", 10)) == null) Failed("Last calibrations");
            else
            {
                // Fields 0-3 and 4-7 hold the two dates, each with its hour; fields 8 and 9 hold
                // the matching temperatures.
                AddRow("Reflection calibration", f[0] + "-" + f[1] + "-" + f[2] + " " + f[3] + "h  (T=" + f[8] + " °C)", false);
                AddRow("Dust calibration", f[4] + "-" + f[5] + "-" + f[6] + " " + f[7] + "h  (T=" + f[9] + " °C)", false);
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Sends one command and returns the reply fields that follow the echoed command name, or
        /// null when the instrument does not answer, answers another command or gives fewer than
        /// count fields.
        /// </summary>
        private static string[] Ask(bool OLed, string command, int count)
        {
            string reply;
            if (!Console.CT7SendReceive(OLed, command + "\n", out reply) || reply == null || !reply.StartsWith(command)) return null;
            // Example: "GTIM;12:00\n" becomes ";12:00\n", then "12:00\n", then "12:00", then a
            // one-field array, which is enough for a count of 1.
            string[] f = reply.Substring(command.Length).TrimStart(';').TrimEnd('\n').Split(';');
            // Extra fields are kept, and callers read only the first count of them.
            return f.Length >= count ? f : null;
        }

        private void ReadValue(string command, string name, string unit)
        {
            string[] f = Ask(false, command, 1);
            if (f == null) Failed(name); else AddRow(name, f[0] + unit, false);
        }

        private void Failed(string name)
        {
            AddRow(name, "No valid reply from the instrument", true);
        }

        private void AddRow(string name, string value, bool error)
        {
            ListViewItem item = m_StatusList.Items.Add(new ListViewItem(new string[] { name, value }));
            if (error) item.ForeColor = Color.Red;
            // Repainting after each row shows it while later commands are still waiting for
            // replies.
            m_StatusList.Refresh();
        }
    }
}
