namespace DVProjectAssistant.ExtTools
{
    /// <summary>
    /// Runs the SIP's bootloader data generator (APPL2FBL_EXE) on one application ECU extract,
    /// the same way as the system description processor.
    /// </summary>
    class ToolApplToFbl : ToolSystemDescrProcessor
    {
        public ToolApplToFbl(string sipPath)
            : base(sipPath, Resources.APPL2FBL_EXE)
        {
        }
    }
}
