/*
 * Ties the sidewalk object-model data layer to SQLite by passing the SQLite language service to
 * the base, keeping the given session, and serving list items from the app-wide object model.
 */
using System;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage.SQLite;
using static DALRINOR.Roadsoft.Sidewalk.OM.PCL.DAL;

namespace DALRINOR.Roadsoft.Sidewalk.Sqlite.PCL
{
    public class OMDAL : SidewalkOMDAL , IDAL
    {
        public OMDAL(IDBConnectionProvider connectionProvider, Guid session, bool isMobile = false) : base(connectionProvider, SQLiteLanguageService.Current, isMobile)
        {
            Session = session;
        }

        public override Guid Session { get; }

        public override OM.PCL.ISidewalkListItemDAL SidewalkListItem
        {
            get { return OM.PCL.App.OM.ListItem; }
        }
    }
}
