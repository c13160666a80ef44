/*
 * Fills a SmartPropertyGrid with database statistics from a DBStatisticsViewModel, one root
 * category per data kind. A general information category always comes first. Each later category
 * appears only when the view model's matching presence flag is true, and rows reporting additions
 * or updates appear only when their count is above zero. Fixed categories attach rows to
 * view-model properties by name, while entity mirror modules get rows holding counts read from
 * keyed collections at call time. The label column is adjusted once, after everything is appended.
 */
using System;
using System.Linq;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Roadsoft.Shared.PCL;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.Shared {
	/// <summary>
	/// Utility functions to populate a SmartPropertyGrid for an DBStatisiticsViewModel
	/// </summary>
	public static class DatabaseStatisticsGridPopluator {

		/// <summary>
		/// Populate the smart property grid
		/// </summary>
		/// <param name="statusPropertyGrid">grid passed to populate</param>
		/// <param name="dbInfo">statistics view model passed</param>
		/// <param name="versionObject">object used to access version through various propertys</param>
		/// <param name="vesrionPropertyName">propery name used to access version information from the versionObject</param>
		public static void PopulateStatistics(PropertyGrid statusPropertyGrid, DBStatisticsViewModel dbInfo, object versionObject, string vesrionPropertyName) {
			// Everything below runs inside a try whose empty catch discards any exception, so a
			// failure part way through leaves the categories appended so far in the grid and skips
			// the label-column adjustment.
			try {
				// The general information category is appended unconditionally; its rows pass
				// dbInfo plus a property name string, so each string must match a member name of
				// the view model.
				PropertyEnumerator category = statusPropertyGrid.AppendRootCategory(0, "Database Information");
				PropertyEnumerator pe = statusPropertyGrid.AppendProperty(category, 0, "Map Information:", dbInfo, "ExposedFWInfo", string.Empty);
				pe = statusPropertyGrid.AppendProperty(category, 0, "Database Path:", dbInfo, "DBPath", string.Empty);
				// The version row reads from whatever object and property name the caller supplies
				// rather than from dbInfo.
				pe = statusPropertyGrid.AppendProperty(category, 0, "Roadsoft Version:", versionObject, vesrionPropertyName, string.Empty);

				// Road data rows carry no count checks, so all three mileage rows show whenever
				// road data is present, even when a value is zero.
				if(dbInfo.IsRoadDataPresent) {
					category = statusPropertyGrid.AppendRootCategory(0, "Road Data");
					pe = statusPropertyGrid.AppendProperty(category, 0, "Total Miles to Rate:", dbInfo, "ToRate", string.Empty);
					pe = statusPropertyGrid.AppendProperty(category, 0, "Total Miles Rated:", dbInfo, "TotalRated", string.Empty);
					pe = statusPropertyGrid.AppendProperty(category, 0, "Total Miles Not Yet Rated:", dbInfo, "Unrated", string.Empty);
				}

				// If we have culverts dump data from those tables
				if(dbInfo.IsCulvertDataPresent) {
					category = statusPropertyGrid.AppendRootCategory(0, "Culvert Data");
					pe = statusPropertyGrid.AppendProperty(category, 0, "Total Culverts:", dbInfo, "CulvertCount", string.Empty);
					// For example, a CulvertsAdded of 0 omits this row, while 4 appends it; the
					// same greater-than-zero test gates every optional row below.
					if(dbInfo.CulvertsAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Culverts Added:", dbInfo, "CulvertsAdded", string.Empty);
					}

					if(dbInfo.CulvertInspectionsAdded > 0) {
						// Labels need not echo property names: this "Culverts Rated" row shows
						// CulvertInspectionsAdded.
						pe = statusPropertyGrid.AppendProperty(category, 0, "Culverts Rated:", dbInfo, "CulvertInspectionsAdded", string.Empty);
					}

					if(dbInfo.CulvertMaintenanceAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Maintenance Added:", dbInfo, "CulvertMaintenanceAdded", string.Empty);
					}

					if(dbInfo.CulvertWorkOrdersAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Work Orders Added:", dbInfo, "CulvertWorkOrdersAdded", string.Empty);
					}

					if(dbInfo.CulvertWorkOrdersUpdated > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Work Orders Updated:", dbInfo, "CulvertWorkOrdersUpdated", string.Empty);
					}
				}

				// If we have Driveways dump data from those tables.
				if(dbInfo.IsDrivewayDataPresent) {
					category = statusPropertyGrid.AppendRootCategory(0, "Driveway Data");
					pe = statusPropertyGrid.AppendProperty(category, 0, "Total Driveways:", dbInfo, "DrivewayCount", string.Empty);
					if(dbInfo.DrivewaysAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Driveways Added:", dbInfo, "DrivewaysAdded", string.Empty);
					}
				}

				// If we have Guardrails dump data from those tables.
				if(dbInfo.IsGuardrailDataPresent) {
					category = statusPropertyGrid.AppendRootCategory(0, "Guardrail Data");
					pe = statusPropertyGrid.AppendProperty(category, 0, "Total Guardrails:", dbInfo, "GuardrailCount", string.Empty);
					if(dbInfo.GuardrailsAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Guardrails Added:", dbInfo, "GuardrailsAdded", string.Empty);
					}
				}

				// If we have Point Marks dump data from those tables.
				if(dbInfo.IsPointPavementMarkDataPresent) {
					category = statusPropertyGrid.AppendRootCategory(0, "Point Mark Data");
					pe = statusPropertyGrid.AppendProperty(category, 0, "Total Point Marks:", dbInfo, "PointMarkCount", string.Empty);
					if(dbInfo.PointMarksAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Point Marks Added:", dbInfo, "PointMarksAdded", string.Empty);
					}
				}

				// If we have Signs or Sign Supports dump data from those tables.
				if(dbInfo.IsSignDataPresent) {
					category = statusPropertyGrid.AppendRootCategory(0, "Sign Data");
					// One total row covers signs and supports together, while the optional rows
					// below split out supports, signs, inspections, maintenance, retro checks and
					// work orders.
					pe = statusPropertyGrid.AppendProperty(category, 0, "Total Signs/Supports:", dbInfo, "SignSupportCount", string.Empty);
					if(dbInfo.SupportsAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Supports Added:", dbInfo, "SupportsAdded", string.Empty);
					}

					if(dbInfo.SignsAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Signs Added:", dbInfo, "SignsAdded", string.Empty);
					}

					if(dbInfo.SignInspectionsAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Inspections Added:", dbInfo, "SignInspectionsAdded", string.Empty);
					}

					if(dbInfo.SignMaintenanceAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Maintenance Added:", dbInfo, "SignMaintenanceAdded", string.Empty);
					}

					if(dbInfo.RetroVisualAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Retro Visual Inspections Added:", dbInfo, "RetroVisualAdded", string.Empty);
					}

					if(dbInfo.RetroMeasurementAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Retro Measurements Added:", dbInfo, "RetroMeasurementAdded", string.Empty);
					}

					if(dbInfo.SignWorkOrdersAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Work Orders Added:", dbInfo, "SignWorkOrdersAdded", string.Empty);
					}

					if(dbInfo.SignWorkOrdersUpdated > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Work Orders Updated:", dbInfo, "SignWorkOrdersUpdated", string.Empty);
					}
				}

				if(dbInfo.IsURCIDataPresent) {
					category = statusPropertyGrid.AppendRootCategory(0, "URCI Sample Data");

					pe = statusPropertyGrid.AppendProperty(category, 0, "Total URCI Samples:", dbInfo, "URCICount", string.Empty);
					if(dbInfo.URCIsAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "URCI Samples Added:", dbInfo, "URCIsAdded", string.Empty);
					}
				}

				if(dbInfo.IsLinearPavementMarkDataPresent) {
					category = statusPropertyGrid.AppendRootCategory(0, "Linear Mark Data");
					// Unlike the other categories, the leading row here reports segments collected
					// on rather than a total item count.
					pe = statusPropertyGrid.AppendProperty(category, 0, "Segments Collected On:", dbInfo, "LinearSegmentsCollectedOn", string.Empty);
					if(dbInfo.LinearMarksAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Linear Marks Added:", dbInfo, "LinearMarksAdded", string.Empty);
					}

					if(dbInfo.LinearMarkInspectionsAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Inspections Added:", dbInfo, "LinearMarkInspectionsAdded", string.Empty);
					}
				}

				// Sidewalks follow the culvert pattern: a total row, then added, inspection and
				// work order rows gated on their counts.
				if (dbInfo.IsSidewalkDataPresent) {
					category = statusPropertyGrid.AppendRootCategory(0, "Sidewalk Data");

					pe = statusPropertyGrid.AppendProperty(category, 0, "Total Sidewalks:", dbInfo, "SidewalkCount", string.Empty);
					if(dbInfo.SidewalksAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Sidewalks Added:", dbInfo, "SidewalksAdded", string.Empty);
					}

					if(dbInfo.SidewalkInspectionsAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Inspections Added:", dbInfo, "SidewalkInspectionsAdded", string.Empty);
					}

					if(dbInfo.SidewalkWorkOrdersAdded > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Work Orders Added:", dbInfo, "SidewalkWorkOrdersAdded", string.Empty);
					}

					if(dbInfo.SidewalkWorkOrdersUpdated > 0) {
						pe = statusPropertyGrid.AppendProperty(category, 0, "Work Orders Updated:", dbInfo, "SidewalkWorkOrdersUpdated", string.Empty);
					}
				}

				// Modules are filtered to entity mirror modules and copied to a list before the
				// loop; each module's Name is the key into the view model's keyed collections, and
				// its Description names the category and its rows.
				foreach(RoadsoftLayerType ml in RoadsoftLayerType.Modules.Where(ml => ml.IsEntityMirrorModule).ToList()) {
					//If we have data for this entity mirror module dump data from its tables.
					if(dbInfo.IsEMDataPresent[ml.Name]) {
						category = statusPropertyGrid.AppendRootCategory(0, ml.Description + " Data");
						// AppendManagedProperty receives the count value read at this moment,
						// typed as int, instead of an object and property name; for example, a
						// Description of "Culvert" yields "Culvert Data" and "Total Culverts:",
						// the plural made by appending "s".
						pe = statusPropertyGrid.AppendManagedProperty(category, 0, "Total " + ml.Description + "s:", typeof(int), dbInfo.EMItemCount[ml.Name], "");
						if(dbInfo.EMItemsAdded[ml.Name] > 0) {
							pe = statusPropertyGrid.AppendManagedProperty(category, 0, "Added " + ml.Description + "s:", typeof(int), dbInfo.EMItemsAdded[ml.Name], "");
						}

						if(dbInfo.EMInspectionsAdded[ml.Name] > 0) {
							pe = statusPropertyGrid.AppendManagedProperty(category, 0, "Inspections Added:", typeof(int), dbInfo.EMInspectionsAdded[ml.Name], "");
						}
						// At this point pe refers to the last row appended for this module, which
						// is the row whose ReadOnly flag is set.
						pe.Property.Value.ReadOnly = true;
					}
				}


				// This runs once, after every category is appended, so the label column adjustment
				// sees all labels, including the entity mirror ones.
				statusPropertyGrid.AdjustLabelColumn();

			} catch { }
		}
	}
}
