using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;

namespace DALRINOR.Common.AzureStorage
{
    /// <summary>
    /// Files kept as blobs in an Azure storage account, one container per user key. The
    /// container last named by a call is the one GetMetadata reads from.
    /// </summary>
    public class AzureStorageHelper
    {
        private readonly string _ConnectionString;
        private BlobServiceClient _ServiceClient;
        private BlobContainerClient _CurrentContainer;

        /// <summary>
        /// The connection string is read on the first call, so a bad one fails that call.
        /// </summary>
        public AzureStorageHelper(string connectionString)
        {
            _ConnectionString = connectionString;
        }

        /// <summary>
        /// Checks a key against the container naming rules: 3 to 63 lowercase letters, digits
        /// and single hyphens, starting and ending with a letter or digit. Returns an empty
        /// string for a valid key, otherwise the reasons it is not.
        /// </summary>
        public static string ValidateContainerKeyFormat(string containerKey)
        {
            var problems = new StringBuilder();
            if (string.IsNullOrEmpty(containerKey))
            {
                return "The key is empty.";
            }
            if (containerKey.Length < 3 || containerKey.Length > 63)
            {
                problems.AppendLine("The key must be 3 to 63 characters long.");
            }
            if (containerKey.Any(c => !(c >= 'a' && c <= 'z') && !(c >= '0' && c <= '9') && c != '-'))
            {
                problems.AppendLine("The key may only hold lowercase letters, digits and hyphens.");
            }
            if (containerKey.StartsWith("-", StringComparison.Ordinal) || containerKey.EndsWith("-", StringComparison.Ordinal))
            {
                problems.AppendLine("The key must start and end with a letter or digit.");
            }
            if (containerKey.Contains("--"))
            {
                problems.AppendLine("The key may not hold two hyphens in a row.");
            }
            return problems.ToString().TrimEnd();
        }

        /// <summary>
        /// True when a container exists for the key.
        /// </summary>
        public bool ContainerKeyIsValid(string containerKey)
        {
            return string.IsNullOrEmpty(ValidateContainerKeyFormat(containerKey)) && GetContainer(containerKey).Exists().Value;
        }

        /// <summary>
        /// Names of the blobs in the key's container that end with the extension (any case).
        /// </summary>
        public async Task<List<string>> GetBlobList(string containerKey, string fileExtension)
        {
            var names = new List<string>();
            await foreach (BlobItem blob in GetContainer(containerKey).GetBlobsAsync().ConfigureAwait(false))
            {
                if (string.IsNullOrEmpty(fileExtension) || blob.Name.EndsWith(fileExtension, StringComparison.OrdinalIgnoreCase))
                {
                    names.Add(blob.Name);
                }
            }
            return names;
        }

        /// <summary>
        /// The metadata of a blob in the container last used, or null when the blob is missing.
        /// </summary>
        public async Task<IDictionary<string, string>> GetMetadata(string blobName)
        {
            if (_CurrentContainer == null)
            {
                throw new InvalidOperationException("No container has been used yet.");
            }
            BlobClient blob = _CurrentContainer.GetBlobClient(blobName);
            if (!(await blob.ExistsAsync().ConfigureAwait(false)).Value)
            {
                return null;
            }
            BlobProperties properties = (await blob.GetPropertiesAsync().ConfigureAwait(false)).Value;
            return new Dictionary<string, string>(properties.Metadata, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Uploads the file as a blob named after it, replacing a blob of that name.
        /// </summary>
        public async Task UploadFileToContainer(string containerKey, string fileName, Dictionary<string, string> metadata)
        {
            BlobClient blob = GetContainer(containerKey).GetBlobClient(Path.GetFileName(fileName));
            var options = new BlobUploadOptions { Metadata = metadata };
            using (FileStream stream = File.OpenRead(fileName))
            {
                await blob.UploadAsync(stream, options).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Saves the blob into the folder under its own name.
        /// </summary>
        public async Task DownloadFileFromContainer(string containerKey, string blobName, string destinationFolder)
        {
            Directory.CreateDirectory(destinationFolder);
            await GetContainer(containerKey).GetBlobClient(blobName).DownloadToAsync(Path.Combine(destinationFolder, blobName)).ConfigureAwait(false);
        }

        public void DeleteFileFromContainer(string containerKey, string blobName)
        {
            GetContainer(containerKey).GetBlobClient(blobName).DeleteIfExists();
        }

        private BlobContainerClient GetContainer(string containerKey)
        {
            if (_ServiceClient == null)
            {
                _ServiceClient = new BlobServiceClient(_ConnectionString);
            }
            _CurrentContainer = _ServiceClient.GetBlobContainerClient(containerKey);
            return _CurrentContainer;
        }
    }
}
