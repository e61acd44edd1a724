namespace DVProjectAssistant.Misc
{
    /// <summary>
    /// A Software Integration Package folder and what it supports.
    /// </summary>
    public interface ISIP
    {
        string Name { get; }

        string Path { get; }

        int RelNumber { get; }

        bool IsFBLSIP { get; }

        bool IsTelbevoSIP { get; }

        bool IsEvlelixSIP { get; }

        bool ContainsFBLExtractor { get; }

        string[] GetSupportedPlatforms();

        string[] GetSupportedCompilersByPlatform(string platform);

        string[] GetSupportedDerivativesByPlatform(string platform);
    }
}
