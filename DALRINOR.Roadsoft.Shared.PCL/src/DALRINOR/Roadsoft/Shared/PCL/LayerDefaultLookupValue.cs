using VELVATEC.Roadsoft.Shared.PCL;

namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// One row of [dbo.zlkMAP_LayerDefaults]: how a layer is named, stored and drawn. ModuleID is
    /// the [dbo.zlk_Modules] row that owns the layer.
    /// </summary>
    public class LayerDefaultLookupValue
    {
        /// <summary>
        /// The arguments follow the column order that MapLayerManager inserts into
        /// [dbo.zlkMAP_LayerDefaults], except ModuleID, which is not an argument.
        /// </summary>
        public LayerDefaultLookupValue(int id, string name, string descriptiveName, string shapeTable, string legacyName, TGISShapeType shapeType,
            int color, int pattern, int style, int width, int outlineColor, int outlinePattern, int outlineStyle, int outlineWidth,
            int transparency, string labelField, int sortOrder, bool hidden, bool jurisdiction, short legacyShapeType, DefaultViewMember defaultViewMember)
        {
            ID = id;
            Name = name;
            DescriptiveName = descriptiveName;
            ShapeTable = shapeTable;
            LegacyName = legacyName;
            ShapeType = shapeType;
            Color = color;
            Pattern = pattern;
            Style = style;
            Width = width;
            OutlineColor = outlineColor;
            OutlinePattern = outlinePattern;
            OutlineStyle = outlineStyle;
            OutlineWidth = outlineWidth;
            Transparency = transparency;
            LabelField = labelField;
            SortOrder = sortOrder;
            Hidden = hidden;
            Jurisdiction = jurisdiction;
            LegacyShapeType = legacyShapeType;
            DefaultViewMember = defaultViewMember;
        }

        public int ID { get; }
        public string Name { get; }
        public string DescriptiveName { get; }
        public string ShapeTable { get; }
        public string LegacyName { get; }
        /// <summary>
        /// Written to the table as a byte. LegacyShapeType is written as a short.
        /// </summary>
        public TGISShapeType ShapeType { get; }
        public int Color { get; }
        public int Pattern { get; }
        public int Style { get; }
        public int Width { get; }
        public int OutlineColor { get; }
        public int OutlinePattern { get; }
        public int OutlineStyle { get; }
        public int OutlineWidth { get; }
        public int Transparency { get; }
        public string LabelField { get; }
        public int SortOrder { get; }
        public bool Hidden { get; }
        public bool Jurisdiction { get; }
        public short LegacyShapeType { get; }
        public DefaultViewMember DefaultViewMember { get; }
        /// <summary>
        /// The only settable member. It stays 0 until set, and MapLayerManager writes it as the ID
        /// of the module row.
        /// </summary>
        public int ModuleID { get; set; }
    }
}
