/*
 * Ties the zlkSIGN_SuppGeneric3 table to a DefaultLookupValue subtype for the third generic slot
 * of a sign support. The overrides supply the table name, 25 and 50 as the abbreviation and
 * description limits, the shared Lookups.SuppGeneric3Lookup, and one dependency entry.
 * SuppGenericFields resolves its Generic3 value through that same lookup.
 */
using System.Collections.Generic;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    public class SuppGeneric3LookupValue : DefaultLookupValue
    {
        public const string TABLE = "zlkSIGN_SuppGeneric3";

        public SuppGeneric3LookupValue()
            : base() { }

        public SuppGeneric3LookupValue(int id, string desc)
            : base(id, desc) { }

        public SuppGeneric3LookupValue(int id, string abbr, string desc)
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
                return Lookups.SuppGeneric3Lookup;
            }
        }

        public override List<KeyValuePair<string, string>> Dependencies
        {
            get
            {
                // The list is rebuilt on each read, so one caller's changes reach no other.
                // Generic3 is the same column name that SuppGenericFields.GetGenericFields reads
                // for the third slot.
                return new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("SIGN_SuppGenericFields", "Generic3")
                    };
            }
        }
    }
}
