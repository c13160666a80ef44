using Azure.Storage.Blobs;

namespace DALRINOR.Roadsoft.Shared.PCL.AzureStorage
{
    /// <summary>
    /// The storage helper with calls on a container client the caller already holds, as used for
    /// the documents container.
    /// </summary>
    public class AzureStorageHelper : DALRINOR.Common.AzureStorage.AzureStorageHelper
    {
        public AzureStorageHelper(string connectionString)
            : base(connectionString)
        {
        }

        public bool CheckIfBlobExists(BlobContainerClient container, string blobName)
        {
            return container.GetBlobClient(blobName).Exists().Value;
        }

        /// <summary>
        /// Saves the blob to the file path, returning once it is written.
        /// </summary>
        public void DownloadFileFromContainer(BlobContainerClient container, string blobName, string filePath)
        {
            container.GetBlobClient(blobName).DownloadTo(filePath);
        }
    }
}
