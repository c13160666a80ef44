/*
 * Shows the projects held by a LinearMarkDataManagerBase as a read-only SmartPropertyGrid tree in
 * a dockable form, with one subcategory per project ordered by completion date, newest first.
 * PopulateSmartPropertyGrid rebuilds the whole tree from the manager's Projects list. For each
 * action link row it also records the owning project in one of four dictionaries keyed by row id.
 * _SmartPropertyGrid_HyperLinkPropertyClicked looks the clicked row id up in those dictionaries to
 * edit, complete, delete or map-select that project, then rebuilds. The manager's
 * ProjectDataChanged and SegmentSelectionChanged events also lead to rebuilds, and Dispose unhooks
 * them. Write actions depend on the ModulePermissions given to the constructor, and no action
 * links are built when the manager's SoftwareProduct is Pathways.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms.BindingLists;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.PavementMark.Shared.Linear.Forms;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using DALRINOR.Common.DB.PCL;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.PavementMark.Shared.Linear
{
    /// <summary>
    /// The form keeps no project data of its own; every rebuild reads _LMDataManager.Projects
    /// again, so the grid shows the manager's list as it was at the last rebuild.
    /// </summary>
    public class ProjectForm : RSLDCBaseDockableForm 
    {
	/// <summary>
	/// Supplies the project list, the product type and the delete and map-select operations; it is
	/// passed in, and this form only subscribes to and unsubscribes from its events, never
	/// disposing it.
	/// </summary>
	private readonly LinearMarkDataManagerBase _LMDataManager;
        /// <summary>
        /// Holds the list instance the grid was last built from, so the segment-selection handler
        /// can tell whether the manager now exposes a different list.
        /// </summary>
        private SortableBindingList<Project> _CurrentProjects;
        /// <summary>
        /// Each of the four dictionaries maps a link row id to the project that link acts on. They
        /// are emptied and refilled on every rebuild, and their key sets can never overlap because
        /// each link kind sits at a different offset inside a project's block of ids.
        /// </summary>
        private readonly Dictionary<int, Project> _ProjectsByEditLink = new Dictionary<int,Project>();
        private readonly Dictionary<int, Project> _ProjectsBySelectLink = new Dictionary<int,Project>();
        private readonly Dictionary<int, Project> _ProjectsByDeleteLink = new Dictionary<int,Project>();
        private readonly Dictionary<int, Project> _ProjectsByCompleteLink = new Dictionary<int,Project>();

        /// <summary>
        /// Set once by the constructors. Anything other than ReadWrite greys out the edit, complete
        /// and delete links, and the click handler ignores them, while map selection stays
        /// available.
        /// </summary>
        private ModulePermissions _Permissions;
        /// <summary>
        /// Reached only through the public constructors, which chain here so the grid exists and is
        /// styled before they subscribe to events and populate it.
        /// </summary>
        private ProjectForm()
        {
            InitializeComponent();
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _SmartPropertyGrid.SetTabStopOnUnits();
        }
        /// <summary>
        /// Grants ReadWrite; otherwise it is identical to the constructor that takes permissions.
        /// </summary>
        public ProjectForm(LinearMarkDataManagerBase lmDataManager)
            :this()
        {
            // _LMDataManager must be assigned before PopulateSmartPropertyGrid runs, because the
            // rebuild reads its Projects and SoftwareProduct.
            _LMDataManager = lmDataManager;
            // Both handlers added here are removed again in Dispose.
            _LMDataManager.SegmentSelectionChanged += _LMDataManager_SegmentSelectionChanged;
            _LMDataManager.ProjectDataChanged += _LMDataManager_AddCreatedProjectChanged;
            _Permissions = ModulePermissions.ReadWrite;
            PopulateSmartPropertyGrid();
        }
        public ProjectForm(LinearMarkDataManagerBase lmDataManager, ModulePermissions permissions)
            : this()
        {
            _LMDataManager = lmDataManager;
            _LMDataManager.SegmentSelectionChanged += _LMDataManager_SegmentSelectionChanged;
            _LMDataManager.ProjectDataChanged += _LMDataManager_AddCreatedProjectChanged;
            _Permissions = permissions;
            PopulateSmartPropertyGrid();
        }

        /// <summary>
        /// Rebuilds on every project data change, whether or not the list instance changed, and
        /// calls the rebuild directly on the raising thread rather than through DoOnUIThread as the
        /// selection handler does.
        /// </summary>
        void _LMDataManager_AddCreatedProjectChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateSmartPropertyGrid();
            }
            catch (Exception exc)
            {
                // Rebuild errors are shown to the user instead of propagating back into the
                // manager that raised the event.
                exc.DisplayException();
            }
        }

        void _LMDataManager_SegmentSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // The comparison and rebuild run through DoOnUIThread so the grid is only touched
                // on the form's thread.
                this.DoOnUIThread(new Action(
                    delegate
                    {
                        // This compares list instances, not contents: the grid is rebuilt only
                        // when the manager's Projects is a different object from the one held in
                        // _CurrentProjects.
                        if (_LMDataManager.Projects != this._CurrentProjects)
                        {
                            PopulateSmartPropertyGrid();
                        }
                    }), false);
            }
            catch (Exception exc)
            {
                exc.DisplayException();
            }

        }
        /// <summary>
        /// Rebuilds the entire grid from scratch with nothing updated in place, which is why each
        /// action in the click handler that changes a project ends by calling it.
        /// </summary>
        private void PopulateSmartPropertyGrid()
        {
            _CurrentProjects = _LMDataManager.Projects;
            // The dictionaries must be emptied before rows are added again, because Dictionary.Add
            // throws on an existing key and a rebuild produces the same ids for the same projects.
            _ProjectsByEditLink.Clear();
            _ProjectsBySelectLink.Clear();
            _ProjectsByCompleteLink.Clear();
            _ProjectsByDeleteLink.Clear();
            _SmartPropertyGrid.Clear();
            _SmartPropertyGrid.CommentsVisibility = true;
            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.CommentsHeight = 50; //so you can read desc on same screen as selected work
            // The root label is the DisplayName from a DisplayNameAttribute on Project, with
            // typeof(Project).Name used when no attribute is found; appending "s" then turns
            // "Project" into "Projects".
            String projString = Attribute.GetCustomAttributes(typeof(Project)).OfType<DisplayNameAttribute>()
                .FirstOrDefault()
                .DisplayIfNotNull(projAtt => projAtt.DisplayName, typeof(Project).Name);
            projString = projString + "s";
            PropertyEnumerator catEnum = _SmartPropertyGrid.AppendRootCategory(0, projString) ;

            // With no projects, the tree holds only the root and a single "No Project" subcategory
            // with id -1, so there are no link rows to click.
            if (_CurrentProjects.Count == 0)
            {
                _SmartPropertyGrid.AppendSubCategory(catEnum, -1, "No Project");
                return;
            }

            // Newest completion date comes first; OrderByDescending is stable, so projects with
            // equal dates keep the manager's list order.
            foreach (Project project in _CurrentProjects.OrderByDescending(p => p.CompletionDate))
            {
                // Status ID 2 is the value this form treats as completed. The same test later
                // hides the complete and delete links, and the Complete action sets that status.
                string projSubCatString = project.Status.ID == 2 ? "Completed: " + project.CompletionDate.ToShortDateString() : "Uncompleted";
                // Every data row id is a negative Field value multiplied by the project ID. For
                // example, project 7's subcategory id is -21 * 7 = -147, and its edit link is -22
                // - 26 * 7 = -204.
                PropertyEnumerator projectEnum = _SmartPropertyGrid.AppendSubCategory(catEnum, -21 * project.ID, projSubCatString);
                PopulateSmartPropertyGrid(project, projectEnum);
            }
        }
        /// <summary>
        /// Appends one project's read-only rows under catEnum, followed by the link rows when the
        /// product is not Pathways. Each data row id is built as (int)Field * project.ID; link row
        /// ids are built as (int)Field minus the Field count times project.ID, so they never repeat.
        /// </summary>
        private void PopulateSmartPropertyGrid(Project project, PropertyEnumerator catEnum)
        {
            Project currentProject = project;
            string shortdesc;
            String desc;
            // SmartPropertyGridInformation fills shortdesc and desc from the property the lambda
            // selects. shortdesc is passed as the row label, and desc is passed together with
            // currentProject so the row shows that property. The same two locals are reused for
            // every row below.
            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.ProjectNumber);    
            PropertyEnumerator prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.ProjectNumber * currentProject.ID, shortdesc, currentProject, desc, null,
                new PropertyValueDisplayedAsAttribute(false, Lookups.ProjectNumberLookup.ToArray()));
            // The project number row gets the "button" feel, but it is still read-only like every
            // other data row.
            prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.Contractor);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.Contractor * currentProject.ID, shortdesc, currentProject, desc, null,
                new PropertyValueDisplayedAsAttribute(false, Lookups.ContractorLookup.ToArray()));
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.Status);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.Status * currentProject.ID, shortdesc, currentProject, desc,
                                    null,
                                    new PropertyValueDisplayedAsAttribute(false, SharedLookups.StatusLookup.ToArray()));
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.Priority);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.Priority * currentProject.ID, shortdesc, currentProject, desc,
                                    null,
                                    new PropertyValueDisplayedAsAttribute(false, SharedLookups.PriorityLookup.ToArray()));
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.Material);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.Material * currentProject.ID, shortdesc, currentProject, desc, null,
                new PropertyValueDisplayedAsAttribute(false, Lookups.MaterialLookup.ToArray()));
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.EnteredDate);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.EnteredDate * currentProject.ID, shortdesc, currentProject, desc, null);
            // Dates are shown as month/day/year with no time part.
            prop.Property.Look = new PropertyDateTimeLook("MM/dd/yyyy");
            prop.Property.Value.ReadOnly = true;
            
            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.EstimatedCompletionDate);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.EstimatedCompletionDate * currentProject.ID, shortdesc, currentProject, desc, null);
            prop.Property.Look = new PropertyDateTimeLook("MM/dd/yyyy");
            prop.Property.Value.ReadOnly = true;
            prop.Property.Value.Validator = new PropertyValidatorSmallDateOnly();

            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.EstimatedCost);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.EstimatedCost * currentProject.ID, shortdesc, currentProject, desc, null);
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.EstimatedMaterial);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.EstimatedMaterial * currentProject.ID, shortdesc, currentProject, desc, null);
            prop.Property.Value.ReadOnly = true;

            // No new row is appended here. The unit is added as a second "unit" value on the
            // EstimatedMaterial row still held in prop, so the quantity and its length unit share
            // one row. The same pattern follows each material quantity row below.
            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.LengthMaterialUnit);
            prop.Property.AddValue("unit", currentProject, desc, null);
            prop.Property.Look = new PropertyUnitLook();
            prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.EstimatedVolumeMaterial);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.EstimatedVolumeMaterial * currentProject.ID, shortdesc, currentProject, desc, null);
            prop.Property.Value.ReadOnly = true;

            // Volume quantities take VolumeUnit, while the plain material quantities use
            // LengthMaterialUnit.
            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.VolumeUnit);
            prop.Property.AddValue("unit", currentProject, desc, null);
            prop.Property.Look = new PropertyUnitLook();
            prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.ActualCost);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.ActualCost * currentProject.ID, shortdesc, currentProject, desc, null);
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.ActualMaterial);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.ActualMaterial * currentProject.ID, shortdesc, currentProject, desc, null);
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.LengthMaterialUnit);
            prop.Property.AddValue("unit", currentProject, desc, null);
            prop.Property.Look = new PropertyUnitLook();
            prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.ActualVolumeMaterial);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.ActualVolumeMaterial * currentProject.ID, shortdesc, currentProject, desc, null);
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.VolumeUnit);
            prop.Property.AddValue("unit", currentProject, desc, null);
            prop.Property.Look = new PropertyUnitLook();
            prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            prop.Property.Value.ReadOnly = true;

            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.CompletionDate);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.CompletionDate * currentProject.ID, shortdesc, currentProject, desc, null);
            prop.Property.Look = new PropertyDateTimeLook("MM/dd/yyyy");
            prop.Property.Value.ReadOnly = true;
            prop.Property.Value.Validator = new PropertyValidatorSmallDateOnly();
            
            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.ProjectReason);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.ProjectReason * currentProject.ID, shortdesc, currentProject, desc, null);
            prop.Property.Value.ReadOnly = true;
            
            SharedUtils.SmartPropertyGridInformation(out shortdesc, out desc, () => currentProject.ShortDesc);
            prop = _SmartPropertyGrid.AppendProperty(catEnum, (int)Field.ShortDesc * currentProject.ID, shortdesc, currentProject, desc, null);
            prop.Property.Value.ReadOnly = true;

            // For Pathways the list is display-only: no link rows and no dictionary entries are
            // created, so no click can reach a project action.
            if (_LMDataManager.SoftwareProduct != LinearMarkDataManagerBase.SoftwareProductEnum.Pathways)
            {
                // Link ids subtract the Field member count, 26, times the project ID, so each
                // project's links fall in their own block of 26 ids; for project 3 the links are
                // -100 (edit), -101 (delete), -102 (select) and -103 (complete). Adding or
                // removing a Field member shifts every link id.
                int editLink = (int)Field.EditLink - Enum.GetValues(typeof(Field)).Length * currentProject.ID;
                _ProjectsByEditLink.Add(editLink, project);
                prop = _SmartPropertyGrid.AppendHyperLinkProperty(catEnum, editLink, "Edit...", "Edit project");
                // Without ReadWrite, the link is still shown but is read-only and grey. The click
                // handler checks permissions separately, so both checks must change together.
                if (_Permissions != ModulePermissions.ReadWrite)
                {
                    prop.SetPropertyReadOnly();
                    prop.Property.DisabledForeColor = Color.Gray;
                }

                int selectOnMap = (int)Field.SelectSegmentsOnMap - Enum.GetValues(typeof(Field)).Length * currentProject.ID;
                _ProjectsBySelectLink.Add(selectOnMap, project);
                // The map-selection link is added for every permission level and is never made
                // read-only.
                prop = _SmartPropertyGrid.AppendHyperLinkProperty(catEnum, selectOnMap, "Set As Map Selection", "Select all segments the project is applied to on the map.");
                
                // Complete and Delete are offered only while the project is not at status 2, so a
                // completed project cannot be deleted from this form.
                if (currentProject.Status.ID != 2)
                {
                    int markComplete = (int)Field.CompleteProjectLink - Enum.GetValues(typeof(Field)).Length * currentProject.ID;
                    _ProjectsByCompleteLink.Add(markComplete, project);
                    prop = _SmartPropertyGrid.AppendHyperLinkProperty(catEnum, markComplete, "Complete Project", "Complete the project, all work that was scheduled as part of this project is complete.");
                    if (_Permissions != ModulePermissions.ReadWrite)
                    {
                        prop.SetPropertyReadOnly();
                        prop.Property.DisabledForeColor = Color.Gray;
                    }

                    int deleteLink = (int)Field.DeleteLink - Enum.GetValues(typeof(Field)).Length * currentProject.ID;
                    _ProjectsByDeleteLink.Add(deleteLink, project);
                    prop = _SmartPropertyGrid.AppendHyperLinkProperty(catEnum, deleteLink, "Delete...", "Delete project");
                    if (_Permissions != ModulePermissions.ReadWrite)
                    {
                        prop.SetPropertyReadOnly();
                        prop.Property.DisabledForeColor = Color.Gray;
                    }
                }
            }
        }

        /// <summary>
        /// Grid hyperlink clicks are wired to this handler in InitializeComponent. The clicked row
        /// id is tested against each dictionary in turn, and because the key sets never overlap, at
        /// most one branch acts on a given click.
        /// </summary>
        void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                // This repeats the permission rule applied to the link row, so nothing happens
                // without ReadWrite even if a click on that link reaches this handler.
                if(_ProjectsByCompleteLink.ContainsKey(e.PropertyEnum.Property.Id) && _Permissions == ModulePermissions.ReadWrite )
                {
                    Project project;
                    _ProjectsByCompleteLink.TryGetValue(e.PropertyEnum.Property.Id, out project);
                    // Completion takes two steps, a yes/no confirmation and then
                    // CompleteProjectForm; declining the first or cancelling the second leaves the
                    // status unchanged.
                    if (MessageBox.Show("Are you sure this project is complete and the work has been completed for all related segments?", "Mark project as completed?",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        using (CompleteProjectForm formCompleteProjectForm = new CompleteProjectForm(project))
                        {
                            // Cancel returns before the status is touched; any other dialog result
                            // goes on to mark the project complete.
                            if (formCompleteProjectForm.ShowDialog(this) == DialogResult.Cancel)
                            {
                                project = (Project)formCompleteProjectForm.Tag;
                                return;
                            }
                        }
                        // Setting status 2 and rebuilding moves the project under a "Completed:"
                        // subcategory labelled with its CompletionDate, and drops its Complete and
                        // Delete links.
                        project.Status = SharedLookups.StatusLookup.GetByID(2);
                        PopulateSmartPropertyGrid();
                    }
                }
                if (_ProjectsByEditLink.ContainsKey(e.PropertyEnum.Property.Id) && _Permissions == ModulePermissions.ReadWrite )
                {
                    Project project;
                    _ProjectsByEditLink.TryGetValue(e.PropertyEnum.Property.Id, out project);
                    if (project == null)
                    {
                        throw new NullReferenceException();
                    }
                    // The grid is rebuilt after the edit dialog closes, whatever its result, so
                    // the rows are re-read from the project objects in every case.
                    EditProject formEditProject = new EditProject( _LMDataManager, project);
                    formEditProject.ShowDialog(this);
                    PopulateSmartPropertyGrid();
                }
                if (_ProjectsByDeleteLink.ContainsKey(e.PropertyEnum.Property.Id) && _Permissions == ModulePermissions.ReadWrite)
                {
                    Project project;
                    _ProjectsByDeleteLink.TryGetValue(e.PropertyEnum.Property.Id, out project);
                    if (MessageBox.Show("Are you sure you want to delete this project?", "Delete this project?",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // The project's own Delete runs before it is removed from the manager's
                        // list; if Delete throws, the catch below reports it and the project stays
                        // listed.
                        project.Delete();
                        _LMDataManager.RemoveDeletedProject(project);
                        PopulateSmartPropertyGrid();
                    }
                }
                // There is no permission check here, matching the map-selection link that
                // read-only users can also click.
                if (_ProjectsBySelectLink.ContainsKey(e.PropertyEnum.Property.Id))
                {
                    Project project;
                    _ProjectsBySelectLink.TryGetValue(e.PropertyEnum.Property.Id, out project);
                    if (project == null)
                    {
                        throw new NullReferenceException();
                    }

                    _LMDataManager.SelectSegmentsByProject(project);
                }
            }
            catch (Exception exc)
            {
                // Failures from every branch, including the NullReferenceException thrown for a
                // missing project, end up in a displayed error instead of escaping the grid event.
                exc.DisplayException();
            }
        }
       
        private void DisplayAccessDeniedMessage()
        {
            MessageBox.Show("You do not have write permissions for the Linear Pavement Mark Layer", "Permission Denied.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #region Designer fields
        private IContainer components;

        private TableLayoutPanel tableLayoutPanel1;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Negative bases for grid row ids: data rows use the value times the project ID, and link
        /// rows use the value minus the member count times the project ID. Every member counts
        /// toward that stride, including those that no row in this form is built from.
        /// </summary>
        private enum Field
        {
            ActualCost = -1,
            ActualMaterial = -2,
            CompletionDate = -3,
            Contractor = -4,
            EstimatedCompletionDate = -5,
            EstimatedCost = -6,
            EstimatedMaterial = -7,
            EnteredDate = -8,
            ID = -9,
            MaterialUnits = -10,
            Priority = -11,
            ProjectNumber = -12,
            ProjectReason = -13,
            ShortDesc = -14,
            Status = -15,
            MaterialUnitss = -16,
            ActualVolumeMaterial = -17,
            ActualVolumeMaterialUnit = -18,
            EstimatedVolumeMaterial = -19,
            EstimatedVolumeMaterialUnit = -20,
            ProjectSubCat = -21,
            EditLink = -22,
            DeleteLink = -23,
            SelectSegmentsOnMap = -24,
            CompleteProjectLink = -25,
            Material = -26
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
                    // Unhooking stops the manager, which this form does not own, from calling the
                    // rebuild on a disposed grid.
                    if (_LMDataManager != null)
                    {
                        _LMDataManager.SegmentSelectionChanged -= _LMDataManager_SegmentSelectionChanged;
                        _LMDataManager.ProjectDataChanged -= _LMDataManager_AddCreatedProjectChanged;
                    }
                }
                catch (Exception e)
                {
                    // Failures while unhooking are only traced, so they do not prevent
                    // base.Dispose from running.
                    Trace.WriteLine("Swallowed exception (" + e.GetType().Name + ") " + "Unhooking _LMDataManager events: " + e.ToString(), typeof (InspectionForm).Name);
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(163, 219);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 9);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.Color.White;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(157, 207);
            this._SmartPropertyGrid.TabIndex = 8;
            this._SmartPropertyGrid.Text = "_SmartPropertyGrid";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.Description;
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(157, 1);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // ProjectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(163, 219);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProjectForm";
            this.Text = "Projects";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
