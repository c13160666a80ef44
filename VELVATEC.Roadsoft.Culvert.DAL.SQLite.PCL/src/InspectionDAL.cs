/*
 * Reads and writes culvert inspections in the CULV_Inspection table, and reads one column of the
 * Culvert table. GetInspection and GetInspections load rows into a table built by
 * SetupInspectionDataTable. LoadActivities turns each row of GetInspections into an Inspection
 * through DataRowToInspection and returns them in an observable collection. Save handles new and
 * edited inspections: a new one gets the next ID within its culvert, an edited one has its old row
 * removed through Delete before the insert, and afterwards the culvert is flagged as updated.
 * CheckDuplicateInspectionDate lets a caller test for another inspection on the same calendar day.
 * The connection provider held by the base class is the only state shared between calls.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Core;
using DALRINOR.Common.Extensions.PCL;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using VELVATEC.Roadsoft.Culvert.OM.PCL;

namespace VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL
{
    /// <summary>
    /// The class keeps no per-call state of its own. Every query method opens its connection inside
    /// a using block, so one instance can serve any number of calls in any order.
    /// </summary>
    public class InspectionDAL : DALBase, IInspectionDAL
    {
        /// <summary>
        /// The provider is handed to DALBase. Every method here reaches the database through the
        /// inherited ConnectionProvider member.
        /// </summary>
        public InspectionDAL(IDBConnectionProvider connectionProvider)
            : base(connectionProvider)
        {
        }

        /// <summary>
        /// Reads the MaterialType byte of the Culvert row whose ID matches and casts it to
        /// MaterialType. When no culvert has that ID the method returns MaterialType.None, the
        /// value it starts with.
        /// </summary>
        public MaterialType GetCulvertMaterialType(int culvertID)
        {
            DataTable queryTable = new DataTable();
            MaterialType materialType = MaterialType.None;

            // Declaring the column as byte before Load fixes the type the loaded value is stored
            // in. The conversion and enum cast below then work from a byte.
            queryTable.Columns.Add("MaterialType", typeof(byte));

            using (DbConnection conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (DbCommand command = conn.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = "SELECT MaterialType FROM Culvert c WHERE c.ID=@CulvertID ";


                    command.AddParameterWithValue("@CulvertID", culvertID);

                    using (DbDataReader dr = command.ExecuteReader())
                    {
                        // Load copies all rows out of the reader into the table. That is why the
                        // table can still be read after the reader is disposed and the connection
                        // is closed.
                        queryTable.Load(dr);
                    }
                }
                conn.Close();

                // An unknown culvert ID leaves the table empty and skips the assignment. Only the
                // first row is read if more than one comes back.
                if (queryTable.Rows.Count > 0)
                {
                    // An enum cast accepts any byte, so a stored number with no named MaterialType
                    // member passes through unchanged instead of failing.
                    materialType = (MaterialType)queryTable.Rows[0]["MaterialType"].ToValueOrDefault<byte>();
                }
            }
            return materialType;
        }



        public bool CheckDuplicateInspectionDate(Inspection inspection)
        {
            // Example: an InspectionDate of 14:30 on some day binds @InspDate to midnight of that
            // day and @NextDate to the following midnight. A stored row at 23:59 that day matches,
            // and one at midnight of the next day does not. SELECT EXISTS yields 0 or 1, which
            // becomes the bool result.
            string queryString = "SELECT EXISTS (SELECT 1 from CULV_Inspection WHERE CulvertID=@CulvertID AND ID!=@ID AND InspectionDate>=@InspDate AND InspectionDate<@NextDate)";

            // The trace shows the truncated midnight value that is bound to @InspDate, not the
            // caller's full time. Like every trace in this class, it is tagged with the runtime
            // class name.
            Trace.WriteLine(String.Format("Executing: {0}, @CulvertID: {1}, @ID: {2}, @InspDate: {3}",
                queryString, inspection.CulvertID, inspection.ID, inspection.InspectionDate.Date), this.GetType().Name);

            // Save writes the full InspectionDate value, so any stored time from midnight of that
            // day up to the next midnight counts as the same day.
            return DALUtils.Inline.GetScalar(ConnectionProvider, queryString,
                    "@CulvertID", inspection.CulvertID,
                    "@ID", inspection.ID,
                    "@InspDate", inspection.InspectionDate.Date,
                    "@NextDate", inspection.InspectionDate.Date.AddDays(1)).ToValueOrDefault<bool>();
        }


        /// <summary>
        /// The match uses both ID and CulvertID because Save numbers inspections separately for
        /// each culvert, so the same ID can exist under several culverts. A pair that matches
        /// nothing deletes nothing. Save calls this method to clear an edited inspection's old row
        /// before inserting it again.
        /// </summary>
        public void Delete(Inspection inspection)
        {
            string queryString = "DELETE FROM CULV_Inspection WHERE ID=@ID AND CulvertID=@CulvertID";
            Trace.WriteLine(String.Format("Executing: {0}, @CulvertID: {1}, @InspectionID: {2}",
                queryString, inspection.CulvertID, inspection.ID), this.GetType().Name);

            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, queryString,
                "@ID", inspection.ID,
                "@CulvertID", inspection.CulvertID);

        }

        /// <summary>
        /// Returns a table with the single matching inspection, or with no rows when that culvert
        /// and ID pair is not stored. The row is left unmapped; callers receive the raw DataTable.
        /// </summary>
        public DataTable GetInspection(int culvertID, int inspectionID)
        {
            string queryString = "SELECT * FROM CULV_Inspection WHERE CulvertID=@CulvertID AND ID=@InspectionID";
            // Starting from the pre-built table gives the date and rating columns fixed types.
            // Load adds any column the SELECT * returns that the table lacks, such as isNew.
            DataTable queryTable = SetupInspectionDataTable();

            using (DbConnection conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (DbCommand command = conn.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = queryString;

                    command.AddParameterWithValue("@CulvertID", culvertID);
                    command.AddParameterWithValue("@InspectionID", inspectionID);

                    // The trace writes the parameter values next to the query text. A logged call
                    // can then be matched to the culvert and inspection it touched.
                    Trace.WriteLine(String.Format("Executing: {0}, @CulvertID: {1}, @InspectionID: {2}",
                       queryString, culvertID, inspectionID), this.GetType().Name);

                    using (DbDataReader dr = command.ExecuteReader())
                    {
                        queryTable.Load(dr);
                    }
                }
                conn.Close();
            }
            return queryTable;
        }

        /// <summary>
        /// Lists every inspection of one culvert, newest InspectionDate first. An unknown culvert
        /// gives an empty table, not null.
        /// </summary>
        public DataTable GetInspections(int culvertID)
        {
            // The descending order is the order LoadActivities hands to its callers, because it
            // adds rows one by one without sorting.
            string queryString = "SELECT * FROM CULV_Inspection WHERE CulvertID=@ID ORDER BY InspectionDate Desc";
            // This uses the same column setup as GetInspection, so DataRowToInspection can read
            // rows from either method.
            DataTable queryTable = SetupInspectionDataTable();

            using (DbConnection conn = ConnectionProvider.CreateConnection())
            {
                conn.Open();

                using (DbCommand command = conn.CreateCommand())
                {
                    command.CommandType = CommandType.Text;
                    command.CommandText = queryString;

                    command.AddParameterWithValue("@ID", culvertID);

                    Trace.WriteLine(String.Format("Executing: {0}, @ID: {1}",
                        queryString, culvertID), this.GetType().Name);

                    using (DbDataReader dr = command.ExecuteReader())
                    {
                        queryTable.Load(dr);
                    }
                }
                conn.Close();
            }
            return queryTable;
        }

        /// <summary>
        /// Builds the Inspection list for one culvert, keeping the newest-first order of
        /// GetInspections. A culvert with no inspections yields an empty collection.
        /// </summary>
        public ObservableCollection<Inspection> LoadActivities(int assetID)
        {
            DataTable queryTable = GetInspections(assetID);

            ObservableCollection<Inspection> inspections = new ObservableCollection<Inspection>();

            foreach (DataRow dr in queryTable.Rows)
            {
                // Each row is mapped on its own. A row missing an expected column throws here and
                // stops the whole load.
                inspections.Add(DataRowToInspection(dr));
            }

            return inspections;
        }

        /// <summary>
        /// subAssetID plays no part. The result is the same list the one-argument overload returns
        /// for assetID.
        /// </summary>
        public ObservableCollection<Inspection> LoadActivities(int assetID, int subAssetID)
        {
            return LoadActivities(assetID);
        }

        /// <summary>
        /// Reads every field by column name. DataRow's string indexer throws for a column the table
        /// does not have, so the row must come from a table shaped like SetupInspectionDataTable;
        /// the only exception is the guarded IsNew column.
        /// </summary>
        private Inspection DataRowToInspection(DataRow row)
        {
            // ID and CulvertID together identify the row. Save and Delete both need this pair,
            // since IDs repeat across culverts.
            int inspectionID = row["ID"].ToValueOrDefault<int>();
            int culvertID = row["CulvertID"].ToValueOrDefault<int>();

            DateTime ispDate = row["InspectionDate"].ToValueOrDefault<DateTime>();

            // vicinity and appurtenant structures
            InspectionRating vicinityAndAppurtenantStructures = (InspectionRating)row["VicinityAndAppurtenantStructures"].ToValueOrDefault<byte>();

            //vas roadway
            InspectionRating vasRoadway = (InspectionRating)row["vasRoadway"].ToValueOrDefault<byte>();
            // Every rating is read as a byte and cast to InspectionRating. The cast never rejects
            // a value, so an out-of-range stored byte reaches the Inspection unchanged.
            InspectionRating vasRoadwayPavement = (InspectionRating)row["vasRoadwayPavement"].ToValueOrDefault<byte>();
            InspectionRating vasRoadwayShoulders = (InspectionRating)row["vasRoadwayShoulders"].ToValueOrDefault<byte>();
            InspectionRating vasRoadwayGuardrail = (InspectionRating)row["vasRoadwayGuardrail"].ToValueOrDefault<byte>();
            InspectionRating vasRoadwaySlopeStability = (InspectionRating)row["vasRoadwaySlopeStability"].ToValueOrDefault<byte>();
            InspectionRating vasRoadwayEmbankmentErosion = (InspectionRating)row["vasRoadwayEmbankmentErosion"].ToValueOrDefault<byte>();

            //VAS Channel Scour
            InspectionRating vasChannelScour = (InspectionRating)row["vasChannelScour"].ToValueOrDefault<byte>();
            InspectionRating vasChannelScourChannelAlignment = (InspectionRating)row["vasChannelScourChannelAlignment"].ToValueOrDefault<byte>();
            InspectionRating vasChannelScourBankErosion = (InspectionRating)row["vasChannelScourBankErosion"].ToValueOrDefault<byte>();
            InspectionRating vasChannelScourExistingProtection = (InspectionRating)row["vasChannelScourExistingProtection"].ToValueOrDefault<byte>();
            InspectionRating vasChannelScourBlockage = (InspectionRating)row["vasChannelScourBlockage"].ToValueOrDefault<byte>();

            //VAS END Treatments
            InspectionRating vasEndTreatments = (InspectionRating)row["vasEndTreatments"].ToValueOrDefault<byte>();
            InspectionRating vasEndTreatmentsConcreteDamage = (InspectionRating)row["vasEndTreatmentsConcreteDamage"].ToValueOrDefault<byte>();
            InspectionRating vasEndTreatmentsConcreteCracking = (InspectionRating)row["vasEndTreatmentsConcreteCracking"].ToValueOrDefault<byte>();
            InspectionRating vasEndTreatmentsMetalCorrosion = (InspectionRating)row["vasEndTreatmentsMetalCorrosion"].ToValueOrDefault<byte>();
            InspectionRating vasEndTreatmentsMetalDeformation = (InspectionRating)row["vasEndTreatmentsMetalDeformation"].ToValueOrDefault<byte>();
            InspectionRating vasEndTreatmentsScour = (InspectionRating)row["vasEndTreatmentsScour"].ToValueOrDefault<byte>();
            InspectionRating vasEndTreatmentsSettlement = (InspectionRating)row["vasEndTreatmentsSettlement"].ToValueOrDefault<byte>();

            // CulvertBarrel
            InspectionRating culvertBarrel = (InspectionRating)row["CulvertBarrel"].ToValueOrDefault<byte>();

            //Concrete
            InspectionRating cbConcreteSlabbing = (InspectionRating)row["cbConcreteSlabbing"].ToValueOrDefault<byte>();
            InspectionRating cbConcreteCracking = (InspectionRating)row["cbConcreteCracking"].ToValueOrDefault<byte>();
            InspectionRating cbConcreteDeterioration = (InspectionRating)row["cbConcreteDeterioration"].ToValueOrDefault<byte>();
            InspectionRating cbConcreteJointSeparation = (InspectionRating)row["cbConcreteJointSeparation"].ToValueOrDefault<byte>();
            InspectionRating cbConcreteJointCracking = (InspectionRating)row["cbConcreteJointCracking"].ToValueOrDefault<byte>();
            InspectionRating cbConcreteBarrelAlignment = (InspectionRating)row["cbConcreteBarrelAlignment"].ToValueOrDefault<byte>();
            InspectionRating cbConcreteInfiltrationExfiltration = (InspectionRating)row["cbConcreteInfiltrationExfiltration"].ToValueOrDefault<byte>();

            //Metal
            InspectionRating cbMetalShape = (InspectionRating)row["cbMetalShape"].ToValueOrDefault<byte>();
            InspectionRating cbMetalSurfaceDamage = (InspectionRating)row["cbMetalSurfaceDamage"].ToValueOrDefault<byte>();
            InspectionRating cbMetalAbrasion = (InspectionRating)row["cbMetalAbrasion"].ToValueOrDefault<byte>();
            InspectionRating cbMetalCorrosion = (InspectionRating)row["cbMetalCorrosion"].ToValueOrDefault<byte>();
            InspectionRating cbMetalJointSeparation = (InspectionRating)row["cbMetalJointSeparation"].ToValueOrDefault<byte>();
            InspectionRating cbMetalSeamAlignment = (InspectionRating)row["cbMetalSeamAlignment"].ToValueOrDefault<byte>();
            InspectionRating cbMetalSeamBoltsFasteners = (InspectionRating)row["cbMetalSeamBoltsFasteners"].ToValueOrDefault<byte>();
            InspectionRating cbMetalSeamBoltHoles = (InspectionRating)row["cbMetalSeamBoltHoles"].ToValueOrDefault<byte>();
            InspectionRating cbMetalBarrelAlignment = (InspectionRating)row["cbMetalBarrelAlignment"].ToValueOrDefault<byte>();
            InspectionRating cbMetalInfiltrationExfiltration = (InspectionRating)row["cbMetalInfiltrationExfiltration"].ToValueOrDefault<byte>();

            //Plastic
            InspectionRating cbPlasticShape = (InspectionRating)row["cbPlasticShape"].ToValueOrDefault<byte>();
            InspectionRating cbPlasticSurfaceDamage = (InspectionRating)row["cbPlasticSurfaceDamage"].ToValueOrDefault<byte>();
            InspectionRating cbPlasticBucklingSplitsCracking = (InspectionRating)row["cbPlasticBucklingSplitsCracking"].ToValueOrDefault<byte>();
            InspectionRating cbPlasticJointSeparation = (InspectionRating)row["cbPlasticJointSeparation"].ToValueOrDefault<byte>();
            InspectionRating cbPlasticBarrelAlignment = (InspectionRating)row["cbPlasticBarrelAlignment"].ToValueOrDefault<byte>();
            InspectionRating cbPlasticInfiltrationExfiltration = (InspectionRating)row["cbPlasticInfiltrationExfiltration"].ToValueOrDefault<byte>();

            //Masonry
            InspectionRating cbMasonryUnitsMovement = (InspectionRating)row["cbMasonryUnitsMovement"].ToValueOrDefault<byte>();
            InspectionRating cbMasonryMortar = (InspectionRating)row["cbMasonryMortar"].ToValueOrDefault<byte>();
            InspectionRating cbMasonryEfflorescence = (InspectionRating)row["cbMasonryEfflorescence"].ToValueOrDefault<byte>();

            //Timber
            InspectionRating cbTimberDistortion = (InspectionRating)row["cbTimberDistortion"].ToValueOrDefault<byte>();
            InspectionRating cbTimberAbrasionImpactDamage = (InspectionRating)row["cbTimberAbrasionImpactDamage"].ToValueOrDefault<byte>();
            InspectionRating cbTimberStructuralCracks = (InspectionRating)row["cbTimberStructuralCracks"].ToValueOrDefault<byte>();
            InspectionRating cbTimberChecksShakes = (InspectionRating)row["cbTimberChecksShakes"].ToValueOrDefault<byte>();
            InspectionRating cbTimberDelamination = (InspectionRating)row["cbTimberDelamination"].ToValueOrDefault<byte>();
            InspectionRating cbTimberDecay = (InspectionRating)row["cbTimberDecay"].ToValueOrDefault<byte>();
            InspectionRating cbTimberConnectionsMissingMembers = (InspectionRating)row["cbTimberConnectionsMissingMembers"].ToValueOrDefault<byte>();

            string inspector = row["Inspector"].ToSafeString();
            string memo = row["Memo"].ToSafeString();
            bool isNew = false;
            // SetupInspectionDataTable does not declare IsNew, so the column exists only when Load
            // added it from the query result. Without it, the inspection is built with isNew
            // false.
            if (row.Table.Columns.Contains("IsNew"))
            {
               isNew = row["IsNew"].ToValueOrDefault<bool>();              
            }

            // The arguments are positional and nearly all are InspectionRating. Swapping two of
            // them would still compile, so their order must follow the Inspection constructor's
            // parameters exactly. Note that Inspector and Memo come right after the date here,
            // unlike their place at the end of the table.
            return new Inspection(inspectionID, culvertID, ispDate, inspector, memo, vicinityAndAppurtenantStructures,
                        vasRoadway, vasRoadwayPavement, vasRoadwayShoulders,
                        vasRoadwayGuardrail, vasRoadwaySlopeStability, vasRoadwayEmbankmentErosion,
                        vasChannelScour, vasChannelScourChannelAlignment, vasChannelScourBankErosion,
                        vasChannelScourExistingProtection, vasChannelScourBlockage,
                        vasEndTreatments, vasEndTreatmentsConcreteDamage, vasEndTreatmentsConcreteCracking,
                        vasEndTreatmentsMetalCorrosion, vasEndTreatmentsMetalDeformation,
                        vasEndTreatmentsScour, vasEndTreatmentsSettlement, culvertBarrel,
                        cbConcreteSlabbing, cbConcreteCracking, cbConcreteDeterioration,
                        cbConcreteJointSeparation, cbConcreteJointCracking, cbConcreteBarrelAlignment,
                        cbConcreteInfiltrationExfiltration, cbMetalShape, cbMetalSurfaceDamage,
                        cbMetalAbrasion, cbMetalCorrosion, cbMetalJointSeparation,
                        cbMetalSeamAlignment, cbMetalSeamBoltsFasteners, cbMetalSeamBoltHoles,
                        cbMetalBarrelAlignment, cbMetalInfiltrationExfiltration,
                        cbPlasticShape, cbPlasticSurfaceDamage, cbPlasticBucklingSplitsCracking,
                        cbPlasticJointSeparation, cbPlasticBarrelAlignment,
                        cbPlasticInfiltrationExfiltration, cbMasonryUnitsMovement, cbMasonryMortar,
                        cbMasonryEfflorescence, cbTimberDistortion, cbTimberAbrasionImpactDamage,
                        cbTimberStructuralCracks, cbTimberChecksShakes, cbTimberDelamination, cbTimberDecay,
                        cbTimberConnectionsMissingMembers, isNew);
        }


        /// <summary>
        /// Builds an empty table whose columns name and type the fields that DataRowToInspection
        /// reads, apart from IsNew. To add a rating, change this list, DataRowToInspection, and
        /// Save's column list, VALUES list and parameter list together.
        /// </summary>
        private DataTable SetupInspectionDataTable()
        {
            DataTable queryTable = new DataTable()
                    {
                        Columns = {
	                        {"ID", typeof(int)},
	                        {"CulvertID", typeof(int)},
	                        {"InspectionDate", typeof(DateTime)},
                            
                            //Vicinity and appurtenant structures
                            {"VicinityAndAppurtenantStructures", typeof(byte)},
                            
                            //VASRoadway
	                        {"vasRoadway", typeof(byte)},
	                        {"vasRoadwayPavement", typeof(byte)},
	                        {"vasRoadwayShoulders", typeof(byte)},
	                        {"vasRoadwayGuardrail", typeof(byte)},
	                        {"vasRoadwaySlopeStability", typeof(byte)},
	                        {"vasRoadwayEmbankmentErosion", typeof(byte)},
                            
                            //VASChannelScour
	                        {"vasChannelScour", typeof(byte)},
	                        {"vasChannelScourChannelAlignment", typeof(byte)},
	                        {"vasChannelScourBankErosion", typeof(byte)},
                            {"vasChannelScourExistingProtection", typeof(byte)},
	                        {"vasChannelScourBlockage", typeof(byte)},
                            
                            //VAS END Treatments
	                        {"vasEndTreatments", typeof(byte)},
	                        {"vasEndTreatmentsConcreteDamage", typeof(byte)},
	                        {"vasEndTreatmentsConcreteCracking", typeof(byte)},
	                        {"vasEndTreatmentsMetalCorrosion", typeof(byte)},
	                        {"vasEndTreatmentsMetalDeformation", typeof(byte)},
	                        {"vasEndTreatmentsScour", typeof(byte)},
	                        {"vasEndTreatmentsSettlement", typeof(byte)},
                            {"CulvertBarrel", typeof(byte)},

                            //Concrete
	                        {"cbConcreteSlabbing", typeof(byte)},
	                        {"cbConcreteCracking", typeof(byte)},
	                        {"cbConcreteDeterioration", typeof(byte)},
	                        {"cbConcreteJointSeparation", typeof(byte)},
	                        {"cbConcreteJointCracking", typeof(byte)},
	                        {"cbConcreteBarrelAlignment", typeof(byte)},
	                        {"cbConcreteInfiltrationExfiltration", typeof(byte)},
                            
                            //Metal
	                        {"cbMetalShape", typeof(byte)},
	                        {"cbMetalSurfaceDamage", typeof(byte)},
	                        {"cbMetalAbrasion", typeof(byte)},
	                        {"cbMetalCorrosion", typeof(byte)},
	                        {"cbMetalJointSeparation", typeof(byte)},
	                        {"cbMetalSeamAlignment", typeof(byte)},
	                        {"cbMetalSeamBoltsFasteners", typeof(byte)},
	                        {"cbMetalSeamBoltHoles", typeof(byte)},
	                        {"cbMetalBarrelAlignment", typeof(byte)},
	                        {"cbMetalInfiltrationExfiltration", typeof(byte)},
                            
                            //Plastic
	                        {"cbPlasticShape", typeof(byte)},
	                        {"cbPlasticSurfaceDamage", typeof(byte)},
	                        {"cbPlasticBucklingSplitsCracking", typeof(byte)},
	                        {"cbPlasticJointSeparation", typeof(byte)},
	                        {"cbPlasticBarrelAlignment", typeof(byte)},
	                        {"cbPlasticInfiltrationExfiltration", typeof(byte)},
                            
                            //Masonry
	                        {"cbMasonryUnitsMovement", typeof(byte)},
	                        {"cbMasonryMortar", typeof(byte)},
	                        {"cbMasonryEfflorescence", typeof(byte)},
                            
                            //Wood
	                        {"cbTimberDistortion", typeof(byte)},
	                        {"cbTimberAbrasionImpactDamage", typeof(byte)},
	                        {"cbTimberStructuralCracks", typeof(byte)},
	                        {"cbTimberChecksShakes", typeof(byte)},
            	            {"cbTimberDelamination", typeof(byte)},
	                        {"cbTimberDecay", typeof(byte)},
	                        {"cbTimberConnectionsMissingMembers", typeof(byte)},
                            
	                        {"Inspector", typeof(string)},
	                        {"Memo", typeof(string)}
                        }
                    };
            return queryTable;
        }

        /// <summary>
        /// Stores an inspection as a fresh row. A new one (ID 0) gets the next ID within its
        /// culvert. An existing one is deleted and then inserted again under its own ID. In both
        /// cases the parent culvert is then marked IsUpdated=1. The delete, insert and update are
        /// separate DALUtils calls.
        /// </summary>
        public void Save(Inspection inspection)
        {
            int IDNew = inspection.ID;
            if (IDNew == 0)
            {
                // Example: a culvert whose inspections have IDs 1, 2 and 5 gives MAX 5, so the new
                // row gets 6. With no inspections, coalesce turns the NULL MAX into 0 and the new
                // ID is 1. If the scalar's text does not parse, TryParse sets IDNew to 0 and the
                // increment still gives 1.
                Int32.TryParse(DALUtils.Inline.GetScalar(ConnectionProvider, "SELECT coalesce(MAX(ID),0) FROM CULV_Inspection WHERE CulvertID=@CulvertID", "@CulvertID", inspection.CulvertID).ToString(), out IDNew);
                ++IDNew;
            }
            else
            {
                // Removing the old row lets the INSERT below reuse the same ID and CulvertID pair.
                // Rows with that ID under other culverts are untouched, because Delete also
                // matches CulvertID.
                Delete(inspection);
            }


            // The column names here must match the names DataRowToInspection reads. isNew is
            // written even though SetupInspectionDataTable does not declare it, which is why
            // reading it is guarded by Columns.Contains.
            string queryString = @"INSERT INTO CULV_Inspection (ID, CulvertID, InspectionDate, VicinityAndAppurtenantStructures, vasRoadway, vasRoadwayPavement, 
        vasRoadwayShoulders, vasRoadwayGuardrail, vasRoadwaySlopeStability, vasRoadwayEmbankmentErosion, vasChannelScour, 
        vasChannelScourChannelAlignment, vasChannelScourBankErosion, vasChannelScourExistingProtection, vasChannelScourBlockage, 
        vasEndTreatments, vasEndTreatmentsConcreteDamage, vasEndTreatmentsConcreteCracking, vasEndTreatmentsMetalCorrosion, 
        vasEndTreatmentsMetalDeformation, vasEndTreatmentsScour, vasEndTreatmentsSettlement, CulvertBarrel, cbConcreteSlabbing, 
        cbConcreteCracking, cbConcreteDeterioration, cbConcreteJointSeparation, cbConcreteJointCracking, cbConcreteBarrelAlignment, 
        cbConcreteInfiltrationExfiltration, cbMetalShape, cbMetalSurfaceDamage, cbMetalAbrasion, cbMetalCorrosion, cbMetalJointSeparation, 
        cbMetalSeamAlignment, cbMetalSeamBoltsFasteners, cbMetalSeamBoltHoles, cbMetalBarrelAlignment, cbMetalInfiltrationExfiltration, 
        cbPlasticShape, cbPlasticSurfaceDamage, cbPlasticBucklingSplitsCracking, cbPlasticJointSeparation, cbPlasticBarrelAlignment, 
        cbPlasticInfiltrationExfiltration, cbMasonryUnitsMovement, cbMasonryMortar, cbMasonryEfflorescence, cbTimberDistortion, 
        cbTimberAbrasionImpactDamage, cbTimberStructuralCracks, cbTimberChecksShakes, cbTimberDelamination, cbTimberDecay, 
        cbTimberConnectionsMissingMembers, Inspector, Memo, isNew)
    VALUES(@InspectionID, @CulvertID, @InspectionDate, @VicinityAndAppurtenantStructures, @vasRoadway, @vasRoadwayPavement, @vasRoadwayShoulders,
        @vasRoadwayGuardrail, @vasRoadwaySlopeStability, @vasRoadwayEmbankmentErosion, @vasChannelScour, @vasChannelScourChannelAlignment, 
        @vasChannelScourBankErosion, @vasChannelScourExistingProtection, @vasChannelScourBlockage, @vasEndTreatments, @vasEndTreatmentsConcreteDamage, 
        @vasEndTreatmentsConcreteCracking, @vasEndTreatmentsMetalCorrosion, @vasEndTreatmentsMetalDeformation, @vasEndTreatmentsScour, 
        @vasEndTreatmentsSettlement, @CulvertBarrel, @cbConcreteSlabbing, @cbConcreteCracking, @cbConcreteDeterioration, @cbConcreteJointSeparation, 
        @cbConcreteJointCracking, @cbConcreteBarrelAlignment, @cbConcreteInfiltrationExfiltration, @cbMetalShape, @cbMetalSurfaceDamage, @cbMetalAbrasion, 
        @cbMetalCorrosion, @cbMetalJointSeparation, @cbMetalSeamAlignment, @cbMetalSeamBoltsFasteners, @cbMetalSeamBoltHoles, @cbMetalBarrelAlignment, 
        @cbMetalInfiltrationExfiltration, @cbPlasticShape, @cbPlasticSurfaceDamage, @cbPlasticBucklingSplitsCracking, @cbPlasticJointSeparation, 
        @cbPlasticBarrelAlignment, @cbPlasticInfiltrationExfiltration, @cbMasonryUnitsMovement, @cbMasonryMortar, @cbMasonryEfflorescence, @cbTimberDistortion, 
        @cbTimberAbrasionImpactDamage, @cbTimberStructuralCracks, @cbTimberChecksShakes, @cbTimberDelamination, @cbTimberDecay, @cbTimberConnectionsMissingMembers, 
        @Inspector, @Memo, @IsNew)";


            // @InspectionID is bound to IDNew, not inspection.ID. A new inspection is stored under
            // the computed number, but the object passed in still carries ID 0 after the call.
            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, queryString,
                "@CulvertID", inspection.CulvertID,
                "@InspectionID", IDNew,
                "@InspectionDate", inspection.InspectionDate,
                "@VicinityAndAppurtenantStructures", inspection.VicinityAndAppurtenantStructures,
                //VAS Roadway
                "@vasRoadway", inspection.vasRoadway,
                "@vasRoadwayPavement", inspection.vasRoadwayPavement,
                "@vasRoadwayShoulders", inspection.vasRoadwayShoulders,
                "@vasRoadwayGuardrail", inspection.vasRoadwayGuardrail,
                "@vasRoadwaySlopeStability", inspection.vasRoadwaySlopeStability,
                "@vasRoadwayEmbankmentErosion", inspection.vasRoadwayEmbankmentErosion,
               //VAS Channel Scour
                "@vasChannelScour", inspection.vasChannelScour,
                "@vasChannelScourChannelAlignment", inspection.vasChannelScourChannelAlignment,
                "@vasChannelScourBankErosion", inspection.vasChannelScourBankErosion,
                "@vasChannelScourExistingProtection", inspection.vasChannelScourExistingProtection,
                "@vasChannelScourBlockage", inspection.vasChannelScourBlockage,
                //VAS End Treatments
                "@vasEndTreatments", inspection.vasEndTreatments,
                "@vasEndTreatmentsConcreteDamage", inspection.vasEndTreatmentsConcreteDamage,
                "@vasEndTreatmentsConcreteCracking", inspection.vasEndTreatmentsConcreteCracking,
                "@vasEndTreatmentsMetalCorrosion", inspection.vasEndTreatmentsMetalCorrosion,
                "@vasEndTreatmentsMetalDeformation", inspection.vasEndTreatmentsMetalDeformation,
                "@vasEndTreatmentsScour", inspection.vasEndTreatmentsScour,
                "@vasEndTreatmentsSettlement", inspection.vasEndTreatmentsSettlement,
                
                //Culvert barrel
                "@CulvertBarrel", inspection.CulvertBarrel,
	            //Concrete
                "@cbConcreteSlabbing", inspection.cbConcreteSlabbing,
                "@cbConcreteCracking", inspection.cbConcreteCracking,
                "@cbConcreteDeterioration", inspection.cbConcreteDeterioration,
                "@cbConcreteJointSeparation", inspection.cbConcreteJointSeparation,
                "@cbConcreteJointCracking", inspection.cbConcreteJointCracking,
                "@cbConcreteBarrelAlignment", inspection.cbConcreteBarrelAlignment,
                "@cbConcreteInfiltrationExfiltration", inspection.cbConcreteInfiltrationExfiltration,
	            //Metal
                "@cbMetalShape", inspection.cbMetalShape,
                "@cbMetalSurfaceDamage", inspection.cbMetalSurfaceDamage,
                "@cbMetalAbrasion", inspection.cbMetalAbrasion,
                "@cbMetalCorrosion", inspection.cbMetalCorrosion,
                "@cbMetalJointSeparation", inspection.cbMetalJointSeparation,
                "@cbMetalSeamAlignment", inspection.cbMetalSeamAlignment,
                "@cbMetalSeamBoltsFasteners", inspection.cbMetalSeamBoltsFasteners,
                "@cbMetalSeamBoltHoles", inspection.cbMetalSeamBoltHoles,
                "@cbMetalBarrelAlignment", inspection.cbMetalBarrelAlignment,
                "@cbMetalInfiltrationExfiltration", inspection.cbMetalInfiltrationExfiltration,
	            //Plastic
                "@cbPlasticShape", inspection.cbPlasticShape,
                "@cbPlasticSurfaceDamage", inspection.cbPlasticSurfaceDamage,
                "@cbPlasticBucklingSplitsCracking", inspection.cbPlasticBucklingSplitsCracking,
                "@cbPlasticJointSeparation", inspection.cbPlasticJointSeparation,
                "@cbPlasticBarrelAlignment", inspection.cbPlasticBarrelAlignment,
                "@cbPlasticInfiltrationExfiltration", inspection.cbPlasticInfiltrationExfiltration,
	            //Masonry
                "@cbMasonryUnitsMovement", inspection.cbMasonryUnitsMovement,
                "@cbMasonryMortar", inspection.cbMasonryMortar,
                "@cbMasonryEfflorescence", inspection.cbMasonryEfflorescence,
	            //Wood
                "@cbTimberDistortion", inspection.cbTimberDistortion,
                "@cbTimberAbrasionImpactDamage", inspection.cbTimberAbrasionImpactDamage,
                "@cbTimberStructuralCracks", inspection.cbTimberStructuralCracks,
                "@cbTimberChecksShakes", inspection.cbTimberChecksShakes,
                "@cbTimberDelamination", inspection.cbTimberDelamination,
                "@cbTimberDecay", inspection.cbTimberDecay,
                "@cbTimberConnectionsMissingMembers", inspection.cbTimberConnectionsMissingMembers,
                "@Inspector", inspection.Inspector,
                "@Memo", inspection.Memo.ToSafeString(),
                "@IsNew", inspection.IsNew
                );
         
            // The parent culvert is flagged after every save, new or edited. Delete on its own
            // does not set this flag.
            DALUtils.Inline.ExecuteNonQuery(ConnectionProvider, "UPDATE Culvert SET IsUpdated=1 WHERE Culvert.ID = @CulvertID", "@CulvertID", inspection.CulvertID);

        }
    }
}
