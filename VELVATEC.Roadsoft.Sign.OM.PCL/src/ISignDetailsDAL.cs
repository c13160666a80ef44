using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for SignDetails.
    /// </summary>
    public interface ISignDetailsDAL : IDAL
    {
        /// <summary>
        /// Save the given SignDetails. It can either be a new or existing record.
        /// </summary>
        /// <param name="signDetails">The SignDetails to persist.</param>
        void Save(SignDetails signDetails);
    }
}
