/*
 * Defines the point mark color lookup over the PMARK_Color table. A lazily built ColorIntLookup is
 * shared through Lookups, and ColorLookupValue rows each carry a System.Drawing.Color alongside
 * the integer held in the base Multiplier. The four-argument constructor is the only place the
 * integer and the Color are set together: it decodes the integer into an opaque color. The other
 * constructors leave the color at its default.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    public partial class Lookups
    {
        public static ColorIntLookup<ColorLookupValue> ColorLookup
        {
            [DebuggerStepThrough]
            get
            {
                // Three CASE keys push special descriptions to the end. Ordinary rows sort as
                // (1,1,1), 'Unknown' as (1,1,2), '[Undefined]' as (1,2,1) and 'Undefined' as
                // (2,1,1). The resulting order is ordinary rows alphabetically, then Unknown, then
                // [Undefined], then Undefined.
                if (_ColorLookup == null)
                    _ColorLookup = new ColorIntLookup<ColorLookupValue>(ColorLookupValue.TABLE,
                                                          " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, " +
                                                          "CASE WHEN [Description] = '[Undefined]' THEN 2 ELSE 1 END, " +
                                                          "CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, " +
                                                          "[Description]");
                return _ColorLookup;
            }
        }
        private static ColorIntLookup<ColorLookupValue> _ColorLookup;
    }

    /// <summary>
    /// Unlike the default lookups, the table name is stored in the base _TableName field by every
    /// constructor rather than returned from a Table override.
    /// </summary>
    public class ColorLookupValue : ColorIntLookupValue
    {
        public const string TABLE = "PMARK_Color";

        /// <summary>
        /// The parameterless form uses id -1 with an empty abbreviation and description.
        /// </summary>
        public ColorLookupValue()
            : base(-1, string.Empty, string.Empty)
        {
            _TableName = TABLE;
        }

        public ColorLookupValue(int id, string desc) : base(id, desc)
        {
            _TableName = TABLE;
        }

        public ColorLookupValue(int id, string abbr, string desc)
            : base(id, abbr, desc)
        {
            _TableName = TABLE;
        }

        public ColorLookupValue(int id, string abbr, string desc, int color)
            : base(id, abbr, desc, color)
        {
            _TableName = TABLE;
            // Keeps the raw integer in the base Multiplier, so the original value can be read back
            // unchanged.
            base.Multiplier = color;

            // Color.FromArgb(int) reads the value as 0xAARRGGBB.
            _Color = Color.FromArgb(color);

            // A value stored without an alpha byte would decode as fully transparent, so alpha is
            // forced to 255. For example, 0x00FF0000 decodes with A = 0 and becomes opaque red
            // (255, 255, 0, 0); the RGB parts are kept as they are.
            if (_Color.A == 0)
                _Color = Color.FromArgb(255, _Color);
        }

        #region Properties

        [StringLength(50, MinimumLength = 1)]
        public override string Description
        {
            get { return base.Description; }
            set { base.Description = value; }
        }

        [Browsable(false)]
        public override int DescriptionMaxLength
        {
            get { return 50; }
        }

        [StringLength(50, MinimumLength = 1)]
        public override string Abbreviation
        {
            get { return base.Abbreviation; }
            set { base.Abbreviation = value; }
        }

        [Browsable(false)]
        public override int AbbreviationMaxLength
        {
            get { return 50; }
        }

        [DisplayName("Color")]
        [Description("Color")]
        public Color Color
        {
            get { return _Color; }
            // Raises a change notification only when the new color differs. It does not touch
            // Multiplier, so after a set the two can disagree.
            set
            {
                if (value != _Color)
                {
                    _Color = value;
                    OnPropertyChanged(_ColorName);
                }
            }
        }
        private Color _Color;
        private string _ColorName;

        /// <summary>
        /// Read-only view of the base Multiplier. It is hidden from property browsers and holds the
        /// integer given to the four-argument constructor.
        /// </summary>
        [Browsable(false)]
        public int Multiplier
        {
            get { return base.Multiplier;  }
        }

        [Browsable(false)]
        public override int NameMaxLength
        {
            get { return DescriptionMaxLength; }
        }

        /// <summary>
        /// A fresh list on each read, holding "PMARK_Point" with "ColorID".
        /// </summary>
        public override System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>
                {
                    new System.Collections.Generic.KeyValuePair<string, string>("PMARK_Point", "ColorID"),
                };
            }
        }

        public override IEnhancedLookup Lookup
        {
            get { return Lookups.ColorLookup; }
        }
        #endregion

    }
}
