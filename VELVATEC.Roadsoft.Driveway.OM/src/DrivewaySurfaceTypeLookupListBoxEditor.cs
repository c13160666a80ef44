/*
 * Supplies the shared lookup list-box editor with driveway surface types. Items come from
 * Lookups.DrivewaySurfaceTypeLookup, are shown by Description and carry ID as their value, and
 * Refresh reloads that same lookup.
 */
using System.Collections.Generic;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Driveway.OM
{
	public class DrivewaySurfaceTypeLookupListBoxEditor : EnhancedLookupListBoxEditor
	{
		#region Overrides
		#region Properties
        protected override string DisplayMember {
            get
            {
                return "Description";
            }
        }
        protected override string ValueMember {
            get
            {
                return "ID";
            }
        }

		protected override int Count
		{
			get
			{
				return Lookups.DrivewaySurfaceTypeLookup.Count;
			}
		}

		protected override IEnumerable<EnhancedLookupValue> LookupValues
		{
			get
			{
				return Lookups.DrivewaySurfaceTypeLookup;
			}
		}

		protected override object SelectedItem
		{
			get
			{
				return _SelectedItem;
			}
			set
			{
				// Through the as cast, a value of any other type, or null, is stored as null.
				_SelectedItem = value as DrivewaySurfaceTypeLookupValue;
			}
		}
        #endregion
        #endregion

        #region Methods

        protected override void Refresh()
        {
            Lookups.DrivewaySurfaceTypeLookup.Refresh();
        }
        #endregion
	}
}
