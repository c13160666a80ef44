using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Security.Cryptography;
using DALRINOR.Roadsoft.Shared.PCL;
using static VELVATEC.Common.DB.DALUtils;

namespace VELVATEC.Roadsoft.Shared
{
    /// <summary>
    /// The import steps of an LDC export (LDCtoRS.sql loaded into #LDC_ temp tables) that ProcessImportFile runs
    /// besides the per-module imports: the office database's import procedures do the merging.
    /// </summary>
    public static partial class LDCUtils
    {
        private const string PASER_TRAINING = @"Road ratings submitted to the Transportation Asset Management Council (RALLANEX)
must be collected by a rating team that has attended the current PASER training.
Has every member of the rating team attended the training?";

        /// <summary>Extension of a stored file in an LDC export (the file is named after its hash).</summary>
        private const string ExportedFileExtension = ".FSF";

        /// <summary>Exports of LDC versions before the file store have no file tables: the import expects empty ones.</summary>
        private static void CreateEmptyFileStoreTables(SqlTransaction trans)
        {
            if (!SharedUtils.TempTableExists(trans, "#LDC_FS_FileStore"))
                Inline.ExecuteNonQuery(trans, @"CREATE TABLE #LDC_FS_FileStore (ID int, Hash varchar(40), OriginalFilename varchar(255), AddedDate smalldatetime,
                    AddedByRSUSer varchar(50), AddedByUser varchar(50), Comment varchar(max) DEFAULT '', status smallint)");
            if (!SharedUtils.TempTableExists(trans, "#LDC_FS_Features"))
                Inline.ExecuteNonQuery(trans, "CREATE TABLE #LDC_FS_Features (FSID int, ModuleID int, FeatureID int, status smallint)");
        }

        private static void ImportFWChangeData(SqlTransaction trans)
        {
            Procs.ExecuteNonQuery(trans, "dbo.LDC_FWChangeImport", 300);
        }

        /// <summary>
        /// Loads each file added in the field (stored in the export as &lt;hash&gt;.FSF) into #LDC_FS_FileStore.[File], then
        /// lets the import procedure add them to the file store and link them to the imported features.
        /// </summary>
        private static void ImportFileStoreData(SqlTransaction trans, string tempLDCDirectory)
        {
            using (DataTable files = Inline.GetDataTable(trans, "SELECT DISTINCT Hash FROM #LDC_FS_FileStore"))
            {
                foreach (DataRow row in files.Rows)
                {
                    string hash = row["Hash"].ToString();
                    string path = Path.Combine(tempLDCDirectory, hash + ExportedFileExtension);
                    if (File.Exists(path))
                        Inline.ExecuteNonQuery(trans, "UPDATE #LDC_FS_FileStore SET [File]=@File WHERE Hash=@Hash",
                            "@File", File.ReadAllBytes(path), "@Hash", hash);
                }
            }
            Procs.ExecuteNonQuery(trans, "dbo.LDC_FileStoreImport", 300);
        }

        private static void ImportCustomFields(SqlTransaction trans)
        {
            Procs.ExecuteNonQuery(trans, "dbo.LDC_CustomFieldsImport", 300);
        }

        private static void ImportDrivewayData(SqlTransaction trans)
        {
            ImportZLK.PopulateDrivewayZLK(trans, "#LDC_");
            Inline.ExecuteNonQuery(trans, @"ALTER TABLE #LDC_Driveway ADD FoundMatch BIT NULL DEFAULT 0, OldID INT NULL DEFAULT 0, NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
ALTER TABLE #LDC_TTK_Driveway_FEA ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;");
            Procs.ExecuteNonQuery(trans, "dbo.LDC_DrivewayImport", 300);
        }

        private static void ImportGuardrailData(SqlTransaction trans)
        {
            // The user-defined (Generic) lists are merged only when the labels match, as for roads.
            bool userFieldsMatch = SharedUtils.TempTableExists(trans, "#LDC_GRAIL_GenericRef") && (int)Inline.GetScalar(trans, @"SELECT COUNT(*) FROM #LDC_GRAIL_GenericRef tmp
                INNER JOIN GRAIL_GenericRef gen ON tmp.LblGen1=gen.LblGen1 AND tmp.LblGen2=gen.LblGen2 AND tmp.LblGen3=gen.LblGen3 AND tmp.LblGen4=gen.LblGen4") > 0;
            ImportZLK.PopulateGuardrailZLK(trans, "#LDC_", userFieldsMatch, "dbo", true);
            Inline.ExecuteNonQuery(trans, @"ALTER TABLE #LDC_Grail ADD FoundMatch BIT NULL DEFAULT 0, OldID INT NULL DEFAULT 0, NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
ALTER TABLE #LDC_GRAIL_Material ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
ALTER TABLE #LDC_GRAIL_Inspection ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
ALTER TABLE #LDC_GRAIL_Maintenance ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
ALTER TABLE #LDC_GRAIL_WorkOrder ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
ALTER TABLE #LDC_GRAIL_WOGrail ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;
ALTER TABLE #LDC_TTK_Grail_FEA ADD NewID INT NULL DEFAULT 0, IsDuplicate BIT NULL DEFAULT 0;");
            Procs.ExecuteNonQuery(trans, "dbo.LDC_GuardrailImport", 300);
        }

        /// <summary>Keeps the GPS logs of an export (.log, .gz) in the GPSLogs folder beside the LDC-to-Roadsoft files.</summary>
        private static void CopyGPSLog(string tempLDCDirectory)
        {
            if (!Directory.Exists(tempLDCDirectory))
                return;
            string logFolder = Path.Combine(SharedUtils.LDCToRSFolder, "GPSLogs");
            foreach (string file in Directory.GetFiles(tempLDCDirectory))
            {
                string extension = Path.GetExtension(file);
                if (!extension.Equals(".log", StringComparison.OrdinalIgnoreCase) && !extension.Equals(".gz", StringComparison.OrdinalIgnoreCase))
                    continue;
                Directory.CreateDirectory(logFolder);
                File.Copy(file, Path.Combine(logFolder, Path.GetFileName(file)), true);
            }
        }

        /// <summary>
        /// Adds a stream crossing survey photo to the file store (once per content) and links it to the culvert,
        /// with the place it was taken from and the survey in its comment.
        /// </summary>
        private static void AddCulvertPhoto(SqlTransaction trans, int culvertID, CulvertPhotoLocation location, int surveyID, string photoPath)
        {
            byte[] content = File.ReadAllBytes(photoPath);
            string hash;
            using (var sha1 = SHA1.Create())
                hash = BitConverter.ToString(sha1.ComputeHash(content)).Replace("-", string.Empty);

            object existing = Inline.GetScalar(trans, "SELECT TOP 1 ID FROM FS_FileStore WHERE Hash=@Hash", "@Hash", hash);
            int fsID = existing == null || existing is DBNull
                ? Convert.ToInt32(Inline.GetScalar(trans,
                    "INSERT INTO FS_FileStore (Hash, OriginalFilename, AddedDate, AddedByRSUSer, AddedByUser, Comment, [File], Status) " +
                    "VALUES (@Hash, @OriginalFilename, @AddedDate, @User, @User, @Comment, @File, 1); SELECT CAST(SCOPE_IDENTITY() AS int)",
                    "@Hash", hash, "@OriginalFilename", Path.GetFileName(photoPath), "@AddedDate", DateTime.Now,
                    "@User", Environment.UserName, "@Comment", location + " photo, stream crossing survey " + surveyID, "@File", content))
                : Convert.ToInt32(existing);

            Inline.ExecuteNonQuery(trans,
                "IF NOT EXISTS (SELECT 1 FROM FS_Features WHERE FSID=@FSID AND ModuleID=@ModuleID AND FeatureID=@FeatureID) " +
                "INSERT INTO FS_Features (FSID, ModuleID, FeatureID, Status) VALUES (@FSID, @ModuleID, @FeatureID, 1)",
                "@FSID", fsID, "@ModuleID", RoadsoftModuleType.Culvert.ID, "@FeatureID", culvertID);
        }
    }
}
