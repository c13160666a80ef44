/*
 * A dockable map-annotation panel that keeps a property grid, a summary button and three action
 * buttons in step with the selection on the module's map layer. A change of selection on the layer
 * runs SetSelectedMapAnnotationFromSelection, which looks up the annotation ID for the last
 * selected shape UID, makes that annotation current in the lazily created data manager, and
 * rebuilds the grid. Add and Adjust hand the work to the data manager once a GPS-referenced
 * segment exists. Save and the grid's delete link first write the annotation to the database, then
 * change the matching shape on the layer and save the layer. Event subscriptions on the data
 * manager and the layer are moved in their property setters and dropped in Dispose.
 */
using DALRINOR.Common;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.SmartPropertyGrid;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using VELVATEC.Common.DB;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Common.PCL;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// Module Map Annotation (dockable panel parenting the map annotation tool buttons).
    /// </summary>
    public partial class MapAnnotationModuleDockParent : PluginDockContent
    {
        #region Private Member variables
        /// <summary>
        /// Backing field for the data manager; assign it through the property so the
        /// ControlKeyPressed subscription stays paired with the instance that is held.
        /// </summary>
        private MapAnnotationDataManager _MapAnnotationDataManager;

        /// <summary>
        /// Controller properties.
        /// </summary>
        private MapAnnotationDataManager MapAnnotationDataManager
        {
            // The first read builds a manager for this module's LDCManager and assigns it through
            // the setter, not the field, so the new instance is also subscribed to
            // ControlKeyPressed.
            get
            {
                if (_MapAnnotationDataManager == null)
                    MapAnnotationDataManager = new MapAnnotationDataManager(LDCManager); 
                return _MapAnnotationDataManager; 
            }
            set
            {
                // Assigning the instance already held does nothing, so the handler is never
                // subscribed twice to the same manager.
                if (_MapAnnotationDataManager != value)
                {
                    if (_MapAnnotationDataManager != null)
                    {
                        // The old manager is unhooked before Detach so it can no longer call into
                        // this window.
                        _MapAnnotationDataManager.LDCManager.ControlKeyPressed -= LDCManager_ControlKeyPressed;
                        _MapAnnotationDataManager.Detach();
                    }
                    _MapAnnotationDataManager = value;
                    if (_MapAnnotationDataManager != null)
                        _MapAnnotationDataManager.LDCManager.ControlKeyPressed += LDCManager_ControlKeyPressed;
                        
                }
            }
        }

        #endregion // Private Member variables

        #region Overrides
        /// <summary>
        /// The Module name, which corresponds back to the module enum.
        /// </summary>
        public override RoadsoftModuleType ImplementsModule { get { return RoadsoftModuleType.MapAnnotation; } }

        /// <summary>
        /// Each time the layer is replaced, the SelectionChanged subscription moves from the old
        /// layer to the new one.
        /// </summary>
        protected override LDCSqlMapLayer PluginMapLayer
        {
            // The debugger steps over this getter, which only passes the base value through.
            [DebuggerStepThrough]
            get
            {
                return base.PluginMapLayer;
            }
            set
            {
                // This still reads the old layer, because the base value is not replaced until the
                // next step.
                if (PluginMapLayer != null)
                    PluginMapLayer.SelectionChanged -= _MapAnnotationLayer_SelectionChanged;
                base.PluginMapLayer = value;
                if (PluginMapLayer != null)
                    PluginMapLayer.SelectionChanged += _MapAnnotationLayer_SelectionChanged;
            }
        }
        
        #endregion // Overrides

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public MapAnnotationModuleDockParent(LDCManager ldcManager)
            : base(ldcManager)
        {
            // The buttons are created here, so their images can only be set after this call.
            InitializeComponent();

            _SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.disk;
            _AddButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.add;
            _AdjustButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.arrow_refresh;
        } 
        #endregion // Constructor

        #region EventHandlers
        /// <summary>
        /// Add - Adds a new map annotation at the current GPS location
        /// </summary>
        private void _AddButton_Click(object sender, EventArgs e)
        {
            // Any failure is shown to the user instead of escaping the click handler.
            try
            {
                // Without a layer, no annotation can be placed; a tooltip is shown for 2000 ms at
                // the button's location instead.
                if (PluginMapLayer == null)
                {
                    _ToolTips.Show("Map Annotations not available for this database.", this, _AddButton.Location, 2000);
                    return;
                }

                // A referenced point whose PR is below 1 (for example 0) means no road segment is
                // known, so there is nothing to place the annotation on.
                if (LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1)
                {
                    _ToolTips.Show("No GPS specified segment selected", this, _AddButton.Location, 2000);
                    return;
                }

                _MapAnnotationDataManager.AddNewMapAnnotation();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Adjust - If a map annotation is selected, adjust its location
        /// </summary>
        private void _AdjustButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Adjust needs a current annotation and a referenced segment; the annotation is
                // checked first, so its message wins when both are missing.
                if (_MapAnnotationDataManager.CurrentMapAnnotation == null)
                {
                    _ToolTips.Show("No Map Annotation Selected", this, _AdjustButton.Location, 2000);
                    return;
                }

                if (LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1)
                {
                    _ToolTips.Show("No GPS specified segment selected", this, _AdjustButton.Location, 2000);
                    return;
                }

                _MapAnnotationDataManager.AdjustMapAnnotationLocation();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Event handler for selection changing in map annotation layer.
        /// </summary>
        private void _MapAnnotationLayer_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // The same resync also runs when the window loads, so the grid matches the layer
                // whether the selection existed already or changes later.
                SetSelectedMapAnnotationFromSelection();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// On load, the grid is filled from whatever is already selected, and any legend saved in
        /// the settings under this layer's name is applied.
        /// </summary>
        private void MapAnnotationModuleDockParent_Load(object sender, EventArgs e)
        {
            try
            {
                // The data manager adds, selects and updates on the active layer: this module's, as for the other modules.
                if (PluginMapLayer != null)
                    LDCManager.ActiveLayer = PluginMapLayer;
                // The selection sync and the legend load run inside a HushHelper scope that is
                // disposed on exit, even when one of them throws.
                using (new HushHelper(this))
                {
                    SetSelectedMapAnnotationFromSelection();
                    try
                    {
                        // A failure while loading the legend is swallowed by the empty catch, so
                        // the module still opens.
                        if (LDCManager.Settings.MapLegends.ContainsKey(PluginMapLayer.Name))
                            PluginMapLayer.LegendManager.Load(LDCManager.Settings.MapLegends[PluginMapLayer.Name]);
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                // Any other failure during load is shown and the window is closed, so the user is
                // not left with a half-initialised panel.
                CommonUtils.DisplayException(ex, this);
                Close();
            }
        }

        /// <summary>
        /// The manager raises this shortcut for whichever module reports itself; Save takes focus
        /// only when the reported module string equals this class's name.
        /// </summary>
        private void LDCManager_ControlKeyPressed(object sender, ShortCutKeyEventArgs e)
        {
            if (e.CurrentModule.Equals("MapAnnotationModuleDockParent"))
            {
                _SaveButton.Focus();
            }
        }

        /// <summary>
        /// The annotation is first saved to the database, then its fields are copied onto the
        /// matching shape so the map shows the same values.
        /// </summary>
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_MapAnnotationDataManager.CurrentMapAnnotation == null)
                {
                    _ToolTips.Show("No Map Annotation Selected", this, _SaveButton.Location, 2000);
                    return;
                }

                // This runs before the shape lookup, which searches by the annotation's ID as read
                // after the save.
                _MapAnnotationDataManager.CurrentMapAnnotation.Save();

                // The filter is built from the ID, for example ID 42 gives "ID=42". Only the first
                // match inside the layer's full extent is updated; with no match, only the
                // database copy changes.
                TGIS_Shape shape = PluginLayer.FindFirst(PluginLayer.Extent,
                    "ID=" + _MapAnnotationDataManager.CurrentMapAnnotation.ID.ToString());
                 if (shape != null)
                {
                    // These field names must match the layer's attribute columns; every shown
                    // value comes from the annotation that was just saved.
                    shape.SetField("ID", _MapAnnotationDataManager.CurrentMapAnnotation.ID);
                    shape.SetField("PRNo", _MapAnnotationDataManager.CurrentMapAnnotation.PRNo);
                    shape.SetField("RoadName", _MapAnnotationDataManager.CurrentMapAnnotation.RoadName);
                    shape.SetField("MP", _MapAnnotationDataManager.CurrentMapAnnotation.MP);
                    shape.SetField("CreatedBy", _MapAnnotationDataManager.CurrentMapAnnotation.CreatedBy);
                    shape.SetField("CreatedDate", _MapAnnotationDataManager.CurrentMapAnnotation.CreatedDate);
                    shape.SetField("Notes", _MapAnnotationDataManager.CurrentMapAnnotation.Notes);
                    shape.SetField("Title", _MapAnnotationDataManager.CurrentMapAnnotation.Title);

                    // The edited attributes are written back to the layer's storage.
                    PluginLayer.SaveAll();

                    // The selection is locked before the saved annotation's shape is reselected by
                    // UID on the active layer, and the layer is then redrawn.
                    LDCManager.IsSelectionLocked = true;
                    LDCManager.ActiveLayer.SelectShape(_MapAnnotationDataManager.CurrentMapAnnotation.UID, true);
                    LDCManager.ActiveLayer.Update();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }

        }

        #endregion // EventHandlers

        #region SmartPropertyGrid

        /// <summary>
        /// The Hyper Link property clicked
        /// </summary>
        /// <param name="sender">The caller</param>
        /// <param name="e">Expression arguments</param>
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, VisualHint.SmartPropertyGrid.PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                int panelType = (int)e.PropertyEnum.Property.Id;
                // The only hyperlink property built by PopulateSmartPropertyGrid carries the tag
                // "Delete"; any other tag does nothing here.
                if (e.PropertyEnum.Property.Tag.ToString() == "Delete")
                {
                    if (MessageBox.Show("Delete map annotation from database?", "Delete Map Annotation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        return;

                    // The database row is removed first, then the shape with the annotation's UID.
                    // The UID has to be read before the current annotation is cleared further
                    // down.
                    _MapAnnotationDataManager.CurrentMapAnnotation.Delete();

                    PluginLayer.Delete(_MapAnnotationDataManager.CurrentMapAnnotation.UID);
                    PluginLayer.SaveAll();

                    // After the selection is cleared and the current annotation is set to null,
                    // repopulating leaves only the "No Map Annotation Selected" category.
                    PluginMapLayer.ClearSelections(true);
                    _MapAnnotationDataManager.CurrentMapAnnotation = null;
                    PopulateSmartPropertyGrid();

                    // This gives the text "MP: [0.000]" followed by a line break and "[No Map
                    // Annotation Selected]".
                    _SelectedButton.Text = string.Format("MP: [0.000]{0}[{1}]", Environment.NewLine, "No Map Annotation Selected");

                    LDCManager.ActiveLayer.Update();
                }

            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Event handler when a property is changed
        /// </summary>
        /// <param name="sender">The caller</param>
        /// <param name="e">Expression argument</param>
        private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            // Any edit in the grid marks Save as pending with red bold text;
            // PopulateSmartPropertyGrid sets it back to normal when an annotation is loaded.
            _SaveButton.ForeColor = System.Drawing.Color.Red;
            _SaveButton.Font = new System.Drawing.Font(_SaveButton.Font, FontStyle.Bold);
        }

        /// <summary>
        /// The Property selected event handler of the property grid.
        /// </summary>
        /// <param name="sender">The caller</param>
        /// <param name="e">Expression argument</param>
        private void _SmartPropertyGrid_PropertySelected(object sender, PropertySelectedEventArgs e)
        {
            // The comments area is resized to fit the description of the newly selected property.
            _SmartPropertyGrid.AdjustComments(true);
        }

        #endregion // SmartPropertyGrid

        #region Data Management

        ///<Summary>Fills the property grid with the data of the current map annotation</Summary>
        private void PopulateSmartPropertyGrid()
        {
            // The grid is cleared first, so repeated calls replace its content instead of adding
            // to it.
            _SmartPropertyGrid.Clear();


            // Reading the property here creates the manager when it is missing, so the field read
            // just below is no longer null.
            if (MapAnnotationDataManager.CurrentMapAnnotation == null)
            {
                _SmartPropertyGrid.AppendRootCategory(0, "No Map Annotation Selected");
            }
            else
            {
                MapAnnotation mapAnnotation = _MapAnnotationDataManager.CurrentMapAnnotation;
                PropertyEnumerator mapAnnotationDataRootPE = _SmartPropertyGrid.AppendRootCategory(0, "Map Annotation Data");

                string name, description;

                // The lambda picks the annotation member; name and description come back through
                // the out parameters and are passed to AppendProperty, together with the
                // annotation as the target object.
                SharedUtils.SmartPropertyGridInformation(out name, out description,
                    () => mapAnnotation.CreatedBy);

                // The first six properties are read-only. Among the editable ones, RoadName and
                // Title are limited to 100 characters, and Notes gets a multiline editor.
                _SmartPropertyGrid.AppendProperty(mapAnnotationDataRootPE, 0, name, mapAnnotation, description, "The creator of the map annotation.").Property.Value.ReadOnly = true;

                SharedUtils.SmartPropertyGridInformation(out name, out description,
                    () => mapAnnotation.CreatedDate);

                _SmartPropertyGrid.AppendProperty(mapAnnotationDataRootPE, 0, name, mapAnnotation, description, "Date and time when the map annotation was created.").Property.Value.ReadOnly = true;

                SharedUtils.SmartPropertyGridInformation(out name, out description,
                    () => mapAnnotation.Latitude);

                _SmartPropertyGrid.AppendProperty(mapAnnotationDataRootPE, 0, name, mapAnnotation, description, "The latitude of the map annotation.").Property.Value.ReadOnly = true;

                SharedUtils.SmartPropertyGridInformation(out name, out description,
                    () => mapAnnotation.Longitude);

                _SmartPropertyGrid.AppendProperty(mapAnnotationDataRootPE, 0, name, mapAnnotation, description, "The longitude of the map annotation.").Property.Value.ReadOnly = true;

                SharedUtils.SmartPropertyGridInformation(out name, out description,
                    () => mapAnnotation.PRNo);

                _SmartPropertyGrid.AppendProperty(mapAnnotationDataRootPE, 0, name, mapAnnotation, description, "The PR number on which the map annotation is referenced.").Property.Value.ReadOnly = true;

                SharedUtils.SmartPropertyGridInformation(out name, out description,
                    () => mapAnnotation.MP);

                _SmartPropertyGrid.AppendProperty(mapAnnotationDataRootPE, 0, name, mapAnnotation, description, "The milepoint where the map annotation is located.").Property.Value.ReadOnly = true;

                SharedUtils.SmartPropertyGridInformation(out name, out description,
                    () => mapAnnotation.RoadName);

                _SmartPropertyGrid.AppendProperty(mapAnnotationDataRootPE, 0, name, mapAnnotation, description, "The name of the road on which the map annotation is referenced.").Property.Value.Validator = new PropertyValidatorStringLength(100);

                SharedUtils.SmartPropertyGridInformation(out name, out description,
                    () => mapAnnotation.Title);

                _SmartPropertyGrid.AppendProperty(mapAnnotationDataRootPE, 0, name, mapAnnotation, description, "A title for the map annotation.").Property.Value.Validator = new PropertyValidatorStringLength(100);

                SharedUtils.SmartPropertyGridInformation(out name, out description,
                    () => mapAnnotation.Notes);

                PropertyEnumerator notesPE = _SmartPropertyGrid.AppendProperty(mapAnnotationDataRootPE, 0, name,
                    mapAnnotation, description, "A description of the map annotation.", new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
                // Notes is drawn as a multiline box ten rows high.
                notesPE.Property.Look = new VisualHint.SmartPropertyGrid.PropertyMultilineEditLook();
                notesPE.Property.HeightMultiplier = 10;

                // LastProperty is Notes, so its parent is the data root category. The link is
                // added there with the "Delete" tag that the hyperlink handler checks for.
                _SmartPropertyGrid.AppendHyperLinkProperty(_SmartPropertyGrid.LastProperty.Parent, -1, "Delete annotation...", "Delete the map annotation from the database.").Property.Tag = "Delete";

                // Each tag becomes a subcategory labelled with its text; an empty Tags list leaves
                // an empty category.
                PropertyEnumerator tags = _SmartPropertyGrid.AppendRootCategory(0, "Tags");
                foreach (TagLookupValue item in mapAnnotation.Tags)
                {
                  var  tagPE = _SmartPropertyGrid.AppendSubCategory(tags, 0, item.ToString());
                }


                // Freshly loaded values have no unsaved edits, so the red bold look set by
                // PropertyChanged is undone.
                _SaveButton.ForeColor = System.Drawing.SystemColors.ControlText;
                _SaveButton.Font = new System.Drawing.Font(_SaveButton.Font, FontStyle.Regular);

                // Comments and the label column are sized for the new content before the grid is
                // redrawn.
                _SmartPropertyGrid.AdjustComments(true);
                _SmartPropertyGrid.AdjustLabelColumn();
                _SmartPropertyGrid.Refresh();
            }
        }


        private void SetSelectedMapAnnotationFromSelection()
        {
            try
            {
                // Without a layer there is nothing to select: the state is cleared, the grid is
                // filled, and the method returns before reaching the shared repopulate at its end.
                if (PluginMapLayer == null)
                {
                    _SelectedButton.Text = string.Format("MP: [0.000]{0}[{1}]", Environment.NewLine, "No Map Annotation Selected");
                    MapAnnotationDataManager.CurrentMapAnnotation = null;
                    PopulateSmartPropertyGrid();
                    return;
                }

                // The last selected UID is the one used; with UIDs {12, 37}, 37 is shown. An empty
                // selection yields 0, which counts as none.
                int lastUID = PluginMapLayer.SelectedUIDs.LastOrDefault();
                if (lastUID <= 0)
                {
                    _SelectedButton.Text = string.Format("MP: [0.000]{0}[{1}]", Environment.NewLine, "No Map Annotation Selected");
                    MapAnnotationDataManager.CurrentMapAnnotation = null;
                }
                else
                {
                    // The layer's shape UID is mapped to the annotation's ID through a
                    // parameterised query, and the annotation is loaded by that ID.
                    string parentDataSQL = "SELECT s.ID FROM TTK_MapAnnotation_FEA s WHERE s.UID=@UID";
                    MapAnnotation mapAnnotation = new MapAnnotation(Convert.ToInt32(DALUtils.Inline.GetScalar(LDCManager.ConnectionInfo, parentDataSQL,
                        "@UID", lastUID)));
                    // The property: a window opened on a layer that already has a selection has no data manager yet.
                    MapAnnotationDataManager.CurrentMapAnnotation = mapAnnotation;

                    // The summary button shows the loaded annotation's pretty string in place of
                    // the placeholder text.
                    _SelectedButton.Text = mapAnnotation.ToPrettyString();
                }

                PopulateSmartPropertyGrid();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        #endregion // Data Management

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only on an explicit dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                try
                {
                    // Assigning through the property runs the setter, which unhooks
                    // ControlKeyPressed and detaches the manager.
                    if (_MapAnnotationDataManager != null)
                        MapAnnotationDataManager = null;
                    // The layer outlives this window: its selection must no longer reach a closed one.
                    PluginMapLayer = null;
                }
                catch (Exception ex)
                {
                    // A failure while unhooking is written to the trace and swallowed, so the base
                    // dispose below still runs.
                    Trace.WriteLine(
                        string.Format("Swallowed exception ({0}) Unhooking {1} events: {2}", ex.GetType().Name,
                            typeof(MapAnnotationDataManager).Name, ex),
                    typeof(MapAnnotationModuleDockParent).Name);
                }
            }

            // The base dispose runs on every path, whether or not unhooking succeeded.
            base.Dispose(disposing);
        }

        #endregion

    }
}
