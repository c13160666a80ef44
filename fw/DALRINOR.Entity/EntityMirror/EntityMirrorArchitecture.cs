using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.Export;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Entity.View.Core;

namespace DALRINOR.Entity.Storage.SQLite
{
    /// <summary>
    /// The host's registry of entity-mirror module providers.
    /// </summary>
    public interface IEntityMirroModuleProviderManager
    {
        void RegisterModuleProvider(EntityMirrorModuleProvider provider, DBContext dbContext);
        void UnregisterModuleProvider(EntityMirrorModuleProvider provider);
        void Initialize(IEntityMirrorPluginLoader viewManager, IDBConnectionProvider connectionInfo, Version releaseVersion);
    }
}

namespace DALRINOR.Entity.View.Core
{
    /// <summary>
    /// A plugin type the host creates to bring an entity-mirror module (its DBContext and resources) into the program.
    /// </summary>
    public interface IEntityMirrorModuleProvider : IDisposable
    {
    }

    /// <summary>
    /// The user-interface services the entity framework reaches through the host.
    /// </summary>
    public static class UIHelper
    {
        public static IUIHelper Helper { get; set; }

        public interface IUIHelper
        {
        }

        /// <summary>
        /// Asks the user for administrator credentials of a database server.
        /// </summary>
        public interface IUICredentialHelper
        {
            bool GetCredentials(ref string username, ref string password, System.Threading.SynchronizationContext context, string prompt);
            bool GetCredentials(ref string username, ref string password, System.Threading.SynchronizationContext context, string prompt, bool tryKnownPasswords);
        }
    }
}

namespace DALRINOR.Entity.Storage
{
    /// <summary>
    /// The database-side user-interface services the host provides.
    /// </summary>
    public static class UIDBHelper
    {
        public static IUIDBHelper Helper { get; set; }

        public interface IUIDBHelper
        {
        }
    }

    /// <summary>
    /// The view side that loads entity-mirror modules (the host's map layers and panels).
    /// </summary>
    public interface IEntityMirrorPluginLoader
    {
        EntityMirrorMapLayerList EntityMirrorMapLayerList { get; }
    }

    /// <summary>
    /// Marks a property that the entity-mirror export and import leave out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ExportImportDisabledAttribute : Attribute
    {
    }

    /// <summary>
    /// Which attributes keep a property out of the entity-mirror parsers (filters, legends, labels, exports).
    /// </summary>
    public static class EntityMirrorParserConfiguration
    {
        private static readonly List<Type> _ExcludedFromParseAttributes = new List<Type>();

        public static IReadOnlyList<Type> ExcludedFromParseAttributes => _ExcludedFromParseAttributes;

        public static void AddExcludedFromParseAttribute(Type attributeType)
        {
            if (!typeof(Attribute).IsAssignableFrom(attributeType))
                throw new ArgumentException(attributeType.FullName + " is not an attribute type.", nameof(attributeType));
            if (!_ExcludedFromParseAttributes.Contains(attributeType))
                _ExcludedFromParseAttributes.Add(attributeType);
        }
    }

    /// <summary>
    /// Wires the entity-mirror framework to its host; the program calls <see cref="Initialize"/> at start.
    /// </summary>
    public static class EntityMirrorArchitecture
    {
        public static ISQLLanguageService DefaultLanguageService { get; private set; }
        public static IEntityMirroModuleProviderManager ModuleProviderManager { get; private set; }
        public static UIHelper.IUIHelper UserInterfaceHelper { get; private set; }

        public static void Initialize(UIHelper.IUIHelper userInterfaceHelper, IEntityMirroModuleProviderManager moduleProviderManager, ISQLLanguageService defaultLanguageService)
        {
            UserInterfaceHelper = userInterfaceHelper;
            ModuleProviderManager = moduleProviderManager;
            DefaultLanguageService = defaultLanguageService;
            if (UIHelper.Helper == null)
                UIHelper.Helper = userInterfaceHelper;
        }
    }

    /// <summary>
    /// The base of a module's entity-mirror provider. It registers its DBContext with the host's module provider
    /// manager when built, and on <see cref="Initialize"/> brings the database up to the module's model, recording
    /// the release the database was last prepared for (see <see cref="Updated"/>, <see cref="UpdatedFrom"/>).
    /// </summary>
    public abstract class EntityMirrorModuleProvider : IEntityMirrorModuleProvider, INotifyPropertyChanged
    {
        private static readonly TableAttribute _VersionTable = new TableAttribute("ModuleVersion", "EntityMirror");
        private bool _IsPowerUser;

        protected EntityMirrorModuleProvider(DBContext dbContext, ResourceManager resourceManager)
        {
            DBContext = dbContext;
            ResourceManager = resourceManager;
            EntityMirrorArchitecture.ModuleProviderManager?.RegisterModuleProvider(this, dbContext);
        }

        public DBContext DBContext { get; }
        public ResourceManager ResourceManager { get; }

        /// <summary>
        /// Whether the last <see cref="Initialize"/> found the database prepared for an earlier release.
        /// </summary>
        public bool Updated { get; private set; }

        public Version UpdatedFrom { get; private set; }

        public bool IsPowerUser
        {
            get => _IsPowerUser;
            set
            {
                if (_IsPowerUser == value)
                    return;
                _IsPowerUser = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler Disposed;

        /// <summary>
        /// Creates the module's missing tables. Missing columns of existing tables are added too, except while the database is
        /// being brought up from an earlier release: then the module's own upgrade steps (run after this) add them.
        /// </summary>
        public virtual void Initialize(IEntityMirrorPluginLoader viewManager, IDBConnectionProvider connectionInfo, Version releaseVersion)
        {
            var language = DBContext.LanguageService;
            var provider = DBContext.ConnectionProvider;
            if (!DBContextManager.TableExists(provider, language, _VersionTable))
            {
                DALUtils.Inline.ExecuteNonQuery(provider, "CREATE TABLE " + language.TableKey(_VersionTable) + " ("
                    + language.CreateColumnDefinition(new ColumnAttribute("Provider", System.Data.SqlDbType.VarChar, 255)) + " PRIMARY KEY, "
                    + language.CreateColumnDefinition(new ColumnAttribute("Version", System.Data.SqlDbType.VarChar, 50)) + ")");
            }
            var key = GetType().FullName;
            var stored = DALUtils.Inline.GetScalar(provider, "SELECT [Version] FROM " + language.TableKey(_VersionTable) + " WHERE [Provider]=@Provider", "@Provider", key);
            var storedVersion = stored == null || stored == DBNull.Value ? null : new Version(Convert.ToString(stored, CultureInfo.InvariantCulture));
            Updated = storedVersion != null && releaseVersion != null && storedVersion < releaseVersion;
            UpdatedFrom = storedVersion;
            new DBContextManager(DBContext, language, !Updated);
            if (releaseVersion != null && (storedVersion == null || storedVersion < releaseVersion))
            {
                DALUtils.Inline.ExecuteNonQuery(provider, storedVersion == null
                        ? "INSERT INTO " + language.TableKey(_VersionTable) + " ([Provider], [Version]) VALUES (@Provider, @Version)"
                        : "UPDATE " + language.TableKey(_VersionTable) + " SET [Version]=@Version WHERE [Provider]=@Provider",
                    "@Provider", key, "@Version", releaseVersion.ToString());
            }
        }

        public void Dispose()
        {
            EntityMirrorArchitecture.ModuleProviderManager?.UnregisterModuleProvider(this);
            Disposed?.Invoke(this, EventArgs.Empty);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace DALRINOR.Entity.View.Core
{
    /// <summary>
    /// A model that reads and writes its own rows (through its module's data access layer) rather than a DBSet.
    /// </summary>
    public interface IDatabaseModelService
    {
    }

    /// <summary>
    /// A dialog's answer where the portable layers cannot use the WinForms type; the values match System.Windows.Forms.DialogResult.
    /// </summary>
    public enum DialogResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Yes = 6,
        No = 7
    }
}
