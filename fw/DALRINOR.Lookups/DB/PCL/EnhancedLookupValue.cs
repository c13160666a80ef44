using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// A code table row the user may edit: name, abbreviation and description, whether the user added it, how long
    /// each text may be (-1: no limit), which columns of other tables refer to it, and the lookup holding it.
    /// </summary>
    public class EnhancedLookupValue : LookupValue
    {
        /// <summary>ID of a value not stored yet; creating the row gives it its real ID.</summary>
        public const int DefaultID = -1;

        private string _Name;
        private string _Abbreviation;
        private bool _UserDefined;

        public EnhancedLookupValue()
            : this(DefaultID, string.Empty, string.Empty, string.Empty, true)
        {
        }

        public EnhancedLookupValue(int id, string name, string abbreviation, string description, bool userDefined)
            : base(id, description)
        {
            _Name = name;
            _Abbreviation = abbreviation;
            _UserDefined = userDefined;
        }

        public virtual string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != value)
                {
                    _Name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        public virtual string Abbreviation
        {
            get { return _Abbreviation; }
            set
            {
                if (_Abbreviation != value)
                {
                    _Abbreviation = value;
                    OnPropertyChanged(nameof(Abbreviation));
                }
            }
        }

        /// <summary>False for the built-in rows, which cannot be deleted.</summary>
        [Browsable(false)]
        public bool UserDefined
        {
            get { return _UserDefined; }
            set
            {
                if (_UserDefined != value)
                {
                    _UserDefined = value;
                    OnPropertyChanged(nameof(UserDefined));
                }
            }
        }

        [Browsable(false)]
        public virtual int NameMaxLength => -1;

        [Browsable(false)]
        public virtual int AbbreviationMaxLength => -1;

        [Browsable(false)]
        public virtual int DescriptionMaxLength => -1;

        /// <summary>Table and column pairs that store this value's ID.</summary>
        [Browsable(false)]
        public virtual List<KeyValuePair<string, string>> Dependencies => new List<KeyValuePair<string, string>>();

        [Browsable(false)]
        public virtual IEnhancedLookup Lookup => null;

        [Browsable(false)]
        public virtual string Table => null;

        /// <summary>All values of the lookup this value belongs to.</summary>
        [Browsable(false)]
        public IEnumerable Values => Lookup;

        /// <summary>
        /// True when a text the user can edit (Name, Abbreviation or Description, unless hidden from browsing) is
        /// empty.
        /// </summary>
        public virtual bool IsBlank()
        {
            return IsBlankText(nameof(Name), Name) || IsBlankText(nameof(Abbreviation), Abbreviation)
                   || IsBlankText(nameof(Description), Description);
        }

        public bool IsTooLong()
        {
            return IsTooLong(Name, NameMaxLength) || IsTooLong(Abbreviation, AbbreviationMaxLength)
                   || IsTooLong(Description, DescriptionMaxLength);
        }

        /// <summary>True when any dependent column holds this value's ID.</summary>
        public virtual bool IsInUse()
        {
            List<KeyValuePair<string, string>> dependencies = Dependencies;
            if (dependencies.Count == 0)
            {
                return false;
            }
            IEnhancedLookup lookup = Lookup;
            if (lookup == null)
            {
                throw new InvalidOperationException(GetType().Name + " has no lookup to reach its database through.");
            }
            foreach (KeyValuePair<string, string> dependency in dependencies)
            {
                string sql = "SELECT COUNT(*) FROM " + dependency.Key + " WHERE " + dependency.Value + "=@ID";
                object count = DALUtils.Inline.GetScalar(lookup.ConnectionProvider, sql, "@ID", ID);
                if (Convert.ToInt64(count, CultureInfo.InvariantCulture) > 0)
                {
                    return true;
                }
            }
            return false;
        }

        protected virtual void RefreshLookup()
        {
            Lookup?.Refresh();
        }

        private bool IsBlankText(string propertyName, string text)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(this)[propertyName];
            return property != null && property.IsBrowsable && string.IsNullOrWhiteSpace(text);
        }

        private static bool IsTooLong(string text, int maxLength)
        {
            return maxLength != -1 && text != null && text.Length > maxLength;
        }
    }
}
