/*
 * Loads every surface subtype joined to its surface type's description and Paser column. A left
 * join to the curve table, with the description coalesced to an empty string, keeps subtypes that
 * have no curve. Rows sort alphabetically by description, with 'Undefined' and 'Unknown' placed
 * after all the others.
 */
using DALRINOR.Common.DB.PCL;

using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM {
	/// <summary>
	/// This is the lookup that will handle all the SurfaceSubtype enumerations and values.
	/// </summary>
	public class SurfaceSubTypeLookup : EnhancedLookup<SurfaceSubtype> {
		public SurfaceSubTypeLookup() : base(
		"SELECT sub.Code, sub.Description, sub.Abbreviation, sub.SurfTypeID, typ.Description AS SurfaceType, typ.Paser, \r\n" +
	 "                     sub.DefRoadWidth, sub.DefLSWidth, sub.DefRSWidth, sub.CurveID, coalesce(c.Description, '') as Curve, sub.Archive, sub.MIRESurfaceType\r\n" +
	 "               FROM ROAD_zlk_SurfaceSubType sub INNER JOIN zlkROAD_SurfaceType typ on sub.SurfTypeID=typ.Code LEFT JOIN MS_Curve c on sub.CurveID=c.ID ",
				" ORDER BY CASE WHEN sub.[Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN sub.[Description] = 'Unknown' THEN 2 ELSE 1 END, sub.[Description]",
				OMDAL.ConnectionProvider) {
		}

		public override string Table {
			get { return SurfaceSubtype.TABLE; }
		}

		/// <summary>
		/// Deleting through this lookup changes nothing; SurfaceSubtype.Delete goes through OMDAL
		/// instead.
		/// </summary>
		public override void Delete(SurfaceSubtype val) { }
	}
}
