/*
 * List-box editor over the shared Lookups.DriveTypeLookup collection, which Driveway.DriveType
 * names as its editor. It displays Description, binds ID, and Refresh reloads the shared
 * collection.
 */
using DALRINOR.Common.DB.PCL;
using System.Collections.Generic;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    public class DriveTypeLookupListBoxEditor : EnhancedLookupListBoxEditor
    {
        #region "Overrides"

        protected override string DisplayMember
        {
            get { return "Description"; }
        }

        protected override string ValueMember
        {
            get { return "ID"; }
        }

        protected override int Count
        {
            get { return Lookups.DriveTypeLookup.Count; }
        }

        protected override IEnumerable<EnhancedLookupValue> LookupValues
        {
            get { return Lookups.DriveTypeLookup; }
        }

        protected override object SelectedItem
        {
            get { return _SelectedItem; }
            // Null, or anything that is not a DriveTypeLookupValue, becomes null through the as
            // cast.
            set { _SelectedItem = value as DriveTypeLookupValue; }
        }

        protected override void Refresh()
        {
            Lookups.DriveTypeLookup.Refresh();
        }

        #endregion "Overrides"
    }
}
