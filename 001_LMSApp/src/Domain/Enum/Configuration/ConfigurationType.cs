/*
 * Configuration value kinds numbered 0 to 8, with User set apart at 100.
 */
namespace LMS.App.Domain.Enum.Configuration
{
    public enum ConfigurationType
    {
        String = 0,
        Integer = 1,
        LongString = 2,
        Image = 3,
        Boolean = 4,
        Date = 5,
        GUID = 6,
        Collection = 7,
        Email = 8,
        User = 100
    }
}
