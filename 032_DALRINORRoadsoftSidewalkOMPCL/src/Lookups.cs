using System;
using System.ComponentModel;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace DALRINOR.Roadsoft.Sidewalk.OM.PCL
{
    /// <summary>
    /// The sidewalk module's lookups, loaded from the open database on first use.
    /// </summary>
    public class Lookups
    {
        private static DefaultLookup<ObstructionLookupValue> _ObstructionLookup;

        private Lookups()
        {
        }

        public static Lookups Instance { get; } = new Lookups();

        [DisplayName("Sidewalk Obstruction")]
        public static IEnhancedLookup<EnhancedLookupValue> ObstructionLookup =>
            _ObstructionLookup ?? (_ObstructionLookup = new DefaultLookup<ObstructionLookupValue>("[" + ObstructionLookupValue.TABLE + "]",
                " ORDER BY CASE WHEN [Description] = 'Undefined' THEN 2 ELSE 1 END, [Description]"));

        /// <summary>
        /// The module the lookups belong to, as the lookup editor names it.
        /// </summary>
        public string ModuleType => RoadsoftModuleType.Sidewalk.Name;

        /// <summary>
        /// Raised with the name of the lookup property whose values the user wants to edit.
        /// </summary>
        public event EventHandler<string> LookupEditorRequested;

        public void RequestLookupEditor(string lookupName)
        {
            LookupEditorRequested?.Invoke(this, lookupName);
        }
    }

    public class ObstructionLookupValue : DefaultLookupValue
    {
        public const string TABLE = "dbo.zlkSidewalk_Obstruction";

        public ObstructionLookupValue()
        {
        }

        public ObstructionLookupValue(int id, string abbreviation, string description) : base(id, abbreviation, description)
        {
        }

        public override string Table => TABLE;
    }
}
