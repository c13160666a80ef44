using System.IO;
using System.IO.Compression;
using System.Linq;

namespace DALRINOR.Roadsoft.Shared.FWChangeRequest
{
    /// <summary>
    /// Files of framework correction requests: their images are stored compressed (a zip of the image and, for map
    /// images, its world file) and unpacked into a staging folder to be shown.
    /// </summary>
    public static class FWChangeUtils
    {
        /// <summary>The folder request images are unpacked into.</summary>
        public static string TemporaryStagingPath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "FWChangeRequests");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Unpacks a stored image into <paramref name="folder"/> as <paramref name="imageName"/>.jpg (files beside it in
        /// the archive, such as a world file, keep their extension) and returns the image's path. Bytes that are not a
        /// zip archive are the image itself.
        /// </summary>
        public static string UnzipImage(string folder, string imageName, byte[] content)
        {
            string imagePath = Path.Combine(folder, imageName + ".jpg");
            bool isZip = content != null && content.Length > 4 && content[0] == 'P' && content[1] == 'K';
            if (!isZip)
            {
                File.WriteAllBytes(imagePath, content ?? new byte[0]);
                return imagePath;
            }
            using (var archive = new ZipArchive(new MemoryStream(content), ZipArchiveMode.Read))
            {
                var files = archive.Entries.Where(e => !string.IsNullOrEmpty(e.Name)).ToList();
                var image = files.FirstOrDefault(e => IsImage(e.Name)) ?? files.FirstOrDefault();
                foreach (var entry in files)
                {
                    string target = entry == image ? imagePath : Path.Combine(folder, imageName + Path.GetExtension(entry.Name));
                    entry.ExtractToFile(target, true);
                }
            }
            return imagePath;
        }

        private static bool IsImage(string name)
        {
            string extension = Path.GetExtension(name).ToLowerInvariant();
            return extension == ".jpg" || extension == ".jpeg" || extension == ".png" || extension == ".bmp" || extension == ".tif" || extension == ".tiff";
        }
    }
}
