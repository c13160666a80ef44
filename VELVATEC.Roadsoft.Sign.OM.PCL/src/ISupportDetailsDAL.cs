using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for SupportDetails.
    /// </summary>
    public interface ISupportDetailsDAL : IDAL
    {
        /// <summary>
        /// Returns the SupportDetails record corresponding to the supportID.
        /// </summary>
        /// <param name="supportID">The supportID to filter by.</param>
        /// <returns>Data table of all SupportDetails records.</returns>
        DataTable GetSupportDetails(int supportID);

        /// <summary>
        /// Save the given SupportDetails. It can either be a new or existing record.
        /// </summary>
        /// <param name="supportDetails">The SupportDetails to persist.</param>
        void Save(SupportDetails supportDetails);

        /// <summary>
        /// Called after a sign is added, so the support's stored details match its current signs.
        /// </summary>
        void UpdateForNewSign(int supportID);
    }
}
