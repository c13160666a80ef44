using System;
using System.Data;
using System.Data.Common;

namespace DALRINOR.Common.DB.PCL
{
    /// <summary>
    /// Base of the data access classes: each works against one <see cref="IDBConnectionProvider"/>. Subclasses reach
    /// the SQL helpers as <c>Inline</c>, <c>Procs</c> and <c>DAL</c> (<c>DAL.ExecuteNonQuery(...)</c> runs SQL text,
    /// <c>DAL.Inline</c> is <see cref="DALUtils.Inline"/>).
    /// </summary>
    public abstract class DALBase : IDAL
    {
        /// <summary>Format for writing dates into SQL text and date columns.</summary>
        public const string DTMFS = "yyyy-MM-dd HH:mm:ss";

        protected DALBase(IDBConnectionProvider connectionProvider)
        {
            ConnectionProvider = connectionProvider;
        }

        public IDBConnectionProvider ConnectionProvider { get; }

        protected static DALUtils.DAL Inline => DALUtils.Inline;

        protected static DALUtils.DAL Procs => DALUtils.Procs;

        protected static InlineShortcut DAL { get; } = new InlineShortcut();

        /// <summary>
        /// Runs <paramref name="work"/> in <paramref name="transaction"/> when one is given; otherwise opens a connection,
        /// runs it in a new transaction and commits (rolled back if <paramref name="work"/> throws).
        /// </summary>
        public static void ExecuteDbTransaction(Action<DbTransaction> work, IDBConnectionProvider connectionInfo, DbTransaction transaction = null)
        {
            if (transaction != null)
            {
                work(transaction);
                return;
            }
            using (var connection = connectionInfo.CreateConnection())
            {
                connection.Open();
                using (var newTransaction = connection.BeginTransaction())
                {
                    work(newTransaction);
                    newTransaction.Commit();
                }
            }
        }

        /// <summary>Runs SQL text like <see cref="DALUtils.Inline"/>, and reaches it as <c>DAL.Inline</c>.</summary>
        protected sealed class InlineShortcut : DALUtils.DAL
        {
            internal InlineShortcut() : base(CommandType.Text)
            {
            }

            public new DALUtils.DAL Inline => DALUtils.Inline;
        }
    }
}
