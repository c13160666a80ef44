/*
 * Loads and edits the beam materials of one guardrail, on top of the shared Material base. The
 * static loaders read rows through DAL.OMDAL.Material, so DAL.OMDAL must be set first. Each row's
 * id, sSize, Quantity, sDesc and Type columns become a Beam, and its type is resolved in
 * Lookups.BeamLookup. The chosen type is kept in _BeamType, and changing it marks the beam dirty.
 * Create and Save hand the type's ID to the base Material methods. New beams start on lookup ID 0.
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
    public class Beam : Material, INotifyPropertyChanged, IAssociatedModel<Beam>
    {
        #region "Enumerator Methods"

        /// <summary>
        /// Builds one Beam per row returned for this guardrail and the Beam material type. An empty
        /// table gives an empty list, not null.
        /// </summary>
        public static IEnumerable<Beam> GetBeams(int guardrailID)
        {
            List<Beam> beams = new List<Beam>();

            using (var dt = DAL.OMDAL.Material.GetMaterials(guardrailID, MaterialType.Beam))
            {
                foreach (DataRow row in dt.Rows)
                {
                    int id = (int)row["id"];
                    MaterialType materialType = MaterialType.Beam;
                    string size = row["sSize"].ToString();
                    // Unboxing needs the column to hold exactly a short. DBNull or any other
                    // numeric type throws InvalidCastException.
                    short quantity = (short)row["Quantity"];
                    string description = row["sDesc"].ToString();
                    BeamLookupValue beamType = Lookups.BeamLookup.GetByID((int)row["Type"]);

                    Beam beam = new Beam(id, guardrailID, description, materialType, quantity, size, beamType);
                    beams.Add(beam);
                }
            }

            return beams;
        }

        public static Beam GetBeam(int guardrailID, int materialID)
        {
            Beam beam = null;

            using (var dt = DAL.OMDAL.Material.GetMaterial(guardrailID, materialID))
            {
                // Zero rows and several rows both throw. For example, two matches give the message
                // "2 rows returns when 1 was expected."
                if (dt.Rows.Count != 1)
                {
                    throw new GuardrailOMException($"{dt.Rows.Count.ToString()} rows returns when 1 was expected.");
                }

                var row = dt.Rows[0];

                MaterialType materialType = MaterialType.Beam;
                string size = row["sSize"].ToString();
                short quantity = (short)row["Quantity"];
                string description = row["sDesc"].ToString();
                BeamLookupValue beamType = Lookups.BeamLookup.GetByID((int)row["Type"]);

                // The ID passed in, not the row's id column, becomes the beam's ID.
                beam = new Beam(materialID, guardrailID, description, materialType, quantity, size, beamType);
            }

            return beam;
        }

        #endregion

        #region "Default Constructor"

        public Beam(int id, int guardrailID, string description, MaterialType materialType, short quantity, string size, BeamLookupValue beamType) : base(id, guardrailID, description, materialType, quantity, size)
        {
            _BeamType = beamType;
        }

        #endregion

        #region "DALRINOR.Common.DB.PCL.IAssociatedModel<Beam> Constructor"

        /// <summary>
        /// Builds a blank beam for a guardrail, as DefaultModel hands out: ID -1, empty description
        /// and size, quantity 0, and the type with lookup ID 0.
        /// </summary>
        public Beam(int guardrailID) : base(-1, guardrailID, "", MaterialType.Beam, 0, "")
        {
            _BeamType = Lookups.BeamLookup.GetByID(0);
        }

        #endregion

        public Beam() : base()
        {
            _BeamType = Lookups.BeamLookup.GetByID(0);
        }

        /// <summary>
        /// The initializer runs before every constructor body, so the full constructor replaces it
        /// with the type it is given.
        /// </summary>
        private BeamLookupValue _BeamType = Lookups.BeamLookup.GetByID(0);

        [Description("The type of beam.")]
        [DisplayName("Beam Type")]
        [View(ViewType.DropDownList, order: 3)]
        [LookupProperty("BeamLookup", true)]
        [Display(Order = 1)]
        [InvalidLookupSelectionAttribute("UndefinedBeamTypeLookupValue", "Please choose a valid beam type.")]
        [Required]
        public BeamLookupValue BeamType
        {
            get => _BeamType;
            // Only a value that differs by != is stored. Reassigning the current type neither sets
            // IsDirty nor raises a change for BeamType.
            set
            {
                if (_BeamType != value)
                {
                    _BeamType = value;
                    IsDirty = true;
                    OnPropertyChanged("BeamType");
                }
            }
        }

        [Browsable(false)]
        public IEnumerable<LookupValue> BeamLookup
        {
            get
            {
                return Lookups.BeamLookup;
            }
        }

        /// <summary>
        /// Yields only the ID 0 entry. The InvalidLookupSelection attribute on BeamType names this
        /// property as the source of the entry it reports with its message.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<LookupValue> UndefinedBeamTypeLookupValue
        {
            get
            {
                yield return Lookups.BeamLookup.GetByID(0);
            }
        }

        [Browsable(false)]
        public string TypeLabel => _BeamType.Description;

        /// <summary>
        /// Passes the current beam type's ID to the base Create overload.
        /// </summary>
        public void Create()
        {
            Create(_BeamType.ID);
        }

        public object DefaultModel(int assetID)
        {
            return new Beam(assetID);
        }

        Beam IAssociatedModel<Beam>.DefaultModel(int assocationID)
        {
            return new Beam(assocationID);
        }

        /// <summary>
        /// Sorts by ID descending. A beam with ID 12 comes before one with ID 5, and blank beams at
        /// -1 follow any beam with a positive ID.
        /// </summary>
        public IEnumerable<Beam> DefaultOrder(IEnumerable<Beam> enumerable)
        {
            return enumerable.OrderByDescending(c => c.ID);
        }

        public bool IsValid(out string reason)
        {
            reason = "";
            return true;
        }

        /// <summary>
        /// Passes the type ID to the base Save(int), then clears IsDirty. Because it is declared
        /// new, it is reached only through a Beam-typed reference.
        /// </summary>
        public new void Save()
        {
            Save(BeamType.ID);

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
        /// Committing an edit writes the beam at once through Save.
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
