/*
 * Model list panel for sub-assets of type T. The relationship resolver and module settings are
 * passed unchanged to the base panel. It adds no behaviour of its own in the code here.
 */
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared.Forms.EntityMirroring;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.Shared.Forms.EntityMirroring
{
    internal sealed partial class SubAssetContent<T> : ModelListContent<T> where T : IRoadsoftSubAsset<T>, new()
    {
        private PropertyMetaData _CustomFieldEditor;
        public SubAssetContent(IRelationshipResolver pi, IRoadsoftModuleSettings settings) : base(pi, settings)
        {
        }
    }
}
