namespace DVProjectAssistant.PerformSteps
{
    /// <summary>
    /// The procedures that Apply in the settings window runs.
    /// </summary>
    public enum Procedure
    {
        Create,
        Edit,
        Update,
        CreateOutOfExisting
    }

    /// <summary>
    /// Carries out one procedure, through its progress form.
    /// </summary>
    public interface IPerformSteps
    {
        bool Perform();

        bool ErrorOccurred { get; }
    }
}
