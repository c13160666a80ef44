/*
 * Reads blanket replacement groups from data-layer tables into immutable objects, one per row.
 * Both loaders convert the year through ToYear. Equality and hashing use only the ID, so a group
 * reloaded with a changed description still matches the earlier instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// A blanket replacement group: signs assigned to it are replaced together in its replacement
    /// year instead of being measured one by one.
    /// </summary>
    public class RetroBlanketGroup : IEquatable<RetroBlanketGroup>
    {
        /// <summary>
        /// Returns null when no group has this ID.
        /// </summary>
        public static RetroBlanketGroup GetRetroBlanketGroup(int retroBlanketGroupID)
        {
            using (DataTable table = DAL.OMDAL.RetroBlanketGroup.GetRetroBlanketGroup(retroBlanketGroupID))
            {
                if (table.Rows.Count == 0)
                    return null;

                DataRow row = table.Rows[0];
                // The ID comes from the argument, not from the row.
                return new RetroBlanketGroup(retroBlanketGroupID, row["Description"].ToString(), ToYear(row["ReplacementYear"]), row["Memo"].ToString());
            }
        }

        /// <summary>
        /// All groups in description order; an empty list when there are none.
        /// </summary>
        public static List<RetroBlanketGroup> GetRetroBlanketGroups()
        {
            var groups = new List<RetroBlanketGroup>();

            using (DataTable table = DAL.OMDAL.RetroBlanketGroup.GetRetroBlanketGroups())
            {
                foreach (DataRow row in table.Rows)
                    groups.Add(new RetroBlanketGroup((int)row["ID"], row["Description"].ToString(), ToYear(row["ReplacementYear"]), row["Memo"].ToString()));
            }

            return groups;
        }

        private static short ToYear(object value)
        {
            // A null year becomes 0. A non-null value must be a boxed short, or unboxing throws
            // InvalidCastException.
            return value == DBNull.Value ? (short)0 : (short)value;
        }

        public RetroBlanketGroup(int id, string description, short replacementYear, string memo)
        {
            ID = id;
            Description = description;
            ReplacementYear = replacementYear;
            Memo = memo;
        }

        [Browsable(false)]
        public int ID { get; }

        public string Description { get; }

        [DisplayName("Replacement Year")]
        public short ReplacementYear { get; }

        public string Memo { get; }

        /// <summary>
        /// Two groups with the same ID are equal even if their descriptions differ. No == operator
        /// is declared, so == still compares references.
        /// </summary>
        public bool Equals(RetroBlanketGroup other)
        {
            return !(other is null) && ID == other.ID;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RetroBlanketGroup);
        }

        public override int GetHashCode()
        {
            // Returns the ID itself, consistent with Equals. For example, groups 7 and 7 hash
            // alike.
            return ID;
        }

        public override string ToString()
        {
            // Lists and combo boxes that call ToString show the description.
            return Description;
        }
    }
}
