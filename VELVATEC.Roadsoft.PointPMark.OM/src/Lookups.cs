/*
 * Serves as this module's ILookupManager and is kept as one instance created by the static
 * constructor or by Instance(). Creating that instance refreshes whichever of the color, point
 * mark type, material and work type lookups already exist; lookups that were never read stay
 * unloaded. FindValuesByType maps a value type to the rows of its lookup and throws
 * NotImplementedException for any type outside those four. That includes the activity, activity
 * type and work authorization values.
 */
using System;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.PointPMark.OM
{
    public partial class Lookups : ILookupManager
    {

        /// <summary>
        /// Each lookup is refreshed only if its backing field is already set, so constructing the
        /// manager never forces a first database load.
        /// </summary>
        private Lookups()
        {
            if (_ColorLookup != null)
                ColorLookup.Refresh();

            if (_PointMarkTypeLookup != null)
                _PointMarkTypeLookup.Refresh();

            if (_MaterialLookup != null)
                _MaterialLookup.Refresh();

            if (_WorkTypeLookup != null)
                _WorkTypeLookup.Refresh();
        }

        static Lookups()
        {
            if (_Instance == null)
                _Instance = new Lookups();
        }

        private static ILookupManager _Instance;

        /// <summary>
        /// Matches on the exact type, not on subclasses. Each branch goes through the public
        /// property, so a lookup not yet built is created and loaded here.
        /// </summary>
        public static object[] FindValuesByType(System.Type type)
        {
            if (type == typeof(PointMarkTypeLookupValue))
                return Lookups.PointMarkTypeLookup.ToArray();
            
            if (type == typeof(ColorLookupValue))
                return Lookups.ColorLookup.ToArray();
            
            if (type == typeof(MaterialLookupValue))
                return Lookups.MaterialLookup.ToArray();

            if (type == typeof(WorkTypeLookupValue))
                return Lookups.WorkTypeLookup.ToArray();
            
            throw new NotImplementedException();
        }

        public static ILookupManager Instance()
        {
            if (_Instance == null)
                _Instance = new Lookups();
            return _Instance;
        }

        #region ILookupManager

        public RoadsoftModuleType ModuleType
        {
            get { return RoadsoftModuleType.PointPavementMarking; }
        }

        public string Name
        {
            get { return "Point Pavement Mark"; }
        }

        /// <summary>
        /// The explicit interface member just forwards to the static method, so both paths give the
        /// same results and the same exception for unmatched types.
        /// </summary>
        object[] ILookupManager.FindValuesByType(Type type)
        {
            return FindValuesByType(type);
        }

        /// <summary>
        /// Refreshes the same four lookups as the constructor, in a different order. It also skips
        /// any lookup that has not been created yet.
        /// </summary>
        private void OnLookupTriggers_RefreshLookups(object sender, EventArgs args)
        {
            if (_ColorLookup != null)
                ColorLookup.Refresh();

            if (_MaterialLookup != null)
                MaterialLookup.Refresh();

            if (_WorkTypeLookup != null)
                WorkTypeLookup.Refresh();

            if (_PointMarkTypeLookup != null)
                PointMarkTypeLookup.Refresh();
        }
        #endregion ILookupManager
    }
}
