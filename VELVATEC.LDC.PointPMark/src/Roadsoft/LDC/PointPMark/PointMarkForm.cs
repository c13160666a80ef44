/*
 * Shows the point marking currently selected in a PointMarkDataManager as an editable property
 * grid inside a dockable panel. PopulateGrid throws away and rebuilds every row when the form
 * loads, when the manager's selection changes, and after any hyperlink click. Flags in the
 * manager's LDC settings decide which fields get a row. Most rows are tied by name to a property
 * of the current PointMark. A PropertyChanged handler keeps the dates in range and stamps the
 * inspection date when the condition changes. Deleting is left to the host, which this form only
 * signals through DeleteRequest.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using VELVATEC.Roadsoft.PointPMark.OM;
using VELVATEC.Roadsoft.Shared;

using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;

using VisualHint.SmartPropertyGrid;

using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.LDC.PointPMark
{
    /// <summary>
    /// Holds a single property grid that fills the whole form, and keeps a reference to the data
    /// manager whose CurrentPointMark supplies every value shown.
    /// </summary>
    internal class PointMarkForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// The Point Marking Data Manager for the LDC being worked with.
        /// </summary>
        private PointMarkDataManager _PointMarkDataManager;

        /// <summary>
        /// The current PointMark that is having its attributes set by the user.
        /// </summary>
        private PointMark _PointMark;

        #region Property Enumerators

        /// <summary>
        /// The material property's enumerator from the property grid.
        /// </summary>
        private PropertyEnumerator _MaterialPropEnum;

        /// <summary>
        /// The mark type property's enumerator from the property grid.
        /// </summary>
        private PropertyEnumerator _MarkTypePropEnum;

        /// <summary>
        /// The color property's enumerator from the property grid.
        /// </summary>
        private PropertyEnumerator _ColorPropEnum;

        #endregion

        /// <summary>
        /// Fires when the user updates the point mark in the roadsoft point marking user interface.
        /// </summary>
        public event UpdatePointMarkEventHandler PointMarkUpdated;

        /// <summary>
        /// Raises the PointMarkUpdated event with the all proper arguments.
        /// </summary>
        /// <param name="pointMark">The updated point mark.  This object is
        /// only valid for the duration of the event handler.  Any attempts to save it or reference in another manner outside of this scope
        /// will be unsupported</param>
        private void OnPointMarkUpdated(PointMark pointMark)
        {
            // The handler gets only the event args, with no sender. The args are built even when
            // no handler is attached.
            var e = new UpdatePointMarkEventArgs(pointMark);
            // With no subscribers the raise is skipped, so calling this is harmless when nothing
            // listens.
            if (PointMarkUpdated != null)
                PointMarkUpdated(e);
        }

        /// <summary>
        /// The form never deletes anything itself. A subscriber is expected to do the deletion when
        /// the Delete hyperlink row is clicked.
        /// </summary>
        public event EventHandler DeleteRequest;
        private void OnDeleteRequest()
        {
            // Raised with this form as sender and empty args, so handlers must work out what to
            // delete from the data manager's current selection.
            if (DeleteRequest != null)
                DeleteRequest(this, EventArgs.Empty);
        }

        /// <summary>
        /// Creates an instance of PointMarkForm.
        /// </summary>
        /// <param name="pointMarkDataManager">The Point Marking Data Manager for the LDC being worked with.</param>
        public PointMarkForm(PointMarkDataManager pointMarkDataManager)
        {
            // Must run first because it creates _SmartPropertyGrid; the style and event calls
            // below would otherwise act on a null field.
            InitializeComponent();

            //set the default style
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            // The style is set once here and is not reset by PopulateGrid's Clear, so it applies
            // to every rebuild of the rows.
            _SmartPropertyGrid.SetTabStopOnUnits();

            //add events
            _SmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(_SmartPropertyGrid_PropertyChanged);

            //store the reference
            _PointMarkDataManager = pointMarkDataManager;
            // The manager now holds a reference back to this form through the handler. Dispose
            // removes it so a closed form is not rebuilt on later selection changes.
            _PointMarkDataManager.PointMarkSelectionChanged += new EventHandler(_PointMarkDataManager_PointMarkSelectionChanged);
        }

        /// <summary>
        /// Handles when the point marking manager's selection changes.
        /// </summary>
        private void _PointMarkDataManager_PointMarkSelectionChanged(object sender, EventArgs e)
        {
            // Any failure while rebuilding is shown to the user here rather than thrown back into
            // the manager's event raise.
            try
            {
                PopulateGrid();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Handles when the user form first loads.
        /// </summary>
        private void PointMarkForm_Load(object sender, EventArgs e)
        {
            try
            {
                // The constructor only wires events, so the first fill of the grid happens here
                // once the form loads.
                PopulateGrid();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Handles when one of the property grid's hyperlink properties is clicked.
        /// </summary>
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                //get the property id
                var id = e.PropertyEnum.Property.Id;

                // Rows are told apart by Tag because every row shares the point mark's ID. A click
                // on any other hyperlink falls through to the rebuild, and a null Tag throws and
                // is shown by the catch below.
                switch (e.PropertyEnum.Property.Tag.ToString())
                {
                    case "Delete":
                        // Subscribers may delete the record and change the selection. That change
                        // also triggers PopulateGrid through the selection event.
                        OnDeleteRequest();
                        break;
                }

                // Rebuilds after every click so the rows match whatever state the handlers left
                // behind, including the placeholder if nothing is selected any more.
                PopulateGrid();
            }
            catch (Exception ex)
            {
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Handles when a property inside the propertyGrid is changed.
        /// </summary>
        private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            try
            {
                //if the condition changed, set the inspection date to the current date
                if (e.PropertyEnum.Property.Name.CompareTo("Condition") == 0)
                {
                    // Changing Condition sets InspectionDate on the manager's current point mark
                    // to today with the time part dropped, e.g. an edit at 3:45 PM stores today's
                    // date at midnight.
                    _PointMarkDataManager.CurrentPointMark.InspectionDate = DateTime.Now.Date;
                }
                else if (e.PropertyEnum.Property.Name.CompareTo("DateApplied") == 0)
                {
                    // The cast assumes the row holds a DateTime. Any other value type throws, and
                    // the catch at the end displays the error.
                    DateTime inValidDate = (DateTime)e.PropertyEnum.Property.Value.GetValue();

                    // Applied date limit
                    if (inValidDate.Year > 2079)
                    {
                        // Example: entering a date in 2100 shows this warning, and the value then
                        // becomes today's date.
                        MessageBox.Show(@"Invalid Date. Date Exceeds Max date.",
                            @"Invalid Date Entered", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        e.PropertyEnum.Property.Value.SetValue(DateTime.Today);
                    }
                    else if (inValidDate.Year < 1900)
                    {
                        // Years before 1900 are raised to 1 January 1900 with no message, e.g. 3
                        // March 1850 becomes 1 January 1900.
                        e.PropertyEnum.Property.Value.SetValue(new DateTime(1900, 1, 1));
                    }

                }
                else if (e.PropertyEnum.Property.Name.CompareTo("InspectionDate") == 0)
                {
                    // Inspection dates follow the same two limits as DateApplied: above 2079 warns
                    // and resets to today, and below 1900 quietly clamps to 1 January 1900.
                    DateTime inValidDate = (DateTime)e.PropertyEnum.Property.Value.GetValue();

                    // Inspection Date limit
                    if (inValidDate.Year > 2079)
                    {
                        MessageBox.Show(@"Invalid Date. Date Exceeds Max date.",
                            @"Invalid Date Entered", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        e.PropertyEnum.Property.Value.SetValue(DateTime.Today);
                    }
                    else if (inValidDate.Year < 1900)
                    {
                        e.PropertyEnum.Property.Value.SetValue(new DateTime(1900, 1, 1));
                    }
                }
            }

            catch (Exception ex)
            {
                // All errors from the checks above, including failed casts or SetValue calls, end
                // here and are shown instead of escaping the grid's event.
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Adds the color property to the property grid.
        /// </summary>
        /// <param name="pmarkID">The id to use for the property.</param>
        /// <param name="respectivePropEnum">The parent property's property enumerator.</param>
        /// <param name="replace">If true, replaces the Color property that already exists with the enter respectivePropEnum.</param>
        private void AppendColorProperty(int pmarkID, PropertyEnumerator respectivePropEnum, bool replace)
        {
            //get the attribute name
            string attribName = _PointMarkDataManager.CurrentPointMark.GetType().GetProperty("Color").DisplayName();

            // The row's choices come from the color lookup list, so the user picks from that set
            // rather than typing free text.
            var propType = new PropertyValueDisplayedAsAttribute(false, Lookups.ColorLookup.ToArray());

            // When replacing, respectivePropEnum is the existing Color row; otherwise it is the
            // parent category the new row is added under.
            if (replace)
            {
                var prop = _SmartPropertyGrid.InsertProperty(respectivePropEnum, pmarkID, attribName, _PointMarkDataManager.CurrentPointMark, "Color", "The main color of the point marking.", propType);
                // The new row is inserted at the old row's place before the old one is removed, so
                // the color row keeps its position among its siblings.
                _SmartPropertyGrid.DeleteProperty(respectivePropEnum);
                // Keeps the enumerator of the row just created, whichever branch ran.
                _ColorPropEnum = prop;
            }
            else
            {
                var prop = _SmartPropertyGrid.AppendProperty(respectivePropEnum, pmarkID, attribName, _PointMarkDataManager.CurrentPointMark, "Color", "The main color of the point marking.", propType);
                _ColorPropEnum = prop;
            }
        }

        /// <summary>
        /// Adds the mark type property to the property grid.
        /// </summary>
        /// <param name="id">The id to use for the property.</param>
        /// <param name="respectivePropEnum">The parent property's property enumerator.</param>
        /// <param name="replace">If true, replaces the Mark Type property that already exists with the enter respectivePropEnum.</param>
        private void AppendMarkTypeProperty(int id, PropertyEnumerator respectivePropEnum, bool replace)
        {
            string displayName, propName;
            // Fills both names from the lambda that selects MarkType, so the row follows that
            // property's display name and member name.
            SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => _PointMarkDataManager.CurrentPointMark.MarkType);

            var propType = new PropertyValueDisplayedAsAttribute(false, Lookups.PointMarkTypeLookup.ToArray());

            if (replace)
            {
                // Same insert-then-delete sequence as for Color: the new row takes the old one's
                // place before the old row is removed.
                var prop = _SmartPropertyGrid.InsertProperty(respectivePropEnum, id, displayName, _PointMarkDataManager.CurrentPointMark, propName, "The type that best describes the point marking.", propType);
                _SmartPropertyGrid.DeleteProperty(respectivePropEnum);
                _MarkTypePropEnum = prop;
            }
            else
            {
                // PopulateGrid always takes this branch, adding the mark type row as the last
                // child of the category passed in.
                var prop = _SmartPropertyGrid.AppendProperty(respectivePropEnum, id, displayName, _PointMarkDataManager.CurrentPointMark, propName, "The type that best describes the point marking.", propType);
                _MarkTypePropEnum = prop;
            }
        }

        /// <summary>
        /// Adds the material property to the property grid.
        /// </summary>
        /// <param name="pmarkID">The id to use for the property.</param>
        /// <param name="respectivePropEnum">The parent property's property enumerator.</param>
        /// <param name="replace">If true, replaces the Material property that already exists with the enter respectivePropEnum.</param>
        private void AppendMaterialProperty(int pmarkID, PropertyEnumerator respectivePropEnum, bool replace)
        {
            string displayName, propName;
            // Names come from the Material property through the lambda, and the choice list from
            // the material lookup.
            SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => _PointMarkDataManager.CurrentPointMark.Material);

            var propType = new PropertyValueDisplayedAsAttribute(false, Lookups.MaterialLookup.ToArray());

            if (replace)
            {
                // Insert-then-delete again, so the replacement keeps the old row's position.
                var prop = _SmartPropertyGrid.InsertProperty(respectivePropEnum, pmarkID, displayName, _PointMarkDataManager.CurrentPointMark, propName, "The type that best describes the point marking.", propType);
                _SmartPropertyGrid.DeleteProperty(respectivePropEnum);
                _MaterialPropEnum = prop;
            }
            else
            {
                // Appended at the end of the parent category, which is the only path PopulateGrid
                // uses.
                var prop = _SmartPropertyGrid.AppendProperty(respectivePropEnum, pmarkID, displayName, _PointMarkDataManager.CurrentPointMark, propName, "The type that best describes the point marking.", propType);
                _MaterialPropEnum = prop;
            }
        }

        /// <summary>
        /// Populates the point marking property grid with information from the info stored in the current point marking.
        /// </summary>
        public void PopulateGrid()
        {
            // Every call starts from an empty grid, so rows never pile up across repeated
            // rebuilds.
            _SmartPropertyGrid.Clear();

            //return if there is no current point mark
            if (_PointMarkDataManager.CurrentPointMark == null)
            {
                // With nothing selected the grid shows only this heading. There are no editable
                // rows and no Delete link.
                _SmartPropertyGrid.AppendRootCategory(0, "No Point Marking Selected");
                return;
            }

            var pmark = _PointMarkDataManager.CurrentPointMark;
            // The same ID is given to every row below. Code that reacts to a row finds it by Name
            // or Tag, not by this ID.
            var id = pmark.ID;

            string propName, displayName;

            var att = Attribute.GetCustomAttributes(typeof(PointMark)).OfType<DisplayNameAttribute>().FirstOrDefault();
            // Falls back to the class name when PointMark has no DisplayNameAttribute, e.g.
            // "PointMark" becomes "PointMarks" after the next line.
            displayName = att == null ? typeof(PointMark).Name : att.DisplayName;

            displayName += "s";

            //append the identification category
            var identProp = _SmartPropertyGrid.AppendRootCategory(0, "Identification");

            // Each field is shown only when its settings flag is on. A field whose flag is off
            // gets no row at all, rather than a hidden or disabled one.
            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.CityTwp)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.CityTwp);
                // Text longer than 255 characters is rejected by the validator before it reaches
                // the point mark.
                _SmartPropertyGrid.AppendProperty(identProp, id, displayName, pmark, propName, "City/Twp of the point marking.").
                    Property.Value.Validator = new PropertyValidatorStringLength(255);
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.Description)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.Description);
                _SmartPropertyGrid.AppendProperty(identProp, id,
                    displayName,
                    pmark, propName,
                    "Any brief user description for the point marking.").Property.Value.Validator = new PropertyValidatorStringLength(255);
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.ProjectID)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.ProjectID);
                // Project IDs are held to 50 characters, a tighter limit than the 255 used for
                // City/Twp and Description.
                _SmartPropertyGrid.AppendProperty(identProp, id,
                    displayName,
                    pmark, propName,
                    "A project ID used to link multiple point markings.").Property.Value.Validator = new PropertyValidatorStringLength(50);
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.DateApplied)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.DateApplied);
                // No validator is set here. The year limits for this row are applied afterwards in
                // the PropertyChanged handler.
                PropertyEnumerator prop = _SmartPropertyGrid.AppendProperty(identProp, id,
                    displayName,
                    pmark, propName,
                    "The date the point marking was applied.");
            }

            //append the physical location category
            var phyLocProp = _SmartPropertyGrid.AppendRootCategory(0, "Physical Location");

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.Milepoint)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.Milepoint);
                var prop = _SmartPropertyGrid.AppendProperty(phyLocProp, id, displayName, pmark, propName,
                    "The milepoint along the road of the point marking.");
                // The milepoint row uses the grid's registered "button" feel instead of the
                // default editor.
                prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.Intersection)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.IntersectionName);
                // Shown read-only, so the intersection can be seen here but not edited through the
                // grid.
                _SmartPropertyGrid.AppendProperty(
                    phyLocProp, id,
                    displayName,
                    pmark, propName,
                    "The intersection from which the point marking is referenced.").SetPropertyReadOnly();
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.RefDist)
            {
                // The value is built once as text and is not tied to the point mark. For example,
                // 0.25 miles and 1320 feet show as "0.25 mi. (1320 ft.)", and it only changes on
                // the next rebuild.
                _SmartPropertyGrid.AppendManagedProperty(
                    phyLocProp, id,
                    "Reference Dist.", typeof (string),
                    pmark.ReferenceMiles + " mi. (" + pmark.ReferenceFeet + " ft.)",
                    "The distance to the reference intersection.").SetPropertyReadOnly();
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.UserRefDist)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.UserReferenceDistanceString);
                var propE = _SmartPropertyGrid.AppendProperty(phyLocProp, id, displayName,
                    pmark, propName,
                    "The user editable distance from the reference intersection of the point marking.");

                // Accepts 0 to 99999. A second value named "unit", tied to UserReferenceUnit, is
                // shown and edited next to the number through the unit look and the "editunit"
                // feel.
                propE.Property.Value.Validator = new PropertyValidatorMinMaxEx(0m, 99999m);
                propE.Property.AddValue("unit", pmark, "UserReferenceUnit");
                propE.Property.Look = new PropertyUnitLook();
                propE.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.GPSInformation)
            {
                // The GPS rows sit in a subcategory under Physical Location, so all three show or
                // hide together under one flag.
                var gpsProp = _SmartPropertyGrid.AppendSubCategory(phyLocProp, 0, "GPS Coordinates");
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.IsGPS);
                _SmartPropertyGrid.AppendProperty(gpsProp, id,
                    displayName,
                    pmark,
                    propName,
                    "Indicates if the Point Marking has been located by a GPS point.").Property.Value.ResetDisplayedValues(new[] { "Yes", "No" });

                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.Latitude);
                _SmartPropertyGrid.AppendProperty(gpsProp, id, displayName, pmark, propName,
                    "The latitude of the selected point marking. Property will be filled if point marking is located by a GPS.");

                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.Longitude);
                _SmartPropertyGrid.AppendProperty(gpsProp, id, displayName, pmark, propName,
                    "The longitude of the selected point marking. Property will be filled if point marking is located by a GPS.");
            }
            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.LateralOffset)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.LateralOffsetString);
                var propE = _SmartPropertyGrid.AppendProperty(phyLocProp, id,
                    displayName,
                    pmark, propName,
                    "The lateral offset (along with unit of measurement) of the point marking.");

                // Offsets outside 0 to 9999 are rejected. The unit value is tied to OffsetUnit in
                // the same way as for the reference distance.
                propE.Property.Value.Validator = new PropertyValidatorMinMaxEx(0, 9999);
                propE.Property.AddValue("unit", pmark, "OffsetUnit");
                propE.Property.Look = new PropertyUnitLook();
                propE.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            }
            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.OffsetSide)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.OffsetSide);
                // Added with no validator or extra settings, directly under Physical Location.
                _SmartPropertyGrid.AppendProperty(phyLocProp, id,
                    displayName,
                    pmark, propName,
                        "The location from which the lateral offset was measured.");
            }
            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.LaneDirection)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.LaneDirection);
                _SmartPropertyGrid.AppendProperty(phyLocProp, id,
                    displayName,
                    pmark, propName,
                        "The lane direction of travel where the point marking is located.");
            }

            //append point marking characteristic info
            var charProp = _SmartPropertyGrid.AppendRootCategory(0, "Physical Characteristics");

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.MarkType)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.MarkType);
                // The helper appends the mark type row under Physical Characteristics. Passing
                // false adds a new row rather than replacing one.
                AppendMarkTypeProperty(id, charProp, false);
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.Material)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.Material);
                // Material is appended right after mark type, which sets their order in the
                // category.
                AppendMaterialProperty(id, charProp, false);
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.MaterialThickness)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.MaterialThicknessString);
                var prop = _SmartPropertyGrid.AppendProperty(charProp, id,
                    displayName,
                    pmark, propName,
                    "The thickness (mils) of the point marking.");

                // The thickness text must fall between 0 and 9999. Unlike length and width, no
                // unit value is attached.
                prop.Property.Value.Validator = new PropertyValidatorMinMaxEx(0, 9999);
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.Color)
            {
                // The color row takes its display name from reflection on the Color property, not
                // from the lambda helper the other fields use.
                AppendColorProperty(id, charProp, false);
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.Color);
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.Length)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.LengthString);
                var prop = _SmartPropertyGrid.AppendProperty(charProp, id,
                    displayName,
                    pmark, propName,
                    "The length (along with unit of measurement) of the point marking.");
                    
                // Length and width follow the same pattern: a 0 to 9999 range, plus a unit value
                // tied to LengthUnit or WidthUnit and shown with the unit editor.
                prop.Property.Value.Validator = new PropertyValidatorMinMaxEx(0, 9999);
                prop.Property.AddValue("unit", pmark, "LengthUnit");
                prop.Property.Look = new PropertyUnitLook();
                prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.Width)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.WidthString);
                var prop = _SmartPropertyGrid.AppendProperty(charProp, id,
                    displayName,
                    pmark, propName,
                    "The Width (along with unit of measurement) of the point marking.");

                prop.Property.Value.Validator = new PropertyValidatorMinMaxEx(0, 9999);
                prop.Property.AddValue("unit", pmark, "WidthUnit");
                prop.Property.Look = new PropertyUnitLook();
                prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.Recessed)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.Recessed);
                _SmartPropertyGrid.AppendProperty(charProp, id,
                    displayName,
                    pmark, propName,
                        "Is the point marking recessed?").Property.Value.ResetDisplayedValues(new[] { "Yes", "No" });
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.BlackContrast)
            {
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.BlackContrast);
                _SmartPropertyGrid.AppendProperty(charProp, id,
                    displayName,
                    pmark, propName,
                    "Does the point marking contain black contrasting?").Property.Value.ResetDisplayedValues(new[] { "Yes", "No" });
            }

            // The subcategory is created only when at least one of its three fields is enabled, so
            // an empty heading never appears.
            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.ScheduledReplacementYear ||
                _PointMarkDataManager.LDCManager.Settings.PointMarkFields.Condition ||
                _PointMarkDataManager.LDCManager.Settings.PointMarkFields.InspectionDate)
            {
                var inspectProp = _SmartPropertyGrid.AppendSubCategory(charProp, 0, "Scheduled Replacement/Inspection Activity");

                if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.ScheduledReplacementYear)
                {
                    SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.ScheduledReplacementYearString);
                    var prop = _SmartPropertyGrid.AppendProperty(inspectProp, id,
                        displayName,
                        pmark, propName,
                        "The year of the scheduled replacement for the point marking.");

                    // The replacement year must fall between 1900 and 2200, with both bounds given
                    // as short values.
                    prop.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)1900, (short)2200);
                }

                if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.Condition)
                {
                    SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.Condition);
                    // Edits to this row trigger the PropertyChanged handler, which stamps today's
                    // date as InspectionDate.
                    _SmartPropertyGrid.AppendProperty(inspectProp, id,
                        displayName,
                        pmark, propName,
                        "The condition of the point marking.");
                }

                if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.InspectionDate)
                {
                    SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.InspectionDate);
                    // Dates entered here are held to the 1900 to 2079 range by the PropertyChanged
                    // handler.
                    _SmartPropertyGrid.AppendProperty(inspectProp, id,
                        displayName,
                        pmark, propName,
                        "The date of the last inspection.");
                }
            }

            if (_PointMarkDataManager.LDCManager.Settings.PointMarkFields.Memo)
            {
                var miscProp = _SmartPropertyGrid.AppendSubCategory(charProp, 0, "Miscellaneous");
                SharedUtils.SmartPropertyGridInformation(out displayName, out propName, () => pmark.Memo);
                var prop = _SmartPropertyGrid.AppendProperty(miscProp, id,
                    displayName,
                    pmark, propName,
                    "Enter in any relevant point marking information that does not fall into a pre-defined field.",
                    new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
                prop.Property.Look = new PropertyMultilineEditLook();
                prop.Property.HeightMultiplier = 3;
            }

            // Added whenever a point mark is selected, regardless of settings. Clicking it goes to
            // the hyperlink handler, which matches this row by its Tag.
            var delProp = _SmartPropertyGrid.AppendHyperLinkProperty(charProp, id, "Delete Point Marking...", "Delete the point marking and all related information from the database. This action cannot be undone.");
            delProp.Property.Tag = "Delete";

            // Run after every row exists, so the label column is sized for the final set of
            // labels.
            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }

        /// <summary>
        /// Cleans up any resources being used internal to the form.
        /// </summary>
        /// <param name="disposing">True to release managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup only happens on an explicit Dispose; a finalizer call skips straight
            // to the base class.
            if (disposing)
            {
                //dispose of the designer created components
                if (components != null)
                    components.Dispose();

                //non-designer stuff
                try
                {
                    if (_PointMarkDataManager != null)
                    {
                        // Removal works with a new delegate because delegates compare equal by
                        // target and method, which matches the one added in the constructor.
                        _PointMarkDataManager.PointMarkSelectionChanged -= new EventHandler(_PointMarkDataManager_PointMarkSelectionChanged);
                    }
                }
                catch (Exception ex)
                {
                    // A failure while unhooking is only traced, so base.Dispose below still runs.
                    Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking _PointMarkDataManager events: " + ex.ToString(), typeof(PointMarkForm).Name);
                }
            }

            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.LabelColumnWidthRatio = 0.25D;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.Simple;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(349, 573);
            this._SmartPropertyGrid.TabIndex = 24;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.ControlTab;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.LabelColumnOnly;
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            // 
            // PointMarkForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(349, 573);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._SmartPropertyGrid);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PointMarkForm";
            this.Text = "Point Mark";
            this.Load += new System.EventHandler(this.PointMarkForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Created in InitializeComponent and used by every method that builds, reads or changes
        /// rows.
        /// </summary>
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;

        #endregion

    }
}
