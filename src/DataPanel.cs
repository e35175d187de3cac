/*
 * Reads measures from a connected instrument through text commands sent with
 * Console.CT7SendReceive, shows them in the grid, appends them to an archive file, and lets the
 * user browse and export that archive by date range and label. Instrument data flows from the read
 * button through AddMeasure into m_MeasureList, then to the grid, then through
 * ArchiveMeasure_Click into the static CT7MeasureFile. SetupMeasureInfo then resets the date
 * pickers. The date handlers set StartDate/StopDate and call UpdateStartStopIndex, which calls
 * UpdateAvailableLabels. View_Click refills m_MeasureList from the archive, and m_ExportBtn_Click
 * writes that list out. Because m_MeasureList holds whichever set was loaded last, Archive and
 * Export act on the most recent read or view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.Win32;

namespace CT7
{
    public partial class DataPanel : UserControl
    {
        /// <summary>
        /// Container for designer components such as the tool tip; Dispose releases it.
        /// </summary>
        private IContainer components = null;
       
       
        /// <summary>
        /// Static, so every DataPanel shares one archive object, which MeasureFile exposes; each
        /// constructor call replaces it with a fresh instance.
        /// </summary>
        static private CT7MeasureFile m_MeasureFile = null;
        /// <summary>
        /// Set when the instrument answers GPMSKO, which ends the read loop in the measure-reading
        /// handlers.
        /// </summary>
        private bool m_EndOfMeasures;
        /// <summary>
        /// FirstDate and LastDate hold the archive header's first and last timestamps and bound
        /// what the date pickers may select.
        /// </summary>
        private DateTime FirstDate;
        private DateTime LastDate;
        /// <summary>
        /// StartDate and StopDate are the current filter; the start is snapped to midnight and the
        /// stop to 23:59:59 by the picker handlers.
        /// </summary>
        private DateTime StartDate;
        private DateTime StopDate;
        /// <summary>
        /// Inclusive archive indices of the filtered range; StopIndex below StartIndex means an
        /// empty range, and View_Click and UpdateAvailableLabels loop over it.
        /// </summary>
        private long StartIndex;
        private long StopIndex;
        /// <summary>
        /// Progress counters for a read: MeasureToRead is how many new measures are expected, and
        /// MeasureRead counts those accepted so far.
        /// </summary>
        private int MeasureToRead;
        private int MeasureRead;
        /// <summary>
        /// Holds either measures freshly read from the instrument or measures loaded from the
        /// archive by View_Click, depending on which ran last.
        /// </summary>
        private List<St_Measure> m_MeasureList = null;
        /// <summary>
        /// Last export path and folder, loaded from the registry in the constructor and written
        /// back after each export.
        /// </summary>
        private string m_LastExportedMesureFileName;
        private string m_LastExportedMesureFileDirectory;
        /// <summary>
        /// Measure count reported by the instrument's GSNB reply.
        /// </summary>
        private int m_CT7MeasureNumber;

        private bool DateFormatErrFound = false;
        /// <summary>
        /// The date-error flags persist across AddMeasure calls and across reads, so the user's
        /// answers to the date-format dialogs keep applying until they are changed;
        /// DateFormatErrShowMsg starts true so the first error always asks.
        /// </summary>
        private bool DateFormatErrCorrectAuto = false;
        private bool DateFormatErrSkipAuto = false;
        private bool DateFormatErrShowMsg = true;
        private int DateFormatErrCount = 0;
        
        /// <summary>
        /// Releases the designer container before the base control cleans up its own handles.
        /// </summary>
        protected override void Dispose( bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Read-only access to the shared archive object for other classes.
        /// </summary>
        public static CT7MeasureFile MeasureFile
        {
            get { return m_MeasureFile; }
        }

        public DataPanel()
        {
            // Must run first, because every later line uses controls created here.
            InitializeComponent();

            // Sets the grid's base background; the R and D columns keep their own colours from
            // their column styles.
            m_dgvMeasures.DefaultCellStyle.BackColor = Color.LightCyan;
           
            // Called directly with null arguments to set the R/D column headers from the channel
            // names.
            DataPanel_VisibleChanged(null, null);

            // List creation for measures
            m_MeasureList = new List<St_Measure>();

            // Registry update
            string MyDocuments = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // Default export location is a CT7 folder under the user's Documents folder.
            string DirName = MyDocuments + "\\CT7";
            // Registry.GetValue returns the supplied default when the value is missing, so a first
            // run falls back to Documents\CT7\Export and DATA.CSV there.
            string ExportDirName = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExportDirectory", DirName + "\\Export");
            m_LastExportedMesureFileName = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExportFileName", ExportDirName + "\\DATA.CSV");
            // Read a second time with the just-computed folder as default, so the remembered
            // folder wins when present.
            m_LastExportedMesureFileDirectory = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExportDirectory", ExportDirName);

            // Export and View All are hidden until there is something to export or an archive with
            // measures; SetupMeasureInfo and View_Click turn them on.
            m_ExportBtn.Visible = false;
            m_ViewAllBtn.Visible = false;
            
            // The archive object is created before SetupMeasureInfo, which reads its status and
            // header.
            m_MeasureFile = new CT7MeasureFile();
            
            // Shows whatever archive name the new archive object starts with.
            m_ArchiveFileNameTb.Text = m_MeasureFile.MeasureFileName;
            
            // Initialises the pickers, indices and label lists from the archive header, or shows
            // the not-available text.
            SetupMeasureInfo();
        }

        //---------------------------------------------------
        //          SetupMeasureInfo
        //---------------------------------------------------
        // Initialize SateTime controls and index of known data
        // Called at init and every time archive file change
        // Possible results by measure order:
        //  MeasureFile Status = CT7_MEASURE_FILE_NOTINIT:  MeasureFileName=""  and no file is openned
        //      or archive file does not exixt anymore     MeasureFileName="<file-name>" and no file is openned
        //      or archive file is broken                  MeasureFileName="<file-name>" and file is openned but there is no measure
        //  MeasureFile Status = CT7_MEASURE_FILE_NEW      if filename =="" MeasureFileName = "" and no file is openned
        //                                          else MeasureFileName is name of existing archive file and file is openned and measure available
        //  MeasureFile Status = CT7_MEASURE_FILE_OK       MeasureFileName is name of existing archive file and file is openned and measure available
        //---------------------------------------------------

        private void SetupMeasureInfo()
        {
            // Only a successfully opened archive with at least one measure fills the date
            // controls; an empty or unopened archive takes the else branch.
            if ((m_MeasureFile != null)
                && (m_MeasureFile.Status == CT7MeasureFile.CT7MeasureFileStatus.OK)
                && (m_MeasureFile.Header.MeasureNumber != 0))
            {
                // The header stores dates as tick counts, so they are rebuilt as DateTime values;
                // start and stop begin at the full archive span.
                FirstDate = new DateTime(m_MeasureFile.Header.FirstDateTime);
                LastDate = new DateTime(m_MeasureFile.Header.LastDateTime);
                StartDate = new DateTime(m_MeasureFile.Header.FirstDateTime);
                StopDate = new DateTime(m_MeasureFile.Header.LastDateTime);

                // bounbdaries of other controls
                m_tbAbsMinTime.MaxDate = Convert.ToDateTime("1/1/2140");
                // Day and month are both 1, so these strings parse to the same date whatever
                // day/month order the current culture uses.
                m_tbAbsMinTime.MinDate = Convert.ToDateTime("1/1/1780");
                m_tbAbsMaxTime.MaxDate = Convert.ToDateTime("1/1/2140");
                m_tbAbsMaxTime.MinDate = Convert.ToDateTime("1/1/1780");

                // The wide range set just above lets both bounds be pinned to one date without a
                // minimum-above-maximum conflict; pinning Min and Max together makes these two
                // pickers display-only.
                m_tbAbsMinTime.MaxDate = FirstDate;
                m_tbAbsMinTime.MinDate = FirstDate;
                m_tbAbsMinTime.Value = FirstDate;
                m_tbAbsMaxTime.MaxDate = LastDate;
                m_tbAbsMaxTime.MinDate = LastDate;
                m_tbAbsMaxTime.Value = LastDate;

                // The filter pickers are widened to the full range rather than limited to the
                // archive span; clamping to the archive happens in their ValueChanged handlers.
                m_tbDateTimeStart.MaxDate = Convert.ToDateTime("1/1/2140");
                m_tbDateTimeStart.MinDate = Convert.ToDateTime("1/1/1780");
                m_tbDateTimeStop.MaxDate = Convert.ToDateTime("1/1/2140");
                m_tbDateTimeStop.MinDate = Convert.ToDateTime("1/1/1780");

                // Setting these values can raise the ValueChanged handlers, which snap the dates
                // and recompute indices; the explicit index assignments below then restore the
                // full range.
                m_tbDateTimeStart.Value = StartDate;
                m_tbDateTimeStop.Value = StopDate;
                m_tbDateTimeStart.Visible = true;
                m_tbDateTimeStop.Visible = true;
                
                // Setup starts and stop index
                StartIndex = 0;
                // Inclusive last index; for an archive with 250 measures the range becomes 0..249.
                StopIndex = m_MeasureFile.Header.MeasureNumber - 1;
                // Rebuilds the label lists for the full range before the archive label is shown.
                UpdateAvailableLabels();

                // Data panel update
                m_FichierArchiveLbl.Text = Console.ResMan().GetString("ArchiveFile") + m_MeasureFile.Header.CT7SerialNumber;
                // Refresh repaints the label at once instead of waiting for the message loop.
                m_FichierArchiveLbl.Refresh();
                m_ViewAllBtn.Visible = true;

            }
            else
            {
                // Covers no archive, a missing or broken file, and an empty archive alike.
                m_FichierArchiveLbl.Text = Console.ResMan().GetString("ArchiveFileNA");
                m_FichierArchiveLbl.Refresh();
                m_ViewAllBtn.Visible = false;
            }
        }

        /// <summary>
        /// Turns StartDate/StopDate into inclusive archive indices by scanning backwards, relying
        /// on archive timestamps rising with index.
        /// </summary>
        private void UpdateStartStopIndex()
        {   
            St_Measure Measure;
            St_MeasureFileHeader Header = m_MeasureFile.Header;
            // Compared as raw tick counts, the same unit as St_Measure.TimeStamp.
            long TimeStopTicks = StopDate.Ticks;
            long TimeStartTicks = StartDate.Ticks;

            // Look for stop index
            StopIndex = Header.MeasureNumber - 1;
            // Finds the last measure not later than the stop time. With timestamps 10, 20, 30, 40
            // and stop 35, index 3 fails and index 2 stops the scan; if none qualifies StopIndex
            // ends at -1.
            while (StopIndex >= 0)
            {
                Measure = m_MeasureFile[StopIndex];
                    if (Measure.TimeStamp <= TimeStopTicks)
                        break;
                StopIndex--;
            }
  
            // Then Look for start index
            StartIndex = StopIndex;
            // Walks back from StopIndex to the first measure earlier than the start and then steps
            // forward one. With start 15 in the example above, index 0 (10) stops it, giving
            // StartIndex 1 and range 1..2.
            while (StartIndex >= 0)
            {
                Measure = m_MeasureFile[StartIndex];
                // A strict comparison, so a measure exactly at the start time stays in range.
                if (Measure.TimeStamp < TimeStartTicks)
                {
                    StartIndex++;
                    break;
                }
                StartIndex--;
            }
            // If every measure up to StopIndex is at or after the start, the scan runs off to -1;
            // clamping makes the range begin at the first measure. When StopIndex is -1 this gives
            // 0..-1, an empty range.
            if (StartIndex < 0)
                StartIndex = 0;
            
            // The label lists depend on the new range, so they are rebuilt every time the indices
            // change.
            UpdateAvailableLabels();
        }

        //----------------------------------------------
        //   UpdateAvailablLabels
        //----------------------------------------------
        // Update Available label list  from loaded measure file
        // to measure between StartIndex and StopIndex
        //----------------------------------------------
        private void UpdateAvailableLabels()
        {
            // Both lists are rebuilt: m_lstFullAvailableLabels keeps every distinct label in
            // range, and m_lstAvailableLabels keeps those not yet chosen.
            m_lstAvailableLabels.Items.Clear();
            m_lstFullAvailableLabels.Items.Clear();
            // Reads each measure in the inclusive range once; for a large range this walks the
            // archive measure by measure.
            for (long i = StartIndex; i <= StopIndex; i++)
            {
                St_Measure Measure = m_MeasureFile[i];
                bool Found = false;
                // Linear duplicate check against the list built so far, so each distinct label is
                // added once to both lists.
                foreach (string Lab in m_lstAvailableLabels.Items)
                {
                    if (Measure.Label == Lab)
                    {
                        Found = true;
                        break;
                    }
                }
                if (!Found)
                {
                    m_lstAvailableLabels.Items.Add(Measure.Label);
                    m_lstFullAvailableLabels.Items.Add(Measure.Label);
                }
            }

            // Remove already selected labels
            List<Object> Selected = new List<Object>();
            // Keeps only previously selected labels that still occur in the new range; selected
            // labels outside it are dropped.
            foreach (Object Label1 in m_lstSelectedLabels.Items)
            {
                foreach (Object Label2 in m_lstFullAvailableLabels.Items)
                {
                    if (Object.Equals(Label2, Label1))
                    {
                        Selected.Add(Label2);
                    }
                }
            }
            // The selected list is rebuilt from the survivors, and each one is removed from the
            // available list so a label sits in only one of the two.
            m_lstSelectedLabels.Items.Clear();
            foreach(Object obj in Selected) { m_lstSelectedLabels.Items.Add(obj); m_lstAvailableLabels.Items.Remove(obj); }
        }
        

        //-------------------------------------------------
        //      ConnectionChangedMethod
        //-------------------------------------------------
        // This method is call by PC connection form whenever
        //  a connection to instrument or deconnection had change
        //-------------------------------------------------

        public void ConnectionChanged(bool Connected)
        {
            // GSNB replies carry fields separated by semicolons and end with a line feed, hence
            // both separators.
            string CT7Response;
            char[] Separators = { ';', (char)0x0a };

            // The read button and the shortcut group only make sense while an instrument is
            // connected.
            m_GetCT7Measure.Visible = Connected;
            if (Connected)
            {
                // On failure the method returns early, leaving the shortcut group and count fields
                // as they were.
                if (!Console.CT7SendReceive(true, "GSNB\n", out CT7Response))
                {
                    MessageBox.Show(Console.ResMan().GetString("SNReadError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The first four characters echo the command name; after them, field 0 is the
                // serial number and field 1 the stored measure count.
                string[] Fields = CT7Response.Substring(4).Split(Separators);
                m_CT7SerialNumberTb.Text = Fields[0];
                m_CT7SerialNumberTb.Refresh();
                m_CT7MeasureNumberTb.Text = Fields[1];
                // Convert.ToInt32 throws if the count field is not numeric.
                m_CT7MeasureNumber = Convert.ToInt32(Fields[1]);
                
            }
            else
            {
                m_CT7SerialNumberTb.Text = Console.ResMan().GetString("NotAvailable");
            }
             
            // On disconnect the serial box keeps the not-available text while the count box and
            // its label are hidden.
            m_DataPanelShortcutsGrp.Visible = Connected;
            m_CT7MeasureNumberTb.Visible = Connected;
            m_CT7ResultsInMemorylabel.Visible = Connected;

        }

        //---------------------------------------------
        //      m_ProcessWrongDateFormat
        //---------------------------------------------
        // try to decode wrong date formats returned by some version of
        //  CT7 8051AH firmware
        //----------------------------------------------

        private string m_ProcessWrongDateFormat(string datestring)
        {
            // Rebuilds a 19-character yyyy-MM-dd HH:mm:ss string by carrying overflowing fields
            // upwards; any other length gets a fixed fallback date.
            string sd, sm, sy, sh, sxm, ss;
            char[] Separators = { ' ', '-', ':', '\\', (char)0x0a };
            int[] DayCount = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
            string CorrectDateTime;
            string[] DayMonth = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

            // Only the exact 19-character layout is split; e.g. "2012-03-05 10:75:30" becomes
            // year, month, day, 10, 75, 30.
            if (datestring.Length == 19)
            {
                // The separators cover dashes, the space and colons, so the six numeric parts land
                // at indices 0 to 5 in year-to-second order.
                string[] temporary = datestring.Split(Separators);
                sy = temporary[0];
                sm = temporary[1];
                sd = temporary[2];
                sh = temporary[3];
                sxm = temporary[4];
                ss = temporary[5];
                int s = Convert.ToInt16(ss);
                int xm = Convert.ToInt16(sxm);
                int h = Convert.ToInt16(sh);
                int d = Convert.ToInt16(sd);
                int m = Convert.ToInt16(sm);
                int y = Convert.ToInt16(sy);
                // Seconds carry into minutes, minutes into hours and hours into days. In the
                // example, 75 minutes give 11 hours 15 minutes, yielding "2012-03-05 11:15:30".
                if (s > 59)
                {
                    xm = xm + s / 60;
                    s = s % 60;
                }
                if (xm > 59)
                {
                    h = h + xm / 60;
                    xm = xm % 60;
                }
                if (h > 23)
                {
                    d = d + h / 24;
                    h = h % 24;
                }
                // A month above 12 carries whole years; e.g. month 14 becomes year+1 and month 2.
                if (m > 12)
                {
                    y = y + m / (12);
                    m = m % (12);
                }
                // Day overflow is measured against the DayCount entry at index m and carried into
                // the month. The month and day carries are repeated three times so a carry that
                // pushes the other field over can still be resolved.
                if (d > DayCount[m])
                {
                    m = m + d / DayCount[m];
                    d = d % DayCount[m];
                }

                if (m > 12)
                {
                    y = y + m / (12);
                    m = m % (12);
                }

                if (d > DayCount[m])
                {
                    m = m + d / DayCount[m];
                    d = d % DayCount[m];
                }

                if (m > 12)
                {
                    y = y + m / (12);
                    m = m % (12);
                }
                if (d > DayCount[m])
                {
                    m = m + d / DayCount[m];
                    d = d % DayCount[m];
                }

                // Zero-padded output matches the layout DateTime.Parse accepted from well-formed
                // replies.
                CorrectDateTime = y.ToString("0000") + '-' + m.ToString("00") + '-' + d.ToString("00") +
                              ' ' + h.ToString("00") + ':' + xm.ToString("00") + ':' + s.ToString("00");
            }
            else
                CorrectDateTime = "2010-01-01 01:01:01";

            return CorrectDateTime;
        }

        ///--------------------------------------------------
        //      GetCT7Measure_Click()
        //--------------------------------------------------
        // Answers to button "Read Measure from instrument
        // Updates Serial number; verifies if Measure serial number not already 
        // Stored in archive file; gets measure and update datagridview
        //--------------------------------------------------
        private void GetCT7Measure_Click(object sender, EventArgs e)
        {
            // Same read sequence as m_GetCT7Measure_Click further down.
            string ct7Response;
            DateTime Dt;
            char[] Separators = { ';', (char)0x0a };

            // The grid and list are emptied first, so an early return leaves nothing from a
            // previous read or view.
            m_dgvMeasures.Rows.Clear();
            m_dgvMeasures.Refresh();
            m_MeasureList.Clear();

            // Re-reads the serial number so the archive ownership check below uses the connected
            // instrument's current value.
            if (!Console.CT7SendReceive(true, "GSNB\n", out ct7Response))
            {
                MessageBox.Show(Console.ResMan().GetString("SNReadError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Same layout as in ConnectionChanged: serial at field 0 and measure count at field 1.
            string[] Fields = ct7Response.Substring(4).Split(Separators);
            m_CT7SerialNumberTb.Text = Fields[0];
            m_CT7SerialNumberTb.Refresh();
            m_CT7MeasureNumberTb.Text = Fields[1];
            m_CT7MeasureNumber = Convert.ToInt32(Fields[1]);

            // Above 4000 stored measures the count box is turned red and a warning is shown, but
            // the read still goes on.
            if (m_CT7MeasureNumber > 4000)
            {
                m_CT7MeasureNumberTb.BackColor = Color.Red;
                MessageBox.Show(Console.ResMan().GetString("Measure4000"),
                                Console.ResMan().GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }  	
            // An archive that already holds measures from a different serial number is refused; an
            // empty archive accepts any instrument.
            if (m_MeasureFile.Status == CT7MeasureFile.CT7MeasureFileStatus.OK
                && (m_MeasureFile.Header.CT7SerialNumber != m_CT7SerialNumberTb.Text)
                && m_MeasureFile.Header.MeasureNumber != 0)
            {
                MessageBox.Show(Console.ResMan().GetString("BadArchive")
                    , Console.ResMan().GetString("Error")
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error);
                return;
            }
            // GLMS returns the first measure record, or GLMSKO when the instrument has none.
            if (!Console.CT7SendReceive(true, "GLMS\n", out ct7Response))
            {
                MessageBox.Show(Console.ResMan().GetString("TimeoutGetMeasure"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (ct7Response == "GLMSKO\n")
            {
                MessageBox.Show(Console.ResMan().GetString("CT7NoData"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Any reply not starting with the GLMS echo is treated as a protocol error.
            if (ct7Response.Substring(0, 4) != "GLMS")
            {
                MessageBox.Show(Console.ResMan().GetString("ProtocolError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Each pass hands the current reply to AddMeasure and then asks for the next record
            // with GPMS. The loop ends on GPMSKO, when AddMeasure reaches an already archived
            // serial, or on an error.
            m_EndOfMeasures = false;
            bool bFirst = true;
            while (!m_EndOfMeasures)
            {
                // A false return means the record is already in the archive, so the remaining
                // older records are not requested.
                if (!AddMeasure(ct7Response, bFirst))
                    break;
                bFirst = false;
                // Next fragment
                if (!Console.CT7SendReceive(true, "GPMS\n", out ct7Response))
                {
                    m_ProgressBar.Visible = false;
                    MessageBox.Show(Console.ResMan().GetString("ProtocolError"),
                                    Console.ResMan().GetString("Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The GPMSKO reply is never parsed: the flag stops the loop before the next
                // AddMeasure call, and it still passes the GPMS prefix check below.
                if (ct7Response == "GPMSKO\n")
                    m_EndOfMeasures = true;
                
                // Error returns inside the loop leave the list partly filled and the grid empty.
                if (ct7Response.Substring(0, 4) != "GPMS")
                {
                    MessageBox.Show(Console.ResMan().GetString("TimeoutGetMeasure"),
                                    Console.ResMan().GetString("Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // The progress bar is made visible by AddMeasure on the first record.
            m_ProgressBar.Visible = false;

            //Update datagrid
            int lastindex = -1;
            // Defaults of -1 and 0 let every measure through when no archive is open.
            int measurenumber = 0;
            if (m_MeasureFile.Status == CT7MeasureFile.CT7MeasureFileStatus.OK)
            {
                St_MeasureFileHeader Header = m_MeasureFile.Header;
                lastindex = Header.LastIndex;
                measurenumber = Header.MeasureNumber;
            }
            foreach (St_Measure Measure in m_MeasureList)
            {
                // Repeats AddMeasure's test, so only measures newer than the archive's last serial
                // reach the grid.
                if(Measure.Serial <= lastindex && measurenumber != 0)
                    continue;

                int rowIndex = m_dgvMeasures.Rows.Add();
                DataGridViewRow row = m_dgvMeasures.Rows[rowIndex];
                row.Cells["AbsoluteIndex"].Value = Measure.Serial.ToString("00000000");
                Dt = new DateTime(Measure.TimeStamp);
                row.Cells["TimeDate"].Value = Dt.ToString("yyyy-MM-dd HH:mm:ss");
                row.Cells["ID"].Value = Measure.ID.ToString("00");
                row.Cells["NameCfg"].Value = Measure.Label;
                row.Cells["Temp"].Value = Measure.Temperature.ToString();
                row.Cells["RX0"].Value = Measure.Rx0.ToString();
                row.Cells["RX1"].Value = Measure.Rx1.ToString();
                row.Cells["RX2"].Value = Measure.Rx2.ToString();
                row.Cells["RX3"].Value = Measure.Rx3.ToString();
                row.Cells["RX4"].Value = Measure.Rx4.ToString();
                row.Cells["RX5"].Value = Measure.Rx5.ToString();
                row.Cells["RX6"].Value = Measure.Rx6.ToString();
                row.Cells["SX0"].Value = Measure.Sx0.ToString();
                row.Cells["SX1"].Value = Measure.Sx1.ToString();
                row.Cells["SX2"].Value = Measure.Sx2.ToString();
                row.Cells["SX3"].Value = Measure.Sx3.ToString();
                row.Cells["SX4"].Value = Measure.Sx4.ToString();
                row.Cells["SX5"].Value = Measure.Sx5.ToString();
                row.Cells["SX6"].Value = Measure.Sx6.ToString();

            }
            // An empty grid means nothing newer than the archive was found; otherwise the Archive
            // button is offered.
            if (m_dgvMeasures.RowCount == 0)
            {
                MessageBox.Show(Console.ResMan().GetString("NoNewMeasure"));
            }
            else
            {
                ArchiveMeasure.Visible = true;
            }
            m_ExportBtn.Visible = false;

        }

        //------------------------------------------
        //  AddMeasure()
        //------------------------------------------
        // Add a measure from a string readed in GetCT7Measure
        // First is the response of first measure command
        // *First reds last measure absolute index (only at first index)
        // *Then reds measure from equipement
        // *Stop if un-initialised or older data in archive file
        //-------------------------------------------

        private bool AddMeasure(string Message, bool First)
        {
            // Measure records use semicolons only; the trailing line feed stays on the last field,
            // which Convert.ToSingle tolerates as white space.
            char[] Separators = { ';'};
            
            St_Measure Measure = new St_Measure();
            // Numbers arrive with a dot as decimal separator, so they are parsed with en-US rules
            // whatever the user's culture is.
            IFormatProvider ifp = CultureInfo.CreateSpecificCulture("en-US");
  
            // Field layout after the 4-character echo: 0 serial, 1 date-time, 2 ID, 3 label, 4
            // temperature, 5 to 11 R values, 12 to 18 D values.
            string[] Fields = Message.Substring(4).Split(Separators);
            Measure.Serial = Convert.ToInt32(Fields[0]);

            // Only the first record sets up progress, since its serial tells how many records are
            // newer than the archive.
            if (First)
            {
                // E.g. first serial 150 and archive LastIndex 100 give 50 measures to read; with
                // no open archive all 150 count.
                MeasureToRead = Measure.Serial;
                if (m_MeasureFile.Status == CT7MeasureFile.CT7MeasureFileStatus.OK)
                    MeasureToRead -= m_MeasureFile.Header.LastIndex;
                // A negative count means the instrument's serial is below the archive's last one;
                // after the message the count is forced to 0.
                if (MeasureToRead < 0)
                {
                    MessageBox.Show("Measure absolute index corrupted or intialized\nCan not add any data to old Archive file.\nChange Archive file name and try again ", "Absolute index corrupted", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    MeasureToRead = 0;
                }
                MeasureRead = 0;
                m_ProgressBar.Minimum = 0;
                // Two extra steps keep the bar's maximum above the number of accepted records; 50
                // expected gives a maximum of 52.
                m_ProgressBar.Maximum = MeasureToRead + 2;
                m_ProgressBar.Visible = true;
            }
            // A record is accepted when no archive is open, when the archive is empty, or when its
            // serial is newer than the last archived one.
            if (m_MeasureFile.Status != CT7MeasureFile.CT7MeasureFileStatus.OK
                || Measure.Serial > m_MeasureFile.Header.LastIndex
                || m_MeasureFile.Header.MeasureNumber == 0)
            {
                // The counter advances before the date is parsed, so skipped bad-date records
                // still move the progress bar.
                MeasureRead++;
                m_ProgressBar.Value = MeasureRead;
                m_ProgressBar.Refresh();
                DateTime MeasureDateTime;
                try
                {
                    // Parsed with the current culture; a FormatException leads into the handling
                    // chosen by the date-error flags.
                    MeasureDateTime = DateTime.Parse(Fields[1]);
                }
                catch (FormatException)
                {
                    // Counts every bad date, including those handled silently once the messages
                    // are turned off.
                    DateFormatErrCount++;
                    if (DateFormatErrShowMsg)
                    {
                        // Yes selects skip mode and then asks whether to keep showing the message;
                        // No leads to the auto-correction question.
                        DialogResult msgrslt = MessageBox.Show("Unable to convert date:"+Fields[1]+"\n Erronous results may be skipped or corrected.\nSkip next errors? ", "Data Format error", MessageBoxButtons.YesNo);

                        // With No then Yes, later bad dates are corrected silently; with No then
                        // No, this date is still corrected and the question comes back at the next
                        // error.
                        if (msgrslt == DialogResult.No)
                        {
                            DateFormatErrSkipAuto = false;
                            msgrslt = MessageBox.Show("Correct next date format errors automaticaly?\nIf NO, this message will be displayed at next error.", "Data Format error", MessageBoxButtons.YesNo);
                            if (msgrslt == DialogResult.Yes)
                            {
                                DateFormatErrCorrectAuto = true;
                                DateFormatErrShowMsg = false; // stop displaying Date FormatMessage
                            }
                            else
                            {
                                DateFormatErrShowMsg = true; //Yes display Date FormatError message.
                                DateFormatErrSkipAuto = false;
                                DateFormatErrCorrectAuto = false;
                            }
                        }
                        else // if user wants to skip error display `Date format error` message box next time
                        {
                            // Skip mode stays on; answering No to showing the message again makes
                            // later bad records vanish without any prompt.
                            DateFormatErrSkipAuto = true;
                            msgrslt = MessageBox.Show("Show this message again?", "Data Format error", MessageBoxButtons.YesNo);
                            if (msgrslt == DialogResult.Yes) DateFormatErrShowMsg = true;
                            else
                            {
                                DateFormatErrShowMsg = false; //No : DO not display Data Format error MessageBox
                            }
                        }
                    }

                   
                    // Returning true drops this record but keeps the read loop going.
                    if (DateFormatErrSkipAuto)
                        return(true);
                        // skip measures having bad date format
                    else //Date conversion correction
                    {
                        // The corrected text is parsed again; if it still fails, a fixed date is
                        // used so the record is kept.
                        Fields[1] = m_ProcessWrongDateFormat(Fields[1]);
                        try
                        {
                            MeasureDateTime = DateTime.Parse(Fields[1]);
                        }
                        catch (FormatException)
                        {
                            MeasureDateTime = DateTime.Parse("2010-01-02 01:01:01");
                        }
                    }
                }
                // Stored as ticks, the unit UpdateStartStopIndex and the display code expect.
                Measure.TimeStamp = MeasureDateTime.Ticks;

                ifp = CultureInfo.CreateSpecificCulture("en-US");
                // Label and ID are taken as text and byte; Convert.ToByte throws for IDs outside 0
                // to 255.
                Measure.Label = Fields[3];
                Measure.ID = Convert.ToByte(Fields[2]);
                // Temperature and the fourteen channel values use the en-US provider so a dot
                // decimal is read the same way in any locale.
                Measure.Temperature = Convert.ToSingle(Fields[4], ifp);
                Measure.Rx0 = Convert.ToSingle(Fields[5], ifp);
                Measure.Rx1 = Convert.ToSingle(Fields[6], ifp);
                Measure.Rx2 = Convert.ToSingle(Fields[7], ifp);
                Measure.Rx3 = Convert.ToSingle(Fields[8], ifp);
                Measure.Rx4 = Convert.ToSingle(Fields[9], ifp);
                Measure.Rx5 = Convert.ToSingle(Fields[10], ifp);
                Measure.Rx6 = Convert.ToSingle(Fields[11], ifp);
                Measure.Sx0 = Convert.ToSingle(Fields[12], ifp);
                Measure.Sx1 = Convert.ToSingle(Fields[13], ifp);
                Measure.Sx2 = Convert.ToSingle(Fields[14], ifp);
                Measure.Sx3 = Convert.ToSingle(Fields[15], ifp);
                Measure.Sx4 = Convert.ToSingle(Fields[16], ifp);
                Measure.Sx5 = Convert.ToSingle(Fields[17], ifp);
                Measure.Sx6 = Convert.ToSingle(Fields[18], ifp);
                // Inserting at the front reverses the reply order, so the list runs from the last
                // reply to the first; ArchiveMeasure_Click appends in list order.
                m_MeasureList.Insert(0, Measure);
                return (true);
            }
            else // Encountered date is oldder then date of last archived measure
            {		// that is why measure are not added to Messure List
                // Returning false makes the caller stop requesting records.
                return (false);
            }

        }

        //-------------------------------
        // DataPanel_VisibleChanged()
        //-------------------------------
        
        private void DataPanel_VisibleChanged(object sender, EventArgs e)
        {
            // Header texts depend on Console.ChannelNames, so they are refreshed each time the
            // panel becomes visible.
            if (Visible)
            {
                UpdatePanel();
                // Moves the splitter by the archive label's offset from 15 pixels; a label at Y=40
                // moves it down 25 pixels on each call.
                splitContainer1.SplitterDistance += m_FichierArchiveLbl.Location.Y - 15;
            }
        }

        //------------------------------
        // UpdatePanel()
        // ----------------------------
        // Because desktop application is generic, Column Header need to be changed at startup
        //------------------------------------

        public void UpdatePanel()
        {
            // Columns 5 to 11 are RX0 to RX6 and columns 12 to 18 are SX0 to SX6 in the designer's
            // order; this needs at least seven channel names.
            for (int i = 0; i < 7; i++)
            {
                m_dgvMeasures.Columns[5 + i].HeaderText = "R " + Console.ChannelNames[i];
                m_dgvMeasures.Columns[12 + i].HeaderText = "D " + Console.ChannelNames[i];
            }
        }

        /// <summary>
        /// Same erase sequence as ClearCT7Measures_Click further down.
        /// </summary>
        private void ClearCT7Measure_Click(object sender, EventArgs e)
        {
            string MessageRead;
            // Erasing instrument memory cannot be undone from here, so the user must confirm with
            // OK.
            DialogResult Msgrslt = MessageBox.Show(Console.ResMan().GetString("MeasureEraseConfirm"), "Confirmation", MessageBoxButtons.OKCancel);
            if (Msgrslt == DialogResult.OK)
            {
                if (!Console.CT7SendReceive(true, "CLMS\n", out MessageRead))
                {
                    MessageBox.Show(Console.ResMan().GetString("TimeoutEraseMeasure"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Only the exact CLMSOK reply, line feed included, counts as success.
                if (MessageRead != "CLMSOK\n")
                {
                    MessageBox.Show(Console.ResMan().GetString("ProtocolError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // Hidden after a successful erase; ArchiveMeasure_Click shows it again after the
                // next archive.
                ClearCT7Measures.Visible = false;
            }
            else
            {
                return;
            }
        }

        //-----------------------------------------------
        //  ArchiveMeasure_Click()
        //-----------------------------------------------
        // Answers to button "Add measure to Archive" in DataPanel
        // Add reded measures to currently openned archive file
        // removes Archive measure from datagridview (and Measure list)
        //-----------------------------------------------

        private void ArchiveMeasure_Click(object sender, EventArgs e)
        {
            // Opens the archive with false, meaning no file-selection dialog, only when it was
            // never opened; if that open fails nothing is written.
            if ((m_MeasureFile.Status == CT7MeasureFile.CT7MeasureFileStatus.NOT_INITIALISED)
                && !m_MeasureFile.Open(false))
                return;
            int LastSerial = m_MeasureFile.Header.LastIndex;
            St_MeasureFileHeader Header = m_MeasureFile.Header;
           
            // Boucle sur toutes les mesures à archiver
            foreach (St_Measure Measure in m_MeasureList)
            {
                // Saves measure at end of existing measures in archive
                m_MeasureFile[Header.MeasureNumber] = Measure;
                // Each measure is written at the current count and the count is then raised, so
                // the list is appended after the existing measures in list order.
                Header.MeasureNumber++;
                // The first measure in an empty archive fixes its owner serial number and its
                // first index and time, which later reads are checked against.
                if (Header.MeasureNumber == 1)
                {
                    Header.CT7SerialNumber = m_CT7SerialNumberTb.Text;
                    m_FichierArchiveLbl.Text = Console.ResMan().GetString("ArchiveFile") + Header.CT7SerialNumber;
                    Header.FirstIndex = Measure.Serial;
                    Header.FirstDateTime = Measure.TimeStamp;
                }
                // Last index and time follow each written measure, so they end at the list's final
                // element; the next read starts after that serial.
                Header.LastIndex = Measure.Serial;
                Header.LastDateTime = Measure.TimeStamp;
            }
            // The updated header is assigned back through the Header property so the new counts
            // and bounds reach the archive object.
            m_MeasureFile.Header = Header;

            m_ArchiveFileNameTb.Text = m_MeasureFile.MeasureFileName;
            m_ArchiveFileNameTb.Refresh();

            // Hiding Archive prevents the same list from being appended twice; offering Clear next
            // means instrument memory is erased only after archiving.
            ArchiveMeasure.Visible = false;
            ClearCT7Measures.Visible = true;
            // Reloads the date bounds and labels so the new measures can be browsed at once.
            SetupMeasureInfo();
            View.Focus();
        }

        //--------------------------------------------
        //  m_dgvMeasures_RowsRemoved()
        //--------------------------------------------
        // Measure list item that are removed in dattagridview mus be also romoved
        // in M_measureList (same order)
        //--------------------------------------------

        private void m_dgvMeasures_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // Removes the same range from the list so list positions keep matching grid rows.
            m_MeasureList.RemoveRange(e.RowIndex, e.RowCount);
            // With nothing left to archive, the Archive button is hidden.
            if (m_MeasureList.Count == 0)
            {
                ArchiveMeasure.Visible = false;
            }
        }



        //-------------------------------------------
        //  View_Click()
        //-------------------------------------------
        // Get measure from archive and display in datagridview
        //-------------------------------------------

        private void View_Click(object sender, EventArgs e)
        {
            // The grid is cleared before the open check, so a failed open leaves it empty.
            m_dgvMeasures.Rows.Clear();

            // Opens without a file dialog and without creating a file when the archive is not in
            // the OK state.
            if (m_MeasureFile.Status != CT7MeasureFile.CT7MeasureFileStatus.OK
                && !m_MeasureFile.Open(false)) // do not create empty file
            {
                MessageBox.Show(Console.ResMan().GetString("ArchiveFileError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The list is reused to hold the archive measures being viewed, which
            // m_ExportBtn_Click then writes.
            m_MeasureList.Clear();
            // The notice box stays visible while the grid is filled and is hidden again at the
            // end.
            m_LongOperationTextBox1.Visible = true;
            m_LongOperationTextBox1.Refresh();
            // Boucle sur tous les fichers de notre archive
            for (long MeasureInd = StartIndex; MeasureInd <= StopIndex; MeasureInd++)
            {
                // Each measure in the inclusive index range is kept only if its label appears in
                // the selected list, so an empty selection shows nothing.
                St_Measure Measure = m_MeasureFile[MeasureInd];
                for (int i = 0; i < m_lstSelectedLabels.Items.Count; i++)
                {
                    if (m_lstSelectedLabels.Items[i].ToString() == Measure.Label)
                    {
                        m_MeasureList.Add(Measure);
                        break;
                    }
                }
            }
                
            // Two extra steps, as in AddMeasure, keep the bar's maximum above the row count.
            m_ProgressBar.Minimum = 0;
            m_ProgressBar.Maximum = m_MeasureList.Count + 2;
            m_ProgressBar.Visible = true;
            int j = 0;
            foreach (St_Measure Measure in m_MeasureList)
            {
                j++;
                m_ProgressBar.Value = j;
                m_ProgressBar.Refresh();

                DateTime Dt = new DateTime(Measure.TimeStamp);
                int RowIndex = m_dgvMeasures.Rows.Add();
                DataGridViewRow Row = m_dgvMeasures.Rows[RowIndex];
                // Cells are filled by position; indices 0 to 18 follow the designer's column
                // order, AbsoluteIndex through SX6.
                Row.Cells[0].Value = Measure.Serial.ToString("00000000");
                Row.Cells[1].Value = Dt.ToString("yyyy-MM-dd HH:mm:ss");
                Row.Cells[2].Value = Measure.ID.ToString("00");
                Row.Cells[3].Value = Measure.Label;
                Row.Cells[4].Value = Measure.Temperature.ToString();
                Row.Cells[5].Value = Measure.Rx0.ToString();
                Row.Cells[6].Value = Measure.Rx1.ToString();
                Row.Cells[7].Value = Measure.Rx2.ToString();
                Row.Cells[8].Value = Measure.Rx3.ToString();
                Row.Cells[9].Value = Measure.Rx4.ToString();
                Row.Cells[10].Value = Measure.Rx5.ToString();
                Row.Cells[11].Value = Measure.Rx6.ToString();
                Row.Cells[12].Value = Measure.Sx0.ToString();
                Row.Cells[13].Value = Measure.Sx1.ToString();
                Row.Cells[14].Value = Measure.Sx2.ToString();
                Row.Cells[15].Value = Measure.Sx3.ToString();
                Row.Cells[16].Value = Measure.Sx4.ToString();
                Row.Cells[17].Value = Measure.Sx5.ToString();
                Row.Cells[18].Value = Measure.Sx6.ToString();
            }
            m_ProgressBar.Visible = false;
            m_LongOperationTextBox1.Visible = false;
            // Export is offered only when at least one measure was loaded.
            m_ExportBtn.Visible = (m_MeasureList.Count > 0);
        }

        //--------------------------------
        //  Available Labels Methods
        //--------------------------------

        private void m_SelectAllBtn_Click(object sender, EventArgs e)
        {
            // Highlights every entry of the full label list; it does not move labels between the
            // available and selected lists.
            int i = 0;
            int j = 0;
            // Counts the items by enumerating them, then selects each index in turn.
            foreach (object obj in m_lstFullAvailableLabels.Items) j++;
            for (i = 0; i < j; i++)
            {
                m_lstFullAvailableLabels.SetSelected(i, true);
            }
            m_lstFullAvailableLabels.Refresh();
        }

        private void m_ClrSelectionBtn_Click(object sender, EventArgs e)
        {
            // Only the highlight in the full list is cleared; the selected list is untouched.
            m_lstFullAvailableLabels.ClearSelected();
            m_lstFullAvailableLabels.Refresh();
        }

        /// <summary>
        /// Moves labels highlighted in the full list into the selected list, but only those still
        /// in the available list, so an already selected label is never added twice.
        /// </summary>
        private void m_btnSelect_Click(object sender, EventArgs e)
        {
            List<Object> Selected = new List<Object>();
            List<Object> NotSelected = new List<Object>();
            foreach (Object Label1 in m_lstFullAvailableLabels.SelectedItems)
            {
                foreach (Object Label2 in m_lstAvailableLabels.Items)
                {
                    if (Object.Equals(Label2, Label1))
                    {
                        m_lstSelectedLabels.Items.Add(Label2);
                        Selected.Add(Label2);
                    }
                }
            }
            // Removal waits until the enumeration ends, because changing a list while iterating
            // over it would break the loop.
            foreach (Object obj in Selected) m_lstAvailableLabels.Items.Remove(obj);
        }

        /// <summary>
        /// Moves every label in range to the selected list and empties the available list.
        /// </summary>
        private void m_btnSelectAll_Click(object sender, EventArgs e)
        {
            List<Object> Selected = new List<Object>();
            m_lstSelectedLabels.Items.Clear();
            m_lstAvailableLabels.Items.Clear();
            foreach (Object Label2 in m_lstFullAvailableLabels.Items)
            {
                m_lstSelectedLabels.Items.Add(Label2);
            }
        }

        /// <summary>
        /// Puts every label in range back into the available list and empties the selected list.
        /// </summary>
        private void m_btnDeselectAll_Click(object sender, EventArgs e)
        {
            List<Object> Selected = new List<Object>();
            m_lstSelectedLabels.Items.Clear();
            m_lstAvailableLabels.Items.Clear();
            foreach (Object Label2 in m_lstFullAvailableLabels.Items)
            {
                m_lstAvailableLabels.Items.Add(Label2);
            }
        }

        /// <summary>
        /// Moves labels highlighted in the selected list back to the available list.
        /// </summary>
        private void m_btnDeselect_Click(object sender, EventArgs e)
        {
            List<Object> Selected = new List<Object>();
            foreach (Object Label1 in m_lstSelectedLabels.SelectedItems)
            {
                m_lstAvailableLabels.Items.Add(Label1);
                Selected.Add(Label1);
            }
            // Done after the loop, since SelectedItems changes as items are removed.
            foreach (Object o in Selected) m_lstSelectedLabels.Items.Remove(o);
        }


        //------------------------------------------
        //  Assorted Methods
        //------------------------------------------


        private void DataPanel_Paint(object sender, PaintEventArgs e)
        {
            // Same splitter shift as in DataPanel_VisibleChanged, applied on each call.
            splitContainer1.SplitterDistance += m_FichierArchiveLbl.Location.Y - 15;
        }

        private void m_ExportBtn_Click(object sender, EventArgs e)
        {
            // Nothing to export leaves the dialog unopened.
            if (m_MeasureList.Count == 0)
            {
                return;
            }
            string LabelFields;
            DateTime DateTimeField;

            // The dialog opens on the last export's file name and folder.
            string FileName = Path.GetFileName(m_LastExportedMesureFileName);
            m_ExportFileDialog.FileName = FileName;
            m_ExportFileDialog.Filter = "(*.csv)|*.csv";
            m_ExportFileDialog.InitialDirectory = m_LastExportedMesureFileDirectory;
            // Any result other than Cancel goes on to write the file.
            DialogResult Result = m_ExportFileDialog.ShowDialog();

            if (Result == DialogResult.Cancel)
            {
                return;
            }
            // The chosen path is remembered in the fields and in HKEY_CURRENT_USER\SOFTWARE\CT7
            // for the next export and the next start-up.
            m_LastExportedMesureFileName = m_ExportFileDialog.FileName;
            m_LastExportedMesureFileDirectory = Path.GetDirectoryName(m_LastExportedMesureFileName);
            FileName = Path.GetFileName(m_LastExportedMesureFileName);

            //open registry for writing
            Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExportFileName", m_LastExportedMesureFileName);
            Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExportDirectory", m_LastExportedMesureFileDirectory);
            

            //open file stream and write header
            StreamWriter sw = new StreamWriter(m_LastExportedMesureFileName, false);	// overwrite
    
            // Columns are tab-separated; the header uses the same R and D channel names as the
            // grid headers.
            sw.Write("Index\tDate Time\tID\tName\tTemperature\t" +
                    "R " + Console.ChannelNames[0] + "\t" +
                    "R " + Console.ChannelNames[1] + "\t" +
                    "R " + Console.ChannelNames[2] + "\t" +
                    "R " + Console.ChannelNames[3] + "\t" +
                    "R " + Console.ChannelNames[4] + "\t" +
                    "R " + Console.ChannelNames[5] + "\t" +
                    "R " + Console.ChannelNames[6] + "\t" +
                    "D " + Console.ChannelNames[0] + "\t" +
                    "D " + Console.ChannelNames[1] + "\t" +
                    "D " + Console.ChannelNames[2] + "\t" +
                    "D " + Console.ChannelNames[3] + "\t" +
                    "D " + Console.ChannelNames[4] + "\t" +
                    "D " + Console.ChannelNames[5] + "\t" +
                    "D " + Console.ChannelNames[6] + "\n");

            // Writes m_MeasureList in order, so the file holds whatever the last read or view
            // loaded.
            foreach (St_Measure Measure in m_MeasureList)
            {
                DateTimeField = new DateTime(Measure.TimeStamp);
                // The serial is zero-padded to 8 digits, and numbers use the current culture's
                // default formatting.
                LabelFields = Measure.Serial.ToString("00000000") + '\t' +
                              DateTimeField.ToString("yyyy-MM-dd HH:mm:ss") + '\t' +
                              Measure.ID.ToString("00") + '\t' +
                              Measure.Label + '\t' +
                              Measure.Temperature.ToString() + '\t' +
                              Measure.Rx0.ToString() + '\t' +
                              Measure.Rx1.ToString() + '\t' +
                              Measure.Rx2.ToString() + '\t' +
                              Measure.Rx3.ToString() + '\t' +
                              Measure.Rx4.ToString() + '\t' +
                              Measure.Rx5.ToString() + '\t' +
                              Measure.Rx6.ToString() + '\t' +
                              Measure.Sx0.ToString() + '\t' +
                              Measure.Sx1.ToString() + '\t' +
                              Measure.Sx2.ToString() + '\t' +
                              Measure.Sx3.ToString() + '\t' +
                              Measure.Sx4.ToString() + '\t' +
                              Measure.Sx5.ToString() + '\t' +
                              Measure.Sx6.ToString() + '\n';
                sw.Write(LabelFields);
            }

            // Close flushes the buffered rows to disk.
            sw.Close();
            m_ExportBtn.Visible = false;
            // Reloads archive info after the export.
            SetupMeasureInfo();
        }

        private void m_ArchiveFileNameTb_Click(object sender, EventArgs e)
        {
            // Open(true) returns false when the user cancels the file selection, in which case
            // nothing changes.
            if (!m_MeasureFile.Open(true))
                return; // true = user does select Cancel when select file dialog is shown

            // After switching archives, any read measures are dropped from the grid and the
            // Archive button is hidden, so they cannot go into the new file by mistake.
            SetupMeasureInfo();// file name changed: no more used
            m_ArchiveFileNameTb.Text = m_MeasureFile.MeasureFileName;
            ArchiveMeasure.Visible = false;
            m_dgvMeasures.Rows.Clear();
            m_dgvMeasures.Refresh();
        }

        //-------------------------------------------------------
        //  Date Time without time Methods
        //-------------------------------------------------------

        private void m_tbDateTimeStart_ValueChanged_1(object sender, EventArgs e)
        {
            // Ignored until an archive is open, so setting values during start-up does nothing
            // here.
            if (m_MeasureFile.Status == CT7MeasureFile.CT7MeasureFileStatus.OK)
            {
                StartDate = m_tbDateTimeStart.Value;
                // Snaps to midnight; e.g. 2015-06-10 14:30:20 becomes 2015-06-10 00:00:00.
                StartDate = StartDate.AddHours(-1 * StartDate.Hour);
                StartDate = StartDate.AddMinutes(-1 * StartDate.Minute);
                StartDate = StartDate.AddSeconds(-1 * StartDate.Second);
                // Clamps to [FirstDate, StopDate]. If the archive starts at 08:12 on the chosen
                // day, midnight is earlier, so the start becomes FirstDate itself.
                if (StartDate.Ticks < FirstDate.Ticks) StartDate = FirstDate;
                if (StartDate.Ticks > StopDate.Ticks) StartDate = StopDate;
                // Writing the clamped value back raises this handler once more, but the second
                // pass gives the same value and stops there.
                m_tbDateTimeStart.Value = StartDate;
                MeasureGroupBox.Visible = true;
                UpdateStartStopIndex();
                MeasureGroupBox.Refresh();

            }
        }

        private void m_tbDateTimeStop_ValueChanged_1(object sender, EventArgs e)
        {
            // Same pattern as the start handler, but for the end of the chosen day.
            if (m_MeasureFile.Status == CT7MeasureFile.CT7MeasureFileStatus.OK)
            {
                StopDate = m_tbDateTimeStop.Value;
                // Moves to 23:59:59 of the chosen day, so the whole day is included.
                StopDate = StopDate.AddHours(23 - StopDate.Hour);
                StopDate = StopDate.AddMinutes(59 - StopDate.Minute);
                StopDate = StopDate.AddSeconds(59 - StopDate.Second);
                // Clamps to [StartDate, LastDate]; the stop cannot come before the start or after
                // the archive's last measure.
                if (StopDate.Ticks < StartDate.Ticks) StopDate = StartDate;
                if (StopDate.Ticks > LastDate.Ticks) StopDate = LastDate;
                m_tbDateTimeStop.Value = StopDate;
                MeasureGroupBox.Visible = true;
                UpdateStartStopIndex();
                MeasureGroupBox.Refresh();

            }
        }

        /// <summary>
        /// The designer binds these _1 handlers; each forwards with null arguments to the method
        /// that does the work.
        /// </summary>
        private void m_btnSelect_Click_1(object sender, EventArgs e)
        {

            m_btnSelect_Click(null, null);
        }

        private void m_btnSelectAll_Click_1(object sender, EventArgs e)
        {
            m_btnSelectAll_Click(null, null);
        }

        private void m_btnDeselectAll_Click_1(object sender, EventArgs e)
        {
            m_btnDeselectAll_Click(null, null);
        }

        private void m_btnDeselect_Click_1(object sender, EventArgs e)
        {
            m_btnDeselect_Click(null, null);
        }

        private void View_Click_1(object sender, EventArgs e)
        {
            View_Click(null, null);
        }

        private void m_SelectAllBtn_Click_1(object sender, EventArgs e)
        {
            m_SelectAllBtn_Click(null, null);
        }

        private void m_ClrSelectionBtn_Click_1(object sender, EventArgs e)
        {
            m_ClrSelectionBtn_Click(null, null);

        }

        private void m_ExportBtn_Click_1(object sender, EventArgs e)
        {
            m_ExportBtn_Click(null, null);
        }

        /// <summary>
        /// Bound to the read button; runs GSNB, the ownership check, GLMS and a GPMS loop, then
        /// shows only measures newer than the archive.
        /// </summary>
        private void m_GetCT7Measure_Click(object sender, EventArgs e)
        {
            DateTime Dt;
            string ct7Response;
            char[] Separators = { ';', (char)0x0a };

            m_dgvMeasures.Rows.Clear();
            m_dgvMeasures.Refresh();
            m_MeasureList.Clear();

            if (!Console.CT7SendReceive(true, "GSNB\n", out ct7Response))
            {
                MessageBox.Show(Console.ResMan().GetString("SNReadError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string[] Fields = ct7Response.Substring(4).Split(Separators);
            m_CT7SerialNumberTb.Text = Fields[0];
            m_CT7SerialNumberTb.Refresh();
            m_CT7MeasureNumberTb.Text = Fields[1];
            m_CT7MeasureNumber = Convert.ToInt32(Fields[1]);

            // Over 4000 stored measures turns the count box red and warns, without stopping the
            // read.
            if (m_CT7MeasureNumber > 4000)
            {
                m_CT7MeasureNumberTb.BackColor = Color.Red;
                MessageBox.Show(Console.ResMan().GetString("Measure4000"),
                                Console.ResMan().GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if (m_MeasureFile.Status == CT7MeasureFile.CT7MeasureFileStatus.OK
                && (m_MeasureFile.Header.CT7SerialNumber != m_CT7SerialNumberTb.Text)
                && m_MeasureFile.Header.MeasureNumber != 0)
            {
                MessageBox.Show(Console.ResMan().GetString("BadArchive")
                    , Console.ResMan().GetString("Error")
                    , MessageBoxButtons.OK
                    , MessageBoxIcon.Error);
                return;
            }
            if (!Console.CT7SendReceive(true, "GLMS\n", out ct7Response))
            {
                MessageBox.Show(Console.ResMan().GetString("TimeoutGetMeasure"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (ct7Response == "GLMSKO\n")
            {
                MessageBox.Show(Console.ResMan().GetString("CT7NoData"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (ct7Response.Substring(0, 4) != "GLMS")
            {
                MessageBox.Show(Console.ResMan().GetString("ProtocolError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The loop stops on GPMSKO, when AddMeasure meets an archived serial, or on a failed
            // or malformed reply.
            m_EndOfMeasures = false;
            bool bFirst = true;
            while (!m_EndOfMeasures)
            {
                if (!AddMeasure(ct7Response, bFirst))
                    break;
                bFirst = false;
                // Next fragment
                if (!Console.CT7SendReceive(true, "GPMS\n", out ct7Response))
                {
                    m_ProgressBar.Visible = false;
                    MessageBox.Show(Console.ResMan().GetString("ProtocolError"),
                                    Console.ResMan().GetString("Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The GPMSKO reply itself is never handed to AddMeasure, because the loop
                // condition is checked first.
                if (ct7Response == "GPMSKO\n")
                    m_EndOfMeasures = true;

                if (ct7Response.Substring(0, 4) != "GPMS")
                {
                    MessageBox.Show(Console.ResMan().GetString("TimeoutGetMeasure"),
                                    Console.ResMan().GetString("Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            m_ProgressBar.Visible = false;

            //Update datagrid

            int lastindex = -1;
            int measurenumber = 0;
            if (m_MeasureFile.Status == CT7MeasureFile.CT7MeasureFileStatus.OK)
            {
                St_MeasureFileHeader Header = m_MeasureFile.Header;
                lastindex = Header.LastIndex;
                measurenumber = Header.MeasureNumber;
            }
            // Measures at or below the archive's last serial are skipped when the archive holds
            // measures.
            foreach (St_Measure Measure in m_MeasureList)
            {
                if (Measure.Serial <= lastindex && measurenumber != 0)
                    continue;
                int rowIndex = m_dgvMeasures.Rows.Add();
                DataGridViewRow row = m_dgvMeasures.Rows[rowIndex];
                row.Cells["AbsoluteIndex"].Value = Measure.Serial.ToString("00000000");
                Dt = new DateTime(Measure.TimeStamp);
                row.Cells["TimeDate"].Value = Dt.ToString("yyyy-MM-dd HH:mm:ss");
                row.Cells["ID"].Value = Measure.ID.ToString("00");
                row.Cells["NameCfg"].Value = Measure.Label;
                row.Cells["Temp"].Value = Measure.Temperature.ToString();
                row.Cells["RX0"].Value = Measure.Rx0.ToString();
                row.Cells["RX1"].Value = Measure.Rx1.ToString();
                row.Cells["RX2"].Value = Measure.Rx2.ToString();
                row.Cells["RX3"].Value = Measure.Rx3.ToString();
                row.Cells["RX4"].Value = Measure.Rx4.ToString();
                row.Cells["RX5"].Value = Measure.Rx5.ToString();
                row.Cells["RX6"].Value = Measure.Rx6.ToString();
                row.Cells["SX0"].Value = Measure.Sx0.ToString();
                row.Cells["SX1"].Value = Measure.Sx1.ToString();
                row.Cells["SX2"].Value = Measure.Sx2.ToString();
                row.Cells["SX3"].Value = Measure.Sx3.ToString();
                row.Cells["SX4"].Value = Measure.Sx4.ToString();
                row.Cells["SX5"].Value = Measure.Sx5.ToString();
                row.Cells["SX6"].Value = Measure.Sx6.ToString();

            }
            if (m_dgvMeasures.RowCount == 0)
            {
                MessageBox.Show(Console.ResMan().GetString("NoNewMeasure"));
            }
            else
            {
                ArchiveMeasure.Visible = true;
            }
            m_ExportBtn.Visible = false;

        }



        /// <summary>
        /// Bound to the Archive button; forwards to ArchiveMeasure_Click.
        /// </summary>
        private void ArchiveMeasure_Click_1(object sender, EventArgs e)
        {
            ArchiveMeasure_Click(null, null);
        }

        /// <summary>
        /// Bound to the erase button; asks for confirmation, sends CLMS and accepts only the exact
        /// CLMSOK reply.
        /// </summary>
        private void ClearCT7Measures_Click(object sender, EventArgs e)
        {
            string MessageRead;
            DialogResult Msgrslt = MessageBox.Show(Console.ResMan().GetString("MeasureEraseConfirm"), "Confirmation", MessageBoxButtons.OKCancel);
            if (Msgrslt == DialogResult.OK)
            {
                if (!Console.CT7SendReceive(true, "CLMS\n", out MessageRead))
                {
                    MessageBox.Show(Console.ResMan().GetString("TimeoutEraseMeasure"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (MessageRead != "CLMSOK\n")
                {
                    MessageBox.Show(Console.ResMan().GetString("ProtocolError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                ClearCT7Measures.Visible = false;
            }
            else
            {
                return;
            }        }

        /// <summary>
        /// Resets the filter to the whole archive span.
        /// </summary>
        private void m_ViewAllDatesBtn_Click(object sender, EventArgs e)
        {
            // Opens the archive without a dialog; if that fails the current filter stays as it
            // was.
            if (!m_MeasureFile.Open(false)) return; // do not cre

            StartDate = FirstDate;
            StopDate = LastDate;

            // With a single measure, first and last dates are equal, so one second is added to
            // keep the stop after the start.
            if (LastDate <= FirstDate) StopDate = StopDate.AddSeconds(1);
            m_tbDateTimeStart.MinDate = StartDate;
            m_tbDateTimeStop.MaxDate = StopDate;
            m_tbDateTimeStart.MinDate = StartDate;
            m_tbDateTimeStop.MaxDate = StopDate;
            m_tbDateTimeStart.Value = StartDate;
            m_tbDateTimeStop.Value = StopDate;
            // The handlers are called directly because the pickers raise no event when the value
            // does not change, and the indices must still be recomputed.
            m_tbDateTimeStart_ValueChanged_1(null, null);
            m_tbDateTimeStop_ValueChanged_1(null, null);
        }

        /// <summary>
        /// One-click view of everything: full date range, all labels, then the grid.
        /// </summary>
        private void m_ViewAllBtn_Click(object sender, EventArgs e)
        {
            if (!m_MeasureFile.Open(false)) return; // do not cre
            // The order matters: the date step rebuilds the label lists that select-all then
            // moves, and View reads the resulting selection.
            m_ViewAllDatesBtn_Click(null, null);
            m_btnSelectAll_Click_1(null, null);
            View_Click_1(null, null);
        }

        /// <summary>
        /// Empty handler bound to the archive name box.
        /// </summary>
        private void m_ArchiveFileNameTb_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Same as clicking the archive name box, plus an index recompute for the new archive.
        /// </summary>
        private void m_CngFileBtn_Click(object sender, EventArgs e)
        {
            if (!m_MeasureFile.Open(true))
                return; // true = user does select Cancel when select file dialog is shown

            SetupMeasureInfo();// file name changed: no more used
            m_ArchiveFileNameTb.Text = m_MeasureFile.MeasureFileName;
            ArchiveMeasure.Visible = false;
            m_dgvMeasures.Rows.Clear();
            // Recomputes indices and labels from the current dates against the newly opened
            // archive.
            UpdateStartStopIndex();
            m_dgvMeasures.Refresh();
        }

        /// <summary>
        /// Empty handler bound to the Load event.
        /// </summary>
        private void DataPanel_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Each shortcut button forwards a fixed code to Console.CallSubpanelFunction; this one
        /// sends 1.
        /// </summary>
        private void m_CalibrateBtn_Click(object sender, EventArgs e)
        {
            Console.CallSubpanelFunction(1);
        }

        private void m_MirrorCoefBtn_Click(object sender, EventArgs e)
        {
            // The mirror, dust and hardware-parameter buttons all send code 1001.
            Console.CallSubpanelFunction(1001);
        }

        /// <summary>
        /// Same code as the mirror-coefficient button.
        /// </summary>
        private void m_DustCoefBtn_Click(object sender, EventArgs e)
        {
            Console.CallSubpanelFunction(1001);
        }

        private void m_LastCalibBtn_Click(object sender, EventArgs e)
        {
            Console.CallSubpanelFunction(4);
        }

        private void m_AdjustTimeBtn_Click(object sender, EventArgs e)
        {
            Console.CallSubpanelFunction(5);
        }

        private void m_ExtortCfgBtn_Click(object sender, EventArgs e)
        {
            Console.CallSubpanelFunction(6);
        }

        private void m_ImportCfgBtn_Click(object sender, EventArgs e)
        {
            
                // Import sends code 7, export sends 6, last calibration 4 and time adjustment 5.
                Console.CallSubpanelFunction(7);
           
        }

        private void m_HelthCheckBtn_Click(object sender, EventArgs e)
        {
            Console.CallSubpanelFunction(8);
        }

        private void m_HWParamsBtn_Click(object sender, EventArgs e)
        {
            Console.CallSubpanelFunction(1001);
        }

        /// <summary>
        /// Empty handler bound to the measure-count box.
        /// </summary>
        private void m_CT7MeasureNumberTb_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The test-power button sends code 9 and the health-check button code 8.
        /// </summary>
        private void m_TestPowerBtn_Click(object sender, EventArgs e)
        {
            Console.CallSubpanelFunction(9);
        }

        /// <summary>
        /// Empty handler bound to the notice box.
        /// </summary>
        private void m_LongOperationTextBox1_TextChanged(object sender, EventArgs e)
        {

        }
    }
}
