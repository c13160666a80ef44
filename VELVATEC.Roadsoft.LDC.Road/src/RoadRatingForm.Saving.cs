/*
 * Saves the rating entered on the road rating form for the current road segment. SaveData checks
 * that a surface subtype is set and locks segment selection. It then copies the form values into
 * the segment's rating through UpdateData, or UpdateDataPaserQR in PaserQR mode; both delegate to
 * RatingHelper and turn its error codes into message boxes. After that it persists the rating, may
 * copy it onto short adjoining segments through UpdateRatingsOnShortFlankingSegments, records a
 * ROAD_PaserQR row when that table exists, and adds the rated length to the running total in
 * DBInfo.TotalRated. Dispose releases the form's components and unhooks the road data manager
 * events.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Road.OM;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.View.Core;
using VELVATEC.Common.DB;
using static VELVATEC.Common.DB.DALUtils;
using static VELVATEC.Roadsoft.Road.OM.DAL;
using DALRINOR.GPS;

#endregion

namespace VELVATEC.Roadsoft.LDC.Road
{
  public partial class RoadRatingForm : RSLDCBaseDockableForm
  {
    #region Methods (7)

    /// <summary>
    /// Finds the previous neighbor (its EMP equals the current BMP) and the next neighbor (its BMP
    /// equals the current EMP). Each must be on the same framework segment, have the same surface
    /// subtype, be shorter than .0031, and have a Status other than 3. It copies the current rating
    /// onto each neighbor found and returns the sum of their lengths. For example, neighbors of
    /// length 0.002 and 0.001 give 0.003. It returns 0 when there is no current segment or no
    /// neighbor.
    /// </summary>
    private double UpdateRatingsOnShortFlankingSegments()
    {
      if (_RoadDataManager.CurrentSegment == null)
      {
        return 0;
      }
      // search for previous segment with same BMP-> EMP -- is less than .0031 seg
      int segmentID = -1;
      // Despite its name, this holds the ID of the next neighbor; -1 means none was found.
      int startseg = -1;

      // Returned to SaveData, which adds it to the total rated length.
      double seglengthtotal = 0;

      string sql =
    @"SELECT rd.SegmentID
                     FROM road_segment AS rd 
                     WHERE rd.EMP = @BMP
                        AND rd.FWSegID = @FWSegID
                        AND rd.Emp-rd.BMP < .0031
                        AND rd.SurfSubtype = @SurfSubtype
                        AND rd.Status<>3; ";

      // Looks up the previous neighbor; if several rows match, only the value GetScalar returns is
      // used.
      object result = _RoadDataManager.LDCManager.ConnectionInfo.GetScalar(sql,
          "@SurfSubtype", _RoadDataManager.CurrentSegment.SurfaceSubtype.ID,
          "@FWSegID", _RoadDataManager.CurrentSegment.FrameworkSegmentID,
          "@BMP", _RoadDataManager.CurrentSegment.BMP);
      
      // A null or DBNull result leaves segmentID at -1.
      if ((result != null) && (result != DBNull.Value))
      {
          segmentID = Convert.ToInt32(result);
      }

      // search for next segment with same BMP-> EMP -- is less than .0031 seg
      sql =
     @"SELECT rd.SegmentID
                     FROM road_segment AS rd 
                     WHERE rd.BMP = @EMP
                        AND rd.FWSegID = @FWSegID
                        AND rd.Emp-rd.BMP < .0031
                        AND rd.SurfSubtype = @SurfSubtype
                        AND rd.Status<>3; ";

      // Looks up the next neighbor with the same filters, matching on BMP instead of EMP.
      result = _RoadDataManager.LDCManager.ConnectionInfo.GetScalar(sql,
          "@SurfSubtype", _RoadDataManager.CurrentSegment.SurfaceSubtype.ID,
          "@FWSegID", _RoadDataManager.CurrentSegment.FrameworkSegmentID,
          "@EMP", _RoadDataManager.CurrentSegment.EMP);
      if ((result != null) && (result != DBNull.Value))
      {
          startseg = Convert.ToInt32(result);
      }

      // With no neighbor found, nothing is written and no length is added.
      if (segmentID == -1 && startseg == -1)
      {
          return 0;
      }

      // Writes -1 to the Treatment column when the rating has no treatment.
      int treatmentid = -1;

      if (_RoadDataManager.CurrentSegment.LDCRating.Treatment != null)
      {
          treatmentid = _RoadDataManager.CurrentSegment.LDCRating.Treatment.ID;
      }

      // Only a positive ID is updated, so either neighbor can be handled alone.
      if (segmentID > 0)
      {
          sql =
      @"UPDATE ROAD_Segment
            SET BaseCond = @BaseCond,
                 Crew = @Crew,
                 RegionCrew = @RegionCrew,
                 JALLETECCrew = @JALLETECCrew,
                 RatingDate = @RatingDate, 
                 DrainCond = @DrainCond, 
                 RatingMemo = @RatingMemo, 
                 RideCond = @RideCond,
                 IBRDrainage = @IBRDrainage,
                 IBRStructure = @IBRStructure,
                 IBRWidth = @IBRWidth,
                 Status = @Status, 
                 Rating = @SurfaceRating, 
                 Treatment = @TreatmentID,
                 Lanes = @Lanes,
                 MIRESurfaceType=@MIRESurfaceType,
                 IsUpdated = 1
             WHERE SegmentID = @ID ";
          // Copies every rating field of the current segment onto the neighbor and sets IsUpdated
          // to 1.
          _RoadDataManager.LDCManager.ConnectionInfo.ExecuteNonQuery(sql,
               "@ID", segmentID,
               "@BaseCond", _RoadDataManager.CurrentSegment.LDCRating.BaseRating,
               "@Crew", _RoadDataManager.CurrentSegment.LDCRating.Crew,
               "@RegionCrew", _RoadDataManager.CurrentSegment.LDCRating.RegionCrew,
               "@JALLETECCrew", _RoadDataManager.CurrentSegment.LDCRating.JALLETECCrew,
               "@RatingDate", string.Format("{0:yyyy-MM-dd}", _RoadDataManager.CurrentSegment.LDCRating.Date),
               "@DrainCond", _RoadDataManager.CurrentSegment.LDCRating.DrainRating,
               "@RatingMemo", _RoadDataManager.CurrentSegment.LDCRating.Memo,
               "@RideCond", _RoadDataManager.CurrentSegment.LDCRating.RideRating,
               "@IBRDrainage", _RoadDataManager.CurrentSegment.LDCRating.DrainageRating,
               "@IBRStructure", _RoadDataManager.CurrentSegment.LDCRating.StructureRating,
               "@IBRWidth", _RoadDataManager.CurrentSegment.LDCRating.WidthRating,
               "@Status", _RoadDataManager.CurrentSegment.LDCRating.Status,
               "@SurfaceRating", _RoadDataManager.CurrentSegment.LDCRating.SurfaceRating,
               "@TreatmentID", treatmentid,
               "@Lanes", _RoadDataManager.CurrentSegment.Lanes,
               "@SurfSubtype", _RoadDataManager.CurrentSegment.SurfaceSubtype.ID,
               "@MIRESurfaceType", _RoadDataManager.CurrentSegment.MIRESurfType
              );
          // Keeps the status in TTK_RptSeg_FEA in step with the status just written to the
          // neighbor.
          _RoadDataManager.LDCManager.ConnectionInfo.ExecuteNonQuery(true,
               "UPDATE TTK_RptSeg_FEA SET Status = @Status WHERE SegmentID=@SegmentID ",
               "@SegmentID", segmentID, "@Status", _RoadDataManager.CurrentSegment.LDCRating.Status);

          // Only the neighbor's ID is known here, so its length is read back from the table.
          sql =
            @"SELECT EMP-BMP as seglength FROM road_segment WHERE SegmentID = @ID ";
          result = _RoadDataManager.LDCManager.ConnectionInfo.GetScalar(sql,
                "@ID", segmentID);
          if (result != null && result != DBNull.Value)
          {
              seglengthtotal = Convert.ToDouble(result);
          }
      }

      // Runs independently of the previous-neighbor branch, so one save can update both neighbors.
      if (startseg > 0)
      {
          sql =
      @"UPDATE ROAD_Segment
            SET BaseCond = @BaseCond,
                 Crew = @Crew,
                 RegionCrew = @RegionCrew,
                 JALLETECCrew = @JALLETECCrew,
                 RatingDate = @RatingDate, 
                 DrainCond = @DrainCond, 
                 RatingMemo = @RatingMemo, 
                 RideCond = @RideCond,
                 IBRDrainage = @IBRDrainage,
                 IBRStructure = @IBRStructure,
                 IBRWidth = @IBRWidth,
                 Status = @Status, 
                 Rating = @SurfaceRating, 
                 Treatment = @TreatmentID,
                 Lanes = @Lanes,
                 MIRESurfaceType=@MIRESurfaceType,
                 IsUpdated = 1
             WHERE SegmentID = @ID ";
          _RoadDataManager.LDCManager.ConnectionInfo.ExecuteNonQuery(sql,
               "@ID", startseg,
               "@BaseCond", _RoadDataManager.CurrentSegment.LDCRating.BaseRating,
               "@Crew", _RoadDataManager.CurrentSegment.LDCRating.Crew,
               "@RegionCrew", _RoadDataManager.CurrentSegment.LDCRating.RegionCrew,
               "@JALLETECCrew", _RoadDataManager.CurrentSegment.LDCRating.JALLETECCrew,
               "@RatingDate", string.Format("{0:yyyy-MM-dd}", _RoadDataManager.CurrentSegment.LDCRating.Date),
               "@DrainCond", _RoadDataManager.CurrentSegment.LDCRating.DrainRating,
               "@RatingMemo", _RoadDataManager.CurrentSegment.LDCRating.Memo,
               "@RideCond", _RoadDataManager.CurrentSegment.LDCRating.RideRating,
               "@IBRDrainage", _RoadDataManager.CurrentSegment.LDCRating.DrainageRating,
               "@IBRStructure", _RoadDataManager.CurrentSegment.LDCRating.StructureRating,
               "@IBRWidth", _RoadDataManager.CurrentSegment.LDCRating.WidthRating,
               "@Status", _RoadDataManager.CurrentSegment.LDCRating.Status,
               "@SurfaceRating", _RoadDataManager.CurrentSegment.LDCRating.SurfaceRating,
               "@TreatmentID", treatmentid,
               "@Lanes", _RoadDataManager.CurrentSegment.Lanes,
               "@SurfSubtype", _RoadDataManager.CurrentSegment.SurfaceSubtype.ID,
               "@MIRESurfaceType", _RoadDataManager.CurrentSegment.MIRESurfType
              );

          _RoadDataManager.LDCManager.ConnectionInfo.ExecuteNonQuery(true,
               "UPDATE TTK_RptSeg_FEA SET Status = @Status WHERE SegmentID=@SegmentID ",
               "@SegmentID", startseg,
               "@Status", _RoadDataManager.CurrentSegment.LDCRating.Status);
          sql =
            @"SELECT EMP-BMP as seglength FROM road_segment WHERE SegmentID = @ID ";
          result = _RoadDataManager.LDCManager.ConnectionInfo.GetScalar(sql,
                "@ID", startseg);
          if (result != null && result != DBNull.Value)
          {
             double thisseglength = Convert.ToDouble(result);
             // Adds to the length already taken from the previous neighbor, if any.
             seglengthtotal += thisseglength;
          }

      }

      // Stays 0 when neither neighbor's length could be read.
      return seglengthtotal;
    }

    /// <summary>
    /// Saves the data.
    /// </summary>
    private void SaveData()
    {
      // Rejects the save before the selection is locked or anything is written.
      if (_RoadDataManager.CurrentSegment.SurfaceSubtype == SurfaceSubtype.UndefinedValue)
      {
        MessageBox.Show("Surface Subtype cannot be undefined, please select a surface subtype.", "Required Field",
          MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        return;
      }

      // Remembers the lock state so that only a lock taken here is released; a lock held by the
      // caller is left in place.
      bool locked = _RoadDataManager.LDCManager.IsSelectionLocked;
      if (!locked)
      {
        _RoadDataManager.LDCManager.IsSelectionLocked = true;
      }

      try
      {

      // Read before the rating is updated from the form, so later steps use the status the rating
      // had when the save started.
      bool inProgress = _RoadDataManager.CurrentSegment.LDCRating.Status == LDCRatingStatus.InProgress;

      // PaserQR mode goes through a shorter validation path that has no IBR or treatment inputs.
      if (_RoadDataManager.LDCManager.IsPaserQR)
      {
        if (!UpdateDataPaserQR())
        {
          // Releases the lock on a validation failure; the finally block releases it again, which
          // has no further effect.
          if (!locked)
          {
            _RoadDataManager.LDCManager.IsSelectionLocked = false;
          }
          return;
        }
      }
      else
      {
        if (!UpdateData())
        {
          if (!locked)
          {
            _RoadDataManager.LDCManager.IsSelectionLocked = false;
          }
          return;
        }
      }

      // Refresh repaints the label immediately, because the database work that follows keeps the
      // UI thread busy.
      _IBRFullRatingLabel.Text = "Calculating...";
      _IBRFullRatingLabel.Refresh();

      // The current segment's rating is saved before any neighbor receives a copy of it.
      OMDAL.Segment.SaveLDCRating(_RoadDataManager.CurrentSegment);
        double totallengthrated = 0;
      // The neighbor copy is skipped in PaserQR mode, for in-progress ratings, or when the
      // DoNotUpdateShortFlankingSegments setting is on.
      if (!_RoadDataManager.LDCManager.IsPaserQR && !inProgress && !_RoadDataManager.LDCManager.Settings.DoNotUpdateShortFlankingSegments)
      {
          totallengthrated = UpdateRatingsOnShortFlankingSegments();
      }

      // Runs in both modes whenever the ROAD_PaserQR table is present.
      if (CommonDBUtils.TableExists(_RoadDataManager.LDCManager.ConnectionInfo, "ROAD_PaserQR"))
      {
        var segment = _RoadDataManager.CurrentSegment;

        // Coordinates stay at 0 when GPS is not running.
        double longitude = 0;
        double latitude = 0;

        if (_RoadDataManager.LDCManager.IsGPSRunning)
        {
          longitude = _RoadDataManager.LDCManager.GPSHelper.Position.Longitude;
          latitude = _RoadDataManager.LDCManager.GPSHelper.Position.Latitude;
        }

        // Deleting the segment's IsNew=1 row before the insert leaves at most one such row per
        // segment from this code.
        _RoadDataManager.LDCManager.ConnectionInfo.ExecuteNonQuery(true,
          @"DELETE FROM ROAD_PaserQR WHERE SegmentID=@SegmentID AND IsNew=1",
          "@SegmentID", segment.ID
          );

        _RoadDataManager.LDCManager.ConnectionInfo.ExecuteNonQuery(true,
          @"INSERT INTO ROAD_PaserQR (SegmentID, RatingDate, Rating, Rater, Latitude, Longitude, Comments, IsNew)
                 VALUES (@SegmentID, @RatingDate, @Rating, @Rater, @Latitude, @Longitude, @Comments, 1) ",
          "@SegmentID", segment.ID,
          "@RatingDate", string.Format("{0:yyyy-MM-dd}", segment.LDCRating.Date),
          "@Rating", segment.LDCRating.SurfaceRating,
          "@Rater", segment.LDCRating.Crew,
          "@Latitude", latitude, 
          "@Longitude", longitude,
          "@Comments", segment.LDCRating.Memo);
      }

      // In-progress ratings are not counted toward the total rated length.
      if (!inProgress)
      {
        double lengthrated = (double)(_RoadDataManager.CurrentSegment.EMP - _RoadDataManager.CurrentSegment.BMP);
        double totalrated;
        // TotalRated is kept as a string; if it fails to parse, totalrated is 0 and the total
        // restarts from this save. For example, "12.5" plus a 0.4 segment plus 0.003 of neighbors
        // gives "12.903".
        double.TryParse(_RoadDataManager.LDCManager.DBInfo.TotalRated, out totalrated);
        _RoadDataManager.LDCManager.DBInfo.TotalRated = (totalrated + lengthrated + totallengthrated).ToString();
      }

      // The segment now has a saved rating, so the button changes to offer an update.
      _SaveButtonPavementText = "Update Rating";
      _SaveButton.Text = _SaveButtonPavementText;

      IBRUpdateRatingLabel();
      PaserQRUpdatePreviousRatingLabel();

      // Raised only after the save succeeds and the labels have been refreshed.
      OnSave();
      
      }
      finally
      {
      // Releases the selection lock only if this call took it, including when an exception is
      // thrown.
      if (!locked)
      {
        _RoadDataManager.LDCManager.IsSelectionLocked = false;
      }
      }
    }

    /// <summary>
    /// Toggles the data toggle controls.
    /// </summary>
    /// <param name="isVisible">if set to <c>true</c> [is visible].</param>
    private void ToggleForNonPavement(bool isVisible)
    {
      // Hides or shows the surface rating controls together.
      _SurfaceRatingLabel.Visible = isVisible;
      _SurfaceTableLayoutPanel.Visible = isVisible;

      // The non-pavement button text is used only when the surface controls are hidden and the
      // form is not in IBR mode.
      if (isVisible == false && IBRMode == false)
      {
        _SaveButton.Text = _SaveButtonNonPavementText;
      }
      else
      {
        _SaveButton.Text = _SaveButtonPavementText;
      }
    }

    /// <summary>
    /// Updates the surface type combo selection.
    /// </summary>
    private void UpdateSurfaceTypeComboSelection()
    {
      SurfaceSubtype surfaceSubtype = _RoadDataManager.CurrentSegment.SurfaceSubtype;

      // Keeps the combo box in step with the current segment's surface subtype.
      _SurfaceTypeComboBox.SelectedItem = surfaceSubtype;
    }

    /// <summary>
    /// Updates the data.
    /// </summary>
    /// <returns></returns>
    private bool UpdateData()
    {
        // Passed to RatingHelper, which decides whether to show the ID check dialog.
        Func<Task<DALRINOR.Entity.View.Core.DialogResult>> findingCreated = async () => { return await VELVATEC.Roadsoft.LDC.Util.Helpers.ShowIdCheckDialog(this, "Created", "Segment - IBR", "B1"); };
      // Stays 0 when no treatment is selected.
      short treatmentId = 0;

      if(_TreatmentComboBox.SelectedValue != null)
      {
        // This is an unboxing cast, so SelectedValue must hold a short.
        treatmentId = (short)_TreatmentComboBox.SelectedValue;
      }

      // byte.Parse throws on lane text that is not a number from 0 to 255, before RatingHelper can
      // report InvalidNumberOfLanes.
      var updateDataResult = RatingHelper.UpdateData(_RoadDataManager.CurrentSegment, (SurfaceSubtype)_SurfaceTypeComboBox.SelectedItem, byte.Parse(_NumberOfLanesTextBox.Text), IBRMode, _RoadDataManager.LDCManager.IsRALLANEX, _RoadDataManager.LDCManager.RateNonPaved, _TreatmentCheckBox.Checked, treatmentId, _RoadDataManager.LDCManager.Settings.WorkCrew, _RoadDataManager.LDCManager.Settings.RegionCrew, _RoadDataManager.LDCManager.Settings.JALLETECCrew, findingCreated, _PreviousRating);

      switch (updateDataResult)
      {
        case RatingHelper.ErrorCode.Success:
          // The previous rating is updated only on success, and the next call passes it back to
          // RatingHelper.
          _PreviousRating = _RoadDataManager.CurrentSegment.LDCRating.SurfaceRating;
          return true;
        case RatingHelper.ErrorCode.InvalidSurfaceType:
          MessageBox.Show(this, "Please enter a valid surface type.", "Invalid Surface Type",
            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          return false;
        case RatingHelper.ErrorCode.InvalidNumberOfLanes:
          MessageBox.Show(this, "Please enter a valid number of lanes.", "Invalid Number of Lanes",
            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          return false;
        case RatingHelper.ErrorCode.InvalidIBRRating:
          MessageBox.Show(this, "Please enter a valid inventory based rating.",
              "Invalid IBR Rating",
              MessageBoxButtons.OK,
              MessageBoxIcon.Exclamation);
          return false;
        case RatingHelper.ErrorCode.InvalidSurfaceRating:
          MessageBox.Show(this, "Please enter a valid surface rating.", "Invalid Surface Rating",
            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          return false;
        // A cancelled dialog aborts the save without a message.
        case RatingHelper.ErrorCode.UserCancelled:
          return false;
        // Any error code not handled above throws, so a new RatingHelper code needs a case here.
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// Updates the data PaserQR.
    /// </summary>
    /// <returns></returns>
    private bool UpdateDataPaserQR()
    {
      // The PaserQR path passes only the subtype, lane count and work crew.
      var updateDataResult = RatingHelper.UpdateDataPaserQR(_RoadDataManager.CurrentSegment, (SurfaceSubtype)_SurfaceTypeComboBox.SelectedItem, byte.Parse(_NumberOfLanesTextBox.Text), _RoadDataManager.LDCManager.Settings.WorkCrew);

      switch (updateDataResult)
      {
        case RatingHelper.ErrorCode.Success:
          // Kept in step with the non-PaserQR path, so the previous-rating label reflects this
          // save.
          _PreviousRating = _RoadDataManager.CurrentSegment.LDCRating.SurfaceRating;
          return true;
        case RatingHelper.ErrorCode.InvalidSurfaceType:
          MessageBox.Show(this, "Please enter a valid surface type.", "Invalid Surface Type",
            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          return false;
        case RatingHelper.ErrorCode.InvalidSurfaceRating:
          MessageBox.Show(this, "Please enter a valid surface rating.", "Invalid Surface Rating",
            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
          return false;
        case RatingHelper.ErrorCode.UserCancelled:
          return false;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    /// <summary>
    /// The attribute only silences an analysis warning; Dispose releases the form's components
    /// itself.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "InitializeComponent is response for keeping track of all controls.")]
    protected override void Dispose(bool disposing)
    {
      // Managed resources and event handlers are released only on an explicit dispose, not during
      // finalization.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }

        // Unhooking stops the manager from holding a reference to this form and calling handlers
        // on a disposed form.
        try
        {
          // Unsubscribe from road data manager events
          if (_RoadDataManager != null)
          {
            _RoadDataManager.BaseRatingShortcut -= _RoadDataManager_BaseRatingShortcut;
            _RoadDataManager.DrainRatingShortcut -= _RoadDataManager_DrainRatingShortcut;
            _RoadDataManager.RideRatingShortcut -= _RoadDataManager_RideRatingShortcut;
            _RoadDataManager.SegmentSelectionChanged -= _RoadDataManager_SegmentSelectionChanged;
            _RoadDataManager.SurfaceRatingShortcut -= _RoadDataManager_SurfaceRatingShortcut;
            _RoadDataManager.SurfaceTypeShortcut -= _RoadDataManager_SurfaceTypeShortcut;
            _RoadDataManager.SaveRating -= _RoadDataManager_SaveEvent;
          }
        }
        catch(Exception ex)
        {
            // Failures are logged through Trace and not rethrown, so base.Dispose still runs.
            Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking _RoadDataManager events: " + ex.ToString(), typeof(RoadRatingForm).Name);
        }


      }
      // Always called, whether or not disposing is true.
      base.Dispose(disposing);
    }

    #endregion
  }
}
