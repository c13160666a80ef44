using System;
using System.Collections.Generic;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Common.DB.PCL.Export
{
    /// <summary>
    /// The SQL behind a calculated column: a query telling whether the column exists, and the statement creating it.
    /// </summary>
    public class ViewColumnCalculation
    {
        public ViewColumnCalculation(string checkExists, string createSQL)
        {
            CheckExists = checkExists;
            CreateSQL = createSQL;
        }

        public string CheckExists { get; }
        public string CreateSQL { get; }
    }

    /// <summary>
    /// Marks a property whose value is calculated in the database (a column kept up to date by SQL) for maps and exports.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class ViewCalculatedColumnAttribute : Attribute
    {
        /// <summary>
        /// Builds the calculation for the property on the given entity table; <paramref name="context"/> carries the
        /// objects the calculation needs, by name.
        /// </summary>
        public abstract ViewColumnCalculation GetColumnCalculation(EntityDBInitializer initializer, Dictionary<string, object> context);
    }
}
