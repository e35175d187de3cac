using System;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;

namespace CT7
{
    public partial class DeviceManagement : UserControl
    {
        #region Console devices functions
        //--------------------------------------------------------------
        // Save params button
        private void m_SaveConfigBtn_Click(object sender, EventArgs e)
        {
            // Semicolon and newline both act as field separators in device replies.
            char[] delimiterChars = { ';', '\n' };
            string returned_data;
            // Without a serial the file name and [CT7version] section cannot be filled, so the
            // whole save is abandoned.
            if (!Console.CT7SendReceive(true, "GSNB\n", out returned_data))
            {
                MessageBox.Show(Console.ResMan().GetString("SNReadError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // The reply is assumed to start with a four-character echo of the command; the rest is
            // split on ';' and newline and the first field is the serial. A reply shorter than
            // four characters makes Substring throw.
            string[] parts = returned_data.Substring(4).Split(delimiterChars);
            m_CT7Params.CT7Serial = parts[0];
            // The same timestamp fills the clock controls and the file_date line, so both show the
            // moment the save began, not when the dialog closed.
            System.DateTime nowTime = System.DateTime.Now;
            m_TimeYearNum.Value = nowTime.Year;
            m_TimeMonthNum.Value = nowTime.Month;
            m_TimeDayNum.Value = nowTime.Day;
            m_TimeHourNum.Value = nowTime.Hour;
            m_TimeMinNum.Value = nowTime.Minute;
            m_TimeSecNum.Value = nowTime.Second;

            m_CT7Params.Con_LEDDC = m_LEDDC_Default;
            m_CT7Params.Con_LEDcurrent = m_LEDcurrent_Default;
            m_CT7Params.Con_R_TargetRef = Convert.ToInt32(m_R_ref_TargetNumeric.Value);
            m_CT7Params.Con_R_TargetSig = Convert.ToInt32(m_R_TargetNumeric.Value);
            m_CT7Params.Con_R_GainMax = Convert.ToInt32(m_R_PGALimitNumeric.Value);
            m_CT7Params.Con_D_TargetRef = Convert.ToInt32(m_D_ref_TargetNumeric.Value);
            m_CT7Params.Con_D_TargetSig = Convert.ToInt32(m_D_TargetNumeric.Value);
            m_CT7Params.Con_D_GainMax = Convert.ToInt32(m_D_PGALimitNumeric.Value);
            m_CT7Params.Con_R_LEDcurrentTarget = Convert.ToDouble(m_R_LEDLimitNumeric.Value);
            m_CT7Params.Con_D_LEDcurrentTarget = Convert.ToDouble(m_D_LEDLimitNumeric.Value);


            int i;
            // Exactly seven channel rows are expected in the grid; fewer rows throw, and an empty
            // cell gives an empty name.
            for (i = 0; i < 7; i++)
            {
                m_CT7Params.Channels[i] = Convert.ToString(m_ChannelNameDGV.Rows[i].Cells[1].Value);
            }

            m_DSPVerBtn_Click(null, null);
            // The refresh handlers are invoked directly with null sender and args, so each must
            // not rely on either; they fill m_CT7Params fields that the file sections below read,
            // so they have to run before the dialog.
            m_UpdateParamBtn_Click(null, null);
            m_PLL_readBtn_Click(null, null);
            mGetCT7TimeBtn_Click(null, null);
            m_CT7VerBtn_Click(null, null);
            m_GetTempBtn_Click(null, null);
            m_BattVoltBtn_Click(null, null);
            m_GetBattTempBtn_Click(null, null);
            m_GetLEDTempBtn_Click(null, null);
            m_testVAUX_Btn_Click(null, null);
            // Waits 400 ms after the burst of device requests before GetParams_Click reads the
            // remaining coefficients; shortening it changes the timing between those exchanges.
            System.Threading.Thread.Sleep(400);
            GetParams_Click(null, null);
            // Default folder when the registry value is absent: Documents\CT7, with Config below
            // it for the initial dialog directory.
            string nc = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\CT7";
            // Registry.GetValue returns null, not the default, when the CT7 key itself does not
            // exist, so these strings can be null.
            string C7F = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7Folder", nc);
            string CFF = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ConfigFolder", nc + "\\Config");

            // Suggested name carries the serial just read, e.g. serial 1234 gives
            // CT7_Param_SN1234.txt.
            m_saveFileDialogParams.FileName = "CT7_Param_SN" + m_CT7Params.CT7Serial + ".txt";
            m_saveFileDialogParams.Filter = "Text Files|*.txt|All Files|*.*";
            m_saveFileDialogParams.InitialDirectory = CFF;

            // The folder values are read again with "NA" as the default so that a missing registry
            // value shows up as NA in the [CT7Registers] section instead of the Documents-based
            // default used for the dialog.
            C7F = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7Folder", "NA");
            string RF = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ResultsFolder", "NA");
            CFF = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ConfigFolder", "NA");
            string UF = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7UpdateFolder", "NA");
            string DF = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7DocDirectory", "NA");
            string EF = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExportDirectory", "NA");
            string HF = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7HelpFile", "NA");
            string WWW = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7SupportWWW", "NA");
            string CP = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ComPortName", "NA");
            string DSPFN = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7DSPProgramFileName", "NA");
            string OLEDFN = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7OLEDProgramFileName", "NA");
            string EXPF = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExportFileName", "NA");
            string RESF = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ResultFile", "NA");
            string MEASF = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7MeasConfigFile", "NA");
            string LOGF = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7LogFile", "NA");
            string VER = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ConsoleVersion", "NA");

            // Nothing is written or stored if the dialog is cancelled; the device reads above have
            // still happened.
            DialogResult result = m_saveFileDialogParams.ShowDialog();
            if (result == DialogResult.OK)
            {
                // The chosen folder is remembered with a trailing separator so the next save
                // starts there; it is stored before writing, so it persists even if the write then
                // fails.
                string CFD = Path.GetDirectoryName(m_saveFileDialogParams.FileName) + Path.DirectorySeparatorChar;
                Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ConfigFolder", CFD);

                string sParamContent;
                // The file is INI-like: a ';' comment line, then [section] headers with key=value
                // lines joined by CRLF. Console version and build date are fixed text here, not
                // taken from the running build.
                sParamContent = ";CT7 Parameters file\r\nfile_ver=1.3.00\r\nfile_date=" + nowTime.ToString("dd-MM-yyyy HH:mm") + "\r\n" +
                "[CT7Console]\r\nConsoleSerial=ver 1.3.07\r\nConsoleBuiltDate=Built 2014-08-10\r\n" +
                "[CT7version]\r\nserial=" + m_CT7Params.CT7Serial + "\r\nDSPversion=" + m_CT7Params.DSPversion + "\r\nDSPBuiltDate=" +
                m_CT7Params.DSPBuiltDate + "\r\nOLEDversion=" + m_CT7Params.OLEDversion +
                "\r\nOLEDBuiltDate=" + m_CT7Params.OLEDBuiltDate + "\r\nOLEDGversion=" +
                m_CT7Params.OLEDGversion + "\r\n";

                sParamContent += "[CONSOLE]\r\nLED_DC=" + m_CT7Params.Con_LEDDC.ToString() +
                    "\r\nLEDcurrent=" + m_CT7Params.Con_LEDcurrent.ToString() +
                    "\r\nRrefTarget=" + m_CT7Params.Con_R_TargetRef.ToString() +
                    "\r\nRsigTarget=" + m_CT7Params.Con_R_TargetSig.ToString() +
                    "\r\nRPGALimit=" + m_CT7Params.Con_R_GainMax.ToString() +
                    "\r\nRLEDLimit=" + m_CT7Params.Con_R_LEDcurrentTarget.ToString() +
                    "\r\nDrefTarget=" + m_CT7Params.Con_D_TargetRef.ToString() +
                    "\r\nDsigTarget=" + m_CT7Params.Con_D_TargetSig.ToString() +
                    "\r\nDPGALimit=" + m_CT7Params.Con_D_GainMax.ToString() +
                    "\r\nDLEDLimit=" + m_CT7Params.Con_D_LEDcurrentTarget.ToString() + "\r\n";

                // Array values are written as {a;b;...} with seven entries, one per channel, in
                // the same order as the Channels list, so index i of each array belongs to channel
                // i.
                sParamContent += "[Channels]\r\nChannels={" +
                    m_CT7Params.Channels[0].ToString() + ";" + m_CT7Params.Channels[1].ToString() + ";" + m_CT7Params.Channels[2].ToString() + ";" +
                    m_CT7Params.Channels[3].ToString() + ";" + m_CT7Params.Channels[4].ToString() + ";" + m_CT7Params.Channels[5].ToString() + ";" +
                    m_CT7Params.Channels[6].ToString() +
                    "}\r\nRcal={" + m_CT7Params.Rcal[0].ToString() + ";" + m_CT7Params.Rcal[1].ToString() + ";" + m_CT7Params.Rcal[2].ToString() + ";" +
                    m_CT7Params.Rcal[3].ToString() + ";" + m_CT7Params.Rcal[4].ToString() + ";" + m_CT7Params.Rcal[5].ToString() + ";" +
                    m_CT7Params.Rcal[6].ToString() +
                    "}\r\nTRcal={" + m_CT7Params.TRcal[0].ToString() + ";" + m_CT7Params.TRcal[1].ToString() + ";" + m_CT7Params.TRcal[2].ToString() + ";" +
                    m_CT7Params.TRcal[3].ToString() + ";" + m_CT7Params.TRcal[4].ToString() + ";" + m_CT7Params.TRcal[5].ToString() + ";" +
                    m_CT7Params.TRcal[6].ToString() +
                    "}\r\nRTcoef={" + m_CT7Params.RTCoef[0].ToString() + ";" + m_CT7Params.RTCoef[1].ToString() + ";" + m_CT7Params.RTCoef[2].ToString() + ";" +
                    m_CT7Params.RTCoef[3].ToString() + ";" + m_CT7Params.RTCoef[4].ToString() + ";" + m_CT7Params.RTCoef[5].ToString() + ";" +
                    m_CT7Params.RTCoef[6].ToString() +
                    "}\r\nRModul={" + m_CT7Params.RModul[0].ToString() + ";" + m_CT7Params.RModul[1].ToString() + ";" + m_CT7Params.RModul[2].ToString() + ";" +
                    m_CT7Params.RModul[3].ToString() + ";" + m_CT7Params.RModul[4].ToString() + ";" + m_CT7Params.RModul[5].ToString() + ";" +
                    m_CT7Params.RModul[6].ToString() +
                    "}\r\nRMCount={" + m_CT7Params.RMCount[0].ToString() + ";" + m_CT7Params.RMCount[1].ToString() + ";" + m_CT7Params.RMCount[2].ToString() + ";" +
                    m_CT7Params.RMCount[3].ToString() + ";" + m_CT7Params.RMCount[4].ToString() + ";" + m_CT7Params.RMCount[5].ToString() + ";" +
                    m_CT7Params.RMCount[6].ToString() +
                    "}\r\nDcal={" + m_CT7Params.Dcal[0].ToString() + ";" + m_CT7Params.Dcal[1].ToString() + ";" + m_CT7Params.Dcal[2].ToString() + ";" +
                    m_CT7Params.Dcal[3].ToString() + ";" + m_CT7Params.Dcal[4].ToString() + ";" + m_CT7Params.Dcal[5].ToString() + ";" +
                    m_CT7Params.Dcal[6].ToString() +
                    "}\r\nTDcal={" + m_CT7Params.TDcal[0].ToString() + ";" + m_CT7Params.TDcal[1].ToString() + ";" + m_CT7Params.TDcal[2].ToString() + ";" +
                    m_CT7Params.TDcal[3].ToString() + ";" + m_CT7Params.TDcal[4].ToString() + ";" + m_CT7Params.TDcal[5].ToString() + ";" +
                    m_CT7Params.TDcal[6].ToString() +
                    "}\r\nDTCoef={" + m_CT7Params.DTCoef[0].ToString() + ";" + m_CT7Params.DTCoef[1].ToString() + ";" + m_CT7Params.DTCoef[2].ToString() + ";" +
                    m_CT7Params.DTCoef[3].ToString() + ";" + m_CT7Params.DTCoef[4].ToString() + ";" + m_CT7Params.DTCoef[5].ToString() + ";" +
                    m_CT7Params.DTCoef[6].ToString() +
                    "}\r\nDModul={" + m_CT7Params.DModul[0].ToString() + ";" + m_CT7Params.DModul[1].ToString() + ";" + m_CT7Params.DModul[2].ToString() + ";" +
                    m_CT7Params.DModul[3].ToString() + ";" + m_CT7Params.DModul[4].ToString() + ";" + m_CT7Params.DModul[5].ToString() + ";" +
                    m_CT7Params.DModul[6].ToString() +
                    "}\r\nDNOparam={" + m_CT7Params.DNOparam[0].ToString() + ";" + m_CT7Params.DNOparam[1].ToString() + ";" + m_CT7Params.DNOparam[2].ToString() + ";" +
                    m_CT7Params.DNOparam[3].ToString() + ";" + m_CT7Params.DNOparam[4].ToString() + ";" + m_CT7Params.DNOparam[5].ToString() + ";" +
                    m_CT7Params.DNOparam[6].ToString() +
                    "}\r\nDMCount={" + m_CT7Params.DMCount[0].ToString() + ";" + m_CT7Params.DMCount[1].ToString() + ";" + m_CT7Params.DMCount[2].ToString() + ";" +
                    m_CT7Params.DMCount[3].ToString() + ";" + m_CT7Params.DMCount[4].ToString() + ";" + m_CT7Params.DMCount[5].ToString() + ";" +
                    m_CT7Params.DMCount[6].ToString() + "}\r\n\r\n";

                // The DSP coefficient arrays also hold seven entries each, indexed like the
                // channels above.
                sParamContent += "[DSPchannels]\r\nGRRcoef={" + m_CT7Params.GRRcoef[0].ToString() + ";" + m_CT7Params.GRRcoef[1].ToString() + ";" + m_CT7Params.GRRcoef[2].ToString() + ";" +
                    m_CT7Params.GRRcoef[3].ToString() + ";" + m_CT7Params.GRRcoef[4].ToString() + ";" + m_CT7Params.GRRcoef[5].ToString() + ";" +
                    m_CT7Params.GRRcoef[6].ToString() +
                    "}\r\nGRScoef={" + m_CT7Params.GRScoef[0].ToString() + ";" + m_CT7Params.GRScoef[1].ToString() + ";" + m_CT7Params.GRScoef[2].ToString() + ";" +
                    m_CT7Params.GRScoef[3].ToString() + ";" + m_CT7Params.GRScoef[4].ToString() + ";" + m_CT7Params.GRScoef[5].ToString() + ";" +
                    m_CT7Params.GRScoef[6].ToString() +
                    "}\r\nGDRcoef={" + m_CT7Params.GDRcoef[0].ToString() + ";" + m_CT7Params.GDRcoef[1].ToString() + ";" + m_CT7Params.GDRcoef[2].ToString() + ";" +
                    m_CT7Params.GDRcoef[3].ToString() + ";" + m_CT7Params.GDRcoef[4].ToString() + ";" + m_CT7Params.GDRcoef[5].ToString() + ";" +
                    m_CT7Params.GDRcoef[6].ToString() +
                    "}\r\nGDScoef={" + m_CT7Params.GDScoef[0].ToString() + ";" + m_CT7Params.GDScoef[1].ToString() + ";" + m_CT7Params.GDScoef[2].ToString() + ";" +
                    m_CT7Params.GDScoef[3].ToString() + ";" + m_CT7Params.GDScoef[4].ToString() + ";" + m_CT7Params.GDScoef[5].ToString() + ";" +
                    m_CT7Params.GDScoef[6].ToString() +
                    "}\r\nIRRcoef={" + m_CT7Params.IRRcoef[0].ToString() + ";" + m_CT7Params.IRRcoef[1].ToString() + ";" + m_CT7Params.IRRcoef[2].ToString() + ";" +
                    m_CT7Params.IRRcoef[3].ToString() + ";" + m_CT7Params.IRRcoef[4].ToString() + ";" + m_CT7Params.IRRcoef[5].ToString() + ";" +
                    m_CT7Params.IRRcoef[6].ToString() +
                    "}\r\nIRScoef={" + m_CT7Params.IRScoef[0].ToString() + ";" + m_CT7Params.IRScoef[1].ToString() + ";" + m_CT7Params.IRScoef[2].ToString() + ";" +
                    m_CT7Params.IRScoef[3].ToString() + ";" + m_CT7Params.IRScoef[4].ToString() + ";" + m_CT7Params.IRScoef[5].ToString() + ";" +
                    m_CT7Params.IRScoef[6].ToString() +
                    "}\r\nIDRcoef={" + m_CT7Params.IDRcoef[0].ToString() + ";" + m_CT7Params.IDRcoef[1].ToString() + ";" + m_CT7Params.IDRcoef[2].ToString() + ";" +
                    m_CT7Params.IDRcoef[3].ToString() + ";" + m_CT7Params.IDRcoef[4].ToString() + ";" + m_CT7Params.IDRcoef[5].ToString() + ";" +
                    m_CT7Params.IDRcoef[6].ToString() +
                    "}\r\nIDScoef={" + m_CT7Params.IDScoef[0].ToString() + ";" + m_CT7Params.IDScoef[1].ToString() + ";" + m_CT7Params.IDScoef[2].ToString() + ";" +
                    m_CT7Params.IDScoef[3].ToString() + ";" + m_CT7Params.IDScoef[4].ToString() + ";" + m_CT7Params.IDScoef[5].ToString() + ";" +
                    m_CT7Params.IDScoef[6].ToString() +
                    "}\r\nLEDdc={" + m_CT7Params.LEDdc[0].ToString() + ";" + m_CT7Params.LEDdc[1].ToString() + ";" + m_CT7Params.LEDdc[2].ToString() + ";" +
                    m_CT7Params.LEDdc[3].ToString() + ";" + m_CT7Params.LEDdc[4].ToString() + ";" + m_CT7Params.LEDdc[5].ToString() + ";" +
                    m_CT7Params.LEDdc[6].ToString() +
                    "}\r\n";

                sParamContent += "[DSPparams]\r\nDSPFilter=" + m_CT7Params.DSPFilter.ToString() +
                    "\r\nDSPFinePhaseR=" + m_CT7Params.DSPFinePhaseR.ToString() +
                    "\r\nDSPDSPCoarseDelayR_R=" + m_CT7Params.DSPCoarseDelayR_R.ToString() +
                    "\r\nDSPCoarseDelayR_S=" + m_CT7Params.DSPCoarseDelayR_S.ToString() +
                    "\r\nDSPFinePhaseD=" + m_CT7Params.DSPFinePhaseD.ToString() +
                    "\r\nDSPCoarseDelayD_R=" + m_CT7Params.DSPCoarseDelayD_R.ToString() +
                    "\r\nDSPCoarseDelayD_S=" + m_CT7Params.DSPCoarseDelayD_S.ToString() + "\r\n";

                // VxADC is written with eight entries, unlike the seven-entry channel arrays.
                sParamContent += "[status]\r\nVbat=" + m_CT7Params.Vbat.ToString() +
                    "\r\nTbat=" + m_CT7Params.Tbat.ToString() +
                    "\r\nTDet=" + m_CT7Params.TDet.ToString() +
                    "\r\nTLED=" + m_CT7Params.TLED.ToString() +
                    "\r\nVxADC={" + m_CT7Params.VxADC[0].ToString() + ";" +
                    m_CT7Params.VxADC[1].ToString() + ";" + m_CT7Params.VxADC[2].ToString() + ";" +
                    m_CT7Params.VxADC[3].ToString() + ";" + m_CT7Params.VxADC[4].ToString() + ";" +
                    m_CT7Params.VxADC[5].ToString() + ";" + m_CT7Params.VxADC[6].ToString() + ";" +
                    m_CT7Params.VxADC[7].ToString() +
                    "}\r\nCT7Index=" + m_CT7Params.CT7Index.ToString() +
                    "\r\nCT7time=" + m_CT7Params.CT7Time.ToString("dd-MM-yyyy HH:mm") +
                    "\r\nLastRcalib=" + m_CT7Params.LastRcalib.ToString("dd-MM-yyyy HH") +
                    " h\r\nLastDcalib=" + m_CT7Params.LastDcalib.ToString("dd-MM-yyyy HH") + " h\r\nLastRCalibT=" +
                    m_CT7Params.LastRcalibT.ToString() + " C\r\nLastDCalibT=" + m_CT7Params.LastDcalibT.ToString() + " C\r\n";

                // Registry values that were absent appear as NA; a null from a missing key
                // concatenates as empty text.
                sParamContent += "[CT7Registers]\r\nConsoleVer="+VER+"\r\nCT7Folder="+C7F+"\r\nResultsFolder=" + RF + "\r\nConfigFolder=" + CFF +
                    "\r\nUpdateFolder=" + UF + "\r\nDocFolder=" + DF + "\r\nExportFolder=" + EF + 
                    "\r\nHelpFile=" + HF + "\r\nUpdateDSPFile=" + DSPFN + "\r\nUpdateOLEDFile=" + OLEDFN + 
                    "\r\nExportFile="+EXPF+"\r\nMeasureFile="+RESF+"\r\nMeasureConfigFile="+MEASF+"\r\nLogFile="+LOGF+
                    "\r\nSupportWWW=" + WWW + "\r\nComPort=" + CP + "\r\n";

                // The whole file is built in memory and written in one call; Writer is cleared
                // afterwards so no handle stays open between saves.
                // false overwrites any existing file rather than appending.
                Writer = new StreamWriter(m_saveFileDialogParams.FileName, false);
                Writer.Write(sParamContent);
                Writer.Close();
                Writer = null;

                try
                {
                    // Opens the saved file with whatever program Windows associates with its
                    // extension.
                    System.Diagnostics.Process.Start(m_saveFileDialogParams.FileName);
                }
                catch
                {
                    string error;
                    error = "Can not access CT7 Paremeters file: \n" + m_saveFileDialogParams.FileName + "\nPlease check the file path";
                    // Any failure to open the file is reported with the CT7 folder string as the
                    // message box caption.
                    MessageBox.Show(error, C7F, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }
        
        #endregion
    }

}
