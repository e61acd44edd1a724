/*
 * Settings panel step where the user picks the CFG, DEV and GENy executables by combo box, text
 * box, file dialog or drag and drop. Text changes in the three path controls pass through one
 * shared handler into the CFGChanged, DEVChanged and GENyChanged events, and a DEV path is also
 * pushed to the shared ToolDvDevAccess instance. SetSIPPath reacts to a new SIP plugin path: for a
 * CFG5 plugin it searches near the plugin for the CFG executable and locks the GENy controls, and
 * its release number decides whether DEV is chosen by file dialog or through the installation
 * manager. DoCheck validates all three paths, colors failing labels and returns true only when
 * none failed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DVProjectAssistant.Misc;
using DVProjectAssistant.Properties;
using System.IO;
using System.ComponentModel;
using DVProjectAssistant.ExtTools;

namespace DVProjectAssistant.SettingsPanels
{


  /// <summary> Contains setting to the used CFG and DEV application.</summary>
  public class UcSetTools : UcSettingsPanel
  {
    #region Fields

    /// <summary>
    /// Set from outside; while true the DEV button stays disabled.
    /// </summary>
    private bool mIsFBLSIP;
    /// <summary>
    /// Created once in the constructor; its Exists flag decides whether the DEV button may be
    /// enabled in SetOperationMode and IsFBLSIP.
    /// </summary>
    private ToolDvInstallationManager toolInstMgr;
    /// <summary>
    /// Last SIP path applied by SetSIPPath, kept so that passing the same path again does nothing.
    /// </summary>
    private string mSIPPath;
    /// <summary>
    /// Chooses the DEV button route in btn_Click: true shows a file dialog, false calls the
    /// installation manager.
    /// </summary>
    private bool mUseDvDevDll;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// InitializeComponent must run first because ResetToolTips, SetSizes and the list filling
    /// below all touch controls it creates.
    /// </summary>
    public UcSetTools()
    {
      InitializeComponent();

      ResetToolTips();

      SetSizes();

      // The combo lists are only prefilled when installations are registered; otherwise they stay
      // empty and accept free text.
      if(ToolDvCFG.RegisterdInstallations != null && ToolDvCFG.RegisterdInstallations.Length > 0)
        cmbCFG.Items.AddRange(ToolDvCFG.RegisterdInstallations);

      if(ToolGENy.RegisterdInstallations != null && ToolGENy.RegisterdInstallations.Length > 0)
        cmbGENy.Items.AddRange(ToolGENy.RegisterdInstallations);

      toolInstMgr = new ToolDvInstallationManager();

      btnOpenDEV.Enabled = toolInstMgr.Exists;
    }

    #endregion Constructors

    #region Events and Delegates
    // Events

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public event StringSettingChangedHandler CFGChanged;

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public event StringSettingChangedHandler DEVChanged;

[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public event StringSettingChangedHandler GENyChanged;

    #endregion Events and Delegates

    #region Properties

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string CFG
    {
      get
      {
        return cmbCFG.Text;
      }
      set
      {
        cmbCFG.Text = value;
      }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string DEV
    {
      get
      {
        return txtDEV.Text;
      }
      set
      {
        txtDEV.Text = value;

        // Besides updating the text box, the shared DEV access object is pointed at the new
        // executable; the text change itself also raises DEVChanged.
        ToolDvDevAccess.Instance.DevExecutable = value;
      }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string GENy 
    {
      get
      {
        return cmbGENy.Text;
      }
      set
      {
        cmbGENy.Text = value;
      }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsFBLSIP
    {
      get { return mIsFBLSIP; }
      set 
      {
        mIsFBLSIP = value;

        // Setting false re-enables the DEV button only if the installation manager exists; true
        // always disables it.
        if (!value)
          btnOpenDEV.Enabled = toolInstMgr.Exists;
        else
          btnOpenDEV.Enabled = false;
      }
    }

    #endregion Properties

    #region Methods

    // Protected Methods

    protected virtual void OnCFGChanged(SettingChangedEventArgs<string> e)
    {
      // Raises the event only when handlers are attached; the same null-check pattern is used for
      // DEV and GENy below.
      if (CFGChanged != null)
        CFGChanged(this, e);
    }


    protected virtual void OnDEVChanged(SettingChangedEventArgs<string> e)
    {
      if (DEVChanged != null)
        DEVChanged(this, e);
    }

    protected virtual void OnGENyChanged(SettingChangedEventArgs<string> e)
    {
      if (GENyChanged != null)
        GENyChanged(this, e);
    }
    // Private Methods

    private void SetSizes()
    {
      // The panel's maximum height ends at the bottom edge of the GENy button, e.g. 89 + 23 = 112
      // with the designer layout.
      this.MaxHeight = btnOpenGENy.Location.Y + btnOpenGENy.Height;
    }

    /// <summary>Changes the background color of the textboxes with path information</summary>
    /// <param name="value"> True if the user makes a mistake in this controls, false otherwise</param>
    /// <param name="sec">Section to be marked with the error</param>
    private void MarkWithError(bool value, Section sec)
    {
      // The step id is recolored on every call whatever the section, so a call for one section
      // also resets or marks the step id.
      Color color = value ? ErrorColor : DefaultColor;

      this.SetLongIdColor(color);

      switch (sec)
      {
        case Section.All:
          lblCFG.ForeColor = color;
          lblDEV.ForeColor = color;
          lblGENy.ForeColor = color;
          break;
        case Section.CFG:
          lblCFG.ForeColor = color;
          break;
        case Section.DEV:
          lblDEV.ForeColor = color;
          break;
        case Section.GENy:
          lblGENy.ForeColor = color;
          break;
      }
    }

    /// <summary>Resets the texts of the tooltips to default</summary>
    private void ResetToolTips()
    {
      // Restores the default tooltip texts; DoCheck calls this before rechecking so the panel
      // starts from the default texts.
      ToolTip.SetToolTip(this.lblCFG, Resources.TTIP_TOOLS_CFG);
      ToolTip.SetToolTip(this.lblDEV,  Resources.TTIP_TOOLS_DEV);
      ToolTip.SetToolTip(this.lblGENy,  Resources.TTIP_TOOLS_GENY);
      ToolTip.SetToolTip(this.btnStep, Resources.TTIP_TOOLS);
      ToolTip.SetToolTip(this.lblStepName, Resources.TTIP_TOOLS);
    }

    /// <summary> Registers the System Inegration plugin to give a hint that it's in 
    /// CFG5 mode or to get the informartion where the plugin is registered</summary>
    /// <param name="path">path to SIP plugin</param>
    internal void SetSIPPath(string path)
    {
      // Null, empty or unchanged paths are ignored, so repeated calls with the same plugin do no
      // work.
      if (!String.IsNullOrEmpty(path) && !path.Equals(mSIPPath))
      {
        mSIPPath = path;
        SIP sip = new SIP("", mSIPPath);

        if (sip.IsCFG5SIP)
        {
          bool cfg5exe = false;

          // Searches the subdirectories of the plugin's grandparent folder: for a plugin at
          // A\B\plugin it lists the folders of A.
          DirectoryInfo parent = Directory.GetParent(sip.Path);
          DirectoryInfo[] subdirs = parent.Parent.GetDirectories();

          foreach (DirectoryInfo subdir in subdirs)
          {
            // Names are compared lower-cased, so the root folder, core folder and executable match
            // regardless of case.
            if (subdir.Name.ToLower().Equals(Properties.Resources.CFG5_ROOT_DIRNAME.ToLower()))
            {
              DirectoryInfo[] configDirs = subdir.GetDirectories();
              foreach (DirectoryInfo configDir in configDirs)
              {
                if (configDir.Name.ToLower().Equals(Properties.Resources.CFG5_CORE_DIRNAME.ToLower()))
                {
                  FileInfo[] configFiles = configDir.GetFiles();
                  foreach (FileInfo configFile in configFiles)
                  {
                    if (configFile.Name.ToLower().Equals("DaVinciCFG.exe".ToLower()))
                    {
                      cmbCFG.Text = configFile.FullName;
                      cfg5exe = true;
                      break;
                    }
                  }
                }
                // The flag lets the first matching executable break out of all three loops; if
                // none is found the CFG text is left unchanged.
                if (cfg5exe)
                  break;
              }
            }
            if (cfg5exe)
              break;
          }

          // The GENy enabled state is saved only on the first CFG5 lock, so a second CFG5 plugin
          // does not overwrite it with the already-disabled state.
          if (!mGENyLockedByCFG5)
            mCFG5_GENyStateBeforeLock = cmbGENy.Enabled;
          mGENyLockedByCFG5 = true;
          // Lock bit 16 disables the GENy combo and button through SetLockMode.
          SetLockMode(16);
        }
        else
        {
          mGENyLockedByCFG5 = false;
          // Leaving CFG5 mode restores both GENy controls to the saved state, which starts as true
          // when no lock has happened yet.
          cmbGENy.Enabled = mCFG5_GENyStateBeforeLock;
          btnOpenGENy.Enabled = mCFG5_GENyStateBeforeLock;
        }

        // Release 16 or above shows the open image (index 0) and makes the DEV text editable;
        // lower releases show image 1 and keep it read-only.
        if (sip.RelNumber >= 16)
        {
          btnOpenDEV.ImageIndex = 0;
          txtDEV.ReadOnly = false;
          mUseDvDevDll = true;
        }
        else
        {
          btnOpenDEV.ImageIndex = 1;
          txtDEV.ReadOnly = true;
          mUseDvDevDll = false;
        }

        // The shared DEV access object gets the plugin's release number whichever branch ran.
        ToolDvDevAccess.Instance.SipReleaseVersion = sip.RelNumber;
      }
    }

    
    /// <summary>
    /// Shows the given message on the DEV label and paints the DEV label and step id in the error
    /// color.
    /// </summary>
    internal void SetDevError(string errMsg)
    {
      SetError(this.lblDEV, errMsg);
      this.MarkWithError(true, Section.DEV);
    }




    // Event handlers
    private void txt_TextChanged(object sender, EventArgs e)
    {
      // One handler serves all three path controls; it raises the event matching the sender with
      // that control's current text, including when text is set from code.
      if (sender.Equals(cmbCFG))
        OnCFGChanged(new SettingChangedEventArgs<string>(cmbCFG.Text));
      else if (sender.Equals(txtDEV))
        OnDEVChanged(new SettingChangedEventArgs<string>(txtDEV.Text));
      else if (sender.Equals(cmbGENy))
        OnGENyChanged(new SettingChangedEventArgs<string>(cmbGENy.Text));
    }

    /// <summary>Dialog to search for GENy or CFG</summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btn_Click(object sender, EventArgs e)
    {
      // Shared by the three open buttons; the sender decides which path is prefilled and where the
      // chosen file goes.
      OpenFileDialog ofd = new OpenFileDialog();
      ofd.Filter = Properties.Resources.DLG_FILTER_EXE;
      
      string fName = string.Empty;

      // set the initial filename to this tools path if it could be set already
      if (sender.Equals(btnOpenCFG) && !String.IsNullOrEmpty(cmbCFG.Text))
        ofd.FileName = cmbCFG.Text;
      else if (sender.Equals(btnOpenGENy) && !String.IsNullOrEmpty(cmbGENy.Text))
        ofd.FileName = cmbGENy.Text;

      // what's with querying the DaVinci Developer ?
      if (sender.Equals(btnOpenDEV))
      {
        // Clears the shared access object's COM instances before a new DEV executable is chosen.
        ToolDvDevAccess.Instance.SetComInstancesToNull();
        if (mUseDvDevDll)
        {
          if (!String.IsNullOrEmpty(txtDEV.Text))
            ofd.FileName = txtDEV.Text;

          if (ofd.ShowDialog() == DialogResult.OK)
          {
            ToolDvDevAccess.Instance.DevExecutable = ofd.FileName;
          }
        }
        else
        {
          toolInstMgr.Call();
        }

        // After either route the DEV text shows the path of the currently available instance, or
        // becomes empty if none is available.
        if (ToolDvDevAccess.Instance.IsInstanceAvailable)
          txtDEV.Text = ToolDvDevAccess.Instance.GetPathToCurrentExe();
        else
          txtDEV.Text = string.Empty;

        // In Edit and Update modes the whole panel is rechecked right away after a DEV change.
        if ((OpMode == OperationMode.Edit) || (OpMode == OperationMode.Update))
          DoCheck();
      }
      else if (ofd.ShowDialog() == DialogResult.OK)
      {
        fName = ofd.FileName;
        if (sender.Equals(btnOpenCFG))
          cmbCFG.Text = fName;
        else if (sender.Equals(btnOpenGENy))
          cmbGENy.Text = fName;
      }
    }

    /// <summary>Allow to drag&drop from explorer   for GENy or CFG</summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void cmbCFG_DragEnter(object sender, DragEventArgs e)
    {
      // Shared by both combo boxes; the drag is accepted as copy only for an .exe extension in any
      // case, and any exception leaves the effect unchanged so the drop is refused.
      DirectoryInfo path = Helper.GetPathOutOfDragEventArgs(e);
      if (path != null)
      {
        try
        {
          string ext = Path.GetExtension(path.FullName);
          if (ext != null && ext.ToLower().Equals(".exe"))
            e.Effect = DragDropEffects.Copy;
        }
        catch { }
      }
    }

    /// <summary>Allow to drop GENY or CFG from explorer</summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void cmbCFG_DragDrop(object sender, DragEventArgs e)
    {
      // Writes the dropped item's full path into whichever combo box received it.
      DirectoryInfo path = Helper.GetPathOutOfDragEventArgs(e);
      if (path != null)
      {
        if (sender.Equals(cmbCFG))
          cmbCFG.Text = path.FullName;
        else if (sender.Equals(cmbGENy))
          cmbGENy.Text = path.FullName;
      }
    }
    #endregion Methods


    #region UcSettingsPanel

    public override void SetFirstEditable()
    {
      cmbCFG.Focus();
    }

    public override void SetOperationMode(OperationMode mode)
    {
      OpMode = mode;

      // FlexRayFBL mode always disables the DEV button; every other mode enables it only if the
      // installation manager exists.
      if (mode == OperationMode.FlexRayFBL)
      {
        btnOpenDEV.Enabled = false;
      }
      else
        btnOpenDEV.Enabled = toolInstMgr.Exists;
    }

    /// <summary>
    /// Each bit only disables controls and none re-enables them: 8 locks CFG, 4 locks DEV, 16 locks
    /// GENy; e.g. 12 (8 | 4) locks CFG and DEV and leaves GENy usable.
    /// </summary>
    public override void SetLockMode(int lockModes)
    {
      base.SetLockMode(lockModes);

      if ((lockModes & 8) == 8)
      {
        cmbCFG.Enabled = false;
        btnOpenCFG.Enabled = false;
      }
      if ((lockModes & 4) == 4)
      {
        txtDEV.ReadOnly = true;
        btnOpenDEV.Enabled = false;
      }
      if ((lockModes & 16) == 16)
      {
        cmbGENy.Enabled = false;
        btnOpenGENy.Enabled = false;
      }
    }

    /// <summary>
    /// result collects any failure, so the method returns true only when all three sections pass;
    /// empty paths always pass.
    /// </summary>
    protected override bool DoCheck()
    {
      // Each section first runs Checks.CheckFile; only if that passes, Edit and Update modes also
      // require the resolved path to exist on disk.
      bool result = false;

      // Mark all with valid and reset Tooltips to default
      this.MarkWithError(false, Section.All);
      this.ResetToolTips();

      if (!String.IsNullOrEmpty(cmbCFG.Text) && !Checks.CheckFile(cmbCFG.Text))
      {
        SetError(this.lblCFG, Checks.GetLastErrorMessages());
        this.MarkWithError(true, Section.CFG);
        result = true;
      }
      else 
      {
        if ((OpMode == OperationMode.Edit) || (OpMode == OperationMode.Update))
        {
          if (!String.IsNullOrEmpty(cmbCFG.Text) && !File.Exists(Helper.ResolvePath(cmbCFG.Text)))
          {
            SetError(this.lblCFG, Resources.TTIP_ERROR_OUT_PATH_NOT_EXIST);
            this.MarkWithError(true, Section.CFG);
            result = true;
          }
        }
      }

      if (!String.IsNullOrEmpty(txtDEV.Text) && !Checks.CheckFile(txtDEV.Text))
      {
        SetError(this.lblDEV, Checks.GetLastErrorMessages());
        this.MarkWithError(true, Section.DEV);
        result = true;
      }
      else
      {
        bool devPathMissing = false;

        if ((OpMode == OperationMode.Edit) || (OpMode == OperationMode.Update))
        {
          if (!String.IsNullOrEmpty(txtDEV.Text) && !File.Exists(Helper.ResolvePath(txtDEV.Text)))
          {
            SetError(this.lblDEV, Resources.TTIP_ERROR_OUT_PATH_NOT_EXIST);
            this.MarkWithError(true, Section.DEV);
            result = true;
            devPathMissing = true;
          }
        }

        // The invalid character scan is skipped when the file was already reported missing, so
        // only one DEV message is shown.
        if (!devPathMissing)
        {
          // The first character from Path.GetInvalidPathChars found in the text is appended to the
          // message and ends the scan.
          Char[] invalidPathChars = Path.GetInvalidPathChars();

          foreach (Char invalidChar in invalidPathChars)
          {
            if (txtDEV.Text.Contains(invalidChar.ToString()))
            {
              SetError(this.lblDEV, Resources.TTIP_ERROR_FOLDER_INVALID_CHAR + " " + invalidChar);
              this.MarkWithError(true, Section.DEV);
              result = true;
              break;
            }
          }
        }
      }

      if (!String.IsNullOrEmpty(cmbGENy.Text) && !Checks.CheckFile(cmbGENy.Text))
      {
        SetError(this.lblGENy, Checks.GetLastErrorMessages());
        this.MarkWithError(true, Section.GENy);
        result = true;
      }
      else
      {
        bool genyPathMissing = false;

        if ((OpMode == OperationMode.Edit) || (OpMode == OperationMode.Update))
        {
          if (!String.IsNullOrEmpty(cmbGENy.Text) && !File.Exists(Helper.ResolvePath(cmbGENy.Text)))
          {
            SetError(this.lblGENy, Resources.TTIP_ERROR_OUT_PATH_NOT_EXIST);
            this.MarkWithError(true, Section.GENy);
            result = true;
            genyPathMissing = true;
          }
        }

        // Same order as DEV: a missing file suppresses the invalid character scan for GENy.
        if (!genyPathMissing)
        {
          Char[] invalidPathChars = Path.GetInvalidPathChars();

          foreach (Char invalidChar in invalidPathChars)
          {
            if (cmbGENy.Text.Contains(invalidChar.ToString()))
            {
              SetError(this.lblGENy, Resources.TTIP_ERROR_FOLDER_INVALID_CHAR + " " + invalidChar);
              this.MarkWithError(true, Section.GENy);
              result = true;
              break;
            }
          }
        }
      }

      // Inverted so that true means the panel is valid.
      return !result;
    }

    #endregion UcSettingsPanel

    #region -- Dispose / Initialize Components --

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Releases the designer component container only on an explicit dispose.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion    

    #region -- Private Methods --

    #region Windows Form Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcSetTools));
      this.lblCFG = new System.Windows.Forms.Label();
      this.imgsMisc = new System.Windows.Forms.ImageList(this.components);
      this.btnOpenCFG = new System.Windows.Forms.Button();
      this.btnOpenDEV = new System.Windows.Forms.Button();
      this.lblDEV = new System.Windows.Forms.Label();
      this.btnOpenGENy = new System.Windows.Forms.Button();
      this.lblGENy = new System.Windows.Forms.Label();
      this.cmbCFG = new System.Windows.Forms.ComboBox();
      this.cmbGENy = new System.Windows.Forms.ComboBox();
      this.txtDEV = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // lblStepName
      // 
      this.lblStepName.Size = new System.Drawing.Size(48, 17);
      this.lblStepName.Text = "Tools";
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
      // lblCFG
      // 
      this.lblCFG.AutoSize = true;
      this.lblCFG.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblCFG.Location = new System.Drawing.Point(29, 42);
      this.lblCFG.Name = "lblCFG";
      this.lblCFG.Size = new System.Drawing.Size(151, 13);
      this.lblCFG.TabIndex = 4;
      this.lblCFG.Text = "DaVinci Configurator Pro:";
      // 
      // imgsMisc
      // 
      this.imgsMisc.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgsMisc.ImageStream")));
      this.imgsMisc.TransparentColor = System.Drawing.Color.Black;
      this.imgsMisc.Images.SetKeyName(0, "open.png");
      this.imgsMisc.Images.SetKeyName(1, "DVInstMgr.ico");
      // 
      // btnOpenCFG
      // 
      this.btnOpenCFG.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOpenCFG.BackColor = System.Drawing.SystemColors.Control;
      this.btnOpenCFG.ImageIndex = 0;
      this.btnOpenCFG.ImageList = this.imgsMisc;
      this.btnOpenCFG.Location = new System.Drawing.Point(501, 37);
      this.btnOpenCFG.Name = "btnOpenCFG";
      this.btnOpenCFG.Size = new System.Drawing.Size(30, 23);
      this.btnOpenCFG.TabIndex = 13;
      this.btnOpenCFG.UseVisualStyleBackColor = true;
      this.btnOpenCFG.Click += new System.EventHandler(this.btn_Click);
      // 
      // btnOpenDEV
      // 
      this.btnOpenDEV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOpenDEV.BackColor = System.Drawing.SystemColors.Control;
      this.btnOpenDEV.Enabled = false;
      this.btnOpenDEV.ImageIndex = 1;
      this.btnOpenDEV.ImageList = this.imgsMisc;
      this.btnOpenDEV.Location = new System.Drawing.Point(501, 63);
      this.btnOpenDEV.Name = "btnOpenDEV";
      this.btnOpenDEV.Size = new System.Drawing.Size(30, 23);
      this.btnOpenDEV.TabIndex = 16;
      this.btnOpenDEV.UseVisualStyleBackColor = true;
      this.btnOpenDEV.Click += new System.EventHandler(this.btn_Click);
      // 
      // lblDEV
      // 
      this.lblDEV.AutoSize = true;
      this.lblDEV.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblDEV.Location = new System.Drawing.Point(29, 68);
      this.lblDEV.Name = "lblDEV";
      this.lblDEV.Size = new System.Drawing.Size(117, 13);
      this.lblDEV.TabIndex = 14;
      this.lblDEV.Text = "DaVinci Developer:";
      // 
      // btnOpenGENy
      // 
      this.btnOpenGENy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOpenGENy.BackColor = System.Drawing.SystemColors.Control;
      this.btnOpenGENy.ImageIndex = 0;
      this.btnOpenGENy.ImageList = this.imgsMisc;
      this.btnOpenGENy.Location = new System.Drawing.Point(501, 89);
      this.btnOpenGENy.Name = "btnOpenGENy";
      this.btnOpenGENy.Size = new System.Drawing.Size(30, 23);
      this.btnOpenGENy.TabIndex = 19;
      this.btnOpenGENy.UseVisualStyleBackColor = true;
      this.btnOpenGENy.Click += new System.EventHandler(this.btn_Click);
      // 
      // lblGENy
      // 
      this.lblGENy.AutoSize = true;
      this.lblGENy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblGENy.Location = new System.Drawing.Point(29, 94);
      this.lblGENy.Name = "lblGENy";
      this.lblGENy.Size = new System.Drawing.Size(43, 13);
      this.lblGENy.TabIndex = 17;
      this.lblGENy.Text = "GENy:";
      // 
      // cmbCFG
      // 
      this.cmbCFG.AllowDrop = true;
      this.cmbCFG.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cmbCFG.FormattingEnabled = true;
      this.cmbCFG.Location = new System.Drawing.Point(186, 38);
      this.cmbCFG.Name = "cmbCFG";
      this.cmbCFG.Size = new System.Drawing.Size(309, 21);
      this.cmbCFG.TabIndex = 20;
      this.cmbCFG.TextChanged += new System.EventHandler(this.txt_TextChanged);
      this.cmbCFG.DragDrop += new System.Windows.Forms.DragEventHandler(this.cmbCFG_DragDrop);
      this.cmbCFG.DragEnter += new System.Windows.Forms.DragEventHandler(this.cmbCFG_DragEnter);
      // 
      // cmbGENy
      // 
      this.cmbGENy.AllowDrop = true;
      this.cmbGENy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.cmbGENy.FormattingEnabled = true;
      this.cmbGENy.Location = new System.Drawing.Point(186, 91);
      this.cmbGENy.Name = "cmbGENy";
      this.cmbGENy.Size = new System.Drawing.Size(309, 21);
      this.cmbGENy.TabIndex = 21;
      this.cmbGENy.TextChanged += new System.EventHandler(this.txt_TextChanged);
      this.cmbGENy.DragDrop += new System.Windows.Forms.DragEventHandler(this.cmbCFG_DragDrop);
      this.cmbGENy.DragEnter += new System.Windows.Forms.DragEventHandler(this.cmbCFG_DragEnter);
      // 
      // txtDEV
      // 
      this.txtDEV.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txtDEV.Location = new System.Drawing.Point(186, 65);
      this.txtDEV.Name = "txtDEV";
      this.txtDEV.ReadOnly = true;
      this.txtDEV.Size = new System.Drawing.Size(309, 20);
      this.txtDEV.TabIndex = 22;
      this.txtDEV.TextChanged += new System.EventHandler(this.txt_TextChanged);
      // 
      // UcSetTools
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.txtDEV);
      this.Controls.Add(this.cmbGENy);
      this.Controls.Add(this.cmbCFG);
      this.Controls.Add(this.btnOpenGENy);
      this.Controls.Add(this.lblGENy);
      this.Controls.Add(this.btnOpenDEV);
      this.Controls.Add(this.lblDEV);
      this.Controls.Add(this.btnOpenCFG);
      this.Controls.Add(this.lblCFG);
      this.Name = "UcSetTools";
      this.Size = new System.Drawing.Size(534, 120);
      this.StepLongId = "Tools";
      this.StepShortId = 6;
      this.Controls.SetChildIndex(this.lblStepName, 0);
      this.Controls.SetChildIndex(this.btnStep, 0);
      this.Controls.SetChildIndex(this.lblCFG, 0);
      this.Controls.SetChildIndex(this.btnOpenCFG, 0);
      this.Controls.SetChildIndex(this.lblDEV, 0);
      this.Controls.SetChildIndex(this.btnOpenDEV, 0);
      this.Controls.SetChildIndex(this.lblGENy, 0);
      this.Controls.SetChildIndex(this.btnOpenGENy, 0);
      this.Controls.SetChildIndex(this.cmbCFG, 0);
      this.Controls.SetChildIndex(this.cmbGENy, 0);
      this.Controls.SetChildIndex(this.txtDEV, 0);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    #endregion

    #region -- Section Enum --

    private enum Section
    {
      /// <summary>
      /// All is used to reset or mark the three labels together, as DoCheck does before checking.
      /// </summary>
      All = 0,

      CFG,

      DEV,

      GENy
    }

    #endregion

    #region -- Components --
    private IContainer components;
    private Label lblCFG;
    private ImageList imgsMisc;
    private Button btnOpenCFG;
    private Button btnOpenDEV;
    private Label lblDEV;
    private Button btnOpenGENy;
    private Label lblGENy;
    private ComboBox cmbCFG;
    private ComboBox cmbGENy;
    private TextBox txtDEV;
    /// <summary>
    /// Starts true so that restoring GENy without an earlier CFG5 lock enables its controls.
    /// </summary>
    private bool mCFG5_GENyStateBeforeLock = true;
    /// <summary>
    /// True while a CFG5 plugin has locked GENy; guards the saved state against being overwritten.
    /// </summary>
    private bool mGENyLockedByCFG5;

    #endregion
  }
}
