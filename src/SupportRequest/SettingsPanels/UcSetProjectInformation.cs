/*
 * A settings panel of checkboxes that lets the user choose which project information goes into the
 * support zip file, with each box's state exposed through a read-only bool property. The
 * constructor builds the controls, then fixes the panel height and attaches tooltips. The first
 * three boxes start checked and disabled, so their properties always read true. The other five
 * start checked but can be cleared.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using DVProjectAssistant.SettingsPanels;

namespace DVProjectAssistant.SupportRequest.SettingsPanels
{
	public class UcSetProjectInformation : UcSettingsPanel
	{
		#region Controls

		private IContainer components;

		private CheckBox ckbHWInfo;
		private CheckBox ckbToolVersionInfo;
		private CheckBox ckbSIPInfo;
		private CheckBox ckbECUC;

		private CheckBox ckbDvWs;
		private CheckBox ckbInputFiles;
		private CheckBox ckbGenFiles;
		private CheckBox ckbLogs;
		private Label lblDescription;
		private Label lblNote;

		#endregion Controls



		#region general methods

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// method to initialize the controls and (q)labels
		/// </summary>
		private void InitializeComponent()
		{
            this.ckbHWInfo = new System.Windows.Forms.CheckBox();
            this.ckbToolVersionInfo = new System.Windows.Forms.CheckBox();
            this.ckbSIPInfo = new System.Windows.Forms.CheckBox();
            this.ckbECUC = new System.Windows.Forms.CheckBox();
            this.ckbDvWs = new System.Windows.Forms.CheckBox();
            this.ckbInputFiles = new System.Windows.Forms.CheckBox();
            this.ckbGenFiles = new System.Windows.Forms.CheckBox();
            this.ckbLogs = new System.Windows.Forms.CheckBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblNote = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblStepName
            // 
            this.lblStepName.Size = new System.Drawing.Size(145, 17);
            this.lblStepName.Text = "Project Information";
            // 
            // btnStep
            // 
            this.btnStep.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnStep.FlatAppearance.BorderSize = 0;
            this.btnStep.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnStep.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            // 
            // ckbHWInfo
            // 
            this.ckbHWInfo.AutoSize = true;
            this.ckbHWInfo.Checked = true;
            this.ckbHWInfo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbHWInfo.Enabled = false;
            this.ckbHWInfo.Location = new System.Drawing.Point(32, 87);
            this.ckbHWInfo.Name = "ckbHWInfo";
            this.ckbHWInfo.Size = new System.Drawing.Size(61, 17);
            this.ckbHWInfo.TabIndex = 4;
            this.ckbHWInfo.Text = "PC Info";
            this.ckbHWInfo.UseVisualStyleBackColor = true;
            // 
            // ckbToolVersionInfo
            // 
            this.ckbToolVersionInfo.AutoSize = true;
            this.ckbToolVersionInfo.Checked = true;
            this.ckbToolVersionInfo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbToolVersionInfo.Enabled = false;
            this.ckbToolVersionInfo.Location = new System.Drawing.Point(32, 110);
            this.ckbToolVersionInfo.Name = "ckbToolVersionInfo";
            this.ckbToolVersionInfo.Size = new System.Drawing.Size(106, 17);
            this.ckbToolVersionInfo.TabIndex = 5;
            this.ckbToolVersionInfo.Text = "Tool Version Info";
            this.ckbToolVersionInfo.UseVisualStyleBackColor = true;
            // 
            // ckbSIPInfo
            // 
            this.ckbSIPInfo.AutoSize = true;
            this.ckbSIPInfo.Checked = true;
            this.ckbSIPInfo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbSIPInfo.Enabled = false;
            this.ckbSIPInfo.Location = new System.Drawing.Point(32, 133);
            this.ckbSIPInfo.Name = "ckbSIPInfo";
            this.ckbSIPInfo.Size = new System.Drawing.Size(64, 17);
            this.ckbSIPInfo.TabIndex = 6;
            this.ckbSIPInfo.Text = "SIP Info";
            this.ckbSIPInfo.UseVisualStyleBackColor = true;
            // 
            // ckbECUC
            // 
            this.ckbECUC.AutoSize = true;
            this.ckbECUC.Checked = true;
            this.ckbECUC.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbECUC.Location = new System.Drawing.Point(32, 156);
            this.ckbECUC.Name = "ckbECUC";
            this.ckbECUC.Size = new System.Drawing.Size(137, 17);
            this.ckbECUC.TabIndex = 7;
            this.ckbECUC.Text = "ECU Configuration Files";
            this.ckbECUC.UseVisualStyleBackColor = true;
            // 
            // ckbDvWs
            // 
            this.ckbDvWs.AutoSize = true;
            this.ckbDvWs.Checked = true;
            this.ckbDvWs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbDvWs.Location = new System.Drawing.Point(222, 87);
            this.ckbDvWs.Name = "ckbDvWs";
            this.ckbDvWs.Size = new System.Drawing.Size(121, 17);
            this.ckbDvWs.TabIndex = 8;
            this.ckbDvWs.Text = "DaVinci Workspace";
            this.ckbDvWs.UseVisualStyleBackColor = true;
            // 
            // ckbInputFiles
            // 
            this.ckbInputFiles.AutoSize = true;
            this.ckbInputFiles.Checked = true;
            this.ckbInputFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbInputFiles.Location = new System.Drawing.Point(222, 110);
            this.ckbInputFiles.Name = "ckbInputFiles";
            this.ckbInputFiles.Size = new System.Drawing.Size(110, 17);
            this.ckbInputFiles.TabIndex = 9;
            this.ckbInputFiles.Text = "Project Input Files";
            this.ckbInputFiles.UseVisualStyleBackColor = true;
            // 
            // ckbGenFiles
            // 
            this.ckbGenFiles.AutoSize = true;
            this.ckbGenFiles.Checked = true;
            this.ckbGenFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbGenFiles.Location = new System.Drawing.Point(222, 133);
            this.ckbGenFiles.Name = "ckbGenFiles";
            this.ckbGenFiles.Size = new System.Drawing.Size(100, 17);
            this.ckbGenFiles.TabIndex = 10;
            this.ckbGenFiles.Text = "Generated Files";
            this.ckbGenFiles.UseVisualStyleBackColor = true;
            // 
            // ckbLogs
            // 
            this.ckbLogs.AutoSize = true;
            this.ckbLogs.Checked = true;
            this.ckbLogs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbLogs.Location = new System.Drawing.Point(222, 156);
            this.ckbLogs.Name = "ckbLogs";
            this.ckbLogs.Size = new System.Drawing.Size(68, 17);
            this.ckbLogs.TabIndex = 11;
            this.ckbLogs.Text = "Log Files";
            this.ckbLogs.UseVisualStyleBackColor = true;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(29, 42);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(269, 13);
            this.lblDescription.TabIndex = 14;
            this.lblDescription.Text = "Select the project information to be added to the zip-file.";
            // 
            // lblNote
            // 
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(29, 62);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(452, 13);
            this.lblNote.TabIndex = 15;
            this.lblNote.Text = "Note: Fabrikam can give you the best support if you send all project information me" +
    "ntioned below.";
            // 
            // UcSetProjectInformation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.ckbLogs);
            this.Controls.Add(this.ckbGenFiles);
            this.Controls.Add(this.ckbInputFiles);
            this.Controls.Add(this.ckbDvWs);
            this.Controls.Add(this.ckbECUC);
            this.Controls.Add(this.ckbSIPInfo);
            this.Controls.Add(this.ckbToolVersionInfo);
            this.Controls.Add(this.ckbHWInfo);
            this.Name = "UcSetProjectInformation";
            this.Size = new System.Drawing.Size(534, 186);
            StepLongId = "Project Information";
            this.Controls.SetChildIndex(this.ckbHWInfo, 0);
            this.Controls.SetChildIndex(this.lblStepName, 0);
            this.Controls.SetChildIndex(this.btnStep, 0);
            this.Controls.SetChildIndex(this.ckbToolVersionInfo, 0);
            this.Controls.SetChildIndex(this.ckbSIPInfo, 0);
            this.Controls.SetChildIndex(this.ckbECUC, 0);
            this.Controls.SetChildIndex(this.ckbDvWs, 0);
            this.Controls.SetChildIndex(this.ckbInputFiles, 0);
            this.Controls.SetChildIndex(this.ckbGenFiles, 0);
            this.Controls.SetChildIndex(this.ckbLogs, 0);
            this.Controls.SetChildIndex(this.lblDescription, 0);
            this.Controls.SetChildIndex(this.lblNote, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

        public UcSetProjectInformation()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because SetSizes and ResetToolTips use the
			// checkboxes it creates.
			Initialize();
		}

		private void Initialize()
		{
			SetSizes();
            ResetToolTips();
		}


		#endregion general methods


		#region public properties

		/// <summary>
		/// Each property reads the checkbox at call time, so it reflects the user's latest choice.
		/// </summary>
		public bool HardwareInfo { get { return ckbHWInfo.Checked; } }
		public bool ToolVersionInfo { get { return ckbToolVersionInfo.Checked; } }
		public bool SIPInfo { get { return ckbSIPInfo.Checked; } }
		public bool ECUCFiles { get { return ckbECUC.Checked; } }
		public bool DaVinciWorkspace { get { return ckbDvWs.Checked; } }
		public bool ProjectInputFiles { get { return ckbInputFiles.Checked; } }
		public bool GeneratedFiles { get { return ckbGenFiles.Checked; } }
		public bool LogFiles { get { return ckbLogs.Checked; } }

		#endregion public properties


		#region layout

		private void SetSizes()
		{
            // The bottom edge of the lowest checkbox sets the height: designer values Y 156 plus
            // height 17 give 173.
            MaxHeight = ckbLogs.Location.Y + ckbLogs.Height;
		}

        public override void SetFirstEditable()
        {
            // ckbECUC is the first enabled box, since the three above it cannot take focus.
            ckbECUC.Focus();
        }

		#endregion layout

		private void ResetToolTips()
		{
            ToolTip.SetToolTip(ckbHWInfo, ToolTips.TTIP_PI_HW_INFO);
            ToolTip.SetToolTip(ckbToolVersionInfo, ToolTips.TTIP_PI_TOOL_INFO);
            ToolTip.SetToolTip(ckbSIPInfo, ToolTips.TTIP_PI_SIP_INFO);
            ToolTip.SetToolTip(ckbECUC, ToolTips.TTIP_PI_ECUC_INFO);

            ToolTip.SetToolTip(ckbDvWs, ToolTips.TTIP_PI_DVWS);
            ToolTip.SetToolTip(ckbInputFiles, ToolTips.TTIP_PI_INPUT);
            ToolTip.SetToolTip(ckbGenFiles, ToolTips.TTIP_PI_GENDATA);
            ToolTip.SetToolTip(ckbLogs, ToolTips.TTIP_PI_LOGS);
		}
	}
}
