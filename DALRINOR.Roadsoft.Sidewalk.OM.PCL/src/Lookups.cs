using System;
using System.ComponentModel;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace DALRINOR.Roadsoft.Sidewalk.OM.PCL
{
    /// <summary>
    /// The sidewalk module's lookups, loaded from the open database on first use; the lookup editor lists them as the module's.
    /// </summary>
    public class Lookups : ILookupManager
    {
        private static DefaultLookup<ObstructionLookupValue> _ObstructionLookup;

        private Lookups()
        {
        }

        public static Lookups Instance { get; } = new Lookups();

        [DisplayName("Sidewalk Obstruction")]
        public static DefaultLookup<ObstructionLookupValue> ObstructionLookup =>
            _ObstructionLookup ?? (_ObstructionLookup = new DefaultLookup<ObstructionLookupValue>(ObstructionLookupValue.TABLE,
                " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, [Description]"));

        /// <summary>
        /// The module the lookups belong to, as the lookup editor names it.
        /// </summary>
        public string ModuleType => RoadsoftModuleType.Sidewalk.Name;

        RoadsoftModuleType ILookupManager.ModuleType => RoadsoftModuleType.Sidewalk;

        object[] ILookupManager.FindValuesByType(Type type) =>
            type == typeof(ObstructionLookupValue) ? ObstructionLookup.ToArray() : throw new NotSupportedException("No sidewalk lookup holds " + type.Name + ".");

        private EventHandler<string> _LookupEditorRequested;

        /// <summary>
        /// Raised with the name of the lookup property whose values the user wants to edit. The open module window's data
        /// manager answers it: one made later (the window reopened, another database opened) takes over from the earlier
        /// one, so the editor opens once.
        /// </summary>
        public event EventHandler<string> LookupEditorRequested
        {
            add => _LookupEditorRequested = value;
            remove
            {
                if (_LookupEditorRequested == value)
                    _LookupEditorRequested = null;
            }
        }

        public void RequestLookupEditor(string lookupName)
        {
            _LookupEditorRequested?.Invoke(this, lookupName);
        }
    }

    public class ObstructionLookupValue : DefaultLookupValue
    {
        public const string TABLE = "[dbo.zlkSidewalk_Obstruction]";

        public ObstructionLookupValue()
        {
        }

        public ObstructionLookupValue(int id, string abbreviation, string description) : base(id, abbreviation, description)
        {
        }

        public override string Table => TABLE;
    }
}
