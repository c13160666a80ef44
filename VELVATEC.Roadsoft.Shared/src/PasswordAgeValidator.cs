/*
 * Checks password age and reuse against a SQL Server database, and stores new passwords there. The
 * rules apply only when the dbo.UserPasswords table exists and a global setting is on.
 * IsPasswordExpired reads the current password's set date and compares it with an age limit.
 * IsPasswordReused asks a stored procedure for earlier matching hashes, and StoreNewPassword
 * records a password through another procedure. The public methods check their arguments first,
 * and all of them share the table check in AreOldPasswordScriptsRun.
 */
namespace VELVATEC.Roadsoft.Shared
{
    using System;
    
    using DALRINOR.Common.DB.PCL;
    using DALRINOR.Common.Extensions.PCL;
    using DALRINOR.Common.PCL.Security;
    using DALRINOR.Entity.Storage.TSQL;

    using static VELVATEC.Common.DB.DALUtils;

    using System.Data.Common;
    using System.Data.SqlClient;
    using VELVATEC.Common.DB;

    public static class PasswordAgeValidator
    {
       /// <summary>
       /// Table existence is the one check shared by StoreNewPassword and ArePasswordRulesEnabled,
       /// so both stay inactive on a database without the table.
       /// </summary>
       private static bool AreOldPasswordScriptsRun(SqlDBConnectionInfo connectionInfo)
       {
            return CommonDBUtils.TableExists(connectionInfo, "dbo.UserPasswords");
       }

       /// <summary>
       /// Expired means the current password's SetDate is more than allowablePasswordAge days
       /// before now. With 90, a password set 91 days ago is expired. Always false when the rules
       /// are off.
       /// </summary>
       public static bool IsPasswordExpired(SqlDBConnectionInfo connectionInfo, string username, int allowablePasswordAge = 90)
       {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("connectionInfo");
            }
            
            // An empty username throws ArgumentNullException, the same as null, rather than
            // ArgumentException.
            if (string.IsNullOrEmpty(username))
            {
                throw new ArgumentNullException("username");
            }

            if (ArePasswordRulesEnabled(connectionInfo))
            {
                // The current password is the UserPasswords row whose Password matches
                // UserInfo.Password.
                var sql = "IF  EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[UserPasswords]') AND type in (N'U'))\r\n" +
                          "   BEGIN\r\n" +
                          "      Select p.SetDate FROM dbo.UserPasswords p \r\n" +
                          "      Inner Join dbo.UserInfo u on u.ID = p.UserInfoID \r\n" +
                          "      Where u.UserName = @username and u.Password = p.Password\r\n" +
                          "   END\r\n" +
                          "ELSE\r\n" +
                          "   BEGIN\r\n" +
                          "      -- If scripts haven't yet been run (very small window), just return today which will pass the check\r\n" +
                          "      SELECT GETDATE();\r\n" +
                          "   END";
				// If the table is missing when the SQL runs, the ELSE branch returns the server's
				// current time, which makes the comparison below false.
				DateTime passwordSetDate = Inline.GetScalar(connectionInfo, sql, "@username", username).ToValueOrDefault<DateTime>();

				// The comparison is strict. With 90 days and now on day 100 the cutoff is day 10,
				// so a password set on day 9 is expired and one set on day 10 is not. DateTime.Now
				// is local time on the application machine, while SetDate comes from the database.
				return passwordSetDate < DateTime.Now - TimeSpan.FromDays(allowablePasswordAge);
            }

            // With the rules off, UserPasswords is never queried and no password counts as
            // expired.
            return false;
        }

        public static bool IsPasswordReused(SqlDBConnectionInfo connectionInfo, string username, string password)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("connectionInfo");
            }

            if (string.IsNullOrEmpty(username))
            {
                throw new ArgumentNullException("username");
            }

			if (string.IsNullOrEmpty(password))
			{
				throw new ArgumentNullException("password");
			}
			// The reader needs an open connection for as long as it is used, so this method opens
			// its own connection. The reader and the connection are both disposed as soon as
			// HasRows has been read.
			using (SqlConnection sqlCon = new SqlConnection(connectionInfo.ADONETConnectionString))
			{
				sqlCon.Open();
				// The password is hashed together with the username before lookup. Any returned
				// row means it was used before.
				using (DbDataReader reader = Procs.GetDataReader(sqlCon, "dbo.User_GetDuplicateOldPasswordDates", "@username", username, "@password", DALRINOR.Common.PCL.Security.Security.CreateHashString(username, password)))
				{
					// Only the presence of rows matters here; the returned dates are never read.
					return reader.HasRows;
				}
			}

        }

        public static void StoreNewPassword(SqlDBConnectionInfo connectionInfo, string username, string password)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("connectionInfo");
            }

            if (string.IsNullOrEmpty(username))
            {
                throw new ArgumentNullException("username");
            }

            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentNullException("password");
            }

            // Nothing is stored until the UserPasswords table exists.
            if (AreOldPasswordScriptsRun(connectionInfo))
            {
				// If the table is missing, the method returns without error, so callers get no
				// sign that nothing was stored.
				Procs.ExecuteNonQuery(connectionInfo, "User_AddPassword", "@username", username, "@password", password);
            }
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so the setting procedure is never called when the table
        /// is missing. Any setting value other than the string "1", including an empty one, means
        /// the rules are off.
        /// </summary>
        public static bool ArePasswordRulesEnabled(SqlDBConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException("connectionInfo");
            }

			// Both the table and the global setting value "1" are required.
			return AreOldPasswordScriptsRun(connectionInfo) && Procs.GetScalar(connectionInfo, "dbo.SETTINGS_GetGlobalSetting", "@newKey", "JALLETECPasswordRules").ToSafeString() == "1";
        }
    }
}
