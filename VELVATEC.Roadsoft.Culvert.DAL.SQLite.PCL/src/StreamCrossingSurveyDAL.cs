using System;
using System.Collections.ObjectModel;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Core;
using VELVATEC.Roadsoft.Culvert.OM.PCL;

namespace VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL
{
    /// <summary>
    /// Reads and writes stream crossing surveys in CULV_StreamCrossingSurvey. Surveys flagged IsDeleted are not
    /// read; deleting a survey that was never exported removes it with its spans and erosion sites.
    /// </summary>
    public class StreamCrossingSurveyDAL : DALBase, IStreamCrossingSurveyDAL
    {
        public StreamCrossingSurveyDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

        /// <summary>
        /// Inserts the survey as new (IsNew=1) and returns its ID.
        /// </summary>
        public int Create(StreamCrossingSurvey survey)
        {
            // The INSERT and last_insert_rowid() run as one command, so the ID read back is the
            // row just inserted on that connection. A new survey gets IsNew=1 and IsUpdated=1, and
            // only such rows are removed outright by Delete.
            object id = Inline.GetScalar(ConnectionProvider, true,
                @"INSERT INTO CULV_StreamCrossingSurvey (
                CulvertID, SiteID, Observers, SurveyDate, AdjacentLandowner, LocationComments, CrossingType,
                OutletType, SubstrateInStructure, GeneralCondition, PluggedPercent, PluggedLocation, CrushedPercent,
                CrushedLocation, IsRustedThrough, StructureInterior, StructureWaterDepthInlet,
                StructureWaterDepthOutlet, StructureEmbeddedDepthInlet, StructureEmbeddedDepthOutlet,
                StructureWaterVelocityInlet, StructureWaterVelocityOutlet, StructureWaterVelocityMeasured,
                StructureWaterVelocityMeasuredWith, IsPerched, PerchHeight, StreamFlow, IsScourPoolPresent,
                ScourPoolLength, ScourPoolWidth, ScourPoolDepth, IsUpstreamPondPresent, UpstreamPondLength,
                UpstreamPondWidth, RiffleWaterDepth, RiffleBankfullWidth, RiffleWettedWidth, RiffleWaterVelocity,
                RiffleMeasuredWith, RiffleSubstrate, RoadSurface, RoadCondition, RoadWidth, LocationOfLowPoint,
                RunOffPath, FillDepthUpStream, FillDepthDownStream, SlopeUpStream, SlopeDownStream, ApproachLengthLeft,
                ApproachLengthRight, ApproachSlopeLeft, ApproachSlopeRight, VegetationDitchLeft, VegetationDitchRight,
                IsErosionPresent, IsErosionCorrectable, ErosionExtent, ErosionNotes, IsPrioritySite, PriorityReason,
                PriorityComments, FutureVisit, FutureComments, NonNativeInvasiveSpecies, SpeciesObserved,
                IsHeadChanged, HeadChangeComments, IsBackwatered, BackwaterComments, IsOvertopping,
                OvertoppingComments, IsSubstrateEntireLength, CalculatedPassability, DefinedPassability,
                PassabilityComments, IsNew, IsUpdated, IsDeleted)
              VALUES (
                @CulvertID, @SiteID, @Observers, @SurveyDate, @AdjacentLandowner, @LocationComments, @CrossingType,
                @OutletType, @SubstrateInStructure, @GeneralCondition, @PluggedPercent, @PluggedLocation,
                @CrushedPercent, @CrushedLocation, @IsRustedThrough, @StructureInterior, @StructureWaterDepthInlet,
                @StructureWaterDepthOutlet, @StructureEmbeddedDepthInlet, @StructureEmbeddedDepthOutlet,
                @StructureWaterVelocityInlet, @StructureWaterVelocityOutlet, @StructureWaterVelocityMeasured,
                @StructureWaterVelocityMeasuredWith, @IsPerched, @PerchHeight, @StreamFlow, @IsScourPoolPresent,
                @ScourPoolLength, @ScourPoolWidth, @ScourPoolDepth, @IsUpstreamPondPresent, @UpstreamPondLength,
                @UpstreamPondWidth, @RiffleWaterDepth, @RiffleBankfullWidth, @RiffleWettedWidth, @RiffleWaterVelocity,
                @RiffleMeasuredWith, @RiffleSubstrate, @RoadSurface, @RoadCondition, @RoadWidth, @LocationOfLowPoint,
                @RunOffPath, @FillDepthUpStream, @FillDepthDownStream, @SlopeUpStream, @SlopeDownStream,
                @ApproachLengthLeft, @ApproachLengthRight, @ApproachSlopeLeft, @ApproachSlopeRight,
                @VegetationDitchLeft, @VegetationDitchRight, @IsErosionPresent, @IsErosionCorrectable, @ErosionExtent,
                @ErosionNotes, @IsPrioritySite, @PriorityReason, @PriorityComments, @FutureVisit, @FutureComments,
                @NonNativeInvasiveSpecies, @SpeciesObserved, @IsHeadChanged, @HeadChangeComments, @IsBackwatered,
                @BackwaterComments, @IsOvertopping, @OvertoppingComments, @IsSubstrateEntireLength,
                @CalculatedPassability, @DefinedPassability, @PassabilityComments, 1, 1, 0);
              SELECT last_insert_rowid();",
                Parameters(survey));
            // SQLite row IDs are 64-bit. Convert.ToInt32 throws OverflowException once an ID
            // passes 2,147,483,647.
            return Convert.ToInt32(id);
        }

        /// <summary>
        /// An exported survey (IsNew=0) is only flagged IsDeleted and keeps its spans and erosion
        /// sites. A survey never exported is removed along with them. Both ID and CulvertID must
        /// match the stored row; otherwise nothing changes and no error is raised.
        /// </summary>
        public void Delete(StreamCrossingSurvey survey)
        {
            using (var connection = ConnectionProvider.CreateConnection(true))
            {
                connection.Open();
                // The flag and the three deletes commit together. If any statement throws,
                // disposing the uncommitted transaction rolls all of them back.
                using (var transaction = connection.BeginTransaction())
                {
                    // At most one branch can match: this UPDATE needs IsNew=0, and the DELETEs
                    // below need IsNew=1.
                    Inline.ExecuteNonQuery(transaction, "UPDATE CULV_StreamCrossingSurvey SET IsDeleted=1 WHERE ID=@ID AND CulvertID=@CulvertID AND IsNew=0",
                        "@ID", survey.ID, "@CulvertID", survey.CulvertID);
                    // Child rows go first. Their subqueries reach the survey through its own row,
                    // so once that row is deleted they would match nothing and the spans and
                    // erosion sites would stay behind.
                    Inline.ExecuteNonQuery(transaction, "DELETE FROM CULV_StreamCrossingSpan WHERE SurveyID IN (SELECT ID FROM CULV_StreamCrossingSurvey WHERE ID=@ID AND CulvertID=@CulvertID AND IsNew=1)",
                        "@ID", survey.ID, "@CulvertID", survey.CulvertID);
                    Inline.ExecuteNonQuery(transaction, "DELETE FROM CULV_StreamCrossingErosion WHERE SurveyID IN (SELECT ID FROM CULV_StreamCrossingSurvey WHERE ID=@ID AND CulvertID=@CulvertID AND IsNew=1)",
                        "@ID", survey.ID, "@CulvertID", survey.CulvertID);
                    // This runs last, after the child rows whose subqueries look it up are gone.
                    Inline.ExecuteNonQuery(transaction, "DELETE FROM CULV_StreamCrossingSurvey WHERE ID=@ID AND CulvertID=@CulvertID AND IsNew=1",
                        "@ID", survey.ID, "@CulvertID", survey.CulvertID);
                    transaction.Commit();
                }
                connection.Close();
            }
        }

        public DataTable GetStreamCrossingSurvey(int culvertID, int surveyID)
        {
            // Returns an empty table when the survey is missing, belongs to another culvert or is
            // flagged IsDeleted.
            return Inline.GetDataTable(ConnectionProvider, true,
                "SELECT * FROM CULV_StreamCrossingSurvey WHERE ID=@ID AND CulvertID=@CulvertID AND IsDeleted=0",
                "@ID", surveyID, "@CulvertID", culvertID);
        }

        /// <summary>
        /// The surveys of a culvert, newest first.
        /// </summary>
        public DataTable GetStreamCrossingSurveys(int culvertID)
        {
            // SurveyDate is written as text in the DTMFS format (see Parameters), so this sort
            // follows that text. ID DESC breaks ties between surveys on the same date, putting the
            // later-inserted one first and keeping the order fixed between calls.
            return Inline.GetDataTable(ConnectionProvider, true,
                "SELECT * FROM CULV_StreamCrossingSurvey WHERE CulvertID=@CulvertID AND IsDeleted=0 ORDER BY SurveyDate DESC, ID DESC",
                "@CulvertID", culvertID);
        }

        /// <summary>
        /// assetID is the culvert ID. Returns an empty collection when the culvert has no surveys
        /// that are not flagged IsDeleted.
        /// </summary>
        public ObservableCollection<StreamCrossingSurvey> LoadActivities(int assetID)
        {
            var surveys = new ObservableCollection<StreamCrossingSurvey>();
            // The table is disposed once its rows have been copied into surveys.
            using (DataTable table = GetStreamCrossingSurveys(assetID))
            {
                foreach (DataRow row in table.Rows)
                    surveys.Add(ToSurvey(row));
            }
            return surveys;
        }

        /// <summary>
        /// Surveys belong to the culvert alone, so subAssetID is ignored.
        /// </summary>
        public ObservableCollection<StreamCrossingSurvey> LoadActivities(int assetID, int subAssetID)
        {
            return LoadActivities(assetID);
        }

        /// <summary>
        /// Writes every field back and sets IsUpdated=1. IsNew, IsDeleted and CulvertID keep their
        /// stored values. CulvertID only narrows the WHERE, so a survey whose CulvertID differs
        /// from the stored row updates nothing and raises no error.
        /// </summary>
        public void Save(StreamCrossingSurvey survey)
        {
            object[] parameters = Parameters(survey);
            // Parameters is a flat list of name and value pairs, so @ID is appended as one more
            // pair; Array.Resize copies into a new array two slots longer. For example, the 76
            // pairs fill 152 slots, and after the resize "@ID" sits at index 152 with the ID at
            // 153.
            Array.Resize(ref parameters, parameters.Length + 2);
            parameters[parameters.Length - 2] = "@ID";
            parameters[parameters.Length - 1] = survey.ID;
            Inline.ExecuteNonQuery(ConnectionProvider, true,
                @"UPDATE CULV_StreamCrossingSurvey SET
                SiteID=@SiteID, Observers=@Observers, SurveyDate=@SurveyDate, AdjacentLandowner=@AdjacentLandowner,
                LocationComments=@LocationComments, CrossingType=@CrossingType, OutletType=@OutletType,
                SubstrateInStructure=@SubstrateInStructure, GeneralCondition=@GeneralCondition,
                PluggedPercent=@PluggedPercent, PluggedLocation=@PluggedLocation, CrushedPercent=@CrushedPercent,
                CrushedLocation=@CrushedLocation, IsRustedThrough=@IsRustedThrough,
                StructureInterior=@StructureInterior, StructureWaterDepthInlet=@StructureWaterDepthInlet,
                StructureWaterDepthOutlet=@StructureWaterDepthOutlet,
                StructureEmbeddedDepthInlet=@StructureEmbeddedDepthInlet,
                StructureEmbeddedDepthOutlet=@StructureEmbeddedDepthOutlet,
                StructureWaterVelocityInlet=@StructureWaterVelocityInlet,
                StructureWaterVelocityOutlet=@StructureWaterVelocityOutlet,
                StructureWaterVelocityMeasured=@StructureWaterVelocityMeasured,
                StructureWaterVelocityMeasuredWith=@StructureWaterVelocityMeasuredWith, IsPerched=@IsPerched,
                PerchHeight=@PerchHeight, StreamFlow=@StreamFlow, IsScourPoolPresent=@IsScourPoolPresent,
                ScourPoolLength=@ScourPoolLength, ScourPoolWidth=@ScourPoolWidth, ScourPoolDepth=@ScourPoolDepth,
                IsUpstreamPondPresent=@IsUpstreamPondPresent, UpstreamPondLength=@UpstreamPondLength,
                UpstreamPondWidth=@UpstreamPondWidth, RiffleWaterDepth=@RiffleWaterDepth,
                RiffleBankfullWidth=@RiffleBankfullWidth, RiffleWettedWidth=@RiffleWettedWidth,
                RiffleWaterVelocity=@RiffleWaterVelocity, RiffleMeasuredWith=@RiffleMeasuredWith,
                RiffleSubstrate=@RiffleSubstrate, RoadSurface=@RoadSurface, RoadCondition=@RoadCondition,
                RoadWidth=@RoadWidth, LocationOfLowPoint=@LocationOfLowPoint, RunOffPath=@RunOffPath,
                FillDepthUpStream=@FillDepthUpStream, FillDepthDownStream=@FillDepthDownStream,
                SlopeUpStream=@SlopeUpStream, SlopeDownStream=@SlopeDownStream, ApproachLengthLeft=@ApproachLengthLeft,
                ApproachLengthRight=@ApproachLengthRight, ApproachSlopeLeft=@ApproachSlopeLeft,
                ApproachSlopeRight=@ApproachSlopeRight, VegetationDitchLeft=@VegetationDitchLeft,
                VegetationDitchRight=@VegetationDitchRight, IsErosionPresent=@IsErosionPresent,
                IsErosionCorrectable=@IsErosionCorrectable, ErosionExtent=@ErosionExtent, ErosionNotes=@ErosionNotes,
                IsPrioritySite=@IsPrioritySite, PriorityReason=@PriorityReason, PriorityComments=@PriorityComments,
                FutureVisit=@FutureVisit, FutureComments=@FutureComments,
                NonNativeInvasiveSpecies=@NonNativeInvasiveSpecies, SpeciesObserved=@SpeciesObserved,
                IsHeadChanged=@IsHeadChanged, HeadChangeComments=@HeadChangeComments, IsBackwatered=@IsBackwatered,
                BackwaterComments=@BackwaterComments, IsOvertopping=@IsOvertopping,
                OvertoppingComments=@OvertoppingComments, IsSubstrateEntireLength=@IsSubstrateEntireLength,
                CalculatedPassability=@CalculatedPassability, DefinedPassability=@DefinedPassability,
                PassabilityComments=@PassabilityComments, IsUpdated=1
              WHERE ID=@ID AND CulvertID=@CulvertID", parameters);
        }

        /// <summary>
        /// The photo file name stored for <paramref name="location"/> (column Photo&lt;location&gt;); empty when none.
        /// </summary>
        public string SelectFromScsTable(StreamCrossingSurvey.PhotoLocation location, int surveyID, int culvertID)
        {
            // Column names cannot be bound as parameters, so the column is built from the enum
            // value's text. location must be a named member whose Photo column exists: a value
            // with no name prints as its number, and the query then names a column that is not
            // there.
            return Inline.GetScalar(ConnectionProvider, true,
                "SELECT Photo" + location + " FROM CULV_StreamCrossingSurvey WHERE ID=@ID AND CulvertID=@CulvertID",
                "@ID", surveyID, "@CulvertID", culvertID).ToSafeString();
        }

        private static object[] Parameters(StreamCrossingSurvey survey)
        {
            return new object[]
            {
                "@CulvertID", survey.CulvertID,
                "@SiteID", survey.SiteID.ToSafeString(),
                "@Observers", survey.Observers.ToSafeString(),
                "@SurveyDate", survey.SurveyDate.ToString(DTMFS),
                "@AdjacentLandowner", survey.AdjacentLandowner.ToSafeString(),
                "@LocationComments", survey.LocationComments.ToSafeString(),
                "@CrossingType", survey.CrossingType,
                "@OutletType", survey.OutletType?.ID ?? 0,
                "@SubstrateInStructure", survey.SubstrateInStructure,
                "@GeneralCondition", survey.GeneralCondition,
                "@PluggedPercent", survey.PluggedPercent,
                "@PluggedLocation", survey.PluggedLocation,
                "@CrushedPercent", survey.CrushedPercent,
                "@CrushedLocation", survey.CrushedLocation,
                "@IsRustedThrough", survey.IsRustedThrough,
                "@StructureInterior", survey.StructureInterior,
                "@StructureWaterDepthInlet", survey.StructureWaterDepthInlet,
                "@StructureWaterDepthOutlet", survey.StructureWaterDepthOutlet,
                "@StructureEmbeddedDepthInlet", survey.StructureEmbeddedDepthInlet,
                "@StructureEmbeddedDepthOutlet", survey.StructureEmbeddedDepthOutlet,
                "@StructureWaterVelocityInlet", survey.StructureWaterVelocityInlet,
                "@StructureWaterVelocityOutlet", survey.StructureWaterVelocityOutlet,
                "@StructureWaterVelocityMeasured", survey.StructureWaterVelocityMeasured,
                "@StructureWaterVelocityMeasuredWith", survey.StructureWaterVelocityMeasuredWith,
                "@IsPerched", survey.IsPerched,
                "@PerchHeight", survey.PerchHeight,
                "@StreamFlow", survey.StreamFlow,
                "@IsScourPoolPresent", survey.IsScourPoolPresent,
                "@ScourPoolLength", survey.ScourPoolLength,
                "@ScourPoolWidth", survey.ScourPoolWidth,
                "@ScourPoolDepth", survey.ScourPoolDepth,
                "@IsUpstreamPondPresent", survey.IsUpstreamPondPresent,
                "@UpstreamPondLength", survey.UpstreamPondLength,
                "@UpstreamPondWidth", survey.UpstreamPondWidth,
                "@RiffleWaterDepth", survey.RiffleWaterDepth,
                "@RiffleBankfullWidth", survey.RiffleBankFullWidth,
                "@RiffleWettedWidth", survey.RiffleWettedWidth,
                "@RiffleWaterVelocity", survey.RiffleWaterVelocity,
                "@RiffleMeasuredWith", survey.RiffleMeasuredWith,
                "@RiffleSubstrate", survey.RiffleSubstrate,
                "@RoadSurface", survey.RoadSurface,
                "@RoadCondition", survey.RoadCondition,
                "@RoadWidth", survey.RoadWidth,
                "@LocationOfLowPoint", survey.LocationOfLowPoint,
                "@RunOffPath", survey.RunOffPath,
                "@FillDepthUpStream", survey.FillDepthUpStream,
                "@FillDepthDownStream", survey.FillDepthDownStream,
                "@SlopeUpStream", survey.SlopeUpStream,
                "@SlopeDownStream", survey.SlopeDownStream,
                "@ApproachLengthLeft", survey.ApproachLengthLeft,
                "@ApproachLengthRight", survey.ApproachLengthRight,
                "@ApproachSlopeLeft", survey.ApproachSlopeLeft,
                "@ApproachSlopeRight", survey.ApproachSlopeRight,
                "@VegetationDitchLeft", survey.VegetationDitchLeft,
                "@VegetationDitchRight", survey.VegetationDitchRight,
                "@IsErosionPresent", survey.IsErosionPresent,
                "@IsErosionCorrectable", survey.IsErosionCorrectable,
                "@ErosionExtent", survey.ErosionExtent,
                "@ErosionNotes", survey.ErosionNotes.ToSafeString(),
                "@IsPrioritySite", survey.IsPrioritySite,
                "@PriorityReason", survey.PriorityReason,
                "@PriorityComments", survey.PriorityComments.ToSafeString(),
                "@FutureVisit", survey.FutureVisit,
                "@FutureComments", survey.FutureComments.ToSafeString(),
                "@NonNativeInvasiveSpecies", survey.NonNativeInvasiveSpecies,
                "@SpeciesObserved", survey.SpeciesObserved.ToSafeString(),
                "@IsHeadChanged", survey.IsHeadChanged,
                "@HeadChangeComments", survey.HeadChangeComments.ToSafeString(),
                "@IsBackwatered", survey.IsBackwatered,
                "@BackwaterComments", survey.BackwaterComments.ToSafeString(),
                "@IsOvertopping", survey.IsOvertopping,
                "@OvertoppingComments", survey.OvertoppingComments.ToSafeString(),
                "@IsSubstrateEntireLength", survey.IsSubstrateEntireLength,
                "@CalculatedPassability", survey.CalculatedPassability,
                "@DefinedPassability", survey.DefinedPassability,
                "@PassabilityComments", survey.PassabilityComments.ToSafeString()
            };
        }

        private static StreamCrossingSurvey ToSurvey(DataRow row)
        {
            // ID, CulvertID and IsNew go through the constructor; every other field is set below.
            var survey = new StreamCrossingSurvey(row["ID"].ToValueOrDefault<int>(), row["CulvertID"].ToValueOrDefault<int>(), row["IsNew"].ToValueOrDefault<bool>());
            survey.SiteID = row["SiteID"].ToSafeString();
            survey.Observers = row["Observers"].ToSafeString();
            survey.SurveyDate = row["SurveyDate"].ToValueOrDefault<DateTime>();
            survey.AdjacentLandowner = row["AdjacentLandowner"].ToSafeString();
            survey.LocationComments = row["LocationComments"].ToSafeString();
            survey.CrossingType = row["CrossingType"].ToValueOrDefault<short>();
            // The column holds the outlet type's ID, which the lookup turns back into its entry.
            survey.OutletType = Lookups.OutletTypeLookup.GetByID(row["OutletType"].ToValueOrDefault<int>());
            survey.SubstrateInStructure = row["SubstrateInStructure"].ToValueOrDefault<Substrate>();
            survey.GeneralCondition = row["GeneralCondition"].ToValueOrDefault<CulvertCondition>();
            survey.PluggedPercent = row["PluggedPercent"].ToValueOrDefault<short>();
            survey.PluggedLocation = row["PluggedLocation"].ToValueOrDefault<LocationPluggedCrushed>();
            survey.CrushedPercent = row["CrushedPercent"].ToValueOrDefault<short>();
            survey.CrushedLocation = row["CrushedLocation"].ToValueOrDefault<LocationPluggedCrushed>();
            survey.IsRustedThrough = row["IsRustedThrough"].ToValueOrDefault<bool>();
            survey.StructureInterior = row["StructureInterior"].ToValueOrDefault<Interior>();
            survey.StructureWaterDepthInlet = row["StructureWaterDepthInlet"].ToValueOrDefault<decimal>();
            survey.StructureWaterDepthOutlet = row["StructureWaterDepthOutlet"].ToValueOrDefault<decimal>();
            survey.StructureEmbeddedDepthInlet = row["StructureEmbeddedDepthInlet"].ToValueOrDefault<decimal>();
            survey.StructureEmbeddedDepthOutlet = row["StructureEmbeddedDepthOutlet"].ToValueOrDefault<decimal>();
            survey.StructureWaterVelocityInlet = row["StructureWaterVelocityInlet"].ToValueOrDefault<decimal>();
            survey.StructureWaterVelocityOutlet = row["StructureWaterVelocityOutlet"].ToValueOrDefault<decimal>();
            survey.StructureWaterVelocityMeasured = row["StructureWaterVelocityMeasured"].ToValueOrDefault<decimal>();
            survey.StructureWaterVelocityMeasuredWith = row["StructureWaterVelocityMeasuredWith"].ToValueOrDefault<MeasureWith>();
            survey.IsPerched = row["IsPerched"].ToValueOrDefault<bool>();
            survey.PerchHeight = row["PerchHeight"].ToValueOrDefault<decimal>();
            survey.StreamFlow = row["StreamFlow"].ToValueOrDefault<StreamFlow>();
            survey.IsScourPoolPresent = row["IsScourPoolPresent"].ToValueOrDefault<bool>();
            survey.ScourPoolLength = row["ScourPoolLength"].ToValueOrDefault<decimal>();
            survey.ScourPoolWidth = row["ScourPoolWidth"].ToValueOrDefault<decimal>();
            survey.ScourPoolDepth = row["ScourPoolDepth"].ToValueOrDefault<decimal>();
            survey.IsUpstreamPondPresent = row["IsUpstreamPondPresent"].ToValueOrDefault<bool>();
            survey.UpstreamPondLength = row["UpstreamPondLength"].ToValueOrDefault<decimal>();
            survey.UpstreamPondWidth = row["UpstreamPondWidth"].ToValueOrDefault<decimal>();
            survey.RiffleWaterDepth = row["RiffleWaterDepth"].ToValueOrDefault<decimal>();
            survey.RiffleBankFullWidth = row["RiffleBankfullWidth"].ToValueOrDefault<decimal>();
            survey.RiffleWettedWidth = row["RiffleWettedWidth"].ToValueOrDefault<decimal>();
            survey.RiffleWaterVelocity = row["RiffleWaterVelocity"].ToValueOrDefault<decimal>();
            survey.RiffleMeasuredWith = row["RiffleMeasuredWith"].ToValueOrDefault<MeasureWith>();
            survey.RiffleSubstrate = row["RiffleSubstrate"].ToValueOrDefault<Substrate>();
            survey.RoadSurface = row["RoadSurface"].ToValueOrDefault<RoadSurface>();
            survey.RoadCondition = row["RoadCondition"].ToValueOrDefault<VELVATEC.Roadsoft.Shared.GoodFairPoorRating>();
            survey.RoadWidth = row["RoadWidth"].ToValueOrDefault<decimal>();
            survey.LocationOfLowPoint = row["LocationOfLowPoint"].ToValueOrDefault<LowPoint>();
            survey.RunOffPath = row["RunOffPath"].ToValueOrDefault<RunOffPath>();
            survey.FillDepthUpStream = row["FillDepthUpStream"].ToValueOrDefault<decimal>();
            survey.FillDepthDownStream = row["FillDepthDownStream"].ToValueOrDefault<decimal>();
            survey.SlopeUpStream = row["SlopeUpStream"].ToValueOrDefault<SlopeEmbankment>();
            survey.SlopeDownStream = row["SlopeDownStream"].ToValueOrDefault<SlopeEmbankment>();
            survey.ApproachLengthLeft = row["ApproachLengthLeft"].ToValueOrDefault<decimal>();
            survey.ApproachLengthRight = row["ApproachLengthRight"].ToValueOrDefault<decimal>();
            survey.ApproachSlopeLeft = row["ApproachSlopeLeft"].ToValueOrDefault<SlopeApproach>();
            survey.ApproachSlopeRight = row["ApproachSlopeRight"].ToValueOrDefault<SlopeApproach>();
            survey.VegetationDitchLeft = row["VegetationDitchLeft"].ToValueOrDefault<Vegetation>();
            survey.VegetationDitchRight = row["VegetationDitchRight"].ToValueOrDefault<Vegetation>();
            survey.IsErosionPresent = row["IsErosionPresent"].ToValueOrDefault<bool>();
            survey.IsErosionCorrectable = row["IsErosionCorrectable"].ToValueOrDefault<bool>();
            survey.ErosionExtent = row["ErosionExtent"].ToValueOrDefault<ErosionExtent>();
            survey.ErosionNotes = row["ErosionNotes"].ToSafeString();
            survey.IsPrioritySite = row["IsPrioritySite"].ToValueOrDefault<bool>();
            survey.PriorityReason = row["PriorityReason"].ToValueOrDefault<PriorityReason>();
            survey.PriorityComments = row["PriorityComments"].ToSafeString();
            survey.FutureVisit = row["FutureVisit"].ToValueOrDefault<bool>();
            survey.FutureComments = row["FutureComments"].ToSafeString();
            survey.NonNativeInvasiveSpecies = row["NonNativeInvasiveSpecies"].ToValueOrDefault<bool>();
            survey.SpeciesObserved = row["SpeciesObserved"].ToSafeString();
            survey.IsHeadChanged = row["IsHeadChanged"].ToValueOrDefault<bool>();
            survey.HeadChangeComments = row["HeadChangeComments"].ToSafeString();
            survey.IsBackwatered = row["IsBackwatered"].ToValueOrDefault<bool>();
            survey.BackwaterComments = row["BackwaterComments"].ToSafeString();
            survey.IsOvertopping = row["IsOvertopping"].ToValueOrDefault<bool>();
            survey.OvertoppingComments = row["OvertoppingComments"].ToSafeString();
            survey.IsSubstrateEntireLength = row["IsSubstrateEntireLength"].ToValueOrDefault<bool>();
            survey.CalculatedPassability = row["CalculatedPassability"].ToValueOrDefault<decimal>();
            survey.DefinedPassability = row["DefinedPassability"].ToValueOrDefault<decimal>();
            survey.PassabilityComments = row["PassabilityComments"].ToSafeString();
            // Cleared only after every field is set, so the survey loads as unchanged even if the
            // setters above flag changes.
            survey.DataChanged = false;
            return survey;
        }
    }
}
