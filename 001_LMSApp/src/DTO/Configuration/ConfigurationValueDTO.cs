namespace LMS.App.DTO.Configuration
{
    /// <summary>
    /// One configuration value with the configuration it belongs to.
    /// </summary>
    public class ConfigurationValueDTO
    {
        public ConfigurationDTO Configuration { get; set; }
        public string Value { get; set; }
    }
}
