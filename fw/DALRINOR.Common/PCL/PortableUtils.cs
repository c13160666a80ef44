using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using DALRINOR.Common.Extensions.PCL;

namespace DALRINOR.Common.PCL
{
    /// <summary>
    /// What the user interface of the running application supplies to code that has none of its own; it is handed to
    /// <see cref="PortableUtils.SetCreator"/> at start.
    /// </summary>
    public interface IPortableUtilsCreator
    {
        /// <summary>Tells the user about the error.</summary>
        void DisplayException(Exception exception);
    }

    /// <summary>Helpers for code without a user interface of its own.</summary>
    public static class PortableUtils
    {
        private static IPortableUtilsCreator _Creator;

        public static void SetCreator(IPortableUtilsCreator creator)
        {
            _Creator = creator ?? throw new ArgumentNullException(nameof(creator));
        }

        /// <summary>
        /// Shows the error through the application's user interface; before one is set the error goes to the trace
        /// listeners.
        /// </summary>
        public static void DisplayException(Exception exception)
        {
            if (_Creator != null)
                _Creator.DisplayException(exception);
            else
                System.Diagnostics.Trace.TraceError(exception.ToHumanReadableString());
        }

        /// <summary>The [Description] of the enum value, or its name.</summary>
        public static string GetEnumDescription(Enum value)
        {
            return Attribute<DescriptionAttribute>(value)?.Description ?? value.ToString();
        }

        /// <summary>The [Abbreviation] of the enum value, or its description.</summary>
        public static string GetAbbreviation(Enum value)
        {
            return Attribute<AbbreviationAttribute>(value)?.Abbreviation ?? GetEnumDescription(value);
        }

        /// <summary>This application's folder under the user's local application data, ending with a separator.</summary>
        public static string LocalAppDataPath
        {
            get
            {
                var name = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Name;
                var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DALRINOR", name);
                Directory.CreateDirectory(path);
                return path + Path.DirectorySeparatorChar;
            }
        }

        /// <summary>The attribute on the enum member of this value; where several names share the value (aliases), the one that carries it.</summary>
        private static T Attribute<T>(Enum value) where T : Attribute
        {
            foreach (var field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var attribute = field.GetCustomAttribute<T>(false);
                if (attribute != null && Equals(field.GetValue(null), value))
                    return attribute;
            }
            return null;
        }
    }
}
