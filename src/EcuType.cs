namespace DVProjectAssistant
{
    /// <summary>
    /// The input kind of a project. The last entries store it by name.
    /// </summary>
    public enum EcuType
    {
        Single,
        MultiEcu,
        MulitConfig
    }
}
