/*
 * Holds the sidewalk module's current selection and runs its map edits. Setting CurrentItem loads
 * the matching sidewalk model with its work orders and inspections, then raises
 * CurrentDataChanged; the other members read that state. Split and Adjust lock the map selection,
 * check whether the GPS milepoint lies on the selected sidewalk, and open the MapSplitSegment
 * dialog. Split then records the split in the database and replaces the map shape with two arcs.
 * LocateSidewalk builds a line reference from the GPS position and opens the line add form, and
 * shortcut keys from the LDCManager route to save, locate and split.
 */
namespace DALRINOR.LDC.Sidewalk
{
    #region <IMPORTS>

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data.Common;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using DALRINOR.Common.DB.PCL;
    using DALRINOR.Common.PCL;
    using DALRINOR.Entity.Storage;
    using DALRINOR.Entity.View.WinForms;
    using DALRINOR.Roadsoft.Sidewalk.Sqlite.PCL;

    using DALRINOR.Common.Extensions.PCL;

    using DALRINOR.Roadsoft.Shared.PCL;
    using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

    using DALRINOR.Roadsoft.Sidewalk.OM.PCL;

    using TatukGIS.NDK;

    using VELVATEC.Roadsoft.LDC.Core;
    using static VELVATEC.Roadsoft.LDC.Core.MapLineAddEditForm;
    using VELVATEC.Roadsoft.Shared;
    using VELVATEC.Roadsoft.Shared.Forms;
    using VELVATEC.Roadsoft.Shared.OM;
    using VELVATEC.Tatuk;

    #endregion

    public partial class DataManager : IModuleDataManager, INotifyPropertyChanged
    {
        #region <FIELDS>

        /// <summary>
        /// Shared manager that supplies the map layers, the GPS helper, the selection lock and the
        /// current-segment fields; set once in the constructor.
        /// </summary>
        private readonly LDCManager _Ldcm;
        /// <summary>
        /// List item the user has selected; only the CurrentItem setter changes it, and it drives
        /// what _CurrentSidewalk holds.
        /// </summary>
        private SidewalkListItem _CurrentItem;
        /// <summary>
        /// Full model loaded for _CurrentItem, or null when nothing is selected; the
        /// CurrentSidewalk setter can also replace it directly.
        /// </summary>
        private SidewalkModel _CurrentSidewalk;
        /// <summary>
        /// Cache for SidewalkSelections, reused while its CurrentSidewalk.ID still equals the
        /// selected item's ID.
        /// </summary>
        private SurroundingSidewalkLengths _SurroundingSidewalkLengths;

        #endregion

        #region <CONSTRUCTORS>

        /// <summary>
        /// Wires the manager events to the private handlers before anything else uses this
        /// instance, and creates the photo store manager from the same LDCManager.
        /// </summary>
        public DataManager(LDCManager ldcm)
        {
            _Ldcm = ldcm;

            _Ldcm.ShortCutKeyPressed += _LDCManager_ShortCutKeyEvent;

            _Ldcm.CurrentSegmentNeedsChange += _LDCManager_CurrentSegmentNeedsChange;

            FileManager = new LDCPhotoStoreManager(_Ldcm);

            // Lookups.Instance is shared, so this handler runs for every DataManager built; it
            // reacts only to the "ObstructionLookup" request.
            Lookups.Instance.LookupEditorRequested += (o, e) =>
            {
                if (e == "ObstructionLookup")
                {
                    // Opens the editor with read-write permission, then refreshes the obstruction
                    // lookup so values edited in the form are seen at once.
                    EnhancedLookupTableEditForm.EditLookup(
                        Lookups.Instance.ModuleType,
                        Lookups.ObstructionLookup,
                        ModulePermissions.ReadWrite
                        );

                    ((Lookup<ObstructionLookupValue>)Lookups.ObstructionLookup).Refresh();
                }
            };
        }

        #endregion


        // <EVENT HANDLERS>

        public event EventHandler CurrentDataChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        // </EVENT HANDLERS>



        // <PROPERTIES>

        public int CurrentData
        {
            // -1 stands for "no selection"; SidewalkSelections checks the same -1 value.
            get { return CurrentItem != null ? CurrentItem.ID : -1; }
        }

        public SidewalkListItem CurrentItem
        {
            get { return _CurrentItem; }
            set
            {
                // Compares references, so assigning the same instance again neither reloads nor
                // raises the event, while a different object with the same ID does reload.
                if (!ReferenceEquals(_CurrentItem, value))
                {
                    _CurrentItem = value;

                    if (value != null)
                    {
                        // Loads the model by the item's ID; the two collections below are then
                        // filled for that model.
                        _CurrentSidewalk = App.OM.Sidewalk.Retrieve(_CurrentItem.ID);

                        // Retrieves every work order and keeps those with at least one work order
                        // item whose SidewalkID equals this sidewalk's ID, so the filtering runs
                        // in memory over the full set.
                        _CurrentSidewalk.WorkOrders = new ObservableCollection<WorkOrder>(
                            App.OM.WorkOrderDBSet.Retrieve().Where(ins => ins.WoItems.Any(wo => wo.SidewalkID == _CurrentSidewalk.ID)));

                        // Keeps only the inspections whose SidewalkID matches the loaded sidewalk.
                        _CurrentSidewalk.Inspections = new ObservableCollection<Inspection>(
                            App.OM.InspectionDBSet.Retrieve().Where(ins => ins.SidewalkID == _CurrentSidewalk.ID));
                    }
                    else
                    {
                        _CurrentSidewalk = null;
                    }

                    // Raised after _CurrentSidewalk is set, including when it is cleared to null,
                    // so handlers reading CurrentSidewalk see the new state.
                    CurrentDataChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The setter replaces the model without touching CurrentItem and without raising
        /// CurrentDataChanged.
        /// </summary>
        public SidewalkModel CurrentSidewalk
        {
            get { return _CurrentSidewalk; }
            set
            {
                _CurrentSidewalk = value;
            }
        }

        public LDCPhotoStoreManager FileManager { get; }

        public RoadsoftModuleType ModuleType
        {
            get { return RoadsoftModuleType.Sidewalk; }
        }

        /// <summary>
        /// Returns null and drops the cache when there is no item or its ID is -1. Otherwise it
        /// queries again only when the cache is empty or belongs to another sidewalk: with ID 12
        /// cached, selecting ID 15 fails the 12 == 15 test and reloads.
        /// </summary>
        public SurroundingSidewalkLengths SidewalkSelections
        {
            get
            {
                if (_CurrentItem == null || _CurrentItem.ID == -1)
                {
                    _SurroundingSidewalkLengths = null;
                    return null;
                }

                if (_SurroundingSidewalkLengths == null || _SurroundingSidewalkLengths.CurrentSidewalk.ID != _CurrentItem.ID)
                {
                    // Casts the running application to SidewalkApp and its OMDAL list item to
                    // SidewalkListItemDAL; either cast throws if the types differ.
                    var slidalDAL = (SidewalkListItemDAL)((SidewalkApp)App.Application).OMDAL.SidewalkListItem;
                    _SurroundingSidewalkLengths = slidalDAL.GetSurroundingSidewalks(_CurrentItem);
                    return _SurroundingSidewalkLengths;
                }

                return _SurroundingSidewalkLengths;
            }
        }

        /// <summary>
        /// Sets IsUpdated=1 on the current sidewalk's row with direct SQL inside its own connection
        /// and transaction; it does nothing when no sidewalk is loaded.
        /// </summary>
        public void UpdateFeature()
        {
            if (CurrentSidewalk == null) return;

            using (var cn = DALRINOR.Roadsoft.Sidewalk.OM.PCL.DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                cn.Open();

                using (var dbt = cn.BeginTransaction())
                {
                    try
                    {
                        //Lets manually do this because we running into a wierd atomic update issue. Loggged.
                        DALUtils.Inline.ExecuteNonQuery(dbt, "UPDATE [dbo.Sidewalk] SET IsUpdated=1 WHERE ID=@ID",
                            "@ID", CurrentSidewalk.ID);
                    }
                    catch (Exception ex)
                    {
                        // On failure the transaction is rolled back and the error rethrown
                        // wrapped, so the Commit below is never reached.
                        dbt.Rollback();
                        throw new Exception("Error saving Sidewalk Update.", ex);
                    }

                    // Commit runs only when the UPDATE completed without an exception.
                    dbt.Commit();
                    cn.Close();
                }
            }
        }

        public bool HasSelection()
        {
            // Tests CurrentSidewalk, not CurrentItem, so a model assigned through the
            // CurrentSidewalk setter counts as a selection.
            return CurrentSidewalk == null ? false : true;
        }

        // </PROPERTIES>

        // <METHODS>


        private bool IsGPSOnSegment(SidewalkListItem segment)
        {
            // False when there is no segment or no GPS helper. True only when the PR numbers match
            // and the milepoint lies in BMP..EMP inclusive: with BMP 1.20 and EMP 1.45, a
            // milepoint of 1.45 passes and 1.46 fails.
            if (segment == null || _Ldcm.GPSHelper == null) return false;

            //if they match one is forward one reverse, check bmp and emp
            if (segment.PRNo.PRNo == _Ldcm.GPSHelper.CurrentReferencedPoint.PR.PRNo)
            {
                if (segment.BMP <= _Ldcm.GPSHelper.CurrentReferencedPoint.Milepoint
                    && segment.EMP >= _Ldcm.GPSHelper.CurrentReferencedPoint.Milepoint)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Negative uids are ignored. Otherwise it removes the shape from the sidewalk map layer
        /// and clears selections; no database row is touched here.
        /// </summary>
        internal void Delete(int uid)
        {
            if (uid < 0)
            {
                return;
            }
            var LayerSDW = _Ldcm.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Sidewalk)];

            LayerSDW.DeleteShape(uid);
            LayerSDW.ClearSelections();
        }

        /// <summary>
        /// Split event triggering
        /// </summary>
        internal void Split()
        {
            // Nothing to split without a loaded sidewalk.
            if (CurrentSidewalk == null) return;

            // Remembers the lock state so the early exits for "No" or Cancel can put it back.
            bool originalSelectedLock = _Ldcm.IsSelectionLocked;

            if (!originalSelectedLock)
            {
                _Ldcm.IsSelectionLocked = true;
            }

            #region <Capture GPS variables>
            // gpsID stays -1 without a GPS helper, becomes 0 when a helper exists, and is set to
            // the sidewalk ID below when the GPS point lies on the segment; the dialog receives
            // that value.
            double segmentGPSmilepoint = 0;
            int gpsID = -1;

            if (_Ldcm.GPSHelper != null)
            {
                gpsID = 0;
                segmentGPSmilepoint = (double)_Ldcm.GPSHelper.CurrentReferencedPoint.Milepoint;
            }
            #endregion

            // These model values are the range handed to SidewalkSplitUtilities, while the dialog
            // gets the list item's BMP and EMP.
            double sidewalkBMP = (double)CurrentSidewalk.BMP;
            double sidewalkEMP = (double)CurrentSidewalk.EMP;

            // When the GPS point is off this sidewalk the user may still continue; answering No
            // restores the lock and leaves without changes.
            if (!(IsGPSOnSegment(CurrentItem)))
            {
                if (MessageBox.Show
                    ("Current Sidewalk does not contain current GPS coordinates. Would you like to open the adjust form anyway?\r\n\r\n"
                    + " Please Note: The adjust location will default to the original split. You may change the location by clicking"
                    + " on the adjust form.",
                    "GPS point not found",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question)
                    == DialogResult.No)
                {
                    _Ldcm.IsSelectionLocked = originalSelectedLock;
                    return;
                }
            }
            else
            {
                gpsID = CurrentData;
            }

            var LayerSDW = _Ldcm.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Sidewalk)];

            // The selected item's UID must resolve to a shape on the sidewalk layer, or the split
            // stops with an LDCCoreException.
            var splitSDW = (TGIS_ShapeArc)LayerSDW.GetShape(CurrentItem.UID);
            if (splitSDW == null)
            {
                throw new LDCCoreException("Sidewalk Not Found...");
            }
            //only select corridoring sidewalk
            var intersectingSDW = LayerSDW.GetIntersectingShapes(
                splitSDW,
                _Ldcm.GPSHelper?.MaxAddAssetDistance ?? 0,
                "FWSegID"
                );

            // Empty list handed to the dialog.
            MapLayerBindingList<MapLayer> items = new MapLayerBindingList<MapLayer>();
            TGIS_ShapeArc line1;
            TGIS_ShapeArc line2;
            double splitMP = -1;

            // <sid assignments for each line based on user decision>

            long divertSIDForLine2 = -1;
            // Shows the sidewalk shape and the shapes intersecting it within MaxAddAssetDistance
            // (0 without GPS helper); any result but OK restores the lock and returns.
            using (var splitForm = new MapSplitSegment(
                splitSDW,
                CurrentData,
                (double)CurrentItem.BMP,
                (double)CurrentItem.EMP,
                gpsID,
                segmentGPSmilepoint,
                items,
                intersectingSDW,
                true)) //GPS always on during edit window
            {
                //disposes form when done
                if (splitForm.ShowDialog() != DialogResult.OK)
                {
                    _Ldcm.IsSelectionLocked = originalSelectedLock;
                    return;
                }

                // Copies are taken inside the using block because the form, and the shapes it
                // owns, are disposed when the block ends.
                line1 = (TGIS_ShapeArc)splitForm.NewLine1.CreateCopy();
                line2 = (TGIS_ShapeArc)splitForm.NewLine2.CreateCopy();
                splitMP = splitForm.SplitMilepoint;
            }

            //then call dau for new split.
            divertSIDForLine2 = SidewalkSplitUtilities.SplitSegment(splitMP, sidewalkBMP, sidewalkEMP, CurrentItem.ID);

            // SplitSegment returns the ID for the second piece; only a positive ID leads to map
            // changes, otherwise the map stays as it was.
            if (divertSIDForLine2 > 0)
            {
                //reconfigure shapes and save one to current number, one to db generated number
                int uid = 0;

                try
                {
                    // line1 keeps the current sidewalk ID and line2 gets the new ID; the original
                    // shape is deleted only after both are added, then the layer is saved, and any
                    // error is rethrown wrapped.
                    line1 = (TGIS_ShapeArc)((TGIS_LayerVector)LayerSDW.TGISLayer).AddShape(line1);
                    line1.SetField("ID", CurrentItem.ID);

                    line2 = (TGIS_ShapeArc)((TGIS_LayerVector)LayerSDW.TGISLayer).AddShape(line2);
                    line2.SetField("ID", divertSIDForLine2);

                    ((TGIS_LayerVector)LayerSDW.TGISLayer).Delete(CurrentItem.UID);
                    LayerSDW.TGISLayer.SaveAll();
                }
                catch (Exception ex)
                {
                    throw new Exception("Error splitting sidewalk. Split not saved.", ex);
                }

                LayerSDW.Update();

                // Chooses which new piece to select: line2 by default, line1 when the GPS helper
                // reports reverse travel.
                uid = line2.Uid;

                if (_Ldcm.GPSHelper != null && _Ldcm.GPSHelper.CurrentDirectionOfTravel == DirectionOfTravel.Reverse)
                {
                    //split segments go in opposite directions, need to select the one that stayed in same BMP/EMP range, not BMP: line2 EMP: line1
                    uid = line1.Uid;
                }

                //select created segments again
                LayerSDW.ClearSelections(false);
                // Clears and reselects so the chosen piece becomes the map selection after the
                // split.
                LayerSDW.SelectShape(uid);
                LayerSDW.Update();
            }
        }


        /// <summary>
        /// Adjust event triggering
        /// </summary>
        internal void Adjust()
        {
            // Runs the same selection lock, GPS check and MapSplitSegment dialog as Split,
            // restoring the lock when the user declines or cancels.
            if (CurrentSidewalk == null) return;

            bool originalSelectedLock = _Ldcm.IsSelectionLocked;

            if (!originalSelectedLock)
            {
                _Ldcm.IsSelectionLocked = true;
            }


            #region <Capture GPS variables>
            var segmentGPSmilepoint = 0d;
            var gpsID = -1;

            if (_Ldcm.GPSHelper != null)
            {
                gpsID = 0;
                segmentGPSmilepoint = (double)_Ldcm.GPSHelper.CurrentReferencedPoint.Milepoint;
            }
            #endregion

            if (!(IsGPSOnSegment(CurrentItem)))
            {
                if (
                    MessageBox.Show("Current Sidewalk does not contain current GPS coordinates. Would you like to open the adjust form anyway?\r\n\r\n"
                    + " Please Note: The adjust location will default to the original split. You may change the location by clicking on the adjust form.",
                    "GPS point not found",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No)
                {
                    _Ldcm.IsSelectionLocked = originalSelectedLock;
                    return;
                }
            }
            else
            {
                gpsID = CurrentData;
            }

            var LayerSDW = _Ldcm.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Sidewalk)];

            var splitSDW = (TGIS_ShapeArc)LayerSDW.GetShape(CurrentItem.UID);
            if (splitSDW == null)
            {
                throw new LDCCoreException("Sidewalk Not Found...");
            }
            //only select corridoring sidewalk
            var intersectingSDW = LayerSDW.GetIntersectingShapes(
                splitSDW,
                _Ldcm.GPSHelper?.MaxAddAssetDistance ?? 0,
                "FWSegID"
                );

            MapLayerBindingList<MapLayer> items = new MapLayerBindingList<MapLayer>();

            TGIS_ShapeArc line1;
            TGIS_ShapeArc line2;
            double splitMP;

            using (var splitForm = new MapSplitSegment(
                splitSDW,
                CurrentData,
                (double)CurrentItem.BMP,
                (double)CurrentItem.EMP,
                gpsID,
                segmentGPSmilepoint,
                items,
                intersectingSDW,
                true)) //GPS always on during edit window
            {
                //disposes form when done
                if (splitForm.ShowDialog() != DialogResult.OK)
                {
                    _Ldcm.IsSelectionLocked = originalSelectedLock;
                    return;
                }

                line1 = (TGIS_ShapeArc)splitForm.NewLine1.CreateCopy();
                line2 = (TGIS_ShapeArc)splitForm.NewLine2.CreateCopy();
                splitMP = splitForm.SplitMilepoint;
            }

        }

        /// <summary>
        /// Add a sidewalk (sidewalk model)
        /// </summary>
        /// <param name="line"></param>
        /// <param name="trans"></param>
        /// <returns></returns>
        private SidewalkModel AddSidewalkToDB(MapLineAddEditData line, DbTransaction trans)
        {
            // Builds a new model from the line's linear reference, creates it in the given
            // transaction, and writes its ID back into the line so the map shape can be linked
            // later.
            SidewalkModel sidewalk = new SidewalkModel();

            // CalculatedLength is in miles here and is converted to feet below; for example 0.1
            // miles becomes 528 feet, and the int cast truncates, so 0.0999 miles (527.47 feet)
            // stores 527.
            sidewalk.Length = line.LinearReference.CalculatedLength;
            sidewalk.AltPRNo = line.LinearReference.CorridorID;

            sidewalk.IsSelectedOnMap = false;

            sidewalk.Length = (int)VELVATEC.Roadsoft.Shared.SharedUtils.Convert.Miles.ToFeet((decimal)sidewalk.Length);

            sidewalk.FWSegID = line.LinearReference.LinkID;
            sidewalk.BMP = System.Convert.ToDecimal(line.LinearReference.BMP);
            sidewalk.EMP = System.Convert.ToDecimal(line.LinearReference.EMP);
            sidewalk.Side = (int)line.LinearReference.OffsetPosition;

            // Defaults are applied only when the model's Defaults.UseDefaults flag is set, after
            // the geometry fields above are filled.
            if (sidewalk.Defaults.UseDefaults)
            {
                sidewalk.ApplyDefaultsToModel();
            }
            App.OM.Sidewalk.Create(sidewalk, trans);

            // Create has assigned the ID by this point.
            line.LinearReference.AssetID = sidewalk.ID;

            return (sidewalk);

        }

        /// <summary>
        /// Copies length (converted from miles to feet and truncated), BMP and EMP onto
        /// CurrentSidewalk and saves it in the caller's transaction; CurrentSidewalk must not be
        /// null.
        /// </summary>
        private void EditSidewalk(MapLineAddEditData line, DbTransaction trans)
        {
            var correctedLength = VELVATEC.Roadsoft.Shared.SharedUtils.Convert.Miles.ToFeet((decimal)line.LinearReference.CalculatedLength);

            CurrentSidewalk.Length = (int)correctedLength;
            CurrentSidewalk.BMP = (decimal)line.LinearReference.BMP;
            CurrentSidewalk.EMP = (decimal)line.LinearReference.EMP;

            App.OM.Sidewalk.Update(CurrentSidewalk, trans);
        }

        /// <summary>
        /// Add the new shape to the map layer
        /// </summary>
        /// <param name="line"></param>
        /// <param name="shapes"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        private void AddShapeToMap(MapLineAddEditData line, Dictionary<MapLineAddEditData, TGIS_Shape> shapes, Dictionary<MapLineAddEditData, SidewalkModel> items)
        {
            // Expects items to already hold a model for line, and shapes not to hold line yet,
            // since Dictionary.Add throws on a duplicate key; any failure lands in the catch
            // below.
            try
            {
                // <CreateAndValidateShapeLine()>

                line.Shape.Unlock();
                // Works on an arc copy, so the shape from the add form is not placed on the layer
                // itself.
                TGIS_ShapeArc sdwLine = (TGIS_ShapeArc)line.Shape.CreateCopy().AsArc();
                shapes.Add(line, sdwLine);

                TGIS_Shape shape = ((TatukGIS.NDK.TGIS_LayerVector)_Ldcm.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Sidewalk)].TGISLayer)
                    .AddShape(
                        shapes[line].CreateCopy(), false);

                shape.Unlock();
                shape.MakeEditable();

                // The temporary copy is deleted and the dictionary entry is pointed at the shape
                // now on the layer.
                shapes[line].Delete(); //delete any reference shape, no one shoud be at this spot
                shapes[line] = shape;

                // Links both ways: the shape's ID field gets the model ID and the model's UID gets
                // the shape's UID.
                shape.SetField("ID", items[line].ID);
                items[line].UID = shape.Uid;
            }
            // </ CreateAndValidateShapeLine()>
            catch (Exception ex)
            {
                //already an item in the DB because AddSidewalkToDB returns a model that can't be null.
                //need to remove item just added by going out one level of abstraction and calling delete on the model.
                //reason for abstraction is because we allow a prexisting segment to have sidewalk added over the top
                //of it so in that instance we don't want to call delete on the entire Linear Reference as we would delete
                //the preexisting segment.
                SidewalkModel failedSidewalk;
                // Removes and deletes only the sidewalk model tied to this line, then rethrows
                // wrapped so the caller knows nothing was saved.
                if (items.TryGetValue(line, out failedSidewalk))
                {
                    items.Remove(line);
                    failedSidewalk.Delete();
                }
                throw new Exception("Error saving new Sidewalk shape. Sidewalk not saved.", ex);
            }
        }

        /// <summary>
        /// Allows adding connected sidewalks
        /// </summary>
        internal void LocateSidewalk()
        {
            // Returns silently when there is no GPS helper, GPS is not running, or the referenced
            // PR is below 1.
            if (_Ldcm.GPSHelper == null)
            {
                return;
            }
            if (!_Ldcm.IsGPSRunning)
            {
                //do nothing if gps isn't running
                return;
            }

            if ((int)_Ldcm.GPSHelper.CurrentReferencedPoint.PR < 1)
            {
                return;
            }
            var defaults = new SidewalkModel().Defaults.UseDefaults;

            try
            {
                // The current segment becomes the shape the GPS point is referenced to; its extent
                // is read below to frame the add form.
                _Ldcm.CurrentSegmentUID = _Ldcm.GPSHelper.CurrentReferencedPoint.ReferencedShapeUID;

                // Seeds the new line with the GPS position's PR, FWSegID, BMP and EMP on the
                // sidewalk layer type.
                var lrg = new LineSingleLinkReference()
                {
                    CorridorID = (int)_Ldcm.GPSHelper.CurrentReferencedPoint.PR,
                    LinkID = _Ldcm.GPSHelper.CurrentReferencedPoint.FWSegID,
                    LayerTypeID = (int)RoadsoftLayerType.Sidewalk,
                    BMP = System.Convert.ToDouble(_Ldcm.GPSHelper.CurrentReferencedPoint.BMP),
                    EMP = System.Convert.ToDouble(_Ldcm.GPSHelper.CurrentReferencedPoint.EMP)
                };

                bool enableOffset = true;
                var offsetOption = LinearReferenceOffsetOption.LeftRight;

                var lineParams = new TGIS_ParamsLine();
                lineParams.Color = Color.Gray;
                lineParams.OutlineStyle = TGIS_PenStyle.Solid;
                lineParams.OutlinePattern = TGIS_BrushStyle.Solid;
                lineParams.OutlineColor = Color.Black;
                lineParams.OutlineWidth = -5;
                lineParams.Style = TGIS_PenStyle.Solid;

                // Draws the new line as a left/right offset from the reference line with an offset
                // of 1.
                var layerConfiguration = new ShapeLayerConfiguration(enableOffset, offsetOption, lineParams)
                {
                    ShapePresentationReference = LinearReferenceType.LineOffset,
                    Text = "Sidewalk Location",
                    Offset = 1d,
                    OffsetOptions = LinearReferenceOffsetOption.LeftRight
                };

                // The car shape and its milepoint are handed to the form only when the referenced
                // FWSegID is positive.
                if (_Ldcm.GPSHelper.CurrentReferencedPoint != null && _Ldcm.GPSHelper.CurrentReferencedPoint.FWSegID > 0)
                {
                    layerConfiguration.InitialGPSshape = _Ldcm.GPSHelper.CarShape;
                    layerConfiguration.InitialGPSMP = _Ldcm.GPSHelper.CurrentReferencedPoint.Milepoint;
                    layerConfiguration.InitialFWSegID = (decimal)_Ldcm.GPSHelper.CurrentReferencedPoint.FWSegID;
                }

                // Extent of the framework segment shape at CurrentSegmentUID, used as the area the
                // add form opens on.
                var segmentExtent = (Extent)((TGIS_LayerVector)_Ldcm.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment)].TGISLayer)
                    .GetShape(_Ldcm.CurrentSegmentUID).Extent;

                // The form returns the drawn lines, which AddSidewalks then saves.
                IEnumerable<MapLineAddEditData> lines = MapLineAddEditForm.AddLine(
                    _Ldcm,
                    RoadsoftLayerType.Sidewalk,
                    RoadsoftNetwork.Road,
                    segmentExtent,
                    layerConfiguration,
                    lrg);

                AddSidewalks(lines);
            }
            catch (Exception ex)
            {
                // Any failure while building or saving is rethrown as an LDCCoreException.
                throw (new LDCCoreException("Sidewalk Error...", ex));
            }

        }

        // </METHODS>






        #region <private methods>

        private void _LDCManager_CurrentSegmentNeedsChange(object sender, EventArgs e)
        {
            // Copies the GPS referenced point's PR, BMP, EMP and shape UID into the manager's
            // current-segment fields.
            _Ldcm.CurrentSegmentPR = _Ldcm.GPSHelper.CurrentReferencedPoint.PR;
            _Ldcm.CurrentSegmentBMP = _Ldcm.GPSHelper.CurrentReferencedPoint.BMP;
            _Ldcm.CurrentSegmentEMP = _Ldcm.GPSHelper.CurrentReferencedPoint.EMP;
            _Ldcm.CurrentSegmentUID = _Ldcm.GPSHelper.CurrentReferencedPoint.ReferencedShapeUID;
        }

        private void _LDCManager_ShortCutKeyEvent(object sender, ShortCutKeyEventArgs e)
        {
            // Reacts only while "SidewalkModuleDockParent" is the current module, and traces every
            // key it receives there.
            if (e.CurrentModule.Equals("SidewalkModuleDockParent"))
            {
                string debugText = "SIDEWALK SHORTCUTKEY DEBUG: ";

                switch (e.KeyCode)
                {
                    default:
                        debugText += e.KeyCode.ToString();
                        System.Diagnostics.Trace.WriteLine(debugText);
                        break;
                }

                // Ctrl+Enter saves the loaded sidewalk and Ctrl+A runs LocateSidewalk; Ctrl with
                // Shift does nothing, and Alt+S, checked only when Ctrl is not held, runs Split.
                if (e.Control)
                {
                    if (!e.Shift)
                    {
                        switch (e.KeyCode)
                        {
                            case Keys.Return:
                                _CurrentSidewalk?.Save();
                                break;
                            case Keys.A:
                                LocateSidewalk();
                                break;
                            default:
                                break;
                        }
                    }
                }
                else if (e.Alt)
                {

                    switch (e.KeyCode)
                    {
                        case Keys.S:
                            Split();
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        #endregion
    }


}
