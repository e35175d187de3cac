/*
 * Button and checkbox handlers of the DeviceManagement control exchange text commands with the CT7
 * through Console.CT7SendReceive, and show the results in message boxes or on the form. They cover
 * a calibration summary, 16-bit IO presets for analog power on and off, a power supply test with a
 * verdict for each of eight voltages, clamping of the area of interest, GPIO write and read-back,
 * and dust channel parameter columns. They also cover a humidity and temperature read, external
 * data switches and precision commands. The report handlers read m_CT7Params only after the Get*
 * calls that precede them, and the power test switches analog power on before it measures.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace CT7
{
    public partial class DeviceManagement : UserControl
    {
        #region last calibration

        /// <summary>
        /// A failed parameter read only shows an error box, and the report is still built from
        /// whatever m_CT7Params currently holds.
        /// </summary>
        private void m_LastCalibrBtn_Click_1(object sender, EventArgs e)
        {
            if (!(GetMirrorParams() && GetDTcoefParams()))
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorReadingParameters"),
                               Console.ResMan().GetString("Error"), MessageBoxButtons.OK,
                               MessageBoxIcon.Error);
            }
            
            // The calibration-dates handler is called directly with null arguments, and
            // LastRcalib, LastDcalib and their temperatures are read after it returns.
            m_getCalibdates_Click(null, null);

            //get the "wavelengths" from the channel name grid
            for (int row = 0; row < 7; row++)
            {
                // Column 1 of each of the first seven grid rows is cast to string, so an empty
                // cell gives null and a non-string value throws InvalidCastException.
                m_CT7Params.Channels[row] = (string)m_ChannelNameDGV.Rows[row].Cells[1].Value;
            }



            // The "dd-MM-yyyy HH" format shows the date and only the 24-hour hour, and a literal
            // "h" follows it. The temperatures use the default ToString of the current culture.
            string s = "Last calibration was performed:\r\n" +
            m_CT7Params.LastRcalib.ToString("dd-MM-yyyy HH") + "h for Reflection channel.  " + " (T="
            + m_CT7Params.LastRcalibT.ToString() + "C)\r\n"
            + m_CT7Params.LastDcalib.ToString("dd-MM-yyyy HH") + "h for Dust channel.   " + " (T="
            + m_CT7Params.LastDcalibT.ToString() + "C)\r\n";
            s += "\r\n";
            s += "CT7 is calibrated to following values of targets: \r\n";
            s += "\r\n";
            s += "Channel    Wavelength  Reflection Target  Dust Target \r\n";
            for (int row = 0; row < 7; row++)
            {
                // Columns are lined up with fixed runs of spaces, not tabs. Reflection targets get
                // two decimals and dust targets one, so an RTCoef of 45.678 prints "45.68 %" and a
                // DTCoef of 12.34 prints "12.3 %".
                s+=row.ToString() + "                 " +  m_CT7Params.Channels[row] + 
                    "             " +  m_CT7Params.RTCoef[row].ToString("F2") + " %                  " +
                    m_CT7Params.DTCoef[row].ToString("F1") + " %\r\n";
            }
            s += "\r\nNote: date format: dd-mm-yyyy hh.\r\n";

           

            MessageBox.Show(s, "Last Calibration: dates and coefficients", MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
        }

        #endregion

        #region common

        /// <summary>
        /// Setting m_ILEDbox.Checked raises that box's own CheckedChanged whenever the value
        /// actually changes.
        /// </summary>
        private void m_ILEDChBox2_CheckedChanged(object sender, EventArgs e)
        {
            m_ILEDbox.Checked = m_ILEDChBox2.Checked;
        }

        /// <summary>
        /// According to the item comments, this preset leaves bits 1, 2, 5 and 6 clear and sets all
        /// the others, which is 0xFF99. Vaux auto is enabled, and the send handler is called at
        /// once so the device receives the pattern.
        /// </summary>
        private void m_APowerONBtn_Click(object sender, EventArgs e)
        {
            m_IO16ListBox.SetItemChecked(0, true);         /*16 bit value 1       */
            m_IO16ListBox.SetItemChecked(1, false);         /*16 bit value 2       */
            m_IO16ListBox.SetItemChecked(2, false);         /*16 bit value 4       */
            m_IO16ListBox.SetItemChecked(3, true);         /*16 bit value 8       */
            m_IO16ListBox.SetItemChecked(4, true);         /*16 bit value 16      */
            m_IO16ListBox.SetItemChecked(5, false);         /*16 bit value 32      */
            m_IO16ListBox.SetItemChecked(6, false);         /*16 bit value 64      */
            m_IO16ListBox.SetItemChecked(7, true);         /*16 bit value 128     */
            m_IO16ListBox.SetItemChecked(8, true);         /*16 bit value 256     */
            m_IO16ListBox.SetItemChecked(9, true);         /*16 bit value 512     */
            m_IO16ListBox.SetItemChecked(10, true);         /*16 bit value 1024 */
            m_IO16ListBox.SetItemChecked(11, true);         /*16 bit value 2048 */
            m_IO16ListBox.SetItemChecked(12, true);         /*16 bit value 4096*/
            m_IO16ListBox.SetItemChecked(13, true);         /*16 bit value 8192*/
            m_IO16ListBox.SetItemChecked(14, true);         /*16 bit value 16384*/
            m_IO16ListBox.SetItemChecked(15, true);         /*16 bit value 32768*/
            m_VauxAutoCBx.Checked = true;   
            m_IO16SendBtn_Click(null, null);
        }

        /// <summary>
        /// All sixteen items are checked, which is 0xFFFF by the item comments. This differs from
        /// the power-on preset only in bits 1, 2, 5 and 6.
        /// </summary>
        private void m_APowerOFFBtn_Click(object sender, EventArgs e)
        {
            m_IO16ListBox.SetItemChecked(0, true);         /*16 bit value 1       */
            m_IO16ListBox.SetItemChecked(1, true);         /*16 bit value 2       */
            m_IO16ListBox.SetItemChecked(2, true);         /*16 bit value 4       */
            m_IO16ListBox.SetItemChecked(3, true);         /*16 bit value 8       */
            m_IO16ListBox.SetItemChecked(4, true);         /*16 bit value 16      */
            m_IO16ListBox.SetItemChecked(5, true);         /*16 bit value 32      */
            m_IO16ListBox.SetItemChecked(6, true);         /*16 bit value 64      */
            m_IO16ListBox.SetItemChecked(7, true);         /*16 bit value 128     */
            m_IO16ListBox.SetItemChecked(8, true);         /*16 bit value 256     */
            m_IO16ListBox.SetItemChecked(9, true);         /*16 bit value 512     */
            m_IO16ListBox.SetItemChecked(10, true);         /*16 bit value 1024 */
            m_IO16ListBox.SetItemChecked(11, true);         /*16 bit value 2048 */
            m_IO16ListBox.SetItemChecked(12, true);         /*16 bit value 4096*/
            m_IO16ListBox.SetItemChecked(13, true);         /*16 bit value 8192*/
            m_IO16ListBox.SetItemChecked(14, true);         /*16 bit value 16384*/
            m_IO16ListBox.SetItemChecked(15, true);         /*16 bit value 32768*/
            m_VauxAutoCBx.Checked = true;
            m_IO16SendBtn_Click(null, null);
        }

        /// <summary>
        /// Analog power is switched on first, so every voltage is measured with the analog supply
        /// enabled. If GetBattVolt fails, only a timeout message is shown and no report is built.
        /// </summary>
        private void m_TestPowerBtn_Click(object sender, EventArgs e)
        {
            string s;
            double battVolt;

            m_APowerONBtn_Click(null, null);            //power on analog

            if (!GetBattVolt(out battVolt))             //read power status
            {
                MessageBox.Show(Console.ResMan().GetString("TimeoutMeasure"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                s = "CT7 Power Supply test\n\n";
                // The comparisons are strict, so a V LED reading of exactly 8.0 is NOK. USB is OK
                // above 4.2 and up to 5.14, "Change USB cable" covers readings above 2.8 up to
                // 4.2, and anything lower gives "No USB supply". For the battery, a reading above
                // 3.45 means "No Battery" and one at 2.2 or below means "Deep discharge". The DCDC
                // input reads Battery from just above 2 up to below 2.8, Brown USB from 2.8 up to
                // 4 (so 3.0 gives Brown USB), and USB above 4.
                s = s + "Pos.   Voltage\tvalue\tLimits\tEvaluation.\r\n" +
                    "\r\n0    V Led:       \t" + m_CT7Params.VxADC[0].ToString("0.0 V") + "\t8.0-9.0V\t" +
                    ((m_CT7Params.VxADC[0] > 8) ? (m_CT7Params.VxADC[0] < 9) ? "OK" : "NOK" : "NOK") +
                    "\n1    3.3V Digital:\t" + m_CT7Params.VxADC[1].ToString("0.0 V") + "\t3.1-3.4V\t" +
                    ((m_CT7Params.VxADC[1] > 3.1) ? (m_CT7Params.VxADC[1] > 3.45) ? "NOK" : "OK" : "NOK") +
                    "\n2    V USB:       \t" + m_CT7Params.VxADC[2].ToString("0.0 V") + "\t4.2-5.1V\t" +
                    ((m_CT7Params.VxADC[2] > 4.2) ? (m_CT7Params.VxADC[2] > 5.14) ? "NOK" : "OK" : (m_CT7Params.VxADC[2] > 2.8) ? "Change USB cable" : "No USB supply") +
                    "\n3    V Baterry:   \t" + m_CT7Params.VxADC[3].ToString("0.0 V") + "\t2.2-3.2V\t" +
                    ((m_CT7Params.VxADC[3] > 2.2) ? (m_CT7Params.VxADC[3] > 3.45) ? "No Battery" : "OK" : "Deep discharge") +
                    "\n4    5V Digital:  \t" + m_CT7Params.VxADC[4].ToString("0.0 V") + "\t4.8-5.1V\t" +
                    ((m_CT7Params.VxADC[4] > 4.8) ? (m_CT7Params.VxADC[4] > 5.14) ? "over voltage" : "OK" : "NOK") +
                    "\n5    5V Analog:   \t" + m_CT7Params.VxADC[5].ToString("0.0 V") + "\t4.8-5.1V\t" +
                    ((m_CT7Params.VxADC[5] > 4.8) ? (m_CT7Params.VxADC[5] > 5.14) ? "over voltage" : "OK" : "NOK") +
                    "\n6    3.3V DSP:    \t" + m_CT7Params.VxADC[6].ToString("0.0 V") + "\t3.2-3.4V\t" +
                    ((m_CT7Params.VxADC[6] > 3.2) ? (m_CT7Params.VxADC[6] > 3.45) ? "NOK" : "OK" : "NOK") +
                    "\n7    DCDC input:  \t" + m_CT7Params.VxADC[7].ToString("0.0 V") + "\t 2V / 4V\t" +
                    ((m_CT7Params.VxADC[7] > 2) ?
                        (m_CT7Params.VxADC[7] < 2.8) ? "Battery" :
                            (m_CT7Params.VxADC[7] > 4) ? "USB" : "Brown USB"
                        : "NOK");

                // Above 3.45 V the battery is reported as missing, otherwise the text already
                // shown in m_BattStateLbl is copied into the report.
                s = s + "\n\n" + ((m_CT7Params.VxADC[3] > 3.45) ? " Battery evaluation: No Battery" : " Battery evaluation: " + m_BattStateLbl.Text);

                s = s + "\r\n\r\nConclusions:\n\n";

                // The else if binds to the inner if, so USB remarks appear only above 2.8 V. A
                // reading of 4.0 gives the cable message, and readings from 4.2 to 5.14 add
                // nothing.
                if (m_CT7Params.VxADC[2] > 2.8)
                    if (m_CT7Params.VxADC[2] > 5.14) s = s + "USB: Input over-voltage - DISCONNECT USB! \n";
                    else if (m_CT7Params.VxADC[2] < 4.2) s = s + "Excessive voltage drop over USB cable. Try another cable\n";

                // Each supply line adds a conclusion only when its reading is outside the range
                // tested, and in-range readings add an empty string.
                s = s + ((m_CT7Params.VxADC[0] < 8) || (m_CT7Params.VxADC[0] > 9) ? "V-LED: Possible DCDC failure - contact ValriMex\n" : "");
                s = s + ((m_CT7Params.VxADC[1] < 3.1) || (m_CT7Params.VxADC[1] > 3.45) ? "3.3V Digital: Possible circuit failure - contact ValriMex\n" : "");
                // The battery gets one of three outcomes: deep discharge at 2.2 V or below, not
                // present above 3.45 V, and no remark in between.
                s = s + ((m_CT7Params.VxADC[3] > 2.2) ? ((m_CT7Params.VxADC[3] > 3.45) ? "Battery not present. Check contacts. \n" : "") : "Battery Deeply discharged. Try replacing it.\n");
                s = s + ((m_CT7Params.VxADC[4] < 4.8) || (m_CT7Params.VxADC[4] > 5.14) ? "5V Digital: Possible circuit failure - contact ValriMex\n" : "");
                s = s + ((m_CT7Params.VxADC[5] < 4.8) || (m_CT7Params.VxADC[5] > 5.14) ? "5V Analog: Possible circuit failure - contact ValriMex\n" : "");
                // The DSP lower limit is 3.2 V, as in the table above.
                s = s + ((m_CT7Params.VxADC[6] < 3.2) || (m_CT7Params.VxADC[6] > 3.45) ? "3.3V DSP: Possible circuit failure - contact ValriMex\n" : "");
                // Readings above 2 and up to 2.8 count as battery supply, and readings strictly
                // between 3.5 and 4.5 count as USB supply. The lines that follow are independent
                // ifs, so a reading below 1.6, such as 1.5, adds both low-voltage lines.
                if (m_CT7Params.VxADC[7] > 2)
                {
                    if (m_CT7Params.VxADC[7] <= 2.8) s = s + "CT7 supplied by battery. OK\n";
                    else if (m_CT7Params.VxADC[7] > 3.5 && m_CT7Params.VxADC[7] < 4.5) s = s + "CT7 supplied by USB. OK\n";
                }
                if (m_CT7Params.VxADC[7] > 4.5) s = s + "DCDC input overvoltage\n";
                if (m_CT7Params.VxADC[7] > 2.8 && m_CT7Params.VxADC[7] <= 3.5) s = s + "DCDC supply: brown USB supply. Try another USB cable.\n";
                if (m_CT7Params.VxADC[7] <= 2) s = s + "DCDC input: low voltage. Deep doscharge of battery\n";
                if (m_CT7Params.VxADC[7] < 1.6) s = s + "DCDC input: low voltage. Battery failure.\n";

                MessageBox.Show(s, "CT7 Power Supply Test report", MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            }
        }

        #endregion

        #region logging

        /// <summary>
        /// This runs whenever visibility changes, in either direction. An open log file is closed
        /// and logging is unchecked, and the external data group and checkbox are set to match
        /// Console.ExternalMode.
        /// </summary>
        private void DeviceManagement_VisibleChanged(object sender, EventArgs e)
        {
            if (m_LogToFileChkBox.Checked && LogWriter != null) LogWriter.Close();
            m_LogToFileChkBox.Checked = false;

            m_ExternalDataGrp.Visible = Console.ExternalMode;
            m_ExternalDataChkBox.Checked = Console.ExternalMode;  
        }

        #endregion

        #region Area of interrest

        /// <summary>
        /// Start plus length is kept within RAWDATA_LENGTH, with the length never cut below 25. If
        /// the start is RAWDATA_LENGTH - 10, the length would become 10, so it is raised to 25 and
        /// the start moves back to RAWDATA_LENGTH - 25. Setting Value raises ValueChanged again,
        /// but by then the sum fits and the nested call changes nothing.
        /// </summary>
        private void m_LengthNumbX_ValueChanged_1(object sender, EventArgs e)
        {
            if (m_StartNumbX.Value + m_LengthNumbX.Value > RAWDATA_LENGTH)
            {
                m_LengthNumbX.Value = RAWDATA_LENGTH - m_StartNumbX.Value;
                if (m_LengthNumbX.Value < 25)
                {
                    m_LengthNumbX.Value = 25;
                    m_StartNumbX.Value = RAWDATA_LENGTH - m_LengthNumbX.Value;
                }
            }
        }

        /// <summary>
        /// This applies the same clamp as the length handler, so editing either control keeps the
        /// window inside the raw data.
        /// </summary>
        private void m_StartNumbX_ValueChanged(object sender, EventArgs e)
        {
            if (m_StartNumbX.Value + m_LengthNumbX.Value > RAWDATA_LENGTH)
            {
                m_LengthNumbX.Value = RAWDATA_LENGTH - m_StartNumbX.Value;
                if (m_LengthNumbX.Value < 25)
                {
                    m_LengthNumbX.Value = 25;
                    m_StartNumbX.Value = RAWDATA_LENGTH - m_LengthNumbX.Value;
                }
            }
        }

        #endregion

        #region GPIO

        /// <summary>
        /// The command is "WGIO;" followed by eight 0/1 characters, from GPIO 17 down to GPIO 10.
        /// With only 17 and 10 checked it reads "WGIO;10000001" plus a newline.
        /// </summary>
        private void m_GPIOSendBtn_Click(object sender, EventArgs e)
        {
            string ret;
            string sGPIO = "WGIO;";

            
            sGPIO += m_GPIO_17_S.Checked ? "1" : "0";
            sGPIO += m_GPIO_16_S.Checked ? "1" : "0";
            sGPIO += m_GPIO_15_S.Checked ? "1" : "0";

            sGPIO += m_GPIO_14_S.Checked ? "1" : "0";
            sGPIO += m_GPIO_13_S.Checked ? "1" : "0";
            sGPIO += m_GPIO_12_S.Checked ? "1" : "0";

            sGPIO += m_GPIO_11_S.Checked ? "1" : "0";
            sGPIO += m_GPIO_10_S.Checked ? "1" : "0";

            sGPIO += "\n";

            // The send result is not checked. The UI thread then sleeps 400 ms before the
            // read-back, which refreshes the _R checkboxes from the device.
            Console.CT7SendReceive(false, sGPIO, out ret);
            System.Threading.Thread.Sleep(400);
            m_GPIOREADBtn_Click(null, null);
        }

        private void m_GPIOREADBtn_Click(object sender, EventArgs e)
        {
            if (!GetGPIO())
            {
                MessageBox.Show(Console.ResMan().GetString("TimeoutMeasure"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sends RGIO and expects a reply of "RGIO;" followed by a decimal number. Any other first
        /// field returns false. A reply with no second field throws IndexOutOfRangeException, and
        /// text that is not a number, or a value above 65535, makes Convert.ToUInt16 throw.
        /// </summary>
        private bool GetGPIO()
        {
            string ret, str;
            char[] sep = { ';', '\n' };
            string[] part;
            uint val;

            str = "RGIO\n";

            if (!Console.CT7SendReceive(false, str, out ret)) return false;

            part = ret.Split(sep);
            if (part[0] != "RGIO") return false;

            val = System.Convert.ToUInt16(part[1]);

            // Bits 0 to 7 map to GPIO 10 to 17, and higher bits are ignored. A reply value of 129
            // (0x81) checks only GPIO 10 and GPIO 17.
            m_GPIO_10_R.Checked = ((val & 0x0001) == 0x0001);
            m_GPIO_11_R.Checked = ((val & 0x0002) == 0x0002);
            m_GPIO_12_R.Checked = ((val & 0x0004) == 0x0004);
            m_GPIO_13_R.Checked = ((val & 0x0008) == 0x0008);
            m_GPIO_14_R.Checked = ((val & 0x0010) == 0x0010);
            m_GPIO_15_R.Checked = ((val & 0x0020) == 0x0020);
            m_GPIO_16_R.Checked = ((val & 0x0040) == 0x0040);
            m_GPIO_17_R.Checked = ((val & 0x0080) == 0x0080);

            return true;
        }

        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        #endregion GPIO

        #region Dust Channel settings

        /// <summary>
        /// CommaToDot runs before the DNO column is sent with the WDNO command, and a failed write
        /// shows an error box.
        /// </summary>
        private void m_WDNO_Click(object sender, EventArgs e)
        {
            CommaToDot();
            if (!SetColumnOfParams("WDNO", col_DNO))
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK,
                              MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Only the grid is changed here, and the device receives the zeros only when WDNO is
        /// written.
        /// </summary>
        private void m_SetDNOTo0Btn_Click(object sender, EventArgs e)
        {
            for (int row = 0; row < 7; row++)
            {
                ChannelParametersDGV.Rows[row].Cells[col_DNO].Value = "0.0";
                //Similar to GuessDNO but simpler since there is no calibration measurement needed to calculate this...
            }
        }

        private void m_Set_RD_repeat_btn_Click(object sender, EventArgs e)
        {
            for (int row = 0; row < 7; row++)
            {
                // Column 9 is the same column that the WRMC button sends, so these ones reach the
                // device only through the WRMC and WDMC writes.
                ChannelParametersDGV.Rows[row].Cells[9].Value = "1";
                ChannelParametersDGV.Rows[row].Cells[col_DMC].Value = "1";
            }
        }

        /// <summary>
        /// The current measure configuration's Sx flags choose the channels. For each enabled
        /// channel, DNO is set to the value in column col_Dcal + channel of the second-to-last
        /// MeasureDGV row, minus 0.03. Disabled channels keep their DNO, and with fewer than two
        /// measure rows the row index is negative and the access throws.
        /// </summary>
        private void m_GuessDNOBtn_Click(object sender, EventArgs e)
        {
            bool[] sx_trial = new bool[7];       /*create copy of Sx for measure config*/
            int channel;
            int row;
            int X_Values;

            X_Values = col_Dcal;

            int measConf = m_MeasureConfig.MeasureConfigIndex;
            MeasureConfiguration cfg = m_MeasureConfig.MeasureConfigList[measConf];
            DataGridViewRow curr_cfg = m_MeasureConfig.m_MeasureCfgDGV.Rows[measConf];
            /*starting one row above last data 
                          row - last data, row-1 - erase row, row-2 - data with calibration 1-10 used for detecting DNO*/
            row = MeasureDGV.Rows.Count - 2;

            int channelCnt = 0;

            for (channel = 0; channel < 7; channel++)
            {
                sx_trial[channel] = cfg.Sx[channel];

                //only channels enabled in the measure configuration
                if (sx_trial[channel])
                {
                    ChannelParametersDGV.Rows[channel].Cells[col_DNO].Value = System.Convert.ToString(-.03 + System.Convert.ToDouble(MeasureDGV.Rows[row].Cells[X_Values + channel].Value));
                    channelCnt++;
                }
            }
        }
        #endregion
        /// <summary>
        /// A successful read shows humidity and temperature with their default number formatting,
        /// and any failure shows " NC ".
        /// </summary>
        private void m_ReadRhBtn_Click(object sender, EventArgs e)
        {
            double  Rh=0, temp;

            if (m_ReadRh(out temp, out Rh))
                m_RhLabel.Text = "Rh:" + Rh.ToString() + "%  t:" + temp.ToString()+ "°C";
            else
                m_RhLabel.Text = " NC ";
        }

        /// <summary>
        /// The outputs are preset to temperature 200 and rh 0, so those values remain whenever
        /// false is returned. The reply is expected as "GTRH;rh;temperature", with humidity first.
        /// </summary>
        private bool m_ReadRh(out double temperature, out double rh)
        {
            char[] sep = { ';', '\n' };
            temperature = 200;
            rh = 0;
            string ret, str;
            string[] part;

            str = "GTRH\n";

            if (!Console.CT7SendReceive(false, str, out ret))
                return false;

            else
            {
                part = ret.Split(sep);
                if (part[0] != "GTRH") return false;
                else
                {
                    rh = System.Convert.ToDouble(part[1]);
                    temperature = System.Convert.ToDouble(part[2]);
                    return true;
                }
            }
        }

        /// <summary>
        /// The flag and all three external checkboxes always follow this checkbox, so unchecking it
        /// clears every one of them.
        /// </summary>
        private void m_ExternalDataChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (m_ExternalDataChkBox.Checked)
            {
                m_ExternalDataFlag = true;
                m_External_RH_Chbox.Checked = true;
                m_External_T_A_Chbox.Checked = true;
                m_External_T_B_Chbox.Checked = true;
            }
            else
            {
                m_ExternalDataFlag = false;
                m_External_RH_Chbox.Checked = false;
                m_External_T_A_Chbox.Checked = false;
                m_External_T_B_Chbox.Checked = false;
            }
        }


        private void m_GPIO_11_R_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Column 9 of the parameter grid is sent with WRMC.
        /// </summary>
        private void m_RMC_btn_Click(object sender, EventArgs e)
        {
            if (!SetColumnOfParams("WRMC", 9))
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK,
                              MessageBoxIcon.Error);
            }
        }

        private void m_DMC_btn_Click(object sender, EventArgs e)
        {
            if (!SetColumnOfParams("WDMC", col_DMC))
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK,
                              MessageBoxIcon.Error);
            }
        }

        #region Device setup for Test user

        /// <summary>
        /// Sends SRFT with argument 0. The reply is ignored, and the extra argument 0 is passed
        /// through to CT7SendReceive.
        /// </summary>
        private void m_PrecisionLowBtn_Click(object sender, EventArgs e)
        {
            string ret;
            string sRF = "SRFT;0\n";
            Console.CT7SendReceive(false, sRF, out ret, 0);
        }

        /// <summary>
        /// Same as the low-precision command, but with argument 1.
        /// </summary>
        private void m_PrecisionHighBtn_Click(object sender, EventArgs e)
        {
            string ret;
            string sRF = "SRFT;1\n";
            Console.CT7SendReceive(false, sRF, out ret, 0);
        }

        #endregion

        /// <summary>
        /// The components container is disposed only on an explicit Dispose, not from a finalizer,
        /// and the base control is disposed in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
