using System;
using System.Windows.Forms;

namespace CT7
{
    /// <summary>
    /// Description r√©sum√©e de Calibration.
    /// </summary>
    public class Calibration : Form
    {
        /// <summary>
        /// Signature for a callback that receives this dialog; nothing in this class invokes it.
        /// </summary>
        public delegate void CalibrationDelegate(Calibration f);

        private Button m_StartCalibration;
        private Button m_Quitter;

        private ProgressBar m_CalibrationProgressBar;

        private Label label1;
        private DataGridView m_CalibDGV;
        private DataGridViewTextBoxColumn Index;
        private DataGridViewTextBoxColumn Led0;
        private DataGridViewTextBoxColumn Led1;
        private DataGridViewTextBoxColumn Led2;
        private DataGridViewTextBoxColumn Led3;
        private DataGridViewTextBoxColumn Led4;
        private DataGridViewTextBoxColumn Led5;
        private DataGridViewTextBoxColumn Led6;
        private Label label2;
        private ProgressBar m_MeasureProgressBar;
        private Button m_StartDustCalibration;
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Both completion flags start cleared, so opening the dialog counts as no calibration done
        /// until a run here reaches its final acknowledgement.
        /// </summary>
        public Calibration()
        {
            //
            // Requis pour la prise en charge du Concepteur Windows Forms
            //
            InitializeComponent();
            m_CalibrationProgressBar.Value = 0;
            Console.m_CalibrationRDone = false;
            Console.m_CalibrationDDone = false;

            for (int i = 0; i < 7; i++)
            {
                // Grid column 0 holds the step number, so channel i goes in column 1 + i; seven
                // channel names are read and eight columns are built in InitializeComponent.
                m_CalibDGV.Columns[1 + i].HeaderText = Console.ChannelNames[i];
            }
        }

        /// <summary>
        /// Runs the standard calibration synchronously on the UI thread, answering each device
        /// message with a bare newline until "PCALOK\n" arrives. Every failure path turns the three
        /// buttons back on before returning, and the completion flags stay cleared.
        /// </summary>
        private void m_StartCalibration_Click(object sender, EventArgs e)
        {           
            string Ret;
            char[] splitter = { ';', '\n' };
            int step = 0;

            // The flags are cleared before the confirmation box, so cancelling still leaves
            // neither calibration recorded.
            Console.m_CalibrationRDone = false;
            Console.m_CalibrationDDone = false;

            m_CalibDGV.Rows.Clear();
            m_CalibrationProgressBar.Value = 0;
            m_MeasureProgressBar.Value = 0;

            // Avertissement de lancement
            DialogResult res = MessageBox.Show(Console.ResMan().GetString("CalibWarning"), "Confirmation", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (res == DialogResult.Cancel)
                return;

            // Quit and both start buttons stay disabled for the whole exchange, so the dialog
            // cannot be closed and no second run can start while the device is calibrating.
            m_Quitter.Enabled = false;
            m_StartCalibration.Enabled = false;
            m_StartDustCalibration.Enabled = false;

            // The first reply gets a 10 s timeout and each later reply 5 s; false sends to the DSP
            // side.
            if (!Console.CT7SendReceive(false, "PCAL\n", out Ret, 10))
            {
                MessageBox.Show(Console.ResMan().GetString("TimeoutCalib"), Console.ResMan().GetString("Error"), MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                m_Quitter.Enabled = true;
                m_StartCalibration.Enabled = true;
                m_StartDustCalibration.Enabled = true;
                return;
            }
            else
                while (Ret != "PCALOK\n")
                {
                    // Per-measurement progress message: the value starts at index 9, after
                    // "Progress" and one separator character, and must fall inside the bar's range
                    // or setting Value throws. A reply shorter than 8 characters makes Substring
                    // throw before this comparison.
                    if (Ret.Substring(0, 8) == "Progress")
                    {
                        // Refresh repaints immediately, because the loop blocks the message pump
                        // and a plain Invalidate would not be drawn until the run ends.
                        m_MeasureProgressBar.Value = System.Convert.ToInt32(Ret.Substring(9));
                        m_MeasureProgressBar.Refresh();

                        if (!Console.CT7SendReceive(false, "\n", out Ret, 5))
                        { 
                            MessageBox.Show(Console.ResMan().GetString("TimeoutCalib"), Console.ResMan().GetString("Error"), MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                            m_Quitter.Enabled = true;
                            m_StartCalibration.Enabled = true;
                            m_StartDustCalibration.Enabled = true;
                            return;
                        }
                        // Progress messages add no grid row and do not advance the step counter.
                        continue;
                    }
                   
                    // A step result is split on ';' and '\n', e.g. "PCAL;40;a;b;c;d;e;f;g\n" gives
                    // nine fields plus a trailing empty one. Field 1 is the overall progress and
                    // fields 2..8 are the seven channel readings.
                    string[] s = Ret.Split(splitter);
                    if ((s.GetLength(0) < 9) || (s[0] != "PCAL"))
                    {
                        MessageBox.Show(Console.ResMan().GetString("ProtocolError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                        m_Quitter.Enabled = true;
                        m_StartCalibration.Enabled = true;
                        m_StartDustCalibration.Enabled = true;
                        return;
                    }

                    int i = m_CalibDGV.Rows.Add();
                    // The step number shown is one-based and counts only result messages.
                    m_CalibDGV.Rows[i].Cells[0].Value = (step + 1).ToString();
                    m_CalibDGV.Rows[i].Cells[1].Value = s[2];
                    m_CalibDGV.Rows[i].Cells[2].Value = s[3];
                    m_CalibDGV.Rows[i].Cells[3].Value = s[4];
                    m_CalibDGV.Rows[i].Cells[4].Value = s[5];
                    m_CalibDGV.Rows[i].Cells[5].Value = s[6];
                    m_CalibDGV.Rows[i].Cells[6].Value = s[7];
                    m_CalibDGV.Rows[i].Cells[7].Value = s[8];
                    m_CalibDGV.Refresh();

                    m_CalibrationProgressBar.Value = System.Convert.ToInt32(s[1]);
                    m_CalibrationProgressBar.Refresh();

                    // The measurement bar goes back to 0 after each result, ready for the next
                    // step's progress messages.
                    m_MeasureProgressBar.Value = 0;
                    m_MeasureProgressBar.Refresh();

                    m_CalibDGV.Refresh();
                    step++;

                    if (!Console.CT7SendReceive(false, "\n", out Ret, 5))
                    {
                        MessageBox.Show(Console.ResMan().GetString("TimeoutCalib"), Console.ResMan().GetString("Error"), MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                        m_Quitter.Enabled = true;
                        m_StartCalibration.Enabled = true;
                        m_StartDustCalibration.Enabled = true;
                        return;
                    }
                }

            // Only after the final acknowledgement is the standard calibration recorded as done,
            // and the dust flag is cleared, so at most one flag is set at a time.
            MessageBox.Show(Console.ResMan().GetString("CalibDone"));
            Console.m_CalibrationRDone = true;
            Console.m_CalibrationDDone = false;
            m_Quitter.Enabled = true;
            m_StartCalibration.Enabled = true;
            m_StartDustCalibration.Enabled = true;
        }

        private void m_Quitter_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Same exchange as the standard calibration, but it sends "PCAD\n", expects result lines
        /// that start with "PCAD", and ends on "PCADOK\n". Changes to one handler usually need the
        /// same change in the other.
        /// </summary>
        private void m_StartDustCalibration_Click(object sender, EventArgs e)
        {
            string Ret;
            char[] splitter = { ';', '\n' };
            int step = 0;

            Console.m_CalibrationRDone = false;
            Console.m_CalibrationDDone = false;

            m_CalibDGV.Rows.Clear();
            m_CalibrationProgressBar.Value = 0;
            m_MeasureProgressBar.Value = 0;

            // Avertissement de lancement
            DialogResult res = MessageBox.Show(Console.ResMan().GetString("CalibDWarning"), "Confirmation", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (res == DialogResult.Cancel)
                return;

            m_Quitter.Enabled = false;
            m_StartCalibration.Enabled = false;
            m_StartDustCalibration.Enabled = false;

            if (!Console.CT7SendReceive(false, "PCAD\n", out Ret, 10))
            {
                MessageBox.Show(Console.ResMan().GetString("TimeoutCalib"), Console.ResMan().GetString("Error"), MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                m_Quitter.Enabled = true;
                m_StartCalibration.Enabled = true;
                m_StartDustCalibration.Enabled = true;
                return;
            }
            else
                while (Ret != "PCADOK\n")
                {
                    // Progress messages carry the same format and range rules as in the standard
                    // run.
                    if (Ret.Substring(0, 8) == "Progress")
                    {
                        m_MeasureProgressBar.Value = System.Convert.ToInt32(Ret.Substring(9));
                        m_MeasureProgressBar.Refresh();

                        if (!Console.CT7SendReceive(false, "\n", out Ret, 5))
                        { 
                            MessageBox.Show(Console.ResMan().GetString("TimeoutCalib"), Console.ResMan().GetString("Error"), MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                            m_Quitter.Enabled = true;
                            m_StartCalibration.Enabled = true;
                            m_StartDustCalibration.Enabled = true;
                            return;

                        }
                        continue;
                    }

                    string[] s = Ret.Split(splitter);
                    // A reply with fewer than nine fields, or one not starting with "PCAD", ends
                    // the run as a protocol error, and no calibration is recorded.
                    if ((s.GetLength(0) < 9) || (s[0] != "PCAD"))
                    {
                        MessageBox.Show(Console.ResMan().GetString("ProtocolError"), Console.ResMan().GetString("Error"), MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                        m_Quitter.Enabled = true;
                        m_StartCalibration.Enabled = true;
                        m_StartDustCalibration.Enabled = true;
                        return;
                    }

                    int i = m_CalibDGV.Rows.Add();
                    m_CalibDGV.Rows[i].Cells[0].Value = (step + 1).ToString();
                    m_CalibDGV.Rows[i].Cells[1].Value = s[2];
                    m_CalibDGV.Rows[i].Cells[2].Value = s[3];
                    m_CalibDGV.Rows[i].Cells[3].Value = s[4];
                    m_CalibDGV.Rows[i].Cells[4].Value = s[5];
                    m_CalibDGV.Rows[i].Cells[5].Value = s[6];
                    m_CalibDGV.Rows[i].Cells[6].Value = s[7];
                    m_CalibDGV.Rows[i].Cells[7].Value = s[8];
                    m_CalibDGV.Refresh();

                    m_CalibrationProgressBar.Value = System.Convert.ToInt32(s[1]);
                    m_CalibrationProgressBar.Refresh();

                    m_MeasureProgressBar.Value = 0;
                    m_MeasureProgressBar.Refresh();

                    m_CalibDGV.Refresh();
                    step++;

                    if (!Console.CT7SendReceive(false, "\n", out Ret, 5))
                    {
                        MessageBox.Show(Console.ResMan().GetString("TimeoutCalib"), Console.ResMan().GetString("Error"), MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                        m_Quitter.Enabled = true;
                        m_StartCalibration.Enabled = true;
                        m_StartDustCalibration.Enabled = true;
                        return;
                    }
                }

            MessageBox.Show(Console.ResMan().GetString("CalibDone"));
            // A successful dust run records only the dust flag and clears the standard one.
            Console.m_CalibrationRDone = false;
            Console.m_CalibrationDDone = true;
            m_Quitter.Enabled = true;
            m_StartCalibration.Enabled = true;
            m_StartDustCalibration.Enabled = true;
         }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Calibration));
            this.m_StartCalibration = new System.Windows.Forms.Button();
            this.m_Quitter = new System.Windows.Forms.Button();
            this.m_CalibrationProgressBar = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.m_CalibDGV = new System.Windows.Forms.DataGridView();
            this.Index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Led0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Led1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Led2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Led3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Led4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Led5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Led6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label2 = new System.Windows.Forms.Label();
            this.m_MeasureProgressBar = new System.Windows.Forms.ProgressBar();
            this.m_StartDustCalibration = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_CalibDGV)).BeginInit();
            this.SuspendLayout();
            // 
            // m_StartCalibration
            // 
            this.m_StartCalibration.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(180)))), ((int)(((byte)(220)))), ((int)(((byte)(180)))));
            resources.ApplyResources(this.m_StartCalibration, "m_StartCalibration");
            this.m_StartCalibration.Name = "m_StartCalibration";
            this.m_StartCalibration.UseVisualStyleBackColor = false;
            this.m_StartCalibration.Click += new System.EventHandler(this.m_StartCalibration_Click);
            // 
            // m_Quitter
            // 
            this.m_Quitter.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_Quitter, "m_Quitter");
            this.m_Quitter.Name = "m_Quitter";
            this.m_Quitter.UseVisualStyleBackColor = false;
            this.m_Quitter.Click += new System.EventHandler(this.m_Quitter_Click);
            // 
            // m_CalibrationProgressBar
            // 
            resources.ApplyResources(this.m_CalibrationProgressBar, "m_CalibrationProgressBar");
            this.m_CalibrationProgressBar.Name = "m_CalibrationProgressBar";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_CalibDGV
            // 
            this.m_CalibDGV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_CalibDGV.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Index,
            this.Led0,
            this.Led1,
            this.Led2,
            this.Led3,
            this.Led4,
            this.Led5,
            this.Led6});
            resources.ApplyResources(this.m_CalibDGV, "m_CalibDGV");
            this.m_CalibDGV.Name = "m_CalibDGV";
            this.m_CalibDGV.RowTemplate.Height = 24;
            // 
            // Index
            // 
            resources.ApplyResources(this.Index, "Index");
            this.Index.Name = "Index";
            // 
            // Led0
            // 
            resources.ApplyResources(this.Led0, "Led0");
            this.Led0.Name = "Led0";
            // 
            // Led1
            // 
            resources.ApplyResources(this.Led1, "Led1");
            this.Led1.Name = "Led1";
            // 
            // Led2
            // 
            resources.ApplyResources(this.Led2, "Led2");
            this.Led2.Name = "Led2";
            // 
            // Led3
            // 
            resources.ApplyResources(this.Led3, "Led3");
            this.Led3.Name = "Led3";
            // 
            // Led4
            // 
            resources.ApplyResources(this.Led4, "Led4");
            this.Led4.Name = "Led4";
            // 
            // Led5
            // 
            resources.ApplyResources(this.Led5, "Led5");
            this.Led5.Name = "Led5";
            // 
            // Led6
            // 
            resources.ApplyResources(this.Led6, "Led6");
            this.Led6.Name = "Led6";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_MeasureProgressBar
            // 
            resources.ApplyResources(this.m_MeasureProgressBar, "m_MeasureProgressBar");
            this.m_MeasureProgressBar.Name = "m_MeasureProgressBar";
            // 
            // m_StartDustCalibration
            // 
            this.m_StartDustCalibration.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(220)))), ((int)(((byte)(130)))));
            resources.ApplyResources(this.m_StartDustCalibration, "m_StartDustCalibration");
            this.m_StartDustCalibration.Name = "m_StartDustCalibration";
            this.m_StartDustCalibration.UseVisualStyleBackColor = false;
            this.m_StartDustCalibration.Click += new System.EventHandler(this.m_StartDustCalibration_Click);
            // 
            // Calibration
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_StartDustCalibration);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_MeasureProgressBar);
            this.Controls.Add(this.m_CalibDGV);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_CalibrationProgressBar);
            this.Controls.Add(this.m_Quitter);
            this.Controls.Add(this.m_StartCalibration);
            this.Name = "Calibration";
            ((System.ComponentModel.ISupportInitialize)(this.m_CalibDGV)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
