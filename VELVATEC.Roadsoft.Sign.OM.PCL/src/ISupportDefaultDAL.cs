using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for SupportDefault
    /// </summary>
    public interface ISupportDefaultDAL : IDAL
    {
        /// <summary>
        /// Returns all support defaults.
        /// </summary>
        /// <returns>The DataTable with support defaults.</returns>
        DataTable GetSupportDefault();

        /// <summary>
        /// Save the given SupportDefault. It can either be a new or existing record.
        /// </summary>
        /// <param name="supportDefault">The SupportDefault to persist.</param>
        void Save(SupportDefault supportDefault);
    }
}
