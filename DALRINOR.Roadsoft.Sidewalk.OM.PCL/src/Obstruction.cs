using System.ComponentModel;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;

namespace DALRINOR.Roadsoft.Sidewalk.OM.PCL
{
    /// <summary>
    /// Something in the way on a sidewalk (a value of the obstruction lookup).
    /// </summary>
    [Table("Sidewalk_Obstruction", "dbo", TableAttribute.InheritanceRule.NoInheritance, IsDataCollectEditable = true)]
    [DisplayName("Obstruction")]
    public class Obstruction : BaseModel<Obstruction>
    {
        private int _SidewalkID;
        private int _ObstructionID;

        public Obstruction() : base(App.OM?.ObstructionDBSet, null)
        {
        }

        [Browsable(false)]
        [Column("SidewalkID", SqlDbType.Int)]
        public int SidewalkID { get => _SidewalkID; set { _SidewalkID = value; OnPropertyChanged(); } }

        /// <summary>
        /// An ID from the obstruction lookup, stored as TinyInt.
        /// </summary>
        [Column("ObstructionID", SqlDbType.TinyInt)]
        public int ObstructionID { get => _ObstructionID; set { _ObstructionID = value; OnPropertyChanged(); } }

        /// <summary>
        /// Empty when ObstructionID matches no lookup value. The cast throws if ObstructionLookup
        /// is not a Lookup&lt;ObstructionLookupValue&gt;.
        /// </summary>
        public override string DisplayValue => ((Lookup<ObstructionLookupValue>)Lookups.ObstructionLookup).GetByID(ObstructionID)?.Description ?? string.Empty;
    }
}
