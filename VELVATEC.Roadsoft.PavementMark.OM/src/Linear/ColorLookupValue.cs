/*
 * Models one editable row of the color lookup table, storing the color's ARGB integer in the
 * inherited multiplier slot and keeping a System.Drawing.Color copy alongside it. Construction
 * turns the ARGB value into an opaque Color. The Color setter writes the new ARGB back to the base
 * multiplier and raises a change notification. IsValid checks the row against every entry already
 * in Lookups.ColorLookup.
 */
using System.Collections.Generic;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using System.Drawing;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    [System.ComponentModel.Description("Edit colors that are available for linear mark types.")]
    public class ColorLookupValue : MultiplierLookupValue
    {
        private Color _Color;
        private string _ColorName;
        public const string TABLE = "LMARK_zlk_Color";

        public override string Table { get { return TABLE; } }

        /// <summary>
        /// A new list is built on each read, and it pairs the LMARK_LinearPartial table with its
        /// Color column.
        /// </summary>
        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                return new List<KeyValuePair<string, string>>()
                { 
                    new KeyValuePair<string,string>("LMARK_LinearPartial", "Color"),
                };
            }
        }

        [StringLength(10, MinimumLength = 1)]
        public override string Abbreviation { get { return base.Abbreviation; } set { base.Abbreviation = value; } }

        [Browsable(false)]
        public override int AbbreviationMaxLength { get { return 10; } }

        [StringLength(100, MinimumLength = 1)]
        public override string Description { get { return base.Description; } set { base.Description = value; } }

        [Browsable(false)]
        public override int DescriptionMaxLength { get { return 100; } }

        public override IEnhancedLookup Lookup { get { return Lookups.ColorLookup; } }

        [Browsable(false)]
        public int Multiplier { get { return base.Multiplier; } }

        /// <summary>
        /// Name returns the base Description, so the duplicate-name check in IsValid compares
        /// descriptions.
        /// </summary>
        [StringLength(50, MinimumLength = 1)]
        [UniqueAttribute]
        [Browsable(false)]
        public override string Name { get { return base.Description; } }

        [Browsable(false)]
        public override int NameMaxLength { get { return 50; } }

        /// <summary>
        /// This constructor leaves _Color at default(Color) and the multiplier at 1 until Color is
        /// set.
        /// </summary>
        public ColorLookupValue() : base(EnhancedLookupValue.DefaultID, "", "", "", true, 1){}
        
        public static ColorLookupValue Default()
        {
            return new ColorLookupValue(EnhancedLookupValue.DefaultID, Color.Black.Name, Color.Black.Name, "The color black", true, Color.Black.ToArgb());
        }
        
        /// <summary>
        /// argb is passed to the base as the multiplier, while the name argument is not forwarded;
        /// the base receives an empty string instead.
        /// </summary>
        public ColorLookupValue(int id, string name, string abbr, string desc, bool userDefined, int argb) : base(id, "", abbr, desc, userDefined, argb)
        {
            _Color = Color.FromArgb(argb);

            // A zero alpha is raised to fully opaque. For example, argb 0x00FF0000 gives _Color
            // 0xFFFF0000, while the base multiplier keeps the value passed in.
            if (_Color.A == 0)
                _Color = Color.FromArgb(255, _Color);
        }

        [DisplayName("Color")]
        [Description("Color")]
        public Color Color
        {
            get { return _Color; }
            set
            {
                if (value != _Color)
                {
                    _Color = value;
                    base.Multiplier = value.ToArgb();

                    // The property name is looked up once through SharedUtils and cached in
                    // _ColorName for every later notification.
                    if (_ColorName == null)
                    {
                        string hold;
                        SharedUtils.SmartPropertyGridInformation(out hold, out _ColorName, () => Color);
                    }

                    OnPropertyChanged(_ColorName);
                }
            }
        }

        /// <summary>
        /// Returns false when another entry with a different ID has the same Name or the same
        /// Multiplier. For example, a new red with ID 5 fails if ID 2 already stores red's ARGB.
        /// Entries with a matching ID, including this instance itself, are skipped.
        /// </summary>
        public override bool IsValid()
        {
            foreach (ColorLookupValue item in Lookups.ColorLookup)
            {
                if ((Name == item.Name ||
                    Multiplier == item.Multiplier) &&
                    ID != item.ID)
                {
                    return false;
                }
            }
            return true;
        }

        protected override void RefreshLookup()
        {
            Lookups.ColorLookup.Refresh();
        }
    }
}
