using System;
using System.Collections;
using System.Collections.Generic;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// A loaded code table whose values the user may edit. It enumerates its values; Where filters them as
    /// <see cref="EnhancedLookupValue"/> so queries work on the untyped lookup too.
    /// </summary>
    public interface IEnhancedLookup : IEnumerable
    {
        /// <summary>Whether the lookup editor offers this lookup.</summary>
        bool IsEditable { get; }

        /// <summary>Caption the lookup editor shows; empty to derive one from the property name.</summary>
        string LookupName { get; }

        string Table { get; }

        IDBConnectionProvider ConnectionProvider { get; }

        /// <summary>Reloads the values from the database.</summary>
        void Refresh();

        IEnumerable<EnhancedLookupValue> Where(Func<EnhancedLookupValue, bool> predicate);
    }
}
