using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace DALRINOR.Entity.Storage.SQLite
{
    /// <summary>
    /// Reads and writes an .ini file ([Section] lines and key=value lines; ; and # start comments). Reads without a
    /// section name use <see cref="Section"/>; every write is saved to the file at once, keeping its other lines.
    /// Section and key names ignore case.
    /// </summary>
    public class IniReader
    {
        private readonly string _FileName;

        public IniReader(string fileName)
        {
            _FileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
        }

        public string Section { get; set; }

        /// <summary>The value of <paramref name="key"/> in <see cref="Section"/>, or an empty string.</summary>
        public string ReadString(string key) => ReadString(Section, key, string.Empty);

        public string ReadString(string section, string key, string defaultValue)
        {
            var lines = Load();
            var index = Find(lines, section, key, out _);
            return index < 0 ? defaultValue : ValueOf(lines[index]);
        }

        public int ReadInteger(string key, int defaultValue)
        {
            return int.TryParse(ReadString(Section, key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        public void Write(string key, string value) => Write(Section, key, value ?? string.Empty);

        public void Write(string key, int value) => Write(Section, key, value.ToString(CultureInfo.InvariantCulture));

        public void Write(string key, bool value) => Write(Section, key, value.ToString());

        private void Write(string section, string key, string value)
        {
            if (string.IsNullOrEmpty(section))
                throw new InvalidOperationException("Set Section before writing.");
            var lines = Load();
            var index = Find(lines, section, key, out var sectionEnd);
            var line = key + "=" + value;
            if (index >= 0)
                lines[index] = line;
            else if (sectionEnd >= 0)
                lines.Insert(sectionEnd, line);
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(line);
            }
            File.WriteAllLines(_FileName, lines, Encoding.UTF8);
        }

        private List<string> Load()
        {
            return File.Exists(_FileName) ? new List<string>(File.ReadAllLines(_FileName)) : new List<string>();
        }

        /// <summary>
        /// Index of the key's line in the section, or -1; <paramref name="sectionEnd"/> is where a new key of the
        /// section goes (-1 when the section is missing).
        /// </summary>
        private static int Find(List<string> lines, string section, string key, out int sectionEnd)
        {
            sectionEnd = -1;
            var inSection = false;
            for (var i = 0; i < lines.Count; i++)
            {
                var text = lines[i].Trim();
                if (text.StartsWith("[", StringComparison.Ordinal) && text.EndsWith("]", StringComparison.Ordinal))
                {
                    if (inSection)
                        return -1;
                    inSection = string.Equals(text.Substring(1, text.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                        sectionEnd = i + 1;
                    continue;
                }
                if (!inSection || text.Length == 0 || text[0] == ';' || text[0] == '#')
                {
                    if (inSection && text.Length > 0)
                        sectionEnd = i + 1;
                    continue;
                }
                sectionEnd = i + 1;
                var equals = text.IndexOf('=');
                if (equals > 0 && string.Equals(text.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        private static string ValueOf(string line)
        {
            var value = line.Substring(line.IndexOf('=') + 1).Trim();
            if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                value = value.Substring(1, value.Length - 2);
            return value;
        }
    }
}
