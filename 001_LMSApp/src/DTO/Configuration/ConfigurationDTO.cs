/*
 * Names a configuration by its identifier; ConfigurationValueDTO pairs it with a value.
 */
namespace LMS.App.DTO.Configuration
{
    public class ConfigurationDTO
    {
        public string Identifier { get; set; }
    }
}
