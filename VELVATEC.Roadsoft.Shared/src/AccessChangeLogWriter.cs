/*
 * Records user-access changes, namely password changes, password-rule toggles and user deletions,
 * by calling stored procedures. The overloads that take user names first look up each UserInfo ID
 * by exact UserName with an inline scalar query, then pass those IDs to the procedure. The
 * overloads that take ints skip the lookup and pass the values straight through. All but one call
 * run against the given connection info; one password overload runs on a caller's transaction.
 */
using System.Linq;
using DALRINOR.Entity.Storage.TSQL;
using static VELVATEC.Common.DB.DALUtils;
using System.Data.Common;

namespace VELVATEC.Roadsoft.Shared
{
    public static class AccessChangeLogWriter
    {
        #region Password Changes
        public static void AddPasswordChangeRecord(SqlDBConnectionInfo connectionInfo, string modifiedUsername, string currentUsername)
        {
            // The (int) cast needs the query to return a boxed int; any other result throws here,
            // so no log row is written for that name.
            var CurrentUserID = (int)DAL.Inline.GetScalar(connectionInfo, "select UserInfo.ID from UserInfo where UserInfo.UserName = @UserName", "@UserName", currentUsername);//may not need this by will make sure that the user name exists
            var ModifiedUserID = (int)DAL.Inline.GetScalar(connectionInfo, "select UserInfo.ID from UserInfo where UserInfo.UserName = @UserName", "@UserName", modifiedUsername);// will make sure that the user name exists

            DAL.Procs.ExecuteNonQuery(connectionInfo, "AccessChangeLog_PasswordChange"
                            , "@CurrentUser", CurrentUserID
                            , "@UserChanged", ModifiedUserID);

        }

        /// <summary>
        /// Runs on the caller's transaction, so the log row commits or rolls back together with the
        /// rest of that transaction's work.
        /// </summary>
        public static void AddPasswordChangeRecord(DbTransaction transaction, int modifiedUsername, int currentUserID)
        {
            DAL.Procs.ExecuteNonQuery(transaction, "AccessChangeLog_PasswordChange"
                                        , "@CurrentUser", currentUserID
                                        , "UserChanged", modifiedUsername);
        }

        #endregion
        #region Password Rules Record
        public static void AddPasswordRulesChangeRecord(SqlDBConnectionInfo connectionInfo, string username, bool newlyEnabled)
        {
            // Only the acting user is looked up, because this record describes a setting change,
            // not a change made to another user.
            var CurrentUserID = (int)DAL.Inline.GetScalar(connectionInfo, "select UserInfo.ID from UserInfo where UserInfo.UserName = @UserName", "@UserName", username);//may not need this by will make sure that the user name exists

            // Both values come from one flag: newlyEnabled true gives prevValue "disabled" and
            // newValue "enabled", and false gives the reverse.
            DAL.Procs.ExecuteNonQuery(connectionInfo, "AccessChangeLog_AddPassRulesRecord"
                            , "@CurrentUser", CurrentUserID
                            , "@prevValue", newlyEnabled? "disabled" : "enabled"
                            , "@newValue", newlyEnabled ? "enabled" : "disabled");
        }

        /// <summary>
        /// The status strings are passed through unchanged, so the caller chooses their wording.
        /// </summary>
        public static void AddPasswordRulesChangeRecord(SqlDBConnectionInfo connectionInfo, int UserID , string oldStatus, string newStatus)
        {
            DAL.Procs.ExecuteNonQuery(connectionInfo, "AccessChangeLog_AddPassRulesRecord"
                            , "@CurrentUser", UserID
                            , "@prevValue", oldStatus
                            , "@newValue", newStatus);
        }
        #endregion
        #region Delete User Changes
        public static void AddDeleteUserRecord(SqlDBConnectionInfo connectionInfo, string removedUsername, string currentUsername)
        {
            // Both lookups run before the procedure, so the removed user's row must still exist in
            // UserInfo when this is called.
            var CurrentUserID = (int)DAL.Inline.GetScalar(connectionInfo, "select UserInfo.ID from UserInfo where UserInfo.UserName = @UserName", "@UserName", currentUsername);//may not need this by will make sure that the user name exists
            var RemovedUserID = (int)DAL.Inline.GetScalar(connectionInfo, "select UserInfo.ID from UserInfo where UserInfo.UserName = @UserName", "@UserName", removedUsername);// will make sure that the user name exists

            DAL.Procs.ExecuteNonQuery(connectionInfo, "AccessChangeLog_AddDeleteUserRecord"
                            , "@CurrentUser", CurrentUserID
                            , "@UserChanged", RemovedUserID);
        }

        /// <summary>
        /// Takes IDs directly, so a deletion can be logged without any UserInfo lookup.
        /// </summary>
        public static void AddDeleteUserRecord(SqlDBConnectionInfo connectionInfo, int removedUserID, int currentUsername)
        {
            DAL.Procs.ExecuteNonQuery(connectionInfo, "AccessChangeLog_AddDeleteUserRecord"
                                        , "@CurrentUser", currentUsername
                                        , "UserChanged", removedUserID);
        }

        #endregion
    }
}
