using System;
using System.ComponentModel;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;

namespace DALRINOR.Roadsoft.Sidewalk.OM.PCL
{
    /// <summary>
    /// The values a new sidewalk starts with, kept in one row of [dbo.Sidewalk_Defaults].
    /// </summary>
    [Table("Sidewalk_Defaults", "dbo", TableAttribute.InheritanceRule.NoInheritance)]
    [DisplayName("Sidewalk Defaults")]
    public class SidewalkDefaults : BaseModel<SidewalkDefaults>
    {
        private bool _UseDefaults;
        private double _Width;
        private int _MaterialID;
        private int _ConditionID;
        private int _SideOfStreetID;
        private int _RelationToStreetID;
        private DateTime? _DateInstalled;
        private string _Contractor;
        private string _Permit;

        public SidewalkDefaults() : base(App.OM?.DefaultsDBSet, null)
        {
        }

        /// <summary>
        /// The stored defaults, or blank ones before any were saved.
        /// </summary>
        public static SidewalkDefaults Current
        {
            get
            {
                // The defaults are the row with ID 1. There is no caching, so every access reads
                // the database again. With App.OM unset the result is null, and a blank instance
                // is returned.
                var stored = App.OM?.DefaultsDBSet.Retrieve(1, false);
                if (stored != null)
                    return stored;
                // The blank instance is not stored. A new one is created on each access until a
                // row with ID 1 exists.
                var blank = new SidewalkDefaults();
                blank.DatabaseStateInitialized();
                return blank;
            }
        }

        /// <summary>
        /// SidewalkModel.ApplyDefaultsToModel copies the values without reading this flag.
        /// </summary>
        [DisplayName("Use Defaults")]
        [Description("New sidewalks take these values.")]
        [Column("UseDefaults", SqlDbType.Bit)]
        public bool UseDefaults { get => _UseDefaults; set { _UseDefaults = value; OnPropertyChanged(); } }

        [Column("Width", SqlDbType.Decimal, Precision = 8, Scale = 2)]
        public double Width { get => _Width; set { _Width = value; OnPropertyChanged(); } }

        [DisplayName("Material")]
        [Column("MaterialID", SqlDbType.Int)]
        public int MaterialID { get => _MaterialID; set { _MaterialID = value; OnPropertyChanged(); } }

        [DisplayName("Condition")]
        [Column("ConditionID", SqlDbType.Int)]
        public int ConditionID { get => _ConditionID; set { _ConditionID = value; OnPropertyChanged(); } }

        [DisplayName("Side of Street")]
        [Column("SideOfStreetID", SqlDbType.Int)]
        public int SideOfStreetID { get => _SideOfStreetID; set { _SideOfStreetID = value; OnPropertyChanged(); } }

        [DisplayName("Relation to Street")]
        [Column("RelationToStreetID", SqlDbType.Int)]
        public int RelationToStreetID { get => _RelationToStreetID; set { _RelationToStreetID = value; OnPropertyChanged(); } }

        [DisplayName("Date Installed")]
        [Column("DateInstalled", SqlDbType.DateTime)]
        public DateTime? DateInstalled { get => _DateInstalled; set { _DateInstalled = value; OnPropertyChanged(); } }

        [Column("Contractor", SqlDbType.VarChar, 255)]
        public string Contractor { get => _Contractor; set { _Contractor = value; OnPropertyChanged(); } }

        [Column("Permit", SqlDbType.VarChar, 50)]
        public string Permit { get => _Permit; set { _Permit = value; OnPropertyChanged(); } }
    }
}
