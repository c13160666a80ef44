/*
 * Dialog for adding or editing the beams, posts and blocks of one guardrail through a property
 * grid. The MaterialFormLoad value given to a constructor fixes the mode. Edit modes load one
 * stored object and bind grid rows to its properties, so Save only has to call that object's Save.
 * Add modes build rows that hold their own values, either one blank group or up to three groups
 * seeded from LDCSettings. On Save, SaveNewMaterial walks those groups one by one, inserting a
 * GRAIL_Material record for each group that has a type and a positive quantity and deleting each
 * group's rows as it goes.
 */
using System;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Entity.Storage;
using DALRINOR.SmartPropertyGrid;
using static VELVATEC.Common.DB.DALUtils;
using VELVATEC.Roadsoft.Guardrail.OM;
using static VELVATEC.Roadsoft.Guardrail.OM.DAL;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared.Properties;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    internal partial class MaterialForm : RSLDCBaseForm
    {
        /// <summary>
        /// Set only by PopulateBeamDataExisting in BeamEdit mode. Grid rows are bound to its
        /// properties, so edits land on this object before _SaveButton_Click calls its Save.
        /// </summary>
        private Beam _Beam;
        /// <summary>
        /// Set only by PopulateBlockDataExisting in BlockEdit mode and saved the same way as _Beam.
        /// </summary>
        private Block _Block;
        /// <summary>
        /// Set only by PopulatePostDataExisting in PostEdit mode and saved the same way as _Beam.
        /// </summary>
        private Post _Post;
        /// <summary>
        /// Fixed once by a constructor. Both the row-building code and the save handler switch on
        /// it, so one form instance is either an add form or an edit form, never both.
        /// </summary>
        private readonly MaterialFormLoad _FormType;
        /// <summary>
        /// Assigned only by the constructor that takes settings. PopulateDataNew reads it only when
        /// _UseDefaults is true, and only that same constructor sets _UseDefaults to true, so the
        /// other constructors leave it null without it ever being read.
        /// </summary>
        private LDCSettings _settings;
        /// <summary>
        /// Chooses in PopulateDataNew between groups seeded from _settings and a single blank
        /// group.
        /// </summary>
        private readonly bool _UseDefaults;
        /// <summary>
        /// Its ID selects the stored material in edit mode and becomes the GrailID of every record
        /// inserted in add mode.
        /// </summary>
        private VELVATEC.Roadsoft.Guardrail.OM.Guardrail _Guardrail;

        /// <summary>
        /// Back colour given to the Type row of a blank add group. It marks the one field that
        /// SaveNewMaterial refuses to accept while its ID is 0.
        /// </summary>
        System.Drawing.Color _RequiredFldColor = System.Drawing.Color.LightGoldenrodYellow;
        
        /// <summary>
        /// Builds the form without settings, so an add mode starts from one blank group. Edit modes
        /// add no rows here; the id constructor, which chains to this one, loads them afterwards.
        /// </summary>
        public MaterialForm(MaterialFormLoad eFormType, VELVATEC.Roadsoft.Guardrail.OM.Guardrail Guardrail)
        {
            // Must run first, because every line below uses the controls it creates.
            InitializeComponent();

            // The button images come from shared resources and can only be set once
            // InitializeComponent has created the buttons.
            _CancelButton.Image = Resources.cancel;
            _SaveButton.Image = Resources.accept;

            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

            // Assigned before the switch, because PopulateDataNew reads _UseDefaults and _FormType
            // while building the rows.
            _UseDefaults = false;
            _Guardrail = Guardrail;
            _FormType = eFormType;

            // Only the three add modes build rows at construction. For an edit mode the grid stays
            // empty here.
            switch (eFormType)
            {
                case MaterialFormLoad.BeamAdd:
                case MaterialFormLoad.PostAdd:
                case MaterialFormLoad.BlockAdd:
                    PopulateDataNew();
                    break;
            }
        }

        /// <summary>
        /// Same as the first constructor, except that it stores the settings and turns on
        /// _UseDefaults before PopulateDataNew runs. The add rows are then seeded from the settings
        /// defaults instead of starting blank.
        /// </summary>
        public MaterialForm(MaterialFormLoad eFormType, VELVATEC.Roadsoft.Guardrail.OM.Guardrail Guardrail, LDCSettings settings)
        {
            InitializeComponent();

            _CancelButton.Image = Resources.cancel;
            _SaveButton.Image = Resources.accept;

            // These fields must be set before the switch below, because PopulateDataNew
            // dereferences _settings whenever _UseDefaults is true.
            _settings = settings;
            _UseDefaults = true;
            _Guardrail = Guardrail;
            _FormType = eFormType;

            switch (eFormType)
            {
                case MaterialFormLoad.BeamAdd:
                case MaterialFormLoad.PostAdd:
                case MaterialFormLoad.BlockAdd:
                    PopulateDataNew();
                    break;
            }
        }

        /// <summary>
        /// Entry point for editing. The chained constructor runs first and, for an edit mode, adds
        /// no rows. The matching populate method then loads the material with this id under the
        /// guardrail. If an add mode is passed, the chained constructor builds blank add rows and
        /// this switch matches nothing.
        /// </summary>
        public MaterialForm(MaterialFormLoad eFormType, VELVATEC.Roadsoft.Guardrail.OM.Guardrail Guardrail, int id) : this(eFormType, Guardrail)
        {
            switch (eFormType)
            {
                    // The guardrail ID and the material id together pick the stored record.
                    case MaterialFormLoad.BeamEdit:
                    PopulateBeamDataExisting(_Guardrail.ID, id);
                    break;

                case MaterialFormLoad.PostEdit:
                    PopulatePostDataExisting(_Guardrail.ID, id);
                    break;

                case MaterialFormLoad.BlockEdit:
                    PopulateBlockDataExisting(_Guardrail.ID, id);
                    break;
            }

            _UseDefaults = false;
        }

        #region EVENTS
        /// <summary>
        /// The designer also gives this button DialogResult.Cancel and makes it the form's
        /// CancelButton. Escape and this click therefore both end the dialog without saving
        /// anything.
        /// </summary>
        private void _CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Dispatches on _FormType. Add modes hand off to SaveNewMaterial, which closes the form
        /// itself once every group has been handled. Edit modes save the bound object and close.
        /// Any exception, including the GuardrailOMException from a failed insert, is reported by
        /// CommonUtils.DisplayException and leaves the form open, so the user can correct the
        /// values and press Save again.
        /// </summary>
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_FormType)
                {
                    // All three add modes share one routine, because the rows were built with the
                    // same MaterialFields ids whatever the material kind.
                    case MaterialFormLoad.BeamAdd:
                    case MaterialFormLoad.PostAdd:
                    case MaterialFormLoad.BlockAdd:
                        SaveNewMaterial();
                        break;

                    case MaterialFormLoad.BeamEdit:
                        // The grid rows are bound to _Beam's properties, so the edited values are
                        // already on the object when Save runs.
                        _Beam.Save();
                        Close();
                        break;

                    case MaterialFormLoad.BlockEdit:
                        _Block.Save();
                        Close();
                        break;

                    case MaterialFormLoad.PostEdit:
                        _Post.Save();
                        Close();
                        break;
                }

            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void _SmartPropertyGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            int Id = e.PropertyEnum.Property.Id;
        }

        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            int Id = e.PropertyEnum.Property.Id;
        }

        #endregion EVENTS

        #region FORM SETUP
            /// <summary>
            /// Loads the beam with this material id for the guardrail. It adds one category of four
            /// rows bound by property name to that object: the type, tied to the Lookups.BeamLookup
            /// entries, the quantity, and size and description, each capped at 50 characters by a
            /// validator. If no beam is found, a lone "Beam Not Found" category is shown instead
            /// and _Beam stays null.
            /// </summary>
            private void PopulateBeamDataExisting(int guardrailID, int materialID)
            {
                Text = @"Edit Beam";

                // The result is kept in the field so the Save handler can persist the same
                // instance the grid edits.
                _Beam = Beam.GetBeam(guardrailID, materialID);
                if (_Beam != null)
                {
                    // The root category takes the beam's own ID. Rows are added only when the grid
                    // returns an enumerator for it.
                    PropertyEnumerator Items = _SmartPropertyGrid.AppendRootCategory(_Beam.ID, "Beam Information");
                    if (Items != null)
                    {
                        // BeamType is bound by name, and the beam lookup entries are attached to
                        // the row so the type is presented through Lookups.BeamLookup.
                        _SmartPropertyGrid.AppendProperty(
                            Items,
                            (int)MaterialFields.Type,
                            "Beam Type",
                            _Beam,
                            "BeamType",
                            "",
                            new PropertyValueDisplayedAsAttribute(false, Lookups.BeamLookup.ToArray()));

                        _SmartPropertyGrid.AppendProperty(
                            Items,
                            (int)MaterialFields.Quantity,
                            "Quantity",
                            _Beam,
                            "Quantity",
                            "");

                        // The validator limits the bound Size text to 50 characters.
                        _SmartPropertyGrid.AppendProperty(
                            Items,
                            (int)MaterialFields.Size,
                            "Size",
                            _Beam,
                            "Size",
                            "").Property.Value.Validator = new PropertyValidatorStringLength(50);

                        _SmartPropertyGrid.AppendProperty(
                            Items,
                            (int)MaterialFields.Type,
                            "Description",
                            _Beam,
                            "Description",
                            "").Property.Value.Validator = new PropertyValidatorStringLength(50);

                        // Expands the category so all four rows show as soon as the form opens.
                        _SmartPropertyGrid.ExpandProperty(Items, true);
                    }
                }
                else 
                {
                    // Shown in place of the rows, so the user can see that there is nothing to
                    // edit.
                    _SmartPropertyGrid.AppendRootCategory(0, "Beam Not Found");
                }
                
                // Force Label column to display entire Item description.
                _SmartPropertyGrid.AdjustLabelColumn();
            }
        
            /// <summary>
            /// Same layout as PopulateBeamDataExisting, driven by Block.GetBlock and
            /// Lookups.BlockLookup, with the result kept in _Block.
            /// </summary>
            private void PopulateBlockDataExisting(int guardrailID, int materialID)
            {
                Text = @"Edit Block";

                _Block = Block.GetBlock(guardrailID, materialID);
                if (_Block != null)
                {
                    PropertyEnumerator Items = _SmartPropertyGrid.AppendRootCategory(_Block.ID, "Block Information");
                    if (Items != null)
                    {
                        _SmartPropertyGrid.AppendProperty(
                            Items,
                            (int)MaterialFields.Type,
                            "Block Type",
                            _Block,
                            "BlockType",
                            "",
                            new PropertyValueDisplayedAsAttribute(false, Lookups.BlockLookup.ToArray()));

                        _SmartPropertyGrid.AppendProperty(
                            Items,
                            (int)MaterialFields.Quantity,
                            "Quantity",
                            _Block,
                            "Quantity",
                            "");

                        _SmartPropertyGrid.AppendProperty(
                            Items,
                            (int)MaterialFields.Size,
                            "Size",
                            _Block,
                            "Size",
                            "").Property.Value.Validator = new PropertyValidatorStringLength(50);

                        _SmartPropertyGrid.AppendProperty(
                            Items,
                            (int)MaterialFields.Type,
                            "Description",
                            _Block,
                            "Description",
                            "").Property.Value.Validator = new PropertyValidatorStringLength(50);

                        _SmartPropertyGrid.ExpandProperty(Items, true);
                    }
                }
                else
                {
                    _SmartPropertyGrid.AppendRootCategory(0, "Block Not Found");
                }

                // Force Label column to display entire Item description.
                _SmartPropertyGrid.AdjustLabelColumn();
            }
        
            /// <summary>
            /// Same layout as PopulateBeamDataExisting, driven by Post.GetPost and
            /// Lookups.PostLookup, with the result kept in _Post.
            /// </summary>
            private void PopulatePostDataExisting(int guardrailID, int materialID)
            {
                // The caption tells the user which kind of material is being edited, since all
                // three kinds use this one form.
                Text = @"Edit Post";

                _Post = Post.GetPost(guardrailID, materialID);
                if (_Post != null)
                {
                    PropertyEnumerator Items = _SmartPropertyGrid.AppendRootCategory(_Post.ID, "Post Information");
                    if (Items != null)
                    {
                        _SmartPropertyGrid.AppendProperty(
                            Items,
                            (int)MaterialFields.Type,
                            "Post Type",
                            _Post,
                            "PostType",
                            "",
                            new PropertyValueDisplayedAsAttribute(false, Lookups.PostLookup.ToArray()));

                        _SmartPropertyGrid.AppendProperty(
                            Items,
                            (int)MaterialFields.Quantity,
                            "Quantity",
                            _Post,
                            "Quantity",
                            "");

                        _SmartPropertyGrid.AppendProperty(
                            Items,
                            (int)MaterialFields.Size,
                            "Size",
                            _Post,
                            "Size",
                            "").Property.Value.Validator = new PropertyValidatorStringLength(50);

                        _SmartPropertyGrid.AppendProperty(
                            Items,
                            (int)MaterialFields.Type,
                            "Description",
                            _Post,
                            "Description",
                            "").Property.Value.Validator = new PropertyValidatorStringLength(50);

                        _SmartPropertyGrid.ExpandProperty(Items, true);
                    }
                }
                else
                {
                    _SmartPropertyGrid.AppendRootCategory(0, "Post Not Found");
                }

                // Force Label column to display entire Item description.
                _SmartPropertyGrid.AdjustLabelColumn();
            }
        
            /// <summary>
            /// Builds add rows whose values are held by the grid itself, for SaveNewMaterial to
            /// read back. Each group is four rows in the order Type, Quantity, Size, Description.
            /// With defaults, the first group always appears, and each further default set that has
            /// data adds a spacer row plus another group, giving one to three groups. Without
            /// defaults, a single blank group appears.
            /// </summary>
            private void PopulateDataNew()
            {
                // Label stem for the caption and the category. For example, BeamAdd gives the
                // caption "Add Beam" and the category "Beam Information".
                string strType = "";
                switch (_FormType)
                {
                    case MaterialFormLoad.BeamAdd:
                        strType = "Beam";
                        break;

                    case MaterialFormLoad.PostAdd:
                        strType = "Post";
                        break;

                    case MaterialFormLoad.BlockAdd:
                        strType = "Block";
                        break;
                }

                Text = @"Add " + strType;

                // Every add group sits under this one category. Its id 0 differs from every
                // MaterialFields id.
                PropertyEnumerator items = _SmartPropertyGrid.AppendRootCategory(0, strType + @" Information");

                // True only when the settings constructor built the form, so _settings is non-null
                // throughout this branch.
                if (_UseDefaults)
                {
                    String strSize;
                    String strDescription;
                    switch (_FormType)
                    {
                        case MaterialFormLoad.BeamAdd:
                            // The first beam default group is added whatever its values, even if
                            // every field is empty or zero. Lookups.BeamLookup.GetByID turns the
                            // stored type ID into the lookup value the row holds.
                            _SmartPropertyGrid.AppendManagedProperty(
                                items,
                                (int)MaterialFields.Type,
                                "Beam Type",
                                typeof(BeamLookupValue),
                                Lookups.BeamLookup.GetByID(_settings.GuardrailBeamDefault.BeamType),
                                "",
                                new PropertyValueDisplayedAsAttribute(false, Lookups.BeamLookup.ToArray()));

                            // Declared as short because SaveNewMaterial reads Quantity back with a
                            // direct (short) unboxing cast.
                            _SmartPropertyGrid.AppendManagedProperty(
                                items,
                                (int)MaterialFields.Quantity,
                                "Quantity",
                                typeof(short),
                                _settings.GuardrailBeamDefault.BeamQuantity,
                                "");

                            _SmartPropertyGrid.AppendManagedProperty(
                                items,
                                (int)MaterialFields.Size,
                                "Size",
                                typeof(string),
                                _settings.GuardrailBeamDefault.BeamSize,
                                "")
                                .Property.Value.Validator = new PropertyValidatorStringLength(50);

                            // Description rows use the Description id here, so SaveNewMaterial's
                            // lookup and delete by that id find them.
                            _SmartPropertyGrid.AppendManagedProperty(
                                items,
                                (int)MaterialFields.Description,
                                "Description",
                                typeof(string),
                                _settings.GuardrailBeamDefault.BeamDescription,
                                "")
                                .Property.Value.Validator = new PropertyValidatorStringLength(50);

                            // Treating a null size or description as empty lets the test below use
                            // Length without throwing.
                            strSize = _settings.GuardrailBeamDefault1.BeamSize ?? "";
                            strDescription = _settings.GuardrailBeamDefault1.BeamDescription ?? "";
                            // An extra beam group is shown when any one of its four fields is set.
                            // For example, type 0, a null size, an empty description and quantity
                            // 2 still qualifies through the quantity test. With all four unset,
                            // the group and its spacer are both left out.
                            if ((_settings.GuardrailBeamDefault1.BeamType > 0) || (strSize.Length > 0) || (strDescription.Length > 0) || (_settings.GuardrailBeamDefault1.BeamQuantity > 0))
                            {
                                // Add Spacer Row
                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Spacer,
                                    " ",
                                    typeof(string),
                                    "",
                                    "");
                                
                                // The spacer row just above uses MaterialFields.Spacer, an id
                                // SaveNewMaterial never looks up or deletes, so it only separates
                                // the groups visually.
                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Type,
                                    "Beam Type",
                                    typeof(BeamLookupValue),
                                    Lookups.BeamLookup.GetByID(_settings.GuardrailBeamDefault1.BeamType),
                                    "",
                                    new PropertyValueDisplayedAsAttribute(false, Lookups.BeamLookup.ToArray()));

                                // The second group's rows repeat the first group's ids.
                                // SaveNewMaterial relies on this and reaches each group in turn by
                                // deleting the one before it.
                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Quantity,
                                    "Quantity",
                                    typeof(short),
                                    _settings.GuardrailBeamDefault1.BeamQuantity,
                                    "");

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Size,
                                    "Size",
                                    typeof(string),
                                    _settings.GuardrailBeamDefault1.BeamSize,
                                    "")
                                    .Property.Value.Validator = new PropertyValidatorStringLength(50);

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Description,
                                    "Description",
                                    typeof(string),
                                    _settings.GuardrailBeamDefault1.BeamDescription,
                                    "")
                                    .Property.Value.Validator = new PropertyValidatorStringLength(50);
                            }

                            // The third beam group uses the same four-field test as the second.
                            strSize = _settings.GuardrailBeamDefault2.BeamSize ?? "";
                            strDescription = _settings.GuardrailBeamDefault2.BeamDescription ?? "";
                            if ((_settings.GuardrailBeamDefault2.BeamType > 0) || (strSize.Length > 0) || (strDescription.Length > 0) || (_settings.GuardrailBeamDefault2.BeamQuantity > 0))
                            {
                                // Add Spacer Row
                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Spacer,
                                    " ",
                                    typeof(string),
                                    "",
                                    "");

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Type,
                                    "Beam Type",
                                    typeof(BeamLookupValue),
                                    Lookups.BeamLookup.GetByID(_settings.GuardrailBeamDefault2.BeamType),
                                    "",
                                    new PropertyValueDisplayedAsAttribute(false, Lookups.BeamLookup.ToArray()));

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Quantity,
                                    "Quantity",
                                    typeof(short),
                                    _settings.GuardrailBeamDefault2.BeamQuantity,
                                    "");

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Size,
                                    "Size",
                                    typeof(string),
                                    _settings.GuardrailBeamDefault2.BeamSize,
                                    "")
                                    .Property.Value.Validator = new PropertyValidatorStringLength(50);

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Description,
                                    "Description",
                                    typeof(string),
                                    _settings.GuardrailBeamDefault2.BeamDescription,
                                    "")
                                    .Property.Value.Validator = new PropertyValidatorStringLength(50);
                            }
                            break;

                        case MaterialFormLoad.PostAdd:
                            // Post groups follow the beam pattern: the first group is always
                            // added, and Lookups.PostLookup supplies the type value.
                            _SmartPropertyGrid.AppendManagedProperty(
                                items,
                                (int)MaterialFields.Type,
                                "Post Type",
                                typeof(PostLookupValue),
                                Lookups.PostLookup.GetByID(_settings.GuardrailPostDefault.PostType),
                                "",
                                new PropertyValueDisplayedAsAttribute(false, Lookups.PostLookup.ToArray()));

                            // Short for the same reason as the beam quantity: SaveNewMaterial
                            // unboxes it with a (short) cast.
                            _SmartPropertyGrid.AppendManagedProperty(
                                items,
                                (int)MaterialFields.Quantity,
                                "Quantity",
                                typeof(short),
                                _settings.GuardrailPostDefault.PostQuantity,
                                "");

                            _SmartPropertyGrid.AppendManagedProperty(
                                items,
                                (int)MaterialFields.Size,
                                "Size",
                                typeof(string),
                                _settings.GuardrailPostDefault.PostSize,
                                "")
                                .Property.Value.Validator = new PropertyValidatorStringLength(50);
                             
                             _SmartPropertyGrid.AppendManagedProperty(
                                items,
                                (int)MaterialFields.Description,
                                "Description",
                                typeof(string),
                                _settings.GuardrailPostDefault.PostDescription,
                                "")
                                .Property.Value.Validator = new PropertyValidatorStringLength(50);

                            strSize = _settings.GuardrailPostDefault1.PostSize ?? "";
                            strDescription = _settings.GuardrailPostDefault1.PostDescription ?? "";
                            // Unlike the beam test, this condition leaves out quantity. An extra
                            // post default with only a quantity set, for example type 0, no size
                            // or description and quantity 4, is not shown.
                            if ((_settings.GuardrailPostDefault1.PostType > 0) || (strSize.Length > 0) || (strDescription.Length > 0))
                            {
                                // Add Spacer Row
                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Spacer,
                                    " ",
                                    typeof(string),
                                    "",
                                    "");

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Type,
                                    "Post Type",
                                    typeof(PostLookupValue),
                                    Lookups.PostLookup.GetByID(_settings.GuardrailPostDefault1.PostType),
                                    "",
                                    new PropertyValueDisplayedAsAttribute(false, Lookups.PostLookup.ToArray()));

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Quantity,
                                    "Quantity",
                                    typeof(short),
                                    _settings.GuardrailPostDefault1.PostQuantity,
                                    "");

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Size,
                                    "Size",
                                    typeof(string),
                                    _settings.GuardrailPostDefault1.PostSize,
                                    "")
                                    .Property.Value.Validator = new PropertyValidatorStringLength(50);

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Description,
                                    "Description",
                                    typeof(string),
                                    _settings.GuardrailPostDefault1.PostDescription,
                                    "")
                                    .Property.Value.Validator = new PropertyValidatorStringLength(50);
                            }

                            strSize = _settings.GuardrailPostDefault2.PostSize ?? "";
                            strDescription = _settings.GuardrailPostDefault2.PostDescription ?? "";
                            // The third post group uses the same three-field test as the second.
                            if ((_settings.GuardrailPostDefault2.PostType > 0) || (strSize.Length > 0) || (strDescription.Length > 0))
                            {
                                // Add Spacer Row
                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Spacer,
                                    " ",
                                    typeof(string),
                                    "",
                                    "");

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Type,
                                    "Post Type",
                                    typeof(PostLookupValue),
                                    Lookups.PostLookup.GetByID(_settings.GuardrailPostDefault2.PostType),
                                    "",
                                    new PropertyValueDisplayedAsAttribute(false, Lookups.PostLookup.ToArray()));

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Quantity,
                                    "Quantity",
                                    typeof(short),
                                    _settings.GuardrailPostDefault2.PostQuantity,
                                    "");

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Size,
                                    "Size",
                                    typeof(string),
                                    _settings.GuardrailPostDefault2.PostSize,
                                    "")
                                    .Property.Value.Validator = new PropertyValidatorStringLength(50);

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Description,
                                    "Description",
                                    typeof(string),
                                    _settings.GuardrailPostDefault2.PostDescription,
                                    "")
                                    .Property.Value.Validator = new PropertyValidatorStringLength(50);
                            }
                            break;

                        case MaterialFormLoad.BlockAdd:
                            // Block groups follow the post pattern, with Lookups.BlockLookup
                            // supplying the type value.
                            _SmartPropertyGrid.AppendManagedProperty(
                                items,
                                (int)MaterialFields.Type,
                                "Block Type",
                                typeof(BlockLookupValue),
                                Lookups.BlockLookup.GetByID(_settings.GuardrailBlockDefault.BlockType),
                                "",
                                new PropertyValueDisplayedAsAttribute(false, Lookups.BlockLookup.ToArray()));

                            _SmartPropertyGrid.AppendManagedProperty(
                                items,
                                (int)MaterialFields.Quantity,
                                "Quantity",
                                typeof(short),
                                _settings.GuardrailBlockDefault.BlockQuantity,
                                "");

                            _SmartPropertyGrid.AppendManagedProperty(
                                items,
                                (int)MaterialFields.Size,
                                "Size",
                                typeof(string),
                                _settings.GuardrailBlockDefault.BlockSize,
                                "").Property.Value.Validator = new PropertyValidatorStringLength(50);

                            _SmartPropertyGrid.AppendManagedProperty(
                                items,
                                (int)MaterialFields.Description,
                                "Description",
                                typeof(string),
                                _settings.GuardrailBlockDefault.BlockDescription,
                                "")
                                .Property.Value.Validator = new PropertyValidatorStringLength(50);

                            strSize = _settings.GuardrailBlockDefault1.BlockSize ?? "";
                            strDescription = _settings.GuardrailBlockDefault1.BlockDescription ?? "";
                            // As with posts, only the type, size and description decide whether
                            // this extra block group is shown.
                            if ((_settings.GuardrailBlockDefault1.BlockType > 0) || (strSize.Length > 0) || (strDescription.Length > 0))
                            {
                                // Add Spacer Row
                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Spacer,
                                    " ",
                                    typeof(string),
                                    "",
                                    "");

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Type,
                                    "Block Type",
                                    typeof(BlockLookupValue),
                                    Lookups.BlockLookup.GetByID(_settings.GuardrailBlockDefault1.BlockType),
                                    "",
                                    new PropertyValueDisplayedAsAttribute(false, Lookups.BlockLookup.ToArray()));

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Quantity,
                                    "Quantity",
                                    typeof(short),
                                    _settings.GuardrailBlockDefault1.BlockQuantity,
                                    "");

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Size,
                                    "Size",
                                    typeof(string),
                                    _settings.GuardrailBlockDefault1.BlockSize,
                                    "")
                                    .Property.Value.Validator = new PropertyValidatorStringLength(50);

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Description,
                                    "Description",
                                    typeof(string),
                                    _settings.GuardrailBlockDefault1.BlockDescription,
                                    "")
                                    .Property.Value.Validator = new PropertyValidatorStringLength(50);
                            }

                            strSize = _settings.GuardrailBlockDefault2.BlockSize ?? "";
                            strDescription = _settings.GuardrailBlockDefault2.BlockDescription ?? "";
                            // The third block group uses the same three-field test as the second.
                            if ((_settings.GuardrailBlockDefault2.BlockType > 0) || (strSize.Length > 0) || (strDescription.Length > 0))
                            {
                                // Add Spacer Row
                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Spacer,
                                    " ",
                                    typeof(string),
                                    "",
                                    "");

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Type,
                                    "Block Type",
                                    typeof(BlockLookupValue),
                                    Lookups.BlockLookup.GetByID(_settings.GuardrailBlockDefault2.BlockType),
                                    "",
                                    new PropertyValueDisplayedAsAttribute(false, Lookups.BlockLookup.ToArray()));

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Quantity,
                                    "Quantity",
                                    typeof(short),
                                    _settings.GuardrailBlockDefault2.BlockQuantity,
                                    "");

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Size,
                                    "Size",
                                    typeof(string),
                                    _settings.GuardrailBlockDefault2.BlockSize,
                                    "")
                                    .Property.Value.Validator = new PropertyValidatorStringLength(50);

                                _SmartPropertyGrid.AppendManagedProperty(
                                    items,
                                    (int)MaterialFields.Description,
                                    "Description",
                                    typeof(string),
                                    _settings.GuardrailBlockDefault2.BlockDescription,
                                    "")
                                    .Property.Value.Validator = new PropertyValidatorStringLength(50);
                            }
                            break;
                    }
                }
                else
                {
                    // Blank mode: a single group whose Type row starts at the lookup's GetByID(0)
                    // value. SaveNewMaterial rejects a type whose ID is 0, so this row is coloured
                    // with _RequiredFldColor to mark it as needing a choice.
                    switch (_FormType)
                    {
                        case MaterialFormLoad.BeamAdd:
                            _SmartPropertyGrid.AppendManagedProperty(
                            items,
                            (int)MaterialFields.Type,
                            "Beam Type",
                            typeof(BeamLookupValue),
                            Lookups.BeamLookup.GetByID(0),
                            "",
                            new PropertyValueDisplayedAsAttribute(false, Lookups.BeamLookup.ToArray())).Property.BackColor = _RequiredFldColor;
                            break;

                        case MaterialFormLoad.PostAdd:
                            _SmartPropertyGrid.AppendManagedProperty(
                                items,
                                (int)MaterialFields.Type,
                                "Post Type",
                                typeof(PostLookupValue),
                                Lookups.PostLookup.GetByID(0),
                                "",
                                new PropertyValueDisplayedAsAttribute(false, Lookups.PostLookup.ToArray())).Property.BackColor = _RequiredFldColor;
                            break;

                        case MaterialFormLoad.BlockAdd:
                            _SmartPropertyGrid.AppendManagedProperty(
                            items,
                            (int)MaterialFields.Type,
                            "Block Type",
                            typeof(BlockLookupValue),
                            Lookups.BlockLookup.GetByID(0),
                            "",
                            new PropertyValueDisplayedAsAttribute(false, Lookups.BlockLookup.ToArray())).Property.BackColor = _RequiredFldColor;
                            break;
                    }

                    // Shared by all three material kinds. Writing (short)0 rather than 0 keeps the
                    // boxed value a short; unboxing a boxed int with the (short) cast in
                    // SaveNewMaterial would throw InvalidCastException.
                    _SmartPropertyGrid.AppendManagedProperty(
                        items,
                        (int)MaterialFields.Quantity,
                        "Quantity",
                        typeof(short),
                        (short)0,
                        "");

                    // An empty size with the 50-character limit, matching the rows built from
                    // defaults.
                    _SmartPropertyGrid.AppendManagedProperty(
                        items,
                        (int)MaterialFields.Size,
                        "Size",
                        typeof(string),
                        "",
                        "").Property.Value.Validator = new PropertyValidatorStringLength(50);

                    _SmartPropertyGrid.AppendManagedProperty(
                        items,
                        (int)MaterialFields.Description,
                        "Description",
                        typeof(string),
                        "",
                        "").Property.Value.Validator = new PropertyValidatorStringLength(50);

                }

                // Expanding once, after all groups are added, shows every row at once.
                _SmartPropertyGrid.ExpandProperty(items, true);

                // Force Label column to display entire Item description.
                _SmartPropertyGrid.AdjustLabelColumn();
            }
        #endregion FORM SETUP

        #region DATABASE
        /// <summary>
        /// Turns each row group into one GRAIL_Material record. For each group it reads the type,
        /// stops with a message if the type is 0, inserts only when the quantity is positive, then
        /// deletes the group's four rows and looks for the next Type row. Each insert runs in its
        /// own connection and transaction. Groups handled before a zero type or a failed insert
        /// therefore stay saved, and their rows stay removed.
        /// </summary>
        private void SaveNewMaterial()
        {
            // Starting values, overwritten in every pass by the switch that matches _FormType.
            MaterialType eMaterialType = MaterialType.Beam;
            int TypeID = 0;
            int nID;
            // First lookup of a Type row. Each later pass repeats this lookup at the end of the
            // loop, after the previous group's rows are gone.
            var SelObject = _SmartPropertyGrid.FindProperty((int)MaterialFields.Type);

            // If a Type and Quantity are assigned, create the Material record.
            do
            {

                switch (_FormType)
                {
                    case MaterialFormLoad.BeamAdd:
                        // The cast matches the lookup type the add rows were built with for this
                        // mode.
                        TypeID = ((BeamLookupValue) SelObject.Property.Value.GetValue()).ID;
                        eMaterialType = MaterialType.Beam;
                        break;

                    case MaterialFormLoad.PostAdd:
                        TypeID = ((PostLookupValue) SelObject.Property.Value.GetValue()).ID;
                        eMaterialType = MaterialType.Post;
                        break;

                    case MaterialFormLoad.BlockAdd:
                        TypeID = ((BlockLookupValue)SelObject.Property.Value.GetValue()).ID;
                        eMaterialType = MaterialType.Block;
                        break;
                }
                // A zero type stops the whole save. For example, with three groups where the
                // second has no type, the first is inserted and removed, the message appears, and
                // the form stays open showing the second and third groups for another Save.
                if (TypeID == 0)
                {
                    MessageBox.Show(this, "Please choose a type.", @"Choose Type",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk);
                    
                    return;
                }
                {

                    SelObject = _SmartPropertyGrid.FindProperty((int) MaterialFields.Quantity);
                    // The Quantity row was created as short, so this unboxing cast matches it. A
                    // group with quantity 0 or below gets no insert, but its rows are still
                    // deleted further down.
                    short nQuantity = (short) SelObject.Property.Value.GetValue();
                    if (nQuantity > 0)
                    {
                        SelObject = _SmartPropertyGrid.FindProperty((int) MaterialFields.Size);
                        // The ?? "" stores an empty string when the converted value comes back
                        // null; the same applies to the description below.
                        string strSize = SelObject.Property.Value.GetValue().ToSafeString() ?? "";
                        SelObject = _SmartPropertyGrid.FindProperty((int) MaterialFields.Description);
                        string strDescription = SelObject.Property.Value.GetValue().ToSafeString() ?? "";
                        // The new ID comes from CoreUtils.GenerateNewID, given the table, its ID
                        // column, the GrailID column and this guardrail's ID. It is requested
                        // before the connection and transaction below are opened.
                        nID = CoreUtils.GenerateNewID(OMDAL.ConnectionProvider, "GRAIL_Material", "ID", "GrailID",
                                                      _Guardrail.ID);

                        using (var connection = OMDAL.ConnectionProvider.CreateConnection(true))
                        {
                            connection.Open();

                            using (var tran = connection.BeginTransaction())
                            {
                                try
                                {
                                    // Parameters are passed as alternating name and value pairs.
                                    // @Material receives the MaterialType value chosen for this
                                    // mode.
                                    Inline.ExecuteNonQuery(tran, @"INSERT INTO GRAIL_Material (ID, GrailID, Material, Type, sSize, Quantity, sDesc )
                                       VALUES (@ID, @GuardrailID, @Material, @Type, @Size, @Quantity, @Description)",
                                                           new object[]
                                                               {
                                                                   "@ID", nID,
                                                                   "@GuardrailID", _Guardrail.ID,
                                                                   "@Material", eMaterialType,
                                                                   "@Type", TypeID,
                                                                   "@Size", strSize,
                                                                   "@Quantity", nQuantity,
                                                                   "@Description", strDescription
                                                               });
                                    // Each group is committed on its own, so a later failure
                                    // cannot undo the groups already saved.
                                    tran.Commit();
                                }
                                catch (Exception ex)
                                {
                                    // Rolls back and rethrows as GuardrailOMException. The
                                    // exception leaves the loop before this group's rows are
                                    // deleted, so the error appears through _SaveButton_Click with
                                    // this group and any later ones still on screen.
                                    tran.Rollback();
                                    throw new GuardrailOMException("Failed inserting Guardrail Material into the database.", ex);
                                }
                            }

                            connection.Close();
                        }
                    }
                }

                // Rows are deleted only after a group is handled, so the next Type lookup reaches
                // the following group. Deleting each of the four ids once removes exactly one
                // group.
                SelObject = _SmartPropertyGrid.FindProperty((int) MaterialFields.Type);
                _SmartPropertyGrid.DeleteProperty(SelObject);
                SelObject = _SmartPropertyGrid.FindProperty((int) MaterialFields.Size);
                _SmartPropertyGrid.DeleteProperty(SelObject);
                SelObject = _SmartPropertyGrid.FindProperty((int) MaterialFields.Description);
                _SmartPropertyGrid.DeleteProperty(SelObject);
                SelObject = _SmartPropertyGrid.FindProperty((int)MaterialFields.Quantity);
                _SmartPropertyGrid.DeleteProperty(SelObject);
                SelObject = null;
                // The loop ends once this lookup returns no property, or one whose id is not Type.
                // That happens after the last group has been deleted.
                SelObject = _SmartPropertyGrid.FindProperty((int)MaterialFields.Type);
            } while (SelObject.Property != null && SelObject.Property.Id == (int)MaterialFields.Type);
            // Callers see DialogResult.OK only after every group has been handled without a zero
            // type or a failed insert.
            DialogResult = DialogResult.OK; 
            Close();
        }
        #endregion DATABASE

        /// <summary>
        /// Ids for the add and edit rows, used by FindProperty and DeleteProperty. All of them are
        /// negative, so none equals 0, the id of the root category in add mode.
        /// </summary>
        private enum MaterialFields
        {
            Type = -1,
            Quantity = -2,
            Size = -3,
            Description = -4,
            /// <summary>
            /// Given only to the separator rows between default groups, so the save loop's lookups
            /// and deletes never touch them.
            /// </summary>
            Spacer = -5,
        }
    }
}
