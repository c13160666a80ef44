#region USINGS

using System.Data;

using DALRINOR.Common.DB.PCL;

#endregion

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for SignRetro.
    /// </summary>
    public interface ISignRetroDAL : IDAL
    {
        /// <summary>
        /// Returns SignRetro records for the supportID,signID.
        /// </summary>
        /// <param name="supportID">The supportID to filter by.</param>
        /// <param name="signID">The signID to filter by.</param>
        /// <returns>Data table of SignRetro records.</returns>
        DataTable GetSignRetro(int supportID, int signID);

        /// <summary>
        /// Save the given SignRetro. It can either be a new or existing record.
        /// </summary>
        /// <param name="signRetro">The SignRetro to persist.</param>
        void Save(SignRetro signRetro);
    }
}
