/*
 * Holds contact and release details for a support request as plain get/set properties, with no
 * validation or defaults beyond null.
 */
using System.Text;
namespace DVProjectAssistant.SupportRequest.RequestModel
{
    class CustomerInfo
    {        
        private string mCBD;
        private string mRelease;
        private string mFirstName;
        private string mLastName;
        private string mEMail;

        public string CBD
        {
            get
            {
                return mCBD;
            }
            set
            {
                mCBD = value;
            }
        }
        
        public string Release
        {
            get
            {
                return mRelease;
            }
            set
            {
                mRelease = value;
            }
        }
        
        public string FirstName
        {
            get
            {
                return mFirstName;
            }
            set
            {
                mFirstName = value;
            }
        }
        
        public string LastName
        {
            get
            {
                return mLastName;
            }
            set
            {
                mLastName = value;
            }
        }
        
        public string EMail
        {
            get
            {
                return mEMail;
            }
            set
            {
                mEMail = value;
            }
        }
        
        /// <summary>
        /// Only CBD and Release are included, each on its own line; first name, last name and
        /// e-mail are left out, and a null field prints as nothing after its label.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("CBD: " + mCBD);
            sb.AppendLine("Release: " + mRelease);
            return sb.ToString();
        }
    }
}
