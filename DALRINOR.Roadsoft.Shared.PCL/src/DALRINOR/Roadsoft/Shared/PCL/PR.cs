using System;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// A route (PR number and name). Routes group the shapes of a selection; NoPRNo is the group of
    /// shapes that are on no route.
    /// </summary>
    public class PR : IShapeGroup, IEquatable<PR>
    {
        public static readonly PR NoPRNo = new PR(0, "No PR");

        public PR(int prNo, string name)
        {
            PRNo = prNo;
            Name = name;
        }

        public int PRNo { get; }
        public string Name { get; set; }

        int IShapeGroup.ID => PRNo;
        string IShapeGroup.DisplayName => Name;
        IShapeGroup IShapeGroup.Default => NoPRNo;

        public bool Equals(PR other)
        {
            return !ReferenceEquals(other, null) && other.PRNo == PRNo;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PR);
        }

        public override int GetHashCode()
        {
            return PRNo;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>The route with this PR number; its name is not known here.</summary>
        public static explicit operator PR(int prNo)
        {
            return new PR(prNo, string.Empty);
        }

        /// <summary>The PR number; -1 for no route (null).</summary>
        public static implicit operator int(PR pr)
        {
            return ReferenceEquals(pr, null) ? -1 : pr.PRNo;
        }
    }
}
