/*
 * Shows one pavement marking project in a property grid, lets the user edit its fields and either
 * saves it back or closes without saving. The constructor copies the project's lookup names into
 * string properties, then PopulateSmartPropertyGrid binds each grid row directly to a property of
 * that same Project instance and records the property name against a Field id in _PropDictionary.
 * On save, the Sync calls run first, then ValidateProject uses that dictionary to colour the rows
 * of unmet requirements red. Then Update and the data manager are called. The Edit hyperlinks open
 * a lookup editor, change the project's lookup value and rebuild the whole grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;
using VELVATEC.Roadsoft.Shared.Forms;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.PavementMark.Shared.Linear
{
    public partial class EditProject : RSLDCBaseForm
    {
        #region Fields

        /// <summary>
        /// Data manager the saved project is reported to; its SoftwareProduct also decides whether
        /// the Edit hyperlinks are added.
        /// </summary>
        private LinearMarkDataManagerBase _LMDataManager;
        /// <summary>
        /// The single Project being edited; every grid row reads and writes this instance, so edits
        /// land on it as soon as the grid commits them.
        /// </summary>
        private readonly Project _Project;

        /// <summary>
        /// Maps a property name, as produced by SharedUtils.SmartPropertyGridInformation, to the
        /// grid id of its row, so names returned by UnmetRequirements can be turned back into rows
        /// to highlight.
        /// </summary>
        private readonly Dictionary<string, Field> _PropDictionary = new Dictionary<string, Field>();

        #endregion

        #region Enums
        /// <summary>
        /// Grid property ids, cast to int when rows are added and cast back from Property.Id in the
        /// hyperlink handler. All values are negative, so none equals the id 0 given to the root
        /// category.
        /// </summary>
        private enum Field
        {
            ActualCost   = -1,
            ActualMaterial = -2,
            CompletionDate = -3,
            Contractor = -4,
            EstimatedCompletionDate = -5,
            EstimatedCost = -6,
            EstimatedMaterial = -7,
            EnteredDate = -8,
            MaterialUnits = -10,
            Priority = -11,
            ProjectNumber = -12,
            ProjectReason = -13,
            ShortDesc = -14,
            Status = -15,
            MaterialUnitss = -16,
            /// <summary>
            /// The AddTo ids belong to the Edit hyperlink rows rather than to data rows; the
            /// hyperlink handler branches on them.
            /// </summary>
            AddToContractor = -17,
            AddToProjectNumber = -19,
            EstimatedVolumeMaterial = -20,
            EstimatedVolumeMaterialUnit = -21,
            ActualVolumeMaterial = -22,
            ActualVolumeMaterialUnit = -23,
            Material = -24,
            AddToMaterial  =-25,
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Expects both arguments to be non-null, and the project's ProjectNumber, Contractor and
        /// Material to be set, because their Name is read straight away.
        /// </summary>
        public EditProject(LinearMarkDataManagerBase lmDataManager, Project currentProject)
        {
            InitializeComponent();
            this._CancelButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.cancel;
            this._SaveButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;
            this._SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            this._SmartPropertyGrid.SetTabStopOnUnits();
            this._LMDataManager = lmDataManager;
            this._Project = currentProject;
            // The grid edits these three lookups as plain strings chosen from name lists, so the
            // current names are copied into the string properties before the grid is built and
            // shows them.
            this._Project.ProjectNumberString = this._Project.ProjectNumber.Name;
            this._Project.ContractorString = this._Project.Contractor.Name;
            this._Project.MaterialString = this._Project.Material.Name;
            // Must come after _Project is assigned, because the grid rows are bound to it.
            this.PopulateSmartPropertyGrid();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Rebuilds the grid from scratch. It is called again after a hyperlink edit, so the grid
        /// and _PropDictionary are both cleared first; Dictionary.Add would otherwise throw on the
        /// names already added.
        /// </summary>
        private void PopulateSmartPropertyGrid()
        {
            Project currentProject = this._Project;
            //Clear all existing propeties from property grid control
            this._SmartPropertyGrid.Clear();

            this._SmartPropertyGrid.CommentsVisibility = true;
            this._SmartPropertyGrid.ExpandAllProperties(true);
            this._SmartPropertyGrid.CommentsHeight = 50;

            // dictionary used for saving fields for each property
            this._PropDictionary.Clear();


            // Add project category root
            PropertyEnumerator projectCategory = this._SmartPropertyGrid.AppendRootCategory(0, "Project");
            // Each SmartPropertyGridInformation call below takes a property expression and fills
            // these two with the description and the property name used to bind the next row.
            string propDesc; string propName;


            // Project number, contractor and material offer their lookup names sorted by name
            // through the editlist feel. Status and priority keep the lookup's own order.
            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.ProjectNumberString);
            var appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.ProjectNumber,
                    propDesc, currentProject, propName, null, new PropertyValueDisplayedAsAttribute(true,
                        (from lookup in Lookups.ProjectNumberLookup orderby lookup.Name select lookup.Name).ToArray()));
            this._PropDictionary.Add(propName, Field.ProjectNumber);

            appendProperty.Property.Feel = this._SmartPropertyGrid.GetRegisteredFeel("editlist");
            // The Edit hyperlinks under project number, contractor and material are only added for
            // the Roadsoft product; other products get the plain list rows.
            if (this._LMDataManager.SoftwareProduct == LinearMarkDataManagerBase.SoftwareProductEnum.Roadsoft)
            {
                this._SmartPropertyGrid.AppendHyperLinkProperty(appendProperty, (int) Field.AddToProjectNumber, "Edit",
                    "Edit project number data");
            }

            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.ContractorString);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.Contractor,
                    propDesc, currentProject, propName, null, new PropertyValueDisplayedAsAttribute(true,
                    (from lookup in Lookups.ContractorLookup orderby lookup.Name select lookup.Name).ToArray()));

            this._PropDictionary.Add(propName, Field.Contractor);
            appendProperty.Property.Feel = this._SmartPropertyGrid.GetRegisteredFeel("editlist");

            if (this._LMDataManager.SoftwareProduct == LinearMarkDataManagerBase.SoftwareProductEnum.Roadsoft)
            {
                this._SmartPropertyGrid.AppendHyperLinkProperty(appendProperty, (int) Field.AddToContractor, "Edit",
                    "Edit contractor data");
            }

            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.Status);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.Status,
                    propDesc, currentProject, propName, null, new PropertyValueDisplayedAsAttribute(true,
                    (from lookup in SharedLookups.StatusLookup select lookup.Name).ToArray()));
            // Status is shown with its choices but cannot be changed here.
            appendProperty.Property.Value.ReadOnly = true;
            this._PropDictionary.Add(propName, Field.Status);

            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.Priority);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.Priority,
                    propDesc, currentProject, propName, null, new PropertyValueDisplayedAsAttribute(true, 
                    (from lookup in SharedLookups.PriorityLookup select lookup.Name).ToArray()));
            this._PropDictionary.Add(propName, Field.Priority);

            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.MaterialString);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.Material, propDesc,
                currentProject, propName, null, new PropertyValueDisplayedAsAttribute(true,
                    (from lookup in Lookups.MaterialLookup orderby lookup.Name select lookup.Name).ToArray()));
            this._PropDictionary.Add(propName, Field.Material);

            appendProperty.Property.Feel = this._SmartPropertyGrid.GetRegisteredFeel("editlist");
            if (this._LMDataManager.SoftwareProduct == LinearMarkDataManagerBase.SoftwareProductEnum.Roadsoft)
            {
                this._SmartPropertyGrid.AppendHyperLinkProperty(appendProperty, (int) Field.AddToMaterial, "Edit",
                    "Edit material data");
            }

            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.EnteredDate);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.EnteredDate,
                propDesc, currentProject, propName);

            // The three date rows get the small-date-only validator, which checks the value the
            // user types.
            appendProperty.Property.Value.Validator = new PropertyValidatorSmallDateOnly();
            this._PropDictionary.Add(propName, Field.EnteredDate);

            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.EstimatedCompletionDate);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.EstimatedCompletionDate,
                propDesc, currentProject, propName);
            appendProperty.Property.Value.Validator = new PropertyValidatorSmallDateOnly();
            this._PropDictionary.Add(propName, Field.EstimatedCompletionDate);

            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.EstimatedCost);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.EstimatedCost,
                    propDesc, currentProject, propName);
            this._PropDictionary.Add(propName, Field.EstimatedCost);

            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.EstimatedMaterial);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.EstimatedMaterial,
                propDesc,
                currentProject, propName);
            this._PropDictionary.Add(propName, Field.EstimatedMaterial);


            // No new row is added here: appendProperty still points at the estimated material row,
            // so the unit becomes a second value of that same row, drawn by the unit look and
            // edited with the editunit feel.
            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.LengthMaterialUnit);
            appendProperty.Property.AddValue("unit", currentProject, propName);
            appendProperty.Property.Look = new PropertyUnitLook();
            appendProperty.Property.Feel = this._SmartPropertyGrid.GetRegisteredFeel("editunit");

            // The same unit property name is added again for the actual material row further down,
            // so a suffix keeps the two dictionary keys distinct; Add would throw on a repeated
            // key.
            this._PropDictionary.Add(propName+"_Est", Field.ProjectNumber);

            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.EstimatedVolumeMaterial);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.EstimatedVolumeMaterial,
                propDesc,
                currentProject, propName);
            this._PropDictionary.Add(propName, Field.EstimatedVolumeMaterial);


            // VolumeUnit is attached the same way to the estimated volume row just added, and
            // later to the actual volume row.
            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.VolumeUnit);
            appendProperty.Property.AddValue("unit", currentProject, propName);
            appendProperty.Property.Look = new PropertyUnitLook();
            appendProperty.Property.Feel = this._SmartPropertyGrid.GetRegisteredFeel("editunit");
         
            this._PropDictionary.Add(propName + "_Est", Field.ProjectNumber);

            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.ActualCost);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.ActualCost,
                propDesc,
                currentProject, propName);
            this._PropDictionary.Add(propName, Field.ActualCost);

            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.ActualMaterial);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.ActualMaterial,
                propDesc,
                currentProject, propName);
            this._PropDictionary.Add(propName, Field.ActualMaterial);

            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.LengthMaterialUnit);
            // Same pattern as the estimated rows: the length unit joins the actual material row
            // rather than getting its own row.
            appendProperty.Property.AddValue("unit", currentProject, propName);
            appendProperty.Property.Look = new PropertyUnitLook();
            appendProperty.Property.Feel = this._SmartPropertyGrid.GetRegisteredFeel("editunit");
            this._PropDictionary.Add(propName + "_Act", Field.ActualVolumeMaterialUnit);

            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.ActualVolumeMaterial);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int) Field.ActualVolumeMaterial,
                propDesc,
                currentProject, propName);
            this._PropDictionary.Add(propName, Field.ActualVolumeMaterial);


            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.VolumeUnit);
            appendProperty.Property.AddValue("unit", currentProject, propName);
            appendProperty.Property.Look = new PropertyUnitLook();
            appendProperty.Property.Feel = this._SmartPropertyGrid.GetRegisteredFeel("editunit");
            this._PropDictionary.Add(propName+"_Act", Field.ProjectNumber);


            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.CompletionDate);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.CompletionDate,
                propDesc,
                currentProject, propName);
            appendProperty.Property.Value.Validator = new PropertyValidatorSmallDateOnly();
            this._PropDictionary.Add(propName, Field.CompletionDate);

            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.ProjectReason);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.ProjectReason,
                propDesc,
                currentProject, propName);
            this._PropDictionary.Add(propName, Field.ProjectReason);

            // Short description is the last row; any new row must also be registered in
            // _PropDictionary if it can be reported by UnmetRequirements.
            SharedUtils.SmartPropertyGridInformation(out propDesc, out propName, () => currentProject.ShortDesc);
            appendProperty = this._SmartPropertyGrid.AppendProperty(projectCategory, (int)Field.ShortDesc,
                
                propDesc,
                currentProject, propName);
            this._PropDictionary.Add(propName, Field.ShortDesc);
        }

        /// <summary>
        /// Returns true when UnmetRequirements is empty. Otherwise each reported name is looked up
        /// in _PropDictionary and its row's text is set red; a warning is shown and false is
        /// returned so the caller keeps the form open.
        /// </summary>
        private bool ValidateProject()
        {
            BindingList<string> prop = this._Project.UnmetRequirements();
            if (!prop.IsEmpty())
            {
                foreach (string invalidField in prop)
                {
                    Field field;
                    // The result of TryGetValue is not checked, so a name with no dictionary entry
                    // leaves field at its default of 0.
                    this._PropDictionary.TryGetValue(invalidField, out field);
                    this._SmartPropertyGrid.FindProperty((int)field).Property.ForeColor = Color.Red;
                }
                MessageBox.Show(this, "Please fill missing data.", "Cannot Save", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
        #endregion

        #region Events
        /// <summary>
        /// The Sync calls run before validation, so the requirement check sees the project after
        /// their changes. Update and UpdatedProject only run when validation passes, and the form
        /// closes only then. Any exception is shown and leaves the form open with the edits still
        /// on the project.
        /// </summary>
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                this._Project.SyncContractor();
                this._Project.SyncProjectNumber();
                this._Project.SyncMaterial();

                if (this.ValidateProject())
                {
                    // Persists the project first, then tells the data manager about it.
                    this._Project.Update();
                    this._LMDataManager.UpdatedProject(this._Project);
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Closes without calling Update or UpdatedProject. Values the grid has already written
        /// into the Project instance, and the names copied in by the constructor, stay on it.
        /// </summary>
        private void _CancelButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Handles the Edit hyperlinks. Each branch syncs the string value first so the current
        /// choice is read from what the grid holds. It then opens the lookup editor and stores the
        /// result, and the grid is rebuilt at the end so the refreshed name lists and new value
        /// show.
        /// </summary>
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                // One lookup manager is fetched for whichever dialog is opened below.
                ILookupManager lookupManger = Lookups.Instance();
                Field field = (Field)e.PropertyEnum.Property.Id;
                if (field == Field.AddToContractor)
                {
                    this._Project.SyncContractor();

                    // A user-defined contractor is opened for editing and whatever the dialog
                    // returns replaces it. Otherwise the dialog starts from the lookup default, so
                    // a new entry can be made.
                    if (this._Project.Contractor.UserDefined)
                    {
                        ContractorLookupValue lookup =
                            EnhancedLookupValueEditForm.ShowDialog<ContractorLookupValue>(this._Project.Contractor,
                                Lookups.ContractorLookup, lookupManger,
                                "Project Contractor");
                        this._Project.Contractor = lookup;
                        Lookups.ContractorLookup.Refresh();
                    }
                    else
                    {
                        ContractorLookupValue lookup =
                            EnhancedLookupValueEditForm.ShowDialog<ContractorLookupValue>(Lookups.ContractorLookup.Default(),
                                Lookups.ContractorLookup, lookupManger,
                                "Project Contractor");
                        // The result is only taken when it is not the default value, so a dialog
                        // that returns the default leaves the project's contractor as it was.
                        if (lookup != Lookups.ContractorLookup.Default())
                        {
                            this._Project.Contractor = lookup;
                            Lookups.ContractorLookup.Refresh();
                        }
                    }
                }
                else if (field == Field.AddToProjectNumber)
                {
                    this._Project.SyncProjectNumber();

                    // Same two paths as for the contractor: edit the current user-defined project
                    // number, or start a new one from the default.
                    if (this._Project.ProjectNumber.UserDefined)
                    {
                        ProjectNumberLookupValue lookup =
                            EnhancedLookupValueEditForm.ShowDialog<ProjectNumberLookupValue>(this._Project.ProjectNumber,
                                Lookups.ProjectNumberLookup, lookupManger,
                                "Project Number");
                        this._Project.ProjectNumber = lookup;
                        Lookups.ProjectNumberLookup.Refresh();
                    }
                    else
                    {
                        ProjectNumberLookupValue lookup =
                            EnhancedLookupValueEditForm.ShowDialog<ProjectNumberLookupValue>(Lookups.ProjectNumberLookup.Default(),
                                Lookups.ProjectNumberLookup, lookupManger,
                                "Project Number");
                        if (lookup != Lookups.ProjectNumberLookup.Default())
                        {
                            this._Project.ProjectNumber = lookup;
                            Lookups.ProjectNumberLookup.Refresh();
                        }
                    }
                }
                else if (field == Field.AddToMaterial)
                {
                    this._Project.SyncMaterial();

                    // Material follows the same pattern, with the lookup list refreshed after any
                    // change so the rebuilt grid offers the new name.
                    if (this._Project.Material.UserDefined)
                    {
                        MaterialLookupValue lookup =
                            EnhancedLookupValueEditForm.ShowDialog<MaterialLookupValue>(this._Project.Material,
                                Lookups.MaterialLookup, lookupManger,
                               "Material");
                        this._Project.Material = lookup;
                        Lookups.MaterialLookup.Refresh();
                    }
                    else
                    {
                        MaterialLookupValue lookup =
                            EnhancedLookupValueEditForm.ShowDialog<MaterialLookupValue>(Lookups.MaterialLookup.Default(),
                                Lookups.MaterialLookup, lookupManger,
                                "Material");
                        if (lookup != Lookups.MaterialLookup.Default())
                        {
                            this._Project.Material = lookup;
                            Lookups.MaterialLookup.Refresh();
                        }
                    }
                }
                else
                {
                    // Only reached for an id with no branch; the exception is caught below and
                    // shown, and the grid is not rebuilt.
                    throw new ArgumentOutOfRangeException();
                }
                // Rebuilding also resets any red highlighting left from an earlier failed save.
                this.PopulateSmartPropertyGrid();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        #endregion
    }
}
