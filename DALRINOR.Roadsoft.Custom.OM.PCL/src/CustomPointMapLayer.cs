/*
 * Map layer definition for custom points, built from a default lookup value and tied to the custom
 * point icon set.
 */
using System.Drawing;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Shared.PCL;

namespace DALRINOR.Roadsoft.Custom.OM.PCL
{
    public class CustomPointMapLayer : MapShapeLayerAttribute.MapLayerDefinition<CustomPointMapLayer>
    {
        /// <summary>
        /// Expression-bodied, so each read builds a new lookup value. ModuleID is set in the
        /// initialiser in addition to the constructor arguments.
        /// </summary>
        private static LayerDefaultLookupValue Default => new LayerDefaultLookupValue(1000, "Custom Point", "Custom Point", "GALBETIA_Custom_Point", "DALRINOR_CustomPoint", TGISShapeType.ShapePoint, ColorTranslator.ToOle(Color.Red), 0, 0, 8, ColorTranslator.ToOle(Color.Black), 0, 0, 1, 100, "AssetType", 0, false, false, (short) 4, DefaultViewMember.Canadian9Digit) {ModuleID = 1000};

        /// <summary>
        /// Each read creates a new provider, though all share one static icon list.
        /// </summary>
        public override ImageProvider ImageProvider => new CustomPointImageProvider();

        public CustomPointMapLayer() : base(Default)
        {
        }
    }
}
