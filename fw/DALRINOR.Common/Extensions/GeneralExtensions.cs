using System;

namespace DALRINOR.Common.Extensions
{
    public static class GeneralExtensions
    {
        /// <summary>The text <paramref name="selector"/> gives for the value, or <paramref name="defaultText"/> when the value is null.</summary>
        public static string DisplayIfNotNull<T>(this T value, Func<T, string> selector, string defaultText) where T : class
        {
            return value == null ? defaultText : selector(value);
        }
    }
}
