/*
 * Merges the lookup (zlk) tables of a road import into the main database: for each lookup it
 * reconciles codes in the prefixed import copy against the main table, rewrites the codes stored
 * in the import's road tables to match, drops import rows whose description already exists, and
 * inserts the rest. The same sequence repeats per lookup: select conflicting rows, renumber them
 * with fresh codes, remap matching descriptions, delete duplicates, then copy. Which road tables
 * and columns hold each code depends on whether tablePrefix equals RS_PREFIX, since the two
 * layouts store the codes differently. Custom-field lookups go through PopulateZLKHelper instead,
 * and the four generic lookups are merged only when userFieldsMatch is set.
 */
using DALRINOR.Common.DB.PCL;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using VELVATEC.Common.DB;
using static VELVATEC.Common.DB.DALUtils;

namespace VELVATEC.Roadsoft.Shared
{
	public static partial class ImportZLK
	{
		/// <summary>
		/// Every statement runs on trans, and the method never commits or rolls back, so a failure
		/// partway leaves that to the caller. tablePrefix names the imported copy of each table
		/// (tablePrefix + name), while the bare name is the main table. schema and addBracket are
		/// used only in the custom-field step; userFieldsMatch gates the generic lookups at the
		/// end.
		/// </summary>
		public static void PopulateRoadZLK(SqlTransaction trans, string tablePrefix, bool userFieldsMatch, string schema, bool addBracket)
		{
			// newIDStart and tempIDStart are reassigned inside every lookup section that has
			// conflicts, so no value carries over from one lookup to the next.
			var newIDStart = 0;
			var tempIDStart = 0;
			var query = string.Empty;
			// These five names are reset at the start of each lookup section; a section that
			// leaves one unset inherits the previous section's value.
			string zlkTable;
			string zlkField;
			string zlkDesc;
			string roadTable;
			string roadField;

			// Curb and gutter type: the first of the repeated merge sections, which the later
			// sections follow step for step.
			zlkTable = "zlkROAD_CurbAndGutter";
			zlkField = "Code";
			zlkDesc = "Description";
			// In the RS_PREFIX layout the code is held in its own table (ROAD_CurbGutter.Type);
			// otherwise it is a ROAD_Segment column. In both cases the column exists twice, with
			// an L and an R suffix.
			if (tablePrefix == RS_PREFIX)
			{
				roadTable = "ROAD_CurbGutter";
				roadField = "Type";
			}
			else
			{
				roadTable = "ROAD_Segment";
				roadField = "CurbGutter";
			}

			// Finds import rows (A) whose code is already used in the main table (B) for a
			// different description, and whose description is not yet anywhere in the main table
			// (C). These are the rows that must be given new codes; rows whose description already
			// exists are left to the description-same step below.
			query = "SELECT A.* FROM " + tablePrefix + zlkTable + " A WHERE exists (select B." + zlkField + " from " + zlkTable + " B where A." + zlkField + "=B." + zlkField + " and A." + zlkDesc + "<>B." + zlkDesc + ")" +
                     "                  AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlkTable + " C) ";
			using (DataTable dDesc = Inline.GetDataTable(trans, query))
			{
				// With no conflicting rows, neither GenerateNewID is called and no codes are
				// renumbered.
				if (dDesc.Rows.Count > 0)
				{
					newIDStart = GenerateNewID(trans, zlkTable, zlkField);   //Figure out the range
					tempIDStart = GenerateNewID(trans, tablePrefix + zlkTable, zlkField);    //Figure out the range
					// The new codes must be free in both the main and the import table, so the
					// larger start wins: if the main table gives 12 and the import gives 9,
					// numbering starts at 12, and three conflicting rows get 12, 13 and 14.
					if (newIDStart > tempIDStart)
						tempIDStart = newIDStart;
					foreach (DataRow dr in dDesc.Rows)
					{
						int intCode;
						// The return value is not checked, so a code that is not an integer leaves
						// intCode at 0 and that 0 is what is passed on.
						int.TryParse(dr[zlkField].ToString(), out intCode);
						// The lookup row and both referencing road columns all receive the same
						// new code and old code, so the import's road rows keep pointing at the
						// renamed lookup entry.
						Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkField, tempIDStart, intCode, "", false);
						Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, roadField + "L", tempIDStart, intCode, "", false);
						Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, roadField + "R", tempIDStart, intCode, "", false);
						// Advancing once per conflicting row keeps each new code distinct within
						// this lookup.
						tempIDStart++;
					}
				}
			}
			// This runs after renumbering and before Delete_DescriptionSame, because it needs the
			// import rows whose description matches a main-table row and those rows are removed in
			// the next step.
			Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, roadField + "L", zlkTable, zlkField, zlkDesc, "", false);
			Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, roadField + "R", zlkTable, zlkField, zlkDesc, "", false);

			// Deleting the import rows whose description is already present must precede the
			// insert, or those entries would be copied into the main table a second time.
			Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDesc, false);
			// SELECT * with no column list relies on the import table having the same columns in
			// the same order as the main table.
			Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);
			

			// Curb reveal lookup, merged like curb and gutter type; in the RS_PREFIX layout it
			// lives in ROAD_CurbGutter.Reveal, otherwise in ROAD_Segment.CurbGutterReveal, each
			// with L and R columns.
			zlkTable = "zlkROAD_CurbReveal";
			zlkField = "Code";
			zlkDesc = "Description";
			if (tablePrefix == RS_PREFIX)
			{
				roadTable = "ROAD_CurbGutter";
				roadField = "Reveal";
			}
			else
			{
				roadTable = "ROAD_Segment";
				roadField = "CurbGutterReveal";
			}

			query = "SELECT A.* FROM " + tablePrefix + zlkTable + " A WHERE exists (select B." + zlkField + " from " + zlkTable + " B where A." + zlkField + "=B." + zlkField + " and A." + zlkDesc + "<>B." + zlkDesc + ")" +
                     "                  AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlkTable + " C) ";
			using (DataTable dDesc = Inline.GetDataTable(trans, query))
			{
				if (dDesc.Rows.Count > 0)
				{
					newIDStart = GenerateNewID(trans, zlkTable, zlkField);   //Figure out the range
					tempIDStart = GenerateNewID(trans, tablePrefix + zlkTable, zlkField);    //Figure out the range
					if (newIDStart > tempIDStart)
						tempIDStart = newIDStart;
					foreach (DataRow dr in dDesc.Rows)
					{
						int intCode;
						int.TryParse(dr[zlkField].ToString(), out intCode);
						Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkField, tempIDStart, intCode, "", false);
						Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, roadField + "L", tempIDStart, intCode, "", false);
						Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, roadField + "R", tempIDStart, intCode, "", false);
						tempIDStart++;
					}
				}
			}
			Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, roadField + "L", zlkTable, zlkField, zlkDesc, "", false);
			Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, roadField + "R", zlkTable, zlkField, zlkDesc, "", false);

			Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDesc, false);
			Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);


			// Curb and gutter configuration lookup, following the same table and L/R column
			// pattern as the two sections above.
			zlkTable = "zlkROAD_CurbGutterConfig";
			zlkField = "Code";
			zlkDesc = "Description";
			if (tablePrefix == RS_PREFIX)
			{
				roadTable = "ROAD_CurbGutter";
				roadField = "Configuration";
			}
			else
			{
				roadTable = "ROAD_Segment";
				roadField = "CurbGutterConfig";
			}

			query = "SELECT A.* FROM " + tablePrefix + zlkTable + " A WHERE exists (select B." + zlkField + " from " + zlkTable + " B where A." + zlkField + "=B." + zlkField + " and A." + zlkDesc + "<>B." + zlkDesc + ")" +
                     "                  AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlkTable + " C) ";
			using (DataTable dDesc = Inline.GetDataTable(trans, query))
			{
				if (dDesc.Rows.Count > 0)
				{
					newIDStart = GenerateNewID(trans, zlkTable, zlkField);   //Figure out the range
					tempIDStart = GenerateNewID(trans, tablePrefix + zlkTable, zlkField);    //Figure out the range
					if (newIDStart > tempIDStart)
						tempIDStart = newIDStart;
					foreach (DataRow dr in dDesc.Rows)
					{
						int intCode;
						int.TryParse(dr[zlkField].ToString(), out intCode);
						Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkField, tempIDStart, intCode, "", false);
						Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, roadField + "L", tempIDStart, intCode, "", false);
						Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, roadField + "R", tempIDStart, intCode, "", false);
						tempIDStart++;
					}
				}
			}
			Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, roadField + "L", zlkTable, zlkField, zlkDesc, "", false);
			Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, roadField + "R", zlkTable, zlkField, zlkDesc, "", false);

			Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDesc, false);
			Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);


			// The restriction type column has the same name in both layouts, so only roadTable
			// depends on tablePrefix, and a single column is updated instead of an L/R pair.
			zlkTable = "zlkROAD_RestrictType";
			zlkField = "Code";
			zlkDesc = "Description";
			roadField = "RestrictType";
			if (tablePrefix == RS_PREFIX)
			{
				roadTable = "ROAD_Restriction";
			}
			else
			{
				roadTable = "ROAD_Segment";
			}

			query = "SELECT A.* FROM " + tablePrefix + zlkTable + " A WHERE exists (select B." + zlkField + " from " + zlkTable + " B where A." + zlkField + "=B." + zlkField + " and A." + zlkDesc + "<>B." + zlkDesc + ")" +
                     "                  AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlkTable + " C) ";
			using (DataTable dDesc = Inline.GetDataTable(trans, query))
			{
				if (dDesc.Rows.Count > 0)
				{
					newIDStart = GenerateNewID(trans, zlkTable, zlkField);   //Figure out the range
					tempIDStart = GenerateNewID(trans, tablePrefix + zlkTable, zlkField);    //Figure out the range
					if (newIDStart > tempIDStart)
						tempIDStart = newIDStart;
					foreach (DataRow dr in dDesc.Rows)
					{
						int intCode;
						int.TryParse(dr[zlkField].ToString(), out intCode);
						Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkField, tempIDStart, intCode, "", false);
						Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, roadField, tempIDStart, intCode, "", false);
						tempIDStart++;
					}
				}
			}
			Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, roadField, zlkTable, zlkField, zlkDesc, "", false);

			Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDesc, false);
			Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);


			// Shoulder type is referenced by four columns whose names differ by layout, so this
			// section names them directly in both branches and never reads roadField, which still
			// holds the value set in the previous section.
			zlkTable = "zlkROAD_ShoulderType";
			zlkField = "Code";
			zlkDesc = "Description";
			if (tablePrefix == RS_PREFIX)
			{
				roadTable = "ROAD_Shoulder";
			}
			else
			{
				roadTable = "ROAD_Segment";
			}

			query = "SELECT A.* FROM " + tablePrefix + zlkTable + " A WHERE exists (select B." + zlkField + " from " + zlkTable + " B where A." + zlkField + "=B." + zlkField + " and A." + zlkDesc + "<>B." + zlkDesc + ")" +
                     "                  AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlkTable + " C) ";
			using (DataTable dDesc = Inline.GetDataTable(trans, query))
			{
				if (dDesc.Rows.Count > 0)
				{
					newIDStart = GenerateNewID(trans, zlkTable, zlkField);   //Figure out the range
					tempIDStart = GenerateNewID(trans, tablePrefix + zlkTable, zlkField);    //Figure out the range
					if (newIDStart > tempIDStart)
						tempIDStart = newIDStart;
					foreach (DataRow dr in dDesc.Rows)
					{
						int intCode;
						int.TryParse(dr[zlkField].ToString(), out intCode);

						// The RS_PREFIX layout uses TypeL1/TypeR1/TypeL2/TypeR2 in ROAD_Shoulder;
						// the other uses L1ShType/L2ShType/R1ShType/R2ShType in ROAD_Segment. All
						// four columns must receive the new code, or rows that use the code in a
						// column left out keep the old value.
						if (tablePrefix == RS_PREFIX)
						{
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkField, tempIDStart, intCode, "", false);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, "TypeL1", tempIDStart, intCode, "", false);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, "TypeR1", tempIDStart, intCode, "", false);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, "TypeL2", tempIDStart, intCode, "", false);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, "TypeR2", tempIDStart, intCode, "", false);							
						}
						else 
						{
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkField, tempIDStart, intCode, "", false);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, "L1ShType", tempIDStart, intCode, "", false);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, "L2ShType", tempIDStart, intCode, "", false);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, "R1ShType", tempIDStart, intCode, "", false);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, "R2ShType", tempIDStart, intCode, "", false);							
						}
						tempIDStart++;
					}
				}
			}
			// The description-same remap covers the same four columns as the renumbering above,
			// chosen by the same layout test.
			if (tablePrefix == RS_PREFIX)
			{
				Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, "TypeL1", zlkTable, zlkField, zlkDesc, "", false);
				Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, "TypeR1", zlkTable, zlkField, zlkDesc, "", false);
				Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, "TypeL2", zlkTable, zlkField, zlkDesc, "", false);
				Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, "TypeR2", zlkTable, zlkField, zlkDesc, "", false);
			}
			else 
			{
				Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, "L1ShType", zlkTable, zlkField, zlkDesc, "", false);
				Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, "L2ShType", zlkTable, zlkField, zlkDesc, "", false);
				Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, "R1ShType", zlkTable, zlkField, zlkDesc, "", false);
				Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, "R2ShType", zlkTable, zlkField, zlkDesc, "", false);
			}

			Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDesc, false);
			Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);
			
			// The rating purpose lookup and the pavement design lookups are merged only in the
			// RS_PREFIX layout; the other layout has no step for them here.
			if (tablePrefix == RS_PREFIX)
			{
				// This lookup's name has no zlk prefix, but the same prefixed-copy rule applies:
				// tablePrefix + "ROAD_zlk_RatingPurpose" is the import side.
				zlkTable = "ROAD_zlk_RatingPurpose";
				zlkField = "Code";
				zlkDesc = "Description";
				roadField = "Purpose";

				query = "SELECT A.* FROM " + tablePrefix + zlkTable + " A WHERE exists (select B." + zlkField + " from " + zlkTable + " B where A." + zlkField + "=B." + zlkField + " and A." + zlkDesc + "<>B." + zlkDesc + ")" +
                     "                  AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlkTable + " C) ";
				using (DataTable dDesc = Inline.GetDataTable(trans, query))
				{
					if (dDesc.Rows.Count > 0)
					{
						newIDStart = GenerateNewID(trans, zlkTable, zlkField);   //Figure out the range
						tempIDStart = GenerateNewID(trans, tablePrefix + zlkTable, zlkField);    //Figure out the range
						if (newIDStart > tempIDStart)
							tempIDStart = newIDStart;
						foreach (DataRow dr in dDesc.Rows)
						{
							int intCode;
							int.TryParse(dr[zlkField].ToString(), out intCode);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkField, tempIDStart, intCode, "", false);
							// Rating purpose codes are referenced from ROAD_History.Purpose, not
							// from the road table chosen earlier, so the table name is passed
							// directly.
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, "ROAD_History", roadField, tempIDStart, intCode, "", false);
							tempIDStart++;
						}
					}
				}
				Update_DescriptionSame_CodeDifferent(trans, tablePrefix, "ROAD_History", roadField, zlkTable, zlkField, zlkDesc, "", false);

				Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDesc, false);
				Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);
				// Runs after rating purpose has been fully merged and copied, still inside the
				// same transaction.
				PopulateRoadPavementDesignZLK(trans, tablePrefix);
			}

			// The brackets make "CustomFields.CustomColumn" with the prefix a single identifier,
			// not a schema-qualified name. Only custom columns of ROAD_SegmentCustomFields in
			// schema dbo with CustomTypeID 1 are selected.
			query = "SELECT * FROM [" + tablePrefix + "CustomFields.CustomColumn] WHERE [Table]='ROAD_SegmentCustomFields' AND [Schema]='dbo' AND [CustomTypeID] = 1";
			using (var d = Inline.GetDataTable(trans, query, null))
			{
				foreach (var dr in d.Rows.Cast<DataRow>())
				{
					// Each selected custom column names its own lookup table, keyed by ID instead
					// of Code, and the Name value is the ROAD_SegmentCustomFields column that
					// stores that lookup's IDs.
					zlkTable = dr.Field<string>("LookupTableName");
					zlkField = "ID";
					zlkDesc = "Description";
					var field = dr.Field<string>("Name");

					// A lookup table that does not exist as dbo.<name> in the main database is
					// skipped, so no merge is tried for it. The schema and addBracket arguments
					// are used only in this call.
					if (CommonDBUtils.TableExists(trans, "dbo." + zlkTable))
						PopulateZLKHelper(true, trans, new Table { prefix = tablePrefix, table = zlkTable, field = zlkField, schema = schema },
							new ZlkInfo { id = zlkField, desc = zlkDesc },
							new[] { new Table { prefix = tablePrefix, table = "ROAD_SegmentCustomFields", field = field, schema = schema } },
							addBracket, true);
				}
			}

			// The four generic lookups are merged only when userFieldsMatch is true; otherwise
			// their import rows are neither remapped nor copied.
			if (userFieldsMatch)
			{
				zlkTable = "zlkROAD_InvGeneric1";
				zlkField = "Code";
				zlkDesc = "Description";
				roadField = "Generic1";
				// In the RS_PREFIX layout the generic columns live in ROAD_GenericFields;
				// otherwise they are in ROAD_Segment.
				if (tablePrefix == RS_PREFIX)
				{
					roadTable = "ROAD_GenericFields";
				}
				else
				{
					roadTable = "ROAD_Segment";
				}
				query = "SELECT A.* FROM " + tablePrefix + zlkTable + " A WHERE exists (select B." + zlkField + " from " + zlkTable + " B where A." + zlkField + "=B." + zlkField + " and A." + zlkDesc + "<>B." + zlkDesc + ")" +
                     "                  AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlkTable + " C) ";
				using (DataTable dDesc = Inline.GetDataTable(trans, query))
				{
					if (dDesc.Rows.Count > 0)
					{
						newIDStart = GenerateNewID(trans, zlkTable, zlkField);   //Figure out the range
						tempIDStart = GenerateNewID(trans, tablePrefix + zlkTable, zlkField);    //Figure out the range
						if (newIDStart > tempIDStart)
							tempIDStart = newIDStart;
						foreach (DataRow dr in dDesc.Rows)
						{
							int intCode;
							int.TryParse(dr[zlkField].ToString(), out intCode);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkField, tempIDStart, intCode, "", false);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, roadField, tempIDStart, intCode, "", false);
							tempIDStart++;
						}
					}
				}
				Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, roadField, zlkTable, zlkField, zlkDesc, "", false);

				Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDesc, false);
				Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);


				// Generic2 through Generic4 do not set roadTable again; they reuse the table
				// chosen in the Generic1 section.
				zlkTable = "zlkROAD_InvGeneric2";
				zlkField = "Code";
				zlkDesc = "Description";
				roadField = "Generic2";

				query = "SELECT A.* FROM " + tablePrefix + zlkTable + " A WHERE exists (select B." + zlkField + " from " + zlkTable + " B where A." + zlkField + "=B." + zlkField + " and A." + zlkDesc + "<>B." + zlkDesc + ")" +
                     "                  AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlkTable + " C) ";
				using (DataTable dDesc = Inline.GetDataTable(trans, query))
				{
					if (dDesc.Rows.Count > 0)
					{
						newIDStart = GenerateNewID(trans, zlkTable, zlkField);   //Figure out the range
						tempIDStart = GenerateNewID(trans, tablePrefix + zlkTable, zlkField);    //Figure out the range
						if (newIDStart > tempIDStart)
							tempIDStart = newIDStart;
						foreach (DataRow dr in dDesc.Rows)
						{
							int intCode;
							int.TryParse(dr[zlkField].ToString(), out intCode);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkField, tempIDStart, intCode, "", false);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, roadField, tempIDStart, intCode, "", false);
							tempIDStart++;
						}
					}
				}
				Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, roadField, zlkTable, zlkField, zlkDesc, "", false);

				Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDesc, false);
				Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

				// Same merge as Generic2, for the Generic3 lookup and column.
				zlkTable = "zlkROAD_InvGeneric3";
				zlkField = "Code";
				zlkDesc = "Description";
				roadField = "Generic3";

				query = "SELECT A.* FROM " + tablePrefix + zlkTable + " A WHERE exists (select B." + zlkField + " from " + zlkTable + " B where A." + zlkField + "=B." + zlkField + " and A." + zlkDesc + "<>B." + zlkDesc + ")" +
                     "                  AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlkTable + " C) ";
				using (DataTable dDesc = Inline.GetDataTable(trans, query))
				{
					if (dDesc.Rows.Count > 0)
					{
						newIDStart = GenerateNewID(trans, zlkTable, zlkField);   //Figure out the range
						tempIDStart = GenerateNewID(trans, tablePrefix + zlkTable, zlkField);    //Figure out the range
						if (newIDStart > tempIDStart)
							tempIDStart = newIDStart;
						foreach (DataRow dr in dDesc.Rows)
						{
							int intCode;
							int.TryParse(dr[zlkField].ToString(), out intCode);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkField, tempIDStart, intCode, "", false);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, roadField, tempIDStart, intCode, "", false);
							tempIDStart++;
						}
					}
				}
				Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, roadField, zlkTable, zlkField, zlkDesc, "", false);

				Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDesc, false);
				Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);

				// Last generic lookup, with the same steps and the same roadTable as the sections
				// above.
				zlkTable = "zlkROAD_InvGeneric4";
				zlkField = "Code";
				zlkDesc = "Description";
				roadField = "Generic4";

				query = "SELECT A.* FROM " + tablePrefix + zlkTable + " A WHERE exists (select B." + zlkField + " from " + zlkTable + " B where A." + zlkField + "=B." + zlkField + " and A." + zlkDesc + "<>B." + zlkDesc + ")" +
                     "                  AND A." + zlkDesc + " not in(select C." + zlkDesc + " from " + zlkTable + " C) ";
				using (DataTable dDesc = Inline.GetDataTable(trans, query))
				{
					if (dDesc.Rows.Count > 0)
					{
						newIDStart = GenerateNewID(trans, zlkTable, zlkField);   //Figure out the range
						tempIDStart = GenerateNewID(trans, tablePrefix + zlkTable, zlkField);    //Figure out the range
						if (newIDStart > tempIDStart)
							tempIDStart = newIDStart;
						foreach (DataRow dr in dDesc.Rows)
						{
							int intCode;
							int.TryParse(dr[zlkField].ToString(), out intCode);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, zlkTable, zlkField, tempIDStart, intCode, "", false);
							Update_DescriptionDifferent_CodeSame(trans, tablePrefix, roadTable, roadField, tempIDStart, intCode, "", false);
							tempIDStart++;
						}
					}
				}
				Update_DescriptionSame_CodeDifferent(trans, tablePrefix, roadTable, roadField, zlkTable, zlkField, zlkDesc, "", false);

				Delete_DescriptionSame(trans, tablePrefix, zlkTable, zlkDesc, false);
				Inline.ExecuteNonQuery(trans, "INSERT INTO " + zlkTable + " SELECT * FROM " + tablePrefix + zlkTable);
			}
		}
	}
}
