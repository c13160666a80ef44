using System;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Common.DB;
using static VELVATEC.Roadsoft.PavementMark.OM.Linear.DAL;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
	/// <summary>
	/// A proxy to manage LinearMarkType with Rev. 6 lookups facilities
	/// </summary>
	public class LinearMarkTypeLookup : EnhancedLookup<LinearMarkType>
	{
		#region Private Constants

		private const string _TABLE = "LMARK_LinearType";

		#endregion

		/// <summary>
		/// Constructor for LinearMarkTypeLookup
		/// </summary>
		public LinearMarkTypeLookup()
			: base( "SELECT ID, Name, Abbreviation, Description, UserDefined, DisplayPriority, SafetyPriority, LeftPartial, RightPartial, IsDouble FROM LMARK_LinearType",
				" ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END", OMDAL.ConnectionProvider )
		{

		}

		/// <summary>
		/// Identifies the table to be updated for lookup type
		/// </summary>
		public override string Table
		{
			get { return _TABLE; }
		}
		
		/// <summary>
		/// Creates a new Linear Mark Type with base init
		/// </summary>
		public override LinearMarkType Create( ref LinearMarkType t )
		{
			// The caller's reference is replaced with the stored instance, and the shared lookup
			// is refreshed.
			return LinearMarkType.Create( ref t );
		}

		/// <summary>
		/// Default Linear Mark Type with base method
		/// </summary>
		public override LinearMarkType Default()
		{
			return LinearMarkType.Default();
		}

		/// <summary>
		/// Deletes a linear mark type...!
		/// </summary>
		public override void Delete( LinearMarkType t )
		{
			// The row is deleted first, then the shared lookup is reloaded so the deleted type no
			// longer appears.
			t.Delete();
			Lookups.LinearMarkTypeLookup.Refresh();
		}

		/// <summary>
		/// Verifies to see if the type is in use
		/// </summary>
		/// <param name="eLookupValue">the value of the instance</param>
		/// <returns>true/false is in use</returns>
		public override bool LookupValueInUse( EnhancedLookupValue eLookupValue )
		{
			string sql = "SELECT count(*) FROM LMARK_Linear WHERE MarkType=@ConID";
			if ( int.Parse( DALUtils.Inline.GetScalar( OMDAL.ConnectionProvider, sql,
													   "@ConID", eLookupValue.ID ).ToString() ) > 0 )
			{
				return true;
			}
			sql = "SELECT count(*) FROM LMARK_LinearDefaults WHERE MarkType=@ConID";
			if ( int.Parse( DALUtils.Inline.GetScalar( OMDAL.ConnectionProvider, sql,
													   "@ConID", eLookupValue.ID ).ToString() ) > 0 )
			{
				return true;
			}
			// When only one type remains, it is reported as in use even if no row references it.
			return Count == 1;
		}

		/// <summary>
		/// Refreshes the lookup
		/// </summary>
		public void Refresh()
		{
			// This does not override the base method. A call made through a base-typed reference
			// reloads the lookup without raising Refreshed.
			base.Refresh();
		    OnRefreshed();
		}

        /// <summary>
        /// Event that is raised after the lookup is refreshed.
        /// </summary>
        public event EventHandler Refreshed;

        /// <summary>
        /// Raises the Refreshed event.
        /// </summary>
		protected virtual void OnRefreshed()
		{
            if ( Refreshed != null )
                Refreshed( this, EventArgs.Empty );
		}

		/// <summary>
		/// Updates the specified Linear Mark Type
		/// </summary>
		public override void Update( LinearMarkType val )
		{
			// This goes through Save, which also writes both partials.
			val.Save();
		}
	}
}
