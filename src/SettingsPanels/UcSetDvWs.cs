using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Misc;
using DVProjectAssistant.Properties;

namespace DVProjectAssistant.SettingsPanels
{
	/// <summary>
	/// Settings panel step for the DaVinci Developer Workspace.
	/// This is used in order to build up the DaVinci Developer Workspace section.
	/// </summary>
	public class UcSetDvWs : UcSettingsPanel
	{
		enum Section
		{
			All, Add, New, Path, NoWorkspace
		}

		#region Fields
		private bool mUserModified;

		// Workspace
		private bool mCreateNew;
		private bool mLockCreateNew;
		private bool mWorkspaceLocked;
		private bool mDvWsExists;
		#endregion

		#region constructor
		/// <summary>
		/// Initializes a new instance of the UcSetDvWs and set the proper sizes of SavePanel.
		/// </summary>
		public UcSetDvWs()
		{
			InitializeComponent();

			// Workspace
			mUserModified = false;
			mCreateNew = false;
			mLockCreateNew = false;
			mWorkspaceLocked = false;
			mDvWsExists = false;

			ResetToolTips();			
			SetSizes();

			ElapseRequest += new ElapseRequestHandler(UcSetDvWs_ElapseRequest);
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets or sets the new workspace path and notifies any changes.
		/// </summary>
		/// <value>The value of the newly created DaVinci Developer workspace.</value>
		public string Path
		{
			get
			{
				// In Edit and Update the Add controls are hidden by LockWorkspace and the path is
				// shown in txtNew, so txtNew is read there even though radNew is not checked.
				if (radNew.Checked || OpMode == OperationMode.Edit || OpMode == OperationMode.Update)
					return txtNew.Text;
				else
					return txtAdd.Text;
			}
			set
			{
				// Update without an existing workspace, and Update_FlexRayFBL, always clear the
				// path, so a value passed in never shows up as a workspace to update.
				if ((OpMode == OperationMode.Update && !mDvWsExists) || (OpMode == OperationMode.Update_FlexRayFBL))
				{
					txtNew.Text = string.Empty;
				}
				else
				{
					txtNew.Text = value;
				}
				
				// In Edit the layout depends on whether Path is empty (locked view or "no
				// workspace" view), so the mode is applied again after every assignment.
				if (OpMode == OperationMode.Edit)
					SetOperationMode(OpMode);
			}
		}

		/// <summary>
		/// Gets or sets whether user modified step values (if step is empty but mandatory).
		/// </summary>
		/// <value>Information whether user modified step values (if step is empty but mandatory).</value>
		public bool UserModified
		{
			get { return mUserModified; }
			set { mUserModified = value; }
		}

		/// <summary>
		/// Gets or sets create new workspace and notifies any changes.
		/// </summary>
		/// <value>Value regarding if the workspace has to be created or updated.</value>
		public bool CreateNew
		{
			get { return mCreateNew; }
			set
			{
				// Once LockWorkspace has set mLockCreateNew, later assignments are ignored. The
				// event is raised only on a real change, so assigning the same value twice
				// notifies once.
				if (value != mCreateNew && !mLockCreateNew)
				{
					mCreateNew = value;
					OnCreateNewChanged(new SettingChangedEventArgs<bool>(mCreateNew));
				}
			}
		}
		#endregion

		#region events
		/// <summary>
		/// Occurs when DaVinci Developer workspace path has been changed.
		/// </summary>
		public event StringSettingChangedHandler NewChanged;

		/// <summary>
		/// Occurs when DaVinci Developer workspace to add is changed.
		/// </summary>
		public event StringSettingChangedHandler AddChanged;

		/// <summary>
		/// Occurs when the creation state of the workspace is changed.
		/// </summary>
		public event BoolSettingChangedHandler CreateNewChanged;

		/// <summary>
		/// Occurs when a workspace is created.
		/// </summary>
		public event BoolSettingChangedHandler CreateDvWsChanged;

		/// <summary>
		/// Notifies that the workspace path has changed.
		/// </summary>
		/// <param name="e">The SettingChangedEventArgs&lt;string&gt; instance containing the event data.</param>
		protected virtual void OnNewChanged(SettingChangedEventArgs<string> e)
		{
			var handler = NewChanged;
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Notifies that the workspace to add has changed.
		/// </summary>
		/// <param name="e">The SettingChangedEventArgs&lt;string&gt; instance containing the event data.</param>
		protected virtual void OnAddChanged(SettingChangedEventArgs<string> e)
		{
			var handler = AddChanged;
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Notifies that the creation of the workspace changed.
		/// </summary>
		/// <param name="e">The SettingChangedEventArgs&lt;bool&gt; instance containing the event data.</param>
		protected virtual void OnCreateNewChanged(SettingChangedEventArgs<bool> e)
		{
			var handler = CreateNewChanged;
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Notifies that the creation of the workspace changed.
		/// </summary>
		/// <param name="e">The SettingChangedEventArgs&lt;bool&gt; instance containing the event data.</param>
		protected virtual void OnCreateDvWsChanged(SettingChangedEventArgs<bool> e)
		{
			var handler = CreateDvWsChanged;
			if (handler != null) handler(this, e);
		}
		#endregion

		#region methods

		private void SetSizes()
		{
			// Modes not listed keep their previous MaxHeight. In the constructor this runs with
			// the base class's initial OpMode.
			if (OpMode == OperationMode.Create)
				this.MaxHeight = btnOpenAdd.Location.Y + btnOpenAdd.Height;
			else if (OpMode == OperationMode.Edit)
				this.MaxHeight = grpWorkspaceFormat.Location.Y + grpWorkspaceFormat.Height;
			else if (OpMode == OperationMode.Update || 
				OpMode == OperationMode.CreateOutOfExisting || 
				OpMode == OperationMode.CreateOutOfExisting_FlexRayFBL)
				this.MaxHeight = txtNew.Location.Y + txtNew.Height;
		}

		/// <summary>
		/// Enables or disables the controls of the "New" section.
		/// </summary>
		/// <param name="value">The value to be assigned to the Enabled property.</param>
		private void EnableNewSection(bool value)
		{
			txtNew.Enabled = value;
			btnOpenNew.Enabled = value;
		}

		/// <summary>
		/// Enables or disables the controls of the "Add" section.
		/// </summary>
		/// <param name="value">The value to be assigned to the Enabled property.</param>
		private void EnableAddSection(bool value)
		{
			txtAdd.Enabled = value;
			btnOpenAdd.Enabled = value;
		}

		/// <summary>
		/// Support to mark sections with red colors in case of error.
		/// </summary>
		/// <param name="value">The value of the error mark.</param>
		/// <param name="sec">The section to be marked.</param>
		private void MarkWithError(bool value, Section sec)
		{
			Color c;
			
			if (value)
				c = ErrorColor;
			else
				c = DefaultColor;

			// The long id colour follows every mark, whatever section is given.
			SetLongIdColor(c);

			switch (sec)
			{
				case Section.All:
					radAdd.ForeColor = c;
					radNew.ForeColor = c;
					lblUpdatePath.ForeColor = c;
					break;
				case Section.Add:
					radAdd.ForeColor = c;
					break;
				case Section.New:
					radNew.ForeColor = c;
					break;
				case Section.Path:
					lblUpdatePath.ForeColor = c;
					break;
				case Section.NoWorkspace:
					radNoDvWs.ForeColor = c;
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Locks the workspace for UPDATE and EDIT functions and displays information accordingly.
		/// </summary>
		private void LockWorkspace()
		{
			radNew.Visible = false;

			lblUpdatePath.Visible = true;

			txtNew.Location = new Point(69, 44);
			txtNew.Size = new Size(426, 20);
			txtNew.ReadOnly = true;

			radAdd.Visible = false;
			txtAdd.Visible = false;

			btnOpenNew.Location = new Point(501, 42);
			btnOpenAdd.Visible = false;

			// mCreateNew is set directly, before the lock flag, so this change raises no
			// CreateNewChanged event. Setting the flag first would make CreateNew ignore the
			// change.
			mCreateNew = false;
			mLockCreateNew = true;

			btnOpenNew.Enabled = false;

			grpWorkspaceFormat.Location = new Point(69, 70);

			radNoDvWs.Visible = false;

			CheckSaveAsWorkspaceFormat();
		}

		/// <summary>
		/// Re-sets all tool-tips texts in case of changed operation mode
		/// </summary>
		private void ResetToolTips()
		{
			ToolTip.SetToolTip(radNew, Resources.TTIP_DVWS_NEW);
			ToolTip.SetToolTip(radAdd, Resources.TTIP_DVWS_ADD);
			ToolTip.SetToolTip(radNoDvWs, Resources.TTIP_DVWS_NO_DVWS);

			ToolTip.SetToolTip(btnStep, Resources.TTIP_DVWS);
			ToolTip.SetToolTip(lblStepName, Resources.TTIP_DVWS);

			ToolTip.SetToolTip(radDCF, Resources.TTIP_DVWS_DCF);
			ToolTip.SetToolTip(radDEV, Resources.TTIP_DVWS_DEV_P1 + Environment.NewLine + Resources.TTIP_DVWS_DEV_P2 + Environment.NewLine + Resources.TTIP_DVWS_DEV_P3 + Environment.NewLine + Resources.TTIP_DVWS_DEV_P4 + Environment.NewLine + Resources.TTIP_DVWS_DEV_P5);

			ToolTip.SetToolTip(txtAdd, Resources.TTIP_DVWS_PATH);
			ToolTip.SetToolTip(txtNew, Resources.TTIP_DVWS_PATH);			
		}

		private void CheckSaveAsWorkspaceFormat()
		{
			// Save as and "normal" save doesn't work in EDIT and UPDATE mode
			if (OpMode == OperationMode.Create)
			{
				grpWorkspaceFormat.Enabled = true;
			}
			else
			{
				// In Edit with save-as support, the format group is enabled only when the resolved
				// workspace file exists. If it does not exist, the previous Enabled state is left
				// unchanged.
				if (ToolDvDevAccess.Instance.IsInstanceAvailable && ToolDvDevAccess.Instance.SupportsSaveAs && OpMode == OperationMode.Edit)
				{
					if (!string.IsNullOrEmpty(txtNew.Text) && File.Exists(Helper.ResolvePath(txtNew.Text)))
						grpWorkspaceFormat.Enabled = true;
				}
				else
				{
					grpWorkspaceFormat.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Method to check if DCF Workspaces can be created with the instance of DaVinci Developer used.
		/// </summary>
		public void CheckDCFWorkspace()
		{
			if (grpWorkspaceFormat.Enabled && !mWorkspaceLocked && radNew.Checked)
			{
				// When the tool instance cannot create DCF workspaces, DEV is forced before DCF is
				// disabled, so the format can never stay on a choice that is no longer offered.
				if (ToolDvDevAccess.Instance.IsInstanceAvailable && (!ToolDvDevAccess.Instance.SupportsDCFWorkspace))
				{
					radDEV.Checked = true;
					radDCF.Enabled = false;
				}
				else
				{
					radDCF.Enabled = true;
				}
			}
		}

		private void PrepareUpdateWorkspaceOnExisting()
		{
			if (OpMode == OperationMode.CreateOutOfExisting || OpMode == OperationMode.CreateOutOfExisting_FlexRayFBL)
			{
				radNew.Enabled = false;
				radAdd.Checked = true;
				
				// In these modes the workspace typed into txtNew is reported as the workspace to
				// add, and a workspace is always requested.
				OnAddChanged(new SettingChangedEventArgs<string>(txtNew.Text));
				OnCreateDvWsChanged(new SettingChangedEventArgs<bool>(true));
			}
			else
			{
				// radNew is checked by default, and CheckedChanged fires only on a real change, so
				// the handler is called directly to set up the enabled states.
				radNew.Checked = true;
				
				// make sure the enabled states are correct
				rad_CheckedChanged(null, null);
				
				radNoDvWs.Visible = true;
				radNew.Visible = true;
				lblUpdatePath.Visible = false;
				txtNew.ReadOnly = false;
				radAdd.Visible = true;
				txtAdd.Visible = true;
				btnOpenAdd.Visible = true;
				// Assigned directly so no CreateNewChanged event is raised while mLockCreateNew is
				// still set from a previous lock.
				mCreateNew = true;
				mLockCreateNew = false;
				btnOpenNew.Enabled = true;

				CheckSaveAsWorkspaceFormat();

				// Called last, after the visibility changes, because the height for the current
				// mode is measured from control positions.
				SetSizes();
			}
		}
		#endregion


		#region methods

		/// <summary>
		/// Indicates to the dialog that the DaVinci Developer has already an existing workspace at this path 
		/// and if the workspace exists it must not be overwritten.
		/// </summary>
		/// <param name="value">The value whether or not the workspace exists already.</param>
		internal void DvWsExists(bool value)
		{
			mDvWsExists = value;
			// The Path setter and DoCheck both read mDvWsExists, so the mode is applied again for
			// the new flag to take effect.
			this.SetOperationMode(OpMode);
		}

		public void CheckDvManager()
		{
			// With no tool instance the step is locked and "no workspace" is chosen. UserModified
			// is set so the empty step does not block the wizard.
			if (!ToolDvDevAccess.Instance.IsInstanceAvailable)
			{
				Lock = true;
				UserModified = true;
				
				this.radNoDvWs.Checked = true;
			}
			else
				Lock = false;
		}

		internal void SetLastEntryDvWs(string path)
		{
			if (!string.IsNullOrEmpty(path))
			{
				// An existing file is offered as a workspace to add. Any other non-empty path is
				// offered as a workspace to create. Null or empty leaves both boxes unchanged.
				if (File.Exists(path))
				{
					this.radAdd.Checked = true;
					this.txtAdd.Text = path;
				}
				else
				{
					this.radNew.Checked = true;
					this.txtNew.Text = path;
				}
			}
		}
		#endregion

		#region eventhandling
		/// <summary>
		/// Handles the workspace path TextChanged event. Fires the NewChanged or AddChanged event
		/// with the new value.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
		private void txt_TextChanged(object sender, EventArgs e)
		{
			if (sender.Equals(txtNew))
			{
				// Text set in code before the step has elapsed does not count as a user change.
				if (IsElapsed)
					UserModified = true;

				// GetExtension throws on invalid path characters. The catch keeps typing such text
				// from failing and still lets the change be reported below.
				try
				{
					if (!string.IsNullOrEmpty(txtNew.Text))
					{
						// handle format field only if valid extension is entered
						// no changes for empty strings, unreliable input to be handled as user input

						string ext = System.IO.Path.GetExtension(txtNew.Text);

						// The extension is compared in lower case, so "WS.DEV" selects the DEV
						// format as well.
						if (ext.ToLower().Equals(".dcf"))
							radDCF.Checked = true;
						else if (ext.ToLower().Equals(".dev"))
							radDEV.Checked = true;
					}
				}
				catch { }

				OnNewChanged(new SettingChangedEventArgs<string>(txtNew.Text));
			}
			else if (sender.Equals(txtAdd))
			{
				try
				{
					if (!string.IsNullOrEmpty(txtAdd.Text))
					{
						// handle format field only if valid extension is entered
						// no changes for empty strings, unreliable input to be handled as user input

						string ext = System.IO.Path.GetExtension(txtAdd.Text);
						if (ext.ToLower().Equals(".dcf"))
							radDCF.Checked = true;
						else if (ext.ToLower().Equals(".dev"))
							radDEV.Checked = true;
					}
				}
				catch { }
				
				OnAddChanged(new SettingChangedEventArgs<string>(txtAdd.Text));
			}
		}

		private void rad_CheckedChanged(object sender, EventArgs e)
		{
			if (radNew.Checked)
			{
				EnableNewSection(true);
				EnableAddSection(false);

				OnNewChanged(new SettingChangedEventArgs<string>(txtNew.Text));
				OnCreateDvWsChanged(new SettingChangedEventArgs<bool>(true));
				this.CreateNew = true;

				CheckSaveAsWorkspaceFormat();
				CheckDCFWorkspace();
			}
			else if (radAdd.Checked)
			{
				EnableNewSection(false);
				EnableAddSection(true);

				OnAddChanged(new SettingChangedEventArgs<string>(txtAdd.Text));
				OnCreateDvWsChanged(new SettingChangedEventArgs<bool>(true));
				this.CreateNew = false;

				CheckSaveAsWorkspaceFormat();
				CheckDCFWorkspace();
			}
			else if (radNoDvWs.Checked)
			{
				EnableNewSection(false);
				EnableAddSection(false);

				OnCreateDvWsChanged(new SettingChangedEventArgs<bool>(false));

				CheckSaveAsWorkspaceFormat();
				CheckDCFWorkspace();
			}
		}

		/// <summary>
		/// This handler runs for both format radios, once for the one unchecked and once for the
		/// one checked. The extension test stops the rewrite once the file already ends in the
		/// checked format, which also ends the loop with txt_TextChanged, since that handler sets
		/// these radios.
		/// </summary>
		private void rad_WSCheckedChanged(object sender, EventArgs e)
		{
			// make sure the file extension is set accordingly
			// file name might have been typed in but if there is no path part in the name, 
			// the path property won't return any value
			// when evaluating the Path field, we have to use the textbox content and NOT the Path property
			// unless OpMode is Edit or Update

			// set extension if user selected the workspace format radio buttons
			if (txtNew != null && !String.IsNullOrEmpty(txtNew.Text))
			{
				// Example: with DCF checked, "C:\ws\proj.dev" becomes "C:\ws\proj.dcf", and a bare
				// "proj" becomes "proj.dcf".
				string ext = System.IO.Path.GetExtension(txtNew.Text);

				// if the path is not NULL, neither empty...
				if (radDCF.Checked && !ext.ToLower().Equals(".dcf"))
				{
					string path = System.IO.Path.GetDirectoryName(txtNew.Text);
					string file = System.IO.Path.GetFileNameWithoutExtension(txtNew.Text);
					txtNew.Text = System.IO.Path.Combine(path, file + ".dcf");
				}
				else if (radDEV.Checked && !ext.ToLower().Equals(".dev"))
				{
					string path = System.IO.Path.GetDirectoryName(txtNew.Text);
					string file = System.IO.Path.GetFileNameWithoutExtension(txtNew.Text);
					txtNew.Text = System.IO.Path.Combine(path, file + ".dev");
				}
			}
		}

		private void txt_Enter(object sender, EventArgs e)
		{
			mUserModified = true;
		}

		private void btn_Click(object sender, EventArgs e)
		{
			if (sender.Equals(btnOpenNew))
			{
				// different file filter in case DVWS is being created out of a existing description
				// otherwise there will be no FBL creation step
				// thus the DVWS must provide a permanent connector for possible link edits
				// and therefore provides the connection to FBL core
				if (OpMode == OperationMode.CreateOutOfExisting)
				{
					OpenFileDialog dlg = new OpenFileDialog();
					dlg.Filter = Properties.Resources.DLG_FILTER_DEV;
					if (!string.IsNullOrEmpty(txtNew.Text))
						dlg.FileName = this.txtNew.Text;
					
					if (dlg.ShowDialog() == DialogResult.OK)
					{
						this.txtNew.Text = dlg.FileName;
					}
				}
				else
				{
					// The folder dialog returns only a directory, so a file name already typed is
					// kept and added back. Example: "D:\a\ws.dev" with folder "E:\b" chosen gives
					// "E:\b\ws.dev".
					FolderBrowserDialog dlg = new FolderBrowserDialog();

					// save valid file name as part of proceeding
					string filename = null;
					if (!string.IsNullOrEmpty(txtNew.Text))
					{
						dlg.SelectedPath = txtNew.Text;
						if (!string.IsNullOrEmpty(System.IO.Path.GetExtension(txtNew.Text)))
							filename = System.IO.Path.GetFileName(txtNew.Text);
					}

					if (dlg.ShowDialog() == DialogResult.OK)
					{
						this.txtNew.Text = string.IsNullOrEmpty(filename) ? dlg.SelectedPath : System.IO.Path.Combine(dlg.SelectedPath, filename);
						CreateNew = true;
					}
				}
			}
			else if (sender.Equals(btnOpenAdd))
			{
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = Properties.Resources.DLG_FILTER_DEV;
				if (!string.IsNullOrEmpty(txtAdd.Text))
					dlg.FileName = this.txtAdd.Text;

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					this.txtAdd.Text = dlg.FileName;
				}
			}
		}

		private void UcSetDvWs_Load(object sender, EventArgs e)
		{
			// Runs on Load, so CreateNewChanged is raised once the control is shown, unless a lock
			// has already fixed the value.
			CreateNew = true;
		}

		private void UcSetDvWs_ElapseRequest(object sender, EventArgs e)
		{
			CheckDvManager();
		}

		private void ctxMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The action applies to the box of the selected choice, whichever box the menu was
			// opened on. If conversion fails, the text stays as it was.
			if (radAdd.Checked && !String.IsNullOrEmpty(txtAdd.Text))
			{
				if (e.ClickedItem.Equals(ctxItemMakeAbs))
				{
					try
					{
						string buf = Helper.ResolvePath(txtAdd.Text);
						txtAdd.Text = buf;
					}
					catch { }
				}
				else if (e.ClickedItem.Equals(ctxItemMakeRel))
				{
					try
					{
						string buf = Helper.MakePathRelative(txtAdd.Text);
						txtAdd.Text = buf;
					}
					catch { }
				}
			}
			else if (radNew.Checked && !String.IsNullOrEmpty(txtNew.Text))
			{
				if (e.ClickedItem.Equals(ctxItemMakeAbs))
				{
					try
					{
						string buf = Helper.ResolvePath(txtNew.Text);
						txtNew.Text = buf;
					}
					catch { }
				}
				else if (e.ClickedItem.Equals(ctxItemMakeRel))
				{
					try
					{
						string buf = Helper.MakePathRelative(txtNew.Text);
						txtNew.Text = buf;
					}
					catch { }
				}
			}
		}

		#region Drag&Drop
		private void txtAdd_DragEnter(object sender, DragEventArgs e)
		{
			DirectoryInfo pathInfo = Helper.GetPathOutOfDragEventArgs(e);
			if (pathInfo != null)
			{
				// set Effect to Copy in case of a valid workspace file
				try
				{
					string ext = System.IO.Path.GetExtension(pathInfo.FullName);
					// Effect is left unchanged for other extensions, so only .dev and .dcf files
					// can be dropped.
					if (ext != null)
					{
						if (ext.ToLower().Equals(".dev") || ext.ToLower().Equals(".dcf"))
							e.Effect = DragDropEffects.Copy;
					}
				}
				catch { }
			}
		}

		private void txtAdd_DragDrop(object sender, DragEventArgs e)
		{
			DirectoryInfo pathInfo = Helper.GetPathOutOfDragEventArgs(e);
			if (pathInfo != null && sender.Equals(txtAdd))
				txtAdd.Text = pathInfo.FullName;
		}
		#endregion
		#endregion
	
		#region public methods
		/// <summary>
		/// Locks/unlocks search settings to present the user specific wordings, functionalities
		/// and, thus, options
		/// </summary>
		public override void SetOperationMode(OperationMode mode)
		{
			// The base is applied first because every branch below reads OpMode and may override
			// states the base sets.
			base.SetOperationMode(mode);			
			switch (mode)
			{
				case OperationMode.Create:
					PrepareUpdateWorkspaceOnExisting();

					CheckSaveAsWorkspaceFormat();
					CheckDCFWorkspace();
					break;
				case OperationMode.Edit:
					if (string.IsNullOrEmpty(Path))
					{
						CheckSaveAsWorkspaceFormat();
						CheckDCFWorkspace();

						// The radio is enabled before it is checked, and all three choices are
						// disabled afterwards, so Edit without a workspace ends fixed on "no
						// workspace".
						radNoDvWs.Enabled = true;
						radNoDvWs.Checked = true;

						radAdd.Enabled = false;
						radNew.Enabled = false;
						radNoDvWs.Enabled = false;
						txtAdd.ReadOnly = true;
						txtNew.ReadOnly = true;
						btnOpenAdd.Enabled = false;
						btnOpenNew.Enabled = false;
					}
					else
					{
						LockWorkspace();
						SetSizes();
					}
					break;
				case OperationMode.Update:
					// "No workspace" is checked while hidden, so none of the New/Add handlers stay
					// active behind the locked path view.
					radNoDvWs.Visible = false;
					radNoDvWs.Checked = true;
					LockWorkspace();
					SetSizes();
					break;
				case OperationMode.CreateOutOfExisting:
				case OperationMode.CreateOutOfExisting_FlexRayFBL:
					PrepareUpdateWorkspaceOnExisting();
					break;
				case OperationMode.Edit_FlexRayFBL:
				case OperationMode.Update_FlexRayFBL:
					radNoDvWs.Checked = true;
					radNoDvWs.Enabled = false;
					radAdd.Enabled = false;
					radNew.Enabled = false;
					break;
				case OperationMode.FlexRayFBL:
					radNoDvWs.Checked = true;
					radNoDvWs.Enabled = false;
					radAdd.Enabled = false;
					radNew.Enabled = false;
					break;
				default:
					break;
			}
		}

		public override void SetLockMode(int lockModes)
		{
			base.SetLockMode(lockModes);

			// search setting lock mode
			if ((lockModes & 0x01) == 0x01)
			{
				mWorkspaceLocked = true;

				// step shouldn't be blocking next via overlay in case it is all disabled
				this.UserModified = true;

				LockWorkspace();
			}
		}

		/// <summary>
		/// Locks this instance.
		/// </summary>
		public override void LockSet()
		{
			base.LockSet();
			ToolTip.SetToolTip(ElCol, Resources.TTIP_DVWS_NO_DV);
		}
		#endregion

		#region protected methods
		/// <summary>
		/// Raises the ElapseRequest event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnElapseRequest(EventArgs e)
		{
			// The tool instance is checked before the base raises the event, so Lock and the "no
			// workspace" choice are already set for any handler.
			this.CheckDvManager();
			base.OnElapseRequest(e);
		}

		/// <summary>
		/// Sets this step as the first editable
		/// </summary>
		public override void SetFirstEditable()
		{
			radNoDvWs.Focus();
		}

		public void SetError(string error)
		{
			if (radAdd.Checked)
			{
				SetError(radAdd, error);
				MarkWithError(true, Section.Add);
			}
			else if (radNew.Checked)
			{
				SetError(radNew, error);
				MarkWithError(true, Section.New);
			}
			else if (radNoDvWs.Checked)
			{
				SetError(radNoDvWs, error);
				MarkWithError(true, Section.NoWorkspace);
			}
		}

		/// <summary>
		/// Do check
		/// </summary>
		/// <returns>true if the step settings are valid; otherwise false.</returns>
		protected override bool DoCheck()
		{
			// All marks and tooltips are reset first, so only the error found in this check
			// remains shown.
			MarkWithError(false, Section.All);
			ResetToolTips();

			// Edit, Update and the CreateOutOfExisting modes have their own checks below. The
			// New/Add path rules apply only to the other modes.
			if (OpMode != OperationMode.Edit && OpMode != OperationMode.Update &&
				OpMode != OperationMode.CreateOutOfExisting && OpMode != OperationMode.CreateOutOfExisting_FlexRayFBL)
			{
				if (radAdd.Checked)
				{
					if (string.IsNullOrEmpty(txtAdd.Text))
					{
						SetError(radAdd, Resources.TTIP_ERROR_DVWS_PATH_EMPTY);
						MarkWithError(true, Section.Add);
						return false;
					}

					// check for invalid chars
					char[] invalidPathChars = System.IO.Path.GetInvalidPathChars();
					foreach(char invPathChar in invalidPathChars)
					{
						if (txtAdd.Text.Contains(invPathChar.ToString()))
						{
							SetError(radAdd, Resources.TTIP_ERROR_FOLDER_INVALID_CHAR + " " + invPathChar);
							MarkWithError(true, Section.Add);
							return false;
						}
					}

					if (!String.IsNullOrEmpty(txtAdd.Text) && !System.IO.Path.HasExtension(txtAdd.Text))
					{
						SetError(radAdd, Resources.TTIP_ERROR_DVWS_PATH_NO_VALID_FILE);
						MarkWithError(true, Section.Add);
						return false;
					}

					if (!String.IsNullOrEmpty(txtAdd.Text) && System.IO.Path.HasExtension(txtAdd.Text))
					{
						string ext = System.IO.Path.GetExtension(txtAdd.Text);
						if (!ext.ToLower().Equals(".dev") && !ext.ToLower().Equals(".dcf"))
						{
							SetError(radAdd, Resources.TTIP_ERROR_DVWS_PATH_NO_VALID_FILE);
							MarkWithError(true, Section.Add);
							return false;
						}
					}

					// An existing workspace is checked against the resolved path, so a relative
					// path is tested against the project folder.
					if (!File.Exists(Helper.ResolvePath(txtAdd.Text)))
					{
						SetError(radAdd, Resources.TTIP_ERROR_DVWS_PATH_NOT_EXIST);
						MarkWithError(true, Section.Add);
						return false;
					}
				}

				// A read-only box belongs to a locked workspace whose path is not edited here, so
				// it is not validated.
				if (radNew.Checked && !txtNew.ReadOnly)
				{
					if (string.IsNullOrEmpty(txtNew.Text))
					{
						SetError(radNew, Resources.TTIP_ERROR_DVWS_PATH_EMPTY);
						MarkWithError(true, Section.New);
						return false;
					}

					// check for invalid chars
					char[] invalidPathChars = System.IO.Path.GetInvalidPathChars();
					foreach (char invPathChar in invalidPathChars)
					{
						if (txtNew.Text.Contains(invPathChar.ToString()))
						{
							SetError(radNew, Resources.TTIP_ERROR_FOLDER_INVALID_CHAR + " " + invPathChar);
							MarkWithError(true, Section.New);
							return false;
						}
					}

					if (!String.IsNullOrEmpty(txtNew.Text) && !System.IO.Path.HasExtension(txtNew.Text))
					{
						SetError(radNew, Resources.TTIP_ERROR_DVWS_PATH_NO_VALID_FILE);
						MarkWithError(true, Section.New);
						return false;
					}

					if (!String.IsNullOrEmpty(txtNew.Text) && System.IO.Path.HasExtension(txtNew.Text))
					{
						string ext = System.IO.Path.GetExtension(txtNew.Text);
						if (!ext.ToLower().Equals(".dev") && !ext.ToLower().Equals(".dcf"))
						{
							SetError(radNew, Resources.TTIP_ERROR_DVWS_PATH_NO_VALID_FILE);
							MarkWithError(true, Section.New);
							return false;
						}
					}

					// Creating a new workspace must not overwrite an existing file.
					if (!string.IsNullOrEmpty(txtNew.Text) && File.Exists(Helper.ResolvePath(txtNew.Text)))
					{
						SetError(radNew, Resources.TTIP_ERROR_DVWS_PATH_EXISTS);
						MarkWithError(true, Section.New);
						return false;
					}
				}
			}

			// update existing workspace
			if (OpMode == OperationMode.Update && this.mDvWsExists)
			{
				// An empty path passes here. Only a non-empty path that resolves to no file is
				// rejected.
				if (!String.IsNullOrEmpty(txtNew.Text) && !File.Exists(Helper.ResolvePath(txtNew.Text)))
				{
					SetError(lblUpdatePath, Resources.TTIP_ERROR_DVWS_PATH_NOT_EXIST);
					MarkWithError(true, Section.Path);
					return false;
				}
			}

			// create out of existing description
			if (OpMode == OperationMode.CreateOutOfExisting && radAdd.Checked)
			{
				if (string.IsNullOrEmpty(txtAdd.Text))
				{
					SetError(radAdd, Resources.TTIP_ERROR_DVWS_PATH_EMPTY);
					MarkWithError(true, Section.Add);
					return false;
				}

				if (!File.Exists(Helper.ResolvePath(txtAdd.Text)))
				{
					SetError(radAdd, Resources.TTIP_ERROR_DVWS_PATH_NOT_EXIST);
					MarkWithError(true, Section.Add);
					return false;
				}

				// Building from an existing description needs a running tool instance, so this is
				// checked after the path tests.
				if (!ToolDvDevAccess.Instance.IsInstanceAvailable)
				{
					SetError(lblUpdatePath, Resources.TTIP_ERROR_DEV_INSTANCE_NOT_AVAILABLE);
					MarkWithError(true, Section.Path);
					return false;
				}
			}

			return true;
		}
		#endregion

		#region WinDesigner
		#region Disposing of managed resources
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if disposing managed resources properly.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcSetDvWs));
			this.radNew = new System.Windows.Forms.RadioButton();
			this.txtNew = new System.Windows.Forms.TextBox();
			this.ctxMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ctxItemMakeAbs = new System.Windows.Forms.ToolStripMenuItem();
			this.ctxItemMakeRel = new System.Windows.Forms.ToolStripMenuItem();
			this.imgsMisc = new System.Windows.Forms.ImageList(this.components);
			this.btnOpenNew = new System.Windows.Forms.Button();
			this.btnOpenAdd = new System.Windows.Forms.Button();
			this.radAdd = new System.Windows.Forms.RadioButton();
			this.txtAdd = new System.Windows.Forms.TextBox();
			this.radDCF = new System.Windows.Forms.RadioButton();
			this.radDEV = new System.Windows.Forms.RadioButton();
			this.lblUpdatePath = new System.Windows.Forms.Label();
			this.grpWorkspaceFormat = new System.Windows.Forms.GroupBox();
			this.radNoDvWs = new System.Windows.Forms.RadioButton();
			this.ctxMenu.SuspendLayout();
			this.grpWorkspaceFormat.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblStepName
			// 
			this.lblStepName.Size = new System.Drawing.Size(227, 17);
			this.lblStepName.Text = "DaVinci Developer Workspace";
			// 
			// btnStep
			// 
			this.btnStep.FlatAppearance.BorderColor = System.Drawing.Color.White;
			this.btnStep.FlatAppearance.BorderSize = 0;
			this.btnStep.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnStep.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnStep.Image = ((System.Drawing.Image)(resources.GetObject("btnStep.Image")));
			this.btnStep.ImageIndex = -1;
			// 
			// radNew
			// 
			this.radNew.AutoSize = true;
			this.radNew.Checked = true;
			this.radNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radNew.Location = new System.Drawing.Point(29, 68);
			this.radNew.Name = "radNew";
			this.radNew.Size = new System.Drawing.Size(232, 17);
			this.radNew.TabIndex = 4;
			this.radNew.TabStop = true;
			this.radNew.Text = "Create new DaVinci Developer Workspace:";
			this.radNew.UseVisualStyleBackColor = true;
			this.radNew.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// txtNew
			// 
			this.txtNew.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtNew.ContextMenuStrip = this.ctxMenu;
			this.txtNew.Location = new System.Drawing.Point(47, 91);
			this.txtNew.Name = "txtNew";
			this.txtNew.Size = new System.Drawing.Size(444, 20);
			this.txtNew.TabIndex = 5;
			this.txtNew.TextChanged += new System.EventHandler(this.txt_TextChanged);
			this.txtNew.Enter += new System.EventHandler(this.txt_Enter);
			// 
			// ctxMenu
			// 
			this.ctxMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ctxItemMakeAbs,
            this.ctxItemMakeRel});
			this.ctxMenu.Name = "ctxMenu";
			this.ctxMenu.Size = new System.Drawing.Size(235, 70);
			this.ctxMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ctxMenu_ItemClicked);
			// 
			// ctxItemMakeAbs
			// 
			this.ctxItemMakeAbs.Name = "ctxItemMakeAbs";
			this.ctxItemMakeAbs.Size = new System.Drawing.Size(234, 22);
			this.ctxItemMakeAbs.Text = "Make absolute";
			// 
			// ctxItemMakeRel
			// 
			this.ctxItemMakeRel.Name = "ctxItemMakeRel";
			this.ctxItemMakeRel.Size = new System.Drawing.Size(234, 22);
			this.ctxItemMakeRel.Text = "Make relative to Project Folder";
			// 
			// imgsMisc
			// 
			this.imgsMisc.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgsMisc.ImageStream")));
			this.imgsMisc.TransparentColor = System.Drawing.Color.Black;
			this.imgsMisc.Images.SetKeyName(0, "open.png");
			// 
			// btnOpenNew
			// 
			this.btnOpenNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOpenNew.BackColor = System.Drawing.SystemColors.Control;
			this.btnOpenNew.ImageIndex = 0;
			this.btnOpenNew.ImageList = this.imgsMisc;
			this.btnOpenNew.Location = new System.Drawing.Point(497, 89);
			this.btnOpenNew.Name = "btnOpenNew";
			this.btnOpenNew.Size = new System.Drawing.Size(30, 23);
			this.btnOpenNew.TabIndex = 14;
			this.btnOpenNew.UseVisualStyleBackColor = true;
			this.btnOpenNew.Click += new System.EventHandler(this.btn_Click);
			// 
			// btnOpenAdd
			// 
			this.btnOpenAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOpenAdd.BackColor = System.Drawing.SystemColors.Control;
			this.btnOpenAdd.Enabled = false;
			this.btnOpenAdd.ImageIndex = 0;
			this.btnOpenAdd.ImageList = this.imgsMisc;
			this.btnOpenAdd.Location = new System.Drawing.Point(497, 189);
			this.btnOpenAdd.Name = "btnOpenAdd";
			this.btnOpenAdd.Size = new System.Drawing.Size(30, 23);
			this.btnOpenAdd.TabIndex = 17;
			this.btnOpenAdd.UseVisualStyleBackColor = true;
			this.btnOpenAdd.Click += new System.EventHandler(this.btn_Click);
			// 
			// radAdd
			// 
			this.radAdd.AutoSize = true;
			this.radAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radAdd.Location = new System.Drawing.Point(29, 168);
			this.radAdd.Name = "radAdd";
			this.radAdd.Size = new System.Drawing.Size(246, 17);
			this.radAdd.TabIndex = 15;
			this.radAdd.Text = "Select existing DaVinci Developer Workspace:";
			this.radAdd.UseVisualStyleBackColor = true;
			this.radAdd.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// txtAdd
			// 
			this.txtAdd.AllowDrop = true;
			this.txtAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtAdd.ContextMenuStrip = this.ctxMenu;
			this.txtAdd.Enabled = false;
			this.txtAdd.Location = new System.Drawing.Point(47, 191);
			this.txtAdd.Name = "txtAdd";
			this.txtAdd.Size = new System.Drawing.Size(444, 20);
			this.txtAdd.TabIndex = 16;
			this.txtAdd.TextChanged += new System.EventHandler(this.txt_TextChanged);
			this.txtAdd.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtAdd_DragDrop);
			this.txtAdd.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtAdd_DragEnter);
			// 
			// radDCF
			// 
			this.radDCF.AutoSize = true;
			this.radDCF.Location = new System.Drawing.Point(14, 19);
			this.radDCF.Name = "radDCF";
			this.radDCF.Size = new System.Drawing.Size(46, 17);
			this.radDCF.TabIndex = 0;
			this.radDCF.Text = "DCF";
			this.radDCF.UseVisualStyleBackColor = true;
			this.radDCF.CheckedChanged += new System.EventHandler(this.rad_WSCheckedChanged);
			// 
			// radDEV
			// 
			this.radDEV.AutoSize = true;
			this.radDEV.Checked = true;
			this.radDEV.Location = new System.Drawing.Point(69, 19);
			this.radDEV.Name = "radDEV";
			this.radDEV.Size = new System.Drawing.Size(47, 17);
			this.radDEV.TabIndex = 1;
			this.radDEV.TabStop = true;
			this.radDEV.Text = "DEV";
			this.radDEV.UseVisualStyleBackColor = true;
			this.radDEV.CheckedChanged += new System.EventHandler(this.rad_WSCheckedChanged);
			// 
			// lblUpdatePath
			// 
			this.lblUpdatePath.AutoSize = true;
			this.lblUpdatePath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblUpdatePath.Location = new System.Drawing.Point(26, 47);
			this.lblUpdatePath.Name = "lblUpdatePath";
			this.lblUpdatePath.Size = new System.Drawing.Size(37, 13);
			this.lblUpdatePath.TabIndex = 18;
			this.lblUpdatePath.Text = "Path:";
			this.lblUpdatePath.Visible = false;
			// 
			// grpWorkspaceFormat
			// 
			this.grpWorkspaceFormat.Controls.Add(this.radDEV);
			this.grpWorkspaceFormat.Controls.Add(this.radDCF);
			this.grpWorkspaceFormat.Location = new System.Drawing.Point(47, 117);
			this.grpWorkspaceFormat.Name = "grpWorkspaceFormat";
			this.grpWorkspaceFormat.Size = new System.Drawing.Size(138, 45);
			this.grpWorkspaceFormat.TabIndex = 19;
			this.grpWorkspaceFormat.TabStop = false;
			this.grpWorkspaceFormat.Text = "Workspace Format";
			// 
			// radNoDvWs
			// 
			this.radNoDvWs.AutoSize = true;
			this.radNoDvWs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.radNoDvWs.Location = new System.Drawing.Point(29, 45);
			this.radNoDvWs.Name = "radNoDvWs";
			this.radNoDvWs.Size = new System.Drawing.Size(189, 17);
			this.radNoDvWs.TabIndex = 21;
			this.radNoDvWs.Text = "No DaVinci Developer Workspace";
			this.radNoDvWs.UseVisualStyleBackColor = true;
			this.radNoDvWs.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// UcSetDvWs
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.radNoDvWs);
			this.Controls.Add(this.btnOpenAdd);
			this.Controls.Add(this.txtAdd);
			this.Controls.Add(this.lblUpdatePath);
			this.Controls.Add(this.grpWorkspaceFormat);
			this.Controls.Add(this.radNew);
			this.Controls.Add(this.btnOpenNew);
			this.Controls.Add(this.txtNew);
			this.Controls.Add(this.radAdd);
			this.Name = "UcSetDvWs";
			this.Size = new System.Drawing.Size(534, 218);
			this.StepLongId = "DaVinci Developer Workspace";
			this.StepShortId = 7;
			this.Load += new System.EventHandler(this.UcSetDvWs_Load);
			this.Controls.SetChildIndex(this.radAdd, 0);
			this.Controls.SetChildIndex(this.txtNew, 0);
			this.Controls.SetChildIndex(this.btnOpenNew, 0);
			this.Controls.SetChildIndex(this.radNew, 0);
			this.Controls.SetChildIndex(this.grpWorkspaceFormat, 0);
			this.Controls.SetChildIndex(this.lblUpdatePath, 0);
			this.Controls.SetChildIndex(this.txtAdd, 0);
			this.Controls.SetChildIndex(this.btnOpenAdd, 0);
			this.Controls.SetChildIndex(this.lblStepName, 0);
			this.Controls.SetChildIndex(this.btnStep, 0);
			this.Controls.SetChildIndex(this.radNoDvWs, 0);
			this.ctxMenu.ResumeLayout(false);
			this.grpWorkspaceFormat.ResumeLayout(false);
			this.grpWorkspaceFormat.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
		private RadioButton radNew;
		private TextBox txtNew;
		private ImageList imgsMisc;
		private Button btnOpenNew;
		private Button btnOpenAdd;
		private RadioButton radAdd;
		private TextBox txtAdd;
		private Label lblUpdatePath;
		private GroupBox grpWorkspaceFormat;
		private RadioButton radDEV;
		private RadioButton radDCF;
		private RadioButton radNoDvWs;
		private ContextMenuStrip ctxMenu;
		private ToolStripMenuItem ctxItemMakeAbs;
		private ToolStripMenuItem ctxItemMakeRel;
		private IContainer components;	

		#endregion
	}
}
