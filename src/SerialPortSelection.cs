/*
 * Modal dialog that lists the serial port names the system reports and lets the user pick one. The
 * constructor fills the list right away through the refresh handler and preselects the given start
 * port; OK stores the choice in SelectedPort and closes.
 */
using System;
using System.Windows.Forms;

namespace CT7
{
    public class SerialPortSelection : Form
    {
        private string[] m_PortNames;
        private string m_SelectedPort;
        private string m_StartPortName;

        private Button OK;
        private ListBox ComPortNames;
        private TextBox textBox1;
        private Button m_Refresh;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Null when OK is pressed on an empty list or with no item selected.
        /// </summary>
        public string SelectedPort
        {
            get { return m_SelectedPort; }
        }

        public SerialPortSelection(string StartPortName)
        {
            InitializeComponent();
            m_StartPortName = StartPortName;
            // Null sender and arguments do no harm here, because the handler reads neither.
            m_Refresh_Click(null, null);
        }

        private void OK_Click(object sender, EventArgs e)
        {
            if(ComPortNames.Items.Count == 0)
            {
                m_SelectedPort = null;
            }
            else
            {
                m_SelectedPort = (string)ComPortNames.SelectedItem;
            }            
            
            // Closing a modal form only hides it, so SelectedPort can still be read; Mono
            // re-enables the console only when the dialog is closed, not when it is hidden.
            Close();
        }

        private void m_Refresh_Click(object sender, EventArgs e)
        {
            m_PortNames = System.IO.Ports.SerialPort.GetPortNames();

            ComPortNames.Items.Clear();

            // The message only informs the user: the list stays empty, so OK then yields a null
            // SelectedPort.
            if (m_PortNames.Length == 0)
            {
                MessageBox.Show("            No COM port is available !        ");
            }

            foreach (string PortName in m_PortNames)
            {
                ComPortNames.Items.Add(PortName);
            }

            // The list was cleared above, so a start port missing from the new names leaves
            // nothing selected.
            if(m_StartPortName != "")
            {
                ComPortNames.SelectedItem = m_StartPortName;
            }
            else
            {
                ComPortNames.SelectedIndex = -1;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SerialPortSelection));
            this.OK = new Button();
            this.ComPortNames = new ListBox();
            this.textBox1 = new TextBox();
            this.m_Refresh = new Button();
            this.SuspendLayout();
            // 
            // OK
            // 
            this.OK.AccessibleDescription = null;
            this.OK.AccessibleName = null;
            resources.ApplyResources(this.OK, "OK");
            this.OK.BackgroundImage = null;
            this.OK.Font = null;
            this.OK.Name = "OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new EventHandler(this.OK_Click);
            // 
            // ComPortNames
            // 
            this.ComPortNames.AccessibleDescription = null;
            this.ComPortNames.AccessibleName = null;
            resources.ApplyResources(this.ComPortNames, "ComPortNames");
            this.ComPortNames.BackgroundImage = null;
            this.ComPortNames.Font = null;
            this.ComPortNames.FormattingEnabled = true;
            this.ComPortNames.Name = "ComPortNames";
            // 
            // textBox1
            // 
            this.textBox1.AccessibleDescription = null;
            this.textBox1.AccessibleName = null;
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.BackgroundImage = null;
            this.textBox1.Font = null;
            this.textBox1.Name = "textBox1";
            // 
            // m_Refresh
            // 
            this.m_Refresh.AccessibleDescription = null;
            this.m_Refresh.AccessibleName = null;
            resources.ApplyResources(this.m_Refresh, "m_Refresh");
            this.m_Refresh.BackgroundImage = null;
            this.m_Refresh.Font = null;
            this.m_Refresh.Name = "m_Refresh";
            this.m_Refresh.UseVisualStyleBackColor = true;
            this.m_Refresh.Click += new EventHandler(this.m_Refresh_Click);
            // 
            // SerialPortSelection
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.m_Refresh);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.ComPortNames);
            this.Controls.Add(this.OK);
            this.Font = null;
            this.Icon = null;
            this.Name = "SerialPortSelection";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
