/*
 * Turns a user control into a collapsible step panel: a header row with an expand/collapse button,
 * a step-number button and a caption, above a body that derived panels fill with their own
 * controls. Clicks and focus in the header raise ElapseRequest or CollapseRequest, and the owner
 * answers by calling Elapse or Collapse, which resize the panel between MinHeight and MaxHeight. A
 * shared lock flag blocks both the events and the resizing. SetOperationMode switches the body
 * controls between editable and read-only. Check clears the error list and then runs the derived
 * DoCheck, which records failures through SetError.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using DVProjectAssistant.AutomationInterface;
using DVProjectAssistant.AutomationInterface.Data;

#endregion

namespace DVProjectAssistant.SettingsPanels
{
    public partial class UcSettingsPanel : UserControl, ILock, ICheck, ISettingsPanel
    {
        #region members
        /// <summary>
        /// Collapsed height; the header controls end at y = 32 (btnStep at 4 plus 28), so 36 shows
        /// only the header row.
        /// </summary>
        private int mMinHeight = 36;
        private int mMaxHeight;
        private OperationMode mOpMode;
        private int mShortId;
        private bool mPanelLocked;
        private Color mColError = Color.Red;
        private Color mColDefault = Color.Black;
        private ToolTip _toolTip = new ToolTip();
        /// <summary>
        /// Each SetError call appends one control and message pair, so the same control can appear
        /// more than once; Check empties the list.
        /// </summary>
        private List<Pair<Control, string>> _errors = new List<Pair<Control, string>>();
        #endregion

        #region constructs


        // Summary:
        //      constructor
        public UcSettingsPanel()
        {
            InitializeComponent();

            mPanelLocked = false;

            mMinHeight = MinHeight;

            // Only controls that exist after this class's InitializeComponent get the handler;
            // controls that a derived class adds later do not.
            this.MouseEnter += new EventHandler(ResetToolTip);

            foreach (Control c in this.Controls)
            {
                c.MouseEnter += new EventHandler(ResetToolTip);
            }

            // 30000 ms keeps a tip on screen for 30 seconds.
            ToolTip.AutoPopDelay = 30000;
        }

        private void ResetToolTip(object sender, EventArgs e)
        {
            // Switching Active off and on hides any tip still showing, so the tip for the control
            // the mouse has entered can appear fresh.
            ToolTip.Active = false;
            ToolTip.Active = true;
        }

        #endregion

        #region events

        // Summary:
        //      raised to indicate that the user wants to elapse the panel
        public event ElapseRequestHandler ElapseRequest;

        // Summary:
        //      raised to indicate that the user wants to collapse the panel
        public event ElapseRequestHandler CollapseRequest;

        #endregion

        #region props

        public int StepShortId
        {
            get
            {
                return mShortId;
            }

            set
            {
                // Only 1 to 9 are accepted; any other value is ignored and the previous id and
                // image stay. For example, 5 stores 5 and shows Resources._5.
                if (value > 0 && value < 10)
                {
                    mShortId = value;
                    switch (mShortId)
                    {
                        case 0:
                            btnStep.Image = Resources._0;
                            break;
                        case 1:
                            btnStep.Image = Resources._1;
                            break;
                        case 2:
                            btnStep.Image = Resources._2;
                            break;
                        case 3:
                            btnStep.Image = Resources._3;
                            break;
                        case 4:
                            btnStep.Image = Resources._4;
                            break;
                        case 5:
                            btnStep.Image = Resources._5;
                            break;
                        case 6:
                            btnStep.Image = Resources._6;
                            break;
                        case 7:
                            btnStep.Image = Resources._7;
                            break;
                        case 8:
                            btnStep.Image = Resources._8;
                            break;
                        case 9:
                            btnStep.Image = Resources._9;
                            break;
                        case 10:
                            btnStep.Image = Resources._10;
                            break;
                    }
                }
            }
        }

        public string StepLongId
        {
            get
            {
                return lblStepName.Text;
            }
            set
            {
                // A null caption is ignored, leaving the old text.
                if (value != null)
                    lblStepName.Text = value;
            }
        }

        public bool IsElapsed
        {
            get
            {
                // With the default MinHeight of 36, a panel 150 high counts as elapsed and one 36
                // high does not.
                return Height > mMinHeight;
            }
        }

        [Browsable(true)]
        public int MinHeight
        {
            get { return mMinHeight; }
            set { mMinHeight = value; }
        }

        /// <summary>
        /// Hidden from designer serialization, so it must be set in code; the field starts at 0,
        /// and Elapse sets the height to whatever is stored.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MaxHeight
        {
            get { return mMaxHeight; }
            set { mMaxHeight = value; }
        }

        // Summary:
        //      gets/sets the foreground color of the panels "long id" label (the captin) when there is an error
        //      within the step
        [Browsable(true)]
        public Color ErrorColor
        {
            get { return mColError; }
            set { mColError = value; }
        }


        // Summary:
        //      gets/sets the foreground color of the panels "long id" label (the captin) when there error has
        //      been resolved 
        [Browsable(true)]
        public Color DefaultColor
        {
            get { return mColDefault; }
            set { mColDefault = value; }
        }

        public OperationMode OpMode
        {
            get { return this.mOpMode; }
            set { this.mOpMode = value; }
        }

        [Browsable(false)]
        public Button ElCol
        {
            get { return btnElColl; }
        }

        public ToolTip ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; }
        }

        
        public List<Pair<Control, string>> Errors
        {
            get { return _errors; }
        }

        #endregion

        #region event raising methods

        // Summary:
        //      raises the ElapseRequest event
        protected virtual void OnElapseRequest(EventArgs e)
        {
            // Nothing is raised while the panel is locked or has no subscribers.
            if (ElapseRequest != null && !mPanelLocked)
                ElapseRequest(this, e);
        }

        // Summary:
        //      raises the CollapseRequest event
        protected virtual void OnCollapseRequest(EventArgs e)
        {
            if (CollapseRequest != null && !mPanelLocked)
                CollapseRequest(this, e);
        }

        #endregion

        #region impl. of ISettingsPanel

        public void Elapse()
        {
            // A locked panel keeps its height and icon.
            if (!mPanelLocked)
            {
                this.Height = mMaxHeight;
                // Index 1 in imgsElapse is the collapse icon, shown while the panel is open; index
                // 0 is the elapse icon.
                btnElColl.ImageIndex = 1;
            }
        }

        public void Collapse()
        {
            if (!mPanelLocked)
            {
                this.Height = mMinHeight;
                btnElColl.ImageIndex = 0;
            }
        }

        public virtual void SetOperationMode(OperationMode mode)
        {
            // Calling again with the current mode does nothing, so controls changed by hand in
            // between are not reset.
            if (mOpMode != mode)
            {
                // Only text boxes that an Edit or Update mode made read-only are opened again by a
                // create mode; boxes that a panel keeps read-only itself stay so.
                bool leavesReadOnlyMode = mOpMode == OperationMode.Edit || mOpMode == OperationMode.Update
                    || mOpMode == OperationMode.Edit_FlexRayFBL || mOpMode == OperationMode.Update_FlexRayFBL;
                // For example, going from Edit to Create makes leavesReadOnlyMode true, so text
                // boxes become writable again; going from Create to CreateOutOfExisting leaves
                // their ReadOnly flag untouched.
                mOpMode = mode;

                // update enabled state of all provided controls
                foreach (Control c in Controls)
                {
                    // Header parts, labels and panels are skipped, and the loop covers only direct
                    // children; controls nested inside a Panel are not changed.
                    if (!(c is Label || c is Panel || c == btnElColl || c == btnStep))
                    {
                        switch (mOpMode)
                        {
                            case OperationMode.Create:
                            case OperationMode.CreateOutOfExisting:
                            case OperationMode.FlexRayFBL:
                            case OperationMode.CreateOutOfExisting_FlexRayFBL:
                                c.Enabled = true;
                                if (c is TextBox && leavesReadOnlyMode)
                                    (c as TextBox).ReadOnly = false;
                                break;
                            case OperationMode.Edit:
                            case OperationMode.Update:
                            case OperationMode.Edit_FlexRayFBL:
                            case OperationMode.Update_FlexRayFBL:
                                // Text boxes stay enabled but read-only, so their text can still
                                // be selected and copied; every other control is disabled.
                                if (c is TextBox)
                                    (c as TextBox).ReadOnly = true;
                                else
                                    c.Enabled = false;
                                break;                            
                            // Any other mode leaves the controls as they are.
                            default:
                                break;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Derived panels override this to put focus on their first input control.
        /// </summary>
        public virtual void SetFirstEditable()
        {
            this.lblStepName.Focus();
        }

        /// <summary>
        /// Empty here; derived panels override it.
        /// </summary>
        public virtual void SetLockMode(int lockModes)
        {
        }

        public void SetLongIdColor(Color col)
        {
            lblStepName.ForeColor = col;
        }

        /// <summary>
        /// Hook called by the Lock setter right after a lock is applied.
        /// </summary>
        public virtual void LockSet()
        {
        }

        /// <summary>
        /// Empty hook for derived panels.
        /// </summary>
        public virtual void PreInit()
        {

        }

        protected virtual void SetError(Control control, string error)
        {
            _errors.Add(new Pair<Control, string>(control, error));
            // The message becomes the control's tooltip, so hovering the control shows why it
            // failed.
            ToolTip.SetToolTip(control, error);
            // The caption turns ErrorColor as soon as any error is recorded.
            SetLongIdColor(ErrorColor);
        }

        #endregion

        public void attachFocusChangedListeners()
        {
            // Each call adds another handler to every direct child, so calling it twice runs
            // control_GotFocus twice per focus change.
            foreach (Control c in Controls)
            {
                c.GotFocus += new EventHandler(control_GotFocus);
            }
        }

        #region event handlers of controls

        private void UcSettingsPanel_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // e.Y is measured in the clicked control's own coordinates, so header clicks fall
                // below 36; for example, a left click at y = 20 on a collapsed panel requests
                // elapse. Clicks lower in the body and right clicks do nothing.
                if (e.Y < mMinHeight)
                {
                    if (!IsElapsed)
                        OnElapseRequest(new EventArgs());
                    else
                        OnCollapseRequest(new EventArgs());
                }
            }
        }

        private void btn_GotFocus(object sender, EventArgs e)
        {
            SetFirstEditable();
        }

        private void control_GotFocus(object sender, EventArgs e)
        {
            // Moving focus into a collapsed panel asks the owner to open it, so the focused
            // control becomes visible.
            if (!IsElapsed)
                OnElapseRequest(new EventArgs());            
        }
        #endregion

        #region impl. of ILock

        public bool Lock
        {
            get
            {
                return this.mPanelLocked;
            }
            set
            {
                this.mPanelLocked = value;
                if (this.mPanelLocked)
                {
                    this.lblStepName.ForeColor = Color.Gray;
                    // Index 2 is the padlock image; unlocking does not change the icon back.
                    this.btnElColl.ImageIndex = 2;
                    this.LockSet();                    
                }
                else
                    this.lblStepName.ForeColor = Color.Black;
            }
        }

        #endregion

        #region ICheck Members

        public bool Check()
        {
            // Errors from an earlier check are dropped before DoCheck records new ones through
            // SetError.
            _errors.Clear();
            return DoCheck();
        }

        #endregion

        protected virtual bool DoCheck()
        {
            // The base panel has nothing to validate, so it always passes; derived panels override
            // this.
            return true;
        }
    }
}
