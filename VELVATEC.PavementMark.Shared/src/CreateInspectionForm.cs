/*
 * Shows a dialog where the user creates, edits or deletes one inspection for a framework segment
 * by using a property grid. Both public constructors chain to the private one, which builds the
 * controls and stores the data manager. Each then sets `_Inspection`, subscribes to its change
 * events, attaches the segment's highest-priority linear mark and fills the grid, whose rows all
 * target `_Inspection`. Save validates the values, creates or updates the inspection depending on
 * `_Action`, notifies the data manager and closes. In Roadsoft only, an "Add" link under Condition
 * opens a lookup editor and then rebuilds the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.Forms;
using VELVATEC.Roadsoft.Shared.OM;
using VisualHint.SmartPropertyGrid;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;


namespace VELVATEC.PavementMark.Shared.Linear
{
  /// <summary>
  /// Form to create or edit an inspection.
  /// </summary>
  public class CreateInspectionForm : RSLDCBaseForm
  {
    // Define fields of the inspection form.
    private enum Field
    {
      /// <summary>
      /// Negative values serve as the grid property ids passed to AppendProperty; the hyperlink
      /// handler casts the clicked property's Id back to this enum to decide what to do.
      /// </summary>
      Condition = -1,
      Inspector = -2,
      Date = -3,
      WorkPriority = -4,
      NightInspection = -5,
      Memo = -6,
      AddToInspector = -7,
      AddToCondition = -8
    }

    // Determine what kind of form it is creating a new item or editing an existing one.
    private enum FormType
    {
      Create,
      Edit
    }

    /// <summary>
    /// Set by the private constructor, which runs before either public constructor's body, so it is
    /// already usable there.
    /// </summary>
    private LinearMarkDataManagerBase _LMDataManager;
    private Inspection _Inspection;
    /// <summary>
    /// Readonly, but assignable in the public constructors; Save branches on it and throws for any
    /// other value.
    /// </summary>
    private readonly FormType _Action;
    /// <summary>
    /// Background colour that marks the rows the user is expected to fill.
    /// </summary>
    private Color _RequiredColor = Color.LightGoldenrodYellow;

    private IContainer components;
    private TableLayoutPanel tableLayoutPanel1;
    private FlowLayoutPanel flowLayoutPanel1;
    private Button _CancelButton;
    private Button _SaveButton;
    private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
    private TableLayoutPanel tableLayoutPanel2;
    private Button _DeleteButton;

    #region Constructor

    /// <summary>
    /// Add Constructor for creating an inspection (populates with empty values)
    /// </summary>
    /// <param name="lmDataManager">Linear Mark Data Manager</param>
    /// <param name="fwSeg">IFramework Segment</param>
    public CreateInspectionForm(LinearMarkDataManagerBase lmDataManager, IFrameworkSegment fwSeg) : this(lmDataManager)
    {
      // A new inspection for the segment, with the inspector defaulted to the data manager's work
      // crew.
      _Inspection = new Inspection(fwSeg)
      {
        Inspector = lmDataManager.WorkCrew
      };
      // Subscribed before the grid is built, so if the next call raises a change, the refresh runs
      // against a grid that is still empty.
      _Inspection.PropertyChanged += _Inspection_PropertyChanged;
      // get the technical information from the highest priority among the mark inventories from the same segment.
      LinearMark highestPriority = _LMDataManager.GetHighestPriorityLinearMark(fwSeg);
      _Inspection.SetHighestPriorityLinearMark(highestPriority);
      // populate the Smart Property Grid
      PopulateSmartPropertyGrid();
      _Action = FormType.Create;
      // A new inspection has no stored record yet, so Delete is hidden in create mode.
      _DeleteButton.Visible = false;
    }
    /// <summary>
    /// Construct for editing an inspection populates form using values of passed in inspection
    /// </summary>
    /// <param name="lmDataManager">Linear Mark Data Manager</param>
    /// <param name="fwSeg">IFramework Segment</param>
    /// <param name="currentInspection">Inspection</param>
    public CreateInspectionForm(LinearMarkDataManagerBase lmDataManager, IFrameworkSegment fwSeg, Inspection currentInspection) : this(lmDataManager)
    {
      // The grid edits this same object, so its values are changed in place as the user types.
      this._Inspection = currentInspection;
      _Inspection.PropertyChanged += _Inspection_PropertyChanged;
      // get the technical information from the highest priority among the mark inventories from the same segment.
      LinearMark highestPriority = _LMDataManager.GetHighestPriorityLinearMark(fwSeg);
      _Inspection.SetHighestPriorityLinearMark(highestPriority);
      // populate the Smart Property Grid
      PopulateSmartPropertyGrid();
      // The designer sets the caption to "Create Inspection"; edit mode replaces it here.
      Text = @"Edit Inspection";        // Edit Text
      _Action = FormType.Edit;
    }
    /// <summary>
    /// Base constructor.
    /// </summary>
    private CreateInspectionForm(LinearMarkDataManagerBase lmDataManager)
    {
      // Must come first: the buttons and grid stay null until InitializeComponent creates them,
      // and the lines below set their images and style.
      InitializeComponent();
      _CancelButton.Image = Roadsoft.Shared.Properties.Resources.cancel;
      _SaveButton.Image = Roadsoft.Shared.Properties.Resources.accept;
      _DeleteButton.Image = global::VELVATEC.PavementMark.Shared.Properties.Resources.delete;
      _LMDataManager = lmDataManager;
      // Change the comment style
      _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Populate the smart property grid.
    /// </summary>
    private void PopulateSmartPropertyGrid()
    {
      // first clear everything.
      _SmartPropertyGrid.Clear();
      // Activate the comment panel.
      _SmartPropertyGrid.CommentsVisibility = true;
      // Expands all rows so the Memo row and the Condition "Add" child link show without a click.
      _SmartPropertyGrid.ExpandAllProperties(true);
      _SmartPropertyGrid.CommentsHeight = 60;

      // variables to hold the smart property grid information
      string label;
      string comments;

      // Root Category: Inspection
      PropertyEnumerator inspectionCategory = _SmartPropertyGrid.AppendRootCategory(0, "Inspection");

      /* Field: Date */
      SharedUtils.SmartPropertyGridInformation(out label, out comments, () => _Inspection.Date);
      // The enum value cast to int becomes the property id; the label and comment come from
      // SharedUtils for the Date property of `_Inspection`.
      PropertyEnumerator dateEnum = _SmartPropertyGrid.AppendProperty(inspectionCategory, (int) Field.Date, label, _Inspection, comments, null);
      // Shows and edits the date as month/day/year only; the validator applies the small-date rule
      // that create-mode Save checks again.
      dateEnum.Property.Look = new PropertyDateTimeLook("MM/dd/yyyy");
      dateEnum.Property.BackColor = _RequiredColor;
      dateEnum.Property.Value.Validator = new PropertyValidatorSmallDateOnly();
      

      /* Field: Inspector */
      SharedUtils.SmartPropertyGridInformation(out label, out comments, () => _Inspection.Inspector);
      PropertyEnumerator inspectorEnum = _SmartPropertyGrid.AppendProperty(inspectionCategory, (int) Field.Inspector, label, _Inspection, comments, null);
      inspectorEnum.Property.BackColor = _RequiredColor;

      // Field Condition
      SharedUtils.SmartPropertyGridInformation(out label, out comments, () => _Inspection.Condition);
      // The Condition row is shown as a list built from the condition lookup values at the moment
      // this runs, which is why the grid is rebuilt after a value is added.
      PropertyEnumerator conditionEnum = _SmartPropertyGrid.AppendProperty(inspectionCategory, (int) Field.Condition, label, _Inspection, comments, null,
        new PropertyValueDisplayedAsAttribute(false, Lookups.ConditionLookup.ToArray()));
      conditionEnum.Property.BackColor = _RequiredColor;


      // if Roadsoft append the "Add" link as the first child.  This allows the user to add entries to the lookup table.
      if (_LMDataManager.SoftwareProduct == LinearMarkDataManagerBase.SoftwareProductEnum.Roadsoft)
      {
        // A child link of the Condition row; its id reaches
        // `_SmartPropertyGrid_HyperLinkPropertyClicked` as `Field.AddToCondition`.
        _SmartPropertyGrid.AppendHyperLinkProperty(conditionEnum, (int)Field.AddToCondition, "Add", "Add new value to lookup table");
      }

      /* Field: Night Inspection */
      SharedUtils.SmartPropertyGridInformation(out label, out comments, () => _Inspection.NightInspection);
      PropertyEnumerator nightInspectionEnum = _SmartPropertyGrid.AppendProperty(inspectionCategory, (int) Field.NightInspection, label, _Inspection, comments, null);
      nightInspectionEnum.Property.BackColor = _RequiredColor;

      /* Field: Memo */
      SharedUtils.SmartPropertyGridInformation(out label, out comments, () => _Inspection.Memo);
      PropertyEnumerator memoEnum = _SmartPropertyGrid.AppendProperty(inspectionCategory, (int) Field.Memo, label, _Inspection, comments, null);
      memoEnum.Property.Look = new PropertyMultilineEditLook();
      // Gives the memo three row heights for multi-line text.
      memoEnum.Property.HeightMultiplier = 3;
    }

    private void _Inspection_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      try
      {
        // Makes the grid re-read `_Inspection` so changes made in code, such as a condition set
        // from the hyperlink, appear on screen.
        _SmartPropertyGrid.Refresh();
      }
      catch (Exception ex)
      {
        CommonUtils.DisplayException(ex);
      }
    }
    /// <summary>
    /// Save the inspection
    /// </summary>
    private void _SaveButton_Click(object sender, EventArgs e)
    {
      try
      {
        // Each mode checks different things. Create checks the small-date rule, a non-empty
        // inspector and a chosen condition. Edit checks the date against the SqlDateTime range and
        // the condition, with no inspector check.
        if (_Action == FormType.Create)
        {
          // check for Date
          if (!_Inspection.Date.IsValidSmallDateTime())
          {
            MessageBox.Show(@"Please select a valid date.", @"Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
          }
          // check for Inspector
          if (_Inspection.Inspector.Equals(""))
          {
            MessageBox.Show(@"Please enter an Inspector Name.  It is left empty.", @"Condition Undefined", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
          }
          // check for Condition
          if (_Inspection.Condition.ID == 0)
          {
            MessageBox.Show(@"Please choose a condition.  It is not defined.", @"Condition Undefined", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
          }

          // Create takes the inspection by ref and may replace it, so the data manager receives
          // whatever instance Create leaves in `_Inspection`.
          Inspection.Create(ref _Inspection);
          _LMDataManager.AddCreatedInspection(_Inspection);
        }
        else if (_Action == FormType.Edit)
        {
          // check for Date
          if ((_Inspection.Date.CompareTo((DateTime) SqlDateTime.MinValue) < 0) ||
              (_Inspection.Date.CompareTo((DateTime) SqlDateTime.MaxValue) > 0))
          {
            MessageBox.Show(@"Please select a valid date.", @"Invalid Date", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
          }
          // check for Condition
          if (_Inspection.Condition.ID == 0)
          {
            MessageBox.Show(@"Please choose a condition.  It is not defined.", @"Condition Undefined", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
          }
          // Edit saves the existing record and then tells the data manager that it changed.
          _Inspection.Update();
          _LMDataManager.UpdatedInspection(_Inspection);
        }
        else
        {
          // Shouldn't get here.
          throw new InvalidEnumArgumentException();
        }
        // Reached only when saving succeeds; a failed check returns early and an exception is
        // shown, and in both cases the dialog stays open.
        Close();
      }
      catch (Exception exc)
      {
        CommonUtils.DisplayException(exc);
      }
    }

    private void _CancelButton_Click(object sender, EventArgs e)
    {
      try
      {
        Close();
      }
      catch (Exception exc)
      {
        CommonUtils.DisplayException(exc);
      }
    }

    /// <summary>
    /// Handle a click of the hyperlink label.
    /// </summary>
    private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
    {
      try
      {
        // get the lookup manager
        ILookupManager lookupManager = Lookups.Instance();
        // handle the hyperlink
        switch ((Field) e.PropertyEnum.Property.Id)
        {
          case Field.AddToCondition:
            // Opens the lookup editor for conditions, with the lookup's default value as the
            // starting value.
            ConditionLookupValue conditionLookupValue = EnhancedLookupValueEditForm.ShowDialog<ConditionLookupValue>(
              Lookups.ConditionLookup.Default(), Lookups.ConditionLookup, lookupManager, "Inspection Condition");
            // A result equal to the default is taken to mean nothing was added, so the inspection
            // and grid stay as they are.
            if (conditionLookupValue != Lookups.ConditionLookup.Default())
            {
              // set the condition.
              _Inspection.Condition = conditionLookupValue;
              // refresh the list in the smart property grid.
              Lookups.ConditionLookup.Refresh();
              // The lookup is refreshed first because PopulateSmartPropertyGrid reads the
              // condition list when it builds the Condition row; the grid is then rebuilt so the
              // new entry appears.
              PopulateSmartPropertyGrid();
            }
            break;

          default:
            // Any link id other than AddToCondition ends up in the catch below and is shown as an
            // error.
            throw new ArgumentOutOfRangeException();
        }
      }
      catch (Exception exc)
      {
        CommonUtils.DisplayException(exc);
      }
    }

    /// <summary>
    /// Runs with no try/catch, unlike the other handlers.
    /// </summary>
    private void _DeleteButton_Click(object sender, EventArgs e)
    {
      // Deletes the stored record, removes the inspection from the data manager's list, then
      // raises the same update notice Save uses in edit mode.
      _Inspection.Delete();
      _LMDataManager.Inspections.Remove(_Inspection);
      _LMDataManager.UpdatedInspection(_Inspection);
      Close();
    }
    #endregion

    #region Designer

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // `components` is declared but never assigned in InitializeComponent, so only the base
      // form's disposal does any work.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out the grid filling the top row of a one-column table. The bottom row holds Delete on
    /// the left, with Cancel and Save in a right-to-left flow on the right. Only the grid's
    /// hyperlink click and the three button clicks are wired to handlers.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(CreateInspectionForm));
      tableLayoutPanel1 = new TableLayoutPanel();
      _SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
      tableLayoutPanel2 = new TableLayoutPanel();
      flowLayoutPanel1 = new FlowLayoutPanel();
      _CancelButton = new Button();
      _SaveButton = new Button();
      _DeleteButton = new Button();
      tableLayoutPanel1.SuspendLayout();
      ((ISupportInitialize) _SmartPropertyGrid).BeginInit();
      tableLayoutPanel2.SuspendLayout();
      flowLayoutPanel1.SuspendLayout();
      SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      tableLayoutPanel1.AutoSize = true;
      tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      tableLayoutPanel1.ColumnCount = 1;
      tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
      tableLayoutPanel1.Controls.Add(_SmartPropertyGrid, 0, 0);
      tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 1);
      tableLayoutPanel1.Dock = DockStyle.Fill;
      tableLayoutPanel1.Location = new Point(0, 0);
      tableLayoutPanel1.Name = "tableLayoutPanel1";
      tableLayoutPanel1.RowCount = 2;
      tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      tableLayoutPanel1.RowStyles.Add(new RowStyle());
      tableLayoutPanel1.Size = new Size(244, 362);
      tableLayoutPanel1.TabIndex = 1;
      // 
      // _SmartPropertyGrid
      // 
      _SmartPropertyGrid.BorderStyle = BorderStyle.None;
      _SmartPropertyGrid.DisabledForeColor = Color.RoyalBlue;
      _SmartPropertyGrid.Dock = DockStyle.Fill;
      _SmartPropertyGrid.GridColor = Color.LightSteelBlue;
      _SmartPropertyGrid.Location = new Point(3, 3);
      _SmartPropertyGrid.Name = "_SmartPropertyGrid";
      _SmartPropertyGrid.PropertyLabelBackColor = Color.WhiteSmoke;
      _SmartPropertyGrid.PropertyValueBackColor = Color.White;
      _SmartPropertyGrid.SelectedNotFocusedBackColor = Color.LightSteelBlue;
      _SmartPropertyGrid.Size = new Size(238, 320);
      _SmartPropertyGrid.TabIndex = 10;
      _SmartPropertyGrid.Text = "_SmartPropertyGrid";
      _SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValuesAndLabels;
      _SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(_SmartPropertyGrid_HyperLinkPropertyClicked);
      // 
      // tableLayoutPanel2
      // 
      tableLayoutPanel2.AutoSize = true;
      tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      tableLayoutPanel2.ColumnCount = 2;
      tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
      tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
      tableLayoutPanel2.Controls.Add(flowLayoutPanel1, 1, 0);
      tableLayoutPanel2.Controls.Add(_DeleteButton, 0, 0);
      tableLayoutPanel2.Dock = DockStyle.Fill;
      tableLayoutPanel2.Location = new Point(0, 326);
      tableLayoutPanel2.Margin = new Padding(0);
      tableLayoutPanel2.Name = "tableLayoutPanel2";
      tableLayoutPanel2.RowCount = 1;
      tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      tableLayoutPanel2.Size = new Size(244, 36);
      tableLayoutPanel2.TabIndex = 12;
      // 
      // flowLayoutPanel1
      // 
      flowLayoutPanel1.AutoSize = true;
      flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      flowLayoutPanel1.Controls.Add(_CancelButton);
      flowLayoutPanel1.Controls.Add(_SaveButton);
      flowLayoutPanel1.Dock = DockStyle.Fill;
      flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
      flowLayoutPanel1.Location = new Point(81, 0);
      flowLayoutPanel1.Margin = new Padding(0);
      flowLayoutPanel1.Name = "flowLayoutPanel1";
      flowLayoutPanel1.Size = new Size(163, 36);
      flowLayoutPanel1.TabIndex = 11;
      // 
      // _CancelButton
      // 
      _CancelButton.Location = new Point(85, 3);
      _CancelButton.Name = "_CancelButton";
      _CancelButton.Size = new Size(75, 30);
      _CancelButton.TabIndex = 0;
      _CancelButton.Text = "Cancel";
      _CancelButton.TextImageRelation = TextImageRelation.ImageBeforeText;
      _CancelButton.UseVisualStyleBackColor = true;
      _CancelButton.Click += new EventHandler(_CancelButton_Click);
      // 
      // _SaveButton
      // 
      _SaveButton.Location = new Point(4, 3);
      _SaveButton.Name = "_SaveButton";
      _SaveButton.Size = new Size(75, 30);
      _SaveButton.TabIndex = 1;
      _SaveButton.Text = "Save";
      _SaveButton.TextImageRelation = TextImageRelation.ImageBeforeText;
      _SaveButton.UseVisualStyleBackColor = true;
      _SaveButton.Click += new EventHandler(_SaveButton_Click);
      // 
      // _DeleteButton
      // 
      _DeleteButton.ImageAlign = ContentAlignment.MiddleLeft;
      _DeleteButton.Location = new Point(3, 3);
      _DeleteButton.Name = "_DeleteButton";
      _DeleteButton.Size = new Size(75, 30);
      _DeleteButton.TabIndex = 12;
      _DeleteButton.Text = "Delete";
      _DeleteButton.UseVisualStyleBackColor = true;
      _DeleteButton.Click += new EventHandler(_DeleteButton_Click);
      // 
      // CreateInspectionForm
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(244, 362);
      Controls.Add(tableLayoutPanel1);
      Icon = ((Icon) (resources.GetObject("$this.Icon")));
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "CreateInspectionForm";
      StartPosition = FormStartPosition.CenterParent;
      Text = "Create Inspection";
      tableLayoutPanel1.ResumeLayout(false);
      tableLayoutPanel1.PerformLayout();
      ((ISupportInitialize) _SmartPropertyGrid).EndInit();
      tableLayoutPanel2.ResumeLayout(false);
      tableLayoutPanel2.PerformLayout();
      flowLayoutPanel1.ResumeLayout(false);
      ResumeLayout(false);
      PerformLayout();
    }

    #endregion
  }
}
