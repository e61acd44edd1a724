/*
 * Declares a tool through its calls for new, update, save-as and closing a workspace, each of
 * which gives a ReturnType. Flags tell which features the tool supports, and VersionInfo carries
 * the file version details of its executable.
 */
using System.Diagnostics;

namespace DVProjectAssistant.ExtTools
{
    /// <summary>
    /// A Developer tool reached through COM: the Developer itself or the RTE configurator.
    /// </summary>
    public interface IToolDv
    {
        FileVersionInfo VersionInfo { get; }

        string DescriptionName { get; }

        ReturnType CallSaveAs(string workspaceToOpen, string workspaceToSave);

        ReturnType CallNew(string prjFile);

        ReturnType CallUpdate(string dpaPrjFile, string dvWsFile);

        ReturnType CallCloseWorkspace();

        bool SupportsECUCSplitting { get; }

        bool SupportsSaveAs { get; }

        bool SupportsSaveAs314DAI4 { get; }

        bool SupportsSaveAs321 { get; }

        bool SupportsCreateProjectBasedOnExisting { get; }

        string GetPathToCurrentExe();

        bool NeedsFrTp { get; }

        bool SupportsDCFWorkspace { get; }

        bool SupportsCFG5 { get; }
    }
}
