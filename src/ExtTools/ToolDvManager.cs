namespace DVProjectAssistant.ExtTools
{
    /// <summary>
    /// Holds process-wide state about which DaVinci instance is active.
    /// </summary>
    public static class ToolDvManager
    {
        /// <summary>
        /// Enum containing the available DaVinci instance types.
        /// </summary>
        public enum DvType
        {
            DEV = 0,
            RTEConfig
        }

        /// <summary>
        /// Defaults to DEV, the enum's zero value, until SetActive is called.
        /// </summary>
        private static DvType mActiveType;
        private static bool mLocked;
        private static bool mIsCOMSet;

        public static bool Locked
        {
            get { return mLocked; }
            set { mLocked = value; }
        }

        public static bool IsCOMSet
        {
            get { return mIsCOMSet; }
            set { mIsCOMSet = value; }
        }

        /// <summary>
        /// Gets whether at least one instance is available.
        /// </summary>
        /// <returns>True if at least one DaVinci instance is available else false</returns>
        public static bool IsInstanceAvailable
        {
            get 
            {
                // Once the COM flag is set, availability is reported without checking either
                // instance.
                if (mIsCOMSet)
                {
                    return true;
                }

                // Check whether any instance is available.
                return ToolDvDEV.IsDEVAvailable || ToolDVRTEConfig.IsAvailable;
            }
        }

        /// <summary>
        /// Gets whether active instance is available.
        /// </summary>
        /// <returns>True if active DaVinci instance is available else false</returns>
        public static bool IsActiveInstanceAvailable
        {
            get 
            {                
                if (mActiveType == DvType.DEV)
                {
                    // Check whether instance is available.
                    return ToolDvDEV.IsDEVAvailable;
                }
                else
                {
                    // Check whether instance is available.
                    return ToolDVRTEConfig.IsAvailable;
                }
            }
        }

        /// <summary>
        /// Sets the active instance.
        /// </summary>
        /// <param name="dvType">The instance type.</param>
        public static void SetActive(DvType dvType)
        {
            // While Locked, every request to change the active type is ignored, including those
            // made by GetInstalledInstances.
            if (!Locked)
            {
                mActiveType = dvType;
            }            
        }

        /// <summary>
        /// Gets the active instance.
        /// </summary>
        /// <returns>The active instance or if unknown the DEV instance if available else NULL.</returns>
        public static IToolDv GetActive()
        {
            // With COM set the active type decides; otherwise DEV is preferred whenever it is
            // available, regardless of mActiveType.
            if (mIsCOMSet)
            {
                if (mActiveType == DvType.DEV)
                {
                    return ToolDvDEV.Instance;
                }
                else if (mActiveType == DvType.RTEConfig)
                {
                    return ToolDVRTEConfig.Instance;
                }
                return null;
            }

            if (ToolDvDEV.IsDEVAvailable)
            {
                return ToolDvDEV.Instance;
            }
            else if (ToolDVRTEConfig.IsAvailable)
            {
                return ToolDVRTEConfig.Instance;
            }
            
            return null;
        }

        /// <summary>
        /// This method call null set methods of instances and comands GC thereafter.
        /// </summary>
        public static void SetInstancesToNull()
        {
            ToolDvDEV.Instance.SetInstanceToNull();
            ToolDVRTEConfig.Instance.SetInstanceToNull();

            // The collection runs after both instances are dropped so their finalizers can run
            // before this method returns.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Gets all available installed instances and sets the active instance to the last one found. 
        /// </summary>
        public static string[] GetInstalledInstances()
        {
            System.Collections.Generic.List<string> paths = new System.Collections.Generic.List<string>();

            string devPath = ToolDvDEV.GetRegisteredExePath();
            string cfgPath = ToolDVRTEConfig.GetRegisteredExePath();

            // When both are installed RTEConfig is set active last and so wins; the returned array
            // always lists DEV first.
            if (!string.IsNullOrEmpty(devPath))
            {
                paths.Add(devPath);
                SetActive(DvType.DEV);
            }
            if (!string.IsNullOrEmpty(cfgPath))
            {
                paths.Add(cfgPath);
                SetActive(DvType.RTEConfig);
            }

            return paths.ToArray();
        }

        /// <summary>
        /// Gets if path corresponds to a DaVinciDEV instance
        /// </summary>
        /// <param name="path">DaVinci instance path to check.</param>
        /// <returns>True, when a DaVinciDEV path was handed over, otherwise false.</returns>
        public static bool IsDEVPath(string path)
        {
            bool retVal = false;

            if (!string.IsNullOrEmpty(path))
            {
                // Trailing whitespace and case are ignored, so "C:\X\DaVinciDEV.EXE " matches.
                retVal = path.TrimEnd().ToLower().EndsWith("davincidev.exe");
            }

            return retVal;
        }

        /// <summary>
        /// Gets if path corresponds to a DVRTEConfig instance
        /// </summary>
        /// <param name="path">DaVinci instance path to check.</param>
        /// <returns>True, when a DVRTEConfig path was handed over, otherwise false.</returns>
        public static bool IsRTECfgPath(string path)
        {
            bool retVal = false;

            if (!string.IsNullOrEmpty(path))
            {
                retVal = path.TrimEnd().ToLower().EndsWith("dvrteconfig.exe");
            }

            return retVal;
        }
    }
}
