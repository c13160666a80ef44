using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Shared
{
    public partial class CloudServices
    {
        /// <summary>
        /// Whether the LDC can reach its cloud storage: a storage connection and the agency's cloud key are set.
        /// Unlike <see cref="SetupVerification"/> it asks nothing of the user, as it is read while files load.
        /// </summary>
        public static bool SetUpCloudKeyVerificationForLDC => !SharedUtils.AzureConnectionString.IsNullOrEmpty() && !SharedUtils.AzureContainerKey.IsNullOrEmpty();
    }
}
