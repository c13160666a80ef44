using DALRINOR.Common.DB.PCL;
using System.Data;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    /// <summary>
    /// Data access layer for SignDefault.
    /// </summary>
    public interface ISignDefaultDAL : IDAL
    {
        /// <summary>
        /// Delete a sign default.
        /// </summary>
        /// <param name="level">SignDefaultHierarchy:  Global, Type or Code level.</param>
        /// <param name="signType">SignType.</param>
        /// <param name="mutcd">MUTCD.</param>
        void Delete(SignDefaultHierarchy level, SignType signType, MUTCD mutcd);

        /// <summary>
        /// Gets the sign default.
        /// </summary>
        /// <param name="signType">The sign type.</param>
        /// <param name="mutcd">The mutcd.</param>
        /// <returns>The DT with sign defaults.</returns>
        DataTable GetSignDefault(SignType signType, MUTCD mutcd);

        /// <summary>
        /// Save the given SignDefault. It can either be a new or existing record.
        /// </summary>
        /// <param name="level">SignDefaultHierarchy:  Global, Type or Code level.</param>
        /// <param name="signType">SignType.</param>
        /// <param name="mutcd">MUTCD.</param>
        /// <param name="useDefaults">If the defaults are used.</param>
        /// <param name="signDefault">SignDefault model.</param>
        void Save(SignDefaultHierarchy level, SignType signType, MUTCD mutcd, bool useDefaults, SignDefault signDefault);
    }
}
