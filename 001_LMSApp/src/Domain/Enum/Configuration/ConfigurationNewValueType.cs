/*
 * Two value kinds: Default as 0 and System as 1.
 */
namespace LMS.App.Domain.Enum.Configuration
{
    public enum ConfigurationNewValueType
    {
        Default = 0,
        System = 1
    }
}
