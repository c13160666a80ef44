/*
 * Collects sign inspections while the user drives. After collection starts, a one-second timer
 * reads the GPS referenced point and queries the database for supports just behind and ahead on
 * the same PR within a buffer distance, queuing each one as a row in the support grid. Selecting a
 * support, by click, map selection, arrow shortcut or auto-advance, fills the sign grid with four
 * rows per sign showing its image, shortcut number and rating. Ctrl shortcuts forwarded by the
 * SignDataManager, and the buttons, toggle ratings and side of street, open a full rating dialog
 * and submit conditions to an inspection. The grids share state through hidden columns, and
 * HushHelper scopes mute the form's own selection handlers while code moves the selection.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms;
using DALRINOR.MapComponent;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using VELVATEC.Roadsoft.Shared;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL;
using C1.Win.C1FlexGrid;
using static DALRINOR.Common.DB.PCL.CommandExtensions;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    internal partial class InspectionOnTheMoveForm : RSLDCBaseDockableForm
    {
        #region Fields
        
        /// <summary>
        /// Each sign takes four consecutive sign-grid rows in this order: MUTCD, description, image
        /// with key number, rating. Selection, highlighting, borders and shortcut math all depend
        /// on this count; for example, with header row 0, sign 2 occupies rows 5 to 8.
        /// </summary>
        private const int NUMBER_ROWS_PER_SIGN = 4;
        /// <summary>
        /// Sign grid columns: the sign text or image, the shortcut key number, and a hidden column
        /// holding a row tag plus the sign ID.
        /// </summary>
        private const int SIGN_COL = 0;
        private const int SHORTCUTKEY_COL = 1;
        private const int ROWDATA_COL = 2;
        /// <summary>
        /// Support grid columns; the four from SUPPORTID_COL onward are hidden and carry the
        /// support ID, the direction as an int, a combined lookup key and the inspection ID.
        /// </summary>
        private const int SIDEST_COL = 0;
        private const int MP_COL = 1;
        private const int ROADNAME_COL = 2;
        private const int SUPPORTID_COL = 3;
        private const int DIRECTION_COL = 4;
        /// <summary>
        /// Holds "supportID|direction", so FindRow can tell whether a support is already queued for
        /// that direction; the same support can appear once per direction.
        /// </summary>
        private const int COMBINED_COL = 5;
        private const int INSPECTIONID_COL = 6;
        /// <summary>
        /// Every row tag is exactly five characters, so Substring(5) on the hidden column leaves
        /// only the sign ID; for example, "RATIN42" gives "42".
        /// </summary>
        private const string MUTCD_ROW_USER_DATA = "MUTCD";
        private const string DESCRIPTION_ROW_USER_DATA = "DESCR";
        private const string IMAGE_ROW_USER_DATA = "IMAGE";
        private const string RATING_ROW_USER_DATA = "RATIN";
        /// <summary>
        /// Red marks text for signs and supports without a rating; black marks rated ones. Both are
        /// used for row styles and for the grid highlight fore color.
        /// </summary>
        private Color COLOR_NOT_RATED = Color.Red;
        private Color COLOR_RATED = Color.Black;
        /// <summary>
        /// These match RSSideSupport.ToString() text written into the side column, which
        /// ToggleSideOfStreet reads back and compares.
        /// </summary>
        private const string SIDE_LEFT = "Left";
        private const string SIDE_RIGHT = "Right";
        private const string SIDE_CENTER = "Center";
        private const string RATING_SATISFACTORY = "Satisfactory";
        /// <summary>
        /// Written into rating rows by RemoveInspection; SubmitInspections maps this text to
        /// Condition.Unrated.
        /// </summary>
        private const string RATING_NOTRATED = "NotRated";
        
        /// <summary>
        /// Supplies the current support and sign, the selection and shortcut events, the LDC
        /// settings, the GPS helper and the database connection.
        /// </summary>
        private SignDataManager _SignDataManager;
        /// <summary>
        /// Draws a blue border around each four-row sign block during owner draw; PopulateSignList
        /// resizes it and sets the blocks.
        /// </summary>
        private FlexGridBorderPainter _BorderPaint;
        //This is the direction that the supports in the list are relative to and should be the same for all supports
        private DirectionOfTravel _DirectionOfTravel;
        //This is the direction that the map is pointed in and should be used to queue supports
        private DirectionOfTravel _CurrentDirectionOfTravel;
        /// <summary>
        /// PR number, milepoint and direction last handled by GrabCloseSupports; the timer skips
        /// the query while all three are unchanged.
        /// </summary>
        private int _CurrentPRNo = 0;
        private decimal _CurrentMilepoint = 0;
        /// <summary>
        /// Distance ahead to search for supports, in miles, because milepoints are compared against
        /// it directly.
        /// </summary>
        private decimal _BufferDistance = 0;
        #endregion

        #region Constructors

        /// <summary>
        /// Builds the designer controls, keeps the manager and sets up the border painter. Manager
        /// events are not hooked here; that happens in Load.
        /// </summary>
        public InspectionOnTheMoveForm(SignDataManager dataManager) : base()
        {
            InitializeComponent();
            _ConfirmSpecsButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;
            _SignDataManager = dataManager;
            Pen pen = new Pen(Color.Blue, 3);
            _BorderPaint = new FlexGridBorderPainter(_SignListFlexGrid, pen);
            // A stored buffer of zero or less falls back to 200 feet.
            int buffDistance = _SignDataManager.LDCManager.Settings.Retro.BufferDistance > 0 ? _SignDataManager.LDCManager.Settings.Retro.BufferDistance : 200; 
            // Converts feet to miles; for example, 200 / 5280 ≈ 0.0379 miles.
            _BufferDistance = (decimal)buffDistance / 5280;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set to true only by the Start Collection button. Every event handler and the timer
        /// return early while it is false.
        /// </summary>
        public bool IsCollecting { get; private set; }

        #endregion

        #region Methods

        #region Events
        
        /// <summary>
        /// Raised when the user picks a support row that is not the manager's current support, so
        /// listeners can change the current support.
        /// </summary>
        public event UpdateSupportEventHandler SupportSelectionChanged;

        private void OnSupportSelectionChanged(SupportDetails supportDetails)
        {
            UpdateSupportEventArgs args = new UpdateSupportEventArgs(supportDetails);

            // The event is raised only when something is subscribed to SupportSelectionChanged.
            if (SupportSelectionChanged != null)
            {
                SupportSelectionChanged(args);
            }
        }
        #endregion
                
        /// <summary>
        /// Starts collection: it swaps the setup panel for the data panel, switches the map legend
        /// to inspection status and enables the GPS timer. If the manager already reports an active
        /// sign collection, it only shows a message.
        /// </summary>
        private void _ConfirmSpecsButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag lives on the shared LDC manager, so a second collection form refuses to
                // start while this one is running.
                if (_SignDataManager.LDCManager.IsSignCollecting)
                {
                    string title = "Unable to collect data.";
                    string msg = "Unable to collect multiple types of Sign Inspections at one time.\r\n\r\nRestart the LDC to collect Sign Inspections.";
                    MessageBox.Show(this, msg, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    _JFLSpecsPanel.Visible = false;
                    _DataTableLayoutPanel.Visible = true;
                    // Turns off the retro legend and renders shapes by inspection status, so
                    // queued, started and completed supports are visible on the map.
                    _SignDataManager.LDCManager.Settings.RetroLegend = false;
                    _SignDataManager.LDCManager.Settings.SignLegend = "InspStatus";
                    _SignDataManager.SetRenderer("InspStatus");
                    _SignDataManager.LDCManager.IsSignCollecting = true;
                    this.IsCollecting = true;
                    // The timer's interval is 1000 ms; from now on each tick can queue nearby
                    // supports.
                    _Timer.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Empties both grids down to their header row. The hush keeps the selection changes caused
        /// by row removal from repopulating the sign grid.
        /// </summary>
        private void clearSupportListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                using (HushHelper hush = new HushHelper(this))
                {
                    // Redraw is turned off around each row-count change, so the grid repaints once
                    // instead of per removed row.
                    _SignListFlexGrid.Redraw = false;
                    _SignListFlexGrid.Rows.Count = 1;
                    _SignListFlexGrid.Redraw = true;
                    _SupportListFlexGrid.Redraw = false;
                    _SupportListFlexGrid.Rows.Count = 1;
                    _SupportListFlexGrid.Redraw = true;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void LDCManager_GPSPositionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hooks the manager events, which Dispose unhooks, then builds the grid columns and named
        /// styles. The styles must exist before any row is added, because AddRowSign and
        /// AddRowSupport look them up by name.
        /// </summary>
        private void InspectionOnTheMoveForm_Load(object sender, EventArgs e)
        {
            try
            {
                _SignDataManager.SignSelectionChanged +=
                    _SignDataManager_SignSelectionChanged;
                _SignDataManager.SupportSelectionChanged +=
                    _SignDataManager_SupportSelectionChanged;
                _SignDataManager.RetroShortcutEvent +=
                    _SignDataManager_RetroShortcutEvent;
                _SignDataManager.NewSignAdded += 
                    _SignDataManager_NewSignAdded;
                FormatSignListFlexGrid();
                FormatSupportListFlexGrid();
                // Set tooltips
                _ToolTip.SetToolTip(_ToggleFacingButton, "Shortcut Key: Ctrl F");
                _ToolTip.SetToolTip(_ToggleRatingButton, "Shortcut Key: Ctrl R");
                _ToolTip.SetToolTip(_ToggleSideOfStreetButton, "Shortcut Key: Ctrl S");
                _ToolTip.SetToolTip(_SubmitRatingsButton, "Shortcut Key: Ctrl Space");
                _ToolTip.SetToolTip(_OpenFullRatingButton, "Shortcut Key: Ctrl O");
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _OpenFullRatingButton_Click(object sender, EventArgs e)
        {
            try
            {
               OpenFullRating();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Asks for a buffer distance in feet and stores it in the Retro settings. Cancel leaves
        /// the setting alone.
        /// </summary>
        private void setBufferDistanceForQueuingSupportsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string oldDistanceStr = _SignDataManager.LDCManager.Settings.Retro.BufferDistance.ToString();
                string title = "Enter Buffer Distance";
                string msg = "Enter the buffer distance (in feet) that you want the GPS to use when queuing supports:";
                string newDistanceStr = string.Empty;

                // InputBox_Validating only lets an integer from 0 to 1000 through, so int.Parse
                // below receives a validated string.
                if (InputBoxForm.Show(title, msg, oldDistanceStr, new InputBoxValidatingHandler(InputBox_Validating),
                    out newDistanceStr) == DialogResult.Cancel)
                {
                    return;
                }

                int newDistance = int.Parse(newDistanceStr);
                _SignDataManager.LDCManager.Settings.Retro.BufferDistance = newDistance;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Rebuilds the sign grid when the manager reports a sign added to the current support. It
        /// is skipped when not collecting, when hushed, or when there is no current sign.
        /// </summary>
        private void _SignDataManager_NewSignAdded(object sender, EventArgs e)
        {
            try
            {
                if (!this.IsCollecting)
                {
                    return;
                }
                if (HushHelper.IsKeyHushed(this))
                {
                    return;
                }
                if (_SignDataManager.CurrentSign == null)
                {
                    return;
                }
                PopulateSignList();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Handles Ctrl shortcuts forwarded by the manager: O, Space, S and R mirror the buttons,
        /// Up and Down move through the support list, and digits 1 to 9 pick a sign block. Keys
        /// pressed without Ctrl are ignored.
        /// </summary>
        private void _SignDataManager_RetroShortcutEvent(object sender, ShortCutKeyEventArgs e)
        {
            if (!this.IsCollecting) { return; }
            try
            {
                if (e.Control)
                {
                    int newSignNumber = 0;
                    switch (e.KeyCode)
                    {
                        case Keys.O:
                            OpenFullRating();
                            break;
                        case Keys.Space:
                            SubmitInspections();
                            break;
                        case Keys.S:
                            ToggleSideOfStreet();
                            break;
                        case Keys.R:
                            ToggleRating();
                            break;
                        case Keys.Up:
                            MoveToSupport(true);
                            break;
                        case Keys.Down:
                            MoveToSupport(false);
                            break;
                        case Keys.D1:
                            newSignNumber = 1;
                            break;
                        case Keys.D2:
                            newSignNumber = 2;
                            break;
                        case Keys.D3:
                            newSignNumber = 3;
                            break;
                        case Keys.D4:
                            newSignNumber = 4;
                            break;
                        case Keys.D5:
                            newSignNumber = 5;
                            break;
                        case Keys.D6:
                            newSignNumber = 6;
                            break;
                        case Keys.D7:
                            newSignNumber = 7;
                            break;
                        case Keys.D8:
                            newSignNumber = 8;
                            break;
                        case Keys.D9:
                            newSignNumber = 9;
                            break;
                        case Keys.F:
                            break;
                    }
                    // Only a digit key sets a number; for example, Ctrl+3 calls
                    // SelectSignUsingShortcut(3), which selects rows 9 to 12.
                    if (newSignNumber > 0)
                    {
                        SelectSignUsingShortcut(newSignNumber);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// A support chosen outside this grid, such as on the map, is added to or reselected in the
        /// support list as a manual selection, and then its signs are loaded.
        /// </summary>
        private void _SignDataManager_SupportSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (!this.IsCollecting)
                {
                    return;
                }
                if (HushHelper.IsKeyHushed(this))
                {
                    return;
                }
                // The manager can also be hushed, which suppresses this handler during its own
                // selection changes.
                if (HushHelper.IsKeyHushed(_SignDataManager))
                {
                    return;
                }
                if (_SignDataManager.CurrentSupport == null)
                {
                    return;
                }
                // The manual overload uses DirectionOfTravel.Unknown, so a map-selected support
                // gets its own combined key, separate from rows queued by GPS with a known
                // direction.
                AddRowSupport(_SignDataManager.CurrentSupport, true);
                PopulateSignList();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Keeps the sign grid selection on the manager's current sign when that changes elsewhere,
        /// and colors the highlight by the current support's inspection status.
        /// </summary>
        private void _SignDataManager_SignSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                if (!this.IsCollecting)
                {
                    return;
                }
                if (HushHelper.IsKeyHushed(this))
                {
                    return;
                }
                if (_SignDataManager.CurrentSign == null)
                {
                    return;
                }
                HighlightSelectedSignCells();
                // Highlight color follows the support's status, not the individual sign's rating:
                // black when Complete, red otherwise.
                if (_SignDataManager.CurrentSupport.InspectionStatus == SignStatus.Complete)
                {
                    _SignListFlexGrid.Styles.Highlight.ForeColor = COLOR_RATED; 
                }
                else
                {
                    _SignListFlexGrid.Styles.Highlight.ForeColor = COLOR_NOT_RATED;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Draws each cell normally and then lets the painter add the block borders. With only the
        /// header row there is nothing to paint.
        /// </summary>
        private void _SignListFlexGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            try
            {
                if (_SignListFlexGrid.Rows.Count < 2)
                {   //There's no data
                    return;
                }
                e.DrawCell();
                _BorderPaint.DrawBorders(e);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        
        /// <summary>
        /// Maps a click on any of a sign's four rows to that sign and makes it current, or just
        /// re-highlights its block when it is already current.
        /// </summary>
        private void _SignListFlexGrid_SelChange(object sender, EventArgs e)
        {
            try
            {
                if (HushHelper.IsKeyHushed(this)) { return; }
                if (_SignListFlexGrid.Rows.Count < 2)
                {   //There's no data
                    return;
                }
                if (_SignDataManager.CurrentSign == null)
                {   //We don't have an active inspection because
                    //the GPS hasn't queued anything
                    return;
                }
                int rowIndex = _SignListFlexGrid.Row;
                //Get the row data which should be MUTCD data so that we can compare it to the current sign
                //Sometimes the selection is different from what we expect. We know the data in the 
                //first row is MUTCD data so we use that. It's ok. A sign will only ever have one MUTCD
                string rowData = _SignListFlexGrid[rowIndex, ROWDATA_COL].ToString().Substring(5);
                int MUTCDSignID;
                // If parsing fails, MUTCDSignID stays 0.
                int.TryParse(rowData, out MUTCDSignID);
                // Searches from row 1 in the hidden column with a case-sensitive full match and
                // wrap, so "MUTCD4" cannot match "MUTCD42". The result is -1 when the row is not
                // found.
                int MUTCDRowIndex = _SignListFlexGrid.FindRow(MUTCD_ROW_USER_DATA + MUTCDSignID.ToString(), 1, ROWDATA_COL, true, true, true);
                if (MUTCDRowIndex > -1)
                {   //We found the row that contains the MUTCD sign ID
                    if (_SignDataManager.CurrentSign.ID != MUTCDSignID)
                    {   //The sign that user selected is not the one we have stored as the current sign
                        SelectNewCurrentSign(MUTCDRowIndex);
                    }
                    else
                    {   //The user selected the same sign as the current sign
                        HighlightSelectedSignCells();
                    }
                }
                // Colors the highlight from the current support's status after the selection is
                // settled.
                if (_SignDataManager.CurrentSupport.InspectionStatus == SignStatus.Complete)
                {
                    _SignListFlexGrid.Styles.Highlight.ForeColor = COLOR_RATED; 
                }
                else
                {
                    _SignListFlexGrid.Styles.Highlight.ForeColor = COLOR_NOT_RATED;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SubmitRatingsButton_Click(object sender, EventArgs e)
        {
            try
            {
                SubmitInspections();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Reacts to support row selection, whether from a click, MoveToSupport, AddRowSupport or
        /// auto-advance after a submit. It reads the hidden support ID and direction, then either
        /// switches supports, reloads signs for a direction change, or just restyles the row.
        /// </summary>
        private void _SupportListFlexGrid_SelChange(object sender, EventArgs e)
        {
            try
            {
                if (HushHelper.IsKeyHushed(this)) { return; }
                if (_SupportListFlexGrid.Rows.Count < 2)
                {   //There's no data
                    return;
                }
                // The previous direction is kept before overwriting, so a same-support reselection
                // in a different direction can be detected.
                DirectionOfTravel oldDirection = _DirectionOfTravel;
                int rowIndex = _SupportListFlexGrid.Row;
                int supportID;
                int.TryParse(_SupportListFlexGrid[rowIndex, SUPPORTID_COL].ToString(), out supportID);
                int direction;
                int.TryParse(_SupportListFlexGrid[rowIndex, DIRECTION_COL].ToString(), out direction);
                // The hidden direction column stores the enum as an int, and it is cast back here.
                _DirectionOfTravel = (DirectionOfTravel)direction;
                if ((_SignDataManager.CurrentSupport == null) || (supportID != _SignDataManager.CurrentSupport.ID))
                {   //We are getting the SelChange event from something other than a user selection
                    using (HushHelper hush = new HushHelper(this))
                    {   //Don't let the supports selection changing kill the signs grid or the smoothness of the app
                        // The event goes out first, so subscribers can update the manager's
                        // CurrentSupport before PopulateSignList reads its signs. The hush keeps
                        // the resulting sign-grid selection changes from re-entering.
                        SupportDetails details = new SupportDetails(supportID);
                        OnSupportSelectionChanged(details);
                        PopulateSignList();
                    }
                }
                else if ((_SignDataManager.CurrentSupport != null) && (supportID == _SignDataManager.CurrentSupport.ID) &&
                    (oldDirection != _DirectionOfTravel))
                {   //The user is selecting the same support but asking for the opposite direction
                    using (HushHelper hush = new HushHelper(this))
                    {
                        PopulateSignList();
                    }
                }
                // Restyles the selected row and the highlight color from the current support's
                // status.
                if (_SignDataManager.CurrentSupport.InspectionStatus == SignStatus.Complete)
                {
                    _SupportListFlexGrid.Rows[rowIndex].Style = _SupportListFlexGrid.Styles["ConditionRated"];
                    _SupportListFlexGrid.Styles.Highlight.ForeColor = COLOR_RATED; 
                }
                else
                {
                    _SupportListFlexGrid.Rows[rowIndex].Style = _SupportListFlexGrid.Styles["ConditionNotRated"];
                    _SupportListFlexGrid.Styles.Highlight.ForeColor = COLOR_NOT_RATED;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Once a second while collecting, looks for supports near the GPS position. It only
        /// queries when the PR number, milepoint or direction has changed since the last lookup.
        /// </summary>
        private void _Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!this.IsCollecting)
                {
                    return;
                }
                if (_SignDataManager.LDCManager.GPSHelper == null)
                {
                    return;
                }
                // Reads the PR and milepoint of the current referenced point.
                int rtePRNo = _SignDataManager.LDCManager.GPSHelper.CurrentReferencedPoint.PR.PRNo;
                decimal rteMP = _SignDataManager.LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint;
                DirectionOfTravel rteDirection = _SignDataManager.LDCManager.GPSHelper.CurrentDirectionOfTravel;
                if ((rtePRNo == _CurrentPRNo) && (rteMP == _CurrentMilepoint) && (rteDirection == _CurrentDirectionOfTravel))
                {   //We've already grabbed the support for this GPS point.
                    //Take an early exit and do not collect $200 or pass go
                    return;
                }
                // GrabCloseSupports records this position, so the next tick at the same point
                // exits early.
                GrabCloseSupports();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _ToggleFacingButton_Click(object sender, EventArgs e)
        {
           
        }

        private void _ToggleRatingButton_Click(object sender, EventArgs e)
        {
            try
            {
                ToggleRating();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _ToggleSideOfStreetButton_Click(object sender, EventArgs e)
        {
            try
            {
                ToggleSideOfStreet();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        
        #region Grid functions

        /// <summary>
        /// Add the row information for the MUTCD SignDetails object to the flexgrid
        /// </summary>
        /// <param name="sign"></param>
        /// <param name="signNumber"></param>
        private void AddRowSign(SignDetails sign, int signNumber, int inspectionID)
        {
            // New rows go after the existing ones; with only the header present, the first row of
            // the block is 1.
            int newRowIndex = 0;
            if (_SignListFlexGrid.Rows.Count >= 1)
            {
                newRowIndex = _SignListFlexGrid.Rows.Count;
            }
            CellRange cellRange;
            bool isRated = false;
            SignCondition signCondition = null;
            // An inspection ID of 0 means the support row has none, so no stored condition is
            // looked up and the sign uses the not-rated styles.
            if (inspectionID > 0)
            {
                signCondition = SignCondition.GetSignCondition(inspectionID, sign.SupportID, sign.ID, sign.MUTCDCode);
            }
            // Style roles: the 10-point style is for the rating row, the 7-point style for the
            // MUTCD and description rows, and the large key style for the image row's number.
            CellStyle tinyStyle = _SignListFlexGrid.Styles["NotRated10Font"];
            CellStyle keyStyle = _SignListFlexGrid.Styles["NotRated7Font"];
            CellStyle textStyle = _SignListFlexGrid.Styles["NotRatedKey"];
            if (signCondition != null)
            {
                // A stored condition of Unrated still counts as not rated, so the red styles are
                // kept.
                if (signCondition.Condition != Condition.Unrated)
                {
                    isRated = true;
                    tinyStyle = _SignListFlexGrid.Styles["Rated10Font"];
                    keyStyle = _SignListFlexGrid.Styles["Rated7Font"];
                    textStyle = _SignListFlexGrid.Styles["RatedKey"];
                }
            }
            // Row text is split on tabs into columns because ClipSeparators is "\t\n". The MUTCD
            // row is "code : description" in column 0, empty in column 1, and the tag plus sign ID
            // in the hidden column.
            string rowUserData = sign.MUTCDCode 
                            + " : " + sign.MUTCDDescription 
                            + "\t\t" + MUTCD_ROW_USER_DATA + sign.ID.ToString();
            _SignListFlexGrid.AddItem(rowUserData, newRowIndex);
            _SignListFlexGrid.Rows[newRowIndex].Style = keyStyle;
            newRowIndex++;
            rowUserData = sign.Description
                                + "\t\t" + DESCRIPTION_ROW_USER_DATA + sign.ID.ToString();
            _SignListFlexGrid.AddItem(rowUserData, newRowIndex);
            _SignListFlexGrid.Rows[newRowIndex].Style = keyStyle;
            newRowIndex++;
            // The image row leaves column 0 empty for the thumbnail and shows the sign's shortcut
            // number in the key column.
            rowUserData = "\t" + signNumber.ToString()
                + "\t" + IMAGE_ROW_USER_DATA + sign.ID.ToString();
            _SignListFlexGrid.AddItem(rowUserData, newRowIndex);
            // The 50-pixel height fits the 45-by-45 thumbnail set on the first cell of this row.
            _SignListFlexGrid.Rows[newRowIndex].Height = 50;
            _SignListFlexGrid.Rows[newRowIndex].Style = textStyle;
            cellRange = _SignListFlexGrid.GetCellRange(newRowIndex, 0, newRowIndex, 0);
            ImageConverter ic = new ImageConverter();
            // The sign's stored image is converted with ImageConverter and then shrunk to a
            // thumbnail for the cell.
            Image img = (Image)ic.ConvertFrom(sign.Image);
            cellRange.Image = img.GetThumbnailImage(45, 45, null, System.IntPtr.Zero);
            // An unrated sign still displays Satisfactory, in red styles, so submitting without
            // toggling saves Satisfactory for it.
            Condition condition = Condition.Satisfactory;
            if (isRated)
            {
                condition = signCondition.Condition;
            }
            newRowIndex++;
            // Column 0 of the rating row holds the condition enum name. ToggleRating and
            // SubmitInspections read this text back and switch on it.
            rowUserData = condition.ToString() + "\t\t" + RATING_ROW_USER_DATA + sign.ID.ToString();
            _SignListFlexGrid.AddItem(rowUserData, newRowIndex);
            _SignListFlexGrid.Rows[newRowIndex].Style = tinyStyle;
            // Only the first sign sets the highlight color, from its own rating.
            if (signNumber == 1)
            {   //Update the highlight color to let the user know if there is data or not
                if (isRated)
                {
                    _SignListFlexGrid.Styles.Highlight.ForeColor = COLOR_RATED;
                }
                else
                {
                    _SignListFlexGrid.Styles.Highlight.ForeColor = COLOR_NOT_RATED;
                }
            }
        }

        /// <summary>
        /// Used for map selections, where no travel direction is known.
        /// </summary>
        private int AddRowSupport(Support support, bool isManuallySelected)
        {
            return AddRowSupport(support, DirectionOfTravel.Unknown, isManuallySelected);
        }

        /// <summary>
        /// Adds the support to the queue grid if it is not already listed for this direction, or
        /// reselects it when chosen manually. It returns the support ID when a NotStarted support
        /// was newly added, and 0 otherwise, so GrabCloseSupports can mark exactly those supports
        /// as Started.
        /// </summary>
        private int AddRowSupport(Support support, DirectionOfTravel direction, bool isManuallySelected)
        {
            int newSupportRecordCreated = 0; //Not zero if the support had no inspection yet
            // A result of -1 (not found) or 0 (header) both mean the support must be added.
            int newRowIndex = _SupportListFlexGrid.FindRow(support.ID.ToString() + "|" + ((int)direction).ToString(), 1, COMBINED_COL, false, true, true);
            RSSideSupport roadwaySide = RSSideSupport.Center;
            RSSideSupport rsSide = support.RSside;
            // Stored side is taken relative to increasing travel. Decreasing travel swaps Left and
            // Right; for example, a Left support seen while decreasing is shown as Right. Center
            // and Unknown direction keep the stored side.
            switch (rsSide)
            {
                case RSSideSupport.Left:
                    if ((direction == DirectionOfTravel.Increasing) || (direction == DirectionOfTravel.Unknown))
                    {
                        roadwaySide = RSSideSupport.Left;
                    }
                    else if (direction == DirectionOfTravel.Decreasing)
                    {
                        roadwaySide = RSSideSupport.Right;
                    }
                    break;
                case RSSideSupport.Center:
                    roadwaySide = RSSideSupport.Center;
                    break;
                case RSSideSupport.Right:
                    if ((direction == DirectionOfTravel.Increasing) || (direction == DirectionOfTravel.Unknown))
                    {
                        roadwaySide = RSSideSupport.Right;
                    }
                    else if (direction == DirectionOfTravel.Decreasing)
                    {
                        roadwaySide = RSSideSupport.Left;
                    }
                    break;
                default:
                    break;
            }
            if (newRowIndex < 1)
            {   //We didn't find the support in the flexgrid. Update it.
                int inspectionID = 0;
                // Only Complete supports are checked, and only a new last inspection's ID is kept.
                // The sign grid then shows the ratings saved in it.
                if (support.InspectionStatus == SignStatus.Complete)
                {   //This support has at least one inspection associated with it
                    Inspection inspection = Inspection.GetLastInspection(support.ID);
                    if ((inspection != null) && (inspection.IsNew))
                    {   //If this support has at least one inspection and it's new
                        //we need to update the flexgrid with its info. This could be
                        //incorrect if the user say modifies an older inspection. 
                        //I didn't consider modifying old inspections when writing 
                        //this code so I could be wrong. Need to look at this code
                        //in the future if we decide to make that type of change.
                        inspectionID = inspection.ID;
                    }
                }
                Trace.WriteLine("SupportID: " + support.ID + ", Status: " + support.InspectionStatus.ToString());
                #region AddItem
                // Adding a row fires a selection change, so the handlers are hushed while it
                // happens.
                using (HushHelper hush = new HushHelper(this))
                {   //AddItem wreaks havoc on the Sign Grid because it triggers a 
                    //selection change event so you have to hush the event handlers
                    _SupportListFlexGrid.AddItem(roadwaySide.ToString() + "	"
                        + support.Milepoint.ToString() + "	"
                        + support.PR.Name + "	"
                        + support.ID + "	"
                        + (int)direction + "	"
                        + support.ID + "|" + (int)direction + "	"
                        + inspectionID.ToString());
                #endregion
                }
                // AddItem without an index appends, so the new row is the last one.
                newRowIndex = _SupportListFlexGrid.Rows.Count - 1;
                // GPS-queued rows only take the selection when no support is current; manual picks
                // always do. This selection is not hushed, so the selection handler loads the
                // support.
                if (isManuallySelected || (_SignDataManager.CurrentSupport == null))
                {
                    _SupportListFlexGrid.Select(newRowIndex, 0, newRowIndex, 2);
                }
                // A NotStarted support is reported back so it can be flagged as Started; it still
                // gets the red style.
                if (support.InspectionStatus == SignStatus.NotStarted)
                {   //When the first sign is added, this fires
                    newSupportRecordCreated = support.ID;
                    _SupportListFlexGrid.Rows[newRowIndex].Style = _SupportListFlexGrid.Styles["ConditionNotRated"];
                }
                else if (support.InspectionStatus == SignStatus.Complete)
                {
                    _SupportListFlexGrid.Rows[newRowIndex].Style = _SupportListFlexGrid.Styles["ConditionRated"];
                }
                else if (support.InspectionStatus == SignStatus.Started)
                {
                    _SupportListFlexGrid.Rows[newRowIndex].Style = _SupportListFlexGrid.Styles["ConditionNotRated"];
                }
            }
            else
            {   //We found the support already in the flexgrid. We don't need to add it. 
                // A GPS rediscovery of a listed support changes nothing, while a manual pick
                // reselects it and recolors the highlight.
                if (isManuallySelected)
                {
                    _SupportListFlexGrid.Select(newRowIndex, 0, newRowIndex, 2);
                    if (support.InspectionStatus == SignStatus.Complete)
                    {
                        _SupportListFlexGrid.Styles.Highlight.ForeColor = COLOR_RATED;
                    }
                    else
                    {
                        _SupportListFlexGrid.Styles.Highlight.ForeColor = COLOR_NOT_RATED;
                    }
                }
            }
            return newSupportRecordCreated;
        }

        /// <summary>
        /// Sets up the sign grid: one fixed header row, three columns with the data column hidden,
        /// and six named rated and not-rated styles. Spill merging lets long MUTCD text in column 0
        /// run into the empty key column.
        /// </summary>
        private void FormatSignListFlexGrid()
        {
            _SignListFlexGrid.Redraw = false;
            // Tabs separate columns and newlines separate rows in AddItem text.
            _SignListFlexGrid.ClipSeparators = "\t\n";
            _SignListFlexGrid.Rows.Count = 1;
            _SignListFlexGrid.Cols.Count = 3;
            _SignListFlexGrid.Rows.Fixed = 1;
            _SignListFlexGrid.Cols.Fixed = 0;
            _SignListFlexGrid.ExtendLastCol = true;
            _SignListFlexGrid[0, SIGN_COL] = "Sign";
            _SignListFlexGrid[0, SHORTCUTKEY_COL] = "Key";
            _SignListFlexGrid.Cols[ROWDATA_COL].Visible = false;
            _SignListFlexGrid.Cols[SIGN_COL].Width = 50;
            _SignListFlexGrid.Cols[SHORTCUTKEY_COL].Width = 30;
            this._SignListFlexGrid.AllowMerging = AllowMergingEnum.Spill;
            CellStyle cellStyleTitle = _SignListFlexGrid.Styles.Add("Title");
            cellStyleTitle.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            cellStyleTitle.TextAlign = TextAlignEnum.CenterCenter;
            _SignListFlexGrid.Rows[0].Style = cellStyleTitle;
            // The large bold style for the image row's key number; the rated variant is smaller
            // and not red.
            CellStyle cellStyleNumber = _SignListFlexGrid.Styles.Add("NotRatedKey");
            cellStyleNumber.Font = new Font(FontFamily.GenericSansSerif, 25, FontStyle.Bold);
            cellStyleNumber.ForeColor = COLOR_NOT_RATED;
            cellStyleNumber.TextAlign = TextAlignEnum.CenterCenter;
            cellStyleNumber = _SignListFlexGrid.Styles.Add("RatedKey");
            cellStyleNumber.Font = new Font(FontFamily.GenericSansSerif, 21, FontStyle.Bold);
            cellStyleNumber.ForeColor = COLOR_RATED;
            cellStyleNumber.TextAlign = TextAlignEnum.CenterCenter;
            CellStyle cellStyle7Font = _SignListFlexGrid.Styles.Add("NotRated7Font");
            cellStyle7Font.Font = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Bold);
            cellStyle7Font.ForeColor = COLOR_NOT_RATED;
            cellStyle7Font.TextAlign = TextAlignEnum.LeftCenter;
            cellStyle7Font = _SignListFlexGrid.Styles.Add("Rated7Font");
            cellStyle7Font.Font = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Regular);
            cellStyle7Font.ForeColor = COLOR_RATED;
            cellStyle7Font.TextAlign = TextAlignEnum.LeftCenter;
            CellStyle cellStyle10Font = _SignListFlexGrid.Styles.Add("NotRated10Font");
            cellStyle10Font.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
            cellStyle10Font.ForeColor = COLOR_NOT_RATED;
            cellStyle10Font.TextAlign = TextAlignEnum.LeftCenter;
            cellStyle10Font = _SignListFlexGrid.Styles.Add("Rated10Font");
            cellStyle10Font.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular);
            cellStyle10Font.ForeColor = COLOR_RATED;
            cellStyle10Font.TextAlign = TextAlignEnum.LeftCenter;
            // Owner draw is what makes OwnerDrawCell fire, so the block borders get painted.
            _SignListFlexGrid.DrawMode = DrawModeEnum.OwnerDraw;
            _SignListFlexGrid.Redraw = true;
        }

        /// <summary>
        /// Sets up the support grid: one header row, seven columns with the last four hidden, and
        /// the two row styles used for rated and not-rated supports.
        /// </summary>
        private void FormatSupportListFlexGrid()
        {
            _SupportListFlexGrid.Redraw = false;
            _SupportListFlexGrid.ClipSeparators = "\t\n";
            _SupportListFlexGrid.Rows.Count = 1;
            _SupportListFlexGrid.Cols.Count = 7;
            _SupportListFlexGrid.Rows.Fixed = 1;
            _SupportListFlexGrid.Cols.Fixed = 0;
            _SupportListFlexGrid.ExtendLastCol = true;
            _SupportListFlexGrid[0, SIDEST_COL] = "SideSt";
            _SupportListFlexGrid[0, MP_COL] = "MP";
            _SupportListFlexGrid[0, ROADNAME_COL] = "Road Name";
            _SupportListFlexGrid.Cols[SUPPORTID_COL].Visible = false;
            _SupportListFlexGrid.Cols[DIRECTION_COL].Visible = false;
            _SupportListFlexGrid.Cols[COMBINED_COL].Visible = false;
            _SupportListFlexGrid.Cols[INSPECTIONID_COL].Visible = false;
            // Only the three visible columns get explicit widths; ExtendLastCol stretches the last
            // visible one.
            _SupportListFlexGrid.Cols[0].Width = 40;
            _SupportListFlexGrid.Cols[1].Width = 38;
            _SupportListFlexGrid.Cols[2].Width = 30;
            CellStyle cellStyleTitle = _SupportListFlexGrid.Styles.Add("Title");
            cellStyleTitle.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            cellStyleTitle.TextAlign = TextAlignEnum.CenterCenter;
            _SupportListFlexGrid.Rows[0].Style = cellStyleTitle;
            // The variable names are swapped relative to their styles: "ConditionNotRated" is bold
            // red and "ConditionRated" is regular black.
            CellStyle cellStyleComplete = _SupportListFlexGrid.Styles.Add("ConditionNotRated");
            cellStyleComplete.Font = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Bold);
            cellStyleComplete.ForeColor = COLOR_NOT_RATED;
            cellStyleComplete.TextAlign = TextAlignEnum.LeftCenter;
            CellStyle cellStyleStarted = _SupportListFlexGrid.Styles.Add("ConditionRated");
            cellStyleStarted.Font = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Regular);
            cellStyleStarted.ForeColor = COLOR_RATED;
            cellStyleStarted.TextAlign = TextAlignEnum.LeftCenter;
            _SupportListFlexGrid.Redraw = true;
        }

        /// <summary>
        /// This will return the inspectionID which would be saved in column index six
        /// </summary>
        /// <returns></returns>
        private int GetInspectionIDFromGrid()
        {
            // Reads the selected support row's hidden inspection ID; it is 0 when the cell does
            // not parse.
            int rowIndex = _SupportListFlexGrid.Row;
            int inspectionID;
            int.TryParse(_SupportListFlexGrid[rowIndex, INSPECTIONID_COL].ToString(), out inspectionID);
            return inspectionID;
        }

        #endregion

        /// <summary>
        /// Queues supports near the GPS point. For increasing travel it takes milepoints from 0.009
        /// mile behind to the buffer ahead, in ascending order; decreasing travel mirrors this, in
        /// descending order. For example, at MP 1.500 with a 0.0379 buffer, increasing travel
        /// covers 1.491 to 1.5379.
        /// </summary>
        private void GrabCloseSupports()
        {
            // The position is recorded before the direction check, so an Unknown direction is not
            // re-queried until the point changes.
            _CurrentPRNo = _SignDataManager.LDCManager.GPSHelper.CurrentReferencedPoint.PR.PRNo;
            _CurrentMilepoint = _SignDataManager.LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint;
            _CurrentDirectionOfTravel = _SignDataManager.LDCManager.GPSHelper.CurrentDirectionOfTravel;
            decimal beginMilepoint = _CurrentMilepoint;
            decimal endingMilepoint = _CurrentMilepoint;
            string sql = string.Empty;
            decimal buffAmount = _BufferDistance; ;
            if (_CurrentDirectionOfTravel == DirectionOfTravel.Increasing)
            {
                // 0.009 mile is about 47.5 feet, which keeps a support just passed in the window.
                beginMilepoint = _CurrentMilepoint - .009M;
                endingMilepoint = _CurrentMilepoint + buffAmount;
                sql = "SELECT s.ID FROM SIGN_Support s WHERE s.PRNo=@PRNo AND s.MP>=@BMP AND s.MP<=@EMP AND s.IsDeleted=0 ORDER BY s.MP";
            }
            else if (_CurrentDirectionOfTravel == DirectionOfTravel.Decreasing)
            {
                beginMilepoint = _CurrentMilepoint + .009M;
                endingMilepoint = _CurrentMilepoint - buffAmount;
                sql = "SELECT s.ID FROM SIGN_Support s WHERE s.PRNo=@PRNo AND s.MP<=@BMP AND s.MP>=@EMP AND s.IsDeleted=0 ORDER BY s.MP DESC";
            }
            else
            {
                Trace.WriteLine("Undefined");
                return;
            }
            // A single int column, filled by DataTable.Load from the reader.
            DataTable supportIDs = new DataTable();
            supportIDs.Columns.Add("ID", typeof(int));
            // The using block and the finally both close the connection, so it is released on
            // success and on failure.
            using (IDbConnection connection = _SignDataManager.LDCManager.ConnectionInfo.CreateConnection(true))
            {
                try
                {
                    connection.Open();
                    using (IDbCommand command = connection.CreateCommand())
                    {
                        command.CommandType = CommandType.Text;
                        command.CommandText = sql;
                        command.AddParameterWithValue("@PRNo", _CurrentPRNo);
                        command.AddParameterWithValue("@BMP", beginMilepoint);
                        command.AddParameterWithValue("@EMP", endingMilepoint);
                        using (IDataReader rdr = command.ExecuteReader())
                        {
                            supportIDs.Load(rdr);
                            rdr.Close();
                        }
                        command.Dispose();
                    }
                }
                catch (Exception ex)
                {   //This is the wrapper technique. Any exception thrown from ADO.NET is wrapped up in a generic 
                    //exception from the data tier to eliminated any dependency on ADO.NET
                    throw new SignOMException("Failed to grab close supports.", ex);
                }
                finally
                {
                    connection.Close();
                    connection.Dispose();
                }
            }
            // No supports in the window means nothing to add.
            if (supportIDs.Rows.Count == 0)
            {   //We don't have any supports near this point
                return;
            }
            string supportIDsUpdatedInDB = string.Empty;
            // Each ID becomes a Support added with the GPS direction as an automatic queue entry.
            // The IDs of newly added NotStarted supports are collected into a comma list such as
            // "12,15".
            foreach (DataRow row in supportIDs.Rows)
            {
                Support support = new Support((int)row["ID"]);
                int suppDBUpdated = AddRowSupport(support, _CurrentDirectionOfTravel, false);
                if (suppDBUpdated > 0)
                {
                    if (supportIDsUpdatedInDB.Length > 0)
                    {
                        supportIDsUpdatedInDB += ",";
                    }
                    supportIDsUpdatedInDB += suppDBUpdated.ToString();
                }
            }
            //Mark the newly queued supports as started
            if (supportIDsUpdatedInDB.Length > 0)
            {
                // One call flags all the newly queued supports as Started on the map shapes.
                _SignDataManager.UpdateShapeInspectionField(supportIDsUpdatedInDB, SignStatus.Started);
            }
        }

        /// <summary>
        /// Selects the current sign's full block, four rows across the sign and key columns, under
        /// a hush so the selection does not re-enter the grid's handler. For example, MUTCD row 5
        /// gives rows 5 to 8.
        /// </summary>
        private void HighlightSelectedSignCells()
        {
            int signID = _SignDataManager.CurrentSign.ID;
            int MUTCDRowIndex = _SignListFlexGrid.FindRow(MUTCD_ROW_USER_DATA + signID.ToString(), 1,
                ROWDATA_COL, true, true, true);
            if (MUTCDRowIndex > -1)
            {
                using (HushHelper hush = new HushHelper(this))
                {
                    _SignListFlexGrid.Select(MUTCDRowIndex, 0, MUTCDRowIndex + NUMBER_ROWS_PER_SIGN - 1, SHORTCUTKEY_COL);
                }
            }
        }

        /// <summary>
        /// Accepts only a trimmed integer from 0 to 1000. Each failed check sets Cancel and a
        /// message, then stops.
        /// </summary>
        private void InputBox_Validating(InputBoxValidatingArgs e)
        {
            if (e.Text.Trim().Length == 0)
            {   //Check for empty values
                e.Cancel = true;
                e.Message = "A value is required.";
                return;
            }
            string sampleSizeStr = e.Text.Trim();
            //Check that string is integer
            if (!sampleSizeStr.IsNumeric<int>())
            {   //Check for int value
                e.Cancel = true;
                e.Message = "Numeric values only!";
                return;
            }
            int sampleSize = int.Parse(sampleSizeStr);
            // A value of 0 passes here and is stored as 0.
            if (sampleSize < 0)
            {   //Check for positive ints
                e.Cancel = true;
                e.Message = "Positive values only!";
                return;
            }
            if (sampleSize > 1000)
            {   //Check for the maximum value
                e.Cancel = true;
                e.Message = "Values no greater than 1000!";
                return;
            }
        }
        
        /// <summary>
        /// Moves the support selection one row up or down, stopping at row 1 and at the last row.
        /// The selection is not hushed, so the support handler loads the newly selected support.
        /// </summary>
        private void MoveToSupport(bool UpArrowPressed)
        {
            if (_SupportListFlexGrid.Rows.Count < 2)
            {   //There's no data
                return;
            }
            int rowIndex = _SupportListFlexGrid.Row;
            if (UpArrowPressed)
            {
                if (rowIndex < 2)
                {
                    return;
                }
                else
                {
                    _SupportListFlexGrid.Select(rowIndex - 1, 0, rowIndex - 1, 2);
                }
            }
            else
            {
                if (rowIndex == _SupportListFlexGrid.Rows.Count - 1)
                {
                    return;
                }
                else
                {
                    _SupportListFlexGrid.Select(rowIndex + 1, 0, rowIndex + 1, 2);
                }
            }
        }
        
        /// <summary>
        /// Opens the full activity dialog for the current support's last inspection. If none exists
        /// yet, the grid ratings are submitted first, staying on this support, so the dialog has an
        /// inspection to group the data under. OK refreshes the sign grid.
        /// </summary>
        private void OpenFullRating()
        {
            if (_SignListFlexGrid.Rows.Count < 2)
            {   //There's no data
                return;
            }
            // The support's last inspection is looked up before the dialog opens.
            Inspection inspection = Inspection.GetLastInspection(_SignDataManager.CurrentSupport.ID);
            if (inspection == null)
            {   //The user is opening full inspection adn there isn't one currently in the DB
                //We need to create one so that we have the data grouped together
                //in a single inspection. Otherwise the full inspection form can't
                //figure out what's related.
                SubmitInspections(true);
                inspection = Inspection.GetLastInspection(_SignDataManager.CurrentSupport.ID);
            }
            // The ID is taken from the inspection found above, or from the one the submit just
            // created.
            int inspectionID = inspection.ID;
            using (ActivityForm form = new ActivityForm(ActivityFormLoad.InspecitonOnTheFly, _SignDataManager.CurrentSupport, inspectionID, _SignDataManager.LDCManager.Settings.WorkCrew))
            {
                form.ShowDialog(this);
                if (form.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    PopulateSignList();
                }
            }
        }
        
        /// <summary>
        /// Rebuilds the sign grid from the current support's signs, numbering them from 1. It then
        /// resets the border painter and draws one border per block before highlighting the current
        /// sign.
        /// </summary>
        private void PopulateSignList()
        {
            using (HushHelper hush = new HushHelper(this))
            {
                // The inspection ID is read from the selected support row, so each sign shows the
                // conditions stored for that inspection.
                int inspectionID = this.GetInspectionIDFromGrid();
                _SignListFlexGrid.Redraw = false;
                _SignListFlexGrid.Rows.Count = 1;
                int newSignCounter = 1;
                foreach (VELVATEC.Roadsoft.Sign.PCL.OM.Sign sign in _SignDataManager.CurrentSupport.Signs)
                {
                    SignDetails signDetails = new SignDetails(sign);
                    this.AddRowSign(signDetails, newSignCounter, inspectionID);
                    newSignCounter++;
                }
                // The painter is resized to the new grid dimensions before any block borders are
                // set.
                _BorderPaint.ResetGrid(_SignListFlexGrid.Rows.Count, _SignListFlexGrid.Cols.Count);
                int startRow = 1; //Start at the first selectable row
                int endRow = NUMBER_ROWS_PER_SIGN; //The num of rows per sign
                // The counter ends one past the sign count; for example, 3 signs give bordered
                // rows 1-4, 5-8 and 9-12 across columns 0 and 1.
                for (int i = 0; i < (newSignCounter - 1); i++)
                {   //Sign 1 is in the first block of rows
                    _BorderPaint.SetBorders(startRow, 0, endRow, 1);
                    startRow += NUMBER_ROWS_PER_SIGN;
                    endRow += NUMBER_ROWS_PER_SIGN;
                }
                _SignListFlexGrid.Redraw = true;
                HighlightSelectedSignCells();
            }
        }

        /// <summary>
        /// Resets the displayed inspection to unrated: it clears the selected support row's
        /// inspection ID, writes NotRated into every rating row and restores the red styles. It
        /// then marks the support NotStarted in memory and on the map shape, and refreshes the map
        /// and both grids.
        /// </summary>
        public void RemoveInspection(int supportID)
        {
            // INSPECTIONID_COL is the last of the seven columns, so this clears the stored
            // inspection ID of the selected row.
            _SupportListFlexGrid[_SupportListFlexGrid.Selection.r1, _SupportListFlexGrid.Cols.Count - 1] = 0;
            int counter;
            // The last row is always a rating row, and every fourth row before it is one too; for
            // example, 9 rows (2 signs) give rows 8 and 4.
            for (counter = _SignListFlexGrid.Rows.Count - 1; counter > 0; counter -= 4)
            {
                _SignListFlexGrid[counter, 0] = RATING_NOTRATED;
            }
            // Restyles each block from its MUTCD row down to its rating row.
            for (int i = 1; i < _SignListFlexGrid.Rows.Count; i = i + 4)
            {
                _SignListFlexGrid.Rows[i].Style = _SignListFlexGrid.Styles["NotRated7Font"];
                _SignListFlexGrid.Rows[i + 1].Style = _SignListFlexGrid.Styles["NotRated7Font"];
                _SignListFlexGrid.Rows[i + 2].Style = _SignListFlexGrid.Styles["NotRatedKey"];
                _SignListFlexGrid.Rows[i + 3].Style = _SignListFlexGrid.Styles["NotRated10Font"];
                _SignListFlexGrid.Styles.Highlight.ForeColor = COLOR_NOT_RATED;
            }
            // The header row has nothing in the support ID column, so the null check skips it.
            foreach (Row row in _SupportListFlexGrid.Rows)
            {
                if ((row[SUPPORTID_COL] != null) && (int.Parse(row[SUPPORTID_COL].ToSafeString()) == supportID))
                {
                    row.Style = _SupportListFlexGrid.Styles["ConditionNotRated"];
                    _SupportListFlexGrid.Styles.Highlight.ForeColor = COLOR_NOT_RATED;
                }
            }
            _SignDataManager.CurrentSupport.InspectionStatus = SignStatus.NotStarted;
            _SignDataManager.UpdateShapeInspectionField(supportID.ToSafeString(), SignStatus.NotStarted);
            _SignDataManager.LDCManager.MainMapViewer.Update();
            _SignListFlexGrid.Update();
            _SupportListFlexGrid.Update();
        }

        /// <summary>
        /// Converts a shortcut number to its block's first row: 4n − 3, so 1 gives row 1 and 3
        /// gives row 9. Nothing happens if the grid has fewer signs.
        /// </summary>
        private void SelectSignUsingShortcut(int signNumber)
        {   //Shortcuts are being used and the user isn't in the middle of dictating
            //a description
            if (!this.IsCollecting)
            {   //If the user isn't in the middle of collecting inspections and 
                //just typing in desc then let shortcut key do its thing
                return;
            }
            int rowIndex = (signNumber * NUMBER_ROWS_PER_SIGN) - NUMBER_ROWS_PER_SIGN + 1; //the 1 is to push it to
            //the first row we can select in the Signs Grid
            if (_SignListFlexGrid.Rows.Count > rowIndex)
            {   //We have at least one valid sign in the grid
                SelectNewCurrentSign(rowIndex);
            }
        }

        /// <summary>
        /// Makes the sign whose block starts at startRow the manager's current sign, unless it
        /// already is, and then highlights its block.
        /// </summary>
        private void SelectNewCurrentSign(int startRow)
        {
            int MUTCDSignID;
            int.TryParse(_SignListFlexGrid[startRow, ROWDATA_COL].ToString().Substring(5), out MUTCDSignID);
            if (_SignDataManager.CurrentSign.ID != MUTCDSignID)
            {
                using (HushHelper hush = new HushHelper(this))
                {   //We don't want the CurrentSignChanged event triggering the ShapeSelectedEvent in the
                    //MapFunctionsbecause we plan to call the MapFunctions.EditSelectedShape() directly
                    //when the DescriptionSelectedDialog closes.
                    SignDetails signDetails = new SignDetails(VELVATEC.Roadsoft.Sign.PCL.OM.Sign.GetSign(MUTCDSignID, _SignDataManager.CurrentSupport.ID));
                    // Setting CurrentSign inside the hush keeps the form's own handlers from
                    // reacting to this change.
                    _SignDataManager.CurrentSign = signDetails;
                    HighlightSelectedSignCells();
                }
            }
        }

        /// <summary>
        /// The default submit advances to the next support afterwards.
        /// </summary>
        private void SubmitInspections()
        {
            SubmitInspections(false);
        }

        /// <summary>
        /// Saves one condition per sign from the rating rows to an inspection, creating a
        /// Satisfactory inspection when the support row has none or clearing the existing sign
        /// conditions when it has one. It then restyles the rows, stores the inspection ID on the
        /// support row and, unless stayOnSupport is set, selects the next support.
        /// </summary>
        private void SubmitInspections(bool stayOnSupport)
        {   //Save all the retro items to the DB
            if (_SignListFlexGrid.Rows.Count < 2)
            {   //There's no data
                return;
            }
            bool isSupportRated = true;
            int inspectionID = this.GetInspectionIDFromGrid();
            if (inspectionID == 0)
            {   //We don't have an inspection in the grid update the table
                // The manager creates the inspection and returns its ID; 0 is checked below.
                inspectionID = _SignDataManager.AddNewSatisfactoryInspection(_SignDataManager.CurrentSupport.ID);
            }
            else
            {   //This brutal and could cause some unforeseen error conditions when 
                //system updates
                string sql = "DELETE FROM SIGN_SignCond WHERE InspectID=@InspectionID ";
                //run as a separate transaction
                VELVATEC.Common.DB.DALUtils.Inline.ExecuteNonQuery(VELVATEC.Roadsoft.Sign.PCL.OM.DAL.OMDAL.ConnectionProvider, true, sql, 
                    "@InspectionID", inspectionID);
            }
            if (inspectionID == 0)
            {   //If we somehow still don't have a valid inspection ID
                return;
            }
            for (int i = 1; i < _SignListFlexGrid.Rows.Count; i++)
            {
                string rowData = _SignListFlexGrid[i, ROWDATA_COL].ToString();
                // Only rating rows are processed, found by their five-character tag.
                if (rowData.Substring(0, 5) == RATING_ROW_USER_DATA)
                {
                    rowData = rowData.Substring(5);
                    int signID;
                    int.TryParse(rowData, out signID);
                    // Column 0 holds the condition name written by AddRowSign, ToggleRating or
                    // RemoveInspection.
                    string condition = _SignListFlexGrid[i, SIGN_COL].ToString();
                    Condition saveCondition = Condition.Satisfactory;
                    VELVATEC.Roadsoft.Sign.PCL.OM.Sign sign = VELVATEC.Roadsoft.Sign.PCL.OM.Sign.GetSign(signID, _SignDataManager.CurrentSupport.ID);
                    CellStyle txtStyle = _SignListFlexGrid.Styles["Rated10Font"];
                    CellStyle Num7Style = _SignListFlexGrid.Styles["Rated7Font"];
                    CellStyle numStyle = _SignListFlexGrid.Styles["RatedKey"];
                    // Text that matches no case keeps the Satisfactory default.
                    switch (condition)
                    {
                        case "Satisfactory":
                            saveCondition = Condition.Satisfactory;
                            break;
                        case "NotRated":
                            // NotRated on any sign saves Unrated, but only NotRated on the current
                            // sign keeps the support from being marked Complete.
                            if (signID == _SignDataManager.CurrentSign.ID)
                            {   //We are reverting the sign back to a blanked or empty inspection
                                //requiring the user to rate it again or automatically accepting
                                //default 'Satisfactory' rating by moving onto next support.
                                isSupportRated = false;
                            }
                            saveCondition = Condition.Unrated;
                            //Fix the cell styles back to their defaults
                            txtStyle = _SignListFlexGrid.Styles["NotRated10Font"];
                            Num7Style = _SignListFlexGrid.Styles["NotRated7Font"];
                            numStyle = _SignListFlexGrid.Styles["NotRatedKey"];
                            break;
                        case "SatisfactoryNote":
                            saveCondition = Condition.SatisfactoryNote;
                            break;
                        case "Replace":
                            saveCondition = Condition.Replace;
                            break;
                        case "Repair":
                            saveCondition = Condition.Repair;
                            break;
                        case "Missing":
                            saveCondition = Condition.Missing;
                            break;
                        case "Maintain":
                            saveCondition = Condition.Maintain;
                            break;
                        case "SystemChange":
                            saveCondition = Condition.SystemChange;
                            break;
                        case "Flag":
                            saveCondition = Condition.Flag;
                            break;
                        default:
                            break;
                    }
                    _SignDataManager.AddNewSignCondition(_SignDataManager.CurrentSupport.ID, signID, 
                        saveCondition, inspectionID, 0);
                    // The rating row is the last of its block, so rows i-3 to i cover the whole
                    // sign.
                    _SignListFlexGrid.Rows[i].Style = txtStyle;
                    _SignListFlexGrid.Rows[i - 1].Style = numStyle;
                    _SignListFlexGrid.Rows[i - 2].Style = Num7Style;
                    _SignListFlexGrid.Rows[i - 3].Style = Num7Style;
                }
            }
            // Complete status is written to the map shape only when the current sign is rated.
            if (isSupportRated)
            {   //The current sign is rated. Mark the support complete
                _SignListFlexGrid.Styles.Highlight.ForeColor = COLOR_RATED;
                _SignDataManager.UpdateShapeInspectionField(_SignDataManager.CurrentSupport.ID.ToSafeString(), SignStatus.Complete);
            }
            else
            {
                _SignListFlexGrid.Styles.Highlight.ForeColor = COLOR_NOT_RATED;
            }
            // The support row's hidden inspection ID is set in both branches, so the next submit
            // for this support reuses the same inspection.
            int rowNumber = _SupportListFlexGrid.Row;
            _SupportListFlexGrid.Rows[rowNumber].Style = _SupportListFlexGrid.Styles["ConditionRated"];
            _SupportListFlexGrid.Styles.Highlight.ForeColor = COLOR_RATED;
            _SupportListFlexGrid[rowNumber, INSPECTIONID_COL] = inspectionID.ToString();
            _SupportListFlexGrid.Focus();
            // The selection is not hushed, so the support handler loads the next support's signs.
            if ((!stayOnSupport) && ((rowNumber + 1) < _SupportListFlexGrid.Rows.Count))
            {   //Move to next support. We don't want too much automation at the moment. Make sure user didn't
                //request not to move to the next support and that the next support exists. Otherwise 
                //it'll hit an index exception because you can't click the next support when there isn't 
                //one.
                _SupportListFlexGrid.Select(rowNumber + 1, 0, rowNumber + 1, 2);
            }
        }
        
        /// <summary>
        /// Flips the current sign's rating text between Satisfactory and NotRated. Other
        /// conditions, such as those set in the full rating dialog, are left as they are, and
        /// nothing is saved until a submit.
        /// </summary>
        private void ToggleRating()
        {
            if (_SignListFlexGrid.Rows.Count < 2)
            {   //There's no data
                return;
            }
            int signID = _SignDataManager.CurrentSign.ID;
            // Finds the current sign's rating row by its tag and ID, with a full match.
            int RatingsRowIndex = _SignListFlexGrid.FindRow(RATING_ROW_USER_DATA + signID.ToString(), 1, ROWDATA_COL, true, true, true);
            if (RatingsRowIndex > -1)
            {   //Found the row containing the ratings
                string condition = _SignListFlexGrid[RatingsRowIndex, SIGN_COL].ToString();
                switch (condition)
                {
                    case "Satisfactory":
                        _SignListFlexGrid[RatingsRowIndex, SIGN_COL] = "NotRated";
                        break;
                    case "NotRated":
                        _SignListFlexGrid[RatingsRowIndex, SIGN_COL] = "Satisfactory";
                        break;
                }
            }
            _SupportListFlexGrid.Focus();
        }
        
        /// <summary>
        /// Cycles the displayed side of the selected support, Left to Center to Right to Left,
        /// works out the stored facing from the travel direction, and asks the manager to shift the
        /// support's map shape.
        /// </summary>
        private void ToggleSideOfStreet()
        {
            if (_SignListFlexGrid.Rows.Count < 2)
            {   //There's no data
                return;
            }
            RSSideSupport facing = RSSideSupport.Center;
            int supportID = _SignDataManager.CurrentSupport.ID;
            int rowIndex = _SupportListFlexGrid.Row;
            if (rowIndex > -1)
            {   //Found the selected support row
                using (HushHelper hush = new HushHelper(this))
                {   //We don't wan to hit this code because it would paint the shapes twice on swap
                    string side = _SupportListFlexGrid[rowIndex, SIDEST_COL].ToString();
                    switch (side)
                    {
                        case SIDE_LEFT:
                            // The cell gets the enum value, and its text matches the SIDE_
                            // constants on the next toggle.
                            _SupportListFlexGrid[rowIndex, SIDEST_COL] = RSSideSupport.Center;
                            facing = RSSideSupport.Center;
                            break;
                        case SIDE_CENTER:
                            _SupportListFlexGrid[rowIndex, SIDEST_COL] = RSSideSupport.Right;
                            // Showing Right means stored Right for increasing or unknown travel,
                            // but stored Left for decreasing travel. This is the reverse of the
                            // swap in AddRowSupport.
                            if ((_DirectionOfTravel == DirectionOfTravel.Increasing) || 
                                (_DirectionOfTravel == DirectionOfTravel.Unknown))
                            {
                                facing = RSSideSupport.Right;
                            }
                            else
                            {
                                facing = RSSideSupport.Left;
                            }
                            break;
                        case SIDE_RIGHT:
                            _SupportListFlexGrid[rowIndex, SIDEST_COL] = RSSideSupport.Left;
                            // Showing Left means stored Left, except for decreasing travel, where
                            // it means stored Right.
                            if (_DirectionOfTravel == DirectionOfTravel.Decreasing)
                            {
                                facing = RSSideSupport.Right;
                            }
                            else
                            {
                                facing = RSSideSupport.Left;
                            }
                            break;
                    }
                }
                // The shift runs after the hush ends and uses the current support's framework
                // segment ID with the computed facing.
                _SignDataManager.ShiftSupportShape(_SignDataManager.CurrentSupport.FrameworkSegmentID, facing);
            }
            _SupportListFlexGrid.Focus();
        }
        #endregion
    }
}
