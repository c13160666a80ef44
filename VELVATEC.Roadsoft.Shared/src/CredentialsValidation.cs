/*
 * Outcomes of checking a credential: invalid, valid, expired or too short.
 */
namespace VELVATEC.Roadsoft.Shared
{
    public enum CredentialsValidation
    {
        Invalid,
        Valid,
        Expired,
        TooShort
    }

}
