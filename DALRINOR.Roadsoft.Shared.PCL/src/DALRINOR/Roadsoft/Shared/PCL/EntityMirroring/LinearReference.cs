using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// Where an asset lies on a linear network: the asset (AssetID, of layer LayerTypeID), the route
    /// (CorridorID, the PR number) and the framework segment (LinkID). A reference made in the field
    /// is new until the database is taken back to the office; deleted references stay as rows
    /// flagged IsDeleted.
    /// </summary>
    public abstract class LinearReference : CustomDataEntity
    {
        private RoadsoftNetwork _Network;

        protected LinearReference(IDBSet dbSet) : base(dbSet?.DBContext, dbSet)
        {
            IsNew = true;
            _Network = RoadsoftNetwork.Road;
            NetworkID = _Network.ID;
        }

        [Column("AssetID", SqlDbType.Int)]
        public int AssetID { get; set; }

        [Column("LayerTypeID", SqlDbType.Int)]
        public int LayerTypeID { get; set; }

        [Column("NetworkID", SqlDbType.Int)]
        public int NetworkID { get; set; }

        [Column("CorridorID", SqlDbType.Int)]
        public int CorridorID { get; set; }

        [Column("LinkID", SqlDbType.Int)]
        public int LinkID { get; set; }

        [Column("OffsetPosition", SqlDbType.SmallInt)]
        public short OffsetPosition { get; set; }

        [Column("IsNew", SqlDbType.Bit)]
        public bool IsNew { get; set; }

        [Column("IsDeleted", SqlDbType.Bit)]
        public bool IsDeleted { get; set; }

        [Browsable(false)]
        public RoadsoftLayerType LayerType => (RoadsoftLayerType)LayerTypeID;

        [Browsable(false)]
        public RoadsoftNetwork Network
        {
            get => _Network != null && _Network.ID == NetworkID ? _Network : RoadsoftNetwork.BuiltinNetworks.FirstOrDefault(n => n.ID == NetworkID);
            set
            {
                _Network = value;
                NetworkID = value?.ID ?? 0;
            }
        }

        /// <summary>
        /// The framework segment's description ("A and B", its end roads), read from the map data.
        /// </summary>
        [Browsable(false)]
        public string SegmentName { get; set; }
    }

    [Table("PointReference", "Network")]
    public class PointReference : LinearReference
    {
        public PointReference() : base(SharedDAL.OM?.Network?.PointReference)
        {
        }

        public PointReference(RoadsoftNetwork network) : this()
        {
            Network = network;
        }

        [Column("MeasurePoint", SqlDbType.Float)]
        public double MeasurePoint { get; set; }

        [Column("RefMiles", SqlDbType.Float)]
        public double RefMiles { get; set; }

        [Column("PointID", SqlDbType.VarChar, 50)]
        public string PointID { get; set; }

        [Column("Latitude", SqlDbType.Float)]
        public double Latitude { get; set; }

        [Column("Longitude", SqlDbType.Float)]
        public double Longitude { get; set; }

        [Column("IsGPSLocated", SqlDbType.Bit)]
        public bool IsGPSLocated { get; set; }

        /// <summary>
        /// The route the point is on: its key is CorridorID (the PR number), a column of the reference itself.
        /// </summary>
        [Browsable(false)]
        [Foreign("CorridorRelationship", "Corridor", CreateForeignKey = false)]
        public Road Corridor { get; set; }

        /// <summary>
        /// The roads at the ends of the segment the point is on.
        /// </summary>
        [Browsable(false)]
        public string BetweenRoads => SegmentName;
    }

    [Table("LineSingleLinkReference", "Network")]
    public class LineSingleLinkReference : LinearReference
    {
        public LineSingleLinkReference() : base(SharedDAL.OM?.Network?.LineSingleLinkReference)
        {
        }

        [Column("BMP", SqlDbType.Float)]
        public double BMP { get; set; }

        [Column("EMP", SqlDbType.Float)]
        public double EMP { get; set; }

        /// <summary>The length of the line in miles (between its measures).</summary>
        [Browsable(false)]
        public double CalculatedLength => Math.Abs(EMP - BMP);

        [Column("RefPointID", SqlDbType.VarChar, 50)]
        public string RefPointID { get; set; }
    }

    [Table("PolygonReference", "Network")]
    public class PolygonReference : LinearReference
    {
        public PolygonReference() : base(SharedDAL.OM?.Network?.PolygonReference)
        {
        }

        [Column("MeasurePoint", SqlDbType.Float)]
        public double MeasurePoint { get; set; }

        [Column("RefMiles", SqlDbType.Float)]
        public double RefMiles { get; set; }

        [Column("PointID", SqlDbType.VarChar, 50)]
        public string PointID { get; set; }
    }
}
