/*
 * Manages photos kept in a database-backed file store. It checks and reads JPEG files from disk,
 * takes a date, a GPS location and a thumbnail from their EXIF data, and sends these with the
 * image bytes to the PS_AddPhoto procedure. Lookups, demotion and updates go through PS_GetPhoto,
 * PS_DemotePhoto and PS_UpdatePhoto. Each of these takes a flat array of alternating parameter
 * names and values, and each returned row becomes a PhotoStoreFile. Adds, deletes and photo saves
 * end in OnFileOperations, which raises this class's photo events and then forwards a translated
 * notification to the FileStoreManager base.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using DALRINOR.Common.PCL;
using DALRINOR.Common.PCL.UtilityTypes;
using Security = DALRINOR.Common.PCL.Security;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using static VELVATEC.Common.DB.DALUtils;
using VELVATEC.Tatuk;
using Convert = VELVATEC.Tatuk.Convert;

using ExifLibrary;
using System.IO;
using System.Linq;
using TatukGIS.NDK;

namespace VELVATEC.Roadsoft.Shared.FileStore {
    /// <summary>
    /// Static members read EXIF metadata and thumbnails and need no database. Instance members use
    /// the connection provider and user info given to the constructor, and the user name is stored
    /// with each added photo.
    /// </summary>
    public class PhotoStoreManager : FileStoreManager {
        /// <summary>
        /// Extensions accepted by AddPhoto, which compares them without regard to case, so ".JPG"
        /// passes; only JPEG variants are listed.
        /// </summary>
        public static readonly ReadOnlyCollection<string> ImageExtensions = new ReadOnlyCollection<string>(new List<string>(new string[] { ".jpg", ".jpe", ".jpeg", ".jfi", ".jfif" }));

        /// <summary>
        /// Filter text for a Windows file dialog: display text and pattern lists separated by '|',
        /// offering the same extensions as ImageExtensions plus an all-files choice.
        /// </summary>
        public static readonly string ImageExtensionsCommonDialogFilter = "Photo Store Images (*.jpg;*.jpeg;*.jpe;*.jfi;*.jfif)|*.jpg;*.jpeg;*.jpe;*.jfi;*.jfif|All Files(*.*)|*.*";


        /// <summary>
        /// Create a resized thumbnail representation of an image.
        /// </summary>
        /// <param name="fileName">The image file to create a thumbnail for.</param>
        /// <param name="width">The width of the thumbnail.</param>
        /// <param name="thumbnailFormat">The image format of the thumbnail to create(should be Jpeg or Png).</param>
        /// <returns></returns>
        public static Image CreateThumbnail(string fileName, int width, ImageFormat thumbnailFormat) {
            // GetThumbnail disposes the Image it gets from here inside a using block.
            return SharedUtils.CreateThumbnail(fileName, width, thumbnailFormat);
        }

        /// <summary>
        /// Determines the area that includes all of the PhotoStore Files' Location.
        /// </summary>
        /// <param name="psFiles"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if psFiles is null.</exception>
        public static Extent GetBoundingExtent(IEnumerable<PhotoStoreFile> psFiles) {
            if (psFiles == null) throw new ArgumentNullException("psFiles", "Parameter 'psFiles' can not be null.");

            Extent result = Extent.Empty;

            // An empty sequence also satisfies All, so it yields Extent.Empty, just like a set
            // whose locations are all Coordinate2D.Empty.
            if(psFiles.All(psf => psf.Location == Coordinate2D.Empty)) {
                result = Extent.Empty;                
            } else {
                // Files without a location are skipped so an empty coordinate never enters the
                // extent; each remaining location is merged in by Extent's + operator.
                foreach(var file in psFiles.Where(psf => psf.Location != Coordinate2D.Empty)) {
                    result += file.Location;
                }
            }

            return result;
        }


        public static DateTime GetImageDate(string filename) {
            // Parses the EXIF data once and hands it to the overload below; callers that already
            // hold an ImageFile can use that overload and avoid reading the file again.
            var imgFile = ImageFile.FromFile(filename);

            return GetImageDate(filename, imgFile);
        }

        public static DateTime GetImageDate(string filename, ImageFile imgFile) {
            //Get the file's create/modify time if we need it
            FileInfo info = new FileInfo(filename);
            // The file's last write time is the starting value and remains the result unless a GPS
            // or EXIF date replaces it.
            DateTime result = info.LastWriteTime;

            ExifProperty prop = null;
            // The GPS date is used only when a GPS time stamp is also present; with a date but no
            // time, the last write time is kept.
            if(imgFile.Properties.TryGetValue(ExifTag.GPSDateStamp, out prop)) {
                //preferably use the date 
                DateTime gpsDate = (DateTime)prop.Value;
                if(imgFile.Properties.TryGetValue(ExifTag.GPSTimeStamp, out prop)) {
                    var timeStamp = (GPSTimeStamp)prop;

                    // Each rational is reduced to a whole number, dropping fractions: an hour of
                    // 14/1, a minute of 30/1 and a second of 1234/100 give 14:30:12.
                    TimeSpan ts = new TimeSpan((int)(timeStamp.Hour.Numerator / timeStamp.Hour.Denominator),
                                               (int)(timeStamp.Minute.Numerator / timeStamp.Minute.Denominator),
                                               (int)(timeStamp.Second.Numerator / timeStamp.Second.Denominator));

                    // Only the calendar part of the GPS date is kept before the time of day is
                    // added; EXIF defines GPS stamps as UTC and no time-zone conversion is made
                    // here.
                    result = gpsDate.Date + ts;
                    
                }
            }

            // A year before 1901 or after next year (by the local clock) is treated as
            // implausible, and the camera dates are tried in the order original, digitized, then
            // plain DateTime. A plausible GPS or file date wins over all of them. If none of the
            // tags exists, the implausible value is returned unchanged.
            if(result.Year < 1901 || result.Year > DateTime.Now.Year + 1) {
                if(imgFile.Properties.TryGetValue(ExifTag.DateTimeOriginal, out prop)) {
                    result = (DateTime)prop.Value;
                } else if(imgFile.Properties.TryGetValue(ExifTag.DateTimeDigitized, out prop)) {
                    result = (DateTime)prop.Value;
                } else if(imgFile.Properties.TryGetValue(ExifTag.DateTime, out prop)) {
                    result = (DateTime)prop.Value;
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the file's EXIF data and fills both outputs in decimal degrees.
        /// </summary>
        public static void GetImageLocation(string filename, out double latitude, out double longitude) {
            GetImageLocation(ImageFile.FromFile(filename), out latitude, out longitude);
        }

        public static Coordinate2D GetImageLocation(string filename) {
            double lat, lon;
            GetImageLocation(filename, out lat, out lon);
            // Coordinate2D takes longitude as X and latitude as Y, so the out values are passed in
            // that order.
            return new Coordinate2D(lon, lat);
        }

        
        public static void GetImageLocation(ImageFile imgFile, out double latitude, out double longitude) {
            // Both outputs start as the components of Coordinate2D.Empty. A missing GPS tag, or a
            // tag without its reference tag, leaves that axis empty while the other axis may still
            // be set.
            longitude = Coordinate2D.Empty.X;
            latitude = Coordinate2D.Empty.Y;

            ExifProperty prop = null;
            if(imgFile.Properties.TryGetValue(ExifTag.GPSLatitude, out prop)) {
                var latDD = (GPSLatitudeLongitude)prop;                

                if(imgFile.Properties.TryGetValue(ExifTag.GPSLatitudeRef, out prop)) {
                    GPSLatitudeRef LatRef = (GPSLatitudeRef)prop.Value;

                    // Builds text of the form "<letter> 42°43'12.5" from the first character of
                    // the reference enum's name and the three rationals; degrees and minutes
                    // become whole numbers while seconds keep their fraction.
                    string dms = string.Format("{0} {1}°{2}'{3}",
                                               LatRef.ToString()[0],
                                               (int)latDD.Degrees.Numerator / latDD.Degrees.Denominator,
                                               (int)latDD.Minutes.Numerator / latDD.Minutes.Denominator,
                                               (double)latDD.Seconds.Numerator / latDD.Seconds.Denominator);
                    double lat = TGIS_Utils.GisStrToLatitude(dms);
                    // The TatukGIS parser's result is converted from radians to degrees before
                    // being returned.
                    latitude = Convert.Radians.ToDegrees(lat);
                }

            }

            if(imgFile.Properties.TryGetValue(ExifTag.GPSLongitude, out prop)) {
                var lonDD = (GPSLatitudeLongitude)prop;
               
                if(imgFile.Properties.TryGetValue(ExifTag.GPSLongitudeRef, out prop)) {
                    GPSLongitudeRef LonRef = (GPSLongitudeRef)prop.Value;
                    // Same text form as for latitude, read by the longitude parser.
                    string dms = string.Format("{0} {1}°{2}'{3}",
                                   LonRef.ToString()[0],
                                   (int)lonDD.Degrees.Numerator / lonDD.Degrees.Denominator,
                                   (int)lonDD.Minutes.Numerator / lonDD.Minutes.Denominator,
                                   (double)lonDD.Seconds.Numerator / lonDD.Seconds.Denominator);
                    double lon = TGIS_Utils.GisStrToLongitude(dms);
                    longitude = Convert.Radians.ToDegrees(lon);
                }
            }
        }

        public static byte[] GetThumbnail(string fileName) {
            // 320 pixels is the default width, and it matters only when a thumbnail has to be
            // generated.
            return GetThumbnail(fileName, 320);
        }

        public static byte[] GetThumbnail(string fileName, int width) {
            return GetThumbnail(ImageFile.FromFile(fileName), fileName, width);
        }

        public static byte[] GetThumbnail(ImageFile imgFile, string fileName) {
            return GetThumbnail(imgFile, fileName, 320);
        }

        public static byte[] GetThumbnail(ImageFile imgFile, string fileName, int width) {
            byte[] thumbnailBytes = null;

            using(var thumbStream = new MemoryStream()) {
                //If the image doesn't have a thumbnail, generate one.
                if(imgFile.Thumbnail == null) {                    
                    using(var thumb = CreateThumbnail(fileName, width, ImageFormat.Png)) {
                        thumb.Save(thumbStream, ImageFormat.Jpeg);
                    }
                } else {
                    imgFile.Thumbnail.Save(thumbStream);
                }


                thumbStream.Flush();
                thumbStream.Seek(0, System.IO.SeekOrigin.Begin);

                // The byte array outlives the stream, which is disposed when the using block ends.
                thumbnailBytes = thumbStream.ToArray();

            }

            return thumbnailBytes;
        }

        #region Events
        public event PhotoStoreFileEventHandler PhotoAdded;
        public event PhotoStoreFileEventHandler PhotoDeleted;
        public event PhotoStoreFileEventHandler PhotoModified;

        protected void OnFileOperations(PhotoStoreActionType action, IPhotoStoreFile psFile) {
            // The delegate is copied to a local first so that a subscriber removed between the
            // null check and the call cannot cause a null invocation.
            PhotoStoreFileEventHandler handler = null;
            // Add raises PhotoAdded, Delete raises PhotoDeleted, and each of the three update
            // kinds raises PhotoModified; any other action raises none of them.
            switch(action) {
                case PhotoStoreActionType.Add:
                    handler = this.PhotoAdded;
                    break;
                case PhotoStoreActionType.Delete:
                    handler = this.PhotoDeleted;
                    break;

                case PhotoStoreActionType.UpdateAlbum:
                case PhotoStoreActionType.UpdateDateTaken:
                case PhotoStoreActionType.UpdateLocation:
                    handler = this.PhotoModified;
                    break;
            }

            if(handler != null) {
                PhotoStoreFileEventArgs args = new PhotoStoreFileEventArgs(action, psFile);
                handler(this, args);
            }

            // The base notification is sent for every action, including those with no photo event,
            // after the photo handlers have run.
            base.OnFileOperations(PhotoStoreFileEventArgs.Translate(action), psFile);
        }        
        #endregion


        public PhotoStoreManager(IDBConnectionProvider connectionProvider, RSUserInfo userInfo)
            : base(connectionProvider, userInfo) {}

        /// <summary>
        /// Factory for subclasses; delayLoadFile is passed straight to the PhotoStoreFile
        /// constructor.
        /// </summary>
        protected static IPhotoStoreFile MakePhoto(IDBConnectionProvider connectionProvider, PhotoStoreManager psManager, DataRow row, bool delayLoadFile) {
            return new PhotoStoreFile(connectionProvider, psManager, row, delayLoadFile);
        }

        public virtual IPhotoStoreFile AddPhoto(RoadsoftModuleType module, string fileName ) {
            // A featureID of 0 means no feature; the private overload sends it to the database as
            // null.
            return AddPhoto(module, 0, fileName);
        }

        public virtual IPhotoStoreFile AddPhoto(RoadsoftModuleType module, int featureID, string fileName) {
            // Album 0 and an empty comment are the defaults, and the album value is sent as given.
            return AddPhoto(module, featureID, 0, fileName, "");
        }

        public virtual IPhotoStoreFile AddPhoto(RoadsoftModuleType module, int featureID, int albumID, string fileName, string comment) {
            // The checks run in order: non-empty name, file present, then a supported extension.
            // The extension check looks only at the name, not at the content.
            if(StringExtensions.IsNullOrEmpty(fileName)) throw new ArgumentNullException("fileName", "Parameter 'fileName' can not be null.");
            if(!File.Exists(fileName)) throw new FileNotFoundException(fileName);

            String extension = Path.GetExtension(fileName);
            if(!ImageExtensions.Contains(extension, new CaselessStringComparer())) throw new ArgumentException("'" + fileName + "' doesn't appear to be a supported image type.");

            // Size limit in bytes for the stored photo; larger files are shrunk with
            // ResizeImageFilesize and re-encoded in their original format.
            long MaxExifSize = 250000;
            byte[] imageBytes = File.ReadAllBytes(fileName);

            //Don't embed really large images.  This is meant to be for small, supporting photos
            if(imageBytes.Length > MaxExifSize) {
                // Only the stored bytes are shrunk; the thumbnail, date and location below are
                // still read from the original file on disk.
                var img = Image.FromFile(fileName);
                ImageFormat imgFormat = img.RawFormat;
                // img is reassigned to the resized image, so the Dispose call below releases that
                // one.
                img = SharedUtils.ResizeImageFilesize(img, MaxExifSize);
                using(MemoryStream ms = new MemoryStream()) {
                    img.Save(ms, imgFormat);
                    imageBytes = ms.ToArray();
                }
                img.Dispose();
            }

            // Only the name part of the path is stored, not the directory.
            var originalFilename = Path.GetFileName(fileName);
            var imgFile = ImageFile.FromFile(fileName);
            var thumbBytes = GetThumbnail(imgFile, fileName);
            var dateTaken = GetImageDate(fileName, imgFile);
            double latitude, longitude;
            GetImageLocation(imgFile, out latitude, out longitude);

            // The hash sent with the photo is computed from imageBytes, so it covers the resized
            // bytes whenever resizing took place.
            return AddPhoto(module, featureID, dateTaken, albumID, latitude, longitude, originalFilename, thumbBytes, imageBytes, comment);
        }

        private PhotoStoreFile AddPhoto(RoadsoftModuleType module, int featureID, DateTime dateTaken, int albumID, double latitude, double longitude, string originalFilename, byte[] thumbnailBytes, byte[] fileBytes, string comment) {
            var psAddPhotoArgs = new object[] { 
                "@ModuleID", module.ID,
                "@FeatureID", featureID,
                "@DateTaken", dateTaken,
                "@AlbumID", albumID,
                "@Latitude", latitude,
                "@Longitude", longitude,
                "@RSUser", this.UserInfo.UserName,
                "@WinUser", Environment.UserDomainName + "\\" + Environment.UserName,
                "@OriginalFilename", originalFilename,
                "@Hash", Security.Security.CreateHashString(fileBytes),
                "@Photo", fileBytes,
                "@Thumbnail", thumbnailBytes,
                "@Comment", comment
            };
            // A featureID of 0 replaces that value with null, so the database receives no feature
            // rather than feature 0.
            if(featureID == 0) psAddPhotoArgs[3] = null;

            PhotoStoreFile result = null;
            // The procedure returns two tables; the first row of the second table is the inserted
            // photo and becomes the result.
            using(var ds = Procs.GetDataSet(ConnectionProvider, true, "PS_AddPhoto", 2, psAddPhotoArgs)) {
                DataTable dtAddedPhoto = ds.Tables[1]; //First table is a status code.

                result = new PhotoStoreFile(ConnectionProvider, this, dtAddedPhoto.Rows[0]);
            }


            // The Add event is raised only after the row has been read into the result and the
            // data set disposed.
            OnFileOperations(PhotoStoreActionType.Add, result);

            return result;
        }

        /// <summary>
        /// Inserts an existing file object as it stands. Its stored hash and FSID are passed
        /// through rather than computed, and its FeatureID goes through unchanged.
        /// </summary>
        public void AddPhoto(IPhotoStoreFile file, byte[] thumbnail) {
            var psAddPhotoArgs = new object[] { 
                "@ModuleID", file.Module.ID,
                "@FeatureID", file.FeatureID,
                "@DateTaken", file.DateTaken,
                "@AlbumID", file.AlbumID,
                "@Latitude", file.Location.Latitude,
                "@Longitude", file.Location.Longitude,
                "@RSUser", this.UserInfo.UserName,
                "@WinUser", Environment.UserDomainName + "\\" + Environment.UserName,
                "@OriginalFilename", file.OriginalFilename,
                "@Hash", file.Hash,
                "@Photo", file.File,
                "@Thumbnail", thumbnail,
                "@Comment", file.Comment,
                "@FSID", file.FSID
            };

            // The returned tables are not read; the Add event gets the caller's file object, not a
            // reloaded one.
            using(var ds = Procs.GetDataSet(ConnectionProvider, true, "PS_AddPhoto", 2, psAddPhotoArgs)) { //First table is a status code.
            }


            OnFileOperations(PhotoStoreActionType.Add, file);
        }


        public virtual void DeletePhoto(PhotoStoreIDQueryType queryType, int id) {
            // The photo is loaded first so that the full object reaches
            // DeletePhoto(IPhotoStoreFile) and the Delete handlers. GetPhoto throws when no row
            // matches, so deleting an unknown ID raises PhotoStoreException.
            PhotoStoreFile psFile = (PhotoStoreFile)GetPhoto(queryType, id);

            DeletePhoto(psFile);
        }

        public virtual void DeletePhoto(Guid fsGuid) {
            PhotoStoreFile psFile = (PhotoStoreFile)GetPhoto(fsGuid);

            DeletePhoto(psFile);
        }

        public virtual void DeletePhoto(IPhotoStoreFile psFile) {
            // The base deletion runs inside a HushHelper scope over FileOpEventHushSync, and the
            // photo Delete notification is raised only after that scope has closed.
            using(new HushHelper(this.FileOpEventHushSync)) {
                base.DeleteFile(psFile);
            }
            OnFileOperations(PhotoStoreActionType.Delete, psFile);
        }




        public virtual IPhotoStoreFile DemotePhoto(PhotoStoreIDQueryType queryType, int id) {
            object[] psDemoteFileArgs = null;
            // Only FSID lookups are supported; any other query type throws PhotoStoreException
            // before the database is called.
            switch(queryType) {
                case PhotoStoreIDQueryType.FSID:
                    psDemoteFileArgs = MakePSDemoteFileArgs(id);
                    break;
                default:
                    throw new PhotoStoreException("Unknown " + typeof(PhotoStoreIDQueryType).Name + " value encountered: '" + queryType.ToString() + "'");
            }

            var result = DemotePhoto(psDemoteFileArgs);

            return result;
        }
        private PhotoStoreFile DemotePhoto(object[] args) {
            PhotoStoreFile result = null;


            using(var dtPhotoStore = Procs.GetDataTable(ConnectionProvider, "PS_DemotePhoto", args)) {
                // An FSID with no matching row returns null here, whereas GetPhoto throws for the
                // same case.
                if(dtPhotoStore.Rows.Count == 0) return null;

                var rowPhotoStore = dtPhotoStore.Rows[0];
                // The first returned row is wrapped with the delay-load flag set, as in the
                // lookups below.
                result = new PhotoStoreFile(ConnectionProvider, this, rowPhotoStore, true);
            }


            return result;
        }

        
        public virtual IPhotoStoreFile GetPhoto(PhotoStoreIDQueryType queryType, int id) {
            object[] psGetPhotoArgs = null;
            switch(queryType) {
                case PhotoStoreIDQueryType.FSID:
                // All filters except FSID are null, so only the ID carries a value to PS_GetPhoto.
                psGetPhotoArgs = MakePSGetPhotoArgs(null, null, id, null, null, null, null, null, null, null, null);
                    break;
                default:
                    throw new PhotoStoreException("Unknown " + typeof(PhotoStoreIDQueryType).Name + " value encountered: '" + queryType.ToString() + "'");
            }
            return GetPhoto(psGetPhotoArgs);        
        }

        public virtual IPhotoStoreFile GetPhoto(PhotoStoreIDQueryType queryType, int id, int moduleID, int featureID) {
            object[] psGetPhotoArgs = null;
            switch(queryType) {
                case PhotoStoreIDQueryType.FSID:
                    // Same FSID lookup, also filtered by the module and feature IDs.
                    psGetPhotoArgs = MakePSGetPhotoArgs(moduleID, featureID, id, null, null, null, null, null, null, null, null);
                    break;
                default:
                    throw new PhotoStoreException("Unknoown " + typeof(PhotoStoreIDQueryType).Name + " value encountered: '" + queryType.ToString() + "'");
            }
            return GetPhoto(psGetPhotoArgs);        
        }

        public virtual IPhotoStoreFile GetPhoto(Guid fsGuid) {
            var psGetPhotoArgs = MakePSGetPhotoArgs(null, null, null, fsGuid, null, null, null, null, null, null, null);
            
            PhotoStoreFile result = GetPhoto(psGetPhotoArgs);

            return result;
        }

        private PhotoStoreFile GetPhoto(object[] args) {
            PhotoStoreFile result = null;
            using(DataTable dtPhotoStore = Procs.GetDataTable(ConnectionProvider, "PS_GetPhoto", args)) {
                // An empty result throws. The message joins every argument, names and values
                // alike, with commas and writes null as "null", for example
                // "@ModuleID,null,@FeatureID,null,@FSID,7,...".
                if(dtPhotoStore.Rows.Count <= 0) {
                    var argsForException = args.Select(param => param == null ? "null" : param.ToString()).ToArray();
                    var argsStr = string.Join(",", argsForException);
                    throw new PhotoStoreException("No rows returned from PS_GetPhoto for args: " + argsStr);
                }
                // When several rows match, only the first is used.
                DataRow rowPhotoStore = dtPhotoStore.Rows[0];
                result = new PhotoStoreFile(ConnectionProvider, this, rowPhotoStore, true);
            }


            return result;            
        }

        /// <summary>
        /// Uses the same procedure as GetPhoto, but every row becomes a file, and no rows give an
        /// empty list instead of an exception.
        /// </summary>
        private IEnumerable<PhotoStoreFile> GetPhotos(object[] args) {
            List<PhotoStoreFile> result = null;

            using(DataTable dtPhotoStore = Procs.GetDataTable(ConnectionProvider, "PS_GetPhoto", args)) {
                result = new List<PhotoStoreFile>(dtPhotoStore.Rows.Count);

                foreach(DataRow rowPhotoStore in dtPhotoStore.Rows) {
                    var photo = new PhotoStoreFile(ConnectionProvider, this, rowPhotoStore, true);
                    result.Add(photo);
                }
            }

            return result;
        }

        private object[] MakePSDemoteFileArgs(object fsid) {
            object[] psGetPhotoArgs = new object[]{
                "@FSID", fsid
            };

            return psGetPhotoArgs;
        }

        
        private object[] MakePSGetPhotoArgs(object moduleID, object featureID, object fsid, object guid, object date, object startDate, object endDate, object albumID, object dateTaken, object startDateTaken, object endDateTaken) {
            object[] psGetPhotoArgs = new object[] {
                "@ModuleID", moduleID,
                "@FeatureID", featureID,
                "@FSID", fsid,
                "@GUID", guid,
                "@Date", date,
                "@StartDate", startDate,
                "@EndDate", endDate,                
                "@DateTaken", dateTaken,
                "@StartDateTaken", startDateTaken,
                "@EndDateTaken", endDateTaken,
                "@AlbumID", albumID
            };

            return psGetPhotoArgs;
        }

        private object[] MakePSGetPhotoArgs(PhotoStoreDateQueryType dateQueryType, object date, object startDate, object endDate, object moduleID, object featureID, object fsid, object guid, object albumID) {
            object[] results = null;
            // Routes one set of date values either to the date-taken parameters or to the
            // date-added ones and leaves the other set null. For example, DateTaken with a single
            // date sets "@DateTaken" and leaves "@Date" null. Callers here pass either one date or
            // a start/end pair.
            switch(dateQueryType) {
                case PhotoStoreDateQueryType.DateTaken:
                    results = MakePSGetPhotoArgs(moduleID, featureID, fsid, guid, null, null, null, albumID, date, startDate, endDate);
                    break;
                case PhotoStoreDateQueryType.DateAdded:
                    results = MakePSGetPhotoArgs(moduleID, featureID, fsid, guid, date, startDate, endDate, albumID, null, null, null);
                    break;
                default:
                    throw new PhotoStoreException("Unknown " + dateQueryType.GetType().Name + " value encountered: '" + dateQueryType.ToString() + "'");

            }

            return results;
        }


        protected internal virtual void PopulateAlbum(PhotoStoreAlbum album) {
            // Appends the album's photos, found by album ID, to whatever album.Photos already
            // holds; each is cast to PhotoStoreFile.
            foreach(var file in GetPhotos(album.ID)) {
                album.Photos.Add((PhotoStoreFile)file);
            }
        }

        public PhotoStoreAlbum GetPhotoAlbum(int albumID) {
            return PhotoStoreAlbum.GetAlbum(ConnectionProvider, this, albumID);            
        }

        public virtual IEnumerable<IPhotoStoreFile> GetPhotos(int albumID) {
            // Only the album filter carries a value.
            var psGetPhotoArgs = MakePSGetPhotoArgs(null, null, null, null, null, null, null, albumID, null, null, null);
            
            var result = GetPhotos(psGetPhotoArgs);

            return result;
        }

        public virtual IEnumerable<IPhotoStoreFile> GetPhotos(PhotoStoreDateQueryType dateType, DateTime date) {
            // dateType decides whether the date is matched against the date taken or the date
            // added.
            var psGetPhotoArgs = MakePSGetPhotoArgs(dateType, date, null, null, null, null, null, null, null);

            var result = GetPhotos(psGetPhotoArgs);

            return result;
        }

        public virtual IEnumerable<IPhotoStoreFile> GetPhotos(PhotoStoreDateQueryType dateType, DateTime startDate, DateTime endDate) {
            // The start and end dates fill the range parameters of the chosen date type, and the
            // single-date parameter stays null.
            var psGetPhotoArgs = MakePSGetPhotoArgs(dateType, null, startDate, endDate, null, null, null, null, null);

            var result = GetPhotos(psGetPhotoArgs);

            return result;
        }

        public virtual IEnumerable<IPhotoStoreFile> GetPhotos(RoadsoftModuleType module) {
            var psGetPhotoArgs = MakePSGetPhotoArgs(module, null, null, null, null, null, null, null, null, null, null);

            var result = GetPhotos(psGetPhotoArgs);

            return result;
        }

        public virtual IEnumerable<IPhotoStoreFile> GetPhotos(RoadsoftModuleType module, PhotoStoreDateQueryType dateType, DateTime date) {
            var psGetPhotoArgs = MakePSGetPhotoArgs(dateType, date, null, null, module, null, null, null, null);

            var result = GetPhotos(psGetPhotoArgs);

            return result;
        }

        public virtual IEnumerable<IPhotoStoreFile> GetPhotos(RoadsoftModuleType module, PhotoStoreDateQueryType dateType, DateTime startDate, DateTime endDate) {
            var psGetPhotoArgs = MakePSGetPhotoArgs(dateType, null, startDate, endDate, module, null, null, null, null);

            var result = GetPhotos(psGetPhotoArgs);

            return result;
        }

        public virtual IEnumerable<IPhotoStoreFile> GetPhotos(RoadsoftModuleType module, int featureID) {
            // Filters by both module and feature, with no date condition.
            var psGetPhotoArgs = MakePSGetPhotoArgs(module, featureID, null, null, null, null, null, null, null, null, null);

            var result = GetPhotos(psGetPhotoArgs);

            return result;
        }

        public virtual IEnumerable<IPhotoStoreFile> GetPhotos(RoadsoftModuleType module, int featureID, PhotoStoreDateQueryType dateType, DateTime date) {
            var psGetPhotoArgs = MakePSGetPhotoArgs(dateType, date, null, null, module, featureID, null, null, null);

            var result = GetPhotos(psGetPhotoArgs);

            return result;
        }

        public virtual IEnumerable<IPhotoStoreFile> GetPhotos(RoadsoftModuleType module, int featureID, PhotoStoreDateQueryType dateType, DateTime startDate, DateTime endDate) {
            var psGetPhotoArgs = MakePSGetPhotoArgs(dateType, null, startDate, endDate, module, featureID, null, null, null);

            var result = GetPhotos(psGetPhotoArgs);

            return result;
        }

        public override void Save(FileStoreFile file) {
            if(file == null) throw new ArgumentNullException("file", "Parameter 'file' can not be null.");

            // PhotoStoreFile instances are written with PS_UpdatePhoto; any other FileStoreFile
            // goes to the base Save.
            if(file is PhotoStoreFile) {
                var psFile = (PhotoStoreFile)file;
                // Location.Y is sent as latitude and X as longitude, which matches how
                // GetImageLocation builds a Coordinate2D.
                var psFilePSUpdatePhotoArgs = new object[] { 
                    "@FSID", psFile.FSID,
                    "@ModuleID", psFile.Module.ID,
                    "@FeatureID", psFile.FeatureID,
                    "@OriginalFilename", psFile.OriginalFilename,
                    "@DateTaken", psFile.DateTaken,
                    "@AlbumID", psFile.AlbumID,
                    "@Latitude", psFile.Location.Y,
                    "@Longitude", psFile.Location.X,
                    "@Comment", psFile.Comment
                };


                Procs.ExecuteNonQuery(ConnectionProvider, "PS_UpdatePhoto", psFilePSUpdatePhotoArgs);

                // Every photo save reports UpdateAlbum, whichever fields changed, and
                // OnFileOperations raises that as PhotoModified.
                OnFileOperations(PhotoStoreActionType.UpdateAlbum, psFile);
            } else {
                base.Save(file);
            }
            
        }
    }
}
