/*
 * Keeps linear pavement-marking segments for the LDC in step across three stores: the
 * LMARK_LinearSegment and LMARK_Linear rows, the shapes on the linear mark map layer, and the base
 * class caches SegmentsByUID and SegmentListDictionary. Segments can be split, have their split
 * moved, be merged back, be reset to one empty segment per framework segment, or have an archived
 * collection restored. Most edits run in the same order: a confirmation or form, then database
 * writes inside one transaction, then replacement shapes on the layer, then a cache refresh and a
 * new selection. GPS position events pick the segment under the vehicle and set the direction of
 * travel unless IsSelectionLocked is set, and any selection the GPS handler did not make turns
 * that lock on. Operations that open a form save the lock value, force it on, and put it back
 * before they return.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Diagnostics;

using TatukGIS.NDK;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.DB;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms.BindingLists;
using DALRINOR.Common.WinForms.Extensions;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using static VELVATEC.Common.DB.DALUtils;
using DAL = VELVATEC.Common.DB.DALUtils;
using PR = VELVATEC.Roadsoft.Shared.OM.PR;
using VELVATEC.LDC.Core;
using VELVATEC.PavementMark.Shared.Linear;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LinearPavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.Length;
using VELVATEC.Roadsoft.Shared.OM;
using VELVATEC.Tatuk;

#endregion

namespace VELVATEC.LDC.PavementMark.Linear
{
   /// <summary>
   /// Plugin manager for linear pavement marking LDC Plugin
   /// </summary>
   public sealed class LinearMarkDataManager : LinearMarkDataManagerBase, INotifyPropertyChanged, IModuleDataManager
   {
      #region Private Member Variables

      /// <summary>
      /// Host manager, set once in the constructor. It supplies the GPS helper, the map layers, the
      /// connection info and the shared selection lock.
      /// </summary>
      private readonly LDCManager _LDCManager;

      /// <summary>
      /// Mark list whose ListChanged event is currently handled. It is swapped on each segment
      /// selection change so that only one list is watched at a time, and SplitSegmentData copies
      /// the marks it holds onto a new segment.
      /// </summary>
      private SortableBindingList<LinearMark> _MarkList;

      /// <summary>
      /// Backing field for DirectionOfTravel. Write it only through the property so the change
      /// event is raised.
      /// </summary>
      private DirectionOfTravel _DirectionOfTravel;

      #endregion

      #region Events

      /// <summary>
      /// Raised when direction of travel changes
      /// </summary>
      public override event EventHandler<DirectionOfTravelEventArgs> DirectionOfTravelChanged;

      /// <summary>
      /// Raised when current data changes
      /// </summary>
      public event EventHandler CurrentDataChanged;

      #endregion

      /// <summary>
      /// Snap layer that was active before NewCollectSession replaced it. It stays null until a
      /// session starts, and EndCollectSession puts it back.
      /// </summary>
      private VELVATEC.Tatuk.MapLayer _OriginalSnapLayer;

      #region Properties

      /// <summary>
      /// What direction of travel the recorder is returning
      /// </summary>
      public DirectionOfTravel DirectionOfTravel
      {
         // The setter is private, so only the GPS position handler changes this value. The
         // constructor subscribes LDCManager_DirectionOfTravelChanged, so each real change is
         // written to the current segment.
         get => _DirectionOfTravel;

         private set
         {
            // Equal values raise no event, so repeated GPS fixes with the same heading do not save
            // the segment again.
            if (_DirectionOfTravel != value)
            {
               _DirectionOfTravel = value;
               OnDirectionOfTravelChanged(value);
            }
         }
      }



      /// <summary>
      /// Route used by the recorder. NewCollectSession writes this field directly and raises no
      /// PropertyChanged, while the RecorderRoute setter does raise it.
      /// </summary>
      Route _RecorderRoute;

      /// <summary>
      /// Only compiled into DEBUG builds. Each query compares, per FWSegID, the summed EMP-BMP of
      /// FWSegMst against that of LMARK_LinearSegment and keeps differences above 0.001. For
      /// example, a framework total of 1.000 against split totals of 0.998 gives -0.002 and is
      /// reported.
      /// </summary>
      [Conditional("DEBUG")]
      private void DebugLinearMarkSegments()
      {
         // The results of this query and the next are discarded; only the third query's row count
         // affects the trace output.
         DAL.Inline.GetDataTable(LDCManager.ConnectionInfo, @"SELECT FWSEG.FWSegID, FWSEG.fw AS FWMileage, LSEG.fw AS LinearMileage 
               FROM (SELECT FWSegID, SUM(EMP-BMP) AS fw FROM FWSegMst fwSeg GROUP BY FWSegID) FWSEG 
                  INNER JOIN (SELECT FWSegID, SUM(EMP-BMP) AS fw FROM LMARK_LinearSegment ls GROUP BY FWSegID) LSEG 
                     ON FWSEG.FWSegID=LSEG.FWSegID AND (LSEG.fw-FWSEG.fw > .001 OR LSEG.fw-FWSEG.fw < -.001)");

         DAL.Inline.GetDataTable(LDCManager.ConnectionInfo, @"SELECT * FROM LMARK_LinearSegment WHERE FWSegID 
               IN ( SELECT FWSEG.FWSegID 
                     FROM (SELECT FWSegID, SUM(EMP-BMP) AS fw FROM FWSegMst fwSeg GROUP BY FWSegID) FWSEG 
                           INNER JOIN (SELECT FWSegID, SUM(EMP-BMP) AS fw FROM LMARK_LinearSegment ls GROUP BY FWSegID) LSEG 
                              ON FWSEG.FWSegID=LSEG.FWSegID AND (LSEG.fw-FWSEG.fw > .001 OR LSEG.fw-FWSEG.fw < -.001))");

         // Finding mismatched segments only writes to the trace; no data is changed.
         if (DAL.Inline.GetDataTable(LDCManager.ConnectionInfo, @"SELECT * FROM FWSegMst WHERE FWSegID 
                 IN ( SELECT FWSEG.FWSegID 
                        FROM (SELECT FWSegID, SUM(EMP-BMP) AS fw FROM FWSegMst fwSeg GROUP BY FWSegID) FWSEG 
                           INNER JOIN (SELECT FWSegID, SUM(EMP-BMP) AS fw FROM LMARK_LinearSegment ls GROUP BY FWSegID) LSEG 
                              ON FWSEG.FWSegID=LSEG.FWSegID AND (LSEG.fw-FWSEG.fw > .001 OR LSEG.fw-FWSEG.fw < -.001))").Rows.Count > 0)
         {
            Trace.WriteLine("Bad segments found in linear pavement mark module.");
            Trace.WriteLine("Maybe I could auto fix them.");
         }
      }

      /// <summary>
      /// Checks if the gps is on the selected segment
      /// </summary>
      /// <returns></returns>
      private bool GPSIsOnSelectedSegment()
      {
         // Both ends are inclusive and the PR is not compared, unlike IsGPSOnSegment.
         // CurrentSegment must be set whenever a referenced point exists, since its BMP and EMP
         // are read here.
         if (_LDCManager.GPSHelper != null && _LDCManager.GPSHelper.CurrentReferencedPoint != null
            && _LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint <= CurrentSegment.EMP
            && _LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint >= CurrentSegment.BMP)
         {
            return true;
         }
         return false;
      }

      /// <summary>
      /// Resolved by layer name on each access. ArchiveUndo reads the original framework arc from
      /// it when it rebuilds restored shapes.
      /// </summary>
      private MapLayer _FrameworkSegmentMapLayer => LDCManager.MapLayers[VELVATEC.Roadsoft.Shared.SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment)];

      /// <summary>LDCManager
      /// Ldc
      /// </summary>
      public LDCManager LDCManager => _LDCManager;

      /// <summary>
      /// Raises PropertyChanged only when a different route is assigned.
      /// </summary>
      public Route RecorderRoute
      {
         get => _RecorderRoute;
         set
         {
             if(value != _RecorderRoute)
            {
               _RecorderRoute = value;
               OnPropertyChanged(nameof(RecorderRoute));
            }
         }
      }

      /// <summary>
      /// Gets the module type
      /// </summary>
      public RoadsoftModuleType ModuleType => throw new NotSupportedException();

      /// <summary>
      /// FileManager and CurrentData throw NotSupportedException on every read, so callers of
      /// IModuleDataManager must not read them on this manager.
      /// </summary>
      public LDCPhotoStoreManager FileManager => throw new NotSupportedException();

      public int CurrentData => throw new NotSupportedException();

      #endregion

      #region Constructor

      /// <summary>
      /// The base class receives the linear mark layer and the framework segment layer, both looked
      /// up by their Tatuk names.
      /// </summary>
      public LinearMarkDataManager(LDCManager ldcManager)
         : base(ldcManager.MapLayers[VELVATEC.Roadsoft.Shared.SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.LinearPavementMarking)],
                ldcManager.MapLayers[VELVATEC.Roadsoft.Shared.SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.FrameworkSegment)],
                SoftwareProductEnum.LDC)
      {
         _LDCManager = ldcManager;
         // Manual map selections reach CurrentSegmentSelected, which sets the selection lock
         // unless the GPS path made the selection.
         LinearMarkLayer.SelectionChanged += CurrentSegmentSelected;
         SegmentSelectionChanged += LDCManager_SelectedSegmentChanged;
         DirectionOfTravelChanged += LDCManager_DirectionOfTravelChanged;
         _LDCManager.GPSConnectionChanged += LDCManager_GPSConnectionChanged;
         // Called once directly so a GPS helper that already exists at construction gets the
         // position handler without waiting for a connection event.
         LDCManager_GPSConnectionChanged(this, EventArgs.Empty);
      }

      /// <summary>
      /// The GPS helper is replaced when the GPS connects again, so the position handler is moved to the current one.
      /// </summary>
      private void LDCManager_GPSConnectionChanged(object sender, EventArgs e)
      {
         if (_LDCManager.GPSHelper != null)
         {
            // Removing before adding keeps a single subscription even when the same helper object
            // reports a connection change more than once.
            _LDCManager.GPSHelper.PositionChanged -= LDCManager_GPSPositionChanged;
            _LDCManager.GPSHelper.PositionChanged += LDCManager_GPSPositionChanged;
         }
      }

      #endregion

      /// <summary>
      /// 	Selects the segment containing the referenced point on the linear mark layer when it differs from the
      /// current segment.
      /// </summary>
      /// <param name="currentReferencedPoint"> The current referenced gps point </param>
      /// <returns> whether the selected segment changed </returns>
      private bool CurrentSegmentUpdateCheck(ReferencedPoint currentReferencedPoint)
      {
         // Candidate segments come from the cached list for the point's PR, and both bounds are
         // inclusive. At a shared boundary, for example milepoint 1.5 where one segment ends at
         // 1.5 and the next begins at 1.5, both match and the first in the list is chosen.
         IEnumerable<Segment> shapes = from seg in GetSegmentList(new PR((int)currentReferencedPoint.PR, currentReferencedPoint.PR.Name))
                                       where seg.BMP <= currentReferencedPoint.Milepoint && seg.EMP >= currentReferencedPoint.Milepoint
                                       select seg;
         if (shapes.Any())
         {
            Segment s = shapes.First();
            // Same UID means the GPS is still on the selected segment, so nothing is selected and
            // false is returned.
            if (CurrentSegment?.UID == s.UID)
            {
               return false;
            }
            else
            {
               // The GPS key is hushed while the shape is selected, so CurrentSegmentSelected sees
               // a GPS-driven change and leaves the selection lock off.
               _SegmentChangeInitiator = VELVATEC.PavementMark.Shared.Linear.LinearMarkDataManagerBase.SegmentChangeInitiatorEnum.GPS;
               using (new HushHelper(SegmentChangeInitiatorEnum.GPS))
               {
                  LinearMarkLayer.SelectShape(s.UID, true);
                  LinearMarkLayer.Update();
               }
               return true;
            }
         }
         // A point outside every segment of its PR leaves the selection unchanged.
         return false;
      }

      /// <summary>
      /// Whether the gps location is on the supplied segment
      /// </summary>
      /// <param name="segment"> The Segment </param>
      /// <returns> whether the gps location is on the supplied segment </returns>
      private bool IsGPSOnSegment(Segment segment)
      {
         // Any null segment or missing GPS helper counts as off-segment, so callers can pass
         // CurrentSegment without checking it.
         if (segment == null || _LDCManager.GPSHelper == null)
         {
            return false;
         }
         // Needs the same PR number and a milepoint within BMP..EMP inclusive. A point exactly on
         // a split boundary is therefore on both neighbouring segments.
         if (segment.PR.PRNo == _LDCManager.GPSHelper.CurrentReferencedPoint.PR.PRNo
            && segment.BMP <= _LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint
            && segment.EMP >= _LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint)
            return true;
         return false;
      }

     
      /// <summary>
      /// Saves the split segment data into the database and copies the marks of the current segment to the new segment
      /// </summary>
      /// <param name="splitMilepoint"> The split milepoint </param>
      /// <returns> The new segment ID </returns>
      private long SplitSegmentData(double splitMilepoint)
      {
         // Stays 0 unless the insert returns a new ID, and the caller treats 0 as a failed split.
         long newSegmentID = 0;

         using (var conn = OMDAL.ConnectionProvider.CreateConnection(true))
         {
            conn.Open();

            using (var trans = conn.BeginTransaction())
            {
               try
               {
                  //Create new segment row
                  string columnNames = GetCSVofColumnNames("LMARK_LinearSegment", true);
                  // Copies the current segment's row with SQLite's last_insert_rowid. The copy
                  // becomes the upper part and the original row, which keeps its ID, becomes the
                  // lower part.
                  newSegmentID = (long)DAL.Inline.GetScalar(trans, @"INSERT INTO LMARK_LinearSegment (" + columnNames + ") SELECT " + columnNames + @" FROM LMARK_LinearSegment WHERE ID=@SegmentID; SELECT last_insert_rowid() AS [ID]", "@SegmentID", CurrentSegment.ID);
                  if (newSegmentID > 0)
                  {
                     //update new segment to correct EMP
                     object maxValue = DAL.Inline.GetScalar(trans, "SELECT EMP FROM LMARK_LinearSegment WHERE ID=@SegID ", "@SegID", CurrentSegment.ID);
                     object minValue = DAL.Inline.GetScalar(trans, "SELECT BMP FROM LMARK_LinearSegment WHERE ID=@SegID ", "@SegID", CurrentSegment.ID);
                     object originalLength = DAL.Inline.GetScalar(trans, "SELECT UserLength FROM LMARK_LinearSegment WHERE ID=@SegID ", "@SegID", CurrentSegment.ID);
                     double max = Double.Parse(maxValue.ToString());
                     double min = Double.Parse(minValue.ToString());
                     double original = Double.Parse(originalLength.ToString());
                     // UserLength is shared out by the split's position along BMP..EMP. Example:
                     // BMP 1.0, EMP 2.0, split 1.25, UserLength 1000 gives a fraction of 0.25, so
                     // 250 for the lower part and 750 for the upper, and the total stays 1000.
                     double bottomSegmentUserLength = ((splitMilepoint - min) / (max - min)) * original;
                     double topSegmentUserLength = (1 - ((splitMilepoint - min) / (max - min))) * original;
                     // Lower part: the original ID is cut back to end at the split milepoint.
                     DAL.Inline.ExecuteNonQuery(trans, "UPDATE LMARK_LinearSegment SET emp = @MP, UserLength=@UserLength, IsUpdated=1 WHERE ID=@SegmentID ",
                        "@SegmentID", CurrentSegment.ID, "@MP", splitMilepoint, "@UserLength", bottomSegmentUserLength);

                     // Upper part: the copied row now starts at the split milepoint and keeps the
                     // copied EMP.
                     DAL.Inline.ExecuteNonQuery(trans, "UPDATE LMARK_LinearSegment SET bmp = @MP, UserLength=@UserLength, IsUpdated=1 WHERE ID=@SegmentID ",
                        "@SegmentID", newSegmentID, "@MP", splitMilepoint, "@UserLength", topSegmentUserLength);

                     // Every segment row on the framework segment is flagged as updated, not only
                     // the two parts.
                     DAL.Inline.ExecuteNonQuery(trans, "UPDATE LMARK_LinearSegment SET IsUpdated=1 WHERE FWSegID=@FWSegID ", "@FWSegID", CurrentSegment.FWSegID);

                     IEnumerable<ICustomColumn> customAttributes = LinearMarkCustomFieldsApp.DBContext.LinearMarkCustomFields.CustomFieldHelper.CustomFieldsDBSet.CustomColumns;
                     string customFieldsColumnNames = "";
                     // Builds a column list with a leading comma, for example ",ColA,ColB", which
                     // is appended after "ID, Guid" in the custom-field copy below.
                     foreach (ICustomColumn col in customAttributes)
                     {
                        customFieldsColumnNames += "," + col.Attribute.Name;
                     }


                     // Only marks with a positive ID, meaning they are already stored, are copied.
                     // Each copy points at the new segment, and its custom-field row is copied
                     // under the new mark ID with an empty Guid.
                     foreach (LinearMark mark in _MarkList)
                     {
                        long newMarkID = 0;
                        int oldID = mark.ID;
                        if (oldID > 0)
                        {
                           newMarkID = (long)DAL.Inline.GetScalar(trans, "INSERT INTO LMARK_Linear (Segment, MarkType, Material, Width, WidthUnit, OFFSET, OffsetSide, OffsetUnit, Memo,    LtoROffset, Recessed, IsDeleted, IsUpdated, IsNew) SELECT @NewSegID, MarkType, Material, Width, WidthUnit, OFFSET, OffsetSide, OffsetUnit, Memo,    LtoROffset, Recessed, IsDeleted, IsUpdated, IsNew FROM LMARK_Linear WHERE ID=@ID; SELECT last_insert_rowid() AS [ID] ",
                              "@ID", oldID, "@NewSegID", newSegmentID); //copies mark information from a segment into a new row, with a new segment id

                           if (newMarkID > 0)
                           {
                              DAL.Inline.ExecuteNonQuery(trans, "INSERT INTO [dbo.LMARK_LinearCustomFields] (ID, Guid " + customFieldsColumnNames + ") SELECT " + newMarkID.ToString() + ", '' " + customFieldsColumnNames + " FROM [dbo.LMARK_LinearCustomFields] c WHERE c.ID=@ID ",
                                 "@ID", oldID);
                           }

                        }
                     }
                  }
               }
               catch (Exception ex)
               {
                  // Any failure rolls back, resets the ID so the finally block does not commit,
                  // and rethrows as LinearMarkOMException.
                  trans.Rollback();
                  newSegmentID = 0;
                  throw new LinearMarkOMException("Error saving new Linear Mark Segment Split. Split not saved.", ex);
               }
               finally { if (newSegmentID > 0) { trans.Commit(); } }

               // The finally block commits only when a new segment ID was produced.
               conn.Close();
            }
         }

         return newSegmentID;
      }


      /// <summary>
      /// Modifys the Emps of the two segments which created the adjust
      /// </summary>
      /// <param name="splitMilepoint"> the split location </param>
      /// <param name="segmentID1"> The first segment ID </param>
      /// <param name="segmentID2"> The second segment ID </param>
      private bool AdjustSegmentData(double splitMilepoint, int segmentID1, int segmentID2)
      {
         // Only becomes true after all three updates succeed; the finally block commits on that
         // flag.
         bool saved = false;

         using (var conn = OMDAL.ConnectionProvider.CreateConnection(true))
         {
            conn.Open();

            using (var trans = conn.BeginTransaction())
            {
               try
               {
                  // The adjusted span runs from segment 1's BMP to segment 2's EMP. Only the sum
                  // of the two user lengths is used, so it does not matter which ID each length is
                  // read from.
                  object maxValue = DAL.Inline.GetScalar(trans, "SELECT EMP FROM LMARK_LinearSegment WHERE ID=@SegID ", "@SegID", segmentID2);
                  object minValue = DAL.Inline.GetScalar(trans, "SELECT BMP FROM LMARK_LinearSegment WHERE ID=@SegID ", "@SegID", segmentID1);
                  object userLength1 = DAL.Inline.GetScalar(trans, "SELECT UserLength FROM LMARK_LinearSegment WHERE ID=@SegID ", "@SegID", segmentID2);
                  object userLength2 = DAL.Inline.GetScalar(trans, "SELECT UserLength FROM LMARK_LinearSegment WHERE ID=@SegID ", "@SegID", segmentID1);
                  double max = Double.Parse(maxValue.ToString());
                  double min = Double.Parse(minValue.ToString());

                  double originalTotalLength = Double.Parse(userLength2.ToString()) + Double.Parse(userLength1.ToString());
                  // The combined user length is shared out at the new split. Example: segment 1
                  // covers 1.0-1.4 with 400 and segment 2 covers 1.4-2.0 with 600; moving the
                  // split to 1.5 gives a fraction of 0.5, so 500 each.
                  double segment1Length = ((splitMilepoint - min) / (max - min)) * originalTotalLength;
                  double segment2Length = (1 - ((splitMilepoint - min) / (max - min))) * originalTotalLength;

                  DAL.Inline.ExecuteNonQuery(trans, "UPDATE LMARK_LinearSegment SET emp = @MP, UserLength=@UserLength, IsUpdated=1 WHERE ID=@SegmentID ",
                     "@SegmentID", segmentID1, "@MP", splitMilepoint, "@UserLength", segment1Length);

                  DAL.Inline.ExecuteNonQuery(trans, "UPDATE LMARK_LinearSegment SET bmp = @MP, UserLength=@UserLength, IsUpdated=1 WHERE ID=@SegmentID ",
                     "@SegmentID", segmentID2, "@MP", splitMilepoint, "@UserLength", segment2Length);

                  // Uses CurrentSegment's framework segment, so the current segment must be one of
                  // the two adjusted segments or lie on the same framework segment.
                  DAL.Inline.ExecuteNonQuery(trans, "UPDATE LMARK_LinearSegment SET IsUpdated=1 WHERE FWSegID=@FWSegID ", "@FWSegID", CurrentSegment.FWSegID);
                  saved = true;
               }
               catch (Exception ex)
               {
                  // Rolls back and rethrows wrapped; saved stays false, so nothing is committed.
                  trans.Rollback();
                  throw new LinearMarkOMException("Error saving adjust. Segment adjustment not saved.", ex);
               }
               finally { if (saved) { trans.Commit(); } }

               conn.Close();
            }
         }
         return saved;
      }

      /// <summary>
      /// Replaces two neighbouring shapes with one joined shape. When newBMP is true the deleted
      /// shape comes first in the join, otherwise the kept shape comes first. The merged shape
      /// takes its fields from expandSegment, so it carries the kept segment's ID.
      /// </summary>
      private void DeleteAndCreateSegmentShapes(int deleteSegmentUID, int expandSegmentUID, decimal mp, bool newBMP, decimal userLength)
      {
         MapLayer layer = LinearMarkLayer;
         TGIS_LayerVector lyr = (TGIS_LayerVector)layer;
         TGIS_ShapeArc deleteSegment = (TGIS_ShapeArc)lyr.GetShape(deleteSegmentUID);
         TGIS_ShapeArc expandSegment = (TGIS_ShapeArc)lyr.GetShape(expandSegmentUID);

         TGIS_ShapeArc newSegment = null;
         if (newBMP)
         {
            // CreateCopy is used so the shape added to the layer is independent of the two shapes
            // deleted next.
            newSegment = (TGIS_ShapeArc)lyr.AddShape(deleteSegment.Join(expandSegment).CreateCopy());
         }
         else
         {
            newSegment = (TGIS_ShapeArc)lyr.AddShape(expandSegment.Join(deleteSegment).CreateCopy());
         }

         newSegment.CopyFields(expandSegment);
         lyr.Delete(deleteSegment.Uid);
         lyr.Delete(expandSegment.Uid);
         // The saved layer gives the merged shape its UID, which Segment.RetrieveByUID then reads.
         lyr.SaveAll();

         Segment expandedSeg = Segment.RetrieveByUID(newSegment.Uid);

         try
         {
            expandedSeg.UserLength = userLength; // adjust user length so we don't accidentally make the segment less accurate
            SortableBindingList<Segment> shapes;
            // Finds the cached list for the segment's PR; First throws if that PR is not in
            // PRList.
            SegmentListDictionary.TryGetValue(PRList.First(pr => pr.PRNo == expandedSeg.PR.PRNo), out shapes);
            Segment origExtraSeg = shapes.First(seg => seg.UID == expandSegmentUID);
            Segment tmpSeg;
            SegmentsByUID.TryRemove(deleteSegmentUID, out tmpSeg);
            SegmentsByUID.TryRemove(expandSegmentUID, out origExtraSeg);
            // CurrentSegment is removed as the deleted segment, so callers must pass
            // CurrentSegment's UID as deleteSegmentUID.
            shapes.Remove(CurrentSegment); // don't forget! removed both original segments and add the merged one.
            shapes.Remove(origExtraSeg);
            shapes.Add(expandedSeg);
            expandedSeg.UpdateCalculatedLengthAndSave();
            // The merged segment replaces both UID entries in the cache under its new UID.
            SegmentsByUID.AddOrUpdate(expandedSeg.UID, expandedSeg, (i, segment) => { return expandedSeg; });
            CurrentSegment = null;    // assume current segment is gone since it will be deprecated at this point... should always refill.
         }
         catch (Exception)
         {
            // By this point the database and the layer are already saved, so only the in-memory
            // state is out of step.
            throw new LinearMarkOMException("Segment was split and saved correctly, but failed to reload data, please restart the LDC.");
         }

         // Selecting the merged shape lets the base class refill CurrentSegment, which was cleared
         // above.
         layer.ClearSelections(false);
         layer.SelectShape(expandedSeg.UID);
         layer.Update();
      }
      #region Private Methods

      /// <summary>
      /// Raises the DirectionOfTravelChanged event
      /// </summary>
      /// <param name="e"> the event arguments </param>
      private void OnDirectionOfTravelChanged(DirectionOfTravel e)
      {
         // Passes the new direction value to subscribers, including this class's own handler that
         // saves it to the current segment.
         DirectionOfTravelChanged?.Invoke(this, new DirectionOfTravelEventArgs(e));
      }

      /// <summary>
      /// Gets the next segment ID created from a user split and returns the ID of the segment.  If the next segment
      /// ID wasn't found a 0 will be returned.
      /// </summary>
      /// <returns> the next segment ID created from a user split.  </returns>
      private int GetNextSegmentIDIfUserSplit()
      {
         // A split neighbour shares the framework segment and starts exactly where the current
         // segment ends.
         if (CurrentSegment == null)
         {
            return 0;
         }
         string query = "SELECT ID FROM LMARK_LinearSegment WHERE FWSegID=@FWSegID AND BMP=@BMP";
         long? prefix = (long?)DAL.Inline.GetScalar(OMDAL.ConnectionProvider, true, query, "@BMP", CurrentSegment.EMP, "@FWSegID", CurrentSegment.FWSegID);
         int prefixInt = 0;
         // No row gives a null scalar whose ToString is empty, so TryParse fails and 0 is
         // returned. A row with ID 42 returns 42.
         Int32.TryParse(prefix.ToString(), out prefixInt);
         return prefixInt;
      }

      /// <summary>
      /// Gets the previous segment ID created from a user split and returns the ID of the segment.  If the previous segment
      /// ID wasn't found a 0 will be returned.
      /// </summary>
      /// <returns> the previous segment ID created from a user split.  </returns>
      private int GetPreviousSegmentIDIfUserSplit()
      {
         // Looks for the neighbour that ends exactly at CurrentSegment.BMP. Unlike the
         // next-segment lookup there is no null check, so CurrentSegment must be set.
         string query = "SELECT ID FROM LMARK_LinearSegment WHERE FWSegID=@FWSegID AND EMP=@EMP";
         long? prefix = (long?)DAL.Inline.GetScalar(OMDAL.ConnectionProvider, true, query, "@EMP", CurrentSegment.BMP, "@FWSegID", CurrentSegment.FWSegID);
         int prefixInt = 0;
         Int32.TryParse(prefix.ToString(), out prefixInt);
         return prefixInt;
      }

      #endregion

      /// <summary>
      /// Moves the selected segment split according to user adjust form.  
      /// </summary>
      internal void AdjustCurrentSegment(System.Windows.Forms.Form parent)
      {
         // The caller's lock state is kept so that every exit below can put it back.
         bool isLocked = _LDCManager.IsSelectionLocked;
         try
         {
            if (CurrentSegment == null)
            {
               return;
            }
            if (!CurrentSegmentIsSplit())
            {
               return;
            }

            if (!isLocked)
            {
               _LDCManager.IsSelectionLocked = true;
            }

            double currentMP = 0;
            // -1 means there is no GPS helper, 0 means GPS exists but is not on the current
            // segment, and a segment ID means GPS is on that segment. The form receives this
            // value.
            int gpsSegment = -1;
            if (_LDCManager.GPSHelper != null)
            {
               gpsSegment = 0;
               currentMP = (double)_LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint;
            }

            // If GPS is off the segment these stay as BMP and EMP, and since BMP is below EMP the
            // split at the segment's start is tried first.
            double distanceFromAdjustToSegmentBegin = (double)CurrentSegment.BMP;
            double distanceFromAdjustToSegmentEnd = (double)CurrentSegment.EMP;

            int segmentID1 = 0;
            int segmentID2 = 0;

            double originalMP = 0;
            Segment oldSeg1 = null;
            Segment oldSeg2 = null;

            if (!IsGPSOnSegment(CurrentSegment))
            {
               if (MessageBox.Show("Current Segment does not contain current GPS coordinates. Would you like to open the adjust form anyway?\r\n\r\n Please Note: The adjust location will default to the original split. You may change the location by clicking on the adjust form.", "GPS point not found", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
               {
                  LDCManager.IsSelectionLocked = isLocked;
                  return;
               }
            }
            else
            {
               gpsSegment = CurrentSegment.ID;
               // With GPS on the segment these become distances to each end. Example: BMP 1.0, EMP
               // 2.0, GPS 1.3 gives 0.3 and 0.7, so the split at BMP is adjusted.
               distanceFromAdjustToSegmentBegin = Math.Abs(distanceFromAdjustToSegmentBegin - currentMP);
               distanceFromAdjustToSegmentEnd = Math.Abs(distanceFromAdjustToSegmentEnd - currentMP);
            }

            // The nearer split is tried first and the other end is the fallback. Segment 1 always
            // lies before segment 2, and originalMP is the boundary they share.
            if (distanceFromAdjustToSegmentBegin < distanceFromAdjustToSegmentEnd)
            {
               segmentID1 = GetPreviousSegmentIDIfUserSplit(CurrentSegment);
               if (segmentID1 > 0)
               {
                  originalMP = (double)CurrentSegment.BMP;
                  // First throws if the neighbour is not in the cached list; the outer catch puts
                  // the lock back and rethrows.
                  oldSeg1 = GetSegmentList((PR)CurrentPR.PRNo).First(seg => seg.ID == segmentID1);
                  segmentID2 = CurrentSegment.ID;
                  oldSeg2 = CurrentSegment;
               }
               else
               {
                  segmentID2 = GetNextSegmentIDIfUserSplit(CurrentSegment);
                  if (segmentID2 > 0)
                  {
                     originalMP = (double)CurrentSegment.EMP;
                     segmentID1 = CurrentSegment.ID;
                     oldSeg1 = CurrentSegment;
                     oldSeg2 = GetSegmentList((PR)CurrentPR.PRNo).First(seg => seg.ID == segmentID2);
                  }
               }
            }
            else
            {
               segmentID2 = GetNextSegmentIDIfUserSplit(CurrentSegment);
               if (segmentID2 > 0)
               {
                  originalMP = (double)CurrentSegment.EMP;
                  segmentID1 = CurrentSegment.ID;
                  oldSeg1 = CurrentSegment;
                  oldSeg2 = GetSegmentList((PR)CurrentPR.PRNo).First(seg => seg.ID == segmentID2);
               }
               else
               {
                  segmentID1 = GetPreviousSegmentIDIfUserSplit(CurrentSegment);
                  if (segmentID1 > 0)
                  {
                     originalMP = (double)CurrentSegment.BMP;
                     oldSeg1 = GetSegmentList((PR)CurrentPR.PRNo).First(seg => seg.ID == segmentID1);
                     segmentID2 = CurrentSegment.ID;
                     oldSeg2 = CurrentSegment;
                  }
               }
            }

            // Neither end of the segment touches a user split, so there is nothing to move.
            if (segmentID1 == 0 || segmentID2 == 0)
            {
               MessageBox.Show("Problem finding adjustable split points...", "Unable to Adjust");
               LDCManager.IsSelectionLocked = isLocked;
               return;
            }

            // When GPS is not on the current segment, the other segment of the pair is tested so
            // the form can still show the GPS position.
            if (gpsSegment == 0)
            {
               // gps isn't on current segment. try and figure out if segment 1 or 2 are current.
               if (oldSeg1.ID != CurrentSegment.ID)
               {
                  // split 1 is current
                  if (IsGPSOnSegment(oldSeg1))
                  {
                     gpsSegment = oldSeg1.ID;
                  }
               }
               else if (IsGPSOnSegment(oldSeg2))
               {
                  // split 2 is current
                  gpsSegment = oldSeg2.ID;
               }
            }

            MapLayer layer = LDCManager.MapLayers[VELVATEC.Roadsoft.Shared.SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.LinearPavementMarking)];
            TGIS_LayerVector lyr = (TGIS_LayerVector)layer;
            // Read before the old shapes are deleted so its Status can be copied onto both new
            // lines.
            TGIS_ShapeArc origLine = (TGIS_ShapeArc)lyr.GetShape(CurrentSegment.UID);

            List<TGIS_Shape> shapes = new List<TGIS_Shape>();

            // Shapes are found by their ID attribute across the whole layer extent, and a copy of
            // the first match of each is handed to the form.
            TGIS_Shape s = lyr.FindFirst(lyr.Extent, "ID=" + segmentID1.ToString());
            if (s != null)
            {
               shapes.Add(s.CreateCopy());
               s = lyr.FindNext();
            }
            TGIS_Shape v = lyr.FindFirst(lyr.Extent, "ID=" + segmentID2.ToString());
            if (v != null)
            {
               shapes.Add(v.CreateCopy());
               v = lyr.FindNext();
            }

            // Shapes from the hidden framework segment layer are passed to the form together with
            // their values.
            MapLayer fwsegLayer = LDCManager.HiddenFWSegLayer;
            Dictionary<TGIS_Shape, int> fwSegShps = GetFWSegmentShapes(fwsegLayer);
            MapLayerBindingList<MapLayer> layers = new MapLayerBindingList<MapLayer>();

            TGIS_ShapeArc newLine1 = null;
            TGIS_ShapeArc newLine2 = null;
            double splitMilepoint = -1;

            // Returns false when the form is cancelled; otherwise it returns the two new lines and
            // the chosen split milepoint.
            if (!SegmentSplitForm.AdjustSplit(shapes, segmentID1, segmentID2, (double)oldSeg1.BMP, (double)oldSeg2.EMP, originalMP, gpsSegment, currentMP, layers, fwSegShps, parent, out newLine1, out newLine2, out splitMilepoint))
            {
               LDCManager.IsSelectionLocked = isLocked;
               return;
            }

            // Database rows are updated first, and the shapes are replaced only after the
            // transaction has committed.
            if (AdjustSegmentData(splitMilepoint, segmentID1, segmentID2))
            {
               int uid;
               try
               {
                  // The new shapes take the two segment IDs and the original Status, then the old
                  // shapes are deleted and the layer saved.
                  newLine1 = (TGIS_ShapeArc)((TGIS_LayerVector)LinearMarkLayer.TGISLayer).AddShape(newLine1);
                  newLine1.SetField("ID", segmentID1);
                  newLine1.SetField("Status", origLine.GetField("Status"));
                  newLine2 = (TGIS_ShapeArc)((TGIS_LayerVector)LinearMarkLayer.TGISLayer).AddShape(newLine2);
                  newLine2.SetField("ID", segmentID2);
                  newLine2.SetField("Status", origLine.GetField("Status"));
                  ((TGIS_LayerVector)LinearMarkLayer).Delete(oldSeg1.UID);
                  ((TGIS_LayerVector)LinearMarkLayer).Delete(oldSeg2.UID);
                  ((TGIS_LayerVector)LinearMarkLayer).SaveAll();
               }
               catch (Exception ex)
               {
                  throw new LinearMarkOMException("Error adjusting segment. Adjustment not saved.", ex);
               }

               // Cache errors are shown rather than thrown, because the database and layer changes
               // are already saved.
               try
               {
                  Segment cur;
                  SegmentsByUID.TryRemove(oldSeg1.UID, out cur);
                  Segment cur2;
                  SegmentsByUID.TryRemove(oldSeg2.UID, out cur2);

                  Segment seg1 = Segment.RetrieveByID(segmentID1);
                  Segment seg2 = Segment.RetrieveByID(segmentID2);

                  SegmentsByUID.AddOrUpdate(seg1.UID, seg1, (i, segment) => { return segment; });
                  SegmentsByUID.AddOrUpdate(seg2.UID, seg2, (i, segment) => { return segment; });

                  // Stale Segment objects are swapped for freshly loaded ones, so list rows show
                  // the new BMP, EMP and UserLength.
                  SortableBindingList<Segment> list = GetSegmentList((PR)CurrentPR.PRNo);
                  list.Remove(oldSeg1);
                  list.Remove(oldSeg2);
                  list.Add(seg1);
                  list.Add(seg2);
               }
               catch (Exception ex)
               {
                  ex.DisplayException();
               }
               layer.ClearSelections(false);
               // Selects the upper segment by default and the lower one when heading NORTH.
               uid = newLine2.Uid;
               if (_LDCManager.GPSHelper != null && _LDCManager.GPSHelper.CurrentDirectionOfTravel == DirectionOfTravel.NORTH)
               {
                  uid = newLine1.Uid;
               }

               layer.SelectShape(uid);
               layer.Update();
            }
            _LDCManager.IsSelectionLocked = isLocked;
         }
         catch (Exception ex)
         {
            // Puts the lock back before rethrowing so a failed adjust does not leave GPS selection
            // frozen.
            _LDCManager.IsSelectionLocked = isLocked;
            throw ex;

         }
      }


      public void ArchiveUndo(VELVATEC.Roadsoft.Shared.OM.FrameworkSegment fwSeg)
      {
         // Restores the collection one step older than the newest one on the framework segment.
         SortableBindingList<DataCollect> collectList = DataCollect.Retrieve(fwSeg);
         if (collectList.Count < 2)
         {
            MessageBox.Show("Can't Undo Archive.", "Can not un archive, there is only one collection on the segment.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
         }

         // Sorted newest first, so index 1 is the second newest. For dates D3 > D2 > D1 this picks
         // D2.
         DataCollect collectToRestore = collectList.OrderByDescending(dc => dc.CollectionDate).ToArray()[1];

         SortableBindingList<LinearMark> markList;
         SortableBindingList<Segment> splitList;
         SortableBindingList<Segment> segList = Segment.RetrieveByFrameworkSegment(fwSeg, true, false);
         // One answer covers the marks of all the current segments, so no marks are deleted before
         // a later segment could still be refused.
         bool deleteMarks = false;
         // Segments without marks are passed over without a prompt. A refusal returns before any
         // segment or shape is deleted.
         foreach (Segment cur in segList)
         {
            markList = LinearMark.Retrieve(cur);
            if (markList.Count != 0)
            {
               if (deleteMarks || System.Windows.Forms.MessageBox.Show("Current segments contain linear marks, delete them so the peviously archived segment can be unarchived.", "Delete Marks?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
               {
                  deleteMarks = true;
                  foreach (LinearMark mark in markList)
                  {
                     LinearMark.Delete(mark);
                  }
               }
               else
               {
                  return;
               }
            }
         }


         // Each current segment's shape and row is deleted, and the layer is saved after each one.
         TGIS_LayerVector lyr = (TGIS_LayerVector)LinearMarkLayer.TGISLayer;
         lyr.Open();
         foreach (Segment cur in segList)
         {
            lyr.Delete(cur.UID);
            lyr.SaveAll();
            cur.Delete();
         }

         splitList = Segment.RetrieveByFrameworkSegment(fwSeg, false, true);
         // Only segments belonging to the collection being restored are rebuilt.
         IEnumerable<Segment> segs = splitList.Where(s => s.Collect.ID == collectToRestore.ID);

         Segment prev = null;
         // Checks the restored segments in BMP order for overlap. For example 1.0-1.6 followed by
         // 1.5-2.0 throws because 1.6 > 1.5. By this point the current segments have already been
         // deleted.
         foreach (Segment s in segs.OrderBy(sg => sg.BMP))
         {
            if (prev != null)
            {
               if (prev.EMP > s.BMP)
               {
                  throw new Exception("Error occured un archiving segment data.  ");
               }
            }

            prev = s;
         }

         TGIS_ShapeArc origArc = (TGIS_ShapeArc)_FrameworkSegmentMapLayer.TGISLayer.GetShape(fwSeg.UID);

         foreach (Segment curSeg in segs)
         {
            // Each segment's milepoints become fractions of the framework segment, scaled by the
            // arc length. Example: fractions 0.25 and 0.5 on an arc of length 1600 cut the piece
            // from 400 to 800.
            double start = SharedUtils.PercentOfSegment((double)fwSeg.BMP, (double)fwSeg.EMP, (double)curSeg.BMP);
            double end = SharedUtils.PercentOfSegment((double)fwSeg.BMP, (double)fwSeg.EMP, (double)curSeg.EMP);
            double startm = start * origArc.Length();
            double endm = end * origArc.Length();
            TGIS_Shape shp = origArc.GetSegment(startm, endm);
            shp = lyr.AddShape(shp);
            // ID and ORIG_ID both take the restored segment's ID so the shape links back to its
            // row.
            shp.SetField("ID", curSeg.ID);
            shp.SetField("ORIG_ID", curSeg.ID);
            lyr.SaveAll();
            // Clearing Archived and saving makes the restored segment current again.
            curSeg.Archived = false;
            curSeg.Save();
         }

         LinearMarkLayer.Update();

         // Reloads the framework segment's cached data so the lists match the restored rows.
         Refresh(fwSeg);
      }

      /// <summary>
      /// Deletes the current segment user split
      /// </summary>
      public void DeleteCurrentSegmentSplit(bool shouldCheck = true)
      {
         if (CurrentSegment == null)
         {
            return;
         }
         // Only segments that share a split with a neighbour can be deleted; a whole framework
         // segment is left alone.
         if (!CurrentSegmentIsSplit())
         {
            return;
         }
         if (MessageBox.Show("Delete this segment?", "Delete?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
         {
            return;
         }

         Segment newSegment = null;

         // Captured before any change, because DeleteAndCreateSegmentShapes needs the deleted
         // shape's UID.
         int origUID = CurrentSegment.UID;
         int prevID = GetPreviousSegmentIDIfUserSplit(CurrentSegment);

         bool deleted = false;
         // The previous neighbour takes over the deleted span if it exists; otherwise the next
         // neighbour does.
         if (prevID > 0)
         {
            newSegment = Segment.RetrieveByID(prevID);


            using (var conn = OMDAL.ConnectionProvider.CreateConnection(true))
            {
               conn.Open();

               using (var trans = conn.BeginTransaction())
               {
                  try
                  {
                     // Lengths are added as Length values, so segments stored in different units
                     // still sum correctly before being stored as a decimal.
                     Length originalLength = Length.FromDecimal(CurrentSegment.UserLength, CurrentSegment.UserLengthUnit);
                     Length newLength = Length.FromDecimal(newSegment.UserLength, newSegment.UserLengthUnit);
                     newLength = newLength + originalLength;
                     newSegment.UserLength = newLength.ToDecimal();

                     //Create new segment row
                     DAL.Inline.ExecuteNonQuery(trans, "UPDATE  LMARK_LinearSegment SET emp=@MP, UserLength=@UserLength, IsUpdated=1 WHERE ID=@SegmentID ",
                        "@SegmentID", prevID, "@MP", CurrentSegment.EMP, "@UserLength", newSegment.UserLength);
                     // The deleted segment's marks are removed before its row, inside the same
                     // transaction.
                     DAL.Inline.ExecuteNonQuery(trans, "DELETE FROM LMARK_Linear WHERE Segment=@SegmentID ", "@SegmentID", CurrentSegment.ID);
                     DAL.Inline.ExecuteNonQuery(trans, "DELETE FROM LMARK_LinearSegment WHERE ID=@SegmentID ", "@SegmentID", CurrentSegment.ID);
                     DAL.Inline.ExecuteNonQuery(trans, "UPDATE LMARK_LinearSegment SET IsUpdated=1 WHERE FWSegID=@FWSegID ", "@FWSegID", CurrentSegment.FWSegID);
                     deleted = true;

                  }
                  catch (Exception ex)
                  {
                     trans.Rollback();
                     throw new LinearMarkOMException("Error saving delete. Segment delete not saved.", ex);
                  }
                  finally
                  {
                     if (deleted)
                     {
                        trans.Commit();
                     }
                  }

                  conn.Close();
               }
            }

            // Shapes are merged only after the commit; the previous shape is placed first in the
            // join.
            if (deleted)
            {
               DeleteAndCreateSegmentShapes(origUID, newSegment.UID, CurrentSegment.EMP, false, newSegment.UserLength);
            }
         }
         else
         {
            // A split segment with neither neighbour found cannot be merged, which is reported as
            // an error.
            int nextID = GetNextSegmentIDIfUserSplit(CurrentSegment);
            if (nextID <= 0)
            {
               throw new LinearMarkOMException("No split was found.");
            }
            newSegment = Segment.RetrieveByID(nextID);


            using (var conn = OMDAL.ConnectionProvider.CreateConnection(true))
            {
               conn.Open();

               using (var trans = conn.BeginTransaction())
               {
                  try
                  {
                     Length originalLength = Length.FromDecimal(CurrentSegment.UserLength, CurrentSegment.UserLengthUnit);
                     Length newLength = Length.FromDecimal(newSegment.UserLength, newSegment.UserLengthUnit);
                     newLength = newLength + originalLength;
                     newSegment.UserLength = newLength.ToDecimal();

                     //Create new segment row
                     DAL.Inline.ExecuteNonQuery(trans, "UPDATE LMARK_LinearSegment SET bmp=@MP, UserLength=@UserLength, IsUpdated=1 WHERE ID=@SegmentID ",
                        "@SegmentID", nextID, "@MP", CurrentSegment.BMP, "@UserLength", newSegment.UserLength);
                     DAL.Inline.ExecuteNonQuery(trans, "DELETE FROM LMARK_Linear WHERE Segment=@SegmentID ", "@SegmentID", CurrentSegment.ID);
                     DAL.Inline.ExecuteNonQuery(trans, "DELETE FROM LMARK_LinearSegment WHERE ID=@SegmentID ", "@SegmentID", CurrentSegment.ID);
                     deleted = true;

                  }
                  catch (Exception ex)
                  {
                     trans.Rollback();
                     throw new LinearMarkOMException("Error saving delete. Segment delete not saved.", ex);
                  }
                  finally
                  {
                     if (deleted)
                     {
                        trans.Commit();
                     }
                  }

                  conn.Close();
               }
            }

            if (deleted)
            {
               // newBMP is true, so the deleted shape comes first in the join, ahead of the
               // following segment.
               DeleteAndCreateSegmentShapes(origUID, newSegment.UID, CurrentSegment.BMP, true, newSegment.UserLength);
            }
         }



      }

      /// <summary>
      /// Deletes all of the user split segments on the current framework segment.  There will be
      /// no linear marks left on the segment, it will be an empty segment.
      /// </summary>
      public void DeleteFrameworkSegmentSplitsAndData(VELVATEC.Roadsoft.Shared.OM.FrameworkSegment fwSeg)
      {
         if (fwSeg == null)
         {
            return;
         }

         string fallsBetween = "";

         SortableBindingList<Segment> segList;
         // Takes the cached list for the framework segment's PR; First throws if that PR is not in
         // PRList.
         SegmentListDictionary.TryGetValue(PRList.First(pr => pr.PRNo == fwSeg.PR.PRNo), out segList);

         TGIS_LayerVector lyr = (TGIS_LayerVector)LinearMarkLayer.TGISLayer;
         // Loops over a copy because segList is changed inside the loop.
         foreach (Segment sg in new SortableBindingList<Segment>(segList.Where(seg => seg.FWSegID == fwSeg.ID)))
         {
            // The last segment visited supplies FallsBetween for the replacement segment.
            fallsBetween = sg.FallsBetween;

            Segment removed;
            SegmentsByUID.TryRemove(sg.UID, out removed);

            lyr.Delete(sg.UID);
            LinearMark.Delete(sg);
            sg.Delete();

            // Removes the instance taken from the UID cache; this only matches the list entry when
            // both hold the same object.
            segList.Remove(removed);
         }

         lyr.SaveAll();

         //Delete all data rows with segment ID
         DAL.Inline.ExecuteNonQuery(LDCManager.ConnectionInfo, "DELETE FROM LMARK_Linear WHERE EXISTS ( SELECT * FROM LMARK_LinearSegment WHERE LMARK_Linear.Segment=LMARK_LinearSegment.ID AND LMARK_LinearSegment.FWSegID=@FWSegID )",
            "@FWSegID", fwSeg.ID);
         //Delete all segment rows with FWSegID
         DAL.Inline.ExecuteNonQuery(LDCManager.ConnectionInfo,
                                    "DELETE FROM LMARK_LinearSegment WHERE FWSegID=@FWSegID ",
                                    "@FWSegID", fwSeg.ID
                                    );
         // Full framework length in feet for the new segment. Example: BMP 1.0 to EMP 1.5 is 0.5
         // miles, which is 2640 feet.
         decimal feet = SharedUtils.Convert.Miles.ToFeet(fwSeg.EMP - fwSeg.BMP, Precision.SignificantFigures);

         // ID -1 marks an unsaved segment spanning the whole framework segment, with no direction,
         // no marks and an Undefined status; Create stores it and assigns the ID read below.
         Segment newSegment = new Segment(-1, fwSeg.ID, (int)fwSeg.PR, fwSeg.BMP, fwSeg.EMP, fallsBetween,
                                          DirectionOfTravel.NONE, false, feet, SegmentLengthUnit.Feet,
                                          fwSeg.EMP - fwSeg.BMP, SegmentLengthUnit.Miles, 0.0, 0.0, 0.0, 0.0, -1, MarkingStatus.Undefined);

         newSegment.Collect = Collect;
         newSegment.Create();


         // A copy of the framework segment's geometry becomes the new mark shape, with status
         // NoMarks.
         TGIS_Shape cp = ((TGIS_ShapeArc)((TGIS_LayerVector)FrameworkSegmentMapLayer.TGISLayer).GetShape(fwSeg.UID)).CreateCopy();
         cp = lyr.AddShape(cp);
         cp.SetField("ID", (int)newSegment.ID);
         cp.SetField("Status", Segment.LinearMarkShapeStatus.NoMarks);
         cp.SetField("ORIG_ID", newSegment.ID);
         lyr.SaveAll();

         LinearMarkLayer.ClearSelections();

         int nid = newSegment.ID;

         // Loaded again so the object carries the UID of the shape just saved.
         newSegment = Segment.RetrieveByID(nid);
         SegmentsByUID.AddOrUpdate(newSegment.UID, newSegment, (i, segment) => { return newSegment; });
         segList.Add(newSegment);
         // The list is rebuilt in BMP order and stored as both the PR's list and the current list.
         segList = new SortableBindingList<Segment>(segList.OrderBy(se => se.BMP));
         SegmentListDictionary.AddOrUpdate(newSegment.PR, segList, (pr, list) => { return segList; });
         CurrentSegmentList = segList;

         // Check
         DataTable table = DAL.Inline.GetDataTable(LDCManager.ConnectionInfo, "SELECT * FROM LMARK_LinearSegment WHERE FWSegID=@FWSegID",
            "@FWSegID", newSegment.FWSegID);

         // Exactly one segment row must remain on the framework segment after the reset.
         if (table.Rows.Count != 1)
         {
            throw new Exception("Delete All failed. Error occured in LinearMarkDataManager::DeleteFrameworkSegmentSplitsAndData.  tableCheck row count is not one.");
         }

         // That single row must also have exactly one matching shape in the feature table.
         DataTable secondTableCheck = DAL.Inline.GetDataTable(LDCManager.ConnectionInfo, @"SELECT LMARK_LinearSegment.ID, TTK_PMarkL_FEA.UID FROM LMARK_LinearSegment 
                                                                           INNER JOIN TTK_PMarkL_FEA ON TTK_PMarkL_FEA.ID=LMARK_LinearSegment.ID 
                                                                        WHERE LMARK_LinearSegment.FWSegID=@FWSegID", "@FWSegID", newSegment.FWSegID);

         if (secondTableCheck.Rows.Count != 1)
         {
            throw new Exception("Delete All failed. Error occured in LinearMarkDataManager::DeleteFrameworkSegmentSplitsAndData.  secondTableCheck row count is not one.");
         }

         DAL.Inline.ExecuteNonQuery(LDCManager.ConnectionInfo, "UPDATE LMARK_LinearSegment SET IsUpdated=1 WHERE FWSegID=@FWSegID ", "@FWSegID", newSegment.FWSegID);


         // Selecting the new shape lets the base class refill CurrentSegment.
         LinearMarkLayer.SelectShape(newSegment.UID, true);
         LinearMarkLayer.Update();
      }

      public void EndCollectSession()
      {
         // Puts back the snap layer captured by NewCollectSession; without an earlier session this
         // writes null.
         _LDCManager.GPSSnapMapLayer = _OriginalSnapLayer;
      }

      public void NewCollectSession(Route route)
      {
         // The route's layer is added to the viewer before it replaces the snap layer, and the
         // previous snap layer is kept for EndCollectSession.
         route.SnapLayerRoute.AddLayerToViewer(_LDCManager.MainMapViewer);
         _OriginalSnapLayer = _LDCManager.GPSSnapMapLayer;
         route.SnapLayerRoute.DisplayName = "LinearMarkGPSMapLayer";
         route.SnapLayerRoute.TGISLayer.Name = "LinearMarkGPSTGISLayer";
         _LDCManager.GPSSnapMapLayer = route.SnapLayerRoute;
         _RecorderRoute = route;
      }


      /// <summary>
      /// 	Splits the current segment as seen by the map layer 
      /// </summary>
      /// <param name="gpsSegment"> Segment the gps position is on, 0 in the case that the gps position is not on the current segment </param>
      /// <param name="gpsMilepoint"> milepoint of the gps location </param>
      /// <param name="maxAddedAssetDistance"> currently unused. </param>
      /// <param name="nuid"> the uid of the first shape created by the split form </param>
      /// <param name="ouid"> the uid of the second shape created by the split form </param>
      /// <returns> true of the split was successful, false if the split or some portion of the split was unsuccessful </returns>
      private bool SplitCurrentSegment(int gpsSegment, double gpsMilepoint, double maxAddedAssetDistance, out int nuid, out int ouid, System.Windows.Forms.Form owner, out TatukGIS.NDK.TGIS_ShapeArc newLine1, out TatukGIS.NDK.TGIS_ShapeArc newLine2, out string splitDescription, out double splitMilepoint)
      {
         // Every out value is set first so the early returns leave defined results.
         nuid = 0;
         ouid = 0;
         newLine1 = null;
         newLine2 = null;
         splitDescription = "";
         splitMilepoint = 0;

         if (CurrentSegment == null)
         {
            return false;
         }
         // Segments too short to split are refused without showing the form.
         if (CurrentSegmentIsTooShortToSplit())
         {
            return false;
         }

         MapLayer layer = LinearMarkLayer;

         TGIS_ShapeArc cur = (TGIS_ShapeArc)((TGIS_LayerVector)layer).GetShape(CurrentSegment.UID);
         if (cur == null)
         {
            throw new Exception("Segment Not Found...");
         }

         MapLayer fwsegLayer = LDCManager.HiddenFWSegLayer;
         Dictionary<TGIS_Shape, int> fwSegShps = GetFWSegmentShapes(fwsegLayer);

         MapLayerBindingList<MapLayer> layers = new MapLayerBindingList<MapLayer>();


         double splitMp = -1;

         // Returns false when the form is cancelled; otherwise it returns the two new lines, a
         // description and the split milepoint.
         if (!SegmentSplitForm.SplitSegment(cur, CurrentSegment.ID, (double)CurrentSegment.BMP, (double)CurrentSegment.EMP, gpsSegment, gpsMilepoint, layers, fwSegShps, owner, out newLine1, out newLine2, out splitDescription, out splitMp, false))
         {
            return false;
         }
         splitMilepoint = splitMp;

         // Rows are split in the database first; shapes are only added when a new ID came back.
         long newSegmentID = SplitSegmentData(splitMp);
         if (newSegmentID > 0)
         {
            Segment oldSeg;
            try
            {
               // nuid and ouid hold the form's shape UIDs from before AddShape;
               // SplitCurrentSegmentUsingGPS then replaces them with the layer UIDs.
               nuid = newLine1.Uid;
               newLine1 = (TGIS_ShapeArc)((TGIS_LayerVector)LinearMarkLayer.TGISLayer).AddShape(newLine1);
               // The first line keeps the current ID, matching the lower row from
               // SplitSegmentData, and the second takes the new ID.
               newLine1.SetField("ID", CurrentSegment.ID);
               newLine1.SetField("Status", cur.GetField("Status"));
               ouid = newLine2.Uid;
               newLine2 = (TGIS_ShapeArc)((TGIS_LayerVector)LinearMarkLayer.TGISLayer).AddShape(newLine2);
               newLine2.SetField("ID", newSegmentID);
               newLine2.SetField("Status", cur.GetField("Status"));
               ((TGIS_LayerVector)LinearMarkLayer.TGISLayer).Delete(CurrentSegment.UID);
               LinearMarkLayer.TGISLayer.SaveAll();
            }
            catch (Exception ex)
            {
               throw new LinearMarkOMException("Error splitting segment. Split not saved.", ex);
            }
            SegmentsByUID.TryGetValue(CurrentSegment.UID, out oldSeg);
            try
            {

               // The current segment object now points at the first new shape before it is swapped
               // for a freshly loaded instance.
               CurrentSegment.UID = newLine1.Uid;
               Segment newSeg = Segment.RetrieveByID((int)newSegmentID);
               newSeg.UpdateCalculatedLengthAndSave();

               Segment previous;
               SegmentsByUID.AddOrUpdate(newSeg.UID, newSeg, (i, segment) => { return segment; });
               var curPR = PRList.First(pr => pr.PRNo == newSeg.PR.PRNo);
               SortableBindingList<Segment> list;
               SegmentListDictionary.TryGetValue(curPR, out list);
               list.Add(newSeg);
               var newCurSeg = Segment.RetrieveByID(CurrentSegment.ID);
               list.Remove(CurrentSegment);
               SegmentsByUID.TryRemove(CurrentSegment.UID, out previous);
               SegmentsByUID.AddOrUpdate(newCurSeg.UID, newCurSeg, (i, segment) => { return newCurSeg; });
               // Cached mark lists are dropped so marks, including the copies on the new segment,
               // reload from the database.
               MarkListDictionary.Clear();
               list.Add(newCurSeg);
               newCurSeg.UpdateCalculatedLengthAndSave();

               // Selection of a new shape by the caller fills CurrentSegment again.
               CurrentSegment = null;    // assume current segment is gone since it will be deprecated at this point... should always refill.
            }
            catch (Exception)
            {
               throw new LinearMarkOMException("Segment was split and saved correctly, but failed to reload data, please restart the LDC.");
            }

            layer.Update();
         }
         else
         {
            nuid = 0;
            ouid = 0;
            return false;
         }

         return true;
      }

      /// <summary>
      /// Splits the current segment and creates two display lines from the segment, applies arrow and directions of travel to the two.
      /// </summary>
      public void SplitCurrentSegmentUsingGPS(System.Windows.Forms.Form owner)
      {

         if (CurrentSegment == null)
         {
            return;
         }
         if (CurrentSegmentIsTooShortToSplit())
         {
            return;
         }

         bool isLocked = _LDCManager.IsSelectionLocked;
         if (!isLocked)
         {
            _LDCManager.IsSelectionLocked = true;
         }

         double currentMP = 0;
         // 0 tells the form that GPS is not on this segment, and the split then defaults to the
         // middle.
         int gpsSegment = 0;
         if (_LDCManager.GPSHelper != null)
         {
            // Without a GPS helper the milepoint stays 0, and the null check below stops the
            // split.
            currentMP = (double)_LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint;
         }

         if (!IsGPSOnSegment(CurrentSegment))
         {
            if (MessageBox.Show("Current Segment does not contain current GPS coordinates. Would you like to open the split form anyway?\r\n\r\n Please Note: New split location will default to the middle of the segment. You may change the location by clicking on the split form.", "GPS Split point not found", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
               LDCManager.IsSelectionLocked = isLocked;
               return;
            }
         }
         else
         {
            gpsSegment = CurrentSegment.ID;
            // Exact decimal match with a boundary means a split already sits at the GPS position.
            if (CurrentSegment.BMP == (decimal)currentMP || CurrentSegment.EMP == (decimal)currentMP)
            {
               System.Windows.Forms.MessageBox.Show("Split already exists, splits cannot be placed on existing splits and must be longer than 5 feet.", "Split Already Exists", MessageBoxButtons.OK, MessageBoxIcon.Error);
               LDCManager.IsSelectionLocked = isLocked;
               return;
            }
         }

         int newUID = 0;
         int oldUID = 0;

         if (_LDCManager.GPSHelper == null)
         {
            MessageBox.Show("GPS Error, couldn't continue", "GPS Error", MessageBoxButtons.OK);
            LDCManager.IsSelectionLocked = isLocked;
            return;
         }

         TatukGIS.NDK.TGIS_ShapeArc newLine1, newLine2;
         string s;
         double temp;

         // Count and original bounds are captured so the result can be checked after the split.
         int prevSegmentCount = CurrentSegmentList.Count;
         decimal currentEMP = CurrentSegment.EMP;
         decimal currentBMP = CurrentSegment.BMP;
         // The selection lock is put back as it was also after a cancelled or failed split.
         try
         {
            if (SplitCurrentSegment(gpsSegment, currentMP, _LDCManager.GPSHelper.MaxAddAssetDistance, out newUID, out oldUID, owner, out newLine1, out newLine2, out s, out temp))
            {
               oldUID = newLine1.Uid;
               newUID = newLine2.Uid;

               //This might look odd but it's important.  If this isn't here then when you split at
               //the start of the segment the segments lose their directions of travel
               if (_LDCManager.GPSHelper != null && _LDCManager.GPSHelper.CurrentDirectionOfTravel == DirectionOfTravel.NORTH)
               {
                  newUID = newLine1.Uid;
                  oldUID = newLine2.Uid;
               }

               LinearMarkLayer.ClearSelections(false);
               LinearMarkLayer.SelectShape(newUID);
               LinearMarkLayer.Update();

               // A successful split must add exactly one segment to the current list.
               if (CurrentSegmentList.Count != prevSegmentCount + 1)
               {
                  throw new Exception("Split Error: Segment count was not incremented by one from split.");
               }

               // Exactly two segments must share the original ends. Example: splitting 1.0-2.0 at
               // 1.4 gives 1.0-1.4 and 1.4-2.0.
               List<Segment> segs = new List<Segment>(CurrentSegmentList.Where(seg => seg.BMP == currentBMP || seg.EMP == currentEMP));
               if (segs.Count != 2)
               {
                  throw new Exception("Split Error: Segment count was not incremented correctly from split.");
               }

               // Relies on the selection above having set CurrentSegment again, since
               // SplitCurrentSegment cleared it.
               if (DAL.Inline.GetDataTable(LDCManager.ConnectionInfo, "SELECT * FROM LMARK_LinearSegment WHERE FWSegID=@FWSegID AND (BMP=@BMP OR EMP=@EMP) ", "@FWSegID", CurrentSegment.FWSegID, "@BMP", currentBMP, "@EMP", currentEMP).Rows.Count != 2)
               {
                  throw new Exception("Split Error: Segment database count was not incremented correctly from split.");
               }
            }
         }
         finally
         {
            // Puts the lock back after success, cancel or any exception thrown above.
            LDCManager.IsSelectionLocked = isLocked;
         }
      }

      /// <summary>
      /// Responds to gps position changes by selecting the segment under the gps position and
      /// updating the direction of travel, unless the selection is locked.
      /// </summary>
      /// <param name="sender"> the sender </param>
      /// <param name="e"> the event arguments </param>
      private void LDCManager_GPSPositionChanged(object sender, EventArgs e)
      {
         try
         {
            // A locked selection stops GPS from moving the selection or changing direction.
            if (_LDCManager.IsSelectionLocked)
            {
               return;
            }

            bool segmentChanged = CurrentSegmentUpdateCheck(_LDCManager.GPSHelper.CurrentReferencedPoint);
            // Direction is updated only when the segment did not change on this fix and GPS
            // reports a real heading, so after a segment change the direction is applied on a
            // later fix.
            if (DirectionOfTravel != _LDCManager.GPSHelper.CurrentDirectionOfTravel && !segmentChanged
               && _LDCManager.GPSHelper.CurrentDirectionOfTravel != DirectionOfTravel.NONE)
            {
               DirectionOfTravel = _LDCManager.GPSHelper.CurrentDirectionOfTravel;
            }
         }
         catch (Exception ex)
         {
            // Errors are shown instead of being passed back to the GPS helper's event.
            ex.DisplayException();
         }
      }

      /// <summary>
      /// Event fired on Segment Selection from the LDC, sets selection lock to true if the change did not originate from the gps.
      /// </summary>
      /// <param name="sender"> the UI control </param>
      /// <param name="args"> the event arguments </param>
      private void CurrentSegmentSelected(object sender, EventArgs args)
      {
         // Selections made inside CurrentSegmentUpdateCheck's hush scope do not lock; any other
         // selection locks and stops GPS-driven selection.
         if (!HushHelper.IsKeyHushed(SegmentChangeInitiatorEnum.GPS))
         {
            _LDCManager.IsSelectionLocked = true;
         }
      }

      /// <summary>
      /// Responds to direction of travel changes by applying the direction of travel to the current segment.
      /// </summary>
      /// <param name="args"> the direction of travel </param>
      /// <param name="sender"> the UI control </param>
      private void LDCManager_DirectionOfTravelChanged(object sender, DirectionOfTravelEventArgs args)
      {
         try
         {
            // A NONE direction is not written, so segments keep their stored direction.
            if (DirectionOfTravel != DirectionOfTravel.NONE)
            {
               if (CurrentSegment != null)
               {
                  CurrentSegment.SetDirectionOfTravel(DirectionOfTravel, MarkList);
                  CurrentSegment.Save();
               }
            }
         }

         catch (Exception e)
         {
            e.DisplayException();
         }
      }


      /// <summary>
      /// Watches UI Segment Selection Changes for possible errors
      /// </summary>
      /// <param name="sender"> the sending UI </param>
      /// <param name="args"> the arguments </param>
      private void LDCManager_SelectedSegmentChanged(object sender, EventArgs args)
      {
         // The handler is removed from the old list before the new one is taken, so a list is not
         // watched twice.
         if (CurrentSegment != null && _MarkList != null)
         {
            _MarkList.ListChanged -= MarkList_ListChanged;
         }
         
         _MarkList = MarkList;

         // The manager's direction is applied only when GPS is on the selected segment and the
         // segment already has a direction.
         if (GPSIsOnSelectedSegment() && DirectionOfTravel != DirectionOfTravel.NONE)
         {
            if (CurrentSegment != null && CurrentSegment.DirectionOfTravel != DirectionOfTravel.NONE)
            {
               CurrentSegment.SetDirectionOfTravel(DirectionOfTravel, MarkList);
               CurrentSegment.Save();
            }
         }
         else if (CurrentSegment != null)
         {
            //Hindering updates on segments from gps location based on use feedback
            CurrentSegment.SetDirectionOfTravel(CurrentSegment.DirectionOfTravel, MarkList);
            // Saves the segment's own direction again with the current mark list.
            CurrentSegment.Save();
         }

         if (_MarkList != null)
         {
            // Watches the new segment's marks so the shape status follows edits.
            _MarkList.ListChanged += MarkList_ListChanged;
         }

      }

      /// <summary>
      /// Sets the framework segments discovery status on the mark list changing
      /// </summary>
      /// <param name="sender"> the mark list </param>
      /// <param name="e"> the list event arguments </param>
      private void MarkList_ListChanged(object sender, ListChangedEventArgs e)
      {
         try
         {
            // Uses the first selected shape; with no selection First throws and the error is
            // shown.
            int uid = LinearMarkLayer.SelectedUIDs.First();
            int status = int.Parse(DAL.Inline.GetScalar(LDCManager.ConnectionInfo, "SELECT Status FROM TTK_PMarkL_FEA WHERE UID=@UID", "@UID", uid).ToString());
            Segment.LinearMarkShapeStatus newStatus;
            // An empty list gives NoMarks; any marks give HasBeenModified. Example: adding the
            // first mark changes NoMarks to HasBeenModified.
            if (MarkList.Count == 0)
            {
               newStatus = Segment.LinearMarkShapeStatus.NoMarks;
            }
            else
            {
               newStatus = Segment.LinearMarkShapeStatus.HasBeenModified;
            }

            // The feature row is written only when the status actually changes.
            if (status != (int)newStatus)
            {
               DAL.Inline.ExecuteNonQuery(LDCManager.ConnectionInfo, "UPDATE TTK_PMarkL_FEA SET Status=@Status WHERE UID=@UID", "@Status", newStatus, "@UID", uid);
            }
         }
         catch (Exception ex)
         {
            ex.DisplayException();
         }
      }

      #region not implemented methods

      /// <summary>
      /// Part of the module interface but not supported here; every call throws.
      /// </summary>
      public bool HasSelection()
      {
         throw new NotSupportedException();
      }

      /// <summary>
      /// Like HasSelection, every call throws NotSupportedException.
      /// </summary>
      public void UpdateFeature()
      {
         throw new NotSupportedException();
      }
      #endregion
   }
}
