/*
 * Exposes eleven data-access objects for guardrail data through read-only properties, each built
 * on the first read of its property. Every one of them is constructed with the connection provider
 * given to this class's constructor. After creation, each object is cached in its field and
 * returned on later reads, so callers share one instance per property for the life of this layer.
 * The mobile flag is stored once and only reported back.
 */
using VELVATEC.Roadsoft.Guardrail.OM;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    public class GuardrailSQLiteDataAccessLayer : DALRINOR.Common.DB.PCL.DALBase, IGuardrailOMDataAccessLayer
    {
        /// <summary>
        /// Cache fields for the lazily built DALs. Each stays null until its property is first read
        /// and is then reused for every later read of that property.
        /// </summary>
        BeamDAL _BeamDAL;
        PostDAL _PostDAL;
        BlockDAL _BlockDAL;
        VELVATEC.Roadsoft.Guardrail.GuardrailDAL _GuardrailDAL;
        GuardrailLocationDAL _GuardrailLocationDAL;
        MaterialDAL _MaterialDAL;
        MaintenanceDAL _MaintenanceDAL;
        InspectionDAL _InspectionDAL;
        CrewListDAL _CrewListDAL;
        WorkOrderDAL _WorkOrderDAL;
        GenericFieldsDAL _GenericFieldsDAL;
        /// <summary>
        /// Set only in the constructor and exposed unchanged through IsMobile. Nothing else in this
        /// class reads it.
        /// </summary>
        bool _IsMobile;

        /// <summary>
        /// The provider goes to the base class, whose ConnectionProvider property each lazy
        /// property below passes to the DAL it creates.
        /// </summary>
        public GuardrailSQLiteDataAccessLayer(DALRINOR.Common.DB.PCL.IDBConnectionProvider connectionProvider, bool isMobile = false)
            : base(connectionProvider)
        {
            _IsMobile = isMobile;
        }

        #region IGuardrailDataAccessLayer Members

        /// <summary>
        /// Same pattern as each DAL accessor in this region. The first read constructs the DAL with
        /// the shared ConnectionProvider, and later reads return the cached instance.
        /// </summary>
        public IBeamDAL Beam
        {
            get
            {
                if (_BeamDAL == null)
                {
                    _BeamDAL = new BeamDAL(ConnectionProvider);
                }
                return _BeamDAL;
            }
        }

        public IPostDAL Post
        {
            get
            {
                if (_PostDAL == null)
                {
                    _PostDAL = new PostDAL(ConnectionProvider);
                }
                return _PostDAL;
            }
        }

        public IBlockDAL Block
        {
            get
            {
                if (_BlockDAL == null)
                {
                    _BlockDAL = new BlockDAL(ConnectionProvider);
                }
                return _BlockDAL;
            }
        }

        public IGuardrailDAL Guardrail
        {
            get
            {
                if (_GuardrailDAL == null)
                {
                    // Fully qualified because a GuardrailDAL type is reachable from more than one
                    // namespace here. The one from VELVATEC.Roadsoft.Guardrail is the one
                    // intended.
                    _GuardrailDAL = new VELVATEC.Roadsoft.Guardrail.GuardrailDAL(ConnectionProvider);
                }
                return _GuardrailDAL;
            }
        }

        public IGuardrailLocationDAL GuardrailLocation
        {
            get
            {
                if (_GuardrailLocationDAL == null)
                {
                    _GuardrailLocationDAL = new GuardrailLocationDAL(ConnectionProvider);
                }
                return _GuardrailLocationDAL;
            }
        }

        public IMaterialDAL Material
        {
            get
            {
                if (_MaterialDAL == null)
                {
                    _MaterialDAL = new MaterialDAL(ConnectionProvider);
                }
                return _MaterialDAL;
            }
        }

        public IMaintenanceDAL Maintenance
        {
            get
            {
                if (_MaintenanceDAL == null)
                {
                    _MaintenanceDAL = new MaintenanceDAL(ConnectionProvider);
                }
                return _MaintenanceDAL;
            }
        }

        public IInspectionDAL Inspection
        {
            get
            {
                if (_InspectionDAL == null)
                {
                    _InspectionDAL = new InspectionDAL(ConnectionProvider);
                }
                return _InspectionDAL;
            }
        }

        public bool IsMobile
        {
            get { return _IsMobile; }
        }

        public ICrewListDAL CrewList
        {
            get
            {
                if (_CrewListDAL == null)
                {
                    _CrewListDAL = new CrewListDAL(ConnectionProvider);
                }
                return _CrewListDAL;
            }
        }

        public IWorkOrderDAL WorkOrder
        {
            get
            {
                if (_WorkOrderDAL == null)
                {
                    _WorkOrderDAL = new WorkOrderDAL(ConnectionProvider);
                }
                return _WorkOrderDAL;
            }
        }

        public IGenericFieldsDAL GenericFields
        {
            get
            {
                if (_GenericFieldsDAL == null)
                {
                    _GenericFieldsDAL = new GenericFieldsDAL(ConnectionProvider);
                }
                return _GenericFieldsDAL;
            }
        }

        #endregion
    }
}
