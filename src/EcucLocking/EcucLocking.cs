namespace DVProjectAssistant.EcucLocking
{
    /// <summary>
    /// Asks the project lock library whether another tool holds the ECUC file.
    /// </summary>
    internal static class EcucLocking
    {
        private const int TIMEOUT_MS = 1000;

        internal static bool IsEcucLocked(string ecucFile)
        {
            uint handle = EcucLockingWrapper.CreatePLHandle(ecucFile, System.IntPtr.Zero, System.IntPtr.Zero, System.IntPtr.Zero, TIMEOUT_MS);
            try
            {
                return EcucLockingWrapper.GetPLProjectState(handle) == EcucLockingWrapper.PLProjectState.kPSReadOnly;
            }
            finally
            {
                EcucLockingWrapper.DeletePLHandle(handle);
            }
        }
    }
}
