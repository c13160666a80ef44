/*
 * Shows the history of the currently selected framework segment from the linear-mark data manager
 * in two views: a read-only table with one date, type and agent row per item, and a property grid
 * with one collapsed subcategory per item. The constructor builds both views once, and handlers
 * for the manager's segment, inspection and project events rebuild them from `History`. Five
 * checkboxes are hosted in a context menu opened by the View button. Three of them filter item
 * types through `LinearMarkSettings`, which both populate methods read. The other two add or
 * remove the table or the property grid in the layout. Disposal detaches every handler the
 * constructor attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.WinForms.Controls;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Common.Extensions;

namespace VELVATEC.PavementMark.Shared.Linear
{
    public partial class LinearMarkHistoryForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Source of `CurrentFrameworkSegment`, `History` and the change events; kept in a field so
        /// the `Disposed` handler can detach from the same instance it subscribed to.
        /// </summary>
        readonly LinearMarkDataManagerBase _LMDataManager;
        /// <summary>
        /// Maps an item's exact runtime type to its display label for subcategory captions;
        /// `Dictionary.Add` throws on a duplicate key, so `PopulateGeneralData` may run only once
        /// per form, which the constructor guarantees.
        /// </summary>
        readonly Dictionary<Type,string> _Types = new Dictionary<Type,string>();

        /// <summary>
        /// Each resolved display name is also stored in `_Types`, where `PopulateSmartPropertyGrid`
        /// actually reads it.
        /// </summary>
        string _InspectionName;
        string _ProjectName;
        string _DataCollectName;

        /// <summary>
        /// Each member's int value is the id passed to `AppendProperty` for its grid row, and
        /// `Date`, `Type` and `Agent` also name the `DataTable` columns through `ToString()`, so
        /// renaming those three changes the column headers and the lookup in
        /// `_DataGridView_DataSourceChanged`.
        /// </summary>
        enum Field
        {
            Date = -1,
            Type = -2,
            Agent = -3,
            // Data Collection
            CollectionDate = -4,
            WorkCrew = -5,
            Notes = -6,
            // Inspection
            CollectID = -7,
            Condition = -8,
            InspectionDate = -9,
            FWSegID = -10,
            InspectionID = -11,
            Inspector = -12,
            Memo = -13,
            NightInspection = -14,
            WorkPriority = -15,
            // Project
            ActualCost = -16,
            ActualMaterial = -17,
            CompletionDate = -18,
            Contractor = -19,
            EstimatedCompletionDate = -20,
            EstimatedCost = -21,
            EstimatedMaterial = -22,
            EnteredDate = -23,
            ProjectID = -24,
            MaterialUnits = -25,
            Priority = -26,
            ProjectNumber = -27,
            ProjectReason = -28,
            ShortDesc = -29,
            Status = -30,
            MaterialUnitss = -31,
            EstimatedVolumeMaterial = -32,
            EstimatedVolumeMaterialUnit = -33,
            ActualVolumeMaterialUnit = -34,
            ActualVolumeMaterial = -35,
        }

        /// <summary>
        /// Needs the manager's `CurrentFrameworkSegment` and its `PR` to be set already, because
        /// `PopulateGeneralData` reads them to build the segment label.
        /// </summary>
        public LinearMarkHistoryForm(LinearMarkDataManagerBase linearMarkDataManager)
        {
            InitializeComponent();
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _SmartPropertyGrid.SetTabStopOnUnits();
            // Sets each checkbox's `Checked` from the stored settings before the `CheckedChanged`
            // handlers are attached below, so this first assignment neither writes the settings
            // back nor triggers a repopulate.
            InitializeContextMenuStrip();
            _DataGridView.SetDataGridViewDefaults();

            _LMDataManager = linearMarkDataManager;
            // The inspection and project handlers rebuild both views, and the segment handler also
            // refreshes the label.
            _LMDataManager.SegmentSelectionChanged += _LMDataManager_SegmentSelectionChanged;
            _LMDataManager.InspectionDataChanged += _LMDataManager_InspectionDataChanged;
            _LMDataManager.ProjectDataChanged += _LMDataManager_ProjectDataChanged;

            // Must run before `PopulateSmartPropertyGrid`, which indexes `_Types` by item type and
            // would throw `KeyNotFoundException` on an empty dictionary.
            PopulateGeneralData();
            PopulateSmartPropertyGrid();
            PopulateDataGridView();

            _ShowInspectionCheckBox.CheckedChanged += _ShowInspectionCheckBox_CheckedChanged;
            _ShowProjectHistoryCheckBox.CheckedChanged += _ShowProjectHistoryCheckBox_CheckedChanged;
            _ShowDataCollectedCheckBox.CheckedChanged += _ShowDataCollectedCheckBox_CheckedChanged;
            _ShowPropertyGridCheckBox.CheckedChanged += _ShowPropertyGridCheckBox_CheckedChanged;
            _ShowGridViewCheckBox.CheckedChanged += _ShowGridViewCheckBox_CheckedChanged;
            // Detaching here stops the data manager, which may outlive this form, from holding a
            // reference to it and calling `Repopulate` on disposed controls.
            Disposed += (sender, args) =>
            {
                _LMDataManager.SegmentSelectionChanged -= _LMDataManager_SegmentSelectionChanged;
                _LMDataManager.InspectionDataChanged -= _LMDataManager_InspectionDataChanged;
                _LMDataManager.ProjectDataChanged -= _LMDataManager_ProjectDataChanged;

                _ShowInspectionCheckBox.CheckedChanged -= _ShowInspectionCheckBox_CheckedChanged;
                _ShowProjectHistoryCheckBox.CheckedChanged -= _ShowProjectHistoryCheckBox_CheckedChanged;
                _ShowDataCollectedCheckBox.CheckedChanged -= _ShowDataCollectedCheckBox_CheckedChanged;
                _ShowPropertyGridCheckBox.CheckedChanged -= _ShowPropertyGridCheckBox_CheckedChanged;
                _ShowGridViewCheckBox.CheckedChanged -= _ShowGridViewCheckBox_CheckedChanged;
            };
        }

        /// <summary>
        /// For each of the three history types, reads a `DisplayNameAttribute`, including inherited
        /// ones, and falls back to the type's own `Name`. For example, without the attribute
        /// `Project` is labelled "Project".
        /// </summary>
        private void PopulateGeneralData()
        {
            // add names to dictionary since descriptor attribues won't store logic names
            DisplayNameAttribute attrib =
                typeof (Inspection).GetCustomAttributes(typeof (DisplayNameAttribute), true).OfType<DisplayNameAttribute>
                    ().
                    FirstOrDefault();
            _InspectionName = attrib == null ? typeof (Inspection).Name : attrib.DisplayName;
            _Types.Add(typeof (Inspection), _InspectionName);

            attrib =
                typeof (Project).GetCustomAttributes(typeof (DisplayNameAttribute), true).OfType<DisplayNameAttribute>().
                    FirstOrDefault();
            _ProjectName = attrib == null ? typeof (Project).Name : attrib.DisplayName;
            _Types.Add(typeof (Project), _ProjectName);

            attrib =
                typeof (DataCollect).GetCustomAttributes(typeof (DisplayNameAttribute), true).OfType<DisplayNameAttribute>
                    ().FirstOrDefault();
            _DataCollectName = attrib == null ? typeof (DataCollect).Name : attrib.DisplayName;
            _Types.Add(typeof (DataCollect), _DataCollectName);

            // Text is the `PR` name, three spaces, then `BMP`, a hyphen and `EMP`, each formatted
            // by its own `ToString`; the segment-change handler builds the same string.
            _SegmentLabel.Text = "Segment: " + _LMDataManager.CurrentFrameworkSegment.PR.Name + "   " +
                                 _LMDataManager.CurrentFrameworkSegment.BMP + "-" +
                                 _LMDataManager.CurrentFrameworkSegment.EMP;
        }

        /// <summary>
        /// Builds a new `DataTable` on every call, so the grid always shows a fresh snapshot and
        /// never accumulates rows. All three columns hold strings.
        /// </summary>
        private void PopulateDataGridView()
        {
            DataTable dataTable = new DataTable();
            DataColumn dateColumn = new DataColumn(Field.Date.ToString(), typeof (string));
            dataTable.Columns.Add(dateColumn);
            DataColumn typeColumn = new DataColumn(Field.Type.ToString(), typeof (string));
            dataTable.Columns.Add(typeColumn);
            DataColumn agentColumn = new DataColumn(Field.Agent.ToString(), typeof (string));
            dataTable.Columns.Add(agentColumn);

            // Newest items come first by `DateOrder`. Each `continue` below skips a type whose
            // setting is off, and a type other than the three checked ones is still added as a
            // row.
            foreach (IHistoricalItem item in _LMDataManager.History.OrderByDescending(h => h.DateOrder))
            {
                if (!LinearMarkSettings.ShowInspectionHistory && item.GetType() == typeof (Inspection)) continue;

                if (!LinearMarkSettings.ShowProjectHistory && item.GetType() == typeof (Project)) continue;

                if (!LinearMarkSettings.ShowDataCollectHistory && item.GetType() == typeof (DataCollect)) continue;

                DataRow row = dataTable.NewRow();
                // `ToShortDateString` drops the time and uses the current culture's short date
                // pattern.
                row[Field.Date.ToString()] = item.DateOrder.ToShortDateString();
                row[Field.Type.ToString()] = item.TypeName;
                row[Field.Agent.ToString()] = item.Agent;
                dataTable.Rows.Add(row);
            }
            // Assigning `DataSource` raises `DataSourceChanged`, where the Agent column is set to
            // fill the remaining width.
            _DataGridView.DataSource = dataTable;
        }

        /// <summary>
        /// Rebuilds the whole tree on every call, starting from `Clear()`. Items are visited newest
        /// first, and each one gets a subcategory holding its bound properties. An item whose exact
        /// type is none of the three known types reaches the `throw` at the end: in the constructor
        /// that exception reaches the caller, and in the event handlers it is shown by
        /// `DisplayException`.
        /// </summary>
        private void PopulateSmartPropertyGrid()
        {
            _SmartPropertyGrid.Clear();
            _SmartPropertyGrid.CommentsVisibility = true;
            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.CommentsHeight = 50; // allow room for the unit selector
            // The root category uses id 0 and holds every subcategory appended below.
            PropertyEnumerator rootCategoryEnum = _SmartPropertyGrid.AppendRootCategory(0, "Framework Segment History");

            foreach (IHistoricalItem item in _LMDataManager.History.OrderByDescending(h => h.DateOrder))
            {
                // Inspection
                if (item.GetType() == typeof (Inspection))
                {
                    if (!LinearMarkSettings.ShowInspectionHistory) continue;

                    // Caption is the short date, the type label from `_Types` and the agent,
                    // joined by " - ", so an inspection shows its date, then its type label, then
                    // its agent.
                    string subCategoryLabel = item.DateOrder.ToShortDateString() + " - " + _Types[item.GetType()] + " - " +
                                              item.Agent;
                    // The subcategory's id is the item's `GetHashCode()`; its label is the caption
                    // built just above.
                    PropertyEnumerator subcategoryEnum = _SmartPropertyGrid.AppendSubCategory(rootCategoryEnum,
                                                                                              item.GetHashCode(),
                                                                                              subCategoryLabel);
                    PopulateForInspection((Inspection) item, subcategoryEnum);
                    // Collapses the subcategory after its rows are appended, so each item opens as
                    // a single caption line.
                    _SmartPropertyGrid.ExpandProperty(subcategoryEnum, false);
                    continue;
                }

                // DataCollect
                if (item.GetType() == typeof (DataCollect))
                {
                    if (!LinearMarkSettings.ShowDataCollectHistory) continue;

                    string subCategoryLabel = item.DateOrder.ToShortDateString() + " - " + _Types[item.GetType()] + " - " +
                                              item.Agent;
                    PropertyEnumerator subcategoryEnum = _SmartPropertyGrid.AppendSubCategory(rootCategoryEnum,
                                                                                              item.GetHashCode(),
                                                                                              subCategoryLabel);
                    PopulateForDatacollect((DataCollect) item, subcategoryEnum);
                    _SmartPropertyGrid.ExpandProperty(subcategoryEnum, false);
                    continue;
                }

                // Project
                if (item.GetType() == typeof (Project))
                {
                    if (!LinearMarkSettings.ShowProjectHistory) continue;

                    string subCategoryLabel = item.DateOrder.ToShortDateString() + " - " + _Types[item.GetType()] + " - " +
                                              item.Agent;
                    PropertyEnumerator subcategoryEnum = _SmartPropertyGrid.AppendSubCategory(rootCategoryEnum,
                                                                                              item.GetHashCode(),
                                                                                              subCategoryLabel);
                    PopulateForProject((Project) item, subcategoryEnum);
                    _SmartPropertyGrid.ExpandProperty(subcategoryEnum, false);
                    continue;
                }

                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Appends one row per project field in a fixed order, and that order is the display order.
        /// For each row, `SmartPropertyGridInformation` fills `displayName` and `description` from
        /// the property picked by the lambda, and `AppendProperty` then binds the row to
        /// `currentProject` under the field's enum id.
        /// </summary>
        private void PopulateForProject(Project project, PropertyEnumerator catEnum)
        {
            Project currentProject = project;

            string description;
            string displayName;
            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.ProjectNumber);
            // The `PropertyValueDisplayedAsAttribute` built from `ProjectNumberLookup` supplies
            // the strings shown in the grid for this property's values; the Contractor, Status and
            // Priority rows below do the same with their own lookups.
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.ProjectNumber, displayName, currentProject, description, null,
                                              new PropertyValueDisplayedAsAttribute(false,
                                                                                    Lookups.ProjectNumberLookup.ToArray()));

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.Contractor);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.Contractor, displayName, currentProject, description, null,
                                              new PropertyValueDisplayedAsAttribute(false,
                                                                                    Lookups.ContractorLookup.ToArray()));

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.Status);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.Status, displayName, currentProject, description, null,
                                              new PropertyValueDisplayedAsAttribute(false,
                                                                                    SharedLookups.StatusLookup.ToArray()));

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.Priority);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.Priority, displayName, currentProject, description, null,
                                              new PropertyValueDisplayedAsAttribute(false,
                                                                                    SharedLookups.PriorityLookup.ToArray
                                                                                        ()));

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.EnteredDate);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.EnteredDate, displayName, currentProject, description);

            SharedUtils.SmartPropertyGridInformation(out displayName, out description,
                                           () => currentProject.EstimatedCompletionDate);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.EstimatedCompletionDate, displayName, currentProject,
                                              description);

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.EstimatedCost);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.EstimatedCost, displayName, currentProject, description);

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.EstimatedMaterial);
            // The returned enumerator is kept so a second value, the length unit, can be attached
            // to the same row.
            PropertyEnumerator estimatedMaterialProp = _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.EstimatedMaterial, displayName, currentProject,
                                              description);
            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.LengthMaterialUnit);
            // Adds the unit as a second value on this row, fed by the `LengthMaterialUnit` display
            // info just read; `PropertyUnitLook` and the "editunit" feel then show the amount and
            // its unit together.
            estimatedMaterialProp.Property.AddValue("unit", currentProject, description);
            estimatedMaterialProp.Property.Look = new PropertyUnitLook();
            estimatedMaterialProp.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");


            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.EstimatedVolumeMaterial);
            // Estimated volume gets the same value-plus-unit row, with the volume unit value keyed
            // by `Field.EstimatedVolumeMaterialUnit` and bound to `VolumeUnit`.
            PropertyEnumerator estimatedVolumeMaterialProp = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.EstimatedVolumeMaterial, displayName, currentProject,
                                              description);

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.VolumeUnit);
            estimatedVolumeMaterialProp.Property.AddValue(Field.EstimatedVolumeMaterialUnit, currentProject, description);
            estimatedVolumeMaterialProp.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.ActualCost);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.ActualCost, displayName, currentProject, description);

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.ActualMaterial);
            // Actual length material mirrors the estimated row: a second "unit" value is bound to
            // `LengthMaterialUnit`, and the same look and feel are applied.
            PropertyEnumerator actualMaterialProp = _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.ActualMaterial, displayName, currentProject,
                                              description);
            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.LengthMaterialUnit);
            actualMaterialProp.Property.AddValue("unit", currentProject, description);
            actualMaterialProp.Property.Look = new PropertyUnitLook();
            actualMaterialProp.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.ActualVolumeMaterial);
             PropertyEnumerator actualVolumeMaterialProp = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.ActualVolumeMaterial, displayName, currentProject,
                                               description);
            // The volume unit value added next is displayed through `VolumeUnitsLookup`.
            actualVolumeMaterialProp.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.VolumeUnit);
            actualVolumeMaterialProp.Property.AddValue(Field.ActualVolumeMaterialUnit, currentProject, description, new PropertyValueDisplayedAsAttribute(false,
                                                   SharedLookups.VolumeUnitsLookup.ToArray()));

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.CompletionDate);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.CompletionDate, displayName, currentProject, description);

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.ProjectReason);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.ProjectReason, displayName, currentProject, description);

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => currentProject.ShortDesc);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.ShortDesc, displayName, currentProject, description);
        }

        /// <summary>
        /// Appends the collection date, work crew and notes rows for one data-collection record,
        /// each bound to `collect` under its enum id.
        /// </summary>
        private void PopulateForDatacollect(DataCollect dataCollect, PropertyEnumerator catEnum)
        {
            DataCollect collect = dataCollect;


            string description;
            string displayName;
            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => collect.CollectionDate);
            // `PropertyDateTimeLook` with "MM/dd/yyyy" fixes the displayed format to
            // month/day/year whatever the culture is, unlike the culture-dependent captions.
            _SmartPropertyGrid.AppendProperty(catEnum, (int)
                Field.CollectionDate, displayName, collect,
                description).Property.Look = new PropertyDateTimeLook("MM/dd/yyyy");

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => collect.WorkCrew);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.WorkCrew, displayName, collect, description);

            // this is a multiline edit PROPERTY because these things can get really lengthy
            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => collect.Notes);
            PropertyEnumerator property = _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.Notes, displayName,
                                                                            collect, description);
            // The "multilineedit" feel together with `PropertyMultilineEditLook` lets the value
            // wrap across lines, and `HeightMultiplier` 3 gives the row three times the normal
            // height.
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("multilineedit");
            property.Property.HeightMultiplier = 3; // MULTILINE
            property.Property.Look = new PropertyMultilineEditLook();
        }

        /// <summary>
        /// Appends the inspector, condition, work priority, night inspection and memo rows for one
        /// inspection, bound to `insp`; condition values are displayed through `ConditionLookup`.
        /// </summary>
        private void PopulateForInspection(Inspection inspection, PropertyEnumerator catEnum)
        {
            Inspection insp = inspection;

            string description;
            string displayName;
            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => insp.Inspector);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.Inspector, displayName, insp, description);

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => insp.Condition);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.Condition, displayName, insp, description, null,
                                              new PropertyValueDisplayedAsAttribute(false,
                                                                                    Lookups.ConditionLookup.ToArray()));

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => insp.WorkPriority);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.WorkPriority, displayName, insp, description);

            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => insp.NightInspection);
            _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.NightInspection, displayName, insp, description);

            // this is a multiline edit PROPERTY because these things can get really lengthy
            SharedUtils.SmartPropertyGridInformation(out displayName, out description, () => insp.Memo);
            PropertyEnumerator property = _SmartPropertyGrid.AppendProperty(catEnum, (int) Field.Memo, displayName, insp,
                                                                            description);
            // Same multiline setup as the data-collection notes row, applied here to the memo.
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("multilineedit");
            property.Property.HeightMultiplier = 3; // MULTILINE
            property.Property.Look = new PropertyMultilineEditLook();
        }

        /// <summary>
        /// Places each of the five checkboxes into `_ViewContextMenuStrip` through a
        /// `ToolStripControlHost`, gives it the menu's background colour and sets its initial state
        /// from `LinearMarkSettings`. It must run before the `CheckedChanged` handlers are
        /// attached.
        /// </summary>
        private void InitializeContextMenuStrip()
        {
            // `flowLayoutPanel2` is hidden, so the checkboxes are reached only through the View
            // menu.
            flowLayoutPanel2.Visible = false;

            // Clearing first means the menu holds exactly the five hosted checkboxes, in this
            // order.
            _ViewContextMenuStrip.Items.Clear();
            ToolStripControlHost showInspectionsMenuItem = new ToolStripControlHost(_ShowInspectionCheckBox);
            _ViewContextMenuStrip.Items.Add(showInspectionsMenuItem);
            _ShowInspectionCheckBox.BackColor = _ViewContextMenuStrip.BackColor;
            _ShowInspectionCheckBox.Checked = LinearMarkSettings.ShowInspectionHistory;
            ToolStripControlHost showProjectHistory = new ToolStripControlHost(_ShowProjectHistoryCheckBox);
            _ViewContextMenuStrip.Items.Add(showProjectHistory);
            _ShowProjectHistoryCheckBox.BackColor = _ViewContextMenuStrip.BackColor;
            _ShowProjectHistoryCheckBox.Checked = LinearMarkSettings.ShowProjectHistory;
            ToolStripControlHost showDataCollection = new ToolStripControlHost(_ShowDataCollectedCheckBox);
            _ViewContextMenuStrip.Items.Add(showDataCollection);
            _ShowDataCollectedCheckBox.BackColor = _ViewContextMenuStrip.BackColor;
            _ShowDataCollectedCheckBox.Checked = LinearMarkSettings.ShowDataCollectHistory;
            ToolStripControlHost showPropertyGrid = new ToolStripControlHost(_ShowPropertyGridCheckBox);
            _ViewContextMenuStrip.Items.Add(showPropertyGrid);
            _ShowPropertyGridCheckBox.BackColor = _ViewContextMenuStrip.BackColor;
            _ShowPropertyGridCheckBox.Checked = LinearMarkSettings.ShowPropertyGrid;
            ToolStripControlHost showGridViewControlHost = new ToolStripControlHost(_ShowGridViewCheckBox);
            _ViewContextMenuStrip.Items.Add(showGridViewControlHost);
            _ShowGridViewCheckBox.BackColor = _ViewContextMenuStrip.BackColor;
            _ShowGridViewCheckBox.Checked = LinearMarkSettings.ShowGridView;
        }

        /// <summary>
        /// Rebuilds both views from `History` and the current filter settings, but leaves the
        /// segment label unchanged; it is used for data edits and filter toggles, where the segment
        /// stays the same.
        /// </summary>
        private void Repopulate()
        {
            PopulateSmartPropertyGrid();
            PopulateDataGridView();
        }

        /// <summary>
        /// Runs `Repopulate` on whatever thread raises the event, and shows any exception instead
        /// of letting it propagate back into the data manager.
        /// </summary>
        private void _LMDataManager_ProjectDataChanged(object sender, EventArgs e)
        {
            try
            {
                Repopulate();
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        /// <summary>
        /// Same as the project-data handler: rebuilds both views and shows any failure.
        /// </summary>
        private void _LMDataManager_InspectionDataChanged(object sender, EventArgs e)
        {
            try
            {
                Repopulate();
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        /// <summary>
        /// Marshals the work through `DoOnUIThread` before touching controls, then rebuilds the
        /// label in the constructor's format and both views for the newly selected segment.
        /// </summary>
        private void _LMDataManager_SegmentSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                this.DoOnUIThread(() =>
                {
                    _SegmentLabel.Text = "Segment: " + _LMDataManager.CurrentFrameworkSegment.PR.Name + "   " +
                                         _LMDataManager.CurrentFrameworkSegment.BMP + "-" +
                                         _LMDataManager.CurrentFrameworkSegment.EMP;
                    PopulateSmartPropertyGrid();
                    PopulateDataGridView();
                });
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        /// <summary>
        /// Stores the choice in `LinearMarkSettings` before repopulating, because both populate
        /// methods read the setting rather than the checkbox; one toggle therefore filters the
        /// table and the property grid together.
        /// </summary>
        private void _ShowInspectionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                LinearMarkSettings.ShowInspectionHistory = _ShowInspectionCheckBox.Checked;
                Repopulate();
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        /// <summary>
        /// Same pattern as the inspection filter, for project items.
        /// </summary>
        private void _ShowProjectHistoryCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                LinearMarkSettings.ShowProjectHistory = _ShowProjectHistoryCheckBox.Checked;
                Repopulate();
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        /// <summary>
        /// Same pattern, for data-collection items.
        /// </summary>
        private void _ShowDataCollectedCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                LinearMarkSettings.ShowDataCollectHistory = _ShowDataCollectedCheckBox.Checked;
                Repopulate();
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        /// <summary>
        /// Unlike the filters, this toggle does not rebuild anything; it only changes visibility
        /// and layout. The layout rows are 0 for the View button bar, 1 for the segment label, 2
        /// for the table and 3 for the property grid.
        /// </summary>
        private void _ShowPropertyGridCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                LinearMarkSettings.ShowPropertyGrid = _ShowPropertyGridCheckBox.Checked;
                _SmartPropertyGrid.Visible = _ShowPropertyGridCheckBox.Checked;

                // Resize property grid to fill space
                if (_ShowPropertyGridCheckBox.Checked)
                {
                    tableLayoutPanel1.Controls.Add(_SmartPropertyGrid, 0, 3);
                    // With the property grid back in row 3, the table's row auto-sizes and leaves
                    // the rest of the height to the grid.
                    tableLayoutPanel1.RowStyles[2].SizeType = SizeType.AutoSize;
                }
                else
                {
                    tableLayoutPanel1.Controls.Remove(_SmartPropertyGrid);
                    // With the property grid removed, row 2 switches to 100 percent so the table
                    // takes the freed height.
                    tableLayoutPanel1.RowStyles[2].SizeType = SizeType.Percent;
                    tableLayoutPanel1.RowStyles[2].Height = 100;
                }
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        private void _ShowGridViewCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Stores the setting, then adds the table back at column 0, row 2 or removes it
                // from the layout.
                LinearMarkSettings.ShowGridView = _ShowGridViewCheckBox.Checked;
                _DataGridView.Visible = _ShowGridViewCheckBox.Checked;

                if (_ShowGridViewCheckBox.Checked)
                {
                    tableLayoutPanel1.Controls.Add(_DataGridView, 0, 2);
                }
                else
                {
                    tableLayoutPanel1.Controls.Remove(_DataGridView);
                }
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        private void _ViewButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the checkbox menu at the mouse pointer's screen position, which is near
                // the button just clicked.
                _ViewContextMenuStrip.Show(Cursor.Position);
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }

        // SetColumnFill has to be in a diferent event than the PopulateDataGridView event
        private void _DataGridView_DataSourceChanged(object sender, EventArgs e)
        {
            try
            {
                // Looks the column up by the name `PopulateDataGridView` gave it. The indexer
                // returns null when no such column exists, for example before columns are
                // generated, and the method then does nothing.
                DataGridViewColumn agentColumn = _DataGridView.Columns[Field.Agent.ToString()];
                if (agentColumn == null) return;
                // Fill mode with weight 100 makes Agent absorb the leftover width, while Date and
                // Type keep their default sizing.
                agentColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                agentColumn.FillWeight = 100;
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }
    }
}
