/*
 * Provides a modal dialog for browsing and editing the entries of lookup tables, grouped by lookup
 * managers held in a static dictionary keyed by module name. Choosing a module fills the left grid
 * with one row per editable lookup. These come from reflecting over the manager's properties or,
 * for an EntityMirrorLookupManager, from walking its Lookups list, and each row keeps a hidden key
 * into _SelectedLayerLookupList. Selecting a lookup row rebuilds the right grid's columns from the
 * properties of the lookup's value type and binds its entries with non-zero IDs, sorted by
 * description. Add, Edit and Delete go through EnhancedLookupValueEditForm or the lookup's Delete
 * and then refill the right grid; built-in and in-use entries are refused. The static EditLookup,
 * EditLookupAsync and ShowDialogSingleModule entry points show the dialog narrowed to one lookup,
 * and button states come from module permissions and per-lookup attributes.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.WinForms.Controls;
using VELVATEC.Roadsoft.Shared.Lookups;

#endregion

namespace VELVATEC.Roadsoft.Shared.Forms
{
    /// <summary>
    /// Every instance shares the static manager dictionary, while the selected manager, lookup map
    /// and permission belong to each instance and are replaced whenever the module or lookup
    /// selection changes.
    /// </summary>
    public class EnhancedLookupTableEditForm : RSLDCBaseForm
    {
        //hold the lookup managers i.e structures,workzones containing a list of their lookups
        private static Dictionary<String, ILookupManager> _LookupManagerDictionary;

        private static List<ILookupManager> _LookupManagers;
        /// <summary>
        /// Set only by the single-lookup constructors; BuildLookupTable then keeps only the lookup
        /// matching _DefaultSelectedLookup, so the left grid shows a single row.
        /// </summary>
        private readonly bool _DisplaySelectedOnly;
        /// <summary>
        /// The lookup the dialog was opened for; its Table value picks the row the constructors
        /// make current, and in the custom-editing path it is the only source of values.
        /// </summary>
        private readonly IEnhancedLookup<EnhancedLookupValue> _DefaultSelectedLookup;
        /// <summary>
        /// Module name used as the key into the manager dictionary; when it is null the module
        /// combo box stays visible so the user can switch modules.
        /// </summary>
        private string _Module;
        /// <summary>
        /// Effective permission for the current module; only ReadWrite enables Add, Edit and Delete
        /// and allows editing by double-click.
        /// </summary>
        private ModulePermissions _Permission;
        /// <summary>
        /// Per-module permissions from the public constructors; when present, SetPermissions
        /// overwrites _Permission with the entry for the selected manager's ModuleType, and a
        /// missing entry makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private Dictionary<RoadsoftModuleType, ModulePermissions> _Permissions;

        //holds the selected lookuplist
        private Dictionary<string, IEnhancedLookup<EnhancedLookupValue>> _SelectedLayerLookupList;

        //holds the selected lookup manager
        private ILookupManager _SelectedLayerLookupManager;

        /// <summary>
        /// Text shown in the description label; it is only replaced when the value type carries a
        /// DescriptionAttribute, so a lookup without one keeps the text set for the previous
        /// lookup.
        /// </summary>
        private string _SelectedLookupTableDescription;
        /// <summary>
        /// True only when opened through the module-less EditLookup overload; PopulateValuesTable
        /// then hands off to PopulateValuesTableBasic, which reads values straight from
        /// _DefaultSelectedLookup.
        /// </summary>
        private bool _CustomEditingForNonEMModule;

        private IContainer components;
        private TableLayoutPanel _TableLayoutPanel;
        private Button _DeleteButton;
        private ComboBox _SelectLayerComboBox;
        private Button _EditButton;
        private Button _AddButton;
        private DataGridView _LookupGridView;
        private DataGridView _DefinitionEditGridView;
        private Label _LookupDescriptionLabel;

        /// <summary>
        /// Opens the full dialog preselected on one module. PopulateForm runs before SetPermissions
        /// because SetPermissions needs _SelectedLayerLookupManager, which only
        /// PopulateLookupsTable assigns.
        /// </summary>
        public EnhancedLookupTableEditForm(string module, Dictionary<RoadsoftModuleType, ModulePermissions> permissions) : this()
        {
            _Permissions = permissions;
            _Module = module;
            PopulateForm();

            ILookupManager lookupManager;
            _LookupManagerDictionary.TryGetValue(module, out lookupManager);

            _SelectLayerComboBox.SelectedItem = lookupManager;

            SetPermissions();
        }

        /// <summary>
        /// Used by EditLookup, EditLookupAsync and ShowDialogSingleModule to show one lookup of a
        /// module. After the grid is filled, the row whose hidden Table Name cell (index 1) equals
        /// the lookup's Table becomes current; First throws InvalidOperationException when no row
        /// matches.
        /// </summary>
        private EnhancedLookupTableEditForm(string module, IEnhancedLookup<EnhancedLookupValue> selectedLookup,
            ModulePermissions permission) : this()
        {
            _Permission = permission;
            _DisplaySelectedOnly = true;

            _Module = module;
            _DefaultSelectedLookup = selectedLookup;

            PopulateForm();
            var defaultChoiceCell =
                _LookupGridView.Rows.Cast<DataGridViewRow>().First(row => (string) row.Cells[1].Value == selectedLookup.Table)
                    .Cells[0];
            // Setting CurrentCell also selects that row, and the SelectionChanged it raises loads
            // the lookup's values into the right grid.
            _LookupGridView.CurrentCell = defaultChoiceCell;

            SetPermissions();
        }

        private Dictionary<string, EnhancedLookupValue> _SelectedValues;

        /// <summary>
        /// Same as the single-lookup constructor, but also keeps the caller's map of field names to
        /// currently chosen values, which DeleteEnhancedLookup consults to refuse deleting a value
        /// still set for one of those fields.
        /// </summary>
        private EnhancedLookupTableEditForm(string module, IEnhancedLookup<EnhancedLookupValue> selectedLookup,
            ModulePermissions permission, Dictionary<string, EnhancedLookupValue> selectedValues) : this()
        {
            _Permission = permission;
            _DisplaySelectedOnly = true;

            _Module = module;
            _SelectedValues = selectedValues;
            _DefaultSelectedLookup = selectedLookup;

            PopulateForm();
            var defaultChoiceCell =
                _LookupGridView.Rows.Cast<DataGridViewRow>().First(row => (string) row.Cells[1].Value == selectedLookup.Table)
                    .Cells[0];
            _LookupGridView.CurrentCell = defaultChoiceCell;

            SetPermissions();
        }

        /// <summary>
        /// Shows a lookup that has no module or manager: the combo box is hidden, and the one-row
        /// lookups table and the values grid are built straight from the given lookup.
        /// _SelectedLayerLookupManager stays null here, so SetPermissions returns at once and the
        /// button states set by PopulateValuesTableBasic remain.
        /// </summary>
        private EnhancedLookupTableEditForm(IEnhancedLookup<EnhancedLookupValue> selectedLookup,
            ModulePermissions permission) : this()
        {
            _Permission = permission;
            _DisplaySelectedOnly = true;
            _CustomEditingForNonEMModule = true;

            _DefaultSelectedLookup = selectedLookup;
            _SelectLayerComboBox.Visible = false;
            PopulateLookupsTable();
            PopulateValuesTable();
            var defaultChoiceCell =
                _LookupGridView.Rows.Cast<DataGridViewRow>().First(row => (string) row.Cells[1].Value == selectedLookup.Table)
                    .Cells[0];
            _LookupGridView.CurrentCell = defaultChoiceCell;

            SetPermissions();
        }

        /// <summary>
        /// Opens the full dialog with no module preset, so the combo box is shown and its initial
        /// selection is the first module name in the list bound to it.
        /// </summary>
        public EnhancedLookupTableEditForm(Dictionary<RoadsoftModuleType, ModulePermissions> permissions) : this()
        {
            _Permissions = permissions;

            PopulateForm();

            SetPermissions();
        }

        /// <summary>
        /// Shared setup run by every constructor through this(). Controls are created first because
        /// the button images and grid defaults are applied to them. _SelectedValues starts empty so
        /// the in-use check in DeleteEnhancedLookup has a map to search when no values are passed
        /// in.
        /// </summary>
        private EnhancedLookupTableEditForm()
        {
            InitializeComponent();


            _AddButton.Image = Properties.Resources.add;
            _EditButton.Image = Properties.Resources.edit;
            _DeleteButton.Image = Properties.Resources.delete;


            _SelectedValues = new Dictionary<string, EnhancedLookupValue>();
            Utilities.SetDataGridViewDefaults(_LookupGridView);
            _LookupGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            Utilities.SetDataGridViewDefaults(_DefinitionEditGridView);
        }

        /// <summary>
        /// The setter replaces the shared map for every instance; open dialogs read the new map on
        /// their next module change.
        /// </summary>
        public static Dictionary<string, ILookupManager> LookupManagerDictionary
        {
            get { return _LookupManagerDictionary; }
            set { _LookupManagerDictionary = value; }
        }


        #region Public Methods

        /// <summary>
        /// Opens the value editor for the selected entry of the right grid. The lookup it belongs
        /// to is found through the hidden key in cell 2 of the selected left-grid row, and after
        /// the editor closes the values grid is rebuilt so changes show. Throws
        /// ArgumentNullException when the bound row is not an EnhancedLookupValue, and
        /// SelectedRows[0] throws when nothing is selected; both callers catch and display these.
        /// </summary>
        private void Edit()
        {
            var enhancedValue = _DefinitionEditGridView.SelectedRows[0].DataBoundItem as EnhancedLookupValue;
            if (enhancedValue == null)
            {
                throw new ArgumentNullException();
            }

            //If is BuiltIn then can't edit else open edit dialog
            if (!enhancedValue.UserDefined)
            {
                MessageBox.Show(enhancedValue.Name + " is a built-in entry. Built-in entries cannot be edited.",
                    "Cannot Edit",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                IEnhancedLookup<EnhancedLookupValue> selectedContainer;
                var selectedContainerLayerName = (string) _LookupGridView.SelectedRows[0].Cells[2].Value;
                _SelectedLayerLookupList.TryGetValue(selectedContainerLayerName, out selectedContainer);
                EnhancedLookupValueEditForm.ShowDialog<EnhancedLookupValue>(enhancedValue, selectedContainer, _SelectedLayerLookupManager, "");

                PopulateValuesTable();
            }
        }

        /// <summary>
        /// ShowDialog runs synchronously on the calling thread, so the returned task is already
        /// complete and carries the dialog's result; Abort is only the value held before the dialog
        /// is shown.
        /// </summary>
        public static async Task<DialogResult> EditLookupAsync(string module, IEnhancedLookup<EnhancedLookupValue> selectedContainer,
                            ModulePermissions permissions)
        {
            selectedContainer.ToArray();
            var dialogResult = DialogResult.Abort;
            using (var form = new EnhancedLookupTableEditForm(module, selectedContainer, permissions))
            {
                dialogResult = form.ShowDialog();
            }
            return dialogResult;
        }

        /// <summary>
        /// Modal editor for one lookup of a module; returns after the dialog closes and the form
        /// has been disposed by the using block.
        /// </summary>
        public static void EditLookup(string module, IEnhancedLookup<EnhancedLookupValue> selectedContainer,
            ModulePermissions permissions)
        {

            selectedContainer.ToArray();
            using (var form = new EnhancedLookupTableEditForm(module, selectedContainer, permissions))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Variant that also passes the field-to-value map used to block deleting a value that is
        /// currently chosen for one of those fields.
        /// </summary>
        public static void EditLookup(string module, IEnhancedLookup<EnhancedLookupValue> selectedContainer,
            ModulePermissions permissions,
            Dictionary<string, EnhancedLookupValue> selectedValues)
        {
            selectedContainer.ToArray();
            using (var form = new EnhancedLookupTableEditForm(module, selectedContainer, permissions,
                selectedValues))
            {
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Variant for a lookup not tied to a module or lookup manager; values are read from the
        /// lookup itself, and Edit and Delete are not limited by an EditableAttribute.
        /// </summary>
        public static void EditLookup(IEnhancedLookup<EnhancedLookupValue> selectedContainer,
            ModulePermissions permissions)
        {
            
            selectedContainer.ToArray();
            using (var form = new EnhancedLookupTableEditForm(selectedContainer, permissions))
            {
                form.ShowDialog();
            }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Reports whether a type is a built-in numeric type or a Nullable of one. For example,
        /// int? has TypeCode.Object and is a generic Nullable&lt;&gt; whose underlying type int
        /// maps to Int32, so the recursive call returns true. Char, Boolean and String fall to the
        /// default case and return false, as does null.
        /// </summary>
        public static bool IsNumericType(Type type)
        {
            if (type == null)
            {
                return false;
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.Decimal:
                case TypeCode.Double:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.SByte:
                case TypeCode.Single:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return true;
                case TypeCode.Object:
                    return type.IsGenericType
                           && type.GetGenericTypeDefinition() == typeof(Nullable<>)
                           && IsNumericType(Nullable.GetUnderlyingType(type));
                default:
                    return false;
            }
        }

        //Displays the dialog box with a slightly simpler interface where the items cannot be deleted.
        public static void ShowDialogSingleModule(string module, IEnhancedLookup<EnhancedLookupValue> selectedContainer,
            ModulePermissions permissions)
        {
            // Builds the same single-lookup dialog as EditLookup; the form is disposed when the
            // using block ends.
            EnhancedLookupTableEditForm dlg;
            selectedContainer.ToArray();
            using (dlg = new EnhancedLookupTableEditForm(module, selectedContainer, permissions))
            {
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Produces display text for a column whose DataPropertyName is a dotted path such as
        /// Status.Description. It first resolves the whole path, and a property found there is
        /// shown through its boolean display string when it has one, otherwise through its value's
        /// ToString. If the path does not resolve, it retries with only the part before the first
        /// dot and uses that property's boolean display string. Anything else yields an empty
        /// string.
        /// </summary>
        private static string BindProperty(Object dataBoundItem, string dataPropertyName)
        {
            object propSource;
            var prop = dataBoundItem.GetNestedRuntimeProperty(dataPropertyName, out propSource);
            if (prop != null)
            {
                if (prop.HasCustomBooleanDisplayString() != false)
                    return prop.GetBooleanDisplayString(((bool)prop.GetValue(propSource)));
                return prop.GetValue(propSource).ToString();

            }
            prop = dataBoundItem.GetNestedRuntimeProperty(dataPropertyName.Split('.')[0], out propSource);
            if (prop != null)
            {
                if (prop.HasCustomBooleanDisplayString() != false)
                    return
                        prop.GetBooleanDisplayString(((bool)prop.GetValue(propSource)));
            }

            return "";
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills the combo box with every key of the shared dictionary and selects _Module when it
        /// is one of them. The HushHelper scope marks the combo while DataSource and SelectedItem
        /// change, and the SelectedIndexChanged handler checks HushHelper.IsKeyHushed to skip
        /// rebuilding the lookups table during those assignments.
        /// </summary>
        private void PopulatedModuleDropDown()
        {
            var modulesAvailable = new List<String>();

            foreach (var kvp in _LookupManagerDictionary)
            {
                modulesAvailable.Add(kvp.Key);
            }

            using (new HushHelper(_SelectLayerComboBox))
            {
                _SelectLayerComboBox.DataSource = modulesAvailable;
                if (!string.IsNullOrEmpty(_Module) && modulesAvailable.Contains(_Module))
                {
                    _SelectLayerComboBox.SelectedItem = _Module;
                }
            }
            // The combo is shown only when no module was given, so a module-specific dialog cannot
            // switch modules.
            _SelectLayerComboBox.Visible = _Module == null;
        }

        /// <summary>
        /// Order matters: the combo must hold a selection before GetLookupManager reads it, and the
        /// lookups grid must have a selected row before PopulateValuesTable can find the lookup to
        /// show.
        /// </summary>
        private void PopulateForm()
        {
            PopulatedModuleDropDown();

            var lookupManager = GetLookupManager();
            PopulateLookupsTable(lookupManager);
            PopulateValuesTable();
        }

        /// <summary>
        /// Maps the combo's selected module name to its manager; TryGetValue leaves lookupManager
        /// null for a name not in the dictionary.
        /// </summary>
        private ILookupManager GetLookupManager()
        {
            var selectedLayer = (string) _SelectLayerComboBox.SelectedItem;
            ILookupManager lookupManager;
            _LookupManagerDictionary.TryGetValue(selectedLayer, out lookupManager);

            //If this space is already populated then it doesn't need to be recalculated again.
            if (_SelectedLayerLookupManager != null &&
                lookupManager.ModuleType == _SelectedLayerLookupManager.ModuleType)
            {
                return null;
            }

            return lookupManager;
        }

        /// <summary>
        /// Stores the manager, builds the left grid's table and replaces the key-to-lookup map used
        /// by every Add, Edit, Delete and value refresh. The Table Name and LookupName columns stay
        /// in the data but are hidden, so only the display column shows. An empty result throws,
        /// naming the manager type and, when the dialog was opened for one lookup, that lookup's
        /// type. Selecting row 0 at the end gives PopulateValuesTable a row to read.
        /// </summary>
        private void PopulateLookupsTable(ILookupManager lookupManager)
        {
            _SelectedLayerLookupManager = lookupManager;

            Dictionary<string, IEnhancedLookup<EnhancedLookupValue>> selectedLayerLookupList;
            var dtab = BuildLookupTable(lookupManager, _DisplaySelectedOnly, _DefaultSelectedLookup,
                out selectedLayerLookupList);
            _SelectedLayerLookupList = selectedLayerLookupList;

            _LookupGridView.DataSource = dtab;
            var tableNameColumn = _LookupGridView.Columns["Table Name"];
            var lookupNameColumn = _LookupGridView.Columns["LookupName"];
            if (tableNameColumn == null)
            {
                throw new NullReferenceException();
            }
            tableNameColumn.Visible = false;
            if (lookupNameColumn != null)
            {
                lookupNameColumn.Visible = false;
            }
            if (dtab.Rows.Count == 0)
            {
                if (_DefaultSelectedLookup != null)
                {
                    throw new Exception(string.Format("Lookup {0} not found in lookup manager {1}.",
                        _DefaultSelectedLookup.GetType(),
                        _SelectedLayerLookupManager.GetType().FullName));
                }
                throw new Exception("Lookups not found in lookup manager " + _SelectedLayerLookupManager.GetType().FullName +
                                    ".");
            }

            _LookupGridView.Rows[0].Selected = true;
        }

        /// <summary>
        /// Single-lookup version used only by the module-less constructor: the table is built from
        /// _DefaultSelectedLookup alone and _SelectedLayerLookupManager is not assigned.
        /// </summary>
        private void PopulateLookupsTable()
        {
            Dictionary<string, IEnhancedLookup<EnhancedLookupValue>> selectedLayerLookupList;
            var dtab = BuildLookupTable(_DefaultSelectedLookup,
                out selectedLayerLookupList);
            _SelectedLayerLookupList = selectedLayerLookupList;

            _LookupGridView.DataSource = dtab;
            var tableNameColumn = _LookupGridView.Columns["Table Name"];
            var lookupNameColumn = _LookupGridView.Columns["LookupName"];
            if (tableNameColumn == null)
            {
                throw new NullReferenceException();
            }
            tableNameColumn.Visible = false;
            if (lookupNameColumn != null)
            {
                lookupNameColumn.Visible = false;
            }
            if (dtab.Rows.Count == 0)
            {
                if (_DefaultSelectedLookup != null)
                {
                    throw new Exception(string.Format("Lookup {0} not found in lookup manager {1}.",
                        _DefaultSelectedLookup.GetType(),
                        _SelectedLayerLookupManager.GetType().FullName));
                }
                throw new Exception("Lookups not found in lookup manager " + _SelectedLayerLookupManager.GetType().FullName +
                                    ".");
            }

            _LookupGridView.Rows[0].Selected = true;
        }

        /// <summary>
        /// Builds the left-grid table with three string columns: display name, table name, and the
        /// key into selectedLayerLookupList. For an ordinary manager, the lookups are its
        /// properties that pass DisplayToUser, implement IEnhancedLookup and report IsEditable,
        /// sorted by their Order value. For an EntityMirrorLookupManager, they are the editable
        /// entries of its Lookups list in list order. With displaySelectedOnly set, only the lookup
        /// matching defaultSelectedLookup is kept.
        /// </summary>
        private static DataTable BuildLookupTable(ILookupManager lookupManager, bool displaySelectedOnly,
            IEnhancedLookup<EnhancedLookupValue> defaultSelectedLookup,
            out Dictionary<string, IEnhancedLookup<EnhancedLookupValue>> selectedLayerLookupList)
        {
            var retVal = new DataTable();
            retVal.Columns.Add(new DataColumn("Lookup Table", typeof (string)));
            retVal.Columns.Add(new DataColumn("Table Name", typeof (string)));
            retVal.Columns.Add(new DataColumn("LookupName", typeof (string)));

            selectedLayerLookupList = new Dictionary<string, IEnhancedLookup<EnhancedLookupValue>>();


            //traditional editable enumerables
            if (!(lookupManager is EntityMirrorLookupManager))
            {
                // GetProperties returns the public instance and static properties of the manager's
                // runtime type; the filters below keep only displayable, editable lookup
                // containers.
                var propertyInfos = new List<PropertyInfo>(lookupManager.GetType().GetProperties());
                var orderedPropsInfo = new List<OrderedPropertyInfo>();

                foreach (var prop in propertyInfos)
                {
                    if (prop.DisplayToUser())
                    {
                        var interfaces = prop.PropertyType.GetInterfaces();
                        if (prop.PropertyType.GetInterfaces().Contains(typeof (IEnhancedLookup)))
                        {
                            var container = (IEnhancedLookup) prop.GetValue(lookupManager);
                            if (container.IsEditable)
                            {
                                // Compares the property's declared type with the given lookup's
                                // runtime type, so a property declared as a base or interface type
                                // does not match.
                                if (!displaySelectedOnly || defaultSelectedLookup.GetType() == prop.PropertyType)
                                {
                                    var order = prop.Order();
                                    orderedPropsInfo.Add(new OrderedPropertyInfo(prop, order));
                                }
                            }
                        }
                    }
                }

                // OrderBy is a stable sort, so properties with equal Order values keep the order
                // in which reflection returned them.
                foreach (var op in orderedPropsInfo.OrderBy(op => op.Order))
                {
                    var propertyInfo = op.Prop;

                    // Display name precedence, lowest to highest: the spaced property name, then a
                    // DisplayNameAttribute, then a non-empty LookupName on the lookup itself. For
                    // a property named RoadSurfaceTypeLookup, the text from Lookup onward is
                    // removed, leaving RoadSurfaceType, and the regex inserts a space before each
                    // inner capital, giving Road Surface Type.
                    var newRow = retVal.NewRow();
                    //CamelCaseToSpaced

                    newRow[0] = propertyInfo.Name.Contains("Lookup")
                        ? Regex.Replace(propertyInfo.Name.Remove(propertyInfo.Name.IndexOf("Lookup",
                            StringComparison.Ordinal)),
                            @"(\B[A-Z]+?(?=[A-Z][^A-Z])|\B[A-Z]+?(?=[^A-Z]))", " $1")
                        : Regex.Replace(propertyInfo.Name, @"(\B[A-Z]+?(?=[A-Z][^A-Z])|\B[A-Z]+?(?=[^A-Z]))", " $1");
                    //Check for override
                    var displayNameAttributes =
                        propertyInfo.GetCustomAttributes(typeof (DisplayNameAttribute), false) as
                            DisplayNameAttribute[];


                    if (displayNameAttributes != null && displayNameAttributes.Length != 0)
                    {
                        newRow[0] = displayNameAttributes[0].DisplayName;
                    }

                    var gotContainer = (IEnhancedLookup<EnhancedLookupValue>) propertyInfo.GetValue(lookupManager, null);

                    if (gotContainer.LookupName != string.Empty)
                    {
                        newRow[0] = gotContainer.LookupName;
                    }
                    // Column 1 holds the table name the constructors match against, and column 2
                    // holds the property name that keys selectedLayerLookupList, so every handler
                    // can get from a grid row back to its lookup.
                    newRow[1] = gotContainer.Table;
                    newRow[2] = propertyInfo.Name;
                    retVal.Rows.Add(newRow);
                    selectedLayerLookupList.Add(propertyInfo.Name,
                        (IEnhancedLookup<EnhancedLookupValue>) propertyInfo.GetValue(lookupManager, null));
                }
            } //Dynamically loaded Enumerables (Traffic Incidents Lookup List).
            else
            {
                // Entity-mirror lookups come from a runtime list rather than from properties, so
                // LookupName serves as both the display text and the key.
                var entityMirrorManager = (EntityMirrorLookupManager) lookupManager;
                foreach (var container in entityMirrorManager.Lookups)
                {
                    if (container.IsEditable)
                    {
                        // Here the match uses Equals on the lookup instance instead of comparing
                        // types.
                        if (!displaySelectedOnly || defaultSelectedLookup.Equals(container))
                        {
                            var newRow = retVal.NewRow();
                            var genericParameterType =
                                container.GetType().GetInterfaces().Where(top => top.IsGenericType)
                                    .Select(gi => gi.GenericTypeArguments[0])
                                    .FirstOrDefault();
                            // Throws for a lookup type that implements no generic interface.
                            if (genericParameterType == null) throw new Exception("No generic interface parameters were found on the Lookup");
                            // A later lookup whose LookupName is already present is skipped, so
                            // the first one in the list wins and Add cannot throw on a duplicate
                            // key.
                            if (!(selectedLayerLookupList.ContainsKey(container.LookupName)))
                            {
                            newRow[0] = container.LookupName;
                            newRow[1] = container.Table;
                            newRow[2] = container.LookupName;
                            retVal.Rows.Add(newRow);
                            selectedLayerLookupList.Add(container.LookupName, (IEnhancedLookup<EnhancedLookupValue>) container);
                            }
                            
                        }
                    }
                }
            }
            return retVal;
            
        }

        /// <summary>
        /// Builds a one-row table for a lookup with no manager, using its LookupName as display
        /// text and key and its Table as the table name. The dictionary is still empty when
        /// checked, so the row is always added.
        /// </summary>
        private static DataTable BuildLookupTable(IEnhancedLookup<EnhancedLookupValue> defaultSelectedLookup,
            out Dictionary<string, IEnhancedLookup<EnhancedLookupValue>> selectedLayerLookupList)
        {
            var retVal = new DataTable();
            retVal.Columns.Add(new DataColumn("Lookup Table", typeof(string)));
            retVal.Columns.Add(new DataColumn("Table Name", typeof(string)));
            retVal.Columns.Add(new DataColumn("LookupName", typeof(string)));

            selectedLayerLookupList = new Dictionary<string, IEnhancedLookup<EnhancedLookupValue>>();


            var newRow = retVal.NewRow();
            var genericParameterType =
                defaultSelectedLookup.GetType().GetInterfaces().Where(top => top.IsGenericType)
                    .Select(gi => gi.GenericTypeArguments[0])
                    .FirstOrDefault();
            if (genericParameterType == null) throw new Exception("No generic interface parameters were found on the Lookup");
            if (!(selectedLayerLookupList.ContainsKey(defaultSelectedLookup.LookupName)))
            {
                newRow[0] = defaultSelectedLookup.LookupName;
                newRow[1] = defaultSelectedLookup.Table;
                newRow[2] = defaultSelectedLookup.LookupName;
                retVal.Rows.Add(newRow);
                selectedLayerLookupList.Add(defaultSelectedLookup.LookupName, defaultSelectedLookup);
            }
            return retVal;
        }

        /// <summary>
        /// Rebuilds the right grid for the lookup selected on the left. It refreshes the lookup,
        /// sets the button states, builds one column for each displayable instance property of the
        /// value type in Order sequence, and binds the entries. It returns without changes when no
        /// left row is selected.
        /// </summary>
        private void PopulateValuesTable()
        {
            //Populates the values table based off what is selected in the lookup list.

            //If using this dialog for a non-EM module lookup then we need to do things differently.
            if (_CustomEditingForNonEMModule)
            {
                PopulateValuesTableBasic();
                return;
            }

            if (_LookupGridView.SelectedRows.Count <= 0)
            {
                return;
            }

            _DefinitionEditGridView.Columns.Clear();
            _DefinitionEditGridView.AutoGenerateColumns = false;

            // Cell 2 holds the key written by BuildLookupTable: the property name, or the
            // LookupName for entity-mirror and single lookups.
            var selectedContainerLayerName = (string) _LookupGridView.SelectedRows[0].Cells[2].Value;

            IEnhancedLookup<EnhancedLookupValue> selectedContainer;
            _SelectedLayerLookupList.TryGetValue(selectedContainerLayerName, out selectedContainer);

            selectedContainer.Refresh(); // For EntityMirror Lookups we need to make sure the data is up-to-date.

            // An EditableAttribute on the manager's property for this lookup can switch all three
            // buttons off. Without the attribute, or when no property has the key's name, the
            // permission alone decides.
            var editableContainer = _SelectedLayerLookupManager.GetType().GetProperty(selectedContainerLayerName);

            if (editableContainer != null)
            {
                var editable =
                    editableContainer.GetCustomAttributes(typeof (EditableAttribute), true) as EditableAttribute[];
                if (editable != null && editable.Count() != 0)
                {
                    _EditButton.Enabled = editable[0].AllowEdit && _Permission == ModulePermissions.ReadWrite;
                    _AddButton.Enabled = editable[0].AllowEdit && _Permission == ModulePermissions.ReadWrite;
                    _DeleteButton.Enabled = editable[0].AllowEdit && _Permission == ModulePermissions.ReadWrite;
                }
                else
                {
                    _EditButton.Enabled = _Permission == ModulePermissions.ReadWrite;
                    _AddButton.Enabled = _Permission == ModulePermissions.ReadWrite;
                    _DeleteButton.Enabled = _Permission == ModulePermissions.ReadWrite;
                }
            }
            else
            {
                _EditButton.Enabled = _Permission == ModulePermissions.ReadWrite;
                _AddButton.Enabled = _Permission == ModulePermissions.ReadWrite;
                _DeleteButton.Enabled = _Permission == ModulePermissions.ReadWrite;
            }



            if (selectedContainer == null)
            {
                throw new NullReferenceException();
            }

            // Entries with ID 0 are left out of the grid and the rest are sorted by Description,
            // and the button checks below count only these rows. The column type comes from the
            // first entry of the unfiltered list, which may be an entry with ID 0.
            var rows =
                selectedContainer.ToArray().Where(lv => lv.ID != 0).OrderBy(lv => lv.Description).ToArray();
            var dataSource = rows;
            var type = selectedContainer.ToArray().First().GetType();
            //Make sure the Delete and Edit buttons are disabled when the selected layer has no rows.  Otherwise an exception
            //is thrown when trying to access the non-existing row.
            if (_Permission == ModulePermissions.ReadWrite)
            {
                // With ReadWrite, Edit and Delete are also disabled when no rows exist; the
                // AllowEdit result above still applies.
                _DeleteButton.Enabled = _DeleteButton.Enabled && dataSource.Any();
                _EditButton.Enabled = _EditButton.Enabled && dataSource.Any();
            }

            // With exactly one visible entry, Delete is disabled whatever the permission, so the
            // last visible entry of a lookup cannot be deleted here.
            if (dataSource.Length == 1)
            {
                _DeleteButton.Enabled = false;
            }

            // Check the description attribute on the selectedContainer's ValueType; try the base class if the type is a derived class.
            var descriptionAttributes = type.GetCustomAttributes(typeof (DescriptionAttribute), false) as DescriptionAttribute[];

            if (descriptionAttributes != null && descriptionAttributes.Count() != 0)
            {
                _SelectedLookupTableDescription = descriptionAttributes.First().Description;
            }
            else
            {
                descriptionAttributes = type.GetCustomAttributes(typeof (DescriptionAttribute), true) as
                                        DescriptionAttribute[];
                if (descriptionAttributes != null && descriptionAttributes.Count() != 0)
                {
                    _SelectedLookupTableDescription = descriptionAttributes.First().Description;
                }
            }
            _LookupDescriptionLabel.Text = _SelectedLookupTableDescription;

            // Columns follow the value type's instance properties that pass DisplayToUser, sorted
            // by Order; static properties are skipped.
            var info = type.GetProperties();
            //Check for EnhancedLookupValues since they're Value objects.
            // ReSharper disable once UnusedVariable
            var dataValues = new DataTable();
            var orderedPropsInfo = new List<OrderedPropertyInfo>();

            foreach (var prop in info)
            {
                if (prop.DisplayToUser() && !(prop.GetMethod.IsStatic))
                {
                    
                    var order = prop.Order();
                    orderedPropsInfo.Add(new OrderedPropertyInfo(prop, order));
                }
            }

            foreach (var op in orderedPropsInfo.OrderBy(op => op.Order))
            {
                var propertyInfo = op.Prop;

                var headertext = propertyInfo.DisplayName();

                // A property with boolean display strings, or one whose type is an
                // EnhancedLookupValue, binds to the dotted path Name.Description, which
                // CellFormatting resolves through BindProperty because DataGridView binding does
                // not follow dotted paths. Numeric properties get a typed column with a text cell
                // template, and all other properties get a typed text column.
                if (propertyInfo.HasCustomBooleanDisplayString())
                {
                    _DefinitionEditGridView.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        DisplayIndex = _DefinitionEditGridView.Columns.Count,
                        DataPropertyName = propertyInfo.Name + ".Description",
                        Name = headertext,
                        Tag = typeof (BooleanDisplayStrings)
                    });
                }
                else if (typeof (EnhancedLookupValue).IsAssignableFrom(propertyInfo.PropertyType))
                {
                    _DefinitionEditGridView.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        DisplayIndex = _DefinitionEditGridView.Columns.Count,
                        DataPropertyName = propertyInfo.Name + ".Description",
                        Name = headertext
                    });
                }
                else if (IsNumericType(propertyInfo.PropertyType))
                {
                    _DefinitionEditGridView.Columns.Add(new DataGridViewColumn
                    {
                        DisplayIndex = _DefinitionEditGridView.Columns.Count,
                        ValueType = propertyInfo.PropertyType,
                        DataPropertyName = propertyInfo.Name,
                        CellTemplate = new DataGridViewTextBoxCell(),
                        Name = headertext
                    });
                }
                else
                {
                    _DefinitionEditGridView.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        DisplayIndex = _DefinitionEditGridView.Columns.Count,
                        ValueType = propertyInfo.PropertyType,
                        DataPropertyName = propertyInfo.Name,
                        Name = headertext
                    });
                }
            }

            // Binding after the columns exist, with AutoGenerateColumns off, keeps the grid to the
            // columns built above.
            _DefinitionEditGridView.DataSource = dataSource;
        }

        /// <summary>
        /// Same column and binding logic as PopulateValuesTable, but values are read from
        /// _DefaultSelectedLookup with no refresh and no manager lookup. The buttons follow the
        /// permission alone; with ReadWrite, Edit and Delete are then set from whether any entries
        /// remain, and there is no single-entry rule for Delete.
        /// </summary>
        private void PopulateValuesTableBasic()
        {
            //This version of populate values talbe is specifically for when we want to edit a lookup in a data dialog, like the ones in RIDataForms.
            if (_LookupGridView.SelectedRows.Count <= 0)
            {
                return;
            }

            _DefinitionEditGridView.Columns.Clear();
            _DefinitionEditGridView.AutoGenerateColumns = false;

            _EditButton.Enabled = _Permission == ModulePermissions.ReadWrite;
            _AddButton.Enabled = _Permission == ModulePermissions.ReadWrite;
            _DeleteButton.Enabled = _Permission == ModulePermissions.ReadWrite;

            if (_DefaultSelectedLookup == null)
            {
                throw new NullReferenceException();
            }

            var rows =
                _DefaultSelectedLookup.ToArray().Where(lv => lv.ID != 0).OrderBy(lv => lv.Description).ToArray();
            var dataSource = rows;
            var type = _DefaultSelectedLookup.ToArray().First().GetType();
            //Make sure the Delete and Edit buttons are disabled when the selected layer has no rows.  Otherwise an exception
            //is thrown when trying to access the non-existing row.
            if (_Permission == ModulePermissions.ReadWrite)
            {
                _DeleteButton.Enabled = dataSource.Any();
                _EditButton.Enabled = dataSource.Any();
            }

            // Check the description attribute on the selectedContainer's ValueType; try the base class if the type is a derived class.
            var descriptionAttributes = type.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];

            if (descriptionAttributes != null && descriptionAttributes.Count() != 0)
            {
                _SelectedLookupTableDescription = descriptionAttributes.First().Description;
            }
            else
            {
                descriptionAttributes = type.GetCustomAttributes(typeof(DescriptionAttribute), true) as
                                        DescriptionAttribute[];
                if (descriptionAttributes != null && descriptionAttributes.Count() != 0)
                {
                    _SelectedLookupTableDescription = descriptionAttributes.First().Description;
                }
            }
            _LookupDescriptionLabel.Text = _SelectedLookupTableDescription;

            var info = type.GetProperties();
            //Check for EnhancedLookupValues since they're Value objects.
            // ReSharper disable once UnusedVariable
            var dataValues = new DataTable();
            var orderedPropsInfo = new List<OrderedPropertyInfo>();

            foreach (var prop in info)
            {
                if (prop.DisplayToUser() && !(prop.GetMethod.IsStatic))
                {
                    var order = prop.Order();
                    orderedPropsInfo.Add(new OrderedPropertyInfo(prop, order));
                }
            }

            foreach (var op in orderedPropsInfo.OrderBy(op => op.Order))
            {
                var propertyInfo = op.Prop;

                var headertext = propertyInfo.DisplayName();

                if (propertyInfo.HasCustomBooleanDisplayString())
                {
                    _DefinitionEditGridView.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        DisplayIndex = _DefinitionEditGridView.Columns.Count,
                        DataPropertyName = propertyInfo.Name + ".Description",
                        Name = headertext,
                        Tag = typeof(BooleanDisplayStrings)
                    });
                }
                else if (typeof(EnhancedLookupValue).IsAssignableFrom(propertyInfo.PropertyType))
                {
                    _DefinitionEditGridView.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        DisplayIndex = _DefinitionEditGridView.Columns.Count,
                        DataPropertyName = propertyInfo.Name + ".Description",
                        Name = headertext
                    });
                }
                else if (IsNumericType(propertyInfo.PropertyType))
                {
                    _DefinitionEditGridView.Columns.Add(new DataGridViewColumn
                    {
                        DisplayIndex = _DefinitionEditGridView.Columns.Count,
                        ValueType = propertyInfo.PropertyType,
                        DataPropertyName = propertyInfo.Name,
                        CellTemplate = new DataGridViewTextBoxCell(),
                        Name = headertext
                    });
                }
                else
                {
                    _DefinitionEditGridView.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        DisplayIndex = _DefinitionEditGridView.Columns.Count,
                        ValueType = propertyInfo.PropertyType,
                        DataPropertyName = propertyInfo.Name,
                        Name = headertext
                    });
                }
            }

            _DefinitionEditGridView.DataSource = dataSource;
        }

        /// <summary>
        /// Sets all three buttons from the permission, then refills the values table so the
        /// AllowEdit and row-count states set in PopulateValuesTable are applied on top.
        /// </summary>
        private void SetPermissions()
        {
            //Not all modules will give us the ability to manipulate their lookups.  
            if (_SelectedLayerLookupManager == null)
                return;

            // _Permissions is set only by the public constructors; the single-lookup constructors
            // pass one permission directly, so _Permission is left as given.
            if (_Permissions != null)
            {
                _Permission = _Permissions[_SelectedLayerLookupManager.ModuleType];
            }

            //Used for the callback where the parent dialog passes in its permissions.
            _DeleteButton.Enabled = _Permission == ModulePermissions.ReadWrite;
            _AddButton.Enabled = _Permission == ModulePermissions.ReadWrite;
            _EditButton.Enabled = _Permission == ModulePermissions.ReadWrite;
            PopulateValuesTable();
        }

        #endregion

        #region Form Events

        /// <summary>
        /// Creates a new entry: the selected lookup's Default() value is opened in the value editor
        /// together with the lookup and the current manager, and the grid is rebuilt afterwards.
        /// Any failure, including having no left row selected, is shown through
        /// CommonUtils.DisplayException instead of propagating.
        /// </summary>
        private void _AddButton_Click(object sender, EventArgs e)
        {
            try
            {
                var selectedContainerLayerName = (string) _LookupGridView.SelectedRows[0].Cells[2].Value;
                IEnhancedLookup<EnhancedLookupValue> selectedContainer;
                _SelectedLayerLookupList.TryGetValue(selectedContainerLayerName, out selectedContainer);

                if (selectedContainer == null)
                {
                    throw new ArgumentNullException();
                }

                EnhancedLookupValueEditForm.ShowDialog<EnhancedLookupValue>(selectedContainer.Default(), selectedContainer,
                    _SelectedLayerLookupManager, "");
                PopulateValuesTable();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Supplies the shown value for each cell. Dotted DataPropertyNames, produced for boolean
        /// and nested lookup columns, go through BindProperty, and plain names are read by
        /// reflection from the bound item. This handler runs each time a cell is formatted, and
        /// errors are displayed, not rethrown.
        /// </summary>
        private void _DefinitionEditGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                var propertyName = _DefinitionEditGridView.Columns[e.ColumnIndex].DataPropertyName;
                var obj = _DefinitionEditGridView.Rows[e.RowIndex].DataBoundItem;
                if (obj != null && (propertyName.Contains(".")))
                {
                e.Value = BindProperty(obj, propertyName);
                }
                else
                {
                    var prop = obj.GetType().GetProperty(propertyName);
                    if (prop != null)
                    {
                        e.Value = prop.GetValue(obj);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        private void _DefinitionEditGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            //Only edit if they have read write permission (the only dialog that calls this uses a callback with passes in the module's permissions.
            if (_Permission != ModulePermissions.ReadWrite)
            {
                return;
            }

            try
            {
                Edit();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Checks that both grids have a selection, refuses built-in entries and finds the owning
        /// lookup through the hidden key in cell 2. CustomLookupValue entries then go to the
        /// database-backed check in DeleteCustomLookup, and all other entries go to
        /// DeleteEnhancedLookup.
        /// </summary>
        private void _DeleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (_DefinitionEditGridView.SelectedRows.Count == 0)
                {
                    throw new IndexOutOfRangeException("Data grid view must have a row selected");
                }

                if (_LookupGridView.SelectedRows.Count == 0)
                {
                    throw new IndexOutOfRangeException("Data grid view must have a row selected");
                }

                var enhancedValue = _DefinitionEditGridView.SelectedRows[0].DataBoundItem as EnhancedLookupValue;
                if (enhancedValue == null)
                {
                    throw new ArgumentNullException();
                }

                //If is BuiltIn then can't be deleted.
                if (!enhancedValue.UserDefined)
                {
                    // The message names the entry by Name, falling back to Description when Name
                    // is null or empty.
                    MessageBox.Show((enhancedValue.Name.IsNullOrEmpty() ? enhancedValue.Description : enhancedValue.Name) + " is a built-in entry. Built-in entries cannot be deleted.", "Cannot Delete",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    IEnhancedLookup<EnhancedLookupValue> selectedContainer;
                    var selectedContainerLayerName = (string) _LookupGridView.SelectedRows[0].Cells[2].Value;
                    _SelectedLayerLookupList.TryGetValue(selectedContainerLayerName, out selectedContainer);
                    if (selectedContainer == null)
                    {
                        throw new ArgumentNullException();
                    }

                    if (enhancedValue is CustomLookupValue)
                    {
                        DeleteCustomLookup(enhancedValue, selectedContainer);
                    }
                    else
                    {
                        DeleteEnhancedLookup(enhancedValue, selectedContainer);
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Deletes an entry only after two checks: the lookup's own LookupValueInUse, then whether
        /// the value is still set in _SelectedValues for any field. The second check lists every
        /// matching field name. For [A] and [B] it builds "[A] and [B]", and for three fields "[A],
        /// [B], and [C]", because a comma is added only when more than two names exist and "and "
        /// precedes the last one.
        /// </summary>
        private void DeleteEnhancedLookup(EnhancedLookupValue eLookupValue, IEnhancedLookup<EnhancedLookupValue> enhancedLookup)
        {
            //If it's in use then it can't be deleted

            

            if (enhancedLookup.LookupValueInUse(eLookupValue))
            {
                string valueTitle = eLookupValue.Name.IsNullOrEmpty() ? eLookupValue.Description : eLookupValue.Name;
                MessageBox.Show("Lookup Value [" + valueTitle + "] is in use. Entries in use cannot be deleted.", "Cannot Delete", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
         // ContainsValue and the loop below both compare values with Equals.
         if (_SelectedValues.ContainsValue(eLookupValue))
            {
                string valueTitle = eLookupValue.Name.IsNullOrEmpty() ? eLookupValue.Description : eLookupValue.Name;
                string fieldNameList = "";
                var fieldNameArray = new List<string>();

                foreach (var fieldName in _SelectedValues.Keys)
                {
                    if (_SelectedValues[fieldName].Equals(eLookupValue))
                    {
                        fieldNameArray.Add("[" + fieldName + "]");
                    }
                }
                for (var i = 0; i < fieldNameArray.Count; i++)
                {
                    if (i > 0)
                    {
                        if(fieldNameArray.Count>2)
                        {
                        fieldNameList += ",";
                        }
                        fieldNameList += " ";

                        if (i == fieldNameArray.Count - 1)
                        {
                            fieldNameList += "and ";
                        }
                    }
                    fieldNameList += fieldNameArray[i];
                }
           MessageBox.Show("Lookup Value [" + valueTitle + "] is set as the current value for "
                    + fieldNameList + ". Entries in use cannot be deleted.", "Cannot Delete", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Delete runs only after both checks pass; the grid is then rebuilt so the removed row
            // disappears.
            enhancedLookup.Delete(eLookupValue);
            PopulateValuesTable();
        }

        private void DeleteCustomLookup(EnhancedLookupValue eLookupValue, IEnhancedLookup<EnhancedLookupValue> enhancedLookup)
        {
            //If it's in use then it can't be deleted

            bool inUse = false;
            var customEValue = (CustomLookupValue)eLookupValue;
            if (customEValue.DBSet != null)
            {
                var mainTableField = customEValue.DBSet.EntityInitializer.Table.Name.Substring(customEValue.DBSet.EntityInitializer.Table.Name.IndexOf("_LK_") + 4);
                var mainTableFieldName = customEValue.DBSet.EntityInitializer.TableKey.Substring(0, customEValue.DBSet.EntityInitializer.TableKey.IndexOf("_LK")) + "]";

                // The entry's ID is passed as the @FieldID parameter of the count query.
                var query = @"SELECT COUNT([ID])
                              FROM " + mainTableFieldName + @"
                              WHERE [" + mainTableField + "] = @FieldID";
                // ReSharper disable once PossibleNullReferenceException
                if (int.Parse(
                   DALUtils.GetScalar(customEValue.DBSet.ConnectionProvider, query, CommandType.Text,
                       new object[] { "@FieldID", customEValue.ID }).ToSafeString()) > 0)
                {
                    inUse = true;
                }
            }


           

            if (customEValue.DBSet != null)
            {
                if (inUse)
                {
                    string valueTitle = eLookupValue.Name.IsNullOrEmpty() ? eLookupValue.Description : eLookupValue.Name;
                    MessageBox.Show("Lookup Value [" + valueTitle + "] is in use. Entries in use cannot be deleted.",  "Cannot Delete",  MessageBoxButtons.OK,  MessageBoxIcon.Exclamation);
                    return;
                }

                enhancedLookup.Delete(customEValue);
                PopulateValuesTable();
            }
            else
            {
                enhancedLookup.Delete(customEValue);
                PopulateValuesTable();
            }
        }

        /// <summary>
        /// Unlike the double-click path, there is no permission check here; the button is enabled
        /// only when PopulateValuesTable or SetPermissions allowed it.
        /// </summary>
        private void _EditButton_Click(object sender, EventArgs e)
        {
            try
            {
                Edit();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Every change of the left-grid selection reloads the right grid, including changes made
        /// in code by the constructors and PopulateLookupsTable.
        /// </summary>
        private void _LookupGridView_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                PopulateValuesTable();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// When the change comes from the user, the lookups table is rebuilt for the newly chosen
        /// module. SetPermissions runs for hushed changes as well, so the buttons follow the
        /// current module's permission.
        /// </summary>
        private void _SelectLayerComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (!HushHelper.IsKeyHushed(_SelectLayerComboBox))
                {
                    var lookupManager = GetLookupManager();
                    PopulateLookupsTable(lookupManager);
                }
                SetPermissions();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        #region Events
        /// <summary>
        /// Passes the close event to LookupTriggers.OnRefreshLookups, with this form as sender,
        /// whether or not anything was changed.
        /// </summary>
        private void OnFormClosed(object sender, EventArgs e)
        {
             LookupTriggers.OnRefreshLookups(sender, e);
        }
        #endregion

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a four-column table whose first 250-pixel column holds the module
        /// combo, the lookups grid and the description label, while the values grid spans the other
        /// three columns and the buttons sit at the bottom right. Both grids are read-only,
        /// full-row and single-select, which the handlers rely on when they read SelectedRows[0].
        /// The buttons flow right to left, so Add is rightmost, and FormClosed is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            FlowLayoutPanel buttonFlowLayoutPanel;
            var resources = new ComponentResourceManager(typeof(EnhancedLookupTableEditForm));
            _AddButton = new Button();
            _EditButton = new Button();
            _DeleteButton = new Button();
            _TableLayoutPanel = new TableLayoutPanel();
            _SelectLayerComboBox = new ComboBox();
            _LookupGridView = new DataGridView();
            _LookupDescriptionLabel = new Label();
            _DefinitionEditGridView = new DataGridView();
            buttonFlowLayoutPanel = new FlowLayoutPanel();
            buttonFlowLayoutPanel.SuspendLayout();
            _TableLayoutPanel.SuspendLayout();
            ((ISupportInitialize) _LookupGridView).BeginInit();
            ((ISupportInitialize) _DefinitionEditGridView).BeginInit();
            SuspendLayout();
            // 
            // buttonFlowLayoutPanel
            // 
            buttonFlowLayoutPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _TableLayoutPanel.SetColumnSpan(buttonFlowLayoutPanel, 2);
            buttonFlowLayoutPanel.Controls.Add(_AddButton);
            buttonFlowLayoutPanel.Controls.Add(_EditButton);
            buttonFlowLayoutPanel.Controls.Add(_DeleteButton);
            buttonFlowLayoutPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonFlowLayoutPanel.Location = new Point(590, 426);
            buttonFlowLayoutPanel.Margin = new Padding(0);
            buttonFlowLayoutPanel.Name = "flowLayoutPanel1";
            buttonFlowLayoutPanel.Size = new Size(212, 36);
            buttonFlowLayoutPanel.TabIndex = 7;
            // 
            // _AddButton
            // 
            _AddButton.AutoSize = true;
            _AddButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _AddButton.ImageAlign = ContentAlignment.MiddleRight;
            _AddButton.Location = new Point(151, 3);
            _AddButton.Name = "_AddButton";
            _AddButton.Padding = new Padding(3);
            _AddButton.Size = new Size(58, 29);
            _AddButton.TabIndex = 5;
            _AddButton.Text = "Add";
            _AddButton.TextAlign = ContentAlignment.MiddleLeft;
            _AddButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            _AddButton.UseVisualStyleBackColor = true;
            _AddButton.Click += _AddButton_Click;
            // 
            // _EditButton
            // 
            _EditButton.AutoSize = true;
            _EditButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _EditButton.ImageAlign = ContentAlignment.MiddleRight;
            _EditButton.Location = new Point(88, 3);
            _EditButton.Name = "_EditButton";
            _EditButton.Padding = new Padding(3);
            _EditButton.Size = new Size(57, 29);
            _EditButton.TabIndex = 4;
            _EditButton.Text = "Edit";
            _EditButton.TextAlign = ContentAlignment.MiddleLeft;
            _EditButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            _EditButton.UseVisualStyleBackColor = true;
            _EditButton.Click += _EditButton_Click;
            // 
            // _DeleteButton
            // 
            _DeleteButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _DeleteButton.AutoSize = true;
            _DeleteButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _DeleteButton.Location = new Point(12, 3);
            _DeleteButton.Name = "_DeleteButton";
            _DeleteButton.Padding = new Padding(3);
            _DeleteButton.Size = new Size(70, 29);
            _DeleteButton.TabIndex = 3;
            _DeleteButton.Text = "Delete";
            _DeleteButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            _DeleteButton.UseVisualStyleBackColor = true;
            _DeleteButton.Click += _DeleteButton_Click;
            // 
            // _TableLayoutPanel
            // 
            _TableLayoutPanel.ColumnCount = 4;
            _TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 250F));
            _TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55.27426F));
            _TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 21.94093F));
            _TableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 22.78481F));
            _TableLayoutPanel.Controls.Add(_SelectLayerComboBox, 0, 0);
            _TableLayoutPanel.Controls.Add(_LookupGridView, 0, 1);
            _TableLayoutPanel.Controls.Add(_LookupDescriptionLabel, 0, 2);
            _TableLayoutPanel.Controls.Add(_DefinitionEditGridView, 1, 1);
            _TableLayoutPanel.Controls.Add(buttonFlowLayoutPanel, 2, 2);
            _TableLayoutPanel.Dock = DockStyle.Fill;
            _TableLayoutPanel.Location = new Point(0, 0);
            _TableLayoutPanel.Name = "_TableLayoutPanel";
            _TableLayoutPanel.RowCount = 3;
            _TableLayoutPanel.RowStyles.Add(new RowStyle());
            _TableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _TableLayoutPanel.RowStyles.Add(new RowStyle());
            _TableLayoutPanel.Size = new Size(802, 462);
            _TableLayoutPanel.TabIndex = 1;
            // 
            // _SelectLayerComboBox
            // 
            _SelectLayerComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _SelectLayerComboBox.FormattingEnabled = true;
            _SelectLayerComboBox.Location = new Point(3, 3);
            _SelectLayerComboBox.Name = "_SelectLayerComboBox";
            _SelectLayerComboBox.Size = new Size(212, 21);
            _SelectLayerComboBox.TabIndex = 0;
            _SelectLayerComboBox.SelectedIndexChanged += _SelectLayerComboBox_SelectedIndexChanged;
            // 
            // _LookupGridView
            // 
            _LookupGridView.AllowUserToAddRows = false;
            _LookupGridView.AllowUserToDeleteRows = false;
            _LookupGridView.AllowUserToResizeRows = false;
            _LookupGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _LookupGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _LookupGridView.Dock = DockStyle.Fill;
            _LookupGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            _LookupGridView.Location = new Point(3, 30);
            _LookupGridView.MultiSelect = false;
            _LookupGridView.Name = "_LookupGridView";
            _LookupGridView.ReadOnly = true;
            _LookupGridView.RowHeadersVisible = false;
            _LookupGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _LookupGridView.Size = new Size(244, 393);
            _LookupGridView.TabIndex = 1;
            _LookupGridView.SelectionChanged += _LookupGridView_SelectionChanged;
            // 
            // _LookupDescriptionLabel
            // 
            _LookupDescriptionLabel.AutoSize = true;
            _TableLayoutPanel.SetColumnSpan(_LookupDescriptionLabel, 2);
            _LookupDescriptionLabel.Location = new Point(3, 426);
            _LookupDescriptionLabel.Name = "_LookupDescriptionLabel";
            _LookupDescriptionLabel.Size = new Size(128, 13);
            _LookupDescriptionLabel.TabIndex = 6;
            _LookupDescriptionLabel.Text = "Lookup Description Label";
            // 
            // _DefinitionEditGridView
            // 
            _DefinitionEditGridView.AllowUserToAddRows = false;
            _DefinitionEditGridView.AllowUserToDeleteRows = false;
            _DefinitionEditGridView.AllowUserToResizeRows = false;
            _DefinitionEditGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            _DefinitionEditGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _TableLayoutPanel.SetColumnSpan(_DefinitionEditGridView, 3);
            _DefinitionEditGridView.Dock = DockStyle.Fill;
            _DefinitionEditGridView.Location = new Point(253, 30);
            _DefinitionEditGridView.MultiSelect = false;
            _DefinitionEditGridView.Name = "_DefinitionEditGridView";
            _DefinitionEditGridView.ReadOnly = true;
            _DefinitionEditGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _DefinitionEditGridView.Size = new Size(546, 393);
            _DefinitionEditGridView.TabIndex = 2;
            _DefinitionEditGridView.CellDoubleClick += _DefinitionEditGridView_CellDoubleClick;
            _DefinitionEditGridView.CellFormatting += _DefinitionEditGridView_CellFormatting;
            // 
            // EnhancedLookupTableEditForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(802, 462);
            Controls.Add(_TableLayoutPanel);
            Icon = (Icon) resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EnhancedLookupTableEditForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "View/Edit Lookup/Defaults";
            FormClosed += OnFormClosed;
            buttonFlowLayoutPanel.ResumeLayout(false);
            buttonFlowLayoutPanel.PerformLayout();
            _TableLayoutPanel.ResumeLayout(false);
            _TableLayoutPanel.PerformLayout();
            ((ISupportInitialize) _LookupGridView).EndInit();
            ((ISupportInitialize) _DefinitionEditGridView).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
