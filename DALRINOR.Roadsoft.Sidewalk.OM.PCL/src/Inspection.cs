using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Sidewalk.OM.PCL
{
    /// <summary>
    /// The base of the sidewalk's activities (inspections, work orders): listed, created and edited in place for a sidewalk.
    /// </summary>
    public abstract class SidewalkActivity<T> : BaseModel<T>, IRoadsoftActivity<T> where T : SidewalkActivity<T>, new()
    {
        protected SidewalkActivity(DBSet<T> dbSet) : base(dbSet, null)
        {
        }

        public event EventHandler IsDirtyChanged;

        /// <summary>
        /// Nothing is captured here. CancelEdit relies on Revert to go back to the stored state,
        /// and EndEdit saves at once.
        /// </summary>
        public void BeginEdit()
        {
        }

        public void CancelEdit()
        {
            Revert();
        }

        public void EndEdit()
        {
            Save();
        }

        public abstract T DefaultModel(int associationID);

        public abstract IEnumerable<T> DefaultOrder(IEnumerable<T> items);

        public virtual bool IsValid(out string reason)
        {
            reason = string.Empty;
            return true;
        }

        /// <summary>
        /// IsDirtyChanged fires only when a change flips IsDirty, not on every property change.
        /// Reading IsDirty before and after the base call is what detects the flip, so the order
        /// matters.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            bool wasDirty = IsDirty;
            base.OnPropertyChanged(propertyName);
            if (wasDirty != IsDirty)
                IsDirtyChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// An inspection of a sidewalk: when, by whom, the condition found.
    /// </summary>
    [Table("Sidewalk_Inspection", "dbo", TableAttribute.InheritanceRule.NoInheritance, IsDataCollectEditable = true)]
    [DisplayName("Inspection")]
    public class Inspection : SidewalkActivity<Inspection>
    {
        private int _SidewalkID;
        /// <summary>
        /// A new inspection is dated today.
        /// </summary>
        private DateTime _InspectDate = DateTime.Today;
        private int _ConditionID;
        private string _Inspector;
        private string _Memo;

        /// <summary>
        /// With App.OM not yet set, the base gets a null set.
        /// </summary>
        public Inspection() : base(App.OM?.InspectionDBSet)
        {
        }

        [Browsable(false)]
        [Column("SidewalkID", SqlDbType.Int)]
        public int SidewalkID { get => _SidewalkID; set { _SidewalkID = value; OnPropertyChanged(); } }

        [DisplayName("Inspection Date")]
        [Column("InspectDate", SqlDbType.SmallDateTime)]
        public DateTime InspectDate { get => _InspectDate; set { _InspectDate = value; OnPropertyChanged(); } }

        [DisplayName("Condition")]
        [Column("ConditionID", SqlDbType.TinyInt)]
        public int ConditionID { get => _ConditionID; set { _ConditionID = value; OnPropertyChanged(); } }

        [Column("Inspector", SqlDbType.VarChar, 50)]
        public string Inspector { get => _Inspector; set { _Inspector = value; OnPropertyChanged(); } }

        [Column("Memo", SqlDbType.Text)]
        public string Memo { get => _Memo; set { _Memo = value; OnPropertyChanged(); } }

        /// <summary>
        /// With no inspector this ends in a space.
        /// </summary>
        public override string DisplayValue => InspectDate.ToShortDateString() + " " + Inspector;

        public override Inspection DefaultModel(int associationID)
        {
            var model = new Inspection { SidewalkID = associationID };
            model.DatabaseStateInitialized();
            return model;
        }

        /// <summary>
        /// Newest inspection first.
        /// </summary>
        public override IEnumerable<Inspection> DefaultOrder(IEnumerable<Inspection> items) => items.OrderByDescending(i => i.InspectDate);

        public override bool IsValid(out string reason)
        {
            // SidewalkID keeps its default of 0 until set, so an inspection made without
            // DefaultModel fails here. Negative IDs fail too.
            reason = SidewalkID > 0 ? string.Empty : "The inspection belongs to no sidewalk.";
            return SidewalkID > 0;
        }
    }
}
