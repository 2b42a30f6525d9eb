namespace Plugin.Sdk.Interfaces
{
    /// <summary>
    /// The plugin's constants for error reports; an empty SentryDsn sends none.
    /// </summary>
    public interface IGeneralConstantsService
    {
        string SentryDsn { get; }

        string ReleaseType { get; }

        string ReleaseVersion { get; }
    }
}
