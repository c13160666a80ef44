/*
 * Defines fixed photo-location values with ids and descriptions built into the code, and a lookup
 * that loads the id and description columns from the photo-location table, sorted by description.
 */
namespace VELVATEC.Roadsoft.Culvert.OM.PCL
{
    using DALRINOR.Common.DB.PCL;

    public class PhotoLocationLookupValue : LookupValue
    {
        // Descriptions are hard-coded in the culvert module. ID's are in a table for referential integrity.
        public static readonly PhotoLocationLookupValue Unknown = new PhotoLocationLookupValue(0, "Unknown"); 
        /// <summary>
        /// The ids do not follow declaration order. Downstream is 1, Inlet is 2, and none of these
        /// fields uses 3.
        /// </summary>
        public static readonly PhotoLocationLookupValue Inlet = new PhotoLocationLookupValue(2, "Inlet"); 
        public static readonly PhotoLocationLookupValue Outlet = new PhotoLocationLookupValue(4, "Outlet"); 
        public static readonly PhotoLocationLookupValue Upstream = new PhotoLocationLookupValue(7, "Upstream"); 
        public static readonly PhotoLocationLookupValue Downstream = new PhotoLocationLookupValue(1, "Downstream"); 
        public static readonly PhotoLocationLookupValue Left = new PhotoLocationLookupValue(5, "Left"); 
        public static readonly PhotoLocationLookupValue Right = new PhotoLocationLookupValue(6, "Right"); 

        public PhotoLocationLookupValue()
        { }

        public PhotoLocationLookupValue(int id, string desc)
            : base(id, desc)
        { }
    }

    /// <summary>
    /// Rows are loaded through the OMDAL connection provider.
    /// </summary>
    public class PhotoLocationLookup : Lookup<PhotoLocationLookupValue>
    {
        /// <summary>
        /// Rows are ordered by their description text, not by id, so the list order can differ from
        /// the numbering of the static fields.
        /// </summary>
        public PhotoLocationLookup() : base("SELECT id, description FROM zlkCULV_PhotoLocation ORDER BY description", DAL.OMDAL.ConnectionProvider) { }
    }
}
