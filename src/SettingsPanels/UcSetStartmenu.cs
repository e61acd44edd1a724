using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DVProjectAssistant.SettingsPanels
{
    /// <summary>
    /// Usercontrol for the miscellaneous options: start menu entries for the project, and the DBC
    /// extract for the bootloader.
    /// </summary>
    public partial class UcSetStartmenu : UcSettingsPanel
    {
        #region Constructor

        public UcSetStartmenu()
        {
            InitializeComponent();
            ToolTip.SetToolTip(this.btnStep, Resources.TTIP_STARTMENU);
            ToolTip.SetToolTip(this.lblStepName, Resources.TTIP_STARTMENU);
            ToolTip.SetToolTip(this.chkCreate, Resources.TTIP_STARTMENU_CREATE);
            ToolTip.SetToolTip(this.chkCreateDbcForFbl, Resources.TTIP_STARTMENU_CREATE_DBC_FOR_FBL);
            MaxHeight = chkCreateDbcForFbl.Location.Y + chkCreateDbcForFbl.Height + 8;
        }

        #endregion

        #region Events

        /// <summary>
        /// Event for signaling whether start menu entries are to be created.
        /// </summary>
        public event BoolSettingChangedHandler CreateChanged;

        /// <summary>
        /// Event for signaling whether the DBC extract for the bootloader is to be created.
        /// </summary>
        public event BoolSettingChangedHandler CreateDbcForFblChanged;

        #endregion

        #region Public Properties

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CreateEntries
        {
            get { return chkCreate.Checked; }
            set { chkCreate.Checked = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CreateDbcForFbl
        {
            get { return chkCreateDbcForFbl.Checked; }
            set { chkCreateDbcForFbl.Checked = value; }
        }

        #endregion

        #region EventHandler

        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            if (sender.Equals(chkCreate))
            {
                if (CreateChanged != null)
                    CreateChanged(this, new SettingChangedEventArgs<bool>(chkCreate.Checked));
            }
            else if (CreateDbcForFblChanged != null)
            {
                CreateDbcForFblChanged(this, new SettingChangedEventArgs<bool>(chkCreateDbcForFbl.Checked));
            }
        }

        #endregion
    }
}
