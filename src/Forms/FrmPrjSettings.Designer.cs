namespace DVProjectAssistant.Forms
{
	partial class FrmPrjSettings
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPrjSettings));
			this.flowLayer = new System.Windows.Forms.FlowLayoutPanel();
			this.ucSetGeneral = new DVProjectAssistant.SettingsPanels.UcSetGeneral();
			this.ucSetSeparator1 = new DVProjectAssistant.SettingsPanels.UcSetSeparator();
			this.ucSetPrjFolder = new DVProjectAssistant.SettingsPanels.UcSetPrjFolder();
			this.ucSetSeparator3 = new DVProjectAssistant.SettingsPanels.UcSetSeparator();
			this.ucSetSIP = new DVProjectAssistant.SettingsPanels.UcSetSIP();
			this.ucSetSeparator4 = new DVProjectAssistant.SettingsPanels.UcSetSeparator();
			this.ucSetOutput = new DVProjectAssistant.SettingsPanels.UcSetOutput();
			this.ucSetSeparator5 = new DVProjectAssistant.SettingsPanels.UcSetSeparator();
			this.ucSetTools = new DVProjectAssistant.SettingsPanels.UcSetTools();
			this.ucSetSeparator6 = new DVProjectAssistant.SettingsPanels.UcSetSeparator();
			this.ucSetDvWs = new DVProjectAssistant.SettingsPanels.UcSetDvWs();
			this.ucSetSeparator7 = new DVProjectAssistant.SettingsPanels.UcSetSeparator();
			this.ucSetInputFiles = new DVProjectAssistant.SettingsPanels.UcSetInputFiles();
			this.ucSetSeparator8 = new DVProjectAssistant.SettingsPanels.UcSetSeparator();
			this.ucSetStartmenu = new DVProjectAssistant.SettingsPanels.UcSetStartmenu();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.lblVersion = new System.Windows.Forms.Label();
			this.btnInfo = new System.Windows.Forms.Button();
			this.imgLst = new System.Windows.Forms.ImageList(this.components);
			this.lblInfo = new System.Windows.Forms.Label();
			this.flowLayer.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLayer
			// 
			this.flowLayer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.flowLayer.AutoScroll = true;
			this.flowLayer.BackColor = System.Drawing.SystemColors.Control;
			this.flowLayer.Controls.Add(this.ucSetGeneral);
			this.flowLayer.Controls.Add(this.ucSetSeparator1);
			this.flowLayer.Controls.Add(this.ucSetPrjFolder);
			this.flowLayer.Controls.Add(this.ucSetSeparator3);
			this.flowLayer.Controls.Add(this.ucSetSIP);
			this.flowLayer.Controls.Add(this.ucSetSeparator4);
			this.flowLayer.Controls.Add(this.ucSetOutput);
			this.flowLayer.Controls.Add(this.ucSetSeparator5);
			this.flowLayer.Controls.Add(this.ucSetTools);
			this.flowLayer.Controls.Add(this.ucSetSeparator6);
			this.flowLayer.Controls.Add(this.ucSetDvWs);
			this.flowLayer.Controls.Add(this.ucSetSeparator7);
			this.flowLayer.Controls.Add(this.ucSetInputFiles);
			this.flowLayer.Controls.Add(this.ucSetSeparator8);
			this.flowLayer.Controls.Add(this.ucSetStartmenu);
			this.flowLayer.Location = new System.Drawing.Point(12, 25);
			this.flowLayer.Name = "flowLayer";
			this.flowLayer.Size = new System.Drawing.Size(558, 391);
			this.flowLayer.TabIndex = 0;
			// 
			// ucSetGeneral
			// 
			this.ucSetGeneral.BackColor = System.Drawing.SystemColors.Control;
			this.ucSetGeneral.ColorPrjNameInvalid = System.Drawing.Color.Red;
			this.ucSetGeneral.ColorPrjNameValid = System.Drawing.Color.Empty;
			this.ucSetGeneral.DefaultColor = System.Drawing.Color.Black;
			this.ucSetGeneral.ErrorColor = System.Drawing.Color.Red;
			this.ucSetGeneral.Location = new System.Drawing.Point(3, 3);
			this.ucSetGeneral.Lock = false;
			this.ucSetGeneral.MinHeight = 36;
			this.ucSetGeneral.Name = "ucSetGeneral";
			this.ucSetGeneral.PrjAuthor = "";
			this.ucSetGeneral.PrjDescription = "";
			this.ucSetGeneral.PrjName = "";
			this.ucSetGeneral.PrjVersion = "";
			this.ucSetGeneral.Size = new System.Drawing.Size(534, 36);
			this.ucSetGeneral.StepLongId = "General Settings";
			this.ucSetGeneral.StepShortId = 1;
			this.ucSetGeneral.TabIndex = 0;
			this.ucSetGeneral.ElapseRequest += new ElapseRequestHandler(this.ucSet_ElapseRequest);
			this.ucSetGeneral.CollapseRequest += new ElapseRequestHandler(this.ucSet_CollapseRequest);
			// 
			// ucSetSeparator1
			// 
			this.ucSetSeparator1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.ucSetSeparator1.Location = new System.Drawing.Point(3, 45);
			this.ucSetSeparator1.Name = "ucSetSeparator1";
			this.ucSetSeparator1.Size = new System.Drawing.Size(534, 1);
			this.ucSetSeparator1.TabIndex = 9;
			// 
			// ucSetPrjFolder
			// 
			this.ucSetPrjFolder.BackColor = System.Drawing.SystemColors.Control;
			this.ucSetPrjFolder.DefaultColor = System.Drawing.Color.Black;
			this.ucSetPrjFolder.ErrorColor = System.Drawing.Color.Red;
			this.ucSetPrjFolder.Location = new System.Drawing.Point(3, 52);
			this.ucSetPrjFolder.Lock = false;
			this.ucSetPrjFolder.MinHeight = 36;
			this.ucSetPrjFolder.Name = "ucSetPrjFolder";
			this.ucSetPrjFolder.Path = "";
			this.ucSetPrjFolder.Size = new System.Drawing.Size(534, 36);
			this.ucSetPrjFolder.StepLongId = "Project Folder";
			this.ucSetPrjFolder.StepShortId = 2;
			this.ucSetPrjFolder.TabIndex = 1;
			this.ucSetPrjFolder.ElapseRequest += new ElapseRequestHandler(this.ucSet_ElapseRequest);
			this.ucSetPrjFolder.CollapseRequest += new ElapseRequestHandler(this.ucSet_CollapseRequest);
			// 
			// ucSetSeparator3
			// 
			this.ucSetSeparator3.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.ucSetSeparator3.Location = new System.Drawing.Point(3, 94);
			this.ucSetSeparator3.Name = "ucSetSeparator3";
			this.ucSetSeparator3.Size = new System.Drawing.Size(534, 1);
			this.ucSetSeparator3.TabIndex = 11;
			// 
			// ucSetSIP
			// 
			this.ucSetSIP.BackColor = System.Drawing.SystemColors.Control;
			this.ucSetSIP.Compiler = "";
			this.ucSetSIP.Controller = "";
			this.ucSetSIP.DefaultColor = System.Drawing.Color.Black;
			this.ucSetSIP.Derivative = "";
			this.ucSetSIP.ErrorColor = System.Drawing.Color.Red;
			this.ucSetSIP.Location = new System.Drawing.Point(3, 101);
			this.ucSetSIP.Lock = false;
			this.ucSetSIP.MinHeight = 36;
			this.ucSetSIP.Name = "ucSetSIP";
			this.ucSetSIP.Path = null;
			this.ucSetSIP.Size = new System.Drawing.Size(534, 36);
			this.ucSetSIP.StepLongId = "Software Integration Package (SIP)";
			this.ucSetSIP.StepShortId = 3;
			this.ucSetSIP.TabIndex = 3;
			this.ucSetSIP.ElapseRequest += new ElapseRequestHandler(this.ucSet_ElapseRequest);
			this.ucSetSIP.CollapseRequest += new ElapseRequestHandler(this.ucSet_CollapseRequest);
			// 
			// ucSetSeparator4
			// 
			this.ucSetSeparator4.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.ucSetSeparator4.Location = new System.Drawing.Point(3, 143);
			this.ucSetSeparator4.Name = "ucSetSeparator4";
			this.ucSetSeparator4.Size = new System.Drawing.Size(534, 1);
			this.ucSetSeparator4.TabIndex = 12;
			// 
			// ucSetOutput
			// 
			this.ucSetOutput.ASR = "";
			this.ucSetOutput.BackColor = System.Drawing.SystemColors.Control;
			this.ucSetOutput.DefaultColor = System.Drawing.Color.Black;
			this.ucSetOutput.ErrorColor = System.Drawing.Color.Red;
			this.ucSetOutput.Location = new System.Drawing.Point(3, 150);
			this.ucSetOutput.Lock = false;
			this.ucSetOutput.Logs = "";
			this.ucSetOutput.MinHeight = 36;
			this.ucSetOutput.Modules = "";
			this.ucSetOutput.Name = "ucSetOutput";
			this.ucSetOutput.Path = "";
			this.ucSetOutput.Size = new System.Drawing.Size(534, 36);
			this.ucSetOutput.StepLongId = "Output Paths";
			this.ucSetOutput.StepShortId = 4;
			this.ucSetOutput.TabIndex = 4;
			this.ucSetOutput.Templates = "";
			this.ucSetOutput.ElapseRequest += new ElapseRequestHandler(this.ucSet_ElapseRequest);
			this.ucSetOutput.CollapseRequest += new ElapseRequestHandler(this.ucSet_CollapseRequest);
			// 
			// ucSetSeparator5
			// 
			this.ucSetSeparator5.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.ucSetSeparator5.Location = new System.Drawing.Point(3, 192);
			this.ucSetSeparator5.Name = "ucSetSeparator5";
			this.ucSetSeparator5.Size = new System.Drawing.Size(534, 1);
			this.ucSetSeparator5.TabIndex = 13;
			// 
			// ucSetTools
			// 
			this.ucSetTools.BackColor = System.Drawing.SystemColors.Control;
			this.ucSetTools.CFG = "";
			this.ucSetTools.DefaultColor = System.Drawing.Color.Black;
			this.ucSetTools.DEV = "";
			this.ucSetTools.ErrorColor = System.Drawing.Color.Red;
			this.ucSetTools.GENy = "";
			this.ucSetTools.Location = new System.Drawing.Point(3, 199);
			this.ucSetTools.Lock = false;
			this.ucSetTools.MinHeight = 36;
			this.ucSetTools.Name = "ucSetTools";
			this.ucSetTools.Size = new System.Drawing.Size(534, 36);
			this.ucSetTools.StepLongId = "Tools";
			this.ucSetTools.StepShortId = 5;
			this.ucSetTools.TabIndex = 5;
			this.ucSetTools.ElapseRequest += new ElapseRequestHandler(this.ucSet_ElapseRequest);
			this.ucSetTools.CollapseRequest += new ElapseRequestHandler(this.ucSet_CollapseRequest);
			// 
			// ucSetSeparator6
			// 
			this.ucSetSeparator6.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.ucSetSeparator6.Location = new System.Drawing.Point(3, 241);
			this.ucSetSeparator6.Name = "ucSetSeparator6";
			this.ucSetSeparator6.Size = new System.Drawing.Size(534, 1);
			this.ucSetSeparator6.TabIndex = 14;
			// 
			// ucSetDvWs
			// 
			this.ucSetDvWs.BackColor = System.Drawing.SystemColors.Control;
			this.ucSetDvWs.CreateNew = true;
			this.ucSetDvWs.DefaultColor = System.Drawing.Color.Black;
			this.ucSetDvWs.ErrorColor = System.Drawing.Color.Red;
			this.ucSetDvWs.Location = new System.Drawing.Point(3, 248);
			this.ucSetDvWs.Lock = false;
			this.ucSetDvWs.MinHeight = 36;
			this.ucSetDvWs.Name = "ucSetDvWs";
			this.ucSetDvWs.Path = "";
			this.ucSetDvWs.Size = new System.Drawing.Size(534, 36);
			this.ucSetDvWs.StepLongId = "DaVinci Developer Workspace";
			this.ucSetDvWs.StepShortId = 6;
			this.ucSetDvWs.TabIndex = 6;
			this.ucSetDvWs.UserModified = false;
			this.ucSetDvWs.ElapseRequest += new ElapseRequestHandler(this.ucSet_ElapseRequest);
			this.ucSetDvWs.CollapseRequest += new ElapseRequestHandler(this.ucSet_CollapseRequest);
			// 
			// ucSetSeparator7
			// 
			this.ucSetSeparator7.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.ucSetSeparator7.Location = new System.Drawing.Point(3, 290);
			this.ucSetSeparator7.Name = "ucSetSeparator7";
			this.ucSetSeparator7.Size = new System.Drawing.Size(534, 1);
			this.ucSetSeparator7.TabIndex = 15;
			// 
			// ucSetInputFiles
			// 
			this.ucSetInputFiles.BackColor = System.Drawing.SystemColors.Control;
			this.ucSetInputFiles.CreateNewDefFile = false;
			this.ucSetInputFiles.CreateNewImcDefFile = false;
			this.ucSetInputFiles.DefaultColor = System.Drawing.Color.Black;
			this.ucSetInputFiles.DefNewMecu = null;
			this.ucSetInputFiles.EcuExs = new string[0];
			this.ucSetInputFiles.ErrorColor = System.Drawing.Color.Red;
			this.ucSetInputFiles.Location = new System.Drawing.Point(3, 297);
			this.ucSetInputFiles.Lock = false;
			this.ucSetInputFiles.MasterFile = null;
			this.ucSetInputFiles.Mecu = "";
			this.ucSetInputFiles.MinHeight = 36;
			this.ucSetInputFiles.Name = "ucSetInputFiles";
			this.ucSetInputFiles.Size = new System.Drawing.Size(534, 36);
			this.ucSetInputFiles.StepLongId = "Input Files";
			this.ucSetInputFiles.StepShortId = 7;
			this.ucSetInputFiles.SysDesc = new string[0];
			this.ucSetInputFiles.TabIndex = 7;
			this.ucSetInputFiles.ElapseRequest += new ElapseRequestHandler(this.ucSet_ElapseRequest);
			this.ucSetInputFiles.CollapseRequest += new ElapseRequestHandler(this.ucSet_CollapseRequest);
			// 
			// ucSetSeparator8
			// 
			this.ucSetSeparator8.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.ucSetSeparator8.Location = new System.Drawing.Point(3, 339);
			this.ucSetSeparator8.Name = "ucSetSeparator8";
			this.ucSetSeparator8.Size = new System.Drawing.Size(534, 1);
			this.ucSetSeparator8.TabIndex = 16;
			// 
			// ucSetStartmenu
			// 
			this.ucSetStartmenu.BackColor = System.Drawing.SystemColors.Control;
			this.ucSetStartmenu.CreateEntries = false;
			this.ucSetStartmenu.DefaultColor = System.Drawing.Color.Black;
			this.ucSetStartmenu.ErrorColor = System.Drawing.Color.Red;
			this.ucSetStartmenu.Location = new System.Drawing.Point(3, 346);
			this.ucSetStartmenu.Lock = false;
			this.ucSetStartmenu.MinHeight = 36;
			this.ucSetStartmenu.Name = "ucSetStartmenu";
			this.ucSetStartmenu.OpMode = OperationMode.Create;
			this.ucSetStartmenu.Size = new System.Drawing.Size(534, 36);
			this.ucSetStartmenu.StepLongId = "Miscellaneous";
			this.ucSetStartmenu.StepShortId = 8;
			this.ucSetStartmenu.TabIndex = 8;
			this.ucSetStartmenu.ElapseRequest += new ElapseRequestHandler(this.ucSet_ElapseRequest);
			this.ucSetStartmenu.CollapseRequest += new ElapseRequestHandler(this.ucSet_CollapseRequest);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(483, 441);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btn_Click);
			// 
			// btnApply
			// 
			this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnApply.BackColor = System.Drawing.SystemColors.Control;
			this.btnApply.Location = new System.Drawing.Point(402, 441);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(75, 23);
			this.btnApply.TabIndex = 2;
			this.btnApply.Text = "Apply";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.btn_Click);
			// 
			// lblVersion
			// 
			this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblVersion.AutoSize = true;
			this.lblVersion.Location = new System.Drawing.Point(483, 4);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(0, 13);
			this.lblVersion.TabIndex = 3;
			// 
			// btnInfo
			// 
			this.btnInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnInfo.FlatAppearance.BorderSize = 0;
			this.btnInfo.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnInfo.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnInfo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnInfo.ImageKey = "INFO.png";
			this.btnInfo.ImageList = this.imgLst;
			this.btnInfo.Location = new System.Drawing.Point(12, 426);
			this.btnInfo.Name = "btnInfo";
			this.btnInfo.Size = new System.Drawing.Size(28, 28);
			this.btnInfo.TabIndex = 4;
			this.btnInfo.UseVisualStyleBackColor = true;
			// 
			// imgLst
			// 
			this.imgLst.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLst.ImageStream")));
			this.imgLst.TransparentColor = System.Drawing.Color.Black;
			this.imgLst.Images.SetKeyName(0, "INFO.png");
			// 
			// lblInfo
			// 
			this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblInfo.AutoSize = true;
			this.lblInfo.Location = new System.Drawing.Point(46, 426);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(292, 39);
			this.lblInfo.TabIndex = 5;
			this.lblInfo.Text = "When the mouse cursor hovers over a label a corresponding\r\ntool tip is shown.\r\nThis applies to incorrect settings too.";
			// 
			// FrmPrjSettings
			// 
			this.AcceptButton = this.btnApply;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(570, 476);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.btnInfo);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.btnApply);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.flowLayer);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(578, 510);
			this.Name = "FrmPrjSettings";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "DaVinci Project Assistant";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmPrjSettings_FormClosing);
			this.Shown += new System.EventHandler(this.FrmPrjSettings_Shown);
			this.Resize += new System.EventHandler(this.FrmPrjSettings_Resize);
			this.flowLayer.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.FlowLayoutPanel flowLayer;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnApply;
		private DVProjectAssistant.SettingsPanels.UcSetGeneral ucSetGeneral;
		private DVProjectAssistant.SettingsPanels.UcSetSIP ucSetSIP;
		private DVProjectAssistant.SettingsPanels.UcSetOutput ucSetOutput;
		private DVProjectAssistant.SettingsPanels.UcSetTools ucSetTools;
		private DVProjectAssistant.SettingsPanels.UcSetDvWs ucSetDvWs;
		private DVProjectAssistant.SettingsPanels.UcSetInputFiles ucSetInputFiles;
		private DVProjectAssistant.SettingsPanels.UcSetStartmenu ucSetStartmenu;
		private System.Windows.Forms.Label lblVersion;
		private DVProjectAssistant.SettingsPanels.UcSetSeparator ucSetSeparator3;
		private DVProjectAssistant.SettingsPanels.UcSetSeparator ucSetSeparator4;
		private DVProjectAssistant.SettingsPanels.UcSetSeparator ucSetSeparator5;
		private DVProjectAssistant.SettingsPanels.UcSetSeparator ucSetSeparator6;
		private DVProjectAssistant.SettingsPanels.UcSetSeparator ucSetSeparator7;
		private DVProjectAssistant.SettingsPanels.UcSetSeparator ucSetSeparator8;
		private System.Windows.Forms.Button btnInfo;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.ImageList imgLst;
		private DVProjectAssistant.SettingsPanels.UcSetSeparator ucSetSeparator1;
		private DVProjectAssistant.SettingsPanels.UcSetPrjFolder ucSetPrjFolder;
	}
}
