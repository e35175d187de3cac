/*
 * A Windows Forms user control that shows program information and lets the user pick a language,
 * an execution mode and the set of CT7 folders, keeping these choices as values under
 * HKEY_CURRENT_USER\SOFTWARE\CT7. The constructor builds the controls, publishes the support
 * address, loads and writes back the six folder paths, then turns the stored CT7ExecMode and
 * CT7ExternalMode values into the static mode flags on Console and the matching check boxes. The
 * mode check box handlers keep one another consistent and write each change to the registry at
 * once, while the Apply button copies the boxes into Console and asks it to run subpanel
 * functions. Clicking a folder text box opens a folder chooser, and several buttons reset,
 * restore, create or reload the paths; the m_CT7_* string fields are a working copy of the
 * registry values that each handler refreshes before use.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace CT7
{

    /// <summary>
    /// Mode choices leave this control through the registry values and the static Console flags
    /// that its constructor and handlers write.
    /// </summary>
    public class About : System.Windows.Forms.UserControl
    {
     
		/// <summary>
		/// Controls below are created and laid out by InitializeComponent, with text, positions and
		/// tool tips loaded from the About resources.
		/// </summary>
		private System.Windows.Forms.Label ProgramDataLbl;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox versionBox;
        /// <summary>
        /// The three language boxes act as a radio group through their CheckedChanged handlers:
        /// checking one clears the other two, but clearing the checked one leaves none set until
        /// Apply re-checks the default.
        /// </summary>
        private System.Windows.Forms.CheckBox m_LangDefaultcheckBox;
        private System.Windows.Forms.CheckBox m_LangFrcheckBox;
        private System.Windows.Forms.CheckBox m_LangEncheckBox;
        /// <summary>
        /// Normal and OPO are kept opposite by their handlers; checking OPOTest forces OPO on, and
        /// the OPOTest handler shows External when checked and hides it when cleared.
        /// </summary>
        private System.Windows.Forms.CheckBox m_OptionNormalcheckBox;
        private System.Windows.Forms.CheckBox m_OptionOPOcheckBox;
        private System.Windows.Forms.GroupBox m_OptionsBox;
        private System.Windows.Forms.CheckBox m_OptionOPOTestcheckBox;
        private System.Windows.Forms.Button m_appyBtn;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox v;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// Path boxes display the six folder paths; clicking one opens a folder chooser, and their
        /// TextChanged handlers are empty, so typed text reaches a field or the registry only when
        /// a handler copies the box text.
        /// </summary>
        private System.Windows.Forms.TextBox m_CT7_UpdateFolderTBox;
        private System.Windows.Forms.TextBox m_CT7_ConfigFolderTBox;
        private System.Windows.Forms.TextBox m_CT7_ResultsFolderTBox;
        private System.Windows.Forms.TextBox m_CT7_FolderTBox;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button m_FoldersBtn;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox m_CT7_DocFolderTBox;
        private System.Windows.Forms.Button m_DefaultFileSystemBtn;
        private System.Windows.Forms.Button m_createFoldersBtn;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox m_CT7_ExportFolderTBox;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button m_HelpBtn;
        /// <summary>
        /// Made visible by m_DefaultFileSystemBtn_Click and hidden again by its own handler once it
        /// has restored the saved paths.
        /// </summary>
        private System.Windows.Forms.Button m_U_defaultsBtn;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button m_open_wwwBtn;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.CheckBox m_OptionExternalcheckBox;


		/// <summary>
		/// Set in the constructor and written to the registry there; m_open_wwwBtn_Click opens it.
		/// </summary>
		private string m_CT7_SupportWWW;

		/// <summary>
		/// Working copy of the CT7 root path; handlers reload it from the registry or a text box
		/// before use, and several use it as the caption of their error message boxes.
		/// </summary>
		string m_CT7_Folder;
		string		m_CT7_ResultsFolder;		//folder where the CT7 test results are stored
		string		m_CT7_ConfigFolder;			//folder where CT7 configuration files are stored
		string		m_CT7_UpdateFolder;			//folder where CT7 system and software updates are stored
		string		m_CT7_DocFolder;			//folder where CT7 manuals and documenttion are stored
		string		m_CT7_ExportFolder;			//folder where CT7 exported files are stored

		/// <summary>
		/// Snapshot of the registry paths taken by m_DefaultFileSystemBtn_Click just before it
		/// overwrites them with defaults; m_U_defaultsBtn_Click writes these back. They stay null
		/// until that snapshot is taken.
		/// </summary>
		string		m_CT7_U_Folder;
		string		m_CT7_U_ResultsFolder;		//folder where the UNDEFINED CT7 test results are stored
		string		m_CT7_U_ConfigFolder;		//folder where the UNDEFINED CT7 configuration files are stored
		string		m_CT7_U_UpdateFolder;		//folder where the UNDEFINED CT7 system and software updates are stored
		string		m_CT7_U_DocFolder;			//folder where the UNDEFINED CT7 manuals and documenttion are stored
		string		m_CT7_U_ExportFolder;			//folder where the UNDEFINED CT7 exported files are stored


        /// <summary>
        /// On an explicit Dispose the component container, which owns toolTip1, is disposed; on the
        /// finalizer path (disposing false) managed objects are left alone.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
			this.ProgramDataLbl = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.m_open_wwwBtn = new System.Windows.Forms.Button();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.versionBox = new System.Windows.Forms.GroupBox();
			this.m_LangDefaultcheckBox = new System.Windows.Forms.CheckBox();
			this.m_LangFrcheckBox = new System.Windows.Forms.CheckBox();
			this.m_LangEncheckBox = new System.Windows.Forms.CheckBox();
			this.m_OptionNormalcheckBox = new System.Windows.Forms.CheckBox();
			this.m_OptionOPOcheckBox = new System.Windows.Forms.CheckBox();
			this.m_OptionsBox = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.m_OptionOPOTestcheckBox = new System.Windows.Forms.CheckBox();
			this.m_appyBtn = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.m_HelpBtn = new System.Windows.Forms.Button();
			this.m_FoldersBtn = new System.Windows.Forms.Button();
			this.m_createFoldersBtn = new System.Windows.Forms.Button();
			this.v = new System.Windows.Forms.GroupBox();
			this.m_U_defaultsBtn = new System.Windows.Forms.Button();
			this.label14 = new System.Windows.Forms.Label();
			this.m_CT7_ExportFolderTBox = new System.Windows.Forms.TextBox();
			this.m_DefaultFileSystemBtn = new System.Windows.Forms.Button();
			this.label15 = new System.Windows.Forms.Label();
			this.m_CT7_DocFolderTBox = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.m_CT7_UpdateFolderTBox = new System.Windows.Forms.TextBox();
			this.m_CT7_ConfigFolderTBox = new System.Windows.Forms.TextBox();
			this.m_CT7_ResultsFolderTBox = new System.Windows.Forms.TextBox();
			this.m_CT7_FolderTBox = new System.Windows.Forms.TextBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			this.m_OptionExternalcheckBox = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.versionBox.SuspendLayout();
			this.m_OptionsBox.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.v.SuspendLayout();
			this.SuspendLayout();
			// 
			// ProgramDataLbl
			// 
			resources.ApplyResources(this.ProgramDataLbl, "ProgramDataLbl");
			this.ProgramDataLbl.Name = "ProgramDataLbl";
			this.ProgramDataLbl.UseCompatibleTextRendering = true;
			this.ProgramDataLbl.Click += new System.EventHandler(this.label1_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.CausesValidation = false;
			this.groupBox1.Controls.Add(this.label16);
			this.groupBox1.Controls.Add(this.label13);
			this.groupBox1.Controls.Add(this.m_open_wwwBtn);
			this.groupBox1.Controls.Add(this.pictureBox2);
			this.groupBox1.Controls.Add(this.pictureBox1);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			this.groupBox1.UseCompatibleTextRendering = true;
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// m_open_wwwBtn
			// 
			this.m_open_wwwBtn.BackColor = System.Drawing.Color.LightSteelBlue;
			resources.ApplyResources(this.m_open_wwwBtn, "m_open_wwwBtn");
			this.m_open_wwwBtn.Name = "m_open_wwwBtn";
			this.toolTip1.SetToolTip(this.m_open_wwwBtn, resources.GetString("m_open_wwwBtn.ToolTip"));
			this.m_open_wwwBtn.UseVisualStyleBackColor = false;
			this.m_open_wwwBtn.Click += new System.EventHandler(this.m_open_wwwBtn_Click);
			// 
			// pictureBox2
			// 
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// versionBox
			// 
			this.versionBox.Controls.Add(this.ProgramDataLbl);
			resources.ApplyResources(this.versionBox, "versionBox");
			this.versionBox.Name = "versionBox";
			this.versionBox.TabStop = false;
			// 
			// m_LangDefaultcheckBox
			// 
			resources.ApplyResources(this.m_LangDefaultcheckBox, "m_LangDefaultcheckBox");
			this.m_LangDefaultcheckBox.Checked = true;
			this.m_LangDefaultcheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_LangDefaultcheckBox.Name = "m_LangDefaultcheckBox";
			this.m_LangDefaultcheckBox.UseVisualStyleBackColor = true;
			this.m_LangDefaultcheckBox.CheckedChanged += new System.EventHandler(this.m_LangDefaultcheckBox_CheckedChanged);
			// 
			// m_LangFrcheckBox
			// 
			resources.ApplyResources(this.m_LangFrcheckBox, "m_LangFrcheckBox");
			this.m_LangFrcheckBox.Name = "m_LangFrcheckBox";
			this.m_LangFrcheckBox.UseVisualStyleBackColor = true;
			this.m_LangFrcheckBox.CheckedChanged += new System.EventHandler(this.m_LangFrcheckBox_CheckedChanged);
			// 
			// m_LangEncheckBox
			// 
			resources.ApplyResources(this.m_LangEncheckBox, "m_LangEncheckBox");
			this.m_LangEncheckBox.Name = "m_LangEncheckBox";
			this.m_LangEncheckBox.UseVisualStyleBackColor = true;
			this.m_LangEncheckBox.CheckedChanged += new System.EventHandler(this.m_LangEncheckBox_CheckedChanged);
			// 
			// m_OptionNormalcheckBox
			// 
			resources.ApplyResources(this.m_OptionNormalcheckBox, "m_OptionNormalcheckBox");
			this.m_OptionNormalcheckBox.Checked = true;
			this.m_OptionNormalcheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_OptionNormalcheckBox.Name = "m_OptionNormalcheckBox";
			this.toolTip1.SetToolTip(this.m_OptionNormalcheckBox, resources.GetString("m_OptionNormalcheckBox.ToolTip"));
			this.m_OptionNormalcheckBox.UseVisualStyleBackColor = true;
			this.m_OptionNormalcheckBox.CheckedChanged += new System.EventHandler(this.m_OptionNormalcheckBox_CheckedChanged);
			// 
			// m_OptionOPOcheckBox
			// 
			resources.ApplyResources(this.m_OptionOPOcheckBox, "m_OptionOPOcheckBox");
			this.m_OptionOPOcheckBox.Name = "m_OptionOPOcheckBox";
			this.toolTip1.SetToolTip(this.m_OptionOPOcheckBox, resources.GetString("m_OptionOPOcheckBox.ToolTip"));
			this.m_OptionOPOcheckBox.UseVisualStyleBackColor = true;
			this.m_OptionOPOcheckBox.CheckedChanged += new System.EventHandler(this.m_OptionOPOcheckBox_CheckedChanged);
			// 
			// m_OptionsBox
			// 
			this.m_OptionsBox.Controls.Add(this.groupBox3);
			this.m_OptionsBox.Controls.Add(this.groupBox2);
			this.m_OptionsBox.Controls.Add(this.m_HelpBtn);
			this.m_OptionsBox.Controls.Add(this.m_FoldersBtn);
			resources.ApplyResources(this.m_OptionsBox, "m_OptionsBox");
			this.m_OptionsBox.Name = "m_OptionsBox";
			this.m_OptionsBox.TabStop = false;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.m_OptionExternalcheckBox);
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Controls.Add(this.m_OptionOPOTestcheckBox);
			this.groupBox3.Controls.Add(this.m_appyBtn);
			this.groupBox3.Controls.Add(this.m_OptionOPOcheckBox);
			this.groupBox3.Controls.Add(this.m_OptionNormalcheckBox);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// m_OptionOPOTestcheckBox
			// 
			resources.ApplyResources(this.m_OptionOPOTestcheckBox, "m_OptionOPOTestcheckBox");
			this.m_OptionOPOTestcheckBox.Name = "m_OptionOPOTestcheckBox";
			this.toolTip1.SetToolTip(this.m_OptionOPOTestcheckBox, resources.GetString("m_OptionOPOTestcheckBox.ToolTip"));
			this.m_OptionOPOTestcheckBox.UseVisualStyleBackColor = true;
			this.m_OptionOPOTestcheckBox.CheckedChanged += new System.EventHandler(this.m_OptionOPOTestcheckBox_CheckedChanged);
			// 
			// m_appyBtn
			// 
			resources.ApplyResources(this.m_appyBtn, "m_appyBtn");
			this.m_appyBtn.Name = "m_appyBtn";
			this.m_appyBtn.UseVisualStyleBackColor = true;
			this.m_appyBtn.Click += new System.EventHandler(this.m_appyBtn_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.m_LangEncheckBox);
			this.groupBox2.Controls.Add(this.m_LangFrcheckBox);
			this.groupBox2.Controls.Add(this.m_LangDefaultcheckBox);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// m_HelpBtn
			// 
			this.m_HelpBtn.BackColor = System.Drawing.Color.LightSteelBlue;
			resources.ApplyResources(this.m_HelpBtn, "m_HelpBtn");
			this.m_HelpBtn.Name = "m_HelpBtn";
			this.toolTip1.SetToolTip(this.m_HelpBtn, resources.GetString("m_HelpBtn.ToolTip"));
			this.m_HelpBtn.UseVisualStyleBackColor = false;
			this.m_HelpBtn.Click += new System.EventHandler(this.m_HelpBtn_Click);
			// 
			// m_FoldersBtn
			// 
			this.m_FoldersBtn.BackColor = System.Drawing.Color.LightSteelBlue;
			resources.ApplyResources(this.m_FoldersBtn, "m_FoldersBtn");
			this.m_FoldersBtn.Name = "m_FoldersBtn";
			this.toolTip1.SetToolTip(this.m_FoldersBtn, resources.GetString("m_FoldersBtn.ToolTip"));
			this.m_FoldersBtn.UseVisualStyleBackColor = false;
			this.m_FoldersBtn.Click += new System.EventHandler(this.m_FoldersBtn_Click);
			// 
			// m_createFoldersBtn
			// 
			this.m_createFoldersBtn.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.m_createFoldersBtn, "m_createFoldersBtn");
			this.m_createFoldersBtn.Name = "m_createFoldersBtn";
			this.toolTip1.SetToolTip(this.m_createFoldersBtn, resources.GetString("m_createFoldersBtn.ToolTip"));
			this.m_createFoldersBtn.UseVisualStyleBackColor = false;
			this.m_createFoldersBtn.Click += new System.EventHandler(this.m_createFoldersBtn_Click);
			// 
			// v
			// 
			this.v.Controls.Add(this.m_createFoldersBtn);
			this.v.Controls.Add(this.m_U_defaultsBtn);
			this.v.Controls.Add(this.label14);
			this.v.Controls.Add(this.m_CT7_ExportFolderTBox);
			this.v.Controls.Add(this.m_DefaultFileSystemBtn);
			this.v.Controls.Add(this.label15);
			this.v.Controls.Add(this.m_CT7_DocFolderTBox);
			this.v.Controls.Add(this.label12);
			this.v.Controls.Add(this.label11);
			this.v.Controls.Add(this.label10);
			this.v.Controls.Add(this.label9);
			this.v.Controls.Add(this.m_CT7_UpdateFolderTBox);
			this.v.Controls.Add(this.m_CT7_ConfigFolderTBox);
			this.v.Controls.Add(this.m_CT7_ResultsFolderTBox);
			this.v.Controls.Add(this.m_CT7_FolderTBox);
			resources.ApplyResources(this.v, "v");
			this.v.Name = "v";
			this.v.TabStop = false;
			// 
			// m_U_defaultsBtn
			// 
			resources.ApplyResources(this.m_U_defaultsBtn, "m_U_defaultsBtn");
			this.m_U_defaultsBtn.Name = "m_U_defaultsBtn";
			this.toolTip1.SetToolTip(this.m_U_defaultsBtn, resources.GetString("m_U_defaultsBtn.ToolTip"));
			this.m_U_defaultsBtn.UseVisualStyleBackColor = true;
			this.m_U_defaultsBtn.Click += new System.EventHandler(this.m_U_defaultsBtn_Click);
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			this.label14.UseMnemonic = false;
			// 
			// m_CT7_ExportFolderTBox
			// 
			resources.ApplyResources(this.m_CT7_ExportFolderTBox, "m_CT7_ExportFolderTBox");
			this.m_CT7_ExportFolderTBox.Name = "m_CT7_ExportFolderTBox";
			this.toolTip1.SetToolTip(this.m_CT7_ExportFolderTBox, resources.GetString("m_CT7_ExportFolderTBox.ToolTip"));
			this.m_CT7_ExportFolderTBox.Click += new System.EventHandler(this.m_CT7_ExportFolderTBox_Click);
			this.m_CT7_ExportFolderTBox.TextChanged += new System.EventHandler(this.m_CT7_ExportFolderTBox_TextChanged);
			// 
			// m_DefaultFileSystemBtn
			// 
			resources.ApplyResources(this.m_DefaultFileSystemBtn, "m_DefaultFileSystemBtn");
			this.m_DefaultFileSystemBtn.Name = "m_DefaultFileSystemBtn";
			this.toolTip1.SetToolTip(this.m_DefaultFileSystemBtn, resources.GetString("m_DefaultFileSystemBtn.ToolTip"));
			this.m_DefaultFileSystemBtn.UseVisualStyleBackColor = true;
			this.m_DefaultFileSystemBtn.Click += new System.EventHandler(this.m_DefaultFileSystemBtn_Click);
			// 
			// label15
			// 
			resources.ApplyResources(this.label15, "label15");
			this.label15.Name = "label15";
			this.label15.UseMnemonic = false;
			// 
			// m_CT7_DocFolderTBox
			// 
			resources.ApplyResources(this.m_CT7_DocFolderTBox, "m_CT7_DocFolderTBox");
			this.m_CT7_DocFolderTBox.Name = "m_CT7_DocFolderTBox";
			this.toolTip1.SetToolTip(this.m_CT7_DocFolderTBox, resources.GetString("m_CT7_DocFolderTBox.ToolTip"));
			this.m_CT7_DocFolderTBox.Click += new System.EventHandler(this.m_CT7_DocFolderTBox_Click);
			this.m_CT7_DocFolderTBox.TextChanged += new System.EventHandler(this.m_CT7_DocFolderTBox_TextChanged);
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// m_CT7_UpdateFolderTBox
			// 
			resources.ApplyResources(this.m_CT7_UpdateFolderTBox, "m_CT7_UpdateFolderTBox");
			this.m_CT7_UpdateFolderTBox.Name = "m_CT7_UpdateFolderTBox";
			this.toolTip1.SetToolTip(this.m_CT7_UpdateFolderTBox, resources.GetString("m_CT7_UpdateFolderTBox.ToolTip"));
			this.m_CT7_UpdateFolderTBox.Click += new System.EventHandler(this.m_CT7_UpdateFolderTBox_Click);
			this.m_CT7_UpdateFolderTBox.TextChanged += new System.EventHandler(this.m_CT7_UpdateFolderTBox_TextChanged);
			// 
			// m_CT7_ConfigFolderTBox
			// 
			resources.ApplyResources(this.m_CT7_ConfigFolderTBox, "m_CT7_ConfigFolderTBox");
			this.m_CT7_ConfigFolderTBox.Name = "m_CT7_ConfigFolderTBox";
			this.toolTip1.SetToolTip(this.m_CT7_ConfigFolderTBox, resources.GetString("m_CT7_ConfigFolderTBox.ToolTip"));
			this.m_CT7_ConfigFolderTBox.Click += new System.EventHandler(this.m_CT7_ConfigFolderTBox_Click);
			this.m_CT7_ConfigFolderTBox.TextChanged += new System.EventHandler(this.m_CT7_ConfigFolderTBox_TextChanged);
			// 
			// m_CT7_ResultsFolderTBox
			// 
			resources.ApplyResources(this.m_CT7_ResultsFolderTBox, "m_CT7_ResultsFolderTBox");
			this.m_CT7_ResultsFolderTBox.Name = "m_CT7_ResultsFolderTBox";
			this.toolTip1.SetToolTip(this.m_CT7_ResultsFolderTBox, resources.GetString("m_CT7_ResultsFolderTBox.ToolTip"));
			this.m_CT7_ResultsFolderTBox.Click += new System.EventHandler(this.m_CT7_ResultsFolderTBox_Click);
			this.m_CT7_ResultsFolderTBox.TextChanged += new System.EventHandler(this.m_CT7_ResultsFolderTBox_TextChanged);
			// 
			// m_CT7_FolderTBox
			// 
			resources.ApplyResources(this.m_CT7_FolderTBox, "m_CT7_FolderTBox");
			this.m_CT7_FolderTBox.Name = "m_CT7_FolderTBox";
			this.toolTip1.SetToolTip(this.m_CT7_FolderTBox, resources.GetString("m_CT7_FolderTBox.ToolTip"));
			this.m_CT7_FolderTBox.Click += new System.EventHandler(this.m_CT7_FolderTBox_Click);
			this.m_CT7_FolderTBox.TextChanged += new System.EventHandler(this.m_CT7_FolderTBox_TextChanged);
			// 
			// toolTip1
			// 
			this.toolTip1.AutomaticDelay = 5000;
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
			// 
			// folderBrowserDialog1
			// 
			this.folderBrowserDialog1.HelpRequest += new System.EventHandler(this.folderBrowserDialog1_HelpRequest);
			// 
			// m_OptionExternalcheckBox
			// 
			resources.ApplyResources(this.m_OptionExternalcheckBox, "m_OptionExternalcheckBox");
			this.m_OptionExternalcheckBox.Name = "m_OptionExternalcheckBox";
			this.toolTip1.SetToolTip(this.m_OptionExternalcheckBox, resources.GetString("m_OptionExternalcheckBox.ToolTip"));
			this.m_OptionExternalcheckBox.UseVisualStyleBackColor = true;
			this.m_OptionExternalcheckBox.CheckedChanged += new System.EventHandler(this.m_OptionExternalcheckBox_CheckedChanged);
			// 
			// About
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.v);
			this.Controls.Add(this.m_OptionsBox);
			this.Controls.Add(this.versionBox);
			this.Controls.Add(this.groupBox1);
			this.Name = "About";
			this.VisibleChanged += new System.EventHandler(this.About_VisibleChanged);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.versionBox.ResumeLayout(false);
			this.m_OptionsBox.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.v.ResumeLayout(false);
			this.v.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Created first in InitializeComponent and passed to the ToolTip constructor, so disposing
		/// it in Dispose also disposes the tool tip.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Order matters here: the registry key is created and the folder values written before the
		/// mode values are read, and the check boxes are set last, which runs their handlers and
		/// writes the registry again.
		/// </summary>
		public About()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Replaces the designer text with a fixed version string each time the control is
			// built.
			ProgramDataLbl.Text = "CT7 Console ver 1.3.07 Built 2014-08-10";
			//
			// Widow path definitions are stored in the system registry
			//
			m_CT7_SupportWWW = "http://support.example/CT7/index.html";
			// SetValue creates the CT7 key if it is absent, so the GetValue calls that follow find
			// the key and return their supplied defaults for missing values rather than null.
			Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7SupportWWW", m_CT7_SupportWWW);


			// Reuses the Folders button handler, which ignores its arguments, to load the six
			// paths, show them and write them back, so every path value exists in the registry
			// after construction.
			m_FoldersBtn_Click(null, null);
			//
			// get Tests Mode Registry and vriables set
			//
			string strTestMode = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExecMode", "normal");
			// Only the exact text ON turns external mode on; a missing value reads as OFF.
			string strExternalMode = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExternalMode", "OFF");
			// Only "OPO" and "OPOTest" are recognised. Anything else, including a missing or
			// misspelt value, falls to normal mode, and the registry is rewritten to "normal" so
			// later reads agree; the console's -SELVERIX switch keeps OPO mode for this run.
			if (strTestMode == "OPO" || (Console.m_SELVERIXMode && strTestMode != "OPOTest"))
			{
				// Reached for a stored OPO, or when the SELVERIX flag is already set and the
				// stored value is anything but OPOTest; the stored value is not rewritten in this
				// branch.
				Console.m_SELVERIXMode = true;
				Console.m_SELVERIXTestMode = false;
			}
			else if (strTestMode == "OPOTest")
			{
				// OPOTest sets both flags, whatever the SELVERIX flag was before.
				Console.m_SELVERIXMode = true;
				Console.m_SELVERIXTestMode = true;
			}
			else
			{
				Console.m_SELVERIXMode = false;
				Console.m_SELVERIXTestMode= false;
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExecMode", "normal");
			}
			//
			if (strExternalMode == "ON")
			{
				Console.m_ExternalMode = true;
			}
			else
			{
				Console.m_ExternalMode = false;
			}
			//
			// set check boxes
			//
			m_OptionNormalcheckBox.Checked = (!Console.m_SELVERIXMode);
			m_OptionOPOcheckBox.Checked = Console.m_SELVERIXMode;
			m_OptionOPOTestcheckBox.Checked = Console.m_SELVERIXTestMode;
			// Checking External runs its handler, which writes ON again and calls subpanel
			// function 610 during construction; assigning false changes nothing while the box is
			// already clear.
			m_OptionExternalcheckBox.Checked = Console.m_ExternalMode;

		}
		private void label6_Click(object sender, System.EventArgs e)
		{
		
		}
		private void label7_Click(object sender, System.EventArgs e)
		{
		
		}
		private void label8_Click(object sender, System.EventArgs e)
		{
		
		}

		private void label1_Click(object sender, System.EventArgs e)
		{
		
		}

		private void label3_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Checking one language box clears the other two; their handlers then run with Checked
		/// false and do nothing, so the cascade stops after one level.
		/// </summary>
		private void m_LangDefaultcheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_LangDefaultcheckBox.Checked)
			{
				m_LangEncheckBox.Checked = false;
				m_LangFrcheckBox.Checked = false;
			}
		}

		private void m_LangEncheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_LangEncheckBox.Checked)
			{
				m_LangDefaultcheckBox.Checked = false;
				m_LangFrcheckBox.Checked = false;
			}

		}

		private void m_LangFrcheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_LangFrcheckBox.Checked)
			{
				m_LangDefaultcheckBox.Checked = false;
				m_LangEncheckBox.Checked = false;
			}

		}

		/// <summary>
		/// Checked: clears OPO and OPOTest, whose handlers run first, then records normal. Cleared:
		/// forces OPO on and External off, so clearing either Normal or OPO leaves the other one
		/// set.
		/// </summary>
		private void m_OptionNormalcheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			//
			//NORMAL OPTION
			//
			if (m_OptionNormalcheckBox.Checked)
			{
				//
				m_OptionOPOcheckBox.Checked = false;
				// Clearing OPO first runs the OPO handler's cleared branch, which re-checks Normal
				// with no change, drops OPOTest and hides and clears External.
				m_OptionOPOTestcheckBox.Checked = false;
				//
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExecMode", "normal");
				//
			}
			//
			// only ONE box can be checked
			//
			else
			{
				// Example: the user clears Normal, OPO becomes checked and its handler writes OPO
				// or OPOTest, then External is cleared, which runs its handler only if it was set.
				m_OptionOPOcheckBox.Checked = true;
				m_OptionExternalcheckBox.Checked = false;
			}
		}

		private void m_OptionOPOcheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			//
			//OPO OPTION
			//
			if (m_OptionOPOcheckBox.Checked)
			{
				// Clearing Normal runs its handler only if Normal was set; that handler finds OPO
				// already checked and clears External. The stored mode follows OPOTest, which the
				// OPOTest handler may already have checked.
				m_OptionNormalcheckBox.Checked = false;
				//
				if (m_OptionOPOTestcheckBox.Checked)
					Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExecMode", "OPOTest");
				else
					Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExecMode", "OPO");
			}
			//
			// only ONE box can be checked
			//
			else
			{
				//
				//reset other options
				//
				m_OptionNormalcheckBox.Checked = true;
				// Dropping OPOTest runs its handler, which hides and clears External and, with OPO
				// already clear, writes nothing; the Normal handler above has already written
				// normal.
				m_OptionOPOTestcheckBox.Checked = false;
				//
				m_OptionExternalcheckBox.Visible = false;
				// Unchecking External runs m_OptionExternalcheckBox_CheckedChanged, which writes "OFF" and calls
				// subpanel function 611. The repeated assignment has no further effect because the
				// value no longer changes.
				m_OptionExternalcheckBox.Checked = false;
				m_OptionExternalcheckBox.Checked = false;
			}
		}

		/// <summary>
		/// Checking OPOTest forces OPO on while OPOTest is already checked, so the OPO handler
		/// writes OPOTest and the write below repeats it.
		/// </summary>
		private void m_OptionOPOTestcheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_OptionOPOTestcheckBox.Checked)
			{
				m_OptionNormalcheckBox.Checked = false;
				m_OptionOPOcheckBox.Checked = true;
				//
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExecMode", "OPOTest");
				//
				// show EXT mode option
				//
				m_OptionExternalcheckBox.Visible = true;
			}
			else
			{
				//
				// hide EXT mode option
				//
				m_OptionExternalcheckBox.Visible = false;
				// Clearing External runs its handler if it was set, writing OFF and calling
				// subpanel function 611; the mode then falls back to OPO only while OPO is still
				// checked.
				m_OptionExternalcheckBox.Checked = false;
				if (m_OptionOPOcheckBox.Checked)
					Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExecMode", "OPO");
			}
		}

		/// <summary>
		/// Each change writes CT7ExternalMode, updates Console.m_ExternalMode and then calls a
		/// Console subpanel function, 610 when checked and 611 when cleared; the registry already
		/// holds the new value before that call runs.
		/// </summary>
		private void m_OptionExternalcheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			//
			// put GPIB bus into EXT mode and read data
			//
			if (m_OptionExternalcheckBox.Checked)
			{
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExternalMode", "ON");
				Console.m_ExternalMode = true;
				//
				Console.CallSubpanelFunction(610);
			}
			//
			//put GIBB backin ATN mode and stop reading data
			//
			else
			{
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExternalMode", "OFF");
				Console.m_ExternalMode = false;
				//
				Console.CallSubpanelFunction(611);
			}
		}

		/// <summary>
		/// Fills in a default when no language or mode box is set, then copies OPO and OPOTest into
		/// Console and calls subpanel functions 99 and then 2000 in that order. External is not
		/// copied here, since its own handler already updates Console.
		/// </summary>
		private void m_appyBtn_Click(object sender, System.EventArgs e)
		{
			//
			// default LANG selection
			//
			if (!( m_LangDefaultcheckBox.Checked || m_LangEncheckBox.Checked || m_LangFrcheckBox.Checked))
				m_LangDefaultcheckBox.Checked = true;
			//
			// default Option selection
			//
			if (!( m_OptionNormalcheckBox.Checked || m_OptionOPOcheckBox.Checked))
				m_OptionNormalcheckBox.Checked = true;
			//
			Console.m_SELVERIXMode = m_OptionOPOcheckBox.Checked;
			Console.m_SELVERIXTestMode = m_OptionOPOTestcheckBox.Checked;
			Console.CallSubpanelFunction(99);
			//
			// Load new chapter file language
			//
			Console.CallSubpanelFunction(2000);
		}

		/// <summary>
		/// Reads each path with a default under the user's Personal (Documents) folder, for example
		/// Documents\CT7\Config, shows it and writes it back, so a missing value becomes a stored
		/// default while a value that exists is kept as it is.
		/// </summary>
		private void m_FoldersBtn_Click(object sender, System.EventArgs e)
		{
			string strDefaultFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) +"\\CT7";
			//
			//Window path definitions are stored in the system registry
			//
			m_CT7_Folder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7Folder",strDefaultFolder??"");
			m_CT7_ResultsFolder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ResultsFolder", strDefaultFolder+"\\Results");
			m_CT7_ConfigFolder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ConfigFolder", strDefaultFolder+"\\Config");
			m_CT7_UpdateFolder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7UpdateFolder",strDefaultFolder+"\\Update");
			m_CT7_DocFolder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7DocDirectory",strDefaultFolder+ "\\Documents");
			m_CT7_ExportFolder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExportDirectory",strDefaultFolder+ "\\Export");

			//
			// Format the file path text box and update the environment varibles
			//
			m_CT7_FolderTBox.Text = m_CT7_Folder;
			m_CT7_ResultsFolderTBox.Text = m_CT7_ResultsFolder;
			m_CT7_ConfigFolderTBox.Text = m_CT7_ConfigFolder;
			m_CT7_UpdateFolderTBox.Text = m_CT7_UpdateFolder;
			m_CT7_DocFolderTBox.Text = m_CT7_DocFolder;
			m_CT7_ExportFolderTBox.Text = m_CT7_ExportFolder;
			//
			//
			Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7Folder", m_CT7_FolderTBox.Text);
			Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ResultsFolder", m_CT7_ResultsFolderTBox.Text);
			Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ConfigFolder", m_CT7_ConfigFolderTBox.Text);
			Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7UpdateFolder", m_CT7_UpdateFolderTBox.Text);
			Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7DocDirectory", m_CT7_DocFolderTBox.Text);
			Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExportDirectory", m_CT7_ExportFolderTBox.Text);
			//
		}


		//
		// use the resources provided by the system
		//
		private void m_DefaultFileSystemBtn_Click(object sender, System.EventArgs e)
		{
			string strDefaultFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) +"\\CT7";
			//
			//get the system paths FROM THE REGISTRY FOR the "UNDEFINED" systems set
			//
			m_CT7_U_Folder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7Folder",strDefaultFolder??"");
			m_CT7_U_ResultsFolder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ResultsFolder", strDefaultFolder+"\\Results");
			m_CT7_U_ConfigFolder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ConfigFolder", strDefaultFolder+"\\Config");
			m_CT7_U_UpdateFolder =(string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7UpdateFolder", strDefaultFolder+"\\Update");
			m_CT7_U_DocFolder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7DocDirectory", strDefaultFolder+"\\Documents"); 
			m_CT7_U_ExportFolder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExportDirectory", strDefaultFolder+ "\\Export");
			//
			//Window path definitions are stored in the windows system registry regardless of platform
			//
			m_CT7_Folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) +"\\CT7";
			m_CT7_ResultsFolder = m_CT7_Folder +"\\Results";
			m_CT7_ConfigFolder = m_CT7_Folder +"\\Config";
			m_CT7_UpdateFolder = m_CT7_Folder +"\\Update";
			m_CT7_DocFolder = m_CT7_Folder +"\\Documents";
			m_CT7_ExportFolder =  m_CT7_Folder +"\\Export";
			//
			//
			//
			m_CT7_FolderTBox.Text = m_CT7_Folder;
			m_CT7_ResultsFolderTBox.Text = m_CT7_ResultsFolder;
			m_CT7_ConfigFolderTBox.Text = m_CT7_ConfigFolder;
			m_CT7_UpdateFolderTBox.Text = m_CT7_UpdateFolder;
			m_CT7_DocFolderTBox.Text = m_CT7_DocFolder;
			m_CT7_ExportFolderTBox.Text = m_CT7_ExportFolder;
			//
			//
			//
			Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7Folder", m_CT7_FolderTBox.Text);
			Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ResultsFolder", m_CT7_ResultsFolderTBox.Text);
			Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ConfigFolder", m_CT7_ConfigFolderTBox.Text);
			Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7UpdateFolder", m_CT7_UpdateFolderTBox.Text);
			Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7DocDirectory", m_CT7_DocFolderTBox.Text);
			Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExportDirectory", m_CT7_ExportFolderTBox.Text);
			//
			//show the button that restores the previous paths
			//
			m_U_defaultsBtn.Visible = true;
		}

		/// <summary>
		/// Builds the default folder tree under Personal\CT7; it reads neither the registry nor the
		/// text boxes, so paths chosen elsewhere are not created here.
		/// </summary>
		private void m_createFoldersBtn_Click(object sender, System.EventArgs e)
		{
			//
			// locate the My Documents file for saving automation/test results
			// C:\Documents and Settings\<USER>\My Documents\CT7\Results
			//
			m_CT7_Folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) +"\\CT7";
			m_CT7_ResultsFolder = m_CT7_Folder +"\\Results";
			m_CT7_ConfigFolder = m_CT7_Folder +"\\Config";
			m_CT7_UpdateFolder = m_CT7_Folder +"\\Update";
			m_CT7_DocFolder = m_CT7_Folder +"\\Documents";
			m_CT7_ExportFolder =  m_CT7_Folder +"\\Export";
			//
			//
			//
			//
			try
			{
				// Directory.CreateDirectory also creates missing parents and succeeds when the
				// folder already exists; if the root fails, the message box is shown and none of
				// the subfolders are attempted.
				System.IO.Directory.CreateDirectory(m_CT7_Folder)	;
			}
			catch(Exception ee)
			{
				string  errorMessage = "Directory creation failed:" +  ee.ToString();
				MessageBoxIcon iconOne = MessageBoxIcon.Hand;	// "Hand" for error, "Exclamation" for warning
				DialogResult result = MessageBox.Show(errorMessage, m_CT7_Folder, MessageBoxButtons.OK, iconOne);
				return;
			}
			finally
			{
			}
			// These calls are outside the try block. An exception here reaches the caller without
			// a message box; a failed main folder has already returned after its message.
			System.IO.Directory.CreateDirectory(m_CT7_Folder)	;
			System.IO.Directory.CreateDirectory(m_CT7_ResultsFolder)	;
			System.IO.Directory.CreateDirectory(m_CT7_ConfigFolder)	;
			System.IO.Directory.CreateDirectory(m_CT7_UpdateFolder)	;
			System.IO.Directory.CreateDirectory(m_CT7_DocFolder);
			System.IO.Directory.CreateDirectory(m_CT7_ExportFolder);
		}
		private void openFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void folderBrowserDialog1_HelpRequest(object sender, System.EventArgs e)
		{
		
		}

		private void m_CT7_FolderTBox_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void m_CT7_ResultsFolderTBox_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void m_CT7_ConfigFolderTBox_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void m_CT7_UpdateFolderTBox_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void m_CT7_DocFolderTBox_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void m_CT7_ExportFolderTBox_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		private void m_CT7_FolderTBox_Click(object sender, System.EventArgs e)
		{
			// The field is refreshed from the box only to seed the chooser's starting folder; the
			// chosen path goes to the box and the registry, not back into the field.
			m_CT7_Folder = m_CT7_FolderTBox.Text;
            //
			//Folder selection class
			//
			System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			folderBrowserDialog1.Description = "Select the master directory for CT7 ";
			folderBrowserDialog1.ShowNewFolderButton = true;
			// Rooting at Desktop lets the chooser browse the whole folder tree, and SelectedPath
			// opens it at the current value.
			folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.Desktop;
			folderBrowserDialog1.SelectedPath = m_CT7_Folder;
			//
			// call folder chooser
			//
			System.Windows.Forms.DialogResult result = folderBrowserDialog1.ShowDialog();
			//
			// if the cancel button was pressed the return without changing any paths
			//
			if (result == System.Windows.Forms.DialogResult.Cancel)
			{
				return;
			}
			else
			{
				// Any result other than Cancel, such as OK, is taken as a choice.
				string strNewPath = folderBrowserDialog1.SelectedPath;
				//
				//display strNewPath
				//
				m_CT7_FolderTBox.Text = strNewPath;
				//
				//save strNewPath
				//
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7Folder", strNewPath);
			}
		}

		private void m_CT7_ResultsFolderTBox_Click(object sender, System.EventArgs e)
		{
			// Same flow as the root folder box, storing the choice as CT7ResultsFolder.
			m_CT7_ResultsFolder = m_CT7_ResultsFolderTBox.Text;
			//
			//Folder selection class
			//
			System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			folderBrowserDialog1.Description = "Select the directory for CT7 Result (CT7 data) files";
			folderBrowserDialog1.ShowNewFolderButton = true;
			folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.Desktop;
			folderBrowserDialog1.SelectedPath = m_CT7_ResultsFolder;
			//
			// call folder chooser
			//
			System.Windows.Forms.DialogResult result = folderBrowserDialog1.ShowDialog();
			//
			// if the cancel button was pressed the return without changing any paths
			//
			if (result == System.Windows.Forms.DialogResult.Cancel)
			{
				return;
			}
			else
			{
				string strNewPath = folderBrowserDialog1.SelectedPath;
				//
				//display strNewPath
				//
				m_CT7_ResultsFolderTBox.Text = strNewPath;
				//
				//save strNewPath
				//
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ResultsFolder", strNewPath);
			}
		}

		private void m_CT7_ConfigFolderTBox_Click(object sender, System.EventArgs e)
		{
			// Same flow as the root folder box, storing the choice as CT7ConfigFolder.
			m_CT7_ConfigFolder = m_CT7_ConfigFolderTBox.Text;
			//
			//Folder selection class
			//
			System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			folderBrowserDialog1.Description = "Select the directory for CT7 configuration files";
			folderBrowserDialog1.ShowNewFolderButton = true;
			folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.Desktop;
			folderBrowserDialog1.SelectedPath = m_CT7_ConfigFolder;
			//
			// call folder chooser
			//
			System.Windows.Forms.DialogResult result = folderBrowserDialog1.ShowDialog();
			//
			// if the cancel button was pressed the return without changing any paths
			//
			if (result == System.Windows.Forms.DialogResult.Cancel)
			{
				return;
			}
			else
			{
				string strNewPath = folderBrowserDialog1.SelectedPath;
				//
				//display strNewPath
				//
				m_CT7_ConfigFolderTBox.Text = strNewPath;
				//
				//save strNewPath
				//
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ConfigFolder", strNewPath);

			}
		}

		private void m_CT7_UpdateFolderTBox_Click(object sender, System.EventArgs e)
		{
			// Same flow as the root folder box, storing the choice as CT7UpdateFolder.
			m_CT7_UpdateFolder = m_CT7_UpdateFolderTBox.Text;
			//
			//Folder selection class
			//
			System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			folderBrowserDialog1.Description = "Select the directory for CT7 updates";
			folderBrowserDialog1.ShowNewFolderButton = true;
			folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.Desktop;
			folderBrowserDialog1.SelectedPath = m_CT7_UpdateFolder;
			//
			// call folder chooser
			//
			System.Windows.Forms.DialogResult result = folderBrowserDialog1.ShowDialog();
			//
			// if the cancel button was pressed the return without changing any paths
			//
			if (result == System.Windows.Forms.DialogResult.Cancel)
			{
				return;
			}
			else
			{
				string strNewPath = folderBrowserDialog1.SelectedPath;
				//
				//display strNewPath
				//
				m_CT7_UpdateFolderTBox.Text = strNewPath;
				//
				//save strNewPath
				//
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7UpdateFolder", strNewPath);

			}
		}

		private void m_CT7_DocFolderTBox_Click(object sender, System.EventArgs e)
		{
			// Same flow as the root folder box, storing the choice as CT7DocDirectory.
			m_CT7_DocFolder = m_CT7_DocFolderTBox.Text;
			//
			//Folder selection class
			//
			System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			folderBrowserDialog1.Description = "Select the directory for CT7 Documentation";
			folderBrowserDialog1.ShowNewFolderButton = true;
			folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.Desktop;
			folderBrowserDialog1.SelectedPath = m_CT7_DocFolder;
			//
			// call folder chooser
			//
			System.Windows.Forms.DialogResult result = folderBrowserDialog1.ShowDialog();
			//
			// if the cancel button was pressed the return without changing any paths
			//
			if (result == System.Windows.Forms.DialogResult.Cancel)
			{
				return;
			}
			else
			{
				string strNewPath = folderBrowserDialog1.SelectedPath;
				//
				//display strNewPath
				//
				m_CT7_DocFolderTBox.Text = strNewPath;
				//
				//save strNewPath
				//
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7DocDirectory", strNewPath);
			}
		}

		private void m_CT7_ExportFolderTBox_Click(object sender, System.EventArgs e)
		{
			// Unlike the other path boxes, this one refreshes all six fields from their boxes
			// before opening the chooser; only the export path seeds it.
			m_CT7_Folder = m_CT7_FolderTBox.Text;
			m_CT7_ResultsFolder = m_CT7_ResultsFolderTBox.Text;
			m_CT7_ConfigFolder = m_CT7_ConfigFolderTBox.Text;
			m_CT7_UpdateFolder = m_CT7_UpdateFolderTBox.Text;
			m_CT7_DocFolder = m_CT7_DocFolderTBox.Text;
			m_CT7_ExportFolder = m_CT7_ExportFolderTBox.Text;
			//
			//Folder selection class
			//
			System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
			folderBrowserDialog1.Description = "Select the directory for exporting CT7  .CVS files ";
			folderBrowserDialog1.ShowNewFolderButton = true;
			folderBrowserDialog1.RootFolder = System.Environment.SpecialFolder.Desktop;
			folderBrowserDialog1.SelectedPath = m_CT7_ExportFolder;
			//
			// call folder chooser
			//
			System.Windows.Forms.DialogResult result = folderBrowserDialog1.ShowDialog();
			//
			// if the cancel button was pressed the return without changing any paths
			//
			if (result == System.Windows.Forms.DialogResult.Cancel)
			{
				return;
			}
			else
			{
				string strNewPath = folderBrowserDialog1.SelectedPath;
				//
				//display strNewPath
				//
				m_CT7_ExportFolderTBox.Text = strNewPath;
				//
				//save strNewPath
				//
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExportDirectory", strNewPath);
			}
		}

		/// <summary>
		/// Opens the help file with the program the shell associates with it, at DocDirectory
		/// joined to CT7HelpFile, both read fresh from the registry on every click.
		/// </summary>
		private void m_HelpBtn_Click(object sender, System.EventArgs e)
		{
			string strTemp;

			//
			//locate the My Documents file for user manual  file
			//
			string strDefaultFolder= System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) +"\\CT7";
			m_CT7_Folder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7Folder", strDefaultFolder ?? "");
			m_CT7_DocFolder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7DocDirectory", strDefaultFolder + "\\Documents");
			// A missing CT7HelpFile falls back to a built-in file name, and the write-back below
			// stores that name so the value exists afterwards.
			strTemp = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7HelpFile", "umCT711001i01_user manual.pdf");

			//
			//  reset registry
			//
			Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7HelpFile",strTemp);
			//
			//format path
			//
			try
			{
				// Example: a DocDirectory of Documents\CT7\Documents with the default name opens
				// Documents\CT7\Documents\ followed by that name; a missing file or a failed start
				// shows the message with the file name, captioned by the root folder.
				System.Diagnostics.Process.Start(m_CT7_DocFolder +"\\" +strTemp);
			}
			catch (Exception)
			{
				string tempMsg = "Can not open CT7 help file: \n" +strTemp + "\n Please check the path.";
				MessageBoxIcon icon = MessageBoxIcon.Hand;	// "Hand" for error, "Exclamation" for warning
				DialogResult result = MessageBox.Show(tempMsg, m_CT7_Folder, MessageBoxButtons.OK, icon);
			}
			finally
			{}
		}

		/// <summary>
		/// Puts the snapshot taken by m_DefaultFileSystemBtn_Click back into the boxes and the
		/// registry, then hides itself; before that snapshot the U fields are null, and assigning
		/// null to Text leaves a box empty.
		/// </summary>
		private void m_U_defaultsBtn_Click(object sender, System.EventArgs e)
		{
				//
				// since we have already saved the undefined paths in the previous step we now need to update
				// the file openin default dialog box with the orignal file path values
				//
				m_CT7_FolderTBox.Text = m_CT7_U_Folder;
				m_CT7_ResultsFolderTBox.Text = m_CT7_U_ResultsFolder;
				m_CT7_ConfigFolderTBox.Text = m_CT7_U_ConfigFolder;
				m_CT7_UpdateFolderTBox.Text = m_CT7_U_UpdateFolder;
				m_CT7_DocFolderTBox.Text = m_CT7_U_DocFolder;
				m_CT7_ExportFolderTBox.Text = m_CT7_U_ExportFolder;
				//
				//  restore the original file paths in the registry
				//
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7Folder", m_CT7_FolderTBox.Text);
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ResultsFolder", m_CT7_ResultsFolderTBox.Text);
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ConfigFolder", m_CT7_ConfigFolderTBox.Text);
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7UpdateFolder", m_CT7_UpdateFolderTBox.Text);
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7DocDirectory", m_CT7_DocFolderTBox.Text);
				Microsoft.Win32.Registry.SetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExportDirectory", m_CT7_ExportFolderTBox.Text);
				//
				// update visibility
				//
				m_U_defaultsBtn.Visible = false;
		}

		/// <summary>
		/// Opens the support address with the shell's default handler; any failure shows a message
		/// box captioned with the root folder path instead of letting the exception escape.
		/// </summary>
		private void m_open_wwwBtn_Click(object sender, System.EventArgs e)
		{
			//
			// open the support www site in the default browser
			//
			try
			{
				System.Diagnostics.Process.Start(m_CT7_SupportWWW);
			}
			catch (Exception )
			{
				string tempMsg = "Can not access CT7 support www: \n" +m_CT7_SupportWWW+ "\nPlease check the connection";
				MessageBoxIcon icon = MessageBoxIcon.Hand;	// "Hand" for error, "Exclamation" for warning
				DialogResult result = MessageBox.Show(tempMsg, m_CT7_Folder, MessageBoxButtons.OK, icon);
			}
			finally
			{}
		}

		/// <summary>
		/// Runs whenever Visible changes, on hiding as well as showing, and reloads all six paths
		/// from the registry into the fields and boxes without writing anything, so values changed
		/// elsewhere appear when the control is shown.
		/// </summary>
		private void About_VisibleChanged(object sender, System.EventArgs e)
		{
			//
			//Tab default settings - Intial Default is the CT7 window OS file system
			//			
			//
			//Console Window path definitions are stored in the system registry
			//
			string strDefaultFolder= System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) +"\\CT7";
			m_CT7_Folder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7Folder",strDefaultFolder??"");
			m_CT7_ResultsFolder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ResultsFolder", strDefaultFolder+"\\Results");
			m_CT7_ConfigFolder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ConfigFolder", strDefaultFolder+"\\Config");
			m_CT7_UpdateFolder =(string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7UpdateFolder", strDefaultFolder+"\\Update");
			m_CT7_DocFolder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7DocDirectory", strDefaultFolder+"\\Documents"); 
			m_CT7_ExportFolder = (string)Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\CT7", "CT7ExportDirectory", strDefaultFolder+ "\\Export");
			//
			// Format the file path text box and update the environment varibles
			//
			m_CT7_FolderTBox.Text = m_CT7_Folder;
			m_CT7_ResultsFolderTBox.Text = m_CT7_ResultsFolder;
			m_CT7_ConfigFolderTBox.Text = m_CT7_ConfigFolder;
			m_CT7_UpdateFolderTBox.Text = m_CT7_UpdateFolder;
			m_CT7_DocFolderTBox.Text = m_CT7_DocFolder;
			m_CT7_ExportFolderTBox.Text = m_CT7_ExportFolder;
		}


	}
}
