/*
 * Immutable record of a photo album whose identity is its integer ID alone. Equals, ==, != and
 * GetHashCode all compare only the ID, so two instances with different names but the same ID are
 * equal. Two shared instances stand for the no-album choice (ID 0) and the create-new choice (ID
 * -1). Instances read from storage are built from a DataRow through the internal constructor.
 */
using System;
using System.Data;

namespace VELVATEC.Roadsoft.Shared
{
    public class PhotoStoreAlbumInfo
    {
        public static readonly PhotoStoreAlbumInfo EmptyInfo = new PhotoStoreAlbumInfo(0, "Undefined", "The 'undefined' Album. Photos assigned to this album are effectively in no album at all.");
        public static readonly PhotoStoreAlbumInfo CreateNewInfo = new PhotoStoreAlbumInfo(-1, "Create New", "Create a new album...");

        readonly int _ID;
        readonly string _Name;
        readonly string _Description;

        PhotoStoreAlbumInfo(int id, string name, string description)
        {
            _ID = id;
            _Name = name;
            _Description = description;
        }

        /// <summary>
        /// Casts the ID, Name and Description columns directly, so a missing column, a DBNull value
        /// or a mismatched type throws instead of falling back to a default.
        /// </summary>
        internal PhotoStoreAlbumInfo(DataRow row)
            : this(
                   (int)row["ID"],
                   (string)row["Name"],
                   (string)row["Description"])
        {
        }

        public string Description
        {
            get { return _Description; }
        }

        public int ID
        {
            get { return _ID; }
        }

        public string Name
        {
            get { return _Name; }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhotoStoreAlbumInfo);
        }

        /// <summary>
        /// Null or non-album arguments, which reach here as null through the as cast, compare
        /// unequal.
        /// </summary>
        public bool Equals(PhotoStoreAlbumInfo other)
        {
            if ((object)other != null)
            {
                return _ID.Equals(other._ID);
            }

            return false;
        }

        public static bool operator ==(PhotoStoreAlbumInfo lhs, PhotoStoreAlbumInfo rhs)
        {
            // A null left side is handled here because calling Equals on it would throw; two nulls
            // count as equal.
            if ((object)lhs == null)
                return (object)rhs == null;
            return lhs.Equals(rhs);
        }

        public static bool operator !=(PhotoStoreAlbumInfo lhs, PhotoStoreAlbumInfo rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            return _ID.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0} : {1}", _Name, _Description);
        }
    }
}
