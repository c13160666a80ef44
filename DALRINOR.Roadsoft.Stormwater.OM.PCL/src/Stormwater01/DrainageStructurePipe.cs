/*
 * Pipe connection on a drainage structure that records which drainage pipe, as a graph edge, it
 * links to. EdgeID holds the pipe ID with -1 meaning none, and every EdgeID assignment also sets
 * the stored IsDrainagePipeDefined flag. On database initialization the pipe ID is read back from
 * the table before the base class finishes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using ReadOnlyAttribute = System.ComponentModel.ReadOnlyAttribute;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    [DisplayName("Pipe Information")]
    [Table(Stormwater.StormwaterSchemaVersion.ONE, IsDataCollectEditable = true)]
    public partial class DrainageStructurePipe : PointSegmentPipeEntranceBase<DrainageStructurePipe>
    {
        private bool _IsDrainagePipeDefined;
        /// <summary>
        /// -1 is the no-pipe value, matching the DefaultValue on EdgeID.
        /// </summary>
        private int _EdgeID = -1;


        public DrainageStructurePipe() : base(App.Stormwater.StructureDBContext.DrainageStructureEntrance,
            App.Stormwater.StructureDBContext.DrainageStructure.ModuleSettings)
        {
        }

        /// <summary>
        /// Forwards to the base; CallerMemberName fills in the calling setter's name when none is
        /// given.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

        [Browsable(false)]
        [GraphEdgeNodeLink(typeof(DrainagePipe), GraphEdgeNodeLinkAttribute.EdgeNodeType.Edge)]
        [DefaultValue("-1")]
        public override int EdgeID
        {
            get => _EdgeID;
            // Example: setting 42 makes IsDrainagePipeDefined true and setting -1 makes it false;
            // the flag's setter raises the change notice, not this one.
            set
            {
                _EdgeID = value;
                IsDrainagePipeDefined = _EdgeID != -1;
            }
        }

        [DisplayName("Is Drainage Pipe Defined")]
        [Column(nameof(IsDrainagePipeDefined), SqlDbType.Bit)]
        [ReadOnly(true)]
        [Browsable(false)]
        [FilterField(true)]
        public bool IsDrainagePipeDefined
        {
            get => _IsDrainagePipeDefined;
            set
            {
                _IsDrainagePipeDefined = value; 
                OnPropertyChanged();
            }
        }

        public override void DatabaseStateInitialized()
        {
            // Without a table set there is nothing to query, so EdgeID keeps its current value.
            if (DBSet != null)
            {
                // Reads DrainagePipeID for this row by its ID; a null or DBNull result leaves
                // EdgeID unchanged, at -1 for a new instance.
                var edgeID = DALUtils.Inline.GetScalar(DBSet.ConnectionProvider,
                    "SELECT DrainagePipeID FROM " + DBSet.EntityInitializer.TableKey + " WHERE ID=@ID", "@ID", ID);
                if (edgeID != null && edgeID != DBNull.Value)
                    try
                    {
                        EdgeID = Convert.ToInt32(edgeID);
                    }
                    catch
                    {
                        // Fallback when Convert.ToInt32 throws: parse the value's string form
                        // instead.
                        EdgeID = int.Parse(edgeID.ToString());
                    }
            }

            base.DatabaseStateInitialized();
        }
    }
}
