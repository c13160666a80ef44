/*
 * Keeps the currently selected point pavement marking for the LDC module and creates or moves
 * point marking records. Both AddNewPoint and AdjustLocation follow the same path: a map point
 * dialog, a lookup of the nearest intersection for the chosen route and milepoint, a PMARK_Point
 * write inside a transaction, and then an update of the Tatuk point layer that ends with the new
 * shape selected. Setting CurrentPointMark first offers to save the outgoing mark's changes, then
 * raises PointMarkSelectionChanged, which the constructor chains to CurrentDataChanged, and
 * finally PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using VELVATEC.Tatuk;
using TatukGIS.NDK;
using VELVATEC.Common.DB;
using VELVATEC.LDC.PointPMark;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.PointPMark.OM;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.LDC.PointPMark
{
  public class PointMarkDataManager : IModuleDataManager, INotifyPropertyChanged
  {
    #region Constants
    #region Messages
    internal const string NO_SEG_SELECTION = "No GPS specified segment selected";
    internal const string NO_PTMARK_SELECTED = "No Point Marking Selected";
    internal const string NO_WORKORDERS = "No work orders entered";
    #endregion
    #endregion
    #region Member Variables

    /// <summary>
    /// Null means nothing is selected; UpdateFeature and CheckForChanges do nothing while it is
    /// null, and HasSelection reports on it.
    /// </summary>
    private PointMark _CurrentPointMark;

    #endregion
    public PointMarkDataManager(LDCManager ldcManager)
    {
      _LDCManager = ldcManager;
      // Every shortcut key raised by the LDC manager reaches this handler, which filters by module
      // name itself.
      _LDCManager.ShortCutKeyPressed += OnShortCutKeyEvent;
      _FileManager = new LDCPhotoStoreManager(ldcManager);

      // Chains the two events, so every selection change also raises CurrentDataChanged.
      PointMarkSelectionChanged += (s, e) => { OnCurrentDataChanged(); };
    }

    /// <summary>
    /// Assigns the field directly rather than through the property, so no save prompt and no change
    /// events fire during construction.
    /// </summary>
    public PointMarkDataManager(PointMark PointMark, LDCManager ldcManager)
      : this(ldcManager)
    {
      _CurrentPointMark = PointMark;
    }
    #region Properties

    public LDCPhotoStoreManager FileManager
    {
      get { return _FileManager; }
    }

    public LDCManager LDCManager
    {
      get { return _LDCManager; }
      // Assigns without raising any change notification.
      set { if(_LDCManager != value) { _LDCManager = value; } }
    }

    public PointMarkDefaults DefaultPointMark
    {
      get { return _PointMarkDefault; }
      set
      {
        _PointMarkDefault = value;
        // Listeners receive the name UseDefaults, not DefaultPointMark.
        OnPropertyChanged("UseDefaults");
      }
    }

    public RoadsoftModuleType ModuleType
    {
      get { return RoadsoftModuleType.PointPavementMarking; }
    }

    /// <summary>
    /// Reads the ID of CurrentPointMark, so a point marking must be selected before this is read.
    /// </summary>
    public int CurrentData
    {
      get { return CurrentPointMark.ID; }
    }

    public PointMark CurrentPointMark
    {
      get { return _CurrentPointMark; }
      set
      {
        // The save prompt runs before the assignment so that it concerns the outgoing mark;
        // answering No just drops the old object without saving it.
        CheckForChanges();
        _CurrentPointMark = value;
        OnPointMarkSelectionChanged();
        OnPropertyChanged("CurrentPointMark");
      }
    }
    #endregion

    #region Event Handling

    public event EventHandler CurrentDataChanged;

    private void OnCurrentDataChanged()
    {
      if (CurrentDataChanged != null)
        CurrentDataChanged(this, System.EventArgs.Empty);
    }

    public event EventHandler PointMarkSelectionChanged;

    private void OnPointMarkSelectionChanged()
    {
      if (PointMarkSelectionChanged != null)
        PointMarkSelectionChanged(this, System.EventArgs.Empty);
    }

    public event EventHandler MaintenanceChanged;

    private void OnMaintenanceChanged()
    {
      if (MaintenanceChanged != null)
        MaintenanceChanged(this, System.EventArgs.Empty);
    }


    public event EventHandler SaveEvent;

    private void OnSave()
    {
      if (SaveEvent != null)
        SaveEvent(this, EventArgs.Empty);
    }

    /// <summary>
    /// Acts only when the key belongs to PointMarkModuleDockParent and Control is held: Ctrl+Enter
    /// saves the current mark if there is one, and Ctrl+A adds a new point; other keys are ignored.
    /// </summary>
    private void OnShortCutKeyEvent(object sender, ShortCutKeyEventArgs e)
    {
      if (e.CurrentModule.Equals("PointMarkModuleDockParent"))//if the shortcut key is for our parent form!
      {
        if (e.Control) //we want CTRL - X type shortcuts
        {
          switch (e.KeyCode)
          {
            case Keys.Return: //ctrl+enter
              {
                if (CurrentPointMark != null)
                  CurrentPointMark.Save();
              }
              break;
            case Keys.A: //ctrl+A
              {
                AddNewPoint();
              }
              break;
          }
        }
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Creates a new point marking at a location the user confirms, saving the database row first
    /// and the map shape second, and rolling back the row if the map step fails.
    /// </summary>
    internal void AddNewPoint()
    {
      try
      {
        // Returns silently, with no dialog and no write, when the current referenced point's PR is
        // below 1.
        if (((ReferencedPoint)this.LDCManager.GPSHelper.CurrentReferencedPoint).PR < 1)
        {
          return;
        }
        double longitude = LDCManager.GPSHelper.Position.Longitude;
        double latitude = LDCManager.GPSHelper.Position.Latitude;
        // The dialog works on a clone of the GPS scratch layer, not on the live layer.
        MapLayerBindingList<MapLayer> layerList = new MapLayerBindingList<MapLayer>();
        layerList.Add((MapLayer)LDCManager.GPSScratchMapLayer.Clone());
        // Segments of the snap layer within MaxAddAssetDistance of the GPS shape, keyed by
        // FWSegID, are the candidates offered in the dialog.
        var intersectingSegments = LDCManager.GPSSnapMapLayer.GetIntersectingShapes(LDCManager.GPSHelper.GpsShape, (double)LDCManager.GPSHelper.MaxAddAssetDistance, "FWSegID");
        ReferencedPoint rp = null;
        TGIS_Shape thisShape = null;
        long RetVal = 0;
        int newID = -1;

        using (MapPointEdit mpe = new MapPointEdit(LDCManager, layerList, intersectingSegments, RoadsoftLayerType.PointPavementMarking))
        {
          // Cancelling the dialog ends the method before anything is written.
          if (mpe.ShowDialog() != DialogResult.OK) { return; }
          rp = mpe.LinearReferenceData;
          // The shape is copied while the dialog is still open, because the dialog is disposed
          // when this block ends.
          thisShape = mpe.NewShape.CreateCopy();
        }

        string nearestPtID = string.Empty;
        decimal nearestRefmp = 0;
        // Only the first row of the nearest intersection lookup is used, for its PtID and RefMP.
        using (DataTable nearestPtTable = CoreUtils.GetNearestIntersection(this.LDCManager.ConnectionInfo, rp.PR.PRNo, rp.Milepoint))
        {
          if (nearestPtTable.Rows.Count <= 0)
          {
            // An empty result throws before any insert, so no row is written.
            throw new PointMarkOMException(nearestPtTable.Rows.Count + " rows returns when at least 1 was expected.");
          }
          DataRow row = nearestPtTable.Rows[0];
          nearestPtID = row["PtID"].ToString();
          nearestRefmp = (decimal)row["RefMP"];
        }

        using (DbConnection cn = ((IDAL)DAL.OMDAL).ConnectionProvider.CreateConnection(true))
        {
          cn.Open();
          using (DbTransaction tran = cn.BeginTransaction())
          {
            try
            {
              // RefMiles keeps the signed difference while UserReference stores its absolute value
              // in feet; for example, milepoint 2.3 with RefMP 2.5 gives RefMiles -0.2 and a feet
              // value built from 0.2 miles.
              decimal reference = (decimal)Shared.SharedUtils.Convert.Miles.ToFeet(Math.Abs((rp.Milepoint - nearestRefmp)));
              // Inserts with GPS, IsAdjusted, IsUpdated and IsNew set to 1, IsDeleted set to 0 and
              // UserRefUnit 2, and reads back the new row's ID from last_insert_rowid in the same
              // batch.
              RetVal = (long)DALUtils.Inline.GetScalar(tran, @"INSERT INTO PMARK_Point (PRNo,PtID,FWSegID,MP,RefMiles,UserReference,UserRefUnit,Latitude,Longitude,GPS,IsAdjusted,IsDeleted,IsUpdated,IsNew)
                              VALUES (@PRNo,@PtID,@FWSegID,@MP,@RefMiles,@RefFeet,2,@Latitude,@Longitude,1,1,0,1,1);
                              SELECT last_insert_rowid() AS [ID]",
                            "@PRNo", rp.PR.PRNo, "@PtID", nearestPtID, "@FWSegID", rp.FWSegID,
                            "@MP", rp.Milepoint, "@RefFeet", reference, "@RefMiles", rp.Milepoint - nearestRefmp,
                            "@Longitude", longitude, "@Latitude", latitude);

              if (RetVal > 0)
              {
                int.TryParse(RetVal.ToString(), out newID);
                // Only when the custom fields table exists is a companion row created inside the
                // same transaction, with the same ID, an empty Guid and the default values for
                // each custom column.
                if (CoreUtils.SQLiteTableExists(LDCManager.ConnectionInfo, "dbo.PMARK_PointCustomFields"))
                {
                  string valueColumns;
                  string columns = Shared.LDCUtils.GetFieldListWithDefault(PointMarkCustomFieldsApp.DBContext.PointMarkCustomFields.CustomFieldHelper.CustomFieldsDBSet.CustomColumns, out valueColumns);
                  DALUtils.Inline.ExecuteNonQuery(tran, @"INSERT INTO [dbo.PMARK_PointCustomFields] (ID, Guid " + columns + @") 
                              SELECT ID, '' " + valueColumns + @" FROM PMARK_Point 
                              WHERE ID=@ID ",
                              "@ID", newID);
                }
              }
            }
            catch (Exception ex)
            {
              // The catch block runs before finally, so clearing RetVal here keeps finally from
              // committing a transaction that has just been rolled back.
              tran.Rollback();
              RetVal = 0;
              //this is a problem!!!
              throw new PointMarkOMException("Error saving new Point Mark. Point Mark not saved.", ex);
            }
            finally
            {
              // The transaction is committed only when the insert returned a positive ID.
              if (RetVal > 0) { tran.Commit(); } //if nothing happens every the insert failed and we need to exit
            }
            cn.Close();
          }
        }

        if (RetVal > 0)
        {
          // The point layer is made dormant, the copied shape is added, and its ID field is set to
          // the new row's ID, which links the shape to the record before the layer is saved.
          try
          {
            ((TGIS_LayerVector)LDCManager.MapLayers[Shared.SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.PointPavementMarking)].TGISLayer).Dormant();
            thisShape = (TGIS_ShapePoint)((TGIS_LayerVector)LDCManager.MapLayers[Shared.SharedUtils.GetTatukLayerNameForLayer(
                RoadsoftLayerType.PointPavementMarking)].TGISLayer).AddShape(thisShape);
            thisShape.SetField("ID", newID);
            LDCManager.MapLayers[Shared.SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.PointPavementMarking)].TGISLayer.SaveAll();
          }
          catch (Exception ex)
          {
            // If the map update fails, the row that was just committed is deleted, so no record is
            // left without a shape, and the error is then rethrown.
            PointMark bad = new PointMark(newID);
            if (bad != null) { bad.Delete(); }
            RetVal = 0;

            throw new PointMarkOMException("Error saving new Point Mark. Point Mark not saved.", ex);
          }
        }

        if (RetVal > 0)
        {
          // Defaults are read from the settings and, when UseDefaults is set, applied to a freshly
          // loaded PointMark for the new ID.
          PointMarkDefaults Default = new PointMarkDefaults(this.LDCManager.Settings);

          if (Default.UseDefaults)
          {
            PointMark newPointMark = new PointMark(newID);
            Default.Apply(newPointMark);
          }
          // The new shape becomes the only selection on the active layer.
          LDCManager.ActiveLayer.ClearSelections(false);
          LDCManager.ActiveLayer.SelectShape(thisShape.Uid);
          LDCManager.ActiveLayer.Update();
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Moves the selected point marking to a location the user confirms. It follows the same dialog
    /// and lookup steps as AddNewPoint but updates the existing row, skips the PR check, and reads
    /// _CurrentPointMark.ID, so a mark must be selected.
    /// </summary>
    internal void AdjustLocation()
    {
      try
      {
        double longitude = LDCManager.GPSHelper.Position.Longitude;
        double latitude = LDCManager.GPSHelper.Position.Latitude;
        MapLayerBindingList<MapLayer> layerList = new MapLayerBindingList<MapLayer>();
        layerList.Add((MapLayer)LDCManager.GPSScratchMapLayer.Clone());
        var intersectingSegments = LDCManager.GPSSnapMapLayer.GetIntersectingShapes(LDCManager.GPSHelper.GpsShape, (double)LDCManager.GPSHelper.MaxAddAssetDistance, "FWSegID");//Dictionary<TGIS_Shape, int>
        ReferencedPoint rp = null;
        TGIS_Shape thisShape = null;

        using (MapPointEdit mpe = new MapPointEdit(LDCManager, layerList, intersectingSegments, RoadsoftLayerType.PointPavementMarking))
        {
          if (mpe.ShowDialog() != DialogResult.OK) { return; }
          rp = mpe.LinearReferenceData;
          thisShape = mpe.NewShape.CreateCopy();
        }

        string nearestPtID = string.Empty;
        decimal nearestRefmp = 0;
        using (DataTable nearestPtTable = CoreUtils.GetNearestIntersection(((IDAL)DAL.OMDAL).ConnectionProvider, rp.PR.PRNo, rp.Milepoint))
        {
          if (nearestPtTable.Rows.Count == 0)
          {
            throw new PointMarkOMException(nearestPtTable.Rows.Count + " rows returns when at least 1 was expected.");
          }
          DataRow row = nearestPtTable.Rows[0];
          nearestPtID = row["PtID"].ToString();
          nearestRefmp = (decimal)row["RefMP"];
        }

        bool RetVal = false;
        using (DbConnection cn = ((IDAL)DAL.OMDAL).ConnectionProvider.CreateConnection(true))
        {
          cn.Open();
          using (DbTransaction tran = cn.BeginTransaction())
          {
            try
            {
              // Only location and reference columns and flags change; IsNew and IsDeleted keep
              // their stored values.
              decimal reference = (decimal)Shared.SharedUtils.Convert.Miles.ToFeet(Math.Abs((rp.Milepoint - nearestRefmp)));
              DALUtils.Inline.ExecuteNonQuery(tran, @"UPDATE PMARK_Point 
                          SET PRNo=@PRNO, 
                              PtID=@PtID, 
                              FWSegID=@FWSegID, 
                              MP=@MP, 
                              RefMiles=@RefMiles, 
                              UserReference=@RefFeet,
                              UserRefUnit=2,
                              Latitude=@Latitude,
                              Longitude=@Longitude,
                              GPS=1,
                              IsAdjusted=1,
                              IsUpdated=1
                          WHERE [ID] = @ID", "@ID", _CurrentPointMark.ID,
                          "@PRNO", rp.PR.PRNo,
                          "@PtID", nearestPtID,
                          "@FWSegID", rp.FWSegID,
                          "@MP", rp.Milepoint,
                          "@RefMiles", rp.Milepoint - nearestRefmp,
                          "@RefFeet", reference,
                          "@Longitude", longitude,
                          "@Latitude", latitude);

              // Set only after the update succeeds, so finally commits only a successful write.
              RetVal = true;
            }
            catch (Exception ex)
            {
              tran.Rollback();
              //this is a problem!!!
              throw new PointMarkOMException("Error adjusting Point Mark. Point Mark adjust not saved.", ex);
            }
            finally
            {
              if (RetVal) { tran.Commit(); }
            }
            cn.Close();
          }
        }

        if (RetVal)
        {
          // The old shape is deleted by the mark's UID and the new copy is added with the same
          // record ID. A failure here leaves the committed row in place; it is not reverted.
          try
          {
            ((TGIS_LayerVector)LDCManager.MapLayers[Shared.SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.PointPavementMarking)].TGISLayer).Delete(this.CurrentPointMark.UID);
            thisShape = (TGIS_ShapePoint)((TGIS_LayerVector)LDCManager.MapLayers[Shared.SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.PointPavementMarking)].TGISLayer).AddShape(thisShape);
            thisShape.SetField("ID", this.CurrentPointMark.ID);
            LDCManager.MapLayers[Shared.SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.PointPavementMarking)].TGISLayer.SaveAll();
          }
          catch (Exception ex)
          {
            RetVal = false;
            throw new PointMarkOMException("Error saving new Point Mark. Point Mark not saved.", ex);
          }
        }

        if (RetVal)
        {
          LDCManager.ActiveLayer.ClearSelections(false);
          LDCManager.ActiveLayer.SelectShape(thisShape.Uid);
          LDCManager.ActiveLayer.Update();
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Asks the user whether to save the current mark only when it has unsaved data; answering No
    /// leaves the changes unsaved.
    /// </summary>
    private void CheckForChanges()
    {
      if ((_CurrentPointMark != null) && (_CurrentPointMark.DataChanged))
      {
        if (MessageBox.Show("Save changes?  (If you say no, changes will be discarded.)", "Unsaved Changes",
          MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
          _CurrentPointMark.Save();
        }
      }
    }

    /// <summary>
    /// Only sets the IsUpdated flag on the selected mark's row, in its own transaction, and does
    /// nothing when no mark is selected.
    /// </summary>
    internal void UpdateFeature()
    {
      if (_CurrentPointMark == null) { return; }
      using (DbConnection cn = ((IDAL)DAL.OMDAL).ConnectionProvider.CreateConnection(true))
      {
        cn.Open();
        using (DbTransaction tran = cn.BeginTransaction())
        {
          try
          {
            DALUtils.Inline.ExecuteNonQuery(tran, "UPDATE PMARK_Point SET IsUpdated=1 WHERE ID=@ID", "@ID", _CurrentPointMark.ID);

            tran.Commit();
          }
          catch (Exception ex)
          {
            tran.Rollback();
            throw new PointMarkOMException("Error saving Point Mark Update.", ex);
          }
          cn.Close();
        }
      }
    }

    public bool HasSelection()
    {
      return !(this._CurrentPointMark == null);
    }
    #endregion

    #region IModuleDataManager Members

    /// <summary>
    /// The explicit interface member forwards to the internal method.
    /// </summary>
    void IModuleDataManager.UpdateFeature()
    {
      this.UpdateFeature();
    }

    private LDCManager _LDCManager;
    private PointMarkDefaults _PointMarkDefault;
    private LDCPhotoStoreManager _FileManager;

    #region INotifyPropertyChanged Members
    /// <summary>
    /// Keeps the handler delegates out of serialization.
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
      // A local copy is taken, so a handler removed between the null check and the call cannot
      // cause a null invocation.
      PropertyChangedEventHandler handler = PropertyChanged;
      if (null != handler)
        handler(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// The explicit interface event shares the public event's delegate list.
    /// </summary>
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
      add { PropertyChanged += value; }
      remove { PropertyChanged -= value; }
    }
    #endregion
    #endregion
  }
}
