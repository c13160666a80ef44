/*
 * Holds a legend entry's color, label and properties text, set once in the constructor and
 * read-only from outside.
 */
using System.Drawing;

namespace VELVATEC.Tatuk
{
    public class LegendItemInfo
    {
        public LegendItemInfo(Color color, string label, string properties)
        {
            Color = color;
            Label = label;
            Properties = properties;
        }

        public Color Color { get; private set; }
        public string Label { get; private set; }
        public string Properties { get; private set; }
    }
}
