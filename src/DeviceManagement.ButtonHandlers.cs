/*
 * Handles the buttons and lists of the DeviceManagement control, which talks to a CT7 device
 * through Console.CT7SendReceive and Console.CT7SendBlockReceive and shows errors with resource
 * strings from Console.ResMan. The longest handler sends a CT7.BIN file to the device in
 * checksummed blocks of up to 128 bytes for as long as the device keeps answering "NB\n". It then
 * waits for the device to finish programming and, only on success, stores the file path in the
 * registry. Other handlers set or read the device clock, choose the measurement timer interval,
 * run measurement series over modulation indices, write parameter groups after CommaToDot, and
 * fill the first seven rows of ChannelParametersDGV with fixed values. m_CT7TimeOK is shared
 * state: the clock-read handler clears it and sets it only after a good read, and the calibration
 * handler checks it.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;

namespace CT7
{
    public partial class DeviceManagement : UserControl
    {
        /// <summary>
        /// Runs the whole download inside the click handler, waiting on each device reply in turn.
        /// Every failure path shows a message, hides the progress bar and calls EnableUpdate(true)
        /// before returning. No exception handling surrounds the file read or the device calls.
        /// </summary>
        private void m_OLEDUpdate_Click(object sender, EventArgs e)
        {
            byte[] fileBuffer = new byte[0x10000];
            int nowBytesInArray = 0, indexBytesInArray = 0;
            int indexBytesArray = 0;
            // Block buffer layout: byte 0 is 0, byte 1 is the data length, bytes 2 up to length+1
            // hold the data, and the next byte holds the checksum. A full 128-byte block uses
            // indices 0 to 130 of the 256 bytes.
            byte[] dataTXbl = new byte[256];

            // The dialog opens in the last used folder with CT7.BIN filled in as the file name.
            m_OpenFileDialog.FileName = "CT7.BIN";
            m_OpenFileDialog.Filter = "(*.bin)|*.bin";
            m_OpenFileDialog.InitialDirectory = m_CT7DSPProgramDirectory;

            DialogResult dr = m_OpenFileDialog.ShowDialog();
            if (dr == DialogResult.Cancel)
                return;

            Thread.Sleep(500);

            m_CT7OLEDProgramFileName = m_OpenFileDialog.FileName;
            m_CT7DSPProgramDirectory = Path.GetDirectoryName(m_CT7OLEDProgramFileName);
            string fileNameShort = Path.GetFileName(m_CT7OLEDProgramFileName);
            // The name test uses ToUpper, so any letter case of CT7.BIN passes. The folder has
            // already been stored in m_CT7DSPProgramDirectory before this test, so a rejected file
            // still changes the starting folder for the next dialog.
            if (fileNameShort.ToUpper() != "CT7.BIN")
            {
                MessageBox.Show(Console.ResMan().GetString("OnlyCT7BIN"), Console.ResMan().GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // A single Read of up to 0x10000 (65536) bytes fills the buffer. nowBytesInArray is
            // the count that Read returns, and it is both the progress maximum and the total the
            // loop must send.
            FileStream readStream = File.OpenRead(m_CT7OLEDProgramFileName);
            nowBytesInArray = readStream.Read(fileBuffer, 0, 0x10000);
            readStream.Close();
            indexBytesArray = 0;
            m_ProgressBarLabel.Text = Console.ResMan().GetString("OledProgramDownload");
            m_ProgressBarLabel.Refresh();

            m_ProgressBar.Minimum = 0;
            m_ProgressBar.Maximum = nowBytesInArray;
            m_ProgressBar.Value = indexBytesArray;
            m_ProgressBar.Visible = true;
            m_ProgressBar.Refresh();

            string reply;
            // "PCOL\n" opens the exchange. A timeout or any first reply other than exactly "NB\n"
            // aborts before any block is sent.
            if (!Console.CT7SendReceive(false, "PCOL\n", out reply))
            {
                MessageBox.Show(Console.ResMan().GetString("TimeoutUpdateRq"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_ProgressBarLabel.Text = "              ";
                m_ProgressBar.Visible = false;
                EnableUpdate(true);
                readStream.Close();
                return;
            }

            if (reply != "NB\n")
            {
                MessageBox.Show(Console.ResMan().GetString("BadReplyUpdate"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_ProgressBarLabel.Text = "             ";
                m_ProgressBar.Visible = false;
                EnableUpdate(true);
                readStream.Close();
                return;
            }

            // Each "NB\n" reply asks for one more block. For example, a 300-byte file goes out as
            // blocks of 128, 128 and 44 bytes. Once all bytes are sent, a further "NB\n" gets a
            // block with length 0 and checksum 0. The loop ends on the first reply that is neither
            // "NB\n" nor begins with "KO".
            while (reply == "NB\n")
            {
                indexBytesInArray = 0;
                // chkSum adds up the data bytes of one block. The largest possible sum, 128 * 255
                // = 32640, fits in a ushort, and only its low byte is sent.
                ushort chkSum = 0;
                if (indexBytesArray < nowBytesInArray)
                {
                    for (; indexBytesInArray < 128; indexBytesInArray++)
                    {
                        dataTXbl[indexBytesInArray + 2] = fileBuffer[indexBytesArray + indexBytesInArray];
                        chkSum += fileBuffer[indexBytesArray + indexBytesInArray];
                        // This stops the block at the last byte of the file. break skips the
                        // for-loop's own increment, so the count is raised here to include the
                        // byte just copied. In the 300-byte example this happens at offset 256 +
                        // 43 = 299, which gives a length of 44.
                        if (indexBytesArray + indexBytesInArray >= (nowBytesInArray - 1))
                        {
                            indexBytesInArray++;
                            break;
                        }
                    }
                }
                // indexBytesArray is the number of file bytes sent so far. It is also the progress
                // bar value and the offset at which the next block starts.
                indexBytesArray += indexBytesInArray;
                dataTXbl[0] = 0;
                dataTXbl[1] = (byte)indexBytesInArray;
                // The checksum goes in the byte directly after the data, so its position moves
                // with the block length. With length 0 it lands at index 2.
                dataTXbl[indexBytesInArray + 2] = (byte)(chkSum & 0xFF);
                if (!Console.CT7SendBlockReceive(dataTXbl, out reply))
                {
                    MessageBox.Show(Console.ResMan().GetString("TimeoutDataBlock"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_ProgressBarLabel.Text = "         ";
                    m_ProgressBar.Visible = false;
                    EnableUpdate(true);
                    return;
                }
                // A reply that starts with "KO" aborts the download, and the reply text is added
                // to the error message.
                if(reply.Substring(0,2)=="KO")
                {
                    MessageBox.Show(Console.ResMan().GetString("ErrorReply")+ reply, Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_ProgressBar.Visible = false;
                    EnableUpdate(true);
                    return;
                }
                m_ProgressBar.Value = indexBytesArray;
                m_ProgressBar.Refresh();
            }

            // The loop can end on a reply other than "NB\n" before the whole file has been sent.
            // This check turns that case into a size error.
            if (indexBytesArray != nowBytesInArray)
            {
                MessageBox.Show(Console.ResMan().GetString("UpdateErrorSize"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_ProgressBarLabel.Text = "        ";
                m_ProgressBar.Visible = false;
                EnableUpdate(true);
                return;
            }

            // After the last block, the reply that ended the loop must be exactly "Programming
            // OLED\n". Any other reply is shown with the error message.
            if (reply != "Programming OLED\n")
            {
                MessageBox.Show(Console.ResMan().GetString("UpdateError") + reply, Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_ProgressBarLabel.Text = "        ";
                m_ProgressBar.Visible = false;
                EnableUpdate(true);
                return;
            }

            m_ProgressBarLabel.Text = Console.ResMan().GetString("OledProg");
            m_ProgressBarLabel.Refresh();
            m_ProgressBar.Visible = false;
            // Nothing new is sent here. The empty command only waits, with the ResponseTimeout
            // factor, for the device to report "PCOLOK\n" once it has finished programming.
            if (!Console.CT7SendReceive(false, "", out reply, ResponseTimeout))
            {
                MessageBox.Show(Console.ResMan().GetString("TimeOutOledProg"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_ProgressBarLabel.Text = "              ";
                m_ProgressBar.Visible = false;
                EnableUpdate(true);
                return;
            }
            // Success requires the exact text "PCOLOK\n". Any other reply leaves the registry
            // unchanged.
            if (reply != "PCOLOK\n")
            {
                MessageBox.Show(Console.ResMan().GetString("OledProgError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_ProgressBarLabel.Text = "              ";
                m_ProgressBar.Visible = false;
                EnableUpdate(true);
                return;
            }

            MessageBox.Show(Console.ResMan().GetString("OledProgSuccess"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            m_ProgressBarLabel.Text = "              ";
            m_ProgressBar.Visible = false;

            // save file path in registry
            Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7OLEDProgramFileName", m_CT7OLEDProgramFileName);
            // Both values are written under HKEY_CURRENT_USER\SOFTWARE\CT7 only after a successful
            // programming run. A failed run keeps the paths stored earlier.
            Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7UpdateFolder", m_CT7DSPProgramDirectory);
            EnableUpdate(true);

        }

        private void DeviceManagement_Paint(object sender, PaintEventArgs e)
        {
            // Moves the splitter by the gap between the measure button's Y position and 15.
            // When the two are equal the layout does not change.
            splitContainer1.SplitterDistance += m_MeasureBtn.Location.Y - 15;
        }

        /// <summary>
        /// The device clock is read first. If that read did not set m_CT7TimeOK,
        /// m_ProposeExportPCClock decides whether to continue, and a false result stops before the
        /// dialog opens.
        /// </summary>
        private void m_CalibrationBtn_Click(object sender, EventArgs e)
        {
            mGetCT7TimeBtn_Click(null, null);
            if (!m_CT7TimeOK)
                if (!m_ProposeExportPCClock()) return;
            Calibration m_frmCalibration = new Calibration();
            m_frmCalibration.StartPosition = FormStartPosition.CenterParent;
            m_frmCalibration.ShowDialog();

            // Add Calibration values to the table
            if (Console.m_CalibrationRDone)
                AddCalibrationToDataGrid(false);
            // The Console flags are checked after the modal Calibration dialog closes. If both are
            // set, two sets of rows are added: first with false, then with true.
            if (Console.m_CalibrationDDone)
                AddCalibrationToDataGrid(true);
        }

        /// <summary>
        /// Maps the selected list index to a timer interval in milliseconds. For example, index 4
        /// gives 2 * 60 * 1000 = 120000 ms. Index 10 gives the largest value, 7200000 ms.
        /// </summary>
        private void m_PeriodSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (m_PeriodSelect.SelectedIndex)
            {
                // -1 means no item is selected. Both -1 and any index above 10 fall back to 500
                // ms.
                case -1:
                    m_MeasureTimer.Interval = 500;
                    break;
                case 0:
                    m_MeasureTimer.Interval = 10 * 1000;
                    break;
                case 1:
                    m_MeasureTimer.Interval = 15 * 1000;
                    break;
                case 2:
                    m_MeasureTimer.Interval = 30 * 1000;
                    break;
                case 3:
                    m_MeasureTimer.Interval = 60 * 1000;
                    break;
                case 4:
                    m_MeasureTimer.Interval = 2 * 60 * 1000;
                    break;
                case 5:
                    m_MeasureTimer.Interval = 5 * 60 * 1000;
                    break;
                case 6:
                    m_MeasureTimer.Interval = 10 * 60 * 1000;
                    break;
                case 7:
                    m_MeasureTimer.Interval = 15 * 60 * 1000;
                    break;
                case 8:
                    m_MeasureTimer.Interval = 30 * 60 * 1000;
                    break;
                case 9:
                    m_MeasureTimer.Interval = 60 * 60 * 1000;
                    break;
                case 10:
                    m_MeasureTimer.Interval = 2 * 60 * 60 * 1000;
                    break;
                default:
                    m_MeasureTimer.Interval = 500;
                    break;
            }
        }

        /// <summary>
        /// Asks the device to switch with "SLOU\n", using the ResponseTimeout factor. Only the
        /// exact reply "SLOUOK\n" leads to the information message.
        /// </summary>
        private void m_ModeUpdateOLED_Click(object sender, EventArgs e)
        {
            string reply;
            if (!Console.CT7SendReceive(false, "SLOU\n", out reply, ResponseTimeout))
            {
                MessageBox.Show(Console.ResMan().GetString("TimeOutRQOledUpdateMode"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (reply != "SLOUOK\n")
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorRQOledUpdateMode"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageBox.Show(Console.ResMan().GetString("OLEDUpdateMode"), "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

            // Closes the form returned by Console.GetConsole(), but only after the device has
            // confirmed the switch.
            Console.GetConsole().Close();
        }

        private void m_StatusBtn_Click(object sender, EventArgs e)
        {
            CT7Status m_frmStatus = new CT7Status();
            m_frmStatus.StartPosition = FormStartPosition.CenterParent;
            m_frmStatus.ShowDialog();

        }

        /// <summary>
        /// Nothing happens unless PreMeasure returns true. On success, Measure runs for the indices
        /// from indexMin (1) up to 12.
        /// </summary>
        private void m_LintestBtn_Click(object sender, EventArgs e)
        {
            int i;
            int indexMin = 1;

            if (PreMeasure())
            {
                m_testProgressBar1.Minimum = 0;
                m_testProgressBar1.Maximum = 100;
                m_testProgressBar1.Value = 0;
                for (i = indexMin; i < 13; i++)
                {
                    // The progress value is 100 / 13 * i, cut down to an int. For example, i = 6
                    // gives 46, and the highest value, at i = 12, is 92.
                    m_testProgressBar1.Value = (int)(100.0 / 13 * i);
                    // A failed measurement sets i to 25, which ends the loop.
                    if (!Measure(i, true)) i = 25;
                }
                m_testProgressBar1.Value = 0;


            }
        }

        private void m_AnalysisBtn_Click(object sender, EventArgs e)
        {
            m_Analysis("");

        }
        /// <summary>
        /// Sends one "RASI" request for each checked Signal, Data and Type combination at each
        /// modulation index, and adds each reply to the grid under a label. A_Name is added to the
        /// end of every label. The final "ASIS;0;0;0;0;100\n" is sent whether or not PreMeasure
        /// succeeds.
        /// </summary>
        private void m_Analysis(String A_Name)
        {
            int indexModul;
            string reply, command;
            int combinationCount = 0, testCounterMax = 100;
            String caselets = "Asis";
            // An empty selection in any of the four lists gets its first item checked, so each
            // count is at least one and combinationCount is at least one. The lists must therefore
            // contain at least one item.
            if (m_AsisBoxSignal.CheckedItems.Count == 0) m_AsisBoxSignal.SetItemChecked(0, true);
            if (m_AsisBoxData.CheckedItems.Count == 0) m_AsisBoxData.SetItemChecked(0, true);
            if (m_AsisBoxType.CheckedItems.Count == 0) m_AsisBoxType.SetItemChecked(0, true);
            if (m_AsisBoxValue.CheckedItems.Count == 0) m_AsisBoxValue.SetItemChecked(0, true);
            // combinationCount is the number of combinations, for example 2 * 1 * 3 * 1 = 6. The Value list
            // is part of the count but is not looped over below.
            combinationCount = m_AsisBoxSignal.CheckedItems.Count * m_AsisBoxData.CheckedItems.Count * m_AsisBoxType.CheckedItems.Count * m_AsisBoxValue.CheckedItems.Count;



            if (PreMeasure())
            {
                m_testProgressBar1.Minimum = 0;
                m_testProgressBar1.Maximum = 100;
                m_testProgressBar1.Value = 0;

                int indexS, indexD, indexT;
                int indexModulMin, indexModulMax;
                // With the combined box checked the range runs from 1 up to 13. Otherwise it runs
                // from 10 up to 11. The upper bound is exclusive in both
                // cases.
                if (m_AsisCombinedBox.Checked)
                {
                    indexModulMin = 1;
                    indexModulMax = 13;
                }
                else
                {
                    indexModulMin = 10;
                    indexModulMax = 11;
                }
                // Before each index, "ASIS;1;0;0;0;100\n" must get the reply "ASISOK\n". Otherwise
                // both timers are disabled and the method returns at once, without sending the
                // final "ASIS;0;0;0;0;100\n".
                for (indexModul = indexModulMin; indexModul < indexModulMax; indexModul++)
                {
                    command = "ASIS;1;0;0;0;100\n";
                    if (!Console.CT7SendReceive(false, command, out reply) || reply != "ASISOK\n")
                    {
                        MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        m_MeasureTimer.Enabled = false;
                        m_RefreshTimer.Enabled = false;
                        return;
                    }

                    // The progress value uses the same 100 / 13 scale as m_LintestBtn_Click. For
                    // example, indexModul 10 gives 76.
                    m_testProgressBar1.Value = (int)(100.0 / 13 * indexModul);
                    // testCounterMax is 10 * indexModul (100 for index 10) whether Measure
                    // succeeds or fails, and it begins each row label.
                    testCounterMax = 10 * indexModul;
                    if (!Measure(indexModul, m_AxisDisplayResultsCheck.Checked)) testCounterMax = 10 * indexModul;

                    // Item positions come from Items.IndexOf, so each command carries the index of
                    // the item in its full list, not its position among the checked items.
                    foreach (Object objS in m_AsisBoxSignal.CheckedItems)
                    {
                        indexS = m_AsisBoxSignal.Items.IndexOf(objS);
                        foreach (Object objD in m_AsisBoxData.CheckedItems)
                        {
                            indexD = m_AsisBoxData.Items.IndexOf(objD);
                            foreach (Object objT in m_AsisBoxType.CheckedItems)
                            {
                                indexT = m_AsisBoxType.Items.IndexOf(objT);
                                caselets = testCounterMax + " " + objS + " " + objD + " " + objT;
                                // Example: combinationCount 6, with items at index 1, 0 and 2,
                                // gives "RASI;6;1;0;2;100\n".
                                command = "RASI;" + combinationCount + ";" + indexS + ";" + indexD + ";" + indexT + ";100\n";
                                // A timeout disables both timers but does not leave the loops, so
                                // the remaining combinations are still sent.
                                if (!Console.CT7SendReceive(false, command, out reply, ResponseTimeout))
                                {
                                    MessageBox.Show(Console.ResMan().GetString("TimeoutMeasure"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    m_MeasureTimer.Enabled = false;
                                    m_RefreshTimer.Enabled = false;
                                }
                                else
                                    AddReplyToDataGrid(reply, 100, 1, caselets + A_Name);

                            }
                        }
                    }
                }
            }

            m_testProgressBar1.Value = 0;
            command = "ASIS;0;0;0;0;100\n";
            if (!Console.CT7SendReceive(false, command, out reply) || reply != "ASISOK\n")
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        private void m_ChannelNameDGV_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void progressBar1_Click(object sender, EventArgs e)
        {

        }

        private void tabPage2_Click(object sender, EventArgs e)
        {

        }

        private void label3_Click(object sender, EventArgs e)
        {

        }

        private void m_AnalysisTab_Click(object sender, EventArgs e)
        {

        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }



        private void bindingNavigatorMoveNextItem_Click(object sender, EventArgs e)
        {

        }

        private void listBox2_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        private void m_TestcheckBox1_CheckedChanged(object sender, EventArgs e)
        {

        }



        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Writes the phase-delay values through SetPhaseDelayScat.
        /// </summary>
        private void m_PLL_writeBtn_Click(object sender, EventArgs e)
        {
            this.SetPhaseDelayScat();  
        }

        /// <summary>
        /// Reads the phase-delay values back through GetPhaseDelayScat.
        /// </summary>
        private void m_PLL_readBtn_Click(object sender, EventArgs e)
        {
            this.GetPhaseDelayScat();  
        }



        private void label5_Click(object sender, EventArgs e)
        {

        }

        private void label13_Click(object sender, EventArgs e)
        {

        }

        private void groupBox3_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Each parameter button calls CommaToDot before its Set...Params writer, and shows
        /// ErrorWritingParameters if the writer returns false.
        /// </summary>
        private void m_CAL_btn_Click(object sender, EventArgs e)
        {
            CommaToDot();
            if (!SetCalibParams())
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void m_TCC_btn_Click(object sender, EventArgs e)
        {
            CommaToDot();
            if (!SetTcalParams())
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void m_TDC_btn_Click(object sender, EventArgs e)
        {
            CommaToDot();
            if (!SetTDcalParams())
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void m_MIR_btn_Click(object sender, EventArgs e)
        {
            CommaToDot();
            if (!SetMirrorParams())
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void m_RMOD_btn_Click(object sender, EventArgs e)
        {
            CommaToDot();
            if (!SetModulParams())
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void m_DCA_btn_Click(object sender, EventArgs e)
        {
            CommaToDot();
            if (!SetDcalParams())
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void m_DTC_btn_Click(object sender, EventArgs e)
        {
            CommaToDot();
            if (!SetDTcoefParams())
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void m_DMOD_btn_Click(object sender, EventArgs e)
        {
            CommaToDot();
            // Uses the same SetModulParams writer as m_RMOD_btn_Click.
            if (!SetModulParams())
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void m_LDC_btn_Click(object sender, EventArgs e)
        {
            CommaToDot();
            if (!SetLEDdcParams())
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies the PC's local time into the six clock fields, then sends them with SetCT7Time,
        /// so the device receives exactly what the fields show.
        /// </summary>
        private void m_TimePCBtn_Click(object sender, System.EventArgs e)
        {
            DateTime dt = System.DateTime.Now;
            m_TimeYearNum.Value = dt.Year;
            m_TimeMonthNum.Value = dt.Month;
            m_TimeDayNum.Value = dt.Day;
            m_TimeHourNum.Value = dt.Hour;
            m_TimeMinNum.Value = dt.Minute;
            m_TimeSecNum.Value = dt.Second;

            if (!SetCT7Time())
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// GetTimeDataTemp fills both out values. Only temp is displayed, with " °C" added.
        /// </summary>
        private void m_GetTempBtn_Click(object sender, System.EventArgs e)
        {
            string tempExtend = "";
            string temp = "";
            GetTimeDataTemp(out tempExtend, out temp);
            m_CT7TempNum.Text = temp + " °C";
        }

        private void m_SetTime_Click(object sender, EventArgs e)
        {
            if (!SetCT7Time())
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Builds "STIM" followed by the field values in the pattern year-month-day
        /// hour:minute:second, with each value formatted as "00". For example, month 3 becomes
        /// "03", and a four-digit year keeps all four digits.
        /// </summary>
        private bool SetCT7Time()
        {
            string reply;
            string CT7Time = "STIM" + m_TimeYearNum.Value.ToString("00") + "-" + m_TimeMonthNum.Value.ToString("00") + "-"
            + m_TimeDayNum.Value.ToString("00") + " " + m_TimeHourNum.Value.ToString("00") + ":" + m_TimeMinNum.Value.ToString("00") + ":" + m_TimeSecNum.Value.ToString("00") + "\n";

            // If this send reports failure, a lone "\n" is sent and only the result of that second
            // send decides whether the error is shown.
            if (!Console.CT7SendReceive(false, CT7Time, out reply, 0))
            { /// Test it again with adding \n that is sometimes required
                if (!Console.CT7SendReceive(false, "\n", out reply))
                {
                    MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            // Failures are reported inside the method. It returns true on every path.
            return true;
        }

        /// <summary>
        /// Only fills the fields with fixed values ending at 23:59:55. Nothing is sent until
        /// another button calls SetCT7Time.
        /// </summary>
        private void mTestBugTimeBtn_Click(object sender, System.EventArgs e)
        { /// For debug BUG IN TIME SET

            m_TimeYearNum.Value = 2014;
            m_TimeMonthNum.Value = 9;
            m_TimeDayNum.Value = 9;
            m_TimeHourNum.Value = 23;
            m_TimeMinNum.Value = 59;
            m_TimeSecNum.Value = 55;
        }

        /// <summary>
        /// Sends "G137\n" and checks only that the reply starts with "G137". The reply is not
        /// otherwise used. m_CT7TimeOK is cleared and stays false.
        /// </summary>
        private void mGetDS1307timeBtn_Click(object sender, System.EventArgs e)
        { /// For debug BUG IN TIME SET
            m_CT7TimeOK = false;

            string reply;
            if (Console.CT7SendReceive(false, "G137\n", out reply))
            {
                if (reply.Substring(0, 4) != "G137")
                {
                    MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// m_CT7TimeOK is cleared first, so it ends up true only after a reply that starts with
        /// "GTIM" and parses as a date. A failed send leaves it false without a message.
        /// </summary>
        private void mGetCT7TimeBtn_Click(object sender, System.EventArgs e)
        { /// For debug BUG IN TIME SET
            m_CT7TimeOK = false;

            string reply;
            if (Console.CT7SendReceive(false, "GTIM\n", out reply))
            {
                if (reply.Substring(0, 4) != "GTIM")
                {
                    MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    DateTime DT = new DateTime();
                    try
                    {
                        // The date text is the 19 characters that follow the "GTIM" echo. A
                        // parse failure leaves the fields and m_CT7Params unchanged.
                        DT = DateTime.Parse(reply.Substring(4, 19));
                    }
                    catch
                    {
                        MessageBox.Show("         Unable to convert date\n         Date reading aborted. \nTry writing the date to CT7  again, than retry reading it.", "Data Format error");
                        return;
                    }

                    // The fields and m_CT7Params.CT7Time are updated only after a successful
                    // parse. m_CT7TimeOK is set last.
                    m_TimeYearNum.Value = DT.Year;
                    m_TimeMonthNum.Value = DT.Month;
                    m_TimeDayNum.Value = DT.Day;
                    m_TimeHourNum.Value = DT.Hour;
                    m_TimeMinNum.Value = DT.Minute;
                    m_TimeSecNum.Value = DT.Second;

                    m_CT7Params.CT7Time = DT;
                    m_CT7TimeOK = true;
                }
            }
        }

        /// <summary>
        /// Sends "STOP\n" and ignores both the result and the reply.
        /// </summary>
        private void m_SleepBtn_Click(object sender, EventArgs e)
        {
            string reply;
            Console.CT7SendReceive(false, "STOP\n", out reply);
        }

        /// <summary>
        /// Reads three reply lines in turn: the first after "GVER\n", then one after each "\n". The
        /// first goes to m_DSPVersionLbl1 and DSPversion, the second to m_DSPVersionLbl2 and
        /// DSPBuiltDate. The third is read but not stored, and a failure at any step skips the
        /// later ones.
        /// </summary>
        private void m_DSPVerBtn_Click(object sender, EventArgs e)
        {
            string reply;
            if (!Console.CT7SendReceive(false, "GVER\n", out reply))
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                m_DSPVersionLbl1.Text = reply;
                m_CT7Params.DSPversion = m_DSPVersionLbl1.Text;

                if (!Console.CT7SendReceive(false, "\n", out reply))
                {
                    MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    m_DSPVersionLbl2.Text = reply;
                    m_CT7Params.DSPBuiltDate = m_DSPVersionLbl2.Text;
                    if (!Console.CT7SendReceive(false, "\n", out reply))
                        MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }



        }

        /// <summary>
        /// Sends "B\n" with a last argument of 0 and ignores both the result and the reply.
        /// </summary>
        private void m_BeepBtn_Click(object sender, EventArgs e)
        {
            string reply;
            Console.CT7SendReceive(false, "B\n", out reply,
            0);

        }

        private void m_RefPhaseCoarseBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Writes "100.00" into column 3 of rows 0 to 6. This and the other row-filling handlers
        /// need at least seven grid rows.
        /// </summary>
        private void m_SetMirror100Btn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[3].Value = "100.00";
            }
        }

        /// <summary>
        /// Writes a separate fixed value into column 3 of each of the seven rows.
        /// m_SetDefaultsBtn_Click uses these values, not the 100.00 set.
        /// </summary>
        private void m_SetMirrorBtn_Click(object sender, EventArgs e)
        {
           
            ChannelParametersDGV.Rows[0].Cells[3].Value = "82.6";
            ChannelParametersDGV.Rows[1].Cells[3].Value = "83.1";
            ChannelParametersDGV.Rows[2].Cells[3].Value = "85.2";
            ChannelParametersDGV.Rows[3].Cells[3].Value = "89.9";
            ChannelParametersDGV.Rows[4].Cells[3].Value = "90.5";
            ChannelParametersDGV.Rows[5].Cells[3].Value = "83.8";
            ChannelParametersDGV.Rows[6].Cells[3].Value = "89.5";
        }

        /// <summary>
        /// Writes "10.00" into col_DTcoef. m_SetScatteringBtn_Click writes "5.00" into the same
        /// column, so whichever runs last decides the value.
        /// </summary>
        private void m_SetDust100Btn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[col_DTcoef].Value = "10.00";
            }
        }

        private void m_SetCalTo1Btn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[1].Value = "1.00";
            }
        }

        private void m_SetScatteringBtn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[col_DTcoef].Value = "5.00";
            }
        }

        private void m_SetTCalTo0Btn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[2].Value = "0.00";
            }
        }

        private void m_SetTDCalTo0Btn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[col_DTcal].Value = "0.00";
            }
        }

        private void m_SetDCalTo1Btn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[col_Dcal].Value = "1.00";
            }
        }

        /// <summary>
        /// Fills column 4 with m_LEDcurrent_Default.
        /// </summary>
        private void m_DefaultLED_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[4].Value = m_LEDcurrent_Default;
            }
        }

        /// <summary>
        /// Copies column 4 into col_Dmodul row by row. m_CopyDModulationBtn_Click copies in the
        /// other direction.
        /// </summary>
        private void m_CopyModulationBtn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[col_Dmodul].Value = ChannelParametersDGV.Rows[i].Cells[4].Value;
            }

        }

        private void m_SetLED128Btn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[col_LEDdc].Value = m_LEDDC_Default;
            }
        }

        private void m_CopyDModulationBtn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[4].Value = ChannelParametersDGV.Rows[i].Cells[col_Dmodul].Value;
            }

        }

        /// <summary>
        /// Only fills grid cells; nothing is sent to the device here. The order matters:
        /// m_DefaultLED_Click must run before m_CopyModulationBtn_Click so that col_Dmodul receives
        /// the default LED value. The col_DTcoef values come from m_SetDust100Btn_Click ("10.00").
        /// </summary>
        private void m_SetDefaultsBtn_Click(object sender, EventArgs e)
        {
            m_SetCalTo1Btn_Click(null, null);
            m_SetTCalTo0Btn_Click(null, null);

            m_SetMirrorBtn_Click(null, null);
            m_DefaultLED_Click(null, null);
            m_CopyModulationBtn_Click(null, null);

            m_SetDust100Btn_Click(null, null);
            m_SetDCalTo1Btn_Click(null, null);
            m_SetTDCalTo0Btn_Click(null, null);
            m_SetDNOTo0Btn_Click(null, null);

            m_SetLED128Btn_Click(null, null);
            m_Set_R_PGA_btn_Click_1(null, null);
            m_Set_D_PGA_btn_Click_1(null, null);
            m_Set_R_PGA_Rin_btn_Click(null, null);
            m_Set_D_PGA_Rin_btn_Click(null, null);

            m_Set_RD_repeat_btn_Click(null, null);
            m_defaultFilterBtn_Click(null, null);
        }



        /// <summary>
        /// Applies the defaults, then calls GetParams_Click, then copies column 4 into col_Dmodul
        /// again. As a result col_Dmodul matches column 4 as GetParams_Click left it.
        /// </summary>
        private void m_UpdateParamBtn_Click(object sender, EventArgs e)
        {
            m_SetDefaultsBtn_Click(null, null);
            GetParams_Click(null, null);

            m_CopyModulationBtn_Click(null, null);
        }
    }
}
