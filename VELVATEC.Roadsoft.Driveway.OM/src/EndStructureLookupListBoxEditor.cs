using DALRINOR.Common.DB.PCL;
using System.Collections.Generic;
using System.Linq;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Driveway.OM
{
    /// <summary>
    /// List-box editor for choosing an end-structure value; every member reads the shared
    /// Lookups.EndStructureLookup.
    /// </summary>
    public class EndStructureLookupListBoxEditor : EnhancedLookupListBoxEditor
    {
        /// <summary>
        /// Table field to use for DisplayMember (what should show to the user)
        /// Only change this if you are not using lookup style A (ID, Description, Abbreviation)
        /// </summary>
        protected override string DisplayMember
        {
            get
            {
                // Shows the Description text while the stored value is the ID, so renaming a
                // description does not change saved data.
                return "Description";
            }
        }

        /// <summary>
        /// Table field to use for ValueMember (what should be used as the real value)
        /// Only change this if you are not using lookup style A (ID, Description, Abbreviation)
        /// </summary>
        protected override string ValueMember
        {
            get
            {
                return "ID";
            }
        }

        /// <summary>
        /// Number of lookup values in the lookup
        /// </summary>
        protected override int Count
        {
            // Reads the shared lookup each time, so it reflects the latest Refresh.
            get { return Lookups.EndStructureLookup.Count; }
        }

        /// <summary>
        /// Lookup values of the lookup
        /// </summary>
        protected override IEnumerable<EnhancedLookupValue> LookupValues
        {
            get
            {
                return Lookups.EndStructureLookup;
            }
        }

        /// <summary>
        /// The current selected item in the list
        /// </summary>
        protected override object SelectedItem {
            get {
                return _SelectedItem;
            }
            set {
                // The "as" cast makes any object that is not an EndStructureLookupValue, including
                // null, clear the selection instead of throwing.
                _SelectedItem = value as EndStructureLookupValue;
            }
        }


        protected override void Refresh()
        {
            // Reloads the shared lookup, so every other user of EndStructureLookup sees the new
            // values too.
            Lookups.EndStructureLookup.Refresh();
        }
    }
}
