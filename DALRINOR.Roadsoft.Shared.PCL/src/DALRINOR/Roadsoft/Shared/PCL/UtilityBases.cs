using System.ComponentModel;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// Where a pipe meets a structure: the structure (NodeID), the pipe (EdgeID, stored as
    /// DrainagePipeID; -1 when no pipe is linked) and the compass direction of the entrance.
    /// </summary>
    public abstract class PointSegmentPipeEntranceBase<T> : BaseModel<T>, INodeEdgeLink where T : PointSegmentPipeEntranceBase<T>, new()
    {
        private int _NodeID;
        /// <summary>
        /// A new entrance starts with no pipe linked (-1), not with pipe 0.
        /// </summary>
        private int _EdgeID = -1;
        private string _CompassOrientation = string.Empty;

        protected PointSegmentPipeEntranceBase(DBSet<T> dbSet, IModuleSettingsPortable moduleSettings) : base(dbSet, null)
        {
            ModuleSettings = moduleSettings;
        }

        [Browsable(false)]
        public IModuleSettingsPortable ModuleSettings { get; }

        [Browsable(false)]
        [Column("NodeID", SqlDbType.Int)]
        public int NodeID
        {
            get => _NodeID;
            set
            {
                _NodeID = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The property is named EdgeID but is stored in the DrainagePipeID column. Renaming the
        /// column argument changes which column is read and written.
        /// </summary>
        [Browsable(false)]
        [Column("DrainagePipeID", SqlDbType.Int)]
        public virtual int EdgeID
        {
            get => _EdgeID;
            set
            {
                _EdgeID = value;
                OnPropertyChanged();
            }
        }

        [DisplayName("Compass Orientation")]
        [Column("CompassOrientation", SqlDbType.VarChar, 10)]
        public string CompassOrientation
        {
            get => _CompassOrientation;
            set
            {
                _CompassOrientation = value;
                OnPropertyChanged();
            }
        }
    }
}

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL
{
    /// <summary>
    /// A project that groups work on utility assets. Projects have no table of their own yet: a
    /// project keeps its rows through PlaceHolder, a set over the shared database.
    /// </summary>
    public abstract class UtilityProjectBase<T> : BaseModel<T> where T : UtilityProjectBase<T>, new()
    {
        private string _Name = string.Empty;
        private string _Description = string.Empty;

        protected UtilityProjectBase(DBSet<T> dbSet, IModuleSettingsPortable moduleSettings) : base(dbSet, null)
        {
            ModuleSettings = moduleSettings;
        }

        [Browsable(false)]
        public IModuleSettingsPortable ModuleSettings { get; }

        [DisplayName("Name")]
        [Column("Name", SqlDbType.VarChar, 100)]
        public string Name
        {
            get => _Name;
            set
            {
                _Name = value;
                OnPropertyChanged();
            }
        }

        [DisplayName("Description")]
        [Column("Description", SqlDbType.VarChar, 500)]
        public string Description
        {
            get => _Description;
            set
            {
                _Description = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns null while SharedDAL.OM or its connection provider is not set up, so a model
        /// built on it then has no set. Each call creates a new set over the shared connection and
        /// its language service.
        /// </summary>
        protected static DBSet<T> PlaceHolder()
        {
            var connection = SharedDAL.OM?.ConnectionProvider;
            return connection == null ? null : new DBSet<T>(connection, connection.LanguageService);
        }
    }
}
