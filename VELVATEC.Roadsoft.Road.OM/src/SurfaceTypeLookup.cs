using System.Collections.Generic;
using System.Linq;

using DALRINOR.Common.DB.PCL;

using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM {
	/// <summary>
	/// Surface type lookup value. Only ID and Description are loaded; name and abbreviation are
	/// always empty.
	/// </summary>
	public class SurfaceTypeLookupValue : EnhancedLookupValue {
		public static readonly SurfaceTypeLookupValue UndefinedValue = new SurfaceTypeLookupValue(30, "Undefined");

		public const string TABLE = "zlkROAD_SurfaceType";

		public SurfaceTypeLookupValue() { }
		public SurfaceTypeLookupValue(int id, string desc) : base(id: id, name: "", abbreviation: "", description: desc, true) { }

		/// <summary>
		/// This operator allows the user to simply cast this value as an int, because it knows that the ID holds the short value of this type.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static explicit operator int(SurfaceTypeLookupValue value) {
			return value.ID;
		}

		/// <summary>
		/// Make the ID browsable, so that it can be loaded into the Enhanced Combobox Lookups.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		public new int ID {
			get { return base.ID; }
			set { base.ID = value; }
		}

		public override int NameMaxLength {
			get { return 0; }
		}
		public override string Table {
			get { return TABLE; }
		}
		public override IEnhancedLookup Lookup {
			get { return Lookups.SurfaceTypeLookup; }
		}
		public override int AbbreviationMaxLength {
			get { return 50; }
		}
		public override int DescriptionMaxLength {
			get { return 50; }
		}

		/// <summary>
		/// A surface type is referenced by subtypes through SurfTypeID and by driveways through
		/// SurfType.
		/// </summary>
		public override List<KeyValuePair<string, string>> Dependencies {
			get {
				return new List<KeyValuePair<string, string>>() { new KeyValuePair<string, string>("ROAD_zlk_SurfaceSubType", "SurfTypeID"), new KeyValuePair<string, string>("Driveway", "SurfType") };
			}
		}

		[System.ComponentModel.Browsable(false)]
		public override string Name { get; set; }
		[System.ComponentModel.Browsable(false)]
		public override string Abbreviation { get; set; }
	}

	public class SurfaceTypeLookup : EnhancedLookup<SurfaceTypeLookupValue> {
		/// <summary>
		/// Same ordering as the subtype lookup: others alphabetically, then "Unknown", then
		/// "Undefined".
		/// </summary>
		public SurfaceTypeLookup() : base(
				"Select code, description FROM zlkROAD_SurfaceType ",
				" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]",
				OMDAL.ConnectionProvider) {
		}

		/// <summary>
		/// Reads the cached subtype list without refreshing, so it includes archived subtypes and
		/// may miss recent changes.
		/// </summary>
		public List<SurfaceSubtype> GetFilteredList(int surfaceTypeID) {
			return Lookups.SurfaceSubTypeLookup.Where(st => st.SurfTypeID == surfaceTypeID).ToList();
		}

		public List<SurfaceSubtype> GetFilteredListExcludeArchived(int surfaceTypeID) {
			// Refresh all of the SurfaceSubId Data, since we might have updated the "Archived" value since we last looked up the full list.
			// This is the simplest way to make sure that the list is filtered correctly.
			Lookups.SurfaceSubTypeLookup.Refresh();
			return Lookups.SurfaceSubTypeLookup.Where(st => st.SurfTypeID == surfaceTypeID && !st.Archived).ToList();
		}

		public override string Table {
			get { return SurfaceTypeLookupValue.TABLE; }
		}
	}
}
