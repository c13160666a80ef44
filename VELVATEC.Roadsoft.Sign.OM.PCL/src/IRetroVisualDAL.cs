using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for RetroVisual.
    /// </summary>
    public interface IRetroVisualDAL : IDAL
    {
        /// <summary>
        /// Returns the RetroVisual record corresponding to the retroVisualID.
        /// </summary>
        /// <param name="retroVisualID">The retroVisualID to filter by.</param>
        /// <returns>Data table of all RetroVisual records.</returns>
        DataTable GetRetroVisual(int retroVisualID);

        /// <summary>
        /// Save the given RetroVisual. It can either be a new or existing record.
        /// </summary>
        /// <param name="retroVisual">The RetroVisual to persist.</param>
        void Save(RetroVisual retroVisual);
    }
}
