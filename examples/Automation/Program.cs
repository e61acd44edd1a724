// A program that drives the project assistant through its automation interface. On Windows it
// would create the COM object; COM activation does not exist under Mono, so it creates the class
// directly:
//   mono examples/Automation/bin/Debug/net48/Automation.exe <project folder> [<file.dpa to check>]
using System;
using DVProjectAssistant.AutomationInterface;

internal static class Program
{
    [STAThread]
    private static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: Automation.exe <project folder> [<file.dpa to check>]");
            return 2;
        }

        AutomationProjectAssistant assistant = new AutomationProjectAssistant();
        assistant.Settings.ShowForms = false;

        string errMsg;
        if (args.Length > 1)
        {
            assistant.CheckProjectFile(args[1], out errMsg);
            Console.WriteLine("Check of " + args[1] + ": " + (errMsg.Length == 0 ? "no errors" : errMsg));
        }

        string prjFile = string.Empty;
        assistant.CreateNewProject(args[0], string.Empty, string.Empty, string.Empty, "./Config/Developer/NewProject.dcf", ref prjFile);
        Console.WriteLine("Created: " + prjFile);

        assistant.CheckProjectFile(prjFile, out errMsg);
        Console.WriteLine("Check of " + prjFile + ": " + (errMsg.Length == 0 ? "no errors" : errMsg));
        return errMsg.Length == 0 ? 0 : 1;
    }
}
