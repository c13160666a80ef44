/*
 * Keeps one current asset of a generic shape-entity type and drives adding, re-locating and
 * stepping through such assets on a GPS-linked map. Assigning CurrentEntity first queries the
 * database for the neighbouring assets on the same corridor and only then raises PropertyChanged
 * and CurrentDataChanged, so listeners read fresh next and previous state. AddEntity and
 * AdjustEntity branch on the layer's linear reference type to point or line routines. These read
 * the GPS position and, when it matches a corridor, open a modal map edit dialog. They then write
 * the entity and its point or line reference, place the shape on the map layer with an ID field
 * linking it to the row, and select it. The adjust routines finish by flagging the row through
 * AdjustFeature, while UpdateFeature sets a different flag in its own transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.GPS;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using Shape = TatukGIS.NDK.TGIS_Shape;
using Convert = System.Convert;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.Tatuk;


namespace DALRINOR.LDC.Core
{
    /// <summary>
    /// Works with any shape entity type that has a parameterless constructor. The type's
    /// LinearNetworkComponentAttribute picks the road network used for references, and the shape
    /// layer's LinearReferenceType decides whether the point or the line routines run.
    /// </summary>
    public class EntityMirrorDataManager<T> : IModuleDataManager, INotifyPropertyChanged where T : class, IMirrorableShapeEntity, new()
    {
        /// <summary>
        /// Built from LDCManager.Current once, when each instance is constructed, not looked up
        /// again on later accesses.
        /// </summary>
        public LDCPhotoStoreManager FileManager { get; } = new LDCPhotoStoreManager(LDCManager.Current);

        /// <summary>
        /// Raised after PropertyChanged whenever the CurrentEntity setter completes, including when
        /// the entity is set to null.
        /// </summary>
        public event EventHandler CurrentDataChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Supplies the shape layer settings, the Roadsoft layer type and the Create and Retrieve
        /// calls that every add, adjust and lookup path goes through.
        /// </summary>
        protected readonly RoadsoftShapeDBSet<T> _ShapeDBSet;

        private T _CurrentEntity;

        /// <summary>
        /// Map UID of the neighbouring asset after the current one on its corridor, or -1 when the
        /// last flanking lookup found none or no entity was current.
        /// </summary>
        private int _NextUID;


        /// <summary>
        /// Map UID of the neighbouring asset before the current one; -1 has the same meaning as for
        /// _NextUID.
        /// </summary>
        private int _PreviousUID;

        public EntityMirrorDataManager(RoadsoftShapeDBSet<T> shapeDBSet)
        {
            _ShapeDBSet = shapeDBSet;
        }

        /// <summary>
        /// Reads CurrentEntity.ID directly, so it needs a current entity; HasSelection reports
        /// whether one is set.
        /// </summary>
        public int CurrentData => CurrentEntity.ID;

        public T CurrentEntity
        {
            get => _CurrentEntity;
            // The neighbours are recomputed before either event fires, so handlers that read
            // HasNextEntity, NextEntityText and the rest see values for the new entity. If the
            // layer's reference type is unsupported, SetFlankingEntities throws after the field is
            // already assigned, and no event is raised.
            set
            {
                _CurrentEntity = value;

                SetFlankingEntities();

                OnPropertyChanged(nameof(CurrentEntity));
                OnCurrentDataChanged();
            }
        }

        /// <summary>
        /// Filled by the flanking lookup: the measure point and corridor for points, or the begin
        /// point, end point and corridor for lines; empty when no entity is current.
        /// </summary>
        public string CurrentEntityText { get; private set; }

        /// <summary>
        /// True unless the last flanking lookup left -1, the marker for no neighbour.
        /// </summary>
        public bool HasNextEntity => !(_NextUID == -1);

        public bool HasPrevEntity => !(_PreviousUID == -1);

        public RoadsoftModuleType ModuleType => _ShapeDBSet.RoadsoftModuleType;

        public string NextEntityText { get; private set; }

        public string PrevEntityText { get; private set; }

        /// <summary>
        /// Each access goes to the static LDCManager.Current, so it sees whichever manager is
        /// current at that moment.
        /// </summary>
        protected LDCManager LDCManager => LDCManager.Current;

        /// <summary>
        /// Adds a single enity to the map and grid based on the current gps datacoordinates.
        /// </summary>
        /// <exception cref="Exception"><paramref>
        ///                               <name>entity</name>
        ///                             </paramref> not saved.</exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public void AddEntity()
        {
            // Only point layers (PointChain and PointEvent share one routine) and single-link line
            // layers can be added to. None, LineSingleLinkMulti and any other value throw
            // ArgumentOutOfRangeException before anything is written.
            switch (_ShapeDBSet.ShapeLayer.LinearReferenceType)
            {
                case LinearReferenceType.None:
                    throw new ArgumentOutOfRangeException();

                case LinearReferenceType.PointChain:
                case LinearReferenceType.PointEvent:
                    AddPointEntity();
                    break;

                case LinearReferenceType.LineSingleLink:
                    AddLineEntity();
                    break;

                case LinearReferenceType.LineSingleLinkMulti:
                    throw new ArgumentOutOfRangeException();

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Adds one line asset. On a corridor the user confirms the line in MapLineAddEditForm, and
        /// each returned piece gets a database row, a line reference and a map shape. Off a
        /// corridor the raw GPS shape is stored, but only when the layer allows geo-reference only.
        /// Cancelling the dialog or lacking a GPS fix returns without writing anything.
        /// </summary>
        private void AddLineEntity()
        {
            // NaN in either coordinate means there is no usable GPS fix, so the method does
            // nothing.
            if (double.IsNaN(LDCManager.GPSHelper.Position.Longitude) || double.IsNaN(LDCManager.GPSHelper.Position.Latitude))
            {
                return;
            }

            Shape gpsShape = null;
            long entityID = 0;

            double longitude = LDCManager.GPSHelper.Position.Longitude;
            double latitude = LDCManager.GPSHelper.Position.Latitude;

            IEnumerable<MapLineAddEditForm.MapLineAddEditData> mapLineData = null;

            // Casting PR to int and testing for 1 or more decides whether the position is matched
            // to a corridor or falls back to plain GPS placement.
            if ((int)LDCManager.GPSHelper.CurrentReferencedPoint.PR >= 1)
            {
                var projectLayerCollection = new MapLayerBindingList<MapLayer>() { (MapLayer)LDCManager.GPSScratchMapLayer.Clone() };

                LDCManager.GPSSnapMapLayer.GetIntersectingShapes(LDCManager.GPSHelper.GpsShape, LDCManager.GPSHelper.MaxAddAssetDistance, "FWSegID");

                // The dialog's line style is copied field by field from the active layer's vector
                // parameters; the pen and brush styles need casts to the TatukGIS enums.
                var shapeAdditionConfigurator = new MapLineAddEditForm.ShapeLayerConfiguration(
                    canSnapToAssets: true,
                    offsetOptions: _ShapeDBSet.ShapeLayer.OffsetOptions,
                    polyLineParameters: new TatukGIS.NDK.TGIS_ParamsLine
                    {
                        Color = LDCManager.ActiveLayer.VectorParameters.Line.Color,
                        Style = (TatukGIS.NDK.TGIS_PenStyle)LDCManager.ActiveLayer.VectorParameters.Line.Style,
                        Pattern = (TatukGIS.NDK.TGIS_BrushStyle)LDCManager.ActiveLayer.VectorParameters.Line.Pattern,
                        Width = LDCManager.ActiveLayer.VectorParameters.Line.Width,
                        OutlineColor = LDCManager.ActiveLayer.VectorParameters.Line.OutlineColor,
                        OutlineStyle = (TatukGIS.NDK.TGIS_PenStyle)LDCManager.ActiveLayer.VectorParameters.Line.OutlineStyle,
                        OutlinePattern = (TatukGIS.NDK.TGIS_BrushStyle)LDCManager.ActiveLayer.VectorParameters.Line.OutlinePattern,
                        OutlineWidth = LDCManager.ActiveLayer.VectorParameters.Line.OutlineWidth
                    })
                {
                    ShapePresentationReference = LinearReferenceType.LineSingleLink,
                    Text = string.Concat(typeof(T).DisplayName(), " Location")
                };

                // The dialog starts from the car shape, its milepoint and its segment only when a
                // framework segment was matched (FWSegID above 0).
                if ((LDCManager.GPSHelper.CurrentReferencedPoint != null) && (LDCManager.GPSHelper.CurrentReferencedPoint.FWSegID > 0))
                {
                    shapeAdditionConfigurator.InitialGPSshape = LDCManager.GPSHelper.CarShape;
                    shapeAdditionConfigurator.InitialGPSMP = LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint;
                    shapeAdditionConfigurator.InitialFWSegID = (decimal)LDCManager.GPSHelper.CurrentReferencedPoint.FWSegID;
                }

                // Stores the matched segment's shape UID on the manager before the dialog opens;
                // that shape's extent, read next from the snap layer, is passed to AddLine.
                LDCManager.CurrentSegmentUID = LDCManager.GPSHelper.CurrentReferencedPoint.ReferencedShapeUID;
                var extent = (Extent)LDCManager.GPSSnapMapLayer.GetShape(LDCManager.GPSHelper.CurrentReferencedPoint.ReferencedShapeUID).Extent;

                // Starting reference built from the current match: the corridor from PR, the link
                // from FWSegID, this module's layer type, and the begin and end milepoints
                // converted to double.
                var lineSingleLinkReference = new LineSingleLinkReference()
                {
                    CorridorID = (int)LDCManager.GPSHelper.CurrentReferencedPoint.PR,
                    LinkID = LDCManager.GPSHelper.CurrentReferencedPoint.FWSegID,
                    LayerTypeID = ModuleType.LayerID,
                    BMP = Convert.ToDouble(LDCManager.GPSHelper.CurrentReferencedPoint.BMP),
                    EMP = Convert.ToDouble(LDCManager.GPSHelper.CurrentReferencedPoint.EMP)
                };

                // The network comes from the attribute on T; FirstOrDefault yields null when no
                // built-in network has that ID.
                var networkAtt = typeof(T).GetCustomAttribute<LinearNetworkComponentAttribute>();
                var network = RoadsoftNetwork.BuiltinNetworks.FirstOrDefault(rsNetwork => rsNetwork.ID == networkAtt.LinearNetworkID);

                // AddLine returns one MapLineAddEditData for each line piece to store, or null
                // when the user cancels.
                mapLineData =
                    MapLineAddEditForm.AddLine(
                        LDCManager,
                        (RoadsoftLayerType)ModuleType.LayerID,
                        network,
                        extent,
                        shapeAdditionConfigurator,
                        lineSingleLinkReference);

                if (mapLineData == null)
                {
                    return;
                }
            }
            else
            {
                // Off-corridor assets are allowed only on layers that accept a position without a
                // linear reference; on other layers nothing is added.
                if (!_ShapeDBSet.ShapeLayer.AllowGeoReferenceOnly)
                {
                    return;
                }

                // Works on a copy of the GPS helper's shape rather than on the helper's own shape.
                gpsShape = LDCManager.GPSHelper.GpsShape.CreateCopy();
            }

            // One new entity instance serves both branches below; its ID is read only after
            // _ShapeDBSet.Create has run.
            var ent = new T();

            // Without a corridor match the asset is placed by its GPS coordinates only.
            if (mapLineData == null)
            {
                _ShapeDBSet.Create(ent);
                // The shape returned by AddShape, not the copy passed in, is the one given the ID
                // field that links it to the entity row, and it is the one selected at the end.
                gpsShape = LDCManager.MapLayers[_ShapeDBSet.RoadsoftLayerType.TatukLayerName].TGISLayer.AddShape(gpsShape);
                gpsShape.SetField("ID", ent.ID);
                LDCManager.MapLayers[_ShapeDBSet.RoadsoftLayerType.TatukLayerName].TGISLayer.SaveAll();
            }

            // The coalesce turns the loop into a no-op on the geo-only path, where mapLineData is
            // null and the shape was already stored above.
            foreach (var mapLineAddEditData in mapLineData ?? Enumerable.Empty<MapLineAddEditForm.MapLineAddEditData>())
            {
                try
                {
                    // A failure while creating the row is rewrapped with a message naming the
                    // entity type; the original exception stays as InnerException.
                    _ShapeDBSet.Create(ent);
                    entityID = ent.ID;
                }
                catch (Exception ex)
                {
                    entityID = 0;

                    throw new Exception(string.Concat("Error saving new ", typeof(T).DisplayName(), ". ", typeof(T).DisplayName(), " not saved."), ex);
                }

                //type of ILinkedAsset only
                if (ent is ILinkAsset asset)
                {
                    // The dialog's reference is attached to the entity and stamped with the new ID
                    // before its own row is created. The entity is then saved again, after the
                    // reference exists.
                    asset.LineReference = mapLineAddEditData.LinearReference;

                    asset.LineReference.AssetID = ent.ID;

                     SharedDAL.OM.Network.LineSingleLinkReference.Create(asset.LineReference);

                    ent.Save();
                }

                // An ID of 0 or less means no row was created, so no map shape is added for this
                // piece.
                if (entityID > 0)
                {
                    try
                    {
                        // Each piece's shape from the dialog goes into the layer with its ID field
                        // set to the entity ID; gpsShape ends up holding the last piece added.
                        gpsShape = LDCManager.MapLayers[_ShapeDBSet.RoadsoftLayerType.TatukLayerName].TGISLayer.AddShape(mapLineAddEditData.Shape);

                        gpsShape.SetField("ID", entityID);
                        LDCManager.MapLayers[_ShapeDBSet.RoadsoftLayerType.TatukLayerName].TGISLayer.SaveAll();
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }

            // Clears the active layer's selection, selects the newly added shape by UID and
            // redraws the layer.
            LDCManager.ActiveLayer.ClearSelections();
            LDCManager.ActiveLayer.SelectShape(gpsShape.Uid);
            LDCManager.ActiveLayer.Update();
        }

        /// <summary>
        /// Adds one point asset. On a corridor the user places the point in MapPointEdit among the
        /// segments near the GPS position, and its milepoint is tied to the nearest intersection.
        /// Off a corridor the raw GPS point is used when the layer allows it. The entity row and
        /// point reference are written before the map shape; if the shape cannot be added, the new
        /// entity is deleted again.
        /// </summary>
        private void AddPointEntity()
        {
            if (double.IsNaN(LDCManager.GPSHelper.Position.Longitude) || double.IsNaN(LDCManager.GPSHelper.Position.Latitude))
            {
                return;
            }

            ReferencedPoint linearReferenceData = null;
            Shape gpsShape;
            long entityID = 0;

            var longitude = LDCManager.GPSHelper.Position.Longitude;
            var latitude = LDCManager.GPSHelper.Position.Latitude;

            // Defaults for when no linear reference comes back: an empty intersection ID and -1 as
            // the reference milepoint. Both are copied into the reference only when
            // linearReferenceData is set.
            var sourceIntersection = string.Empty;
            var refMp = decimal.MinusOne;

            if ((int)LDCManager.GPSHelper.CurrentReferencedPoint.PR >= 1)
            {
                var projectLayerCollection = new MapLayerBindingList<MapLayer>() { (MapLayer)LDCManager.GPSScratchMapLayer.Clone() };

                // Framework segments within MaxAddAssetDistance of the GPS shape, keyed by
                // FWSegID, are handed to the point dialog.
                var intersectingShapes = LDCManager.GPSSnapMapLayer.GetIntersectingShapes(LDCManager.GPSHelper.GpsShape, LDCManager.GPSHelper.MaxAddAssetDistance, "FWSegID");

                // Uses a fixed gray circle marker with a black outline, independent of the layer's
                // own style.
                var shapeAdditionConfigurator = new MapPointEdit.ShapeLayerConfiguration(
                    canSnapToAssets: true,
                    offsetOptions: _ShapeDBSet.ShapeLayer.OffsetOptions,
                    markerParameters: new TatukGIS.NDK.TGIS_ParamsMarker
                    {
                        Color = System.Drawing.Color.Gray,
                        OutlineStyle = TatukGIS.NDK.TGIS_PenStyle.Solid,
                        OutlinePattern = TatukGIS.NDK.TGIS_BrushStyle.Solid,
                        OutlineColor = System.Drawing.Color.Black,
                        OutlineWidth = -1,
                        Style = TatukGIS.NDK.TGIS_MarkerStyle.Circle,
                        Size = -12
                    })
                {
                    ShapePresentationReference = LinearReferenceType.PointEvent,
                    Text = string.Concat(typeof(T).DisplayName(), " Location")
                };

                // The dialog is modal and is disposed after this block; any result other than OK
                // leaves the database and the map untouched. The result and a copy of the new
                // shape are read while the dialog still exists.
                using (var currentReferencePoint = new MapPointEdit(LDCManager,
                           projectLayerCollection,
                           intersectingShapes,
                           _ShapeDBSet.RoadsoftLayerType, 
                           shapeAdditionConfigurator))
                {
                    if (currentReferencePoint.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    linearReferenceData = currentReferencePoint.LinearReferenceData;
                    gpsShape = currentReferencePoint.NewShape.CreateCopy();
                }

                if (linearReferenceData != null)
                {
                    // Looks up the intersection nearest to this corridor and milepoint. An empty
                    // result is treated as an error and aborts before any entity is created.
                    using (DataTable intersection =
                           CoreUtils.GetNearestIntersection(LDCManager.ConnectionInfo, linearReferenceData.PR.PRNo, linearReferenceData.Milepoint))
                    {
                        if (intersection.Rows.Count <= 0)
                        {
                            throw new Exception(string.Concat(intersection.Rows.Count.ToString(), " rows returns when at least 1 was expected."));
                        }

                        // Only the first row is used: PtID becomes the reference's point ID, and
                        // RefMP is the base for the distance stored as RefMiles.
                        var row = intersection.Rows[0];
                        sourceIntersection = row["PtID"].ToString();
                        refMp = (decimal)row["RefMP"];
                    }
                }
            }
            else
            {
                if (!_ShapeDBSet.ShapeLayer.AllowGeoReferenceOnly)
                {
                    return;
                }

                gpsShape = LDCManager.GPSHelper.GpsShape.CreateCopy();
            }

            var entity = new T();

            // Create must succeed before anything else is written; on failure the exception is
            // wrapped and nothing further happens.
            try
            {
                _ShapeDBSet.Create(entity);
                entityID = entity.ID;
            }
            catch (Exception ex)
            {
                entityID = 0;

                throw new Exception(string.Concat("Error saving new ", typeof(T).DisplayName(), ". ", typeof(T).DisplayName(), " not saved."), ex);
            }

            // Only entities that implement IPoint get a point reference. An existing reference is
            // reused and updated; otherwise a new one for the attribute's network is attached to
            // the entity.
            if (entity is IPoint pntEntity)
            {
                var linkRef = pntEntity.PointReference;

                var networkAtt = pntEntity.GetType().GetCustomAttribute<LinearNetworkComponentAttribute>();

                RoadsoftNetwork network = RoadsoftNetwork.BuiltinNetworks.FirstOrDefault(rsNetwork => rsNetwork.ID == networkAtt.LinearNetworkID);

                if (linkRef == null)
                {
                    linkRef = new PointReference(network);
                    pntEntity.PointReference = linkRef;
                }

                // Latitude and longitude come from the GPS reading taken at the start of the
                // method, not from where the user placed the point in the dialog.
                linkRef.AssetID = entity.ID;
                linkRef.LayerTypeID = _ShapeDBSet.RoadsoftLayerType.ID;
                linkRef.Network = network;
                linkRef.IsGPSLocated = true;
                linkRef.Latitude = latitude;
                linkRef.Longitude = longitude;

                if (linearReferenceData != null)
                {
                    linkRef.LinkID = linearReferenceData.FWSegID;
                    linkRef.MeasurePoint = (double)linearReferenceData.Milepoint;
                    linkRef.OffsetPosition = (Int16)linearReferenceData.Side;
                    linkRef.CorridorID = linearReferenceData.PR.PRNo;
                    linkRef.PointID = sourceIntersection;
                    // RefMiles is the distance from the intersection, rounded to three decimals:
                    // milepoint 12.3456 with RefMP 12.1000 gives 0.2456, stored as 0.246.
                    linkRef.RefMiles = (double)decimal.Round(linearReferenceData.Milepoint - refMp, 3);
                }

                // The reference is saved whether or not linear data exists, so off-corridor points
                // still keep their GPS coordinates and the IsGPSLocated flag.
                linkRef.Save();
            }

            if (entityID > 0)
            {
                try
                {
                    // Here the layer is found through SharedUtils.GetTatukLayerNameForLayer, and
                    // the returned shape is cast to a point shape.
                    gpsShape = (TatukGIS.NDK.TGIS_ShapePoint)LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(_ShapeDBSet.RoadsoftLayerType)].TGISLayer.AddShape(gpsShape);

                    gpsShape.SetField("ID", entityID);
                    LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(_ShapeDBSet.RoadsoftLayerType)].TGISLayer.SaveAll();
                }
                catch (Exception ex)
                {
                    // Undoes the entity write after the failed map write: the entity created above
                    // is fetched by ID and deleted, then the error is rethrown wrapped.
                    if (entityID > 0)
                    {
                       var tempEntity = _ShapeDBSet.Retrieve((int)entityID);

                        if (tempEntity != null)
                        {
                            tempEntity.Delete();
                        }

                        entityID = 0;
                    }

                    throw new Exception(string.Concat("Error saving new ", typeof(T).DisplayName(), ". ", typeof(T).DisplayName(), " not saved."), ex);
                }
            }

            // Selection changes only when an entity was saved. This path calls
            // ClearSelections(false) and leaves out the Update call that the line path makes.
            if (entityID > 0)
            {
                LDCManager.ActiveLayer.ClearSelections(false);
                LDCManager.ActiveLayer.SelectShape(gpsShape.Uid);
            }
        }

        /// <summary>
        /// Re-locating needs a corridor match, so with PR below 1 the call returns before
        /// dispatching. The supported reference types are the same as for AddEntity.
        /// </summary>
        public void AdjustEntity()
        {
            if ((int)LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1)
            {
                return;
            }

        switch (_ShapeDBSet.ShapeLayer.LinearReferenceType)
            {
                case LinearReferenceType.None:
                    throw new ArgumentOutOfRangeException();

                case LinearReferenceType.PointChain:
                case LinearReferenceType.PointEvent:
                    AdjustPointEntity();
                    break;

                case LinearReferenceType.LineSingleLink:
                    AdjustLineEntity();
                    break;

                case LinearReferenceType.LineSingleLinkMulti:
                    throw new ArgumentOutOfRangeException();

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Sets IsAdjusted to 1 on the current entity's row, in its own transaction on a connection
        /// from the framework segment provider. The table name comes from the entity initializer
        /// and is keyed through SQLiteLanguageService. On failure the transaction is rolled back
        /// and the error is wrapped.
        /// </summary>
        public void AdjustFeature()
        {
            using(var conn = DALShared.OMDAL.FrameworkSegment.ConnectionProvider.CreateConnection(true))
            {
                conn.Open();

                using (var trans = conn.BeginTransaction())
                {
                    try
                    {
                        var uri = _ShapeDBSet.EntityInitializer.Table;
                        var sqlStatement = $"UPDATE {SQLiteLanguageService.Current.TableKey(uri)} SET IsAdjusted=1 WHERE ID=@ID";

                        // Parameters go in as a flat array of a name followed by its value.
                        DALRINOR.Common.DB.PCL.DALUtils.Inline.ExecuteNonQuery(trans, sqlStatement,  new object[] {"@ID", CurrentEntity.ID});
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();

                        throw new Exception(string.Concat("Error saving ", typeof(T).DisplayName(), " Update."), ex);
                    }

                    // Commit runs only when the update did not throw, because the catch always
                    // rethrows after rolling back.
                    trans.Commit();

                    conn.Close();
                    return;
                }
            }
        }
        /// <summary>
        /// Lets the user edit the current line asset in MapLineAddEditForm.EditLine, starting from
        /// its shape on the active layer and its current line reference. Accepted edits are saved
        /// to the reference and the entity first. Then the old map shape is replaced by the new one
        /// and the row is flagged as adjusted.
        /// </summary>
        private void AdjustLineEntity()
        {
            if (double.IsNaN(LDCManager.GPSHelper.Position.Longitude) || double.IsNaN(LDCManager.GPSHelper.Position.Latitude))
            {
                return;
            }

            double longitude = LDCManager.GPSHelper.Position.Longitude;
            double latitude = LDCManager.GPSHelper.Position.Latitude;

            var projectLayerCollection = new MapLayerBindingList<MapLayer>() { (MapLayer)LDCManager.GPSScratchMapLayer.Clone() };
            
            LDCManager.GPSSnapMapLayer.GetIntersectingShapes(LDCManager.GPSHelper.GpsShape, LDCManager.GPSHelper.MaxAddAssetDistance, "FWSegID");

            var shapeAdditionConfigurator = new MapLineAddEditForm.ShapeLayerConfiguration(
                canSnapToAssets: true,
                offsetOptions: _ShapeDBSet.ShapeLayer.OffsetOptions,
                polyLineParameters: new TatukGIS.NDK.TGIS_ParamsLine
                {
                    Color = LDCManager.ActiveLayer.VectorParameters.Line.Color,
                    Style = (TatukGIS.NDK.TGIS_PenStyle)LDCManager.ActiveLayer.VectorParameters.Line.Style,
                    Pattern = (TatukGIS.NDK.TGIS_BrushStyle)LDCManager.ActiveLayer.VectorParameters.Line.Pattern,
                    Width = LDCManager.ActiveLayer.VectorParameters.Line.Width,
                    OutlineColor = LDCManager.ActiveLayer.VectorParameters.Line.OutlineColor,
                    OutlineStyle = (TatukGIS.NDK.TGIS_PenStyle)LDCManager.ActiveLayer.VectorParameters.Line.OutlineStyle,
                    OutlinePattern = (TatukGIS.NDK.TGIS_BrushStyle)LDCManager.ActiveLayer.VectorParameters.Line.OutlinePattern,
                    OutlineWidth = LDCManager.ActiveLayer.VectorParameters.Line.OutlineWidth
                })
            {
                // The edit dialogs label the location with the layer type's name, where the add
                // paths use T's display name.
                ShapePresentationReference = LinearReferenceType.LineSingleLink,
                Text = string.Concat(_ShapeDBSet.RoadsoftLayerType.Name, " Location")
            };

            if ((LDCManager.GPSHelper.CurrentReferencedPoint != null) && (LDCManager.GPSHelper.CurrentReferencedPoint.FWSegID > 0))
            {
                shapeAdditionConfigurator.InitialGPSshape = LDCManager.GPSHelper.CarShape;
                shapeAdditionConfigurator.InitialGPSMP = LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint;
                shapeAdditionConfigurator.InitialFWSegID = (decimal)LDCManager.GPSHelper.CurrentReferencedPoint.FWSegID;
            }

            // Unlike the add path, the network attribute is read from the runtime type of the
            // current entity.
            var networkAtt = CurrentEntity.GetType().GetCustomAttribute<LinearNetworkComponentAttribute>();
            var network = RoadsoftNetwork.BuiltinNetworks.FirstOrDefault(rsNetwork => rsNetwork.ID == networkAtt.LinearNetworkID);

            // Passes the shape found by the entity's UID on the active layer, cast to an arc, and
            // the entity's reference cast to LineSingleLinkReference; both casts assume a
            // single-link line layer.
            MapLineAddEditForm.MapLineAddEditData mapLineData =
                MapLineAddEditForm.EditLine(
                    LDCManager,
                    (RoadsoftLayerType)_ShapeDBSet.RoadsoftLayerType,
                    network,
                    (TatukGIS.NDK.TGIS_ShapeArc)((TatukGIS.NDK.TGIS_LayerVector)LDCManager.ActiveLayer).GetShape(((IShape)_CurrentEntity).UID),
                    (LineSingleLinkReference)_CurrentEntity.LinearReference,
                    shapeAdditionConfigurator);

            // Null means the edit was cancelled, and nothing is saved.
            if (mapLineData == null)
            {
                return;
            }

            mapLineData.LinearReference.Save();
            _CurrentEntity.Save();

            Shape gpsShape = null;
            try
            {
                // The old shape is deleted by the entity's UID before the new one is added and
                // tagged with the same entity ID, so the entity keeps a single map shape.
                LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(_ShapeDBSet.RoadsoftLayerType)].TGISLayer.Delete(((IShape)CurrentEntity).UID);

                gpsShape = LDCManager.MapLayers[_ShapeDBSet.RoadsoftLayerType.TatukLayerName].TGISLayer.AddShape(mapLineData.Shape);

                gpsShape.SetField("ID", CurrentEntity.ID);
                LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(_ShapeDBSet.RoadsoftLayerType)].TGISLayer.SaveAll();

                // Flagging runs only after the map save has succeeded; an error in any of these
                // steps is rewrapped with the layer type's name.
                AdjustFeature();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Concat("Error saving new ", _ShapeDBSet.RoadsoftLayerType.Name, ". ", _ShapeDBSet.RoadsoftLayerType.Name, " not saved."), ex);
            }

            LDCManager.ActiveLayer.ClearSelections();
            LDCManager.ActiveLayer.SelectShape(gpsShape.Uid);
            LDCManager.ActiveLayer.Update();
        }

        /// <summary>
        /// Lets the user move the current point asset in MapPointEdit, then updates its point
        /// reference in place and replaces its map shape. The intersection lookup relies on the
        /// dialog having returned linear reference data.
        /// </summary>
        private void AdjustPointEntity()
        {
            if (double.IsNaN(LDCManager.GPSHelper.Position.Longitude) || double.IsNaN(LDCManager.GPSHelper.Position.Latitude))
            {
                return;
            }

            var longitude = LDCManager.GPSHelper.Position.Longitude;
            var latitude = LDCManager.GPSHelper.Position.Latitude;

            var projectLayerCollection = new MapLayerBindingList<MapLayer>() { (MapLayer)LDCManager.GPSScratchMapLayer.Clone() };

            var intersectingShapes = LDCManager.GPSSnapMapLayer.GetIntersectingShapes(LDCManager.GPSHelper.GpsShape, LDCManager.GPSHelper.MaxAddAssetDistance, "FWSegID");

            ReferencedPoint linearReferenceData = null;
            Shape gpsShape = null;

            var shapeAdditionConfigurator = new MapPointEdit.ShapeLayerConfiguration(
                canSnapToAssets: true,
                offsetOptions: _ShapeDBSet.ShapeLayer.OffsetOptions,
                markerParameters: new TatukGIS.NDK.TGIS_ParamsMarker
                {
                    Color = System.Drawing.Color.Gray,
                    OutlineStyle = TatukGIS.NDK.TGIS_PenStyle.Solid,
                    OutlinePattern = TatukGIS.NDK.TGIS_BrushStyle.Solid,
                    OutlineColor = System.Drawing.Color.Black,
                    OutlineWidth = -1,
                    Style = TatukGIS.NDK.TGIS_MarkerStyle.Circle,
                    Size = -12
                })
            {
                ShapePresentationReference = LinearReferenceType.PointEvent,
                Text = string.Concat(_ShapeDBSet.RoadsoftLayerType.Name, " Location")
            };

            using (var currentReferencePoint = new MapPointEdit(LDCManager,
                       projectLayerCollection,
                       intersectingShapes,
                       _ShapeDBSet.RoadsoftLayerType,
                       shapeAdditionConfigurator))
            {
                if (currentReferencePoint.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                linearReferenceData = currentReferencePoint.LinearReferenceData;
                gpsShape = currentReferencePoint.NewShape.CreateCopy();
            }

            var sourceIntersection = string.Empty;
            var refMp = decimal.MinusOne;

            // Unlike AddPointEntity, this lookup always runs; an empty result throws after the
            // dialog but before any write.
            using (DataTable intersection = CoreUtils.GetNearestIntersection(LDCManager.ConnectionInfo, linearReferenceData.PR.PRNo, linearReferenceData.Milepoint))
            {
                if (intersection.Rows.Count == 0)
                {
                    throw new Exception(string.Concat(intersection.Rows.Count.ToString(), " rows returns when at least 1 was expected."));
                }

                var row = intersection.Rows[0];
                sourceIntersection = row["PtID"].ToString();
                refMp = (decimal)row["RefMP"];
            }

            var validNewLinkRef = true;

            // The existing reference is kept and overwritten; only when the entity has none is a
            // new one created and attached.
            if (CurrentEntity is IPoint pntEntity)
            {
                var linkRef = pntEntity.PointReference;

                var networkAtt = pntEntity.GetType().GetCustomAttribute<LinearNetworkComponentAttribute>();
                RoadsoftNetwork network = RoadsoftNetwork.BuiltinNetworks.FirstOrDefault(rsNetwork => rsNetwork.ID == networkAtt.LinearNetworkID);

                if (linkRef == null)
                {
                    linkRef = new PointReference(network);
                    pntEntity.PointReference = linkRef;
                }

                linkRef.AssetID = CurrentEntity.ID;
                linkRef.LayerTypeID = _ShapeDBSet.RoadsoftLayerType.ID;
                linkRef.Network = network;
                linkRef.IsGPSLocated = true;
                // As when adding, the stored coordinates are the GPS reading from the start of the
                // call.
                linkRef.Latitude = latitude;
                linkRef.Longitude = longitude;

                if (linearReferenceData != null)
                {
                    linkRef.LinkID = linearReferenceData.FWSegID;
                    linkRef.MeasurePoint = (double)linearReferenceData.Milepoint;
                    linkRef.OffsetPosition = (Int16)linearReferenceData.Side;
                    linkRef.CorridorID = linearReferenceData.PR.PRNo;
                    linkRef.PointID = sourceIntersection;
                    linkRef.RefMiles = (double)decimal.Round(linearReferenceData.Milepoint - refMp, 3);
                }

                linkRef.Save();
            }

            if (validNewLinkRef)
            {
                try
                {
                    // Same replacement as the line path: delete the old shape by UID, add the new
                    // one, tag it with the entity ID, save the layer, then flag the row as
                    // adjusted.
                    LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(_ShapeDBSet.RoadsoftLayerType)].TGISLayer.Delete(((IShape)CurrentEntity).UID);

                    gpsShape = (TatukGIS.NDK.TGIS_ShapePoint)LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(_ShapeDBSet.RoadsoftLayerType)].TGISLayer.AddShape(gpsShape);

                    gpsShape.SetField("ID", CurrentEntity.ID);
                    LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(_ShapeDBSet.RoadsoftLayerType)].TGISLayer.SaveAll();

                    AdjustFeature();
                }
                catch (Exception ex)
                {
                    validNewLinkRef = false;
                    throw new Exception(string.Concat("Error saving new ", _ShapeDBSet.RoadsoftLayerType.Name, ". ", _ShapeDBSet.RoadsoftLayerType.Name, " not saved."), ex);
                }
            }

            // Selection moves to the new shape only after the map update has completed.
            if (validNewLinkRef)
            {
                LDCManager.ActiveLayer.ClearSelections();
                LDCManager.ActiveLayer.SelectShape(gpsShape.Uid);
                LDCManager.ActiveLayer.Update();
            }
        }

        /// <summary>
        /// Callers can use this before CurrentData, AdjustFeature or UpdateFeature, which all read
        /// CurrentEntity without checking it.
        /// </summary>
        public bool HasSelection()
        {
            return CurrentEntity != null;
        }

        /// <summary>
        /// Selects the shape whose UID the last flanking lookup stored. The UID is -1 when there is
        /// no neighbour, which HasNextEntity reports. CurrentEntity itself is not changed here.
        /// </summary>
        public void NextEntity()
        {
            LDCManager.ActiveLayer.ClearSelections();
            LDCManager.ActiveLayer.SelectShape(_NextUID);
            LDCManager.ActiveLayer.Update();
        }

        /// <summary>
        /// Mirror of NextEntity using _PreviousUID; HasPrevEntity tells whether there is a shape to
        /// select.
        /// </summary>
        public void PreviousEntity()
        {
            LDCManager.ActiveLayer.ClearSelections();
            LDCManager.ActiveLayer.SelectShape(_PreviousUID);
            LDCManager.ActiveLayer.Update();
        }

        /// <summary>
        /// Dispatches the neighbour lookup by reference type; unsupported types throw, and the
        /// exception surfaces through the CurrentEntity setter.
        /// </summary>
        private void SetFlankingEntities()
        {
            switch (_ShapeDBSet.ShapeLayer.LinearReferenceType)
            {
                case LinearReferenceType.None:
                    throw new ArgumentOutOfRangeException();

                case LinearReferenceType.PointChain:
                case LinearReferenceType.PointEvent:
                    SetFlankingPoints();
                    break;

                case LinearReferenceType.LineSingleLink:
                    SetFlankingSegments();
                    break;

                case LinearReferenceType.LineSingleLinkMulti:
                    throw new ArgumentOutOfRangeException();

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Finds the nearest other point assets before and after the current one on the same
        /// corridor by measure point, and stores their map UIDs and labels. State is reset first,
        /// so a null entity or an empty result leaves -1 and empty texts.
        /// </summary>
        private void SetFlankingPoints()
        {
            //initialisze the uids and texts
            _PreviousUID = _NextUID = -1;

            NextEntityText = "";
            PrevEntityText = "";
            CurrentEntityText = "";

            if (CurrentEntity == null)
            {
                return;
            }

            // The layer's feature table supplies the map UID that NextEntity and PreviousEntity
            // select; it is joined to the reference rows by asset ID.
            var layerTableName = $"{_ShapeDBSet.RoadsoftLayerType.TatukLayerName}_FEA";

            var pointRefTable = SharedDAL.OM.Network.PointReference.EntityInitializer.TableKey;

            // Column names are taken from the reference entity's mapping for each property, so the
            // SQL follows whatever names that mapping declares.
            SharedDAL.OM.Network.PointReference.EntityInitializer.ColumnAttributes.TryGetValue(typeof(PointReference).GetRuntimeProperty("MeasurePoint"), out var measurePointColAttribute);
            SharedDAL.OM.Network.PointReference.EntityInitializer.ColumnAttributes.TryGetValue(typeof(PointReference).GetRuntimeProperty("AssetID"), out var assetIDColAttribute);
            SharedDAL.OM.Network.PointReference.EntityInitializer.ColumnAttributes.TryGetValue(typeof(PointReference).GetRuntimeProperty("CorridorID"), out var corridorIDColAttribute);

            var mpColNm = measurePointColAttribute.Name;
            var assetColNm = assetIDColAttribute.Name;
            var corrColNm = corridorIDColAttribute.Name;

            // The doubled braces survive interpolation as literal {0} and {1}, which string.Format
            // fills below with the direction filter and the sort order. The query excludes deleted
            // references, other corridors, other layer types and the current asset.
            var sqlNewFlankingTmpl = $@"
               SELECT {layerTableName}.uid, {pointRefTable}.{mpColNm} 
                  FROM {pointRefTable} 
                  INNER JOIN {layerTableName} ON {pointRefTable}.{assetColNm}= {layerTableName}.ID AND {pointRefTable}.LayerTypeID = @LayerTypeID 
                  WHERE {pointRefTable}.IsDeleted = 0 
                     AND {pointRefTable}.{corrColNm} = @PRNo 
                     {{0}} 
                     AND {pointRefTable}.{assetColNm} <> @ID 
                  {{1}}
            ";

            // Previous means a measure point below the current one, or equal with a smaller asset
            // ID, nearest first. Next means above, or equal with a larger asset ID, nearest first.
            // Among equal measure points, the asset ID breaks the tie so the pick is stable between runs.
            var sqlNewFlankingPrev = string.Format(sqlNewFlankingTmpl,  $" AND ({pointRefTable}.{mpColNm} < @MP OR ({pointRefTable}.{mpColNm} = @MP AND {pointRefTable}.{assetColNm} < @ID)) ",  $" ORDER BY {pointRefTable}.{mpColNm} DESC, {pointRefTable}.{assetColNm} DESC ");
            // Example: the current asset has MP 2.5 and ID 10, and others sit at (2.4, 7), (2.5,
            // 8), (2.5, 12) and (2.7, 3). Previous keeps (2.4, 7) and (2.5, 8) and picks (2.5, 8);
            // next keeps (2.5, 12) and (2.7, 3) and picks (2.5, 12).
            var sqlNewFlankingNext = string.Format(sqlNewFlankingTmpl,  $" AND ({pointRefTable}.{mpColNm} > @MP OR ({pointRefTable}.{mpColNm} = @MP AND {pointRefTable}.{assetColNm} > @ID)) ",  $" ORDER BY {pointRefTable}.{mpColNm}, {pointRefTable}.{assetColNm}");

            // The as cast assumes that point layers hold IPoint entities with a PointReference.
            var currEntity = CurrentEntity as IPoint;

            CurrentEntityText = string.Format("MP: {0}{1}PR#{2} : {3}", currEntity.PointReference.MeasurePoint, Environment.NewLine, currEntity.PointReference.CorridorID,
                currEntity.PointReference.SegmentName);

            // Flat name and value pairs shared by both queries.
            object[] args = { "@PRNo", currEntity.PointReference.CorridorID, "@MP", currEntity.PointReference.MeasurePoint, "@ID", CurrentEntity.ID, "@LayerTypeID", _ShapeDBSet.RoadsoftLayerType.ID };

            // Only the first row matters because the query sorts nearest first. The column is
            // selected as uid and read as UID, which DataRow resolves case-insensitively.
            using (DataTable flankTable = DALUtils.Inline.GetDataTable(LDCManager.ConnectionInfo, sqlNewFlankingPrev, args))
            {
                if (flankTable.Rows.Count > 0)
                {
                    var row = flankTable.Rows[0];

                    _PreviousUID = Convert.ToInt32(row["UID"]);

                    var mp = Convert.ToDouble(row[mpColNm]);

                    // The label shows three decimals, so a neighbour at 2.5 reads MP: 2.500.
                    PrevEntityText = string.Concat("MP: ", mp.ToString("0.000"));
                }
                else
                {
                    PrevEntityText = "";
                }
            }

            using (DataTable flankTable = DALUtils.Inline.GetDataTable(LDCManager.ConnectionInfo, sqlNewFlankingNext, args))
            {
                if (flankTable.Rows.Count > 0)
                {
                    var row = flankTable.Rows[0];

                    _NextUID = Convert.ToInt32(row["UID"]);

                    var mp = Convert.ToDouble(row[mpColNm]);

                    NextEntityText = string.Concat("MP: ", mp.ToString("0.000"));
                }
                else
                {
                    NextEntityText = "";
                }
            }
        }

        /// <summary>
        /// Line counterpart of SetFlankingPoints: neighbours on the same corridor are ordered by
        /// begin milepoint, then offset position, then asset ID, and the nearest on each side is
        /// kept.
        /// </summary>
        private void SetFlankingSegments()
        {
            //initialisze the uids and texts
            _PreviousUID = _NextUID = -1;

            NextEntityText = "";
            PrevEntityText = "";
            CurrentEntityText = "";

            if (CurrentEntity == null)
            {
                return;
            }

            var layerTableName = $"{_ShapeDBSet.RoadsoftLayerType.TatukLayerName}_FEA";

            var lineRefTable = SharedDAL.OM.Network.LineSingleLinkReference.EntityInitializer.TableKey;

            // Five mapped column names are looked up the same way as for points.
            SharedDAL.OM.Network.LineSingleLinkReference.EntityInitializer.ColumnAttributes.TryGetValue(typeof(LineSingleLinkReference).GetRuntimeProperty("BMP")              , out var BMPColAttribute);
            SharedDAL.OM.Network.LineSingleLinkReference.EntityInitializer.ColumnAttributes.TryGetValue(typeof(LineSingleLinkReference).GetRuntimeProperty("EMP")              , out var EMPColAttribute);
            SharedDAL.OM.Network.LineSingleLinkReference.EntityInitializer.ColumnAttributes.TryGetValue(typeof(LineSingleLinkReference).GetRuntimeProperty("AssetID")            , out var assetIDColAttribute);
            SharedDAL.OM.Network.LineSingleLinkReference.EntityInitializer.ColumnAttributes.TryGetValue(typeof(LineSingleLinkReference).GetRuntimeProperty("CorridorID")          , out var corridorIDColAttribute);
            SharedDAL.OM.Network.LineSingleLinkReference.EntityInitializer.ColumnAttributes.TryGetValue(typeof(LineSingleLinkReference).GetRuntimeProperty("OffsetPosition"), out var offsetPosIDColAttribute);

            var bmpColNm   = BMPColAttribute.Name;
            var empColNm   = EMPColAttribute.Name;
            var assetColNm = assetIDColAttribute.Name;
            var corrColNm  = corridorIDColAttribute.Name;
            var offestColNm  = offsetPosIDColAttribute.Name;

            var sqlNewFlankingTmpl = $@"
               SELECT {layerTableName}.uid, {lineRefTable}.{bmpColNm}, {lineRefTable}.{empColNm} 
                  FROM {lineRefTable} 
                  INNER JOIN {layerTableName} ON {lineRefTable}.{assetColNm}= {layerTableName}.ID AND {lineRefTable}.LayerTypeID = @LayerTypeID 
                  WHERE {lineRefTable}.IsDeleted = 0 
                     AND {lineRefTable}.{corrColNm} = @PRNo 
                     {{0}} 
                     AND {lineRefTable}.{assetColNm} <> @ID 
                  {{1}}
            ";

            // A neighbour lies before when its BMP is lower, or equal with a lower offset
            // position, and after when its BMP is higher, or equal with a higher offset. Rows with
            // both the same BMP and the same offset as the current line match neither query.
            // Example: with the current line at BMP 1.2 and offset 0, a row at BMP 1.2 with offset
            // 1 is next, and one at 1.1 with offset 2 is previous.
            var sqlNewFlankingPrev = string.Format(sqlNewFlankingTmpl,  $" AND ({lineRefTable}.{bmpColNm} < @BMP OR ({lineRefTable}.{bmpColNm} = @BMP AND {lineRefTable}.{offestColNm} < @Offset)) ",  $" ORDER BY {lineRefTable}.{bmpColNm} DESC, {lineRefTable}.{offestColNm} DESC, {lineRefTable}.{assetColNm} DESC ");
            var sqlNewFlankingNext = string.Format(sqlNewFlankingTmpl,  $" AND ({lineRefTable}.{bmpColNm} > @BMP OR ({lineRefTable}.{bmpColNm} = @BMP AND {lineRefTable}.{offestColNm} > @Offset)) ",  $" ORDER BY {lineRefTable}.{bmpColNm}, {lineRefTable}.{offestColNm}, {lineRefTable}.{assetColNm}");

            var currEntity = CurrentEntity as ILinkAsset;

            // BMP and EMP are shown with two decimals, so 1.2 and 1.8 give BMP: 1.20 EMP: 1.80
            // above the corridor line; the neighbour labels below use three decimals.
            CurrentEntityText = string.Format("BMP: {0} EMP: {1}{2}PR#{3} : {4}", 
                currEntity.LineReference.BMP.ToString("0.00"),
                currEntity.LineReference.EMP.ToString("0.00"),
                Environment.NewLine,
                currEntity.LineReference.CorridorID,
                currEntity.LineReference.SegmentName);

            object[] args = { "@PRNo", currEntity.LineReference.CorridorID, "@BMP", currEntity.LineReference.BMP, "@EMP", currEntity.LineReference.EMP, "@ID", CurrentEntity.ID, "@Offset", currEntity.LineReference.OffsetPosition, "@LayerTypeID", _ShapeDBSet.RoadsoftLayerType.ID };

            using (DataTable flankTable = DALUtils.Inline.GetDataTable(LDCManager.ConnectionInfo, sqlNewFlankingPrev, args))
            {
                if (flankTable.Rows.Count > 0)
                {
                    var row = flankTable.Rows[0];

                    _PreviousUID = Convert.ToInt32(row["UID"]);

                    var bmp = Convert.ToDouble(row[bmpColNm]);

                    PrevEntityText = string.Concat("BMP: ", bmp.ToString("0.000"));
                }
                else
                {
                    PrevEntityText = "";
                }
            }

            using (DataTable flankTable = DALUtils.Inline.GetDataTable(LDCManager.ConnectionInfo, sqlNewFlankingNext, args))
            {
                if (flankTable.Rows.Count > 0)
                {
                    var row = flankTable.Rows[0];

                    _NextUID = Convert.ToInt32(row["UID"]);

                    var bmp = Convert.ToDouble(row[bmpColNm]);

                    NextEntityText = string.Concat("BMP: ", bmp.ToString("0.000"));
                }
                else
                {
                    NextEntityText = "";
                }
            }
        }
    /// <summary>
    /// Same transaction pattern as AdjustFeature, but it sets IsUpdated to 1 on the current
    /// entity's row and needs a current entity in the same way.
    /// </summary>
    public void UpdateFeature()
    {
        using (var conn = DALShared.OMDAL.FrameworkSegment.ConnectionProvider.CreateConnection(true))
        {
            conn.Open();

            using (var trans = conn.BeginTransaction())
            {
                try
                {
                    var uri = _ShapeDBSet.EntityInitializer.Table;
                    var sqlStatement = $"UPDATE {SQLiteLanguageService.Current.TableKey(uri)} SET IsUpdated=1 WHERE ID=@ID";

                    DALRINOR.Common.DB.PCL.DALUtils.Inline.ExecuteNonQuery(trans, sqlStatement,  new object[] {"@ID", CurrentEntity.ID});
                }
                catch (Exception ex)
                {
                    trans.Rollback();

                    throw new Exception(string.Concat("Error saving ", typeof(T).DisplayName(), " Update."), ex);
                }

                trans.Commit();

                conn.Close();
                return;
            }
        }
    }

        /// <summary>
        /// The null-conditional skips the call when no handler is subscribed; being virtual lets
        /// subclasses add handling.
        /// </summary>
        protected virtual void OnCurrentDataChanged()
        {
            CurrentDataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// CallerMemberName fills in the calling member's name when none is passed; the
        /// CurrentEntity setter passes the name explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
