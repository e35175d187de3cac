/*
 * Edits a fixed table of 64 measurement configurations, each a name plus seven R and seven D
 * on/off flags, held in the grid built by the designer part of this class. The grid is the only
 * store: file load, device upload and the defaults fill its rows, while file save, device download
 * and the MeasureConfigList getter read them back. Files are plain text with a header line and one
 * semicolon-separated line per row, and the last file and folder used are remembered in the
 * registry under HKEY_CURRENT_USER\SOFTWARE\CT7. Device transfers send one GCMS or SCMS command
 * per row through Console.CT7SendReceive and stop at the first timeout or echo mismatch. The
 * constructor picks the first source: the device if connected, else the remembered file, else
 * defaults.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

#endregion

namespace CT7
{

    public partial class MeasureConfigurationPanel : UserControl
    {
        /// <summary>
        /// Set to true only after a complete file load or a complete device upload; the constructor
        /// reads it to decide whether the default rows must be written.
        /// </summary>
        private bool m_ConfigListLoaded = false;

        /// <summary>
        /// Folder and full path of the last file used; both are seeded from the registry in the
        /// constructor and updated after each accepted dialog choice.
        /// </summary>
        private string m_MeasureConfigDirectory;
        private string m_MeasureConfigurationFileName;
        /// <summary>
        /// When true, SelectExistingConfigurationMeasureFile skips the open dialog and only checks
        /// that the remembered file exists; the constructor sets it just around its own call to
        /// m_FileLoadBtn_Click.
        /// </summary>
        private bool m_DoNotAskForFileName = false;

        /// <summary>
        /// Row index from the grid's last RowEnter event, -1 until a row has been entered;
        /// MeasureConfigIndex exposes it.
        /// </summary>
        private int m_CurrentRowIndex = -1;

        public int MeasureConfigIndex
        {
            get { return this.m_CurrentRowIndex; }
        }

        private List<MeasureConfiguration> m_MeasureConfigList;

        /// <summary>
        /// Each read rebuilds the list from the grid, so it reflects unsaved edits. The setter
        /// replaces the list object, but the next read clears that object and refills it from the
        /// grid, so entries assigned through the setter are not kept.
        /// </summary>
        public List<MeasureConfiguration> MeasureConfigList
        {
            get
            {
                UpdateConfigList();
                return this.m_MeasureConfigList;
            }
            set
            {
                this.m_MeasureConfigList = value;
            }
        }

        /// <summary>
        /// Clears the shared list in place and adds one MeasureConfiguration per grid row, taking
        /// the row number as Index (row 5 becomes Index 5) and copying the seven T columns into
        /// Rx[0..6] and the seven D columns into Sx[0..6]. Each check cell must hold a bool, as the
        /// casts do not accept null. A caller still holding a list returned earlier sees it
        /// refilled too.
        /// </summary>
        private void UpdateConfigList()
        {
            m_MeasureConfigList.Clear();
            for (int n = 0; n < 64; n++)
            {
                DataGridViewRow dr = this.m_MeasureCfgDGV.Rows[n];
                if (dr.Cells["NameCfg"].ToString() != "")
                {
                    MeasureConfiguration MC = new MeasureConfiguration();

                    MC.Name = (string)dr.Cells["NameCfg"].Value;
                    MC.Rx[0] = (bool)dr.Cells["WVL1T"].Value;
                    MC.Rx[1] = (bool)dr.Cells["WVL2T"].Value; ;
                    MC.Rx[2] = (bool)dr.Cells["WVL3T"].Value; ;
                    MC.Rx[3] = (bool)dr.Cells["WVL4T"].Value; ;
                    MC.Rx[4] = (bool)dr.Cells["WVL5T"].Value; ;
                    MC.Rx[5] = (bool)dr.Cells["WVL6T"].Value; ;
                    MC.Rx[6] = (bool)dr.Cells["WVL7T"].Value; ;
                    MC.Sx[0] = (bool)dr.Cells["WVL1D"].Value; ;
                    MC.Sx[1] = (bool)dr.Cells["WVL2D"].Value; ;
                    MC.Sx[2] = (bool)dr.Cells["WVL3D"].Value; ;
                    MC.Sx[3] = (bool)dr.Cells["WVL4D"].Value; ;
                    MC.Sx[4] = (bool)dr.Cells["WVL5D"].Value; ;
                    MC.Sx[5] = (bool)dr.Cells["WVL6D"].Value; ;
                    MC.Sx[6] = (bool)dr.Cells["WVL7D"].Value; ;

                    MC.Index = (byte)n;

                    m_MeasureConfigList.Add(MC);
                }
            }
        }

        public MeasureConfigurationPanel()
        {
            // InitializeComponent must run first, because the grid and the named columns used
            // below are created there.
            this.InitializeComponent();
            
            m_MeasureCfgDGV.DefaultCellStyle.BackColor = Color.LightCyan;
            m_MeasureConfigList = new List<MeasureConfiguration>();

            // A missing registry key makes GetValue return null, so the file name falls back to an
            // empty string, which means no file is remembered.
            this.m_MeasureConfigurationFileName = (string)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\CT7", "CT7MeasConfigFile", "") ?? "";
            this.m_MeasureConfigDirectory = (string)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\CT7", "CT7ConfigFolder", "C:\\");

            // Creates the fixed 64 rows; every loop in this class indexes rows 0 to 63 and users
            // cannot add or delete rows, so this count must match those loops.
            m_MeasureCfgDGV.Rows.Add(64);

            this.ChannelNamesUpdate();

            // A failed upload, a missing remembered file or no remembered file at all leaves
            // m_ConfigListLoaded false, so the defaults below then overwrite every row, including
            // any rows an upload had already filled.
            if (Console.CT7Connected)
            {
                UpLoad();
            }
            else
            {
                if (m_MeasureConfigurationFileName != "")
                {
                    this.m_DoNotAskForFileName = true;
                    m_FileLoadBtn_Click(null, null);
                    this.m_DoNotAskForFileName = false;
                }
            }

            if (!m_ConfigListLoaded)
            {
                // The first line shall be "Normal" which is just all transmitters on and all diodes on
                DataGridViewRow dr = m_MeasureCfgDGV.Rows[0];

                dr.Cells["Index"].Value = 0;
                dr.Cells["NameCfg"].Value = "Normal";   // Normal measuring configuration
                dr.Cells["WVL1T"].Value = true;
                dr.Cells["WVL2T"].Value = true;
                dr.Cells["WVL3T"].Value = true;
                dr.Cells["WVL4T"].Value = true;
                dr.Cells["WVL5T"].Value = true;
                dr.Cells["WVL6T"].Value = true;
                dr.Cells["WVL7T"].Value = true;
                dr.Cells["WVL1D"].Value = true;
                dr.Cells["WVL2D"].Value = true;
                dr.Cells["WVL3D"].Value = true;
                dr.Cells["WVL4D"].Value = true;
                dr.Cells["WVL5D"].Value = true;
                dr.Cells["WVL6D"].Value = true;
                dr.Cells["WVL7D"].Value = true;

                // Rows 1 to 63 get their own number, an empty name and every flag off, so each
                // check cell holds a bool before save or download reads it.
                for (int n = 1; n < 64; n++)
                {
                    dr = m_MeasureCfgDGV.Rows[n];
                    dr.Cells["Index"].Value = n;
                    dr.Cells["NameCfg"].Value = "";
                    dr.Cells["WVL1T"].Value = false;
                    dr.Cells["WVL2T"].Value = false;
                    dr.Cells["WVL3T"].Value = false;
                    dr.Cells["WVL4T"].Value = false;
                    dr.Cells["WVL5T"].Value = false;
                    dr.Cells["WVL6T"].Value = false;
                    dr.Cells["WVL7T"].Value = false;
                    dr.Cells["WVL1D"].Value = false;
                    dr.Cells["WVL2D"].Value = false;
                    dr.Cells["WVL3D"].Value = false;
                    dr.Cells["WVL4D"].Value = false;
                    dr.Cells["WVL5D"].Value = false;
                    dr.Cells["WVL6D"].Value = false;
                    dr.Cells["WVL7D"].Value = false;
                }

                MeasureConfigSourceName.Text = Console.ResMan().GetString("NoSourceAvailable");
            }

            // Row 0 is locked whatever the source, so the user cannot edit it in the grid; file
            // load and device upload still overwrite its values in code.
            m_MeasureCfgDGV.Rows[0].ReadOnly = true;
        }

        /// <summary>
        /// Column 2 + n holds channel n's R flag and column 9 + n its D flag, following the
        /// designer's column order (Index, NameCfg, seven T, seven D); for n = 0 that gives columns
        /// 2 and 9. Columns[] uses that collection order, so dragging columns on screen does not
        /// shift the mapping. Console.ChannelNames must have at least seven entries.
        /// </summary>
        public void ChannelNamesUpdate()
        {
            for (int n = 0; n < 7; n++)
            {
                this.m_MeasureCfgDGV.Columns[2 + n].HeaderText = "R " + Console.ChannelNames[n];
                this.m_MeasureCfgDGV.Columns[9 + n].HeaderText = "D " + Console.ChannelNames[n];
            }
        }

        /// <summary>
        /// Returns true when m_MeasureConfigurationFileName names a file the caller may read. With
        /// the dialog, the chosen path and folder are stored before the header is checked, so a
        /// refused file still becomes the starting point of the next dialog.
        /// </summary>
        private bool SelectExistingConfigurationMeasureFile()
        {
            // Without asking, the remembered file is loaded only while it still exists.
            if (m_DoNotAskForFileName) return System.IO.File.Exists(this.m_MeasureConfigurationFileName);

            this.m_OpenFileDialog.InitialDirectory = this.m_MeasureConfigDirectory;
            this.m_OpenFileDialog.FileName = this.m_MeasureConfigurationFileName;

            DialogResult dr = this.m_OpenFileDialog.ShowDialog();
            if (dr == DialogResult.OK)
            {
                this.m_MeasureConfigurationFileName = this.m_OpenFileDialog.FileName;
                this.m_MeasureConfigDirectory = System.IO.Path.GetDirectoryName(this.m_MeasureConfigurationFileName);

                // Only the first line is read here; it must equal the header line that
                // m_FileSaveBtn_Click writes, or the file is refused with an error box.
                System.IO.StreamReader sr = new System.IO.StreamReader(this.m_MeasureConfigurationFileName);

                String header;
                header = sr.ReadLine();
                sr.Close();

                if (header != "CT7 measure configuration file")
                {
                    MessageBox.Show(Console.ResMan().GetString("BadConfigMeasureFile"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                    return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Discards the header line, then reads one line per row for all 64 rows. A line such as
        /// 0;Normal;True;...;True; splits into 17 fields, the last one empty from the trailing
        /// separator; field 0 goes to Index as text, field 1 to the name, fields 2 to 8 to the T
        /// flags and 9 to 15 to the D flags. The file must hold 64 lines after the header, each
        /// with at least 16 fields.
        /// </summary>
        private void m_FileLoadBtn_Click(object sender, EventArgs e)
        {
            if (SelectExistingConfigurationMeasureFile())
            {
                using System.IO.StreamReader sr = new System.IO.StreamReader(this.m_MeasureConfigurationFileName);
                String line;
                line = sr.ReadLine();

                char[] separators = { ';' };

                string[] Datafields;
                // true.ToString() gives "True", the same text saving writes for a checked cell, so
                // any other text, including "False", reads as unchecked.
                string Status1 = true.ToString();

                for (int n = 0; n < 64; n++)
                {
                    DataGridViewRow dr = m_MeasureCfgDGV.Rows[n];

                    line = sr.ReadLine();

                    Datafields = line.Split(separators);

                    dr.Cells["Index"].Value = Datafields[0];
                    dr.Cells["NameCfg"].Value = Datafields[1];
                    dr.Cells["WVL1T"].Value = (Datafields[2] == Status1);
                    dr.Cells["WVL2T"].Value = (Datafields[3] == Status1);
                    dr.Cells["WVL3T"].Value = (Datafields[4] == Status1);
                    dr.Cells["WVL4T"].Value = (Datafields[5] == Status1);
                    dr.Cells["WVL5T"].Value = (Datafields[6] == Status1);
                    dr.Cells["WVL6T"].Value = (Datafields[7] == Status1);
                    dr.Cells["WVL7T"].Value = (Datafields[8] == Status1);
                    dr.Cells["WVL1D"].Value = (Datafields[9] == Status1);
                    dr.Cells["WVL2D"].Value = (Datafields[10] == Status1);
                    dr.Cells["WVL3D"].Value = (Datafields[11] == Status1);
                    dr.Cells["WVL4D"].Value = (Datafields[12] == Status1);
                    dr.Cells["WVL5D"].Value = (Datafields[13] == Status1);
                    dr.Cells["WVL6D"].Value = (Datafields[14] == Status1);
                    dr.Cells["WVL7D"].Value = (Datafields[15] == Status1);
                }

                // The registry is written only after all rows are read, so the constructor finds
                // this file on the next start.
                Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\CT7", "CT7MeasConfigFile", this.m_MeasureConfigurationFileName);
                Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\CT7", "CT7ConfigFolder", this.m_MeasureConfigDirectory);

                sr.Close();

                MeasureConfigSourceName.Text = m_MeasureConfigurationFileName;
                // Marks the grid as filled so the constructor keeps these rows instead of writing
                // defaults.
                this.m_ConfigListLoaded = true;
            }
        }

        /// <summary>
        /// Writes the header line, then one line per row with each field followed by ';', check
        /// cells written through bool.ToString() as True or False, which is the form
        /// m_FileLoadBtn_Click expects. Cancelling the dialog changes nothing.
        /// </summary>
        private void m_FileSaveBtn_Click(object sender, EventArgs e)
        {
            this.m_SaveFileDialog.InitialDirectory = this.m_MeasureConfigDirectory;
            this.m_SaveFileDialog.FileName = this.m_MeasureConfigurationFileName;

            DialogResult dr = this.m_SaveFileDialog.ShowDialog();
            if (dr == DialogResult.OK)
            {
                m_MeasureConfigurationFileName = this.m_SaveFileDialog.FileName;
                this.m_MeasureConfigDirectory = System.IO.Path.GetDirectoryName(m_MeasureConfigurationFileName);
                // The false argument overwrites an existing file rather than appending to it.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(m_MeasureConfigurationFileName, false);

                sw.WriteLine("CT7 measure configuration file");

                for (int n = 0; n < 64; n++)
                {
                    DataGridViewRow MCDGVRow = m_MeasureCfgDGV.Rows[n];

                    String s = MCDGVRow.Cells["Index"].Value + ";" +
                                MCDGVRow.Cells["NameCfg"].Value + ";" +
                                MCDGVRow.Cells["WVL1T"].Value.ToString() + ";" +
                                MCDGVRow.Cells["WVL2T"].Value.ToString() + ";" +
                                MCDGVRow.Cells["WVL3T"].Value.ToString() + ";" +
                                MCDGVRow.Cells["WVL4T"].Value.ToString() + ";" +
                                MCDGVRow.Cells["WVL5T"].Value.ToString() + ";" +
                                MCDGVRow.Cells["WVL6T"].Value.ToString() + ";" +
                                MCDGVRow.Cells["WVL7T"].Value.ToString() + ";" +
                                MCDGVRow.Cells["WVL1D"].Value.ToString() + ";" +
                                MCDGVRow.Cells["WVL2D"].Value.ToString() + ";" +
                                MCDGVRow.Cells["WVL3D"].Value.ToString() + ";" +
                                MCDGVRow.Cells["WVL4D"].Value.ToString() + ";" +
                                MCDGVRow.Cells["WVL5D"].Value.ToString() + ";" +
                                MCDGVRow.Cells["WVL6D"].Value.ToString() + ";" +
                                MCDGVRow.Cells["WVL7D"].Value.ToString() + ";";

                    sw.WriteLine(s);
                }

                sw.Close();

                Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\CT7", "CT7MeasConfigFile", m_MeasureConfigurationFileName);
                Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\CT7", "CT7ConfigFolder", this.m_MeasureConfigDirectory);

                MeasureConfigSourceName.Text = m_MeasureConfigurationFileName;
            }
        }

        private void m_CT7UploadBtn_Click(object sender, EventArgs e)
        {
           UpLoad();
        }

        /// <summary>
        /// Public so the constructor and the upload button share it. For row n it sends GCMS, n as
        /// two digits and a newline, so n = 5 sends GCMS05, and requires the reply's first six
        /// characters to echo GCMS05. Reply fields split on ';' map to columns like a file line,
        /// but flags compare with "1", and field 15 with "1" plus a newline because the reply keeps
        /// its line end.
        /// </summary>
        public void UpLoad()
        {
            char[] separators = { ';' };

            string[] Datafields;
            string Status1 = "1";
            string command;
            string CT7Rsp;

            // The list is emptied here, and the MeasureConfigList getter refills it from the grid
            // on its next read.
            m_MeasureConfigList.Clear();

            for (int n = 0; n < 64; n++)
            {
                // Progress runs 0 to 63 against the bar's Maximum of 64 set in the designer part.
                m_ProgressBar.Value = n;
                m_ProgressBar.Visible = true;
                m_ProgressBar.Refresh();

                command = "GCMS" + n.ToString("00") + "\n";

                // On the first failed exchange or echo mismatch the method returns after a message
                // box; rows already read stay in the grid, and neither the source text nor
                // m_ConfigListLoaded changes.
                if (Console.CT7SendReceive(true, command, out CT7Rsp))
                {
                    if (command.Substring(0, 6) != CT7Rsp.Substring(0, 6))
                    {
                        MessageBox.Show(Console.ResMan().GetString("ProtocolErrorMeasConfig"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        m_ProgressBar.Visible = false;
                        return;
                    }

                    Datafields = CT7Rsp.Split(separators);
                    DataGridViewRow dr = m_MeasureCfgDGV.Rows[n];
                    dr.Cells["Index"].Value = n;
                    dr.Cells["NameCfg"].Value = Datafields[1];
                    dr.Cells["WVL1T"].Value = (Datafields[2] == Status1);
                    dr.Cells["WVL2T"].Value = (Datafields[3] == Status1);
                    dr.Cells["WVL3T"].Value = (Datafields[4] == Status1);
                    dr.Cells["WVL4T"].Value = (Datafields[5] == Status1);
                    dr.Cells["WVL5T"].Value = (Datafields[6] == Status1);
                    dr.Cells["WVL6T"].Value = (Datafields[7] == Status1);
                    dr.Cells["WVL7T"].Value = (Datafields[8] == Status1);
                    dr.Cells["WVL1D"].Value = (Datafields[9] == Status1);
                    dr.Cells["WVL2D"].Value = (Datafields[10] == Status1);
                    dr.Cells["WVL3D"].Value = (Datafields[11] == Status1);
                    dr.Cells["WVL4D"].Value = (Datafields[12] == Status1);
                    dr.Cells["WVL5D"].Value = (Datafields[13] == Status1);
                    dr.Cells["WVL6D"].Value = (Datafields[14] == Status1);
                    dr.Cells["WVL7D"].Value = (Datafields[15] == Status1 + "\n");
                }
                else
                {
                    MessageBox.Show(Console.ResMan().GetString("TimeOutMesaConfig"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_ProgressBar.Visible = false;
                    return;
                }
            }

            MeasureConfigSourceName.Text = Console.ResMan().GetString("CT7MeasConfig");
            this.m_ConfigListLoaded = true;

            m_ProgressBar.Visible = false;
        }

        /// <summary>
        /// Sends every row, row 0 included, as SCMS, the two-digit row number, the name and
        /// fourteen 1 or 0 flags separated by ';', the last flag ending in a newline instead; row 3
        /// with only the first R flag on starts SCMS03;Name;1;0; and ends ;0 plus a newline. It
        /// does not set m_ConfigListLoaded.
        /// </summary>
        private void m_CT7DownloadBtn_Click(object sender, EventArgs e)
        {
            String DownCommand;
            String CT7Rsp;

            for (int n = 0; n < 64; n++)
            {
                m_ProgressBar.Value = n;
                m_ProgressBar.Visible = true;
                m_ProgressBar.Refresh();

                DataGridViewRow dr = m_MeasureCfgDGV.Rows[n];

                DownCommand = "SCMS" + n.ToString("00") + ";" +
                            dr.Cells["NameCfg"].Value + ";" +
                            ((bool)dr.Cells["WVL1T"].Value ? "1;" : "0;") +
                            ((bool)dr.Cells["WVL2T"].Value ? "1;" : "0;") +
                            ((bool)dr.Cells["WVL3T"].Value ? "1;" : "0;") +
                            ((bool)dr.Cells["WVL4T"].Value ? "1;" : "0;") +
                            ((bool)dr.Cells["WVL5T"].Value ? "1;" : "0;") +
                            ((bool)dr.Cells["WVL6T"].Value ? "1;" : "0;") +
                            ((bool)dr.Cells["WVL7T"].Value ? "1;" : "0;") +
                            ((bool)dr.Cells["WVL1D"].Value ? "1;" : "0;") +
                            ((bool)dr.Cells["WVL2D"].Value ? "1;" : "0;") +
                            ((bool)dr.Cells["WVL3D"].Value ? "1;" : "0;") +
                            ((bool)dr.Cells["WVL4D"].Value ? "1;" : "0;") +
                            ((bool)dr.Cells["WVL5D"].Value ? "1;" : "0;") +
                            ((bool)dr.Cells["WVL6D"].Value ? "1;" : "0;") +
                            ((bool)dr.Cells["WVL7D"].Value ? "1\n" : "0\n");

                if (Console.CT7SendReceive(true, DownCommand, out CT7Rsp))
                {
                    // The reply must start with the command's first six characters plus OK, for
                    // example SCMS03OK for row 3; anything else stops the transfer at that row,
                    // with earlier rows already sent.
                    if (CT7Rsp.Substring(0, 8) != DownCommand.Substring(0, 6) + "OK")
                    {
                        MessageBox.Show(Console.ResMan().GetString("ProtocolErrorMeasConfig"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        m_ProgressBar.Visible = false;
                        return;
                    }
                }
                else
                {
                    MessageBox.Show(Console.ResMan().GetString("TimeOutMesaConfig"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_ProgressBar.Visible = false;
                    return;
                }
            }

            MeasureConfigSourceName.Text = Console.ResMan().GetString("CT7MeasConfig");

            m_ProgressBar.Visible = false;
        }

        private void m_MeasureCfgDGV_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // e.RowIndex is the row being entered, so MeasureConfigIndex reports the focused row
            // number, 0 to 63.
            m_CurrentRowIndex = e.RowIndex;
        }

        /// <summary>
        /// Shifts the splitter by the source text box's distance from Y = 15 inside its panel; with
        /// the box at Y = 40 the distance grows by 25, and at Y = 15 it stays put. Done on every
        /// paint and again when the panel becomes visible.
        /// </summary>
        private void MeasureConfigurationPanel_Paint(object sender, PaintEventArgs e)
        {
            this.MeasureConfigSplitContainer.SplitterDistance = this.MeasureConfigSplitContainer.SplitterDistance + MeasureConfigSourceName.Location.Y - 15;
        }

        /// <summary>
        /// Upload and download buttons are shown only while connected; the file buttons stay
        /// visible either way.
        /// </summary>
        public void ConnectionChanged(bool Connected)
        {
            this.m_CT7UploadBtn.Visible = Connected;
            this.m_CT7DownloadBtn.Visible = Connected;
        }

        private void MeasureConfigurationPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                this.MeasureConfigSplitContainer.SplitterDistance = this.MeasureConfigSplitContainer.SplitterDistance + MeasureConfigSourceName.Location.Y - 15;
            }
        }

        private void MeasureConfigSourceName_TextChanged(object sender, EventArgs e)
        {

        }

        private void m_ProgressBar_Click(object sender, EventArgs e)
        {

        }

        private void label3_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to the grid's CellContentClick in the designer part; with no body, check box edits
        /// go straight into the cell values that save, download and the list getter read.
        /// </summary>
        private void m_MeasureCfgDGV_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
    }
}
