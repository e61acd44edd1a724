/*
 * Decides whether the current project's ECUC file may be edited: it returns true unless the file
 * is locked, in which case it first shows an error dialog naming the project.
 */
using DVProjectAssistant.EcucLocking;
using DVProjectAssistant.Misc;
using DVProjectAssistant.DataModel;

namespace DVProjectAssistant.EcucLocking
{
    class EcucLockingHelper
    {
        internal static bool IsEcuCLockable()
        {
            bool ecucLocked = false;
            string currentProjectEcucFile = Helper.GetECUCFilePath();
            // A null path skips the lock check, so it counts as lockable.
            if( currentProjectEcucFile != null)
            {
                ecucLocked = EcucLocking.IsEcucLocked(currentProjectEcucFile);
            }
            if(ecucLocked)
            {
                // The dialog is modal, so false is returned only after the user dismisses it.
                ShowEcucLockError(Project.Instance.General.Name);
                return false;
            }
            return true;
        }

        internal static void ShowEcucLockError(string projectName)
        {
            System.Windows.Forms.MessageBox.Show(string.Format("Project '{0}' is currently being edited by another tool. Please save the project and try again.", projectName), "ECUC is locked", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }
    }
}
