using DALRINOR.Common.AzureStorage;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms;
using DALRINOR.Roadsoft.Shared.PCL;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Shared.FileStore;

namespace VELVATEC.Roadsoft.Shared
{

    /// <summary>
    /// A class to provide utility functions for operations relating to cloud data exchange. 
    /// Note there are two versions of this class of functions (each inheriting a base class),
    /// and use of these functions must be within the environment of the relevant project; 
    /// i.e. use DALRINOR.Roadsoft.Shared.PCL.CloudServices in code within Roadsoft.Shared.PCL* projects,
    /// and in other projects, use VELVATEC.Roadsoft.Shared.CloudServices.
    /// </summary>
    public partial class CloudServices
    {
        /// <summary>
        /// Shown whenever an action needs a container key that is not set.
        /// </summary>
        private static readonly string NO_CONTAINER_KEY_MESSAGE = "Unable to complete action." + Environment.NewLine +
                "Go to the Tools > Cloud Management menu to request and set a cloud storage key.";

        /// <summary>
        /// Shared by all calls; stays null until a connection string is available.
        /// </summary>
        private static AzureStorageHelper _CloudHelper = null;

        /// <summary>
        /// Built only when a connection string is set; otherwise each method creates the helper on
        /// first use from the connection string current at that moment.
        /// </summary>
        static CloudServices()
        {
            if (!SharedUtils.AzureConnectionString.IsNullOrEmpty())
            {
                _CloudHelper = new AzureStorageHelper(SharedUtils.AzureConnectionString);
            }
        }

        /// <summary>
        /// Verifies that the current environment is set up properly to use cloud functions.
        /// </summary>
        public static Boolean SetupVerification
        {
            get
            {
                // Reading this property shows a dialog whenever no key is set, so each read can
                // prompt the user.
                if (SharedUtils.AzureContainerKey.IsNullOrEmpty())
                {
                    

                    MessageBox.Show(Form.ActiveForm, NO_CONTAINER_KEY_MESSAGE, "Roadsoft Cloud Key Not Set", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Deletes the specified file from the current container in cloud storage
        /// </summary>
        /// <param name="name">Name of the file to delete</param>
        public static void DeleteFile(string name)
        {
            // Without a key the user is told and the method returns with nothing deleted; the
            // caller gets no signal.
            if (SharedUtils.AzureContainerKey.IsNullOrEmpty())
            {
                MessageBox.Show(NO_CONTAINER_KEY_MESSAGE);
                return;
            }

            if (_CloudHelper == null)
                _CloudHelper = new AzureStorageHelper(SharedUtils.AzureConnectionString);

            _CloudHelper.DeleteFileFromContainer(SharedUtils.AzureContainerKey, name);
        }


        /// <summary>
        /// Downloads the specified file from cloud storage
        /// </summary>
        /// <param name="fileName">Name of the file to download</param>
        /// <param name="destination">Directory where the file will be saved</param>
        /// <returns>FileInfo object containing the downloaded file.</returns>
        public static async Task<FileInfo> DownloadFile(String fileName, String destination)
        {
            // No key check and no catch here: failures reach the caller, unlike in the listing
            // methods.
            if (_CloudHelper == null)
                _CloudHelper = new AzureStorageHelper(SharedUtils.AzureConnectionString);

            await _CloudHelper.DownloadFileFromContainer(SharedUtils.AzureContainerKey, fileName, destination);

            // Expects the blob saved under its own name in destination; a missing file there
            // throws FileStoreException.
            FileInfo result = new FileInfo(Path.Combine(destination, fileName));

            if (!result.Exists) { throw new FileStoreException("File Not Found After Downloading From Cloud"); }

            return result;
        }

        /// <summary>
        /// Ask the user to enter their key and validate format and existence of the key.
        /// </summary>
        /// <returns>If the key is entered and is valid (format and existence). An empty string ("") otherwise.</returns>
        public static string EnterRoadsoftCloudKey()
        {
            // Prefills the prompt with the stored key; re-entering an already lowercase stored key
            // unchanged skips the overwrite question below.
            string containerKey = SharedUtils.AzureContainerKey;
            Boolean again = true;
            while (again)
            {
                // Rejects blank or whitespace-only input inside the dialog; the text is trimmed
                // only after OK.
                InputBoxValidatingHandler validate = delegate (InputBoxValidatingArgs args)
                {
                    if (String.IsNullOrEmpty(args.Text.Trim()))
                    {
                        args.Cancel = true;
                        args.Message = "Key cannot be zero length.";
                    }
                };
                // Cancelling the input box on any attempt returns an empty string and leaves the
                // stored key untouched.
                if (InputBoxForm.Show("Roadsoft Cloud Key", "Copy and paste or type your Roadsoft Cloud Key:", validate, ref containerKey) != DialogResult.OK)
                    return string.Empty;

                // Normalized to trimmed lowercase before checking and storing, so "AbC " and "abc"
                // are the same key.
                containerKey = containerKey.Trim().ToLower();
                AzureStorageHelper helper = new AzureStorageHelper(SharedUtils.AzureConnectionString);
                // An empty result means the format is acceptable; otherwise it holds the reason
                // shown to the user.
                string format = AzureStorageHelper.ValidateContainerKeyFormat(containerKey);
                // Format is checked first, so the existence check against storage runs only for
                // well-formed keys.
                if (!format.IsNullOrEmpty())
                {
                    if (MessageBox.Show("Invalid Cloud Key Entered: " + Environment.NewLine + Environment.NewLine
                            + format + Environment.NewLine + Environment.NewLine
                            + "Enter a different key?", "Invalid Cloud Key", MessageBoxButtons.YesNo, MessageBoxIcon.Error) != DialogResult.Yes)
                    {
                        return string.Empty;
                    }
                }
                else if (!helper.ContainerKeyIsValid(containerKey))
                {
                    if (MessageBox.Show("The key you entered does not appear to be valid. Enter a different key?", "Invalid Roadsoft Cloud Key", MessageBoxButtons.YesNo, MessageBoxIcon.Error) != DialogResult.Yes)
                    {
                        return string.Empty;
                    }
                }
                else //Valid
                {
                    again = false;
                }
            }
            
            // Confirmation is asked only when a different, non-empty key is already stored;
            // answering No keeps the old key and returns empty.
            if (!containerKey.Equals(SharedUtils.AzureContainerKey) && !String.IsNullOrEmpty(SharedUtils.AzureContainerKey) && MessageBox.Show("Overwrite existing Roadsoft Cloud Key with a new key?", "Ovewrite Roadsoft Cloud Key", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return string.Empty;
            }

            // Persisted only after the key passed both checks and any overwrite was confirmed.
            SharedUtils.AzureContainerKey = containerKey;
            return containerKey;
        }


        /// <summary>
        /// Lists the available exports of LDC files to import into Roadsoft from the cloud
        /// </summary>
        /// <returns>List of available import names including extension.</returns>
        public static async Task<List<string>> ListAvailableExportsFromMobiletoRoadsoft()
        {
            // Errors are shown to the user and an empty list is returned, so a failure looks the
            // same as having no files.
            try
            {
                if (SharedUtils.AzureContainerKey.IsNullOrEmpty())
                {
                    MessageBox.Show(NO_CONTAINER_KEY_MESSAGE);
                    return new List<string>();
                }
                if (_CloudHelper == null)
                    _CloudHelper = new AzureStorageHelper(SharedUtils.AzureConnectionString);

                return await _CloudHelper.GetBlobList(SharedUtils.AzureContainerKey, "ldc2rs");
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }

            return new List<string>();
        }

        /// <summary>
        /// Lists the available exports (either published maps or LDC files) available for download from the cloud
        /// </summary>
        /// <param name="fileExtension">File extension the desired export should end with (e.g. ".ldc" or ".ldcz")</param>
        /// <returns></returns>
        public static async Task<Dictionary<string, DBStatisticsModel>> ListAvailableExportsFromExtension(string fileExtension)
        {
            // Keyed by blob name; blobs without a non-empty DatabaseStatistics entry are left out.
            var exportList = new Dictionary<string, DBStatisticsModel>();
            try
            {
                if (SharedUtils.AzureContainerKey.IsNullOrEmpty())
                {
                    MessageBox.Show(NO_CONTAINER_KEY_MESSAGE);
                    return exportList;
                }
                if (_CloudHelper == null)
                    _CloudHelper = new AzureStorageHelper(SharedUtils.AzureConnectionString);

                var blobFileList = await _CloudHelper.GetBlobList(SharedUtils.AzureContainerKey, fileExtension);
                foreach (var fileName in blobFileList)
                {
                    // One metadata request per blob, made in sequence.
                    var blobProperties = await _CloudHelper.GetMetadata(fileName);

                    if (blobProperties != null && blobProperties.ContainsKey("DatabaseStatistics"))
                    {
                        var serializedDBStats = blobProperties["DatabaseStatistics"];
                        if (serializedDBStats.IsNullOrEmpty()) continue;
                        var serializer = new DataContractSerializer(typeof(DBStatisticsModel));

                        using (Stream stream = new MemoryStream())
                        {
                            // The metadata text is UTF-8 encoded into a stream and rewound so
                            // DataContractSerializer reads it from the start.
                            byte[] data = System.Text.Encoding.UTF8.GetBytes(serializedDBStats);
                            stream.Write(data, 0, data.Length);
                            stream.Position = 0;
                            var tempStatisticsModel = (DBStatisticsModel)serializer.ReadObject(stream);

                            // A deserialization error or a duplicate name jumps to the catch,
                            // which ends the listing and returns only the entries added so far.
                            exportList.Add(fileName, tempStatisticsModel);
                        }
                    } 
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }

            return exportList;
        }
        /// <summary>
        /// Lists the available LDC exports to import into Roadsoft from the cloud
        /// </summary>
        public static async Task<Dictionary<string, DBStatisticsModel>> ListAvailableExportsFromLDCToRoadsoft()
        {
            return await ListAvailableExportsFromExtension(".ldc2rs");
        }

        /// <summary>
        /// Lists the available LDC exports of Roadsoft data to import into Mobile from the cloud
        /// </summary>
        public static async Task<Dictionary<string, DBStatisticsModel>> ListAvailableExportsFromRoadsoftToLDC()
        {
            var listExportsTask = ListAvailableExportsFromExtension(".ldcz");
            // After the await the task has completed, so Result returns without blocking.
            await listExportsTask;
            return listExportsTask.Result;
        }

        /// <summary>
        /// Request the user's key for accessing Roadsoft cloud services.
        /// </summary>
        /// <param name="parent"></param>
        public static void RequestRoadsoftCloudKey(Form parent)
        {
            try
            {
                // Asks for confirmation only when a key is already stored; No returns without
                // opening the request page.
                if (!SharedUtils.AzureContainerKey.IsNullOrEmpty() &&
                    MessageBox.Show("A Roadsoft Cloud Key has already been entered in this database." + Environment.NewLine
                    + "Continue anyway?", "Roadsoft Cloud Key Already Exists", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                // Opens the key request page with the system's default handler for the address.
                System.Diagnostics.Process.Start(@"http://cloudkeys.example/keyrequest.html");
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, parent);
            }
        }

        /// <summary>
        /// Prompt the user for a Roadsoft container key and set it into the database
        /// </summary>
        /// <param name="parent"></param>
        public static void SetRoadsoftCloudKey(Form parent)
        {
            try
            {
                // An empty return means the user cancelled or declined, so the success message
                // appears only when a key was stored.
                if (!string.IsNullOrEmpty(EnterRoadsoftCloudKey()))
                {
                    MessageBox.Show("Cloud key was successfully entered and validated.", "Set Cloud Key", MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, parent);
            }
        }

        /// <summary>
        /// Pops up a form showing the user's current cloud storage key, if it has already been entered and set.
        /// </summary>
        /// <param name="parent"></param>
        public static void ViewRoadsoftCloudKey(Form parent)
        {
            try
            {
                // The form is disposed once its modal dialog closes.
                using (ViewCloudKeyForm Frm = new ViewCloudKeyForm())
                    Frm.ShowDialog(parent);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, parent);
            }
        }

        /// <summary>
        /// Pops up a form with the user's cloud key, requested date, and validated date, lists the cloud publish and LDC import/export 
        /// files that exist on cloud storage.
        /// Allows for deletion of these files if requested by the user.
        /// </summary>
        /// <param name="parent"></param>
        public static void CloudFileStorageCleanup(Form parent)
        {
            try
            {
                // SetupVerification has already shown its own message when it returns false.
                if (!CloudServices.SetupVerification) return; // Returns if the user has not chosen to set the cloud storage key

                using (CloudFileManagementForm Frm = new CloudFileManagementForm())
                    Frm.ShowDialog(parent);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, parent);
            }
        }

        /// <summary>
        /// Upload LDC file exported from Roadsoft to the cloud
        /// </summary>
        /// <param name="fileToUpload">File to be uploaded to the cloud</param>
        /// <param name="blobProperties">Properties of the blob (file) in question</param>
        /// <returns></returns>
        public static async Task<bool> UploadExportToLDCFromRoadsoftToCloud(string fileToUpload, Dictionary<string, string> blobProperties)
        {
            try
            {
                if (SharedUtils.AzureContainerKey.IsNullOrEmpty())
                {
                    MessageBox.Show(NO_CONTAINER_KEY_MESSAGE);
                    return false;
                }
                if (_CloudHelper == null)
                    _CloudHelper = new AzureStorageHelper(SharedUtils.AzureConnectionString);


                // True is returned only after the upload completes; any exception is shown and
                // false returned.
                await _CloudHelper.UploadFileToContainer(SharedUtils.AzureContainerKey, fileToUpload, blobProperties);

                return true;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
            return false;
        }


    }
}
