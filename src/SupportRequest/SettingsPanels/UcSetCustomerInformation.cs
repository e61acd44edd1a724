/*
 * A support-request settings step that collects a first name, a last name and an e-mail address,
 * exposed as read-only text properties. After the designer builds the controls, Initialize sets
 * the panel's maximum height and the label tooltips. DoCheck, the base class's validation hook,
 * first clears all error colouring. It then flags each empty field with a mandatory-setting error
 * on its label and reports success only when all three fields are filled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DVProjectAssistant.Misc;
using DVProjectAssistant.SettingsPanels;

namespace DVProjectAssistant.SupportRequest.SettingsPanels
{
    public partial class UcSetCustomerInformation : UcSettingsPanel
    {
        /// <summary>
        /// Selects which labels MarkWithError recolours; All is used to clear the marks before a
        /// check.
        /// </summary>
        private enum Section
        {
            All,
            FirstName,
            LastName,
            Mail

        }

        /// <summary>
        /// InitializeComponent must run first because SetSizes reads txtMail's position and size.
        /// </summary>
        public UcSetCustomerInformation()
        {
            InitializeComponent();
            Initialize();
        }

        private void Initialize()
        {
            SetSizes();
            ResetToolTips();
        }


        #region properties 
        public string UserFirstName
        {
            get { return txtFirstName.Text; }
        }

        public string UserLastName
        {
            get { return txtLastName.Text; }
        }

        public string UserEMail
        {
            get { return txtMail.Text; }
        }
        #endregion properties 

        private void SetSizes()
        {
            // The bottom edge of the e-mail box; with the designer layout this is 66 + 20 = 86.
            MaxHeight = txtMail.Location.Y + txtMail.Height;
        }

        /// <summary>
        /// Picks ErrorColor or DefaultColor and always applies it to the step's long id as well. A
        /// call with false for a single field therefore also resets the step colour.
        /// </summary>
        private void MarkWithError(Boolean value, Section sec)
        {
            Color bgCol = value ? ErrorColor : DefaultColor;
            SetLongIdColor(bgCol);

            switch (sec)
            {
                case Section.All:
                    lblFirstName.ForeColor = bgCol;
                    lblLastName.ForeColor = bgCol;
                    lblEMail.ForeColor = bgCol;
                    break;

                case Section.FirstName:
                    lblFirstName.ForeColor = bgCol;
                    break;

                case Section.LastName:
                    lblLastName.ForeColor = bgCol;
                    break;
                case Section.Mail:
                    lblEMail.ForeColor = bgCol;
                    break;
            }
        }

        private void ResetToolTips()
        {
            ToolTip.SetToolTip(lblFirstName, ToolTips.TTIP_CI_FN);
            ToolTip.SetToolTip(lblLastName, ToolTips.TTIP_CI_LN);
            ToolTip.SetToolTip(lblEMail, ToolTips.TTIP_CI_EMAIL);
        }

        #region interface implementations
        public override void SetFirstEditable()
        {
            txtFirstName.Focus();
        }

        /// <summary>
        /// returnValue actually means "some field is missing", so its negation is returned.
        /// Whitespace-only text passes. Example: an empty first name with the other two filled
        /// marks only that label and the step, and returns false.
        /// </summary>
        protected override Boolean DoCheck()
        {
            Boolean returnValue = false;
            MarkWithError(false, Section.All);

            if (String.IsNullOrEmpty(txtFirstName.Text))
            {
                SetError(lblFirstName, ToolTips.TTIP_ERROR_MANDATORY_SETTING);
                MarkWithError(true, Section.FirstName);
                returnValue = true;
            }

            if (String.IsNullOrEmpty(txtLastName.Text))
            {
                SetError(lblLastName, ToolTips.TTIP_ERROR_MANDATORY_SETTING);
                MarkWithError(true, Section.LastName);
                returnValue = true;
            }

            if (String.IsNullOrEmpty(txtMail.Text))
            {
                SetError(lblEMail, ToolTips.TTIP_ERROR_MANDATORY_SETTING);
                MarkWithError(true, Section.Mail);
                returnValue = true;
            }

            return !returnValue;
        }
        #endregion implementations
    }
}
