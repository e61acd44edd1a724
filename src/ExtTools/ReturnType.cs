namespace DVProjectAssistant.ExtTools
{
    /// <summary>
    /// The result of an outside tool's call.
    /// </summary>
    public enum ReturnType
    {
        Success,
        Warning,
        Error,
        FatalError
    }

    /// <summary>
    /// The ECU kind a tool works on, mapped from the project's EcuType by Helper.GetECUType.
    /// </summary>
    public enum ECUType
    {
        None,
        Single,
        Multiple,
        MultipleConfig
    }

    /// <summary>
    /// The tools that ToolFactory hands out.
    /// </summary>
    public enum ApplicationType
    {
        Initial,
        Update,
        DVWorkspace_New,
        DVWorkspace_Update
    }
}
