/*
 * Interfaces for settings panels: a step id, errors each paired with a control, Elapse and
 * Collapse, plus separate lock and check contracts.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DVProjectAssistant.AutomationInterface.Data;

namespace DVProjectAssistant
{
    public interface ISettingsPanel
    {
        string StepLongId { get; }

        List<Pair<Control, string>> Errors { get; }

        void Elapse();

        void Collapse();
    }

    public interface ILock
    {
        bool Lock { get; set; }
    }

    public interface ICheck
    {
        bool Check();
    }
}
