using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using DALRINOR.Entity.Storage.TSQL;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// A saved map view of one user, holding the ID, name and description of its database row.
    /// Change notification is raised only for Name and DisplayValue.
    /// </summary>
    public sealed class ViewInfo : IDisplayModel, INotifyPropertyChanged
    {
        #region Constants
        /// <summary>
        /// Marks a view with no database row. The id constructor skips the lookup for this value
        /// and keeps it as the ID when no row is found.
        /// </summary>
        public const int EMPTY_VIEW_ID = -1;
        #endregion

        #region Static Members
        /// <summary>
        /// Returns every view of the user, or an empty list when there are none. Layers are not
        /// loaded here.
        /// </summary>
        public static IList<ViewInfo> GetUserViews(RSUserInfo rsUserInfo, SqlDBConnectionInfo connectionInfo)
        {
            if (rsUserInfo == null) throw new ArgumentNullException("rsUserInfo");

            List<ViewInfo> rtnObj = new List<ViewInfo>();
            // The table is disposed after the loop. The ViewInfo objects keep only copied ints and
            // strings, so they outlive it.
            using (DataTable dt = VELVATEC.Common.DB.DALUtils.Procs.GetDataTable(connectionInfo,
                                    "dbo.VIEW_ListViewInfos",
                                    "@UserID", rsUserInfo.ID)) // Get data
            {
                foreach (DataRow row in dt.Rows)
                {
                    // The cast unboxes, so the ID column must come back as a non-null int. DBNull
                    // or another numeric type throws InvalidCastException.
                    int id = (int)row["ID"];
                    // DBNull.ToString() gives an empty string and the constructor rejects an empty
                    // Name. One nameless row therefore throws ArgumentException, and no list is
                    // returned.
                    string name = row["Name"].ToString();
                    // A null Description becomes an empty string here.
                    string desc = row["Description"].ToString();

                    // Each view keeps connectionInfo so ViewLayerInfo can query through it later.
                    ViewInfo list = new ViewInfo(id, name, desc, connectionInfo);

                    rtnObj.Add(list);
                }
            }
            return rtnObj;
        }

        /// <summary>
        /// Callers must check ID on the result. When id is EMPTY_VIEW_ID or no row matches, ID
        /// stays EMPTY_VIEW_ID, and Name, Description and the connection stay null.
        /// </summary>
        public static ViewInfo Create(int id, SqlDBConnectionInfo connectionInfo)
        {
            if (connectionInfo == null) throw new ArgumentNullException("connectionInfo");

            return new ViewInfo(id, connectionInfo);
        }

        public static void CreateNew(SqlDBConnectionInfo connectionInfo, ViewInfo info, int userInfoID, VELVATEC.Tatuk.Extent defaultExtent, int activeLayerID, Boolean conditionalVisibilityOn)
        {
            // The four bounds are read before the query runs, so a failure reading defaultExtent
            // happens before anything is written.
            double XMin = defaultExtent.XMin;
            double XMax = defaultExtent.XMax;
            double YMin = defaultExtent.YMin;
            double YMax = defaultExtent.YMax;

            // Values go as named parameters, so quotes or brackets in Name or Description need no
            // escaping.
            VELVATEC.Common.DB.DALUtils.Inline.GetScalar(connectionInfo, @"INSERT INTO [dbo].[VIEWS] (UserID, Name, Description, Ext_XMin, Ext_XMax, Ext_YMin, Ext_YMax, ActiveLayerType, CondVisibilityOn)
                                VALUES(@UserID, @Name, @Description, @Ext_XMin, @Ext_XMax, @Ext_YMin, @Ext_YMax, @ActiveLayerType, @CondVisibilityOn);
                              SELECT SCOPE_IDENTITY() AS [ID]",
                    "@UserID", userInfoID,
                    "@Name", info.Name,
                    "@Description", info.Description,
                    "@Ext_XMin", XMin,
                    "@Ext_XMax", XMax,
                    "@Ext_YMin", YMin,
                    "@Ext_YMax", YMax,
                    "@ActiveLayerType", activeLayerID,
                    "@CondVisibilityOn", conditionalVisibilityOn);
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Starts as an unsaved view with ID EMPTY_VIEW_ID. Name and Description are empty, not
        /// null. It has no connection, so ViewLayerInfo cannot query through it.
        /// </summary>
        public ViewInfo()
        {
            _ID = EMPTY_VIEW_ID;
            _Name = "";
            _Description = "";
        }

        private ViewInfo(int id, SqlDBConnectionInfo connectionInfo)
        {
            if (connectionInfo == null) throw new ArgumentNullException("connectionInfo", "Value can not be null!");
            // ID is set before the lookup so that a missing row leaves the object marked as
            // unsaved.
            _ID = EMPTY_VIEW_ID;
            if (id != EMPTY_VIEW_ID)
            {
                string name = String.Empty;
                string desc = String.Empty;
                // load data first
                DataRow view = VELVATEC.Common.DB.DALUtils.Procs.GetDataRow(connectionInfo,
                                        "dbo.VIEW_GetViewInfo", "@ID", id);
                // A missing row is not treated as an error; the fields simply stay unset.
                if (view != null)
                {
                    name = view["Name"].ToString();
                    desc = view["Description"].ToString();

                    Load(id, name, desc, connectionInfo);
                }
            }
        }

        /// <summary>
        /// Only Name is checked; description may be null.
        /// </summary>
        private ViewInfo(int id, string name, string description, SqlDBConnectionInfo connectionInfo)
        {
            if (String.IsNullOrEmpty(name)) throw new ArgumentException("View Name can not be null/empty-string", "name");
            if (connectionInfo == null) throw new ArgumentNullException("connectionInfo", "Value can not be null!");

            this.Load(id, name, description, connectionInfo);
        }
        #endregion

        #region Public Members
        [Browsable(false)]
        public int ID
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _ID; } set { _ID = value; }
        }

        /// <summary>
        /// StringLength only declares the 1 to 100 limit. Nothing in this class checks it when Name
        /// is set.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(100, MinimumLength = 1)]
        [View(ViewType.ViewListBox, PropertyGridAppendRule.AppendToTop, 3)]
        [Dependency("IsNew", PropertyDependency.VisibleWhenMatch)]
        public string Name
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _Name; }
            set
            {
                _Name = value;
                this.OnPropertyChanged("Name");
                // DisplayValue reads _Name, so it changes whenever Name does. Listeners bound to
                // DisplayValue need their own notice.
                this.OnPropertyChanged("DisplayValue");                
            }
        }

        /// <summary>
        /// Declares a limit of 0 to 255 characters. Setting Description raises no PropertyChanged.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(255, MinimumLength = 0)]
        [View(ViewType.MultiLineText, PropertyGridAppendRule.AppendToTop, 3)]
        [Dependency("IsNew", PropertyDependency.VisibleWhenMatch)]
        public string Description
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _Description; } set { _Description = value; }
        }

        /// <summary>
        /// Lets a binding path name the whole object as a member value.
        /// </summary>
        [Browsable(false)]
        public ViewInfo Self { get { return this; } }

        [Browsable(false)]
        public string DisplayValue { get { return _Name; } }

        /// <summary>
        /// The Name and Description attributes refer to this property by the string "IsNew", so
        /// renaming it breaks that link. Nothing here sets it, so it stays false until a caller
        /// does.
        /// </summary>
        [Browsable(false)]
        public bool IsNew { get; set; }
        #endregion
        #region Interanal Modules
        /// <summary>
        /// Does no checks. It also stores the connection that ViewLayerInfo later reads from the
        /// parent.
        /// </summary>
        private void Load(int id, string name, string description, SqlDBConnectionInfo connectionInfo)
        {
            _ID = id;
            _Name = name;
            _Description = description;
            _ConnectionInfo = connectionInfo;
        }

        /// <summary>
        /// One layer of a view, read-only once constructed.
        /// </summary>
        public class ViewLayerInfo
        {
            #region Internal Modules
            /// <summary>
            /// Queries through the parent's stored connection. The parent must therefore come from
            /// a database-backed constructor, because a view built by the public constructor has no
            /// connection.
            /// </summary>
            internal ViewLayerInfo(int viewLayerID, ViewInfo parentViewInfo)
            {
                string name = string.Empty;
                RoadsoftLayerType viewLayer = RoadsoftLayerType.Unknown;
                // load data first
                DataRow view = VELVATEC.Common.DB.DALUtils.Procs.GetDataRow(parentViewInfo._ConnectionInfo,
                                        "dbo.VIEW_GetViewLayerInfo", "@ID", viewLayerID);
                // The boxed value must be exactly Int16, such as a smallint column. Unboxing needs
                // the exact type, so a boxed Int16 3 becomes (RoadsoftLayerType)3, while a boxed
                // int 3 would throw InvalidCastException.
                viewLayer = (RoadsoftLayerType)(Int16)view["LayerType"];
                name = view["DisplayName"].ToString();
                this.Load(viewLayerID, viewLayer, name);
            }
            /// <summary>
            /// Builds the layer from values already in hand, with no database access.
            /// </summary>
            internal ViewLayerInfo(int id, RoadsoftLayerType layerType, string displayName)
            {
                this.Load(id, layerType, displayName);
            }
            #endregion
            #region Public Members
            public string DisplayName { get { return _DisplayName; } }
            public int ID { get { return _ID; } }
            public RoadsoftLayerType LayerType { get { return _LayerType; } }
            #endregion
            #region Private Members
            int _ID;
            RoadsoftLayerType _LayerType;
            string _DisplayName;

            private void Load(int id, RoadsoftLayerType layers, string displayName)
            {
                _ID = id;
                _LayerType = layers;
                _DisplayName = displayName;
            }
            #endregion
        }
        #endregion

        #region Private Members
        int _ID;
        string _Name;
        string _Description;
        ViewLayerInfo[] _ViewLayerInfos;
        SqlDBConnectionInfo _ConnectionInfo;
        readonly string _DisplayValue;
        #endregion
        #region IPropertyChange Implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The Name setter passes names explicitly, because CallerMemberName would give "Name" for
        /// both calls.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The ?. operator reads the event field once, so a handler removed between the check
            // and the call cannot lead to a call on null.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
namespace VELVATEC.Roadsoft.Shared.Lookups
{
    /// <summary>
    /// A process-wide trigger. The static event holds its handlers, so subscribers stay reachable
    /// until they unsubscribe.
    /// </summary>
    public static class LookupTriggers
    {
        public static event EventHandler RefreshLookups;
        public static void OnRefreshLookups(object sender, EventArgs e)
        {
            // With no subscribers the call does nothing. sender and e pass through unchanged.
            if (RefreshLookups != null)
                RefreshLookups(sender, e);
        }
    }
}
namespace VELVATEC.Roadsoft.Shared.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class Resources {
        
        /// <summary>
        /// Created on the first use of ResourceManager and reused afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null means lookups use the current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Lazy creation without a lock. Two threads racing here may each build a manager,
                // and the last assignment is kept.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource name. Renaming the namespace
                    // or the .resx without regenerating this class makes every lookup throw
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new PlaceholderResourceManager(typeof(Resources));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap accept {
            get {
                // GetObject returns null for a name missing from the resources, and the cast
                // passes that null through. An entry stored as another type throws
                // InvalidCastException.
                object obj = ResourceManager.GetObject("accept", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap add {
            get {
                object obj = ResourceManager.GetObject("add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap arrow_refresh {
            get {
                object obj = ResourceManager.GetObject("arrow_refresh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap basin_add16 {
            get {
                object obj = ResourceManager.GetObject("basin_add16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap book_edit {
            get {
                object obj = ResourceManager.GetObject("book_edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap cancel {
            get {
                object obj = ResourceManager.GetObject("cancel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap connection_established {
            get {
                object obj = ResourceManager.GetObject("connection_established", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap cursor {
            get {
                object obj = ResourceManager.GetObject("cursor", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap date_add {
            get {
                object obj = ResourceManager.GetObject("date_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap delete {
            get {
                object obj = ResourceManager.GetObject("delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap disconnect {
            get {
                object obj = ResourceManager.GetObject("disconnect", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap disk {
            get {
                object obj = ResourceManager.GetObject("disk", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Download_from_Cloud_16x16 {
            get {
                object obj = ResourceManager.GetObject("Download_from_Cloud_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap drain_add16 {
            get {
                object obj = ResourceManager.GetObject("drain_add16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap edit {
            get {
                object obj = ResourceManager.GetObject("edit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap edit_defaults {
            get {
                object obj = ResourceManager.GetObject("edit_defaults", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap find {
            get {
                object obj = ResourceManager.GetObject("find", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap folder_find {
            get {
                object obj = ResourceManager.GetObject("folder_find", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap folder_key {
            get {
                object obj = ResourceManager.GetObject("folder_key", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon framework_data_icon {
            get {
                // Icon entries are cast to Icon, not Bitmap. Changing an entry's type in the .resx
                // requires regenerating this property.
                object obj = ResourceManager.GetObject("framework_data_icon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap globe {
            get {
                object obj = ResourceManager.GetObject("globe", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap image {
            get {
                object obj = ResourceManager.GetObject("image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Key_Add {
            get {
                object obj = ResourceManager.GetObject("Key_Add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Key_Info {
            get {
                object obj = ResourceManager.GetObject("Key_Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon line_icon {
            get {
                object obj = ResourceManager.GetObject("line_icon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap map_delete {
            get {
                object obj = ResourceManager.GetObject("map_delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap map_go {
            get {
                object obj = ResourceManager.GetObject("map_go", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap menu_defaults {
            get {
                object obj = ResourceManager.GetObject("menu_defaults", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon multi_edit_icon {
            get {
                object obj = ResourceManager.GetObject("multi_edit_icon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon note_edit_icon {
            get {
                object obj = ResourceManager.GetObject("note_edit_icon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap options {
            get {
                object obj = ResourceManager.GetObject("options", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap pan {
            get {
                object obj = ResourceManager.GetObject("pan", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap pan_big {
            get {
                object obj = ResourceManager.GetObject("pan_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap pin {
            get {
                object obj = ResourceManager.GetObject("pin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap pipe_add16 {
            get {
                object obj = ResourceManager.GetObject("pipe_add16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap pipe_draw16 {
            get {
                object obj = ResourceManager.GetObject("pipe_draw16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap printer {
            get {
                object obj = ResourceManager.GetObject("printer", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap save {
            get {
                object obj = ResourceManager.GetObject("save", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap set_defaults {
            get {
                object obj = ResourceManager.GetObject("set_defaults", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap table_multiple {
            get {
                object obj = ResourceManager.GetObject("table_multiple", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap tool_select_bare {
            get {
                object obj = ResourceManager.GetObject("tool_select_bare", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap transmit_add {
            get {
                object obj = ResourceManager.GetObject("transmit_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap transmit_blue {
            get {
                object obj = ResourceManager.GetObject("transmit_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap undo_blue {
            get {
                object obj = ResourceManager.GetObject("undo_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap undo_green {
            get {
                object obj = ResourceManager.GetObject("undo_green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap weather_clouds {
            get {
                object obj = ResourceManager.GetObject("weather_clouds", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap zoom_extend {
            get {
                object obj = ResourceManager.GetObject("zoom_extend", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap zoom_extend_big {
            get {
                object obj = ResourceManager.GetObject("zoom_extend_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap zoom_fit {
            get {
                object obj = ResourceManager.GetObject("zoom_fit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap zoom_fit_big {
            get {
                object obj = ResourceManager.GetObject("zoom_fit_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap zoom_gps {
            get {
                object obj = ResourceManager.GetObject("zoom_gps", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap zoom_gps_big {
            get {
                object obj = ResourceManager.GetObject("zoom_gps_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap zoom_in {
            get {
                object obj = ResourceManager.GetObject("zoom_in", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap zoom_in_big {
            get {
                object obj = ResourceManager.GetObject("zoom_in_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Zoom_Jurisdiction {
            get {
                object obj = ResourceManager.GetObject("Zoom_Jurisdiction", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Zoom_Jurisdiction_Big {
            get {
                object obj = ResourceManager.GetObject("Zoom_Jurisdiction_Big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        public static System.Drawing.Icon zoom_jurisdiction_icon {
            get {
                object obj = ResourceManager.GetObject("zoom_jurisdiction_icon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap zoom_out {
            get {
                object obj = ResourceManager.GetObject("zoom_out", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap zoom_out_big {
            get {
                object obj = ResourceManager.GetObject("zoom_out_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Zoom_to__layer_name__Extent {
            get {
                // The resource key contains spaces and brackets, which a property name cannot
                // hold, so the key differs from the property name.
                object obj = ResourceManager.GetObject("Zoom to [layer name] Extent", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Zoom_to_Full_Extent {
            get {
                object obj = ResourceManager.GetObject("Zoom_to_Full_Extent", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Zoom_to_Full_Extent_Big {
            get {
                object obj = ResourceManager.GetObject("Zoom_to_Full_Extent_Big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Zoom_to_Selection {
            get {
                object obj = ResourceManager.GetObject("Zoom_to_Selection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Zoom_to_Selection_Big {
            get {
                object obj = ResourceManager.GetObject("Zoom_to_Selection_Big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
