namespace LMS.App.Domain.Enum.Core
{
    /// <summary>
    /// One static property per SettingIdentifier member, read by name and stored as its ToString.
    /// </summary>
    public static class SettingDefaultValue
    {
        public static bool DownloadOnlyUsingWifi => true;
    }
}
