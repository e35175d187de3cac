namespace CT7
{
    partial class DataPanel
    {
       
        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataPanel));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_dgvMeasures = new System.Windows.Forms.DataGridView();
            this.AbsoluteIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TimeDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NameCfg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Temp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RX0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RX1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RX2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RX3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RX4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RX5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RX6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SX0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SX1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SX2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SX3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SX4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SX5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SX6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_CT7SerialNumberTb = new System.Windows.Forms.TextBox();
            this.m_GetCT7Measure = new System.Windows.Forms.Button();
            this.ClearCT7Measures = new System.Windows.Forms.Button();
            this.ArchiveMeasure = new System.Windows.Forms.Button();
            this.m_CT7ResultsInMemorylabel = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.m_CT7MeasureNumberTb = new System.Windows.Forms.TextBox();
            this.m_CngFileBtn = new System.Windows.Forms.Button();
            this.m_ProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_FichierArchiveLbl = new System.Windows.Forms.Label();
            this.m_ArchiveFileNameTb = new System.Windows.Forms.TextBox();
            this.MeasureGroupBox = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_LongOperationTextBox1 = new System.Windows.Forms.RichTextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.m_ViewAllBtn = new System.Windows.Forms.Button();
            this.m_ViewAllDatesBtn = new System.Windows.Forms.Button();
            this.m_tbDateTimeStop = new System.Windows.Forms.DateTimePicker();
            this.label9 = new System.Windows.Forms.Label();
            this.m_ExportBtn = new System.Windows.Forms.Button();
            this.m_tbDateTimeStart = new System.Windows.Forms.DateTimePicker();
            this.View = new System.Windows.Forms.Button();
            this.m_lstSelectedLabels = new System.Windows.Forms.ListBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.m_lstAvailableLabels = new System.Windows.Forms.ListBox();
            this.m_tbAbsMaxTime = new System.Windows.Forms.DateTimePicker();
            this.m_SelectAllBtn = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.m_ClrSelectionBtn = new System.Windows.Forms.Button();
            this.m_tbAbsMinTime = new System.Windows.Forms.DateTimePicker();
            this.m_btnDeselect = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.m_lstFullAvailableLabels = new System.Windows.Forms.ListBox();
            this.m_btnDeselectAll = new System.Windows.Forms.Button();
            this.m_btnSelectAll = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.m_btnSelect = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.m_DataPanelShortcutsGrp = new System.Windows.Forms.GroupBox();
            this.m_TestPowerBtn = new System.Windows.Forms.Button();
            this.m_HWParamsBtn = new System.Windows.Forms.Button();
            this.m_HelthCheckBtn = new System.Windows.Forms.Button();
            this.m_AdjustTimeBtn = new System.Windows.Forms.Button();
            this.m_LastCalibBtn = new System.Windows.Forms.Button();
            this.m_MirrorCoefBtn = new System.Windows.Forms.Button();
            this.m_CalibrateBtn = new System.Windows.Forms.Button();
            this.m_ImportCfgBtn = new System.Windows.Forms.Button();
            this.m_ExtortCfgBtn = new System.Windows.Forms.Button();
            this.m_ExportFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.m_ArchiveFileSelector = new System.Windows.Forms.OpenFileDialog();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvMeasures)).BeginInit();
            this.m_DataPanelShortcutsGrp.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.MeasureGroupBox.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.m_dgvMeasures);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.Silver;
            this.splitContainer1.Panel2.Controls.Add(this.m_DataPanelShortcutsGrp);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel2.Controls.Add(this.m_CngFileBtn);
            this.splitContainer1.Panel2.Controls.Add(this.m_ProgressBar);
            this.splitContainer1.Panel2.Controls.Add(this.m_FichierArchiveLbl);
            this.splitContainer1.Panel2.Controls.Add(this.m_ArchiveFileNameTb);
            this.splitContainer1.Panel2.Controls.Add(this.MeasureGroupBox);
            this.toolTip1.SetToolTip(this.splitContainer1, resources.GetString("splitContainer1.ToolTip"));
            // 
            // m_dgvMeasures
            // 
            this.m_dgvMeasures.AllowUserToAddRows = false;
            this.m_dgvMeasures.AllowUserToResizeRows = false;
            this.m_dgvMeasures.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.m_dgvMeasures.CausesValidation = false;
            this.m_dgvMeasures.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dgvMeasures.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.AbsoluteIndex,
            this.TimeDate,
            this.ID,
            this.NameCfg,
            this.Temp,
            this.RX0,
            this.RX1,
            this.RX2,
            this.RX3,
            this.RX4,
            this.RX5,
            this.RX6,
            this.SX0,
            this.SX1,
            this.SX2,
            this.SX3,
            this.SX4,
            this.SX5,
            this.SX6});
            resources.ApplyResources(this.m_dgvMeasures, "m_dgvMeasures");
            this.m_dgvMeasures.Name = "m_dgvMeasures";
            this.m_dgvMeasures.RowTemplate.Height = 24;
            // 
            // AbsoluteIndex
            // 
            this.AbsoluteIndex.FillWeight = 48.03109F;
            resources.ApplyResources(this.AbsoluteIndex, "AbsoluteIndex");
            this.AbsoluteIndex.Name = "AbsoluteIndex";
            // 
            // TimeDate
            // 
            this.TimeDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.TimeDate.FillWeight = 1031.98F;
            resources.ApplyResources(this.TimeDate, "TimeDate");
            this.TimeDate.Name = "TimeDate";
            // 
            // ID
            // 
            this.ID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ID.FillWeight = 48.02262F;
            resources.ApplyResources(this.ID, "ID");
            this.ID.Name = "ID";
            // 
            // NameCfg
            // 
            this.NameCfg.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.NameCfg.FillWeight = 48.03429F;
            resources.ApplyResources(this.NameCfg, "NameCfg");
            this.NameCfg.Name = "NameCfg";
            // 
            // Temp
            // 
            this.Temp.FillWeight = 48.62421F;
            resources.ApplyResources(this.Temp, "Temp");
            this.Temp.Name = "Temp";
            // 
            // RX0
            // 
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.RX0.DefaultCellStyle = dataGridViewCellStyle1;
            this.RX0.FillWeight = 48.0255F;
            resources.ApplyResources(this.RX0, "RX0");
            this.RX0.Name = "RX0";
            // 
            // RX1
            // 
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.RX1.DefaultCellStyle = dataGridViewCellStyle2;
            this.RX1.FillWeight = 48.61576F;
            resources.ApplyResources(this.RX1, "RX1");
            this.RX1.Name = "RX1";
            // 
            // RX2
            // 
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.RX2.DefaultCellStyle = dataGridViewCellStyle3;
            this.RX2.FillWeight = 48.01759F;
            resources.ApplyResources(this.RX2, "RX2");
            this.RX2.Name = "RX2";
            // 
            // RX3
            // 
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.RX3.DefaultCellStyle = dataGridViewCellStyle4;
            this.RX3.FillWeight = 48.02953F;
            resources.ApplyResources(this.RX3, "RX3");
            this.RX3.Name = "RX3";
            // 
            // RX4
            // 
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.RX4.DefaultCellStyle = dataGridViewCellStyle5;
            this.RX4.FillWeight = 48.61963F;
            resources.ApplyResources(this.RX4, "RX4");
            this.RX4.Name = "RX4";
            // 
            // RX5
            // 
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.RX5.DefaultCellStyle = dataGridViewCellStyle6;
            this.RX5.FillWeight = 48.02122F;
            resources.ApplyResources(this.RX5, "RX5");
            this.RX5.Name = "RX5";
            // 
            // RX6
            // 
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.RX6.DefaultCellStyle = dataGridViewCellStyle7;
            this.RX6.FillWeight = 48.03296F;
            resources.ApplyResources(this.RX6, "RX6");
            this.RX6.Name = "RX6";
            // 
            // SX0
            // 
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.SX0.DefaultCellStyle = dataGridViewCellStyle8;
            this.SX0.FillWeight = 48.62296F;
            resources.ApplyResources(this.SX0, "SX0");
            this.SX0.Name = "SX0";
            // 
            // SX1
            // 
            dataGridViewCellStyle9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.SX1.DefaultCellStyle = dataGridViewCellStyle9;
            this.SX1.FillWeight = 48.02431F;
            resources.ApplyResources(this.SX1, "SX1");
            this.SX1.Name = "SX1";
            // 
            // SX2
            // 
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.SX2.DefaultCellStyle = dataGridViewCellStyle10;
            this.SX2.FillWeight = 48.61461F;
            resources.ApplyResources(this.SX2, "SX2");
            this.SX2.Name = "SX2";
            // 
            // SX3
            // 
            dataGridViewCellStyle11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.SX3.DefaultCellStyle = dataGridViewCellStyle11;
            this.SX3.FillWeight = 48.01653F;
            resources.ApplyResources(this.SX3, "SX3");
            this.SX3.Name = "SX3";
            // 
            // SX4
            // 
            dataGridViewCellStyle12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.SX4.DefaultCellStyle = dataGridViewCellStyle12;
            this.SX4.FillWeight = 48.02851F;
            resources.ApplyResources(this.SX4, "SX4");
            this.SX4.Name = "SX4";
            // 
            // SX5
            // 
            dataGridViewCellStyle13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.SX5.DefaultCellStyle = dataGridViewCellStyle13;
            this.SX5.FillWeight = 48.61866F;
            resources.ApplyResources(this.SX5, "SX5");
            this.SX5.Name = "SX5";
            // 
            // SX6
            // 
            dataGridViewCellStyle14.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.SX6.DefaultCellStyle = dataGridViewCellStyle14;
            this.SX6.FillWeight = 48.02031F;
            resources.ApplyResources(this.SX6, "SX6");
            this.SX6.Name = "SX6";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.m_CT7SerialNumberTb);
            this.groupBox1.Controls.Add(this.m_GetCT7Measure);
            this.groupBox1.Controls.Add(this.ClearCT7Measures);
            this.groupBox1.Controls.Add(this.ArchiveMeasure);
            this.groupBox1.Controls.Add(this.m_CT7ResultsInMemorylabel);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.m_CT7MeasureNumberTb);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_CT7SerialNumberTb
            // 
            resources.ApplyResources(this.m_CT7SerialNumberTb, "m_CT7SerialNumberTb");
            this.m_CT7SerialNumberTb.Name = "m_CT7SerialNumberTb";
            this.toolTip1.SetToolTip(this.m_CT7SerialNumberTb, resources.GetString("m_CT7SerialNumberTb.ToolTip"));
            // 
            // m_GetCT7Measure
            // 
            resources.ApplyResources(this.m_GetCT7Measure, "m_GetCT7Measure");
            this.m_GetCT7Measure.BackColor = System.Drawing.Color.LightSteelBlue;
            this.m_GetCT7Measure.Name = "m_GetCT7Measure";
            this.toolTip1.SetToolTip(this.m_GetCT7Measure, resources.GetString("m_GetCT7Measure.ToolTip"));
            this.m_GetCT7Measure.UseVisualStyleBackColor = false;
            this.m_GetCT7Measure.Click += new System.EventHandler(this.m_GetCT7Measure_Click);
            // 
            // ClearCT7Measures
            // 
            resources.ApplyResources(this.ClearCT7Measures, "ClearCT7Measures");
            this.ClearCT7Measures.Name = "ClearCT7Measures";
            this.toolTip1.SetToolTip(this.ClearCT7Measures, resources.GetString("ClearCT7Measures.ToolTip"));
            this.ClearCT7Measures.UseVisualStyleBackColor = true;
            this.ClearCT7Measures.Click += new System.EventHandler(this.ClearCT7Measures_Click);
            // 
            // ArchiveMeasure
            // 
            resources.ApplyResources(this.ArchiveMeasure, "ArchiveMeasure");
            this.ArchiveMeasure.Name = "ArchiveMeasure";
            this.toolTip1.SetToolTip(this.ArchiveMeasure, resources.GetString("ArchiveMeasure.ToolTip"));
            this.ArchiveMeasure.UseVisualStyleBackColor = true;
            this.ArchiveMeasure.Click += new System.EventHandler(this.ArchiveMeasure_Click_1);
            // 
            // m_CT7ResultsInMemorylabel
            // 
            resources.ApplyResources(this.m_CT7ResultsInMemorylabel, "m_CT7ResultsInMemorylabel");
            this.m_CT7ResultsInMemorylabel.Name = "m_CT7ResultsInMemorylabel";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // m_CT7MeasureNumberTb
            // 
            resources.ApplyResources(this.m_CT7MeasureNumberTb, "m_CT7MeasureNumberTb");
            this.m_CT7MeasureNumberTb.Name = "m_CT7MeasureNumberTb";
            this.toolTip1.SetToolTip(this.m_CT7MeasureNumberTb, resources.GetString("m_CT7MeasureNumberTb.ToolTip"));
            this.m_CT7MeasureNumberTb.TextChanged += new System.EventHandler(this.m_CT7MeasureNumberTb_TextChanged);
            // 
            // m_CngFileBtn
            // 
            resources.ApplyResources(this.m_CngFileBtn, "m_CngFileBtn");
            this.m_CngFileBtn.Name = "m_CngFileBtn";
            this.toolTip1.SetToolTip(this.m_CngFileBtn, resources.GetString("m_CngFileBtn.ToolTip"));
            this.m_CngFileBtn.UseVisualStyleBackColor = true;
            this.m_CngFileBtn.Click += new System.EventHandler(this.m_CngFileBtn_Click);
            // 
            // m_ProgressBar
            // 
            resources.ApplyResources(this.m_ProgressBar, "m_ProgressBar");
            this.m_ProgressBar.Name = "m_ProgressBar";
            // 
            // m_FichierArchiveLbl
            // 
            resources.ApplyResources(this.m_FichierArchiveLbl, "m_FichierArchiveLbl");
            this.m_FichierArchiveLbl.Name = "m_FichierArchiveLbl";
            // 
            // m_ArchiveFileNameTb
            // 
            resources.ApplyResources(this.m_ArchiveFileNameTb, "m_ArchiveFileNameTb");
            this.m_ArchiveFileNameTb.Name = "m_ArchiveFileNameTb";
            this.toolTip1.SetToolTip(this.m_ArchiveFileNameTb, resources.GetString("m_ArchiveFileNameTb.ToolTip"));
            this.m_ArchiveFileNameTb.TextChanged += new System.EventHandler(this.m_ArchiveFileNameTb_TextChanged);
            // 
            // MeasureGroupBox
            // 
            resources.ApplyResources(this.MeasureGroupBox, "MeasureGroupBox");
            this.MeasureGroupBox.BackColor = System.Drawing.Color.Silver;
            this.MeasureGroupBox.Controls.Add(this.m_LongOperationTextBox1);
            this.MeasureGroupBox.Controls.Add(this.groupBox2);
            this.MeasureGroupBox.Controls.Add(this.label11);
            this.MeasureGroupBox.Controls.Add(this.label7);
            this.MeasureGroupBox.Controls.Add(this.m_lstAvailableLabels);
            this.MeasureGroupBox.Controls.Add(this.m_tbAbsMaxTime);
            this.MeasureGroupBox.Controls.Add(this.m_SelectAllBtn);
            this.MeasureGroupBox.Controls.Add(this.label4);
            this.MeasureGroupBox.Controls.Add(this.m_ClrSelectionBtn);
            this.MeasureGroupBox.Controls.Add(this.m_tbAbsMinTime);
            this.MeasureGroupBox.Controls.Add(this.m_btnDeselect);
            this.MeasureGroupBox.Controls.Add(this.label3);
            this.MeasureGroupBox.Controls.Add(this.m_lstFullAvailableLabels);
            this.MeasureGroupBox.Controls.Add(this.m_btnDeselectAll);
            this.MeasureGroupBox.Controls.Add(this.m_btnSelectAll);
            this.MeasureGroupBox.Controls.Add(this.label2);
            this.MeasureGroupBox.Controls.Add(this.m_btnSelect);
            this.MeasureGroupBox.Controls.Add(this.label1);
            this.MeasureGroupBox.Controls.Add(this.label8);
            this.MeasureGroupBox.Name = "MeasureGroupBox";
            this.MeasureGroupBox.TabStop = false;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.m_ViewAllBtn);
            this.groupBox2.Controls.Add(this.m_ViewAllDatesBtn);
            this.groupBox2.Controls.Add(this.m_tbDateTimeStop);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.m_ExportBtn);
            this.groupBox2.Controls.Add(this.m_tbDateTimeStart);
            this.groupBox2.Controls.Add(this.View);
            this.groupBox2.Controls.Add(this.m_lstSelectedLabels);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // m_LongOperationTextBox1
            // 
            this.m_LongOperationTextBox1.BackColor = System.Drawing.SystemColors.Info;
            this.m_LongOperationTextBox1.CausesValidation = false;
            this.m_LongOperationTextBox1.DetectUrls = false;
            resources.ApplyResources(this.m_LongOperationTextBox1, "m_LongOperationTextBox1");
            this.m_LongOperationTextBox1.Name = "m_LongOperationTextBox1";
            this.m_LongOperationTextBox1.ReadOnly = true;
            this.m_LongOperationTextBox1.TextChanged += new System.EventHandler(this.m_LongOperationTextBox1_TextChanged);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            this.toolTip1.SetToolTip(this.label10, resources.GetString("label10.ToolTip"));
            // 
            // m_ViewAllBtn
            // 
            this.m_ViewAllBtn.BackColor = System.Drawing.Color.ForestGreen;
            resources.ApplyResources(this.m_ViewAllBtn, "m_ViewAllBtn");
            this.m_ViewAllBtn.ForeColor = System.Drawing.Color.LawnGreen;
            this.m_ViewAllBtn.Name = "m_ViewAllBtn";
            this.toolTip1.SetToolTip(this.m_ViewAllBtn, resources.GetString("m_ViewAllBtn.ToolTip"));
            this.m_ViewAllBtn.UseVisualStyleBackColor = false;
            this.m_ViewAllBtn.Click += new System.EventHandler(this.m_ViewAllBtn_Click);
            // 
            // m_ViewAllDatesBtn
            // 
            resources.ApplyResources(this.m_ViewAllDatesBtn, "m_ViewAllDatesBtn");
            this.m_ViewAllDatesBtn.Name = "m_ViewAllDatesBtn";
            this.toolTip1.SetToolTip(this.m_ViewAllDatesBtn, resources.GetString("m_ViewAllDatesBtn.ToolTip"));
            this.m_ViewAllDatesBtn.UseVisualStyleBackColor = true;
            this.m_ViewAllDatesBtn.Click += new System.EventHandler(this.m_ViewAllDatesBtn_Click);
            // 
            // m_tbDateTimeStop
            // 
            resources.ApplyResources(this.m_tbDateTimeStop, "m_tbDateTimeStop");
            this.m_tbDateTimeStop.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.m_tbDateTimeStop.Name = "m_tbDateTimeStop";
            this.toolTip1.SetToolTip(this.m_tbDateTimeStop, resources.GetString("m_tbDateTimeStop.ToolTip"));
            this.m_tbDateTimeStop.ValueChanged += new System.EventHandler(this.m_tbDateTimeStop_ValueChanged_1);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            this.toolTip1.SetToolTip(this.label9, resources.GetString("label9.ToolTip"));
            // 
            // m_ExportBtn
            // 
            resources.ApplyResources(this.m_ExportBtn, "m_ExportBtn");
            this.m_ExportBtn.Name = "m_ExportBtn";
            this.toolTip1.SetToolTip(this.m_ExportBtn, resources.GetString("m_ExportBtn.ToolTip"));
            this.m_ExportBtn.UseVisualStyleBackColor = true;
            this.m_ExportBtn.Click += new System.EventHandler(this.m_ExportBtn_Click_1);
            // 
            // m_tbDateTimeStart
            // 
            resources.ApplyResources(this.m_tbDateTimeStart, "m_tbDateTimeStart");
            this.m_tbDateTimeStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.m_tbDateTimeStart.Name = "m_tbDateTimeStart";
            this.toolTip1.SetToolTip(this.m_tbDateTimeStart, resources.GetString("m_tbDateTimeStart.ToolTip"));
            this.m_tbDateTimeStart.ValueChanged += new System.EventHandler(this.m_tbDateTimeStart_ValueChanged_1);
            // 
            // View
            // 
            this.View.BackColor = System.Drawing.Color.LightSteelBlue;
            resources.ApplyResources(this.View, "View");
            this.View.Name = "View";
            this.toolTip1.SetToolTip(this.View, resources.GetString("View.ToolTip"));
            this.View.UseVisualStyleBackColor = false;
            this.View.Click += new System.EventHandler(this.View_Click_1);
            // 
            // m_lstSelectedLabels
            // 
            resources.ApplyResources(this.m_lstSelectedLabels, "m_lstSelectedLabels");
            this.m_lstSelectedLabels.FormattingEnabled = true;
            this.m_lstSelectedLabels.Name = "m_lstSelectedLabels";
            this.m_lstSelectedLabels.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.m_lstSelectedLabels.Sorted = true;
            this.toolTip1.SetToolTip(this.m_lstSelectedLabels, resources.GetString("m_lstSelectedLabels.ToolTip"));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            this.toolTip1.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            this.label7.UseMnemonic = false;
            // 
            // m_lstAvailableLabels
            // 
            resources.ApplyResources(this.m_lstAvailableLabels, "m_lstAvailableLabels");
            this.m_lstAvailableLabels.FormattingEnabled = true;
            this.m_lstAvailableLabels.Name = "m_lstAvailableLabels";
            this.m_lstAvailableLabels.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.m_lstAvailableLabels.Sorted = true;
            // 
            // m_tbAbsMaxTime
            // 
            this.m_tbAbsMaxTime.CalendarMonthBackground = System.Drawing.Color.Azure;
            this.m_tbAbsMaxTime.CausesValidation = false;
            this.m_tbAbsMaxTime.Checked = false;
            this.m_tbAbsMaxTime.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            resources.ApplyResources(this.m_tbAbsMaxTime, "m_tbAbsMaxTime");
            this.m_tbAbsMaxTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.m_tbAbsMaxTime.Name = "m_tbAbsMaxTime";
            this.toolTip1.SetToolTip(this.m_tbAbsMaxTime, resources.GetString("m_tbAbsMaxTime.ToolTip"));
            // 
            // m_SelectAllBtn
            // 
            resources.ApplyResources(this.m_SelectAllBtn, "m_SelectAllBtn");
            this.m_SelectAllBtn.Name = "m_SelectAllBtn";
            this.toolTip1.SetToolTip(this.m_SelectAllBtn, resources.GetString("m_SelectAllBtn.ToolTip"));
            this.m_SelectAllBtn.UseVisualStyleBackColor = true;
            this.m_SelectAllBtn.Click += new System.EventHandler(this.m_SelectAllBtn_Click_1);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // m_ClrSelectionBtn
            // 
            resources.ApplyResources(this.m_ClrSelectionBtn, "m_ClrSelectionBtn");
            this.m_ClrSelectionBtn.Name = "m_ClrSelectionBtn";
            this.toolTip1.SetToolTip(this.m_ClrSelectionBtn, resources.GetString("m_ClrSelectionBtn.ToolTip"));
            this.m_ClrSelectionBtn.UseVisualStyleBackColor = true;
            this.m_ClrSelectionBtn.Click += new System.EventHandler(this.m_ClrSelectionBtn_Click_1);
            // 
            // m_tbAbsMinTime
            // 
            this.m_tbAbsMinTime.CalendarForeColor = System.Drawing.SystemColors.ControlDark;
            this.m_tbAbsMinTime.CalendarMonthBackground = System.Drawing.Color.Azure;
            this.m_tbAbsMinTime.CalendarTitleForeColor = System.Drawing.SystemColors.ControlDark;
            this.m_tbAbsMinTime.CausesValidation = false;
            this.m_tbAbsMinTime.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            resources.ApplyResources(this.m_tbAbsMinTime, "m_tbAbsMinTime");
            this.m_tbAbsMinTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.m_tbAbsMinTime.Name = "m_tbAbsMinTime";
            this.toolTip1.SetToolTip(this.m_tbAbsMinTime, resources.GetString("m_tbAbsMinTime.ToolTip"));
            // 
            // m_btnDeselect
            // 
            resources.ApplyResources(this.m_btnDeselect, "m_btnDeselect");
            this.m_btnDeselect.Name = "m_btnDeselect";
            this.toolTip1.SetToolTip(this.m_btnDeselect, resources.GetString("m_btnDeselect.ToolTip"));
            this.m_btnDeselect.UseVisualStyleBackColor = true;
            this.m_btnDeselect.Click += new System.EventHandler(this.m_btnDeselect_Click_1);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // m_lstFullAvailableLabels
            // 
            this.m_lstFullAvailableLabels.BackColor = System.Drawing.Color.Azure;
            resources.ApplyResources(this.m_lstFullAvailableLabels, "m_lstFullAvailableLabels");
            this.m_lstFullAvailableLabels.FormattingEnabled = true;
            this.m_lstFullAvailableLabels.Name = "m_lstFullAvailableLabels";
            this.m_lstFullAvailableLabels.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.m_lstFullAvailableLabels.Sorted = true;
            this.toolTip1.SetToolTip(this.m_lstFullAvailableLabels, resources.GetString("m_lstFullAvailableLabels.ToolTip"));
            // 
            // m_btnDeselectAll
            // 
            resources.ApplyResources(this.m_btnDeselectAll, "m_btnDeselectAll");
            this.m_btnDeselectAll.Name = "m_btnDeselectAll";
            this.toolTip1.SetToolTip(this.m_btnDeselectAll, resources.GetString("m_btnDeselectAll.ToolTip"));
            this.m_btnDeselectAll.UseVisualStyleBackColor = true;
            this.m_btnDeselectAll.Click += new System.EventHandler(this.m_btnDeselectAll_Click_1);
            // 
            // m_btnSelectAll
            // 
            resources.ApplyResources(this.m_btnSelectAll, "m_btnSelectAll");
            this.m_btnSelectAll.Name = "m_btnSelectAll";
            this.toolTip1.SetToolTip(this.m_btnSelectAll, resources.GetString("m_btnSelectAll.ToolTip"));
            this.m_btnSelectAll.UseVisualStyleBackColor = true;
            this.m_btnSelectAll.Click += new System.EventHandler(this.m_btnSelectAll_Click_1);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_btnSelect
            // 
            resources.ApplyResources(this.m_btnSelect, "m_btnSelect");
            this.m_btnSelect.Name = "m_btnSelect";
            this.toolTip1.SetToolTip(this.m_btnSelect, resources.GetString("m_btnSelect.ToolTip"));
            this.m_btnSelect.UseVisualStyleBackColor = true;
            this.m_btnSelect.Click += new System.EventHandler(this.m_btnSelect_Click_1);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 3000;
            this.toolTip1.IsBalloon = true;
            // 
            // m_DataPanelShortcutsGrp
            // 
            resources.ApplyResources(this.m_DataPanelShortcutsGrp, "m_DataPanelShortcutsGrp");
            this.m_DataPanelShortcutsGrp.Controls.Add(this.m_TestPowerBtn);
            this.m_DataPanelShortcutsGrp.Controls.Add(this.m_HWParamsBtn);
            this.m_DataPanelShortcutsGrp.Controls.Add(this.m_HelthCheckBtn);
            this.m_DataPanelShortcutsGrp.Controls.Add(this.m_AdjustTimeBtn);
            this.m_DataPanelShortcutsGrp.Controls.Add(this.m_LastCalibBtn);
            this.m_DataPanelShortcutsGrp.Controls.Add(this.m_MirrorCoefBtn);
            this.m_DataPanelShortcutsGrp.Controls.Add(this.m_CalibrateBtn);
            this.m_DataPanelShortcutsGrp.Controls.Add(this.m_ImportCfgBtn);
            this.m_DataPanelShortcutsGrp.Controls.Add(this.m_ExtortCfgBtn);
            this.m_DataPanelShortcutsGrp.Name = "m_DataPanelShortcutsGrp";
            this.m_DataPanelShortcutsGrp.TabStop = false;
            // 
            // m_TestPowerBtn
            // 
            resources.ApplyResources(this.m_TestPowerBtn, "m_TestPowerBtn");
            this.m_TestPowerBtn.Name = "m_TestPowerBtn";
            this.toolTip1.SetToolTip(this.m_TestPowerBtn, resources.GetString("m_TestPowerBtn.ToolTip"));
            this.m_TestPowerBtn.UseVisualStyleBackColor = true;
            this.m_TestPowerBtn.Click += new System.EventHandler(this.m_TestPowerBtn_Click);
            // 
            // m_HWParamsBtn
            // 
            resources.ApplyResources(this.m_HWParamsBtn, "m_HWParamsBtn");
            this.m_HWParamsBtn.Name = "m_HWParamsBtn";
            this.toolTip1.SetToolTip(this.m_HWParamsBtn, resources.GetString("m_HWParamsBtn.ToolTip"));
            this.m_HWParamsBtn.UseVisualStyleBackColor = true;
            this.m_HWParamsBtn.Click += new System.EventHandler(this.m_HWParamsBtn_Click);
            // 
            // m_HelthCheckBtn
            // 
            resources.ApplyResources(this.m_HelthCheckBtn, "m_HelthCheckBtn");
            this.m_HelthCheckBtn.Name = "m_HelthCheckBtn";
            this.toolTip1.SetToolTip(this.m_HelthCheckBtn, resources.GetString("m_HelthCheckBtn.ToolTip"));
            this.m_HelthCheckBtn.UseVisualStyleBackColor = true;
            this.m_HelthCheckBtn.Click += new System.EventHandler(this.m_HelthCheckBtn_Click);
            // 
            // m_AdjustTimeBtn
            // 
            resources.ApplyResources(this.m_AdjustTimeBtn, "m_AdjustTimeBtn");
            this.m_AdjustTimeBtn.Name = "m_AdjustTimeBtn";
            this.toolTip1.SetToolTip(this.m_AdjustTimeBtn, resources.GetString("m_AdjustTimeBtn.ToolTip"));
            this.m_AdjustTimeBtn.UseVisualStyleBackColor = true;
            this.m_AdjustTimeBtn.Click += new System.EventHandler(this.m_AdjustTimeBtn_Click);
            // 
            // m_LastCalibBtn
            // 
            resources.ApplyResources(this.m_LastCalibBtn, "m_LastCalibBtn");
            this.m_LastCalibBtn.Name = "m_LastCalibBtn";
            this.toolTip1.SetToolTip(this.m_LastCalibBtn, resources.GetString("m_LastCalibBtn.ToolTip"));
            this.m_LastCalibBtn.UseVisualStyleBackColor = true;
            this.m_LastCalibBtn.Click += new System.EventHandler(this.m_LastCalibBtn_Click);
            // 
            // m_MirrorCoefBtn
            // 
            resources.ApplyResources(this.m_MirrorCoefBtn, "m_MirrorCoefBtn");
            this.m_MirrorCoefBtn.Name = "m_MirrorCoefBtn";
            this.toolTip1.SetToolTip(this.m_MirrorCoefBtn, resources.GetString("m_MirrorCoefBtn.ToolTip"));
            this.m_MirrorCoefBtn.UseVisualStyleBackColor = true;
            this.m_MirrorCoefBtn.Click += new System.EventHandler(this.m_MirrorCoefBtn_Click);
            // 
            // m_CalibrateBtn
            // 
            resources.ApplyResources(this.m_CalibrateBtn, "m_CalibrateBtn");
            this.m_CalibrateBtn.Name = "m_CalibrateBtn";
            this.toolTip1.SetToolTip(this.m_CalibrateBtn, resources.GetString("m_CalibrateBtn.ToolTip"));
            this.m_CalibrateBtn.UseVisualStyleBackColor = true;
            this.m_CalibrateBtn.Click += new System.EventHandler(this.m_CalibrateBtn_Click);
            // 
            // m_ImportCfgBtn
            // 
            resources.ApplyResources(this.m_ImportCfgBtn, "m_ImportCfgBtn");
            this.m_ImportCfgBtn.Name = "m_ImportCfgBtn";
            this.toolTip1.SetToolTip(this.m_ImportCfgBtn, resources.GetString("m_ImportCfgBtn.ToolTip"));
            this.m_ImportCfgBtn.UseVisualStyleBackColor = true;
            this.m_ImportCfgBtn.Click += new System.EventHandler(this.m_ImportCfgBtn_Click);
            // 
            // m_ExtortCfgBtn
            // 
            resources.ApplyResources(this.m_ExtortCfgBtn, "m_ExtortCfgBtn");
            this.m_ExtortCfgBtn.Name = "m_ExtortCfgBtn";
            this.toolTip1.SetToolTip(this.m_ExtortCfgBtn, resources.GetString("m_ExtortCfgBtn.ToolTip"));
            this.m_ExtortCfgBtn.UseVisualStyleBackColor = true;
            this.m_ExtortCfgBtn.Click += new System.EventHandler(this.m_ExtortCfgBtn_Click);
            // 
            // m_ExportFileDialog
            // 
            resources.ApplyResources(this.m_ExportFileDialog, "m_ExportFileDialog");
            // 
            // m_ArchiveFileSelector
            // 
            resources.ApplyResources(this.m_ArchiveFileSelector, "m_ArchiveFileSelector");
            // 
            // DataPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "DataPanel";
            this.Load += new System.EventHandler(this.DataPanel_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dgvMeasures)).EndInit();
            this.m_DataPanelShortcutsGrp.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.MeasureGroupBox.ResumeLayout(false);
            this.MeasureGroupBox.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView m_dgvMeasures;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ProgressBar m_ProgressBar;
        private System.Windows.Forms.Label m_CT7ResultsInMemorylabel;
        private System.Windows.Forms.TextBox m_CT7MeasureNumberTb;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox m_CT7SerialNumberTb;
        private System.Windows.Forms.Label m_FichierArchiveLbl;
        private System.Windows.Forms.TextBox m_ArchiveFileNameTb;
        private System.Windows.Forms.Button m_ExportBtn;
        private System.Windows.Forms.Button View;
        private System.Windows.Forms.ListBox m_lstAvailableLabels;
        private System.Windows.Forms.Button ArchiveMeasure;
        private System.Windows.Forms.Button ClearCT7Measures;
        private System.Windows.Forms.Button m_GetCT7Measure;
        private System.Windows.Forms.SaveFileDialog m_ExportFileDialog;
        private System.Windows.Forms.OpenFileDialog m_ArchiveFileSelector;
        private System.Windows.Forms.Button m_ClrSelectionBtn;
        private System.Windows.Forms.Button m_SelectAllBtn;
        private System.Windows.Forms.GroupBox MeasureGroupBox;
        private System.Windows.Forms.Button m_btnDeselect;
        private System.Windows.Forms.Button m_btnDeselectAll;
        private System.Windows.Forms.Button m_btnSelectAll;
        private System.Windows.Forms.Button m_btnSelect;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ListBox m_lstSelectedLabels;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker m_tbDateTimeStart;
        private System.Windows.Forms.DateTimePicker m_tbDateTimeStop;
        private System.Windows.Forms.Button m_ViewAllBtn;
        private System.Windows.Forms.Button m_ViewAllDatesBtn;
        private System.Windows.Forms.DateTimePicker m_tbAbsMinTime;
        private System.Windows.Forms.DateTimePicker m_tbAbsMaxTime;
        private System.Windows.Forms.ListBox m_lstFullAvailableLabels;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button m_CngFileBtn;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridViewTextBoxColumn AbsoluteIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn TimeDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn ID;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameCfg;
        private System.Windows.Forms.DataGridViewTextBoxColumn Temp;
        private System.Windows.Forms.DataGridViewTextBoxColumn RX0;
        private System.Windows.Forms.DataGridViewTextBoxColumn RX1;
        private System.Windows.Forms.DataGridViewTextBoxColumn RX2;
        private System.Windows.Forms.DataGridViewTextBoxColumn RX3;
        private System.Windows.Forms.DataGridViewTextBoxColumn RX4;
        private System.Windows.Forms.DataGridViewTextBoxColumn RX5;
        private System.Windows.Forms.DataGridViewTextBoxColumn RX6;
        private System.Windows.Forms.DataGridViewTextBoxColumn SX0;
        private System.Windows.Forms.DataGridViewTextBoxColumn SX1;
        private System.Windows.Forms.DataGridViewTextBoxColumn SX2;
        private System.Windows.Forms.DataGridViewTextBoxColumn SX3;
        private System.Windows.Forms.DataGridViewTextBoxColumn SX4;
        private System.Windows.Forms.DataGridViewTextBoxColumn SX5;
        private System.Windows.Forms.DataGridViewTextBoxColumn SX6;
        private System.Windows.Forms.Button m_LastCalibBtn;
        private System.Windows.Forms.Button m_MirrorCoefBtn;
        private System.Windows.Forms.Button m_CalibrateBtn;
        private System.Windows.Forms.Button m_ImportCfgBtn;
        private System.Windows.Forms.Button m_ExtortCfgBtn;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button m_HWParamsBtn;
        private System.Windows.Forms.Button m_HelthCheckBtn;
        private System.Windows.Forms.Button m_AdjustTimeBtn;
        private System.Windows.Forms.GroupBox m_DataPanelShortcutsGrp;
        private System.Windows.Forms.Button m_TestPowerBtn;
        private System.Windows.Forms.RichTextBox m_LongOperationTextBox1;
    }
}
