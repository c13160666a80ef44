using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace DALRINOR.Common.PCL.RelativeFilePath
{
    /// <summary>Whether a path handed to <see cref="RelativeFilePath.Repath"/> is absolute or relative to the base path.</summary>
    public enum PathType
    {
        Absolute,
        Relative
    }

    /// <summary>
    /// A file path kept relative to a base folder, so that a project stays usable when its folder moves.
    /// </summary>
    [Serializable]
    public class RelativeFilePath : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public string BasePath { get; private set; } = string.Empty;

        /// <summary>The path relative to <see cref="BasePath"/> (absolute when the two share no root).</summary>
        public string RelativePath { get; private set; } = string.Empty;

        public string AbsolutePath =>
            string.IsNullOrEmpty(RelativePath) ? string.Empty
            : Path.IsPathRooted(RelativePath) ? RelativePath
            : Path.GetFullPath(Path.Combine(BasePath, RelativePath));

        /// <summary>Sets the base folder and the file path (absolute, or relative to <paramref name="basePath"/>).</summary>
        public void Repath(string basePath, string path, PathType pathType)
        {
            BasePath = basePath ?? string.Empty;
            if (string.IsNullOrEmpty(path))
                RelativePath = string.Empty;
            else if (pathType == PathType.Relative || string.IsNullOrEmpty(BasePath))
                RelativePath = path;
            else
                RelativePath = MakeRelative(BasePath, path);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AbsolutePath)));
        }

        /// <summary>Whether the path is a well-formed full path of a file name.</summary>
        public bool IsValid()
        {
            try
            {
                var path = AbsolutePath;
                return path.Length > 0 && Path.IsPathRooted(path) && !string.IsNullOrEmpty(Path.GetFileName(path));
            }
            catch (Exception e) when (e is ArgumentException || e is NotSupportedException || e is PathTooLongException)
            {
                return false;
            }
        }

        private static string MakeRelative(string basePath, string path)
        {
            var baseFull = Path.GetFullPath(basePath);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                baseFull += Path.DirectorySeparatorChar;
            var baseUri = new Uri(baseFull);
            var fileUri = new Uri(Path.GetFullPath(path));
            if (baseUri.Scheme != fileUri.Scheme || !string.Equals(Path.GetPathRoot(baseFull), Path.GetPathRoot(fileUri.LocalPath), StringComparison.OrdinalIgnoreCase))
                return Path.GetFullPath(path);
            var relative = Uri.UnescapeDataString(baseUri.MakeRelativeUri(fileUri).ToString());
            return relative.Replace('/', Path.DirectorySeparatorChar);
        }
    }

    public static class FilePathExtensions
    {
        /// <summary>The existing files among the paths, each once (compared by full path, ignoring case).</summary>
        public static string[] DetermineUniqueFiles(this IEnumerable<string> paths)
        {
            return paths.Where(p => !string.IsNullOrWhiteSpace(p) && File.Exists(p))
                .Select(Path.GetFullPath)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();
        }
    }
}
