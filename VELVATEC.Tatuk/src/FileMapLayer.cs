/*
 * Wraps a map layer stored in one file and builds, opens and lists TatukGIS layer objects for it.
 * The file's location is held as a RelativeFilePath, and each change it reports clears the open
 * TatukGIS layer and guesses the format again from the extension. Opening takes two passes: the
 * file is opened once to learn whether it is vector or raster and which shape types it holds, then
 * that handle is disposed and a new one is opened for use. CanOpen gates opening on the file
 * existing and being readable by the current user. Equality and hashing both use the absolute path
 * ignoring case, so the two agree for dictionary and set use.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

using DALRINOR.Common.PCL.RelativeFilePath;

namespace VELVATEC.Tatuk
{
    /// <summary>
    /// Only the two fields below are instance state here; OnDeserialized restores the path-change
    /// subscription because constructors do not run when an instance is deserialized.
    /// </summary>
    [Serializable]
    public class FileMapLayer : MapLayer, IFileMapLayer, INotifyPropertyChanged, IEquatable<FileMapLayer>
    {
        /// <summary>
        /// Holds the layer's location; Filename and RelativePathInfo both read it, and any change
        /// it reports runs the handler that resets TGISLayer and the format.
        /// </summary>
        private RelativeFilePath _RelativeFileLocation;
        /// <summary>
        /// Assigned only by the path-change handler: the format guessed from the file extension
        /// when the path is valid, or an Unknown format when it is not.
        /// </summary>
        private FileLayerFormat _FileLayerFormat;

        // Serialization
        [System.Runtime.Serialization.OnDeserialized]
        protected void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            // Without this handler, later path changes would no longer update the format or clear
            // the stale TatukGIS layer.
            _RelativeFileLocation.PropertyChanged += _RelativeFileLocation_PropertyChanged;
        }

        // Static Methods
        #region Static Methods
        public static bool CanOpen(string filename, FileLayerFormats fileFormat)
        {
            // An Unknown format is never openable, whatever the file on disk.
            if (fileFormat != FileLayerFormats.Unknown)
            {
                // A null or empty name, or a file that does not exist, falls through to false.
                if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
                {
                    // Unix (Mono) has no Windows access rules: there the file's readability decides.
                    if (Environment.OSVersion.Platform == PlatformID.Unix)
                    {
                        // Readability is tested by opening the file and disposing the stream at
                        // once; only IOException and UnauthorizedAccessException give false, and
                        // any other exception propagates to the caller.
                        try { using (File.OpenRead(filename)) { return true; } }
                        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { return false; }
                    }

                    WindowsIdentity identity = WindowsIdentity.GetCurrent();
                    string identityName = identity.Name;

                    // Includes both explicit and inherited rules; each identity comes back as an
                    // account name and is translated to a SID below.
                    foreach (FileSystemAccessRule rules in File.GetAccessControl(filename).GetAccessRules(true, true, typeof(NTAccount)))
                    {
                        // The translation to SID is needed because the token's Groups and User are
                        // SecurityIdentifier values, so they can only be compared in that form.
                        SecurityIdentifier identifier = (SecurityIdentifier)rules.IdentityReference.Translate(typeof(SecurityIdentifier));

                        // The first rule that names any group the current user belongs to and
                        // carries Read rights makes the method return true.
                        if (identity.Groups.Contains(identifier))
                        {
                            // FileSystemRights.Read combines several flags (read data, attributes,
                            // extended attributes and permissions), so the mask test needs all of
                            // them; a rule granting only ReadData fails it.
                            if ((rules.FileSystemRights & FileSystemRights.Read) == FileSystemRights.Read)
                            {
                                return true;
                            }
                        }

                        // A rule naming the user directly is checked the same way.
                        if (identity.User.Equals(identifier))
                        {
                            if ((rules.FileSystemRights & FileSystemRights.Read) == FileSystemRights.Read)
                            {
                                return true;
                            }

                            continue;
                        }
                    }
                }
            }

            // Reached for an Unknown format, a missing file, or when no rule for the user or their
            // groups carries full Read rights.
            return false;
        }

        /// <summary>
        /// Converts the VectorType to the matching TatukGIS shape type and passes it on to the
        /// overload below.
        /// </summary>
        public static void CreateFileLayer(string layerfile, FileLayerFormat format, VectorType shapeType,
            TatukGIS.NDK.TGIS_Extent extent, System.Collections.Generic.IEnumerable<TatukGIS.NDK.TGIS_FieldInfo> fields)
        {
            CreateFileLayer(layerfile, format, Convert.ToTGISShapeType(shapeType), extent, fields);
        }

        /// <summary>
        /// Writes a new, empty vector layer file and then returns a FileMapLayer for it, which is
        /// not yet opened. Only formats flagged DKEditabled, of vector type, and either Shapefile
        /// or KML get past the checks; the others throw NotSupportedException or
        /// NotImplementedException.
        /// </summary>
        public static FileMapLayer CreateFileLayer(string layerfile, FileLayerFormat format, TatukGIS.NDK.TGIS_ShapeType shapeType,
            TatukGIS.NDK.TGIS_Extent extent, System.Collections.Generic.IEnumerable<TatukGIS.NDK.TGIS_FieldInfo> fields)
        {
            // Formats not marked as editable are rejected before any file is touched.
            if (!format.DKEditabled)
            {
                throw new System.NotSupportedException("Creation of '" + format.Description +
                    "' layer formats is not currently supported by the TatukGIS DK.");
            }

            // A null field list is treated as empty, so the new layer gets no attribute columns.
            if (fields == null)
            {
                fields = new System.Collections.Generic.List<TatukGIS.NDK.TGIS_FieldInfo>();
            }

            // The new layer is hosted in a scratch map while it is built; the finally block closes
            // its viewer whether creation succeeds or throws.
            using (ScratchMap scratch = new ScratchMap())
            {
                try
                {
                    // First, we have to determine the type of layer we're making
                    // since the creation calls aren't really the same.
                    if (format.Type == LayerType.Vector)
                    {
                        TatukGIS.NDK.TGIS_LayerVector layer = null;

                        switch (format.Format)
                        {
                        // Shapefiles are built with the given extent and shape type.
                        case FileLayerFormats.ESRI_Arcview_Shapefile:
                            layer = (TatukGIS.NDK.TGIS_LayerSHP)FileLayerFormat.CreateTGISLayer(layerfile, format.Format);
                            layer.Build(layerfile, extent, shapeType);
                            break;

                        // For KML only the path is set; the extent and shape type are not passed
                        // on.
                        case FileLayerFormats.Google_Earth_Keyhole_Markup_Language:
                            layer = (TatukGIS.NDK.TGIS_LayerKML)FileLayerFormat.CreateTGISLayer(layerfile, format.Format);
                            layer.Path = layerfile;
                            break;

                        default:
                            throw new System.NotImplementedException("Creation of FileLayerFormat '" + format.Description + "' isn't (yet) implemented.");
                        }

                        scratch.Viewer.Add(layer);

                        foreach (TatukGIS.NDK.TGIS_FieldInfo fieldInfo in fields)
                        {
                            // The selection UID column is skipped, compared ignoring case, so a
                            // field list copied from another layer never writes it into the file
                            // as a real attribute.
                            if (!fieldInfo.Name.Equals(MapLayer.SELECTIONINFO_UIDCOLUMN, StringComparison.OrdinalIgnoreCase))
                            {
                                layer.AddField(fieldInfo.Name, fieldInfo.FieldType, fieldInfo.Width, fieldInfo.Decimal);
                            }
                        }

                        // Saves the layer structure and its fields to disk before the scratch
                        // viewer is closed.
                        layer.SaveAll();
                    }
                    else
                    {
                        throw new System.NotImplementedException("Creation of FileLayerFormat '" + format.Description + "' isn't (yet) implemented.");
                    }
                }
                finally
                {
                    scratch.Viewer.Close();
                }
            }

            // Reloads the finished file from disk once the scratch map is closed; Load only
            // constructs the object, so callers must still open it.
            return Load(layerfile);
        }

        /// <summary>
        /// Gathers every file that belongs to the layer from two sources: the paths reported by the
        /// TatukGIS layer when it is open, and a scan of the layer's directory for files that share
        /// its base name. A null layer throws ArgumentNullException.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> GetAllFilenames(IFileMapLayer mapLayer)
        {
            if (mapLayer == null)
            {
                throw new ArgumentNullException("mapLayer");
            }

            System.Collections.Generic.List<string> output = new System.Collections.Generic.List<string>();

            // TGISLayer is consulted only while the layer is open; a closed layer relies on the
            // directory scan alone.
            if (mapLayer.IsOpen)
            {
                GetTatukFilenames(mapLayer.TGISLayer, mapLayer.LayerFormat.Format, ref output);
            }

            // The scan always runs, so sidecar files that TatukGIS does not report are still
            // listed.
            GetLayerFilesManually(mapLayer.Filename, ref output);

            // Both sources can name the same file (for example the .SHP path), so the combined
            // list goes through DetermineUniqueFiles again.
            return output.ToArray().DetermineUniqueFiles();
        }

        /// <summary>
        /// This is a work-around to include *.SCD files with Digital Globe imagery
        /// </summary>
        private static void GetLayerFilesManually(string layerFullFilePath, ref System.Collections.Generic.List<string> filenames)
        {
            if (filenames == null)
            {
                throw new ArgumentNullException("filenames");
            }

            // Example: for C:\maps\roads.shp the base name is roads and the pattern roads.*
            // matches roads.shp, roads.dbf, roads.scd, and also names such as roads.old.shp.
            string layerfileNameWithoutExt = Path.GetFileNameWithoutExtension(layerFullFilePath);
            string directory = Path.GetDirectoryName(layerFullFilePath);

            // GetDirectoryName gives null for a root path or null input, and
            // Directory.Exists(null) is false, so in those cases nothing is added.
            if (Directory.Exists(directory))
            {
                filenames.AddRange(Directory.GetFiles(directory, layerfileNameWithoutExt + ".*", SearchOption.TopDirectoryOnly).DetermineUniqueFiles());
            }
        }

        /// <summary>
        /// Casts the layer to the TatukGIS class that matches the format and adds its main path,
        /// config name and sidecar files (spatial index, georeference or companion tables). A layer
        /// whose class does not match the format makes the cast throw InvalidCastException.
        /// </summary>
        private static void GetTatukFilenames(TatukGIS.NDK.TGIS_LayerAbstract layer, FileLayerFormats format, ref System.Collections.Generic.List<string> filenames)
        {
            if (layer == null)
            {
                throw new ArgumentNullException("layer");
            }

            if (filenames == null)
            {
                throw new ArgumentNullException("filenames");
            }

            // Formats with no case here add nothing, which leaves the directory scan to find their
            // files.
            switch (format)
            {
            // DXF
            // ---
            case FileLayerFormats.Autocad:
                {
                    TatukGIS.NDK.TGIS_LayerDXF tatukLayer = (TatukGIS.NDK.TGIS_LayerDXF)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.Path,               // .DXF
                    tatukLayer.PathRTree,          // .RTree
                    tatukLayer.ConfigName,
                }.DetermineUniqueFiles());
                }
                break;

            // BMP
            // ---
            case FileLayerFormats.Bitmap:
                {
                    TatukGIS.NDK.TGIS_LayerBMP tatukLayer = (TatukGIS.NDK.TGIS_LayerBMP)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .BMP
                    tatukLayer.PathTAB,            // .TAB
                }.DetermineUniqueFiles());
                }
                break;

            // CADRG
            // ---
            case FileLayerFormats.CADRG:
                {
                    TatukGIS.NDK.TGIS_LayerCADRG tatukLayer = (TatukGIS.NDK.TGIS_LayerCADRG)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,
                    tatukLayer.Path,
                    tatukLayer.PathTAB,            // .TAB
                }.DetermineUniqueFiles());
                }
                break;

            // TIGER
            // ---
            case FileLayerFormats.Census_2000_TIGER_Line:
                {
                    TatukGIS.NDK.TGIS_LayerTiger tatukLayer = (TatukGIS.NDK.TGIS_LayerTiger)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.Path,
                    tatukLayer.ConfigName,
                    tatukLayer.PathRTree,          // .RTree
                }.DetermineUniqueFiles());
                }
                break;

            // CSV
            // ---
            case FileLayerFormats.CSV:
                {
                    TatukGIS.NDK.TGIS_LayerCSV tatukLayer = (TatukGIS.NDK.TGIS_LayerCSV)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.Path,               // .CSV
                    tatukLayer.ConfigName,
                    tatukLayer.PathRTree,          // .RTree
                }.DetermineUniqueFiles());
                }
                break;

            // DEM
            // ---
            case FileLayerFormats.Digital_Elevation_Model:
                {
                    TatukGIS.NDK.TGIS_LayerDEM tatukLayer = (TatukGIS.NDK.TGIS_LayerDEM)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.Path,               // .DEM
                    tatukLayer.ConfigName,
                    tatukLayer.PathTAB,            // .TAB
                }.DetermineUniqueFiles());
                }
                break;

            // DLG
            // ---
            case FileLayerFormats.Digital_Line_Graphs:
                {
                    TatukGIS.NDK.TGIS_LayerDLG tatukLayer = (TatukGIS.NDK.TGIS_LayerDLG)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.Path,               // .DLG
                    tatukLayer.ConfigName,
                    tatukLayer.PathRTree,          // .RTree
                }.DetermineUniqueFiles());
                }
                break;

            // DTED
            // ---
            case FileLayerFormats.Digital_Terrain_Elevation_Data:
                {
                    TatukGIS.NDK.TGIS_LayerDTED tatukLayer = (TatukGIS.NDK.TGIS_LayerDTED)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.Path,
                    tatukLayer.ConfigName,
                    tatukLayer.PathTAB,            // .TAB
                }.DetermineUniqueFiles());
                }
                break;

            // ECW
            // ---
            case FileLayerFormats.Enhanced_Compressed_Wavelet:
                {
                    TatukGIS.NDK.TGIS_LayerECW tatukLayer = (TatukGIS.NDK.TGIS_LayerECW)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.Path,               // .ECW
                    tatukLayer.ConfigName,
                    tatukLayer.PathTAB,            // .TAB
                }.DetermineUniqueFiles());
                }
                break;

            // IMG
            // ---
            case FileLayerFormats.ERDAS_IMAGINE:
                {
                    TatukGIS.NDK.TGIS_LayerIMG tatukLayer = (TatukGIS.NDK.TGIS_LayerIMG)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.Path,               // .IMG
                    tatukLayer.ConfigName,
                    tatukLayer.PathTAB,            // .TAB
                }.DetermineUniqueFiles());
                }
                break;

            // TGISLayerGRD
            // ---
            case FileLayerFormats.ESRI_ArcInfo_Ascii_Grid:
                {
                    TatukGIS.NDK.TGIS_LayerGRD tatukLayer = (TatukGIS.NDK.TGIS_LayerGRD)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .GRD
                    tatukLayer.PathTAB,            // .TAB
                }.DetermineUniqueFiles());
                }
                break;

            // E00
            // ---
            case FileLayerFormats.ESRI_ArcInfo_Export_Format:
                {
                    TatukGIS.NDK.TGIS_LayerE00 tatukLayer = (TatukGIS.NDK.TGIS_LayerE00)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .E00
                    tatukLayer.PathRTree,          // .RTree
                }.DetermineUniqueFiles());
                }
                break;

            // SHP
            // ---
            case FileLayerFormats.ESRI_Arcview_Shapefile:
                {
                    // Both Path and PathSHP name the .SHP file; DetermineUniqueFiles folds them
                    // into one entry.
                    TatukGIS.NDK.TGIS_LayerSHP tatukLayer = (TatukGIS.NDK.TGIS_LayerSHP)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.Path,               // .SHP
                    tatukLayer.PathDBF,            // .DBF
                    tatukLayer.PathSHP,            // .SHP
                    tatukLayer.PathSHX,            // .SHX
                    tatukLayer.PathRTree,          // .RTree
                    tatukLayer.PathFLD,            // .FLD         auto-generated on first use if saving is enabled
                }.DetermineUniqueFiles());
                }
                break;

            // GDF
            // ---
            case FileLayerFormats.Geographic_Data_Files:
                {
                    TatukGIS.NDK.TGIS_LayerGDF tatukLayer = (TatukGIS.NDK.TGIS_LayerGDF)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .GDF
                    tatukLayer.PathRTree,          // .RTree
                }.DetermineUniqueFiles());
                }
                break;

            // GGL
            // ---
            case FileLayerFormats.Geographic_Markup_Language:
                {
                    TatukGIS.NDK.TGIS_LayerGML tatukLayer = (TatukGIS.NDK.TGIS_LayerGML)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .GGL
                    tatukLayer.PathRTree,          // .RTree
                }.DetermineUniqueFiles());
                }
                break;

            // GIF
            // ---
            case FileLayerFormats.GIF:
                {
                    TatukGIS.NDK.TGIS_LayerGIF tatukLayer = (TatukGIS.NDK.TGIS_LayerGIF)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .GIF
                    tatukLayer.PathTAB,            // .TAB
                }.DetermineUniqueFiles());
                }
                break;

            // KML / KMZ
            // ---
            case FileLayerFormats.Google_Earth_Keyhole_Markup_Language:
                {
                    TatukGIS.NDK.TGIS_LayerKML tatukLayer = (TatukGIS.NDK.TGIS_LayerKML)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .KML
                    tatukLayer.PathRTree,          // .RTree
                }.DetermineUniqueFiles());
                }
                break;

            // GPX
            // ---
            case FileLayerFormats.GPS_Exchange_Format:
                {
                    TatukGIS.NDK.TGIS_LayerGPX tatukLayer = (TatukGIS.NDK.TGIS_LayerGPX)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .GPX
                    tatukLayer.PathRTree,          // .RTree
                }.DetermineUniqueFiles());
                }
                break;

            // JPEG 2000 and JFIF layers are read through the same JPG layer class.
            case FileLayerFormats.JPEG_2000:
            case FileLayerFormats.JPEG_File_Interchange_Format:
                {
                    TatukGIS.NDK.TGIS_LayerJPG tatukLayer = (TatukGIS.NDK.TGIS_LayerJPG)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .JPG
                    tatukLayer.PathTAB,            // .TAB
                }.DetermineUniqueFiles());
                }
                break;

            case FileLayerFormats.Lizardtech_MrSID:
                {
                    TatukGIS.NDK.TGIS_LayerMrSID tatukLayer = (TatukGIS.NDK.TGIS_LayerMrSID)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.Path,               // .MRSID
                    tatukLayer.PathTAB,            // .TAB

                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                }.DetermineUniqueFiles());
                }
                break;

            // MIF
            // ---
            case FileLayerFormats.MapInfo_Interchange:
                {
                    // Path and PathMIF both point at the .MIF file; the duplicate is folded out.
                    TatukGIS.NDK.TGIS_LayerMIF tatukLayer = (TatukGIS.NDK.TGIS_LayerMIF)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .MIF
                    tatukLayer.PathMID,            // .MID
                    tatukLayer.PathMIF,            // .MIF
                    tatukLayer.PathRTree,          // .RTree
                }.DetermineUniqueFiles());
                }
                break;

            // TAB
            // ---
            case FileLayerFormats.MapInfo_Native_Format:
                {
                    // Path and PathTAB can both name the .TAB file; the duplicate is folded out.
                    TatukGIS.NDK.TGIS_LayerTAB tatukLayer = (TatukGIS.NDK.TGIS_LayerTAB)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .TAB
                    tatukLayer.PathDAT,            // .DAT
                    tatukLayer.PathDBF,            // .DBF
                    tatukLayer.PathID,             // .ID
                    tatukLayer.PathMAP,            // .MAP
                    tatukLayer.PathRTree,          // .RTree
                    tatukLayer.PathTAB,            // .TAB
                }.DetermineUniqueFiles());
                }
                break;

            // DGN
            // ---
            case FileLayerFormats.Microstation_Native_Format:
                {
                    TatukGIS.NDK.TGIS_LayerDGN tatukLayer = (TatukGIS.NDK.TGIS_LayerDGN)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .DGN
                    tatukLayer.PathRTree,          // .RTree
                }.DetermineUniqueFiles());
                }
                break;

            // PNG
            // ---
            case FileLayerFormats.PNG:
                {
                    TatukGIS.NDK.TGIS_LayerPNG tatukLayer = (TatukGIS.NDK.TGIS_LayerPNG)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .PNG
                    tatukLayer.PathTAB,            // .TAB
                }.DetermineUniqueFiles());
                }
                break;

            case FileLayerFormats.SDTS_Raster_Profile_and_Exten:
                {
                    TatukGIS.NDK.TGIS_LayerSDTS_RPE tatukLayer = (TatukGIS.NDK.TGIS_LayerSDTS_RPE)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .DDF
                    tatukLayer.PathTAB,            // .TAB
                }.DetermineUniqueFiles());
                }
                break;

            // DDF
            // ---
            case FileLayerFormats.SDTS_Topological_Vector_Profile:
                {
                    TatukGIS.NDK.TGIS_LayerSDTS_TVP tatukLayer = (TatukGIS.NDK.TGIS_LayerSDTS_TVP)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .DDF
                    tatukLayer.PathRTree,          // .RTree
                }.DetermineUniqueFiles());
                }
                break;

            // TIFF
            // ---
            case FileLayerFormats.TIFF:
                {
                    TatukGIS.NDK.TGIS_LayerTIFF tatukLayer = (TatukGIS.NDK.TGIS_LayerTIFF)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .TIFF
                    tatukLayer.PathTAB,            // .TAB
                }.DetermineUniqueFiles());
                }
                break;

            // Only the config name and main path are listed for VPF.
            case FileLayerFormats.Vector_Product_Format:
                {
                    TatukGIS.NDK.TGIS_LayerVPF tatukLayer = (TatukGIS.NDK.TGIS_LayerVPF)layer;

                    filenames.AddRange(new string[]
                {
                    tatukLayer.ConfigName,         // .IVI?  I believe the ConfigName is an .IVI file.
                    tatukLayer.Path,               // .VDT
                }.DetermineUniqueFiles());
                }
                break;
            }
        }

        /// <summary>
        /// Only constructs the object; the base path becomes the file's own directory, and the
        /// layer stays closed until OpenLayer is called. An empty name throws ArgumentNullException
        /// too, not just null.
        /// </summary>
        public static FileMapLayer Load(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException("filename");
            }

            return new FileMapLayer(filename);
        }

        /// <summary>
        /// The base path is checked before the file name, so when both are missing the exception
        /// names basePath.
        /// </summary>
        public static FileMapLayer Load(string filename, string basePath)
        {
            if (string.IsNullOrEmpty(basePath))
            {
                throw new ArgumentNullException("basePath");
            }

            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException("filename");
            }

            return new FileMapLayer(filename, basePath);
        }

        /// <summary>
        /// Opens the layer in two passes and marks it open only after both succeed. It does nothing
        /// if the layer is already open and throws MapLayerException if CanOpen is false. IsOpening
        /// is true for the whole attempt and is reset in finally even on failure; IsOpen and the
        /// Opened notification happen only after success.
        /// </summary>
        public static void OpenLayer(ref IFileMapLayer fileMapLayer)
        {
            MapLayer mapLayer = (MapLayer)fileMapLayer;

            if (mapLayer.IsOpen)
            {
                return;
            }

            if (!mapLayer.CanOpen())
            {
                throw new MapLayerException("CanOpen() returns false : Can not execute OpenLayer()", mapLayer);
            }

            try
            {
                // Indicate that we are about to do things
                // to the layer
                mapLayer.IsOpening = true;

                // The layer's Name becomes the full file path; DisplayName is set to the base name
                // only when empty, so a name set earlier is kept.
                mapLayer.Name = fileMapLayer.Filename;

                if (string.IsNullOrEmpty(mapLayer.DisplayName))
                {
                    mapLayer.DisplayName = Path.GetFileNameWithoutExtension(fileMapLayer.Filename);
                }

                // First pass: a probe layer, opened only to learn the layer's type and shape
                // types.
                mapLayer.TGISLayer = FileLayerFormat.CreateTGISLayer(fileMapLayer.Filename, fileMapLayer.LayerFormat.Format);
                mapLayer.TGISLayer.Open();

                if (mapLayer.TGISLayer is TatukGIS.NDK.TGIS_LayerVector)
                {
                    mapLayer.Type = LayerType.Vector;

                    TatukGIS.NDK.TGIS_LayerVector tatukLayer = (TatukGIS.NDK.TGIS_LayerVector)mapLayer.TGISLayer;

                    // Records which shape types the vector file contains.
                    mapLayer.VectorTypes = Convert.ToVectorType(tatukLayer.SupportedShapes);

                    // Make shapes editable.
                    foreach (TatukGIS.NDK.TGIS_Shape shape in tatukLayer.Loop())
                    {
                        shape.MakeEditable();
                    }

                    // Turns on the spatial index for the probe layer as well.
                    tatukLayer.UseRTree = true;
                }
                else if (mapLayer.TGISLayer is TatukGIS.NDK.TGIS_LayerPixel)
                {
                    // Raster layers carry no vector shape types.
                    mapLayer.Type = LayerType.Raster;
                    mapLayer.VectorTypes = VectorType.Unknown;
                }

                // The probe is disposed before the same file is opened again for real use.
                mapLayer.TGISLayer.Dispose();

                //Reopen the layer with the known specifics about whether the layer is a vector with saving or not.
                mapLayer.TGISLayer = FileLayerFormat.CreateTGISLayer(fileMapLayer.Filename, fileMapLayer.LayerFormat.Format);
                // On the viewer too the layer goes by its full path (FWChangeListForm finds and deletes its image layer by it).
                mapLayer.TGISLayer.Name = mapLayer.Name;
                // Second pass: this is the layer object that stays in TGISLayer for later use.
                mapLayer.TGISLayer.Open();

                // The type comes from the probe, so this branch only runs when the first pass
                // found a vector layer; a layer that is neither vector nor pixel keeps whatever
                // Type it had before.
                if (mapLayer.Type == LayerType.Vector)
                {
                    ((TatukGIS.NDK.TGIS_LayerVector)mapLayer.TGISLayer).UseRTree = true;

                    // Writes the field-rules path to the trace output, tagged with the class name.
                    Trace.WriteLine(((TatukGIS.NDK.TGIS_LayerVector)mapLayer.TGISLayer).PathFLD, typeof(FileMapLayer).Name);

                    // Field rules are read only when the layer reports a .FLD path.
                    if (!string.IsNullOrEmpty(((TatukGIS.NDK.TGIS_LayerVector)mapLayer.TGISLayer).PathFLD))
                    {
                        ((TatukGIS.NDK.TGIS_LayerVector)mapLayer.TGISLayer).ReadFieldRules();
                    }
                }
            }
            catch (Exception openLayerException)
            {
                // Any failure while opening, including from CreateTGISLayer or Open, is rethrown
                // as a MapLayerException carrying the file name, with the original exception as
                // its inner exception; IsOpen stays false.
                throw new MapLayerException("Error opening the layer: " + fileMapLayer.Filename, openLayerException);
            }
            finally
            {
                // We are now finished
                mapLayer.IsOpening = false;
            }

            // Set only after the try block completes, so a failed open never marks the layer as
            // open.
            mapLayer.IsOpen = true;

            // Notify anyone else listening for the opened event
            mapLayer.OnOpened();
        }
        #endregion

        // Constructors
        protected FileMapLayer(string filename, string basePath)
        {
            // Subscribing before Repath means any change notification the first Repath raises
            // already reaches the handler, which is the only place the format is assigned.
            _RelativeFileLocation = new RelativeFilePath();
            _RelativeFileLocation.PropertyChanged += _RelativeFileLocation_PropertyChanged;
            _RelativeFileLocation.Repath(basePath, filename, PathType.Absolute);
        }

        /// <summary>
        /// Uses the file's own directory as the base path, so the relative part is just the file
        /// name.
        /// </summary>
        protected FileMapLayer(string filename)
            : this(filename, Path.GetDirectoryName(filename))
        {
        }

        /// <summary>
        /// Runs on every change the path object reports: it drops the current TatukGIS layer, then
        /// refreshes the format. A valid path gets a guessed format and a Filename change
        /// notification; an invalid one gets an Unknown format and no notification.
        /// </summary>
        private void _RelativeFileLocation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Clearing TGISLayer stops a layer opened for the old file from being used under the
            // new path.
            TGISLayer = null;

            if (_RelativeFileLocation.IsValid())
            {
                // Example: C:\maps\roads.shp passes the extension .shp to GuessLayerFormat.
                _FileLayerFormat = FileLayerFormat.GuessLayerFormat(Path.GetExtension(_RelativeFileLocation.AbsolutePath));
                OnPropertyChanged("Filename");
            }
            else
            {
                _FileLayerFormat = FileLayerFormat.Create(FileLayerFormats.Unknown);
            }
        }

        // Properties
        public string Filename
        {
            [DebuggerStepThrough]
            get
            {
                return _RelativeFileLocation.AbsolutePath;
            }
            set
            {
                // The comparison is ordinal and case-sensitive, so a change only in letter case
                // still repaths.
                if (_RelativeFileLocation.AbsolutePath != value)
                {
                    string directory = Path.GetDirectoryName(value);
                    // The new file's directory becomes the base path, so any earlier base path is
                    // replaced.
                    _RelativeFileLocation.Repath(directory, value, PathType.Absolute);
                    // Setting a new file always resets DisplayName to its base name, replacing any
                    // custom name.
                    DisplayName = Path.GetFileNameWithoutExtension(_RelativeFileLocation.AbsolutePath);
                }
            }
        }

        public FileLayerFormat LayerFormat
        {
            [DebuggerStepThrough]
            get
            {
                return _FileLayerFormat;
            }
        }

        /// <summary>
        /// Returns the live path object, so calling Repath on it runs the same change handler as
        /// setting Filename does.
        /// </summary>
        public RelativeFilePath RelativePathInfo
        {
            [DebuggerStepThrough]
            get
            {
                return _RelativeFileLocation;
            }
        }

        // Methods
        public override bool CanOpen()
        {
            // Checks this layer's current file against its guessed format.
            return CanOpen(Filename, _FileLayerFormat.Format);
        }

        public override object Clone()
        {
            // The clone is built from the absolute path, so its base path is the file's own
            // directory rather than this layer's base path; CreateDeepCopy is then given the
            // clone.
            FileMapLayer clone = new FileMapLayer(Filename);
            CreateDeepCopy(clone);
            return clone;
        }

        public System.Collections.Generic.IEnumerable<string> GetAllFilenames()
        {
            return GetAllFilenames(this);
        }

        public override void OpenLayer()
        {
            // A local copy is needed because the static overload takes its argument by ref.
            IFileMapLayer fileMapLayer = this;
            OpenLayer(ref fileMapLayer);
        }

        public override bool Equals(object obj)
        {
            // Anything that is not a FileMapLayer, null included, compares unequal.
            return Equals(obj as FileMapLayer);
        }

        public override bool Equals(MapLayer other)
        {
            return Equals(other as FileMapLayer);
        }

        public bool Equals(FileMapLayer mapLayer)
        {
            // Paths are compared ordinally ignoring case, so C:\Maps\A.SHP equals c:\maps\a.shp;
            // display names and other state do not count.
            return !ReferenceEquals(mapLayer, null)
                && RelativePathInfo.AbsolutePath.Equals(mapLayer.RelativePathInfo.AbsolutePath, StringComparison.OrdinalIgnoreCase);
        }

        bool IEquatable<FileMapLayer>.Equals(FileMapLayer other)
        {
            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Hashes the absolute path ignoring case, matching what Equals compares.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(_RelativeFileLocation.AbsolutePath ?? string.Empty);
        }

        public override string ToString()
        {
            // Example: a layer named roads for C:\maps\roads.shp gives "FileMapLayer: roads
            // (C:\maps\roads.shp)".
            string file = _RelativeFileLocation.IsValid() ? _RelativeFileLocation.AbsolutePath : "no file specified";

            return string.Format("FileMapLayer: {0} ({1})", DisplayName, file);
        }

        // Operators
        public static bool operator ==(FileMapLayer lhs, FileMapLayer rhs)
        {
            // Two null operands are equal, and a null left operand differs from a non-null right
            // one; otherwise the case-insensitive path comparison decides.
            if (ReferenceEquals(lhs, null))
            {
                return ReferenceEquals(rhs, null);
            }

            return lhs.Equals(rhs);
        }

        public static bool operator !=(FileMapLayer lhs, FileMapLayer rhs)
        {
            // Defined as the exact negation of ==, so both operators follow the same null and path
            // rules.
            return !(lhs == rhs);
        }
    }
}
