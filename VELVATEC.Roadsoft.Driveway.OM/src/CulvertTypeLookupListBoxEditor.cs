/*
 * List-box editor over the shared Lookups.CulvertTypeLookup collection. It shows each entry's
 * Description and uses its ID as the value, and Refresh reloads that shared collection, so every
 * user of it sees the reload.
 */
using DALRINOR.Common.DB.PCL;
using System.Collections.Generic;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    public class CulvertTypeLookupListBoxEditor : EnhancedLookupListBoxEditor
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
            get { return Lookups.CulvertTypeLookup.Count; }
        }

        protected override IEnumerable<EnhancedLookupValue> LookupValues
        {
            get { return Lookups.CulvertTypeLookup; }
        }

        protected override object SelectedItem
        {
            get { return _SelectedItem; }
            // The as cast turns null, or any object that is not a CulvertTypeLookupValue, into
            // null.
            set { _SelectedItem = value as CulvertTypeLookupValue; }
        }

        protected override void Refresh()
        {
            Lookups.CulvertTypeLookup.Refresh();
        }

        #endregion "Overrides"
    }
}
