using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using CyneTra;
using CyvaRix.Config;

namespace ozSMSServer
{
    /// <summary>
    /// Copies settings between the settings contracts (ConfigDriver, ConfigUser, ConfigEngine, RouteEntry)
    /// and the plugins' ozHashtable settings, each field under its [ConfigName] key (or its own name):
    /// bools as "on"/"off", enums by member name, numbers in invariant format. A null string is "not set".
    /// </summary>
    public static class ConfigMapper
    {
        public static void ToSettings(object config, ozHashtable settings)
        {
            foreach (FieldInfo field in config.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = field.GetValue(config);
                if (value == null)
                {
                    continue;
                }
                settings[KeyOf(field)] = value is bool ? ((bool)value ? "on" : "off") : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Fills the fields whose keys the settings hold; a value that does not parse leaves its field as it is.
        /// </summary>
        public static T FromSettings<T>(ozHashtable settings, T config)
        {
            foreach (FieldInfo field in config.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                string value = settings[KeyOf(field)] as string;
                if (value == null)
                {
                    continue;
                }
                try
                {
                    if (field.FieldType == typeof(bool))
                    {
                        field.SetValue(config, OnOff(settings, KeyOf(field)));
                    }
                    else if (field.FieldType.IsEnum)
                    {
                        field.SetValue(config, Enum.Parse(field.FieldType, value, true));
                    }
                    else
                    {
                        field.SetValue(config, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                    }
                }
                catch (Exception)
                {
                }
            }
            return config;
        }

        /// <summary>
        /// Reads an on/off setting as the plugins do ("off,on" from a form's check box is on); missing is off.
        /// </summary>
        public static bool OnOff(ozHashtable settings, string key)
        {
            return OzValueValidator.CheckValueOnOffOff(null, key, settings).GetBoolParamValue;
        }

        private static string KeyOf(FieldInfo field)
        {
            ConfigName name = (ConfigName)Attribute.GetCustomAttribute(field, typeof(ConfigName));
            return name != null ? name.Name : field.Name;
        }
    }

    /// <summary>
    /// The server's settings file (ozSMSServer.conf in the config dir): engine keys first, then sections
    /// "[driver NAME]", "[user NAME]" and "[route NAME]", each a list of "key=value" lines; '#' starts a comment.
    /// </summary>
    public class ServerConfigFile
    {
        public class Section
        {
            public string Kind, Name;
            public ozHashtable Settings = new ozHashtable();
        }

        public ozHashtable Engine = new ozHashtable();
        public List<Section> Sections = new List<Section>();

        public static ServerConfigFile Load(string fileName)
        {
            ServerConfigFile file = new ServerConfigFile();
            ozHashtable current = file.Engine;
            foreach (string rawLine in File.ReadAllLines(fileName))
            {
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    string[] head = line.Substring(1, line.Length - 2).Trim().Split(new[] { ' ' }, 2);
                    Section section = new Section { Kind = head[0].ToLowerInvariant(), Name = head.Length > 1 ? head[1].Trim() : "" };
                    file.Sections.Add(section);
                    current = section.Settings;
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    current[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return file;
        }
    }
}
