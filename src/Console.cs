/*
 * Main window of the CT7 console. At construction it reads command-line switches and registry
 * values under m_HKEY_CT7 to choose the execution mode, copies older registry settings to newer
 * names, and records the console version. The first time the window becomes visible it loads the
 * channel names, builds the four sub-panels inside panel2, creates the serial port and starts the
 * CT7SerialConnectionCheck timer; each tick of that timer opens the port and sends GCON until the
 * device answers. All device traffic goes through the static CT7SendReceive, CT7SR and
 * CT7SendBlockReceive methods. Each one writes the command, then spins until the DataReceived
 * handler has seen a newline or a 100 ms threading timer has counted past a limit, and it logs the
 * exchange in m_MessageListBox. State is kept in static fields, so sub-panels reach the port, the
 * connection flags and the channel names through static properties and CallSubpanelFunction.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace CT7
{
    public partial class Console : Form
    {
        /// <summary>
        /// Does all registry start-up work but touches no device; sub-panels and the serial port
        /// are only created later, in Console_VisibleChanged.
        /// </summary>
        public Console()
        {
            InitializeComponent();

            // GetConsole, CT7SR, CT7SendBlockReceive and CallSubpanelFunction all dereference
            // m_Console, so it must be set before any of them runs.
            m_Console = this;

            CommandLineParameters = Program.GetArgs();
            // Only an argument exactly equal to "-SELVERIX" counts; the match is case-sensitive
            // and every other argument is ignored.
            foreach (String CommandLineParameter in CommandLineParameters)
            {
                if (CommandLineParameter == "-SELVERIX") m_SELVERIXMode = true;
            }

            // Every localized message box text and status text comes from this table, either
            // through m_RM directly or through ResMan().
            m_RM = new ResourceManager("CT7.Strings", Assembly.GetExecutingAssembly());

            String tmps;
            // Registry.GetValue returns null when the key itself is missing and returns the
            // supplied default when only the value is missing; both cases are treated as a first
            // run.
            tmps = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "Present", "not found")));
            if ((tmps == null) || (tmps == "not found"))
            {
                m_CT7RegistryKeyPresent = false;
                Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "Present", "Present");
            }
            else m_CT7RegistryKeyPresent = true;
            // Makes the one-time setup in Console_VisibleChanged run on the first showing only.
            m_FirstDisplayed = true;

            // m_SELVERIXMode keeps the -SELVERIX switch read above.
            m_SELVERIXTestMode = false;
            String s;

            // A stored mode other than "OPO" or "OPOTest" (the values About writes) is treated as normal and
            // written back as "normal", unless the -SELVERIX switch asks for OPO mode.
            s = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "CT7ExecMode", "normal")));
            // With the switch set and "normal" stored, the first branch is taken and nothing is
            // written, so the switch lasts for this run only; a stored "OPOTest" takes the second
            // branch whatever the switch says.
            if (s == "OPO" || (m_SELVERIXMode && s != "OPOTest"))
            {
                m_SELVERIXMode = true;
                m_SELVERIXTestMode = false;
            }
            else if (s == "OPOTest")
            {
                m_SELVERIXMode = true;
                m_SELVERIXTestMode = true;
            }
            else
            {
                m_SELVERIXMode = false;
                m_SELVERIXTestMode = false;
                Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7ExecMode", "normal");
            }

            // Only the exact string "ON" enables external mode; a missing value yields the default
            // "OFF".
            s = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "CT7ExternalMode", "OFF")));
            if (s == "ON") m_ExternalMode = true;
            else m_ExternalMode = false;

            m_VersionLbl.Text = CT7version + " " + CT7builtdate;

            // Hides the log outside m_SELVERIXMode, although CT7SR and CT7SendBlockReceive add
            // entries to it in every mode.
            m_MessageListBox.Visible = m_SELVERIXMode;

            string ct7consoleversion;
            // Holds the console version that last ran, so a change can be detected below; a
            // missing value is simply filled in.
            ct7consoleversion = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "CT7ConsoleVersion", "NA")));
            if ((ct7consoleversion == null) || (ct7consoleversion=="NA")) Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7ConsoleVersion", CT7version);
            else if (ct7consoleversion != CT7version)
            {
                // The stored value must have the same shape as CT7version: "ver 1.2.05" splits on
                // space and dot into {"ver","1","2","05"}, so indexes 1 to 3 hold the major, minor
                // and patch parts. Fewer parts, or a part that is not a number, makes the index or
                // Convert.ToInt16 throw out of the constructor.
                String[] oldversionnumber = ct7consoleversion.Split(new char[] { ' ', '.' });

                // Versions up to 1.2.10 reset the LED names to the nominal wavelengths; a lower
                // major or minor part decides alone. For example "ver 1.2.05" and "ver 1.1.15"
                // reset them and "ver 1.3.00" does not.
                if (Convert.ToInt16(oldversionnumber[1]) <= 1)
                    if (Convert.ToInt16(oldversionnumber[1]) < 1 || Convert.ToInt16(oldversionnumber[2]) <= 2)
                        if (Convert.ToInt16(oldversionnumber[1]) < 1 || Convert.ToInt16(oldversionnumber[2]) < 2 || Convert.ToInt16(oldversionnumber[3]) <= 10)
                        {
                            {
                                // Writes the seven nominal labels over Led0Name to Led6Name;
                                // Console_VisibleChanged later reads these values back as the
                                // channel names.
                                for (int i = 0; i < 7; i++)
                                {
                                    Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "Led" + i.ToString() + "Name", m_NominalLabels[i]);
                                }
                            }
                        }
                // The current version is recorded once the check has run, so the reset happens at
                // most once for each change of version.
                Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7ConsoleVersion", CT7version);
            }

            String ct7supportWWW;
            ct7supportWWW = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "CT7SupportWWW", "NA")));
            // Writes a default support address only when none is stored, so an existing value is
            // never overwritten.
            if ((ct7supportWWW == null) || (ct7supportWWW == "NA")) Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7SupportWWW", "http://www.vendor-support.example/CT7/index.html");

            String ct7HelpFile;
            ct7HelpFile = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "CT7HelpFile", "NA")));
            // Writes a default help file name only when none is stored; m_HelpBtn_Click reads this
            // value and rewrites it.
            if ((ct7HelpFile == null) || (ct7HelpFile == "NA")) Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7HelpFile", "umCT711001i03_user manual.pdf");

            // Compatibility 1.0.19.0 -> 1.1
            String ct7results;
            // The old values are not removed, so this copy runs on every start, and each value
            // found under an older name overwrites the value under its newer name.
            ct7results = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "CT7ResultFile", "NA")));
            if ((ct7results != null) && (ct7results != "NA"))
            {
                tmps = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "LastMeasureConfigFileName", "NA")));
                if ((tmps != null) && (tmps != "NA")) Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7MeasConfigFile", tmps);

                tmps = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "MeasureConfigDirectory", "NA")));
                if ((tmps != null) && (tmps != "NA")) Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7ConfigFolder", tmps);

                tmps = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "LastMeasureFileName", "NA")));
                if ((tmps != null) && (tmps != "NA")) Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7ResultFile", tmps);

                tmps = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "MeasureDirectory", "NA")));
                if ((tmps != null) && (tmps != "NA")) Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7ResultsFolder", tmps);

                tmps = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "CT7DSPProgramDirectory", "NA")));
                if ((tmps != null) && (tmps != "NA")) Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7UpdateFolder", tmps);
            }
        }

        /// <summary>
        /// Static so sub-panels can talk to the device. It is null until the first showing and
        /// becomes null again after CT7_CloseSerialConnection or the Ignore choice in the timer
        /// tick.
        /// </summary>
        public static System.IO.Ports.SerialPort CT7Serial
        {
            get { return m_CT7Serial; }
        }

        /// <summary>
        /// Set from the registry value CT7ComPortName or from the SerialPortSelection dialog; it
        /// can be null if the dialog returns no port.
        /// </summary>
        public static String CT7SerialPortName
        {
            get { return m_CT7PortName; }
        }

        /// <summary>
        /// The setter changes only the flag and not the display; CallSubpanelFunction(2000) redraws
        /// the display from the flag.
        /// </summary>
        public static bool CT7Connected
        {
            get { return m_CT7Connected; }
            set { m_CT7Connected = value; }
        }

        public static bool SELVERIXMode
        {
            get { return m_SELVERIXMode; }
            set { m_SELVERIXMode = value; }
        }

        public static bool SELVERIXTestMode
        {
            get { return m_SELVERIXTestMode; }
            set { m_SELVERIXTestMode = value; }
        }

        public static bool ExternalMode
        {
            get { return m_ExternalMode; }
            set { m_ExternalMode = value; }
        }

        /// <summary>
        /// The setter stores the array, writes its first seven entries to Led0Name through Led6Name
        /// and asks the measurement panel to refresh. The array needs at least seven entries; the
        /// loop reads back through the getter, so it sees the new array.
        /// </summary>
        public static String[] ChannelNames
        {
            get { return m_ChannelNames; }
            set
            {
                m_ChannelNames = value;
                for (int i = 0; i < 7; i++)
                {
                    Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "Led" + i.ToString() + "Name", ChannelNames[i]);
                }
                if (m_MeasurementConfiguration != null) m_MeasurementConfiguration.ChannelNamesUpdate();
            }
        }

        /// <summary>
        /// Default name for each of the seven LED channels, indexes 0 to 6; used both for a missing
        /// registry name and for the reset after an upgrade.
        /// </summary>
        String[] m_NominalLabels = new String[] { "365nm", "404nm", "460nm", "522nm", "630nm", "760nm", "970nm" };

        private String[] CommandLineParameters;

        /// <summary>
        /// Compared with the stored CT7ConsoleVersion value; its "ver a.b.cc" form is what the
        /// version split in the constructor expects.
        /// </summary>
        public const String CT7version = "ver 1.3.07";
        public const String CT7builtdate = "Built 2014-08-10";

        /// <summary>
        /// Used three ways: a sleep in milliseconds before each exchange, the multiplier of CT7SR's
        /// tick limit, and a count of ten tries for both GCON polling and the SLDP wait.
        /// </summary>
        public const int ResponseTimeout = 10; // in mili-seconds

        // Data Storage Static Variables
        public static bool m_CalibrationRDone = false;
        public static bool m_CalibrationDDone = false;

        // Static class for delegates access
        private static MeasureConfigurationPanel m_MeasurementConfiguration = null;
        /// <summary>
        /// All four sub-panels stay null until Console_VisibleChanged creates them; HideAll and
        /// ConnectionChanged dereference every one, so neither may run before then.
        /// </summary>
        private static DataPanel m_DataManagement = null;
        private static DeviceManagement m_DeviceManagement = null;
        private static About m_About = null;
        private static Console m_Console = null;
        private static ResourceManager m_RM = null;

        private static SerialPort m_CT7Serial = null;
        private static String m_CT7PortName = "";
        private static bool m_CT7Connected = false;
        private static bool m_CT7Opened = false;
        /// <summary>
        /// Records which device side receives commands, true meaning the OLed side; CT7SendReceive
        /// sends a switch command whenever a caller asks for the other side.
        /// </summary>
        private static bool m_ConnectedToOled = false;
        /// <summary>
        /// Counts GCON attempts made by the timer tick; it is reset to 0 each time the timer is
        /// started again.
        /// </summary>
        private int m_ConnectionTest;
        // Written by the serial and timer threads and read by the waiting UI thread, so volatile;
        // the reply text is appended and cleared under m_ReceiveLock.
        private static volatile int m_CT7SerialTimeout;
        /// <summary>
        /// Collects raw serial text across DataReceived events until the next exchange clears it,
        /// so it can hold more than one line.
        /// </summary>
        private static volatile String m_ReceivedFromCT7 = "";
        private static volatile bool m_ReplyReceived;
        private static readonly object m_ReceiveLock = new object();

        /// <summary>
        /// Read once in Console_VisibleChanged to decide whether the "Present" value must be
        /// written.
        /// </summary>
        private bool m_CT7RegistryKeyPresent;
        private bool m_FirstDisplayed;

        /// <summary>
        /// Every setting lives under this key; Registry.SetValue creates the key on the first
        /// write.
        /// </summary>
        public const String m_HKEY_CT7 = "HKEY_CURRENT_USER\\SOFTWARE\\CT7";


        // SELVERIX Mode Global Variables
        public static bool m_SELVERIXMode = false;
        public static bool m_SELVERIXTestMode = false;
        public static bool m_ExternalMode = false;

        /// <summary>
        /// Null until the first showing loads the names from the registry.
        /// </summary>
        private static String[] m_ChannelNames;

        /// <summary>
        /// Returns null until the constructor has run.
        /// </summary>
        internal static Console GetConsole()
        {
            return m_Console; // static class for accessing the delegates
        }

        internal static ResourceManager ResMan()
        {
            return m_RM; // static class for accessing the delegates
        }

        /// <summary>
        /// Enables or disables the seven navigation and port buttons together; the Help and test
        /// buttons are left as they are.
        /// </summary>
        public void EnableUpdate(bool Enable)
        {
            m_AboutBtn.Enabled = Enable;
            m_ConnectBtn.Enabled = Enable;
            m_DataPanelBtn.Enabled = Enable;
            m_DeviceManagementBtn.Enabled = Enable;
            m_ComPortSelectBtn.Enabled = Enable;
            m_ComPortCloseBtn.Enabled = Enable;
            m_MeasureConfigurationBtn.Enabled = Enable;
        }

        /// <summary>
        /// Serves both as the port's Disposed handler and as the reconnect routine that
        /// m_Connect_Click calls directly with null arguments. The handlers are removed before
        /// Close because Close disposes the port, which would otherwise raise Disposed and run this
        /// method again.
        /// </summary>
        private void m_CT7Serial_Disposed(System.Object sender, System.EventArgs e)
        {
            if (m_CT7Serial != null)
            {
                m_CT7Serial.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(CT7.Console.GetConsole().m_CT7Serial_DataReceived);
                m_CT7Serial.Disposed -= new System.EventHandler(m_CT7Serial_Disposed);
                m_CT7Serial.Close();

                try { GC.ReRegisterForFinalize(m_CT7Serial.BaseStream); }
                catch (Exception) { }

                // Blocks the UI thread for two seconds before a new port object is created on the
                // same name.
                Thread.Sleep(2000);
            }

            // Without a port name the user is told, no port is created, and m_CT7Serial keeps the
            // closed object or null.
            if ((m_CT7PortName == null) || (m_CT7PortName == ""))
            {
                DialogResult result = MessageBox.Show("         CT7 Serial Port not Selected           ",
                        "ConnectionProblem", MessageBoxButtons.OK);
                return;
            }

            try
            {
                // Uses 115200 baud, 8 data bits, no parity and one stop bit, the same settings as
                // Console_VisibleChanged. The port is not opened here; the next timer tick opens
                // it.
                m_CT7Serial = new SerialPort(m_CT7PortName, 115200, Parity.None, 8, StopBits.One);
                m_CT7Serial.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(CT7.Console.GetConsole().m_CT7Serial_DataReceived);
                m_CT7Serial.Disposed += new System.EventHandler(m_CT7Serial_Disposed);

                // Resetting to disconnected also clears m_CT7Opened, which makes the tick call
                // Open first.
                CT7.Console.GetConsole().ConnectionChanged(false);
                
                m_ConnectionTest = 0;
                CT7.Console.GetConsole().CT7SerialConnectionCheck.Enabled = true;

                ConnectionMessage.Text = CT7.Console.m_RM.GetString("Connecting");
            }
            catch { }
        }

        /// <summary>
        /// When connected, sends SLDO on the DSP side (CT7SendReceive switches sides first if
        /// needed) and ignores the result, then releases the port.
        /// </summary>
        private void Console_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (m_CT7Connected && m_CT7Opened)
            {
                String retstring = "";
                CT7SendReceive(false, "SLDO\n", out retstring);

                // Without removing the Disposed handler first, the Dispose below would run
                // m_CT7Serial_Disposed and start a new connection while the window is closing.
                m_CT7Serial.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(m_CT7Serial_DataReceived);
                m_CT7Serial.Disposed -= new System.EventHandler(m_CT7Serial_Disposed);
                m_CT7Serial.Dispose();

                m_CT7Serial.Close();

                // Reverses the SuppressFinalize made when the tick opened the port; any exception
                // from this call is ignored.
                try { GC.ReRegisterForFinalize(m_CT7Serial.BaseStream); }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Shows the selection dialog modally with the current name preselected. A null result is
        /// not stored, while an empty one is, and Console_VisibleChanged keeps asking as long as
        /// the name is empty.
        /// </summary>
        private void GetCT7PortName()
        {
            SerialPortSelection f2 = new SerialPortSelection(m_CT7PortName);
            f2.TopMost = true;
            f2.ShowDialog();
            m_CT7PortName = f2.SelectedPort;

            if (m_CT7PortName != null)Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7ComPortName", m_CT7PortName);
        }

        /// <summary>
        /// Needs all four panels to exist, so it can only be used after the first showing.
        /// </summary>
        private static void HideAll()
        {
            m_About.Visible = false;
            m_MeasurementConfiguration.Visible = false;
            m_DataManagement.Visible = false;
            m_DeviceManagement.Visible = false;
        }
        
        /// <summary>
        /// Each navigation button hides every panel, then shows exactly one.
        /// </summary>
        private void m_MeasureConfigurationBtn_Click(object sender, EventArgs e)
        {
            HideAll();
            m_MeasurementConfiguration.Visible = true;
        }

        private void m_AboutBtn_Click(object sender, EventArgs e)
        {
            HideAll();
            m_About.Visible = true;
        }

        private void m_DataManagementBtn_Click(object sender, EventArgs e)
        {
            HideAll();
            m_DataManagement.Visible = true;
        }

        private void m_DeviceManagementBtn_Click(object sender, EventArgs e)
        {
            HideAll();
            m_DeviceManagement.Visible = true;
        }

        private void m_ComPortCloseBtn_Click(object sender, EventArgs e)
        {
            CT7_CloseSerialConnection();
        }

        /// <summary>
        /// With true, reads the serial number with GSNB on the OLed side: the first four characters
        /// of the reply are dropped and the text runs up to the first ';' or newline, so
        /// "GSNB1234;x\n" gives "1234". If the read fails, an error is shown and the method returns
        /// before any flag or control changes.
        /// </summary>
        private void ConnectionChanged(bool Connected)
        {
            char[] charSeparators = new char[] { ';', '\n' };
            if (Connected)
            {
                String Reply;
                bool res = (CT7SendReceive(true, "GSNB\n", out Reply));
                if (!res)
                {
                    MessageBox.Show(ResMan().GetString("SNReadError"), ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                String SerialNo = Reply.Substring(0 + 4);

                String[] serialFields = SerialNo.Split(charSeparators);
                m_ShowSerialBox.Text = serialFields[0];
                DeviceManagement.m_CT7Params.CT7Serial = serialFields[0];

                m_ShowSerialBox.Refresh();
            }
            else
            {
                m_ShowSerialBox.Text = "";
                m_ShowSerialBox.Refresh();
            }

            // Both m_CT7Connected and m_CT7Opened follow the argument, so after false the next
            // timer tick tries to open the port again.
            this.m_ConnectBtn.Visible = !Connected;
            m_CT7Connected = Connected;
            m_CT7Connection.Checked = Connected;
            m_CT7Opened = Connected;
            ConnectionMessage.ForeColor = Connected ? Color.Green : Color.Red;
            ConnectionMessage.Text = Connected ? m_RM.GetString("CT7Connected") : m_RM.GetString("CT7NotConnected");
            m_ComPortSelectBtn.Visible = !Connected;
            m_ComPortCloseBtn.Visible = Connected;
            m_ShowSerialBox.Visible = Connected;
            
            // Passes the new state on to each sub-panel; all of them must already exist.
            m_MeasurementConfiguration.ConnectionChanged(Connected);
            m_DeviceManagement.ConnectionChanged(Connected);
            m_DataManagement.ConnectionChanged(Connected);

            m_MessageListBox.Visible = m_SELVERIXMode;
        }

        /// <summary>
        /// Acts only while the port is both connected and opened. It sends SLDO on the DSP side,
        /// unhooks the handlers before Dispose so m_CT7Serial_Disposed does not reconnect, drops
        /// the port and stops the timer before updating the display.
        /// </summary>
        private void CT7_CloseSerialConnection()
        {
            if (m_CT7Connected && m_CT7Opened)
            {
                String Reply;
                CT7SendReceive(false, "SLDO\n", out Reply);

                m_CT7Serial.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(m_CT7Serial_DataReceived);
                m_CT7Serial.Disposed -= new System.EventHandler(m_CT7Serial_Disposed);
                m_CT7Serial.Dispose();

                m_CT7Serial.Close();

                try { GC.ReRegisterForFinalize(m_CT7Serial.BaseStream); }
                catch (Exception) { }

                m_CT7Serial = null;

                CT7SerialConnectionCheck.Enabled = false;

                ConnectionChanged(false);
            }
        }

        /// <summary>
        /// Runs every 1000 ms while enabled. Already connected: refresh the display and stop.
        /// Otherwise the port is opened if needed, then one GCON is sent, and each attempt counts
        /// toward the limit of ResponseTimeout.
        /// </summary>
        private void CT7SerialConnectionCheck_Tick(object sender, System.EventArgs e)
        {
            if (m_CT7Connected)
            {
                CT7SerialConnectionCheck.Enabled = false;
                ConnectionChanged(true);
                return;
            }

            if (!m_CT7Opened)
            {
                // If Open throws, the timer is stopped before the modal Abort, Retry or Ignore
                // box, so further ticks cannot pile up behind it.
                try { m_CT7Serial.Open(); }
                catch (Exception) 
                {
                    CT7SerialConnectionCheck.Enabled = false;
                    DialogResult result = MessageBox.Show(m_RM.GetString("NotConnected"), m_RM.GetString("NotConnectedError"), MessageBoxButtons.AbortRetryIgnore);
                    if (result == DialogResult.Abort)
                    {
                        // Close raises FormClosing, which skips its teardown because the port is
                        // not connected.
                        Close();
                    }
                    if (result == DialogResult.Retry)
                    {
                        // Retry starts counting again from zero and reopens on the next tick.
                        m_ConnectionTest = 0;
                        CT7SerialConnectionCheck.Enabled = true;
                        return;
                    }

                    if (result == DialogResult.Ignore)
                    {
                        // Ignore releases the port and shows the disconnected state;
                        // m_Connect_Click then finds m_CT7Serial null and rebuilds it through
                        // m_CT7Serial_Disposed.
                        m_CT7Serial.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(CT7.Console.GetConsole().m_CT7Serial_DataReceived);
                        m_CT7Serial.Disposed -= new System.EventHandler(m_CT7Serial_Disposed);
                        m_CT7Serial.Dispose();

                        m_CT7Serial.Close();

                        try { GC.ReRegisterForFinalize(m_CT7Serial.BaseStream); }
                        catch (Exception) { }

                        m_CT7Serial = null;

                        CT7SerialConnectionCheck.Enabled = false;

                        ConnectionChanged(false);
                    }
                    return;
                }

                // Paired with the ReRegisterForFinalize calls in every teardown path.
                GC.SuppressFinalize(m_CT7Serial.BaseStream);

                m_CT7Opened = true;
                m_ConnectionTest = 0;
            }

            // Marks the OLed side as current so that the GCON below goes out without a side
            // switch.
            m_ConnectedToOled = true;
            m_ConnectionTest++;
            String Reply;
            // With the default TimeOut of 2, CT7SR waits until 2 × 10 = 20 ticks of 100 ms, about
            // two seconds.
            if (CT7SendReceive(true, "GCON\n", out Reply))  // checks whether CT7 is connected
            {
                // The reply must match exactly, newline included; any other text counts as a
                // failed attempt.
                if (Reply == "GCONOK\n")
                {
                    ConnectionChanged(true);
                    CT7SerialConnectionCheck.Enabled = false;
                    return;
                }
                // This reply means the DSP side answered, so the side flag is cleared first; the
                // GSNB in ConnectionChanged then switches to the OLed side with SLPO.
                if (Reply == "GCONDSPOK\n")
                {
                    m_ConnectedToOled = false;
                    ConnectionChanged(true);
                    CT7SerialConnectionCheck.Enabled = false;
                    return;
                }
            }
            // For example, ten ticks without a matching reply bring m_ConnectionTest to 10 and
            // open the Abort, Retry or Ignore box.
            if (m_ConnectionTest >= ResponseTimeout)
            {
                CT7SerialConnectionCheck.Enabled = false;

                DialogResult result = MessageBox.Show(m_RM.GetString("CT7ConnectionProblem"),
                    m_RM.GetString("ConnectionProblem"), MessageBoxButtons.AbortRetryIgnore);

                if (result == DialogResult.Abort)
                {
                    Close();
                }
                if (result == DialogResult.Retry)
                {
                    m_ConnectionTest = 0;
                    CT7SerialConnectionCheck.Enabled = true;
                }
                else if (result == DialogResult.Ignore)
                {
                    m_CT7Serial.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(CT7.Console.GetConsole().m_CT7Serial_DataReceived);
                    m_CT7Serial.Disposed -= new System.EventHandler(m_CT7Serial_Disposed);
                    m_CT7Serial.Dispose();

                    m_CT7Serial.Close();

                    try { GC.ReRegisterForFinalize(m_CT7Serial.BaseStream); }
                    catch (Exception) { }

                    m_CT7Serial = null;

                    CT7SerialConnectionCheck.Enabled = false;

                    ConnectionChanged(false);
                }
            }
        }

        /// <summary>
        /// Runs on a serial-port thread and appends whatever has arrived. The flag is raised at the
        /// first newline, so later lines of a reply can still arrive after the waiting loop has
        /// ended, which is why the SLDP path reads the buffer again.
        /// </summary>
        private void m_CT7Serial_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            lock (m_ReceiveLock) m_ReceivedFromCT7 += m_CT7Serial.ReadExisting();

            if (m_ReceivedFromCT7.IndexOf('\n', 0) >= 0)
            {
                m_ReplyReceived = true; // Response received - break loop
                m_ReplyReceived = true;
            }
        }

        /// <summary>
        /// Uses a TimeOut of 2, about two seconds in CT7SR.
        /// </summary>
        public static bool CT7SendReceive(bool OLed, String command, out String reply)
        {
            return CT7SendReceive(OLed, command, out reply, 2);
        }

        /// <summary>
        /// OLed picks the device side. If it differs from the current side, a switch command is
        /// sent first, and any failure returns false with a null reply and the side flag unchanged.
        /// SLPO must be answered with exactly "SLPOOK\n" and is followed by a 200 ms pause.
        /// </summary>
        public static bool CT7SendReceive(bool OLed, String command, out String reply, int TimeOut)
        {
            if ((m_ConnectedToOled && !OLed) || (!m_ConnectedToOled && OLed))
            {
                String ss;
                String rr;

                if (!m_ConnectedToOled)  // needs to be OLed
                {
                    ss = "SLPO\n";
                    if (!CT7SR(ss, out rr, 2))
                    {
                        reply = null;
                        return false;
                    }
                    if (rr == "SLPOOK\n")
                    {
                        m_ConnectedToOled = true;
                        Thread.Sleep(200);
                    }
                    else
                    {
                        reply = null;
                        return false;
                    }
                }
                else  // needs to be DSP
                {
                    ss = "SLDP\n";
                    if (!CT7SR(ss, out rr, 2))
                    {
                        reply = null;
                        return false;
                    }
                    int loop = 0;
                    // CT7SR returns once "SLDP\n" arrives, so the buffer is checked again every
                    // 100 ms, up to ten times (about one second), until the whole acknowledgement
                    // or "SLDPKO\n" is there.
                    while (((rr != "SLDP\nSLDPOK\n") && (rr!="SLDPKO\n")) && (loop < ResponseTimeout))
                    {
                        Thread.Sleep(100);
                        rr = m_ReceivedFromCT7;
                        loop++;
                    }
                    if (!(loop < ResponseTimeout))
                    {
                        MessageBox.Show("Tempo SLDP ???");
                    }
                    // The side is only recorded as DSP when the switch is acknowledged.
                    if (rr != "SLDP\nSLDPOK\n")
                    {
                        reply = null;
                        return false;
                    }
                    m_ConnectedToOled = false;
                }
            }
            // The actual command always uses the caller's TimeOut, even when a side switch came
            // first.
            return CT7SR(command, out reply, TimeOut);
        }

        /// <summary>
        /// Sleeps 10 ms, empties the input, clears the buffer and flag under the lock, starts a 100
        /// ms timer that counts m_CT7SerialTimeout, writes the command and spins. The limit is
        /// TimeOut × 10 ticks, so 2 gives about two seconds. An empty command writes nothing and
        /// only waits.
        /// </summary>
        public static bool CT7SR(String command, out String reply, int TimeOut)
        {
            System.Threading.Timer timeOutTimer = null;
            try
            {
                Thread.Sleep(ResponseTimeout);
                m_CT7Serial.DiscardInBuffer();

                lock (m_ReceiveLock) { m_ReplyReceived = false; m_ReceivedFromCT7 = ""; }

                m_CT7SerialTimeout = 0;
                TimerCallback timerDelegate = new TimerCallback(m_Console.TimeOut_Tick);
                // A due time of 0 fires the first tick at once, so the wait can be up to one tick
                // shorter than TimeOut × 10 × 100 ms.
                timeOutTimer = new System.Threading.Timer(timerDelegate, null, 0, 100);

                if (command != "") { m_CT7Serial.Write(command); }
                // monitors event AND time
                do
                {
                } while (!m_ReplyReceived && (m_CT7SerialTimeout < TimeOut*ResponseTimeout));
                timeOutTimer.Dispose();

                int i;
                // The command is logged even when it is empty or no reply comes.
                i = m_Console.m_MessageListBox.Items.Add(command);
                m_Console.m_MessageListBox.SelectedIndex = i;
                if (!m_ReplyReceived)
                {
                    i = m_Console.m_MessageListBox.Items.Add("NoReply");
                    m_Console.m_MessageListBox.SelectedIndex = i;
                    reply = null;
                    return false;
                }
                // The reply is the whole buffer at this moment and can contain more than one line.
                reply = m_ReceivedFromCT7;
                i = m_Console.m_MessageListBox.Items.Add(reply);
                m_Console.m_MessageListBox.SelectedIndex = i;

                return true;
            }
            catch (InvalidOperationException)
            {
                // The timer is null if the exception came before it was created.
                if (timeOutTimer != null) timeOutTimer.Dispose();
                m_CT7Connected = false;
                m_CT7Opened = false;
                m_Console.ConnectionChanged(false);
                DialogResult result = MessageBox.Show(m_RM.GetString("CT7ConnectionBroken"),
                    m_RM.GetString("ConnectionBroken"), MessageBoxButtons.OKCancel, MessageBoxIcon.Error);

                // OK disposes the port while the Disposed handler is still attached, so
                // m_CT7Serial_Disposed runs and starts reconnecting; Cancel closes the window.
                if (result == DialogResult.OK)
                {
                    try
                    {
                        m_CT7Serial.Dispose();
                    }
                    catch { }
                }
                else m_Console.Close();

                reply = null;
                return false;
            }
        }

        /// <summary>
        /// The first two bytes hold the length big-endian, and three more bytes are sent:
        /// Buffer[0]=1 and Buffer[1]=4 give 256 + 4 + 3 = 263 bytes written. The wait is fixed at
        /// 50 ticks, about five seconds; there is no side switch and no handling of a closed port
        /// here.
        /// </summary>
        public static bool CT7SendBlockReceive(Byte[] Buffer, out String Reply)
        {
            int i;
            Int32 BlockLength = Buffer[0] * 256 + Buffer[1] + 3;

            Thread.Sleep(ResponseTimeout);
            m_CT7Serial.DiscardInBuffer();

            lock (m_ReceiveLock) { m_ReplyReceived = false; m_ReceivedFromCT7 = ""; }

            m_CT7SerialTimeout = 0;
            TimerCallback timerDelegate = new TimerCallback(m_Console.TimeOut_Tick);
            System.Threading.Timer timeOutTimer = new System.Threading.Timer(timerDelegate, null, 0, 100);

            m_CT7Serial.Write(Buffer, 0, BlockLength);

            // monitors event AND time
            do
            {
            } while (!m_ReplyReceived && (m_CT7SerialTimeout < 50));
            timeOutTimer.Dispose();

            // The log entry is a fixed label and does not show the block's bytes.
            i = m_Console.m_MessageListBox.Items.Add("Block Sent");
            m_Console.m_MessageListBox.SelectedIndex = i;
            if (!m_ReplyReceived)
            {
                i = m_Console.m_MessageListBox.Items.Add("No reply");
                m_Console.m_MessageListBox.SelectedIndex = i;
                Reply = null;
                return false;
            }
            Reply = m_ReceivedFromCT7;
            i = m_Console.m_MessageListBox.Items.Add(Reply);
            m_Console.m_MessageListBox.SelectedIndex = i;
            return true;
        }

        /// <summary>
        /// Runs on a thread-pool thread every 100 ms while an exchange waits; it is an instance
        /// method only because the callback is built from m_Console.
        /// </summary>
        public void TimeOut_Tick(Object stateInfo)
        {
            m_CT7SerialTimeout++;
        }

        private void m_Connect_Click(object sender, EventArgs e)
        {
            // An existing port is disposed, and its Disposed event runs m_CT7Serial_Disposed,
            // which reconnects; with no port that method is called directly.
            if (m_CT7Serial != null) m_CT7Serial.Dispose();
            else m_CT7Serial_Disposed(null, null);
        }

        private void ComPortSelect_Click(object sender, EventArgs e)
        {
            GetCT7PortName();
        }

        /// <summary>
        /// Runs its setup once. The order matters: channel names, then the panels (DeviceManagement
        /// receives the measurement panel), then ConnectionChanged, which needs every panel, then
        /// the port name, the port and the timer.
        /// </summary>
        private void Console_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible && m_FirstDisplayed)
            {
                m_FirstDisplayed = false;

                // Set to default in CT7 registry if not in Windows registry
                if (!m_CT7RegistryKeyPresent)
                {
                    Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "Present","Present");
                }

                // Check for CT7 names in CT7 registry & set channels names to stored values if present
                m_ChannelNames = new String[7];
                // Each missing name falls back to its nominal label, and all seven are then
                // written back, so the registry always holds a full set.
                m_ChannelNames[0] = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "Led0Name", m_NominalLabels[0])));
                m_ChannelNames[1] = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "Led1Name", m_NominalLabels[1])));
                m_ChannelNames[2] = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "Led2Name", m_NominalLabels[2])));
                m_ChannelNames[3] = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "Led3Name", m_NominalLabels[3])));
                m_ChannelNames[4] = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "Led4Name", m_NominalLabels[4])));
                m_ChannelNames[5] = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "Led5Name", m_NominalLabels[5])));
                m_ChannelNames[6] = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "Led6Name", m_NominalLabels[6])));

                for (int i = 0; i < 7; i++)
                {
                    Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "Led" + i.ToString() + "Name", m_ChannelNames[i]);
                }

                m_MeasurementConfiguration = new MeasureConfigurationPanel();
                panel2.Controls.Add(m_MeasurementConfiguration);
                m_MeasurementConfiguration.Dock = DockStyle.Fill;
                m_MeasurementConfiguration.Visible = false;

                m_About = new About();
                panel2.Controls.Add(m_About);
                m_About.Dock = DockStyle.Fill;
                m_About.Visible = false;

                m_DataManagement = new DataPanel();
                panel2.Controls.Add(m_DataManagement);
                m_DataManagement.Dock = DockStyle.Fill;
                m_DataManagement.Visible = false;

                m_DeviceManagement = new DeviceManagement(m_MeasurementConfiguration);
                panel2.Controls.Add(m_DeviceManagement);
                m_DeviceManagement.Dock = DockStyle.Fill;
                m_DeviceManagement.Visible = false;  //initially

                HideAll();
                // All panels end hidden, so the right-hand area stays empty until a navigation
                // button is pressed.
                m_MeasurementConfiguration.Visible = true;
                m_MeasurementConfiguration.Visible = false;
                // Runs before any port exists; it clears the serial number display and the
                // connection flags.
                ConnectionChanged(false);

                m_CT7PortName = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "CT7ComPortName", "")));
                // The modal dialog repeats until a non-empty name is chosen; a null result also
                // ends the loop.
                while (m_CT7PortName == "")
                {
                    GetCT7PortName();
                }

                try
                {
                    // If the name cannot be stored, the method returns before a port is created
                    // and the timer stays off.
                    Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7ComPortName", m_CT7PortName);
                }
                catch { return; }

                m_CT7Serial = new SerialPort(m_CT7PortName, 115200, Parity.None, 8, StopBits.One);
                m_CT7Serial.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(m_CT7Serial_DataReceived);
                m_CT7Serial.Disposed += new System.EventHandler(m_CT7Serial_Disposed);

                m_ReceivedFromCT7 = "";

                m_ConnectionTest = 0;
                // The first tick comes after 1000 ms and opens the port.
                CT7SerialConnectionCheck.Enabled = true;

                ConnectionMessage.ForeColor = Color.Orange;
                ConnectionMessage.Text = m_RM.GetString("Connecting");
            }
        }

        private void m_Message_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        private void ConnectionMessage_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Tries up to three paths: the stored CT7HelpFile (by default under CT7DocDirectory,
        /// itself by default the Documents folder of the personal CT7 folder), then a fixed older
        /// name, then a path chosen in a file dialog. Each path is written to the registry before
        /// it is tried, so the next click starts from the last one; the CT7Folder value serves only
        /// as the message box caption.
        /// </summary>
        private void m_HelpBtn_Click(object sender, EventArgs e)
        {
            String CT7Folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\CT7";

            String CT7folder = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7, "CT7Folder", CT7Folder + "")));

            String ct7docdirectory = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7,
                "CT7DocDirectory", CT7Folder + "\\Documents")));
            String CT7Help = ((String)(Microsoft.Win32.Registry.GetValue(m_HKEY_CT7,
                "CT7HelpFile", ct7docdirectory + "\\umCT711001i02_user manual.pdf")));
            Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7HelpFile", CT7Help);

            try
            {
                System.Diagnostics.Process.Start(CT7Help);
            }
            catch (Exception)
            {
                // The stored path failed, so the older default file name is tried next.
                CT7Help = ct7docdirectory + "\\umCT711001i01_user manual.pdf";
                Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7HelpFile", CT7Help);

                try { System.Diagnostics.Process.Start(CT7Help); }
                catch (Exception)
                {
                    // Before the error box, the stored path is set back to the first default name,
                    // which also becomes the dialog's preselected file.
                    CT7Help = ct7docdirectory + "\\umCT711001i02_user manual.pdf";
                    Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7HelpFile", CT7Help);

                    String message = "Can not open CT7 help file: \n" + CT7Help + "\n Please check the path.";
                    MessageBox.Show(message, CT7folder,
                       MessageBoxButtons.OK, MessageBoxIcon.Error);

                    m_openFileDialog.FileName = CT7Help;
                    m_openFileDialog.Filter = "PDF Files|*.pdf|All Files|*.*";
                    m_openFileDialog.InitialDirectory = ct7docdirectory;
                    DialogResult result = m_openFileDialog.ShowDialog();

                    if (result == DialogResult.OK) // Test result.
                    {
                        // The folder of the chosen path.
                        ct7docdirectory = Path.GetDirectoryName(m_openFileDialog.FileName);
                        // The chosen path is stored even if opening it fails below.
                        CT7Help = m_openFileDialog.FileName;
                        Microsoft.Win32.Registry.SetValue(m_HKEY_CT7, "CT7HelpFile", CT7Help);
                        try { System.Diagnostics.Process.Start(CT7Help); }
                        catch (Exception)
                        {
                            message = "Can not open CT7 help file: \n" + CT7Help;
                            MessageBox.Show(message, CT7folder,
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Runs two web queries, each showing its result or exception text in a message box.
        /// </summary>
        private void m_testBtn_Click(object sender, EventArgs e)
        {
            readWWW();
            CheckUpdates();
        }

        private void readWWW()
        {
            try
            {
                HttpWebRequest WebReq =
                 (HttpWebRequest)WebRequest.Create("http://showip.net/ ");

                HttpWebResponse WebResp = (HttpWebResponse)WebReq.GetResponse();
                StreamReader sr = new StreamReader(WebResp.GetResponseStream());
                String ssret = sr.ReadToEnd();
                sr.Close();

                // Takes 80 characters from the checkip element, then the text from just after
                // value=" to two characters before "/>". For example, in <input id="checkip"
                // value="abc" /> value=" is at index 20 and "/>" at 32, so the length is 32 − 2 −
                // 27 = 3, giving "abc". Fewer than 80 remaining characters or a missing marker
                // throws, and the exception is shown.
                ssret = ssret.Substring(ssret.IndexOf("<input id=\"checkip\""), 80);
                ssret = ssret.Substring(ssret.IndexOf("value=\"") + 7, ssret.IndexOf("/>") - 2 - (ssret.IndexOf("value=\"") + 7));

                MessageBox.Show(ssret);
            }

            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }
        }

        private void CheckUpdates()
        {
            try
            {
                HttpWebRequest WebReq =
                 (HttpWebRequest)WebRequest.Create("http://www.vendor-support.example/CT7/ct7-download.html");

                HttpWebResponse WebResp = (HttpWebResponse)WebReq.GetResponse();
                StreamReader sr = new StreamReader(WebResp.GetResponseStream());
                String ssret = sr.ReadToEnd();
                sr.Close();

                // Each offset is the length of its label (30, 26, 27 and 26 characters), so the
                // substring starts right after the colon and keeps 12 characters, or 6 for the
                // manual. A missing label makes IndexOf return -1, so the text then comes from
                // near the start of the page.
                String s_Console = ssret.Substring(ssret.IndexOf(">CT7 Console software version:") + 30, 12);
                String s_DSP = ssret.Substring(ssret.IndexOf(">CT7 DSP software version:") + 26, 12); ;
                String s_OLED = ssret.Substring(ssret.IndexOf(">CT7 OLED software version:") + 27, 12);
                String s_Manual = ssret.Substring(ssret.IndexOf(">CT7 User Manual revision:") + 26, 6);

                MessageBox.Show("s_Console:" + s_Console + "\ns_DSP:" + s_DSP + "\ns_OLED:" + s_OLED + "\ns_Manual:" + s_Manual);

            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }
        }

        private void emailCT7HotLine()
        {
            // Shows the machine's host name, then every address DNS returns for it, one per line;
            // an exception from the lookup is shown as text.
            string host = Dns.GetHostName();
            MessageBox.Show("You are working on machine :" + host);

            try
            {
                System.Net.IPAddress[] ipaddresses = System.Net.Dns.GetHostAddresses(host);
                host = "GetHostAddresses of " + host + " returns: \r\n";
                foreach (System.Net.IPAddress ip in ipaddresses)
                {
                    host += ip.ToString() + "\r\n";
                }
                MessageBox.Show(host);
            }

            catch (Exception exception)
            {
                MessageBox.Show(exception.ToString());
            }


        }

        /// <summary>
        /// Codes below 1000 are passed to DeviceManagement.m_ButtonClick. Code 1001 shows the device
        /// panel, and 2000 refreshes the connection display with the current state. Other codes do
        /// nothing.
        /// </summary>
        public static void CallSubpanelFunction(int select)
        {
            // Negative codes also take this branch and are forwarded.
            if (select < 1000) m_CallSubpanelFunction(select);
            else
            {
                switch (select)
                {
                    case 1001:
                        HideAll();
                        m_DeviceManagement.Visible = true;
                        break;
                    case 2000:
                        // Redraws with the current flag; when it is true, this also reads the
                        // serial number from the device again.
                        m_Console.ConnectionChanged(m_CT7Connected);
                        break;
                }
            }
        }
        /// <summary>
        /// Any exception from DeviceManagement, including the one thrown when the panel does not
        /// exist yet, is swallowed.
        /// </summary>
        private static void m_CallSubpanelFunction(int select)
        {
            try
            {
                m_DeviceManagement.m_ButtonClick(select);
            }
            catch { }
        }
    }
}
