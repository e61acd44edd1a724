// Stand-in for DVDevApp.dll, the Developer tool's DLL interface (Vector.DaVinci.Interface). It
// answers 0 for success and 1 for a failed call, and works on workspace files through
// Stubs.DeveloperTool.Workspace.
using System;

namespace Vector.DaVinci.Interface
{
    public class DVDevApp
    {
        private readonly Stubs.DeveloperTool.Workspace mWorkspace = new Stubs.DeveloperTool.Workspace();

        public void Int(string pathToDll)
        {
            if (!System.IO.File.Exists(pathToDll))
                throw new System.IO.FileNotFoundException("DLL not found", pathToDll);
        }

        public bool SupportsNewWorkspaceMode() { return true; }

        public bool SupportsUpdateECUProject() { return true; }

        public bool SupportsSaveWorkspaceAs() { return true; }

        public int NewWorkspaceMode(string projectFile, string mode) { return Run(() => mWorkspace.New(projectFile)); }

        public int UpdateECUProject(string projectFile) { return Run(() => mWorkspace.Update(projectFile)); }

        public int SaveWorkspaceAs(string projectFile, string workspaceToSave, string workspaceToOpen, string format)
        {
            return Run(() => mWorkspace.SaveAs(workspaceToOpen, workspaceToSave, format));
        }

        private static int Run(Action call)
        {
            try
            {
                call();
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
