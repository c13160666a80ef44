/*
 * Shows and edits the linear pavement marks of one road segment. The upper panel holds one button
 * per visible mark type: a click adds a mark of that type and a drag reorders the types by
 * DisplayPriority. The lower panel holds one button per mark in left-to-right offset order: a
 * click loads the mark into the property grid, a drag reorders the marks, and a drop on the trash
 * can deletes one. The data manager supplies MarkList and CurrentSegment when the form loads and
 * again on each segment selection change. List, segment and mark change events set NeedsSaving,
 * which blinks the Save button until Save rewrites the offsets and saves everything. HushHelper
 * keys stop batch operations from starting nested rebuilds, and any permission other than
 * ReadWrite switches the editing controls off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Threading.Tasks;
using DALRINOR.Common.WinForms.BindingLists;
using VisualHint.SmartPropertyGrid;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using WeifenLuo.WinFormsUI.Docking;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.Forms;

using DALRINOR.SmartPropertyGrid;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Common;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Extensions;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.PavementMark.OM;
using System.Threading;
using System.Runtime.CompilerServices;
using static VELVATEC.Roadsoft.PavementMark.OM.Lookups;

namespace VELVATEC.PavementMark.Shared.Linear.Forms
{
    public partial class LinearMarkDataCollectForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Hush key. While a HushHelper with this key is alive, MarkList_ListChanged does not
        /// rebuild the mark buttons. It wraps offset renumbering, type-list reloads and
        /// UseLastMarks, so that each single change inside a batch does not rebuild the whole
        /// panel.
        /// </summary>
        private const string _LIST_CHANGED_HUSHER = "_LIST_CHANGED_HUSHER";

        /// <summary>
        /// Hush key held while LinearMarkDataCollectForm_CurrentSegmentChanged copies segment
        /// values into the combo boxes. The combo SelectedIndexChanged handlers still write the
        /// value back to the segment but skip setting NeedsSaving, so loading a segment alone does
        /// not mark it dirty.
        /// </summary>
        private const string _SEGMENT_CHANGED = "_SEGMENT_CHANGED";
        #region Private fields

        /// <summary>
        /// Supplies MarkList, CurrentSegment and LinearMarkLayer. It also receives deletions, the
        /// currently selected mark and LinearMarkDataUpdated notifications.
        /// </summary>
        private readonly LinearMarkDataManagerBase _LMDataManager;
        
        /// <summary>
        /// Drop target of a mark drag: the mark button the cursor last passed over. MouseDown first
        /// sets it to the pressed button itself, and the per-button DragDrop returns early while it
        /// is null.
        /// </summary>
        private Button _CurrentLinearMarkDropLocationButton;
        /// <summary>
        /// Mark button whose drag began on MouseDown. DragDrop compares it by reference with the
        /// drop button to tell a drop onto itself (treated as a click) from a real move.
        /// </summary>
        private Button _CurrentlyDraggedLinearMarkButton;
        /// <summary>
        /// Mark-type button whose drag began on MouseDown, used the same way for the type panel.
        /// </summary>
        private Button _CurrentlyDraggedMarkTypeButton;
        /// <summary>
        /// Last mark-type button the cursor passed over during a type drag.
        /// </summary>
        private Button _CurrentMarkTypeDropLocationButton;
        /// <summary>
        /// Backing field for CurrentSegment. Assign through the property so the PropertyChanged
        /// subscription moves with the value.
        /// </summary>
        private Segment _CurrentSegment;
        /// <summary>
        /// Mark button highlighted in ActiveCaption. LinearMark_Click resets the previous one.
        /// Printing and the Edit Type dialog read its Tag, so it must point at a button tagged with
        /// a LinearMark.
        /// </summary>
        private Button _CurrentSelectedLinearMarkButton;

        /// <summary>
        /// Snapshot of the mark types in MarkList, ordered by LtoROffset, retaken after every
        /// AddMark and DeleteLinearMark; UseLastMarks replays it. It stays null until the first add
        /// or delete, and UseLastMarks does nothing while it is null. It is not reset on a segment
        /// change, so it carries the previous segment's set over to the next segment.
        /// </summary>
        private SortableBindingList<LinearMarkType> _LastMarkAddedToList;
        /// <summary>
        /// Reference to the manager's mark list. The setter only swaps the reference, and event
        /// subscription is left to the callers.
        /// </summary>
        private SortableBindingList<LinearMark> _MarkList;

        /// <summary>
        /// Result of PointToScreen(Cursor.Position) on the pressed button. A self-drop computes the
        /// same thing on the same button, so the button offset cancels out. The difference is the
        /// cursor's movement, and under 8 pixels on both axes counts as a click.
        /// </summary>
        private Point _MouseDownPosition;
        private bool _NeedsSaving;
        /// <summary>
        /// Mark just created by AddMark. LoadExistingMarkList clicks its button when it appears and
        /// then clears this field, so a newly added mark becomes the selected one.
        /// </summary>
        private LinearMark _NewestMark;

        /// <summary>
        /// Checked by the drag handlers, by the grid's read-only flags and before any delete. Only
        /// ReadWrite allows changes.
        /// </summary>
        private ModulePermissions _Permissions;

        #endregion

        #region Constructor

        /// <summary>
        /// Wires up the designer controls, the images and every event handler. No lists are filled
        /// here: the first fill happens in the Load handler and later ones on
        /// SegmentSelectionChanged.
        /// </summary>
        public LinearMarkDataCollectForm(LinearMarkDataManagerBase lmDataManager, ModulePermissions permissions)
        {
            _Permissions = permissions;
            // The designer controls must exist before the images, styles and handlers below are
            // applied to them.
            InitializeComponent();

            _TrashCan.Image = Properties.Resources.trash;
            _InvertOrderPerspectiveButton.Image = Roadsoft.Shared.Properties.Resources.arrow_refresh;
            _SaveButton.Image = Roadsoft.Shared.Properties.Resources.accept;
            _PrintButton.Image = Roadsoft.Shared.Properties.Resources.printer;
            _DefaultsButton.Image = Roadsoft.Shared.Properties.Resources.menu_defaults;
            _UsePrevMarksButton.Image = Properties.Resources.revert;
            // The same style and tab-stop setup runs again in the Load handler.
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _SmartPropertyGrid.SetTabStopOnUnits();

            _LMDataManager = lmDataManager;

            // The type panel scrolls only horizontally. The mark panel gets horizontal scrolling
            // as well, which the DragLeave auto-scroll loops drive.
            _AddNewFlowLayoutPanel.VerticalScroll.Enabled = false;
            _AddNewFlowLayoutPanel.HorizontalScroll.Enabled = true;
            _AddNewFlowLayoutPanel.HorizontalScroll.Visible = true;
            _CurrentMarksFlowLayoutPanel.HorizontalScroll.Enabled = true;

            // The designer leaves Maximum at zero. The full int range is set here (Maximum first)
            // so that any UserLength fits in the box.
            _MeasuredLengthTextBox.Maximum = int.MaxValue;
            _MeasuredLengthTextBox.Minimum = int.MinValue;
            // Grid events: the delete hyperlink, the in-place button caption, and the button that
            // opens the mark type editor.
            _SmartPropertyGrid.HyperLinkPropertyClicked += SmartPropertyGrid_HyperLinkPropertyClicked;
            _SmartPropertyGrid.InPlaceCtrlVisible += SmartPropertyGrid_InPlaceCtrlVisible;
            _SmartPropertyGrid.PropertyButtonClicked += SmartPropertyGrid_PropertyButtonClicked;
            // The mark type editor's events are static, so the subscriptions made below would keep
            // this form reachable and receiving calls after disposal. They are removed when the
            // form is disposed.
            this.Disposed += (sender, args) => {
            	try {
            		MarkTypeEditorForm.MarkTypeDeleted -= MarkTypeEditorForm_MarkTypeListChanged;
            		MarkTypeEditorForm.MarkTypeAdded -= MarkTypeEditorForm_MarkTypeListChanged;
            		MarkTypeEditorForm.MarkTypeEdited -= MarkTypeEditorForm_MarkTypeListChanged;
            	} catch (Exception e) {
            		CommonUtils.DisplayException(e);
            	}
            };
            // Any add, delete or edit of a mark type in the editor reloads the hidden-type menu,
            // the type buttons and the current marks.
            MarkTypeEditorForm.MarkTypeDeleted += MarkTypeEditorForm_MarkTypeListChanged;
            MarkTypeEditorForm.MarkTypeAdded += MarkTypeEditorForm_MarkTypeListChanged;
            MarkTypeEditorForm.MarkTypeEdited += MarkTypeEditorForm_MarkTypeListChanged;
            
            // The trash can accepts drops so that dragging a mark button onto it deletes the mark
            // without confirmation.
            _TrashCan.AllowDrop = true;

            // On a new segment selection, the form detaches from the old list and segment before
            // the properties are replaced. Otherwise the old objects would keep sending
            // ListChanged and DirectionOfTravelChanged events into this form. The swap and rebuild
            // go through DoOnUIThread.
            lmDataManager.SegmentSelectionChanged += (sender, args) => {
                try {
                    this.DoOnUIThread(() => {
                        if (MarkList != null) {
                            MarkList.ListChanged -= MarkList_ListChanged;
                        }
                        if (CurrentSegment != null) {
                            CurrentSegment.DirectionOfTravelChanged -= Segment_DirectionOfTravelChanged;
                        }
                        // Clears the grid so it no longer shows a mark of the previous segment
                        // before the new one is selected.
                        _SmartPropertyGrid.Clear();   
                        // The MarkList setter only replaces the reference, which is why
                        // ListChanged is subscribed explicitly after the rebuild.
                        MarkList = lmDataManager.MarkList;
                        // The CurrentSegment setter moves the PropertyChanged subscription and
                        // raises CurrentSegmentChanged, which refreshes the length box and combo
                        // boxes.
                        CurrentSegment = lmDataManager.CurrentSegment;
                        LoadExistingMarkList();
                        DefaultMarkSelection();
                        MarkList.ListChanged += MarkList_ListChanged;
                        if (CurrentSegment != null) {
                            CurrentSegment.DirectionOfTravelChanged += Segment_DirectionOfTravelChanged;
                        }
                    }, false);
                } catch (Exception e) {
                    CommonUtils.DisplayException(e);
                }
            };

            // First fill of the form: the hidden-type menu, the type buttons, the current marks,
            // and then a default selection. ListChanged is subscribed only when the manager
            // already has a list.
            this.Load += (sender, args) => {
                try {
                    _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
                    _SmartPropertyGrid.SetTabStopOnUnits();
                    
                    MarkList = lmDataManager.MarkList;
                    if (MarkList != null) {
                        MarkList.ListChanged += MarkList_ListChanged;
                    }
                    CurrentSegment = lmDataManager.CurrentSegment;
                    LoadHiddenMarksToShowList();
                    LoadLinearMarkTypeList();
                    LoadExistingMarkList();
                    DefaultMarkSelection();
                } catch (Exception e) {
                    CommonUtils.DisplayException(e);
                }
            };

            // The form handles its own CurrentSegmentChanged to copy the segment's values into the
            // controls.
            this.CurrentSegmentChanged += LinearMarkDataCollectForm_CurrentSegmentChanged;

            // KeyUp catches typed digits before the box commits them, and ValueChanged catches
            // spinner and committed changes. Both write UserLength only when it differs, which,
            // together with the matching check in CurrentSegment_PropertyChanged, stops the box
            // and the segment from updating each other in a loop.
            _MeasuredLengthTextBox.KeyUp += (sender, args) => {
                try {
                    if (CurrentSegment != null && CurrentSegment.UserLength != _MeasuredLengthTextBox.Value) {
                        CurrentSegment.UserLength = _MeasuredLengthTextBox.Value;
                        NeedsSaving = true;
                    }
                } catch (Exception e) {
                    CommonUtils.DisplayException(e);
                }
            };
            _MeasuredLengthTextBox.ValueChanged += (sender, args) => {
                try {
                    if (CurrentSegment != null && CurrentSegment.UserLength != _MeasuredLengthTextBox.Value) {
                        CurrentSegment.UserLength = _MeasuredLengthTextBox.Value;
                        NeedsSaving = true;
                    }
                } catch (Exception e) {
                    CommonUtils.DisplayException(e);
                }
            };

            _AddNewFlowLayoutPanel.DragDrop += (sender, args) => {
                _AddNewFlowLayoutPanel.SuspendLayout();
                _AddNewFlowLayoutPanel.Controls.SetChildIndex(_CurrentlyDraggedMarkTypeButton, _AddNewFlowLayoutPanel.Controls.GetChildIndex(_CurrentMarkTypeDropLocationButton));
                _AddNewFlowLayoutPanel.ResumeLayout();
            };
            _AddNewFlowLayoutPanel.DragEnter += (sender, e) => {
                if (e.Data.GetDataPresent(typeof(Button))) {
                    e.Effect = DragDropEffects.Move;
                } else {
                    e.Effect = DragDropEffects.None;
                }
            };
            _AddNewFlowLayoutPanel.DragOver += (sender, args) => {
                if (_AddNewFlowLayoutPanel.GetChildAtPoint(Cursor.Position) is Button button) {
                    _CurrentMarkTypeDropLocationButton = button;
                }
            };

            _CurrentMarksFlowLayoutPanel.DragDrop += (sender, args) => {
                _CurrentMarksFlowLayoutPanel.Controls.SetChildIndex(_CurrentlyDraggedLinearMarkButton, _CurrentMarksFlowLayoutPanel.Controls.GetChildIndex(_CurrentLinearMarkDropLocationButton));
                NeedsSaving = true;
            };
            _CurrentMarksFlowLayoutPanel.DragEnter += (sender, e) => {
                if (e.Data.GetDataPresent(typeof(Button))) {
                    e.Effect = DragDropEffects.Move;
                } else {
                    e.Effect = DragDropEffects.None;
                }
            };
            _CurrentMarksFlowLayoutPanel.DragOver += (sender, args) => {
                if (_CurrentMarksFlowLayoutPanel.GetChildAtPoint(Cursor.Position) is Button button) {
                    _CurrentLinearMarkDropLocationButton = button;
                }
            };

            // Drag-to-trash delete with no confirmation prompt. The drag data must be a Button
            // whose Tag is a LinearMark, so type buttons dropped here are ignored.
            _TrashCan.DragDrop += (sender, args) => {
                if (args.Data.GetData(typeof(Button)) is Button button) {
                    if (button.Tag is LinearMark mark) {
                        DeleteLinearMark(mark, false);
                    }
                }
            };
            // Allows a Move effect only for mark buttons. When the data is not a Button, Effect
            // keeps its default.
            _TrashCan.DragEnter += (sender, e) => {
                if (e.Data.GetData(typeof(Button)) is Button button) {
                    if (button.Tag is LinearMark) {
                        e.Effect = DragDropEffects.Move;
                    } else {
                        e.Effect = DragDropEffects.None;
                    }
                }
            };
            // The combo is bound to the enum names, so Enum.Parse turns the selected name back
            // into a SegmentLengthUnit. While the segment-changed key is hushed, the unit is still
            // written but the form is not flagged as needing a save.
            _UnitsCombobox.SelectedIndexChanged += (sender, args) => {
                if (CurrentSegment != null) {
                    var enumRepresentation = (SegmentLengthUnit)Enum.Parse(typeof(SegmentLengthUnit), _UnitsCombobox.SelectedItem.ToString());
                    CurrentSegment.UserLengthUnit = enumRepresentation;
                    if (!HushHelper.IsKeyHushed(_SEGMENT_CHANGED)) {
                        NeedsSaving = true;
                    }
                }
            };
            // The combo is bound to Enum.GetValues, so SelectedValue is already a MarkingStatus
            // value and only needs a cast.
            _MarkingsComboBox.SelectedIndexChanged += (sender, args) => {
                if (CurrentSegment != null) {
                    var enumRepresentation = (MarkingStatus) _MarkingsComboBox.SelectedValue;
                    CurrentSegment.MarkingStatus = enumRepresentation;
                    if (!HushHelper.IsKeyHushed(_SEGMENT_CHANGED)) {
                        NeedsSaving = true;
                    }
                }
            };

            // Units bind to names and markings bind to values, which is what the two
            // SelectedIndexChanged handlers above each expect.
            var unitList = Enum.GetNames(typeof(SegmentLengthUnit)).ToList();
            _UnitsCombobox.DataSource = unitList;
            _MarkingsComboBox.DataSource = Enum.GetValues(typeof(MarkingStatus));
            // Watch for change in our LinearMarkTypeLookup --> based on this reload the list of hidden mark types
            Lookups.LinearMarkTypeLookup.ListChanged += (sender, args) => {
                // Collapses bursts of lookup changes. A new delayed call is scheduled only when
                // the two-argument DelayedEvent check for this key returns false, and that call
                // rebuilds the Unhide menu on the captured context 500 ms later.
                string eventKey = "LinearMarkTypeLookup.ListChanged";
                if (!DelayedEventHandler.DelayedEvent(this, eventKey)) {
                    DelayedEventHandler.DelayedEvent(this, eventKey, SynchronizationContext.Current!, delayMillisecs: 500, () => {
                        this.DoOnUIThread(() => {
                            LoadHiddenMarksToShowList();
                        }, false);
                    });
                }
            };
            // Each length or unit change also sets NeedsSaving and notifies the manager through
            // LinearMarkDataUpdated. The unit combo is hooked through three events, so a single
            // pick can run this handler more than once.
            _MeasuredLengthTextBox.ValueChanged += MeasuredLength_ValueChanged;
            _UnitsCombobox.SelectionChangeCommitted += MeasuredLength_ValueChanged;
            _UnitsCombobox.SelectedValueChanged += MeasuredLength_ValueChanged;
            _UnitsCombobox.SelectedIndexChanged += MeasuredLength_ValueChanged;

            // Runs last so that the disabled state is applied to controls that already have their
            // images and handlers.
            SetPermissions(permissions);
        }

        /// <summary>
        /// Any value other than ReadWrite disables trash, invert, defaults, save and use-previous.
        /// Type buttons are disabled in LoadLinearMarkTypeList and grid rows are made read-only in
        /// PopulateSmartPropertyGrid.
        /// </summary>
        private void SetPermissions(ModulePermissions permissions)
        {
            if (permissions != ModulePermissions.ReadWrite)
            {
                _TrashCan.Enabled = false;
                _InvertOrderPerspectiveButton.Enabled = false;
                _DefaultsButton.Enabled = false;
                _SaveButton.Enabled = false;
                _UsePrevMarksButton.Enabled = false;
            }
        }

        /// <summary>
        /// Reloads everything after the type editor changes the type list. The list-changed key is
        /// hushed so the manager's Clear and reload do not also start MarkList_ListChanged
        /// rebuilds. The backing field is set directly, which is equivalent to using the setter
        /// because the setter has no side effects.
        /// </summary>
        private void MarkTypeEditorForm_MarkTypeListChanged(object sender, EventArgs args) {
            try {
                using (new HushHelper(_LIST_CHANGED_HUSHER)) {
                    this.SuspendLayout();
                    _LMDataManager.Clear();
                    _MarkList = _LMDataManager.MarkList;
                    LoadHiddenMarksToShowList();
                    LoadLinearMarkTypeList();
                    LoadExistingMarkList();
                    this.ResumeLayout();
                }
            } catch (Exception e) {
                CommonUtils.DisplayException(e);
            }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Equal values are ignored, so the same segment is not subscribed twice and
        /// CurrentSegmentChanged fires only on a real change. The PropertyChanged handler moves
        /// from the old segment to the new one, and null is allowed on either side.
        /// </summary>
        public Segment CurrentSegment
        {
            get { return _CurrentSegment; }
            set
            {
                if (_CurrentSegment != value)
                {
                    if (_CurrentSegment != null)
                    {
                        _CurrentSegment.PropertyChanged -=
                            CurrentSegment_PropertyChanged;
                    }

                    _CurrentSegment = value;
                    
                    if (_CurrentSegment != null)
                    {
                        _CurrentSegment.PropertyChanged +=
                            CurrentSegment_PropertyChanged;
                    }

                    OnCurrentSegmentChanged();
                }
            }
        }

        /// <summary>
        /// Swaps the reference only. Callers subscribe and unsubscribe ListChanged themselves.
        /// </summary>
        public SortableBindingList<LinearMark> MarkList
        {
            get { return _MarkList; }
            set
            {
                if (ReferenceEquals(_MarkList, value) == false)
                {
                    _MarkList = value;
                }
            }
        }

        /// <summary>
        /// Setting true starts the 750 ms timer that toggles the Save button's colour. Setting
        /// false stops it and restores the normal look. Assigning the current value does nothing,
        /// so the timer is never restarted.
        /// </summary>
        public bool NeedsSaving
        {
            get { return _NeedsSaving; }
            set
            {
                if (value != _NeedsSaving)
                {
                    _NeedsSaving = value;
                    if (_NeedsSaving)
                    {
                        _HasUnsavedChangesTimer.Enabled = true;
                    }
                    else
                    {
                        _HasUnsavedChangesTimer.Enabled = false;
                         // The timer may have stopped while the button was in the highlight
                         // colour, so the normal colour is set back explicitly.
                         _SaveButton.BackColor = SystemColors.Control;
                        _SaveButton.UseVisualStyleBackColor = true;
                    }
                }
            }
        }

        #endregion

        #region Public functions


        /// <summary>
        /// Rebuilds and reselects only when the direction really changed and the previous direction
        /// was not None; in every other case the handler returns without touching the panel.
        /// </summary>
        private void Segment_DirectionOfTravelChanged(object sender, Segment.DirectionOfTravelChangedEventArgs e) {
            try {
                if (e.Prev == e.Curr || e.Prev == DirectionOfTravel.None) {
                    return;
                } else LoadExistingMarkList();
                DefaultMarkSelection();
            } catch (Exception ex) {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Rebuilds the grid for the mark it currently shows, taken from the grid's Tag, so outside
        /// edits become visible. Nothing happens when the grid shows no mark.
        /// </summary>
        public void RefreshForm() {
            var linearMark = _SmartPropertyGrid.Tag as LinearMark;
            if (linearMark != null) {
                PopulateSmartPropertyGrid(linearMark);
            }
        }

        /// <summary>
        /// Creates a mark on CurrentSegment and gives it the type, the segment's direction of
        /// travel and position Count + 1. For example, with three existing marks the new one gets
        /// position 4. Stored defaults for the type are then applied, and the mark is added through
        /// the segment and remembered so the next rebuild selects it. Pass shouldSave false to
        /// batch several adds under one later Save.
        /// </summary>
        private void AddMark(LinearMarkType type , bool shouldSave = true) {
            LinearMark mark = LinearMark.Create(CurrentSegment);
            mark.SetType(type, CurrentSegment.DirectionOfTravel, MarkList.Count + 1);
            LinearMarkDefaultLookup.ApplyDefaultsIfExist(mark);
            _NewestMark = mark;
            CurrentSegment.AddMark(MarkList, mark);
            // Only types with a positive ID switch the segment's status to HasMarks and update the
            // combo text to match.
            if (type.ID > 0) {
                CurrentSegment.MarkingStatus = MarkingStatus.HasMarks;
                _MarkingsComboBox.Text = PortableUtils.GetEnumDescription(CurrentSegment.MarkingStatus);
            }

            // For example, marks of types A, B and C with offsets 2, 0 and 1 give the snapshot [B,
            // C, A].
            _LastMarkAddedToList = new SortableBindingList<LinearMarkType>(
                MarkList.OrderBy(lm => lm.LtoROffset).Select(lm => lm.MarkType));
            
            // The new mark is saved first. Save then rewrites every offset from the current button
            // order and saves the segment and all marks.
            if (shouldSave) {
                mark.Save();
                Save();
            }
        }

        /// <summary>
        /// With two or more mark buttons the second one (index 1) is clicked, with one button that
        /// one is clicked, and with none the manager's current mark is cleared. For example, three
        /// marks select the middle-left button, not the first.
        /// </summary>
        private void DefaultMarkSelection() {
            if (_CurrentMarksFlowLayoutPanel.Controls.Count > 1) {
                ((Button) _CurrentMarksFlowLayoutPanel.Controls[1]).PerformClick();
            } else if (_CurrentMarksFlowLayoutPanel.Controls.Count > 0) {
                ((Button) _CurrentMarksFlowLayoutPanel.Controls[0]).PerformClick();
            } else if (_CurrentMarksFlowLayoutPanel.Controls.Count == 0) {
                // The grid is not cleared here. Callers that need an empty grid clear it
                // themselves.
                _LMDataManager.CurrentLinearMark = null;
            }
        }

        /// <summary>
        /// Pass check true to ask for confirmation, as the trash button and the grid's delete link
        /// do; drag-to-trash passes false. Nothing happens when the mark panel is empty, and
        /// answering No leaves everything unchanged.
        /// </summary>
        private void DeleteLinearMark(LinearMark lm, bool check)
        {
            if (_CurrentMarksFlowLayoutPanel.Controls.Count == 0)
            {
                return;
            }

            if (check && MessageBox.Show("Are you sure you want to delete this mark?", "Are You Sure?",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                return;
            }

            _LMDataManager.DeleteLinearMark(lm);
            _LMDataManager.LinearMarkDataUpdated();
            // The snapshot is retaken after the delete, so Use Previous Marks replays the
            // remaining set.
            _LastMarkAddedToList = new SortableBindingList<LinearMarkType>(
                MarkList.OrderBy(lineM => lineM.LtoROffset).Select(lineM => lineM.MarkType));

            // Clicks the first remaining button, or clears the grid when there is none.
            // DefaultMarkSelection then runs anyway and moves the selection to the second button
            // when there are at least two.
            if (MarkList.Any())
            {
                if (_CurrentMarksFlowLayoutPanel.Controls.Count > 0)
                {
                    var button = _CurrentMarksFlowLayoutPanel.Controls[0] as Button;
                    if (button != null)
                    {
                        button.PerformClick();
                    }
                    else
                    {
                        _SmartPropertyGrid.Clear();
                    }
                }
                else
                {
                    _SmartPropertyGrid.Clear();
                }
            }
            else
            {
                _SmartPropertyGrid.Clear();
            }
            DefaultMarkSelection();
            // Save renumbers offsets from the panel order and saves the segment and all marks.
            Save();
        }

        private void DoUnsafeTypeChecksAndModifications(LinearMark lmark)
        {
            var blooblean = false; // For checking if we deal with edge lines pre or post fix
            if ("Edge Line" == lmark.MarkType.Description)
            {
                blooblean = true;
            }
            else
            {
                blooblean = false;
            }
            int res = MarkList.Count(lMarks => lMarks.MarkType.Description == "Edge Line");
            if (res == 1) 
            {
                // POST or PRE fix
                if (blooblean)
                {
                    lmark.SetLeftToRightOffset(MarkList.Count, MarkList.Count);
                }
            } 
            if (res == 2) {
                // They are all .pre fix
                if (!blooblean) {
                    var maxEdgeKey = MarkList.Where(lm => lm.MarkType.Description == "Edge Line").OrderByDescending(lm => lm.LtoROffset).First();
                    lmark.SetLeftToRightOffset(maxEdgeKey.LtoROffset, MarkList.Count);
                    maxEdgeKey.SetLeftToRightOffset(maxEdgeKey.LtoROffset+ 1, MarkList.Count);
                    maxEdgeKey.Save();
                }
            }

        }

        /// <summary>
        /// Reverses the mark order. The buttons are read in descending child index, and each mark
        /// has its asymmetric types flipped and gets offsets 0, 1, 2 in that reversed order. For
        /// example, buttons A, B, C become offsets C=0, B=1, A=2 and the panel is rebuilt as C, B,
        /// A. Save then assigns the final offsets from the new panel order.
        /// </summary>
        private void InvertMarkOrder()
        {
            var data = _CurrentMarksFlowLayoutPanel.Controls.Cast<Control>()
                        .OrderByDescending(c => _CurrentMarksFlowLayoutPanel.Controls.GetChildIndex(c)).ToList();
            var index = 0;
            foreach (var control in data)
            {
                if (control is Button)
                {
                    var mark = (LinearMark) control.Tag;
                    // Hushed so that type and offset changes during the loop cannot start a list
                    // rebuild that would clear the panel being iterated.
                    using (new HushHelper(_LIST_CHANGED_HUSHER))
                    {
                        mark.InvertAsymmetricMarkTypes();
                        mark.SetLeftToRightOffset(index, MarkList.Count);
                    }
                    index++;
                }
            }
            // The button objects are kept in the data list and re-added in reversed order.
            _CurrentMarksFlowLayoutPanel.Controls.Clear();

            foreach (var control in data)
            {
                if (control is Button)
                {
                    var mark = (LinearMark) control.Tag;
                    var button = (Button) control;

                    // Image, text and tooltip are refreshed because InvertAsymmetricMarkTypes may
                    // have changed the mark's type.
                    button.BackgroundImage = mark.MarkType.Image;
                    button.UseVisualStyleBackColor = true;
                    button.Text = mark.MarkType.Abbreviation;
                    _ToolTip.SetToolTip(button, mark.MarkType.Description);
                    _CurrentMarksFlowLayoutPanel.Controls.Add(control);
                }
            }
            DefaultMarkSelection();
            Save();
        }

        #region Do on UI Threat event handlers

        /// <summary>
        /// Rebuilds the mark panel from MarkList sorted by LtoROffset, skipping marks whose ID is
        /// below zero. Existing buttons are reused in order and new ones are created only when
        /// there are more marks than buttons. Handlers are attached only to new buttons, so reused
        /// buttons keep a single set. When there are fewer marks than buttons, the extra buttons
        /// are simply not added back. A newObject passed in is shown as well, whatever its ID.
        /// </summary>
        private void LoadExistingMarkList(LinearMark newObject = null)
        {
            var oldButtons = new List<Button>();

            // Buttons are collected before the panel is cleared so they can be reused.
            foreach (var control in _CurrentMarksFlowLayoutPanel.Controls)
            {
                var button = control as Button;
                if (button != null)
                {
                    oldButtons.Add(button);
                }
            }

            _CurrentMarksFlowLayoutPanel.Controls.Clear();

            var ltoROrderedMarks =
                from linearMark in MarkList
                where linearMark.ID > -1
                select linearMark;

            if (null != newObject)
            {
                ltoROrderedMarks = new List<LinearMark>(ltoROrderedMarks) { newObject };
            }

            var index = 0;
            foreach (var lm in ltoROrderedMarks.OrderBy(lm => lm.LtoROffset).ToList())
            {
                var createNew = false;
                Button markButton;
                // For example, 3 old buttons and 5 marks: the first three marks reuse buttons 0 to
                // 2 and the last two get new buttons.
                if (index < oldButtons.Count)
                {
                    markButton = oldButtons[index];
                    index++;
                }
                else
                {
                    markButton = new Button
                    {
                        AllowDrop = true,
                        TextAlign = ContentAlignment.MiddleLeft,
                        Width = 90,
                        Height = 77
                    };
                    createNew = true;
                }
                if (createNew)
                {
                    markButton.Click += LinearMark_Click;

                    // Records the button under the cursor as the drop target during a mark drag.
                    // Only ReadWrite users can drag.
                    markButton.DragOver += (sender, args) => {
                        if (_Permissions == ModulePermissions.ReadWrite) {
                            _CurrentLinearMarkDropLocationButton = sender as Button;
                        }
                    };
                    markButton.DragLeave += (sender, args) => {
                        // check what position we're in
                        // if right edge of form, scroll right
                        // if left edge of form, scroll left
                        if (_Permissions == ModulePermissions.ReadWrite)
                        {
                            // The panel's left and right edges are computed in form client
                            // coordinates. With the designer layout the panel starts at x = 62 and
                            // is 774 wide, giving a right edge of 836. While the cursor stays
                            // beyond an edge, the loop scrolls 3 pixels per step, reads the cursor
                            // again and repaints. Scrolling left happens only while the scroll
                            // value is above 2, and each loop ends when the cursor comes back
                            // inside the span.
                            int formPointX = _CurrentMarksFlowLayoutPanel.FindForm().PointToClient(_CurrentMarksFlowLayoutPanel.Parent.PointToScreen(_CurrentMarksFlowLayoutPanel.Location)).X;
                            int formWidth = _CurrentMarksFlowLayoutPanel.Width + formPointX;
                            int mouseX = _CurrentMarksFlowLayoutPanel.FindForm().PointToClient(Control.MousePosition).X;
                            while (mouseX >= formWidth)
                            {
                                _CurrentMarksFlowLayoutPanel.HorizontalScroll.Value = _CurrentMarksFlowLayoutPanel.HorizontalScroll.Value + 3;
                                mouseX = _CurrentMarksFlowLayoutPanel.FindForm().PointToClient(Control.MousePosition).X;
                                _CurrentMarksFlowLayoutPanel.Refresh();
                            }
                            while (mouseX <= formPointX)
                            {
                                if (_CurrentMarksFlowLayoutPanel.HorizontalScroll.Value > 2)
                                    _CurrentMarksFlowLayoutPanel.HorizontalScroll.Value = _CurrentMarksFlowLayoutPanel.HorizontalScroll.Value - 3;

                                mouseX = _CurrentMarksFlowLayoutPanel.FindForm().PointToClient(Control.MousePosition).X;
                                _CurrentMarksFlowLayoutPanel.Refresh();

                            }
                        }

                    };
                    // Drop onto a mark button. A drop onto the dragged button itself within 8
                    // pixels of the press counts as a click. Otherwise the dragged button takes
                    // the drop button's child index, offsets are renumbered 0, 1, 2 in panel order
                    // under the hush, and Save runs.
                    markButton.DragDrop += (sender, args) => {
                        if (_Permissions == ModulePermissions.ReadWrite)
                        {
                            try
                            {
                                if (_CurrentLinearMarkDropLocationButton == null)
                                {
                                    return;
                                }

                                var button = (Button)sender;

                                if (ReferenceEquals(button, _CurrentlyDraggedLinearMarkButton))
                                {
                                    Point dropPosition = button.PointToScreen(Cursor.Position);
                                    if (Math.Abs(_MouseDownPosition.X - dropPosition.X) < 8 && Math.Abs(_MouseDownPosition.Y - dropPosition.Y) < 8)
                                    {
                                        button.PerformClick();
                                    }
                                    return;
                                }

                                // The dragged button takes the target's index and the buttons in
                                // between shift. For example, A, B, C, D with D dropped on B gives
                                // A, D, B, C.
                                _CurrentMarksFlowLayoutPanel.Controls.SetChildIndex(_CurrentlyDraggedLinearMarkButton, _CurrentMarksFlowLayoutPanel.Controls.GetChildIndex(button));
                                var disp = 0;

                                // The delegate is invoked directly below, so the renumbering and
                                // Save run synchronously on the UI thread before the handler
                                // returns.
                                ThreadStart thread = new(() =>
                                {
                                    foreach (Control control in _CurrentMarksFlowLayoutPanel.Controls)
                                    {
                                        if (control is Button)
                                        {
                                            var mark = (LinearMark)control.Tag;
                                            using (new HushHelper(_LIST_CHANGED_HUSHER))
                                            {
                                                // Save derives offsets again from the same panel
                                                // order, reversed when the direction of travel is
                                                // Right.
                                                mark.SetLeftToRightOffset(disp, MarkList.Count);
                                                
                                            }                                            
                                                disp++;
                                            
                                        }
                                    }
                                    Save();
                                });

                                thread();
                            }
                            catch (Exception e)
                            {
                                CommonUtils.DisplayException(e);
                            }
                        }
                    };
                    // Allows Move only while dragging a button tagged with a LinearMark. Without
                    // ReadWrite the effect is left untouched.
                    markButton.DragEnter += (sender, e) =>
                    {
                        if (_Permissions == ModulePermissions.ReadWrite) {
                            if (e.Data.GetData(typeof(Button)) is Button button) {
                                if (button.Tag is LinearMark) {
                                    e.Effect = DragDropEffects.Move;
                                }
                                else {
                                    e.Effect = DragDropEffects.None;
                                }
                            }
                            else {
                                e.Effect = DragDropEffects.None;
                            }
                        }
                    };

                    // With ReadWrite, every press starts a drag, and DoDragDrop does not return
                    // until the drag ends. A press and release without movement reaches the
                    // self-drop branch of DragDrop, which performs the click. The pressed button
                    // is both the dragged button and the initial drop target.
                    markButton.MouseDown += (sender, args) => {
                        if (_Permissions == ModulePermissions.ReadWrite)
                        {
                            var button = sender as Button;
                            if (button != null && button.Tag is LinearMark mark)
                            {
                                _CurrentLinearMarkDropLocationButton = button;
                                _CurrentlyDraggedLinearMarkButton = button;
                                _MouseDownPosition = button.PointToScreen(Cursor.Position);
                                DoDragDrop(button, DragDropEffects.Move);
                            }
                        }
                    };
                }
                
                // Styling is applied to reused buttons as well, so each one shows its new mark's
                // image, abbreviation and description tooltip. The normal BackColor set here
                // removes any earlier highlight.
                if (lm != null) {
                    markButton.ImageAlign = ContentAlignment.MiddleCenter;
                    markButton.TextImageRelation = TextImageRelation.Overlay;
                    markButton.Tag = lm;
                    markButton.BackgroundImage = lm.MarkType.Image;
                    markButton.BackgroundImageLayout = ImageLayout.Center;
                    markButton.Padding = new Padding(0);
                    markButton.Margin = new Padding(0);
                    markButton.BackColor = SystemColors.Control;
                    markButton.FlatStyle = FlatStyle.Standard;
                    markButton.FlatAppearance.BorderSize = 1;
                    markButton.UseVisualStyleBackColor = true;
                    markButton.TextAlign = ContentAlignment.TopCenter;
                    markButton.Font = new Font(markButton.Font.FontFamily, 9, FontStyle.Regular);
                    markButton.Text = lm.MarkType.Abbreviation;
                    _ToolTip.SetToolTip(markButton, lm.MarkType.Description);
                }

                _CurrentMarksFlowLayoutPanel.Controls.Add(markButton);
                // Selects the button of the mark AddMark just created and clears the marker so
                // later rebuilds do not select it again.
                if (_NewestMark != null)
                {
                    if (_NewestMark == lm)
                    {
                        markButton.PerformClick();
                        _NewestMark = null;
                    }
                }
            }

            // Restores the highlight on the stored selected button object, since the restyling
            // above reset its colour.
            if (_CurrentSelectedLinearMarkButton != null)
            {
                _CurrentSelectedLinearMarkButton.BackColor = SystemColors.ActiveCaption;
                _CurrentSelectedLinearMarkButton.UseVisualStyleBackColor = true;
            }
        }

        /// <summary>
        /// Rebuilds the Unhide submenu with one item per mark type whose Visible is false. Clicking
        /// an item makes that type visible, rebuilds the type buttons and this menu, and then a
        /// background task saves every type and stores an ID-to-Visible dictionary in
        /// LinearMarkSettings. Dictionary.Add needs distinct IDs across the lookup.
        /// </summary>
        private void LoadHiddenMarksToShowList()
        {
            _UnhideMarkTypesToolStripMenuItem.DropDownItems.Clear();
            foreach (var hideMarkType in Lookups.LinearMarkTypeLookup.Where(lm => !lm.Visible))
            {
                var button = new ToolStripMenuItem(hideMarkType.Name, hideMarkType.Image);
                button.Tag = hideMarkType;
                button.Click += (sender, args) => {
                    ((LinearMarkType)((ToolStripMenuItem) sender).Tag).Visible = true;
                    LoadLinearMarkTypeList();
                    LoadHiddenMarksToShowList();
                    Task task = new Task(() => {
                        var dict = new Dictionary<int, bool>();
                        foreach (var linearMarkType in Lookups.LinearMarkTypeLookup) {
                            linearMarkType.Save();
                            dict.Add(linearMarkType.ID, linearMarkType.Visible);
                        }

                        LinearMarkSettings.LinearMarkTypeVisible = dict;
                        LinearMarkSettings.Save();
                    });
                    task.Start();
                };
                _UnhideMarkTypesToolStripMenuItem.DropDownItems.Add(button);
            }
        }

        /// <summary>
        /// Recreates the type panel: one button per visible type in ascending DisplayPriority,
        /// skipping the type described as "[Undefined]". Buttons are new on every call, so each
        /// gets a fresh set of handlers.
        /// </summary>
        private void LoadLinearMarkTypeList()
        {
            _AddNewFlowLayoutPanel.Controls.Clear();

            foreach (var markType in from linearMarkType in Lookups.LinearMarkTypeLookup
                where linearMarkType.Visible
                orderby linearMarkType.DisplayPriority
                select linearMarkType)
            {
                if (markType.Description != "[Undefined]")
                {
                    var button = new Button
                    {
                        AllowDrop = true,
                        TextAlign = ContentAlignment.MiddleLeft,
                        Width = 70,
                        Height = 60
                    };
                    button.Click += AddMarkButton_Click;
                    button.DragOver += (sender, args) => {
                        _CurrentMarkTypeDropLocationButton = sender as Button;
                        
                    };
                    button.DragLeave += (sender, args) => {
                        // Same edge auto-scroll as the mark panel. Here the panel starts at x = 62
                        // with width 864, so its right edge is at 926.
                        int formPointX = _AddNewFlowLayoutPanel.FindForm().PointToClient(_AddNewFlowLayoutPanel.Parent.PointToScreen(_AddNewFlowLayoutPanel.Location)).X;
                        int formWidth = _AddNewFlowLayoutPanel.Width + formPointX;
                        int mouseX = _AddNewFlowLayoutPanel.FindForm().PointToClient(Control.MousePosition).X;
                        while (mouseX >= formWidth)
                        {
                            _AddNewFlowLayoutPanel.HorizontalScroll.Value = _AddNewFlowLayoutPanel.HorizontalScroll.Value + 3;
                            mouseX = _AddNewFlowLayoutPanel.FindForm().PointToClient(Control.MousePosition).X;
                            _AddNewFlowLayoutPanel.Refresh();
                        }
                        while (mouseX <= formPointX)
                        {
                            if (_AddNewFlowLayoutPanel.HorizontalScroll.Value > 2)
                                _AddNewFlowLayoutPanel.HorizontalScroll.Value = _AddNewFlowLayoutPanel.HorizontalScroll.Value - 3;

                            mouseX = _AddNewFlowLayoutPanel.FindForm().PointToClient(Control.MousePosition).X;
                            _AddNewFlowLayoutPanel.Refresh();
                            
                        }


                    };
                    // A self-drop within 8 pixels clicks the button, which adds a mark of that
                    // type. Otherwise the dragged type moves to the drop button's index and
                    // DisplayPriority is renumbered from 1 in panel order, saving each type. For
                    // example, A, B, C, D with D dropped on A gives D=1, A=2, B=3, C=4.
                    button.DragDrop += (sender, args) => {
                        try {
                            var button = (Button) sender;
                            if (ReferenceEquals(button, _CurrentlyDraggedMarkTypeButton)) {
                                Point dropPosition = button.PointToScreen(Cursor.Position);
                                if (Math.Abs(_MouseDownPosition.X - dropPosition.X) < 8 && Math.Abs(_MouseDownPosition.Y - dropPosition.Y) < 8) {
                                    button.PerformClick();
                                }
                                return;
                            }
                            _AddNewFlowLayoutPanel.Controls.SetChildIndex(_CurrentlyDraggedMarkTypeButton, _AddNewFlowLayoutPanel.Controls.GetChildIndex(button));
                            var disp = 0;
                            // Invoked directly below, so the priority saves run synchronously on
                            // the UI thread.
                            ThreadStart thread = new(() =>
                            {

                                foreach (Control control in _AddNewFlowLayoutPanel.Controls)
                                {
                                    if (control is Button)
                                    {
                                        var markType = (LinearMarkType)control.Tag;
                                        markType.DisplayPriority = ++ disp;
                                        markType.Save();
                                    }
                                }
                            });

                        thread();
                        }
                        catch (Exception e) {
                            CommonUtils.DisplayException(e);
                        }
                    };
                    // Accepts only drags whose Button carries a LinearMarkType, so mark buttons
                    // cannot be dropped among the types.
                    button.DragEnter += (sender, e) => {
                        if (e.Data.GetDataPresent(typeof(Button))) {
                            var linearMarkType = ((Button)e.Data.GetData(typeof(Button))).Tag as LinearMarkType;
                            if (linearMarkType != null) {
                                e.Effect = DragDropEffects.Move;
                            } else {
                                e.Effect = DragDropEffects.None;
                            }
                        }
                    };
                    // A right press remembers the button for the Hide Mark Type menu item and
                    // opens that menu at the cursor. A left press starts a drag with the button as
                    // both dragged button and initial target.
                    button.MouseDown += (sender, args) => {
                        if (args.Button == MouseButtons.Right) {
                            _CurrentButtonToBeHidden = (Button)sender;
                            _HideMarkTypeContextMenuStrip.Show(Cursor.Position);
                        } else if (args.Button == MouseButtons.Left) {
                            var button = sender as Button;
                            if (button != null) {
                                _CurrentMarkTypeDropLocationButton = button;
                                _CurrentlyDraggedMarkTypeButton = button;
                                _MouseDownPosition = button.PointToScreen(Cursor.Position);
                                DoDragDrop(button, DragDropEffects.Move);
                            }
                        }
                    };

                    if (markType != null) {
                        // The add icon is overlaid at the bottom right, over the type's image as
                        // background, with a 7-point abbreviation at the top.
                        button.Image = Roadsoft.Shared.Properties.Resources.add;
                        button.ImageAlign = ContentAlignment.BottomRight;
                        button.TextImageRelation = TextImageRelation.Overlay;
                        button.Tag = markType;
                        button.BackgroundImage = markType.Image;
                        button.BackgroundImageLayout = ImageLayout.Center;
                        button.Padding = new Padding(0);
                        button.Margin = new Padding(0);
                        button.BackColor = SystemColors.Control;
                        button.FlatStyle = FlatStyle.Standard;
                        button.FlatAppearance.BorderSize = 1;
                        button.TextAlign = ContentAlignment.TopCenter;
                        button.Text = markType.Abbreviation;
                        button.Font = new Font(button.Font.FontFamily, 7, FontStyle.Regular);
                        _ToolTip.SetToolTip(button, markType.Description);   
                    }

                    // Users without ReadWrite see the types, but the disabled buttons cannot be
                    // clicked or dragged.
                    if (_Permissions != ModulePermissions.ReadWrite) {
                        button.Enabled = false;
                    }
                _AddNewFlowLayoutPanel.Controls.Add(button);
                }
            }
        }

        /// <summary>
        /// Makes the mark the manager's current mark and rebuilds the grid for it. The
        /// PropertyChanged handler moves from the previously shown mark (kept in the grid's Tag) to
        /// this one, so only edits to the shown mark set NeedsSaving. Rows follow in order: type
        /// with an edit button, material, offset side, offset with unit, width with unit, recessed,
        /// memo and a delete link.
        /// </summary>
        private void PopulateSmartPropertyGrid(LinearMark mark)
        {
            // Assign our LinearMark
            _LMDataManager.CurrentLinearMark = mark;
            // The grid's Tag is the only record of the shown mark. RefreshForm, the trash button
            // and the delete link all read it.
            var oldLinearMark = _SmartPropertyGrid.Tag as LinearMark;
            if (oldLinearMark != null)
            {
                oldLinearMark.PropertyChanged -= LinearMark_PropertyChanged;
            }
            _SmartPropertyGrid.Clear();
            _SmartPropertyGrid.CommentsVisibility = true;
            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.CommentsHeight = 50;
            _SmartPropertyGrid.Tag = mark;
            mark.PropertyChanged += LinearMark_PropertyChanged;
            // Row ids come from the Field enum, and the hyperlink handler recognises the delete
            // row by Field.Delete.
            PropertyEnumerator rootPE = _SmartPropertyGrid.AppendRootCategory((int)Field.Root, "Linear Mark");

            // Linear Mark Name
            string category, name;
            PropertyEnumerator property;
            // Fills category and display name for the property the lambda selects. The same
            // pattern repeats for each row.
            SharedUtils.SmartPropertyGridInformation(out category, out name, () => mark.MarkType);
            property =
                _SmartPropertyGrid.AppendProperty(rootPE, (int)Field.MarkType, category, mark, name, null,
                    new PropertyValueDisplayedAsAttribute(false, Lookups.LinearMarkTypeLookup.ToArray()));
            // The "button" feel adds an in-place button. SmartPropertyGrid_InPlaceCtrlVisible sets
            // its caption to "Edit Type", and clicking it raises PropertyButtonClicked, which
            // opens the type picker.
            PropertyFeel feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            feel.Name = "Edit";
            property.Property.Feel = feel;
            // Values are read-only only when the permissions equal Read exactly.
            property.Property.Value.ReadOnly = (_Permissions == ModulePermissions.Read);

            // Material
            SharedUtils.SmartPropertyGridInformation(out category, out name, () => mark.Material);
            property = _SmartPropertyGrid.AppendProperty(rootPE, (int)Field.Material, category, mark, name, null,
                new PropertyValueDisplayedAsAttribute(false, MaterialLookup.ToArray()));
            property.Property.Value.ReadOnly = (_Permissions == ModulePermissions.Read);

            // Offset side
            SharedUtils.SmartPropertyGridInformation(out category, out name, () => mark.OffsetSide);
            property = _SmartPropertyGrid.AppendProperty(rootPE, (int)Field.OffsetSide, category, mark, name, null,
                new PropertyValueDisplayedAsAttribute(false, OffsetSideLookup.ToArray()));
            property.Property.Value.ReadOnly = (_Permissions == ModulePermissions.Read);

            // Offset 
            SharedUtils.SmartPropertyGridInformation(out category, out name, () => mark.Offset);
            property = _SmartPropertyGrid.AppendProperty(rootPE, (int)Field.Offset, category, mark, name, null);
            property.Property.Value.ReadOnly = (_Permissions == ModulePermissions.Read);
            // Accepts offsets from 0 to 999.99.
            property.Property.Value.Validator = new PropertyValidatorMinMaxEx(0M, 999.99M);

            // Offset Unit
            SharedUtils.SmartPropertyGridInformation(out category, out name, () => mark.OffsetUnit);
            // Adds OffsetUnit as a second value on the same row. The unit look and the "editunit"
            // feel show and edit the number and the unit together.
            property.Property.AddValue("unit", mark, name);
            property.Property.Look = new PropertyUnitLook();
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            property.Property.Value.ReadOnly = (_Permissions == ModulePermissions.Read);

            // Width
            SharedUtils.SmartPropertyGridInformation(out category, out name, () => mark.Width);
            property = _SmartPropertyGrid.AppendProperty(rootPE, (int)Field.Width, category, mark, name, null);
            property.Property.Value.ReadOnly = (_Permissions == ModulePermissions.Read);
            // Same 0 to 999.99 range as the offset.
            property.Property.Value.Validator = new PropertyValidatorMinMaxEx(0M, 999.99M);

            // Width Unit
            SharedUtils.SmartPropertyGridInformation(out category, out name, () => mark.WidthUnit);
            property.Property.AddValue("unit", mark, name);
            property.Property.Look = new PropertyUnitLook();
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            property.Property.Value.ReadOnly = (_Permissions == ModulePermissions.Read);

            // Bit if the asphalt is recessed when we put the lines on
            SharedUtils.SmartPropertyGridInformation(out category, out name, () => mark.Recessed);
            property = _SmartPropertyGrid.AppendProperty(rootPE, (int)Field.OffsetSide, category, mark, name, "Is the linear marking recessed?");
            // Replaces the raw values with Yes and No labels.
            property.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });
            property.Property.Value.ReadOnly = (_Permissions == ModulePermissions.Read);

            // Memo
            SharedUtils.SmartPropertyGridInformation(out category, out name, () => mark.Memo);
            property = _SmartPropertyGrid.AppendProperty(rootPE, (int)Field.Memo, category, mark, name, null);
            property.Property.Look = new PropertyMultilineEditLook();
            // The memo row is three rows tall and uses a multi-line editor.
            property.Property.HeightMultiplier = (int)3;
            property.Property.Value.ReadOnly = (_Permissions == ModulePermissions.Read);

            // Delete button
            property = _SmartPropertyGrid.AppendHyperLinkProperty(rootPE, (int)Field.Delete, "Delete",
                "Delete the linear mark from the segment");

            // disable the delete button on read only
            if(_Permissions != ModulePermissions.ReadWrite)
            {
                // The link is disabled and drawn grey for anyone without ReadWrite. The click
                // handler checks the permissions as well.
                _SmartPropertyGrid.EnableProperty(property, false);
                property.Property.DisabledForeColor = Color.Gray;
            }
        }

        #endregion

        #endregion

        #region Public events

        /// <summary>
        /// Raised by the CurrentSegment setter on a real change. The form itself listens to refresh
        /// its controls.
        /// </summary>
        public event EventHandler CurrentSegmentChanged;

        protected virtual void OnCurrentSegmentChanged()
        {
            var evnt = CurrentSegmentChanged;
            evnt?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised at the end of every Save.
        /// </summary>
        public event EventHandler LinearMarkEdit;

        protected virtual void OnLinearMarkEdit()
        {
            var evnt = LinearMarkEdit;
            evnt?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Adds a mark of the type at panel position i by clicking that type button; out-of-range
        /// indexes are ignored. For example, i = 0 adds the leftmost visible type.
        /// </summary>
        public void AddMarkByOrder(int i)
        {
            if (i < 0 || i >= _AddNewFlowLayoutPanel.Controls.Count)
            {
                return;
            }
            var control = _AddNewFlowLayoutPanel.Controls[i];
            if (control is Button)
            {
                ((Button) control).PerformClick();
            }
        }

        /// <summary>
        /// Assigns offsets from the panel order: descending child index when the direction of
        /// travel is Right, ascending otherwise. For buttons A, B, C, Left gives A=0, B=1, C=2 and
        /// Right gives C=0, B=1, A=2. It then saves the segment and every mark, clears NeedsSaving,
        /// raises LinearMarkEdit and notifies the manager. CurrentSegment must be set, and every
        /// control in the panel must carry a LinearMark tag.
        /// </summary>
        public void Save()
        {
            IEnumerable<Control> ordered;
            if (CurrentSegment.DirectionOfTravel == DirectionOfTravel.Right)
            {
                ordered =

                _CurrentMarksFlowLayoutPanel.Controls.Cast<Control>()
                    .OrderByDescending(c => _CurrentMarksFlowLayoutPanel.Controls.GetChildIndex(c));
            }
            else
            {
                ordered =
                    _CurrentMarksFlowLayoutPanel.Controls.Cast<Control>()
                        .OrderBy(c => _CurrentMarksFlowLayoutPanel.Controls.GetChildIndex(c));
            }
            var index = 0;
            foreach(var c in ordered) {
                (c.Tag as LinearMark).SetLeftToRightOffset(index, ordered.Count());
                index++;
            }

            CurrentSegment.Save();

            // Every mark in the list is saved, including marks with negative IDs that the panel
            // does not show.
            foreach (LinearMark lm in MarkList)
            {
                lm.Save();
            }
            NeedsSaving = false;
            OnLinearMarkEdit();
            _LMDataManager.LinearMarkDataUpdated();
        }

        /// <summary>
        /// Replaces the segment's marks with new marks of the snapshot types. It deletes each
        /// current mark, clears the list, adds one mark per type without saving, and then does one
        /// Save, a rebuild and a default selection. Nothing happens before any add or delete has
        /// taken a snapshot.
        /// </summary>
        public void UseLastMarks()
        {
            if (_LastMarkAddedToList == null)
            {
                return;
            }

            foreach (var mark in MarkList)
            {
                LinearMark.Delete(mark);
            }

            MarkList.Clear();

            // A lazy query over the snapshot object. AddMark assigns a new snapshot to the field
            // instead of changing this one, so enumerating the types is unaffected by the adds.
            var types = _LastMarkAddedToList.Where(lm => true);

            // Hushed so each AddMark does not start a rebuild. The rebuild runs once after Save.
            using (new HushHelper(_LIST_CHANGED_HUSHER)) {
                foreach (var bleh in types) {
                    AddMark(bleh, false);
                }
            }
            this.Save();
            LoadExistingMarkList();
            DefaultMarkSelection();
        }

        #endregion

        #region Event handlers

        #region Button metheds

        #region Add mark button method

        /// <summary>
        /// The type comes from the button's Tag, and the new mark and segment are saved
        /// immediately.
        /// </summary>
        private void AddMarkButton_Click(object sender, EventArgs e)
        {
            try
            {
                var lmType = (LinearMarkType)((Button)sender).Tag;
                AddMark(lmType);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        #endregion

        #region Hide Mark Type

        /// <summary>
        /// Hides the type whose button was last right-clicked and rebuilds the type panel right
        /// away. A background task saves every type and stores the ID-to-Visible dictionary in
        /// LinearMarkSettings.
        /// </summary>
        private void HideMarkTypeToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                if (_CurrentButtonToBeHidden != null) {
                    var type = (LinearMarkType) _CurrentButtonToBeHidden.Tag;
                    type.Visible = false;
                    Task task = new Task(() => {
                        var dict = new Dictionary<int, bool>();
                        foreach (var linearMarkType in Lookups.LinearMarkTypeLookup) {
                            linearMarkType.Save();
                            if (linearMarkType == type) {
                                linearMarkType.Visible = false;
                            }
                            dict.Add(linearMarkType.ID, linearMarkType.Visible);
                        }

                        LinearMarkSettings.LinearMarkTypeVisible = dict;
                        LinearMarkSettings.Save();
                    });
                    task.Start();
                    LoadLinearMarkTypeList();
                }
            } catch (Exception ex) {
                CommonUtils.DisplayException(ex);
            }
        }

        #endregion

        #region Trash can button method

        /// <summary>
        /// Deletes the mark shown in the grid after confirmation. Nothing happens when the list is
        /// empty.
        /// </summary>
        private void TrashCan_Click(object sender, EventArgs e)
        {
            try
            {
                if (MarkList.Count > 0)
                {
                    DeleteLinearMark((LinearMark)_SmartPropertyGrid.Tag, true);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        #endregion

        #region Invert mark order button method

        private void InvertOrderPerspectiveButton_Click(object sender, EventArgs e)
        {
            try
            {
                InvertMarkOrder();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        #endregion

        #region Mark button method

        /// <summary>
        /// Removes the highlight from the previously selected button, highlights this one and loads
        /// its mark into the grid. The button's Tag must be a LinearMark.
        /// </summary>
        private void LinearMark_Click(object sender, EventArgs e)
        {
            try
            {
                var button = (Button)sender;
                if (_CurrentSelectedLinearMarkButton != null)
                {
                    _CurrentSelectedLinearMarkButton.BackColor = SystemColors.Control;
                    _CurrentSelectedLinearMarkButton.UseVisualStyleBackColor = true;
                }
                _CurrentSelectedLinearMarkButton = button;
                button.BackColor = SystemColors.ActiveCaption;
                var linearMark = (LinearMark)button.Tag;
                PopulateSmartPropertyGrid(linearMark);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        #endregion

        #region Use last marks button method

        private void UseLastMarksButton_Click(object sender, EventArgs e)
        {
            try
            {
                UseLastMarks();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        #endregion

        #region Print Button   --> We need linear and segment....

        /// <summary>
        /// Does nothing until a mark button is selected. The ID passed to PrintRequested is the
        /// current segment's ID.
        /// </summary>
        private void PrintButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_CurrentSelectedLinearMarkButton?.Tag == null)
                {
                    return;
                }

                OnPrintRequested(CurrentSegment.ID);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion
        #region Settings button
        /// <summary>
        /// The Defaults button opens the settings menu at the cursor: edit defaults, edit mark
        /// types, or unhide types.
        /// </summary>
        private void SettingsButton_Click(object sender, EventArgs e) {
            try {
                _SettingsContextMenuStrip.Show(Cursor.Position);
            } catch (Exception ex) {
                CommonUtils.DisplayException(ex);
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                Save();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        #endregion

        #endregion
        #region Textbox events

        /// <summary>
        /// Copies a changed UserLength into the length box. Because both sides check for inequality
        /// first, the box and the segment do not update each other in a loop.
        /// </summary>
        private void CurrentSegment_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "UserLength")
                {
                    if (_MeasuredLengthTextBox.Value != CurrentSegment.UserLength)
                    {
                        _MeasuredLengthTextBox.Value = CurrentSegment.UserLength;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        #endregion
        
        #region Combo box events

        /// <summary>
        /// For a non-null segment, copies unit, length and marking status into the controls under
        /// the segment-changed hush and enables them. A null segment disables all three controls.
        /// </summary>
        private void LinearMarkDataCollectForm_CurrentSegmentChanged(object sender, EventArgs e)
        {
            try
            {
                if (CurrentSegment != null)
                {
                    using (new HushHelper(_SEGMENT_CHANGED)) {
                        if ((string) _UnitsCombobox.SelectedItem != SharedUtils.GetDescription(CurrentSegment.UserLengthUnit)) {
                            _UnitsCombobox.SelectedItem =
                                SharedUtils.GetDescription(CurrentSegment.UserLengthUnit);
                        }

                        if (_MeasuredLengthTextBox.Value != CurrentSegment.UserLength) {
                            _MeasuredLengthTextBox.Value = CurrentSegment.UserLength;
                        }
                        _MarkingsComboBox.Text = PortableUtils.GetEnumDescription(CurrentSegment.MarkingStatus);
                    }

                    _MeasuredLengthTextBox.Enabled = true;
                    _UnitsCombobox.Enabled = true;
                    _MarkingsComboBox.Enabled = true;
                }
                else
                {
                    _UnitsCombobox.Enabled = false;
                    _MeasuredLengthTextBox.Enabled = false;
                    _MarkingsComboBox.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Rebuilds and reselects on adds, removes and resets. Edits to a mark's properties
        /// (ItemChanged) and changes made while hushed are ignored.
        /// </summary>
        private void MarkList_ListChanged(object s, ListChangedEventArgs e)
        {
            try
            {
                if (!HushHelper.IsKeyHushed(_LIST_CHANGED_HUSHER) && e.ListChangedType != ListChangedType.ItemChanged) {
                    LoadExistingMarkList();
                    DefaultMarkSelection();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Every property change except LtoROffset sets NeedsSaving, so offset renumbering during
        /// reorder, invert and Save does not start the Save blinker.
        /// </summary>
        private void LinearMark_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName != "LtoROffset")
                {
                    NeedsSaving = true;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Sets NeedsSaving and notifies the manager for every length or unit change, hushed or
        /// not.
        /// </summary>
        private void MeasuredLength_ValueChanged(object s, EventArgs e)
        {
            try {
                NeedsSaving = true;
                _LMDataManager.LinearMarkDataUpdated();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        #endregion

        #region Smart property grid events

        /// <summary>
        /// Only the delete link is handled. With ReadWrite it deletes the shown mark after
        /// confirmation.
        /// </summary>
        private void SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                if (e.PropertyEnum.Property.Id == (int)Field.Delete)
                {
                    if (_Permissions == ModulePermissions.ReadWrite)
                    {
                        var mark = (LinearMark)_SmartPropertyGrid.Tag;
                        DeleteLinearMark(mark, true);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Sets the caption of the in-place button on the mark type row.
        /// </summary>
        private void SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                var button = e.InPlaceCtrl as PropInPlaceButton;
                if (button != null)
                {
                    button.ButtonText = "Edit Type";
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Opens the type picker without blocking, with its top edge at the cursor and its width
        /// centred on it. On OK while closing, the selected button's mark gets the new type with
        /// position MarkList.Count, and the panel and grid are rebuilt. The selected button must
        /// still hold a LinearMark at that time.
        /// </summary>
        private void SmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
        {
            try
            {
                var emt = new EditMarkTypeForm();
                
                emt.StartPosition = FormStartPosition.Manual;
                // For example, a 300-pixel-wide picker and a cursor at x = 800 put the picker's
                // left edge at 650.
                emt.SetDesktopLocation(Cursor.Position.X - (emt.Width / 2) , Cursor.Position.Y);
                
                emt.Closing += (o, args) => {
                    if (emt.DialogResult == DialogResult.OK)
                    {
                        var mark = (LinearMark)_CurrentSelectedLinearMarkButton.Tag;
                        mark.SetType(emt.SelectedType, CurrentSegment.DirectionOfTravel, MarkList.Count);
                        LoadExistingMarkList();
                        PopulateSmartPropertyGrid((LinearMark)_CurrentSelectedLinearMarkButton.Tag);
                    }
                };

                emt.Show(this);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion

        #region HasUnsavedChanges timer

        /// <summary>
        /// Alternates the Save button between Control and ActiveCaption on each tick, so at 750 ms
        /// one blink cycle takes 1.5 s. It stops when NeedsSaving turns false.
        /// </summary>
        private void HasUnsavedChangesTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (_SaveButton.BackColor == SystemColors.Control)
                {
                    _SaveButton.BackColor = SystemColors.ActiveCaption;
                }
                else
                {
                    _SaveButton.BackColor = SystemColors.Control;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        #endregion
        #region Context menu strip stuff...
        /// <summary>
        /// Creates the shared lookup-manager dictionary once, keyed by this module's type name. It
        /// then opens the lookup editor for the linear default lookup with the form's permissions.
        /// </summary>
        private void EditMarkTypeDefaultsToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                if (EnhancedLookupTableEditForm.LookupManagerDictionary == null) {
                    EnhancedLookupTableEditForm.LookupManagerDictionary =
                        new Dictionary<string, ILookupManager>();
                    EnhancedLookupTableEditForm.LookupManagerDictionary.Add(Lookups.Instance().ModuleType.Name,
                        new Lookups());
                }
                
                EnhancedLookupTableEditForm.ShowDialogSingleModule(Lookups.Instance().ModuleType.Name,
                    Lookups.LinearDefaultLookup, _Permissions);
            } catch (Exception ex) {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Modal type editor. Its static add, edit and delete events reach
        /// MarkTypeEditorForm_MarkTypeListChanged, which reloads this form.
        /// </summary>
        private void EditMarkTypesToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                using (MarkTypeEditorForm mtef = new MarkTypeEditorForm(_LMDataManager.LinearMarkLayer, _Permissions)) {
                    mtef.ShowDialog(this);   
                }
            } catch (Exception ex) {
                CommonUtils.DisplayException(ex);
            }
        }
        #endregion
        #endregion

        private void DisplayAccessDeniedMessage()
        {
            MessageBox.Show("You do not have write permissions for the Linear Pavement Mark Layer", "Permission Denied.",
                  MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Row ids for the grid. Root is 0 and the rows use distinct negative values, and the
        /// delete link is recognised by Delete.
        /// </summary>
        private enum Field
        {
            Root = 0,
            MarkType = -1,
            Material = -2,
            Width = -3,
            Offset = -4,
            OffsetSide = -5,
            Memo = -6,
            LtoROffset = -8,
            Delete = -12
        }

        public event PrintRequestedEventHandler PrintRequested;

        /// <summary>
        /// The handler is copied to a local so it cannot become null between the check and the
        /// call.
        /// </summary>
        private void OnPrintRequested(int markID)
        {
            var handler = PrintRequested;
            if (handler != null)
            {
                handler(markID);
            }
        }

        /// <summary>
        /// Type button last right-clicked, read by the Hide Mark Type menu item.
        /// </summary>
        private Button _CurrentButtonToBeHidden;

        /// <summary>
        /// With no marks, the status is set to None and saved without asking. Otherwise, after
        /// confirmation, all of the segment's marks are deleted and the list, panel and grid are
        /// emptied; then the status is set to None and saved.
        /// </summary>
        private void _SetToNoneButton_Click(object sender, EventArgs e) {
            try {
                if(_MarkList.Count == 0) {
                    CurrentSegment.MarkingStatus = MarkingStatus.None;
                    _MarkingsComboBox.Text = PortableUtils.GetEnumDescription(CurrentSegment.MarkingStatus);
                    Save();
                    return;
                }
                if (MessageBox.Show("Delete all marks on segment and set status to None?", "Are You Sure?",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No) {
                    return;
                }

                LinearMark.Delete(CurrentSegment);
                MarkList.Clear();
                LoadExistingMarkList();
                _SmartPropertyGrid.Clear();

                CurrentSegment.MarkingStatus = MarkingStatus.None;
                _MarkingsComboBox.Text = PortableUtils.GetEnumDescription(CurrentSegment.MarkingStatus);
                Save();
            } catch (Exception ex) {
                CommonUtils.DisplayException(ex, this);
            }
        }
    }
}
