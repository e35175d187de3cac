/*
 * Reads a sectioned text file of device parameters into m_CT7Params and the channel grid, then
 * applies them through the existing set and PLL-write handlers. It also fills the DSP boxes with
 * presets or fills the grid with a test pattern. For one channel family it searches gain and
 * modulation: four gain combinations, each with up to 15 measure-and-adjust passes, after which
 * every channel is scored and its best combination is written back. The remaining helpers query
 * temperatures and battery state with short text commands, whose replies must start with the same
 * command word.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace CT7
{
    public partial class DeviceManagement : UserControl
    {
        /// <summary>
        /// Asks for a parameter file, remembers its folder in the registry, and parses it line by
        /// line by section. It then copies every table into the grid, sets the DSP boxes and calls
        /// SetParams_Click and m_PLL_writeBtn_Click in that order. Cancelling the dialog leaves all
        /// parameters unchanged.
        /// </summary>
        private void m_LoadParamsBtn_Click(object sender, EventArgs e)
        {
            // A line such as "Rcal={1.5;2.5}" splits into "Rcal", "", "1.5", "2.5", "", so values
            // start at index 2 and end at the empty token after '}'. A line such as "DSPFilter=3"
            // splits into "DSPFilter", "3", so its value is at index 1.
            char[] delimiterChars = { ';', '{', '=', '}', '\n' };
            string[] tokens;

            string temp;
            StreamReader sr;
            string settingsFolder = "";

            // Documents folder plus "\CT7" is the base for the default initial directory.
            string programConfigFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\CT7";

            settingsFolder = (string)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\CT7", "CT7Folder", programConfigFolder ?? "");

            // Registry.GetValue returns the supplied default when the value name is missing, so a
            // first run starts in the Config subfolder under the base folder.
            settingsFolder = (string)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\CT7", "CT7ConfigFolder", programConfigFolder + @"\Config");

            // Proposes a file name built from the serial number, e.g. serial 123 gives
            // "CT7_Param_SN123.txt".
            m_openFileDialogParams.FileName = "CT7_Param_SN" + m_CT7Params.CT7Serial + ".txt";
            m_openFileDialogParams.Filter = "Text Files|*.txt|All Files|*.*";
            m_openFileDialogParams.InitialDirectory = settingsFolder;


            DialogResult result = m_openFileDialogParams.ShowDialog();

            if (result == DialogResult.OK)
            {
                // The folder is stored with a trailing separator before the file is opened, so it
                // is remembered even when opening fails below.
                settingsFolder = System.IO.Path.GetDirectoryName(m_openFileDialogParams.FileName);
                settingsFolder += System.IO.Path.DirectorySeparatorChar;
                Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\CT7", "CT7ConfigFolder", settingsFolder);

                try
                {
                    // If the file cannot be opened, a warning is shown and the method returns
                    // before any parameter is changed.
                    sr = new StreamReader(m_openFileDialogParams.FileName);
                }
                catch
                {
                    MessageBox.Show("Can not Access file.",
                                Console.ResMan().GetString("Warning"),
                                 MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Holds the current section header; starting at "[]" means lines before the first
                // header match no section and are skipped.
                string line1 = "[]";

                while ((temp = sr.ReadLine()) != null)
                {
                    // A header is stored upper-cased, so "[channels]" and "[CHANNELS]" select the
                    // same section. The header line itself then reaches the section test, but its
                    // first token matches no key, so it changes nothing.
                    if (temp.StartsWith("[") && temp.EndsWith("]"))
                    {
                        if (temp != line1)
                        {
                            line1 = temp.ToUpper();
                        }
                    }

                    // delimiterChars separator.
                    if (line1 == "[CHANNELS]")
                    {
                        // Each key fills the whole array of the same name from the value list;
                        // unknown keys are ignored.
                        tokens = temp.Split(delimiterChars);
                        if (tokens[0] == "Rcal")
                            TokensToParam(tokens, m_CT7Params.Rcal);
                        else if (tokens[0] == "TRcal")
                            TokensToParam(tokens, m_CT7Params.TRcal);
                        else if (tokens[0] == "RTcoef")
                            TokensToParam(tokens, m_CT7Params.RTCoef);
                        else if (tokens[0] == "RModul")
                            TokensToParam(tokens, m_CT7Params.RModul);
                        else if (tokens[0] == "RMCount")
                            TokensToParam(tokens, m_CT7Params.RMCount);
                        else if (tokens[0] == "Dcal")
                            TokensToParam(tokens, m_CT7Params.Dcal);
                        else if (tokens[0] == "TDcal")
                            TokensToParam(tokens, m_CT7Params.TDcal);
                        else if (tokens[0] == "DTCoef")
                            TokensToParam(tokens, m_CT7Params.DTCoef);
                        else if (tokens[0] == "DModul")
                            TokensToParam(tokens, m_CT7Params.DModul);
                        else if (tokens[0] == "DNOparam")
                            TokensToParam(tokens, m_CT7Params.DNOparam);
                        else if (tokens[0] == "DMCount")
                            TokensToParam(tokens, m_CT7Params.DMCount);
                    }
                    else if (line1 == "[DSPCHANNELS]")
                    {
                        // Same scheme as the channel section: each recognised key fills one
                        // coefficient array.
                        tokens = temp.Split(delimiterChars);
                        if (tokens[0] == "GRRcoef")
                            TokensToParam(tokens, m_CT7Params.GRRcoef);
                        else if (tokens[0] == "GRScoef")
                            TokensToParam(tokens, m_CT7Params.GRScoef);
                        else if (tokens[0] == "GDRcoef")
                            TokensToParam(tokens, m_CT7Params.GDRcoef);
                        else if (tokens[0] == "GDScoef")
                            TokensToParam(tokens, m_CT7Params.GDScoef);
                        else if (tokens[0] == "IRRcoef")
                            TokensToParam(tokens, m_CT7Params.IRRcoef);
                        else if (tokens[0] == "IRScoef")
                            TokensToParam(tokens, m_CT7Params.IRScoef);
                        else if (tokens[0] == "IDRcoef")
                            TokensToParam(tokens, m_CT7Params.IDRcoef);
                        else if (tokens[0] == "IDScoef")
                            TokensToParam(tokens, m_CT7Params.IDScoef);
                        else if (tokens[0] == "LEDdc")
                            TokensToParam(tokens, m_CT7Params.LEDdc);
                    }
                    else if (line1 == "[DSPPARAMS]")
                    {
                        tokens = temp.Split(delimiterChars);
                        // Scalar settings: Convert.ToDecimal parses with the current culture and
                        // the cast truncates toward zero, e.g. "2.7" gives 2.
                        if (tokens[0] == "DSPFilter")
                            m_CT7Params.DSPFilter = (int)Convert.ToDecimal(tokens[1]);
                        else if (tokens[0] == "DSPFinePhaseR")
                            m_CT7Params.DSPFinePhaseR = (int)Convert.ToDecimal(tokens[1]);
                        else if (tokens[0] == "DSPDSPCoarseDelayR_R")
                            m_CT7Params.DSPCoarseDelayR_R = (int)Convert.ToDecimal(tokens[1]);
                        else if (tokens[0] == "DSPCoarseDelayR_S")
                            m_CT7Params.DSPCoarseDelayR_S = (int)Convert.ToDecimal(tokens[1]);
                        else if (tokens[0] == "DSPFinePhaseD")
                            m_CT7Params.DSPFinePhaseD = (int)Convert.ToDecimal(tokens[1]);
                        else if (tokens[0] == "DSPCoarseDelayD_R")
                            m_CT7Params.DSPCoarseDelayD_R = (int)Convert.ToDecimal(tokens[1]);
                        else if (tokens[0] == "DSPCoarseDelayD_S")
                            m_CT7Params.DSPCoarseDelayD_S = (int)Convert.ToDecimal(tokens[1]);
                        else if (tokens[0] == "DSPCoarseDelayD_R")
                            m_CT7Params.DSPCoarseDelayD_R = (int)Convert.ToDecimal(tokens[1]);
                        else if (tokens[0] == "DSPCoarseDelayD_S")
                            m_CT7Params.DSPCoarseDelayD_S = (int)Convert.ToDecimal(tokens[1]);
                    }
                }
                // From here on, every array is shown in the grid, in rows 0 to 6 of its column.
                sr.Close();

                // Literal numbers and col_ fields both name grid columns; the same numbers are
                // used by m_DefektParamsBtn_Click and m_Optimize, so they must stay in step.
                ParamsToGrid(1, m_CT7Params.Rcal);
                ParamsToGrid(2, m_CT7Params.TRcal);
                ParamsToGrid(3, m_CT7Params.RTCoef);
                ParamsToGrid(4, m_CT7Params.RModul);
                ParamsToGrid(9, m_CT7Params.RMCount);
                ParamsToGrid(col_Dcal, m_CT7Params.Dcal);
                ParamsToGrid(col_DTcal, m_CT7Params.TDcal);
                ParamsToGrid(col_DTcoef, m_CT7Params.DTCoef);
                ParamsToGrid(col_Dmodul, m_CT7Params.DModul);
                ParamsToGrid(col_DMC, m_CT7Params.DMCount);
                ParamsToGrid(5, m_CT7Params.GRRcoef);
                ParamsToGrid(7, m_CT7Params.GRScoef);
                ParamsToGrid(col_GDR, m_CT7Params.GDRcoef);
                ParamsToGrid(16, m_CT7Params.GDScoef);
                ParamsToGrid(6, m_CT7Params.IRRcoef);
                ParamsToGrid(8, m_CT7Params.IRScoef);
                ParamsToGrid(col_IDR, m_CT7Params.IDRcoef);
                ParamsToGrid(col_IDS, m_CT7Params.IDScoef);
                ParamsToGrid(col_DNO, m_CT7Params.DNOparam);
                ParamsToGrid(col_LEDdc, m_CT7Params.LEDdc);

                // SelectedIndex must lie within each box's item count, or the assignment throws.
                // STSselect is not read from the file, so it keeps the value it had before.
                m_FilterSelectBox.SelectedIndex = m_CT7Params.DSPFilter;
                m_RefPhaseFinebox1.SelectedIndex = m_CT7Params.DSPFinePhaseR;
                m_RefPhaseCoarseBox1.SelectedIndex = m_CT7Params.DSPCoarseDelayR_R;
                m_SigPhaseCoarseBox1.SelectedIndex = m_CT7Params.DSPCoarseDelayR_S;
                m_RefPhaseFinebox.SelectedIndex = m_CT7Params.DSPFinePhaseD;
                m_RefPhaseCoarseBox.SelectedIndex = m_CT7Params.DSPCoarseDelayD_R;
                m_SigPhaseCoarseBox.SelectedIndex = m_CT7Params.DSPCoarseDelayD_S;
                m_STS_CBox.SelectedIndex = m_CT7Params.STSselect;
                // Both handlers are called directly with null sender and arguments, only after the
                // grid and boxes hold the loaded values.
                SetParams_Click(null, null);
                m_PLL_writeBtn_Click(null, null);
            }
            else
            {
                // Cancel, None and Abort end quietly; any other non-OK dialog result throws.
                if (DialogResult.Cancel != result &&
                    DialogResult.None != result &&
                    DialogResult.Abort != result)
                {
                    throw new Exception("CT7 Paremeters file is missing.");
                }
            }
        }

        /// <summary>
        /// Writes table[0..6] as text into rows 0 to 6 of the given column. The table needs at
        /// least 7 entries and the grid at least 7 rows.
        /// </summary>
        private void ParamsToGrid(int column, double[] table)
        {
            for (int i = 0; i < 7; i++)
                ChannelParametersDGV.Rows[i].Cells[column].Value = table[i].ToString();
        }

        private void ParamsToGrid(int column, int[] table)
        {
            for (int i = 0; i < 7; i++)
                ChannelParametersDGV.Rows[i].Cells[column].Value = table[i].ToString();
        }

        /// <summary>
        /// Unlike the numeric overloads, this one stores the bool itself rather than its text.
        /// </summary>
        private void ParamsToGrid(int column, bool[] table)
        {
            for (int i = 0; i < 7; i++)
                ChannelParametersDGV.Rows[i].Cells[column].Value = table[i];
        }

        /// <summary>
        /// Reads values from index 2 until the next token is empty: "1" becomes true and anything
        /// else false. For example, "X={1;0;1}" gives true, false, true. The do-while always
        /// consumes index 2 first. The list must end with the empty token produced by '}', and it
        /// must not hold more values than the array.
        /// </summary>
        private void TokensToParam(string[] tokens, bool[] parameters)
        {
            int i = 2;
            int j = 0;

            do
            {
                parameters[j++] = (tokens[i] == "1");
            }
            while (tokens[++i] != "");
        }

        /// <summary>
        /// Same walk as the bool overload. Each value goes through Convert.ToDecimal and is
        /// truncated, e.g. "3.9" becomes 3.
        /// </summary>
        private void TokensToParam(string[] tokens, int[] parameters)
        {
            int i = 2;
            int j = 0;

            do
            {
                parameters[j++] = (int)Convert.ToDecimal(tokens[i]);
            }
            while (tokens[++i] != "");
        }

        private void TokensToParam(string[] tokens, double[] parameters)
        {
            int i = 2;
            int j = 0;

            do
            {
                parameters[j++] = Convert.ToDouble(tokens[i]);
            }
            while (tokens[++i] != "");
        }

        /// <summary>
        /// Preset: filter index 1, fine phase 4 and signal coarse 10 for the unsuffixed set of
        /// boxes; every box of the "1" set goes to index 0.
        /// </summary>
        private void m_defaultFilterBtn_Click(object sender, EventArgs e)
        {
            m_FilterSelectBox.SelectedIndex = 1;
            m_RefPhaseFinebox.SelectedIndex = 4;
            m_RefPhaseCoarseBox.SelectedIndex = 0;//total delay - 0
            m_SigPhaseCoarseBox.SelectedIndex = 10;
            m_RefPhaseFinebox1.SelectedIndex = 0;
            m_RefPhaseCoarseBox1.SelectedIndex = 0;//total delay - 0
            m_SigPhaseCoarseBox1.SelectedIndex = 0;
        }

        private void m_RefPhaseFinebox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Puts all seven DSP boxes back to their first entry.
        /// </summary>
        private void m_ZeroFilterBtn_Click(object sender, EventArgs e)
        {
            m_FilterSelectBox.SelectedIndex = 0;
            m_RefPhaseFinebox.SelectedIndex = 0;
            m_RefPhaseCoarseBox.SelectedIndex = 0;//total delay - 0
            m_SigPhaseCoarseBox.SelectedIndex = 0;
            m_RefPhaseFinebox1.SelectedIndex = 0;
            m_RefPhaseCoarseBox1.SelectedIndex = 0;//total delay - 0
            m_SigPhaseCoarseBox1.SelectedIndex = 0;
        }

        /// <summary>
        /// Fills the grid with a recognisable test pattern in which each value steps per row. For
        /// example, row 3 gets Dcal 2+3 = 5 and LEDdc 100 + 10*3.
        /// </summary>
        private void m_DefektParamsBtn_Click(object sender, EventArgs e)
        {
            int itemp;
            double dtemp;

            for (int i = 0; i < 7; ++i)
            {
                // Each row i writes an arithmetic series into every parameter column, e.g. the
                // column-1 value for row 2 is -3.1 - 0.2 = -3.3.
                dtemp = -2.1 - 0.1 * i;
                ChannelParametersDGV.Rows[i].Cells[col_DTcoef].Value = dtemp.ToString();
                dtemp = -3.1 - 0.1 * i;
                ChannelParametersDGV.Rows[i].Cells[1].Value = dtemp.ToString();
                dtemp = -0.1 - 0.01 * i;
                ChannelParametersDGV.Rows[i].Cells[2].Value = dtemp.ToString();
                dtemp = 1.1 + 0.1 * i;
                ChannelParametersDGV.Rows[i].Cells[3].Value = dtemp.ToString();
                dtemp = 2 + i;
                ChannelParametersDGV.Rows[i].Cells[col_Dcal].Value = dtemp.ToString();
                dtemp = 0.9 - 0.1 * i;
                ChannelParametersDGV.Rows[i].Cells[4].Value = dtemp.ToString();
                dtemp = -0.1 - 0.1 * i;
                ChannelParametersDGV.Rows[i].Cells[col_Dmodul].Value = dtemp.ToString();
                itemp = 100 + 10 * i;
                ChannelParametersDGV.Rows[i].Cells[col_LEDdc].Value = itemp.ToString();
                // col_DTcoef was already written above; this later write is the one that stays,
                // e.g. -4.1 for row 0.
                dtemp = -4.1 - 0.1 * i;
                ChannelParametersDGV.Rows[i].Cells[col_DTcoef].Value = dtemp.ToString();
                dtemp = 10.1 - 0.1 * i;
                ChannelParametersDGV.Rows[i].Cells[col_DTcal].Value = dtemp.ToString();
                dtemp = 0.1 * (1 + i);
                ChannelParametersDGV.Rows[i].Cells[col_DNO].Value = dtemp.ToString();
                itemp = 1 + i;
                ChannelParametersDGV.Rows[i].Cells[5].Value = itemp.ToString();
                itemp = 2 + i;
                ChannelParametersDGV.Rows[i].Cells[7].Value = itemp.ToString();
                itemp = 3 + i;
                ChannelParametersDGV.Rows[i].Cells[col_GDR].Value = itemp.ToString();
                itemp = 4 + i;
                ChannelParametersDGV.Rows[i].Cells[16].Value = itemp.ToString();
                itemp = 50 + i;
                ChannelParametersDGV.Rows[i].Cells[6].Value = itemp.ToString();
                itemp = 30 + i;
                ChannelParametersDGV.Rows[i].Cells[8].Value = itemp.ToString();
                itemp = 60 + i;
                ChannelParametersDGV.Rows[i].Cells[col_IDR].Value = itemp.ToString();
                itemp = 40 + i;
                ChannelParametersDGV.Rows[i].Cells[col_IDS].Value = itemp.ToString();
                itemp = 70 + i;
                ChannelParametersDGV.Rows[i].Cells[9].Value = itemp.ToString();
                itemp = 80 + i;
                ChannelParametersDGV.Rows[i].Cells[col_DMC].Value = itemp.ToString();
            }
            // Index -1 clears the selection in all seven DSP boxes, so no filter or phase value is
            // shown alongside the pattern.
            m_FilterSelectBox.SelectedIndex = -1;
            m_RefPhaseFinebox.SelectedIndex = -1;
            m_RefPhaseCoarseBox.SelectedIndex = -1;
            m_SigPhaseCoarseBox.SelectedIndex = -1;
            m_RefPhaseFinebox1.SelectedIndex = -1;
            m_RefPhaseCoarseBox1.SelectedIndex = -1;
            m_SigPhaseCoarseBox1.SelectedIndex = -1;
        }

        /// <summary>
        /// Tunes modulation and a two-bit gain for each selected channel. "D" takes the S selection
        /// and the D columns; any other string takes the R selection and the T columns. For each of
        /// four gain combinations, it raises each channel's modulation over repeated analyses until
        /// the readings reach their targets. It then scores every combination per channel and
        /// writes back the best one. RefTarget bounds the first reading of a channel and Target the
        /// second.
        /// </summary>
        private void m_Optimize(string Channel, int Target, int RefTarget, int Limit)
        {
            bool isT;
            int i, j;
            int column;
            int vBits = 0, aBits = 0;//proposed gain
            // All [4, 15] arrays are indexed by gain combination, then by slot: slot i holds
            // channel i's first reading and slot i + 7 its second.
            double[,] fitmodel = new double[4, 15];
            int fitModelMax;
            double fmax;
            double qDet, qRef;
            double[,] Dmodul = new double[4, 15];
            double[,] DvalBuff = new double[4, 15];
            bool[,] Runaway = new bool[4, 15];
            bool[,] satUp = new bool[4, 15];
            bool[] selected = new bool[7];
            bool[] current = new bool[7];
            // Last readings from the second pass onward, used for the rule-of-three step.
            double[] rDvalBuff = new double[7];
            double[] dDvalBuff = new double[7];
            int k;
            bool Complete;
            // Modulation limit; once any channel reaches it, the pass loop for that gain
            // combination ends.
            double modAvailMax = 0.98;
            int RuleOfThreeMax = 50000;
            int DefectPoint;
            // Readings above this value add the signal bonus in the scoring below.
            int DconsensusBand = 5000;
            // deltaM is the starting modulation of every channel; deltaMregular is the full
            // first-pass step.
            double deltaMregular = 0.1;
            double deltaM = 0.05;

            if (Channel == "D")
                isT = false;
            else
                isT = true;

            // The caller's targets replace the default of 50000.
            DefectPoint = RefTarget;//reference
            RuleOfThreeMax = Target;//reference

            DialogResult result;

            // Only an OK answer to the confirmation lets the tuning proceed.
            if (isT)
            {
                result = MessageBox.Show(Console.ResMan().GetString("CalibWarning"),
                                Console.ResMan().GetString("Warning"),
                                 MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.Cancel)
                    return;

                if (result != DialogResult.OK)
                    return;
            }
            else
            {
                result = MessageBox.Show(Console.ResMan().GetString("CalibDWarning"),
                                Console.ResMan().GetString("Warning"),
                                 MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.Cancel)
                    return;

                if (result != DialogResult.OK)
                    return;
            }

            // The analysis options are forced into a fixed state before any measurement is taken.
            m_AsisBoxSignal.SetItemChecked(0, true);
            m_AsisBoxSignal.SetItemChecked(1, true);
            m_AsisBoxData.SetItemChecked(0, true);
            m_AsisBoxType.SetItemChecked(0, true);//Detector Voltage
            m_AsisBoxType.SetItemChecked(1, false);
            m_AsisBoxType.SetItemChecked(2, false);
            m_AsisBoxType.SetItemChecked(3, false);
            m_AsisBoxValue.SetItemChecked(0, true);
            m_AnalysisLoopChk.Checked = false;
            m_AsisCombinedBox.Checked = false;
            m_AxisDisplayResultsCheck.Checked = false;
            m_ASISBattCheckBox.Checked = false;

            // The current configuration row; its WVL cells are narrowed during the passes and
            // restored after scoring.
            int idxCfg = m_MeasureConfig.MeasureConfigIndex;
            MeasureConfiguration cfg = m_MeasureConfig.MeasureConfigList[idxCfg];
            DataGridViewRow row = m_MeasureConfig.m_MeasureCfgDGV.Rows[idxCfg];

            int Nselected;
            Nselected = 0;
            //pattern
            if (isT)
                for (k = 0; k < 7; k++)
                {
                    selected[k] = cfg.Rx[k];
                    current[k] = selected[k];
                    if (selected[k]) Nselected++;
                }
            else
                for (k = 0; k < 7; k++)
                {
                    selected[k] = cfg.Sx[k];
                    current[k] = selected[k];
                    if (selected[k]) Nselected++;
                }

            // With no channel selected, the method returns before anything is written to the
            // device.
            if (Nselected == 0)
                return;

            GetParams_Click(null, null);

            // Each j is one gain combination from m_GainToBits, and its results are kept under
            // index j for the scoring below.
            for (j = 0; j < 4; j++)//j<4 gain combinations
            {
                if (isT)
                {
                    row.Cells["WVL1T"].Value = selected[0];
                    row.Cells["WVL2T"].Value = selected[1];
                    row.Cells["WVL3T"].Value = selected[2];
                    row.Cells["WVL4T"].Value = selected[3];
                    row.Cells["WVL5T"].Value = selected[4];
                    row.Cells["WVL6T"].Value = selected[5];
                    row.Cells["WVL7T"].Value = selected[6];
                }
                else
                {
                    row.Cells["WVL1D"].Value = selected[0];
                    row.Cells["WVL2D"].Value = selected[1];
                    row.Cells["WVL3D"].Value = selected[2];
                    row.Cells["WVL4D"].Value = selected[3];
                    row.Cells["WVL5D"].Value = selected[4];
                    row.Cells["WVL6D"].Value = selected[5];
                    row.Cells["WVL7D"].Value = selected[6];
                }
                m_MeasureConfig.m_MeasureCfgDGV.Refresh();

                for (k = 0; k < 7; k++)
                {
                    current[k] = selected[k];
                    rDvalBuff[k] = 0;
                    dDvalBuff[k] = 0;
                }
                m_GainToBits(j, out vBits, out aBits);
                // The combination's two coefficients (bit + 1, so 1 or 2) go to the selected
                // channels' two-level stages, IRR/IRS or IDR/IDS, before they are measured.
                for (i = 0; i < 7; ++i)
                    if (selected[i])
                    {
                        ChannelParametersDGV.Rows[i].Cells[isT ? 6 : col_IDR].Value = vBits + 1;
                        ChannelParametersDGV.Rows[i].Cells[isT ? 8 : col_IDS].Value = aBits + 1;
                    }
                // SetColumnOfParams returning false aborts the whole tuning and leaves the grid as
                // it stands.
                if (!SetColumnOfParams(isT ? "WIRR" : "WIDR", isT ? 6 : col_IDR) || !SetColumnOfParams(isT ? "WIRS" : "WIDS", isT ? 8 : col_IDS)) return;

                // Every channel of this combination starts at modulation 0.05 with no runaway or
                // saturation flag.
                for (i = 0; i < 7; ++i)
                {
                    Dmodul[j, i] = deltaM;
                    Runaway[j, i] = false;
                    satUp[j, i] = false;
                }

                k = 0;
                Complete = false;
                // At most 15 measuring passes are made. The loop also ends once every channel
                // has run away, or once any modulation reaches modAvailMax (0.98).
                while (k++ < 15 && !Complete)
                {
                    // Starts true and is AND-ed over every channel below, so it stays true only
                    // when every channel has run away.
                    Complete = true;
                    for (i = 0; i < 7; i++)
                    {
                        // Column 4 holds RModul and col_Dmodul holds DModul, as in ParamsToGrid.
                        if (isT)
                            ChannelParametersDGV.Rows[i].Cells[4].Value = Dmodul[j, i].ToString("0.00");
                        else
                            ChannelParametersDGV.Rows[i].Cells[col_Dmodul].Value = Dmodul[j, i].ToString("0.00");
                    }
                    // The modulation is written before m_AnalysisBtn_Click, so the analysis
                    // measures with the new values.
                    if (!SetModulParams()) return;

                    ChannelParametersDGV.Refresh();

                    m_AnalysisBtn_Click(null, null);

                    for (i = 0; i < 7; ++i)
                    {
                        // Reads the rows at Count - 3 and Count - 2, e.g. rows 7 and 8 in a 10-row
                        // grid. The earlier row gives the first reading and the later row the
                        // second. Channel i is in column column + i.
                        int MeasureNr = MeasureDGV.Rows.Count - 2;

                        // A channel that has already run away keeps its last stored readings.
                        if (!(Runaway[j, i] | Runaway[j, i + 7]))
                        {
                            if (isT)
                                column = 3;
                            else
                                column = col_Dcal;

                            DvalBuff[j, i] = Convert.ToDouble(MeasureDGV.Rows[MeasureNr - 1].Cells[column + i].Value);
                            DvalBuff[j, i + 7] = Convert.ToDouble(MeasureDGV.Rows[MeasureNr].Cells[column + i].Value);
                            // The first pass only probes, so the rule-of-three inputs are copied
                            // from the second pass on.
                            if (1 < k)
                            {
                                dDvalBuff[i] = DvalBuff[j, i];
                                rDvalBuff[i] = DvalBuff[j, i + 7];
                            }
                        }
                        // A reading above its target marks the channel as run away and saturated.
                        if (DvalBuff[j, i] > DefectPoint)
                        {
                            Runaway[j, i] = true;
                            satUp[j, i] = true;
                        }
                        if (DvalBuff[j, i + 7] > RuleOfThreeMax)
                        {
                            Runaway[j, i + 7] = true;
                            satUp[j, i + 7] = true;
                        }

                        Complete &= Runaway[j, i] || Runaway[j, i + 7];
                    }

                    for (i = 0; i < 7; ++i)
                    {
                        if (!Runaway[j, i] && !Runaway[j, i + 7])
                        {
                            if (1 < k)
                            {
                                // Rule of three: the modulation is scaled so that each reading
                                // would hit its target, and the smaller result is kept. For
                                // example, with target 30000, reading 20000 and modulation 0.3,
                                // qDet is 0.45. With target 40000 and reading 16000, qRef is 0.75.
                                // The new modulation is 0.45.
                                qDet = DefectPoint / dDvalBuff[i] * Dmodul[j, i];
                                qRef = RuleOfThreeMax / rDvalBuff[i] * Dmodul[j, i];
                                Dmodul[j, i] = qDet < qRef ? qDet : qRef;
                            }
                            else if (DvalBuff[j, i] > (0.85 * DefectPoint) || DvalBuff[j, i + 7] > (0.85 * RuleOfThreeMax))
                            {
                                // On the first pass, readings above 85% of either target get a
                                // step of 0.1/6 (about 0.017), and readings above 70% or 75% get
                                // 0.025. Lower readings get the full 0.1. For example, 22000
                                // against a target of 30000 is 73%, so the step is 0.025.
                                Dmodul[j, i] += deltaMregular / 6;
                            }
                            else if (DvalBuff[j, i] > (0.7 * DefectPoint) || DvalBuff[j, i + 7] > (0.75 * RuleOfThreeMax))
                            {
                                Dmodul[j, i] += deltaMregular / 4;
                            }
                            else
                            {
                                Dmodul[j, i] += deltaMregular;
                            }
                        }

                        // Reaching 0.98 ends the loop after this pass for every channel, not only
                        // this one.
                        if (Dmodul[j, i] >= modAvailMax)
                        {
                            Complete = true;
                        }

                        // Modulation is capped at 1.0. A channel that was already saturated,
                        // because it exceeded its target earlier or was capped before, is marked
                        // as run away.
                        if (Dmodul[j, i] > 1.0)
                        {
                            Dmodul[j, i] = 1.0;

                            if (satUp[j, i])
                            {
                                Runaway[j, i] = true;
                            }
                            satUp[j, i] = true;
                        }
                    }

                    for (i = 0; i < 7; i++)
                    {
                        // Channels with either runaway flag drop out of current, and the
                        // configuration row is updated to show only the channels still being
                        // tuned.
                        current[i] = current[i] && (!Runaway[j, i] && !Runaway[j, i + 7]);
                    }

                    if (isT)
                    {
                        row.Cells["WVL1T"].Value = current[0];
                        row.Cells["WVL2T"].Value = current[1];
                        row.Cells["WVL3T"].Value = current[2];
                        row.Cells["WVL4T"].Value = current[3];
                        row.Cells["WVL5T"].Value = current[4];
                        row.Cells["WVL6T"].Value = current[5];
                        row.Cells["WVL7T"].Value = current[6];
                    }
                    else
                    {
                        row.Cells["WVL1D"].Value = current[0];
                        row.Cells["WVL2D"].Value = current[1];
                        row.Cells["WVL3D"].Value = current[2];
                        row.Cells["WVL4D"].Value = current[3];
                        row.Cells["WVL5D"].Value = current[4];
                        row.Cells["WVL6D"].Value = current[5];
                        row.Cells["WVL7D"].Value = current[6];
                    }

                    m_MeasureConfig.m_MeasureCfgDGV.Refresh();
                }
            }

            // Scores each channel under each combination from its final readings, its final
            // modulation and the gain bits.
            for (j = 0; j < 4; j++)
            {
                m_GainToBits(j, out vBits, out aBits);
                for (k = 0; k < 7; k++)
                {
                    fitmodel[j, k] = 0;
                    // Closeness of a reading to its target as a ratio no greater than 1, e.g.
                    // 24000 against 30000 gives 0.8, weighted 0.4 to 0.32; 36000 gives
                    // 30000/36000, about 0.83.
                    fmax = DvalBuff[j, k] > DefectPoint ? DefectPoint / DvalBuff[j, k] : DvalBuff[j, k] / DefectPoint;
                    double Gcoeff_d = 0.4 * fmax;

                    fmax = DvalBuff[j, k + 7] > RuleOfThreeMax ? RuleOfThreeMax / DvalBuff[j, k + 7] : DvalBuff[j, k + 7] / RuleOfThreeMax;
                    double Gcoeff_r = 0.4 * fmax;

                    // Despite their names, these terms are added with their signs: +0.1 times the
                    // modulation and +0.07 when both gain bits are equal (combinations 0 and 3).
                    // Each reading above 5000 adds another +0.1.
                    double Mod_Penalty = 0.1 * Dmodul[j, k];
                    double Gain_Penalty = 0.07 * ((vBits == aBits) ? 1 : 0);
                    double Prev_Mod_Penalty = 0.0;
                    double d_SignalSat_Penalty = 0.1 * ((DvalBuff[j, k] > DconsensusBand) ? 1 : 0);
                    double r_SignalSat_Penalty = 0.1 * ((DvalBuff[j, k + 7] > DconsensusBand) ? 1 : 0);
                    // Balance between the two readings as smaller over larger, plus 0.1 when that
                    // ratio exceeds 0.7. Only the two terms below are negative: -3 for each
                    // reading more than 1.2 times its target.
                    fmax = DvalBuff[j, k + 7] > DvalBuff[j, k] ? DvalBuff[j, k] / DvalBuff[j, k + 7] : DvalBuff[j, k + 7] / DvalBuff[j, k];
                    double Prev_Diff_Penalty = 1 * (fmax) + 0.1 * ((fmax > 0.7) ? 1 : 0);
                    double d_Sat_Penalty = -3 * ((DvalBuff[j, k] > (DefectPoint * 1.2)) ? 1 : 0);
                    double r_Sat_Penalty = -3 * ((DvalBuff[j, k + 7] > (RuleOfThreeMax * 1.2)) ? 1 : 0);

                    fitmodel[j, k] = (Gcoeff_d) + (Gcoeff_r) + (Mod_Penalty) + Gain_Penalty + Prev_Mod_Penalty + (d_SignalSat_Penalty + r_SignalSat_Penalty) + Prev_Diff_Penalty + d_Sat_Penalty + r_Sat_Penalty;
                }
            }

            //model selection
            for (i = 0; i < 7; i++)
            {
                // The highest score wins, and a tie keeps the lower j. If every score is 0 or
                // below, combination 0 is chosen.
                fitModelMax = 0;
                fmax = 0;
                for (j = 0; j < 4; j++)
                {
                    if (fitmodel[j, i] > fmax)
                    {
                        fmax = fitmodel[j, i];
                        fitModelMax = j;
                    }
                }

                m_GainToBits(fitModelMax, out vBits, out aBits);
                // Gain coefficients are written only for selected channels, but the chosen
                // modulation is written to all seven rows.
                if (selected[i])
                {
                    ChannelParametersDGV.Rows[i].Cells[isT ? 6 : col_IDR].Value = vBits + 1;
                    ChannelParametersDGV.Rows[i].Cells[isT ? 8 : col_IDS].Value = aBits + 1;
                }
                if (isT)
                    ChannelParametersDGV.Rows[i].Cells[4].Value = Dmodul[fitModelMax, i].ToString("0.00");
                else
                    ChannelParametersDGV.Rows[i].Cells[col_Dmodul].Value = Dmodul[fitModelMax, i].ToString("0.00");
            }

            ChannelParametersDGV.Refresh();
            // Restores the original wavelength selection, then writes the chosen modulation and
            // coefficients and takes a final measurement.
            if (isT)
            {
                row.Cells["WVL1T"].Value = selected[0];
                row.Cells["WVL2T"].Value = selected[1];
                row.Cells["WVL3T"].Value = selected[2];
                row.Cells["WVL4T"].Value = selected[3];
                row.Cells["WVL5T"].Value = selected[4];
                row.Cells["WVL6T"].Value = selected[5];
                row.Cells["WVL7T"].Value = selected[6];
            }
            else
            {
                row.Cells["WVL1D"].Value = selected[0];
                row.Cells["WVL2D"].Value = selected[1];
                row.Cells["WVL3D"].Value = selected[2];
                row.Cells["WVL4D"].Value = selected[3];
                row.Cells["WVL5D"].Value = selected[4];
                row.Cells["WVL6D"].Value = selected[5];
                row.Cells["WVL7D"].Value = selected[6];
            }
            m_MeasureConfig.m_MeasureCfgDGV.Refresh();
            // The modulation is written before the coefficients; either write failing ends the
            // method without the final measurement.
            if (!SetModulParams()) return;
            if (!SetColumnOfParams(isT ? "WIRR" : "WIDR", isT ? 6 : col_IDR) || !SetColumnOfParams(isT ? "WIRS" : "WIDS", isT ? 8 : col_IDS)) return;

            ChannelParametersDGV.Refresh();
            GetParams_Click(null, null);

            m_AnalysisBtn_Click(null, null);
        }

        /// <summary>
        /// Maps combination 0 to 3 to two bits, with GR as the high bit and GS as the low bit. Any
        /// other value gives 0 and 0. Callers store bit + 1 in the grid, so the coefficients are 1
        /// or 2.
        /// </summary>
        private void m_GainToBits(int gain, out int GR, out int GS)
        {
            switch (gain)
            {
                case 0://"00>>GRRcoef=1 GRScoef=1":
                    GR = 0;
                    GS = 0;
                    break;
                case 1://"01>>GRRcoef=1 GRScoef=2":
                    GR = 0;
                    GS = 1;
                    break;
                case 2://"10>>GRRcoef=2 GRScoef=1":
                    GR = 1;
                    GS = 0;
                    break;
                case 3://"11>>GRRcoef=2 GRScoef=2":
                    GR = 1;
                    GS = 1;
                    break;
                default:
                    GR = 0;
                    GS = 0;
                    break;
            }
        }

        /// <summary>
        /// On failure, only a timeout message is shown; the label and stored value keep their old
        /// contents.
        /// </summary>
        private void m_GetDetTempBtn_Click(object sender, EventArgs e)
        {
            double dTemp;

            if (!GetDetTemp(out dTemp))
            {
                MessageBox.Show(Console.ResMan().GetString("TimeoutMeasure"), Console.ResMan().GetString("Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sends "TDET" and expects a reply whose first token echoes it, e.g. "TDET;25.3\n" gives
        /// 25.3, shown as "25.3°C" and stored in TDet. On a send failure or a wrong echo it returns
        /// false, with Dtemp left at 99.9.
        /// </summary>
        private bool GetDetTemp(out double Dtemp)
        {
            char[] delimiters = { ';', '\n' };
            string[] tokens;
            string reply;

            Dtemp = 99.9;

            if (!Console.CT7SendReceive(false, "TDET\n", out reply))
            {
                return false;
            }

            tokens = reply.Split(delimiters);

            if (tokens[0] != "TDET")
            {
                return false;
            }

            Dtemp = Convert.ToDouble(tokens[1]);
            m_CT7TempNum.Text = Dtemp.ToString() + "°C";
            m_CT7Params.TDet = Dtemp;
            return true;
        }

        private void m_GetBattTempBtn_Click(object sender, EventArgs e)
        {
            double bTemp;

            if (!GetBattTemp(out bTemp))
            {
                MessageBox.Show(Console.ResMan().GetString("TimeoutMeasure"), Console.ResMan().GetString("Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same exchange as GetDetTemp with "TBAT"; the value goes to the battery label and to
        /// Tbat.
        /// </summary>
        private bool GetBattTemp(out double Btemp)
        {
            char[] delimiters = { ';', '\n' };
            string[] tokens;
            string reply;

            Btemp = 99.9;

            if (!Console.CT7SendReceive(false, "TBAT\n", out reply))
            {
                return false;
            }

            tokens = reply.Split(delimiters);

            if (tokens[0] != "TBAT")
            {
                return false;
            }

            Btemp = Convert.ToDouble(tokens[1]);
            m_BattTempLbl.Text = Btemp.ToString() + "°C";
            m_CT7Params.Tbat = Btemp;
            return true;
        }

        /// <summary>
        /// Same exchange with "TLED"; the value goes to the LED label and to TLED.
        /// </summary>
        private bool GetLEDTemp(out double Ltemp)
        {
            char[] delimiters = { ';', '\n' };
            string[] tokens;
            string reply;

            Ltemp = 99.9;

            if (!Console.CT7SendReceive(false, "TLED\n", out reply))
            {
                return false;
            }

            tokens = reply.Split(delimiters);

            if (tokens[0] != "TLED")
            {
                return false;
            }

            Ltemp = Convert.ToDouble(tokens[1]);
            m_LEDTempLbl.Text = Ltemp.ToString() + "°C";
            m_CT7Params.TLED = Ltemp;
            return true;
        }

        /// <summary>
        /// Runs two exchanges. VBAT gives the returned value and a first label text. GBST then
        /// replaces the label and sets Vbat from its fourth token. For example, "GBST;80;CHG;3.9"
        /// shows "80% CHG" and "3.9V". If GBST fails, the method returns false with the VBAT value
        /// still shown.
        /// </summary>
        private bool GetBattVolt(out double Bvolts)
        {
            char[] delimiters = { ';', '\n' };
            string[] tokens;
            string reply;

            Bvolts = -10;

            if (!Console.CT7SendReceive(false, "VBAT\n", out reply))
            {
                return false;
            }

            tokens = reply.Split(delimiters);

            if (tokens[0] != "VBAT")
            {
                return false;
            }

            Bvolts = Convert.ToDouble(tokens[1]);
            m_BattVoltLbl.Text = Bvolts.ToString() + "V";

            if (!Console.CT7SendReceive(false, "GBST\n", out reply))
            {
                return false;
            }

            tokens = reply.Split(delimiters);

            if (tokens[0] != "GBST")
            {
                return false;
            }

            double Vbat = -20;
            Vbat = Convert.ToDouble(tokens[3]);
            m_BattStateLbl.Text = tokens[1] + "% " + tokens[2];
            m_BattVoltLbl.Text = Vbat.ToString() + "V";
            m_CT7Params.Vbat = Vbat;
            return true;
        }

        /// <summary>
        /// Failure shows only a timeout message.
        /// </summary>
        private void m_BattVoltBtn_Click(object sender, EventArgs e)
        {
            double Vbat;

            if (!GetBattVolt(out Vbat))
            {
                MessageBox.Show(Console.ResMan().GetString("TimeoutMeasure"), Console.ResMan().GetString("Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void m_DSPVersionLbl2_Click(object sender, EventArgs e)
        {

        }

        private void m_OpenFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

    }
}
