// Stand-in for the TatukGIS DK.NET library: rendering parameters of layers and shapes, and symbols.
using System.Collections.Generic;
using System.Drawing;

namespace TatukGIS.NDK
{
    public class TGIS_ParamsFeature
    {
        public Color Color { get; set; } = Color.Gray;
        public Color OutlineColor { get; set; } = Color.Black;
        public Bitmap Bitmap { get; set; }
        public Bitmap OutlineBitmap { get; set; }
        public TGIS_BrushStyle Pattern { get; set; }
        public TGIS_BrushStyle OutlinePattern { get; set; }
        public TGIS_PenStyle OutlineStyle { get; set; }
        public int OutlineWidth { get; set; } = 1;
        public bool ShowLegend { get; set; } = true;
        public int SmartSize { get; set; }
        public string SmartSizeField { get; set; }

        internal TGIS_ParamsFeature Clone() => (TGIS_ParamsFeature)MemberwiseClone();
    }

    public class TGIS_ParamsLine : TGIS_ParamsFeature
    {
        public TGIS_PenStyle Style { get; set; }
        public int Width { get; set; } = 1;
        public string OutlineStyleEx { get; set; }
        public TGIS_SymbolAbstract Symbol { get; set; }
        public int SymbolGap { get; set; }
        public double SymbolRotate { get; set; }
    }

    public class TGIS_ParamsMarker : TGIS_ParamsFeature
    {
        public int Size { get; set; } = 90;
        public TGIS_MarkerStyle Style { get; set; }
        public TGIS_SymbolAbstract Symbol { get; set; }
        public double SymbolRotate { get; set; }
    }

    public class TGIS_ParamsArea : TGIS_ParamsFeature
    {
        public string OutlineStyleEx { get; set; }
        public TGIS_SymbolAbstract OutlineSymbol { get; set; }
        public int OutlineSymbolGap { get; set; }
        public double OutlineSymbolRotate { get; set; }
        public TGIS_SymbolAbstract Symbol { get; set; }
        public int SymbolGap { get; set; }
        public double SymbolRotate { get; set; }
        public int SymbolSize { get; set; }
    }

    public class TGIS_ParamsLabel : TGIS_ParamsFeature
    {
        public Color FontColor { get; set; } = Color.Black;
        public Color OutlineBackcolor { get; set; } = Color.White;
        public TGIS_LabelAlignment Alignment { get; set; } = TGIS_LabelAlignment.Center;
        public bool Allocator { get; set; }
        public bool Duplicates { get; set; }
        public string Field { get; set; }
        public Font Font { get; set; } = SystemFonts.DefaultFont;
        public int Height { get; set; }
        public TGIS_LabelPositions Position { get; set; } = TGIS_LabelPositions.MiddleRight;
        public double Rotate { get; set; }
        public string Value { get; set; }
        public bool Visible { get; set; } = true;
        public int Width { get; set; }

        public void AssignSizeToFont(int size) => Font = new Font(Font.FontFamily, size, Font.Style);

        public void AssignStyleToFont(FontStyle style) => Font = new Font(Font, style);
    }

    public class TGIS_ParamsSectionVector
    {
        public TGIS_ParamsLine Line { get; private set; } = new TGIS_ParamsLine();
        public TGIS_ParamsMarker Marker { get; private set; } = new TGIS_ParamsMarker();
        public TGIS_ParamsArea Area { get; private set; } = new TGIS_ParamsArea();
        public TGIS_ParamsLabel Labels { get; private set; } = new TGIS_ParamsLabel();
        public string Legend { get; set; }
        public string Query { get; set; }
        public double MaxScale { get; set; }
        public double MinScale { get; set; }
        public bool Visible { get; set; } = true;

        internal TGIS_ParamsSectionVector Clone()
        {
            var copy = (TGIS_ParamsSectionVector)MemberwiseClone();
            copy.Line = (TGIS_ParamsLine)Line.Clone();
            copy.Marker = (TGIS_ParamsMarker)Marker.Clone();
            copy.Area = (TGIS_ParamsArea)Area.Clone();
            copy.Labels = (TGIS_ParamsLabel)Labels.Clone();
            return copy;
        }

        internal bool InScale(double scale) =>
            (MinScale <= 0 || scale >= MinScale) && (MaxScale <= 0 || scale <= MaxScale);
    }

    /// <summary>The layer's parameter sections: section 0 is the default, others apply to the shapes their Query selects.</summary>
    public class TGIS_ParamsList
    {
        private readonly List<TGIS_ParamsSectionVector> _Sections = new List<TGIS_ParamsSectionVector> { new TGIS_ParamsSectionVector() };

        public int Count => _Sections.Count;

        public TGIS_ParamsSectionVector this[int index] => _Sections[index];

        public int Selected { get; set; }

        public void Add()
        {
            _Sections.Add(_Sections[0].Clone());
            Selected = _Sections.Count - 1;
        }

        public void Delete()
        {
            if (Selected > 0 && Selected < _Sections.Count) _Sections.RemoveAt(Selected);
            Selected = 0;
        }

        internal IEnumerable<TGIS_ParamsSectionVector> Sections => _Sections;
    }

    public abstract class TGIS_SymbolAbstract { }

    /// <summary>A character of a font, named "Font name:character code".</summary>
    public class TGIS_SymbolFont : TGIS_SymbolAbstract
    {
        internal TGIS_SymbolFont(string name)
        {
            int colon = name.LastIndexOf(':');
            FontName = colon < 0 ? name : name.Substring(0, colon);
            Character = colon >= 0 && int.TryParse(name.Substring(colon + 1), out int code) ? (char)code : '?';
        }

        internal string FontName { get; }

        internal char Character { get; }
    }

    public class TGIS_SymbolList
    {
        private readonly Dictionary<string, TGIS_SymbolAbstract> _Symbols = new Dictionary<string, TGIS_SymbolAbstract>();

        /// <summary>
        /// Every name becomes a font symbol here. The name is split at the last colon, and the
        /// character is '?' when the text after that colon is not a number. TatukGIS Prepare also
        /// loads symbols from picture and vector files.
        /// </summary>
        public TGIS_SymbolAbstract Prepare(string name)
        {
            if (!_Symbols.TryGetValue(name, out var symbol))
            {
                symbol = new TGIS_SymbolFont(name);
                _Symbols[name] = symbol;
            }
            return symbol;
        }
    }
}
