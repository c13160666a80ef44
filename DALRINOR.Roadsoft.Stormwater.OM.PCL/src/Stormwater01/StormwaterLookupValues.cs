using System.ComponentModel;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    /// <summary>
    /// The surface over a utility asset (pavement, gravel, grass ...).
    /// </summary>
    [Table("UtilitySurfaceType", Stormwater.StormwaterSchemaVersion.ONE)]
    [DisplayName("Surface Type")]
    public class UtilitySurfaceType : EntityMirrorLookupValue<UtilitySurfaceType>
    {
        /// <summary>
        /// No value chosen (ID 0, a row no table holds).
        /// </summary>
        public static UtilitySurfaceType Undefined { get; } = new UtilitySurfaceType { ID = 0, Name = "Undefined", Abbreviation = "", Description = "Undefined", UserDefined = false };
    }

    /// <summary>
    /// The unit a volume (a sump capacity) is measured in.
    /// </summary>
    [Table("VolumeUnit", "Shared")]
    [DisplayName("Volume Unit")]
    public class VolumeUnitLookupValue : EntityMirrorLookupValue<VolumeUnitLookupValue>
    {
        /// <summary>
        /// No value chosen (ID 0, a row no table holds).
        /// </summary>
        public static VolumeUnitLookupValue Undefined { get; } = new VolumeUnitLookupValue { ID = 0, Name = "Undefined", Abbreviation = "", Description = "Undefined", UserDefined = false };
    }

    /// <summary>
    /// Which way water flows through a pipe entrance of a structure.
    /// </summary>
    [Table("FlowDirection", Stormwater.StormwaterSchemaVersion.ONE)]
    [DisplayName("Flow Direction")]
    public class FlowDirectionLookupValue : EntityMirrorLookupValue<FlowDirectionLookupValue>
    {
        /// <summary>
        /// Water flows both ways: the pipe levels the water of the structures it joins (ID 3).
        /// </summary>
        public static FlowDirectionLookupValue Equalizer => new FlowDirectionLookupValue { ID = 3, Name = "Equalizer", Abbreviation = "EQ", Description = "Equalizer", UserDefined = false };
    }

    /// <summary>
    /// The flow directions stored in the database.
    /// </summary>
    public class FlowDirectionLookup : EntityMirrorLookup<FlowDirectionLookupValue>
    {
        public FlowDirectionLookup(DBSet<FlowDirectionLookupValue> dbSet) : base(dbSet)
        {
        }

        /// <summary>
        /// Stores the value under its own ID and hands back the stored row.
        /// </summary>
        public void Create(ref FlowDirectionLookupValue value)
        {
            EnhancedLookupValue stored = value;
            CreateOrUpdate(ref stored);
            value = (FlowDirectionLookupValue)stored;
        }
    }
}
