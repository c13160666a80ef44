/*
 * Gathers the SQLite data-access helpers that ISharedDAL exposes into one object built from a
 * single connection provider. Each accessor creates its helper on first read, hands it this
 * instance's ConnectionProvider, and caches it in a private field, so later reads return the same
 * object. All the helpers therefore work against one database. The module data layer is refused
 * outright, and every other accessor can be read in any order once the class is constructed.
 */
using System;
using System.Data.Common;
using System.Diagnostics;
using VELVATEC.Roadsoft.Shared.EnhancedLookup;

using DALRINOR.Common.DB.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Entity.Storage.SQLite;
using VELVATEC.Roadsoft.LDC.Core.DAL;


namespace DALRINOR.Roadsoft.Shared.Sqlite.PCL
{
    /// <summary>
    /// ConnectionProvider comes from DALBase and is passed to each helper built here, so the
    /// helpers and this object reach the same database.
    /// </summary>
    public class DAL : DALBase, ISharedDAL
    {
        #region Member Variables

        /// <summary>
        /// Cache fields for the lazy accessors below; each is null until its property is first read
        /// and from then on holds the one instance that property returns.
        /// </summary>
        private IPRDAL _PR;
        private ICategoryLookupDAL _CategoryLookup;
        /// <summary>
        /// Kept as the concrete class, though the ColorIntLookup property hands it out as
        /// IColorIntLookupDAL.
        /// </summary>
        private ColorIntLookupDAL _ColorIntLookup;
        private IDefaultIDLookupDAL _DefaultIDLookup;
        private IDefaultLookupDAL _DefaultLookup;
        private IGenericLookupDAL _GenericLookup;
        private IMultiplierLookupDAL _MultiplierLookup;
        private ISubGroupLookupDAL _SubGroupLookup;
        private ITableIdentityLookupDAL _TableIdentityLookup;

        private FrameworkSegmentDAL _FrameworkSegment;
        private FWSegmentAliasDAL _FWSegmentAliasDAL;
        private IntersectionDAL _IntersectionDAL;
        private RoadsoftDBContext _Network;
        private ISharedLookups _Lookups;
        private InactiveLookupDAL _InactiveLookupDAL;
        private MapAnnotationDAL _MapAnnotationDAL;
        #endregion

        #region Custom Table Lookups

        public ISubGroupLookupDAL SubGroupLookup
        {
            // DebuggerStepThrough makes the debugger step over this getter rather than into it;
            // the ?? builds a SubGroupLookupDAL only while the field is still null, and the same
            // pattern repeats for each lookup below.
            [DebuggerStepThrough]
            get => _SubGroupLookup ??
                   (_SubGroupLookup = new SubGroupLookupDAL(this.ConnectionProvider));
        }

        public ITableIdentityLookupDAL TableIdentityLookup
        {
            [DebuggerStepThrough]
            get => _TableIdentityLookup ??
                   (_TableIdentityLookup =
                       new TableIdentityLookupDAL(this.ConnectionProvider));
        }

        public IGenericLookupDAL GenericLookup
        {
            [DebuggerStepThrough]
            get => _GenericLookup ??
                   (_GenericLookup = new GenericLookupDAL(this.ConnectionProvider));
        }

        public IMultiplierLookupDAL MultiplierLookup
        {
            [DebuggerStepThrough]
            get => _MultiplierLookup ??
                   (_MultiplierLookup =
                       new MultiplierLookupDAL(this.ConnectionProvider));
        }

        public ICategoryLookupDAL CategoryLookup
        {
            [DebuggerStepThrough]
            get => _CategoryLookup ??
                   (_CategoryLookup =
                       new CategoryLookupDAL(this.ConnectionProvider));
        }

        public IColorIntLookupDAL ColorIntLookup
        {
            [DebuggerStepThrough]
            get => _ColorIntLookup ??
                   (_ColorIntLookup =
                       new ColorIntLookupDAL(this.ConnectionProvider));
        }

        public IDefaultIDLookupDAL DefaultIDLookup
        {
            [DebuggerStepThrough]
            get => _DefaultIDLookup ??
                   (_DefaultIDLookup =
                       new DefaultIDLookupDAL(this.ConnectionProvider));
        }

        public IDefaultLookupDAL DefaultLookup
        {
            [DebuggerStepThrough]
            get => _DefaultLookup ??
                   (_DefaultLookup = new DefaultLookupDAL(this.ConnectionProvider));
        }

        #endregion

        #region Public Instance Constructors

        /// <summary> 
        /// Initializes a new instance of the DAL class.
        /// </summary>
        public DAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        #endregion Public Instance Constructors


        #region ISharedDAL Members

        /// <summary>
        /// Same null-coalescing cache as the lookups above, without the debugger attribute; the
        /// first read builds a PRDAL on this provider.
        /// </summary>
        public IPRDAL PR => _PR ?? (_PR = new PRDAL(this.ConnectionProvider));

        public IFrameworkSegmentSharedDAL FrameworkSegment => _FrameworkSegment ?? (_FrameworkSegment = new FrameworkSegmentDAL(this.ConnectionProvider));

        public IFWSegmentAliasDAL FWSegmentAlias => _FWSegmentAliasDAL ?? (_FWSegmentAliasDAL = new FWSegmentAliasDAL(this.ConnectionProvider));

        public IIntersectionSharedDAL Intersection => _IntersectionDAL ?? (_IntersectionDAL = new IntersectionDAL(this.ConnectionProvider));

        /// <summary>
        /// The context gets both the provider and SQLiteLanguageService.Current as it stands at
        /// first access, and later reads reuse that context.
        /// </summary>
        public RoadsoftDBContext Network => _Network ?? (_Network = new RoadsoftDBContext(this.ConnectionProvider, SQLiteLanguageService.Current));

        /// <summary>
        /// Unlike its neighbours, SharedLookupsPCL is created without the connection provider.
        /// </summary>
        public ISharedLookups Lookups => _Lookups ?? (_Lookups = new SharedLookupsPCL());

        public IInactiveLookupDAL InactiveLookup => _InactiveLookupDAL ?? (_InactiveLookupDAL = new InactiveLookupDAL(this.ConnectionProvider));

        /// <summary>
        /// Every read throws NotSupportedException, so code running against a SQLite database must
        /// not touch this property.
        /// </summary>
        public IRoadsoftModuleDAL RoadsoftModule => throw new NotSupportedException("The module data layer is not available for SQLite databases.");
        
        public IMapAnnotationDAL MapAnnotationDAL => _MapAnnotationDAL ?? (_MapAnnotationDAL = new MapAnnotationDAL(this.ConnectionProvider));
        #endregion

    }
}
