/*
 * Contract for app-level services: a database connection, a SQL language service, and a power-user
 * flag with a change event.
 */
using System;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL
{
    public interface IUtilityApp
    {
        IDBConnectionProvider ConnectionProvider { get; }
        ISQLLanguageService LanguageService { get; }
        bool IsPowerUser { get; set; }


        event EventHandler PowerUserStatusChanged;
    }
}
