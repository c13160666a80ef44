/*
 * Provides an editable lookup for subgrade soil systems. SubGradeSoilSysLookup loads the rows and
 * hands create, update and delete to the value itself. Each SubgradeSoilSystemLookupValue runs its
 * own SQL against ROAD_zlk_SubgrdSoilSys through DAL.OMDAL's connection provider; Create and
 * Delete call RefreshLookup after writing, and Update does not. Each soil system also caches a
 * SubgradeGroupClassificationLookup filtered by its code. DEFAULT_ORDERING supplies an ORDER BY
 * clause that puts placeholder rows last.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Road.OM
{
    public sealed class SubGradeSoilSysLookup : EnhancedLookup<SubgradeSoilSystemLookupValue>
    {
        /// <summary>
        /// Remembered so that Table reports the same name the query was built from.
        /// </summary>
        private readonly string _TableName;
        
        public SubGradeSoilSysLookup(string tableName, string ordering) : base("SELECT Code, Abbreviation, Description, Inactive FROM " + tableName, ordering, SharedDAL.OM.ConnectionProvider)
        {
            _TableName = tableName;
        }

        [Browsable(false)]
        public override string Table => _TableName;

        public override SubgradeSoilSystemLookupValue Create(ref SubgradeSoilSystemLookupValue val)
        {
            // val.Create() sets val's ID to the new code and returns that same instance.
            return val.Create();
        }

        public override SubgradeSoilSystemLookupValue Default()
        {
            return new SubgradeSoilSystemLookupValue();
        }

        public override void Delete(SubgradeSoilSystemLookupValue val)
        {
            val.Delete();
        }

        public override bool LookupValueInUse(EnhancedLookupValue eLookupValue)
        {
            // Counts a value as in use when it is referenced or when it is the only entry. With
            // Count at 1, even an unreferenced value reports true.
            return eLookupValue.IsInUse() || Count == 1;
        }

        public override void Update(SubgradeSoilSystemLookupValue val)
        {
            val.Update();
        }
    }

    public class SubgradeSoilSystemLookupValue : EnhancedLookupValue
    {
        public SubgradeSoilSystemLookupValue() { }
        public SubgradeSoilSystemLookupValue(int id, string desc) :base(id, desc, "", desc, true) { }
        public SubgradeSoilSystemLookupValue(int id, string abbr, string desc) : base(id, desc, abbr, desc, true) { }
        /// <summary>
        /// Inactive is set after the base call, through the property, so a true argument raises
        /// PropertyChanged for Inactive.
        /// </summary>
        public SubgradeSoilSystemLookupValue(int id, string abbr, string desc, bool inactive) : base(id, desc, abbr, desc, true) { Inactive = inactive; }

        public const string TABLE = "ROAD_zlk_SubgrdSoilSys";
        /// <summary>
        /// Sorts normal rows first, then 'Unknown', then 'Undefined', with each group ordered by
        /// Description. Unknown gets the keys (1,2) and Undefined gets (2,1), so Clay, Undefined,
        /// Sand, Unknown comes out as Clay, Sand, Unknown, Undefined.
        /// </summary>
        public const string DEFAULT_ORDERING = " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]";
       
        [Browsable(false)]
        public override string Name { get; set; } = "";

        [StringLength(25, MinimumLength = 1)]
        [Display(Order=2)]
        public override string Abbreviation {
            get { return base.Abbreviation; }
            set { base.Abbreviation = value; }
        }

        public override int AbbreviationMaxLength => 25;

        public override List<KeyValuePair<string, string>> Dependencies {
            get {
                return new List<KeyValuePair<string, string>>
                           {
                               new KeyValuePair<string, string>("ROAD_SurfaceDesign", "SubgradeSoilSystem"),
                               new KeyValuePair<string, string>("ROAD_zlk_SubgrdGrpCls", "SoilSysID"),
                           };
            }
        }

        [StringLength(100, MinimumLength = 1)]
        public override string Description {
            get { return base.Description; }
            set { base.Description = value; }
        }

        public override int DescriptionMaxLength => 100;

        private bool _Inactive;
        [Browsable(false)]
        public bool Inactive
        {
            get { return _Inactive; }
            set
            {
                // Only a real change raises PropertyChanged, so assigning the current value does
                // nothing.
                if (_Inactive != value)
                {
                    _Inactive = value;
                    OnPropertyChanged("Inactive");  
                }
            }
        }

        public override IEnhancedLookup Lookup {
            get { return Lookups.SubgradeSoilSystemLookup; }
        }

        public override int NameMaxLength => DescriptionMaxLength;

        private SubgradeGroupClassificationLookup _SubgradeGroupClassificationLookup;
        [Browsable(false)]
        public SubgradeGroupClassificationLookup SubgradeGroupClassificationLookup {
            get
            {
                // Built from the current ID on the first read and reused afterwards;
                // RefreshSubgradeGroupClassificationLookup rebuilds it.
                if (null == _SubgradeGroupClassificationLookup)
                    _SubgradeGroupClassificationLookup = new SubgradeGroupClassificationLookup(ID);
                return _SubgradeGroupClassificationLookup;
            }
        }

        public override string Table => TABLE;

        public SubgradeSoilSystemLookupValue Create()
        {
            // The new Code is one more than the largest existing Code, computed inside the INSERT
            // itself. The trailing SELECT then reads the largest Code back as the new row's key,
            // so with codes 1–7 the row gets 8.
            string query = @"INSERT INTO " + Table + @" 
                             (Code, Inactive, Description, Abbreviation) 
                        VALUES((SELECT Max(Code) + 1 FROM " + Table + @"), @Inactive, @Description, @Abbreviation); 
                        SELECT Max(Code) FROM " + Table + " AS [Code];";

            // The parameter array alternates names and values. The scalar result is turned into an
            // int by way of its string form.
            var id = System.Int32.Parse(DALUtils.Inline.GetScalar(DAL.OMDAL.ConnectionProvider, query,
                new object[] { "@Inactive", Inactive, "@Description", Description, "@Abbreviation", Abbreviation }).ToString());

            ID = id;
            RefreshLookup();
            return this;
        }

        public void Delete()
        {
            string delete = @"DELETE FROM " + Table + @"  WHERE Code=@ID;";
            // Removes the one row whose Code equals this value's ID.
            DALUtils.Inline.ExecuteNonQuery(DAL.OMDAL.ConnectionProvider, delete, new object[] { "@ID", ID });
            RefreshLookup();
        }

        public override bool IsBlank()
        {
            // True if either Description or Abbreviation is empty. Both must be non-null, since
            // their Length is read.
            return Description.Length <= 0 || Abbreviation.Length <= 0;
        }

        public void RefreshSubgradeGroupClassificationLookup()
        {
            _SubgradeGroupClassificationLookup = new SubgradeGroupClassificationLookup(ID);
        }

        public void Update()
        {
            // Writes Inactive, Description and Abbreviation to the row keyed by ID. Code itself is
            // not changed here, and no lookup refresh follows.
            string update = "UPDATE " + Table + " SET Inactive=@Inactive, Description=@Description, Abbreviation=@Abbreviation WHERE Code=@ID;";

            DALUtils.Inline.ExecuteNonQuery(DAL.OMDAL.ConnectionProvider, update, 
                new object[] { "@Inactive", Inactive, "@Description", Description, "@ID", ID, "@Abbreviation", Abbreviation });
        }
    }
}
