/*
 * Represents an application user held in the dbo.UserInfo table: it loads and checks credentials,
 * saves the user row and per-module rights, and keeps a per-user session GUID in a file under the
 * roaming app-data folder. Static helpers add, create, delete, list and look up users, and handle
 * the rsadmin login. Instances cache module rights lazily in a dictionary, filled first from code
 * defaults and then overridden by database rows. Saving must go through Save(DbTransaction), which
 * stores the transaction in a field before calling the parameterless Save override. Load sets the
 * connection info that later instance calls use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using System.ComponentModel.DataAnnotations;

using static VELVATEC.Common.DB.DALUtils;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.PCL.Security;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.Storage.TSQL;
using DALRINOR.Entity.View.WinForms;
using DALRINOR.Roadsoft.Shared;
using DALRINOR.Roadsoft.Shared.PCL;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// User record with cached rights, names and current view; equality is by ID, user name and
    /// password, all compared through Equals.
    /// </summary>
    public class RSUserInfo : UserInfo, IEquatable<RSUserInfo>, ICloneable
    {
        #region Constants

        public const string ADMIN_USERNAME = "Admin";
        public const string ADMIN_DEFAULT_PASSWORD = "admin";
        public const string RSADMIN_USERNAME = "rsadmin";

        internal static readonly string USERNOTFOUND = "User not found.";
        internal static readonly string INVALIDPASSWORD = "Invalid password specified.";

        #endregion Constants

        #region Class Data Members

        /// <summary>
        /// When set, every right other than None is reported as Read by the indexer and
        /// GetModulePermissions; the stored dictionary keeps the real values.
        /// </summary>
        private bool _ReadOnly;
        private bool _IsPowerUser;
        /// <summary>
        /// Lazily built rights cache; null means not loaded yet, and Save writes rights only once
        /// this has been built.
        /// </summary>
        private Dictionary<RoadsoftModuleType, ModulePermissions> _Permissions;
        private string _FirstName;
        private string _LastName;
        private IList<ViewInfo> _ViewInfos;
        /// <summary>
        /// View loaded from the user's CurrentViewID in Load; Save sends its ID, or -1 when it is
        /// null.
        /// </summary>
        private ViewInfo _CurrentView;
        private SqlDBConnectionInfo _ConnectionInfo;

        /// <summary>
        /// Plain flag raising NewUser change notifications; none of the shown load or save paths
        /// read it.
        /// </summary>
        private bool _NewUser;
        private bool _PasswordRulesEnabled;

        /// <summary>
        /// Holds the transaction only while Save(DbTransaction) runs, so the parameterless Save can
        /// join it; it is reset to null in a finally block.
        /// </summary>
        private DbTransaction _SaveTransaction;

        #endregion Class Data Members    

        /// <summary>
        /// Builds an unsaved user with ID -1 and saves it in its own transaction, so Save takes the
        /// insert path and copies the new ID back from the procedure output. The password is passed
        /// to Save as given, with no hashing here.
        /// </summary>
        public static RSUserInfo AddUser(SqlDBConnectionInfo connectionInfo, string username, string password, bool isPowerUser, string FirstName, string LastName)
        {
            if (connectionInfo == null)
                throw new ArgumentNullException("connectionInfo");
            if (string.IsNullOrEmpty(username))
                throw new ArgumentNullException("username");
            if (string.IsNullOrEmpty(password))
                throw new ArgumentNullException("password");

            // The -1 ID is what makes Save leave out @ID and read @NewID afterwards.
            var newUser = new RSUserInfo(-1, username, password, isPowerUser, FirstName, LastName, connectionInfo);
            DALBase.ExecuteDbTransaction((transaction) => { newUser.Save(transaction); }, connectionInfo);
            return newUser;
        }

        /// <summary>
        /// Loads an existing user by name with password checking skipped; Load throws when the name
        /// is not found, and the ID check rejects any other result still at -1.
        /// </summary>
        public static RSUserInfo Create(string username, string password, SqlDBConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
                throw new ArgumentNullException("connectionInfo");
            var newUser = new RSUserInfo(username, password, connectionInfo);
            if (newUser.ID == -1)
                throw new RSSharedException("Instantiated RSUserInfo appears to be in an invalid/unusable state.");
            return newUser;
        }

        /// <summary>
        /// Rejects any ID of 1 or lower, including negatives, so the first two IDs can never be
        /// removed through this call.
        /// </summary>
        public static void DeleteUser(SqlDBConnectionInfo connectionInfo, int userID)
        {
            if (connectionInfo == null)
                throw new ArgumentNullException("connectionInfo");
            if (userID <= 1) // 0 or 1
                throw new ArgumentOutOfRangeException("userID");

            Procs.ExecuteNonQuery(connectionInfo, "dbo.USER_Delete", "@UserID", userID);
        }
        /// <summary>
        /// Shortcut for a pure name lookup: passing -1 means any row with that name counts as in
        /// use.
        /// </summary>
        public static bool Exists(string username, SqlDBConnectionInfo connectionInfo)
        {
            return Exists(username, -1, connectionInfo);
        }
        /// <summary>
        /// Tells whether a user name is taken by someone other than userid. For example, if the
        /// name belongs to ID 5, passing 5 returns false (the same user keeps its name) and passing
        /// 7 returns true. When no row matches, the result is false whatever userid is.
        /// </summary>
        public static bool Exists(string username, int userid, SqlDBConnectionInfo connectionInfo)
        {
            if (string.IsNullOrEmpty(username))
                throw new ArgumentNullException("username");
            if (connectionInfo == null)
                throw new ArgumentNullException("connectionInfo");

            bool userNameInUse = false;
            // NOLOCK reads without waiting on locks, so a row added by a transaction still open
            // elsewhere may already be seen.
            DataRow dr = Inline.GetDataRow(connectionInfo, "SELECT ID FROM dbo.UserInfo WITH (NOLOCK) WHERE UserName=@UserName", "@UserName", username);
            if (dr != null)
            {
                if (userid != -1)
                {
                    int newuserid = (int)dr["ID"];
                    userNameInUse = (userid != newuserid) ? true : false;
                }
                else
                    userNameInUse = true;
            }
            
            return userNameInUse;
        }

        /// <summary>
        /// Builds the session file path from the user name with every invalid file-name character
        /// removed. For example, on Windows "a/b" becomes "ab_session.dat" in
        /// SharedUtils.RoamingAppDataPath, so two names that differ only by such characters share
        /// one file.
        /// </summary>
        public static string GetSessionIDFile(RSUserInfo rsUserInfo)
        {
            if (rsUserInfo is null)
                throw new System.ArgumentNullException("rsUserInfo");

            var username = rsUserInfo.UserName;
            foreach (char item in Path.GetInvalidFileNameChars())
            {
                username = username.Replace(item.ToString(), "");
            }
            return SharedUtils.RoamingAppDataPath + username + "_session.dat";
        }

        public static DataTable ListUsers(SqlDBConnectionInfo connectionInfo, int excludeUserID)
        {
            if (connectionInfo == null)
                throw new ArgumentNullException("connectionInfo");
            return Procs.GetDataTable(connectionInfo, "dbo.USER_ListUsers", "@ID", excludeUserID);
        }

        /// <summary>
        /// Accepts only the rsadmin name (case-insensitive) with a password equal, ignoring case,
        /// to the value Crc32.GenerateTodaysPassword gives for that name. On a match it resets the
        /// Admin user's stored hash to the default password, or creates Admin when absent, and
        /// returns true. Every other input returns false.
        /// </summary>
        public static bool PerformRSAdminLogin(UserInfo userInfo, SqlDBConnectionInfo connectionInfo)
        {
            if (userInfo == null)
            {
                throw new ArgumentNullException("userInfo");
            }
            else if (userInfo.UserName.Equals(RSADMIN_USERNAME, StringComparison.OrdinalIgnoreCase))
            {
                string rsAdminPass = Crc32.GenerateTodaysPassword(RSADMIN_USERNAME);
                if (StringExtensions.EqualsIgnoreCase(userInfo.Password, rsAdminPass))
                {
                    try
                    {
                        if (Exists(ADMIN_USERNAME, -1, connectionInfo))
                        {
                            // Admin is loaded with password checking skipped, so whatever hash it
                            // had before does not block the reset that follows.
                            var existingUser = new RSUserInfo();
                            existingUser.UserName = ADMIN_USERNAME;
                            existingUser.Password = ADMIN_DEFAULT_PASSWORD;
                            existingUser.Load(connectionInfo, ADMIN_USERNAME, ADMIN_DEFAULT_PASSWORD, true);

                            existingUser.Password = ADMIN_DEFAULT_PASSWORD;
                            // Writes the hash of the Admin name and default password, so Admin can
                            // then log in with the default password.
                            Inline.ExecuteNonQuery(connectionInfo,
                                "UPDATE dbo.UserInfo SET [Password]=@PasswordHash WHERE ID=@ID",
                                "@PasswordHash", Security.CreateHashString(ADMIN_USERNAME, ADMIN_DEFAULT_PASSWORD),
                                "@ID", existingUser.ID);
                            return true;
                        }
                        else
                        {
                            var newUser = RSUserInfo.Create(ADMIN_USERNAME, ADMIN_DEFAULT_PASSWORD, connectionInfo);
                            return true;
                        }
                    }
                    catch (System.Data.SqlClient.SqlException ex)
                    {
                        // Any other SqlException is wrapped in RSSharedException rather than
                        // returned as false.
                        if (ex.Number == 2812) // Error = Could not find stored procedure
                            return false;
                        else
                            throw new RSSharedException("PerformRSAdminLogin(...) didn't know how to handle the included SqlException.", ex);
                    }
                }
            }

            return false;
        }

        // chains to the base constructor so that base values are populated first
        public RSUserInfo()
            :base(string.Empty,string.Empty) //call Base constructor to ensure base variables are populated before this object.
        {
            //empty constructor for deserialization 
        }

        /// <summary>
        /// Keeps the connection for later parameterless calls such as Load() and GetViewsList;
        /// nothing is read from the database here.
        /// </summary>
        public RSUserInfo(SqlDBConnectionInfo connectionInfo) : this()
        {
            _ConnectionInfo = connectionInfo;
        }

        // Note that as of 2018-11-12, rsadmin credentials must be passed on to the DB.  If an Admin user is enabled
        // in Roadsoft (the DB-level one, not the rsadmin WinForms-level one), the DB will see it and send back a
        // NULL.
        private RSUserInfo(string userName, string password, SqlDBConnectionInfo connectionInfo) : this()
        {
            // Setting UserName also reads or creates the session file, so this constructor touches
            // the disk before the database.
            this.UserName = userName;
            this.Password = password;

            _ViewInfos = new List<ViewInfo>();
            _ConnectionInfo = connectionInfo;

            // Skips password checking, so only a missing user name causes a throw here.
            Load(connectionInfo, userName, password, true);
        }

        // constructor arguments make the class as initialized as possible
        public RSUserInfo(int id, string userName, string password, bool isPowerUser, string firstName, string lastName, SqlDBConnectionInfo connectioninfo) : this()
        {
            ID = id;
            UserName = userName;
            Password = password;
            _IsPowerUser = isPowerUser;
            _FirstName = firstName;
            _LastName = lastName;
            _ConnectionInfo = connectioninfo;
        }

        [Browsable(false)]
        public bool ReadOnly
        {
            [DebuggerStepThrough]
            get { return _ReadOnly; }
            [DebuggerStepThrough]
            set { _ReadOnly = value; }
        }

        [Browsable(false)]
        public ViewInfo CurrentViewInfo
        {
            [DebuggerStepThrough]
            get { return _CurrentView; }
            set { _CurrentView = value; }
        }
        
        [PropertyValueDisplayedAs(new string[] { "Yes", "No" })]
        [PropertyFeel("checkbox")]
        [PropertyLook(typeof(PropertyCheckboxLook))]
        public bool IsPowerUser
        {
            [DebuggerStepThrough]
            get { return _IsPowerUser; }
            [DebuggerStepThrough]
            set
            {
                if (_IsPowerUser != value)
                {
                    _IsPowerUser = value;
                    OnPropertyChanged("IsPowerUser");
                }
            }
        }
        
        [Browsable(false)]
        public SqlDBConnectionInfo ConnectionInfo
        {
            [DebuggerStepThrough]
            get { return _ConnectionInfo; }
        }

        /// <summary>
        /// Reads rights through GetModulePermissions, so a read-only user sees Read for any granted
        /// module. The setter compares against that adjusted value and writes and notifies only
        /// when it differs.
        /// </summary>
        [Browsable(false)]
        public ModulePermissions this[RoadsoftModuleType module]
        {
            get { return GetModulePermissions(module); }
            set
            {
                if (GetModulePermissions(module) != value)
                {
                    SetModulePermissions(module, value);
                    OnPropertyChanged("ModulePermissionsList");
                }
            }
        }
        // Module Permissions Interface
        private ModulePermissions this[RoadsoftModuleTypeLegacy module]
        {
            get
            {
                RoadsoftModuleType rsModule = RoadsoftModuleType.Modules.First((rmt) => rmt.ID == (short)module);
                return this[rsModule];
            }
            set 
            {
                RoadsoftModuleType rsModule = RoadsoftModuleType.Modules.First((rmt) => rmt.ID == (short)module);
                this[rsModule] = value; 
            }
        }

        /// <summary>
        /// Builds the rights cache on first access and returns the live dictionary, so changes made
        /// through it bypass the indexer's change notification.
        /// </summary>
        [Browsable(false)]
        public Dictionary<RoadsoftModuleType, ModulePermissions> ModulePermissionsList
        {
            get
            {
                if (_Permissions == null)
                    PopulatePermissionsCache();
                return _Permissions;
            }
        }

        // setting the user name also refreshes the session ID
        public override string UserName
        {
            [DebuggerStepThrough]
            get { return base.UserName; }
            set
            {
                base.UserName = value; 
                base.SessionID = GetSessionID();
            }
        }

        [Browsable(false)]
        public string FirstName
        {
            [DebuggerStepThrough]
            get { return _FirstName; }
            [DebuggerStepThrough]
            set
            {
                if (_FirstName != value)
                {
                    _FirstName = value;
                    OnPropertyChanged("FirstName");
                }
            }
        }

        [Browsable(false)]
        public string LastName
        {
            [DebuggerStepThrough]
            get { return _LastName; }
            [DebuggerStepThrough]
            set
            {
                if (_LastName != value)
                {
                    _LastName = value;
                    OnPropertyChanged("LastName");
                }
            }
        }

        [Browsable(false)]
        public bool NewUser
        {
            [DebuggerStepThrough]
            get { return _NewUser; }
            [DebuggerStepThrough]
            set
            {
                if (_NewUser != value)
                {
                    _NewUser = value;
                    OnPropertyChanged("NewUser");
                }
            }
        }

        [Browsable(false)]
        public bool PasswordRulesEnabled
        {
            get { return _PasswordRulesEnabled; }
            set { _PasswordRulesEnabled = value; }
        }
        #region Class Functions

        /// <summary>
        /// Returns None for modules that have no default and no entry in the cache, and applies the
        /// read-only downgrade to the rest.
        /// </summary>
        private ModulePermissions GetModulePermissions(RoadsoftModuleType module)
        {
            if (_Permissions == null)
                PopulatePermissionsCache();
            
            if (_Permissions.ContainsKey(module))
            {
                var permission = _Permissions[module];

                if (_ReadOnly && permission != ModulePermissions.None)
                    permission = ModulePermissions.Read;

                return permission;
            }
            return ModulePermissions.None;
        }

        // This is called when the UserName value is set; also confirms that the session file exists and reads it if needed
        protected override Guid GetSessionID()
        {
            string sessionFile = GetSessionIDFile(this);
            Guid newSessionID = Guid.Empty;
            if (File.Exists(sessionFile))
            {
                string sessionGuid = File.ReadAllText(sessionFile);
                newSessionID = new Guid(sessionGuid);
            }
            else
            {
                newSessionID = Guid.NewGuid();
                File.WriteAllText(sessionFile, newSessionID.ToString());
            }
            return newSessionID;
        }

        /// <summary>
        /// Formats the SessionID kept by the base class, which the UserName setter fills.
        /// </summary>
        public string GetSessionIDString()
        {
            return base.SessionID.ToString();
        }

        /// <summary>
        /// Queries the views each time and replaces the cached list, so the result reflects the
        /// database at call time.
        /// </summary>
        public IList<ViewInfo> GetViewsList()
        {
            _ViewInfos = ViewInfo.GetUserViews(this, _ConnectionInfo);
            return _ViewInfos;
        }

        /// <summary>
        /// Uses the stored connection, name and password, with password checking on.
        /// </summary>
        public override bool Load()
        {
            return Load(_ConnectionInfo, UserName, Password);
        }

        public bool Load(SqlDBConnectionInfo connectionInfo)
        {
            return Load(connectionInfo, UserName, Password);
        }

        public bool Load(SqlDBConnectionInfo connectionInfo, string username, string password)
        {
            return Load(connectionInfo, username, password, false);
        }

        /// <summary>
        /// Reads the user row by name and fills ID, power-user flag, names, current view and the
        /// password-rules flag. Unless skipped, a password that fails the check resets ID to -1 and
        /// throws INVALIDPASSWORD. A missing row throws USERNOTFOUND. On success it runs
        /// dbo.USER_ModulePermissionsUpdate for the user and returns true; it never returns false.
        /// </summary>
        public bool Load(SqlDBConnectionInfo connectionInfo, string username, string password, bool skipPasswordValidation)
		{
			if (connectionInfo == null)
				throw new ArgumentNullException("connectionInfo");
			if (string.IsNullOrEmpty(username))
				throw new ArgumentNullException("username");
			if (string.IsNullOrEmpty(password))
				throw new ArgumentNullException("password");

			_ConnectionInfo = connectionInfo;
            // AutheNtication...
			DataRow dr = Inline.GetDataRow(connectionInfo, "SELECT * FROM dbo.UserInfo WITH (NOLOCK) WHERE UserName=@UserName", "@UserName", username);

			if (dr == null)
			{
                throw new RSSharedException(USERNOTFOUND);
			}

			ID = (int)dr["ID"];
			string tmpPassword = dr["Password"].ToString();
			_IsPowerUser = (bool)dr["isPowerUser"];
			int curViewID = (int)dr["CurrentViewID"];
			// The name columns are optional, so the names stay unchanged when the table lacks
			// them.
			if (dr.Table.Columns.Contains("FirstName"))
				_FirstName = dr["FirstName"].ToSafeString();
			if (dr.Table.Columns.Contains("LastName"))
				_LastName = dr["LastName"].ToSafeString();

			_CurrentView = ViewInfo.Create(curViewID, _ConnectionInfo);
            _PasswordRulesEnabled = PasswordAgeValidator.ArePasswordRulesEnabled(_ConnectionInfo);

            // Some applications/cases require to simply obtain the user info without the association of a username/password pair, 
            //just use the internal ID of the user we've got and obtain the associated info...
            if (!skipPasswordValidation)
            {
                if (!(Security.CreateHashString(username, password) == tmpPassword)
                    && !(password == tmpPassword))
                {
                    // ID is reset before throwing so the object is left in the -1 state that
                    // Create rejects.
                    ID = -1;
                    throw new RSSharedException(INVALIDPASSWORD);
                }
            }

			Procs.ExecuteNonQuery(connectionInfo, "dbo.USER_ModulePermissionsUpdate", "@UserID", ID);

			return true;
		}

		// used after field edits in admin to check the DB for fresh data
		private void PopulatePermissionsCache()
		{
			// Default Permissions...
			PopulatePermissionsCacheFromDefaults();

			// A user not yet saved keeps only the defaults, since there is no ID to query.
			if (ID != -1)
			{
				// DB Permissions...
				var dbModules = new Dictionary<RoadsoftModuleType, ModulePermissions>();
				using (DataTable dt = Procs.GetDataTable(_ConnectionInfo, "dbo.USER_ListModulePermissions", "@UserID", ID))
				{
					//use the correct stored procedure (USER_ListModulePermissions)
					foreach (DataRow dr in dt.Rows)
						try
						{
							// there is no RoadsoftModuleType column in the Schema yet, so we need to compensate
							RoadsoftModuleType module = (RoadsoftModuleType)(short)dr["ModuleID"];
							ModulePermissions rights = (ModulePermissions)(byte)dr["Rights"];

							// Ignore modules that don't exist in code (eg. module removed in a future version, or mis-configured modules)
							if (_Permissions.ContainsKey(module))
							{
								_Permissions[module] = rights;
								dbModules.Add(module, rights);
							}
						}
						catch (InvalidCastException ex)
						{
							throw new InvalidEnumArgumentException(
								string.Format("Bad value(s) returned for Module Permissions.\nModule: {0}\nRights: {1}", dr[0].ToSafeString(),
														dr[1].ToSafeString()), ex);
						}
				}

				// allows the addition of new modules without breaking the database
				var newModules = _Permissions.Keys.Except(dbModules.Keys).ToList();
				if (newModules.Count() > 0)
				{
					try
					{
						Trace.WriteLine("Saving permissions for new module(s)", typeof(RSUserInfo).Name);
						//go though all of the modules that don't have permissions in the DB
						foreach (RoadsoftModuleType newModule in newModules)
						{
							Trace.WriteLine("---" + newModule.ToString(), typeof(RSUserInfo).Name);
							// Any failure in this loop is wrapped in RSSharedException.
							SetModulePermissions(newModule, _Permissions[newModule]);
						}
					}
					catch(Exception ex)
					{
						throw new RSSharedException("Exception updating permissions for new module(s).", ex);
					}
				}

			}
		}

		/// <summary>
		/// Adds, in order of their ToString text, only the modules for which
		/// SharedUtils.GetDefaultModulePermissions returns true; modules it rejects get no entry
		/// and read as None.
		/// </summary>
		private void PopulatePermissionsCacheFromDefaults()
		{
			_Permissions = new Dictionary<RoadsoftModuleType, ModulePermissions>();

            List<RoadsoftModuleType> rsmList = new List<RoadsoftModuleType>();
            foreach (var item in RoadsoftModuleType.Modules)
            {
                rsmList.Add(item);
            }

            foreach (var rsm in rsmList.OrderBy(e => e.ToString()))
            {
                ModulePermissions permissions;
                if (SharedUtils.GetDefaultModulePermissions(rsm, out permissions))
                    _Permissions.Add(rsm, permissions);
            }
        }

        /// <summary>
        /// Stores newPasswordHash as given, so callers must pass an already hashed value. The
        /// update joins outerTransaction when one is supplied.
        /// </summary>
        public void ResetPassword(string newPasswordHash, DbTransaction outerTransaction = null)
        {
            DALBase.ExecuteDbTransaction((transaction) =>
            {
                Inline.ExecuteNonQuery(transaction,
                    "UPDATE dbo.UserInfo SET [Password]=@PasswordHash WHERE ID=@ID",
                    "@PasswordHash", newPasswordHash,
                    "@ID", ID);
            }, _ConnectionInfo, outerTransaction);
        }

        /// <summary>
        /// Sets the password to the user name itself, hashed with the user name, the same way Load
        /// builds hashes.
        /// </summary>
        public void ResetPassword(DbTransaction transaction)
        {
            ResetPassword(Security.CreateHashString(UserName, UserName), transaction);
        }

        /// <summary>
        /// This is the only valid entry to the parameterless Save, which refuses to run while
        /// _SaveTransaction is null.
        /// </summary>
        public void Save(DbTransaction outerTransaction)
        {
            DALBase.ExecuteDbTransaction((transaction) =>
            {
                _SaveTransaction = transaction;
                try
                {
                    Save();
                }
                finally
                {
                    _SaveTransaction = null;
                }
            }, _ConnectionInfo, outerTransaction);
        }

		// update the database based on fields in this class
		public override bool Save()
		{
            if (_SaveTransaction == null)
                throw new NotImplementedException("In order to call this method it must be called through Save(DbTransaction transaction)");
            if (string.IsNullOrEmpty(UserName))
                throw new RSSharedException("Cannot save uninitialized RSUserInfo (missing UserName).");
            if (string.IsNullOrEmpty(Password))
                throw new RSSharedException("Cannot save uninitialized RSUserInfo (missing Password).");

            DALBase.ExecuteDbTransaction((transaction) =>
            {
                // Reminder: .ExecuteNonQueryWithOutput(..) is a non-query, and the output value is not the return code of the SP
                var outputs = new List<IDbDataParameter>();
                var NewID = new SqlParameter("@NewID", SqlDbType.Int) { Direction = ParameterDirection.Output };
                outputs.Add(NewID);

                var lstParameters = new List<object>();
                lstParameters.Add("@UserName");
                lstParameters.Add(UserName);
                lstParameters.Add("@PasswordHash");
                lstParameters.Add(Password);
                lstParameters.Add("@IsPowerUser");
                lstParameters.Add(_IsPowerUser);
                lstParameters.Add("@FirstName");
                lstParameters.Add(_FirstName.ToSafeString());
                lstParameters.Add("@LastName");
                lstParameters.Add(_LastName.ToSafeString());
                lstParameters.Add("@CurrentViewID");
                // A missing current view is stored as -1.
                lstParameters.Add(CurrentViewInfo?.ID ?? -1);
                if (ID != -1)
                {
                    lstParameters.Add("@ID");
                    lstParameters.Add(ID);
                }
                Procs.ExecuteNonQueryWithOutput(transaction, "dbo.USER_CreateUpdate", outputs, lstParameters.ToArray());
                // NewID.Value is read only after the call, when the output parameter has been
                // filled.
                if (ID == -1)
                    ID = (int)NewID.Value;

                if (_Permissions != null)
                    SavePermissions(transaction);
            }, _ConnectionInfo, _SaveTransaction);

			return true;
		}
        
        // allows new modules to exist in the list without immediately updating the server
		private void SavePermissions(DbTransaction transaction)
		{
			try
			{
				using (DbCommand selectCommand = transaction.CreateCommand())
				{
					//use the sp that exists to list the modules (should technically do the right thing)
					selectCommand.CommandText = "dbo.USER_ListModulePermissions";
					selectCommand.CommandType = CommandType.StoredProcedure;
					selectCommand.AddParameterWithValue("@UserID", ID);

					using (DbCommand updateCommand = transaction.CreateCommand())
					{
						updateCommand.CommandText = "USER_ModulePermissionsUpdate";
						updateCommand.CommandType = CommandType.StoredProcedure;
						updateCommand.AddParameterWithValue("@UserID", ID);

						// SourceColumn binds these parameters to each changed row's ModuleID and
						// Rights values when the adapter runs the command.
						updateCommand.AddParameter("@ModuleID", DbType.Int32).SourceColumn = "ModuleID";
						updateCommand.AddParameter("@Rights", DbType.Byte).SourceColumn = "Rights";

						using (var dt = new DataTable())
						using (var da = ((SqlServerConnectionInfo)_ConnectionInfo).CreateDataAdapter(selectCommand))
						{
							da.Fill(dt);
							da.InsertCommand = updateCommand;
							da.UpdateCommand = updateCommand;

							foreach (RoadsoftModuleType module in _Permissions.Keys)
							{
								try
								{
									var rows = dt.Select("ModuleID=" + ((int)module).ToString());
									if (rows.Count() > 0)
										rows[0]["Rights"] = _Permissions[module];
									else //if there is no data for this module, we need to add a row to the query and then process it for updating
									{
										DataRow dr = dt.NewRow();
										dr["ModuleID"] = module.ID;
										dr["Rights"] = _Permissions[module];
										dt.Rows.Add(dr);
									}

									// Runs inside the loop, so each module's change is sent before
									// the next module is handled.
									da.Update(dt);
								}
								catch (Exception ex)
								{
									throw new Exception(string.Format("Error occurred saving user info, on module {0} with ID {1}",module.Name,module.ID), ex);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw new RSSharedException("Exception saving user Module permissions to the database.", ex);
			}
		}

		/// <summary>
		/// Changes the cached value only, and returns early when it is unchanged; SavePermissions
		/// writes it later.
		/// </summary>
		private void SetModulePermissions(RoadsoftModuleType module, ModulePermissions permission)
		{
			if (_Permissions == null)
				PopulatePermissionsCache();

			if (_Permissions[module] == permission)
				return;

			_Permissions[module] = permission;
		}

        /// <summary>
        /// Only Expired and Invalid count as failures, so a TooShort result still returns true.
        /// </summary>
        public override bool ValidateCredentials()
        {
            if (ValidateCredentials(_ConnectionInfo) is CredentialsValidation.Expired or CredentialsValidation.Invalid)
                return false;

            return true;
        }


        //will load the permissions from the database depending on the username and password given
        public CredentialsValidation ValidateCredentials(SqlDBConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
                throw new ArgumentNullException("connectionInfo", "Value can not be null!");
            // Only the empty string is rejected here; a null name or password is handled by Load,
            // whose ArgumentNullException is rethrown by the catch-all.
            if (UserName == string.Empty)
                throw new ArgumentException("UserName", "Value can not be empty!");
            if (Password == string.Empty)
                throw new ArgumentException("Password", "Value can not be empty!");

            try
            {
                _ViewInfos = new List<ViewInfo>();
                _ConnectionInfo = connectionInfo;

                if (!Load(connectionInfo, UserName, Password))
                    return CredentialsValidation.Invalid;

                if (_PasswordRulesEnabled && PasswordAgeValidator.IsPasswordExpired(connectionInfo, UserName))
                    return CredentialsValidation.Expired;

                if (_PasswordRulesEnabled && !PasswordFormatValidator.IsPasswordLongEnough(Password))
                    return CredentialsValidation.TooShort;
            }
            catch (ExpiredPasswordException)
            {
                return CredentialsValidation.Expired;
            }
            catch (RSSharedException)
            {
                return CredentialsValidation.Invalid;
            }
            catch (Exception)
            {
                throw;
            }
 
            return CredentialsValidation.Valid;
            
        }

        /// <summary>
        /// Flips the local flag, stores "1" or "0" in the global setting, then records the change
        /// with the user name. The flag is flipped before the database call, so a failed call
        /// leaves the local value changed.
        /// </summary>
        public void TogglePasswordRules()
        {
            _PasswordRulesEnabled = !_PasswordRulesEnabled;
            Procs.ExecuteNonQuery(_ConnectionInfo, "SETTINGS_ChangeGlobalSetting", 
                "@newKey", "JALLETECPasswordRules", 
                "@newValue", _PasswordRulesEnabled ? "1" : "0");

            AccessChangeLogWriter.AddPasswordRulesChangeRecord(_ConnectionInfo, UserName, _PasswordRulesEnabled);
        }

        /// <summary>
        /// Returns true with an empty error when password rules are off. Otherwise every failed
        /// check adds its own message, so a short password with invalid characters returns false
        /// with both texts. Old stored passwords are purged first, so only the remaining history
        /// counts for reuse.
        /// </summary>
        public override bool ValidateNewCredential(string username, string password, out string error)
        {
            error = "";
            bool isValid = true;

            if (!PasswordAgeValidator.ArePasswordRulesEnabled(_ConnectionInfo))
                return isValid;

            ForgetReusableCredentials();

            if (!PasswordFormatValidator.IsPasswordLongEnough(password))
            {
                isValid = false;
                error += "Password is too short!\n   (Minimum length 8)\n";
            }

            if (!PasswordFormatValidator.IsPasswordMadeOfValidCharacters(password))
            {
                isValid = false;
                error += "Password contains invalid characters!\n   (Only standard Windows characters allowed)\n";
            }
            
            if (PasswordAgeValidator.IsPasswordReused(_ConnectionInfo, username, password))
            {
                isValid = false;
                error += "Password has been used in the last year!\n";
            }

            return isValid;
        }

        //will check the database and remove old recorded logins that are not
        //still being reused within one year 
        public void ForgetReusableCredentials()
        {
            Procs.ExecuteNonQuery(_ConnectionInfo, "dbo.User_RemoveOldPasswords", null);
        }
        #endregion Class Functions

        #region Object Functions

        /// <summary>
        /// A non-RSUserInfo object becomes null through the as cast and so compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as RSUserInfo);
        }

        /// <summary>
        /// ID must match exactly, while user name and password are compared ignoring case.
        /// </summary>
        public bool Equals(RSUserInfo other)
        {
            return (
                      (!(other is null)) &&
                      (ID == other.ID) &&
                      UserName.Equals(other.UserName, StringComparison.OrdinalIgnoreCase) &&
                      Password.Equals(other.Password, StringComparison.OrdinalIgnoreCase)
                      );
        }

        /// <summary>
        /// Two null references are equal; a null lhs never reaches Equals.
        /// </summary>
        public static bool operator ==(RSUserInfo lhs, RSUserInfo rhs)
        {
            // If both are null, test for reference equality
            if (lhs is null)
                return (rhs is null);

            return lhs.Equals(rhs);
        }

        public static bool operator !=(RSUserInfo lhs, RSUserInfo rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Combines the base hash with the ID by XOR.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() ^ ID.GetHashCode();
        }

        /// <summary>
        /// The value labelled webUser is LastName.
        /// </summary>
        public override string ToString()
        {
            return string.Format("ID: {0} user: {1} webUser: {2}", ID, UserName, LastName);
        }

        /// <summary>
        /// Copies the identity, names, power-user flag and connection only; the rights cache,
        /// current view, read-only and password-rules flags start fresh, and rights are reloaded
        /// lazily on first use.
        /// </summary>
        public object Clone()
        {
            return new RSUserInfo(ID, UserName, Password, IsPowerUser, FirstName, LastName, _ConnectionInfo);
        }
        #endregion Object Functions
    }
}
