/*
 * Models one linear pavement-marking project as a bindable object and passes its storage to
 * DAL.OMDAL.Project. Each settable property follows one pattern: compare the new value, store it,
 * work out and cache its notification name once, then raise PropertyChanged. Identity rests on the
 * ID field. The value -1 marks a project not yet stored: Create accepts only that state, Update
 * and Delete refuse it, and Delete restores it. The contractor, material and project-number
 * lookups each pair with a plain string, and the Sync methods turn that string back into a lookup
 * entry, creating one when no name matches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.WinForms.BindingLists;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.PavementMark.OM.Annotations;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;
using VisualHint.SmartPropertyGrid;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    /// <summary>
    /// The class serves three roles: it raises PropertyChanged for data binding, compares projects
    /// by ID through IEquatable, and supplies DateOrder, Agent and TypeName for IHistoricalItem.
    /// </summary>
    [DisplayName("Project")]
    [Description("Linear mark project")]
    public class Project : INotifyPropertyChanged, IEquatable<Project>, IHistoricalItem
    {
        #region Fields

        /// <summary>
        /// Holds -1 (_DEFAULT_ID) until the project comes from the data layer. Only the constructor
        /// sets it, and Delete resets it. Equality, hashing and the Create, Update and Delete
        /// guards all depend on it.
        /// </summary>
        private int _ID;

        private decimal _ActualCost;
        /// <summary>
        /// Each "...Name" field caches the property name that is passed to OnPropertyChanged. It
        /// starts null and is filled the first time its setter changes a value, so the name lookup
        /// runs at most once per instance.
        /// </summary>
        private string _ActualCostName;

        private decimal _ActualMaterial;
        private string _ActualMaterialName;

        private DateTime _CompletionDate;
        private string _CompletionDateName;

        private ContractorLookupValue _Contractor;
        /// <summary>
        /// The three "...String" fields are kept apart from their lookup objects. The constructor
        /// leaves them null; they are filled only when the matching lookup setter runs or when a
        /// caller sets them directly.
        /// </summary>
        private string _ContractorString;
        private string _ContractorName;

        private DateTime _EnteredDate;
        private string _EnteredDateName;

        private DateTime _EstimatedCompletionDate;
        private string _EstimatedCompletionDateName;

        private decimal _EstimatedCost;
        private string _EstimatedCostName;

        private decimal _EstimatedMaterial;
        private string _EstimatedMaterialName;

        private MaterialLookupValue _Material;
        private string _MaterialString;
        private string _MaterialName;

        private SegmentLengthUnit _MaterialUnit;
        private string _MaterialUnitName;

        private PriorityLookupValue _Priority;
        private string _PriorityName;

        private ProjectNumberLookupValue _ProjectNumber;
        private string _ProjectNumberString;
        private string _ProjectNumberName;

        private string _ProjectReason;
        private string _ProjectReasonName;

        private string _ShortDesc;
        private string _ShortDescName;

        private StatusLookupValue _Status;
        private string _StatusName;

        #region Default Fields

        /// <summary>
        /// ProjectReason and ShortDesc start from these defaults in Default(), together with ID -1.
        /// </summary>
        private const string _DEFAULT_PROJECT_REASON = "";
        private const string _DEFAULT_SHORT_DESC = "";
        /// <summary>
        /// The sentinel for an unsaved project. Create requires an ID equal to -1, and Update and
        /// Delete throw when the ID is -1.
        /// </summary>
        private const int _DEFAULT_ID = -1;

        #endregion

        private decimal _ActualVolumeMaterial;
        private string _ActualVolumeMaterialName;

        private decimal _EstimatedVolumeMaterial;
        private string _EstimatedVolumeMaterialName;

        private ProjectVolumeUnit _VolumeUnit;
        private string _VolumeUnitName;

        #endregion

        /// <summary>
        /// Exposes the unsaved-ID sentinel so callers can test whether a project has been stored
        /// yet, without repeating the literal -1.
        /// </summary>
        public int DefaultID
        {
            get { return _DEFAULT_ID; }
        }

        #region Properties
        [DisplayName("Actual Cost")]
        [Description("Actual Cost")]
        public decimal ActualCost
        {
            get { return _ActualCost; }
            set
            {
                // Setting an equal value returns at once, so no notification fires. This keeps a
                // two-way binding from looping back on itself.
                if (value != _ActualCost)
                {
                    _ActualCost = value;
                    // The expression () => ActualCost is resolved into a name only on the first
                    // real change; later changes reuse _ActualCostName. Every other notifying
                    // setter below repeats this pattern with its own name field.
                    if (_ActualCostName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => ActualCost);
                        _ActualCostName = fields;
                    }
                    OnPropertyChanged(_ActualCostName);
                }
            }
        }

        [DisplayName("Actual Material")]
        [Description("Actual Material")]
        public decimal ActualMaterial
        {
            get { return _ActualMaterial; }
            set
            {
                if (value != _ActualMaterial)
                {
                    _ActualMaterial = value;
                    if (_ActualMaterialName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => ActualMaterial);
                        _ActualMaterialName = fields;
                    }
                    OnPropertyChanged(_ActualMaterialName);
                }
            }
        }

        [DisplayName("Actual Volume Material")]
        [Description("Actual Volume Material")]
        public decimal ActualVolumeMaterial
        {
            get { return _ActualVolumeMaterial; }
            set
            {
                if (value != _ActualVolumeMaterial)
                {
                    _ActualVolumeMaterial = value;
                    if (_ActualVolumeMaterialName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => ActualVolumeMaterial);
                        _ActualVolumeMaterialName = fields;
                    }
                    OnPropertyChanged(_ActualVolumeMaterialName);
                }
            }
        }

        [DisplayName("Completion Date")]
        [Description("Completion Date")]
        public DateTime CompletionDate
        {
            get { return _CompletionDate; }
            set
            {
                if (value != _CompletionDate)
                {
                    _CompletionDate = value;
                    if (_CompletionDateName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => CompletionDate);
                        _CompletionDateName = fields;
                    }
                    OnPropertyChanged(_CompletionDateName);
                }
            }
        }

        [DisplayName("Contractor")]
        [Description("Contractor")]
        public ContractorLookupValue Contractor
        {
            get { return _Contractor; }
            set
            {
                // ContractorString is overwritten before the equality check, so even assigning the
                // current contractor refreshes the string. A null value throws here, because its
                // Name is read first.
                ContractorString = value.Name;
                // Changes are detected with the lookup type's own != operator, and only a detected
                // change raises PropertyChanged.
                if (value != _Contractor)
                {
                    _Contractor = value;
                    if (_ContractorName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => Contractor);
                        _ContractorName = fields;
                    }
                    OnPropertyChanged(_ContractorName);
                }
            }
        }

        [DisplayName("Estimated Completion Date")]
        [Description("Estimated Completion Date")]
        public DateTime EstimatedCompletionDate
        {
            get { return _EstimatedCompletionDate; }
            set
            {
                if (value != _EstimatedCompletionDate)
                {
                    _EstimatedCompletionDate = value;
                    if (_EstimatedCompletionDateName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => EstimatedCompletionDate);
                        _EstimatedCompletionDateName = fields;
                    }
                    OnPropertyChanged(_EstimatedCompletionDateName);
                }
            }
        }

        [DisplayName("Estimated Cost")]
        [Description("Estimated Cost")]
        public decimal EstimatedCost
        {
            get { return _EstimatedCost; }
            set
            {
                if (value != _EstimatedCost)
                {
                    _EstimatedCost = value;
                    if (_EstimatedCostName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => EstimatedCost);
                        _EstimatedCostName = fields;
                    }
                    OnPropertyChanged(_EstimatedCostName);
                }
            }
        }

        [DisplayName("Estimated Material")]
        [Description("Estimated Material")]
        public decimal EstimatedMaterial
        {
            get { return _EstimatedMaterial; }
            set
            {
                if (value != _EstimatedMaterial)
                {
                    _EstimatedMaterial = value;
                    if (_EstimatedMaterialName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => EstimatedMaterial);
                        _EstimatedMaterialName = fields;
                    }
                    OnPropertyChanged(_EstimatedMaterialName);
                }
            }
        }

        [DisplayName("Estimated Volume Material")]
        [Description("Estimated Volume Material")]
        public decimal EstimatedVolumeMaterial
        {
            get { return _EstimatedVolumeMaterial; }
            set
            {
                if (value != _EstimatedVolumeMaterial)
                {
                    _EstimatedVolumeMaterial = value;
                    if (_EstimatedVolumeMaterialName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => EstimatedVolumeMaterial);
                        _EstimatedVolumeMaterialName = fields;
                    }
                    OnPropertyChanged(_EstimatedVolumeMaterialName);
                }
            }
        }

        /// <summary>
        /// The grid shows this property as "Start Date", while code and the constructor use the
        /// name EnteredDate.
        /// </summary>
        [DisplayName("Start Date")]
        [Description("Start Date")]
        public DateTime EnteredDate
        {
            get { return _EnteredDate; }
            set
            {
                if (value != _EnteredDate)
                {
                    _EnteredDate = value;
                    if (_EnteredDateName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => EnteredDate);
                        _EnteredDateName = fields;
                    }
                    OnPropertyChanged(_EnteredDateName);
                }
            }
        }

        [DisplayName("ID")]
        [Description("ID")]
        public int ID
        {
            // Read-only from outside. It changes only through the constructor or Delete, which
            // keeps the ID-based equality and hash stable while a project sits in a hashed
            // collection.
            get { return _ID; }
        }

        [DisplayName("Material")]
        [Description("Material")]
        public MaterialLookupValue Material
        {
            get { return _Material; }
            set
            {
                // As in Contractor, the string is overwritten even when the lookup does not
                // change. SyncMaterial depends on MaterialString matching a Name in
                // MaterialLookup.
                MaterialString = value.Name;
                if (value != _Material)
                {
                    _Material = value;
                    if (_MaterialName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => Material);
                        _MaterialName = fields;
                    }
                    OnPropertyChanged(_MaterialName);
                }
            }
        }

        /// <summary>
        /// The property is public as LengthMaterialUnit but is backed by _MaterialUnit. The
        /// constructor parameter for it is materialUnits.
        /// </summary>
        [ValueAddedToProperty("unit", "Material Unit")]
        [DisplayName("Material Units")]
        [Description("Material Units")]
        public SegmentLengthUnit LengthMaterialUnit
        {
            get { return _MaterialUnit; }
            set
            {
                if (value != _MaterialUnit)
                {
                    _MaterialUnit = value;
                    if (_MaterialUnitName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => LengthMaterialUnit);
                        _MaterialUnitName = fields;
                    }
                    OnPropertyChanged(_MaterialUnitName);
                }
            }
        }

        [DisplayName("Priority")]
        [Description("Priority")]
        public PriorityLookupValue Priority
        {
            get { return _Priority; }
            set
            {
                if (value != _Priority)
                {
                    _Priority = value;
                    if (_PriorityName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => Priority);
                        _PriorityName = fields;
                    }
                    OnPropertyChanged(_PriorityName);
                }
            }
        }

        [DisplayName("Material")]
        [Description("Material String")]
        public string MaterialString
        {
            get { return _MaterialString; }
            // The plain string properties raise no PropertyChanged, so a bound view does not
            // refresh when only the string changes.
            set { _MaterialString = value; }
        }

        [DisplayName("Contractor")]
        [Description("Contractor String")]
        public string ContractorString
        {
            get { return _ContractorString; }
            set { _ContractorString = value; }
        }

        [DisplayName("Project Number")]
        [Description("Project Number String")]
        public string ProjectNumberString
        {
            get { return _ProjectNumberString; }
            set { _ProjectNumberString = value; }
        }

        [DisplayName("Project Number")]
        [Description("Project Number")]
        public ProjectNumberLookupValue ProjectNumber
        {
            get { return _ProjectNumber; }
            set
            {
                // Same ordering as the other lookup setters: the string is set first, then the
                // lookup object changes and notification fires only if the value differs.
                ProjectNumberString = value.Name;
                if (value != _ProjectNumber)
                {
                    _ProjectNumber = value;
                    if (_ProjectNumberName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => ProjectNumber);
                        _ProjectNumberName = fields;
                    }
                    OnPropertyChanged(_ProjectNumberName);
                }
            }
        }

        [DisplayName("Project Reason")]
        [Description("Project Reason")]
        public string ProjectReason
        {
            get { return _ProjectReason; }
            set
            {
                if (value != _ProjectReason)
                {
                    _ProjectReason = value;
                    if (_ProjectReasonName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => ProjectReason);
                        _ProjectReasonName = fields;
                    }
                    OnPropertyChanged(_ProjectReasonName);
                }
            }
        }

        [DisplayName("Short Description")]
        [Description("Short Description")]
        [PropertyValidator(typeof(PropertyValidatorStringLength), new object[] { 0, 80 })]
        public string ShortDesc
        {
            get { return _ShortDesc; }
            set
            {
                if (value != _ShortDesc)
                {
                    _ShortDesc = value;
                    if (_ShortDescName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => ShortDesc);
                        _ShortDescName = fields;
                    }
                    OnPropertyChanged(_ShortDescName);
                }
            }
        }

        [DisplayName("Status")]
        [Description("Status")]
        public StatusLookupValue Status
        {
            get { return _Status; }
            set
            {
                if (value != _Status)
                {
                    _Status = value;
                    if (_StatusName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => Status);
                        _StatusName = fields;
                    }
                    OnPropertyChanged(_StatusName);
                }
            }
        }

        /// <summary>
        /// Shares the "unit" / "Material Unit" value-added attribute with LengthMaterialUnit, so
        /// both unit properties carry the same grid annotation.
        /// </summary>
        [ValueAddedToProperty("unit", "Material Unit")]
        [DisplayName("Volume Unit")]
        [Description("Volume Unit")]
        public ProjectVolumeUnit VolumeUnit
        {
            get { return _VolumeUnit; }
            set
            {
                if (value != _VolumeUnit)
                {
                    _VolumeUnit = value;
                    if (_VolumeUnitName == null)
                    {
                        string namespaces;
                        string fields;
                        SharedUtils.SmartPropertyGridInformation(out namespaces, out fields, () => VolumeUnit);
                        _VolumeUnitName = fields;
                    }
                    OnPropertyChanged(_VolumeUnitName);
                }
            }
        }

        #endregion

        #region IHistoricalItem Properties

        /// <summary>
        /// For history ordering, the completion date is used. No separate history timestamp exists.
        /// </summary>
        public DateTime DateOrder
        {
            get { return _CompletionDate; }
        }

        public string Agent
        {
            // Reads Contractor.Description directly, so this throws if Contractor is null.
            get { return Contractor.Description; }
        }

        public string TypeName
        {
            // A fixed label that identifies this item type in history lists.
            get { return "Project"; }
        }

        #endregion

        public Project(decimal actualCost, decimal actualMaterial, DateTime completionDate, ContractorLookupValue contractor, DateTime enteredDate, DateTime estimatedCompletionDate, decimal estimatedCost, decimal estimatedMaterial, int id, MaterialLookupValue material, SegmentLengthUnit materialUnits, PriorityLookupValue priority, ProjectNumberLookupValue projectNumber, string projectReason, string shortDesc, StatusLookupValue status, decimal estimatedVolumeMaterial, decimal actualVolumeMaterial, ProjectVolumeUnit volumeUnit)
        {
            // Every field is assigned directly, so the setters do not run. As a result,
            // construction raises no PropertyChanged, the "...Name" caches stay null, and
            // MaterialString, ContractorString and ProjectNumberString are not filled from the
            // lookups passed in.
            _ActualCost = actualCost;
            _ActualMaterial = actualMaterial;
            _CompletionDate = completionDate;
            _Contractor = contractor;
            _EnteredDate = enteredDate;
            _EstimatedCompletionDate = estimatedCompletionDate;
            _EstimatedCost = estimatedCost;
            _EstimatedMaterial = estimatedMaterial;
            _ID = id;
            _Material = material;
            _MaterialUnit = materialUnits;
            _Priority = priority;
            _ProjectNumber = projectNumber;
            _ProjectReason = projectReason;
            _ShortDesc = shortDesc;
            _Status = status;
            _EstimatedVolumeMaterial = estimatedVolumeMaterial;
            _ActualVolumeMaterial = actualVolumeMaterial;
            _VolumeUnit = volumeUnit;
        }

        #region Event Declarations

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// This method is called by the Set accessor of each property.
        /// </summary>
        /// <param name="propertyName">The name of the property that has been changed.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Does nothing when there are no subscribers. Otherwise it sends this instance and the
            // cached property name.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sync project numbers with the database. If a project number isn't in the database, it will be
        /// created and updated with an id. 
        /// </summary>
        public static EnhancedLookupValue CreateOrUpdateProjectNumberByName(string projectNumberString)
        {
            // Builds a user-defined lookup entry whose Name and Description are both the given
            // string. The Abbreviation keeps at most the first 10 characters; for example, "Route
            // 12 Overlay" becomes "Route 12 O". A null string throws at the Length check.
            EnhancedLookupValue projectNumberEnhanced = new ProjectNumberLookupValue();
            projectNumberEnhanced.Name = projectNumberString;
            projectNumberEnhanced.Description = projectNumberString;
            projectNumberEnhanced.Abbreviation =
              projectNumberString.Length > 10 ? projectNumberString.Substring(0, 10) : projectNumberString;
            projectNumberEnhanced.UserDefined = true;
            // CreateOrUpdate takes the entry by ref, so the returned object is whatever the lookup
            // leaves in projectNumberEnhanced. The lookup is then refreshed before that object is
            // returned.
            Lookups.ProjectNumberLookup.CreateOrUpdate(ref projectNumberEnhanced);
            Lookups.ProjectNumberLookup.Refresh();
            return projectNumberEnhanced;
        }

        /// <summary>
        /// Gets a project number by using name. This function assumes that the project number is currently
        /// in the database.
        /// </summary>
        public static ProjectNumberLookupValue GetProjectNumberByName(string name)
        {
            // Matches on exact, case-sensitive Name equality and returns the first hit, or null
            // when none matches.
            return Lookups.ProjectNumberLookup.FirstOrDefault(lookup => lookup.Name == name);
        }
        /// <summary>
        /// If the project number doesn't exist it is created and the project number string is
        /// updated. 
        /// If the project number does exist the project number and string are updated.
        /// This function assumes the project number string has been set correctly.
        /// </summary>
        public void SyncProjectNumber()
        {
            // The search uses ProjectNumberString exactly as stored. After construction that
            // string is null until a setter or a caller fills it, so a Name of null would be
            // searched for.
            if (Lookups.ProjectNumberLookup.Where(projectNumber => projectNumber.Name == ProjectNumberString).IsEmpty())
            {
                // The cast assumes CreateOrUpdate left a ProjectNumberLookupValue in the ref
                // argument. Assigning through the setter updates ProjectNumberString again and
                // raises PropertyChanged if the value differs.
                ProjectNumber = (ProjectNumberLookupValue)CreateOrUpdateProjectNumberByName(ProjectNumberString);
            }
            else
            {
                // An entry with this name already exists, so the existing entry is reused and no
                // duplicate is written.
                ProjectNumber = GetProjectNumberByName(ProjectNumberString);
            }
        }

        /// <summary>
        /// Sync contractors with the database. If a contractor isn't in the database, it will be
        /// created and updated with an id. 
        /// </summary>
        public static EnhancedLookupValue CreateOrUpdateContractorbyName(string name)
        {
            EnhancedLookupValue contractor = new ContractorLookupValue();
            contractor.Name = name;
            contractor.Description = name;
            // Same rule as for project numbers: the Abbreviation keeps at most the first 10
            // characters, and a null name throws.
            contractor.Abbreviation = name.Length > 10 ? name.Substring(0, 10) : name;
            contractor.UserDefined = true;
            // The entry is written through the contractor lookup and the lookup is refreshed
            // before the ref-updated object is returned.
            Lookups.ContractorLookup.CreateOrUpdate(ref contractor);
            Lookups.ContractorLookup.Refresh();
            return contractor;
        }

        /// <summary>
        /// Gets a contractor by using name. This function assumes that the contractor is currently
        /// in the database.
        /// </summary>
        public static ContractorLookupValue GetContractorByName(string name)
        {
            // The same first-match-by-exact-name search as the other getters, written with Where
            // and FirstOrDefault. It returns null when no entry matches.
            return Lookups.ContractorLookup.Where(lookup => lookup.Name == name).FirstOrDefault();
        }

        /// <summary>
        /// If the contractor doesn't exist it is created and the contractor string is
        /// updated. 
        /// If the contractor does exist the contractor and string are updated.
        /// This function assumes the contractor string has been set correctly.
        /// </summary>
        public void SyncContractor()
        {
            // An empty match set means no contractor has this name, so one is created. Otherwise
            // the existing entry is fetched by the same name.
            if (Lookups.ContractorLookup.Where(contractor => contractor.Name == ContractorString).IsEmpty())
            {
                // The cast assumes the ref argument still holds a ContractorLookupValue after
                // CreateOrUpdate. The Contractor setter then copies its Name back into
                // ContractorString.
                Contractor = (ContractorLookupValue)CreateOrUpdateContractorbyName(ContractorString);
            }
            else
            {
                Contractor = GetContractorByName(ContractorString);
            }
        }

        /// <summary>
        /// Sync materials with the database. If a material isn't in the database, it will be
        /// created and updated with an id. 
        /// </summary>
        public static EnhancedLookupValue CreateOrUpdateMaterialByName(string materialString)
        {
            EnhancedLookupValue materialEnhanced = new MaterialLookupValue();
            materialEnhanced.Name = materialString;
            materialEnhanced.Description = materialString;
            // Builds the entry the same way as the other lookup kinds: Name and Description are
            // the full string, and the Abbreviation is capped at 10 characters.
            materialEnhanced.Abbreviation =
              materialString.Length > 10 ? materialString.Substring(0, 10) : materialString;
            materialEnhanced.UserDefined = true;
            Lookups.MaterialLookup.CreateOrUpdate(ref materialEnhanced);
            Lookups.MaterialLookup.Refresh();
            return materialEnhanced;
        }

        /// <summary>
        /// Gets a material by using name. This function assumes that the material is currently
        /// in the database.
        /// </summary>
        public static MaterialLookupValue GetMaterialByName(string name)
        {
            // Exact, case-sensitive name match. Returns null when no entry matches.
            return Lookups.MaterialLookup.FirstOrDefault(lookup => lookup.Name == name);
        }

        /// <summary>
        /// If the material doesn't exist it is created and the material string is updated.
        /// If the material does exist the material and string are updated.
        /// This function assumes the material string has been set correctly.
        /// </summary>
        public void SyncMaterial()
        {
            // Relies on MaterialString, which the constructor does not set. Assign Material or
            // MaterialString before calling this.
            if (Lookups.MaterialLookup.Where(material => material.Name == MaterialString).IsEmpty())
            {
                Material = (MaterialLookupValue)CreateOrUpdateMaterialByName(MaterialString);
            }
            else
            {
                Material = GetMaterialByName(MaterialString);
            }
        }

        public BindingList<string> UnmetRequirements()
        {
            // Returns a new empty list on every call, so the requirement checks in Create and
            // Update pass as written.
            return new BindingList<string> { };
        }
        public static Project Default()
        {
            // Each date is built from ticks, so its Kind is Unspecified. The estimated completion
            // date uses Today, which is midnight, while the other two carry the current time.
            DateTime defaultEnteredDate = new DateTime(DateTime.Now.Ticks);
            DateTime defaultCompletionDate = new DateTime(DateTime.Now.Ticks);
            DateTime defaultEstimatedCompletionDate = new DateTime(DateTime.Today.Ticks);

            // get default values from the database
            ContractorLookupValue defaultContractor = Lookups.ContractorLookup.GetByID(0);
            // Every lookup default is the entry with ID 0 in its lookup. The unit defaults are the
            // fixed enum members Miles and Gallons.
            MaterialLookupValue defaultMaterial = Lookups.MaterialLookup.GetByID(0);
            SegmentLengthUnit defaultMaterialLengthUnit = SegmentLengthUnit.Miles;
            PriorityLookupValue defaultPriority = SharedLookups.PriorityLookup.GetByID(0);
            StatusLookupValue defaultStatus = SharedLookups.StatusLookup.GetByID(0);
            ProjectVolumeUnit defaultVariableUnit = ProjectVolumeUnit.Gallons;
            ProjectNumberLookupValue defaultProjectNumber = Lookups.ProjectNumberLookup.GetByID(0);


            // Arguments go in the constructor's order. Costs, material amounts and volume amounts
            // are zero, the ID is -1 so the result can go to Create, and the reason and
            // description are the default constants.
            return new Project(0, 0, defaultEnteredDate, defaultContractor, defaultCompletionDate, defaultEstimatedCompletionDate, 0, 0, _DEFAULT_ID, defaultMaterial, defaultMaterialLengthUnit, defaultPriority, defaultProjectNumber, _DEFAULT_PROJECT_REASON, _DEFAULT_SHORT_DESC, defaultStatus, 0, 0, defaultVariableUnit);
        }
        public static Project Create(ref Project p)
        {
            // Three checks run in order, and each throws before any write: a null reference, unmet
            // requirements, and an ID other than -1 (which means the project was already stored).
            if (p == null) throw new NullReferenceException();
            if (!p.UnmetRequirements().IsEmpty()) throw new Exception("Project property requirements not met.");
            if (p._ID != _DEFAULT_ID) throw new Exception("Can't Create a project that does not have a default ID, it must already exist in the database.");

            // The data layer receives the values but not the ID. The project it returns is a
            // separate object from p.
            Project project = DAL.OMDAL.Project.Create(p.ActualCost, p.ActualMaterial, p.CompletionDate, p.Contractor, p.EnteredDate, p.EstimatedCompletionDate, p.EstimatedCost, p.EstimatedMaterial, p.Material, p.LengthMaterialUnit, p.Priority, p.ProjectNumber, p.ProjectReason, p.ShortDesc, p.Status, p.EstimatedVolumeMaterial, p.ActualVolumeMaterial, p.VolumeUnit);
            // The caller's variable is replaced with the returned project, so the unsaved instance
            // is no longer used through p. Event handlers subscribed to the old object do not
            // carry over.
            p = project;
            return project;
        }

        /// <summary>
        /// Every Retrieve overload hands its filter straight to the data layer and returns the list
        /// it builds. There is no caching here.
        /// </summary>
        public static SortableBindingList<Project> Retrieve()
        {
            return DAL.OMDAL.Project.Retrieve();
        }

        public static SortableBindingList<Project> Retrieve(int id)
        {
            return DAL.OMDAL.Project.Retrieve(id);
        }

        public static SortableBindingList<Project> Retrieve(FrameworkSegment fwseg)
        {
            return DAL.OMDAL.Project.Retrieve(fwseg);
        }

        public static SortableBindingList<Project> Retrieve(Segment segment)
        {
            return DAL.OMDAL.Project.Retrieve(segment);
        }

        public static SortableBindingList<Project> Retrieve(StatusLookupValue status)
        {
            return DAL.OMDAL.Project.Retrieve(status);
        }

        public static SortableBindingList<Project> Retrieve(PriorityLookupValue priority)
        {
            return DAL.OMDAL.Project.Retrieve(priority);
        }

        public void Update()
        {
            // Requirements are checked before the ID, and both checks throw before anything is
            // written.
            if (!UnmetRequirements().IsEmpty()) throw new Exception("Project property requirements not met.");
            // An ID of -1 means the project was never stored, so Create must run first.
            if (_ID == _DEFAULT_ID) throw new Exception("Can't update project that isn't in database. ID is default, create project first.");

            DAL.OMDAL.Project.Update(this);
        }

        public void Delete()
        {
            if (_ID == _DEFAULT_ID) throw new Exception("Can't delete project that isn't in database. ID is default.");

            DAL.OMDAL.Project.Delete(this);
            // After deletion the ID goes back to -1. From then on Update and Delete refuse the
            // object, Create will accept it again, and it compares equal to any other unsaved
            // project.
            _ID = _DEFAULT_ID;
        }

        public void AddSelectedSegmentsToProject(bool useMap, RoadsoftLayerType layerID, Guid sessionID)
        {
            // The layer enum is passed to the data layer as its integer value, along with the map
            // flag and the session GUID.
            DAL.OMDAL.Project.AddSelectedSegmentsToProject(this, useMap, (int)layerID, sessionID);
        }

        public bool Equals(Project other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Compares only IDs, so any two unsaved projects, both with ID -1, are equal even when
            // every other field differs.
            return _ID == other._ID;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so a derived Project never equals a base
            // Project with the same ID.
            if (obj.GetType() != GetType()) return false;
            return Equals((Project)obj);
        }

        public override int GetHashCode()
        {
            // The hash is the ID itself. This matches Equals, and it means every unsaved project
            // hashes to -1.
            return _ID;
        }

        public static bool operator ==(Project left, Project right)
        {
            // Calls the static object.Equals. That returns true for the same reference, false when
            // only one side is null, and otherwise calls the Equals override. Using it avoids
            // recursing into this operator.
            return Equals(left, right);
        }

        public static bool operator !=(Project left, Project right)
        {
            return !Equals(left, right);
        }

        #region Testing
        public static void TestDAL(DataCollect collect, FrameworkSegment fwseg, Segment segment)
        {
            // Passes the live DAL.OMDAL.Project into the nested test, so the test creates and then
            // deletes a real record.
            ProjectDALTest.Test(collect, DAL.OMDAL.Project, fwseg, segment);
        }
        #endregion
        /// <summary>
        /// Sets the project status to Completed and updates.
        /// </summary>
        public void Close()
        {
            // The status is assigned, and PropertyChanged raised, before Update runs. If Update
            // then throws, for example because the ID is -1, the in-memory status stays changed.
            Status = SharedLookups.StatusLookup.GetByID(2);
            this.Update();
        }

        public List<int> RetrieveUIDs()
        {
            // Passes this whole project to the data layer and returns the integer list it gives
            // back.
            return DAL.OMDAL.Project.RetrieveUIDs(this);
        }
        #region Nested Type: ProjectDALTest
        [LocalizableAttribute(false)]
        static class ProjectDALTest
        {
            /// <summary>
            /// Runs in sequence: create a project from the first entry of each lookup, call each
            /// Retrieve overload with the created project's ID, status and priority, then update
            /// and delete that project. First() throws if any lookup is empty.
            /// </summary>
            public static void Test(DataCollect dataCollect, IProjectDAL dal, FrameworkSegment fwseg, Segment segment)
            {

                var defaultEnteredDate = new DateTime(DateTime.Now.Ticks);
                var defaultContractor = Lookups.ContractorLookup.First();
                var defaultCompletionDate = new DateTime(DateTime.Now.Ticks);
                var defaultEstimatedCompletionDate = new DateTime(DateTime.Now.Ticks);

                var defaultMaterial = Lookups.MaterialLookup.First();
                var defaultMaterialLengthUnit = SegmentLengthUnit.Feet;
                var defaultVariableUnit = ProjectVolumeUnit.Gallons;

                var defaultPriority = SharedLookups.PriorityLookup.First();
                var defaultStatus = SharedLookups.StatusLookup.First();
                var defaultProjectNumber = Lookups.ProjectNumberLookup.First();

                // The amounts are fixed: actual cost 1000, actual material 2000, estimated cost
                // 900, estimated material 1500, and volume amounts 1500 and 2000. Feet is used as
                // the length unit here instead of the Miles default.
                var p = dal.Create(1000, 2000, defaultEnteredDate, defaultContractor, defaultCompletionDate, defaultEstimatedCompletionDate, 900, 1500, defaultMaterial, defaultMaterialLengthUnit, defaultPriority, defaultProjectNumber, "Test Project", "Must Test DALs", defaultStatus, 1500, 2000, defaultVariableUnit);

                // retrieve
                dal.Retrieve();
                // The retrieve results are not checked. The test succeeds if every call returns
                // without throwing.
                dal.Retrieve(p.ID);

                dal.Retrieve(fwseg);
                dal.Retrieve(segment);
                
                dal.Retrieve(p.Status);
                dal.Retrieve(p.Priority);

                // update
                dal.Update(p);
                // delete
                dal.Delete(p);
            }
        }
        #endregion
    }
}
