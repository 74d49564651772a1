namespace LMS.App.Domain.Identifiers.Configuration
{
    /// <summary>
    /// Keys of the legacy configuration read.
    /// </summary>
    public static class ConfigurationLegacyIdentifier
    {
        public const string LoginFieldType = "LoginFieldType";
        public const string ShowPasswordChange = "ShowPasswordChange";
        public const string TrainingTabOrder = "TrainingTabOrder";
    }
}
