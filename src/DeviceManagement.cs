/*
 * Lets the user read, edit and write a CT7 instrument's per-channel parameter table over its
 * serial link, and upload a new DSP program to it. Most parameter groups have a pair of methods.
 * The Get method sends a four-letter read command, checks that the reply echoes it, and copies
 * seven fields into both a ChannelParametersDGV column and an array on m_CT7Params. The Set method
 * joins the same column into a write command and accepts only the exact command-plus-OK reply.
 * GetParams_Click and SetParams_Click chain these with a short-circuit ||, so the first failure
 * stops the sequence and shows one error. All traffic goes through static Console methods,
 * ConnectionChanged decides which controls can start it, and the update handler sends a file in
 * checksummed blocks for as long as the instrument answers NB.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using Microsoft.Win32;

namespace CT7
{
    public partial class DeviceManagement : UserControl
    {
        // Columns of ChannelParametersDGV: R values in 1..9, D values in col_Dcal..col_DMC (R + 9,
        // DNO only on the D side), LEDdc last. MeasureDGV reuses them (3..9 R, col_Dcal..16 D,
        // then the extra columns from col_IDS).
        private const int col_Dcal = 10, col_DTcal = 11, col_DTcoef = 12, col_Dmodul = 13, col_GDR = 14, col_IDR = 15;
        /// <summary>
        /// PARAM_lastColumn is one past col_LEDdc and is the exclusive upper bound of the column
        /// loops in CommaToDot and SetParams_Click, so columns 1..20 are scanned.
        /// </summary>
        private const int col_IDS = 17, col_DNO = 18, col_DMC = 19, col_LEDdc = 20, PARAM_lastColumn = 21;
        // Samples per LED in the instrument's raw buffers.
        private const int RAWDATA_LENGTH = 4800;
        /// <summary>
        /// A const can only be set from another const, so Console.ResponseTimeout is a compile-time
        /// constant and this copy changes only when rebuilt.
        /// </summary>
        private const int ResponseTimeout = Console.ResponseTimeout;
        // Constants, because CT7Params' constructor reads them from a static initializer.
        private const int m_LEDDC_Default = 128;
        private const double m_LEDcurrent_Default = 0.6;

        /// <summary>
        /// Supplied by the caller of the constructor and kept for the lifetime of this control; it
        /// is not created here.
        /// </summary>
        private MeasureConfigurationPanel m_MeasureConfig;
        // Writer: parameter and raw-data files; LogWriter: the measurement log (null when off).
        private StreamWriter Writer, LogWriter;
        /// <summary>
        /// Allocated once when the control is built; each buffer holds 8 × 4800 = 38,400 shorts.
        /// </summary>
        private short[,] RRawData = new short[8, RAWDATA_LENGTH], SRawData = new short[8, RAWDATA_LENGTH];
        private bool m_CT7TimeOK, m_ExternalDataFlag;
        private string m_MeasureFileName;
        /// <summary>
        /// The update folder is seeded by the constructor from the registry and replaced by the
        /// folder of each file picked in m_UpdateCT7Soft_Click; m_CT7DSPProgramFileName holds the
        /// path last picked there.
        /// </summary>
        private string m_CT7DSPProgramDirectory, m_CT7DSPProgramFileName, m_CT7OLEDProgramFileName;
        // Controls that only talk to the instrument; ConnectionChanged enables them.
        private Control[] m_DeviceControls;

        /// <summary>
        /// Built by the console before the serial port exists, so nothing is sent from here.
        /// </summary>
        public DeviceManagement(MeasureConfigurationPanel MeasureConfig)
        {
            // Rows 0..6 of m_ChannelNameDGV and ChannelParametersDGV must already exist once this
            // returns, or the indexing below throws ArgumentOutOfRangeException.
            InitializeComponent();
            m_MeasureConfig = MeasureConfig;
            // Column 0 shows the channel index as text and column 1 the editable name, which
            // m_ChannelNameDGV_CellEndEdit reads back.
            for (int i = 0; i < 7; i++)
            {
                m_ChannelNameDGV.Rows[i].Cells[0].Value = i.ToString();
                m_ChannelNameDGV.Rows[i].Cells[1].Value = Console.ChannelNames[i];
            }
            // Copies the names just loaded into the MeasureDGV headers and the
            // ChannelParametersDGV rows.
            ChannelNamesUpdate();
            string updateFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\CT7\\Update";
            // Registry.GetValue returns the default when the value is missing but null when the
            // key itself is missing, so the ?? covers a first run with no key; the result becomes
            // the starting folder of the update file dialog.
            m_CT7DSPProgramDirectory = (string)Registry.GetValue(Console.m_HKEY_CT7, "CT7UpdateFolder", updateFolder) ?? updateFolder;
            m_PeriodSelect.SelectedIndex = 0;
            // The restore-defaults handler is called with null sender and args, so it must not
            // depend on either.
            m_OptiRestoreDefaultsBtn_Click(null, null);
            // Only these controls, plus m_ContinuousMeasureBtn, are switched by ConnectionChanged;
            // a new control that talks to the instrument must be added here to be disabled when
            // the link drops.
            m_DeviceControls = new Control[] { m_ParamWritePnl, m_ParamDeviceGrp, m_PLLGrp, m_AnalysisGrp, m_ExternalDataGrp, m_CalibTab,
                m_DeviceTab, m_IOTab, m_RawTab, m_MeasureBtn };
        }

        private void EnableUpdate(bool Enable)
        {
            // Passes straight through to the console instance; the upload handler calls it with
            // true on each of its exit paths after the transfer starts.
            Console.GetConsole().EnableUpdate(Enable);
        }

        /// <summary>
        /// Shows the channel names in this panel's headers and parameter rows.
        /// </summary>
        private void ChannelNamesUpdate()
        {
            // Fixed at seven channels: MeasureDGV columns 3..9 get an "R " prefix, columns 10..16
            // a "D " prefix, and column 0 of each ChannelParametersDGV row gets the bare name.
            for (int i = 0; i < 7; i++)
            {
                MeasureDGV.Columns[3 + i].HeaderText = "R " + Console.ChannelNames[i];
                MeasureDGV.Columns[col_Dcal + i].HeaderText = "D " + Console.ChannelNames[i];
                ChannelParametersDGV.Rows[i].Cells[0].Value = Console.ChannelNames[i];
            }
        }

        /// <summary>
        /// Enables the instrument controls while connected. On loss of the connection a running
        /// measurement is stopped and the log file closed; nothing is sent.
        /// </summary>
        public void ConnectionChanged(bool Connected)
        {
            m_CT7Params.Connected = Connected;
            // On disconnect the running measurement is stopped before the loop below disables the
            // controls, and the start button is then re-enabled only if the Stop button is no
            // longer enabled.
            if (!Connected)
            {
                // The Stop button is enabled only while continuous measurement runs.
                if (m_ContinuousMeasureStopBtn.Enabled) m_ContinuousMeasureStopBtn_Click(null, null);
                // Its handler closes LogWriter.
                m_LogToFileChkBox.Checked = false;
            }
            // Every control in m_DeviceControls follows the connection state, so on reconnect they
            // all become enabled together.
            foreach (Control c in m_DeviceControls) c.Enabled = Connected;
            // Example: connected while continuous measurement runs gives true && !true = false, so
            // the start button stays off while Stop is live; disconnected always gives false.
            m_ContinuousMeasureBtn.Enabled = Connected && !m_ContinuousMeasureStopBtn.Enabled;
        }

        /// <summary>
        /// One measurement of the selected configuration, added to MeasureDGV.
        /// </summary>
        private void m_MeasureBtn_Click(object sender, EventArgs e)
        {
            // PreMeasure is a gate: when it returns false nothing is measured and no row is added.
            if (PreMeasure()) Measure(0, true);
        }

        /// <summary>
        /// Shortcuts sent through Console.CallSubpanelFunction by DataPanel (1..9) and About
        /// (99 apply options, 610/611 external mode on/off, set in Console before the call).
        /// </summary>
        public void m_ButtonClick(int select)
        {
            // Codes 2 and 3, and any code not listed, fall through to default and do nothing.
            switch (select)
            {
                case 1: m_CalibrationBtn_Click(null, null); break;
                case 4: m_LastCalibrBtn_Click_1(null, null); break;
                case 5: m_AdjustTimeBtn_Click(null, null); break;
                case 6: m_SaveConfigBtn_Click(null, null); break;
                case 7: m_LoadParamsBtn_Click(null, null); break;
                case 8: mTestVsupplyBtn_Click(null, null); break;
                case 9: m_TestPowerBtn_Click(null, null); break;
                // Codes 99, 610 and 611 share one path: the external-data group is shown and
                // ticked exactly when Console.ExternalMode is true.
                case 99:
                case 610:
                case 611:
                    m_ExternalDataGrp.Visible = Console.ExternalMode;
                    m_ExternalDataChkBox.Checked = Console.ExternalMode;
                    break;
                default: break;
            }
        }

        private bool GetCalibParams()
        {
            char[] SepChar = { ';', '\n' };
            string ReturnBuffer;
            if (!Console.CT7SendReceive(false, "RCAL\n", out ReturnBuffer)) return false;
            string[] parameters = ReturnBuffer.Split(SepChar);
            if (parameters[0] != "RCAL") return false;
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[1].Value = parameters[i + 1];
                m_CT7Params.Rcal[i] = Convert.ToDouble(parameters[i + 1]);
            }
            return true;
        }

        /// <summary>
        /// Joins column 1 of rows 0..6 into "WCAL;v0;...;v6\n"; each cell value is concatenated
        /// through its ToString, so a null cell adds an empty field. Only the exact reply
        /// "WCALOK\n" counts as success.
        /// </summary>
        private bool SetCalibParams()
        {
            string ReturnBuffer;
            string Command = "WCAL;" + ChannelParametersDGV.Rows[0].Cells[1].Value + ";" + ChannelParametersDGV.Rows[1].Cells[1].Value + ";" + ChannelParametersDGV.Rows[2].Cells[1].Value + ";"
                                                + ChannelParametersDGV.Rows[3].Cells[1].Value + ";" + ChannelParametersDGV.Rows[4].Cells[1].Value + ";" + ChannelParametersDGV.Rows[5].Cells[1].Value + ";"
                                                + ChannelParametersDGV.Rows[6].Cells[1].Value + "\n";
            if (!Console.CT7SendReceive(false, Command, out ReturnBuffer)) return false;
            if (ReturnBuffer != "WCALOK\n") return false;
            return true;
        }

        /// <summary>
        /// Generic reader for one column of seven doubles. Command is the bare four-letter name; it
        /// is sent with '\n' appended and compared without it against item 0 of the reply. The grid
        /// gets the raw text and table gets the parsed value.
        /// </summary>
        private bool GetColumnOfDoubleParams(string Command, int col_N, double[] table)
        {
            char[] SepChar = { ';', '\n' };
            string ReturnBuffer;
            string StCommand = Command + "\n";
            if (!Console.CT7SendReceive(false, StCommand, out ReturnBuffer)) return false;
            string[] parameters = ReturnBuffer.Split(SepChar);
            if (parameters[0] != Command) return false;
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[col_N].Value = parameters[i + 1];
                table[i] = Convert.ToDouble(parameters[i + 1]);
            }
            return true;
        }

        /// <summary>
        /// Same protocol as GetColumnOfDoubleParams, but it parses with Convert.ToInt16, so each
        /// field must fit -32768..32767 before it is widened into the int[] table; for example,
        /// "40000" throws OverflowException.
        /// </summary>
        private bool GetColumnOfInt16Params(string Command, int col_N, int[] table)
        {
            char[] SepChar = { ';', '\n' };
            string ReturnBuffer;
            string StCommand = Command + "\n";
            if (!Console.CT7SendReceive(false, StCommand, out ReturnBuffer)) return false;
            string[] parameters = ReturnBuffer.Split(SepChar);
            if (parameters[0] != Command) return false;
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[col_N].Value = parameters[i + 1];
                table[i] = Convert.ToInt16(parameters[i + 1]);
            }
            return true;
        }

        /// <summary>
        /// Generic writer: for Command "WGRR" and col_N 5 it sends "WGRR;a;b;c;d;e;f;g\n" built
        /// from column 5, and succeeds only on the reply "WGRROK\n".
        /// </summary>
        private bool SetColumnOfParams(string Command, int col_N)
        {
            string Reply;
            string CommReply = Command + "OK\n";
            string Set = Command + ";" + ChannelParametersDGV.Rows[0].Cells[col_N].Value + ";" + ChannelParametersDGV.Rows[1].Cells[col_N].Value + ";" + ChannelParametersDGV.Rows[2].Cells[col_N].Value + ";"
                                     + ChannelParametersDGV.Rows[3].Cells[col_N].Value + ";" + ChannelParametersDGV.Rows[4].Cells[col_N].Value + ";" + ChannelParametersDGV.Rows[5].Cells[col_N].Value + ";"
                                     + ChannelParametersDGV.Rows[6].Cells[col_N].Value + "\n";
            if (!Console.CT7SendReceive(false, Set, out Reply)) return false;
            if (Reply != CommReply) return false;
            return true;
        }

        /// <summary>
        /// Column 2 feeds TRcal; the D-side counterpart is GetTDcalParams on col_DTcal.
        /// </summary>
        private bool GetTcalParams()
        {
            char[] SepChar = { ';', '\n' };
            string ReturnBuffer;
            if (!Console.CT7SendReceive(false, "RTCC\n", out ReturnBuffer)) return false;
            string[] parameters = ReturnBuffer.Split(SepChar);
            if (parameters[0] != "RTCC") return false;
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[2].Value = parameters[i+1];
                m_CT7Params.TRcal[i] = Convert.ToDouble(parameters[i+1]);
            }
            return true;
        }

        /// <summary>
        /// Writes column 2 with WTCC, the column that GetTcalParams reads back with RTCC.
        /// </summary>
        private bool SetTcalParams()
        {
            string ReturnBuffer;
            string Command = "WTCC;" + ChannelParametersDGV.Rows[0].Cells[2].Value + ";" + ChannelParametersDGV.Rows[1].Cells[2].Value + ";" + ChannelParametersDGV.Rows[2].Cells[2].Value + ";"
                                                + ChannelParametersDGV.Rows[3].Cells[2].Value + ";" + ChannelParametersDGV.Rows[4].Cells[2].Value + ";" + ChannelParametersDGV.Rows[5].Cells[2].Value + ";"
                                                + ChannelParametersDGV.Rows[6].Cells[2].Value + "\n";
            if (!Console.CT7SendReceive(false, Command, out ReturnBuffer)) return false;
            if (ReturnBuffer != "WTCCOK\n") return false;
            return true;
        }

        /// <summary>
        /// Same reply layout as GetCalibParams; the read and write commands differ only in their
        /// first letter, here RTDC and WTDC.
        /// </summary>
        private bool GetTDcalParams()
        {
            char[] SepChar = { ';', '\n' };
            string ReturnBuffer;
            if (!Console.CT7SendReceive(false, "RTDC\n", out ReturnBuffer)) return false;
            string[] parameters = ReturnBuffer.Split(SepChar);
            if (parameters[0] != "RTDC") return false;
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[col_DTcal].Value = parameters[i + 1];
                m_CT7Params.TDcal[i] = Convert.ToDouble(parameters[i + 1]);
            }
            return true;
        }

        private bool SetTDcalParams()
        {
            string ReturnBuffer;
            string Command = "WTDC;" + ChannelParametersDGV.Rows[0].Cells[col_DTcal].Value + ";" + ChannelParametersDGV.Rows[1].Cells[col_DTcal].Value + ";" + ChannelParametersDGV.Rows[2].Cells[col_DTcal].Value + ";"
                                                + ChannelParametersDGV.Rows[3].Cells[col_DTcal].Value + ";" + ChannelParametersDGV.Rows[4].Cells[col_DTcal].Value + ";" + ChannelParametersDGV.Rows[5].Cells[col_DTcal].Value + ";"
                                                + ChannelParametersDGV.Rows[6].Cells[col_DTcal].Value + "\n";
            if (!Console.CT7SendReceive(false, Command, out ReturnBuffer)) return false;
            if (ReturnBuffer != "WTDCOK\n") return false;
            return true;
        }

        /// <summary>
        /// RDTC differs from RTDC only in letter order; this one fills col_DTcoef and DTCoef, so
        /// the two are easy to swap when editing.
        /// </summary>
        private bool GetDTcoefParams()
        {
            char[] SepChar = { ';', '\n' };
            string ReturnBuffer;
            if (!Console.CT7SendReceive(false, "RDTC\n", out ReturnBuffer)) return false;
            string[] parameters = ReturnBuffer.Split(SepChar);
            if (parameters[0] != "RDTC") return false;
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[col_DTcoef].Value = parameters[i + 1];
                m_CT7Params.DTCoef[i] = Convert.ToDouble(parameters[i + 1]);
            }
            return true;
        }

        private bool SetDTcoefParams()
        {
            string ReturnBuffer;
            string Command = "WDTC;" + ChannelParametersDGV.Rows[0].Cells[col_DTcoef].Value + ";" + ChannelParametersDGV.Rows[1].Cells[col_DTcoef].Value + ";" + ChannelParametersDGV.Rows[2].Cells[col_DTcoef].Value + ";"
                                                + ChannelParametersDGV.Rows[3].Cells[col_DTcoef].Value + ";" + ChannelParametersDGV.Rows[4].Cells[col_DTcoef].Value + ";" + ChannelParametersDGV.Rows[5].Cells[col_DTcoef].Value + ";"
                                                + ChannelParametersDGV.Rows[6].Cells[col_DTcoef].Value + "\n";
            if (!Console.CT7SendReceive(false, Command, out ReturnBuffer)) return false;
            if (ReturnBuffer != "WDTCOK\n") return false;
            return true;
        }

        /// <summary>
        /// RDCA fills col_Dcal and Dcal and is the D-side twin of GetCalibParams.
        /// </summary>
        private bool GetDcalParams()
        {
            char[] SepChar = { ';', '\n' };
            string ReturnBuffer;
            if (!Console.CT7SendReceive(false, "RDCA\n", out ReturnBuffer)) return false;
            string[] parameters = ReturnBuffer.Split(SepChar);
            if (parameters[0] != "RDCA") return false;
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[col_Dcal].Value = parameters[i + 1];
                m_CT7Params.Dcal[i] = Convert.ToDouble(parameters[i + 1]);
            }
            return true;
        }

        private bool SetDcalParams()
        {
            string ReturnBuffer;
            string Command = "WDCA;" + ChannelParametersDGV.Rows[0].Cells[col_Dcal].Value + ";" + ChannelParametersDGV.Rows[1].Cells[col_Dcal].Value + ";" + ChannelParametersDGV.Rows[2].Cells[col_Dcal].Value + ";"
                                                + ChannelParametersDGV.Rows[3].Cells[col_Dcal].Value + ";" + ChannelParametersDGV.Rows[4].Cells[col_Dcal].Value + ";" + ChannelParametersDGV.Rows[5].Cells[col_Dcal].Value + ";"
                                                + ChannelParametersDGV.Rows[6].Cells[col_Dcal].Value + "\n";
            if (!Console.CT7SendReceive(false, Command, out ReturnBuffer)) return false;
            if (ReturnBuffer != "WDCAOK\n") return false;
            return true;
        }
        /// <summary>
        /// LEDdc values are parsed with Convert.ToInt32, unlike the doubles in most other groups,
        /// so a decimal such as "12.5" throws FormatException.
        /// </summary>
        private bool GetLEDdcParams()
        {
            char[] SepChar = { ';', '\n' };
            string ReturnBuffer;
            if (!Console.CT7SendReceive(false, "RLDC\n", out ReturnBuffer)) return false;
            string[] parameters = ReturnBuffer.Split(SepChar);
            if (parameters[0] != "RLDC") return false;
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[col_LEDdc].Value = parameters[i + 1];
                m_CT7Params.LEDdc[i] = Convert.ToInt32(parameters[i + 1]);
            }
            return true;
        }

        /// <summary>
        /// Writes the last parameter column, col_LEDdc, with WLDC and expects exactly "WLDCOK\n".
        /// </summary>
        private bool SetLEDdcParams()
        {
            string ReturnBuffer;
            string Command = "WLDC;" + ChannelParametersDGV.Rows[0].Cells[col_LEDdc].Value + ";" + ChannelParametersDGV.Rows[1].Cells[col_LEDdc].Value + ";" + ChannelParametersDGV.Rows[2].Cells[col_LEDdc].Value + ";"
                                                + ChannelParametersDGV.Rows[3].Cells[col_LEDdc].Value + ";" + ChannelParametersDGV.Rows[4].Cells[col_LEDdc].Value + ";" + ChannelParametersDGV.Rows[5].Cells[col_LEDdc].Value + ";"
                                                + ChannelParametersDGV.Rows[6].Cells[col_LEDdc].Value + "\n";
            if (!Console.CT7SendReceive(false, Command, out ReturnBuffer)) return false;
            if (ReturnBuffer != "WLDCOK\n") return false;
            return true;
        }
        /// <summary>
        /// Column 3 goes out as WMIR; GetMirrorParams stores this same column in RTCoef.
        /// </summary>
        private bool SetMirrorParams()
        {
            string ReturnBuffer;
            string Command = "WMIR;" + ChannelParametersDGV.Rows[0].Cells[3].Value + ";" + ChannelParametersDGV.Rows[1].Cells[3].Value + ";" + ChannelParametersDGV.Rows[2].Cells[3].Value + ";"
                                                + ChannelParametersDGV.Rows[3].Cells[3].Value + ";" + ChannelParametersDGV.Rows[4].Cells[3].Value + ";" + ChannelParametersDGV.Rows[5].Cells[3].Value + ";"
                                                + ChannelParametersDGV.Rows[6].Cells[3].Value + "\n";
            if (!Console.CT7SendReceive(false, Command, out ReturnBuffer)) return false;
            if (ReturnBuffer != "WMIROK\n") return false;
            return true;
        }

        /// <summary>
        /// Fills column 3 and RTCoef from the RMIR reply, with the same item layout as the other
        /// single-column reads.
        /// </summary>
        private bool GetMirrorParams()
        {
            char[] SepChar = { ';', '\n' };
            string ReturnBuffer;
            if (!Console.CT7SendReceive(false, "RMIR\n", out ReturnBuffer)) return false;
            string[] parameters = ReturnBuffer.Split(SepChar);
            if (parameters[0] != "RMIR") return false;
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[3].Value = parameters[i + 1];
                m_CT7Params.RTCoef[i] = Convert.ToDouble(parameters[i + 1]);
            }
            return true;
        }

        /// <summary>
        /// RMOD returns fourteen values in one reply. Items 1..7 are the R values of channels 0..6
        /// (column 4, RModul) and items 8..14 the D values (col_Dmodul, DModul). For channel 2, for
        /// example, R is item 3 and D is item 10.
        /// </summary>
        private bool GetModulParams()
        {
            char[] SepChar = { ';', '\n' };
            string ReturnBuffer;
            if (!Console.CT7SendReceive(false, "RMOD\n", out ReturnBuffer)) return false;
            string[] parameters = ReturnBuffer.Split(SepChar);
            if (parameters[0] != "RMOD") return false;
            for (int i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[4].Value = parameters[i + 1];
                ChannelParametersDGV.Rows[i].Cells[col_Dmodul].Value = parameters[i + 8];
                m_CT7Params.RModul[i] = Convert.ToDouble(parameters[i + 1]);
                m_CT7Params.DModul[i] = Convert.ToDouble(parameters[i + 8]);
            }
            return true;
        }

        /// <summary>
        /// Sends seven fields in this order: R fine, R reference coarse, R signal coarse, D fine, D
        /// reference coarse, D signal coarse, filter. The boxes ending in 1 are the R side, as
        /// GetPhaseDelayScat's assignments show.
        /// </summary>
        private bool SetPhaseDelayScat()
        {
            string Reply;
            // Fine-phase boxes hold an index that is multiplied by 4 here, so index 3 is sent as
            // 12. SelectedIndex is -1 when nothing is chosen, which would send -4 for a fine box
            // and -1 for the others.
            int RefFine1 = m_RefPhaseFinebox1.SelectedIndex * 4;
            int RefCoarse1 = m_RefPhaseCoarseBox1.SelectedIndex;
            int SigCoarse1 = m_SigPhaseCoarseBox1.SelectedIndex;
            int RefFine = m_RefPhaseFinebox.SelectedIndex * 4;
            int RefCoarse = m_RefPhaseCoarseBox.SelectedIndex;
            int SigCoarse = m_SigPhaseCoarseBox.SelectedIndex;
            int Filter = m_FilterSelectBox.SelectedIndex;
            string Set = "WPCS;" + RefFine1.ToString("0") + ";" + RefCoarse1.ToString("0") + ";" + SigCoarse1.ToString("0") + ";" + RefFine.ToString("0") + ";" + RefCoarse.ToString("0") + ";" + SigCoarse.ToString("0") + ";"
                                 + Filter.ToString("0")+ "\n";
            
           if (!Console.CT7SendReceive(false, Set, out Reply)) return false;
           if (Reply != "WPCSOK\n") return false;
            return true;
        }

        /// <summary>
        /// Reverses SetPhaseDelayScat: fine values are divided by 4 and the decimal result is
        /// truncated by the int cast, so both 12 and 13 give index 3. Assigning an index outside a
        /// combo box's item range throws ArgumentOutOfRangeException.
        /// </summary>
        private bool GetPhaseDelayScat()
        {
            char[] SepChar = { ';', '\n' };
            string ReturnBuffer;
            if (!Console.CT7SendReceive(false, "RPCS\n", out ReturnBuffer)) return false;
            string[] parameters = ReturnBuffer.Split(SepChar);
            if (parameters[0] != "RPCS") return false;
            m_RefPhaseFinebox1.SelectedIndex = (int)(Convert.ToDecimal(parameters[1]) / 4);
            m_RefPhaseCoarseBox1.SelectedIndex = (int)(Convert.ToDecimal(parameters[2]));
            m_SigPhaseCoarseBox1.SelectedIndex = (int)(Convert.ToDecimal(parameters[3]));
            m_RefPhaseFinebox.SelectedIndex = (int)(Convert.ToDecimal(parameters[4]) / 4);
            m_RefPhaseCoarseBox.SelectedIndex = (int)(Convert.ToDecimal(parameters[5]));
            m_SigPhaseCoarseBox.SelectedIndex = (int)(Convert.ToDecimal(parameters[6]));
            m_FilterSelectBox.SelectedIndex = (int)(Convert.ToDecimal(parameters[7]));
            // CT7Params receives the box indices after all seven assignments, so it holds the fine
            // index rather than the ×4 value that was received.
            m_CT7Params.DSPFilter = m_FilterSelectBox.SelectedIndex;
            m_CT7Params.DSPFinePhaseR = m_RefPhaseFinebox1.SelectedIndex;
            m_CT7Params.DSPCoarseDelayR_R = m_RefPhaseCoarseBox1.SelectedIndex;
            m_CT7Params.DSPCoarseDelayR_S = m_SigPhaseCoarseBox1.SelectedIndex;
            m_CT7Params.DSPFinePhaseD = m_RefPhaseFinebox.SelectedIndex;
            m_CT7Params.DSPCoarseDelayD_R = m_RefPhaseCoarseBox.SelectedIndex;
            m_CT7Params.DSPCoarseDelayD_S = m_SigPhaseCoarseBox.SelectedIndex;
            return true;
        }


        /// <summary>
        /// Sends fourteen fields: column 4 for channels 0..6, then col_Dmodul for 0..6, matching
        /// the item order GetModulParams reads.
        /// </summary>
        private bool SetModulParams()
        {
            string ReturnBuffer;
            string Command = "WMOD;" + ChannelParametersDGV.Rows[0].Cells[4].Value + ";"
                                                + ChannelParametersDGV.Rows[1].Cells[4].Value + ";"
                                                + ChannelParametersDGV.Rows[2].Cells[4].Value + ";"
                                                + ChannelParametersDGV.Rows[3].Cells[4].Value + ";"
                                                + ChannelParametersDGV.Rows[4].Cells[4].Value + ";"
                                                + ChannelParametersDGV.Rows[5].Cells[4].Value + ";"
                                                + ChannelParametersDGV.Rows[6].Cells[4].Value + ";"
                                                + ChannelParametersDGV.Rows[0].Cells[col_Dmodul].Value + ";"
                                                + ChannelParametersDGV.Rows[1].Cells[col_Dmodul].Value + ";"
                                                + ChannelParametersDGV.Rows[2].Cells[col_Dmodul].Value + ";"
                                                + ChannelParametersDGV.Rows[3].Cells[col_Dmodul].Value + ";"
                                                + ChannelParametersDGV.Rows[4].Cells[col_Dmodul].Value + ";"
                                                + ChannelParametersDGV.Rows[5].Cells[col_Dmodul].Value + ";"
                                                + ChannelParametersDGV.Rows[6].Cells[col_Dmodul].Value + "\n";
            if (!Console.CT7SendReceive(false, Command, out ReturnBuffer)) return false;
            if (ReturnBuffer != "WMODOK\n") return false;
            return true;
        }

        /// <summary>
        /// Rebuilds the whole name array from all seven rows whenever any cell edit ends, including
        /// edits in column 0. The cast yields null for an emptied cell, and that null flows into
        /// Channels and Console.ChannelNames, while the headers then show just their prefix.
        /// </summary>
        private void m_ChannelNameDGV_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            string[] S = new string[7];
            for (int i = 0; i < 7; i++)
            {
                S[i] = (string)m_ChannelNameDGV.Rows[i].Cells[1].Value;
                m_CT7Params.Channels[i] = S[i];
            }
            // A new array replaces Console.ChannelNames rather than the old one being edited in
            // place.
            Console.ChannelNames = S;
            ChannelNamesUpdate();
        }

        private void GetParams_Click(object sender, EventArgs e)
        {
            // Groups are read in a fixed order and || stops at the first false. Columns before the
            // failing group already show fresh values, later ones keep their old text, and a
            // single generic error box is shown.
            if (!GetCalibParams() || !GetMirrorParams() || !GetModulParams() || !GetDTcoefParams() || !GetDcalParams() || !GetTcalParams() || !GetTDcalParams() || !GetLEDdcParams()
                    || !GetColumnOfInt16Params("RGRR", 5, m_CT7Params.GRRcoef)
                    || !GetColumnOfInt16Params("RGRS", 7, m_CT7Params.GRScoef)
                    || !GetColumnOfInt16Params("RGDR", col_GDR, m_CT7Params.GDRcoef)
                    || !GetColumnOfInt16Params("RGDS", 16, m_CT7Params.GDScoef)
                    || !GetColumnOfInt16Params("RIRR", 6, m_CT7Params.IRRcoef)
                    || !GetColumnOfInt16Params("RIRS", 8, m_CT7Params.IRScoef)
                    || !GetColumnOfInt16Params("RIDR", col_IDR, m_CT7Params.IDRcoef)
                    || !GetColumnOfInt16Params("RIDS", col_IDS, m_CT7Params.IDScoef)
                    || !GetColumnOfDoubleParams("RDNO", col_DNO, m_CT7Params.DNOparam)
                    || !GetColumnOfInt16Params("RRMC", 9, m_CT7Params.RMCount)
                    || !GetColumnOfInt16Params("RDMC", col_DMC, m_CT7Params.DMCount))
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorReadingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rewrites any cell whose displayed text uses a decimal comma as a double parsed from the
        /// dot form in the invariant culture, so the value sent later is not comma-separated. Column 0 is skipped.
        /// </summary>
        private void CommaToDot()
        {
            string S1, S2;
            int j;
            for (int i = 0; i < 7; i++)
            {
                for (j = 1; j < PARAM_lastColumn; j++)
                {
                    // FormattedValue is read rather than Value, so a cell holding a double is
                    // tested as its displayed text. For example, "0,75" becomes "0.75" and is
                    // stored back as the double 0.75. Text with both separators, such as
                    // "1,234.5", becomes "1.234.5" and throws FormatException.
                    S1 = ChannelParametersDGV.Rows[i].Cells[j].FormattedValue.ToString();
                    if (S1.Contains(","))
                    {
                        S2 = S1.Replace(',', '.');
                        ChannelParametersDGV.Rows[i].Cells[j].Value = Convert.ToDouble(S2, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        private void SetParams_Click(object sender, EventArgs e)
        {
            // Normalizes decimal commas the same way CommaToDot does while checking for empty
            // cells, then writes every group; 7 rows × 20 columns = 140 cells are scanned.
            int j;
            bool allFilled = true;
            for (int i = 0; i < 7; i++)
            {
                for (j = 1; j < PARAM_lastColumn; j++)
                {
                    string S1 = ChannelParametersDGV.Rows[i].Cells[j].FormattedValue.ToString();
                    // allFilled becomes false once any cell is empty. Empty cells are still sent as
                    // empty fields if the user confirms.
                    if (String.IsNullOrEmpty(S1)) allFilled = false;
                    else
                    {
                        if (S1.Contains(","))
                        {
                            string S2 = S1.Replace(',', '.');
                            ChannelParametersDGV.Rows[i].Cells[j].Value = Convert.ToDouble(S2, System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            if (!allFilled)
            {
                // Answering No, or closing the box any other way, leaves the instrument untouched,
                // but the comma normalization above has already changed the grid.
                DialogResult sel = MessageBox.Show("You are going to write some not initialized values to CT7.\nDo you want to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (sel == DialogResult.No) return;
                if (sel != DialogResult.Yes) return;
            }
            // Groups are written in a slightly different order from GetParams_Click, with Dcal
            // before DTcoef. || stops at the first refused group, so the earlier groups stay
            // written on the instrument and the later ones are not sent.
            if ( !SetCalibParams() || !SetMirrorParams() || !SetModulParams() || !SetDcalParams() || !SetDTcoefParams() || !SetTcalParams() || !SetTDcalParams() || !SetLEDdcParams()
                       || !SetColumnOfParams("WGRR", 5)
                       || !SetColumnOfParams("WGRS", 7)
                       || !SetColumnOfParams("WGDR", col_GDR)
                       || !SetColumnOfParams("WGDS", 16)
                       || !SetColumnOfParams("WIRR", 6)
                       || !SetColumnOfParams("WIRS", 8)
                       || !SetColumnOfParams("WIDR", col_IDR)
                       || !SetColumnOfParams("WIDS", col_IDS)
                       || !SetColumnOfParams("WDNO", col_DNO)
                       || !SetColumnOfParams("WRMC", 9)
                       || !SetColumnOfParams("WDMC", col_DMC))
            {
                MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Uploads a DSP program file. It sends PCUP and expects NB, then sends data blocks while
        /// each reply is NB and stops on PCUPOK. It then checks that every byte was sent, saves the
        /// paths to the registry, sends REBT, expects REBTOK and disposes the serial port. Each
        /// failure after the transfer starts shows a message and calls EnableUpdate(true) before
        /// returning.
        /// </summary>
        private void m_UpdateCT7Soft_Click(object sender, EventArgs e)
        {
            // Fixed 64 KiB buffer: the single Read call fills at most 65,536 bytes, so a longer
            // file is cut off at that size, and length records how many bytes were actually read.
            byte[] CT7DSPProgram = new byte[65536];
            int length = 0;
            int i;
            int k = 0;
            // Block frame: byte 0 is 0, byte 1 the data count n (0..128), bytes 2..n+1 the data
            // and byte n+2 the checksum, so at most 131 of the 256 bytes are used.
            byte[] Command = new byte[256];
            DialogResult result;
            m_OpenFileDialog.FileName = "CT7_DSP.BIN";
            m_OpenFileDialog.Filter = "(*.bin)|*.bin";
            m_OpenFileDialog.InitialDirectory = m_CT7DSPProgramDirectory;
            result = m_OpenFileDialog.ShowDialog();
            if (result == DialogResult.Cancel)
            {
                return;
            }
            else
            {
                System.Threading.Thread.Sleep(500);
                m_CT7DSPProgramFileName = m_OpenFileDialog.FileName;
                // Splits the chosen path into folder and file name. The
                // folder is saved to the registry only after a successful upload.
                m_CT7DSPProgramDirectory = Path.GetDirectoryName(m_CT7DSPProgramFileName);
                string n = Path.GetFileName(m_CT7DSPProgramFileName);
                // The name test is case-insensitive through ToUpper, so "ct7_dsp.bin" is accepted;
                // any other name is refused after the folder field has already been updated, so
                // the next dialog still opens there.
                if (n.ToUpper() != ("CT7_DSP.BIN"))
                {
                    MessageBox.Show(Console.ResMan().GetString("OnlyCT7DSPBIN"), Console.ResMan().GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                FileStream file;
                try
                {
                    // Any exception while opening ends the handler before anything is sent to the
                    // instrument.
                    file = File.OpenRead(m_CT7DSPProgramFileName);
                }
                catch
                {
                    MessageBox.Show("Can not access file. Close it in other applications and retry.", Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                length = file.Read(CT7DSPProgram, 0, 65536);


                k = 0; //start writing
                m_ProgressBarLabel.Text = Console.ResMan().GetString("UpdateCT7DSPProgram");
                m_ProgressBarLabel.Refresh();
                m_ProgressBar.Minimum = 0;
                // The bar counts bytes, so its maximum is the number of bytes read and each block
                // moves it to k.
                m_ProgressBar.Maximum = length;
                m_ProgressBar.Value = k;
                m_ProgressBar.Visible = true;
                m_ProgressBar.Refresh();

                string ReturnBuffer;
                // PCUP asks the instrument to accept an update; only an exact "NB\n" reply starts
                // the transfer.
                if (!Console.CT7SendReceive(false, "PCUP\n", out ReturnBuffer))
                {
                    MessageBox.Show(Console.ResMan().GetString("TimeoutUpdateRq"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_ProgressBarLabel.Text = "              ";
                    m_ProgressBar.Visible = false;
                    EnableUpdate(true);
                    file.Close();
                    return;
                }
                if (ReturnBuffer != "NB\n")
                {
                    MessageBox.Show(Console.ResMan().GetString("BadReplyUpdate"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_ProgressBarLabel.Text = "             ";
                    m_ProgressBar.Visible = false;
                    EnableUpdate(true);
                    file.Close();
                    return;
                }
                // Each pass sends one block. The instrument answers NB to ask for the next one,
                // PCUPOK when it is done, and KO, reported as a checksum error, on a rejected
                // block.
                while (ReturnBuffer == "NB\n")
                {
                    i = 0;
                    // The checksum is the byte sum kept in 16 bits, but only its low byte is sent;
                    // for example, data bytes 0x80 and 0x90 sum to 0x110 and 0x10 goes out.
                    UInt16 checksum = 0;
                    // Once k reaches length, i stays 0, so an empty block (count 0, checksum 0) is
                    // sent if the instrument still asks for more.
                    if (k < length)
                    {
                        for (i = 0; i < 128; i++)
                        {
                            Command[i + 2] = CT7DSPProgram[k + i];
                            checksum += CT7DSPProgram[k + i];
                            // Stops at the file's last byte, and i++ turns that byte's index into
                            // a count. With length 300, two blocks of 128 leave k = 256; on the
                            // third pass the test is met at i = 43, which gives 44 bytes and k =
                            // 300.
                            if (k + i >= length - 1)
                            {
                                i++;
                                break;
                            }
                        }
                    }
                    k += i;
                    Command[0] = 0x00;
                    Command[1] = (byte)(i);
                    // The checksum byte follows the data directly, at position i + 2, whatever the
                    // block size.
                    Command[i + 2] = (byte)(checksum & 0xFF);
                    if (!Console.CT7SendBlockReceive(Command, out ReturnBuffer))
                    {
                        MessageBox.Show(Console.ResMan().GetString("TimeoutDataBlock"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        m_ProgressBarLabel.Text = "         ";
                        m_ProgressBar.Visible = false;
                        EnableUpdate(true);
                        file.Close();
                        return;
                    }
                    // Both NB and PCUPOK keep the upload going here; the while condition then
                    // decides whether another block is sent.
                    if ((ReturnBuffer != "NB\n") && (ReturnBuffer != "PCUPOK\n"))
                    {
                        if (ReturnBuffer == "KO\n") MessageBox.Show(Console.ResMan().GetString("CheckSumError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        else MessageBox.Show(Console.ResMan().GetString("BadReplyOnDataBlock"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        m_ProgressBarLabel.Text = "        ";
                        m_ProgressBar.Visible = false;
                        EnableUpdate(true);
                        file.Close();
                        return;
                    }
                    m_ProgressBar.Value = k;
                    m_ProgressBar.Refresh();
                }
                // PCUPOK alone is not enough: k must also equal the number of bytes read, so an
                // instrument that finishes early is reported as a size error.
                if ((ReturnBuffer != "PCUPOK\n") || (k != length))
                {
                    MessageBox.Show(Console.ResMan().GetString("UpdateErrorSize"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_ProgressBarLabel.Text = "        ";
                    m_ProgressBar.Visible = false;
                    EnableUpdate(true);
                    file.Close();
                    return;
                }
                MessageBox.Show(Console.ResMan().GetString("UpdateSuccess")); // check sum is OK
                m_ProgressBarLabel.Text = "          ";
                EnableUpdate(true);
                file.Close();
                m_ProgressBar.Visible = false;
                try
                {
                    file.Close();
                }
                catch 
                { 
                }

                // The paths are stored only here, after PCUPOK with the full length, under a fixed
                // HKEY_CURRENT_USER key path.
                Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7DSPProgramFileName", m_CT7DSPProgramFileName);
                Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7UpdateFolder", m_CT7DSPProgramDirectory);
                MessageBox.Show(Console.ResMan().GetString("StopCT7"), Console.ResMan().GetString("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                // REBT asks the instrument to reboot; the file is already closed, so these failure
                // paths only report and re-enable updates.
                if (!Console.CT7SendReceive(false, "REBT\n", out ReturnBuffer))
                {
                    MessageBox.Show(Console.ResMan().GetString("TimeoutSleepRq"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    EnableUpdate(true);
                    return;
                }
                if (ReturnBuffer != "REBTOK\n")
                {
                    MessageBox.Show(Console.ResMan().GetString("BadReplyUpdate"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    EnableUpdate(true);
                    return;
                }

                MessageBox.Show(Console.ResMan().GetString("RestartCT7"), "Action", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // After the acknowledged reboot the shared serial port is disposed, so a new port
                // must be opened before any further command can be sent.
                Console.CT7Serial.Dispose();
                EnableUpdate(true);

            }
        }

    }

}
