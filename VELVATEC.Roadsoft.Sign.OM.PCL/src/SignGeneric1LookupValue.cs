/*
 * Ties the zlkSIGN_Generic1 table to a DefaultLookupValue subtype for the first generic slot of a
 * sign. The overrides supply the table name, 25 and 50 as the abbreviation and description limits,
 * the shared Lookups.SignGeneric1Lookup, and one dependency entry. SignGenericFields resolves its
 * Generic1 value through that same lookup.
 */
using System.Collections.Generic;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public class SignGeneric1LookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkSIGN_Generic1";

        public SignGeneric1LookupValue()
            : base() { }

        public SignGeneric1LookupValue(int id, string desc)
            : base(id, desc) { }

        public SignGeneric1LookupValue(int id, string abbr, string desc)
            : base(id, abbr, desc) { }

        public override string Table
        {
            get
            {
                return TABLE;
            }
        }

        public override int AbbreviationMaxLength
        {
            get
            {
                return 25;
            }
        }

        public override int DescriptionMaxLength
        {
            get
            {
                return 50;
            }
        }

        public override IEnhancedLookup Lookup
        {
            get
            {
                return Lookups.SignGeneric1Lookup;
            }
        }

        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                // A new list is built on every read, so a caller that changes it affects no other
                // caller. Its column name, Generic1, is the column
                // SignGenericFields.GetGenericFields reads for this slot.
                return new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("SIGN_GenericFields", "Generic1")
                    };
            }
        }
    }
}
