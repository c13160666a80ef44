using System;
using System.Collections.Generic;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// A sign code of the sign library (SIGN_MUTCD). Codes compare without regard to case, as the
    /// data layer joins them with upper() on both sides.
    /// </summary>
    public class MUTCD : IEquatable<MUTCD>
    {
        /// <summary>
        /// Returns null when the library has no such code.
        /// </summary>
        public static MUTCD GetMUTCD(string code)
        {
            using (DataTable table = DAL.OMDAL.MUTCD.GetMUTCD(code))
            {
                if (table.Rows.Count == 0)
                    return null;

                DataRow row = table.Rows[0];
                return new MUTCD(row["Code"].ToString(), row["Description"].ToString());
            }
        }

        /// <summary>
        /// Every library code, grouped by sign type in the order the sign types are listed.
        /// </summary>
        public static IEnumerable<MUTCD> GetAllMUTCDs()
        {
            var codes = new List<MUTCD>();

            using (DataTable signTypes = DAL.OMDAL.MUTCD.GetSignTypes())
            {
                foreach (DataRow signType in signTypes.Rows)
                {
                    using (DataTable table = DAL.OMDAL.MUTCD.GetMUTCDs((byte)signType["Value"]))
                    {
                        foreach (DataRow row in table.Rows)
                            codes.Add(new MUTCD(row["Code"].ToString(), row["Description"].ToString()));
                    }
                }
            }

            return codes;
        }

        public MUTCD(string code, string description)
        {
            Code = code;
            Description = description;
        }

        public string Code { get; }

        public string Description { get; }

        /// <summary>
        /// Code and description together, as lists show them.
        /// </summary>
        public string FullDescription => Code + " - " + Description;

        public bool Equals(MUTCD other)
        {
            return !(other is null) && string.Equals(Code, other.Code, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MUTCD);
        }

        public static bool operator ==(MUTCD lhs, MUTCD rhs)
        {
            return lhs is null ? rhs is null : lhs.Equals(rhs);
        }

        public static bool operator !=(MUTCD lhs, MUTCD rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            return Code == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Code);
        }

        public override string ToString()
        {
            return Code;
        }
    }
}
