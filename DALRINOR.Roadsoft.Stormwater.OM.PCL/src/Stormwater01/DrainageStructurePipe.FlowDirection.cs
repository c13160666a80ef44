using System.ComponentModel;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    public partial class DrainageStructurePipe
    {
        /// <summary>
        /// Static, so the lookup is shared by every pipe entrance and built on first read.
        /// </summary>
        private static FlowDirectionLookup _FlowDirectionLookup;
        private FlowDirectionLookupValue _FlowDirection;

        [DisplayName("Flow Direction")]
        [Description("Whether water enters or leaves the structure through this pipe.")]
        [LookupProperty(nameof(FlowDirectionLookup))]
        [Foreign("6C1E2A57-94B3-4D0F-8E27-3B5A9D71C4E8", nameof(FlowDirection), CreateForeignKey = false)]
        public FlowDirectionLookupValue FlowDirection
        {
            get => _FlowDirection;
            set
            {
                // There is no equality check, so every assignment raises change notification.
                _FlowDirection = value;
                OnPropertyChanged();
            }
        }

        [Browsable(false)]
        public FlowDirectionLookup FlowDirectionLookup => _FlowDirectionLookup ?? (_FlowDirectionLookup = new FlowDirectionLookup(App.Stormwater.StructureDBContext.FlowDirection));
    }
}
