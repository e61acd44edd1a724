namespace DVProjectAssistant
{
    /// <summary>
    /// The kind of the selected Software Integration Package.
    /// </summary>
    public enum SIPType
    {
        NotSpecified,
        Normal,
        FBL_Fr,
        FBL_Telbevo
    }
}
