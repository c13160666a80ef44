using System;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// One script of the local (LDC) database: the table, view or index it creates, the module it belongs to and
    /// its number in the module's table enum.
    /// </summary>
    public class LDCTable
    {
        /// <summary>A script whose table is the member <paramref name="number"/> of the module's table enum.</summary>
        public LDCTable(int number, RoadsoftModuleType module, Type tablesEnum, string createScript)
            : this(number, module, Enum.GetName(tablesEnum, number), createScript)
        {
        }

        /// <summary>A script whose table is named directly (tables outside the module enums).</summary>
        public LDCTable(int number, RoadsoftModuleType module, string tableName, string createScript)
        {
            Number = number;
            Module = module;
            TableName = tableName;
            CreateScript = createScript;
        }

        public int Number { get; }
        public RoadsoftModuleType Module { get; }
        public string TableName { get; }
        public string CreateScript { get; }
    }
}
