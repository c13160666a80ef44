using System;
using System.Collections.Generic;
using System.Globalization;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.Export;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01
{
    /// <summary>
    /// The HasDocuments column of a layer's feature table ([ShapeTable]_FEA): 1 while documents are
    /// filed for the feature in FS_Features under the layer's module, kept so by triggers on
    /// FS_Features. The calculation needs the layer's set, passed under "IRoadsoftShapeDBSet".
    /// </summary>
    public sealed class HasDocumentsColumnAttribute : ViewCalculatedColumnAttribute
    {
        private const string ColumnName = "HasDocuments";

        public override ViewColumnCalculation GetColumnCalculation(EntityDBInitializer initializer, Dictionary<string, object> context)
        {
            // Only SQLite is supported; any other implementation throws before the context is
            // read.
            if (initializer.LanguageService.Implementation != SqlImplementation.SQLite)
                throw new NotSupportedException("The " + ColumnName + " column is kept only in SQLite feature tables.");
            // The context must hold the layer's set under the key "IRoadsoftShapeDBSet"; a missing
            // key throws KeyNotFoundException.
            var shapeDBSet = (IRoadsoftShapeDBSet)context[nameof(IRoadsoftShapeDBSet)];
            var layer = shapeDBSet.ShapeLayer.LayerDefaults;
            var table = layer.ShapeTable + "_FEA";
            // Invariant culture writes the module number into the SQL as plain digits.
            var module = layer.ModuleID.ToString(CultureInfo.InvariantCulture);
            var hasDocuments = "EXISTS (SELECT 1 FROM FS_Features f WHERE f.ModuleID = " + module + " AND f.FeatureID = [" + table + "].ID)";
            // Finds the column in the feature table; create holds the statements that add it.
            var checkExists = "SELECT 1 FROM pragma_table_info('" + table + "') WHERE name = '" + ColumnName + "'";
            // Adds the column with default 0, fills it from FS_Features, then adds triggers. An
            // insert sets 1; a delete recomputes the value, because other documents for the
            // feature may remain. Example: feature 7 has two documents, and deleting one leaves
            // the column at 1.
            var create = "ALTER TABLE [" + table + "] ADD COLUMN " + ColumnName + " BIT DEFAULT 0; "
                         + "UPDATE [" + table + "] SET " + ColumnName + " = " + hasDocuments + "; "
                         + "CREATE TRIGGER IF NOT EXISTS [" + table + "_" + ColumnName + "_Insert] AFTER INSERT ON FS_Features WHEN NEW.ModuleID = " + module
                         + " BEGIN UPDATE [" + table + "] SET " + ColumnName + " = 1 WHERE ID = NEW.FeatureID; END; "
                         + "CREATE TRIGGER IF NOT EXISTS [" + table + "_" + ColumnName + "_Delete] AFTER DELETE ON FS_Features WHEN OLD.ModuleID = " + module
                         + " BEGIN UPDATE [" + table + "] SET " + ColumnName + " = " + hasDocuments + " WHERE ID = OLD.FeatureID; END;";
            return new ViewColumnCalculation(checkExists, create);
        }

        /// <summary>
        /// Whether documents are filed for the feature under the module (never in a database without
        /// FS_Features).
        /// </summary>
        public static bool HasDocuments(IDBConnectionProvider connectionProvider, int moduleID, int featureID)
        {
            // The table is checked in sqlite_master first, so a database without FS_Features
            // returns false instead of failing on the count query.
            var table = DALUtils.Inline.GetScalar(connectionProvider, "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name='FS_Features'");
            if (table == null || Convert.ToInt32(table, CultureInfo.InvariantCulture) == 0)
                return false;
            var count = DALUtils.Inline.GetScalar(connectionProvider, "SELECT COUNT(*) FROM FS_Features WHERE ModuleID = @ModuleID AND FeatureID = @FeatureID",
                "@ModuleID", moduleID, "@FeatureID", featureID);
            // A null count is treated as having no documents.
            return count != null && Convert.ToInt32(count, CultureInfo.InvariantCulture) > 0;
        }
    }
}
