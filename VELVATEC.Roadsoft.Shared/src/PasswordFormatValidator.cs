namespace VELVATEC.Roadsoft.Shared
{
    using System.Text.RegularExpressions;

    // Listing of global setting keys
    // JALLETECPasswordRules - Password rule engine is enabled if this value is "1"
    public static class PasswordFormatValidator
    {
        /// <summary>
        /// A null password throws. Exactly minLength characters passes.
        /// </summary>
        public static bool IsPasswordLongEnough(string password, int minLength = 8)
        {
            return (password.Length < minLength) ? false : true;
        }

        public static bool IsPasswordMadeOfValidCharacters(string password)
        {
            // Only printable ASCII from space through tilde is allowed, so tabs, newlines and
            // non-ASCII fail. An empty string passes.
            var regex = new Regex( "[^\\u0020-\\u007E]" );

            // true if any match is found (bad format)
            return regex.IsMatch( password ) ? false : true;
        }
    }
}
