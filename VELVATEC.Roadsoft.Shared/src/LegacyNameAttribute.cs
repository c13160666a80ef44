/*
 * Records a legacy name with an optional default flag; unlike the other attributes here, several
 * can be applied to one element.
 */
using System;

namespace VELVATEC.Roadsoft.Shared
{
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public sealed class LegacyNameAttribute : Attribute
    {
        // See the attribute guidelines at 
        //  http://go.microsoft.com/fwlink/?LinkId=85236
        readonly string _LegacyName;

        readonly bool _DefaultValue;

        // This is a positional argument
        public LegacyNameAttribute(string legacyName)
            : this(legacyName, false) { }

        /// <summary>
        /// The one-argument constructor passes false, so Default is true only when a caller
        /// requests it.
        /// </summary>
        public LegacyNameAttribute(string legacyName, bool isDefaultValue)
        {
            _LegacyName = legacyName;
            _DefaultValue = isDefaultValue;
        }

        public bool Default
        {
            get { return _DefaultValue; }
        }

        public string Name
        {
            get { return _LegacyName; }
        }
    }
}
