// Stand-in for the Salaros.Configuration INI reader, which no registry here serves: only the
// members the updater calls. The parsing is handed on to the ini-parser-netstandard package.
using System;
using System.Globalization;
using IniParser;
using IniParser.Model;

namespace Salaros.Configuration
{
    [Flags]
    public enum MultiLineValues
    {
        AllowMultiLineLiterals = 1,
        QuoteDelimitedValues = 2
    }

    public class ConfigParserSettings
    {
        /// <summary>
        /// Only QuoteDelimitedValues changes what GetValue returns; values are read one line each.
        /// </summary>
        public MultiLineValues MultiLineValues { get; set; }

        public CultureInfo Culture { get; set; }
    }

    public class ConfigParser
    {
        private readonly IniData _data;
        private readonly ConfigParserSettings _settings;

        public ConfigParser(string path, ConfigParserSettings settings)
        {
            _data = new FileIniDataParser().ReadFile(path);
            _settings = settings;
        }

        /// <summary>
        /// Returns the key's value, or null when the section or the key is missing.
        /// </summary>
        public string GetValue(string section, string key)
        {
            string value = _data[section]?[key];
            bool quoted = value != null && value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"';
            if (quoted && _settings.MultiLineValues.HasFlag(MultiLineValues.QuoteDelimitedValues))
            {
                return value.Substring(1, value.Length - 2);
            }
            return value;
        }
    }
}
