/*
 * Connects the culvert module to the LDC manager. It holds the selected culvert and raises events
 * when the selection changes, on save, and for maintenance and ratings changes. It also handles
 * Ctrl shortcut keys for the culvert module. Adding a culvert and moving one follow the same path:
 * the GPS position and nearby snap shapes go into a MapPointEdit dialog, and the chosen referenced
 * point is matched to its nearest intersection. The Culvert row is then written inside a
 * transaction, and only after that succeeds is the shape written to the culvert map layer and
 * selected. Setting CurrentCulvert first offers to save unsaved edits to the previous culvert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Entity.Storage;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Common.DB;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.Tatuk;
using TatukGIS.NDK;
using WeifenLuo.WinFormsUI.Docking;
using DALRINOR.Entity.Storage.SQLite;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    using Culvert = VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert;

    /// <summary>
    /// Serves as the culvert module's IModuleDataManager and raises PropertyChanged so that bound
    /// views refresh when CurrentCulvert is replaced.
    /// </summary>
    public class CulvertDataManager : IModuleDataManager, INotifyPropertyChanged
    {
        #region Events

        /// <summary>
        /// Fires if the CurrentCulvert property is set
        /// </summary>
        public event EventHandler CurrentDataChanged;

        /// <summary>
        /// Fires if the selected culvert changes.
        /// </summary>
        public event EventHandler CulvertSelectionChanged;
        /// <summary>
        /// CurrentDataChanged fires before CulvertSelectionChanged, so general listeners run ahead
        /// of culvert-specific ones. Each event is null-checked, so with no subscribers nothing
        /// happens.
        /// </summary>
        private void OnCulvertSelectionChanged()
        {
            if (CurrentDataChanged != null) CurrentDataChanged(this, EventArgs.Empty);
            if (CulvertSelectionChanged != null) CulvertSelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event fires if any of the maint objects change.
        /// </summary>
        public event EventHandler MaintenanceChanged;
        /// <summary>
        /// Null-checked like the other raisers, so raising with no subscribers is a no-op.
        /// </summary>
        private void OnMaintenanceChanged()
        {
            if (MaintenanceChanged != null) MaintenanceChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event fires if any fo the ratings object change.
        /// </summary>
        public event EventHandler RatingChanged;
        private void OnRatingChanged()
        {
            if (RatingChanged != null) RatingChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fired when save is called to tell the modules to save there contents.
        /// </summary>
        public event EventHandler SaveEvent;
        /// <summary>
        /// Raised to ask open module views to save their contents. With no subscribers it does
        /// nothing.
        /// </summary>
        private void OnSave()
        {
            if (SaveEvent != null) SaveEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raise the defaults form.
        /// </summary>
        public event RaiseDefaultFormEventHandler RaiseDefaultsForm;
        /// <summary>
        /// Event that is raised when the Defaults form is to be shown.
        /// </summary>
        /// <param name="e"></param>
        public virtual void RaiseDefaultsFormEvent(RaiseDefaultFormEventArgs e)
        {
            // The event is invoked directly without a null check, so at least one handler must be
            // attached before this is called.
            RaiseDefaultsForm(this, e);
        }
        #endregion

        /// <summary>
        /// Shortcut presses come from the LDC manager for every module. They are acted on only when
        /// the active module name is CulvertModuleDockParent and Control is held. Ctrl+Enter saves
        /// the selected culvert, and Ctrl+A starts the interactive add.
        /// </summary>
        private void OnShortCutKeyEvent(object sender, ShortCutKeyEventArgs e)
        {
            if (e.CurrentModule.Equals("CulvertModuleDockParent"))  //Only do shortcuts if we are the active module.
            {
                if (e.Control)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Return:
                            // Ctrl+Enter is ignored when nothing is selected, so a save is never
                            // attempted on a null culvert.
                            if (CurrentCulvert != null)
                                CurrentCulvert.Save();
                            break;
                        case Keys.A:
                            AddNewCulvert();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Saves a new Culvert point to the data stor.
        /// </summary>
        internal void AddNewCulvert()
        {
            try
            {
                // A PR value below 1 counts as having no usable referenced position. The method
                // returns quietly without showing the dialog or writing anything.
                if (this.LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1) return;    //Make sure we have good data
                // The coordinates are read from the live GPS before the dialog opens. The stored
                // Latitude and Longitude are therefore the GPS position at this moment, not the
                // point the user may pick in the dialog.
                double longitude = LDCManager.GPSHelper.Position.Longitude;
                double latitude = LDCManager.GPSHelper.Position.Latitude;

                // The dialog receives a one-layer list holding a Clone of the GPS scratch layer,
                // not the scratch layer itself.
                MapLayerBindingList<MapLayer> addNewLayerList = new MapLayerBindingList<MapLayer>();
                addNewLayerList.Add((MapLayer)LDCManager.GPSScratchMapLayer.Clone());

                // get the segid for the selected point
                Dictionary<TGIS_Shape, int> sp = LDCManager.GPSSnapMapLayer.GetIntersectingShapes(LDCManager.GPSHelper.GpsShape, LDCManager.GPSHelper.MaxAddAssetDistance, "FWSegID");

                // show the Culvert Edit form for Culvert Point type
                ReferencedPoint refPoint = null;
                TGIS_Shape shape = null;
                // The dialog lets the user confirm the location on a snapped segment. Any result
                // other than OK returns before the database or map is touched.
                using (MapPointEdit frm =
                    new MapPointEdit(LDCManager, addNewLayerList, sp, RoadsoftLayerType.Culvert))
                {
                    DialogResult drResult = frm.ShowDialog();
                    if (drResult != DialogResult.OK) return;
                    
                    // Both the linear reference and the shape copy are taken inside the using
                    // block, while the form still exists. After the block the form is disposed.
                    refPoint = (ReferencedPoint)frm.LinearReferenceData;
                    shape = frm.NewShape.CreateCopy();
                }

                //Get the culvert defaults for defaults values.
                CulvertDefault culvertDefault = new CulvertDefault();

                // get nearest intersection information
                string wIntersectPtID = string.Empty;
                // Holds the nearest intersection's reference milepoint. RefMiles is the culvert's
                // distance from it, for example Milepoint 2.350 minus RefMP 2.100 gives RefMiles
                // 0.250.
                decimal wIntersectRefMiles = 0;
                // Only the first row of the lookup is used. An empty result throws
                // CulvertOMException before any connection is opened, so no partial culvert is
                // created.
                using (DataTable dt = CoreUtils.GetNearestIntersection(LDCManager.ConnectionInfo, refPoint.PR.PRNo, refPoint.Milepoint))
                {
                    if (dt.Rows.Count > 0)
                    {
                        DataRow rw = dt.Rows[0];
                        wIntersectPtID = rw["PtID"].ToString();
                        // The cast requires RefMP to come back as a decimal. A DBNull or another
                        // numeric type throws here, before the insert.
                        wIntersectRefMiles = (decimal)rw["RefMP"];
                    }
                    else throw new CulvertOMException(dt.Rows.Count.ToString() + " rows returns when at least 1 was expected.");
                }

                // newID stays 0 unless the insert returns a row ID. It decides whether the
                // transaction commits and whether the map and selection steps run.
                long newID = 0;
                int id = -1;
                using (DbConnection cn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
                {
                    cn.Open();
                    // The insert, the optional custom-field row and the defaults update share one
                    // transaction, so they are committed or rolled back together.
                    using (DbTransaction trans = cn.BeginTransaction())
                    {
                        // The insert sets bGPS, IsAdjusted, IsUpdated and IsNew to 1 and IsDeleted
                        // to 0. It uses the ownership code for both owner and custodian, and
                        // last_insert_rowid in the same batch returns the new row's ID as the
                        // scalar.
                        try
                        {
                            //Perform the insert of the new culvert.
                            newID = (long)DALUtils.Inline.GetScalar(trans,
                                    @"INSERT INTO Culvert (PRNo,PtID,FWSegID,MP,RefMiles,Latitude,Longitude, OwnerCode, CustodianCode,bGPS,IsAdjusted,IsDeleted,IsUpdated,IsNew)
                              VALUES (@PRNo,@PtID,@FWSegID,@MP,@RefMiles,@Latitude,@Longitude, @OwnerCode, @CustodianCode,1,1,0,1,1);
                              SELECT last_insert_rowid() AS [ID]",
                                        "@PRNo", refPoint.PR.PRNo,
                                        "@PtID", wIntersectPtID,
                                        "@FWSegID", refPoint.FWSegID,
                                        "@MP", refPoint.Milepoint,
                                        "@RefMiles", refPoint.Milepoint - wIntersectRefMiles,
                                        "@Longitude", longitude,
                                        "@Latitude", latitude,
                                        "@OwnerCode", SharedRoadsoftUtils.FWVersionInfo.OwnershipCode,
                                        "@CustodianCode", SharedRoadsoftUtils.FWVersionInfo.OwnershipCode);

                            // The follow-up statements run only when a positive row ID came back.
                            // The ID is narrowed to int for their parameters. The update that
                            // follows also zeroes the elevation, SM, Shape, Type and wall
                            // thickness columns, clears Memo, and stores HeightUnit in the
                            // SizeUnit column.
                            if (newID > 0)
                            {
                                //Updata the insterted record with the defaults.
                                int.TryParse(newID.ToString(), out id);

                                //See if we have the custom table.
                                if (CoreUtils.SQLiteTableExists(LDCManager.ConnectionInfo, "dbo.CulvertCustomFields"))
                                {
                                    // fieldList and paramList are built together from the custom
                                    // columns and appended after "Guid" and "''". Each must
                                    // therefore be empty or begin with a comma. The new row copies
                                    // the culvert's ID and gets an empty Guid.
                                    string fieldList, paramList;
                                    fieldList = LDCUtils.GetFieldListWithDefault(
                                        CulvertCustomFieldsApp.DBContext.CulvertCustomFields.CustomFieldHelper.CustomFieldsDBSet.CustomColumns,
                                        out paramList);

                                    //Insert the base for custom fields.
                                    DALUtils.Inline.ExecuteNonQuery(trans,
                                        "INSERT INTO [dbo.CulvertCustomFields] (ID, Guid " + fieldList + ") \r\n" +
                                        "                              SELECT ID, '' " + paramList + " FROM CULVERT \r\n" +
                                        "                              WHERE ID=@ID ",
                                        "@ID", id);
                                }

                                
                                // When the defaults form's UseDefaults is off, every field of the
                                // CulvertDefault instance is reset before the update. The reset
                                // values are zero, an empty description, false flags, Feet for
                                // each unit, and lookup entry 0 for structures, material subtype
                                // and waterway.
                                if (!culvertDefault.UseDefaults)
                                {
                                    culvertDefault.DepthOfCover = 0;
                                    culvertDefault.DepthOfCoverUnit = Unit.Feet;
                                    culvertDefault.Description = "";
                                    culvertDefault.EntranceStructure = Lookups.EndStructureLookup.GetByID(0);
                                    culvertDefault.ExitStructure = Lookups.EndStructureLookup.GetByID(0);
                                    culvertDefault.Height = 0;
                                    culvertDefault.HeightUnit = Unit.Feet;
                                    culvertDefault.IsInlandLakesAct = false;
                                    culvertDefault.IsWetlandProtectionAct = false;
                                    culvertDefault.Length = 0;
                                    culvertDefault.LengthUnit = Unit.Feet;
                                    culvertDefault.Material = 0;
                                    culvertDefault.MaterialSubtype = Lookups.MaterialSubtypeLookup.GetByID(0);
                                    culvertDefault.NumberOfCulverts = 0;
                                    culvertDefault.Rise = 0;
                                    culvertDefault.RiseUnit = Unit.Feet;
                                    culvertDefault.Shape = 0;
                                    culvertDefault.SkewAngle = 0;
                                    culvertDefault.Span = 0;
                                    culvertDefault.SpanUnit = Unit.Feet;
                                    culvertDefault.Waterway = Lookups.WaterwayLookup.GetByID(0);
                                    culvertDefault.Width = 0;
                                    culvertDefault.WidthUnit = Unit.Feet;
                                }

                                //Update the default values
                                DALUtils.Inline.ExecuteNonQuery(trans,
                                    @"UPDATE Culvert
                             SET Waterway=@Waterway,
                               MaterialType=@MaterialType,
                               MaterialSubtype=@MaterialSubtype,
                               ShapeType=@ShapeType,
                               SkewAngle=@SkewAngle, 
	                            NumCulvs=@NumCulvs, 
                               fInLkesAct=@fInLkesAct,
	                            fWetProAct=@fWetProAct, 
	                            sDesc=@sDesc, 
	                            EntrStruct=@EntrStruct,
                               ExitStruct=@ExitStruct,
	                            Height=@Height,
	                            Width=@Width,
                               WidthUnit=@WidthUnit,
	                            SizeUnit=@HeightUnit,
	                            Length=@Length,
	                            LengthUnit=@LengthUnit,
	                            Span=@Span,
	                            SpanUnit=@SpanUnit,
	                            Rise=@Rise,
	                            RiseUnit=@RiseUnit,
	                            DepthCovr=@DepthCovr,
	                            CovrUnit=@CovrUnit,
                               UpRoadElev=0,
		                         DnRoadElev=0,
		                         UpInvertElev=0,
		                         DnInvertElev=0,
		                         ElevUnit=0, 
                               SMActivity=0,
                               SMMonth=0, 
                               SMYear=0, 
                               SMCulvType=0,
                               SMMaterialType=0,
                               SMMaterialSubType=0,
                               Shape=0,
                               Type=0,
                               WallThickness=0,
                               WallThicknessUnit=0,
                               WallThicknessNote='',
                               Memo='',
                               IsUpdated=1
                             WHERE ID=@ID ",
                                    "@ID", id,
                                    "@Waterway", culvertDefault.Waterway.ID,
                                    "@MaterialType", culvertDefault.Material,
                                    "@MaterialSubtype", culvertDefault.MaterialSubtype.ID,
                                    "@ShapeType", culvertDefault.Shape,
                                    "@SkewAngle", culvertDefault.SkewAngle,
                                    "@NumCulvs", culvertDefault.NumberOfCulverts,
                                    "@fInLkesAct", culvertDefault.IsInlandLakesAct,
                                    "@fWetProAct", culvertDefault.IsWetlandProtectionAct,
                                    "@sDesc", culvertDefault.Description,
                                    "@EntrStruct", culvertDefault.EntranceStructure.ID,
                                    "@ExitStruct", culvertDefault.ExitStructure.ID,
                                    "@Height", culvertDefault.Height,
                                    "@Width", culvertDefault.Width,
                                    "@WidthUnit", culvertDefault.WidthUnit,
                                    "@HeightUnit", culvertDefault.HeightUnit,
                                    "@Length", culvertDefault.Length,
                                    "@LengthUnit", culvertDefault.LengthUnit,
                                    "@Span", culvertDefault.Span,
                                    "@SpanUnit", culvertDefault.SpanUnit,
                                    "@Rise", culvertDefault.Rise,
                                    "@RiseUnit", culvertDefault.RiseUnit,
                                    "@DepthCovr", culvertDefault.DepthOfCover,
                                    "@CovrUnit", culvertDefault.DepthOfCoverUnit
                                    );

                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure in the insert block rolls back, and newID is zeroed so
                            // that the finally block skips the commit and the map steps below are
                            // skipped. The error is rethrown wrapped in CulvertOMException.
                            trans.Rollback();
                            newID = 0;
                            throw new CulvertOMException("Error saving new Culvert. Culvert not saved.", ex);
                        }
                        finally
                        {
                            // Commit is reached only on success. The catch zeroes newID, and an
                            // insert that returns no positive ID also leaves the transaction
                            // uncommitted.
                            if (newID > 0)
                                trans.Commit();
                        }
                        cn.Close();
                    }
                }

                // The shape is written to the culvert map layer only after the database row is
                // committed. Its ID field links the map feature to the Culvert row, and SaveAll
                // persists the layer.
                if (newID > 0)
                {
                    try
                    {
                        // AddShape returns the shape as held by the layer. Reassigning it means
                        // the Uid selected later belongs to the layer's shape, not to the dialog's
                        // copy.
                        shape = ((TGIS_LayerVector)LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Culvert)].TGISLayer).AddShape(shape);
                        shape.SetField("ID", id);
                        LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Culvert)].TGISLayer.SaveAll();
                    }
                    catch (Exception ex)
                    {
                        //Attempt to delete the record we just created.
                        Culvert culv = new Culvert(id);
                        // If the map write fails, the row already committed is deleted through the
                        // Culvert object. This keeps the table and the layer from holding a
                        // culvert the other lacks.
                        if (culv != null) culv.Delete();

                        newID = 0;
                        throw new CulvertOMException("Error saving new Culvert. Culvert not saved.", ex);
                    }
                }

                // Selection runs only after both the database and the map writes succeed. The
                // active layer's selections are cleared, the new shape is selected by Uid, and
                // Update redraws the view.
                if (newID > 0)
                {
                    //Select the new shape in the layer
                    LDCManager.ActiveLayer.ClearSelections(false);
                    LDCManager.ActiveLayer.SelectShape(shape.Uid);
                    LDCManager.ActiveLayer.Update();  //Update the view with new selctions.  
                }
            }
            catch (Exception ex)    //Ok rethrow the exception.
            {
                throw ex;
            }
        }

        /// <summary>
        /// Moves the selected culvert to a newly chosen point. It uses the same GPS, dialog and
        /// nearest-intersection steps as AddNewCulvert, then rewrites only the location columns of
        /// the current culvert's row. Unlike AddNewCulvert it has no PR check, and it needs a
        /// current culvert, since its ID and UID are read.
        /// </summary>
        internal void AdjustCulvertLocation()
        {
            try
            {
                double longitude = LDCManager.GPSHelper.Position.Longitude;
                double latitude = LDCManager.GPSHelper.Position.Latitude;

                MapLayerBindingList<MapLayer> addNewLayerList = new MapLayerBindingList<MapLayer>();
                addNewLayerList.Add((MapLayer)LDCManager.GPSScratchMapLayer.Clone());

                
                Dictionary<TGIS_Shape, int> sp = LDCManager.GPSSnapMapLayer.GetIntersectingShapes(LDCManager.GPSHelper.GpsShape, LDCManager.GPSHelper.MaxAddAssetDistance, "FWSegID");

               
                ReferencedPoint refPoint = null;
                TGIS_Shape shape = null;
                using (MapPointEdit frm =
                    new MapPointEdit(LDCManager, addNewLayerList, sp, RoadsoftLayerType.Culvert))
                {
                    DialogResult drResult = frm.ShowDialog();
                    // Cancelling the dialog returns without changing the row or the map.
                    if (drResult != DialogResult.OK) return;

                    refPoint = (ReferencedPoint)frm.LinearReferenceData;
                    shape = frm.NewShape.CreateCopy();
                }

               
                
                string wIntersectPtID = string.Empty;
                decimal wIntersectRefMiles = 0;
                // Unlike AddNewCulvert, this lookup is given the object-model connection provider
                // instead of LDCManager.ConnectionInfo. An empty result throws before any update.
                using (DataTable dt = CoreUtils.GetNearestIntersection(DAL.OMDAL.ConnectionProvider, refPoint.PR.PRNo, refPoint.Milepoint))
                {
                    if (dt.Rows.Count > 0)
                    {
                        DataRow rw = dt.Rows[0];
                        wIntersectPtID = rw["PtID"].ToString();
                        wIntersectRefMiles = (decimal)rw["RefMP"];
                    }
                    else throw new CulvertOMException(dt.Rows.Count.ToString() + " rows returns when at least 1 was expected.");
                }

                // Plays the role newID has in AddNewCulvert. It gates the commit, the map
                // replacement and the reselection.
                bool updateSucc = false;
                using (DbConnection cn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
                {
                    cn.Open();
                    using (DbTransaction trans = cn.BeginTransaction())
                    {
                        try
                        {
                            // Rewrites route, intersection, segment, milepoint, RefMiles and
                            // coordinates, and sets bGPS, IsAdjusted and IsUpdated to 1. Other
                            // attributes of the culvert are left as they were.
                            DALUtils.Inline.ExecuteNonQuery(trans,
                                @"UPDATE Culvert 
                          SET PRNo=@PRNo, 
                              PtID=@PtID, 
                              FWSegID=@FWSegID, 
                              MP=@MP, 
                              RefMiles=@RefMiles, 
                              Latitude=@Latitude,
                              Longitude=@Longitude,
                              bGPS=1,
                              IsAdjusted=1,
                              IsUpdated=1
                          WHERE [ID] = @ID",
                                "@ID", _CurrentCulvert.ID,
                                "@PRNo", refPoint.PR.PRNo,
                                "@PtID", wIntersectPtID,
                                "@FWSegID", refPoint.FWSegID,
                                "@MP", refPoint.Milepoint,
                                "@RefMiles", refPoint.Milepoint - wIntersectRefMiles,
                                "@Longitude", longitude,
                                "@Latitude", latitude);

                            // Set only after the update returns without throwing, so the finally
                            // block commits only a completed update.
                            updateSucc = true;
                        }
                        catch (Exception ex)
                        {
                            // updateSucc is still false here, so the finally block does not commit
                            // after the rollback.
                            trans.Rollback();
                            throw new CulvertOMException("Error adjusting Culvert. Culvert adjust not saved.", ex);
                        }
                        finally
                        {
                            if (updateSucc)
                                trans.Commit();
                        }
                        cn.Close();
                    }
                }

                if (updateSucc)
                {
                    try
                    {
                        ((TGIS_LayerVector)((MapLayersManager<MapLayer>)LDCManager).MapLayers[
                            SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Culvert)].TGISLayer).Delete(_CurrentCulvert.UID);
                        // The culvert's old shape was deleted by its UID just above. The new shape
                        // gets the same ID, so the map feature stays linked to the same Culvert
                        // row.
                        shape = ((TGIS_LayerVector)LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Culvert)].TGISLayer).AddShape(shape);
                        shape.SetField("ID", _CurrentCulvert.ID);
                        LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Culvert)].TGISLayer.SaveAll();
                    }
                    catch (Exception ex)
                    {
                        // The database change is already committed at this point. A map failure
                        // raises CulvertOMException and skips reselection, but the row keeps its
                        // new location.
                        updateSucc = false;
                        throw new CulvertOMException("Error saving new Culvert. Culvert not saved.", ex);
                    }
                }

                if (updateSucc)
                {
                    //Select the new shape in the layer
                    LDCManager.ActiveLayer.ClearSelections(false);
                    LDCManager.ActiveLayer.SelectShape(shape.Uid);
                    LDCManager.ActiveLayer.Update();  //Update the view with new selctions.  
                }
            }
            catch (Exception ex)    //Ok rethrow the exception.
            {
                throw ex;
            }
        }

        /// <summary>
        /// Prompts only when a culvert is selected and reports DataChanged. Yes saves it. No leaves
        /// the edits unsaved, and the setter then replaces the object.
        /// </summary>
        private void CheckForChanges()
        {
            if (_CurrentCulvert != null && _CurrentCulvert.DataChanged)
                if (MessageBox.Show("Save changes?  (If you say no, changes will be discarded.)", "Unsaved Changes",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    _CurrentCulvert.Save();
        }

        /// <summary>
        /// Null means nothing is selected. HasSelection and UpdateFeature check for null, but
        /// CurrentData, AdjustCulvertLocation and the shortcut save read it as given.
        /// </summary>
        private Culvert _CurrentCulvert;
        private CulvertDefaultsFormDockParent _DefaultForm;

        //Let the instance fetch its own data.
        public CulvertDataManager(LDCManager ldcManager)
        {
            // The manager is stored before the shortcut subscription and helper construction, so
            // the handler and the helpers all work against the same LDC manager.
            _LDCManager = ldcManager;
            _LDCManager.ShortCutKeyPressed += new ShortCutKeyEventHandler(this.OnShortCutKeyEvent);
            _DefaultForm = new CulvertDefaultsFormDockParent(ldcManager);
            _CulvertFileManager = new LDCPhotoStoreManager(ldcManager);
        }
        /// <summary>
        /// Assigns the field directly instead of using the CurrentCulvert setter. No save prompt,
        /// selection event or PropertyChanged is raised for this initial culvert.
        /// </summary>
        public CulvertDataManager(Culvert culvert, LDCManager ldcManager)
            : this(ldcManager)
        {
            _CurrentCulvert = culvert;
        }

        private LDCManager _LDCManager;

        /// <summary>
        /// Gets the LDC Manager from the module data manager. Sets the LDC Manager to the module data manager.
        /// </summary>
        public LDCManager LDCManager
        {
            get { return _LDCManager; }
            set
            {
                // Replacing the manager changes only this reference. The shortcut handler stays
                // attached to the manager given at construction.
                if (_LDCManager != value)
                {
                    _LDCManager = value;
                }
            }
        }

        /// <summary>
        /// The type of module that implements this interface.
        /// </summary>
        public RoadsoftModuleType ModuleType
        {
            // Fixed value, used to identify this manager as the culvert module's.
            get { return RoadsoftModuleType.Culvert; }
        }

        private LDCPhotoStoreManager _CulvertFileManager;
        public LDCPhotoStoreManager CulvertFileManager
        {
            get { return _CulvertFileManager; }
        }



        /// <summary>
        /// Gets the file manager being used in the culvert module.
        /// </summary>
        public LDCPhotoStoreManager FileManager
        {
            // Returns the same LDCPhotoStoreManager instance as CulvertFileManager.
            get { return _CulvertFileManager; }
        }

        /// <summary>
        /// The current site's ID in the data store.
        /// </summary>
        public int CurrentData
        {
            // Dereferences the selected culvert with no null check. Callers should check
            // HasSelection first.
            get { return _CurrentCulvert.ID; }
        }

        public Culvert CurrentCulvert
        {
            get { return _CurrentCulvert; }
            // The save prompt runs before the assignment, so it concerns the outgoing culvert.
            // There is no equality check, so assigning the same culvert again still prompts and
            // raises every event.
            set 
            {
                CheckForChanges();
                _CurrentCulvert = value;
                OnCulvertSelectionChanged();
                OnPropertyChanged("CurrentCulvert");
            }
        }
        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// The attribute targets the event's backing delegate field, keeping subscribers out of
        /// serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IModuleDataManager Members


        /// <summary>
        /// The interface member forwards to the internal method, so module code and interface
        /// callers share one implementation.
        /// </summary>
        void IModuleDataManager.UpdateFeature()
        {
            UpdateFeature();
        }

        internal void UpdateFeature()
        {
            // With no culvert selected this does nothing.
            if (_CurrentCulvert == null) return;

            using (DbConnection cn = DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                cn.Open();
                using (DbTransaction trans = cn.BeginTransaction())
                {
                    try
                    {
                        // Only IsUpdated is set to 1, in its own transaction. The culvert's other
                        // fields are not written here.
                        DALUtils.Inline.ExecuteNonQuery(trans,
                                @"UPDATE Culvert SET IsUpdated=1 WHERE ID=@ID",
                            "@ID", _CurrentCulvert.ID);
                    }
                    catch (Exception ex)
                    {
                        trans.Rollback();
                        throw new CulvertOMException("Error saving Culvert Update.", ex);
                    }
                    // The catch always rethrows, so commit is reached only when the update
                    // succeeded.
                    trans.Commit();
                    cn.Close();
                }
            }
        }

        #endregion


        #region NO_DATA_SELECTED

        //✪ USER_GUIDE | Module Specific Standards | Culvert module | Messages in fields and forms | 20 Apr 2010 | {
        internal const string NO_CULVERT_SELECTED = "No Culvert Selected";
        /// <summary>
        /// User-facing placeholder texts shown in fields and lists when the matching data is empty
        /// or nothing is selected.
        /// </summary>
        internal const string NO_SEG_SELECTION = "No GPS specified segment selected";
        internal const string NO_MAINT = "No maintanence items entered";
        internal const string NO_INSPECTIONS = "No inspection items entered";
        internal const string NO_RATING = "No ratings entered";
        internal const string NO_WORKORDERS = "No work orders entered";
        internal const string NO_SURVEYS = "No surveys entered";

        /// <summary>
        /// Returns true exactly when a culvert is selected, which is the guard needed before
        /// reading CurrentData.
        /// </summary>
        public bool HasSelection()
        {
            if (_CurrentCulvert == null)
                return false;
            else
                return true;
        }
        #endregion
    }
}
