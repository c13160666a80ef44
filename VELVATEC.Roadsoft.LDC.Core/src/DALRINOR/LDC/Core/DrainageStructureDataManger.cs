/*
 * Keeps an Inspected flag in the drainage-structure feature table in step with the current
 * structure's inspections, and colours that map layer by the flag. The constructor does its work
 * only when the entity initializer's type is DrainageStructure: it adds the column if it is
 * missing, registers a red and a green legend query, and hooks CurrentDataChanged. When the
 * current entity changes, a handler subscribes to that structure's Inspections collection. Adding
 * an editable inspection sets the flag to 1. Removing an inspection sets it to 0 when no editable
 * inspection remains. Both paths then redraw the layer.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;

using DALRINOR.Common.DB.PCL;
using DALRINOR.MapComponent;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01;

using VELVATEC.Tatuk;
using VELVATEC.Roadsoft;


namespace DALRINOR.LDC.Core
{
    public class DrainageStructureDataManger<T> : EntityMirrorDataManager<T> where T : class, IMirrorableShapeEntity, new()
    {
        /// <summary>
        /// Compared against the initializer's type so that other entity types get only the base
        /// behaviour, with no schema, legend or event changes.
        /// </summary>
        public static Type ENTITY_TYPE = typeof(DrainageStructure);

        public DrainageStructureDataManger(RoadsoftShapeDBSet<T> shapeDBSet) : base(shapeDBSet)
        {
            if (shapeDBSet.EntityInitializer.Type != ENTITY_TYPE) { return; }

            DataRow rows = DALUtils.Inline.GetDataRow(shapeDBSet.ConnectionProvider, @"SELECT COUNT(*) FROM pragma_table_info('TTK_Storm_DrainageStructure_FEA') WHERE name='Inspected'");
            if (rows != null && int.Parse(rows.ItemArray[0].ToString()) == 0)
            {
                // ADD COLUMN leaves existing rows NULL, so the UPDATE backfills 0 and every
                // pre-existing structure starts out drawn as uninspected.
                DALUtils.Inline.ExecuteNonQuery(shapeDBSet.ConnectionProvider, @"ALTER TABLE TTK_Storm_DrainageStructure_FEA 
                                                                              ADD COLUMN Inspected BIT;
                                                                           UPDATE TTK_Storm_DrainageStructure_FEA
                                                                              SET Inspected = 0
                                                                              WHERE Inspected IS NULL");
            }

            //Make a legend based on inspected status
            LegendField inspectedfield = new LegendField(LegendFieldType.Attribute, "Inspected");
            // Features whose Inspected attribute matches "false" are drawn as 16-point red circles
            // with a solid black outline 3 wide.
            LegendValue inspectedValue = new LegendValue("false");
            LegendQuery query = new LegendQuery(inspectedfield, inspectedValue);
            VectorLayerLegendParameters legendParameters = LDCManager.MapLayers[_ShapeDBSet.RoadsoftLayerType.TatukLayerName].LegendManager.AddQuery(query);
            legendParameters.Point.Style = PointStyle.Circle;
            legendParameters.Point.Color = System.Drawing.Color.Red;
            legendParameters.Point.Size = 16;
            legendParameters.Point.OutlineColor = System.Drawing.Color.Black;
            legendParameters.Point.OutlineWidth = 3;
            legendParameters.Point.OutlinePattern = Pattern.Solid;
            // Same styling as the first query except LimeGreen, for features matching "true".
            inspectedfield = new LegendField(LegendFieldType.Attribute, "Inspected");
            inspectedValue = new LegendValue("true");
            query = new LegendQuery(inspectedfield, inspectedValue);
            legendParameters = LDCManager.MapLayers[_ShapeDBSet.RoadsoftLayerType.TatukLayerName].LegendManager.AddQuery(query);
            legendParameters.Point.Style = PointStyle.Circle;
            legendParameters.Point.Color = System.Drawing.Color.LimeGreen;
            legendParameters.Point.Size = 16;
            legendParameters.Point.OutlineColor = System.Drawing.Color.Black;
            legendParameters.Point.OutlineWidth = 3;
            legendParameters.Point.OutlinePattern = Pattern.Solid;


            // Hooked after the legend is built, so inspection changes only arrive once the layer's
            // queries exist.
            CurrentDataChanged += DrainageStructure_CurrentDataChanged;

        }

        /// <summary>
        /// Runs on every change of the current entity and adds a handler to that structure's
        /// Inspections; entities that are not DrainageStructure are ignored.
        /// </summary>
        private void DrainageStructure_CurrentDataChanged(object sender, EventArgs e)
        {
            if (CurrentEntity is DrainageStructure structure)
                structure.Inspections.CollectionChanged += DrainageStructure_Inspections_CollectionChanged;
        }

        private void DrainageStructure_Inspections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // when an inspection is added we need to update (for legend)

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Each added item is checked on its own, so a batch holding two editable
                // inspections runs the update and redraw twice.
                foreach (var i in e.NewItems)
                {
                    if ((i as DrainageStructureInspection).DataState.AllowEdit) {
                        try
                        {
                            // The row is chosen by CurrentEntity.ID, the structure whose
                            // collection raised the event when it was subscribed.
                            DALUtils.Inline.ExecuteNonQuery(LDCManager.ConnectionInfo, string.Format(@"UPDATE TTK_Storm_DrainageStructure_FEA 
		                                                                                 SET inspected=1 
		                                                                                 WHERE ID = {0}", CurrentEntity.ID)) ;

                            // The redraw lets the legend pick up the changed attribute at once.
                            LDCManager.MapLayers[_ShapeDBSet.RoadsoftLayerType.TatukLayerName].Update();
                        }
                        catch (Exception ex)
                        {

                            throw ex;
                        }

                    }
                }

            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                 // Tracks whether any inspection left in the collection is still editable.
                 bool canEdit = false;
              
                // Example: with one editable and one read-only inspection, removing the editable
                // one leaves canEdit false and the flag goes to 0; if an editable one remains, the
                // flag stays as it was.
                foreach (var i in (CurrentEntity as DrainageStructure).Inspections)
                {
                    if (i.DataState.AllowEdit)
                    {
                        canEdit = true;
                    }
                }

                if (!canEdit)
                {
                    try
                    {
                        // This branch only ever clears the flag; it is set to 1 only in the Add
                        // branch.
                        DALUtils.Inline.ExecuteNonQuery(LDCManager.ConnectionInfo, string.Format(@"UPDATE TTK_Storm_DrainageStructure_FEA 
		                                                                                 SET inspected=0 
		                                                                                 WHERE ID = {0}", CurrentEntity.ID));

                        LDCManager.MapLayers[_ShapeDBSet.RoadsoftLayerType.TatukLayerName].Update();
                    }
                    catch (Exception ex)
                    {

                        throw ex;
                    }

                }
            }
        }
    }

}
