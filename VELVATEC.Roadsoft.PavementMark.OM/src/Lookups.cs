/*
 * Holds one lazily created instance of each linear pavement marking lookup in static fields, so
 * every caller shares the same loaded values. Each static property builds its lookup on first
 * access, passing a table name and an ORDER BY clause, and later reads return the cached object.
 * FindValuesByType maps a value type to its lookup's items, reaching the lookups through those
 * same properties. RefreshLookups reloads only the lookups already built, and Instance hands out a
 * single Lookups object through the ILookupManager interface.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.PavementMark.OM
{
    /// <summary>
    /// Class that gives access to all the database lookup pointers, so that they are accessed through a singleton interface.
    /// </summary>
    public class Lookups : ILookupManager
    {

        #region Methods & Things


        /// <summary>
        /// These instance members exist only to satisfy ILookupManager; all the lookup data is
        /// static.
        /// </summary>
        public String Name
        {
            get { return _NAME; }
        }

        /// <summary>
        /// Identifies the module as linear pavement marking for ILookupManager callers.
        /// </summary>
        public RoadsoftModuleType ModuleType
        {
            get { return RoadsoftModuleType.LinearPavementMarking; }
        }

        /// <summary>
        /// The ?? assignment creates the lookup only while the field is null, and returns the same
        /// object after that. The ORDER BY moves 'Undefined' and 'Unknown' to the end: for Yellow,
        /// Unknown, White and Undefined the sort keys are (1,1), (1,2), (1,1) and (2,1), which
        /// gives White, Yellow, Unknown, Undefined.
        /// </summary>
        public static GenericLookup<MaterialLookupValue> MaterialLookup => _MaterialLookupG
                                                                           ?? (_MaterialLookupG =
                                                                                   new GenericLookup<MaterialLookupValue>("LMARK_zlk_Material",
                                                                                                                          " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        /// <summary>
        /// A MultiplierLookup rather than a GenericLookup, as Condition and SafetyPriority are; all
        /// three use the same sort clause.
        /// </summary>
        public static MultiplierLookup<ColorLookupValue> ColorLookup => _ColorLookupG
                                                                        ?? (_ColorLookupG =
                                                                                new MultiplierLookup<ColorLookupValue>("LMARK_zlk_Color",
                                                                                                                       " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        /// <summary>
        /// The backing field is named _OffsetPointLookupG but holds this offset side lookup, and
        /// RefreshLookups uses the same field.
        /// </summary>
        public static GenericLookup<OffsetSideLookupValue> OffsetSideLookup => _OffsetPointLookupG
                                                                               ?? (_OffsetPointLookupG =
                                                                                       new GenericLookup<OffsetSideLookupValue>("LMARK_zlk_LatOffset",
                                                                                                                                " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        /// <summary>
        /// Hidden from property grids and marked not editable, unlike the table-backed lookups
        /// above.
        /// </summary>
        [Editable(false)]
        [Browsable(false)]
        public static LinearMarkTypeLookup LinearMarkTypeLookup => _LinearMarkTypeLookup ?? (_LinearMarkTypeLookup = new LinearMarkTypeLookup());

        public static MultiplierLookup<ConditionLookupValue> ConditionLookup => _ConditionLookupG
                                                                               ?? (_ConditionLookupG =
                                                                                       new MultiplierLookup<ConditionLookupValue>("LMARK_zlk_Condition",
                                                                                                                                  " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        /// <summary>
        /// Uses ContractorLookupValue.TABLE, so this lookup and its values' Table property name the
        /// same table.
        /// </summary>
        public static GenericLookup<ContractorLookupValue> ContractorLookup => _ContractorLookupG
                                                                               ?? (_ContractorLookupG =
                                                                                       new GenericLookup<ContractorLookupValue>(ContractorLookupValue.TABLE,
                                                                                                                                " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        /// <summary>
        /// Built with no arguments, unlike the table-based lookups, and carries no grid attributes.
        /// </summary>
        public static LinearMarkDefaultLookup LinearDefaultLookup => _LinearDefaultLookup ?? (_LinearDefaultLookup = new LinearMarkDefaultLookup());

        /// <summary>
        /// Still shown in property grids, since only Editable(false) is applied.
        /// </summary>
        [Editable(false)]
        public static LineStyleLookup LineStyleLookup => _LineStyleLookup ?? (_LineStyleLookup = new LineStyleLookup());

        public static GenericLookup<ProjectNumberLookupValue> ProjectNumberLookup => _ProjectNumberLookupG
                                                                                     ?? (_ProjectNumberLookupG =
                                                                                             new GenericLookup<ProjectNumberLookupValue>(ProjectNumberLookupValue.TABLE,
                                                                                                                                         " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        public static MultiplierLookup<SafetyPriorityLookupValue> SafetyPriorityLookup => _SafetyPriorityLookup
                                                                                         ?? (_SafetyPriorityLookup =
                                                                                                 new MultiplierLookup<SafetyPriorityLookupValue>(SafetyPriorityLookupValue.TABLE,
                                                                                                                                                 " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, CASE WHEN [Description] = 'Unknown' THEN 2 ELSE 1 END, [Description]"));

        /// <summary>
        /// Like the mark type lookup, hidden from grids and not editable.
        /// </summary>
        [Editable(false)]
        [Browsable(false)]
        public static LinearMarkTypePartialLookup PartialLookup => _PartialLookup ?? (_PartialLookup = new LinearMarkTypePartialLookup());

        /// <summary>
        /// Types are checked one at a time, and calling this builds the matching lookup if it does
        /// not exist yet. Because the tests compare exact types, any type not listed, including a
        /// subclass of a listed one, falls through to NotImplementedException.
        /// </summary>
        public static Object[] FindValuesByType(Type type)
        {
            if (type == typeof(ColorLookupValue))
            {
                return ColorLookup.ToArray();
            }
            if (type == typeof(ConditionLookupValue))
            {
                return ConditionLookup.ToArray();
            }
            if (type == typeof(ContractorLookupValue))
            {
                return ContractorLookup.ToArray();
            }
            if (type == typeof(LinearMarkDefaultLookupValue))
            {
                return LinearDefaultLookup.ToArray();
            }
            // Here the type is LinearMarkType itself rather than a LookupValue class, as is
            // LinearMarkTypePartial below.
            if (type == typeof(LinearMarkType))
            {
                return LinearMarkTypeLookup.ToArray();
            }
            if (type == typeof(MaterialLookupValue))
            {
                return MaterialLookup.ToArray();
            }
            if (type == typeof(OffsetSideLookupValue))
            {
                return OffsetSideLookup.ToArray();
            }
            if (type == typeof(ProjectNumberLookupValue))
            {
                return ProjectNumberLookup.ToArray();
            }
            if (type == typeof(SafetyPriorityLookupValue))
            {
                return SafetyPriorityLookup.ToArray();
            }
            if (type == typeof(LinearMarkTypePartial))
            {
                return PartialLookup.ToArray();
            }
            if (type == typeof(LineStyleLookupValue))
            {
                return LineStyleLookup.ToArray();
            }

            // A new lookup must be added both here and in RefreshLookups, or it will throw here or
            // never be reloaded.
            throw new NotImplementedException();
        }

        /// <summary>
        /// An explicit interface member that forwards to the static method, so callers holding
        /// Instance() get the same results.
        /// </summary>
        Object[] ILookupManager.FindValuesByType(Type type)
        {
            return FindValuesByType(type);
        }

        /// <summary>
        /// Creates the single Lookups object on the first call and returns the same one afterwards.
        /// </summary>
        public static ILookupManager Instance()
        {
            return _Instance ?? (_Instance = new Lookups());
        }

        /// <summary>
        /// The null checks skip lookups nobody has requested yet, so a refresh does not create
        /// them; they are created only when first read through their property.
        /// </summary>
        public static void RefreshLookups()
        {
            if (_ColorLookupG != null)
            {
                _ColorLookupG.Refresh();
            }

            if (_ConditionLookupG != null)
            {
                _ConditionLookupG.Refresh();
            }

            if (_SafetyPriorityLookup != null)
            {
                _SafetyPriorityLookup.Refresh();
            }

            if (_ContractorLookupG != null)
            {
                _ContractorLookupG.Refresh();
            }

            if (_ProjectNumberLookupG != null)
            {
                _ProjectNumberLookupG.Refresh();
            }

            if (_OffsetPointLookupG != null)
            {
                _OffsetPointLookupG.Refresh();
            }

            if (_MaterialLookupG != null)
            {
                _MaterialLookupG.Refresh();
            }

            if (_LinearDefaultLookup != null)
            {
                _LinearDefaultLookup.Refresh();
            }

            if (_LinearMarkTypeLookup != null)
            {
                _LinearMarkTypeLookup.Refresh();
            }

            if (_PartialLookup != null)
            {
                _PartialLookup.Refresh();
            }

            if (_LineStyleLookup != null)
            {
                _LineStyleLookup.Refresh();
            }
        }

        #region Segment Lookups

        /// <summary>
        /// Backing fields for the properties above. Each stays null until first access and is set
        /// only through its property.
        /// </summary>
        private static MultiplierLookup<ColorLookupValue> _ColorLookupG;

        private static MultiplierLookup<ConditionLookupValue> _ConditionLookupG;

        private static MultiplierLookup<SafetyPriorityLookupValue> _SafetyPriorityLookup;

        private static GenericLookup<ContractorLookupValue> _ContractorLookupG;

        private static GenericLookup<ProjectNumberLookupValue> _ProjectNumberLookupG;

        private static GenericLookup<OffsetSideLookupValue> _OffsetPointLookupG;

        private static GenericLookup<MaterialLookupValue> _MaterialLookupG;

        private static LinearMarkDefaultLookup _LinearDefaultLookup;

        private static LinearMarkTypeLookup _LinearMarkTypeLookup;

        private static LinearMarkTypePartialLookup _PartialLookup;

        private static LineStyleLookup _LineStyleLookup;
        #endregion

        /// <summary>
        /// Returned by Name to identify this lookup set.
        /// </summary>
        private const String _NAME = "Linear Mark";

        /// <summary>
        /// Backing field for Instance(); it stays null until that method is first called.
        /// </summary>
        private static ILookupManager _Instance;

        #endregion

    }
}
