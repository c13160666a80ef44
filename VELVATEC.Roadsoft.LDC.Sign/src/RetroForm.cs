/*
 * Shows and edits the retroreflectivity management record of the sign currently selected in a
 * shared sign data manager. Each time the manager's sign selection changes, PopulateData rebuilds
 * a property grid from a fresh SignRetro built from the current sign's details, with one category
 * per assessment method, or offers a single link to create the record when none exists. Grid
 * hyperlinks, grid buttons and the add-measurement button open assessment or group dialogs, commit
 * through EndEdit and rebuild the grid. The loaded SignRetro is kept inside an edit session begun
 * after every load and save, so Save commits and Undo reverts the changes made since then.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime;
using System.Windows.Forms;
using System.Diagnostics;

using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL;
using VisualHint.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Sign
{
  /// <summary>
  /// The grid stays empty until the manager raises its selection event (subscribed in Form_Load) or
  /// a caller invokes PopulateData directly.
  /// </summary>
  internal class RetroForm : VELVATEC.Roadsoft.Shared.RSLDCBaseDockableForm
  {
    #region Private Fields

    // Property IDs
    private enum PropertyIDs
    {
      /// <summary>
      /// Action rows in the grid carry these values as their property Id, and the hyperlink and
      /// button handlers switch on that Id, so the values are distinct from each other and
      /// negative.
      /// </summary>
      AddManagement = -1,
      EditVisual = -2,
      EditMeasurement = -3,
      AddVisual = -4,
      AddMeasurement = -5,
      EditControl = -6,
      EditBlanket = -7,
      AddControl = -8,
      AddBlanket = -9
    }

    /// <summary>
    /// Source of the current sign, support and LDC settings; its SignSelectionChanged event is
    /// subscribed in Form_Load and removed again in Dispose.
    /// </summary>
    private SignDataManager _SignDataManager;
    /// <summary>
    /// Record bound to the grid. PopulateData sets it when a management record exists and sets it
    /// to null otherwise, which is why the Save and Undo handlers check it first.
    /// </summary>
    private SignRetro _SignRetro;
    /// <summary>
    /// Measurements loaded by the last PopulateData; the EditMeasurement hyperlink looks up the
    /// clicked row's Tag ID in this sequence.
    /// </summary>
    private IEnumerable<RetroMeasurement> _RetroMeasurements;
    /// <summary>
    /// Captured at the start of each PopulateData; AddNewManagement takes the support and sign IDs
    /// from it, so at least one populate must have run first.
    /// </summary>
    private SignDetails _SignDetails;
    /// <summary>
    /// Set after each successful populate from a selection change.
    /// </summary>
    private int _SupportID;

    #endregion

    #region Ctors

    /// <summary>
    /// Images and the grid style are applied after InitializeComponent because the controls exist
    /// only from then on; event hookup waits for Form_Load.
    /// </summary>
    public RetroForm(SignDataManager signDataManager)
    {
      InitializeComponent();

      _SaveButton.Image = global::VELVATEC.Roadsoft.Shared.Properties.Resources.accept;
      _UndoButton.Image = global::VELVATEC.Roadsoft.Shared.Properties.Resources.cancel;
      _AddRetroMeasurementButton.Image = global::VELVATEC.Roadsoft.Shared.Properties.Resources.add;
      _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);

      _SignDataManager = signDataManager;
    }

    #endregion

    #region Private Event Handling

    private void _AddRetroMeasurementButton_Click(object sender, EventArgs e)
    {
      try
      {
        // A measurement needs both a support and a sign, so the click does nothing without them.
        if (_SignDataManager.CurrentSupport == null || _SignDataManager.CurrentSign == null)
          return;

        // Need to make sure that Measured Status is the legend
        if (_SignDataManager.LDCManager.Settings.SignLegend != "MeasuredStatus" &&
          !_SignDataManager.LDCManager.IsSignCollecting)
        {
          // The legend is switched only while no sign collection is running; SetRenderer then
          // applies the new legend setting.
          _SignDataManager.LDCManager.Settings.SignLegend = "MeasuredStatus";
          _SignDataManager.SetRenderer(_SignDataManager.LDCManager.Settings.SignLegend);
        }

        // AddNewManagement creates the record and repopulates, and the code below relies on that
        // populate having assigned _SignRetro.
        if (_SignRetro == null)
          AddNewManagement();

        // Don't enable adding measurements unless the last
        // measurement has been completed
        if (_SignRetro.LastMeasurement == null || !_SignRetro.LastMeasurement.IsNew)
        {
          // IsRequiredDataFound shows its own warning, so returning here is enough to stop before
          // the dialog opens.
          if (!IsRequiredDataFound())
            return;

          using (RetroAssessmentForm form = new RetroAssessmentForm(
                  RetroAssessmentFormLoad.NewMeasurement,
                  _SignRetro,
                  _SignDataManager.LDCManager.Settings))
          {
            if (form.ShowDialog(this) == DialogResult.OK)
            {
              // Only an OK result marks the measurement method in use and commits; PopulateData
              // then rebuilds the grid and begins a new edit.
              _SignRetro.UseMeasurement = true;
              _SignRetro.EndEdit();

              PopulateData(_SignRetro.ID);
            }
          }
        }
        else if (_SignRetro.LastMeasurement.IsNew)
        {
          // A measurement still marked IsNew is reopened instead of starting another one; the
          // dialog result is ignored and the grid is not rebuilt.
          using (RetroAssessmentForm form = new RetroAssessmentForm(
                  RetroAssessmentFormLoad.ExistingMeasurement, _SignRetro,
                  _SignRetro.LastMeasurement, _SignDataManager.LDCManager.Settings))
          {
            form.ShowDialog(this);
          }
        }
      }
      catch (Exception ex)
      {
        // Every handler in this form reports exceptions to the user with the form as owner instead
        // of letting them escape the event.
        CommonUtils.DisplayException(ex, this);
      }
    }

    /// <summary>
    /// The designer wires the hyperlink and mouse-enter handlers; these three are added here, and
    /// the selection handler is removed again in Dispose.
    /// </summary>
    private void Form_Load(object sender, EventArgs e)
    {
      _SmartPropertyGrid.InPlaceCtrlVisible += new PropertyGrid.InPlaceCtrlVisibleEventHandler(
          _SmartPropertyGrid_InPlaceCtrlVisible);
      _SmartPropertyGrid.PropertyButtonClicked += new PropertyGrid.PropertyButtonClickedEventHandler(
          _SmartPropertyGrid_PropertyButtonClicked);

      _SignDataManager.SignSelectionChanged += new EventHandler(_SignDataManager_SignSelectionChanged);
    }

    private void RetroForm_MouseEnter(object sender, EventArgs e)
    {
      try
      {
        // Re-fits the label column each time the mouse enters the form.
        _SmartPropertyGrid.AdjustLabelColumn();
      }
      catch (Exception ex)
      {
        CommonUtils.DisplayException(ex, this);
      }
    }

    private void _SaveButton_Click(object sender, EventArgs e)
    {
      try
      {
        if (_SignRetro == null)
          return;

        // Save commits through EndEdit and reopens an edit session; the repopulate below then
        // rebuilds the checkboxes from the committed values.
        Save();

        // Reset the data to refresh which radio is selected
        PopulateData(_SignRetro.ID);
      }
      catch (Exception ex)
      {
        CommonUtils.DisplayException(ex, this);
      }
    }

    private void _SignDataManager_SignSelectionChanged(object sender, EventArgs e)
    {
      try
      {
        // With no sign selected everything is disabled and the grid emptied, so no handler runs
        // against a stale record.
        if (_SignDataManager.CurrentSign == null)
        {
          _SmartPropertyGrid.Enabled = false;
          _SaveButton.Enabled = false;
          _UndoButton.Enabled = false;

          _SmartPropertyGrid.Clear();
          _AddRetroMeasurementButton.Enabled = false;

          return;
        }

        // PopulateData reads CurrentSign itself; the ID passed here is used only as the Id of the
        // ordinary grid rows.
        PopulateData(_SignDataManager.CurrentSign.ID);

        // Record the current support ID, because when a new one is selected we will
        // need to clear everything, whereas if the user selects two signs on the same
        // support we do not need to clear everything and can leave their settings
        // currently displayed on the form.
        _SupportID = _SignDataManager.CurrentSupport.ID;
      }
      catch (Exception ex)
      {
        CommonUtils.DisplayException(ex, this);
      }
    }

    private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
    {
      try
      {
        // The button feel is applied to the Control Group and Blanket Group rows, so their
        // in-place buttons read "Edit".
        if (e.InPlaceCtrl is PropInPlaceButton)
        {
          // Set button text
          (e.InPlaceCtrl as PropInPlaceButton).ButtonText = "Edit";
        }
      }
      catch (Exception ex)
      {
        CommonUtils.DisplayException(ex, this);
      }
    }

    private void _SmartPropertyGrid_PropertyButtonClicked(object sender, PropertyButtonClickedEventArgs e)
    {
      try
      {
        // These rows are appended only when a record was loaded, so _SignRetro is set whenever one
        // of them is clicked.
        int propertyID = e.PropertyEnum.Property.Id;

        switch (propertyID)
        {
        case (int)PropertyIDs.EditBlanket:
        {
          // The list dialog starts from the record's current group; a change is taken only on OK
          // with a non-null group.
          using (RetroBlanketGroupListForm form = new RetroBlanketGroupListForm(_SignRetro.BlanketGroup))
          {
            if (form.ShowDialog(this) == DialogResult.OK && form.BlanketGroup != null)
            {
              _SignRetro.BlanketGroup = form.BlanketGroup;

              // A group ID above zero switches the blanket method on; an ID of 0, for example,
              // switches it off.
              if (_SignRetro.BlanketGroup.ID > 0)
                _SignRetro.UseBlanketGroup = true;
              else
                _SignRetro.UseBlanketGroup = false;

              // The group change is committed at once rather than waiting for the Save button, and
              // the grid is rebuilt to show it.
              Save();

              // Refresh data
              PopulateData(_SignRetro.ID);
            }
          }
          break;
        }

        case (int)PropertyIDs.EditControl:
        {
          using (RetroControlGroupListForm form = new RetroControlGroupListForm(_SignRetro.ControlGroup))
          {
            if (form.ShowDialog(this) == DialogResult.OK && form.ControlGroup != null)
            {
              _SignRetro.ControlGroup = form.ControlGroup;

              // Same rule as for blanket groups: an ID above zero turns the control group method
              // on.
              if (_SignRetro.ControlGroup.ID > 0)
                _SignRetro.UseControlGroup = true;
              else
                _SignRetro.UseControlGroup = false;

              Save();

              // Refresh data
              PopulateData(_SignRetro.ID);
            }
          }
          break;
        }
        }
      }
      catch (Exception ex)
      {
        CommonUtils.DisplayException(ex, this);
      }
    }

    private void _SmartPropertyGrid_MouseEnter(object sender, EventArgs e)
    {
      try
      {
        _SmartPropertyGrid.AdjustLabelColumn();
      }
      catch (Exception ex)
      {
        CommonUtils.DisplayException(ex, this);
      }
    }

    private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
    {
      try
      {
        int propertyID = e.PropertyEnum.Property.Id;
        int selectedMeasurementID = 0;
        // Only the Edit Measurement links carry a measurement ID in Tag; for rows without a Tag
        // the ID stays 0.
        if (e.PropertyEnum.Property.Tag != null)
          selectedMeasurementID = (int)e.PropertyEnum.Property.Tag;

        switch (propertyID)
        {
        case (int)PropertyIDs.AddManagement:
        {
          // This link exists only in the no-record layout, so it creates the record and
          // repopulates.
          AddNewManagement();
          break;
        }

        case (int)PropertyIDs.AddVisual:
        {
          using (RetroAssessmentForm form = new RetroAssessmentForm(
                  RetroAssessmentFormLoad.NewVisual, _SignRetro,
                  _SignDataManager.LDCManager.Settings))
          {
            if (form.ShowDialog(this) == DialogResult.OK)
            {
              _SignRetro.UseVisual = true;
              _SignRetro.EndEdit();

              PopulateData(_SignRetro.ID);
            }
          }
          break;
        }

        case (int)PropertyIDs.EditVisual:
        {
          // Reopens the latest visual inspection; the result is ignored and the grid is not
          // rebuilt.
          using (RetroAssessmentForm form = new RetroAssessmentForm(
                  RetroAssessmentFormLoad.ExistingVisual, _SignRetro, _SignRetro.LastVisual,
                  _SignDataManager.LDCManager.Settings))
          {
            form.ShowDialog(this);
          }
          break;
        }

        case (int)PropertyIDs.AddMeasurement:
        {
          // Runs the same colour and ASTM type checks as the add-measurement button before opening
          // the dialog.
          if (!IsRequiredDataFound())
            return;

          using (RetroAssessmentForm form = new RetroAssessmentForm(
                  RetroAssessmentFormLoad.NewMeasurement, _SignRetro,
                  _SignDataManager.LDCManager.Settings))
          {
            if (form.ShowDialog(this) == DialogResult.OK)
            {
              _SignRetro.UseMeasurement = true;
              _SignRetro.EndEdit();

              PopulateData(_SignRetro.ID);
            }
          }
          break;
        }

        case (int)PropertyIDs.EditMeasurement:
        {
          // ElementAt(0) throws if no loaded measurement has the tagged ID, and the catch block
          // below then shows that exception.
          var retroMeasurement = (
              from x in _RetroMeasurements
              where x.ID == selectedMeasurementID
              select x)
              .ElementAt(0);

          using (RetroAssessmentForm form = new RetroAssessmentForm(
                  RetroAssessmentFormLoad.ExistingMeasurement, _SignRetro,
                  retroMeasurement, _SignDataManager.LDCManager.Settings))
          {
            form.ShowDialog(this);
          }
          break;
        }
        }
      }
      catch (Exception ex)
      {
        CommonUtils.DisplayException(ex, this);
      }
    }

    private void _UndoButton_Click(object sender, EventArgs e)
    {
      try
      {
        if (_SignRetro == null)
          return;

        // NOTE: CancelEdit causes this object to be loaded with saved data
        // which is not what I would expect CancelEdit to do. However, it
        // has been verified that it is in fact loading with values
        // saved, not what's already in the placeholder object
        _SignRetro.CancelEdit();

        // Reload the form's data. The issue that caused us to be here (missing data) will be 
        // available in the data upon loading.
        PopulateData(_SignRetro.ID);
      }
      catch (Exception ex)
      {
        CommonUtils.DisplayException(ex, this);
      }
    }

    #endregion

    #region Private Methods

    private void AddNewManagement()
    {
      // Creates the record for the sign captured by the last populate, then repopulates so the
      // grid switches from the single add link to the full layout.
      _SignDataManager.AddNewRetroManagement(_SignDetails.SupportID, _SignDetails.ID);

      // Reset the data to refresh the menu buttons
      PopulateData(_SignDetails.ID);
    }

    private void DisableSmartPropertyGridChildren(PropertyEnumerator catEnum, PropertyGrid grid)
    {
      // Limiting the enumerator to this level and under makes RightBound the end of catEnum's
      // subtree, so the loop stops there instead of running into the categories that follow.
      var iEnum = catEnum.Children;
      iEnum.RestrictedToThisLevelAndUnder = true;

      while (iEnum != iEnum.RightBound)
      {
        iEnum.SetPropertyReadOnly();
        iEnum.MoveNext();
      }
    }

    /// <summary>
    /// Checks run in order and the first failure shows a warning and returns false, so the user
    /// sees one problem per attempt.
    /// </summary>
    private bool IsRequiredDataFound()
    {
      // Check to make sure we got a valid background color
      if (_SignRetro.BackgroundColor == BackgroundColor.None)
      {
        MessageBox.Show(
            this,
            "No background color is defined for MUTCD: " + _SignRetro.MUTCDCode,
            "Background Color Required",
            MessageBoxButtons.OK,
            MessageBoxIcon.Warning);

        return false;
      }

      // Check to make sure we got a valid legend color
      if (_SignRetro.LegendColor == LegendColor.None)
      {
        MessageBox.Show(
            this,
            "No legend color is defined for MUTCD: " + _SignRetro.MUTCDCode,
            "Legend Color Required",
            MessageBoxButtons.OK,
            MessageBoxIcon.Warning);

        return false;
      }

      // Check to make sure a valid background retro type is there
      if (_SignRetro.BackgroundRetroType.ID == 0 ||
          _SignRetro.BackgroundRetroType.ID > 12)
      {
        // Reached when the background type ID is 0 or above 12; an ID of 7 passes, while 0 or 13
        // stops here.
        MessageBox.Show(
            this,
            "A valid Background ASTM type must be defined in order to " +
            "determine minimum retroreflectivity",
            "Background ASTM type required",
            MessageBoxButtons.OK,
            MessageBoxIcon.Warning);

        return false;
      }

      // Check to make sure a valid legend retro type is there if we have an overlay legend
      if (_SignRetro.LegendColor != LegendColor.Black &&
          (_SignRetro.LegendRetroType.ID == 0 ||
           _SignRetro.LegendRetroType.ID > 12))
      {
        // Skipped for black legends, so a black legend with a legend type ID of 0 still passes.
        MessageBox.Show(
            this,
            "A valid Legend ASTM type must be defined in order to " +
            "determine minimum retroreflectivity",
            "Legend ASTM type required",
            MessageBoxButtons.OK,
            MessageBoxIcon.Warning);

        return false;
      }

      // All four checks passed, so callers may open the measurement dialog.
      return true;
    }

    /// <summary>
    /// Rebuilds the grid from scratch on every call; signID is only used as the Id of the
    /// sign-level rows, while the data comes from the manager's CurrentSign.
    /// </summary>
    public void PopulateData(int signID)
    {
      _SmartPropertyGrid.Clear();
      // CurrentSign must be non-null here; the selection handler checks this before calling.
      _SignDetails = _SignDataManager.CurrentSign;

      // A new SignRetro is built on every call, so edits not yet committed on the previous one are
      // dropped; a positive RetroID afterwards is taken to mean a management record exists.
      SignRetro signRetro = new SignRetro(
          _SignDetails.SupportID, _SignDetails.ID, _SignDetails.MUTCDCode,
          _SignDetails.Description, _SignDetails.Image, _SignDetails.Type,
          _SignDetails.FunctionalCategory, _SignDetails.BackgroundColor,
          _SignDetails.LegendColor, _SignDetails.AuxColor1, _SignDetails.AuxColor2,
          _SignDetails.BoldSymbol, _SignDetails.SheetShape);

      // We have a valid retroreflectivity object and may proceed
      if (signRetro.RetroID > 0)
      {
        _SignRetro = signRetro;
        // Opens the edit session that Save's EndEdit or Undo's CancelEdit later ends.
        _SignRetro.BeginEdit();

        _SmartPropertyGrid.Enabled = true;

        // Current Sign Material Category
        PropertyEnumerator catEnum = _SmartPropertyGrid.AppendRootCategory(0, "Current Sign Material");

        PropertyEnumerator propEnum = _SmartPropertyGrid.AppendProperty(
            catEnum, signID, "Sheeting Install Date", signRetro, "DateInstalled", "");
        propEnum.SetPropertyReadOnly();

        propEnum = _SmartPropertyGrid.AppendProperty(
            catEnum, signID, "Replacement Year", signRetro, "UserReplaceYear", "");

        // Visual Assessment Category
        catEnum = _SmartPropertyGrid.AppendRootCategory(0, "Visual Assessment");

        propEnum = _SmartPropertyGrid.AppendProperty(
            catEnum, signID, "Use Visual", signRetro, "UseVisual", "");
        // Each Use flag gets the registered checkbox feel and look, with its values shown as Yes
        // and No.
        propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
        propEnum.Property.Value.Look = new PropertyCheckboxLook();
        propEnum.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });

        // The Last Visual subcategory is built only when a visual inspection exists.
        if (signRetro.LastVisual != null)
        {
          PropertyEnumerator visualEnum = _SmartPropertyGrid.AppendSubCategory(catEnum,
              signRetro.LastVisual.ID, "Last Visual");

          propEnum = _SmartPropertyGrid.AppendProperty(visualEnum,
              signRetro.LastVisual.ID, "Date", signRetro.LastVisual, "Date", "");
          propEnum.SetPropertyReadOnly();

          propEnum = _SmartPropertyGrid.AppendProperty(visualEnum,
              signRetro.LastVisual.ID, "Procedure", signRetro.LastVisual, "ProcedureType", "");
          propEnum.SetPropertyReadOnly();

          propEnum = _SmartPropertyGrid.AppendProperty(visualEnum,
              signRetro.LastVisual.ID, "Condition", signRetro.LastVisual, "Condition", "");
          propEnum.SetPropertyReadOnly();

          propEnum = _SmartPropertyGrid.AppendProperty(visualEnum,
              signRetro.LastVisual.ID, "Inspectors", signRetro.LastVisual, "Inspectors", "");
          propEnum.SetPropertyReadOnly();

          propEnum = _SmartPropertyGrid.AppendProperty(propEnum,
              signRetro.LastVisual.ID, "60+ Years Old", signRetro.LastVisual, "SixtyYearsPlus", "");
          propEnum.SetPropertyReadOnly();
          propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
          propEnum.Property.Value.Look = new PropertyCheckboxLook();
          propEnum.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });

          propEnum = _SmartPropertyGrid.AppendProperty(visualEnum,
              signRetro.LastVisual.ID, "Vehicle", signRetro.LastVisual, "Vehicle", "");
          propEnum.SetPropertyReadOnly();

          propEnum = _SmartPropertyGrid.AppendProperty(propEnum,
              signRetro.LastVisual.ID, "HeadLts Checked", signRetro.LastVisual, "HeadlightsChecked", "");
          propEnum.SetPropertyReadOnly();
          propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
          propEnum.Property.Value.Look = new PropertyCheckboxLook();
          propEnum.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });

          propEnum = _SmartPropertyGrid.AppendProperty(visualEnum,
              signRetro.LastVisual.ID, "Memo", signRetro.LastVisual, "Memo", "");
          propEnum.SetPropertyReadOnly();

          // Only a visual still marked IsNew can be reopened from the grid.
          if (signRetro.LastVisual.IsNew)
            propEnum = _SmartPropertyGrid.AppendHyperLinkProperty(visualEnum, (int)PropertyIDs.EditVisual,
                "Edit Visual Inspection...", "");
        }

        // Don't need this if there is a current visual that isn't part of the hmpg data
        if (signRetro.LastVisual == null || !signRetro.LastVisual.IsNew)
          propEnum = _SmartPropertyGrid.AppendHyperLinkProperty(catEnum, (int)PropertyIDs.AddVisual,
              "Add New Visual Inspection...", "");

        // Categories of methods not in use are still built, but are collapsed.
        if (!signRetro.UseVisual)
          _SmartPropertyGrid.ExpandProperty(catEnum, false);

        // Measurement Assessment Category
        catEnum = _SmartPropertyGrid.AppendRootCategory(0, "Measurement Assessment");

        propEnum = _SmartPropertyGrid.AppendProperty(
            catEnum, signID, "Use Measurement", signRetro, "UseMeasurement", "");
        propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
        propEnum.Property.Value.Look = new PropertyCheckboxLook();
        propEnum.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });

        // Kept in a field so the EditMeasurement hyperlink can find the clicked measurement after
        // this method returns.
        _RetroMeasurements = RetroMeasurement.GetRetroMeasurements(signRetro.RetroID);

        // Measurement readings should only be displayed if there are some existing
        propEnum.Property.Tag = null;
        foreach (RetroMeasurement retroMeasurement in _RetroMeasurements)
        {
          // One subcategory per measurement, labelled with its short date and using the
          // measurement ID as its Id.
          PropertyEnumerator measurementEnum = _SmartPropertyGrid.AppendSubCategory(catEnum,
              retroMeasurement.ID, retroMeasurement.Date.ToShortDateString());

          propEnum = _SmartPropertyGrid.AppendProperty(measurementEnum,
              retroMeasurement.RetroID, "Below Minimum?", retroMeasurement, "IsFailed", "");
          propEnum.SetPropertyReadOnly();

          propEnum = _SmartPropertyGrid.AppendProperty(measurementEnum,
              retroMeasurement.RetroID, "Backgrd Reading", retroMeasurement, "BackgroundReading", "");
          propEnum.SetPropertyReadOnly();

          propEnum = _SmartPropertyGrid.AppendProperty(measurementEnum,
              retroMeasurement.RetroID, "Legend Reading", retroMeasurement, "LegendReading", "");
          propEnum.SetPropertyReadOnly();

          // Auxiliary readings are shown only for an auxiliary colour that is neither None nor
          // Black; a Black AuxColor1, for example, drops the Auxiliary 1 row.
          if (signRetro.AuxColor1 != LegendColor.None && signRetro.AuxColor1 != LegendColor.Black)
          {
            propEnum = _SmartPropertyGrid.AppendProperty(measurementEnum,
                retroMeasurement.RetroID, "Auxiliary 1 Reading", retroMeasurement, "Aux1Reading", "");
            propEnum.SetPropertyReadOnly();
          }

          if (signRetro.AuxColor2 != LegendColor.None && signRetro.AuxColor2 != LegendColor.Black)
          {
            propEnum = _SmartPropertyGrid.AppendProperty(measurementEnum,
                retroMeasurement.RetroID, "Auxiliary 2 Reading", retroMeasurement, "Aux2Reading", "");
            propEnum.SetPropertyReadOnly();
          }

          propEnum = _SmartPropertyGrid.AppendProperty(measurementEnum,
              retroMeasurement.RetroID, "Instrument", retroMeasurement, "Instrument", "");
          propEnum.SetPropertyReadOnly();

          propEnum = _SmartPropertyGrid.AppendProperty(measurementEnum,
              retroMeasurement.RetroID, "Memo", retroMeasurement, "Memo", "");
          propEnum.Property.Look = new PropertyMultilineEditLook();
          // The memo row is three lines tall with a multiline look so longer notes stay readable.
          propEnum.Property.HeightMultiplier = 3;
          propEnum.SetPropertyReadOnly();

          // Dates are compared as short date strings, so the time of day is ignored: a reading
          // taken this morning gets the Edit link, while one from yesterday gets it only if still
          // IsNew.
          if (retroMeasurement.Date.ToShortDateString() ==
              DateTime.Today.ToShortDateString() || retroMeasurement.IsNew)
          {
            propEnum = _SmartPropertyGrid.AppendHyperLinkProperty(measurementEnum, (int)PropertyIDs.EditMeasurement,
                "Edit Measurement...", "");
            // The hyperlink handler reads this Tag back to find which measurement to open.
            propEnum.Property.Tag = retroMeasurement.ID;
          }

          // Stow the measurement type so that we know which one to open up when the hyperlink gets clicked
          propEnum.Property.Tag = retroMeasurement.ID;
        }

        if (!signRetro.UseMeasurement)
          _SmartPropertyGrid.ExpandProperty(catEnum, false);

        // Expected Sign Life Method Category
        catEnum = _SmartPropertyGrid.AppendRootCategory(0, "Expected Sign Life Method");

        propEnum = _SmartPropertyGrid.AppendProperty(
            catEnum, signID, "Use Exp. Sign Life", signRetro, "UseExpectedSignLife", "");
        propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
        propEnum.Property.Value.Look = new PropertyCheckboxLook();
        propEnum.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });

        propEnum = _SmartPropertyGrid.AppendProperty(
            catEnum, signID, "ESL Replace Year", signRetro, "ESLReplaceYear", "");

        if (!signRetro.UseExpectedSignLife)
          _SmartPropertyGrid.ExpandProperty(catEnum, false);

        // Control Group Method Category
        catEnum = _SmartPropertyGrid.AppendRootCategory(0, "Control Group Method");

        propEnum = _SmartPropertyGrid.AppendProperty(
            catEnum, signID, "Use Control Group", signRetro, "UseControlGroup", "");
        propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
        propEnum.Property.Value.Look = new PropertyCheckboxLook();
        propEnum.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });

        // The Edit Control Id and the button feel route clicks on this row to the
        // PropertyButtonClicked handler; _SignRetro and signRetro are the same object here.
        PropertyEnumerator controlEnum = _SmartPropertyGrid.AppendProperty(catEnum, (int)PropertyIDs.EditControl,
            "Control Group", _SignRetro, "ControlGroup", "");
        controlEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");

        if (!signRetro.UseControlGroup)
          _SmartPropertyGrid.ExpandProperty(catEnum, false);

        // Is Control Sign is offered only when the record has a group with ID above zero.
        if (signRetro.ControlGroup.ID > 0)
          propEnum = _SmartPropertyGrid.AppendProperty(
              catEnum, signID, "Is Control Sign", signRetro, "IsControlSign", "");

        // The group's nested rows are made read-only so the group changes only through the Edit
        // button dialog.
        DisableSmartPropertyGridChildren(controlEnum, _SmartPropertyGrid);

        // Blanket Replacement Method Category
        catEnum = _SmartPropertyGrid.AppendRootCategory(0, "Blanket Replacement Method");

        propEnum = _SmartPropertyGrid.AppendProperty(
            catEnum, signID, "Use Blanket Method", signRetro, "UseBlanketGroup", "");
        propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
        propEnum.Property.Value.Look = new PropertyCheckboxLook();
        propEnum.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });

        // Same pattern as the control group: a button row with the Edit Blanket Id whose nested
        // rows are made read-only below.
        PropertyEnumerator blanketEnum = _SmartPropertyGrid.AppendProperty(catEnum, (int)PropertyIDs.EditBlanket,
            "Blanket Group", _SignRetro, "BlanketGroup", "");
        blanketEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");

        if (!signRetro.UseBlanketGroup)
          _SmartPropertyGrid.ExpandProperty(catEnum, false);

        DisableSmartPropertyGridChildren(blanketEnum, _SmartPropertyGrid);

        // Other category
        catEnum = _SmartPropertyGrid.AppendRootCategory(0, "Other Method");

        propEnum = _SmartPropertyGrid.AppendProperty(
            catEnum, signID, "Use Other Method", signRetro, "UseOther", "");
        propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
        propEnum.Property.Value.Look = new PropertyCheckboxLook();
        propEnum.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });

        propEnum = _SmartPropertyGrid.AppendProperty(
            catEnum, signID, "Description", signRetro, "OtherField", "");

        if (!signRetro.UseOther)
          _SmartPropertyGrid.ExpandProperty(catEnum, false);

        // After fitting the labels, a width ratio above 0.5 is pulled back to 0.4; for example 0.6
        // becomes 0.4, while 0.45 is kept.
        _SmartPropertyGrid.AdjustLabelColumn();

        // This grid is overly prone to gross horizontal
        // scrolling when it first loads so kill it here
        if (_SmartPropertyGrid.LabelColumnWidthRatio > 0.5)
          _SmartPropertyGrid.LabelColumnWidthRatio = 0.4;

        // Save and Undo are enabled only in the loaded-record layout.
        _SaveButton.Enabled = true;
        _UndoButton.Enabled = true;
      }

      // There is currently no data so ask the user to enter some
      else
      {
        // With no record the grid holds only this category and its add link.
        PropertyEnumerator catEnum = _SmartPropertyGrid.AppendRootCategory(0,
            "No RetroReflectivity Management Found");

        _SmartPropertyGrid.AppendHyperLinkProperty(catEnum, (int)PropertyIDs.AddManagement,
            "Add Sign Retroreflectivity Management...", "");

        _SaveButton.Enabled = false;
        _UndoButton.Enabled = false;

        _AddRetroMeasurementButton.Text = "Add New Retro Measurement";

        // A null record sends Save, Undo and the add-measurement button down their no-record
        // paths.
        _SignRetro = null;
      }

      // Not allowed to add a measurement unless there is a sign
      _AddRetroMeasurementButton.Enabled = (_SignDataManager.CurrentSign != null);
    }

    private void Save()
    {
      // Without a loaded record there is no edit session to commit.
      if (_SignRetro == null)
        return;

      // Save the sign retros
      _SignRetro.EndEdit();

      // Reopening the session right after the commit makes a later Undo return to this saved
      // state.
      _SignRetro.BeginEdit();
    }

    #endregion

    #region Designer Section

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Hosts every category and row built by PopulateData; the designer code wires its hyperlink
    /// and mouse-enter handlers.
    /// </summary>
    private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
    private System.Windows.Forms.Button _SaveButton;
    private System.Windows.Forms.Button _UndoButton;
    private System.Windows.Forms.Button _AddRetroMeasurementButton;
    private System.Windows.Forms.TableLayoutPanel _RootTableLayoutPanel;
    private System.Windows.Forms.TableLayoutPanel _ButtonsTableLayoutPanel;

    /// <summary>
    /// Lays out a one-column table of three rows: the add-measurement button, the grid in the
    /// stretching middle row, and a two-column panel holding Save and Undo.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RetroForm));
      this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
      this._SaveButton = new System.Windows.Forms.Button();
      this._UndoButton = new System.Windows.Forms.Button();
      this._AddRetroMeasurementButton = new System.Windows.Forms.Button();
      this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this._ButtonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
      this._RootTableLayoutPanel.SuspendLayout();
      this._ButtonsTableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // _SmartPropertyGrid
      // 
      this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this._SmartPropertyGrid.CommentsHeight = 70;
      this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
      this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this._SmartPropertyGrid.ForeColor = System.Drawing.Color.DarkBlue;
      this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
      this._SmartPropertyGrid.LabelColumnWidthRatio = 0.33D;
      this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 69);
      this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
      this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
      this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
      this._SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.HotTrack;
      this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
      this._SmartPropertyGrid.Size = new System.Drawing.Size(272, 131);
      this._SmartPropertyGrid.TabIndex = 2;
      this._SmartPropertyGrid.Text = "propertyGrid1";
      this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.Both;
      this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
      this._SmartPropertyGrid.MouseEnter += new System.EventHandler(this._SmartPropertyGrid_MouseEnter);
      // 
      // _SaveButton
      // 
      this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this._SaveButton.AutoSize = true;
      this._SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._SaveButton.Location = new System.Drawing.Point(138, 3);
      this._SaveButton.MinimumSize = new System.Drawing.Size(0, 60);
      this._SaveButton.Name = "_SaveButton";
      this._SaveButton.Padding = new System.Windows.Forms.Padding(2);
      this._SaveButton.Size = new System.Drawing.Size(62, 60);
      this._SaveButton.TabIndex = 31;
      this._SaveButton.Text = "&Save";
      this._SaveButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this._SaveButton.UseVisualStyleBackColor = true;
      this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
      // 
      // _UndoButton
      // 
      this._UndoButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this._UndoButton.AutoSize = true;
      this._UndoButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._UndoButton.Location = new System.Drawing.Point(206, 3);
      this._UndoButton.MinimumSize = new System.Drawing.Size(0, 60);
      this._UndoButton.Name = "_UndoButton";
      this._UndoButton.Padding = new System.Windows.Forms.Padding(2);
      this._UndoButton.Size = new System.Drawing.Size(63, 60);
      this._UndoButton.TabIndex = 32;
      this._UndoButton.Text = "&Undo";
      this._UndoButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this._UndoButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this._UndoButton.UseVisualStyleBackColor = true;
      this._UndoButton.Click += new System.EventHandler(this._UndoButton_Click);
      // 
      // _AddRetroMeasurementButton
      // 
      this._AddRetroMeasurementButton.AutoSize = true;
      this._AddRetroMeasurementButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._AddRetroMeasurementButton.Enabled = false;
      this._AddRetroMeasurementButton.Location = new System.Drawing.Point(3, 3);
      this._AddRetroMeasurementButton.MinimumSize = new System.Drawing.Size(0, 60);
      this._AddRetroMeasurementButton.Name = "_AddRetroMeasurementButton";
      this._AddRetroMeasurementButton.Padding = new System.Windows.Forms.Padding(2);
      this._AddRetroMeasurementButton.Size = new System.Drawing.Size(177, 60);
      this._AddRetroMeasurementButton.TabIndex = 4;
      this._AddRetroMeasurementButton.Text = "Add New Retro Measurement";
      this._AddRetroMeasurementButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this._AddRetroMeasurementButton.UseVisualStyleBackColor = true;
      this._AddRetroMeasurementButton.Click += new System.EventHandler(this._AddRetroMeasurementButton_Click);
      // 
      // _RootTableLayoutPanel
      // 
      this._RootTableLayoutPanel.ColumnCount = 1;
      this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this._RootTableLayoutPanel.Controls.Add(this._ButtonsTableLayoutPanel, 0, 2);
      this._RootTableLayoutPanel.Controls.Add(this._AddRetroMeasurementButton, 0, 0);
      this._RootTableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 1);
      this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
      this._RootTableLayoutPanel.RowCount = 3;
      this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._RootTableLayoutPanel.Size = new System.Drawing.Size(278, 275);
      this._RootTableLayoutPanel.TabIndex = 5;
      // 
      // _ButtonsTableLayoutPanel
      // 
      this._ButtonsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this._ButtonsTableLayoutPanel.AutoSize = true;
      this._ButtonsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._ButtonsTableLayoutPanel.ColumnCount = 2;
      this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._ButtonsTableLayoutPanel.Controls.Add(this._UndoButton, 1, 0);
      this._ButtonsTableLayoutPanel.Controls.Add(this._SaveButton, 0, 0);
      this._ButtonsTableLayoutPanel.Location = new System.Drawing.Point(3, 206);
      this._ButtonsTableLayoutPanel.Name = "_ButtonsTableLayoutPanel";
      this._ButtonsTableLayoutPanel.RowCount = 1;
      this._ButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._ButtonsTableLayoutPanel.Size = new System.Drawing.Size(272, 66);
      this._ButtonsTableLayoutPanel.TabIndex = 6;
      // 
      // RetroForm
      // 
      this.AutoHidePortion = 0.99D;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(278, 275);
      this.CloseButton = false;
      this.CloseButtonVisible = false;
      this.Controls.Add(this._RootTableLayoutPanel);
      this.HideOnClose = true;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "RetroForm";
      this.TabText = "Retro";
      this.Text = "RetroReflectivity";
      this.Load += new System.EventHandler(this.Form_Load);
      this.MouseEnter += new System.EventHandler(this.RetroForm_MouseEnter);
      ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
      this._RootTableLayoutPanel.ResumeLayout(false);
      this._RootTableLayoutPanel.PerformLayout();
      this._ButtonsTableLayoutPanel.ResumeLayout(false);
      this._ButtonsTableLayoutPanel.PerformLayout();
      this.ResumeLayout(false);

    }
    #endregion

    #region IDisposable

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Managed cleanup runs only when disposing: designer components first, then the selection
      // handler is removed so the manager no longer calls into this form.
      if (disposing)
      {
        if (components != null)
          components.Dispose();

        try
        {
          if (_SignDataManager != null)
            _SignDataManager.SignSelectionChanged -= new EventHandler(_SignDataManager_SignSelectionChanged);
        }
        catch (Exception e)
        {
          // A failure while unhooking is only traced, so base.Dispose below still runs.
          Trace.WriteLine(
            "Swallowed exception (" + e.GetType().Name + ") Unhooking _SignDataManager events: " + e.ToString(),
            typeof(RetroForm).Name);
        }

      }
      base.Dispose(disposing);
    }
    #endregion
  }
}
