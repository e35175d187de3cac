namespace CT7
{
    partial class GraphPop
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphPop));
            this.m_XmaxLbl = new System.Windows.Forms.Label();
            this.m_XminLbl = new System.Windows.Forms.Label();
            this.m_YminLbl = new System.Windows.Forms.Label();
            this.m_YmidLbl = new System.Windows.Forms.Label();
            this.m_YmaxLbl = new System.Windows.Forms.Label();
            this.m_XmaxNum = new System.Windows.Forms.NumericUpDown();
            this.m_XminNum = new System.Windows.Forms.NumericUpDown();
            this.m_YminNum = new System.Windows.Forms.NumericUpDown();
            this.m_YmaxNum = new System.Windows.Forms.NumericUpDown();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.m_TitleLbl = new System.Windows.Forms.Label();
            this.m_RefreshBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.m_plot2Lbl = new System.Windows.Forms.Label();
            this.m_plot1Lbl = new System.Windows.Forms.Label();
            this.m_XControlBox = new System.Windows.Forms.GroupBox();
            this.m_YControlBox = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_XmaxNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_XminNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_YminNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_YmaxNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.m_XControlBox.SuspendLayout();
            this.m_YControlBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_XmaxLbl
            // 
            this.m_XmaxLbl.AutoSize = true;
            this.m_XmaxLbl.Location = new System.Drawing.Point(806, 475);
            this.m_XmaxLbl.Name = "m_XmaxLbl";
            this.m_XmaxLbl.Size = new System.Drawing.Size(46, 17);
            this.m_XmaxLbl.TabIndex = 30;
            this.m_XmaxLbl.Text = "label1";
            this.m_XmaxLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_XminLbl
            // 
            this.m_XminLbl.AutoSize = true;
            this.m_XminLbl.Location = new System.Drawing.Point(132, 475);
            this.m_XminLbl.Name = "m_XminLbl";
            this.m_XminLbl.Size = new System.Drawing.Size(46, 17);
            this.m_XminLbl.TabIndex = 29;
            this.m_XminLbl.Text = "label1";
            // 
            // m_YminLbl
            // 
            this.m_YminLbl.AutoSize = true;
            this.m_YminLbl.Location = new System.Drawing.Point(72, 444);
            this.m_YminLbl.Name = "m_YminLbl";
            this.m_YminLbl.Size = new System.Drawing.Size(46, 17);
            this.m_YminLbl.TabIndex = 28;
            this.m_YminLbl.Text = "label1";
            this.m_YminLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_YmidLbl
            // 
            this.m_YmidLbl.AutoSize = true;
            this.m_YmidLbl.Location = new System.Drawing.Point(72, 239);
            this.m_YmidLbl.Name = "m_YmidLbl";
            this.m_YmidLbl.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_YmidLbl.Size = new System.Drawing.Size(46, 17);
            this.m_YmidLbl.TabIndex = 27;
            this.m_YmidLbl.Text = "label1";
            this.m_YmidLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_YmaxLbl
            // 
            this.m_YmaxLbl.AutoSize = true;
            this.m_YmaxLbl.Location = new System.Drawing.Point(72, 41);
            this.m_YmaxLbl.Name = "m_YmaxLbl";
            this.m_YmaxLbl.Size = new System.Drawing.Size(46, 17);
            this.m_YmaxLbl.TabIndex = 26;
            this.m_YmaxLbl.Text = "label1";
            this.m_YmaxLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_XmaxNum
            // 
            this.m_XmaxNum.Location = new System.Drawing.Point(298, 16);
            this.m_XmaxNum.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.m_XmaxNum.Name = "m_XmaxNum";
            this.m_XmaxNum.Size = new System.Drawing.Size(65, 22);
            this.m_XmaxNum.TabIndex = 25;
            this.m_XmaxNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_XmaxNum.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.m_XmaxNum.ValueChanged += new System.EventHandler(this.m_XmaxNum_ValueChanged);
            // 
            // m_XminNum
            // 
            this.m_XminNum.Location = new System.Drawing.Point(298, 43);
            this.m_XminNum.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.m_XminNum.Name = "m_XminNum";
            this.m_XminNum.Size = new System.Drawing.Size(65, 22);
            this.m_XminNum.TabIndex = 24;
            this.m_XminNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_XminNum.ValueChanged += new System.EventHandler(this.m_XminNum_ValueChanged);
            // 
            // m_YminNum
            // 
            this.m_YminNum.Location = new System.Drawing.Point(62, 43);
            this.m_YminNum.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.m_YminNum.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.m_YminNum.Name = "m_YminNum";
            this.m_YminNum.Size = new System.Drawing.Size(87, 22);
            this.m_YminNum.TabIndex = 23;
            this.m_YminNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_YminNum.Value = new decimal(new int[] {
            40000,
            0,
            0,
            -2147483648});
            this.m_YminNum.ValueChanged += new System.EventHandler(this.m_YminNum_ValueChanged);
            // 
            // m_YmaxNum
            // 
            this.m_YmaxNum.Location = new System.Drawing.Point(62, 16);
            this.m_YmaxNum.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.m_YmaxNum.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.m_YmaxNum.Name = "m_YmaxNum";
            this.m_YmaxNum.Size = new System.Drawing.Size(87, 22);
            this.m_YmaxNum.TabIndex = 22;
            this.m_YmaxNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.m_YmaxNum.Value = new decimal(new int[] {
            40000,
            0,
            0,
            0});
            this.m_YmaxNum.ValueChanged += new System.EventHandler(this.m_YmaxNum_ValueChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(132, 41);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(720, 420);
            this.pictureBox1.TabIndex = 21;
            this.pictureBox1.TabStop = false;
            // 
            // m_TitleLbl
            // 
            this.m_TitleLbl.AutoSize = true;
            this.m_TitleLbl.Location = new System.Drawing.Point(380, 9);
            this.m_TitleLbl.Name = "m_TitleLbl";
            this.m_TitleLbl.Size = new System.Drawing.Size(73, 17);
            this.m_TitleLbl.TabIndex = 31;
            this.m_TitleLbl.Text = "m_TitleLbl";
            this.m_TitleLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_RefreshBtn
            // 
            this.m_RefreshBtn.Location = new System.Drawing.Point(408, 539);
            this.m_RefreshBtn.Name = "m_RefreshBtn";
            this.m_RefreshBtn.Size = new System.Drawing.Size(75, 23);
            this.m_RefreshBtn.TabIndex = 32;
            this.m_RefreshBtn.Text = "Refresh";
            this.m_RefreshBtn.UseVisualStyleBackColor = true;
            this.m_RefreshBtn.Click += new System.EventHandler(this.m_RefreshBtn_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 17);
            this.label1.TabIndex = 33;
            this.label1.Text = "Y max";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 46);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 17);
            this.label2.TabIndex = 34;
            this.label2.Text = "Y min";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(246, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(46, 17);
            this.label3.TabIndex = 35;
            this.label3.Text = "X max";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(246, 46);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(43, 17);
            this.label4.TabIndex = 36;
            this.label4.Text = "X min";
            // 
            // m_plot2Lbl
            // 
            this.m_plot2Lbl.AutoSize = true;
            this.m_plot2Lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.m_plot2Lbl.ForeColor = System.Drawing.Color.Red;
            this.m_plot2Lbl.Location = new System.Drawing.Point(0, 78);
            this.m_plot2Lbl.Name = "m_plot2Lbl";
            this.m_plot2Lbl.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.m_plot2Lbl.Size = new System.Drawing.Size(95, 20);
            this.m_plot2Lbl.TabIndex = 38;
            this.m_plot2Lbl.Text = "Reference";
            this.m_plot2Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_plot1Lbl
            // 
            this.m_plot1Lbl.AutoSize = true;
            this.m_plot1Lbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.m_plot1Lbl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.m_plot1Lbl.Location = new System.Drawing.Point(0, 98);
            this.m_plot1Lbl.Name = "m_plot1Lbl";
            this.m_plot1Lbl.Size = new System.Drawing.Size(61, 20);
            this.m_plot1Lbl.TabIndex = 39;
            this.m_plot1Lbl.Text = "Signal";
            this.m_plot1Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_XControlBox
            // 
            this.m_XControlBox.Controls.Add(this.label4);
            this.m_XControlBox.Controls.Add(this.label3);
            this.m_XControlBox.Controls.Add(this.m_XmaxNum);
            this.m_XControlBox.Controls.Add(this.m_XminNum);
            this.m_XControlBox.Location = new System.Drawing.Point(489, 500);
            this.m_XControlBox.Name = "m_XControlBox";
            this.m_XControlBox.Size = new System.Drawing.Size(369, 82);
            this.m_XControlBox.TabIndex = 40;
            this.m_XControlBox.TabStop = false;
            this.m_XControlBox.Visible = false;
            // 
            // m_YControlBox
            // 
            this.m_YControlBox.Controls.Add(this.label2);
            this.m_YControlBox.Controls.Add(this.label1);
            this.m_YControlBox.Controls.Add(this.m_YminNum);
            this.m_YControlBox.Controls.Add(this.m_YmaxNum);
            this.m_YControlBox.Location = new System.Drawing.Point(14, 496);
            this.m_YControlBox.Name = "m_YControlBox";
            this.m_YControlBox.Size = new System.Drawing.Size(369, 82);
            this.m_YControlBox.TabIndex = 41;
            this.m_YControlBox.TabStop = false;
            // 
            // GraphPop
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(888, 601);
            this.Controls.Add(this.m_YControlBox);
            this.Controls.Add(this.m_XControlBox);
            this.Controls.Add(this.m_plot1Lbl);
            this.Controls.Add(this.m_plot2Lbl);
            this.Controls.Add(this.m_RefreshBtn);
            this.Controls.Add(this.m_TitleLbl);
            this.Controls.Add(this.m_XmaxLbl);
            this.Controls.Add(this.m_XminLbl);
            this.Controls.Add(this.m_YminLbl);
            this.Controls.Add(this.m_YmidLbl);
            this.Controls.Add(this.m_YmaxLbl);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(894, 634);
            this.MinimumSize = new System.Drawing.Size(894, 634);
            this.Name = "GraphPop";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "GraphPop";
            this.Load += new System.EventHandler(this.GraphPop_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_XmaxNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_XminNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_YminNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_YmaxNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.m_XControlBox.ResumeLayout(false);
            this.m_XControlBox.PerformLayout();
            this.m_YControlBox.ResumeLayout(false);
            this.m_YControlBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label m_XmaxLbl;
        private System.Windows.Forms.Label m_XminLbl;
        private System.Windows.Forms.Label m_YminLbl;
        private System.Windows.Forms.Label m_YmidLbl;
        private System.Windows.Forms.Label m_YmaxLbl;
        private System.Windows.Forms.NumericUpDown m_XmaxNum;
        private System.Windows.Forms.NumericUpDown m_XminNum;
        private System.Windows.Forms.NumericUpDown m_YminNum;
        private System.Windows.Forms.NumericUpDown m_YmaxNum;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label m_TitleLbl;
        private System.Windows.Forms.Button m_RefreshBtn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label m_plot2Lbl;
        private System.Windows.Forms.Label m_plot1Lbl;
        private System.Windows.Forms.GroupBox m_XControlBox;
        private System.Windows.Forms.GroupBox m_YControlBox;
    }
}
