using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DVProjectAssistant.Forms;
using DVProjectAssistant.Misc;
using DVProjectAssistant.Properties;
using System.IO;

namespace DVProjectAssistant.SettingsPanels
{
    /// <summary>
    /// Usercontrol for the general settings. Therefore this control is used for all sections of the
    /// Project Assistant (SIP, Configurer, Project, Update) where a project relies on. 
    /// </summary>
    public partial class UcSetGeneral : UcSettingsPanel
    {
        /// <summary>
        /// Starts true so IsPrjNameValid reads valid before any check has run; CheckProjectName
        /// updates it on every name change.
        /// </summary>
        private bool mPrjNameValid;
        private Color mColPrjNameValid;
        private Color mColPrjNameInvalid;

        #region Constructor

        public UcSetGeneral()
        {
            InitializeComponent();
            Initialize();
        }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            // Set default values
            mPrjNameValid = true;
            // mColPrjNameValid is left at Color.Empty unless a caller sets ColorPrjNameValid, so a
            // valid name would get an empty back color.
            mColPrjNameInvalid = Color.Red;
      
            // Must run after InitializeComponent, since it attaches tooltips to the designer's
            // labels and radio buttons.
            ResetToolTips();
            // Measured from the designer's layout; SetOperationMode calls it again once controls
            // have been moved.
            SetSizes();
        }
        #endregion


        #region Events

        /// <summary>
        /// Event for signaling a name change.
        /// </summary>
        public event StringSettingChangedHandler NameChanged;

        /// <summary>
        /// Event for signaling a author change.
        /// </summary>
        public event StringSettingChangedHandler AuthorChanged;

        /// <summary>
        /// Event for signaling a version change.
        /// </summary>
        public event StringSettingChangedHandler VersionChanged;

        /// <summary>
        /// Event for signaling a description change.
        /// </summary>
        public event StringSettingChangedHandler DescriptionChanged;

        /// <summary>
        /// Event for signaling if the creation mode (new or out of existing) was changed.
        /// </summary>
        public event BoolSettingChangedHandler CreateOutOfExistingChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Indicates if the project name is valid.
        /// </summary>
        public bool IsPrjNameValid
        {
            get
            {
                return mPrjNameValid;
            }
        }

        /// <summary>
        /// Color for the project name if the name is valid.
        /// </summary>
        [Browsable(true)]
        public Color ColorPrjNameValid
        {
            get { return mColPrjNameValid; }
            set { mColPrjNameValid = value; }
        }

        /// <summary>
        /// Color for the project name if the name is invalid.
        /// </summary>
        [Browsable(true)]
        public Color ColorPrjNameInvalid
        {
            get { return mColPrjNameInvalid; }
            set { mColPrjNameInvalid = value; }
        }

        /// <summary>
        /// The project name.
        /// </summary>
        public string PrjName
        {
            get { return txtPrjName.Text; }
            set
            {
                // Null is ignored, and an equal value is not assigned, so no TextChanged fires and
                // the name is not checked again or NameChanged raised.
                if ((value != null) && (!value.Equals(txtPrjName.Text)))
                {
                    txtPrjName.Text = value;
                }
            }
        }

        /// <summary>
        /// The project author.
        /// </summary>
        public string PrjAuthor
        {
            get { return txtAuthor.Text; }
            set
            {
                if ((value != null) && (!value.Equals(txtAuthor.Text)))
                {
                    txtAuthor.Text = value;
                }
            }
        }

        /// <summary>
        /// The project version.
        /// </summary>
        public string PrjVersion
        {
            get { return txtVersion.Text; }
            set
            {
                if ((value != null) && (!value.Equals(txtVersion.Text)))
                {
                    txtVersion.Text = value;
                }
            }
        }

        /// <summary>
        /// The project description.
        /// </summary>
        public string PrjDescription
        {
            get { return txtDescr.Text; }
            set
            {
                if ((value != null) && (!value.Equals(txtDescr.Text)))
                {
                    txtDescr.Text = value;
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Raised only for a name that passes CheckProjectName; an invalid name never reaches
        /// listeners.
        /// </summary>
        protected virtual void OnNameChanged(SettingChangedEventArgs<string> e)
        {
            if (NameChanged != null)
            {
                NameChanged(this, e);
            }
        }

        protected virtual void OnAuthorChanged(SettingChangedEventArgs<string> e)
        {
            if (AuthorChanged != null)
            {
                AuthorChanged(this, e);
            }
        }

        protected virtual void OnVersionChanged(SettingChangedEventArgs<string> e)
        {
            if (VersionChanged != null)
            {
                VersionChanged(this, e);
            }
        }

        protected virtual void OnDescriptionChanged(SettingChangedEventArgs<string> e)
        {
            if (DescriptionChanged != null)
            {
                DescriptionChanged(this, e);
            }
        }

        protected virtual void OnCreateOutOfExistingChanged(SettingChangedEventArgs<bool> e)
        {
            if (CreateOutOfExistingChanged != null)
            {
                CreateOutOfExistingChanged(this, e);
            }
        }

        #endregion

        #region Initialization / Reset

        /// <summary>
        /// Sets the maximum height of this control.
        /// This is needed for the resizing of form.
        /// </summary>
        private void SetSizes()
        {
            // Bottom edge of the description box, the lowest control. With the designer layout
            // that is 140 + 74 = 214, or 92 + 74 = 166 after the 48-pixel shift in Edit or Update
            // mode.
            MaxHeight = txtDescr.Location.Y + txtDescr.Height;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Checks the project name and calls the markup functions to mark
        /// the GUI fields as right or wrong. Is called on every change of the
        /// project name.
        /// </summary>
        private bool CheckProjectName()
        {
            // Runs on every keystroke, so the tooltip below can appear while the user is still
            // typing.
            bool isNameCorrect = ASRNameChecker.CheckName(txtPrjName.Text);
            mPrjNameValid = isNameCorrect;
            // Clears any error color that DoCheck left on the step's long id, so marking from an
            // earlier check does not linger while editing.
            SetLongIdColor(DefaultColor);

            if (isNameCorrect)
            {
                txtPrjName.BackColor = mColPrjNameValid;
                // Turning the tooltip off also silences the field tooltips that ResetToolTips set;
                // they come back only once the name is invalid again.
                ToolTip.Active = false;
            }
            else
            {
                txtPrjName.BackColor = mColPrjNameInvalid;
                ToolTip.Active = true;
                SetError(txtPrjName, ASRNameChecker.GetLastErrorMsg());
                ToolTip.Show(ASRNameChecker.GetLastErrorMsg(), txtPrjName);
            }
            return isNameCorrect;
        }

        /// <summary>
        /// Mark Section with Errors
        /// </summary>
        /// <param name="sec">Section to mark</param>
        /// <param name="value">true if error - else okay</param>
        private void MarkWithError(Section sec, bool value)
        {
            // Every call also recolors the step's long id, so the last call in DoCheck decides its
            // color, not the worst result.
            Color val = value ? ErrorColor : DefaultColor;
            SetLongIdColor(val);
            switch (sec)
            {
                case Section.All:
                    lblPrjName.ForeColor = val;
                    lblDescr.ForeColor = val;
                    break;
                case Section.ProjectName:
                    lblPrjName.ForeColor = val;
                    break;
                case Section.Description:
                    lblDescr.ForeColor = val;
                    break;
                default:
                    // do nothing
                    break;
            }
        }

        /// <summary>
        /// Resets the ToolTips to the default values.
        /// </summary>
        private void ResetToolTips()
        {
            ToolTip.SetToolTip(this.lblPrjName, Resources.TTIP_GENERAL_NAME);
            ToolTip.SetToolTip(this.lblAuthor, Resources.TTIP_GENERAL_AUTHOR);
            ToolTip.SetToolTip(this.lblVersion, Resources.TTIP_GENERAL_VERSION);
            ToolTip.SetToolTip(this.lblDescr, Resources.TTIP_GENERAL_DESCRIPTION);
            ToolTip.SetToolTip(this.btnStep, Resources.TTIP_GENERAL);
            ToolTip.SetToolTip(this.lblStepName, Resources.TTIP_GENERAL);
            ToolTip.SetToolTip(this.radNewEcuConfig, Resources.TTIP_GENERAL_NEW_ECU_CONFIG);
            ToolTip.SetToolTip(this.radConvExistingConfig, Resources.TTIP_GENERAL_CONVERT_EXISTING_ECU_CONFIG);
        }
        #endregion

        #region Public Methods

        public override void SetOperationMode(OperationMode mode)
        {
            OpMode = mode;

            // A name is fixed in these modes, since an existing project or start-menu folder is
            // already bound to it.
            if ((OperationMode.Update == mode) 
                || (OperationMode.Edit == mode) 
                || (OperationMode.CreateOutOfExisting == mode)
                || (OperationMode.CreateOutOfExisting_FlexRayFBL == mode))
            {
                //Project name is not changeable in Edit or Convert mode
                txtPrjName.ReadOnly = true;
            }
            else
            {
                txtPrjName.ReadOnly = false;
            }

            //Adjust layout arrangement for Edit mode or Update mode
            if ((OperationMode.Edit == mode) 
                || (OperationMode.Update == mode ))
            {
                radNewEcuConfig.Enabled = false;
                radNewEcuConfig.Visible = false;
                radConvExistingConfig.Enabled = false;
                radConvExistingConfig.Visible = false;

                // Moves each control up 48 pixels into the space the hidden radio buttons used.
                // The fixed Y values match the designer layout, so changing the designer needs
                // these changed too; e.g. the name box goes from 88 to 40.
                int height = 48;

                //Shift all controls up by number of pixels defined in the 'height' variable
                lblPrjName.Location = new Point(lblPrjName.Location.X, 90 - height);
                txtPrjName.Location = new Point(txtPrjName.Location.X, 88 - height);

                lblAuthor.Location = new Point(lblAuthor.Location.X, 117 - height);
                txtAuthor.Location = new Point(txtAuthor.Location.X, 114 - height);

                lblVersion.Location = new Point(lblVersion.Location.X, 117 - height);
                txtVersion.Location = new Point(txtVersion.Location.X, 114 - height);

                lblDescr.Location = new Point(lblDescr.Location.X, 145 - height);
                txtDescr.Location = new Point(txtDescr.Location.X, 140 - height);
            }


            // MaxHeight is measured again because the description box may have moved up.
            SetSizes();
        }

        public override void SetFirstEditable()
        {
            txtPrjName.Focus();
        }
        #endregion

        #region EventHandler
        private void txt_TextChanged(object sender, EventArgs e)
        {
            if (sender.Equals(txtPrjName))
            {
                // NameChanged is only raised when the name is valid, so listeners may keep an
                // older valid name.
                if (CheckProjectName())
                {
                    OnNameChanged(new SettingChangedEventArgs<string>(txtPrjName.Text));
                }
            }
            else if (sender.Equals(txtAuthor))
            {
                OnAuthorChanged(new SettingChangedEventArgs<string>(txtAuthor.Text));
            }
            else if (sender.Equals(txtVersion))
            {
                OnVersionChanged(new SettingChangedEventArgs<string>(txtVersion.Text));
            }
            else if (sender.Equals(txtDescr))
            {
                OnDescriptionChanged(new SettingChangedEventArgs<string>(txtDescr.Text));
            }
        }
        private void radNewEcuConfig_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio buttons share this handler, so one click raises the event twice: once as
            // one button unchecks and once as the other checks.
            if (radConvExistingConfig != null)
            {
                OnCreateOutOfExistingChanged(new SettingChangedEventArgs<bool>(radConvExistingConfig.Checked));
            }
        }
        #endregion

        #region EvaluateValues
        /// <summary>
        /// Checks the entered values and marks the erroneous ones.
        /// </summary>
        /// <returns>true if all values are correct</returns>
        protected override bool DoCheck()
        {
            // marked with error
            bool error = false;

            // reset the marking
            MarkWithError(Section.All, false);

            // reset tooltips
            ResetToolTips();

            // project name

            if (string.IsNullOrEmpty(txtPrjName.Text))
            {
                // no name entered
                error = true;
                // An empty name is reported here and is never passed to ASRNameChecker.
                SetError(lblPrjName, Resources.TTIP_ERROR_GENERAL_NAME);
                MarkWithError(Section.ProjectName, true);
            }
            else
            {
                // verify name
                if (!ASRNameChecker.CheckName(txtPrjName.Text))
                {
                    // No SetError here: CheckProjectName already shows the name checker's message
                    // on every change.
                    error = true;
                    MarkWithError(Section.ProjectName, true);
                }

                //Check if project with this name already exists on Windows Startmenu
                try
                {
                    // Only new projects are checked; in Edit and Update modes the project's own
                    // start-menu folder would always match.
                    if ((OperationMode.Create == OpMode) || (OperationMode.CreateOutOfExisting == OpMode) || (OperationMode.CreateOutOfExisting_FlexRayFBL == OpMode))
                    {
                        StartmenuEntryReader smReader = new StartmenuEntryReader();
                        string[] smEntries = smReader.GetEntries();

                        foreach (string smEntry in smEntries)
                        {
                            // Names are compared ignoring case, matching how Windows treats folder
                            // names.
                            if (smEntry.ToLower().Equals(txtPrjName.Text.ToLower()))
                            {
                                //Project name was already used - verify that the folder holds the project's application entries
                                if (ContainsApplicationEntries(smReader.GetStartMenuEntryRoot(), smEntry))
                                {
                                    SetError(lblPrjName, Resources.TTIP_ERROR_GENERAL_PRJ_EXISTS + Environment.NewLine + Resources.TTIP_ERROR_GENERAL_PRJ_EXISTS_HINT);
                                    error = true;
                                    MarkWithError(Section.ProjectName, true);
                                    break;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    //Does not matter
                }
            }

            // description

            if (!string.IsNullOrEmpty(txtDescr.Text))
            {
                foreach (char c in txtDescr.Text)
                {
                    // Any char above 127 fails, so Latin-1 letters such as 'é' are rejected along
                    // with all other non-ASCII text.
                    if (c > 127) //The description field may contain only ANSI characters (used in file name)
                    {
                        SetError(lblDescr, "Only ANSI characters are supported. Please replace '" + c + "' with a valid character.");
                        MarkWithError(Section.Description, true);
                        error = true;
                        // Only the first bad character is reported.
                        break;
                    }
                }
            }

            // return 'ok'
            return (!error);
        }

        private bool ContainsApplicationEntries(string root, string existingPrj)
        {
            // Only files directly in the project folder count; subfolders are not searched. Throws
            // if the folder is missing, which DoCheck's catch absorbs.
            string[] filedNames = System.IO.Directory.GetFiles(Path.Combine(root, existingPrj));
            bool retVal = false;
            foreach (string filedName in filedNames)
            {
                string tmp = System.IO.Path.GetFileNameWithoutExtension(filedName).ToLower();
                // Matches shortcut file names without extension and ignoring case against the
                // resource names, so a file called "X.lnk" matches a resource "x".
                if (tmp.Equals(Properties.Resources.SH_LNK_NAME_CFG.ToLower())
                    || tmp.Equals(Properties.Resources.SH_LNK_NAME_DEV.ToLower())
                    || tmp.Equals(Properties.Resources.SH_LNK_NAME_EDIT.ToLower())
                    || tmp.Equals(Properties.Resources.SH_LNK_NAME_GENY.ToLower())
                    || tmp.Equals(Properties.Resources.SH_LNK_NAME_PRJ.ToLower())
                    || tmp.Equals(Properties.Resources.SH_LNK_NAME_SIP.ToLower())
                    || tmp.Equals(Properties.Resources.SH_LNK_NAME_UPDATE.ToLower()))
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }
        #endregion

        #region Enums
        private enum Section
        {
            All,
            ProjectName,
            Description
        } ;
        #endregion
    }
}
