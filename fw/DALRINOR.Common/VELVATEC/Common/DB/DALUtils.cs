using System.Data;

namespace VELVATEC.Common.DB
{
    /// <summary>
    /// The SQL helpers of <see cref="DALRINOR.Common.DB.PCL.DALUtils"/> under their older namespace: <see cref="Inline"/>
    /// runs SQL text, <see cref="Procs"/> stored procedures, with the same overloads.
    /// </summary>
    public static class DALUtils
    {
        public static readonly DAL Inline = new DAL(CommandType.Text);
        public static readonly DAL Procs = new DAL(CommandType.StoredProcedure);

        public class DAL : DALRINOR.Common.DB.PCL.DALUtils.DAL
        {
            internal DAL(CommandType commandType) : base(commandType)
            {
            }

            public static new DAL Inline => DALUtils.Inline;

            public static new DAL Procs => DALUtils.Procs;
        }
    }
}
