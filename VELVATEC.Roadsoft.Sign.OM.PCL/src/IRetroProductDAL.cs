using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for RetroProduct.
    /// </summary>
    public interface IRetroProductDAL : IDAL
    {
        /// <summary>
        /// Returns the RetroProduct record corresponding to the retroProductID.
        /// </summary>
        /// <param name="retroProductID">The retroProductID to filter by.</param>
        /// <returns>Data table of all RetroProduct records.</returns>
        DataTable GetRetroProduct(short retroProductID);

        /// <summary>
        /// Returns all RetroProduct records.
        /// </summary>
        /// <returns>Data table of all RetroProduct records.</returns>
        DataTable GetRetroProducts();

        /// <summary>
        /// Save the given RetroProduct. It can either be a new or existing record.
        /// </summary>
        /// <param name="retroProduct">The RetroProduct to persist.</param>
        void Save(RetroProduct retroProduct);
    }
}
