namespace DVProjectAssistant
{
    /// <summary>
    /// The mode of the settings window and its panels.
    /// </summary>
    public enum OperationMode
    {
        Create,
        Edit,
        Update,
        CreateOutOfExisting,
        FlexRayFBL,
        Edit_FlexRayFBL,
        Update_FlexRayFBL,
        CreateOutOfExisting_FlexRayFBL
    }
}
