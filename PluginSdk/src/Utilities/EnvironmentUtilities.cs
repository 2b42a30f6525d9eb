namespace Plugin.Sdk.Utilities
{
    public static class EnvironmentUtilities
    {
        /// <summary>
        /// Sentry's environment name for a release type: lower case, and "production" when blank.
        /// </summary>
        public static string PrettifyEnvironment(this string releaseType) =>
            string.IsNullOrWhiteSpace(releaseType) ? "production" : releaseType.Trim().ToLowerInvariant();
    }
}
