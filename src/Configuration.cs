using System.Xml.Serialization;

namespace ConfigurationManagement.MsBuild
{
    /// <summary>The exported file</summary>
    public class Configuration
    {
        [XmlElement]
        public ConfigurationSettingsGroup[] SettingsGroup;
    }

    /// <summary>The settings of one solution</summary>
    public class ConfigurationSettingsGroup
    {
        public string Name;
        [XmlElement]
        public ConfigurationSettingsGroupTag[] Tag;
    }

    /// <summary>A setting, with its default and values</summary>
    public class ConfigurationSettingsGroupTag
    {
        public string Key;
        public string DefaultValue;
        [XmlElement]
        public ConfigurationSettingsGroupTagEnvironment[] Environment;
    }

    /// <summary>A value in one environment</summary>
    public class ConfigurationSettingsGroupTagEnvironment
    {
        public string Name;
        public string ConfigurationValue;
    }
}
