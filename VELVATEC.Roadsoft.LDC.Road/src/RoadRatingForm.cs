/*
 * Runs a docked rating panel for the segment held in _RoadDataManager.CurrentSegment. It shows and
 * edits the segment's surface subtype, PASER surface rating, base, drain and ride ratings, lane
 * count and treatment, or, in IBR mode, its width, drainage and structure ratings. Each choice is
 * written back onto the segment as soon as it is made. The RoadDataManager drives the form through
 * events: a segment selection change calls PopulateData, keyboard shortcuts call the matching
 * control-update methods, and its SaveRating event calls SaveData. Changing the surface subtype
 * decides which rating panel, which surface buttons and which treatments are offered. Most
 * handlers catch exceptions and show them through CommonUtils.DisplayException.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms.BindingLists;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Road.OM;
using static VELVATEC.Roadsoft.Road.OM.DAL;
using DALRINOR.Common.WinForms;
using VELVATEC.Roadsoft.LDC.Road.Properties;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public partial class RoadRatingForm : VELVATEC.Roadsoft.Shared.RSLDCBaseDockableForm
    {
        #region Constants

        private const string PREVIOUS_RATING = "Latest: ";
        private const string PRESET_RATING = "Preset to: ";

        #endregion

        #region Private Data Members

        private RoadDataManager _RoadDataManager;

        /// <summary>
        /// Surface rating from the checked surface radio button; each CheckedChanged resets it to 0
        /// before reading the button's Tag, so 0 is left when the sender is being unchecked.
        /// </summary>
        private PavementPaserRatings _CheckedSurfaceRating;

        /// <summary>
        /// Base, drain and ride values, each reset to 0 by its CheckedChanged handler before
        /// PASERUpdateBaseDrainRideRating is called for that field.
        /// </summary>
        private BaseDrainRideRatings _CheckedBaseRating;
        private BaseDrainRideRatings _CheckedDrainRating;
        private BaseDrainRideRatings _CheckedRideRating;

        /// <summary>
        /// IBR width, drainage and structure values, reset to 0 by their handlers before
        /// IBRUpdateRating runs.
        /// </summary>
        private IBRRatings _IBRCheckedWidthRating;
        private IBRRatings _IBRCheckedDrainageRating;
        private IBRRatings _IBRCheckedStructureRating;

        private PavementPaserRatings _PreviousRating;
        /// <summary>
        /// Key shared by the constructor and _SurfaceTypeComboBox_SelectedIndexChanged; while a
        /// HushHelper scope holds it, that handler returns at its first check.
        /// </summary>
        private const string UPDATE_SURFACE_SUBTYPE = "UPDATE_SURFACE_SUBTYPE";
        private bool _IBRMode;

        /// <summary>
        /// Backing flag for which rating panel is shown; it starts false, so the PASER panel is
        /// visible until the setting or a subtype change turns IBR on.
        /// </summary>
        public bool IBRMode
        {
            get { return _IBRMode; }
            set
            {
                // The setter keeps exactly one of the two rating panels visible: true shows the
                // IBR panel and hides the PASER panel, false does the opposite.
                _IBRMode = value;
                this._IBRRatingTableLayoutPanel.Visible = _IBRMode;
                this._PASERRatingTableLayoutPanel.Visible = !_IBRMode;
            }
        }

        private string _SaveButtonPavementText = "Save Rating";
        private string _SaveButtonNonPavementText = "Validate Surface Type";
        #endregion

        #region Controls

        private System.ComponentModel.IContainer components;
        private RadioButton _RatingButton1;
        private RadioButton _RatingButton2;
        private RadioButton _RatingButton3;
        private RadioButton _RatingButton4;
        private RadioButton _RatingButton5;
        private RadioButton _RatingButton6;
        private RadioButton _RatingButton7;
        private RadioButton _RatingButton8;
        private RadioButton _RatingButton9;
        private RadioButton _RatingButton10;
        private TableLayoutPanel _SurfaceTableLayoutPanel;
        private Button _NextSurfaceTypeButton;
        private Button _PreviousSurfaceTypeButton;
        private ComboBox _SurfaceTypeComboBox;
        private Label _SurfaceTypeLabel;
        private Label _SurfaceRatingLabel;
        private Label _NumberOfLanesLabel;
        private ComboBox _TreatmentComboBox;
        private Label _BaseConditionLabel;
        private TableLayoutPanel _BaseTableLayoutPanel;
        private RadioButton _BaseButton10;
        private RadioButton _BaseButton8;
        private RadioButton _BaseButton6;
        private RadioButton _BaseButton2;
        private RadioButton _BaseButton0;
        private RadioButton _BaseButton4;
        private TableLayoutPanel _DrainTableLayoutPanel;
        private RadioButton _DrainButton10;
        private RadioButton _DrainButton8;
        private RadioButton _DrainButton6;
        private RadioButton _DrainButton4;
        private RadioButton _DrainButton2;
        private RadioButton _DrainButton0;
        private Label _DrainConditionLabel;
        private TableLayoutPanel _RideTableLayoutPanel;
        private RadioButton _RideButton10;
        private RadioButton _RideButton8;
        private RadioButton _RideButton6;
        private RadioButton _RideButton4;
        private RadioButton _RideButton2;
        private RadioButton _RideButton0;
        private CheckBox _TreatmentCheckBox;
        private TableLayoutPanel _PASERButtonTableLayoutPanel;
        private Button _SaveButton;
        private Button _ClearButton;
        private TableLayoutPanel _MainTableLayoutPanel;
        private TableLayoutPanel _TreatmentTableLayoutPanel;
        private TableLayoutPanel _LanesTableLayoutPanel;
        private Button _UpButton;
        private Button _DownButton;
        private Label _IBRWidthConditionLabel;
        private Label _IBRPreviousWidthConditionLabel;
        private TableLayoutPanel _IBRWidthTableLayoutPanel;
        private RadioButton _IBRWidthButtonGood;
        private RadioButton _IBRWidthButtonFair;
        private RadioButton _IBRWidthButtonPoor;
        private TableLayoutPanel _IBRStructureTableLayoutPanel;
        private RadioButton _IBRStructureButtonGood;
        private RadioButton _IBRStructureButtonFair;
        private RadioButton _IBRStructureButtonPoor;
        private Label _IBRStructureConditionLabel;
        private Label _IBRPreviousStructureConditionLabel;
        private TableLayoutPanel _IBRRatingTableLayoutPanel;
        private TableLayoutPanel _IBRDrainageTableLayoutPanel;
        private RadioButton _IBRDrainageButtonGood;
        private RadioButton _IBRDrainageButtonFair;
        private RadioButton _IBRDrainageButtonPoor;
        private Label _IBRDrainageConditionLabel;
        private Label _IBRPreviousDrainageConditionLabel;
        private TableLayoutPanel _IBRSummaryTableLayoutPanel;
        private Label _IBRFullRatingLabel;
        private Button _IBRMemoButton;
        private ToolTip _ToolTips;
        private TableLayoutPanel _PASERRatingTableLayoutPanel;
        private Label _RideConditionLabel;
        private TableLayoutPanel _SurfaceSubtypeTableLayoutPanel;
        private TableLayoutPanel _PaserQRCommentsTableLayoutPanel;
        private Label _CommentsLabel;
        private TextBox _CommentsTextBox;
        private Label _PreviousPaserQRRatingLabel;
        private TextBox _NumberOfLanesTextBox;

        #endregion

        #region Constructors

        public RoadRatingForm(RoadDataManager roadDataManager)
        {
            // InitializeComponent must run first, because every following line assigns to controls
            // that it creates.
            this.InitializeComponent();

            _NextSurfaceTypeButton.Image = Resources.RightScroll;
            _PreviousSurfaceTypeButton.Image = Resources.LeftScroll;
            _SaveButton.Image = Shared.Properties.Resources.disk;
            _ClearButton.Image = Shared.Properties.Resources.delete;
            _UpButton.Image = Properties.Resources.UpScroll;
            _DownButton.Image = Properties.Resources.DownScroll;
            _IBRMemoButton.Image = Shared.Properties.Resources.add;
            // Applies the default _IBRMode of false directly to the panels, since the IBRMode
            // setter has not run yet.
            _PASERRatingTableLayoutPanel.Visible = !_IBRMode;
            _IBRRatingTableLayoutPanel.Visible = _IBRMode;
            _RoadDataManager = roadDataManager;
            // The form reacts to the data manager rather than polling it; each subscription below
            // routes one manager event to a handler in this form.
            _RoadDataManager.BaseRatingShortcut += _RoadDataManager_BaseRatingShortcut;
            _RoadDataManager.DrainRatingShortcut += _RoadDataManager_DrainRatingShortcut;
            _RoadDataManager.RideRatingShortcut += _RoadDataManager_RideRatingShortcut;
            _RoadDataManager.SegmentSelectionChanged += _RoadDataManager_SegmentSelectionChanged;
            _RoadDataManager.SurfaceRatingShortcut += _RoadDataManager_SurfaceRatingShortcut;
            _RoadDataManager.SurfaceTypeShortcut += _RoadDataManager_SurfaceTypeShortcut;
            _RoadDataManager.SaveRating += _RoadDataManager_SaveEvent;

            // Only a settings change named IBRMode is acted on, in Settings_PropertyChanged.
            _RoadDataManager.LDCManager.Settings.PropertyChanged += Settings_PropertyChanged;
            // DisplayMember and ValueMember are set before DataSource so the combo binds with them
            // from the start.
            this._SurfaceTypeComboBox.DisplayMember = "Description";
            this._SurfaceTypeComboBox.ValueMember = "ID";
            // Only subtypes that are not archived are offered, with duplicates removed by Distinct
            // and the query materialized into a list for binding.
            this._SurfaceTypeComboBox.DataSource = Lookups.SurfaceSubTypeLookup.Cast<SurfaceSubtype>().Where(s => !s.Archived).Distinct().ToList();

            // The initial selection is made under the UPDATE_SURFACE_SUBTYPE hush, so
            // _SurfaceTypeComboBox_SelectedIndexChanged returns early and does not change panels
            // or the segment here.
            using (new HushHelper(UPDATE_SURFACE_SUBTYPE))
            {
                this._SurfaceTypeComboBox.SelectedItem = Lookups.SurfaceSubTypeLookup.GetByID(30);
            }

            _RoadDataManager.LDCManager.ControlKeyPressed += LDCManager_ControlKeyPressed;
        }


        #endregion

        #region Custom Events

        public event EventHandler SaveEvent;

        /// <summary>
        /// Copies the delegate to a local so the null check and the call use the same invocation
        /// list even if a subscriber is removed in between.
        /// </summary>
        private void OnSave()
        {
            var saveEvent = SaveEvent;
            if (saveEvent != null) saveEvent(this, EventArgs.Empty);
        }

        #endregion

  
        #region Private Event Handlers
        /// <summary>
        /// Shared pattern for base, drain and ride: clear the stored value, then let
        /// PASERUpdateBaseDrainRideRating read the sender, whose cast throws if a non-RadioButton
        /// is wired here, into the field given by BaseDrainRideFields.
        /// </summary>
        private void _BaseButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this._CheckedBaseRating = 0;
                this.PASERUpdateBaseDrainRideRating((RadioButton)sender, BaseDrainRideFields.Base);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Clearing needs both a selected segment and a rating whose Status is Rated; otherwise a
        /// tooltip shows at the button for 2000 ms and ClearData is not called.
        /// </summary>
        private void _ClearButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._RoadDataManager.CurrentSegment == null)
                {
                    this._ToolTips.Show("No segment currently selected.", this, this._ClearButton.Location, 2000);
                    return;
                }
                if (this._RoadDataManager.CurrentSegment.LDCRating.Status != LDCRatingStatus.Rated)
                {
                    this._ToolTips.Show("Segment not rated.", this, this._ClearButton.Location, 2000);
                    return;
                }
                this.ClearData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _DrainButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this._CheckedDrainRating = 0;
                this.PASERUpdateBaseDrainRideRating((RadioButton)sender, BaseDrainRideFields.Drain);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void RoadRatingForm_Load(object sender, EventArgs e)
        {
            try
            {
                // PopulateData runs before the RALLANEX and PaserQR adjustments below, so those
                // visibility changes are applied after the data has been loaded.
                this.PopulateData();
                // RALLANEX crews rate the surface only. Base, drain and ride, along with
                // treatment, are hidden once the data has been loaded.
                if (_RoadDataManager.LDCManager.IsRALLANEX)
                {
                    _TreatmentCheckBox.Visible = false;
                    _BaseConditionLabel.Visible = false;
                    _DrainConditionLabel.Visible = false;
                    _RideConditionLabel.Visible = false;
                    _BaseTableLayoutPanel.Visible = false;
                    _DrainTableLayoutPanel.Visible = false;
                    _RideTableLayoutPanel.Visible = false;

                }
                // PaserQR swaps the lanes row for the comments row.
                if (_RoadDataManager.LDCManager.IsPaserQR)
                {
                    _LanesTableLayoutPanel.Visible = false;
                    _PaserQRCommentsTableLayoutPanel.Visible = true;
                }

            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// IBR handlers follow one pattern: clear the stored value for the field, then
        /// IBRUpdateRating reads the sender for the IBRRatingFields value named.
        /// </summary>
        private void _IBRDrainageButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this._IBRCheckedDrainageRating = 0;
                this.IBRUpdateRating((RadioButton)sender, IBRRatingFields.Drainage);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _IBRMemoButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._RoadDataManager.CurrentSegment == null)
                {
                    this._ToolTips.Show("No segment currently selected.", this, this._IBRMemoButton.Location, 2000);
                    return;
                }
                // The dialog starts with the segment's current memo; after it closes, frm.Memo is
                // written back to the rating and stored through OMDAL.Segment.SaveLDCMemo. The
                // using block disposes the form afterwards.
                using (IBRMemoForm frm = new IBRMemoForm(this._RoadDataManager.CurrentSegment.LDCRating.Memo))
                {
                    frm.ShowDialog();
                    this._RoadDataManager.CurrentSegment.LDCRating.Memo = frm.Memo;
                    OMDAL.Segment.SaveLDCMemo(this._RoadDataManager.CurrentSegment);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _IBRStructureButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this._IBRCheckedStructureRating = 0;
                this.IBRUpdateRating((RadioButton)sender, IBRRatingFields.Structure);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _IBRWidthButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this._IBRCheckedWidthRating = 0;
                this.IBRUpdateRating((RadioButton)sender, IBRRatingFields.Width);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Rejects text that is empty or only whitespace by cancelling with a message; any other
        /// text passes.
        /// </summary>
        private void InputBox_Validating(InputBoxValidatingArgs e)
        {
            if (e.Text.Trim().Length == 0)
            {
                e.Cancel = true;
                e.Message = "A value is required.";
                return;
            }
        }

        private void LDCManager_ControlKeyPressed(object sender, ShortCutKeyEventArgs e)
        {
            // Only a key press reported from the module named RoadModuleDockParent, compared
            // without regard to case, moves focus to the Save button.
            if (e.CurrentModule.EqualsIgnoreCase("RoadModuleDockParent"))
            {
                this._SaveButton.Focus();
            }
        }

        private void _NextSurfaceTypeButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Wraps forward through the list: with 12 items, index 11 becomes (11 + 1) % 12 =
                // 0, and an unselected index of -1 becomes 0. An empty list makes the modulo throw
                // DivideByZeroException, which the catch displays.
                _SurfaceTypeComboBox.SelectedIndex =
                    (_SurfaceTypeComboBox.SelectedIndex + 1) % _SurfaceTypeComboBox.Items.Count;

                // Setting SelectedIndex above has already raised SelectedIndexChanged; this line
                // then also assigns the chosen subtype to the segment when one is selected.
                if (_RoadDataManager.CurrentSegment == null) return;
                _RoadDataManager.CurrentSegment.SurfaceSubtype = (SurfaceSubtype)_SurfaceTypeComboBox.SelectedItem;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// The Up and Down buttons keep the segment's lane count between 1 and 8: Up does nothing
        /// at 8 or more, Down does nothing at 1 or less, and both do nothing without a segment.
        /// </summary>
        private void _UpButton_Click(object sender, EventArgs e)
        {
            if (_RoadDataManager.CurrentSegment == null)
            {
                return;
            }
            if (_RoadDataManager.CurrentSegment.Lanes >= 8)
            {
                return;
            }
            _RoadDataManager.CurrentSegment.Lanes++;
        }

        private void _DownButton_Click(object sender, EventArgs e)
        {
            if (_RoadDataManager.CurrentSegment == null)
            {
                return;
            }
            if (_RoadDataManager.CurrentSegment.Lanes <= 1)
            {
                return;
            }
            _RoadDataManager.CurrentSegment.Lanes--;
        }

        /// <summary>
        /// Marking the key as handled drops it, so only digits and control characters such as
        /// Backspace are typed into the box.
        /// </summary>
        private void _NumberOfLanesTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// A blank entry is replaced with "0" and accepted.
        /// </summary>
        private void _NumberOfLanesTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int value = 0;
            if (this._NumberOfLanesTextBox.Text.Trim().IsNullOrEmpty())
            {
                this._NumberOfLanesTextBox.Text = "0";
                return;
            }
            // Text that is not a valid int, such as digits too large for Int32, shows an error and
            // sets Cancel, which keeps focus in the box.
            if (!int.TryParse(this._NumberOfLanesTextBox.Text, out value))
            {
                System.Windows.Forms.MessageBox.Show(this, "Number of Lanes value must be between 0 and 20",
                "Invalid Number of Lanes", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }
            // The accepted range is 0 to 50 inclusive; a value of 51 shows the error and cancels.
            if (value < 0 || value > 50)
            {
                System.Windows.Forms.MessageBox.Show(this, "Number of Lanes value must be between 0 and 20",
                "Invalid Number of Lanes", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }
        }

        private void _PreviousSurfaceTypeButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Wraps backward: index 0 goes to the last item, Count - 1, and any other index
                // steps down by one.
                _SurfaceTypeComboBox.SelectedIndex = _SurfaceTypeComboBox.SelectedIndex == 0
                    ? _SurfaceTypeComboBox.Items.Count - 1
                    : _SurfaceTypeComboBox.SelectedIndex - 1;

                if (_RoadDataManager.CurrentSegment == null) return;
                _RoadDataManager.CurrentSegment.SurfaceSubtype = (SurfaceSubtype)_SurfaceTypeComboBox.SelectedItem;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }


        private void _RatingButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this._CheckedSurfaceRating = 0;
                RadioButton radioButton = (RadioButton)sender;
                if (radioButton.Checked)
                {
                    // The button's Tag holds its rating number: a Tag of "7" parses to 7 and is
                    // cast to PavementPaserRatings. A Tag that is not numeric makes Int16.Parse
                    // throw, and the catch displays it.
                    var rating = Int16.Parse(radioButton.Tag.ToString());
                    this._CheckedSurfaceRating = (PavementPaserRatings)rating;
                    // A checked button is highlighted in DodgerBlue and an unchecked one returns
                    // to the default control color, so the highlight follows the check.
                    radioButton.BackColor = System.Drawing.Color.DodgerBlue;
                }
                else
                {
                    radioButton.BackColor = System.Drawing.SystemColors.Control;
                }
                // Without a segment the choice stays only in _CheckedSurfaceRating; otherwise it
                // is copied to the segment's LDCRating.SurfaceRating on every check or uncheck.
                if (_RoadDataManager.CurrentSegment == null) return;
                _RoadDataManager.CurrentSegment.LDCRating.SurfaceRating = this._CheckedSurfaceRating;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _RideButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                this._CheckedRideRating = 0;
                this.PASERUpdateBaseDrainRideRating((RadioButton)sender, BaseDrainRideFields.Ride);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// The three shortcut handlers below only refresh their controls; the failure of one shows
        /// a message instead of propagating to the manager that raised it.
        /// </summary>
        void _RoadDataManager_BaseRatingShortcut(object sender, EventArgs e)
        {
            try
            {
                this.PASERUpdateBaseRatingControl();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        void _RoadDataManager_DrainRatingShortcut(object sender, EventArgs e)
        {
            try
            {
                this.PASERUpdateDrainRatingControl();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        void _RoadDataManager_RideRatingShortcut(object sender, EventArgs e)
        {
            try
            {
                this.PASERUpdateRideRatingControl();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _RoadDataManager_SaveEvent(object sender, EventArgs e)
        {
            try
            {
                // A save requested while this form is hushed is ignored; unlike the Save button,
                // this path does not test for a selected segment first.
                if (HushHelper.IsKeyHushed(this)) return;
                this.SaveData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Each selection change reloads the controls from the new segment through PopulateData.
        /// </summary>
        private void _RoadDataManager_SegmentSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                this.PopulateData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _RoadDataManager_SurfaceRatingShortcut(object sender, EventArgs e)
        {
            try
            {
                this.PASERUpdateRatingCheckState();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _RoadDataManager_SurfaceTypeShortcut(object sender, EventArgs e)
        {
            try
            {
                this.UpdateSurfaceTypeComboSelection();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// The Save button requires a selected segment, showing a 2000 ms tooltip otherwise, and
        /// then follows the same SaveData path as the SaveRating event.
        /// </summary>
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._RoadDataManager.CurrentSegment == null)
                {
                    this._ToolTips.Show("No segment currently selected.", this, this._SaveButton.Location, 2000);
                    return;
                }
                this.SaveData();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void Settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // nameof(this.IBRMode) is "IBRMode", so a settings property with that name is matched
            // and its current value is copied through the IBRMode setter, which switches the
            // panels.
            if (e.PropertyName == nameof(this.IBRMode))
            {
                this.IBRMode = this._RoadDataManager.LDCManager.Settings.IBRMode;
            }
        }

        private void _SurfaceTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The check and the scope opened just below stop re-entry: SelectedItem is
                // reassigned inside this block, and the resulting SelectedIndexChanged returns
                // here instead of running the whole update again.
                if (HushHelper.IsKeyHushed(UPDATE_SURFACE_SUBTYPE)) return;

                using (new HushHelper(UPDATE_SURFACE_SUBTYPE))
                {
                    var comboBox = sender as ComboBox;
                    // Nothing changes until the combo is bound, has a selection and a segment is
                    // selected.
                    if (comboBox.DataSource == null) return;
                    if (comboBox.SelectedItem == null) return;
                    if (this._RoadDataManager.CurrentSegment == null) return;

                    SurfaceSubtype surfaceSubtype = (SurfaceSubtype)comboBox.SelectedItem;
                    // PASER subtypes restrict the surface scale to the even buttons; any other
                    // rating type restores all ten buttons in the else branch.
                    if (surfaceSubtype.RatingTypeValue == SurfaceSubtype.RatingType.PASER)
                    {
                        // For PaserQR, IBR is always off and buttons 1, 3, 5, 7 and 9 are hidden.
                        // A hidden button that is checked on a segment not yet Rated moves its
                        // check up one, for example 7 to 8, which runs
                        // _RatingButton_CheckedChanged and updates the segment's surface rating.
                        if (_RoadDataManager.LDCManager.IsPaserQR)
                        {
                            this.IBRMode = false;
                            this._RatingButton1.Visible = false;
                            if (this._RatingButton1.Checked && this._RoadDataManager.CurrentSegment.LDCRating.Status != LDCRatingStatus.Rated)
                            {
                                this._RatingButton2.Checked = true;
                            }
                            this._RatingButton3.Visible = false;
                            if (this._RatingButton3.Checked && this._RoadDataManager.CurrentSegment.LDCRating.Status != LDCRatingStatus.Rated)
                            {
                                this._RatingButton4.Checked = true;
                            }
                            this._RatingButton5.Visible = false;
                            if (this._RatingButton5.Checked && this._RoadDataManager.CurrentSegment.LDCRating.Status != LDCRatingStatus.Rated)
                            {
                                this._RatingButton6.Checked = true;
                            }
                            this._RatingButton7.Visible = false;
                            if (this._RatingButton7.Checked && this._RoadDataManager.CurrentSegment.LDCRating.Status != LDCRatingStatus.Rated)
                            {
                                this._RatingButton8.Checked = true;
                            }
                            this._RatingButton9.Visible = false;
                            if (this._RatingButton9.Checked && this._RoadDataManager.CurrentSegment.LDCRating.Status != LDCRatingStatus.Rated)
                            {
                                this._RatingButton10.Checked = true;
                            }
                        }
                        else
                        {
                            // Outside PaserQR, IBR mode is used only when the IBRMode setting is
                            // on and the subtype's SurfaceType is not "Brick"; otherwise the same
                            // even-only PASER scale as above applies.
                            if (this._RoadDataManager.LDCManager.Settings.IBRMode && surfaceSubtype.SurfaceType != "Brick")
                            {
                                this.IBRMode = true;
                            }
                            else
                            {
                                this.IBRMode = false;
                                this._RatingButton1.Visible = false;
                                if (this._RatingButton1.Checked && this._RoadDataManager.CurrentSegment.LDCRating.Status != LDCRatingStatus.Rated)
                                {
                                    this._RatingButton2.Checked = true;
                                }
                                this._RatingButton3.Visible = false;
                                if (this._RatingButton3.Checked && this._RoadDataManager.CurrentSegment.LDCRating.Status != LDCRatingStatus.Rated)
                                {
                                    this._RatingButton4.Checked = true;
                                }
                                this._RatingButton5.Visible = false;
                                if (this._RatingButton5.Checked && this._RoadDataManager.CurrentSegment.LDCRating.Status != LDCRatingStatus.Rated)
                                {
                                    this._RatingButton6.Checked = true;
                                }
                                this._RatingButton7.Visible = false;
                                if (this._RatingButton7.Checked && this._RoadDataManager.CurrentSegment.LDCRating.Status != LDCRatingStatus.Rated)
                                {
                                    this._RatingButton8.Checked = true;
                                }
                                this._RatingButton9.Visible = false;
                                if (this._RatingButton9.Checked && this._RoadDataManager.CurrentSegment.LDCRating.Status != LDCRatingStatus.Rated)
                                {
                                    this._RatingButton10.Checked = true;
                                }
                            }
                            // For RALLANEX, a non-paved subtype disables the pavement controls
                            // unless rating non-paved roads is enabled.
                            if (_RoadDataManager.LDCManager.IsRALLANEX && surfaceSubtype.RALLANEXNonPaved && !_RoadDataManager.LDCManager.RateNonPaved)
                            {
                                this.ToggleForNonPavement(false);
                            }
                            else
                            {
                                this.ToggleForNonPavement(true);
                            }
                        }
                    }
                    else
                    {
                        // A non-PASER subtype turns pavement controls back on for RALLANEX, turns
                        // IBR off and makes all ten surface buttons visible again.
                        if (_RoadDataManager.LDCManager.IsRALLANEX)
                        {
                            this.ToggleForNonPavement(true);
                        }
                        this.IBRMode = false;
                        this._RatingButton1.Visible = true;
                        this._RatingButton3.Visible = true;
                        this._RatingButton5.Visible = true;
                        this._RatingButton7.Visible = true;
                        this._RatingButton9.Visible = true;
                    }
                    // Storing the subtype on the segment comes before the treatment list is
                    // rebuilt, because the list is read back from
                    // CurrentSegment.SurfaceSubtype.Treatments.
                    this._RoadDataManager.CurrentSegment.SurfaceSubtype = surfaceSubtype;
                    this._TreatmentComboBox.DisplayMember = "Description";
                    this._TreatmentComboBox.ValueMember = "ID";
                    // The treatment choices are rebound on every subtype change, wrapping that
                    // subtype's treatments in a SortableBindingList.
                    this._TreatmentComboBox.DataSource =
                        new SortableBindingList<Treatment>(
                            this._RoadDataManager.CurrentSegment.SurfaceSubtype.Treatments);
                    // Reassigning the segment's subtype as the combo's selection runs while the
                    // hush is still held, so it does not restart this handler.
                    this._SurfaceTypeComboBox.SelectedItem = this._RoadDataManager.CurrentSegment.SurfaceSubtype;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _TreatmentCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The treatment combo is visible only while the treatment box is checked.
                this._TreatmentComboBox.Visible = this._TreatmentCheckBox.Checked;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        #endregion
    }
}
