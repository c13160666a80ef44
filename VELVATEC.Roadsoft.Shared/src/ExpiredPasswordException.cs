/*
 * Exception for a password that is correct but must be changed.
 */
namespace VELVATEC.Roadsoft.Shared
{
    public class ExpiredPasswordException : RSSharedException
    {
        public ExpiredPasswordException() :
            base("Password is valid, but needs changed")
        {}
    }
}
