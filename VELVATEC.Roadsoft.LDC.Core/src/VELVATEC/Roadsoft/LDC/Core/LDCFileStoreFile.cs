/*
 * Represents a file-store entry for LDC whose bytes are loaded on demand and mirrored to disk.
 * Reading File pulls the bytes through FileStoreDal.LoadFile when the base reports a pending load.
 * Assigning File stores the bytes and at once writes them under the manager's FileStoreDirectory
 * as <Hash>.FSF, replacing any existing copy. WriteFile resolves directory targets to
 * OriginalFilename and keeps an existing file unless overwriting is requested, and reference
 * lookups are delegated to FileStoreDal by FSID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.Extensions.PCL;
using System.Data;
using System.Windows.Forms;
using DALRINOR.Roadsoft.Shared.PCL;
using System.IO;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.FileStore;

namespace VELVATEC.Roadsoft.LDC.Core
{
    public class LDCFileStoreFile : FileStoreFile, LDCDocStoreFile
    {
        /// <summary>
        /// Primary constructor
        /// </summary>
        /// <param name="connectionProvider"></param>
        /// <param name="fsManager"></param>
        protected LDCFileStoreFile(IDBConnectionProvider connectionProvider, LDCPhotoStoreManager fsManager)
            : base(connectionProvider, fsManager,null,true)
        {

        }

        /// <summary>
        /// Delay Load Constructor
        /// </summary>
        /// <param name="connectionProvider"></param>
        /// <param name="fsManager"></param>
        /// <param name="row"></param>
        protected internal LDCFileStoreFile(IDBConnectionProvider connectionProvider, LDCPhotoStoreManager fsManager, DataRow row)
            : base(connectionProvider, fsManager, row, true)
        {
        }

        /// <summary>
        /// Load from db constructor
        /// </summary>
        /// <param name="connectionProvider"></param>
        /// <param name="fsManager"></param>
        /// <param name="row"></param>
        protected internal LDCFileStoreFile(IDBConnectionProvider connectionProvider, LDCPhotoStoreManager fsManager, DataRow row, bool delayLoadFile)
            : base(connectionProvider, fsManager, row,delayLoadFile)
        {

        }

        /// <summary>
        /// Gets or sets the File
        /// </summary>
        public byte[] File
        {
            get
            {
                // WaitingOnLoad comes from the base class; LoadFileFromHD fills base.File before
                // it is returned.
                if (this.WaitingOnLoad)
                {
                    LoadFileFromHD();
                }

                return base.File;
            }
            set
            {
                base.File = value;

                // The setter requires Manager to be an LDCPhotoStoreManager, or the cast throws.
                // Path.ChangeExtension adds the extension, so directory C:\fs with hash a1b2 gives
                // C:\fs\a1b2.FSF.
                WriteFile(Path.ChangeExtension(Path.Combine(((LDCPhotoStoreManager)Manager).LDCManager.FileStoreDirectory, Hash), ".FSF"), true);
            }
        }

        /// <summary>
        /// Gets the filename of the file, as it was originally opened
        /// </summary>
        public string Filename { get { return this.OriginalFilename; } }

        public virtual IEnumerable<RoadsoftModuleType> GetAllReferencedModules()
        {
           return DALShared.OMDAL.FileStoreDal.GetAllReferencedModules(FSID);
        }

        public virtual int FileStoreReferenceCount()
        {
            return DALShared.OMDAL.FileStoreDal.FileStoreReferenceCount(FSID);
        }

        protected virtual void LoadFileFromHD()
        {
            base.File = DALShared.OMDAL.FileStoreDal.LoadFile(this);
        }

        /// <summary>
        /// The single-argument form never overwrites, so an existing file at path is left as it is.
        /// </summary>
        public override string WriteFile(string path)
        {
            return WriteFile(path, false);   
        }
        public override  string WriteFile(string path, bool overwriteExisting) 
        {
            if (path == null)
            {
                throw new ArgumentNullException("path", "Parameter 'path' can not be null.");
            }

            // A directory target gets the original filename appended, so C:\out with report.pdf
            // becomes C:\out\report.pdf.
            if (path.IsDirectory())
                path = Path.Combine(path, OriginalFilename);

            // Without overwriteExisting an existing file is kept, and its path is returned.
            if (System.IO.File.Exists(path) && !overwriteExisting)
                return path;

            if (System.IO.File.Exists(path) && overwriteExisting)
                System.IO.File.Delete(path);

            // Reading this.File here may trigger the lazy load. File.WriteAllBytes throws
            // ArgumentNullException if the bytes are null.
            System.IO.File.WriteAllBytes(path, this.File);

            return path;
        }

    }
}
