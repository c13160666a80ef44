/*
 * Builds the shared clients for the documents blob container once: a storage helper plus a blob
 * service and container client, all from the one connection string, with the container named after
 * the program's key plus "-docs".
 */
using Azure.Storage.Blobs;
using DALRINOR.Roadsoft.Shared.PCL.AzureStorage;
using System.Windows.Forms;

namespace VELVATEC.Roadsoft.Shared
{
    public static class AzureStorageDocsHelper
    {
        /// <summary>The program's storage connection (the setting OnlineBackupConnectionString), as for the other cloud files.</summary>
        public static string AZURE_STORAGE_CONNECTION_STRING => SharedUtils.AzureConnectionString;
        public static AzureStorageHelper CloudHelper { get; private set; }

        public static string DocCloudKey { get; private set; }

        public static Azure.Storage.Blobs.BlobServiceClient DocBlobServiceClient { get; private set; }

        public static Azure.Storage.Blobs.BlobContainerClient DocBlobContainerClient { get; private set; }

        /// <summary>
        /// Runs once, before the first use of any member; if it throws, later uses of the class
        /// fail with TypeInitializationException.
        /// </summary>
        static AzureStorageDocsHelper() //static constructor
        {
            CloudHelper = new AzureStorageHelper(AZURE_STORAGE_CONNECTION_STRING);
            // For example, key "roads" gives container "roads-docs".
            DocCloudKey = SharedUtils.AzureContainerKey + "-docs";

            DocBlobServiceClient = new BlobServiceClient(AZURE_STORAGE_CONNECTION_STRING);
            // Only builds a client; it does not create the container.
            DocBlobContainerClient = DocBlobServiceClient.GetBlobContainerClient(DocCloudKey);
        }
    }
}
