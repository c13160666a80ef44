using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared.EnhancedLookup
{
    /// <summary>Writes rows of the tables DefaultLookup reads; Create returns the new key.</summary>
    public interface IDefaultLookupDAL
    {
        void Update(DefaultLookupValue val);
        void Delete(DefaultLookupValue val);
        int Create(DefaultLookupValue val);
    }

    /// <summary>Writes rows of the ID/Abbreviation/Description tables read by DefaultIDLookup.</summary>
    public interface IDefaultIDLookupDAL
    {
        void Update(DefaultIDLookupValue val);
        void Delete(DefaultIDLookupValue val);
        int Create(DefaultIDLookupValue val);
    }

    /// <summary>Writes rows of the ID/Abbreviation/Description tables read by TableIdentityLookup.</summary>
    public interface ITableIdentityLookupDAL
    {
        void Update(TableIdentityLookupValue val);
        void Delete(TableIdentityLookupValue val);
        int Create(TableIdentityLookupValue val);
    }

    /// <summary>Writes rows of the ID/Name/Abbreviation/Description/UserDefined tables.</summary>
    public interface IGenericLookupDAL
    {
        void Update(GenericLookupValue val);
        void Delete(GenericLookupValue val);
        int Create(GenericLookupValue val);
    }

    /// <summary>Writes rows of the generic tables that add a Multiplier column.</summary>
    public interface IMultiplierLookupDAL
    {
        void Update(MultiplierLookupValue val);
        void Delete(MultiplierLookupValue val);
        int Create(MultiplierLookupValue val);
    }

    /// <summary>Writes rows of the Code/Abbreviation/Description/Category tables; Create returns the new Code.</summary>
    public interface ICategoryLookupDAL
    {
        void Update(CategoryLookupValue val);
        void Delete(CategoryLookupValue val);
        int Create(CategoryLookupValue val);
    }

    /// <summary>Writes rows of the ID/Abbreviation/Description/Color tables (the colour is the value's Multiplier).</summary>
    public interface IColorIntLookupDAL
    {
        void Update(ColorIntLookupValue val);
        void Delete(ColorIntLookupValue val);
        int Create(ColorIntLookupValue val);
    }

    /// <summary>Writes rows of the Code/Description/Inactive tables grouped by the value's SubGroupColumn.</summary>
    public interface ISubGroupLookupDAL
    {
        void Update(SubGroupLookupValue val);
        void Delete(SubGroupLookupValue val);
        int Create(SubGroupLookupValue val);
    }

    /// <summary>
    /// The open database's data layer as the lookups of this namespace use it: they load their rows through its
    /// connection provider and store values through its lookup DALs.
    /// </summary>
    public interface ILookupDataLayer : IDAL
    {
        IDefaultLookupDAL DefaultLookup { get; }
        IDefaultIDLookupDAL DefaultIDLookup { get; }
        ITableIdentityLookupDAL TableIdentityLookup { get; }
        IGenericLookupDAL GenericLookup { get; }
        IMultiplierLookupDAL MultiplierLookup { get; }
        ICategoryLookupDAL CategoryLookup { get; }
        IColorIntLookupDAL ColorIntLookup { get; }
        ISubGroupLookupDAL SubGroupLookup { get; }
        IInactiveLookupDAL InactiveLookup { get; }
    }

    /// <summary>Holds the data layer of the open database; the program sets it whenever it opens one.</summary>
    public static class LookupDataLayer
    {
        private static ILookupDataLayer _Current;

        public static ILookupDataLayer Current
        {
            get
            {
                return _Current ?? throw new System.InvalidOperationException(
                    "No database is open: LookupDataLayer.Current has not been set.");
            }
            set { _Current = value; }
        }

        /// <summary>The open database's connection, or null while none is open.</summary>
        internal static IDBConnectionProvider OpenDatabase => _Current?.ConnectionProvider;
    }
}
