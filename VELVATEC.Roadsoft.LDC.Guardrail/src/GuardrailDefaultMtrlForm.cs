/*
 * Edits up to three default material sets for one guardrail part kind in a single property grid.
 * The constructor's string picks the kind: Beam, Post or Block. On Load the form asks the data
 * manager how many sets are stored, builds all three slot objects from the manager's settings,
 * fills the grid with the visible sets and hooks their change events. Hyperlink rows in the grid
 * add a set, or delete one by shifting the later set down and saving the affected slots at once.
 * The Save button moves the slots that hold any value to the front, saves the counted slots, and
 * hands all three objects and the checkbox state to the data manager. The three kinds run through
 * parallel code paths that share the grid control and the same structure, so each path mirrors the
 * others.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.LDC.Guardrail;
using VELVATEC.Roadsoft.Guardrail.OM;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;

#endregion

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    /// <summary>
    ///     The Default Material Form
    /// </summary>
    public class GuardrailDefaultMtrlForm : RSLDCBaseDockableForm
    {
        #region Private Member Variables
        /// <summary>
        /// Fixed number of default slots per kind. It sizes the three arrays, bounds every loop
        /// over them, caps the Add link, and is the Delete Id that clears the last slot instead of
        /// shifting.
        /// </summary>
        private const short _maxSets = 3;

        /// <summary>
        /// Supplies the settings that slot objects are built from and the stored counts. It also
        /// receives the saved defaults and the checkbox choice.
        /// </summary>
        private GuardrailDataManager _graildm;
        /// <summary>
        /// Selects the kind. Every switch in the form compares it to the exact strings Beam, Post
        /// and Block, so any other value makes Load, the link handler and Save skip all
        /// kind-specific work.
        /// </summary>
        private string _defaultType;

        /// <summary>
        /// One slot per default set, indexed 0 to _maxSets - 1, and that index is also what the
        /// slot's constructor and Save receive. Only the array for the form's kind is filled on
        /// Load; the other two keep null entries.
        /// </summary>
        private GuardrailDefaults_Beam[] _GuardrailDefaultBeam = new GuardrailDefaults_Beam[_maxSets];
        private GuardrailDefaults_Post[] _GuardrailDefaultPost = new GuardrailDefaults_Post[_maxSets];
        private GuardrailDefaults_Block[] _GuardrailDefaultBlock = new GuardrailDefaults_Block[_maxSets];

        /// <summary>
        /// Number of sets shown in the grid for each kind. Only the counter for the form's kind is
        /// used, and it stays between 1 and _maxSets: GetCount never returns 0, Add undoes
        /// overflow, and Delete links exist only when at least two sets are shown.
        /// </summary>
        private short _beamCount;
        private short _postCount;
        private short _blockCount;
        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="GuardrailDefaultMtrlForm" /> class.
        /// </summary>
        public GuardrailDefaultMtrlForm(GuardrailDataManager graildm, string defaultType)
        {
            // Must run first because it creates _SaveButton and _SmartPropertyGrid, which the next
            // lines use.
            InitializeComponent();

            _SaveButton.Image = Shared.Properties.Resources.add;
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

            // Grid filling waits for Load. By then the data manager and kind below have been
            // stored, so Load can rely on both.
            Load += GuardrailDefaultMtrlForm_Load;

            _graildm = graildm;
            _defaultType = defaultType;
        }

        /// <summary>
        ///     Loads this instance.
        /// </summary>
        private void GuardrailDefaultMtrlForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Each case follows the same order: read the stored count, set captions, build all
                // three slot objects, fill the grid, subscribe to change events, then set the
                // checkbox.
                switch (_defaultType)
                {
                    case "Beam":
                        // GetCount yields 1 when the manager reports 0 or throws, so the grid
                        // always shows at least the first set.
                        _beamCount = GetCount(_defaultType);
                        
                        // The title and checkbox caption replace the designer's generic text with
                        // the chosen kind.
                        Text = "Beam Default";
                        _UseDefaultsCheckbox.Text = "Always apply Beam Defaults to new Guardrails";

                        // All _maxSets slots are built even when fewer are shown. This lets Add
                        // reveal a slot, and lets Save hand all three to the data manager.
                        for (int i = 0; i < _maxSets; i++)
                            _GuardrailDefaultBeam[i] = new GuardrailDefaults_Beam(_graildm.LDCManager.Settings, i); // the id # that the prop grid will point to
                        PopulateGuardrailGrid_Beam();
                        // Handlers are attached only after the grid is filled, so only edits made
                        // later reach _GuardrailDefault_PropertyChanged and enable Save.
                        for (int i = 0; i < _maxSets; i++)
                            _GuardrailDefaultBeam[i].PropertyChanged += _GuardrailDefault_PropertyChanged;

                        // Setting Checked here can raise CheckedChanged and enable Save. The Shown
                        // handler, which runs after Load, disables it again.
                        _UseDefaultsCheckbox.Checked = _graildm.UseBeamDefaults;

                        break;

                    case "Post":
                        // Same sequence as the Beam case, applied to the post slots, _postCount
                        // and UsePostDefaults.
                        _postCount = GetCount(_defaultType);

                        Text = "Post Default";
                        _UseDefaultsCheckbox.Text = "Always apply Post Defaults to new Guardrails";

                        for (int i = 0; i < _maxSets; i++)
                            _GuardrailDefaultPost[i] = new GuardrailDefaults_Post(_graildm.LDCManager.Settings, i); // the id that the prop grid will point to
                        PopulateGuardrailGrid_Post();
                        for (int i = 0; i < _maxSets; i++)
                            _GuardrailDefaultPost[i].PropertyChanged += _GuardrailDefault_PropertyChanged;

                        _UseDefaultsCheckbox.Checked = _graildm.UsePostDefaults;

                        break;

                    case "Block":
                        // Same sequence as the Beam case, applied to the block slots, _blockCount
                        // and UseBlockDefaults.
                        _blockCount = GetCount(_defaultType);

                        Text = "Block Default";
                        _UseDefaultsCheckbox.Text = "Always apply Block Defaults to new Guardrails";

                        for (int i = 0; i < _maxSets; i++)
                            _GuardrailDefaultBlock[i] = new GuardrailDefaults_Block(_graildm.LDCManager.Settings, i); // the id # that the prop grid will point to
                        PopulateGuardrailGrid_Block();
                        for (int i = 0; i < _maxSets; i++)
                            _GuardrailDefaultBlock[i].PropertyChanged += _GuardrailDefault_PropertyChanged;

                        _UseDefaultsCheckbox.Checked = _graildm.UseBlockDefaults;

                        break;
                }
            }
            catch (Exception err)
            {
                // A failure while building slots or the grid is reported to the user, and the form
                // stays open with whatever was built before it.
                CommonUtils.DisplayException(err, this);
            }

        }

        /// <summary>
        ///     On shown this is used to disable the Save button so that it was not click
        ///     upon entering the form.
        /// </summary>
        private void GuardrailDefaultMtrlForm_Shown(object sender, EventArgs e)
        {
            // Shown fires after Load, so this clears any enabled state left by setting the
            // checkbox during Load. Save then stays disabled until the user changes something.
            _SaveButton.Enabled = false;
        }

        /// <summary>
        ///     Causes the Save button to be enabled so that it may 
        ///     save with the property has has been changed.
        /// </summary>
        private void _UseDefaultsCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Any toggle enables Save, including a toggle back to the original value.
            if (!_SaveButton.Enabled)
            {
                _SaveButton.Enabled = true;
            }
        }

        /// <summary>
        ///     Enables the Save button when a default value changes.
        /// </summary>
        private void _GuardrailDefault_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Raised by any hooked slot object of the shown kind. The sender and property name
                // are not inspected.
                _SaveButton.Enabled = true;
            }
            catch (Exception err)
            {
                CommonUtils.DisplayException(err, this);
            }
        }

        /// <summary>
        ///     Event triggers when a delete or add link is clicked on the property grid
        /// </summary>
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                switch (_defaultType)
                {
                    case "Beam":
                        // The populate methods set Tag to either Delete or Add; any other tag
                        // matches no case and nothing happens.
                        switch (e.PropertyEnum.Property.Tag.ToString())
                        {
                            case "Delete":
                                // The Delete link's Id equals its 1-based set number, so Id - 1 is
                                // the slot to remove, and Id is 2 or 3 because set 1 has no link.
                                // Deleting set 3 just clears slot 2. Deleting set 2 moves slot 2's
                                // values into slot 1 and clears slot 2. For example, with three
                                // sets, set 3's material, size, description and quantity end up in
                                // slot 1.
                                if (e.PropertyEnum.Property.Id == _maxSets)
                                {
                                    _GuardrailDefaultBeam[e.PropertyEnum.Property.Id - 1].BeamType = null;
                                    _GuardrailDefaultBeam[e.PropertyEnum.Property.Id - 1].BeamSize = null;
                                    _GuardrailDefaultBeam[e.PropertyEnum.Property.Id - 1].BeamDescription = null;
                                    _GuardrailDefaultBeam[e.PropertyEnum.Property.Id - 1].BeamQuantity = 0;
                                }
                                else
                                {
                                    // move all sets above that one down a set...
                                    _GuardrailDefaultBeam[e.PropertyEnum.Property.Id - 1].BeamType = _GuardrailDefaultBeam[e.PropertyEnum.Property.Id].BeamType;
                                    _GuardrailDefaultBeam[e.PropertyEnum.Property.Id - 1].BeamSize = _GuardrailDefaultBeam[e.PropertyEnum.Property.Id].BeamSize;
                                    _GuardrailDefaultBeam[e.PropertyEnum.Property.Id - 1].BeamDescription = _GuardrailDefaultBeam[e.PropertyEnum.Property.Id].BeamDescription;
                                    _GuardrailDefaultBeam[e.PropertyEnum.Property.Id - 1].BeamQuantity = _GuardrailDefaultBeam[e.PropertyEnum.Property.Id].BeamQuantity;
                                    _GuardrailDefaultBeam[e.PropertyEnum.Property.Id].BeamType = null;
                                    _GuardrailDefaultBeam[e.PropertyEnum.Property.Id].BeamSize = null;
                                    _GuardrailDefaultBeam[e.PropertyEnum.Property.Id].BeamDescription = null;
                                    _GuardrailDefaultBeam[e.PropertyEnum.Property.Id].BeamQuantity = 0;
                                    // The vacated slot is saved in its cleared state under its own
                                    // index, before the slot below it is saved.
                                    _GuardrailDefaultBeam[e.PropertyEnum.Property.Id].Save(e.PropertyEnum.Property.Id);
                                }
                                // Runs in both branches: slot Id - 1 is saved either cleared or
                                // holding the shifted values.
                                _GuardrailDefaultBeam[e.PropertyEnum.Property.Id - 1].Save(e.PropertyEnum.Property.Id - 1);

                                // The count stays at 1 or more, because a Delete link only exists
                                // when two or more sets are shown. The grid is rebuilt so the
                                // links and Ids match the new count.
                                _beamCount--;
                                PopulateGuardrailGrid_Beam();
                                break;

                            case "Add":
                                // Add only grows the visible count. The revealed slot shows
                                // whatever values its object already holds, and nothing is saved
                                // until Save is clicked.
                                _beamCount++;
                                // The count is incremented first and undone on overflow. At 3 sets
                                // it goes to 4, the message appears, and it returns to 3 without
                                // rebuilding the grid.
                                if (_beamCount > _maxSets)
                                {
                                    MessageBox.Show(this, "You have reached the maximum number of beam default sets.", "Maximum Reached", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    _beamCount--;
                                    break;
                                }
                                PopulateGuardrailGrid_Beam();
                                break;
                        }
                        break;
                    // Same delete-shift and add logic as Beam, applied to the post slots and
                    // _postCount.
                    case "Post":
                        switch (e.PropertyEnum.Property.Tag.ToString())
                        {
                            case "Delete":
                                // As for beams, Id 3 clears the last slot and Id 2 pulls slot 2
                                // down into slot 1.
                                if (e.PropertyEnum.Property.Id == _maxSets)
                                {
                                    _GuardrailDefaultPost[e.PropertyEnum.Property.Id - 1].PostType = null;
                                    _GuardrailDefaultPost[e.PropertyEnum.Property.Id - 1].PostSize = null;
                                    _GuardrailDefaultPost[e.PropertyEnum.Property.Id - 1].PostDescription = null;
                                    _GuardrailDefaultPost[e.PropertyEnum.Property.Id - 1].PostQuantity = 0;
                                }
                                else
                                {
                                    // move all sets above that one down a set...
                                    _GuardrailDefaultPost[e.PropertyEnum.Property.Id - 1].PostType = _GuardrailDefaultPost[e.PropertyEnum.Property.Id].PostType;
                                    _GuardrailDefaultPost[e.PropertyEnum.Property.Id - 1].PostSize = _GuardrailDefaultPost[e.PropertyEnum.Property.Id].PostSize;
                                    _GuardrailDefaultPost[e.PropertyEnum.Property.Id - 1].PostDescription = _GuardrailDefaultPost[e.PropertyEnum.Property.Id].PostDescription;
                                    _GuardrailDefaultPost[e.PropertyEnum.Property.Id - 1].PostQuantity = _GuardrailDefaultPost[e.PropertyEnum.Property.Id].PostQuantity;
                                    _GuardrailDefaultPost[e.PropertyEnum.Property.Id].PostType = null;
                                    _GuardrailDefaultPost[e.PropertyEnum.Property.Id].PostSize = null;
                                    _GuardrailDefaultPost[e.PropertyEnum.Property.Id].PostDescription = null;
                                    _GuardrailDefaultPost[e.PropertyEnum.Property.Id].PostQuantity = 0;
                                    _GuardrailDefaultPost[e.PropertyEnum.Property.Id].Save(e.PropertyEnum.Property.Id);
                                }
                                _GuardrailDefaultPost[e.PropertyEnum.Property.Id - 1].Save(e.PropertyEnum.Property.Id - 1);

                                _postCount--;
                                PopulateGuardrailGrid_Post();
                                break;

                            case "Add":
                                _postCount++;
                                if (_postCount > _maxSets)
                                {
                                    MessageBox.Show(this, "You have reached the maximum number of post default sets.", "Maximum Reached", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    _postCount--;
                                    break;
                                }
                                PopulateGuardrailGrid_Post();
                                break;
                        }
                        break;
                    // Same delete-shift and add logic as Beam, applied to the block slots and
                    // _blockCount.
                    case "Block":
                        switch (e.PropertyEnum.Property.Tag.ToString())
                        {
                            case "Delete":
                                // As for beams, Id 3 clears the last slot and Id 2 pulls slot 2
                                // down into slot 1.
                                if (e.PropertyEnum.Property.Id == _maxSets)
                                {
                                    _GuardrailDefaultBlock[e.PropertyEnum.Property.Id - 1].BlockType = null;
                                    _GuardrailDefaultBlock[e.PropertyEnum.Property.Id - 1].BlockSize = null;
                                    _GuardrailDefaultBlock[e.PropertyEnum.Property.Id - 1].BlockDescription = null;
                                    _GuardrailDefaultBlock[e.PropertyEnum.Property.Id - 1].BlockQuantity = 0;
                                }
                                else
                                {
                                    // move all sets above that one down a set...
                                    _GuardrailDefaultBlock[e.PropertyEnum.Property.Id - 1].BlockType = _GuardrailDefaultBlock[e.PropertyEnum.Property.Id].BlockType;
                                    _GuardrailDefaultBlock[e.PropertyEnum.Property.Id - 1].BlockSize = _GuardrailDefaultBlock[e.PropertyEnum.Property.Id].BlockSize;
                                    _GuardrailDefaultBlock[e.PropertyEnum.Property.Id - 1].BlockDescription = _GuardrailDefaultBlock[e.PropertyEnum.Property.Id].BlockDescription;
                                    _GuardrailDefaultBlock[e.PropertyEnum.Property.Id - 1].BlockQuantity = _GuardrailDefaultBlock[e.PropertyEnum.Property.Id].BlockQuantity;
                                    _GuardrailDefaultBlock[e.PropertyEnum.Property.Id].BlockType = null;
                                    _GuardrailDefaultBlock[e.PropertyEnum.Property.Id].BlockSize = null;
                                    _GuardrailDefaultBlock[e.PropertyEnum.Property.Id].BlockDescription = null;
                                    _GuardrailDefaultBlock[e.PropertyEnum.Property.Id].BlockQuantity = 0;
                                    _GuardrailDefaultBlock[e.PropertyEnum.Property.Id].Save(e.PropertyEnum.Property.Id);
                                }
                                _GuardrailDefaultBlock[e.PropertyEnum.Property.Id - 1].Save(e.PropertyEnum.Property.Id - 1);

                                _blockCount--;
                                PopulateGuardrailGrid_Block();
                                break;

                            case "Add":
                                _blockCount++;
                                if (_blockCount > _maxSets)
                                {
                                    MessageBox.Show(this, "You have reached the maximum number of block default sets.", "Maximum Reached", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    _blockCount--;
                                    break;
                                }
                                PopulateGuardrailGrid_Block();
                                break;
                        }
                        break;
                }
            }
            catch (Exception err)
            {
                // If an exception is thrown, the count change and grid rebuild after it in that
                // case are skipped.
                CommonUtils.DisplayException(err, this);
            }

        }

        /// <summary>
        ///     Save button click.
        /// </summary>
        private void _SaveButton_Click(object sender, EventArgs e)
        {
            // Set inside the try when slots are moved, and read after the try. The grid is then
            // rebuilt even if a later step inside the try threw.
            bool reloadGrid = false;
            try
            {
                switch (_defaultType)
                {
                    case "Beam":
                        {
                            // Check the graildm valid ones vs form valid ones to determine if degradation is needed
                            var graildmValidObjects = new System.Collections.Generic.List<GuardrailDefaults_Beam>();
                            // A slot counts as holding data when any field is set: a non-empty
                            // description or size, a quantity above zero, or a type whose ID is
                            // above zero.
                            for (int i = 0; i < _maxSets; i++)
                            {
                                GuardrailDefaults_Beam graildmDef = _GuardrailDefaultBeam[i];
                                if (!graildmDef.BeamDescription.IsNullOrEmpty() || graildmDef.BeamQuantity > 0 || !graildmDef.BeamSize.IsNullOrEmpty() || (graildmDef.BeamType != null && graildmDef.BeamType.ID > 0))
                                {
                                    graildmValidObjects.Add(graildmDef);
                                }
                            }

                            // A mismatch means the filled slots differ from the shown count, so
                            // the filled slots are moved to the front in order. Example: three
                            // sets are shown and slot 1 is blank, giving two valid slots, 0 and 2.
                            // Slot 0 keeps its values, slot 1 takes slot 2's values, and slot 2 is
                            // cleared.
                            if (graildmValidObjects.Count != _beamCount)
                            {
                                reloadGrid = true;

                                for (int i = 0; i < _maxSets; i++)
                                {
                                    // The list holds the same objects as the array, and list entry
                                    // i always sits at array index i or later. Copying in
                                    // ascending order therefore reads each source before any write
                                    // reaches it.
                                    if (i < graildmValidObjects.Count)
                                    {
                                        // Push defaults back into array with updated values
                                        _GuardrailDefaultBeam[i].BeamDescription = graildmValidObjects[i].BeamDescription;
                                        _GuardrailDefaultBeam[i].BeamQuantity = graildmValidObjects[i].BeamQuantity;
                                        _GuardrailDefaultBeam[i].BeamSize = graildmValidObjects[i].BeamSize;

                                        // The type is copied field by field into the slot's
                                        // existing type object; the reference itself is not
                                        // replaced.
                                        _GuardrailDefaultBeam[i].BeamType.Abbreviation = graildmValidObjects[i].BeamType.Abbreviation;
                                        _GuardrailDefaultBeam[i].BeamType.Description = graildmValidObjects[i].BeamType.Description;
                                        _GuardrailDefaultBeam[i].BeamType.ID = graildmValidObjects[i].BeamType.ID;
                                        _GuardrailDefaultBeam[i].BeamType.Name = graildmValidObjects[i].BeamType.Name;
                                    }
                                    else
                                    {
                                        _GuardrailDefaultBeam[i].BeamDescription = null;
                                        _GuardrailDefaultBeam[i].BeamQuantity = 0;
                                        _GuardrailDefaultBeam[i].BeamSize = null;
                                        // Emptied slots get the lookup entry fetched by ID 0. The
                                        // validity test above only counts types with an ID above
                                        // 0.
                                        _GuardrailDefaultBeam[i].BeamType = Lookups.BeamLookup.GetByID(0);
                                    }
                                }
                            }

                            // Only the first _beamCount slots are saved, using 0-based indexes. In
                            // the example above _beamCount is still 3, so the cleared third slot
                            // is saved too. When no moving ran, slots past the count are not
                            // saved.
                            for (int i = 1; i <= _beamCount; i++)
                                _GuardrailDefaultBeam[i - 1].Save(i - 1);

                            // All three slot objects are handed over whatever the count, followed
                            // by the checkbox choice.
                            _graildm.DefaultGuardrailBeam = _GuardrailDefaultBeam[0];
                            _graildm.DefaultGuardrailBeam1 = _GuardrailDefaultBeam[1];
                            _graildm.DefaultGuardrailBeam2 = _GuardrailDefaultBeam[2];
                            _graildm.UseBeamDefaults = _UseDefaultsCheckbox.Checked;
                            break;
                        }
                    case "Post":
                        {
                            var graildmValidObjects = new System.Collections.Generic.List<GuardrailDefaults_Post>();
                            // Same validity test as for beams, using the post fields.
                            for (int i = 0; i < _maxSets; i++)
                            {
                                GuardrailDefaults_Post graildmDef = _GuardrailDefaultPost[i];
                                if (!graildmDef.PostDescription.IsNullOrEmpty() || graildmDef.PostQuantity > 0 || !graildmDef.PostSize.IsNullOrEmpty() || (graildmDef.PostType != null && graildmDef.PostType.ID > 0))
                                {
                                    graildmValidObjects.Add(graildmDef);
                                }
                            }

                            // Same compaction as for beams: filled post slots move to the front
                            // and the rest are cleared, with the post lookup entry fetched by ID 0
                            // as their type.
                            if (graildmValidObjects.Count != _postCount)
                            {
                                reloadGrid = true;

                                for (int i = 0; i < _maxSets; i++)
                                {
                                    if (i < graildmValidObjects.Count)
                                    {
                                        _GuardrailDefaultPost[i].PostDescription = graildmValidObjects[i].PostDescription;
                                        _GuardrailDefaultPost[i].PostQuantity = graildmValidObjects[i].PostQuantity;
                                        _GuardrailDefaultPost[i].PostSize = graildmValidObjects[i].PostSize;
                                        
                                        _GuardrailDefaultPost[i].PostType.Abbreviation = graildmValidObjects[i].PostType.Abbreviation;
                                        _GuardrailDefaultPost[i].PostType.Description = graildmValidObjects[i].PostType.Description;
                                        _GuardrailDefaultPost[i].PostType.ID = graildmValidObjects[i].PostType.ID;
                                        _GuardrailDefaultPost[i].PostType.Name = graildmValidObjects[i].PostType.Name;
                                    }
                                    else
                                    {
                                        _GuardrailDefaultPost[i].PostDescription = null;
                                        _GuardrailDefaultPost[i].PostQuantity = 0;
                                        _GuardrailDefaultPost[i].PostSize = null;
                                        _GuardrailDefaultPost[i].PostType = Lookups.PostLookup.GetByID(0);
                                    }
                                }
                            }

                            // Saves post slots 0 to _postCount - 1; the data manager then receives
                            // all three slots and UsePostDefaults.
                            for (int i = 1; i <= _postCount; i++)
                                _GuardrailDefaultPost[i - 1].Save(i - 1);

                            _graildm.DefaultGuardrailPost = _GuardrailDefaultPost[0];
                            _graildm.DefaultGuardrailPost1 = _GuardrailDefaultPost[1];
                            _graildm.DefaultGuardrailPost2 = _GuardrailDefaultPost[2];
                            _graildm.UsePostDefaults = _UseDefaultsCheckbox.Checked;
                            break;
                        }
                    case "Block":
                        {
                            var graildmValidObjects = new System.Collections.Generic.List<GuardrailDefaults_Block>();
                            // Same validity test as for beams, using the block fields.
                            for (int i = 0; i < _maxSets; i++)
                            {
                                GuardrailDefaults_Block graildmDef = _GuardrailDefaultBlock[i];
                                if (!graildmDef.BlockDescription.IsNullOrEmpty() || graildmDef.BlockQuantity > 0 || !graildmDef.BlockSize.IsNullOrEmpty() || (graildmDef.BlockType != null && graildmDef.BlockType.ID > 0))
                                {
                                    graildmValidObjects.Add(graildmDef);
                                }
                            }

                            // Same compaction as for beams: filled block slots move to the front
                            // and the rest are cleared, with the block lookup entry fetched by ID
                            // 0 as their type.
                            if (graildmValidObjects.Count != _blockCount)
                            {
                                reloadGrid = true;

                                for (int i = 0; i < _maxSets; i++)
                                {
                                    if (i < graildmValidObjects.Count)
                                    {
                                        _GuardrailDefaultBlock[i].BlockDescription = graildmValidObjects[i].BlockDescription;
                                        _GuardrailDefaultBlock[i].BlockQuantity = graildmValidObjects[i].BlockQuantity;
                                        _GuardrailDefaultBlock[i].BlockSize = graildmValidObjects[i].BlockSize;

                                        _GuardrailDefaultBlock[i].BlockType.Abbreviation = graildmValidObjects[i].BlockType.Abbreviation;
                                        _GuardrailDefaultBlock[i].BlockType.Description = graildmValidObjects[i].BlockType.Description;
                                        _GuardrailDefaultBlock[i].BlockType.ID = graildmValidObjects[i].BlockType.ID;
                                        _GuardrailDefaultBlock[i].BlockType.Name = graildmValidObjects[i].BlockType.Name;
                                    }
                                    else
                                    {
                                        _GuardrailDefaultBlock[i].BlockDescription = null;
                                        _GuardrailDefaultBlock[i].BlockQuantity = 0;
                                        _GuardrailDefaultBlock[i].BlockSize = null;
                                        _GuardrailDefaultBlock[i].BlockType = Lookups.BlockLookup.GetByID(0);
                                    }
                                }
                            }

                            // Saves block slots 0 to _blockCount - 1; the data manager then
                            // receives all three slots and UseBlockDefaults.
                            for (int i = 1; i <= _blockCount; i++)
                                _GuardrailDefaultBlock[i - 1].Save(i - 1);

                            _graildm.DefaultGuardrailBlock = _GuardrailDefaultBlock[0];
                            _graildm.DefaultGuardrailBlock1 = _GuardrailDefaultBlock[1];
                            _graildm.DefaultGuardrailBlock2 = _GuardrailDefaultBlock[2];
                            _graildm.UseBlockDefaults = _UseDefaultsCheckbox.Checked;
                            break;
                        }
                }

                // Reached only when the whole save path finished without an exception. On failure
                // Save stays enabled and can be clicked again.
                _SaveButton.Enabled = false;
            }
            catch (Exception err)
            {
                CommonUtils.DisplayException(err, this);
            }
            // After moving, the count is reread from the data manager rather than taken from the
            // number of valid slots, and the grid is rebuilt with it.
            if (reloadGrid)
            {
                switch (_defaultType)
                {
                    case "Beam":
                        _beamCount = GetCount(_defaultType);
                        PopulateGuardrailGrid_Beam();
                        break;
                    case "Post":
                        _postCount = GetCount(_defaultType);
                        PopulateGuardrailGrid_Post();
                        break;
                    case "Block":
                        _blockCount = GetCount(_defaultType);
                        PopulateGuardrailGrid_Block();
                        break;
                }
            }
        }

        /// <summary>
        ///     Populates the Guardrail grids.
        ///     This populates grid fresh dump.
        /// </summary>
        private void PopulateGuardrailGrid_Beam()
        {
            // Grid ids tie rows to sets: each set's four rows share one id, and a Delete link's Id
            // is set to its set number. With three sets, set 1's rows use 1. The link for set 2 is
            // appended with 1 and given Id 2, and set 2's rows use 2. The link for set 3 is
            // appended with 2 and given Id 3, and set 3's rows and the Add link use 3.
            int id = 1;
            // Clearing first lets this method rebuild the grid from scratch after every load, add,
            // delete or reloading save.
            this._SmartPropertyGrid.Clear();
            PropertyGrid pg = _SmartPropertyGrid;

            // The root category uses id 0, below every set id.
            PropertyEnumerator en = pg.AppendRootCategory(0, "Guardrail Beam");

            // Each row binds by property name to a slot object, so grid edits change that object's
            // property. Material passes the beam lookup array to PropertyValueDisplayedAsAttribute
            // as the values it offers.
            pg.AppendProperty(en, id, "Material", _GuardrailDefaultBeam[0], "BeamType", "", new PropertyValueDisplayedAsAttribute(false, Lookups.BeamLookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(en, id, "Size", _GuardrailDefaultBeam[0], "BeamSize", "");
            // Descriptions are limited to 50 characters by the grid's length validator.
            _SmartPropertyGrid.AppendProperty(en, id, "Description", _GuardrailDefaultBeam[0], "BeamDescription", "").Property.Value.Validator = new PropertyValidatorStringLength(50);
            _SmartPropertyGrid.AppendProperty(en, id, "Quantity", _GuardrailDefaultBeam[0], "BeamQuantity", "");


            // Set 1 is always shown without a Delete link. Sets 2 up to the count each get a
            // Delete link placed above their rows.
            for (int i = 2; i <= _beamCount; i++)
            {
                // id++ passes the old value to the link and then advances. The link is appended
                // under the previous set's id, and then its Id is set to the new set number, which
                // the click handler turns into slot Id - 1.
                PropertyEnumerator enuh = this._SmartPropertyGrid.AppendHyperLinkProperty(en, id++, string.Concat("Delete Beam Default ", i.ToString(), "..."), "");
                enuh.Property.Tag = "Delete";
                enuh.Property.Id = id;
                pg.AppendProperty(en, id, "Material", _GuardrailDefaultBeam[i - 1], "BeamType", "", new PropertyValueDisplayedAsAttribute(false, Lookups.BeamLookup.ToArray()));
                _SmartPropertyGrid.AppendProperty(en, id, "Size", _GuardrailDefaultBeam[i - 1], "BeamSize", "");
                _SmartPropertyGrid.AppendProperty(en, id, "Description", _GuardrailDefaultBeam[i - 1], "BeamDescription", "").Property.Value.Validator = new PropertyValidatorStringLength(50);
                _SmartPropertyGrid.AppendProperty(en, id, "Quantity", _GuardrailDefaultBeam[i - 1], "BeamQuantity", "");
            }

            // The Add link is always appended, even at the maximum, and the click handler refuses
            // a fourth set. The handler switches on its Tag.
            PropertyEnumerator enu = this._SmartPropertyGrid.AppendHyperLinkProperty(en, id, "Add Beam Default...", "");
            enu.Property.Tag = "Add";

            // The label column is sized after every set's rows exist, then the grid is repainted.
            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }

        /// <summary>
        ///     Populates the Guardrail grids.
        ///     This populates grid fresh dump.
        /// </summary>
        private void PopulateGuardrailGrid_Post()
        {
            // Same layout and Id scheme as PopulateGuardrailGrid_Beam, bound to the post slots,
            // _postCount and the post lookup.
            int id = 1;
            this._SmartPropertyGrid.Clear();
            PropertyGrid pg = _SmartPropertyGrid;

            PropertyEnumerator en = pg.AppendRootCategory(0, "Guardrail Post");

            pg.AppendProperty(en, id, "Material", _GuardrailDefaultPost[0], "PostType", "", new PropertyValueDisplayedAsAttribute(false, Lookups.PostLookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(en, id, "Size", _GuardrailDefaultPost[0], "PostSize", "");
            _SmartPropertyGrid.AppendProperty(en, id, "Description", _GuardrailDefaultPost[0], "PostDescription", "").Property.Value.Validator = new PropertyValidatorStringLength(50);
            _SmartPropertyGrid.AppendProperty(en, id, "Quantity", _GuardrailDefaultPost[0], "PostQuantity", "");


            for (int i = 2; i <= _postCount; i++)
            {
                // The link is appended under the previous id, then given Id i so the click handler
                // finds slot i - 1.
                PropertyEnumerator enuh = this._SmartPropertyGrid.AppendHyperLinkProperty(en, id++, string.Concat("Delete Post Default ", i.ToString(), "..."), "");
                enuh.Property.Tag = "Delete";
                enuh.Property.Id = id;
                pg.AppendProperty(en, id, "Material", _GuardrailDefaultPost[i - 1], "PostType", "", new PropertyValueDisplayedAsAttribute(false, Lookups.PostLookup.ToArray()));
                _SmartPropertyGrid.AppendProperty(en, id, "Size", _GuardrailDefaultPost[i - 1], "PostSize", "");
                _SmartPropertyGrid.AppendProperty(en, id, "Description", _GuardrailDefaultPost[i - 1], "PostDescription", "").Property.Value.Validator = new PropertyValidatorStringLength(50);
                _SmartPropertyGrid.AppendProperty(en, id, "Quantity", _GuardrailDefaultPost[i - 1], "PostQuantity", "");
            }

            PropertyEnumerator enu = this._SmartPropertyGrid.AppendHyperLinkProperty(en, id, "Add Post Default...", "");
            enu.Property.Tag = "Add";

            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }

        /// <summary>
        ///     Populates the Guardrail grids.
        ///     This populates grid fresh dump.
        /// </summary>
        private void PopulateGuardrailGrid_Block()
        {
            // Same layout and Id scheme as PopulateGuardrailGrid_Beam, bound to the block slots,
            // _blockCount and the block lookup.
            int id = 1;
            this._SmartPropertyGrid.Clear();
            PropertyGrid pg = _SmartPropertyGrid;

            PropertyEnumerator en = pg.AppendRootCategory(0, "Guardrail Block");

            pg.AppendProperty(en, id, "Material", _GuardrailDefaultBlock[0], "BlockType", "", new PropertyValueDisplayedAsAttribute(false, Lookups.BlockLookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(en, id, "Size", _GuardrailDefaultBlock[0], "BlockSize", "");
            _SmartPropertyGrid.AppendProperty(en, id, "Description", _GuardrailDefaultBlock[0], "BlockDescription", "").Property.Value.Validator = new PropertyValidatorStringLength(50);
            _SmartPropertyGrid.AppendProperty(en, id, "Quantity", _GuardrailDefaultBlock[0], "BlockQuantity", "");

            for (int i = 2; i <= _blockCount; i++)
            {
                // The link is appended under the previous id, then given Id i so the click handler
                // finds slot i - 1.
                PropertyEnumerator enuh = this._SmartPropertyGrid.AppendHyperLinkProperty(en, id++, string.Concat("Delete Block Default ", i.ToString(), "..."), "");
                enuh.Property.Tag = "Delete";
                enuh.Property.Id = id;
                pg.AppendProperty(en, id, "Material", _GuardrailDefaultBlock[i - 1], "BlockType", "", new PropertyValueDisplayedAsAttribute(false, Lookups.BlockLookup.ToArray()));
                _SmartPropertyGrid.AppendProperty(en, id, "Size", _GuardrailDefaultBlock[i - 1], "BlockSize", "");
                _SmartPropertyGrid.AppendProperty(en, id, "Description", _GuardrailDefaultBlock[i - 1], "BlockDescription", "").Property.Value.Validator = new PropertyValidatorStringLength(50);
                _SmartPropertyGrid.AppendProperty(en, id, "Quantity", _GuardrailDefaultBlock[i - 1], "BlockQuantity", "");
            }

            PropertyEnumerator enu = this._SmartPropertyGrid.AppendHyperLinkProperty(en, id, "Add Block Default...", "");
            enu.Property.Tag = "Add";

            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }


        #region Private Methods
        /// <summary>
        /// Reads the stored set count for the given kind from the data manager. An exception is
        /// shown to the user and leaves the count at 0, and an unrecognized kind also leaves it at
        /// 0; the clamp below turns either into 1.
        /// </summary>
        private short GetCount(string type)
        {
            short count = 0;
            try
            {
                switch (type)
                {
                    case "Beam": count = _graildm.GetBeamCount(); break;
                    case "Post": count = _graildm.GetPostCount(); break;
                    case "Block": count = _graildm.GetBlockCount(); break;
                }
            } catch (Exception err)
            {
                CommonUtils.DisplayException(err, this);
            }
            // The first set is always displayed, so zero stored sets still means one visible set.
            if (count == 0) count = 1;
            return count;
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container when called from Dispose(), then always
            // runs the base form's disposal.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GuardrailDefaultMtrlForm));
            this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SaveButton = new System.Windows.Forms.Button();
            this._UseDefaultsCheckbox = new System.Windows.Forms.CheckBox();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._RootTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _RootTableLayoutPanel
            // 
            this._RootTableLayoutPanel.ColumnCount = 1;
            this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100f));
            this._RootTableLayoutPanel.Controls.Add(this._SaveButton, 0, 2);
            this._RootTableLayoutPanel.Controls.Add(this._UseDefaultsCheckbox, 0, 0);
            this._RootTableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
            this._RootTableLayoutPanel.RowCount = 3;
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._RootTableLayoutPanel.Size = new System.Drawing.Size(284, 429);
            this._RootTableLayoutPanel.TabIndex = 29;
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._SaveButton.AutoSize = true;
            this._SaveButton.Enabled = false;
            this._SaveButton.Location = new System.Drawing.Point(206, 366);
            this._SaveButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Padding = new System.Windows.Forms.Padding(3);
            this._SaveButton.Size = new System.Drawing.Size(75, 60);
            this._SaveButton.TabIndex = 30;
            this._SaveButton.Text = "&Save";
            this._SaveButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
            // 
            // _UseDefaultsCheckbox
            // 
            this._UseDefaultsCheckbox.AutoSize = true;
            this._UseDefaultsCheckbox.Location = new System.Drawing.Point(3, 3);
            this._UseDefaultsCheckbox.Name = "_UseDefaultsCheckbox";
            this._UseDefaultsCheckbox.Size = new System.Drawing.Size(214, 17);
            this._UseDefaultsCheckbox.TabIndex = 32;
            this._UseDefaultsCheckbox.Text = "Always apply Defaults to new Guardrails";
            this._UseDefaultsCheckbox.UseVisualStyleBackColor = true;
            this._UseDefaultsCheckbox.CheckedChanged += new System.EventHandler(this._UseDefaultsCheckbox_CheckedChanged);
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 26);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.XPExplorerBar;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(278, 334);
            this._SmartPropertyGrid.TabIndex = 33;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.ToFirstProperty;
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.AlwaysVisible;
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            // 
            // GuardrailDefaultMtrlForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 429);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._RootTableLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "GuardrailDefaultMtrlForm";
            this.Text = "Guardrail Default";
            this.Shown += new System.EventHandler(this.GuardrailDefaultMtrlForm_Shown);
            this._RootTableLayoutPanel.ResumeLayout(false);
            this._RootTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Controls created in InitializeComponent. The checkbox is in row 0, the grid fills row 1
        /// and Save is in row 2 of the root panel. Save starts disabled, and the Save click, the
        /// checkbox's CheckedChanged, the grid's hyperlink clicks and the form's Shown handlers are
        /// all wired there.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel _RootTableLayoutPanel;
        private System.Windows.Forms.Button _SaveButton;
        private System.Windows.Forms.CheckBox _UseDefaultsCheckbox;
        private PropertyGrid _SmartPropertyGrid;
        #endregion
    }
}
