namespace CT7
{
    partial class MeasureConfigurationPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeasureConfigurationPanel));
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
            this.MeasureConfigSplitContainer = new System.Windows.Forms.SplitContainer();
            this.m_MeasureCfgDGV = new System.Windows.Forms.DataGridView();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_ProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_CT7DownloadBtn = new System.Windows.Forms.Button();
            this.m_CT7UploadBtn = new System.Windows.Forms.Button();
            this.m_FileSaveBtn = new System.Windows.Forms.Button();
            this.m_FileLoadBtn = new System.Windows.Forms.Button();
            this.m_OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.m_SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.MeasureConfigSourceName = new System.Windows.Forms.TextBox();
            this.Index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NameCfg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WVL1T = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WVL2T = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WVL3T = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WVL4T = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WVL5T = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WVL6T = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WVL7T = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WVL1D = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WVL2D = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WVL3D = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WVL4D = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WVL5D = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WVL6D = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.WVL7D = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.MeasureConfigSplitContainer.Panel1.SuspendLayout();
            this.MeasureConfigSplitContainer.Panel2.SuspendLayout();
            this.MeasureConfigSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_MeasureCfgDGV)).BeginInit();
            this.SuspendLayout();
            // 
            // MeasureConfigSplitContainer
            // 
            resources.ApplyResources(this.MeasureConfigSplitContainer, "MeasureConfigSplitContainer");
            this.MeasureConfigSplitContainer.Name = "MeasureConfigSplitContainer";
            // 
            // MeasureConfigSplitContainer.Panel1
            // 
            this.MeasureConfigSplitContainer.Panel1.Controls.Add(this.m_MeasureCfgDGV);
            // 
            // MeasureConfigSplitContainer.Panel2
            // 
            this.MeasureConfigSplitContainer.Panel2.Controls.Add(this.MeasureConfigSourceName);
            this.MeasureConfigSplitContainer.Panel2.Controls.Add(this.label3);
            this.MeasureConfigSplitContainer.Panel2.Controls.Add(this.label2);
            this.MeasureConfigSplitContainer.Panel2.Controls.Add(this.label1);
            this.MeasureConfigSplitContainer.Panel2.Controls.Add(this.m_ProgressBar);
            this.MeasureConfigSplitContainer.Panel2.Controls.Add(this.m_CT7DownloadBtn);
            this.MeasureConfigSplitContainer.Panel2.Controls.Add(this.m_CT7UploadBtn);
            this.MeasureConfigSplitContainer.Panel2.Controls.Add(this.m_FileSaveBtn);
            this.MeasureConfigSplitContainer.Panel2.Controls.Add(this.m_FileLoadBtn);
            // 
            // m_MeasureCfgDGV
            // 
            this.m_MeasureCfgDGV.AllowUserToAddRows = false;
            this.m_MeasureCfgDGV.AllowUserToDeleteRows = false;
            this.m_MeasureCfgDGV.AllowUserToOrderColumns = true;
            this.m_MeasureCfgDGV.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.m_MeasureCfgDGV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_MeasureCfgDGV.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Index,
            this.NameCfg,
            this.WVL1T,
            this.WVL2T,
            this.WVL3T,
            this.WVL4T,
            this.WVL5T,
            this.WVL6T,
            this.WVL7T,
            this.WVL1D,
            this.WVL2D,
            this.WVL3D,
            this.WVL4D,
            this.WVL5D,
            this.WVL6D,
            this.WVL7D});
            resources.ApplyResources(this.m_MeasureCfgDGV, "m_MeasureCfgDGV");
            this.m_MeasureCfgDGV.Name = "m_MeasureCfgDGV";
            this.m_MeasureCfgDGV.RowTemplate.Height = 24;
            this.m_MeasureCfgDGV.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_MeasureCfgDGV_CellContentClick);
            this.m_MeasureCfgDGV.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_MeasureCfgDGV_RowEnter);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_ProgressBar
            // 
            resources.ApplyResources(this.m_ProgressBar, "m_ProgressBar");
            this.m_ProgressBar.Maximum = 64;
            this.m_ProgressBar.Name = "m_ProgressBar";
            this.m_ProgressBar.Click += new System.EventHandler(this.m_ProgressBar_Click);
            // 
            // m_CT7DownloadBtn
            // 
            resources.ApplyResources(this.m_CT7DownloadBtn, "m_CT7DownloadBtn");
            this.m_CT7DownloadBtn.Name = "m_CT7DownloadBtn";
            this.m_CT7DownloadBtn.UseVisualStyleBackColor = true;
            this.m_CT7DownloadBtn.Click += new System.EventHandler(this.m_CT7DownloadBtn_Click);
            // 
            // m_CT7UploadBtn
            // 
            resources.ApplyResources(this.m_CT7UploadBtn, "m_CT7UploadBtn");
            this.m_CT7UploadBtn.Name = "m_CT7UploadBtn";
            this.m_CT7UploadBtn.UseVisualStyleBackColor = true;
            this.m_CT7UploadBtn.Click += new System.EventHandler(this.m_CT7UploadBtn_Click);
            // 
            // m_FileSaveBtn
            // 
            resources.ApplyResources(this.m_FileSaveBtn, "m_FileSaveBtn");
            this.m_FileSaveBtn.Name = "m_FileSaveBtn";
            this.m_FileSaveBtn.UseVisualStyleBackColor = true;
            this.m_FileSaveBtn.Click += new System.EventHandler(this.m_FileSaveBtn_Click);
            // 
            // m_FileLoadBtn
            // 
            resources.ApplyResources(this.m_FileLoadBtn, "m_FileLoadBtn");
            this.m_FileLoadBtn.Name = "m_FileLoadBtn";
            this.m_FileLoadBtn.UseVisualStyleBackColor = true;
            this.m_FileLoadBtn.Click += new System.EventHandler(this.m_FileLoadBtn_Click);
            // 
            // m_OpenFileDialog
            // 
            this.m_OpenFileDialog.DefaultExt = "MeasCfg";
            this.m_OpenFileDialog.FileName = "MeasureConfig";
            resources.ApplyResources(this.m_OpenFileDialog, "m_OpenFileDialog");
            // 
            // m_SaveFileDialog
            // 
            this.m_SaveFileDialog.DefaultExt = "MeasCfg";
            this.m_SaveFileDialog.FileName = "MeasureConfig";
            resources.ApplyResources(this.m_SaveFileDialog, "m_SaveFileDialog");
            // 
            // MeasureConfigSourceName
            // 
            resources.ApplyResources(this.MeasureConfigSourceName, "MeasureConfigSourceName");
            this.MeasureConfigSourceName.Name = "MeasureConfigSourceName";
            this.MeasureConfigSourceName.ReadOnly = true;
            // 
            // Index
            // 
            resources.ApplyResources(this.Index, "Index");
            this.Index.MaxInputLength = 2;
            this.Index.Name = "Index";
            this.Index.ReadOnly = true;
            this.Index.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // NameCfg
            // 
            resources.ApplyResources(this.NameCfg, "NameCfg");
            this.NameCfg.MaxInputLength = 16;
            this.NameCfg.Name = "NameCfg";
            this.NameCfg.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // WVL1T
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            dataGridViewCellStyle1.NullValue = false;
            this.WVL1T.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.WVL1T, "WVL1T");
            this.WVL1T.Name = "WVL1T";
            // 
            // WVL2T
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            dataGridViewCellStyle2.NullValue = false;
            this.WVL2T.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.WVL2T, "WVL2T");
            this.WVL2T.Name = "WVL2T";
            // 
            // WVL3T
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            dataGridViewCellStyle3.NullValue = false;
            this.WVL3T.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.WVL3T, "WVL3T");
            this.WVL3T.Name = "WVL3T";
            // 
            // WVL4T
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            dataGridViewCellStyle4.NullValue = false;
            this.WVL4T.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.WVL4T, "WVL4T");
            this.WVL4T.Name = "WVL4T";
            // 
            // WVL5T
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            dataGridViewCellStyle5.NullValue = false;
            this.WVL5T.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.WVL5T, "WVL5T");
            this.WVL5T.Name = "WVL5T";
            this.WVL5T.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // WVL6T
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            dataGridViewCellStyle6.NullValue = false;
            this.WVL6T.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.WVL6T, "WVL6T");
            this.WVL6T.Name = "WVL6T";
            // 
            // WVL7T
            // 
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            dataGridViewCellStyle7.NullValue = false;
            this.WVL7T.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(this.WVL7T, "WVL7T");
            this.WVL7T.Name = "WVL7T";
            // 
            // WVL1D
            // 
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            dataGridViewCellStyle8.NullValue = false;
            this.WVL1D.DefaultCellStyle = dataGridViewCellStyle8;
            resources.ApplyResources(this.WVL1D, "WVL1D");
            this.WVL1D.Name = "WVL1D";
            // 
            // WVL2D
            // 
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            dataGridViewCellStyle9.NullValue = false;
            this.WVL2D.DefaultCellStyle = dataGridViewCellStyle9;
            resources.ApplyResources(this.WVL2D, "WVL2D");
            this.WVL2D.Name = "WVL2D";
            // 
            // WVL3D
            // 
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            dataGridViewCellStyle10.NullValue = false;
            this.WVL3D.DefaultCellStyle = dataGridViewCellStyle10;
            resources.ApplyResources(this.WVL3D, "WVL3D");
            this.WVL3D.Name = "WVL3D";
            // 
            // WVL4D
            // 
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle11.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            dataGridViewCellStyle11.NullValue = false;
            this.WVL4D.DefaultCellStyle = dataGridViewCellStyle11;
            resources.ApplyResources(this.WVL4D, "WVL4D");
            this.WVL4D.Name = "WVL4D";
            // 
            // WVL5D
            // 
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle12.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            dataGridViewCellStyle12.NullValue = false;
            this.WVL5D.DefaultCellStyle = dataGridViewCellStyle12;
            resources.ApplyResources(this.WVL5D, "WVL5D");
            this.WVL5D.Name = "WVL5D";
            // 
            // WVL6D
            // 
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle13.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            dataGridViewCellStyle13.NullValue = false;
            this.WVL6D.DefaultCellStyle = dataGridViewCellStyle13;
            resources.ApplyResources(this.WVL6D, "WVL6D");
            this.WVL6D.Name = "WVL6D";
            // 
            // WVL7D
            // 
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle14.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            dataGridViewCellStyle14.NullValue = false;
            this.WVL7D.DefaultCellStyle = dataGridViewCellStyle14;
            resources.ApplyResources(this.WVL7D, "WVL7D");
            this.WVL7D.Name = "WVL7D";
            // 
            // MeasureConfigurationPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MeasureConfigSplitContainer);
            this.Name = "MeasureConfigurationPanel";
            this.VisibleChanged += new System.EventHandler(this.MeasureConfigurationPanel_VisibleChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MeasureConfigurationPanel_Paint);
            this.MeasureConfigSplitContainer.Panel1.ResumeLayout(false);
            this.MeasureConfigSplitContainer.Panel2.ResumeLayout(false);
            this.MeasureConfigSplitContainer.Panel2.PerformLayout();
            this.MeasureConfigSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_MeasureCfgDGV)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.OpenFileDialog m_OpenFileDialog;
        private System.Windows.Forms.SaveFileDialog m_SaveFileDialog;
        private System.Windows.Forms.SplitContainer MeasureConfigSplitContainer;
        private System.Windows.Forms.Button m_CT7DownloadBtn;
        private System.Windows.Forms.Button m_CT7UploadBtn;
        private System.Windows.Forms.Button m_FileSaveBtn;
        private System.Windows.Forms.Button m_FileLoadBtn;
        private System.Windows.Forms.ProgressBar m_ProgressBar;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.DataGridView m_MeasureCfgDGV;
        private System.Windows.Forms.TextBox MeasureConfigSourceName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Index;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameCfg;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WVL1T;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WVL2T;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WVL3T;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WVL4T;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WVL5T;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WVL6T;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WVL7T;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WVL1D;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WVL2D;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WVL3D;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WVL4D;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WVL5D;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WVL6D;
        private System.Windows.Forms.DataGridViewCheckBoxColumn WVL7D;
    }
}
