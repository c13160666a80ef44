// Stand-in for the VisualHint SmartPropertyGrid library: looks (how a value is drawn), feels (how it is edited),
// validators and the attributes that set them on a model's properties, written from the program's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>Draws the value cell of a row.</summary>
    public abstract class PropertyLook
    {
        internal virtual void Draw(Graphics g, Rectangle bounds, Property row, Font font, Color foreColor)
        {
            TextRenderer.DrawText(g, row.Value.DisplayString, font, bounds, foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
    }

    public class PropertyCheckboxLook : PropertyLook
    {
        internal override void Draw(Graphics g, Rectangle bounds, Property row, Font font, Color foreColor)
        {
            var value = row.Value;
            var v = value.GetValue();
            var box = new Rectangle(bounds.X + 1, bounds.Y + (bounds.Height - 13) / 2, 13, 13);
            ControlPaint.DrawCheckBox(g, box, v is bool && (bool)v ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
            if (!value.HasDisplayedValues)
                return;
            var text = new Rectangle(box.Right + 4, bounds.Y, Math.Max(0, bounds.Right - box.Right - 4), bounds.Height);
            TextRenderer.DrawText(g, value.DisplayString, font, text, foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
    }

    public class PropertyMultilineEditLook : PropertyLook
    {
        internal override void Draw(Graphics g, Rectangle bounds, Property row, Font font, Color foreColor)
        {
            TextRenderer.DrawText(g, row.Value.DisplayString, font, bounds, foreColor, TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
    }

    /// <summary>Draws the value followed by the unit held in the row's second value.</summary>
    public class PropertyUnitLook : PropertyLook
    {
        internal override void Draw(Graphics g, Rectangle bounds, Property row, Font font, Color foreColor)
        {
            var value = row.Value;
            var unit = row.UnitValue;
            var text = unit == null ? value.DisplayString : value.DisplayString + " " + unit.DisplayString;
            TextRenderer.DrawText(g, text, font, bounds, foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
    }

    public class PropertyDateTimeLook : PropertyLook
    {
        public PropertyDateTimeLook(string format)
        {
            Format = format;
        }

        internal string Format { get; }
    }

    /// <summary>Draws a colour swatch (with its alpha over a checker board) before the colour's name.</summary>
    public class PropertyAlphaColorLook : PropertyLook
    {
        internal override void Draw(Graphics g, Rectangle bounds, Property row, Font font, Color foreColor)
        {
            var value = row.Value;
            var swatch = new Rectangle(bounds.X + 1, bounds.Y + 2, 20, Math.Max(4, bounds.Height - 5));
            using (var checker = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.LargeCheckerBoard, Color.Gray, Color.White))
                g.FillRectangle(checker, swatch);
            if (value.GetValue() is Color)
                using (var brush = new SolidBrush((Color)value.GetValue()))
                    g.FillRectangle(brush, swatch);
            g.DrawRectangle(Pens.Black, swatch);
            var text = new Rectangle(swatch.Right + 4, bounds.Y, Math.Max(0, bounds.Right - swatch.Right - 4), bounds.Height);
            TextRenderer.DrawText(g, value.DisplayString, font, text, foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
        }
    }

    /// <summary>Draws every choice with a radio mark, the current one filled.</summary>
    public class PropertyRadioButtonLook : PropertyLook
    {
        internal override void Draw(Graphics g, Rectangle bounds, Property row, Font font, Color foreColor)
        {
            var value = row.Value;
            int x = bounds.X + 1;
            var current = value.GetValue();
            foreach (var choice in value.GetChoices())
            {
                var mark = new Rectangle(x, bounds.Y + (bounds.Height - 12) / 2, 12, 12);
                ControlPaint.DrawRadioButton(g, mark, Equals(choice.Key, current) ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
                x = mark.Right + 2;
                var size = TextRenderer.MeasureText(g, choice.Value, font);
                TextRenderer.DrawText(g, choice.Value, font, new Rectangle(x, bounds.Y, size.Width, bounds.Height), foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
                x += size.Width + 6;
            }
        }
    }

    /// <summary>
    /// How a value is edited; obtained by name from PropertyGrid.GetRegisteredFeel (one shared instance per name and grid).
    /// Name starts as the registered name; a button feel shows a Name set to anything else as its button's caption.
    /// </summary>
    public class PropertyFeel
    {
        internal PropertyFeel(string name)
        {
            Kind = name;
            Name = name;
        }

        internal string Kind { get; }

        public string Name { get; set; }

        internal string ButtonCaption => string.Equals(Name, Kind, System.StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(Name) ? "..." : Name;
    }

    /// <summary>Checks a value before the grid stores it.</summary>
    public abstract class PropertyValidatorBase
    {
        public abstract bool Check(object value);

        public virtual string Message => "The value is not valid.";
    }

    public class PropertyValidatorMinMax : PropertyValidatorBase
    {
        private readonly decimal _Min;
        private readonly decimal _Max;

        public PropertyValidatorMinMax(int min, int max)
        {
            _Min = min;
            _Max = max;
        }

        public PropertyValidatorMinMax(short min, short max) : this((int)min, max)
        {
        }

        public PropertyValidatorMinMax(byte min, byte max) : this((int)min, max)
        {
        }

        internal decimal Min => _Min;

        internal decimal Max => _Max;

        public override bool Check(object value)
        {
            decimal d;
            if (value == null || !decimal.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), NumberStyles.Any, CultureInfo.CurrentCulture, out d))
                return false;
            return d >= _Min && d <= _Max;
        }

        public override string Message => "The value must be between " + _Min + " and " + _Max + ".";
    }

    /// <summary>Accepts only dates that fit the SQL smalldatetime range (1900-01-01 to 2079-06-06).</summary>
    public class PropertyValidatorSmallDateOnly : PropertyValidatorBase
    {
        public override bool Check(object value)
        {
            DateTime d;
            if (value is DateTime)
                d = (DateTime)value;
            else if (!DateTime.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), out d))
                return false;
            return d >= new DateTime(1900, 1, 1) && d <= new DateTime(2079, 6, 6);
        }

        public override string Message => "The date must be between 1/1/1900 and 6/6/2079.";
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyValueDisplayedAsAttribute : Attribute
    {
        public PropertyValueDisplayedAsAttribute(params string[] displayedStrings)
        {
            DisplayStrings = displayedStrings;
        }

        public PropertyValueDisplayedAsAttribute(List<string> values)
        {
            Entries = BuildEntries(values.ToArray());
        }

        /// <summary>
        /// The items are the values offered, shown by their text; with valueDisplayPairs they may also alternate value
        /// and display string (e.g. true, "Yes", false, "No").
        /// </summary>
        public PropertyValueDisplayedAsAttribute(bool valueDisplayPairs, params object[] items)
        {
            Entries = valueDisplayPairs ? BuildEntries(items) : Plain(items);
        }

        internal string[] DisplayStrings { get; }

        internal List<KeyValuePair<object, string>> Entries { get; }

        internal static List<KeyValuePair<object, string>> BuildEntries(object[] items)
        {
            bool pairs = items.Length > 0 && items.Length % 2 == 0;
            for (int i = 0; pairs && i < items.Length; i += 2)
                pairs = !(items[i] is string) && items[i + 1] is string;
            if (!pairs)
                return Plain(items);
            var entries = new List<KeyValuePair<object, string>>();
            for (int i = 0; i < items.Length; i += 2)
                entries.Add(new KeyValuePair<object, string>(items[i], (string)items[i + 1]));
            return entries;
        }

        private static List<KeyValuePair<object, string>> Plain(object[] items)
        {
            var entries = new List<KeyValuePair<object, string>>();
            foreach (var item in items)
                entries.Add(new KeyValuePair<object, string>(item, Convert.ToString(item, CultureInfo.CurrentCulture)));
            return entries;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyFeelAttribute : Attribute
    {
        public PropertyFeelAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyLookAttribute : Attribute
    {
        public PropertyLookAttribute(Type lookType)
        {
            LookType = lookType;
        }

        internal Type LookType { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyValidatorAttribute : Attribute
    {
        private readonly Type _ValidatorType;
        private readonly object[] _Arguments;

        public PropertyValidatorAttribute(Type validatorType, params object[] arguments)
        {
            _ValidatorType = validatorType;
            _Arguments = arguments;
        }

        public PropertyValidatorAttribute(Type validatorType, int min, int max) : this(validatorType, new object[] { min, max })
        {
        }

        internal PropertyValidatorBase CreateValidator()
        {
            return (PropertyValidatorBase)Activator.CreateInstance(_ValidatorType, _Arguments);
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyHeightMultiplierAttribute : Attribute
    {
        public PropertyHeightMultiplierAttribute(int multiplier)
        {
            Multiplier = multiplier;
        }

        internal int Multiplier { get; }
    }

    /// <summary>Per-row metadata; the program only declares fields of this type.</summary>
    public class PropertyMetaData
    {
    }
}
