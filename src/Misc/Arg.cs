using System;

namespace DVProjectAssistant.Misc
{
    /// <summary>
    /// The bits of the presets that SetArgsToProject took from the command line, as the panels'
    /// SetLockMode reads them (0x20 locks the SIP panel).
    /// </summary>
    [Flags]
    public enum Arg
    {
        None = 0,
        PathToDvWs = 1,
        PathProjectFolder = 2,
        PathToDEV = 4,
        PathToCfgPro = 8,
        PathToGENy = 16
    }
}
