/*
 * Keeps one process-wide list of ControllableForm instances and reports changes to it. Register
 * copies the current ShowForms value into the form, adds it, raises PropertyChanged for
 * ActiveForms and then FormRegister. Unregister removes the form and raises the matching pair.
 * Null forms are ignored by both.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DVProjectAssistant.AutomationInterface
{
    public class ControllableFormManager : INotifyPropertyChanged
    {
        public delegate void ControllableFormDelegate(ControllableForm form);

        public event ControllableFormDelegate FormRegister;
        public event ControllableFormDelegate FormUnregister;

        private bool _showForms = true;
        /// <summary>
        /// Duplicates are allowed: registering a form twice adds it twice, and Remove drops only
        /// the first occurrence.
        /// </summary>
        private List<ControllableForm> _activeForms = new List<ControllableForm>();

        private ControllableFormManager() { }

        /// <summary>
        /// Created when the type is first used; with the private constructor, Instance is the only
        /// way to reach a manager.
        /// </summary>
        private static ControllableFormManager _instance = new ControllableFormManager();

        #region Properties
        public bool ShowForms
        {
            get { return _showForms; }
            set
            {
                // Forms already registered keep their old value; only Register copies ShowForms
                // into a form.
                _showForms = value;
            }
        }

        public IEnumerable<ControllableForm> ActiveForms
        {
            // Exposes the live list, so enumerating it while Register or Unregister runs throws
            // InvalidOperationException.
            get { return _activeForms; }
        }

        public static ControllableFormManager Instance
        {
            get
            {
                return _instance;
            }
        }
        #endregion

        #region Methods
        public void Register( ControllableForm form )
        {
            if ( form == null )
            {
                return;
            }

            form.ShowForm = ShowForms;
            _activeForms.Add( form );
            FirePropertyChanged( "ActiveForms" );
            if ( FormRegister != null )
            {
                FormRegister( form );
            }
        }

        public void Unregister( ControllableForm form )
        {
            if ( form == null )
            {
                return;
            }

            _activeForms.Remove( form );
            FirePropertyChanged( "ActiveForms" );

            if ( FormUnregister != null )
            {
                FormUnregister( form );
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropertyChanged( string propertyName )
        {
            if ( PropertyChanged != null )
            {
                // Handlers receive a null sender and must identify the change from the property
                // name alone.
                PropertyChanged( null, new PropertyChangedEventArgs( propertyName ) );
            }
        }
        #endregion

        void form_FormClosed( object sender, FormClosedEventArgs e )
        {
            // The cast throws InvalidCastException if the sender is not a ControllableForm.
            // Removing a form that is not in the list does nothing.
            _activeForms.Remove( (ControllableForm)sender );
            FirePropertyChanged( "ShownForms" );
        }
    }
}
