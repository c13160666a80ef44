/*
 * Provides the fixed set of line styles as lookup entries whose IDs are the LineStyle enum values.
 * The constructor gets the SolidIn row from a one-row SQL query through DAL.OMDAL's connection
 * provider and adds the other four styles in code. Refresh rebuilds all five in code without
 * running a query.
 */
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    public class LineStyleLookupValue : LookupValue
    {
        private LineStyle _LineStyle;
        [System.ComponentModel.DisplayName("LineStyle")]
        [System.ComponentModel.Description("LineStyle")]
        public LineStyle LineStyle
        {
            get { return _LineStyle; }
            set
            {
                // As with the color setter, the property name is cached once and then used for
                // each change notification.
                if (value != _LineStyle)
                {
                    _LineStyle = value;

                    if (_LineStyleName == null)
                    {
                        string hold;
                        SharedUtils.SmartPropertyGridInformation(out hold, out _LineStyleName, () => LineStyle);
                    }

                    OnPropertyChanged(_LineStyleName);
                }
            }
        }
        private string _LineStyleName;
        
        /// <summary>
        /// required parameterless constructor
        /// </summary>
        public LineStyleLookupValue() : base() { }

        /// <summary>
        /// enumVal becomes both the lookup ID and the LineStyle, so IDs and enum values stay
        /// identical.
        /// </summary>
        public LineStyleLookupValue(int enumVal, string name) : base(enumVal, name)
        {
            _LineStyle = (LineStyle)enumVal;
        }
    }

    public class LineStyleLookup : Lookup<LineStyleLookupValue>
    {
        /// <summary>
        /// The query yields a single row of the form SELECT &lt;SolidIn as int&gt; AS ID, 'SolidIn'
        /// AS Description. DAL.OMDAL must be assigned before construction, or reading
        /// ConnectionProvider throws.
        /// </summary>
        public LineStyleLookup() : base("SELECT " + ((int)LineStyle.SolidIn).ToString()
            + " AS ID, '" + LineStyle.SolidIn.ToString()
            + "' AS Description "
            , DAL.OMDAL.ConnectionProvider)
        {
            Add(new LineStyleLookupValue((int)LineStyle.SolidOut, LineStyle.SolidOut.ToString()));
            Add(new LineStyleLookupValue((int)LineStyle.Stipple7, LineStyle.Stipple7.ToString()));
            Add(new LineStyleLookupValue((int)LineStyle.Stipple11, LineStyle.Stipple11.ToString()));
            Add(new LineStyleLookupValue((int)LineStyle.None, LineStyle.None.ToString()));
        }

        /// <summary>
        /// Clear drops every entry, including the SolidIn row from the query, so SolidIn is
        /// re-added here first to keep the same five styles in the same order.
        /// </summary>
        public void Refresh()
        {
            Clear();
            Add(new LineStyleLookupValue((int)LineStyle.SolidIn, LineStyle.SolidIn.ToString()));
            Add(new LineStyleLookupValue((int)LineStyle.SolidOut, LineStyle.SolidOut.ToString()));
            Add(new LineStyleLookupValue((int)LineStyle.Stipple7, LineStyle.Stipple7.ToString()));
            Add(new LineStyleLookupValue((int)LineStyle.Stipple11, LineStyle.Stipple11.ToString()));
            Add(new LineStyleLookupValue((int)LineStyle.None, LineStyle.None.ToString()));
        }
    }
}
