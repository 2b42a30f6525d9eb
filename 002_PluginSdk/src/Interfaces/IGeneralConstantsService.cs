namespace Plugin.Sdk.Interfaces
{
    /// <summary>
    /// The plugin's constants for error reports.
    /// </summary>
    public interface IGeneralConstantsService
    {
        /// <summary>
        /// Where error reports go; empty sends none.
        /// </summary>
        string SentryDsn { get; }

        string ReleaseType { get; }

        string ReleaseVersion { get; }
    }
}
