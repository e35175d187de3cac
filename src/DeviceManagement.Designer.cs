using System;
using System.Drawing;
using System.Windows.Forms;

namespace CT7
{
    partial class DeviceManagement
    {
        private System.ComponentModel.IContainer components = null;

        // Layout containers
        private SplitContainer splitContainer1 = new SplitContainer();
        private TabControl m_TabControl = new TabControl();
        private TabPage m_ParamsTab = new TabPage(), m_AnalysisTab = new TabPage(), m_CalibTab = new TabPage(),
            m_DeviceTab = new TabPage(), m_IOTab = new TabPage(), m_RawTab = new TabPage();
        private GroupBox m_ParamDeviceGrp = new GroupBox(), m_ParamPresetGrp = new GroupBox(), m_ChannelNamesGrp = new GroupBox(),
            m_PLLGrp = new GroupBox(), m_AnalysisGrp = new GroupBox(), m_ColumnsGrp = new GroupBox(), m_ExternalDataGrp = new GroupBox(),
            m_CalibGrp = new GroupBox(), m_OptimGrp = new GroupBox(), m_ClockGrp = new GroupBox(), m_VersionGrp = new GroupBox(),
            m_TempGrp = new GroupBox(), m_CmdGrp = new GroupBox(), m_FirmwareGrp = new GroupBox(), m_IO16Grp = new GroupBox(),
            m_SupplyGrp = new GroupBox(), m_LEDGrp = new GroupBox(), m_GPIOGrp = new GroupBox(), m_I2CGrp = new GroupBox(),
            m_RawGrp = new GroupBox();
        private Panel m_ParamWritePnl = new Panel();
        private ToolTip m_ToolTip;

        // Grids
        private DataGridView ChannelParametersDGV = new DataGridView(), MeasureDGV = new DataGridView(), m_ChannelNameDGV = new DataGridView();

        // Parameters tab: whole-grid actions, one write button per grid column, column presets
        private Button GetParams = new Button(), SetParams = new Button(), m_UpdateParamBtn = new Button(), m_SaveConfigBtn = new Button(),
            m_LoadParamsBtn = new Button(), m_SetDefaultsBtn = new Button(), m_DefektParamsBtn = new Button();
        private Button m_CAL_btn = new Button(), m_TCC_btn = new Button(), m_MIR_btn = new Button(), m_RMOD_btn = new Button(), m_GRR_btn = new Button(),
            m_IRR_btn = new Button(), m_GRS_btn = new Button(), m_IRS_btn = new Button(), m_RMC_btn = new Button(), m_DCA_btn = new Button(),
            m_TDC_btn = new Button(), m_DTC_btn = new Button(), m_DMOD_btn = new Button(), m_GDR_btn = new Button(), m_IDR_btn = new Button(),
            m_GDS_btn = new Button(), m_IDS_btn = new Button(), m_WDNO = new Button(), m_DMC_btn = new Button(), m_LDC_btn = new Button();
        private Button m_SetCalTo1Btn = new Button(), m_SetTCalTo0Btn = new Button(), m_SetMirror100Btn = new Button(), m_SetMirrorBtn = new Button(),
            m_DefaultLED = new Button(), m_CopyDModulationBtn = new Button(), m_Set_R_PGA_btn = new Button(), m_Set_R_PGA_Rin_btn = new Button(),
            m_Set_RD_repeat_btn = new Button(), m_SetDCalTo1Btn = new Button(), m_SetTDCalTo0Btn = new Button(), m_SetDust100Btn = new Button(),
            m_SetScatteringBtn = new Button(), m_CopyModulationBtn = new Button(), m_Set_D_PGA_btn = new Button(), m_Set_D_PGA_Rin_btn = new Button(),
            m_CopyPGA_RToD_Btn = new Button(), m_SetDNOTo0Btn = new Button(), m_GuessDNOBtn = new Button(), m_SetLED128Btn = new Button();
        private Button m_PLL_readBtn = new Button(), m_PLL_writeBtn = new Button(), m_defaultFilterBtn = new Button(), m_ZeroFilterBtn = new Button();
        private ComboBox m_RefPhaseFinebox1 = new ComboBox(), m_RefPhaseCoarseBox1 = new ComboBox(), m_SigPhaseCoarseBox1 = new ComboBox(),
            m_RefPhaseFinebox = new ComboBox(), m_RefPhaseCoarseBox = new ComboBox(), m_SigPhaseCoarseBox = new ComboBox(),
            m_FilterSelectBox = new ComboBox(), m_STS_CBox = new ComboBox();

        // Measurement tab
        private CheckedListBox m_AsisBoxSignal = new CheckedListBox(), m_AsisBoxData = new CheckedListBox(), m_AsisBoxType = new CheckedListBox(),
            m_AsisBoxValue = new CheckedListBox();
        private CheckBox m_AsisCombinedBox = new CheckBox(), m_AxisDisplayResultsCheck = new CheckBox(), m_AnalysisLoopChk = new CheckBox(),
            m_ReflVisibleChbox = new CheckBox(), m_DIFFVisibleChbox = new CheckBox(), m_ASISBattCheckBox = new CheckBox(),
            m_External_Battery_Chbox = new CheckBox(), m_External_LED_T_Chbox = new CheckBox(), m_External_RH_Chbox = new CheckBox(),
            m_External_T_A_Chbox = new CheckBox(), m_External_T_B_Chbox = new CheckBox(), m_CT7_AUX_V_Chbox = new CheckBox(),
            m_ExternalDataChkBox = new CheckBox();
        private Button m_AnalysisBtn = new Button(), m_LintestBtn = new Button(), m_LEDoffsetTestBtn = new Button(), m_ReadRhBtn = new Button();
        private ProgressBar m_testProgressBar1 = new ProgressBar();
        private Label m_RhLabel = new Label();

        // Calibration tab
        private Button m_CalibrationBtn = new Button(), m_LastCalibrBtn = new Button(), m_getCalibdates = new Button(), m_RTValBtn2 = new Button(),
            m_DTValBtn2 = new Button(), m_OptiRestoreDefaultsBtn = new Button(), m_Optimize_R_PGA_gainBtn = new Button(),
            m_Optimize_D_PGA_gainBtn = new Button(), m_OptimizeMirrorBtn = new Button(), m_OptimizeDustBtn = new Button();
        private Label m_CalibDatesLbl = new Label();
        private NumericUpDown m_R_TargetNumeric = new NumericUpDown(), m_R_ref_TargetNumeric = new NumericUpDown(),
            m_R_PGALimitNumeric = new NumericUpDown(), m_R_LEDLimitNumeric = new NumericUpDown(), m_D_TargetNumeric = new NumericUpDown(),
            m_D_ref_TargetNumeric = new NumericUpDown(), m_D_PGALimitNumeric = new NumericUpDown(), m_D_LEDLimitNumeric = new NumericUpDown();

        // Device tab
        private NumericUpDown m_TimeYearNum = new NumericUpDown(), m_TimeMonthNum = new NumericUpDown(), m_TimeDayNum = new NumericUpDown(),
            m_TimeHourNum = new NumericUpDown(), m_TimeMinNum = new NumericUpDown(), m_TimeSecNum = new NumericUpDown();
        private Button mGetCT7TimeBtn = new Button(), m_SetTime = new Button(), m_TimePCBtn = new Button(), m_AdjustTimeBtn = new Button(),
            mGetDS1307timeBtn = new Button(), mTestBugTimeBtn = new Button(), m_DSPVerBtn = new Button(), m_CT7VerBtn = new Button(),
            m_StatusBtn = new Button(), m_GetTempBtn = new Button(), m_GetDetTempBtn = new Button(), m_GetBattTempBtn = new Button(),
            m_GetLEDTempBtn = new Button(), m_BattVoltBtn = new Button(), m_BeepBtn = new Button(), m_SleepBtn = new Button(),
            m_PrecisionLowBtn = new Button(), m_PrecisionHighBtn = new Button(), m_UpdateCT7Soft = new Button(), m_OLEDUpdate = new Button(),
            m_ModeUpdateOLED = new Button();
        private Label m_DSPVersionLbl1 = new Label(), m_DSPVersionLbl2 = new Label(), m_CT7SystemVersions = new Label(), m_CT7TempNum = new Label(),
            m_BattTempLbl = new Label(), m_LEDTempLbl = new Label(), m_BattVoltLbl = new Label(), m_BattStateLbl = new Label();
        private CheckBox m_ChargerStateCBox = new CheckBox();

        // Supplies and I/O tab
        private CheckedListBox m_IO16ListBox = new CheckedListBox();
        private CheckBox m_IO16LiveChBox = new CheckBox(), m_VauxAutoCBx = new CheckBox(), m_LEDonCBox = new CheckBox(), m_ILEDbox = new CheckBox();
        private CheckBox m_GPIO_10_S = new CheckBox(), m_GPIO_11_S = new CheckBox(), m_GPIO_12_S = new CheckBox(), m_GPIO_13_S = new CheckBox(),
            m_GPIO_14_S = new CheckBox(), m_GPIO_15_S = new CheckBox(), m_GPIO_16_S = new CheckBox(), m_GPIO_17_S = new CheckBox();
        private CheckBox m_GPIO_10_R = new CheckBox(), m_GPIO_11_R = new CheckBox(), m_GPIO_12_R = new CheckBox(), m_GPIO_13_R = new CheckBox(),
            m_GPIO_14_R = new CheckBox(), m_GPIO_15_R = new CheckBox(), m_GPIO_16_R = new CheckBox(), m_GPIO_17_R = new CheckBox();
        private Button m_IO16SendBtn = new Button(), m_APowerONBtn = new Button(), m_APowerOFFBtn = new Button(), m_TestPowerBtn = new Button(),
            m_VAuxBtn = new Button(), mTestVsupplyBtn = new Button(), m_testVAUX_Btn = new Button(), m_LEDoffBtn = new Button(),
            m_GPIOSendBtn = new Button(), m_GPIOREADBtn = new Button(), m_useI2CpreBtn = new Button(), m_writeI2CBtn = new Button(),
            m_readI2CBtn = new Button();
        private Label m_VAuxDisplayLbl = new Label(), m_VLED_Lbl = new Label(), m_RI2C_W1_Lbl = new Label(), m_RI2C_W2_Lbl = new Label();
        private ComboBox m_LEDonSelectBox = new ComboBox(), m_knownI2C_CBox = new ComboBox();
        private TextBox m_i2cManualAddr = new TextBox(), m_I2CAddressBox = new TextBox(), m_I2Cword1Box = new TextBox(), m_I2Cword2Box = new TextBox(),
            m_I2CReadAddressBox = new TextBox();
        private NumericUpDown m_I2CRead_N_box = new NumericUpDown();

        // Raw data tab
        private ComboBox m_LEDCmbX = new ComboBox(), m_TypeCmbX = new ComboBox();
        private NumericUpDown m_StartNumbX = new NumericUpDown(), m_LengthNumbX = new NumericUpDown();
        private CheckBox m_ForceMeasChBx = new CheckBox(), m_ILEDChBox2 = new CheckBox(), m_RawToGraphChBx = new CheckBox(), m_RawToFileChBx = new CheckBox();
        private Button m_ReadRAW_Btn = new Button();

        // Bottom strip, shown under every tab
        private Button m_MeasureBtn = new Button(), m_ContinuousMeasureBtn = new Button(), m_ContinuousMeasureStopBtn = new Button();
        private ComboBox m_PeriodSelect = new ComboBox();
        private CheckBox m_LogToFileChkBox = new CheckBox();
        private TextBox ExportFile = new TextBox();
        private Label m_ProgressBarLabel = new Label();
        private ProgressBar m_ProgressBar = new ProgressBar();

        // Components
        private System.Windows.Forms.Timer m_MeasureTimer, m_RefreshTimer;
        private OpenFileDialog m_OpenFileDialog = new OpenFileDialog(), m_openFileDialogParams = new OpenFileDialog();
        private SaveFileDialog m_saveFileDialogParams = new SaveFileDialog();

        #region Component Designer generated code

        /// <summary>
        /// Six tabs, laid out within 800 x 540 pixels, above a fixed strip that holds the measurement
        /// buttons and the progress bar. No handler that talks to the instrument runs
        /// from here: check boxes are set before their handlers are attached.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            m_MeasureTimer = new System.Windows.Forms.Timer(components);
            m_RefreshTimer = new System.Windows.Forms.Timer(components);
            m_ToolTip = new ToolTip(components);
            SuspendLayout();

            // Split: tabs above, a strip of fixed height below. m_MeasureBtn sits at Y = 15
            // in Panel2, so DeviceManagement_Paint leaves the splitter where it is.
            splitContainer1.Size = new Size(1000, 650);
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.SplitterDistance = 566;
            splitContainer1.FixedPanel = FixedPanel.Panel2;
            splitContainer1.IsSplitterFixed = true;
            splitContainer1.Dock = DockStyle.Fill;
            Controls.Add(splitContainer1);
            m_TabControl.Dock = DockStyle.Fill;
            splitContainer1.Panel1.Controls.Add(m_TabControl);
            Tab(m_ParamsTab, "Parameters"); Tab(m_AnalysisTab, "Measurement"); Tab(m_CalibTab, "Calibration");
            Tab(m_DeviceTab, "Device"); Tab(m_IOTab, "Supplies and I/O"); Tab(m_RawTab, "Raw data");

            // ---- Parameters tab ----
            Grid(m_ParamsTab, ChannelParametersDGV, 4, 4, 787, 180);
            ChannelParametersDGV.AllowUserToAddRows = false;
            ChannelParametersDGV.Font = new Font(Font.FontFamily, 7.5F);
            Columns(ChannelParametersDGV, 36, "Channel", "Rcal", "TRcal", "Mirror", "Rmod", "GRR", "IRR", "GRS", "IRS", "RMC",
                "Dcal", "TDcal", "Dust", "Dmod", "GDR", "IDR", "GDS", "IDS", "DNO", "DMC", "LED");
            ChannelParametersDGV.Columns[0].Width = 64;
            ChannelParametersDGV.Columns[0].ReadOnly = true;
            ChannelParametersDGV.Rows.Add(7);

            // One write button under each grid column 1..20 (x = 69 + 36 * (column - 1) in the tab).
            Place(m_ParamsTab, m_ParamWritePnl, 69, 187, 720, 23, null);
            Cap(m_ParamsTab, 6, 191, "Write:");
            Button[] writeBtns = { m_CAL_btn, m_TCC_btn, m_MIR_btn, m_RMOD_btn, m_GRR_btn, m_IRR_btn, m_GRS_btn, m_IRS_btn, m_RMC_btn, m_DCA_btn,
                m_TDC_btn, m_DTC_btn, m_DMOD_btn, m_GDR_btn, m_IDR_btn, m_GDS_btn, m_IDS_btn, m_WDNO, m_DMC_btn, m_LDC_btn };
            string[] writeCmds = { "WCAL", "WTCC", "WMIR", "WMOD", "WGRR", "WIRR", "WGRS", "WIRS", "WRMC", "WDCA",
                "WTDC", "WDTC", "WMOD", "WGDR", "WIDR", "WGDS", "WIDS", "WDNO", "WDMC", "WLDC" };
            EventHandler[] writeHandlers = { m_CAL_btn_Click, m_TCC_btn_Click, m_MIR_btn_Click, m_RMOD_btn_Click, m_GRR_btn_Click_1, m_IRR_btn_Click_1,
                m_GRS_btn_Click_1, m_IRS_btn_Click_1, m_RMC_btn_Click, m_DCA_btn_Click, m_TDC_btn_Click, m_DTC_btn_Click, m_DMOD_btn_Click,
                m_GDR_btn_Click_1, m_IDR_btn_Click_1, m_GDS_btn_Click_1, m_IDS_btn_Click_1, m_WDNO_Click, m_DMC_btn_Click, m_LDC_btn_Click };
            for (int i = 0; i < 20; i++)
            {
                Btn(m_ParamWritePnl, writeBtns[i], 36 * i, 0, 36, "W", writeHandlers[i], "Write this column to the instrument (" + writeCmds[i] + ")");
            }
            m_ToolTip.SetToolTip(m_RMOD_btn, "Write both modulation columns to the instrument (WMOD)");
            m_ToolTip.SetToolTip(m_DMOD_btn, "Write both modulation columns to the instrument (WMOD)");

            // Presets: they change the grid only.
            Cap(m_ParamsTab, 6, 216, "Presets:");
            Preset(1, 0, m_SetCalTo1Btn, "1", m_SetCalTo1Btn_Click, "Set Rcal to 1.00");
            Preset(2, 0, m_SetTCalTo0Btn, "0", m_SetTCalTo0Btn_Click, "Set TRcal to 0.00");
            Preset(3, 0, m_SetMirror100Btn, "100", m_SetMirror100Btn_Click, "Set mirror targets to 100.00");
            Preset(3, 1, m_SetMirrorBtn, "Nom", m_SetMirrorBtn_Click, "Set the nominal mirror targets");
            Preset(4, 0, m_DefaultLED, "Def", m_DefaultLED_Click, "Set the default R modulation");
            Preset(4, 1, m_CopyDModulationBtn, "=D", m_CopyDModulationBtn_Click, "Copy D modulation into R modulation");
            Preset(5, 0, m_Set_R_PGA_btn, "12", m_Set_R_PGA_btn_Click_1, "Set GRR and GRS to 12");
            Preset(6, 0, m_Set_R_PGA_Rin_btn, "1", m_Set_R_PGA_Rin_btn_Click, "Set IRR and IRS to 1");
            Preset(9, 0, m_Set_RD_repeat_btn, "1", m_Set_RD_repeat_btn_Click, "Set RMC and DMC to 1");
            Preset(col_Dcal, 0, m_SetDCalTo1Btn, "1", m_SetDCalTo1Btn_Click, "Set Dcal to 1.00");
            Preset(col_DTcal, 0, m_SetTDCalTo0Btn, "0", m_SetTDCalTo0Btn_Click, "Set TDcal to 0.00");
            Preset(col_DTcoef, 0, m_SetDust100Btn, "10", m_SetDust100Btn_Click, "Set dust targets to 10.00");
            Preset(col_DTcoef, 1, m_SetScatteringBtn, "5", m_SetScatteringBtn_Click, "Set dust targets to 5.00");
            Preset(col_Dmodul, 1, m_CopyModulationBtn, "=R", m_CopyModulationBtn_Click, "Copy R modulation into D modulation");
            Preset(col_GDR, 0, m_Set_D_PGA_btn, "12", m_Set_D_PGA_btn_Click_1, "Set GDR and GDS to 12");
            Preset(col_GDR, 1, m_CopyPGA_RToD_Btn, "=R", m_CopyPGA_RToD_Btn_Click_1, "Copy GRR, IRR, GRS, IRS into GDR, IDR, GDS, IDS");
            Preset(col_IDR, 0, m_Set_D_PGA_Rin_btn, "1", m_Set_D_PGA_Rin_btn_Click, "Set IDR and IDS to 1");
            Preset(col_DNO, 0, m_SetDNOTo0Btn, "0", m_SetDNOTo0Btn_Click, "Set DNO to 0.0");
            Preset(col_DNO, 1, m_GuessDNOBtn, "Est", m_GuessDNOBtn_Click, "Estimate DNO from the last measurement row");
            Preset(col_LEDdc, 0, m_SetLED128Btn, "128", m_SetLED128Btn_Click, "Set LEDdc to 128");

            Grp(m_ParamsTab, m_ParamDeviceGrp, 4, 266, 254, 108, "Instrument parameters");
            Btn(m_ParamDeviceGrp, GetParams, 8, 20, 116, "Read all", GetParams_Click);
            Btn(m_ParamDeviceGrp, SetParams, 130, 20, 116, "Write all", SetParams_Click);
            Btn(m_ParamDeviceGrp, m_UpdateParamBtn, 8, 48, 116, "Defaults + read", m_UpdateParamBtn_Click);
            Btn(m_ParamDeviceGrp, m_SaveConfigBtn, 130, 48, 116, "Save to file...", m_SaveConfigBtn_Click);
            Btn(m_ParamDeviceGrp, m_LoadParamsBtn, 130, 76, 116, "Load from file...", m_LoadParamsBtn_Click);
            Grp(m_ParamsTab, m_ParamPresetGrp, 4, 382, 254, 55, "Whole grid");
            Btn(m_ParamPresetGrp, m_SetDefaultsBtn, 8, 20, 116, "Set defaults", m_SetDefaultsBtn_Click);
            Btn(m_ParamPresetGrp, m_DefektParamsBtn, 130, 20, 116, "Test pattern", m_DefektParamsBtn_Click);

            Grp(m_ParamsTab, m_ChannelNamesGrp, 264, 266, 180, 208, "Channel names");
            Grid(m_ChannelNamesGrp, m_ChannelNameDGV, 8, 20, 164, 180);
            m_ChannelNameDGV.AllowUserToAddRows = false;
            Columns(m_ChannelNameDGV, 120, "LED", "Name");
            m_ChannelNameDGV.Columns[0].Width = 40;
            m_ChannelNameDGV.Columns[0].ReadOnly = true;
            m_ChannelNameDGV.Rows.Add(7);
            m_ChannelNameDGV.CellEndEdit += new DataGridViewCellEventHandler(m_ChannelNameDGV_CellEndEdit);

            // Fine phase is sent as index x 4; coarse delays need 11 entries at least (default 10).
            Grp(m_ParamsTab, m_PLLGrp, 450, 266, 341, 172, "DSP phase and filter");
            Cap(m_PLLGrp, 80, 20, "Ref. fine"); Cap(m_PLLGrp, 166, 20, "Ref. coarse"); Cap(m_PLLGrp, 252, 20, "Sig. coarse");
            Cap(m_PLLGrp, 8, 41, "Reflection"); Cap(m_PLLGrp, 8, 69, "Dust");
            object[] fine = new object[16], coarse = new object[16];
            for (int i = 0; i < 16; i++) { fine[i] = (4 * i).ToString(); coarse[i] = i.ToString(); }
            Combo(m_PLLGrp, m_RefPhaseFinebox1, 80, 38, 80, fine); Combo(m_PLLGrp, m_RefPhaseCoarseBox1, 166, 38, 80, coarse);
            Combo(m_PLLGrp, m_SigPhaseCoarseBox1, 252, 38, 80, coarse);
            Combo(m_PLLGrp, m_RefPhaseFinebox, 80, 66, 80, fine); Combo(m_PLLGrp, m_RefPhaseCoarseBox, 166, 66, 80, coarse);
            Combo(m_PLLGrp, m_SigPhaseCoarseBox, 252, 66, 80, coarse);
            Cap(m_PLLGrp, 8, 101, "Filter"); Combo(m_PLLGrp, m_FilterSelectBox, 80, 98, 80, "0", "1", "2", "3", "4", "5", "6", "7");
            Cap(m_PLLGrp, 166, 101, "STS"); Combo(m_PLLGrp, m_STS_CBox, 252, 98, 80, "0", "1");
            Btn(m_PLLGrp, m_PLL_readBtn, 8, 134, 78, "Read", m_PLL_readBtn_Click);
            Btn(m_PLLGrp, m_PLL_writeBtn, 89, 134, 78, "Write", m_PLL_writeBtn_Click);
            Btn(m_PLLGrp, m_defaultFilterBtn, 170, 134, 78, "Defaults", m_defaultFilterBtn_Click);
            Btn(m_PLLGrp, m_ZeroFilterBtn, 251, 134, 81, "All zero", m_ZeroFilterBtn_Click);

            // ---- Measurement tab ----
            Grid(m_AnalysisTab, MeasureDGV, 4, 4, 787, 270);
            MeasureDGV.AllowUserToAddRows = true;   // the last data row is Rows.Count - 2
            string[] mHead = new string[37];
            string[] tail = { "V Bat", "T Det", "T Bat", "T LED", "Ext Rh %", "Ext P kPa", "Ext T5", "Ext T4", "Ext T3", "Ext T2", "Ext T1",
                "Ext T0", "V LED", "V 3.3D", "V USB", "V BAT", "V 5VD", "V +5VA", "V 3V3DSP", "V DCDC" };
            mHead[0] = "Date Time"; mHead[1] = "Cart"; mHead[2] = "Temp";
            for (int i = 0; i < 7; i++) { mHead[3 + i] = "R " + i; mHead[10 + i] = "D " + i; }
            tail.CopyTo(mHead, 17);
            Columns(MeasureDGV, 58, mHead);
            MeasureDGV.Columns[0].Width = 120;
            MeasureDGV.Columns[1].Width = 110;
            for (int i = 17; i < 37; i++) MeasureDGV.Columns[i].Visible = false;

            Grp(m_AnalysisTab, m_AnalysisGrp, 4, 280, 440, 202, "Analysis");
            Cap(m_AnalysisGrp, 8, 18, "Signal"); Cap(m_AnalysisGrp, 142, 18, "Data"); Cap(m_AnalysisGrp, 228, 18, "Type"); Cap(m_AnalysisGrp, 364, 18, "Value");
            List(m_AnalysisGrp, m_AsisBoxSignal, 8, 34, 128, 72, "Reference mirror", "Sample");
            List(m_AnalysisGrp, m_AsisBoxData, 142, 34, 80, 72, "Data 0");
            List(m_AnalysisGrp, m_AsisBoxType, 228, 34, 130, 72, "Detector Voltage", "Type 1", "Type 2", "Type 3");
            List(m_AnalysisGrp, m_AsisBoxValue, 364, 34, 68, 72, "Value 0");
            Chk(m_AnalysisGrp, m_AsisCombinedBox, 8, 112, 160, "All modulation steps", false, null);
            Chk(m_AnalysisGrp, m_AxisDisplayResultsCheck, 174, 112, 130, "Display results", true, null);
            Chk(m_AnalysisGrp, m_AnalysisLoopChk, 310, 112, 100, "Repeat", false, null);
            Btn(m_AnalysisGrp, m_AnalysisBtn, 8, 140, 130, "Analysis", m_AnalysisBtn_Click);
            Btn(m_AnalysisGrp, m_LintestBtn, 146, 140, 130, "Linearity test", m_LintestBtn_Click);
            Btn(m_AnalysisGrp, m_LEDoffsetTestBtn, 284, 140, 148, "LED offset sweep", m_LEDoffsetTestBtn_Click);
            Place(m_AnalysisGrp, m_testProgressBar1, 8, 174, 424, 18, null);

            Grp(m_AnalysisTab, m_ColumnsGrp, 450, 280, 180, 225, "Columns shown");
            EventHandler cols = new EventHandler(m_ASISBattCheckBox_CheckedChanged);
            Chk(m_ColumnsGrp, m_ReflVisibleChbox, 8, 18, 166, "Reflection", true, cols);
            Chk(m_ColumnsGrp, m_DIFFVisibleChbox, 8, 40, 166, "Dust", true, cols);
            Chk(m_ColumnsGrp, m_ASISBattCheckBox, 8, 62, 166, "Extra columns:", false, cols);
            Chk(m_ColumnsGrp, m_External_Battery_Chbox, 26, 84, 150, "Battery voltage", true, cols);
            Chk(m_ColumnsGrp, m_External_LED_T_Chbox, 26, 106, 150, "Temperatures", true, cols);
            Chk(m_ColumnsGrp, m_External_RH_Chbox, 26, 128, 150, "Ext. Rh, pressure", false, cols);
            Chk(m_ColumnsGrp, m_External_T_A_Chbox, 26, 150, 150, "Ext. T5 - T3", false, cols);
            Chk(m_ColumnsGrp, m_External_T_B_Chbox, 26, 172, 150, "Ext. T2 - T0", false, cols);
            Chk(m_ColumnsGrp, m_CT7_AUX_V_Chbox, 26, 194, 150, "Supply voltages", false, cols);

            Grp(m_AnalysisTab, m_ExternalDataGrp, 636, 280, 155, 110, "External data");
            m_ExternalDataGrp.Visible = false;
            Chk(m_ExternalDataGrp, m_ExternalDataChkBox, 8, 20, 140, "External data", false, m_ExternalDataChkBox_CheckedChanged);
            Btn(m_ExternalDataGrp, m_ReadRhBtn, 8, 46, 100, "Read Rh", m_ReadRhBtn_Click);
            Place(m_ExternalDataGrp, m_RhLabel, 8, 78, 140, 20, "");

            // ---- Calibration tab ----
            Grp(m_CalibTab, m_CalibGrp, 4, 4, 480, 120, "Calibration");
            Btn(m_CalibGrp, m_CalibrationBtn, 10, 20, 200, "Calibration...", m_CalibrationBtn_Click);
            Btn(m_CalibGrp, m_LastCalibrBtn, 220, 20, 200, "Last calibration", m_LastCalibrBtn_Click_1);
            Btn(m_CalibGrp, m_getCalibdates, 10, 50, 200, "Read calibration dates", m_getCalibdates_Click);
            Place(m_CalibGrp, m_CalibDatesLbl, 220, 54, 254, 20, "");
            Btn(m_CalibGrp, m_RTValBtn2, 10, 82, 200, "Write reflection targets", m_RTValBtn2_Click);
            Btn(m_CalibGrp, m_DTValBtn2, 220, 82, 200, "Write dust targets", m_DTValBtn2_Click);

            Grp(m_CalibTab, m_OptimGrp, 4, 132, 480, 220, "Optimisation");
            Cap(m_OptimGrp, 170, 20, "Reflection"); Cap(m_OptimGrp, 290, 20, "Dust");
            Cap(m_OptimGrp, 10, 43, "Sample target"); Cap(m_OptimGrp, 10, 71, "Reference target");
            Cap(m_OptimGrp, 10, 99, "PGA gain limit"); Cap(m_OptimGrp, 10, 127, "LED current limit");
            Num(m_OptimGrp, m_R_TargetNumeric, 170, 40, 110, 0, 65535, 56000, 0);
            Num(m_OptimGrp, m_R_ref_TargetNumeric, 170, 68, 110, 0, 65535, 42000, 0);
            Num(m_OptimGrp, m_R_PGALimitNumeric, 170, 96, 110, 0, 100, 40, 0);
            Num(m_OptimGrp, m_R_LEDLimitNumeric, 170, 124, 110, 0, 1, 0.6m, 2).Increment = 0.05m;
            Num(m_OptimGrp, m_D_TargetNumeric, 290, 40, 110, 0, 65535, 56000, 0);
            Num(m_OptimGrp, m_D_ref_TargetNumeric, 290, 68, 110, 0, 65535, 42000, 0);
            Num(m_OptimGrp, m_D_PGALimitNumeric, 290, 96, 110, 0, 100, 40, 0);
            Num(m_OptimGrp, m_D_LEDLimitNumeric, 290, 124, 110, 0, 1, 0.6m, 2).Increment = 0.05m;
            Btn(m_OptimGrp, m_Optimize_R_PGA_gainBtn, 170, 156, 110, "Optimise gain", m_Optimize_R_PGA_gainBtn_Click);
            Btn(m_OptimGrp, m_Optimize_D_PGA_gainBtn, 290, 156, 110, "Optimise gain", m_Optimize_D_PGA_gainBtn_Click);
            Btn(m_OptimGrp, m_OptimizeMirrorBtn, 170, 184, 110, "Optimise LED", m_OptimizeMirrorBtn_Click_1);
            Btn(m_OptimGrp, m_OptimizeDustBtn, 290, 184, 110, "Optimise LED", m_OptimizeDustBtn_Click_1);
            Btn(m_OptimGrp, m_OptiRestoreDefaultsBtn, 10, 156, 140, "Restore defaults", m_OptiRestoreDefaultsBtn_Click);

            // ---- Device tab ----
            Grp(m_DeviceTab, m_ClockGrp, 4, 4, 390, 130, "Instrument clock");
            Cap(m_ClockGrp, 10, 20, "Year"); Cap(m_ClockGrp, 76, 20, "Month"); Cap(m_ClockGrp, 134, 20, "Day");
            Cap(m_ClockGrp, 192, 20, "Hour"); Cap(m_ClockGrp, 250, 20, "Min"); Cap(m_ClockGrp, 308, 20, "Sec");
            Num(m_ClockGrp, m_TimeYearNum, 10, 38, 60, 2000, 2099, 2000, 0);
            Num(m_ClockGrp, m_TimeMonthNum, 76, 38, 52, 1, 12, 1, 0);
            Num(m_ClockGrp, m_TimeDayNum, 134, 38, 52, 1, 31, 1, 0);
            Num(m_ClockGrp, m_TimeHourNum, 192, 38, 52, 0, 23, 0, 0);
            Num(m_ClockGrp, m_TimeMinNum, 250, 38, 52, 0, 59, 0, 0);
            Num(m_ClockGrp, m_TimeSecNum, 308, 38, 52, 0, 59, 0, 0);
            Btn(m_ClockGrp, mGetCT7TimeBtn, 10, 70, 86, "Read", mGetCT7TimeBtn_Click);
            Btn(m_ClockGrp, m_SetTime, 100, 70, 86, "Write", m_SetTime_Click);
            Btn(m_ClockGrp, m_TimePCBtn, 190, 70, 95, "Set from PC", m_TimePCBtn_Click);
            Btn(m_ClockGrp, m_AdjustTimeBtn, 289, 70, 95, "Adjust to PC", m_AdjustTimeBtn_Click);
            Btn(m_ClockGrp, mGetDS1307timeBtn, 10, 98, 176, "Read DS1307 registers", mGetDS1307timeBtn_Click);
            Btn(m_ClockGrp, mTestBugTimeBtn, 190, 98, 194, "Fill 2014-09-09 23:59:55", mTestBugTimeBtn_Click);

            Grp(m_DeviceTab, m_VersionGrp, 4, 142, 390, 112, "Versions and status");
            Btn(m_VersionGrp, m_DSPVerBtn, 10, 20, 100, "DSP version", m_DSPVerBtn_Click);
            Place(m_VersionGrp, m_DSPVersionLbl1, 116, 24, 120, 20, "");
            Place(m_VersionGrp, m_DSPVersionLbl2, 240, 24, 145, 20, "");
            Btn(m_VersionGrp, m_CT7VerBtn, 10, 50, 100, "All versions", m_CT7VerBtn_Click);
            Place(m_VersionGrp, m_CT7SystemVersions, 116, 54, 269, 20, "");
            Btn(m_VersionGrp, m_StatusBtn, 10, 80, 100, "Status...", m_StatusBtn_Click);

            Grp(m_DeviceTab, m_TempGrp, 400, 4, 391, 165, "Temperatures and battery");
            Btn(m_TempGrp, m_GetTempBtn, 10, 20, 112, "Temperature", m_GetTempBtn_Click);
            Btn(m_TempGrp, m_GetDetTempBtn, 128, 20, 112, "Detector temp.", m_GetDetTempBtn_Click);
            Place(m_TempGrp, m_CT7TempNum, 248, 24, 136, 20, "");
            Btn(m_TempGrp, m_GetBattTempBtn, 10, 48, 112, "Battery temp.", m_GetBattTempBtn_Click);
            Place(m_TempGrp, m_BattTempLbl, 128, 52, 120, 20, "");
            Btn(m_TempGrp, m_GetLEDTempBtn, 10, 76, 112, "LED temp.", m_GetLEDTempBtn_Click);
            Place(m_TempGrp, m_LEDTempLbl, 128, 80, 120, 20, "");
            Btn(m_TempGrp, m_BattVoltBtn, 10, 104, 112, "Battery", m_BattVoltBtn_Click);
            Place(m_TempGrp, m_BattVoltLbl, 128, 108, 70, 20, "");
            Place(m_TempGrp, m_BattStateLbl, 200, 108, 184, 20, "");
            Chk(m_TempGrp, m_ChargerStateCBox, 10, 136, 130, "Charger on", false, m_ChargerStateCBox_CheckedChanged);

            Grp(m_DeviceTab, m_CmdGrp, 400, 177, 391, 82, "Instrument");
            Btn(m_CmdGrp, m_BeepBtn, 10, 20, 120, "Beep", m_BeepBtn_Click);
            Btn(m_CmdGrp, m_SleepBtn, 136, 20, 120, "Sleep", m_SleepBtn_Click);
            Btn(m_CmdGrp, m_PrecisionLowBtn, 10, 48, 120, "Precision low", m_PrecisionLowBtn_Click);
            Btn(m_CmdGrp, m_PrecisionHighBtn, 136, 48, 120, "Precision high", m_PrecisionHighBtn_Click);

            Grp(m_DeviceTab, m_FirmwareGrp, 400, 267, 391, 55, "Firmware");
            Btn(m_FirmwareGrp, m_UpdateCT7Soft, 10, 20, 118, "Update DSP...", m_UpdateCT7Soft_Click);
            Btn(m_FirmwareGrp, m_OLEDUpdate, 132, 20, 118, "Update OLED...", m_OLEDUpdate_Click);
            Btn(m_FirmwareGrp, m_ModeUpdateOLED, 254, 20, 130, "OLED update mode", m_ModeUpdateOLED_Click);

            // ---- Supplies and I/O tab ----
            Grp(m_IOTab, m_IO16Grp, 4, 4, 240, 290, "IO16 word");
            object[] bits = new object[16];
            for (int i = 0; i < 16; i++) bits[i] = "Bit " + i + " (" + (1 << i) + ")";
            List(m_IO16Grp, m_IO16ListBox, 8, 20, 118, 262, bits);
            m_IO16ListBox.SelectedIndexChanged += new EventHandler(m_IO16ListBox_SelectedIndexChanged);
            Btn(m_IO16Grp, m_IO16SendBtn, 132, 20, 100, "Send", m_IO16SendBtn_Click);
            Chk(m_IO16Grp, m_IO16LiveChBox, 132, 50, 100, "Live", false, null);
            Chk(m_IO16Grp, m_VauxAutoCBx, 132, 72, 100, "Auto V-AUX", false, null);
            Btn(m_IO16Grp, m_APowerONBtn, 132, 104, 100, "Power ON", m_APowerONBtn_Click);
            Btn(m_IO16Grp, m_APowerOFFBtn, 132, 132, 100, "Power OFF", m_APowerOFFBtn_Click);
            Btn(m_IO16Grp, m_TestPowerBtn, 132, 160, 100, "Power test", m_TestPowerBtn_Click);

            Grp(m_IOTab, m_SupplyGrp, 250, 4, 190, 290, "Supply voltages");
            Btn(m_SupplyGrp, m_VAuxBtn, 10, 20, 170, "Read V-AUX", m_VAuxBtn_Click);
            Place(m_SupplyGrp, m_VAuxDisplayLbl, 10, 50, 170, 150, "");
            Btn(m_SupplyGrp, mTestVsupplyBtn, 10, 206, 170, "Verify supplies", mTestVsupplyBtn_Click);
            Btn(m_SupplyGrp, m_testVAUX_Btn, 10, 236, 96, "Read V-LED", m_testVAUX_Btn_Click);
            Place(m_SupplyGrp, m_VLED_Lbl, 112, 240, 70, 20, "");

            Grp(m_IOTab, m_LEDGrp, 4, 300, 240, 85, "LED");
            object[] leds = { "LED 0", "LED 1", "LED 2", "LED 3", "LED 4", "LED 5", "LED 6", "LED 7" };
            Combo(m_LEDGrp, m_LEDonSelectBox, 10, 20, 100, leds).SelectedIndex = 0;
            Chk(m_LEDGrp, m_LEDonCBox, 125, 20, 105, "LED on", false, m_LEDonCBox_CheckedChanged);
            Btn(m_LEDGrp, m_LEDoffBtn, 10, 50, 100, "All off", m_LEDoffBtn_Click);
            Chk(m_LEDGrp, m_ILEDbox, 125, 52, 105, "I-LED", false, m_ILEDbox_CheckedChanged);

            Grp(m_IOTab, m_GPIOGrp, 250, 300, 250, 125, "GPIO");
            CheckBox[] gpioS = { m_GPIO_17_S, m_GPIO_16_S, m_GPIO_15_S, m_GPIO_14_S, m_GPIO_13_S, m_GPIO_12_S, m_GPIO_11_S, m_GPIO_10_S };
            CheckBox[] gpioR = { m_GPIO_17_R, m_GPIO_16_R, m_GPIO_15_R, m_GPIO_14_R, m_GPIO_13_R, m_GPIO_12_R, m_GPIO_11_R, m_GPIO_10_R };
            Cap(m_GPIOGrp, 8, 40, "Set"); Cap(m_GPIOGrp, 8, 64, "Read");
            for (int i = 0; i < 8; i++)
            {
                Cap(m_GPIOGrp, 48 + 24 * i, 18, (17 - i).ToString());
                Chk(m_GPIOGrp, gpioS[i], 50 + 24 * i, 38, 20, "", false, null);
                Chk(m_GPIOGrp, gpioR[i], 50 + 24 * i, 62, 20, "", false, null).AutoCheck = false;
            }
            Btn(m_GPIOGrp, m_GPIOSendBtn, 10, 92, 110, "Send", m_GPIOSendBtn_Click);
            Btn(m_GPIOGrp, m_GPIOREADBtn, 130, 92, 110, "Read", m_GPIOREADBtn_Click);

            Grp(m_IOTab, m_I2CGrp, 446, 4, 254, 260, "I2C");
            Cap(m_I2CGrp, 8, 23, "Device");
            Combo(m_I2CGrp, m_knownI2C_CBox, 64, 20, 182, "none", "0x4C MCP4725", "0x4B pressure", "0x4F humidity", "0x49 T detector",
                "0x48 T battery", "0x4A charger", "0x09 heater", "0x20 timer", "0x23", "0x18", "0x50", "0x2C", "0x27", "0x68", "0x00",
                "manual address").SelectedIndex = 0;
            Cap(m_I2CGrp, 8, 51, "Manual");
            Place(m_I2CGrp, m_i2cManualAddr, 64, 48, 76, 20, "");
            Btn(m_I2CGrp, m_useI2CpreBtn, 146, 47, 100, "Use", m_useI2CpreBtn_Click);
            Cap(m_I2CGrp, 8, 83, "Write addr.");
            Place(m_I2CGrp, m_I2CAddressBox, 90, 80, 70, 20, "");
            Cap(m_I2CGrp, 8, 109, "Words");
            Place(m_I2CGrp, m_I2Cword1Box, 90, 106, 70, 20, "");
            Place(m_I2CGrp, m_I2Cword2Box, 166, 106, 70, 20, "");
            Btn(m_I2CGrp, m_writeI2CBtn, 90, 132, 100, "Write", m_writeI2CBtn_Click);
            Cap(m_I2CGrp, 8, 169, "Read addr.");
            Place(m_I2CGrp, m_I2CReadAddressBox, 90, 166, 70, 20, "");
            Cap(m_I2CGrp, 168, 169, "N");
            Num(m_I2CGrp, m_I2CRead_N_box, 186, 166, 50, 1, 2, 1, 0);
            Btn(m_I2CGrp, m_readI2CBtn, 90, 192, 100, "Read", m_readI2CBtn_Click);
            Cap(m_I2CGrp, 8, 227, "Reply");
            Place(m_I2CGrp, m_RI2C_W1_Lbl, 90, 227, 70, 20, "");
            Place(m_I2CGrp, m_RI2C_W2_Lbl, 166, 227, 70, 20, "");

            // ---- Raw data tab ----
            Grp(m_RawTab, m_RawGrp, 4, 4, 400, 180, "Raw samples");
            Cap(m_RawGrp, 10, 24, "LED"); Combo(m_RawGrp, m_LEDCmbX, 70, 20, 110, leds).SelectedIndex = 0;
            Cap(m_RawGrp, 200, 24, "Type"); Combo(m_RawGrp, m_TypeCmbX, 260, 20, 120, "Reflection", "Dust").SelectedIndex = 0;
            Cap(m_RawGrp, 10, 54, "Start"); Num(m_RawGrp, m_StartNumbX, 70, 50, 110, 0, RAWDATA_LENGTH - 25, 0, 0);
            Cap(m_RawGrp, 200, 54, "Length"); Num(m_RawGrp, m_LengthNumbX, 260, 50, 120, 25, RAWDATA_LENGTH, 300, 0);
            m_StartNumbX.ValueChanged += new EventHandler(m_StartNumbX_ValueChanged);
            m_LengthNumbX.ValueChanged += new EventHandler(m_LengthNumbX_ValueChanged_1);
            Chk(m_RawGrp, m_ForceMeasChBx, 10, 84, 180, "Force a measurement", false, null);
            Chk(m_RawGrp, m_ILEDChBox2, 200, 84, 180, "I-LED", false, m_ILEDChBox2_CheckedChanged);
            Chk(m_RawGrp, m_RawToGraphChBx, 10, 108, 180, "Show graph", true, null);
            Chk(m_RawGrp, m_RawToFileChBx, 200, 108, 180, "Save to file", false, null);
            Btn(m_RawGrp, m_ReadRAW_Btn, 10, 140, 170, "Read raw data", m_ReadRAW_Btn_Click);

            // ---- Bottom strip ----
            SplitterPanel strip = splitContainer1.Panel2;
            Btn(strip, m_MeasureBtn, 8, 15, 90, "Measure", m_MeasureBtn_Click);
            Btn(strip, m_ContinuousMeasureBtn, 104, 15, 90, "Start", m_ContinuousMeasureBtn_Click);
            Btn(strip, m_ContinuousMeasureStopBtn, 200, 15, 90, "Stop", m_ContinuousMeasureStopBtn_Click);
            m_ContinuousMeasureStopBtn.Enabled = false;
            Cap(strip, 300, 20, "Period");
            Combo(strip, m_PeriodSelect, 348, 16, 90, "10 s", "15 s", "30 s", "1 min", "2 min", "5 min", "10 min", "15 min", "30 min", "1 h", "2 h");
            m_PeriodSelect.SelectedIndexChanged += new EventHandler(m_PeriodSelect_SelectedIndexChanged);
            Chk(strip, m_LogToFileChkBox, 450, 17, 100, "Log to file", false, m_LogToFileChkBox_CheckedChanged);
            Place(strip, ExportFile, 556, 16, 434, 20, "").ReadOnly = true;
            Place(strip, m_ProgressBarLabel, 8, 50, 300, 18, "");
            Place(strip, m_ProgressBar, 312, 47, 678, 20, null).Visible = false;
            ExportFile.Anchor = m_ProgressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            m_MeasureTimer.Interval = 500;
            m_MeasureTimer.Tick += new EventHandler(m_MeasureTimer_Tick);
            m_RefreshTimer.Interval = 1000;

            Name = "DeviceManagement";
            Size = new Size(1000, 650);
            Paint += new PaintEventHandler(DeviceManagement_Paint);
            VisibleChanged += new EventHandler(DeviceManagement_VisibleChanged);
            ResumeLayout(false);
        }

        #endregion

        // Layout helpers used only by InitializeComponent.

        private static T Place<T>(Control parent, T c, int x, int y, int w, int h, string text) where T : Control
        {
            c.Location = new Point(x, y);
            c.Size = new Size(w, h);
            if (text != null) c.Text = text;
            parent.Controls.Add(c);
            return c;
        }

        private void Tab(TabPage page, string text)
        {
            page.Text = text;
            page.UseVisualStyleBackColor = true;
            m_TabControl.TabPages.Add(page);
        }

        private static GroupBox Grp(Control parent, GroupBox g, int x, int y, int w, int h, string text)
        {
            return Place(parent, g, x, y, w, h, text);
        }

        private static void Cap(Control parent, int x, int y, string text)
        {
            Place(parent, new Label(), x, y, 10, 10, text).AutoSize = true;
        }

        private Button Btn(Control parent, Button b, int x, int y, int w, string text, EventHandler click, string tip = null)
        {
            Place(parent, b, x, y, w, 23, text).UseVisualStyleBackColor = true;
            b.Click += click;
            if (tip != null) m_ToolTip.SetToolTip(b, tip);
            return b;
        }

        /// <summary>
        /// A preset button under grid column col (1..20), in preset row 0 or 1.
        /// </summary>
        private void Preset(int col, int row, Button b, string text, EventHandler click, string tip)
        {
            Btn(m_ParamsTab, b, 69 + 36 * (col - 1), 212 + 24 * row, 36, text, click, tip);
        }

        private static CheckBox Chk(Control parent, CheckBox c, int x, int y, int w, string text, bool check, EventHandler changed)
        {
            Place(parent, c, x, y, w, 20, text).Checked = check;
            if (changed != null) c.CheckedChanged += changed;
            return c;
        }

        private static ComboBox Combo(Control parent, ComboBox c, int x, int y, int w, params object[] items)
        {
            Place(parent, c, x, y, w, 21, null).DropDownStyle = ComboBoxStyle.DropDownList;
            c.Items.AddRange(items);
            return c;
        }

        private static CheckedListBox List(Control parent, CheckedListBox l, int x, int y, int w, int h, params object[] items)
        {
            Place(parent, l, x, y, w, h, null).CheckOnClick = true;
            l.IntegralHeight = false;
            l.Items.AddRange(items);
            return l;
        }

        private static NumericUpDown Num(Control parent, NumericUpDown n, int x, int y, int w, decimal min, decimal max, decimal value, int decimals)
        {
            Place(parent, n, x, y, w, 20, null).DecimalPlaces = decimals;
            n.Maximum = max;
            n.Minimum = min;
            n.Value = value;
            return n;
        }

        private static void Grid(Control parent, DataGridView g, int x, int y, int w, int h)
        {
            Place(parent, g, x, y, w, h, null);
            g.AllowUserToResizeRows = false;
            g.RowHeadersVisible = false;
            g.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            g.ColumnHeadersHeight = 22;
            g.RowTemplate.Height = 22;
        }

        /// <summary>
        /// Adds unsortable text columns: sorting would break the row order the code relies on.
        /// </summary>
        private static void Columns(DataGridView g, int width, params string[] headers)
        {
            foreach (string h in headers)
            {
                DataGridViewTextBoxColumn c = new DataGridViewTextBoxColumn();
                c.HeaderText = h;
                c.Width = width;
                c.SortMode = DataGridViewColumnSortMode.NotSortable;
                g.Columns.Add(c);
            }
        }
    }
}
