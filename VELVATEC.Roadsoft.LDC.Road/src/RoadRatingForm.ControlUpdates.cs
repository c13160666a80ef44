/*
 * Builds and refreshes the road-rating form's PASER, IBR and PaserQR controls from the current
 * segment's rating, and clears or looks up ratings in the database. PopulateData is the entry
 * point when a segment is shown: it unbinds the text and combo controls, decides whether the
 * segment's rating is new or should be prefilled from the form's last selections, then calls the
 * per-field refresh methods and rebinds. The refresh methods read the segment's LDCRating and set
 * radio buttons. IBRUpdateRating and PASERUpdateBaseDrainRideRating write a checked radio's Tag
 * value back into both the form's cached _Checked* fields and the segment rating, so the form's
 * cache and the segment stay in step. ClearData replaces the rating with a deleted one, saves it,
 * corrects the rated-miles total and reruns the IBR and PaserQR refreshes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.Common;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.ExceptionHandling.WinForms;
using DALRINOR.WinForms.Controls;
using VELVATEC.LDC.Core;
using VELVATEC.Roadsoft.LDC.Road.Properties;
using VELVATEC.Roadsoft.Road.OM;
using static VELVATEC.Roadsoft.Road.OM.DAL;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public partial class RoadRatingForm : RSLDCBaseDockableForm
    {

        #region - Declarations -


        #endregion

        #region - Database Updating -

        /// <summary>
        /// Replaces the current segment's rating with a blank one marked Deleted, saves it, then
        /// keeps the form usable for a fresh rating. It assumes CurrentSegment is set, since it
        /// dereferences it without a check.
        /// </summary>
        private void ClearData()
        {
            // Grab the LDCManager lock state to restore it after we make the db change (it does the save deep inside,
            //   and we almost never want to lock the database to changes.
            bool oldLockState = _RoadDataManager.LDCManager.IsSelectionLocked;
            // The selection is locked only for the duration of the change; the saved value is
            // restored after OnSave, so an exception before then would leave it locked.
            _RoadDataManager.LDCManager.IsSelectionLocked = true;

            // Crew, region crew and MDOT crew are carried over from the old rating; every rating
            // field is None, the memo is empty, the timestamp is now and the treatment is null.
            _RoadDataManager.CurrentSegment.LDCRating = new LDCRating(BaseDrainRideRatings.None, _RoadDataManager.CurrentSegment.LDCCrew,
                _RoadDataManager.CurrentSegment.LDCRegionCrew, _RoadDataManager.CurrentSegment.LDCMDOTCrew, DateTime.Now,
                BaseDrainRideRatings.None, "", BaseDrainRideRatings.None, IBRRatings.None, IBRRatings.None, IBRRatings.None,
                LDCRatingStatus.Deleted, PavementPaserRatings.None, null);
            OMDAL.Segment.SaveLDCRating(_RoadDataManager.CurrentSegment);

            // You have to redo this afterwards because save overides!
            _RoadDataManager.CurrentSegment.LDCRating.SurfaceRating = _CheckedSurfaceRating;
            // The button text goes back to "Save Rating" because the segment no longer has a
            // rating to update.
            _SaveButtonPavementText = "Save Rating";
            _SaveButton.Text = _SaveButtonPavementText;

            // Update the total miles rated in the grid
            double dRouteLength = (double)(_RoadDataManager.CurrentSegment.EMP - _RoadDataManager.CurrentSegment.BMP);
            double dTotalRated = 0;
            Double.TryParse(_RoadDataManager.LDCManager.DBInfo.TotalRated, out dTotalRated);
            _RoadDataManager.LDCManager.DBInfo.TotalRated = (dTotalRated - dRouteLength).ToString();

            // OnSave runs while the selection is still locked; the lock is restored only after it
            // returns.
            OnSave();

            _RoadDataManager.LDCManager.IsSelectionLocked = oldLockState;

            // The rating is now Deleted with None IBR fields, so each IBR control falls to its
            // default branch and unchecks its buttons, and both labels are cleared.
            IBRUpdateWidthControl();
            IBRUpdateDrainageControl();
            IBRUpdateStructureControl();
            IBRUpdateRatingLabel();
            PaserQRUpdatePreviousRatingLabel();
        }

        /// <summary>
        /// Returns the non-new PaserQR ratings stored for a segment, newest first, so row 0 is the
        /// latest. The caller owns the DataTable and should dispose it.
        /// </summary>
        public DataTable GetPreviousPaserQRRating(int segmentID)
        {
            // The columns are declared up front so that Load fills typed columns: Rating must be
            // Int16 for the Field<Int16> read in PaserQRUpdatePreviousRatingLabel.
            var table = new DataTable();
            table.Columns.Add("Rater", typeof(String));
            table.Columns.Add("RatingDate", typeof(DateTime));
            table.Columns.Add("Rating", typeof(Int16));
            table.Columns.Add("Comments", typeof(String));

            using (var conn = _RoadDataManager.LDCManager.ConnectionInfo.CreateConnection())
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    // Only rows with IsNew = 0 are returned. The descending date order is what
                    // makes Rows[0] the most recent earlier rating.
                    cmd.CommandText = @"SELECT Rating, RatingDate, Rating, Comments
                                       FROM ROAD_PaserQR 
                                       WHERE SegmentID=@SegmentID AND IsNew=0
                                       ORDER BY RatingDate desc";
                    // The segment ID is sent as a parameter rather than being concatenated into
                    // the SQL text.
                    cmd.AddParameterWithValue("@SegmentID", segmentID);
                    using (var reader = cmd.ExecuteReader())
                        table.Load(reader);
                }
                conn.Close();
            }

            return table;
        }

        #endregion
        #region - Control UI Updates -

        /// <summary>
        /// Sets the drainage radio buttons from the segment's DrainageRating. Nothing happens when
        /// no segment is selected.
        /// </summary>
        private void IBRUpdateDrainageControl()
        {
            if (_RoadDataManager.CurrentSegment == null) return;

            // For Good, Fair or Poor, the matching button is checked and IBRUpdateRating then
            // stores its Tag value and shows the checkmark image.
            switch (_RoadDataManager.CurrentSegment.LDCRating.DrainageRating)
            {
                case IBRRatings.Good:
                    _IBRDrainageButtonGood.Checked = true;
                    IBRUpdateRating(_IBRDrainageButtonGood, IBRRatingFields.Drain);
                    break;

                case IBRRatings.Fair:
                    _IBRDrainageButtonFair.Checked = true;
                    IBRUpdateRating(_IBRDrainageButtonFair, IBRRatingFields.Drain);
                    break;

                case IBRRatings.Poor:
                    _IBRDrainageButtonPoor.Checked = true;
                    IBRUpdateRating(_IBRDrainageButtonPoor, IBRRatingFields.Drain);
                    break;

                // None, or any other value, unchecks all three buttons. IBRUpdateRating is not
                // called here, so any checkmark images already set are left as they are.
                default:
                    _IBRDrainageButtonGood.Checked = false;
                    _IBRDrainageButtonFair.Checked = false;
                    _IBRDrainageButtonPoor.Checked = false;
                    break;
            }
        }
        /// <summary>
        /// Shared handler for the three IBR fields. A checked radio's Tag is parsed to a short and
        /// cast to IBRRatings, then stored in the form's cached field and in the segment rating. It
        /// dereferences CurrentSegment without a check, so a segment must be loaded.
        /// </summary>
        private void IBRUpdateRating(RadioButton radio, IBRRatingFields field)
        {
            if (radio.Checked == true)
            {
                // The Tag must hold a numeric string such as "2"; otherwise short.Parse throws
                // FormatException, and a null Tag throws before parsing.
                short n = short.Parse(radio.Tag.ToString());
                // A field value with no case here stores nothing, but the checkmark is still
                // shown.
                switch (field)
                {
                    case IBRRatingFields.Width:
                        _IBRCheckedWidthRating = (IBRRatings)n;
                        _RoadDataManager.CurrentSegment.LDCRating.WidthRating = _IBRCheckedWidthRating;
                        break;

                    case IBRRatingFields.Drain:
                        _IBRCheckedDrainageRating = (IBRRatings)n;
                        _RoadDataManager.CurrentSegment.LDCRating.DrainageRating = _IBRCheckedDrainageRating;
                        break;

                    case IBRRatingFields.Structure:
                        _IBRCheckedStructureRating = (IBRRatings)n;
                        _RoadDataManager.CurrentSegment.LDCRating.StructureRating = _IBRCheckedStructureRating;
                        break;
                }

                // The checked state is shown with the checkmark image; an unchecked radio has its
                // image removed in the else branch.
                radio.BackgroundImage = Resources.checkmark;
            }
            else
            {
                radio.BackgroundImage = null;
            }
        }
        /// <summary>
        /// Shows the overall IBR rating only while the segment's rating has New status; any other
        /// status empties the label.
        /// </summary>
        private void IBRUpdateRatingLabel()
        {
            if (_RoadDataManager.CurrentSegment == null) return;

            if (_RoadDataManager.CurrentSegment.LDCRating.Status != LDCRatingStatus.New)
            // if the rating isn't new we don't want to show the wrong (pre-populated) value
            {
                _IBRFullRatingLabel.Text = "";
            }
            else
            {
                // The overall value is calculated by IBR.CalculateOverallRating from the width,
                // structure and drainage ratings, passed in that order.
                _IBRFullRatingLabel.Text = "IBR Rating = " + IBR.CalculateOverallRating(_RoadDataManager.CurrentSegment.LDCRating.WidthRating,
                    _RoadDataManager.CurrentSegment.LDCRating.StructureRating,
                    _RoadDataManager.CurrentSegment.LDCRating.DrainageRating).ToString();
            }
        }
        /// <summary>
        /// Structure counterpart of IBRUpdateDrainageControl: Good, Fair or Poor checks the
        /// matching button and records it, and any other value unchecks all three.
        /// </summary>
        private void IBRUpdateStructureControl()
        {
            if (_RoadDataManager.CurrentSegment == null) return;

            switch (_RoadDataManager.CurrentSegment.LDCRating.StructureRating)
            {
                case IBRRatings.Good:
                    _IBRStructureButtonGood.Checked = true;
                    IBRUpdateRating(_IBRStructureButtonGood, IBRRatingFields.Structure);

                    break;
                case IBRRatings.Fair:
                    _IBRStructureButtonFair.Checked = true;
                    IBRUpdateRating(_IBRStructureButtonFair, IBRRatingFields.Structure);
                    break;

                case IBRRatings.Poor:
                    _IBRStructureButtonPoor.Checked = true;
                    IBRUpdateRating(_IBRStructureButtonPoor, IBRRatingFields.Structure);
                    break;

                default:
                    _IBRStructureButtonGood.Checked = false;
                    _IBRStructureButtonFair.Checked = false;
                    _IBRStructureButtonPoor.Checked = false;
                    break;
            }
        }
        /// <summary>
        /// Width counterpart of IBRUpdateDrainageControl, with the same Good, Fair and Poor mapping
        /// and the same unchecking default.
        /// </summary>
        private void IBRUpdateWidthControl()
        {
            if (_RoadDataManager.CurrentSegment == null) return;

            switch (_RoadDataManager.CurrentSegment.LDCRating.WidthRating)
            {
                case IBRRatings.Good:
                    _IBRWidthButtonGood.Checked = true;
                    IBRUpdateRating(_IBRWidthButtonGood, IBRRatingFields.Width);
                    break;
                case IBRRatings.Fair:
                    _IBRWidthButtonFair.Checked = true;
                    IBRUpdateRating(_IBRWidthButtonFair, IBRRatingFields.Width);
                    break;

                case IBRRatings.Poor:
                    _IBRWidthButtonPoor.Checked = true;
                    IBRUpdateRating(_IBRWidthButtonPoor, IBRRatingFields.Width);
                    break;

                default:
                    _IBRWidthButtonGood.Checked = false;
                    _IBRWidthButtonFair.Checked = false;
                    _IBRWidthButtonPoor.Checked = false;
                    break;
            }
        }
        /// <summary>
        /// Shows the most recent earlier PaserQR rating, queried from the database on every call.
        /// It does nothing outside PaserQR mode or when no segment is selected.
        /// </summary>
        private void PaserQRUpdatePreviousRatingLabel()
        {
            // The mode check comes first, so non-PaserQR runs never open a connection.
            if (!_RoadDataManager.LDCManager.IsPaserQR)
                return;

            if (_RoadDataManager.CurrentSegment == null) return;

            if (_RoadDataManager.CurrentSegment.LDCRating.Status != LDCRatingStatus.New)
            // if the rating isn't new we don't want to show the wrong (pre-populated) value
            {
                _PreviousPaserQRRatingLabel.Text = "";
            }
            else
            {
                // Zero rows gives "No Rating Found". Otherwise the Rating column of row 0, the
                // newest by the query's ordering, is shown.
                using (var dataTable = GetPreviousPaserQRRating(_RoadDataManager.CurrentSegment.ID))
                    _PreviousPaserQRRatingLabel.Text = (dataTable.Rows.Count == 0)
                        ? "Previous Rating: No Rating Found"
                        : "Previous Rating: " + dataTable.Rows[0].Field<Int16>("Rating").ToSafeString();
            }
        }
        /// <summary>
        /// PASER counterpart of IBRUpdateRating for base, drain and ride. Unlike the IBR version,
        /// the segment write is guarded, so the form's cached _Checked* field is updated even when
        /// no segment is loaded.
        /// </summary>
        private void PASERUpdateBaseDrainRideRating(RadioButton radio, BaseDrainRideFields field)
        {
            if (radio.Checked == true)
            {
                // The Tag must parse as a short, as in IBRUpdateRating; the parsed number is cast
                // straight to BaseDrainRideRatings.
                short n = short.Parse(radio.Tag.ToString());
                switch (field)
                {
                    case BaseDrainRideFields.Base:

                        _CheckedBaseRating = (BaseDrainRideRatings)n;
                        if (_RoadDataManager.CurrentSegment != null)
                        {
                            _RoadDataManager.CurrentSegment.LDCRating.BaseRating = _CheckedBaseRating;
                        }
                        break;

                    case BaseDrainRideFields.Drain:

                        _CheckedDrainRating = (BaseDrainRideRatings)n;
                        if (_RoadDataManager.CurrentSegment != null)
                        {
                            _RoadDataManager.CurrentSegment.LDCRating.DrainRating = _CheckedDrainRating;
                        }

                        break;

                    case BaseDrainRideFields.Ride:

                        _CheckedRideRating = (BaseDrainRideRatings)n;
                        if (_RoadDataManager.CurrentSegment != null)
                        {
                            _RoadDataManager.CurrentSegment.LDCRating.RideRating = _CheckedRideRating;
                        }

                        break;
                }
                // The selection is shown by a DodgerBlue back colour rather than an image, and it
                // is reset to SystemColors.Control when the radio is unchecked.
                radio.BackColor = Color.DodgerBlue;
            }
            else
            {
                radio.BackColor = SystemColors.Control;
            }
        }
        /// <summary>
        /// Maps the base rating to a button: Good to 10, SlightlyDeteriorated to 8, Deteriorated to
        /// 6, ExtensivleyDeteriorated to 4 and ExtremelyDeteriorated to 2. This method only sets
        /// Checked; it does not itself call PASERUpdateBaseDrainRideRating.
        /// </summary>
        private void PASERUpdateBaseRatingControl()
        {
            if (_RoadDataManager.CurrentSegment == null) return;
            switch (_RoadDataManager.CurrentSegment.LDCRating.BaseRating)
            {
                case BaseDrainRideRatings.Good:

                    _BaseButton10.Checked = true;
                    break;

                case BaseDrainRideRatings.SlightlyDeteriorated:

                    _BaseButton8.Checked = true;
                    break;

                case BaseDrainRideRatings.Deteriorated:

                    _BaseButton6.Checked = true;
                    break;

                case BaseDrainRideRatings.ExtensivleyDeteriorated:

                    _BaseButton4.Checked = true;
                    break;

                case BaseDrainRideRatings.ExtremelyDeteriorated:

                    _BaseButton2.Checked = true;
                    break;

                // Unlike the surface rating, None or any other value checks button 0 instead of
                // clearing the group.
                default:

                    _BaseButton0.Checked = true;
                    break;
            }

        }
        /// <summary>
        /// Drain counterpart of PASERUpdateBaseRatingControl, using the same 10/8/6/4/2 mapping
        /// with button 0 as the default.
        /// </summary>
        private void PASERUpdateDrainRatingControl()
        {
            if (_RoadDataManager.CurrentSegment == null) return;

            switch (_RoadDataManager.CurrentSegment.LDCRating.DrainRating)
            {
                case BaseDrainRideRatings.Good:

                    _DrainButton10.Checked = true;
                    break;

                case BaseDrainRideRatings.SlightlyDeteriorated:

                    _DrainButton8.Checked = true;
                    break;

                case BaseDrainRideRatings.Deteriorated:

                    _DrainButton6.Checked = true;
                    break;

                case BaseDrainRideRatings.ExtensivleyDeteriorated:

                    _DrainButton4.Checked = true;
                    break;

                case BaseDrainRideRatings.ExtremelyDeteriorated:

                    _DrainButton2.Checked = true;
                    break;

                default:

                    _DrainButton0.Checked = true;
                    break;
            }
        }
        /// <summary>
        /// Maps the ten PASER surface values to buttons 10 down to 1, from Good to 10 through
        /// VeryPoor to 1.
        /// </summary>
        private void PASERUpdateRatingCheckState()
        {
            if (_RoadDataManager.CurrentSegment == null) return;

            switch (_RoadDataManager.CurrentSegment.LDCRating.SurfaceRating)
            {
                case PavementPaserRatings.Good:

                    _RatingButton10.Checked = true;
                    break;

                case PavementPaserRatings.VeryGoodPlus:

                    _RatingButton9.Checked = true;
                    break;

                case PavementPaserRatings.VeryGoodMinus:

                    _RatingButton8.Checked = true;
                    break;

                case PavementPaserRatings.FairPlus:

                    _RatingButton7.Checked = true;
                    break;

                case PavementPaserRatings.FairMinus:

                    _RatingButton6.Checked = true;
                    break;

                case PavementPaserRatings.MarginalPlus:

                    _RatingButton5.Checked = true;
                    break;

                case PavementPaserRatings.MarginalMinus:

                    _RatingButton4.Checked = true;
                    break;

                case PavementPaserRatings.PoorPlus:

                    _RatingButton3.Checked = true;
                    break;

                case PavementPaserRatings.PoorMinus:

                    _RatingButton2.Checked = true;
                    break;

                case PavementPaserRatings.VeryPoor:

                    _RatingButton1.Checked = true;
                    break;

                // None or any other value unchecks all ten buttons, so no surface rating appears
                // selected.
                default:

                    _RatingButton1.Checked = false;
                    _RatingButton2.Checked = false;
                    _RatingButton3.Checked = false;
                    _RatingButton4.Checked = false;
                    _RatingButton5.Checked = false;
                    _RatingButton6.Checked = false;
                    _RatingButton7.Checked = false;
                    _RatingButton8.Checked = false;
                    _RatingButton9.Checked = false;
                    _RatingButton10.Checked = false;
                    break;
            }
        }
        /// <summary>
        /// Ride counterpart of PASERUpdateBaseRatingControl, using the same 10/8/6/4/2 mapping with
        /// button 0 as the default.
        /// </summary>
        private void PASERUpdateRideRatingControl()
        {
            if (_RoadDataManager.CurrentSegment == null) return;

            switch (_RoadDataManager.CurrentSegment.LDCRating.RideRating)
            {
                case BaseDrainRideRatings.Good:
                    _RideButton10.Checked = true;
                    break;

                case BaseDrainRideRatings.SlightlyDeteriorated:

                    _RideButton8.Checked = true;
                    break;

                case BaseDrainRideRatings.Deteriorated:

                    _RideButton6.Checked = true;
                    break;

                case BaseDrainRideRatings.ExtensivleyDeteriorated:

                    _RideButton4.Checked = true;
                    break;

                case BaseDrainRideRatings.ExtremelyDeteriorated:

                    _RideButton2.Checked = true;
                    break;

                default:

                    _RideButton0.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Loads the current segment into the form. The New-status path shows the segment's saved
        /// rating. The other path carries forward the form's last selections when the surface type
        /// is unchanged, then shows the previous IBR values.
        /// </summary>
        internal void PopulateData()
        {
            // The bindings are cleared before the null check, so with no segment the controls are
            // left unbound. Clearing also stops the Add calls at the end from binding the same
            // property twice, which WinForms rejects.
            _NumberOfLanesTextBox.DataBindings.Clear();
            _SurfaceTypeComboBox.DataBindings.Clear();
            _CommentsTextBox.DataBindings.Clear();

            if (_RoadDataManager.CurrentSegment == null)
            {
                return;
            }

            if (_RoadDataManager.LDCManager.IsRALLANEX && _RoadDataManager.CurrentSegment.SurfaceSubtype.RALLANEXNonPaved)
            {
                _ = _RoadDataManager.LDCManager.RateNonPaved;
            }

            _ = _RoadDataManager.CurrentSegment.ID;
            // The surface rating is captured before UpdateSurfaceTypeComboSelection runs and
            // written back in the New branch. A New rating therefore keeps its value whatever that
            // call does to SurfaceRating.
            var checkedRatingShortForm = PavementPaserRatings.None;
            if (_RoadDataManager.CurrentSegment.LDCRating.Status == LDCRatingStatus.New)
            {
                checkedRatingShortForm = _RoadDataManager.CurrentSegment.LDCRating.SurfaceRating;
            }

            UpdateSurfaceTypeComboSelection();

            _NumberOfLanesTextBox.Text = _RoadDataManager.CurrentSegment.Lanes.ToString();
            _SaveButtonPavementText = "Save Rating";

            // New status means the segment already has a rating, so the save button becomes
            // "Update Rating".
            if (_RoadDataManager.CurrentSegment.LDCRating.Status == LDCRatingStatus.New)
            {
                _RoadDataManager.CurrentSegment.LDCRating.SurfaceRating = checkedRatingShortForm;
                // The control refreshes run inside the HushHelper scope, which is disposed when
                // the using block ends.
                using (new HushHelper(this))
                {
                    _SaveButtonPavementText = "Update Rating";

                    // Only a treatment with an ID greater than 0 counts as set; a null treatment
                    // or an ID of 0 or less unchecks the treatment box.
                    if (_RoadDataManager.CurrentSegment.LDCRating.Treatment != null &&
                        _RoadDataManager.CurrentSegment.LDCRating.Treatment.ID > 0)
                    {
                        _TreatmentCheckBox.Checked = true;
                        var treatment = _RoadDataManager.CurrentSegment.LDCRating.Treatment;
                        _TreatmentComboBox.SelectedItem = treatment;
                    }
                    else
                    {
                        _TreatmentCheckBox.Checked = false;
                    }

                    PASERUpdateRatingCheckState();
                    PASERUpdateBaseRatingControl();
                    PASERUpdateDrainRatingControl();
                    PASERUpdateRideRatingControl();

                    IBRUpdateWidthControl();
                    IBRUpdateDrainageControl();
                    IBRUpdateStructureControl();
                    IBRUpdateRatingLabel();
                    PaserQRUpdatePreviousRatingLabel();
                }

                // A rating that is already entered has no previous IBR values shown.
                _IBRPreviousStructureConditionLabel.Text = "";
                _IBRPreviousWidthConditionLabel.Text = "";
                _IBRPreviousDrainageConditionLabel.Text = "";
            }
            else
            {
                // When the previous segment's surface type matches the current one, the form's
                // last checked values are copied into this segment's rating as a prefill. With a
                // different surface type, the segment keeps its own values.
                if (_RoadDataManager.PrevSubType.SurfaceType == _RoadDataManager.CurrentSegment.SurfaceSubtype.SurfaceType)
                {
                    _RoadDataManager.CurrentSegment.LDCRating.SurfaceRating = _CheckedSurfaceRating;
                    _RoadDataManager.CurrentSegment.LDCRating.BaseRating = _CheckedBaseRating;
                    _RoadDataManager.CurrentSegment.LDCRating.DrainRating = _CheckedDrainRating;
                    _RoadDataManager.CurrentSegment.LDCRating.RideRating = _CheckedRideRating;
                    _RoadDataManager.CurrentSegment.LDCRating.WidthRating = _IBRCheckedWidthRating;
                    _RoadDataManager.CurrentSegment.LDCRating.DrainageRating = _IBRCheckedDrainageRating;
                    // A nonzero prepopulated structure value overrides the carried-forward
                    // structure rating. For example, a prepopulated Fair sets StructureRating to
                    // Fair whatever was last checked.
                    _RoadDataManager.CurrentSegment.LDCRating.StructureRating = _RoadDataManager.CurrentPrepopulatedIBRStructure == 0 ? _IBRCheckedStructureRating : _RoadDataManager.CurrentPrepopulatedIBRStructure;
                }

                // The controls are refreshed after the prefill so that they show the values just
                // copied. Because the status is not New, both the IBR total label and the PaserQR
                // label come out empty here.
                PASERUpdateRatingCheckState();
                PASERUpdateBaseRatingControl();
                PASERUpdateDrainRatingControl();
                PASERUpdateRideRatingControl();

                IBRUpdateDrainageControl();
                IBRUpdateStructureControl();
                IBRUpdateWidthControl();
                IBRUpdateRatingLabel();
                PaserQRUpdatePreviousRatingLabel();

                // The previous-value labels come from the segment's LatestIBR; a None value gives
                // an empty label instead of text.
                var oldIBR = _RoadDataManager.CurrentSegment.LatestIBR;
                _IBRPreviousDrainageConditionLabel.Text = oldIBR.DrainageRating == IBRRatings.None ? "" : PREVIOUS_RATING + oldIBR.DrainageRating.ToString();
                _IBRPreviousWidthConditionLabel.Text = oldIBR.WidthRating == IBRRatings.None ? "" : PREVIOUS_RATING + oldIBR.WidthRating.ToString();

                // When a structure value is prepopulated, the label shows PRESET_RATING and that
                // value, for example PRESET_RATING + "Fair", instead of the previous IBR structure
                // rating.
                if (_RoadDataManager.CurrentPrepopulatedIBRStructure == 0)
                {
                    _IBRPreviousStructureConditionLabel.Text = oldIBR.StructureRating == IBRRatings.None ? "" : PREVIOUS_RATING + oldIBR.StructureRating.ToString();
                }
                else
                {
                    _IBRPreviousStructureConditionLabel.Text = PRESET_RATING + _RoadDataManager.CurrentPrepopulatedIBRStructure.ToString();
                }
            }

            // Both branches set _SaveButtonPavementText first; the text is applied to the button
            // here once.
            _SaveButton.Text = _SaveButtonPavementText;

            // The surface rating is recorded after any prefill or write-back, so _PreviousRating
            // matches what the controls now show.
            _PreviousRating = _RoadDataManager.CurrentSegment.LDCRating.SurfaceRating;

            // The lanes text and surface combo are bound to the segment, so later edits in these
            // controls flow back into it.
            _NumberOfLanesTextBox.DataBindings.Add("Text", _RoadDataManager.CurrentSegment, "Lanes");
            _SurfaceTypeComboBox.DataBindings.Add("SelectedItem", _RoadDataManager.CurrentSegment, "SurfaceSubtype");
            // The comments text is assigned before the binding is added, so the box shows the memo
            // right away.
            _CommentsTextBox.Text = _RoadDataManager.CurrentSegment.LDCRating.Memo;
            _CommentsTextBox.DataBindings.Add("Text", _RoadDataManager.CurrentSegment.LDCRating, "Memo");
        }
        #endregion
    }
}
