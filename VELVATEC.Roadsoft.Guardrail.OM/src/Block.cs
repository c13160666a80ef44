/*
 * Loads and edits the block materials of one guardrail, extending the shared Material base.
 * GetBlocks and GetBlock read rows through DAL.OMDAL.Material, which must already be assigned.
 * Each row's id, sSize, Quantity, sDesc and Type become a Block whose type is found in
 * Lookups.BlockLookup. Setting a different type marks the block dirty, and Create and Save pass
 * the type's ID to the base overloads. Fresh blocks take lookup ID 0.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Guardrail.OM
{
    public class Block : Material, INotifyPropertyChanged, IAssociatedModel<Block>
    {
        #region "Enumerator Methods"

        /// <summary>
        /// Returns a new list with one Block per row of the Block material type for this guardrail.
        /// No rows yields an empty list.
        /// </summary>
        public static IEnumerable<Block> GetBlocks(int guardrailID)
        {
            List<Block> blocks = new List<Block>();

            using (var dt = DAL.OMDAL.Material.GetMaterials(guardrailID, MaterialType.Block))
            {
                foreach (DataRow row in dt.Rows)
                {
                    int id = (int)row["id"];
                    MaterialType materialType = MaterialType.Block;
                    string size = row["sSize"].ToString();
                    // The Quantity value must be boxed as a short. A DBNull column or an int
                    // throws InvalidCastException here.
                    short quantity = (short)row["Quantity"];
                    string description = row["sDesc"].ToString();
                    BlockLookupValue blockType = Lookups.BlockLookup.GetByID((int)row["Type"]);

                    Block block = new Block(id, guardrailID, description, materialType, quantity, size, blockType);
                    blocks.Add(block);
                }
            }

            return blocks;
        }

        public static Block GetBlock(int guardrailID, int materialID)
        {
            Block block = null;

            using (var dt = DAL.OMDAL.Material.GetMaterial(guardrailID, materialID))
            {
                // Exactly one row is required, and none or more than one throws. For example, 0
                // rows gives "0 rows returns when 1 was expected."
                if (dt.Rows.Count != 1)
                {
                    throw new GuardrailOMException($"{dt.Rows.Count.ToString()} rows returns when 1 was expected.");
                }

                var row = dt.Rows[0];

                MaterialType materialType = MaterialType.Block;
                string size = row["sSize"].ToString();
                short quantity = (short)row["Quantity"];
                string description = row["sDesc"].ToString();
                BlockLookupValue blockType = Lookups.BlockLookup.GetByID((int)row["Type"]);

                // The block takes materialID from the caller rather than from the row's id column.
                block = new Block(materialID, guardrailID, description, materialType, quantity, size, blockType);
            }

            return block;
        }

        #endregion

        #region "Default Constructor"

        public Block(int id, int guardrailID, string description, MaterialType materialType, short quantity, string size, BlockLookupValue blockType) : base(id, guardrailID, description, materialType, quantity, size)
        {
            _BlockType = blockType;
        }

        #endregion

        #region "DALRINOR.Common.DB.PCL.IAssociatedModel<Block> Constructor"

        /// <summary>
        /// Builds a placeholder block under a guardrail, which DefaultModel returns: ID -1,
        /// quantity 0, empty text fields and the type with lookup ID 0.
        /// </summary>
        public Block(int guardrailID) : base(-1, guardrailID, "", MaterialType.Block, 0, "")
        {
            _BlockType = Lookups.BlockLookup.GetByID(0);
        }

        #endregion

        public Block() : base()
        {
            _BlockType = Lookups.BlockLookup.GetByID(0);
        }

        /// <summary>
        /// This is set before any constructor body runs. The seven-argument constructor then
        /// overwrites it with the type it is given.
        /// </summary>
        private BlockLookupValue _BlockType = Lookups.BlockLookup.GetByID(0);

        [Description("The type of block.")]
        [DisplayName("Block Type")]
        [View(ViewType.DropDownList, order: 3)]
        [LookupProperty("BlockLookup", true)]
        [Display(Order = 1)]
        [InvalidLookupSelectionAttribute("UndefinedBlockTypeLookupValue", "Please choose a valid block type.")]
        [Required]
        public BlockLookupValue BlockType
        {
            get => _BlockType;
            set
            {
                // A value equal by != to the current one is ignored, so IsDirty and
                // PropertyChanged stay untouched.
                if (_BlockType != value)
                {
                    _BlockType = value;
                    IsDirty = true;
                    OnPropertyChanged("BlockType");
                }
            }
        }

        [Browsable(false)]
        public IEnumerable<LookupValue> BlockLookup
        {
            get
            {
                return Lookups.BlockLookup;
            }
        }

        /// <summary>
        /// An iterator that yields only the ID 0 block type. The InvalidLookupSelection attribute
        /// on BlockType refers to it by name.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<LookupValue> UndefinedBlockTypeLookupValue
        {
            get
            {
                yield return Lookups.BlockLookup.GetByID(0);
            }
        }

        [Browsable(false)]
        public string TypeLabel => _BlockType.Description;

        /// <summary>
        /// Forwards the current block type's ID to the base Create overload.
        /// </summary>
        public void Create()
        {
            Create(_BlockType.ID);
        }

        public object DefaultModel(int assetID)
        {
            return new Block(assetID);
        }

        Block IAssociatedModel<Block>.DefaultModel(int assocationID)
        {
            return new Block(assocationID);
        }

        /// <summary>
        /// Orders by ID from high to low. For example, IDs 3, 9 and -1 come out as 9, 3, -1.
        /// </summary>
        public IEnumerable<Block> DefaultOrder(IEnumerable<Block> enumerable)
        {
            return enumerable.OrderByDescending(c => c.ID);
        }

        public bool IsValid(out string reason)
        {
            reason = "";
            return true;
        }

        /// <summary>
        /// Saves through the base Save(int) with the block type's ID, then resets IsDirty. As a new
        /// member, it runs only through a Block-typed reference.
        /// </summary>
        public new void Save()
        {
            Save(BlockType.ID);

            IsDirty = false;
        }
        #region "Editable Methods"

        public void BeginEdit()
        {
        }

        public void CancelEdit()
        {
        }

        /// <summary>
        /// Ending an edit saves at once through this class's Save.
        /// </summary>
        public void EndEdit()
        {
            Save();
        }

        #endregion

        #region "Event Delegates and Event"

        public event EventHandler IsDirtyChanged;


        #endregion

        #region "Event Trigger"

        protected virtual void OnIsDirtyChanged()
        {
            IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
