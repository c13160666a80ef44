using System;
using System.Collections.Generic;

namespace DALRINOR.Common.PCL
{
    /// <summary>
    /// Marks a key (usually the object whose event handlers must keep quiet) as hushed for the life of the instance:
    /// <c>using (new HushHelper(this)) { ... }</c>, and handlers return early while <see cref="IsKeyHushed"/> is true.
    /// Scopes on the same key nest.
    /// </summary>
    public sealed class HushHelper : IDisposable
    {
        private static readonly Dictionary<object, int> _Hushed = new Dictionary<object, int>();

        private object _Key;

        public HushHelper(object key)
        {
            _Key = key ?? throw new ArgumentNullException(nameof(key));
            lock (_Hushed)
            {
                _Hushed.TryGetValue(key, out var count);
                _Hushed[key] = count + 1;
            }
        }

        public static bool IsKeyHushed(object key)
        {
            if (key == null)
                return false;
            lock (_Hushed)
                return _Hushed.ContainsKey(key);
        }

        public void Dispose()
        {
            if (_Key == null)
                return;
            lock (_Hushed)
            {
                if (_Hushed.TryGetValue(_Key, out var count))
                {
                    if (count > 1)
                        _Hushed[_Key] = count - 1;
                    else
                        _Hushed.Remove(_Key);
                }
            }
            _Key = null;
        }
    }

    public static class HushExtensions
    {
        /// <summary>Whether a <see cref="HushHelper"/> scope on this key is open.</summary>
        public static bool IsKeyHushed(this object key) => HushHelper.IsKeyHushed(key);
    }

    /// <summary>String tests callable without an instance.</summary>
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(string value) => string.IsNullOrEmpty(value);

        public static bool EqualsIgnoreCase(string value, string other) => string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
    }
}
