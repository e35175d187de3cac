/*
 * Event handlers for a device calibration panel: they set and copy amplifier gain values in
 * ChannelParametersDGV, send gain columns to the device, run measurements and control which
 * MeasureDGV columns are shown. The core routine, m_OptimizePGA, works in rounds. It writes the
 * current reference and sample gains to the grid and to the device, runs an analysis, and reads
 * each active channel's two readings back from MeasureDGV. It then adjusts each gain toward its
 * target until every channel is within tolerance or stuck at a gain limit. The set of channels
 * still being tuned is mirrored into the current measurement configuration row for each round, and
 * the user's original channel flags are put back at the end. The other handlers run fixed sweeps
 * or single column writes, each with a message box if the write fails.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Data.Odbc;

namespace CT7
{
    public partial class DeviceManagement : UserControl
    {
        #region CT7CALIBRATION

    #region VARIABLES

    #region CT7 CALIBRATION HEALPER FUNCTIONS

    #region PARAMS

    #endregion

    #region CONTROL


    #endregion

    #endregion

    #endregion

    #region CT7 CALIBRATION EVENT HANDLERS

    #region PARAMS

    #region CHECKBOX

    #endregion

    #region TIMERS

    #region TIMERS FOR CT7 PARAMETERS
    
    #endregion

    #endregion

    /// <summary>
    /// Each extended column group is shown only when both the master checkbox and its own group
    /// checkbox are ticked. Clearing the master hides all of them. The reflectance and difference
    /// ranges further down follow their own checkboxes only.
    /// </summary>
    private void m_ASISBattCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        MeasureDGV.Columns[col_IDS].Visible = m_ASISBattCheckBox.Checked && m_External_Battery_Chbox.Checked;
        MeasureDGV.Columns[col_DNO].Visible = m_ASISBattCheckBox.Checked && m_External_LED_T_Chbox.Checked;
        MeasureDGV.Columns[col_DMC].Visible = m_ASISBattCheckBox.Checked && m_External_LED_T_Chbox.Checked;
        MeasureDGV.Columns[col_LEDdc].Visible = m_ASISBattCheckBox.Checked && m_External_LED_T_Chbox.Checked;
        // PARAM_lastColumn and column 22 follow the same RH checkbox, and columns 29 to 36 all
        // follow the AUX checkbox.
        MeasureDGV.Columns[PARAM_lastColumn].Visible = m_ASISBattCheckBox.Checked && m_External_RH_Chbox.Checked;
        MeasureDGV.Columns[22].Visible = m_ASISBattCheckBox.Checked && m_External_RH_Chbox.Checked;
        MeasureDGV.Columns[23].Visible = m_ASISBattCheckBox.Checked && m_External_T_A_Chbox.Checked;
        MeasureDGV.Columns[24].Visible = m_ASISBattCheckBox.Checked && m_External_T_A_Chbox.Checked;
        MeasureDGV.Columns[25].Visible = m_ASISBattCheckBox.Checked && m_External_T_A_Chbox.Checked;
        MeasureDGV.Columns[26].Visible = m_ASISBattCheckBox.Checked && m_External_T_B_Chbox.Checked;
        MeasureDGV.Columns[27].Visible = m_ASISBattCheckBox.Checked && m_External_T_B_Chbox.Checked;
        MeasureDGV.Columns[28].Visible = m_ASISBattCheckBox.Checked && m_External_T_B_Chbox.Checked;
        MeasureDGV.Columns[29].Visible = m_ASISBattCheckBox.Checked && m_CT7_AUX_V_Chbox.Checked;
        MeasureDGV.Columns[30].Visible = m_ASISBattCheckBox.Checked && m_CT7_AUX_V_Chbox.Checked;
        MeasureDGV.Columns[31].Visible = m_ASISBattCheckBox.Checked && m_CT7_AUX_V_Chbox.Checked;
        MeasureDGV.Columns[32].Visible = m_ASISBattCheckBox.Checked && m_CT7_AUX_V_Chbox.Checked;
        MeasureDGV.Columns[33].Visible = m_ASISBattCheckBox.Checked && m_CT7_AUX_V_Chbox.Checked;
        MeasureDGV.Columns[34].Visible = m_ASISBattCheckBox.Checked && m_CT7_AUX_V_Chbox.Checked;
        MeasureDGV.Columns[35].Visible = m_ASISBattCheckBox.Checked && m_CT7_AUX_V_Chbox.Checked;
        MeasureDGV.Columns[36].Visible = m_ASISBattCheckBox.Checked && m_CT7_AUX_V_Chbox.Checked;

        // Reflectance results occupy columns 3 up to col_Dcal - 1. Difference results occupy
        // col_Dcal up to col_IDS - 1. m_OptimizePGA reads its readings from these same two ranges.
        for (int i = 3; i < col_Dcal; i++)
            MeasureDGV.Columns[i].Visible = m_ReflVisibleChbox.Checked;
        for (int i = col_Dcal; i < col_IDS; i++)
            MeasureDGV.Columns[i].Visible = m_DIFFVisibleChbox.Checked;
    }

    private void m_openFileDialogParams_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
    {

    }

    private void m_saveFileDialogParams_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
    {

    }

    /// <summary>
    /// Sets both difference gains (col_GDR and column 16) of the seven channel rows to 12. The
    /// values are only placed in the grid; sending them to the device is a separate button.
    /// </summary>
    private void m_Set_D_PGA_btn_Click_1(object sender, EventArgs e)
    {
        for (int i = 0; i < 7; i++)
        {
            ChannelParametersDGV.Rows[i].Cells[col_GDR].Value = "12";
            ChannelParametersDGV.Rows[i].Cells[16].Value = "12";
        }
    }

    /// <summary>
    /// Same as the D preset, but for the reflectance gain columns 5 and 7.
    /// </summary>
    private void m_Set_R_PGA_btn_Click_1(object sender, EventArgs e)
    {
        for (int i = 0; i < 7; i++)
        {
            ChannelParametersDGV.Rows[i].Cells[5].Value = "12";
            ChannelParametersDGV.Rows[i].Cells[7].Value = "12";
        }
    }

    /// <summary>
    /// Maps each reflectance column onto its difference counterpart, following the command names
    /// used by the write buttons below: 5 (WGRR) to col_GDR (WGDR), 7 (WGRS) to 16 (WGDS), 6 (WIRR)
    /// to col_IDR (WIDR), and 8 (WIRS) to col_IDS (WIDS). The cell values are copied as they are,
    /// without conversion.
    /// </summary>
    private void m_CopyPGA_RToD_Btn_Click_1(object sender, EventArgs e)
    {
        for (int i = 0; i < 7; i++)
        {
            ChannelParametersDGV.Rows[i].Cells[col_GDR].Value = ChannelParametersDGV.Rows[i].Cells[5].Value;
            ChannelParametersDGV.Rows[i].Cells[16].Value = ChannelParametersDGV.Rows[i].Cells[7].Value;
            ChannelParametersDGV.Rows[i].Cells[col_IDR].Value = ChannelParametersDGV.Rows[i].Cells[6].Value;
            ChannelParametersDGV.Rows[i].Cells[col_IDS].Value = ChannelParametersDGV.Rows[i].Cells[8].Value;
        }
    }

    private void m_Optimize_R_PGA_gainBtn_Click(object sender, EventArgs e)
    {
        // Column 5 is the reference gain (WGRR) and column 7 is the sample gain (WGRS). The target
        // and limit spinners are truncated to int.
        m_OptimizePGA("R", 5, 7, (int)m_R_TargetNumeric.Value, (int)m_R_ref_TargetNumeric.Value,
            (int)m_R_PGALimitNumeric.Value);
    }

    private void m_Optimize_D_PGA_gainBtn_Click(object sender, EventArgs e)
    {
        // col_GDR is the reference gain (WGDR) and column 16 is the sample gain (WGDS).
        m_OptimizePGA("D", col_GDR, 16, (int)m_D_TargetNumeric.Value, (int)m_D_ref_TargetNumeric.Value,
            (int)m_D_PGALimitNumeric.Value);
    }

    /// <summary>
    /// Optimize PGA gains for Reflectance or Defference
    /// </summary>
    /// <param name="Channel">"R" or "D"</param>
    /// <param name="col_OPTI_X1">Gain column for ref.mirror</param>
    /// <param name="col_OPTI_X2">Gain column for sample</param>
    /// <param name="Target">Target for sample</param>
    /// <param name="RefTarget">Traget for ref.mirror</param>
    /// <param name="Limit">Maximum value</param>
    void m_OptimizePGA(string Channel, int col_OPTI_X1, int col_OPTI_X2, int Target, int RefTarget, int Limit)
    {
        // Row 1 of each two-dimensional array holds the reference-mirror value and row 2 holds the
        // sample value. The column index is the channel, 0 to 6.
        bool IR;           // Refl or Diff
        string X1, X2;

        int i, j, n;
        int nn;
        int rownumber;
        int[,] X = new int[4, 15];
        int ChannelMeasured;
        double y;
        double[,] Y = new double[4, 15];
        int[,] Yi = new int[4, 15];
        int[,] Xi = new int[4, 15];
        double coefK = 1.5;
        double coefK2 = 0.5;
        double[,] dXi = new double[4, 15];
        double[,] Yp = new double[4, 15];
        double[,] YY = new double[4, 15];
        double[,] YY2 = new double[4, 15];
        double[,] YY3 = new double[4, 15];
        // XsetOld[n,i] marks a gain as finished. XsetOld2[n,i] marks one that has reached its
        // tolerance or been clamped once; a second clamp then finishes it.
        bool[,] Xset = new bool[4, 15];
        bool[,] XsetOld = new bool[4, 15];
        bool[,] XsetOld2 = new bool[4, 15];
        // ChannelOn keeps the user's channel selection so it can be restored. ChannelOn2 is the
        // shrinking set of channels still being tuned.
        bool[] ChannelOn = new bool[7];
        bool[] ChannelOn2 = new bool[7];
        double[] YpOLD = new double[7];
        double[] YOLD = new double[7];
        double[] Y0 = new double[7];
        double[] Y0OLD = new double[7];

        int ChannelMeasuredNum;
        bool NoChannelLeft;
        int TargetLimit;
        int TargetLimitRef;
        // Tolerance in ADC counts. Both the reference and the sample readings are compared against
        // PGAInt (500).
        int PGAInt = 500;     // Max delta for ADC of sample
        int PGAIntRef = 1000; // Max delta for ADC of ref.mirror

        // First-round step size. Integer division gives 1 (dibits / 6), 2 (dibits / 3) or 6
        // (dibits).
        int dibits = 6;
        int DiffRelMin = 5;
        int DiffRelMax = 95;


        // Only "D" selects the difference channels; any other string runs the reflectance path.
        if (Channel == "D")
        {
            IR = false;
            X1 = "WGDR";
            X2 = "WGDS";
        }
        else
        {
            IR = true;
            X1 = "WGRR";
            X2 = "WGRS";
        }    

        rownumber = 0;

        // The sample target is Target and the reference target ends up as RefTarget.
        TargetLimit = Target;
        TargetLimitRef = Target;
        TargetLimitRef = RefTarget;

        DialogResult dResult;
        // Cancelling or closing the warning returns before any option, grid cell or device
        // parameter has been changed.
        if (IR)
        {
            dResult = MessageBox.Show(Console.ResMan().GetString("CalibWarning"), Console.ResMan().GetString("Warning"),
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (dResult == System.Windows.Forms.DialogResult.Cancel) return;
            if (dResult != DialogResult.OK) return;
        }
        else
        {
            dResult = MessageBox.Show(Console.ResMan().GetString("CalibDWarning"), Console.ResMan().GetString("Warning"),
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (dResult == System.Windows.Forms.DialogResult.Cancel) return;
            if (dResult != DialogResult.OK) return;
        }

        // Fixes the analysis options for the run. Clearing m_ASISBattCheckBox fires its
        // CheckedChanged handler when it was ticked, which hides the extended MeasureDGV columns.
        m_AsisBoxSignal.SetItemChecked(0, true);
        m_AsisBoxSignal.SetItemChecked(1, true);
        m_AsisBoxData.SetItemChecked(0, true);
        m_AsisBoxType.SetItemChecked(0, true);
        m_AsisBoxType.SetItemChecked(1, false);
        m_AsisBoxType.SetItemChecked(2, false);
        m_AsisBoxType.SetItemChecked(3, false);
        m_AsisBoxValue.SetItemChecked(0, true);
        m_AnalysisLoopChk.Checked = false;
        m_AsisCombinedBox.Checked = false;
        m_AxisDisplayResultsCheck.Checked = false;
        m_ASISBattCheckBox.Checked = false;

        // The measurement configuration currently selected supplies the channel flags (Rx for
        // reflectance, Sx for difference). Its grid row is rewritten during the run to steer which
        // channels are measured.
        int currentMeasConfig = m_MeasureConfig.MeasureConfigIndex;
        MeasureConfiguration cMeasureCfg = m_MeasureConfig.MeasureConfigList[currentMeasConfig];
        DataGridViewRow row = m_MeasureConfig.m_MeasureCfgDGV.Rows[currentMeasConfig];

        ChannelMeasuredNum = 0;
        if (IR)
        {
            for (i = 0; i < 7; i++)
            {
                ChannelOn[i] = cMeasureCfg.Rx[i];
                ChannelOn2[i] = ChannelOn[i];
                if (ChannelOn[i]) ChannelMeasuredNum++;
            }
        }
        else
        {
            for (i = 0; i < 7; i++)
            {
                ChannelOn[i] = cMeasureCfg.Sx[i];
                ChannelOn2[i] = ChannelOn[i];
                if (ChannelOn[i]) ChannelMeasuredNum++;
            }
        }

        // With no channel enabled, the routine stops after the option changes above, without
        // running any measurement or device write.
        if (ChannelMeasuredNum == 0) return;

        // GetParams_Click runs before the starting gains are read from the grid further down.
        GetParams_Click(null, null);
        if (IR)
        {
            row.Cells["WVL1T"].Value = ChannelOn[0];
            row.Cells["WVL2T"].Value = ChannelOn[1];
            row.Cells["WVL3T"].Value = ChannelOn[2];
            row.Cells["WVL4T"].Value = ChannelOn[3];
            row.Cells["WVL5T"].Value = ChannelOn[4];
            row.Cells["WVL6T"].Value = ChannelOn[5];
            row.Cells["WVL7T"].Value = ChannelOn[6];
        }

        else
        {
            row.Cells["WVL1D"].Value = ChannelOn[0];
            row.Cells["WVL2D"].Value = ChannelOn[1];
            row.Cells["WVL3D"].Value = ChannelOn[2];
            row.Cells["WVL4D"].Value = ChannelOn[3];
            row.Cells["WVL5D"].Value = ChannelOn[4];
            row.Cells["WVL6D"].Value = ChannelOn[5];
            row.Cells["WVL7D"].Value = ChannelOn[6];
        }
        m_MeasureConfig.m_MeasureCfgDGV.Refresh();

        for (i = 0; i < 7; i++)
        {
            ChannelOn2[i] = ChannelOn[i];
            Y0[i] = 0;
            Y0OLD[i] = 0;
            YpOLD[i] = 0;
            YOLD[i] = 0;
        }

        // Only rows 1 and 2 are reset. Yp, dXi and X keep their zero initialisation from
        // allocation for channels that are never set.
        for (n = 1; n < 3; n++)
            for (i = 0; i < 7; i++)
            {
                Yp[n, i] = 0;
                YpOLD[i] = 0;
                XsetOld[n, i] = false;
                XsetOld2[n, i] = false;
                XsetOld[n, i] = false;
                XsetOld2[n, i] = false;
            }
        for (i = 0; i < 7; i++)
        {
            // Starting gains come from the grid cells, converted with Convert.ToInt32. This is
            // done only for enabled channels.
            if (ChannelOn2[i]) X[1, i] = Convert.ToInt32(ChannelParametersDGV.Rows[i].Cells[col_OPTI_X1].Value);
            if (ChannelOn2[i]) X[2, i] = Convert.ToInt32(ChannelParametersDGV.Rows[i].Cells[col_OPTI_X2].Value);
        }
        j = 0;
        NoChannelLeft = false;
        // Runs at most 14 passes. It ends early when a pass finds no channel left in
        // ChannelOn2, because NoChannelLeft then stays true.
        while (((j += 1) < 15) && (!NoChannelLeft))
        {
            // Assumes that this pass measures nothing. Any active channel processed below flips
            // NoChannelLeft back to false.
            NoChannelLeft = true;
            for (i = 0; i < 7; i++)
            {
                // Only the channels still being tuned get their gains rewritten, formatted as
                // whole numbers. Each column is then sent to the device with its write command,
                // WGRR/WGRS or WGDR/WGDS.
                if (ChannelOn2[i]) ChannelParametersDGV.Rows[i].Cells[col_OPTI_X1].Value = X[1, i].ToString("0");
                if (ChannelOn2[i]) ChannelParametersDGV.Rows[i].Cells[col_OPTI_X2].Value = X[2, i].ToString("0");
            }
            // A failed write ends the passes; the user's channel flags are restored below.
            if (!SetColumnOfParams(X1, col_OPTI_X1)) break;
            if (!SetColumnOfParams(X2, col_OPTI_X2)) break;
            ChannelParametersDGV.Refresh();

            // Runs one measurement with the new gains. The readings for this pass are taken from
            // the bottom rows of MeasureDGV.
            m_AnalysisBtn_Click(null, null);

            for (i = 0; i < 7; i++)
                if (ChannelOn2[i])
                {
                    // The index evaluates to Rows.Count - 2. For example, with 10 rows, the
                    // reference reading comes from row 7 and the sample reading from row 8, at
                    // column nn + channel.
                    rownumber = (MeasureDGV.Rows.Count - 1) - 1 - (2 - 2);
                    if (IR)
                        nn = 3;
                    else
                        nn = col_Dcal;
                    Y[1, i] = Convert.ToDouble(MeasureDGV.Rows[rownumber - 1].Cells[nn + i].Value);
                    Y[2, i] = Convert.ToDouble(MeasureDGV.Rows[rownumber].Cells[nn + i].Value);
                    // Readings from the first pass go to Y0/YpOLD. Readings from later passes go
                    // to Y0OLD/YOLD, which feed the logarithmic correction further down.
                    if (1 == j)
                    {
                        Y0[i] = Y[1, i];
                        YpOLD[i] = Y[2, i];
                    }
                    else
                    {
                        Y0OLD[i] = Y[1, i];
                        YOLD[i] = Y[2, i];
                    }
                    // A reading within 500 counts of its target finishes that gain at once. For
                    // example, a target of 42000 accepts any reading from 41501 to 42499.
                    if (Math.Abs(Y[1, i] - TargetLimitRef) < PGAInt)
                    {
                        XsetOld[1, i] = true;
                        XsetOld2[1, i] = true;
                    }
                    if (Math.Abs(Y[2, i] - TargetLimit) < PGAInt)
                    {
                        XsetOld[2, i] = true;
                        XsetOld2[2, i] = true;
                    }
                    NoChannelLeft = false;
                }
            // From here on, coefK weights this pass's correction and coefK2 weights the running
            // sum in dXi. Together they work like a proportional-plus-integral step in
            // decibel-like units.
            coefK = 1.0;
            coefK2 = 0.3;
            for (i = 0; i < 7; i++)
                if (ChannelOn2[i])
                {
                    if (!XsetOld[1, i])
                    {
                        // Reference example: target 42000 and reading 21000 give y = 20·log10(2) ≈
                        // 6.02, so dXi is about 6.02. The gain then rises by (int)(6.02 +
                        // 0.3·6.02) = 7. A reading above the target gives a negative y and lowers
                        // the gain.
                        if (j > 1)
                        {
                            // A reading below 1 counts as 1, so a dark channel gets the largest
                            // finite step up.
                            y = 20 * Math.Log10(TargetLimitRef / Math.Max(Y0OLD[i], 1));
                            dXi[1, i] += y;
                            X[1, i] += (int)(coefK * y + coefK2 * dXi[1, i]);
                            YpOLD[i] = Y0OLD[i];
                        }
                        else
                            if (Y[1, i] > 0.9 * TargetLimitRef)
                            {
                                X[1, i] += dibits / 6;
                            }
                            else
                                if (Y[1, i] > 0.7 * TargetLimitRef)
                                {
                                    X[1, i] += dibits / 3;
                                }
                                else
                                {
                                    X[1, i] += dibits;
                                }
                    }
                    if (!XsetOld[2, i])
                    {
                        if (j > 1)
                        {
                            // The sample uses a factor of 60 instead of 20. For example, target
                            // 56000 and reading 28000 give y ≈ 18.06, so the gain rises by
                            // (int)(18.06 + 0.3·18.06) = 23 before clamping.
                            y = 60 * Math.Log10(TargetLimit / Math.Max(YOLD[i], 1));
                            dXi[2, i] += y;
                            X[2, i] += (int)(coefK * y + coefK2 * dXi[2, i]);
                            Yp[2, i] = YOLD[i];
                        }
                        else
                            if (Y[2, i] > 0.9 * TargetLimit)
                            {
                                X[2, i] += dibits / 6;
                            }
                            else
                                if (Y[2, i] > 0.7 * TargetLimit)
                                {
                                    X[2, i] += dibits / 3;
                                }
                                else
                                {
                                    X[2, i] += dibits;
                                }

                    }
                    // Keeps both gains in the range 0 to Limit. The first clamp only sets
                    // XsetOld2. A later clamp, or one after the reading was already within
                    // tolerance, marks the gain finished, so a gain pinned at a bound stops after
                    // two passes.
                    for (n = 1; n < 3; n++)
                    {
                        if (X[n, i] > Limit)
                        {
                            X[n, i] = Limit;
                            if (XsetOld2[n, i]) XsetOld[n, i] = true;
                            XsetOld2[n, i] = true;
                        }
                        if (X[n, i] < 0)
                        {
                            X[n, i] = 0;
                            if (XsetOld2[n, i]) XsetOld[n, i] = true;
                            XsetOld2[n, i] = true;
                        }
                    }
                }

            for (i = 0; i < 7; i++)
            {
                // A channel leaves the tuning set once both its reference and sample gains are
                // finished. It then receives no further grid writes or readings.
                ChannelOn2[i] = ChannelOn2[i] && ((!XsetOld[1, i]) || (!XsetOld[2, i]));
            }

            // Writes the still-active channels into the configuration row, so the row shows only
            // the channels still being tuned for the next pass.
            if (IR)
            {
                row.Cells["WVL1T"].Value = ChannelOn2[0];
                row.Cells["WVL2T"].Value = ChannelOn2[1];
                row.Cells["WVL3T"].Value = ChannelOn2[2];
                row.Cells["WVL4T"].Value = ChannelOn2[3];
                row.Cells["WVL5T"].Value = ChannelOn2[4];
                row.Cells["WVL6T"].Value = ChannelOn2[5];
                row.Cells["WVL7T"].Value = ChannelOn2[6];
            }

            else
            {
                row.Cells["WVL1D"].Value = ChannelOn2[0];
                row.Cells["WVL2D"].Value = ChannelOn2[1];
                row.Cells["WVL3D"].Value = ChannelOn2[2];
                row.Cells["WVL4D"].Value = ChannelOn2[3];
                row.Cells["WVL5D"].Value = ChannelOn2[4];
                row.Cells["WVL6D"].Value = ChannelOn2[5];
                row.Cells["WVL7D"].Value = ChannelOn2[6];
            }
            m_MeasureConfig.m_MeasureCfgDGV.Refresh();

        }

        ChannelParametersDGV.Refresh();
        // Puts back the channel flags the user had before optimisation, whichever way the loop
        // ended.
        if (IR)
        {
            row.Cells["WVL1T"].Value = ChannelOn[0];
            row.Cells["WVL2T"].Value = ChannelOn[1];
            row.Cells["WVL3T"].Value = ChannelOn[2];
            row.Cells["WVL4T"].Value = ChannelOn[3];
            row.Cells["WVL5T"].Value = ChannelOn[4];
            row.Cells["WVL6T"].Value = ChannelOn[5];
            row.Cells["WVL7T"].Value = ChannelOn[6];
        }

        else
        {
            row.Cells["WVL1D"].Value = ChannelOn[0];
            row.Cells["WVL2D"].Value = ChannelOn[1];
            row.Cells["WVL3D"].Value = ChannelOn[2];
            row.Cells["WVL4D"].Value = ChannelOn[3];
            row.Cells["WVL5D"].Value = ChannelOn[4];
            row.Cells["WVL6D"].Value = ChannelOn[5];
            row.Cells["WVL7D"].Value = ChannelOn[6];
        }
        m_MeasureConfig.m_MeasureCfgDGV.Refresh();
        // Sends the final grid gains to the device again. It then reruns GetParams_Click and one
        // analysis with all original channels. If either write fails, the routine stops here
        // without those two steps.
        if (!SetColumnOfParams(X1, col_OPTI_X1)) return;
        if (!SetColumnOfParams(X2, col_OPTI_X2)) return;

        ChannelParametersDGV.Refresh();
        ChannelParametersDGV.Refresh();
        GetParams_Click(null, null);
        m_AnalysisBtn_Click(null, null);
    }

    private void m_OptimizeMirrorBtn_Click_1(object sender, EventArgs e)
    {
        // Same spinners as the R PGA optimisation, but the LED limit spinner is passed instead of
        // the PGA limit.
        m_Optimize("R", (int)m_R_TargetNumeric.Value, (int)m_R_ref_TargetNumeric.Value,
            (int)m_R_LEDLimitNumeric.Value);
    }

    private void m_OptimizeDustBtn_Click_1(object sender, EventArgs e)
    {
        m_Optimize("D", (int)m_D_TargetNumeric.Value, (int)m_D_ref_TargetNumeric.Value,
            (int)m_D_LEDLimitNumeric.Value);
    }
    #endregion

    /// <summary>
    /// Sets the reflectance columns 6 (WIRR) and 8 (WIRS) to 1 for all seven channels, in the grid
    /// only.
    /// </summary>
    private void m_Set_R_PGA_Rin_btn_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < 7; i++)
        {
            ChannelParametersDGV.Rows[i].Cells[6].Value = "1";
            ChannelParametersDGV.Rows[i].Cells[8].Value = "1";
        }
    }
    /// <summary>
    /// Sets the difference columns col_IDR (WIDR) and col_IDS (WIDS) to 1 for all seven channels,
    /// in the grid only.
    /// </summary>
    private void m_Set_D_PGA_Rin_btn_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < 7; i++)
        {
            ChannelParametersDGV.Rows[i].Cells[col_IDR].Value = "1";
            ChannelParametersDGV.Rows[i].Cells[col_IDS].Value = "1";
        }
    }

    private void m_LEDoffsetTestBtn_Click(object sender, EventArgs e)
    {
        int i;
        // Holds each channel's col_LEDdc value so that it can be written back after the sweep.
        int[] storeDC = new int[7];

        GetParams_Click(null, null);
        for (i = 0; i < 7; i++)
        {
            storeDC[i] = Convert.ToInt32(ChannelParametersDGV.Rows[i].Cells[col_LEDdc].Value);
        }


        // Sweeps the LED DC value from 40 to 220 in steps of 20, which is ten settings. Each
        // setting goes to all seven channels, is written with SetLEDdcParams, and is then analysed
        // with a label such as " DC:60".
        for (int n = 40; n < 240; n += 20)
        {
            for (i = 0; i < 7; i++)
            {
                ChannelParametersDGV.Rows[i].Cells[col_LEDdc].Value = n;
            }
            SetLEDdcParams();
            m_Analysis(" DC:" + n.ToString());
        }

        // Restores the saved values. Only this final write reports a failure to the user.
        for (i = 0; i < 7; i++)
            ChannelParametersDGV.Rows[i].Cells[col_LEDdc].Value = storeDC[i];
        if (!SetLEDdcParams())
        {
            MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Resets the optimisation spinners to fixed defaults: sample target 56000, reference target
    /// 42000 and PGA limit 40 for both R and D. The LED limits are set from m_LEDcurrent_Default.
    /// </summary>
    private void m_OptiRestoreDefaultsBtn_Click(object sender, EventArgs e)
    {
        m_R_LEDLimitNumeric.Value = Convert.ToDecimal(m_LEDcurrent_Default);
        m_R_TargetNumeric.Value = 56000;
        m_R_ref_TargetNumeric.Value = 42000;
        m_R_PGALimitNumeric.Value = 40;
        m_D_LEDLimitNumeric.Value = Convert.ToDecimal(m_LEDcurrent_Default);
        m_D_TargetNumeric.Value = 56000;
        m_D_ref_TargetNumeric.Value = 42000;
        m_D_PGALimitNumeric.Value = 40;
    }

    private void m_GRR_btn_Click_1(object sender, EventArgs e)
    {
        // CommaToDot runs before each column write. SetColumnOfParams takes the device command and
        // the grid column that holds its values. Each handler here pairs one command with one
        // column.
        CommaToDot();
        if (!SetColumnOfParams("WGRR", 5))
        {
            MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void m_IRR_btn_Click_1(object sender, EventArgs e)
    {
        CommaToDot();
        if (!SetColumnOfParams("WIRR", 6))
        {
            MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void m_GRS_btn_Click_1(object sender, EventArgs e)
    {
        CommaToDot();
        if (!SetColumnOfParams("WGRS", 7))
        {
            MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void m_IRS_btn_Click_1(object sender, EventArgs e)
    {
        CommaToDot();
        if (!SetColumnOfParams("WIRS", 8))
        {
            MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void m_GDR_btn_Click_1(object sender, EventArgs e)
    {
        CommaToDot();
        if (!SetColumnOfParams("WGDR", col_GDR))
        {
            MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void m_IDR_btn_Click_1(object sender, EventArgs e)
    {
        CommaToDot();
        if (!SetColumnOfParams("WIDR", col_IDR))
        {
            MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void m_GDS_btn_Click_1(object sender, EventArgs e)
    {
        CommaToDot();
        if (!SetColumnOfParams("WGDS", 16))
        {
            MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void m_IDS_btn_Click_1(object sender, EventArgs e)
    {
        CommaToDot();
        if (!SetColumnOfParams("WIDS", col_IDS))
        {
            MessageBox.Show(Console.ResMan().GetString("ErrorWritingParameters"), Console.ResMan().GetString("Error"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void m_testVAUX_Btn_Click(object sender, EventArgs e)
    {
        // Queries the analog auxiliary readings and shows only the first voltage, VxADC[0], with a
        // "V" suffix.
        GetAux(true);
        m_VLED_Lbl.Text = m_CT7Params.VxADC[0].ToString() + "V";

    }

    /// <summary>
    /// Sends GAUX (analog true) or GAUY (analog false) and expects a reply whose first field echoes
    /// the command. The reply is followed by eight numbers separated by ';' or newline.
    /// </summary>
    private bool GetAux(bool analog)
    {
        char[] delim = new char[] { ';', '\n' };
        string outstr, AUX;
        int i;
        string param;
        if (analog)
            param = "GAUX";
        else
            param = "GAUY";

        // A failed send or receive returns false before anything in VxADC is changed.
        if (!Console.CT7SendReceive(false, param + "\n", out outstr))
        {
            return false;
        }
        string[] parts = outstr.Split(delim);
        AUX = parts[0];
        if (AUX != param)
        {
            return false;
        }
        // Values are parsed with the invariant culture, so a dot is the decimal separator. A field
        // that fails to parse raises a message but does not stop the loop, and the method still
        // returns true.
        for (i = 0; i < 8; i++)
            if (!double.TryParse(parts[i + 1], NumberStyles.Any,
               CultureInfo.InvariantCulture, out m_CT7Params.VxADC[i]))
            {
                MessageBox.Show("Voltage conversion, Culture problem: " + parts[i + 1] + " .",
                                "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        return true;
    }

    private void m_ContinuousMeasureStopBtn_Click(object sender, EventArgs e)
    {
        // Swaps which of the start and stop buttons is enabled, stops both the measurement and
        // refresh timers, hides the progress label and resets the start button's caption.
        m_ContinuousMeasureBtn.Enabled = true;
        m_ContinuousMeasureStopBtn.Enabled = false;
        m_MeasureTimer.Enabled = false;
        m_RefreshTimer.Enabled = false;
        m_ProgressBarLabel.Visible = false;
        m_ProgressBarLabel.Refresh();
        m_ContinuousMeasureBtn.Text = Console.ResMan().GetString("Start");
        EnableUpdate(true);
    }

    private void m_RTValBtn2_Click(object sender, EventArgs e)
    {
        // Column 3 of the seven channel rows is checked for empty formatted text. Any empty cell
        // triggers a Yes/No prompt before m_MIR_btn_Click writes the values.
        bool drvalueok = true;
        int col_DRval = 3;
        for (int i = 0; i < 7; i++)
        {
            if (string.IsNullOrEmpty(ChannelParametersDGV.Rows[i].Cells[col_DRval].FormattedValue.ToString()))
                drvalueok = false;
        }

        if (!drvalueok)
        {
            DialogResult dResult = MessageBox.Show("You are going to write some not initialized values to CT7.\n" +
                "Do you want to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            // Only an explicit Yes continues. No, or any other result such as closing the box,
            // returns without writing.
            if (dResult == System.Windows.Forms.DialogResult.No) return;
            if (dResult != DialogResult.Yes) return;
        }
        m_MIR_btn_Click(null, null);
    }

    /// <summary>
    /// Same check as above on column col_DTcoef before m_DTC_btn_Click writes it.
    /// </summary>
    private void m_DTValBtn2_Click(object sender, EventArgs e)
    {
        // Same emptiness check as the handler above, but on column col_DTcoef, and m_DTC_btn_Click
        // does the write.
        bool drvalueok = true;
        int col_DTcoefval = col_DTcoef;
        for (int i = 0; i < 7; i++)
        {
            if (string.IsNullOrEmpty(ChannelParametersDGV.Rows[i].Cells[col_DTcoefval].FormattedValue.ToString()))
                drvalueok = false;
        }

        if (!drvalueok)
        {
            DialogResult dResult = MessageBox.Show("You are going to write some not initialized values to CT7.\n" +
                "Do you want to continue?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (dResult == System.Windows.Forms.DialogResult.No) return;
            if (dResult != DialogResult.Yes) return;
        }
        m_DTC_btn_Click(null, null);
    }

    private void m_ContinuousGB_Enter(object sender, EventArgs e)
    {

    }




    #endregion

        #endregion

    }
}
