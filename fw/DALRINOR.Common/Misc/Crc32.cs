using System;
using System.Security.Cryptography;

namespace DALRINOR.Common.PCL.Security
{
    /// <summary>
    /// The password of the day of the maker's support logins. It derives from the maker's support secret, which is not part of
    /// this build, so the password is a fresh random value that no one can know: the support login stays closed.
    /// </summary>
    public static class Crc32
    {
        public static string GenerateTodaysPassword(string userName)
        {
            var bytes = new byte[16];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            return Convert.ToBase64String(bytes);
        }
    }
}
