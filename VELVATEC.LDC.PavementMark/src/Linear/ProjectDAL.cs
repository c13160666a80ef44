/*
 * Maps pavement-marking projects between the LMARK_Project table and Project objects, running SQL
 * through the Inline helper over the connection provider passed to the constructor. Every read
 * runs one of the SELECT constants into a DataTable. PopulateList then turns each row into a
 * Project through PopulateProject, which resolves stored integer IDs into lookup values and parses
 * text dates. Create and Update send the same set of columns as parameters, and Create takes the
 * new row ID from the scalar its insert statement returns. Projects are tied to framework segments
 * through the LMARK_ProjectFWSegMst link table, which the segment queries and RetrieveUIDs both
 * join on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.WinForms.BindingLists;
using static VELVATEC.Common.DB.DALUtils;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.LDC.PavementMark.Linear
{
   /// <summary>
   /// Keeps no state of its own beyond the connection provider handed to DALBase, so its methods
   /// can be called in any order and one instance can serve any mix of reads and writes.
   /// </summary>
   public class ProjectDAL : DALBase, IProjectDAL
   {
      /// <summary>
      /// Runs as two statements: the INSERT, then a SELECT of last_insert_rowid(). The scalar
      /// Create reads back is therefore the ID SQLite assigned to the row just inserted.
      /// </summary>
      private const string _CREATE =
         @"INSERT INTO LMARK_Project (EnteredDate, CompletionEstimate, CompletionDate, ProjectNumber, Contractor, Status, Priority, Material, MaterialUnits, 
                           EstimatedCost, ActualCost, EstimatedMaterial, ActualMaterial, ShortDesc, ProjectReason, EstimatedVolumeMaterial, ActualVolumeMaterial, VolumeMaterialUnit) 
            VALUES(@EnteredDate, @CompletionEstimate, @CompletionDate, @ProjectNumber, @Contractor, @Status, @Priority, @Material, @MaterialUnits, 
                           @EstimatedCost, @ActualCost, @EstimatedMaterial, @ActualMaterial, @ShortDesc, @ProjectReason, @EstimatedVolumeMaterial, @ActualVolumeMaterial, @VolumeMaterialUnit); 
            SELECT last_insert_rowid() AS [ID]";

      /// <summary>
      /// This column list is repeated in every retrieve query and must include each name
      /// PopulateProject reads. A column added to the table needs adding to all five SELECTs, to
      /// _CREATE and to _UPDATE.
      /// </summary>
      private const string _RETRIEVE =
         @"SELECT ID, EnteredDate, CompletionEstimate, CompletionDate, ProjectNumber, Contractor, Status, Priority, Material, MaterialUnits, 
                           EstimatedCost, ActualCost, EstimatedMaterial, ActualMaterial, ShortDesc, ProjectReason, EstimatedVolumeMaterial, ActualVolumeMaterial, VolumeMaterialUnit 
                  FROM LMARK_Project;";

      private const string _RETRIEVE_BY_ID =
         @"SELECT ID, EnteredDate, CompletionEstimate, CompletionDate, ProjectNumber, Contractor, Status, Priority, Material, MaterialUnits, 
                           EstimatedCost, ActualCost, EstimatedMaterial, ActualMaterial, ShortDesc, ProjectReason, EstimatedVolumeMaterial, ActualVolumeMaterial, VolumeMaterialUnit 
                  FROM LMARK_Project
                  WHERE ID=@ID;";

      private const string _RETRIEVE_BY_STATUS =
         @"SELECT ID, EnteredDate, CompletionEstimate, CompletionDate, ProjectNumber, Contractor, Status, Priority, Material, MaterialUnits, 
                           EstimatedCost, ActualCost, EstimatedMaterial, ActualMaterial, ShortDesc, ProjectReason, EstimatedVolumeMaterial, ActualVolumeMaterial, VolumeMaterialUnit 
                  FROM LMARK_Project
                  WHERE Status=@StatusID;";

      private const string _RETRIEVE_BY_PRIORITY =
         @"SELECT ID, EnteredDate, CompletionEstimate, CompletionDate, ProjectNumber, Contractor, Status, Priority, Material, MaterialUnits, 
                           EstimatedCost, ActualCost, EstimatedMaterial, ActualMaterial, ShortDesc, ProjectReason, EstimatedVolumeMaterial, ActualVolumeMaterial, VolumeMaterialUnit 
                  FROM LMARK_Project
                  WHERE Priority=@PriorityID;";

      /// <summary>
      /// Matches projects through the link table, so a project comes back once for each link row
      /// carrying that FWSegID. FWSegID is unqualified and is resolved against the joined tables.
      /// </summary>
      private const string _RETRIEVE_BY_FWSEGID =
         @"SELECT ID, EnteredDate, CompletionEstimate, CompletionDate, ProjectNumber, Contractor, Status, Priority, Material, MaterialUnits, 
                           EstimatedCost, ActualCost, EstimatedMaterial, ActualMaterial, ShortDesc, ProjectReason, EstimatedVolumeMaterial, ActualVolumeMaterial, VolumeMaterialUnit 
                  FROM LMARK_Project
                     INNER JOIN LMARK_ProjectFWSegMst lpf ON lpf.ProjectID=LMARK_Project.ID
                  WHERE FWSegID=@FWSegID;";

      /// <summary>
      /// Overwrites every stored column except ID, so callers must supply a fully populated Project
      /// rather than only the fields that changed.
      /// </summary>
      private const string _UPDATE =
         @"UPDATE LMARK_Project SET 
                        EnteredDate=@EnteredDate, 
                        CompletionEstimate=@CompletionEstimate, CompletionDate=@CompletionDate, 
                        ProjectNumber=@ProjectNumber, Contractor=@Contractor, Status=@Status, Priority=@Priority, Material=@Material, MaterialUnits=@MaterialUnits,
                        EstimatedCost=@EstimatedCost, ActualCost=@ActualCost,  EstimatedMaterial=@EstimatedMaterial,  ActualMaterial=@ActualMaterial,
                        ShortDesc=@ShortDesc, ProjectReason=@ProjectReason, EstimatedVolumeMaterial=@EstimatedVolumeMaterial,
                        ActualVolumeMaterial=@ActualVolumeMaterial, VolumeMaterialUnit=@VolumeMaterialUnit
            WHERE ID=@ID;";

      public ProjectDAL(IDBConnectionProvider connectionProvider) : base(connectionProvider) { }

      /// <summary>
      /// The table must carry every column PopulateProject reads. An empty table yields an empty
      /// list, and the rows keep the order in which the query returned them.
      /// </summary>
      public SortableBindingList<Project> PopulateList(DataTable table)
      {
         var results = new SortableBindingList<Project>();
         foreach (DataRow dr in table.Rows)
         {
            results.Add(this.PopulateProject(dr));
         }

         return results;
      }

      private Project PopulateProject(DataRow row)
      {
          // SQLite returns integer columns as 64-bit values, so ID is read as long and narrowed to
          // the int that Project uses.
          var id = (int) row.Field<long>("ID");
          // Field<decimal> requires the cost and quantity columns to arrive as decimal. A
          // different stored type raises an invalid cast instead of being converted.
          var actualCost = row.Field<decimal>("ActualCost");
          var actualMaterial = row.Field<decimal>("ActualMaterial");
          var estimatedMaterial = row.Field<decimal>("EstimatedMaterial");
          var estimatedCost = row.Field<decimal>("EstimatedCost");
          var actualVolumeMaterial = row.Field<decimal>("ActualVolumeMaterial");
          var estimatedVolumeMaterial = row.Field<decimal>("EstimatedVolumeMaterial");
          // Dates are stored as text and parsed by DateTime.Parse under the current culture, so
          // all three columns must hold non-null, parseable strings.
          var completionDate = DateTime.Parse(row.Field<string>("CompletionDate"));
          var completionEstimate = DateTime.Parse(row.Field<string>("CompletionEstimate"));
          var entereddate = DateTime.Parse(row.Field<string>("EnteredDate"));
          // The foreign-key columns go through Convert.ToInt32, which accepts whatever numeric
          // type the provider returns. Each ID is then resolved against its lookup.
          var contractor = Lookups.ContractorLookup.GetByID(Convert.ToInt32(row["Contractor"]));
          var status = SharedLookups.StatusLookup.GetByID(Convert.ToInt32(row["Status"]));
          var priority = SharedLookups.PriorityLookup.GetByID(Convert.ToInt32(row["Priority"]));
          var material = Lookups.MaterialLookup.GetByID(Convert.ToInt32(row["Material"]));
          var lengthUnits = Convert.ToInt32(row["MaterialUnits"]);
          // A stored 0 in MaterialUnits is read as SegmentLengthUnit value 2, while any other
          // value passes through unchanged. For example, 0 becomes 2 and 3 stays 3. Volume units
          // get no such substitution.
          var units = (SegmentLengthUnit)(lengthUnits==0 ? 2 : lengthUnits);
          var volumeUnits = (ProjectVolumeUnit)Convert.ToInt32(row["VolumeMaterialUnit"]);
          // ProjectNumber is stored as an ID as well and is resolved through its lookup rather
          // than kept as a raw number.
          var projectNumber = Lookups.ProjectNumberLookup.GetByID(Convert.ToInt32(row["ProjectNumber"]));
          var shortDesc = row.Field<string>("ShortDesc");
          var projectReason = row.Field<string>("ProjectReason");

         // The argument order follows the Project constructor, not the column order of the query.
         // Create passes the same sequence.
         return new Project(actualCost, actualMaterial, completionDate, contractor, entereddate, completionEstimate,
                            estimatedCost, estimatedMaterial, id, material, units, priority, projectNumber,
                            projectReason, shortDesc, status,
            estimatedVolumeMaterial, actualVolumeMaterial, volumeUnits);
      }

      public Project Create(decimal actualCost, decimal actualMaterial, DateTime completionDate, ContractorLookupValue contractor,
                            DateTime enteredDate, DateTime estimatedCompletionDate, decimal estimatedCost, decimal estimatedMaterial,
                            MaterialLookupValue material, SegmentLengthUnit materialUnits, PriorityLookupValue priority,
                            ProjectNumberLookupValue projectNumber, string projectReason, string shortDesc, StatusLookupValue status,
          decimal estimatedVolumeMaterial, decimal actualVolumeMaterial, ProjectVolumeUnit volumeUnits)
      {
         // The scalar comes back as an object, so it goes through ToString and int.Parse to become
         // the ID. Lookup values are written by their ID only.
         var newID =
            int.Parse(
               Inline.GetScalar(
                  ConnectionProvider,
                  _CREATE,
                  "@EnteredDate", enteredDate,
                  "@CompletionEstimate", estimatedCompletionDate,
                  "@CompletionDate", completionDate,
                  "@ProjectNumber", projectNumber.ID,
                  "@Contractor", contractor.ID,
                  "@Status", status.ID,
                  "@Priority", priority.ID,
                  "@Material", material.ID,
                  "@MaterialUnits", materialUnits,
                  "@EstimatedCost", estimatedCost,
                  "@ActualCost", actualCost,
                  "@EstimatedMaterial", estimatedMaterial,
                  "@ActualMaterial", actualMaterial,
                  "@ShortDesc", shortDesc,
                  "@ProjectReason", projectReason,
                  "@EstimatedVolumeMaterial", estimatedVolumeMaterial,
                  "@ActualVolumeMaterial", actualVolumeMaterial,
                  "@VolumeMaterialUnit", (int) volumeUnits).ToString());

         // Builds the result from the arguments plus the new ID instead of re-reading the row, so
         // the returned object holds exactly what the caller passed in.
         return new Project(actualCost, actualMaterial, completionDate, contractor, enteredDate, estimatedCompletionDate,
                            estimatedCost, estimatedMaterial, newID, material, materialUnits, priority, projectNumber, projectReason, shortDesc, status,
            estimatedVolumeMaterial, actualVolumeMaterial, volumeUnits);
      }

      public SortableBindingList<Project> Retrieve() { return this.PopulateList(Inline.GetDataTable(this.ConnectionProvider, _RETRIEVE)); }

      /// <summary>
      /// Returns a list rather than a single Project, and the list is empty when no row has that
      /// ID.
      /// </summary>
      public SortableBindingList<Project> Retrieve(int id) { return this.PopulateList(Inline.GetDataTable(this.ConnectionProvider, _RETRIEVE_BY_ID, "@ID", id)); }

      public SortableBindingList<Project> Retrieve(FrameworkSegment fwseg)
      {
         // The framework segment's own ID is the key matched in the link table.
         return this.PopulateList(Inline.GetDataTable(this.ConnectionProvider, _RETRIEVE_BY_FWSEGID, "@FWSegID", fwseg.ID));
      }

      public SortableBindingList<Project> Retrieve(Segment segment)
      {
         // A Segment is matched through the framework segment it references, so every Segment
         // sharing that FWSegID yields the same projects.
         return this.PopulateList(Inline.GetDataTable(this.ConnectionProvider, _RETRIEVE_BY_FWSEGID, "@FWSegID", segment.FWSegID));
      }

      public SortableBindingList<Project> Retrieve(StatusLookupValue status)
      {
         // Only the lookup's ID is sent, so any StatusLookupValue with that ID selects the same
         // rows.
         return this.PopulateList(Inline.GetDataTable(this.ConnectionProvider, _RETRIEVE_BY_STATUS, "@StatusID", status.ID));
      }

      public SortableBindingList<Project> Retrieve(PriorityLookupValue priority)
      {
         // As with status, only the priority's ID reaches the query.
         return this.PopulateList(Inline.GetDataTable(this.ConnectionProvider, _RETRIEVE_BY_PRIORITY, "@PriorityID", priority.ID));
      }

      /// <summary>
      /// Finds the UIDs of features whose linear segment lies on any framework segment linked to
      /// the project. Features join to linear segments by ID, and linear segments join to the link
      /// table by FWSegID.
      /// </summary>
      public List<int> RetrieveUIDs(Project project)
      {
         var result =
            Inline.GetDataTable(
               this.ConnectionProvider,
               "SELECT DISTINCT UID \r\n" +
               "               FROM TTK_PMarkL_FEA \r\n" +
               "                  INNER JOIN LMARK_LinearSegment ON LMARK_LinearSegment.ID=TTK_PMarkL_FEA.ID\r\n" +
               "                  INNER JOIN LMARK_ProjectFWSegMst ON LMARK_LinearSegment.FWSegID=LMARK_ProjectFWSegMst.FWSegID\r\n" +
               "               WHERE ProjectID=@ProjectID",
               "@ProjectID",
               project.ID);

         // DISTINCT keeps each UID once even when several segments or links lead to it. A project
         // with no linked segments yields an empty list.
         var uids = new List<int>();
         foreach (DataRow dr in result.Rows)
         {
            uids.Add(Convert.ToInt32(dr["UID"]));
         }

         return uids;
      }

      public void Update(Project project)
      {
         // Matches by project.ID only, so if no row has that ID the statement changes nothing and
         // the method reports nothing back. The parameters mirror those sent by Create.
         Inline.ExecuteNonQuery(
            this.ConnectionProvider,
            _UPDATE,
            "@ID", project.ID,
            "@EnteredDate", project.EnteredDate,
            "@CompletionEstimate", project.EstimatedCompletionDate,
            "@CompletionDate", project.CompletionDate,
            "@ProjectNumber", project.ProjectNumber.ID,
            "@Contractor", project.Contractor.ID,
            "@Status", project.Status.ID,
            "@Priority", project.Priority.ID,
            "@Material", project.Material.ID,
            "@MaterialUnits", project.LengthMaterialUnit,
            "@EstimatedCost", project.EstimatedCost,
            "@ActualCost", project.ActualCost,
            "@EstimatedMaterial", project.EstimatedMaterial,
            "@ActualMaterial", project.ActualMaterial,
            "@ShortDesc", project.ShortDesc,
            "@ProjectReason", project.ProjectReason,
            "@EstimatedVolumeMaterial", project.EstimatedVolumeMaterial,
            "@ActualVolumeMaterial", project.ActualVolumeMaterial,
            "@VolumeMaterialUnit", (int) project.VolumeUnit);
      }

      /// <summary>
      /// Removes only the LMARK_Project row with that ID; this statement does not touch
      /// LMARK_ProjectFWSegMst.
      /// </summary>
      public void Delete(Project project) { Inline.ExecuteNonQuery(this.ConnectionProvider, "DELETE FROM LMARK_Project WHERE ID=@ID;", "@ID", project.ID); }

      public void AddSelectedSegmentsToProject(Project project, bool useMap, int layerID, Guid sessionID)
      {
         throw new NotImplementedException("This procedure requires the network builder and is not implemented for SQLite... Yet.");
      }
   }
}
