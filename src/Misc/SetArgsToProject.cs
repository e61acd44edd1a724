/*
 * Copies command-line values from an ArgumentsInterpreter into the shared Project.Instance model
 * and reports which ones were applied. Null or empty values are skipped, so settings already in
 * the model stay as they are. Each applied value ORs its Arg flag into the returned mask.
 */
using System;
using DVProjectAssistant.DataModel;

namespace DVProjectAssistant.Misc
{
    /// <summary>
    /// Helper class to set the arguments to <see cref="IDataModel"/>.
    /// </summary>
    public static class SetArgsToProject
    {
        /// <summary>
        /// Sets the passed arguments from <see cref="ArgumentsInterpreter"/> into <see cref="IDataModel"/>.
        /// </summary>
        /// <param name="argIpreter">Object with interpreted arguments.</param>
        /// <returns>Bitmask describing which argument was successfully set.</returns>
        public static int SetProject(Misc.ArgumentsInterpreter argIpreter)
        {
            IDataModel project = Project.Instance;
            // Starts at Arg.None, so passing only a project folder and a DEV path returns
            // PathProjectFolder | PathToDEV.
            int returnValue = (int)Arg.None;

            if (!string.IsNullOrEmpty(argIpreter.PathProjectFolder))
            {
                project.Additional.ProjectFolder = argIpreter.PathProjectFolder;
                returnValue |= (int)Arg.PathProjectFolder;
            }
            if (!string.IsNullOrEmpty(argIpreter.PathDEV))
            {
                project.Tools.DEV = argIpreter.PathDEV;
                returnValue |= (int)Arg.PathToDEV;
            }
            if (!string.IsNullOrEmpty(argIpreter.PathCFGPro))
            {
                project.Tools.CFG = argIpreter.PathCFGPro;
                returnValue |= (int)Arg.PathToCfgPro;
            }
            if (!string.IsNullOrEmpty(argIpreter.PathGENy))
            {
                project.Tools.GENy = argIpreter.PathGENy;
                returnValue |= (int)Arg.PathToGENy;
            }
            if (!string.IsNullOrEmpty(argIpreter.PathDEVWs))
            {
                project.References.DvWs = argIpreter.PathDEVWs;
                returnValue |= (int)Arg.PathToDvWs;
                // Marks the workspace path as given from outside, together with its flag.
                project.References.DvWsIsPreSet = true;
            }
            // The SIP path sets no flag in the result. A path that is neither a SIP folder nor a
            // SIP root leaves the model unchanged.
            if (!string.IsNullOrEmpty(argIpreter.PathSIP))
            {
                if (SIP.IsDirSIP(argIpreter.PathSIP))
                {
                    project.Folders.SIP = argIpreter.PathSIP;
                }
                else if (SIP.IsDirSIPRoot(argIpreter.PathSIP))
                {
                    // For a SIP root, the folder returned by GetDirSIPRoot is stored rather than
                    // the argument itself.
                    project.Folders.SIP = SIP.GetDirSIPRoot(argIpreter.PathSIP);
                }
            }
            return returnValue;
        }
    }
}
