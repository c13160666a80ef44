using System;
using System.Collections.Generic;

namespace DALRINOR.GPS
{
    /// <summary>
    /// A user's layout for one grid column: its header name, its position and whether it shows.
    /// </summary>
    public interface IRemodelable
    {
        string Name { get; }

        int Index { get; }

        bool Visible { get; }
    }

    public class Remodelable : IRemodelable
    {
        private const char EntrySeparator = ';';
        private const char FieldSeparator = ',';

        public Remodelable(string name, int index, bool visible)
        {
            Name = name;
            Index = index;
            Visible = visible;
        }

        public string Name { get; }

        public int Index { get; }

        public bool Visible { get; }

        /// <summary>
        /// Reads a layout saved as "name,index,visible" entries separated by ';', for example
        /// "Road Name,0,True;MP,1,False". The last two commas of an entry end the name, so names
        /// may hold commas. Entries that do not parse are skipped.
        /// </summary>
        public static IEnumerable<IRemodelable> ParseSettingsString(string settings)
        {
            if (string.IsNullOrEmpty(settings))
            {
                yield break;
            }
            foreach (string entry in settings.Split(new[] { EntrySeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                int visibleAt = entry.LastIndexOf(FieldSeparator);
                int indexAt = visibleAt > 0 ? entry.LastIndexOf(FieldSeparator, visibleAt - 1) : -1;
                int index;
                bool visible;
                if (indexAt > 0
                    && int.TryParse(entry.Substring(indexAt + 1, visibleAt - indexAt - 1).Trim(), out index)
                    && TryParseVisible(entry.Substring(visibleAt + 1).Trim(), out visible))
                {
                    yield return new Remodelable(entry.Substring(0, indexAt).Trim(), index, visible);
                }
            }
        }

        private static bool TryParseVisible(string text, out bool visible)
        {
            if (text == "1" || text == "0")
            {
                visible = text == "1";
                return true;
            }
            return bool.TryParse(text, out visible);
        }
    }

    /// <summary>
    /// Marks a property that only supplies a display text, so it is never shown as a grid column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DisplayValueAttribute : Attribute
    {
    }
}
