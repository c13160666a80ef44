/*
 * Shows the data manager's current guardrail in a property grid whose rows are bound to the
 * guardrail's own members, so an edit in the grid is written straight to that object.
 * PopulateGuardrailGrid rebuilds the whole grid when the form loads and again each time the data
 * manager raises GuardrailSelectionChanged, with settings flags deciding which optional rows
 * appear. After an edit, the PropertyChanged handler caps the date installed, putting back the
 * earlier value held in _DateBuilt if the user cancels, and keeps the reflector count and
 * has-reflectors rows in step. Clicking the delete link only raises DeleteRequest; the form
 * deletes nothing itself.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;
using System.Resources;
using System.Windows.Forms;

using DALRINOR.Common.Utils;
using DALRINOR.Common.DB;
using DALRINOR.Common.DB.PCL;
using DALRINOR.SmartPropertyGrid;
using VisualHint.SmartPropertyGrid;

using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Guardrail.OM;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
  internal partial class GuardrailForm : RSLDCBaseDockableForm
  {
    #region EventHandling
    public event UpdateGuardrailEventHandler GuardrailUpdatedEvent;
    private void OnGuardrailUpdated(VELVATEC.Roadsoft.Guardrail.OM.Guardrail Guardrail)
    {
      UpdateGuardrailEventArgs e = new UpdateGuardrailEventArgs(Guardrail);
      if (GuardrailUpdatedEvent != null) GuardrailUpdatedEvent(e);
    }

    public event EventHandler DeleteRequest;
    private void OnDeleteRequest()
    {
      // Copying the delegate to a local first means the null check and the call see the same set
      // of handlers, even if one unsubscribes in between.
      EventHandler handler = DeleteRequest;
      if (handler != null) handler(this, EventArgs.Empty);
    }

    #endregion EventHandling

    #region Constants
    /// <summary>
    /// Negative ids for grid rows that are not bound to a guardrail member; the hyperlink click
    /// handler recognises the delete link by DeleteGuardrail's value.
    /// </summary>
    enum PropertyIDs
    {
      DeleteGuardrail = -1,
      EditLocation = -2,
    }

    /// <summary>
    /// Fixed ids for the two reflector rows, used in place of the asset ID that the other rows get,
    /// so the change handler can find one of these rows with FindProperty when the other changes.
    /// </summary>
    enum MatchingFields
    {
      HasReflectors = -1,
      ReflectorCount = -2,
    }

    /// <summary>
    /// These strings are both the rows' display labels and the switch labels in the PropertyChanged
    /// handler, so changing the label text here changes both together, but a row appended under
    /// different text would no longer be synced.
    /// </summary>
    internal const string HAS_REFLECTORS = "Has Reflectors";

    internal const string REFLECTOR_COUNT = "Reflector Count";
    #endregion Constants

    #region Initialization
    /// <summary>
    /// Set once in the constructor; supplies CurrentGuardrail and the settings flags, and raises
    /// the selection event that triggers a rebuild.
    /// </summary>
    private GuardrailDataManager _GuardrailDataManager;
    // The date installed as it was before the current grid edit; the grid has already written the
    // edited value to the guardrail when PropertyChanged fires, so Cancel puts this one back.
    private DateTime _DateBuilt;

    public GuardrailForm(GuardrailDataManager guardrailDataManager)
    {
      InitializeComponent();
      _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
      _SmartPropertyGrid.SetTabStopOnUnits();

      _GuardrailDataManager = guardrailDataManager;
      // Subscribed here and removed in Dispose, so the data manager does not keep calling into a
      // disposed form.
      _GuardrailDataManager.GuardrailSelectionChanged += new EventHandler(_GuardrailDataManager_GuardrailSelectionChanged);
      _SmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(_GuardrailSmartPropertyGrid_PropertyChanged);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }

        try
        {
          if (_GuardrailDataManager != null)
          {
            // Removing a freshly created delegate works because delegates compare equal when their
            // target and method match, so this removes the one added in the constructor.
            _GuardrailDataManager.GuardrailSelectionChanged -= new EventHandler(_GuardrailDataManager_GuardrailSelectionChanged);
          }
        }
        catch (Exception e)
        {
          // A failure while unhooking is traced and swallowed so that base.Dispose still runs.
          Trace.WriteLine(string.Format("Swallowed exception ({0}) Unhooking _GuardrailDataManager events: {1}", e.GetType().Name, e.ToString()), typeof(GuardrailForm).Name);
        }
      }
      base.Dispose(disposing);
    }

    #endregion Initialization

    /// <summary>
    /// Builds the first grid; any exception is shown to the user rather than escaping the Load
    /// event.
    /// </summary>
    private void GuardrailForm_Load(object sender, EventArgs e)
    {
      try
      {
        PopulateGuardrailGrid();
      }
      catch (Exception ex)
      {
        CommonUtils.DisplayException(ex, this);
      }
    }

    void _GuardrailDataManager_GuardrailSelectionChanged(object sender, EventArgs e)
    {
      try
      {
        PopulateGuardrailGrid();
      }
      catch (Exception ex)
      {
        CommonUtils.DisplayException(ex, this);
      }
    }

    private void _GuardrailSmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
    {
      try
      {
        // Only the delete link is acted on; clicks on any other hyperlink row are ignored.
        if (e.PropertyEnum.Property.Id == (int)PropertyIDs.DeleteGuardrail)
        {
          OnDeleteRequest();
        }
      }
      catch (Exception ex)
      {
        CommonUtils.DisplayException(ex, this);
      }
    }

    private void _GuardrailSmartPropertyGrid_MouseEnter(object sender, EventArgs e)
    {
      try
      {
        // Refits the label column to the current labels each time the mouse enters the grid.
        _SmartPropertyGrid.AdjustLabelColumn();
      }
      catch (Exception ex)
      {
        CommonUtils.DisplayException(ex, this);
      }
    }

    /// <summary>
    /// By the time this runs the grid has already stored the new value on the guardrail, so both
    /// jobs here work by writing values back through the grid: first the date cap, then the
    /// reflector sync.
    /// </summary>
    private void _GuardrailSmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
    {
      try
      {
        DateTime dateBuilt;

        // Matches on the property's Name, unlike the reflector switch below, which matches on
        // DisplayName.
        if (e.PropertyEnum.Property.Name.CompareTo("DateBuilt") == 0)
        {
          dateBuilt = (DateTime)e.PropertyEnum.Property.Value.GetValue();
          // Any year past 2079 is over the cap, e.g. 2080-03-01 prompts; OK replaces it with
          // 2079-06-06.
          if (dateBuilt.Year > 2079)
          {
            if (MessageBox.Show("Date Excedes Max date.  Set to max date?", "Invalid Date Entered", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
            {
              // Cancel puts back the value from before this edit and returns early, so the
              // reflector sync below does not run for this edit.
              e.PropertyEnum.Property.Value.SetValue(_DateBuilt);
              return;
            }
            else
            {
              // On OK the capped date is written and control falls through to the line that
              // records _DateBuilt, so the cap becomes the baseline for the next Cancel.
              e.PropertyEnum.Property.Value.SetValue(new DateTime(2079, 6, 6));
            }
          }
          else
          {
            // Within 2079 the check goes month then day: 2079-07-01 prompts because the month is
            // over 6, 2079-06-07 prompts because the day is over 6, and 2079-06-06 itself is
            // accepted without a prompt.
            if (dateBuilt.Year == 2079)
            {
              if (dateBuilt.Month > 6)
              {
                if (MessageBox.Show("Date Excedes Max date.  Set to max date?", "Invalid Date Entered", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                  e.PropertyEnum.Property.Value.SetValue(_DateBuilt);
                  return;
                }
                else
                {
                  e.PropertyEnum.Property.Value.SetValue(new DateTime(2079, 6, 6));
                }
              }
              else
              {
                if (dateBuilt.Month == 6 && dateBuilt.Day > 6)
                {
                  if (MessageBox.Show("Date Excedes Max date.  Set to max date?", "Invalid Date Entered", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                  {
                    e.PropertyEnum.Property.Value.SetValue(_DateBuilt);
                    return;

                  }
                  else
                  {
                    e.PropertyEnum.Property.Value.SetValue(new DateTime(2079, 6, 6));
                  }
                }
              }
            }

          }
          // Reached for accepted dates and capped ones, never after a Cancel; reading the value
          // back from the grid picks up the cap when one was applied.
          _DateBuilt = (DateTime)e.PropertyEnum.Property.Value.GetValue();
        }

        // DisplayName is matched here, so these cases fire only for rows appended with exactly the
        // REFLECTOR_COUNT or HAS_REFLECTORS labels.
        string fieldName = e.PropertyEnum.Property.DisplayName;

        switch (fieldName)
        {
          case REFLECTOR_COUNT:
            {
              int reflectorCount;

              // The count is read from the displayed text: "3" sets Has Reflectors to Yes and "0"
              // sets it to No, while a negative number or text that does not parse leaves it
              // unchanged.
              if (int.TryParse(e.PropertyEnum.Property.Value.DisplayString, out reflectorCount))
              {
                PropertyEnumerator pEnum = _SmartPropertyGrid.FindProperty((int)MatchingFields.HasReflectors);

                if (reflectorCount == 0)
                {
                  pEnum.Property.Value.SetValue(false);
                }
                else if (reflectorCount > 0)
                {
                  pEnum.Property.Value.SetValue(true);
                }
              }
            }
            break;

          case HAS_REFLECTORS:
            {
              bool hasReflectorsBool;
              // A short zero, matching the short bounds given to the count row's validator.
              short dummy = 0;

              // Only a No forces the count to zero; a Yes leaves whatever count is already
              // entered.
              if (bool.TryParse(e.PropertyEnum.Property.Value.GetValue().ToString(), out hasReflectorsBool))
              {
                PropertyEnumerator pEnum = _SmartPropertyGrid.FindProperty((int)MatchingFields.ReflectorCount);

                if (!hasReflectorsBool)
                {
                  pEnum.Property.Value.SetValue(dummy);
                }
              }
            }
            break;
        }
      }
      catch (Exception ex)
      {
        CommonUtils.DisplayException(ex, this);
      }
    }

    /// <summary>
    /// Rebuilds the grid from scratch for the current guardrail, so it is safe to call repeatedly;
    /// the form's Load handler and the selection handler both call it.
    /// </summary>
    public void PopulateGuardrailGrid()
    {
      // Clearing first keeps rows from an earlier guardrail from piling up under the new ones.
      _SmartPropertyGrid.Clear();

      // With no selection the grid holds only a placeholder category and _DateBuilt keeps its last
      // value.
      if (_GuardrailDataManager.CurrentGuardrail == null)
      {
        _SmartPropertyGrid.AppendRootCategory(0, "No Guardrail Selected");
        return;
      }

      int selectedAssetID;

      VELVATEC.Roadsoft.Guardrail.OM.Guardrail selectedAsset = _GuardrailDataManager.CurrentGuardrail;
      selectedAssetID = selectedAsset.ID;
      // Baseline for the date cap's Cancel, taken before any edit of this guardrail.
      _DateBuilt = selectedAsset.DateBuilt;

      PropertyEnumerator pEnum;

      PropertyEnumerator idPEnum = _SmartPropertyGrid.AppendRootCategory(0, "Guardrail Identification");

      // Each optional row is gated by its own settings flag; rows whose flag is off are simply not
      // appended.
      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.UserGrailID == true)
      {
        // Bound rows use the guardrail's ID as their grid id; only the reflector rows and the
        // delete link use fixed ids.
        pEnum = _SmartPropertyGrid.AppendProperty(idPEnum, (int)selectedAssetID, "User Guardrail ID", selectedAsset, "UserGrailID", "User assigned ID for the guardrail");
        pEnum.Property.Value.Validator = new PropertyValidatorStringLength(50);
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.SideOfStreet == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(idPEnum, (int)selectedAssetID, "Side of St.", selectedAsset, "SideOfStreet", "Side of street that the guardrail is on");
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.Milepoint == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(idPEnum, (int)selectedAssetID, "Milepoint", selectedAsset, "Milepoint", "The milepoint where the beginning of the guardrail is along the road");
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.GPSInformation == true)
      {
        PropertyEnumerator gpsCat = _SmartPropertyGrid.AppendSubCategory(idPEnum, 0, "GPS Coordinates");

        pEnum = _SmartPropertyGrid.AppendProperty(gpsCat, (int)selectedAssetID, "GPS Located", selectedAsset, "IsGPS", "Indication of asset collection by GPS point rather than reference distance or milepoint");
        // Shows the boolean as Yes/No instead of True/False.
        pEnum.Property.Value.ResetDisplayedValues(true, true, "Yes", false, "No");

        // The coordinate rows depend on IsGPS when the grid is built; the PropertyChanged handler
        // does not rebuild the grid, so switching GPS Located does not add or remove them.
        if (selectedAsset.IsGPS)
        {
          pEnum = _SmartPropertyGrid.AppendProperty(gpsCat, (int)selectedAssetID, "Approach Latitude", selectedAsset, "ApproachLatitude", "Angular distance of this asset's approach north or south of the earth's equator");
          pEnum = _SmartPropertyGrid.AppendProperty(gpsCat, (int)selectedAssetID, "Approach Longitude", selectedAsset, "ApproachLongitude", "Angular distance of this asset's approach east or west of the meridian at Greenwich, England");
          pEnum = _SmartPropertyGrid.AppendProperty(gpsCat, (int)selectedAssetID, "Departing Latitude", selectedAsset, "DepartingLatitude", "Angular distance of this asset's departure north or south of the earth's equator");
          pEnum = _SmartPropertyGrid.AppendProperty(gpsCat, (int)selectedAssetID, "Departing Longitude", selectedAsset, "DepartingLongitude", "Angular distance of this asset's departure east or west of the meridian at Greenwich, England");
        }
      }

      PropertyEnumerator specCat = _SmartPropertyGrid.AppendRootCategory(0, "Guardrail Specifications");

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.LengthUser == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)selectedAssetID, "User Length", selectedAsset, "LengthUser", "If the calculated length is off due to rounding, you can enter an exact value here.");
        // Unit rows pair the value with a second bound value named "unit", drawn by
        // PropertyUnitLook and edited through the registered "editunit" feel; lateral offset,
        // clearance, rail height and post spacing follow the same pattern.
        pEnum.Property.AddValue("unit", selectedAsset, "LengthUnit");
        pEnum.Property.Look = new PropertyUnitLook();
        pEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
      }
      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.LengthCalculated == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)selectedAssetID, "Calc. Length", selectedAsset, "LengthCalculated", "Calculated length of guardrail");
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.Description == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)selectedAssetID, "Description", selectedAsset, "Description", "Asset description");
        pEnum.Property.Value.Validator = new PropertyValidatorStringLength(50);

      }

      // Purpose and Type are always shown, with no settings flag, and offer their choices as
      // drop-downs built from the lookup arrays.
      pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)selectedAssetID, "Purpose", selectedAsset, "Purpose", "Purpose of this guardrail",
              new PropertyValueDisplayedAsAttribute(false, ((EnhancedLookup<PurposeLookupValue>)VELVATEC.Roadsoft.Guardrail.OM.Lookups.PurposeLookup).ToArray()));
      pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)selectedAssetID, "Type", selectedAsset, "GuardrailType", "The guardrail type",
              new PropertyValueDisplayedAsAttribute(false, ((EnhancedLookup<GuardrailTypeLookupValue>)VELVATEC.Roadsoft.Guardrail.OM.Lookups.GuardrailTypeLookup).ToArray()));

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.DateBuilt == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)selectedAssetID, "Date Installed", selectedAsset, "DateBuilt", "The date construction of asset was complete");
      }
      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.DateInventoried == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(pEnum, (int)selectedAssetID, "Date Inventoried", selectedAsset, "DateInventoried", "Date of last inventory.  Optionally use when date installed is unknown.");
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.ApproachEnd == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)selectedAssetID, "Approach Terminal", selectedAsset, "ApproachEnd", "Type of terminal for approach",
          new PropertyValueDisplayedAsAttribute(false, ((EnhancedLookup<EndLookupValue>)Lookups.EndLookup).ToArray()));
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.IsApproachFlared == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)selectedAssetID, "Approach Flared", selectedAsset, "IsApproachFlared", "Indicates if the approach is flared");
        pEnum.Property.Value.ResetDisplayedValues(true, true, "Yes", false, "No");
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.DepartingEnd == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)selectedAssetID, "Departing Terminal", selectedAsset, "DepartingEnd", "Type of terminal for departure",
          new PropertyValueDisplayedAsAttribute(false, ((EnhancedLookup<EndLookupValue>)Lookups.EndLookup).ToArray()));
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.IsDepartingFlared == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)selectedAssetID, "Departing Flared", selectedAsset, "IsDepartingFlared", "Indicates if the departure is flared");
        pEnum.Property.Value.ResetDisplayedValues(true, true, "Yes", false, "No");
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.LateralOffset == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)selectedAssetID, "Lateral Offset", selectedAsset, "LateralOffset", "Lateral offset (along with unit of measurement) of the guardrail");
        pEnum.Property.AddValue("unit", selectedAsset, "OffsetUnit");
        pEnum.Property.Look = new PropertyUnitLook();
        pEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.Clearance == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)selectedAssetID, "Ground Clearance", selectedAsset, "Clearance", "Measurement from bottom of rail to ground");
        pEnum.Property.AddValue("unit", selectedAsset, "ClearanceUnit");
        pEnum.Property.Look = new PropertyUnitLook();
        pEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
        // Accepts values from 0 to 9999 inclusive.
        pEnum.Property.Value.Validator = new PropertyValidatorMinMaxEx(0m, 9999m);
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.RailHeight == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)selectedAssetID, "Rail Height", selectedAsset, "RailHeight", "Measurement from top of rail to ground");
        pEnum.Property.AddValue("unit", selectedAsset, "HeightUnit");
        pEnum.Property.Look = new PropertyUnitLook();
        pEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.PostSpacing == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)selectedAssetID, "Post Spacing", selectedAsset, "PostSpacing", "Distance between posts");
        pEnum.Property.AddValue("unit", selectedAsset, "PostSpacingUnit");
        pEnum.Property.Look = new PropertyUnitLook();
        pEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
        pEnum.Property.Value.Validator = new PropertyValidatorMinMaxEx(0m, 9999m);
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.ReflectorCount == true)
      {
        // Appended with the fixed ReflectorCount id and label so the sync in the change handler
        // can find and match it; bound to the string form of the count and limited to 0–1000.
        pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)MatchingFields.ReflectorCount, REFLECTOR_COUNT, selectedAsset, "ReflectorCountString", "Count of reflectors");
        pEnum.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)1000);
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.HasReflectors == true)
      {
        pEnum = _SmartPropertyGrid.AppendProperty(specCat, (int)MatchingFields.HasReflectors, HAS_REFLECTORS, selectedAsset, "HasReflectors", "Optionally indicate reflectors are present without doing a count");
        pEnum.Property.Value.ResetDisplayedValues(true, true, "Yes", false, "No");
      }

      if (_GuardrailDataManager.LDCManager.Settings.GuardrailFields.Memo == true)
      {
        PropertyEnumerator memoCat = _SmartPropertyGrid.AppendSubCategory(specCat, 0, "Miscellaneous");
        // The EditorAttribute swaps in TextBoxEditor so the memo gets a text box editor instead of
        // a single-line cell.
        pEnum = _SmartPropertyGrid.AppendProperty(memoCat, (int)selectedAssetID, "Memo", selectedAsset, "Memo", "Additional information for the asset",
          new Attribute[] { new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)) });
      }

      // The delete link is always added last in the specifications category, whatever the
      // settings, with the id the click handler checks for.
      _SmartPropertyGrid.AppendHyperLinkProperty(specCat, (int)PropertyIDs.DeleteGuardrail, "Delete Guardrail...", "");

      // Labels are fitted after every row exists, then the grid is refreshed to show the new rows.
      _SmartPropertyGrid.AdjustLabelColumn();

      _SmartPropertyGrid.Refresh();
    }

  }
}
