/*
 * Bundles the per-table data access objects for the road database behind one object. Each property
 * builds its object on first read from this layer's connection provider and hands back that same
 * instance on every later read. All the objects therefore share one connection provider, and each
 * opens its own connections when it runs queries. The layer also carries the mobile flag given at
 * construction and a settable width option.
 */
using System;
using System.Diagnostics;


using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;
using DALRINOR.Common.DB.PCL;

using VELVATEC.Roadsoft.Road.OM;

using System.Data.Common;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.LDC.Road
{
    public class RoadSQLiteDataAccessLayer : DALBase, IRoadOMDataAccessLayer
    {
        #region Private Variables

        /// <summary>
        /// Each field stays null until its property is first read, then holds the single instance
        /// that property returns from then on; nothing in this class resets them.
        /// </summary>
        private ADTDAL _ADTDAL = null;
        private AliasDAL _AliasDAL = null;
        private CurveDAL _CurveDAL = null;
        private CurveDetailDAL _CurveDetailDAL = null;
        private HistoryDAL _HistoryDAL = null;
        private LDCRatingDAL _LDCRatingDAL = null;
        private IBRDAL _IBRDAL = null;
        private IBRPresetDAL _IBRPresetDAL = null;
        private OtherRatingDAL _OtherRatingDAL = null;
        /// <summary>
        /// Backs the Project property with the SQLite ProjectDAL; the field is typed as the class,
        /// not the interface.
        /// </summary>
        private ProjectDAL _ProjectNo = null;
        private ScheduledMaintenanceDAL _ScheduledMaintenanceDAL = null;
        private SegmentDAL _SegmentDAL = null;
        private SurfaceSubtypeDAL _SurfaceSubtypeDAL = null;
        private URCISampleDAL _URCISampleDAL = null;
        private URCISampleDataDAL _URCISampleDataDAL = null;

        private TreatmentDAL _TreatmentDAL = null;
        /// <summary>
        /// Set only in the constructor; read by IsMobile and IsFrameworkMichigan.
        /// </summary>
        private bool _IsMobile = false;

        #endregion Private Variables

        #region Constructor

        /// <summary>
        /// Only the connection provider and isMobile are kept. The provider goes to DALBase, and
        /// each table object the properties create receives it from there.
        /// </summary>
        public RoadSQLiteDataAccessLayer(IDBConnectionProvider connectionProvider, bool isMobile = false, bool isMichigan = true) : base(connectionProvider)
        {
            _IsMobile = isMobile;
        }

        #endregion Constructor

        #region IRoadOMDataAccessLayer members

        /// <summary>
        /// Each table property below follows one pattern: it returns the interface, keeps the
        /// concrete SQLite class in its field, and creates it from this layer's ConnectionProvider.
        /// </summary>
        public IADTDAL ADT
        {
            // DebuggerStepThrough makes the debugger step over this getter, and the other lazy
            // getters carry it too. Stepping into a call such as Project.Save therefore lands in
            // the table object's method rather than in the getter.
            [DebuggerStepThrough()]
            get
            {
                // A plain null check: the first read builds the object, and every later read
                // returns it.
                if (_ADTDAL == null)
                {
                    _ADTDAL = new ADTDAL(ConnectionProvider);
                }
                return _ADTDAL;
            }
        }

        public IAliasDAL Alias
        {
            [DebuggerStepThrough()]
            get
            {
                if (_AliasDAL == null)
                {
                    _AliasDAL = new AliasDAL(ConnectionProvider);
                }
                return _AliasDAL;
            }
        }

        public ICurveDAL Curve
        {
            [DebuggerStepThrough()]
            get
            {
                if (_CurveDAL == null)
                {
                    _CurveDAL = new CurveDAL(ConnectionProvider);
                }
                return _CurveDAL;
            }
        }

        public ICurveDetailDAL CurveDetail
        {
            [DebuggerStepThrough()]
            get
            {
                if (_CurveDetailDAL == null)
                {
                    _CurveDetailDAL = new CurveDetailDAL(ConnectionProvider);
                }
                return _CurveDetailDAL;
            }
        }

        public IHistoryDAL History
        {
            [DebuggerStepThrough()]
            get
            {
                if (_HistoryDAL == null)
                {
                    _HistoryDAL = new HistoryDAL(ConnectionProvider);
                }
                return _HistoryDAL;
            }
        }

        /// <summary>
        /// Both paths read SharedRoadsoftUtils.IsMichigan, so the answer is the same whether or not
        /// the layer was built as mobile.
        /// </summary>
        public bool IsFrameworkMichigan
        {
            get
            {
                // in mobile the Framework version isn't set in FWVersionInfo
                if(_IsMobile)
                {
                    return SharedRoadsoftUtils.IsMichigan;
                }

                return SharedRoadsoftUtils.IsMichigan;
            }
        }

        /// <summary>
        /// Reports the constructor's isMobile argument, which is false when that argument was left
        /// out.
        /// </summary>
        public bool IsMobile
        {
            get { return _IsMobile; }
        }

        /// <summary>
        /// Whether the strategy planner takes a segment's own width over its subtype's default width; off unless set.
        /// </summary>
        public bool UseWidthSetting { get; set; }

        public ILDCRatingDAL LDCRating
        {
            [DebuggerStepThrough()]
            get
            {
                if (_LDCRatingDAL == null)
                {
                    _LDCRatingDAL = new LDCRatingDAL(ConnectionProvider);
                }
                return _LDCRatingDAL;
            }
        }

        public IOtherRatingDAL OtherRating
        {
            [DebuggerStepThrough()]
            get
            {
                if (_OtherRatingDAL == null)
                {
                    _OtherRatingDAL = new OtherRatingDAL(ConnectionProvider);
                }
                return _OtherRatingDAL;
            }
        }

        public IIBRDAL IBR
        {
            [DebuggerStepThrough()]
            get
            {
                if (_IBRDAL == null)
                {
                    _IBRDAL = new IBRDAL(ConnectionProvider);
                }
                return _IBRDAL;
            }
        }

        public IIBRPresetDAL IBRPreset
        {
            [DebuggerStepThrough()]
            get
            {
                if (_IBRPresetDAL == null)
                {
                    _IBRPresetDAL = new IBRPresetDAL(ConnectionProvider);
                }
                return _IBRPresetDAL;
            }
        }

        public IProjectDAL Project
        {
            [DebuggerStepThrough()]
            get
            {
                // ProjectDAL holds no state besides the connection provider, so reusing one
                // instance for every Project read changes nothing about how its calls behave.
                if (_ProjectNo == null)
                {
                    _ProjectNo = new ProjectDAL(ConnectionProvider);
                }
                return _ProjectNo;
            }
        }

        public IRoutineMaintenanceDAL RoutineMaintenance
        {
            get { throw new NotImplementedException(); }
        }

        public IScheduledMaintenanceDAL ScheduledMaintenance
        {
            [DebuggerStepThrough()]
            get
            {
                if (_ScheduledMaintenanceDAL == null)
                {
                    _ScheduledMaintenanceDAL = new ScheduledMaintenanceDAL(ConnectionProvider);
                }
                return _ScheduledMaintenanceDAL;
            }
        }

        public ISegmentDAL Segment
        {
            [DebuggerStepThrough()]
            get
            {
                if (_SegmentDAL == null)
                {
                    _SegmentDAL = new SegmentDAL(ConnectionProvider);
                }
                return _SegmentDAL;
            }
        }

        /// <summary>
        /// ProjectDAL.Save takes the subtype ID from the project object itself rather than through
        /// this accessor, so the two need no call order.
        /// </summary>
        public ISurfaceSubtypeDAL SurfaceSubtype
        {
            [DebuggerStepThrough()]
            get
            {
                if (_SurfaceSubtypeDAL == null)
                {
                    _SurfaceSubtypeDAL = new SurfaceSubtypeDAL(ConnectionProvider);
                }
                return _SurfaceSubtypeDAL;
            }
        }

        public IURCISampleDAL URCISample
        {
            [DebuggerStepThrough()]
            get
            {
                if (_URCISampleDAL == null)
                {
                    _URCISampleDAL = new URCISampleDAL(ConnectionProvider);
                }
                return _URCISampleDAL;
            }
        }

        public IURCISampleDataDAL URCISampleData
        {
            [DebuggerStepThrough()]
            get
            {
                if (_URCISampleDataDAL == null)
                {
                    _URCISampleDataDAL = new URCISampleDataDAL(ConnectionProvider);
                }
                return _URCISampleDataDAL;
            }
        }

        /// <summary>
        /// ProjectDAL.Save stores project.Treatment.ID in the ActivityID column, so the IDs this
        /// object works with are the ones projects refer to.
        /// </summary>
        public ITreatmentDAL Treatment
        {
            [DebuggerStepThrough()]
            get
            {
                if (_TreatmentDAL == null)
                {
                    _TreatmentDAL = new TreatmentDAL(ConnectionProvider);
                }
                return _TreatmentDAL;
            }
        }

        public VELVATEC.Roadsoft.Road.OM.Strategy.IStrategyDALs Strategy
        {
            [DebuggerStepThrough()]
            get { throw new NotImplementedException(); }
        }

        #endregion IRoadOMDataAccessLayer members
    }
}
