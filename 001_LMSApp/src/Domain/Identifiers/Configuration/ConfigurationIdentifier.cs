namespace LMS.App.Domain.Identifiers.Configuration
{
    /// <summary>
    /// Keys and sections of the configuration read by section.
    /// </summary>
    public static class ConfigurationIdentifier
    {
        public const string Skin = "Skin";

        public static class Sections
        {
            public const string LMS = "LMS";
            public const string NOTIFICATION = "NOTIFICATION";
            public const string MEDIA = "MEDIA";
        }
    }
}
