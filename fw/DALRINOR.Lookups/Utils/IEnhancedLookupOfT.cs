using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Common.Utils
{
    /// <summary>
    /// The editing side of a lookup as the lookup editor uses it: every lookup offers it for
    /// <see cref="EnhancedLookupValue"/>, whatever its value type.
    /// </summary>
    public interface IEnhancedLookup<T> : IEnhancedLookup
    {
        T[] ToArray();

        /// <summary>The unsaved value a new row starts from.</summary>
        T Default();

        /// <summary>
        /// Stores the value: creates its row when it has no ID yet, otherwise updates it. Afterwards
        /// <paramref name="value"/> is the reloaded instance held by the lookup, which is also returned.
        /// </summary>
        T CreateOrUpdate(ref T value);

        void Delete(T value);

        /// <summary>True when the value must not be deleted because stored rows refer to it.</summary>
        bool LookupValueInUse(EnhancedLookupValue value);
    }
}
