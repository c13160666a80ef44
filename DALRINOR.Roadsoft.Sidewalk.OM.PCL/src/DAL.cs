using System;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Sidewalk.OM.PCL
{
    /// <summary>
    /// The sidewalk module's data access on the open database; the module sets OMDAL when its window opens.
    /// </summary>
    public static class DAL
    {
        public static SidewalkOMDAL OMDAL { get; set; }

        public abstract class SidewalkOMDAL : DBContext, IDAL
        {
            /// <param name="isMobile">Whether the database is a mobile one (without the map's FEA tables).</param>
            protected SidewalkOMDAL(IDBConnectionProvider connectionProvider, ISQLLanguageService languageService, bool isMobile) : base(connectionProvider, languageService)
            {
            }

            /// <summary>
            /// The data collection session the changes belong to.
            /// </summary>
            public abstract Guid Session { get; }

            public abstract ISidewalkListItemDAL SidewalkListItem { get; }
        }
    }
}
