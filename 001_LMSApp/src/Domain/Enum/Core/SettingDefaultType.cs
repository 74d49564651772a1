namespace LMS.App.Domain.Enum.Core
{
    /// <summary>
    /// One static property per SettingIdentifier member, read by name.
    /// </summary>
    public static class SettingDefaultType
    {
        public static SettingType DownloadOnlyUsingWifi => SettingType.Boolean;
    }
}
