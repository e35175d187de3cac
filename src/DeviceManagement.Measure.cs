/*
 * Most handlers here build a short text command, send it through Console.CT7SendReceive and parse
 * the reply into labels, m_CT7Params, the MeasureDGV grid or files. Continuous measurement starts
 * with PreMeasure. After that, each m_MeasureTimer_Tick calls Measure, which polls "Progress"
 * replies and passes the final line to AddReplyToDataGrid. The tick then adds battery,
 * temperature, humidity and supply values to that row and appends it to the log opened by the log
 * checkbox. Raw read-out fetches 60-sample blocks into RRawData and SRawData, then plots them or
 * saves them as text. The log and raw files share the m_saveFileDialogParams dialog, and LogWriter
 * stays open between ticks until the checkbox is cleared.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Globalization;
using Microsoft.Win32;


namespace CT7
{
    public partial class DeviceManagement : UserControl
    {

        /// <summary>
        /// Opens or closes the measurement log. Clearing the box closes LogWriter. Ticking it needs
        /// a loaded and selected measure configuration, and a file is asked for only while
        /// m_MeasureTimer is stopped; while the timer runs, the box just stays ticked. Every
        /// refusal clears the box again, which raises this handler once more and runs the closing
        /// branch.
        /// </summary>
        private void m_LogToFileChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!m_LogToFileChkBox.Checked) { //not checked
                try
                {
                    // With LogWriter already null, the Close call throws and the catch still
                    // leaves the field null, so clearing the box with no open log ends the same
                    // way.
                    LogWriter.Close(); LogWriter = null;
                }
                catch
                {
                    LogWriter = null;
                }
            }
            else//checked
            {
                if (m_MeasureConfig.MeasureConfigList == null)
                {
                    MessageBox.Show(Console.ResMan().GetString("ConfigNotInitialised"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    m_LogToFileChkBox.Checked = false;
                    return;
                }
                if (!m_MeasureTimer.Enabled)
                {
                    if (m_MeasureConfig.MeasureConfigIndex == -1)
                    {
                        MessageBox.Show(Console.ResMan().GetString("SelectMeasureFirst"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        m_LogToFileChkBox.Checked = false;
                        return;
                    }
                    else
                    {
                        // The default log name is built from the selected configuration's Name.
                        m_MeasureFileName = m_MeasureConfig.MeasureConfigList[m_MeasureConfig.MeasureConfigIndex].Name;

                        string CT7UserDocumentsFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\CT7";
                        // Registry.GetValue returns the given default when the value is missing
                        // under an existing key, and null when the key itself is missing.
                        // CT7Folder is the folder that receives a default-named log.
                        string CT7Folder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7Folder", (CT7UserDocumentsFolder ?? ""));

                        string CT7DirPath = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ResultsFolder", CT7UserDocumentsFolder+"\\Results");


                        // A stored "CT7LogFile" takes precedence over the default name; "not
                        // found" and null both mean no log path has been stored yet.
                        var CT7FileName = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7LogFile", "not found");
                        if (CT7FileName == null || CT7FileName == "not found")
                        {
                            // For example, a configuration named "A" gives CT7Folder +
                            // "\CT7_Log_A.csv".
                            m_MeasureFileName = CT7Folder + "\\CT7_Log_" + m_MeasureFileName + ".csv";
                        }
                        else
                        {
                            m_MeasureFileName = CT7FileName;
                            // With a stored file, the dialog opens in that file's folder instead
                            // of the results folder.
                            CT7DirPath = Path.GetDirectoryName(CT7FileName);
                        }


                        // The dialog is prefilled with the remembered log path, or with the default
                        // CT7_Log_<configuration>.csv when none is stored.
                        m_saveFileDialogParams.FileName = m_MeasureFileName;


                        // CreatePrompt asks before a new file is created, and OverwritePrompt
                        // stays off because an existing log is appended to rather than replaced.
                        m_saveFileDialogParams.CreatePrompt = true;
                        m_saveFileDialogParams.OverwritePrompt = false;
                        m_saveFileDialogParams.Filter = "CSV Files|*.csv|All Files|*.*";
                        m_saveFileDialogParams.InitialDirectory = CT7DirPath;
                        DialogResult result = m_saveFileDialogParams.ShowDialog();
                        m_saveFileDialogParams.OverwritePrompt = false;
                        // The same dialog object is used for the raw data file, so CreatePrompt is
                        // switched off again right after use.
                        m_saveFileDialogParams.CreatePrompt = false;

                        if (result == DialogResult.OK)
                        {
                            m_MeasureFileName = m_saveFileDialogParams.FileName;
                            // The chosen path is stored so the next opening of the dialog prefills
                            // it.
                            Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7LogFile", m_MeasureFileName);

                            ExportFile.Text = m_MeasureFileName;

                            // Tested before the writer is created, because opening in append mode
                            // creates a missing file and the header must go only into a new one.
                            bool fileExists = File.Exists(m_MeasureFileName);

                            try
                            {
                                // Append mode keeps earlier rows. A file the constructor cannot
                                // open makes it throw, which leads to the message below and clears
                                // the box.
                                LogWriter = new StreamWriter(m_MeasureFileName, true);
                            }
                            catch
                            {
                                MessageBox.Show("Can not acess selected log file. \n Check whether the file is not open in another application.", "File Acces Denied", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                m_LogToFileChkBox.Checked = false;
                                LogWriter = null; return;

                            }

                            if (fileExists == false)
                            {
                                // Header columns, tab separated: date and time, cart, temperature,
                                // seven R and seven D channels named from
                                // Console.ChannelNames[0..6], then battery voltage and three
                                // temperatures. The rows written in m_MeasureTimer_Tick follow
                                // this order.
                                LogWriter.Write("Date Time\tCart\tTemp\tR " + Console.ChannelNames[0] + "\tR " + Console.ChannelNames[1] + "\tR " + Console.ChannelNames[2] + "\tR " + Console.ChannelNames[3] + "\tR " + Console.ChannelNames[4] + "\tR " + Console.ChannelNames[5] + "\tR " + Console.ChannelNames[6] + "\tD " + Console.ChannelNames[0] + "\tD " + Console.ChannelNames[1] + "\tD " + Console.ChannelNames[2] + "\tD " + Console.ChannelNames[3] + "\tD " + Console.ChannelNames[4] + "\tD " + Console.ChannelNames[5] + "\tD " + Console.ChannelNames[6] + "\tV Bat [V]\tT Det [C]\tT Bat [C]\tT LED [C]");
                                // The eight external columns are added only when external data is
                                // on.
                                if (m_ExternalDataFlag) LogWriter.Write("\tExt Rh  %\tExt P kPa\tExt T5[C]\tExt T4[C]\tExt T3[C]\tExt T2[C]\tExt T1[C]\tExt T0[C]");
                                if (m_CT7_AUX_V_Chbox.Checked)
                                {
                                    // Without the external block, eight empty columns keep the
                                    // supply voltages in the same positions as when it is present.
                                    // The data rows leave the same cells empty.
                                    if (!m_ExternalDataFlag) LogWriter.Write("\t\t\t\t\t\t\t\t"); //8 tabs
                                    LogWriter.Write("\tV LED\tV 3.3D\tV USB\tV BAT\tV 5VD\tV +5VA\tV 3V3DSP\tV DCDC");
                                }
                                // Lines end with "\n" only, as the data rows do.
                                LogWriter.Write("\n");
                            }
                        }
                        else m_LogToFileChkBox.Checked = false;
                    }
                }
            }
        }

        private void m_IO16ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // In live mode every change in the output list is sent at once.
            if (m_IO16LiveChBox.Checked) m_IO16SendBtn_Click(null, null);
        }

        /// <summary>
        /// Builds a 16-bit output word from the checked list items, with item i giving bit i, and
        /// sends it as "WIOP;&lt;decimal&gt;\n"; the reply is not read. The list needs at least 16
        /// items, since GetItemChecked throws for a missing index.
        /// </summary>
        private void m_IO16SendBtn_Click(object sender, EventArgs e)
        {
            int output = 0; int oneBit = 1;

            for (int i = 0; i < 16; i++)
            {
                // For example, items 0 and 3 checked give 1 + 8 = 9, sent as "WIOP;9".
                if (m_IO16ListBox.GetItemChecked(i)) output = output + oneBit;
                oneBit = oneBit * 2;
            }

            string sendCommand = "WIOP;" + Convert.ToString(output) + "\n";

            string response;//no response
            Console.CT7SendReceive(false, sendCommand, out response);

            if (m_VauxAutoCBx.Checked)
            {
                // With the auto V AUX box ticked, the supplies are read three times, 400 ms apart.
                // The UI thread is blocked during Sleep, so Refresh is needed for each reading to
                // appear before the next one.
                int s = 400;
                System.Threading.Thread.Sleep(s);
                m_VAuxBtn_Click(null, null);
                m_VAuxDisplayLbl.Refresh();
                System.Threading.Thread.Sleep(s);
                m_VAuxBtn_Click(null, null);
                m_VAuxDisplayLbl.Refresh();
                System.Threading.Thread.Sleep(s);
                m_VAuxBtn_Click(null, null);
                m_VAuxDisplayLbl.Refresh();
            }
        }

        private void m_IO16LiveChBox_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void m_AsisBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void m_AdjustTimeBtn_Click(object sender, EventArgs e)
        {

            m_TimePCBtn_Click(null, null);
        }

        private void label27_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Raw read-out needs a valid device clock. When the clock is not valid, the user may copy
        /// the PC clock, but the raw data is not read in this call whatever the answer, so a
        /// further press is needed.
        /// </summary>
        private void m_ReadRAW_Btn_Click(object sender, EventArgs e)
        {
            mGetCT7TimeBtn_Click(null, null);
           System.Threading.Thread.Sleep(300);//300 required here
            if (!m_CT7TimeOK)
            {
                if (!m_ProposeExportPCClock()) return;
            }
            else
            {
                m_ReadRAW();
            }
        }

        /// <summary>
        /// Fetches one block of 60 samples for LED m_Led (0..7) and m_Type (0 into RRawData, 1 into
        /// SRawData), starting at sample m_nstart. A failed exchange or an "RRAWKO" reply shows a
        /// message, stops both timers and returns false. Out-of-range arguments and unparsable
        /// samples return false without a message.
        /// </summary>
        private bool m_ReadRawChannel(int m_Led, int m_Type, int m_nstart)
        {
            int i;
            const int n = 60;
            // A start above 4740 is rejected, so start + 60 never passes 4800.
            if (m_nstart > RAWDATA_LENGTH - n) return false;
            if (m_nstart < 0) return false;
            if (m_Type > 1 || m_Type < 0) return false;
            if (m_Led < 0 || m_Led >7) return false;
            string sendCommand, response;

            // For example, LED 2, type 1 and start 120 send "RRAW;2;1;120;60\n".
            sendCommand = "RRAW;" + m_Led.ToString() + ";" + m_Type.ToString() + ";" + m_nstart.ToString() + ";" + n.ToString() + "\n";

            System.Threading.Thread.Sleep(300); //300 required for reply

            if (!Console.CT7SendReceive(false, sendCommand, out response) || response == "RRAWKO\n")
            {
                MessageBox.Show("RAW: " + Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                m_MeasureTimer.Enabled = false; m_RefreshTimer.Enabled = false;
                return false;
            }
            string hexSample;
            if (m_Type == 0)
            {
                // The 60 samples occupy characters 12 to 251 of the reply.
                for (i = 0; i < n; i++)
                {
                    // Each sample is four hex digits starting at character 12. Convert.ToInt16 with
                    // base 16 reads them as two's complement, so "FFFF" gives -1 and "0190" gives
                    // 400.
                    hexSample = response.Substring(12 + i * 4, 4);
                    // A sample that is not hex ends the read with false; the earlier samples of
                    // the block are already stored.
                    try { RRawData[m_Led, m_nstart + i] = Convert.ToInt16(hexSample, 16); }
                    catch { return false; }
                }
            }
            else
            {
                for (i = 0; i < n; i++)
                {
                    hexSample = response.Substring(12 + i * 4, 4);
                    try { SRawData[m_Led, m_nstart + i] = Convert.ToInt16(hexSample, 16); }
                    catch { return false; }
                }
            }
            return true;
        }
        /// <summary>
        /// Reads raw samples for the LED, type, start and length chosen on the form, optionally
        /// after forcing one measurement, then plots them, saves them, or both. The combo indexes
        /// are clamped to 0..1 and 0..7 and the length to at least 25, and the clamped values are
        /// written back to the controls.
        /// </summary>
        private void m_ReadRAW()
        {
            int i, j;
            const int n = 60;

            if (m_TypeCmbX.SelectedIndex < 0) m_TypeCmbX.SelectedIndex = 0;
            if (m_TypeCmbX.SelectedIndex > 1) m_TypeCmbX.SelectedIndex = 1;

            if (m_LEDCmbX.SelectedIndex < 0) m_LEDCmbX.SelectedIndex = 0;
            if (m_LEDCmbX.SelectedIndex > 7) m_LEDCmbX.SelectedIndex = 7;
            if (m_LengthNumbX.Value < 25) m_LengthNumbX.Value = 25;


            int m_Led = m_LEDCmbX.SelectedIndex; int m_Type = m_TypeCmbX.SelectedIndex;
            int m_offset = (int)m_StartNumbX.Value; int m_length = (int)m_LengthNumbX.Value;
            // The length is cut at the end of the buffer; for example, start 4700 and length 200
            // give 100.
            if (m_offset + m_length > RAWDATA_LENGTH) m_length = RAWDATA_LENGTH - m_offset;
            if (m_length > RRawData.Length) m_length = RRawData.Length - 1;

            string sendCommand, response;
            if (m_ForceMeasChBx.Checked)
            {
                // The forced measurement command sets exactly one of its 14 flags: the first seven
                // are type 0 with LED 0..6, the next seven type 1. For example, type 1 with LED 2
                // sets the tenth flag, and LED 7 sets none.
                sendCommand = "SM000;00;111nm;" +
                    ((m_Type == 0 && m_Led == 0) ? "1;" : "0;") +
                    ((m_Type == 0 && m_Led == 1) ? "1;" : "0;") +
                    ((m_Type == 0 && m_Led == 2) ? "1;" : "0;") +
                    ((m_Type == 0 && m_Led == 3) ? "1;" : "0;") +
                    ((m_Type == 0 && m_Led == 4) ? "1;" : "0;") +
                    ((m_Type == 0 && m_Led == 5) ? "1;" : "0;") +
                    ((m_Type == 0 && m_Led == 6) ? "1;" : "0;") +
                    ((m_Type == 1 && m_Led == 0) ? "1;" : "0;") +
                    ((m_Type == 1 && m_Led == 1) ? "1;" : "0;") +
                    ((m_Type == 1 && m_Led == 2) ? "1;" : "0;") +
                    ((m_Type == 1 && m_Led == 3) ? "1;" : "0;") +
                    ((m_Type == 1 && m_Led == 4) ? "1;" : "0;") +
                    ((m_Type == 1 && m_Led == 5) ? "1;" : "0;") +
                    ((m_Type == 1 && m_Led == 6) ? "1;" : "0;") + "100\n";

                if (!Console.CT7SendReceive(false, sendCommand, out response, ResponseTimeout))
                {
                    MessageBox.Show(Console.ResMan().GetString("TimeoutMeasure"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                // While measuring, the device answers with "Progress" lines. Each "\n" sent
                // fetches the next line, and the number after character 9 drives the progress bar.
                while (response.Substring(0, 8) == "Progress")
                {
                    m_ProgressBar.Value = Convert.ToInt32(response.Substring(9));
                    m_ProgressBar.Refresh();
                    if (!Console.CT7SendReceive(false, "\n", out response, ResponseTimeout))
                    {
                        MessageBox.Show(Console.ResMan().GetString("TimeoutMeasure"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }
                m_ProgressBar.Visible = false; m_ProgressBarLabel.Visible = false;
            }
            //Read in Type's RAW data from CT7

            j = m_length; i = m_offset;
            // Blocks of 60 are read until the requested length is covered, so the last block may
            // run past it. For example, start 0 and length 130 read blocks at 0, 60 and 120, 180
            // samples in all.
            do
            {
                // Both the reference and the signal block are read for each start, whatever type
                // was chosen, so the plot and the file always have both series.
                if (
                    !m_ReadRawChannel(m_Led, 0, i) ||
                    !m_ReadRawChannel(m_Led, 1, i)
                    )
                {
                    string errorString = "Raw data read-out failure. \n";
                    MessageBox.Show(errorString, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                i += n; j -= n;
            }
            while (j > 0);

            //N.display raw data in graph window
            if (m_RawToGraphChBx.Checked)
            {
                // GProp is reached through the GraphPop type, so these settings are held by the
                // type rather than by one window. The ±400 limits are replaced by the computed
                // ones before Show.
                GraphPop.GProp.Ymax = 400; GraphPop.GProp.Ymin = -400; GraphPop.GProp.Ymid = 0;
                GraphPop.GProp.GraphXScale = m_length;
                GraphPop.GProp.Xmin = m_offset; GraphPop.GProp.Xmax = m_offset + m_length;
                string mytitle = "Raw data. LED " + m_Led.ToString() + " " + ((m_Type==0)?" Reflection":"Dust");
                if (m_ILEDbox.Checked) mytitle = "Raw data. LED " + m_Led.ToString() + " Led Current";
                GraphPop.GProp.Title = mytitle;
                GraphPop.GProp.plotCount = 2;
                GraphPop.GProp.dataCount = 1;
                if (m_ILEDbox.Checked)
                {
                    GraphPop.GProp.GraphLabelRed = "Reference";
                    GraphPop.GProp.GraphLabelGreen = "I-LED";
                }
                else
                {
                    GraphPop.GProp.GraphLabelRed = "Reference";
                    GraphPop.GProp.GraphLabelGreen = "Signal";
                }

                GraphPop GRP = new GraphPop();
                GRP.StartPosition = FormStartPosition.Manual; GRP.StartPosition = FormStartPosition.CenterParent;

                // The limits start inverted so that the first plotted pair sets both.
                double yMax = -65000, yMin = 65000;
                for (i = 0; i < m_length - 1; i++)
                {
                    // Both series are plotted negated, and this loop adds m_length - 1 points.
                    data[0] = -RRawData[m_Led, m_offset + i]; data[1] = -SRawData[m_Led, m_offset + i];
                    yMin = yMin > data[0] ? data[0] : yMin; yMin = yMin > data[1] ? data[1] : yMin;
                    yMax = yMax < data[0] ? data[0] : yMax; yMax = yMax < data[1] ? data[1] : yMax;
                    GRP.GAddPoint(data);
                }
                // Each limit is rounded to its leading digit plus one step, e.g. yMax 237 gives
                // 300 and yMin -180 gives -300; magnitudes below 1 take a step of 1.
                double unit = Math.Floor(Math.Log10(Math.Max(yMax, 1))); bool isNeg = yMin < 0;
                unit = Math.Pow(10, unit); yMax = (Math.Round(yMax / unit) + 1) * unit;
                unit = Math.Floor(Math.Log10(Math.Max(Math.Abs(yMin), 1))); unit = Math.Pow(10, unit);
                yMin = Math.Round(Math.Abs(yMin) / unit + 1) * unit; if (isNeg) yMin = -yMin;
                // The rounded limits are made symmetric around zero using the larger magnitude.
                // For example, yMax 480 rounds to 600 and yMin -90 to -100, and yMin then becomes
                // -600. A yMin that is not negative is replaced by -yMax.
                if (yMin < 0)
                {
                    if (yMax > 0)
                    {
                        if (yMax > -yMin) yMin = -yMax; else yMax = -yMin;
                    }
                    else yMax = -yMin;
                }
                else
                {
                    yMin = -yMax;
                }
                GraphPop.GProp.Ymax = yMax; GraphPop.GProp.Ymin = yMin;

                GRP.Show();
            }
            //Save raw data to file
            if (m_RawToFileChBx.Checked)
            {
                string CT7UserDocumentsFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\CT7";
                string CT7Folder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7Folder", (CT7UserDocumentsFolder ?? ""));

                // The raw file start folder is read from "CT7ResultsFolder", as the log does.
                string CT7DirPath = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ResultsFolder", CT7UserDocumentsFolder + "\\Results");

                // The shared dialog is prefilled with CT7_RAW.txt. A file of that name is
                // replaced, since the writer below does not append.
                m_saveFileDialogParams.FileName = "CT7_RAW.txt";
                m_saveFileDialogParams.Filter = "Text Files|*.txt|All Files|*.*";
                m_saveFileDialogParams.InitialDirectory = CT7DirPath;
                DialogResult result = m_saveFileDialogParams.ShowDialog();

                if (result == DialogResult.OK)
                {
                    Writer = new StreamWriter(m_saveFileDialogParams.FileName, false);
                    // The file holds a header line, then one CRLF line per sample with its index,
                    // reference value and signal value, tab separated. The header names the signal
                    // column "Refl." for type 0 and "Dust" otherwise.
                    string s = "i\tRef " + m_Led.ToString() + "\t" + ((m_Type == 0) ? "Refl. " : "Dust ") + m_Led.ToString() + "\r\n";

                    j = n;
                    for (i = 0; i < m_length; i++)
                    {
                        s = s + Convert.ToString(m_offset + i) + "\t" + RRawData[m_Led, m_offset + i] + "\t" + SRawData[m_Led, m_offset + i] + "\r\n";
                    }
                    Writer.Write(s);
                    Writer.Close(); Writer = null;

                    try
                    {
                        // The saved file is opened with Process.Start; if that fails, the message
                        // shows the path.
                        Process.Start(m_saveFileDialogParams.FileName); //Show result file                  
                    }
                    catch
                    {
                        string errorString = "Can not acces  Raw Data file: \n" + m_saveFileDialogParams.FileName + "\nPlease check the file path";
                        MessageBox.Show(errorString, CT7Folder, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }
            }
        }


        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void m_LengthNumbX_ValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reads the eight supply voltages with GetAux and shows them one per line with one
        /// decimal; for example, 3.27 appears as "3.3 V". The label is built from m_CT7Params.VxADC
        /// whatever GetAux returns.
        /// </summary>
        private void m_VAuxBtn_Click(object sender, EventArgs e)
        { GetAux(false);
            string s = "V Aux ADC:\n0 VLed: " + m_CT7Params.VxADC[0].ToString("0.0 V") +
             "\n1 3Dig: " + m_CT7Params.VxADC[1].ToString("0.0 V") +

                "\n2 Vusb: " + m_CT7Params.VxADC[2].ToString("0.0 V") +
                "\n3 VBat: " + m_CT7Params.VxADC[3].ToString("0.0 V") +

             "\n4 5Dig: " + m_CT7Params.VxADC[4].ToString("0.0 V") +
             "\n5 +5VA: " + m_CT7Params.VxADC[5].ToString("0.0 V") +

             "\n6 3DSP: " + m_CT7Params.VxADC[6].ToString("0.0 V") +
             "\n7 DCDC: " + m_CT7Params.VxADC[7].ToString("0.0 V");
            m_VAuxDisplayLbl.Text = s;
        }

        private void m_ChargerStateCBox_CheckedChanged(object sender, EventArgs e)
        {
            // Sends "SCHS;1" or "SCHS;0" to match the box; the reply is not checked.
            string sendCommand = "SCHS;" + (m_ChargerStateCBox.Checked ? "1" : "0") + "\n";
            string response;
            Console.CT7SendReceive(false, sendCommand, out response);
        }

        /// <summary>
        /// Ticking checks the supplies and lights the LED chosen in m_LEDonSelectBox, with an index
        /// outside 0..7 replaced by 0, and locks the choice. Clearing the box sends -1 and unlocks
        /// the choice.
        /// </summary>
        private void m_LEDonCBox_CheckedChanged(object sender, EventArgs e)
        {
            int k;
            if (!m_LEDonCBox.Checked)//not Checked
            {
                k = -1; //OFF
                m_LEDonSelectBox.Enabled = true;
            }
            else //CBox Checked
            {
                if (m_LEDonSelectBox.SelectedIndex > 7 || m_LEDonSelectBox.SelectedIndex < 0)
                {
                    m_LEDonSelectBox.SelectedIndex = 0;
                }
                // VerifySupplyVoltages(false) shows a box only when a voltage is out of range; the
                // LED is switched on either way.
                k = m_LEDonSelectBox.SelectedIndex; VerifySupplyVoltages(false);
                m_LEDonSelectBox.Enabled = false;
            }
            SetLEDonOFF(k);
        }

        private void m_LEDoffBtn_Click(object sender, EventArgs e)
        {
            // While the box is ticked, clearing it lets its CheckedChanged handler send the -1, so
            // "SLED;-1" is sent once in both branches.
            if (!m_LEDonCBox.Checked) SetLEDonOFF(-1); else m_LEDonCBox.Checked = false;
            m_LEDonSelectBox.Enabled = true;
        }

        /// <summary>
        /// Sends "SLED;&lt;i&gt;\n". Only a failed exchange shows an error; the reply text is not
        /// checked.
        /// </summary>
        private void SetLEDonOFF(int i)
        {
            string sendCommand = "SLED;" + i.ToString() + "\n";
            string response;
            if (!Console.CT7SendReceive(false, sendCommand, out response, ResponseTimeout))
            {
                MessageBox.Show(Console.ResMan().GetString("LED Set ON/OFF Command error"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// Reads the supplies and collects one line for each voltage outside its expected range.
        /// The battery (index 3) must lie between 1.8 and 3.3 V; the other supplies have only a
        /// lower limit. A box appears when anything is out of range or show_always is set.
        /// </summary>
        private void VerifySupplyVoltages(bool show_always)
        {
            bool isError = false;
            GetAux(false);
            string s = "";

            if (m_CT7Params.VxADC[0] < 7.5) { isError = true; s = s + "V-LED= " + m_CT7Params.VxADC[0].ToString("0.0") + "V - too low. (>7.5V expected). Bits 2,6 are LOW?  \n"; }
            if (m_CT7Params.VxADC[1] < 3) { isError = true; s = s + "Digital 3.3V= " + m_CT7Params.VxADC[1].ToString("0.0") + "V DC/DC not working or circuit short (>3V expected). \n"; }
            if (m_CT7Params.VxADC[2] < 4.4) { isError = true; s = s + "V USB= " + m_CT7Params.VxADC[2].ToString("0.0") + "V (>4.4V expected )try another USB cable (Shorter) \n"; }
            if (m_CT7Params.VxADC[3] < 1.8) { isError = true; s = s + "V bat= " + m_CT7Params.VxADC[3].ToString("0.0") + "V critically low (>1.8V expected). Battery failure? \n"; }
            // For example, a battery reading of 3.6 V adds the too-high line, while 2.5 V adds
            // nothing.
            if (m_CT7Params.VxADC[3] > 3.3) { isError = true; s = s + "V bat= " + m_CT7Params.VxADC[3].ToString("0.0") + "V ubnormally high ( <3.3V expected). Battery not present? \n"; }
            if (m_CT7Params.VxADC[4] < 4.8) { isError = true; s = s + "Digital 5V = " + m_CT7Params.VxADC[4].ToString("0.0") + "V ADC error; (>4.8V expected) without 5V nothing works \n"; }
            if (m_CT7Params.VxADC[5] < 4.3) { isError = true; s = s + "Analog +5/-5V= " + m_CT7Params.VxADC[5].ToString("0.0") + "V not present (>4.3V expected). Bits 1,5 are LOW?   \n"; }
            if (m_CT7Params.VxADC[6] < 2.8) { isError = true; s = s + "DSP 3.3V= " + m_CT7Params.VxADC[6].ToString("0.0") + "V (>2.8V expected). Short circuit?  \n"; }
            if (m_CT7Params.VxADC[7] < 2) { isError = true; s = s + "DCDC supply= " + m_CT7Params.VxADC[7].ToString("0.0") + "V <2V, frequent shut down probable. \n"; }

            // With no error, the text is replaced by the single all-correct line.
            if (!isError) s = "     All Supply Voltages present and correct.      ";
            if (isError || show_always)
            {
                // m_VAuxBtn_Click calls GetAux once more, so the label shows a fresh reading
                // rather than the one checked above.
                m_VAuxBtn_Click(null, null);
                MessageBox.Show(s, "Supply Voltage Verification", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }


        private void mTestVsupplyBtn_Click(object sender, EventArgs e)
        {
            VerifySupplyVoltages(true);
        }

        /// <summary>
        /// Reads the firmware versions. The reply "GSVE;dspVersion;dspDate;oledVersion;oledDate" is
        /// split on ';' and '\n', and fields 1 to 4 go to m_CT7Params and the labels. A reply with
        /// another first field changes nothing.
        /// </summary>
        private void m_CT7VerBtn_Click(object sender, EventArgs e)
        {
            string response;
            char[] CharSeparators = new char[] { ';', '\n' };
            if (!Console.CT7SendReceive(false, "GSVE\n", out response))
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                string[] results = response.Split(CharSeparators);
                if(results[0]== "GSVE")
                {
                    m_CT7Params.DSPversion= results[1];
                    m_CT7Params.DSPBuiltDate=results[2];
                    m_CT7Params.OLEDversion=results[3];
                    m_CT7Params.OLEDBuiltDate=results[4];


                    m_DSPVersionLbl1.Text = m_CT7Params.DSPversion;
                    m_DSPVersionLbl2.Text = " Built:" + m_CT7Params.DSPBuiltDate;

                    m_CT7SystemVersions.Text = "OLED v" + m_CT7Params.OLEDversion + " Built: " + m_CT7Params.OLEDBuiltDate;
                }
                
            }
        }

        /// <summary>
        /// Reads both calibrations. Fields 1 to 4 are the year, month, day and hour of the
        /// reflection calibration, fields 5 to 8 the same for dust, and fields 9 and 10 the two
        /// calibration temperatures.
        /// </summary>
        private void m_getCalibdates_Click(object sender, EventArgs e)
        {
            string response;
            if (!Console.CT7SendReceive(false, "RCDT\n", out response))
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            else
            {
                char[] CharSeparators = new char[] { ';', '\n' };
        //RCDT[0]      ;Refl Calib date ;Y; M; D; H; Dust Calib date      ; Y;M;D; H; T refl.; T dust 
                string[] results = response.Split(CharSeparators);
                if (results[0] == "RCDT")
                {
                    string myDate; 
                    // The date is assembled as "Y-M-D H:00:00" and parsed by Convert.ToDateTime
                    // with the current culture. The label shows the same parts with an "h" suffix.
                    myDate = results[1] + "-"+ results[2] + "-" + results[3] + " "+ results[4]+":00:00";
                    m_CT7Params.LastRcalib = Convert.ToDateTime(myDate);

                    myDate = results[1] + "-" + results[2] + "-" + results[3] + " " + results[4] + "h";
                    m_CalibDatesLbl.Text = "Refl: "+ myDate;

                    myDate = results[5] + "-" + results[6] + "-" + results[7] + " " + results[8]+ ":00:00";
                    m_CT7Params.LastDcalib = Convert.ToDateTime(myDate);
                    myDate = results[5] + "-" + results[6] + "-" + results[7] + " " + results[8] + "h";
                    m_CalibDatesLbl.Text = m_CalibDatesLbl.Text + " / Dust: " + myDate; 
                    // The temperatures are parsed with the invariant culture, so a dot decimal is
                    // read the same way on any PC.
                    m_CT7Params.LastRcalibT = Convert.ToDouble(results[9], CultureInfo.InvariantCulture);
                    m_CT7Params.LastDcalibT = Convert.ToDouble(results[10], CultureInfo.InvariantCulture);
                }
            }
        }

        private void m_ILEDbox_CheckedChanged(object sender, EventArgs e)
        {
            // Sends "SILD;1" or "SILD;0" and sets m_ILEDChBox2 to the same state; the reply is not
            // checked. The raw plot title also follows m_ILEDbox.
            string sendCommand = "SILD;" + (m_ILEDbox.Checked ? "1" : "0") + "\n";
            m_ILEDChBox2.Checked = m_ILEDbox.Checked; //mirrors SLED tab
            string response;
            Console.CT7SendReceive(false, sendCommand, out response);
        }

        private void m_GetLEDTempBtn_Click(object sender, EventArgs e)
        {
            double tempVal;
            // Only a failed read is reported; the temperature value is not used here.
            if(!GetLEDTemp(out tempVal))
            {
                System.Windows.Forms.MessageBox.Show(Console.ResMan().GetString("TimeoutMeasure"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void label32_Click(object sender, EventArgs e)
        {

        }

        private void MeasureDGV_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }


        /// <summary>
        /// Fills both address boxes from the table of known addresses by list index, in decimal;
        /// for example, index 1 gives 0x4C, shown as "76". No selection counts as index 0, and an
        /// index of 16 or more copies the manual address text instead.
        /// </summary>
        private void m_useI2CpreBtn_Click(object sender, EventArgs e)
        {
            int i;
            int[] known_i2c = new int[] 
            {0,    0x4C,  0x4B, 0x4F, 0x49, 0x48, 0x4A, 0x09, 0x20, 0x23, 0x18, 0x50,    0x2C,    0x27, 0x68, 0}; 
            //              MCP4725, pressure, humidity, Tdetector, Tbatt, Scharger, heater, Timer,
            if (m_knownI2C_CBox.SelectedIndex == -1) i = 0; else i = m_knownI2C_CBox.SelectedIndex;
            if (i >= 0 && i < known_i2c.Length)
            {
                int i2cval = known_i2c[i];
                m_I2CAddressBox.Text = i2cval.ToString();
                m_I2CReadAddressBox.Text = i2cval.ToString();
            }
            else//m_knownI2C_CBox.SelectedIndex == 17;
            {
                m_I2CAddressBox.Text = m_i2cManualAddr.Text;
                m_I2CReadAddressBox.Text = m_i2cManualAddr.Text;
            }
        }

        private void m_writeI2CBtn_Click(object sender, EventArgs e)
        {
            // The result of the write is not shown to the user.
            m_writeCT7_I2C();
        }


        /// <summary>
        /// Sends "WI2C;addr;w1;w2;n\n", where n counts the data words given (0, 1 or 2). Each field
        /// may be decimal or hex with a lower-case "0x" prefix. Returns true only for the exact
        /// reply "WI2COK\n", and an unparsable field returns false before anything is sent.
        /// </summary>
        private bool m_writeCT7_I2C()
        {
            string response;
            int addr = 0;
            string sendCommand;
            int w1, w2, n;
            string tmpStr = m_I2CAddressBox.Text;
            if (tmpStr != null)
            {
                // Values with an "0x" prefix are read as hex, all others as decimal; e.g. "0x4C"
                // and "76" give the same address. A value that is neither sends nothing.
                if (tmpStr.StartsWith("0x") &&
                    int.TryParse(tmpStr.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier, null, out addr))
                {
                    //success, "num" has a proper value
                }
                else if (!int.TryParse(tmpStr, out addr)) return false;
            }
            // An empty first word sends no data, and the second word is then ignored even when it
            // is filled.
            if (m_I2Cword1Box.Text == "" || m_I2Cword1Box.Text == null)
            {
                w1 = 0; w2 = 0; n = 0;//no 
            }
            else
            {
                tmpStr = m_I2Cword1Box.Text;
                if (tmpStr.StartsWith("0x") &&
                    int.TryParse(tmpStr.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier, null, out w1))
                {
                    //success, "num" has a proper value
                }
                else if (!int.TryParse(tmpStr, out w1)) return false;

                if (m_I2Cword2Box.Text == "" || m_I2Cword2Box.Text == null)
                {
                    w2 = 0; n = 1;
                }
                else
                {
                    tmpStr = m_I2Cword2Box.Text;
                    if (tmpStr.StartsWith("0x") &&
                        int.TryParse(tmpStr.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier, null, out w2))
                    {
                        //success, "num" has a proper value
                    }
                    else if (!int.TryParse(tmpStr, out w2)) return false;
                    n = 2;
                }

            }
            // For example, address "0x4C", word 1 "5" and an empty word 2 send "WI2C;76;5;0;1\n".
            sendCommand = "WI2C;" + addr.ToString() + ";" + w1.ToString() + ";" + w2.ToString() + ";" + n.ToString() + "\n";
            if (!Console.CT7SendReceive(false, sendCommand, out response))
            {
                return false;
            }
            else
                if (response != "WI2COK\n")
            {
                return false;
            }
            return true; 
        }


        /// <summary>
        /// Reads words from an I2C address. The address text is sent as typed, without the hex
        /// parsing the write uses. Fields 1 and 2 of an "RI2C" reply go to the two labels, and any
        /// failure returns without a message.
        /// </summary>
        private void m_readI2CBtn_Click(object sender, EventArgs e)
        {

            char[] CharSeparators = new char[] { ';', '\n' };

            string sendCommand = "RI2C;" + m_I2CReadAddressBox.Text + ";" + m_I2CRead_N_box.Value.ToString() + "\n"; 
            // sendCommand is reused to receive the reply.
            if (!Console.CT7SendReceive(false, sendCommand, out sendCommand))
            {
                return;
            }
            else
            {
                string[] results = sendCommand.Split(CharSeparators);
                if (results[0] != "RI2C")
                {
                    return;
                }
                else
                {
                    m_RI2C_W1_Lbl.Text = results[1];
                    m_RI2C_W2_Lbl.Text = results[2];
                }
            }
        }

        /// <summary>
        /// Run once before a series of measurements: a measure configuration must be selected and
        /// the device clock must read back valid, or be set from the PC clock when the user agrees.
        /// </summary>
        private bool PreMeasure()
        {
            if (m_MeasureConfig.MeasureConfigList == null)
            {
                MessageBox.Show(Console.ResMan().GetString("ConfigNotInitialised"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (m_MeasureConfig.MeasureConfigIndex == -1)
            {
                MessageBox.Show(Console.ResMan().GetString("SelectMeasureFirst"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // The clock is read back from the device; an invalid clock passes only after the PC
            // clock has been copied to the device and read back as valid.
            mGetCT7TimeBtn_Click(null, null);
            return m_CT7TimeOK || m_ProposeExportPCClock();
        }

        /// <summary>
        /// One measurement of the selected configuration, read again on every call because the
        /// optimisers untick channels between passes. Sends "SMnnn;cc;name;R0..R6;D0..D6;100" (nnn the
        /// index, cc the configuration index, flags 1/0 from Rx and Sx), polls with "\n" while the
        /// device answers "Progress", and expects "SMnnn;temperature;R0..R6;D0..D6". With display
        /// the reply becomes a MeasureDGV row. Returns false on a timeout or a bad reply.
        /// </summary>
        private bool Measure(int index, bool display)
        {
            int cfgIndex = m_MeasureConfig.MeasureConfigIndex;
            if (cfgIndex < 0) return false;
            MeasureConfiguration cfg = m_MeasureConfig.MeasureConfigList[cfgIndex];
            // For example, index 0 and configuration 3 give the tag "SM000" and the prefix
            // "SM000;03;<name>;".
            string tag = "SM" + index.ToString("000");
            string sendCommand = tag + ";" + cfgIndex.ToString("00") + ";" + cfg.Name + ";";
            // The seven Rx flags come first, then the seven Sx flags, each written as "1;" or
            // "0;".
            for (int i = 0; i < 14; i++) sendCommand += ((i < 7) ? cfg.Rx[i] : cfg.Sx[i - 7]) ? "1;" : "0;";
            string response;
            m_ProgressBar.Minimum = 0; m_ProgressBar.Maximum = 100; m_ProgressBar.Value = 0; m_ProgressBar.Visible = true;
            bool ok = Console.CT7SendReceive(false, sendCommand + "100\n", out response, ResponseTimeout);
            // Each "Progress" line carries the percentage after its 9th character.
            while (ok && response.StartsWith("Progress"))
            {
                int p;
                // Unparsable or out-of-range percentages are skipped, because ProgressBar.Value
                // throws for a value outside Minimum..Maximum.
                if (response.Length > 9 && int.TryParse(response.Substring(9), out p) && p >= 0 && p <= 100) m_ProgressBar.Value = p;
                m_ProgressBar.Refresh();
                ok = Console.CT7SendReceive(false, "\n", out response, ResponseTimeout);
            }
            m_ProgressBar.Visible = false;
            if (!ok)
            {
                MessageBox.Show(Console.ResMan().GetString("TimeoutMeasure"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            // The reply must echo the tag and split into 16 ';' fields: the tag, the temperature
            // and the 14 channel values.
            if (!response.StartsWith(tag + ";") || response.Split(';').Length != 16)
            {
                MessageBox.Show(Console.ResMan().GetString("ProtocolError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            // Without display the values are not parsed, so only the tag and the field count are
            // checked.
            return !display || AddReplyToDataGrid(response, 100, 1, tag + " " + cfg.Name);
        }

        /// <summary>
        /// Adds one MeasureDGV row for a reply "tag;temperature;R0..R6;D0..D6" (RASI or the final
        /// SM line, dot decimals): date and time, label, temperature, R in columns 3..9 and D in
        /// col_Dcal..col_IDS-1. The two numbers, the command's 100 and one row, change nothing here.
        /// A bad reply adds no row and returns false.
        /// </summary>
        private bool AddReplyToDataGrid(string reply, int range, int rows, string label)
        {
            string[] fields = reply.Split(';');
            double[] values = new double[15];
            bool ok = fields.Length == 16;
            for (int i = 0; ok && i < 15; i++)
                ok = double.TryParse(fields[i + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]);
            if (!ok)
            {
                MessageBox.Show(Console.ResMan().GetString("ProtocolError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            // Rows.Add() returns the index of the new row.
            DataGridViewRow row = MeasureDGV.Rows[MeasureDGV.Rows.Add()];
            row.Cells[0].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            row.Cells[1].Value = label;
            // Cell 2 receives the temperature and cells 3 to 16 the 14 channel values, in reply
            // order.
            for (int i = 0; i < 15; i++) row.Cells[2 + i].Value = values[i];
            return true;
        }

        /// <summary>
        /// Reads the detector temperature. temp is the temperature (99.9 when unread); tempExtend
        /// is the PC's date and time followed by the temperature.
        /// </summary>
        private bool GetTimeDataTemp(out string tempExtend, out string temp)
        {
            double t;
            bool ok = GetDetTemp(out t);
            // Invariant formatting writes a dot decimal, as the log uses.
            temp = t.ToString(CultureInfo.InvariantCulture);
            tempExtend = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + temp;
            return ok;
        }

        /// <summary>
        /// After a calibration run the device holds the new coefficients: they are read back into
        /// the parameter grid, Rcal in column 1 or Dcal in col_Dcal.
        /// </summary>
        private void AddCalibrationToDataGrid(bool dust)
        {
            // The dust flag selects GetDcalParams, otherwise GetCalibParams; the grid is redrawn
            // even after an error.
            if (!(dust ? GetDcalParams() : GetCalibParams()))
                MessageBox.Show(Console.ResMan().GetString("ErrorReadingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            ChannelParametersDGV.Refresh();
        }

        /// <summary>
        /// Offered when the device clock is not valid. Yes copies the PC clock to the device and
        /// reads it back; the result tells whether the clock is valid now. No returns false.
        /// </summary>
        private bool m_ProposeExportPCClock()
        {
            // Any answer other than Yes leaves the device clock unchanged.
            if (MessageBox.Show("The CT7 clock could not be read or is not valid.\nCopy the PC clock to the CT7?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return false;
            m_TimePCBtn_Click(null, null);
            mGetCT7TimeBtn_Click(null, null);
            return m_CT7TimeOK;
        }

        /// <summary>
        /// Starts continuous measurement at the period chosen in m_PeriodSelect, with a first
        /// measurement at once; m_ContinuousMeasureStopBtn_Click is its counterpart.
        /// </summary>
        private void m_ContinuousMeasureBtn_Click(object sender, EventArgs e)
        {
            // If PreMeasure's checks fail, the buttons and the timer stay as they are.
            if (!PreMeasure()) return;
            m_ContinuousMeasureBtn.Enabled = false;
            m_ContinuousMeasureStopBtn.Enabled = true;
            // While disabled, the start button shows the chosen period as its text.
            m_ContinuousMeasureBtn.Text = m_PeriodSelect.Text;
            m_ProgressBarLabel.Text = "";
            m_ProgressBarLabel.Visible = true;
            EnableUpdate(false);
            // The first tick runs at once. It enables m_MeasureTimer only after a successful
            // measurement, so later ticks follow at the timer interval.
            m_MeasureTimer_Tick(null, null);
        }

        /// <summary>
        /// One measurement of the selected configuration as a MeasureDGV row, completed with
        /// battery, temperatures, humidity (external data) and supplies (V AUX box) as the log
        /// header has them; while a log file is open the row is written to it in that order. The
        /// timer pauses while measuring, so an error box cannot pile up ticks; a failure stops the run.
        /// </summary>
        private void m_MeasureTimer_Tick(object sender, EventArgs e)
        {
            int i;
            double v, t;
            m_MeasureTimer.Enabled = false;
            if (!Measure(0, true))
            {
                // After a failure the timer stays off and the stop handler is called.
                m_ContinuousMeasureStopBtn_Click(null, null);
                return;
            }
            // The row read here is the one at Rows.Count - 2, taken as the row Measure has just
            // added.
            DataGridViewRow row = MeasureDGV.Rows[MeasureDGV.Rows.Count - 2];
            // Each extra value is written only when its read succeeds. A failed read leaves the
            // cell empty, and the log then gets an empty column for it.
            if (GetBattVolt(out v)) row.Cells[col_IDS].Value = v;
            if (GetDetTemp(out v)) row.Cells[col_DNO].Value = v;
            if (GetBattTemp(out v)) row.Cells[col_DMC].Value = v;
            if (GetLEDTemp(out v)) row.Cells[col_LEDdc].Value = v;
            // m_ReadRh yields two values, and the second goes into PARAM_lastColumn.
            if (m_ExternalDataFlag && m_ReadRh(out t, out v)) row.Cells[PARAM_lastColumn].Value = v;
            if (m_CT7_AUX_V_Chbox.Checked && GetAux(false))
                for (i = 0; i < 8; i++) row.Cells[29 + i].Value = m_CT7Params.VxADC[i];
            // The label shows the time of the last measurement.
            m_ProgressBarLabel.Text = (string)row.Cells[0].Value;
            if (LogWriter != null)
            {
                // Columns 21-28 are the external block, left empty before the supplies when
                // external data is off.
                string line = (string)row.Cells[0].Value;
                // Cells 1 to col_LEDdc are always written, cells up to 28 only with external data,
                // and every remaining cell when the V AUX box is ticked. Empty cells become empty
                // strings through Convert.ToString.
                for (i = 1; i < 37; i++)
                    if (i <= col_LEDdc || (i < 29 && m_ExternalDataFlag) || m_CT7_AUX_V_Chbox.Checked)
                        line += "\t" + Convert.ToString(row.Cells[i].Value, CultureInfo.InvariantCulture);
                LogWriter.Write(line + "\n");
                // Flushing after each row puts it on disk before the next tick.
                LogWriter.Flush();
            }
            // Re-enabling the timer here makes the period count from the end of this measurement.
            m_MeasureTimer.Enabled = true;
        }
    }
}
