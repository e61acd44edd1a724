// Stand-in for the COM interop libraries of the Developer tool (Interop.DaVinciDEVMAPLib) and the
// RTE configurator (Interop.DVRteConfigMAPLib), with the members the project calls. Each
// ApplicationClass works on workspace files through Stubs.DeveloperTool.Workspace.
namespace Interop.DaVinciDEVMAPLib
{
    public interface IApplication
    {
        void SaveWorkspaceAs(string workspaceToOpen, string workspaceToSave, string format);

        void NewWorkspace(string projectFile);

        void OpenWorkspace(string workspaceFile);

        void UpdateECUProject(string projectFile);
    }

    public interface IApplication2
    {
        void CloseWorkspace(bool save);
    }

    public class ApplicationClass : IApplication, IApplication2
    {
        private readonly Stubs.DeveloperTool.Workspace mWorkspace = new Stubs.DeveloperTool.Workspace();

        public void SaveWorkspaceAs(string workspaceToOpen, string workspaceToSave, string format) { mWorkspace.SaveAs(workspaceToOpen, workspaceToSave, format); }

        public void NewWorkspace(string projectFile) { mWorkspace.New(projectFile); }

        public void OpenWorkspace(string workspaceFile) { mWorkspace.Open(workspaceFile); }

        public void UpdateECUProject(string projectFile) { mWorkspace.Update(projectFile); }

        public void CloseWorkspace(bool save) { mWorkspace.Close(); }
    }
}

namespace Interop.DVRteConfigMAPLib
{
    public interface IApplication : Interop.DaVinciDEVMAPLib.IApplication
    {
    }

    public interface IApplication2 : Interop.DaVinciDEVMAPLib.IApplication2
    {
    }

    public class ApplicationClass : Interop.DaVinciDEVMAPLib.ApplicationClass, IApplication, IApplication2
    {
    }
}
