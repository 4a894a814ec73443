using System.Configuration;

namespace CatalogLoaderWebAPI.Properties
{
    /// <summary>
    /// The service's settings, read from App.config: the address it listens on and the folder of its .clp files.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [ApplicationScopedSetting]
        [DefaultSettingValue("http://localhost:8000/")]
        public string ServiceUrl
        {
            get { return (string)this["ServiceUrl"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Data")]
        public string DataFolder
        {
            get { return (string)this["DataFolder"]; }
        }
    }
}
