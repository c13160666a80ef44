/*
 * Builds two dockable list panels for the current sidewalk, one for work orders and one for
 * inspections, and returns them keyed by each panel's PersistString. For each panel it finds a
 * SidewalkModel property by name through reflection, reads the relationship name from its
 * ForeignAttribute, and backs an ActivityContent with the first matching resolver in
 * App.OM.Resolvers. The event handlers read currSidewalk() when they run, so they stamp the ID of
 * whichever sidewalk is current at that moment, then save and call dataUpdated so the caller can
 * refresh. Both panels dock right in auto-hide mode, cannot be closed, and share the lookup
 * handler and permissions.
 */
using System.Collections.Generic;
using VELVATEC.Roadsoft.Shared.Forms;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Roadsoft.Sidewalk.OM.PCL;
using System.Linq;
using DALRINOR.Common.Extensions.PCL;
using System;
using VELVATEC.Roadsoft.Shared.Forms.EntityMirroring;
using System.Collections;
using System.Reflection;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Entity.View.WinForms;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.Sidewalk
{
    internal static class SidwalkActivityBuilder
    {
        public static Dictionary<string, ModelListInitializationHelper> BuildSidewalkActivities(
            IRoadsoftShapeDBSet sidewalkDBSet, IRoadsoftModuleSettings settings, RoadsoftModuleType moduleType, 
            Action dataUpdated, Func<SidewalkModel> currSidewalk, 
            EventHandler<LookupEditEventArgs> lookupEditRequested, ModulePermissions modulePermissions, string crew)
        {
            var docks = new Dictionary<string, ModelListInitializationHelper>();

            PropertyInfo workOrderProp = typeof (SidewalkModel).GetRuntimeProperty("WorkOrders");
            ForeignAttribute workAttr = workOrderProp.GetCustomAttribute<ForeignAttribute>();
            // FirstOrDefault yields null when no resolver has this relationship name, and that
            // null is handed to the ActivityContent constructor as is.
            IRelationshipResolver workResolver = App.OM.Resolvers.FirstOrDefault(res => res.InputData.RelationshipName == workAttr.RelationshipName);
            ActivityContent<WorkOrder> worksContent = new ActivityContent<WorkOrder>(workResolver,settings) { TabText = typeof(WorkOrder).DisplayName(), 
                Icon = typeof(WorkOrder).GetIcon(), CloseButtonVisible = false};

            // On save, the sidewalk ID goes onto the work order's WorkOrderItem rather than onto
            // the work order itself. The model is then saved before listeners are told that the
            // data changed.
            worksContent.ModelSaved+=((sender, args) =>
                                                    {
                                                        var workOrder = (args.Model as WorkOrder);
                                                        workOrder.WorkOrderItem.SidewalkID = currSidewalk().ID;
                                                        (args.Model as IDatabaseEntity).Save();
                                                        dataUpdated();
                                                    });

            // Links each new work order to the current sidewalk before the panel works with it.
            worksContent.ModelCreating+=((sender, args) =>
                                                            (args.Model as WorkOrder).WorkOrderItem.SidewalkID = currSidewalk().ID);
            // After creation the binding context is saved, not the new model, and then the caller
            // is notified.
            worksContent.ModelCreated+=((sender, args) =>
                                                            {
                                                                var list = workOrderProp.GetValue(worksContent.BindingContext) as IList;
                                                                (worksContent.BindingContext as IDatabaseEntity).Save();
                                                                dataUpdated();
                                                            });
            // Deletion only notifies the caller; this handler saves nothing.
            worksContent.ModelDeleted += ((sender, args) =>
                                                        {
                                                            var list = workOrderProp.GetValue(worksContent.BindingContext) as IList;
                                                            dataUpdated();
                                                        });
            worksContent.LookupEditRequested += lookupEditRequested;
            worksContent.Permissions = modulePermissions;
            // Dictionary.Add throws an ArgumentException if the two panels report the same
            // PersistString.
            docks.Add(worksContent.PersistString, new ModelListInitializationHelper(worksContent, DockState.DockRightAutoHide));


            PropertyInfo inspectionProp = typeof(SidewalkModel).GetRuntimeProperty("Inspections");
            ForeignAttribute inspAttr = inspectionProp.GetCustomAttribute<ForeignAttribute>();
            IRelationshipResolver inspResolver = App.OM.Resolvers.FirstOrDefault(res => res.InputData.RelationshipName == inspAttr.RelationshipName);
            ActivityContent<Inspection> inspectionContent = new ActivityContent<Inspection>(inspResolver,settings) { TabText = typeof(Inspection).DisplayName(),
                Icon = typeof(Inspection).GetIcon(), CloseButtonVisible = false };

            inspectionContent.ModelSaved+=((sender, args) =>
                                                    {
                                                        var insp = (args.Model as Inspection);
                                                        // Unlike work orders, an inspection carries the
                                                        // sidewalk ID directly.
                                                        insp.SidewalkID = currSidewalk().ID;
                                                        (args.Model as IDatabaseEntity).Save();
                                                        dataUpdated();
                                                    });

            // The inspector is set to crew only when an inspection is created, so later saves
            // leave the stored value as it is.
            inspectionContent.ModelCreating+=((sender, args) =>
                                                            {
                                                                var insp = (args.Model as Inspection);
                                                                insp.SidewalkID = currSidewalk().ID;
                                                                insp.Inspector = crew;
                                                            });
            inspectionContent.ModelCreated+=((sender, args) =>
                                                            {
                                                                // As with work orders, the parent binding context is
                                                                // saved after a new inspection is created.
                                                                var list = inspectionProp.GetValue(inspectionContent.BindingContext) as IList;
                                                                (inspectionContent.BindingContext as IDatabaseEntity).Save();
                                                                dataUpdated();
                                                            });
            inspectionContent.ModelDeleted += ((sender, args) =>
                                                        {
                                                            var list = inspectionProp.GetValue(inspectionContent.BindingContext) as IList;
                                                            dataUpdated();
                                                        });

            inspectionContent.LookupEditRequested += lookupEditRequested;
            inspectionContent.Permissions = modulePermissions;
            docks.Add(inspectionContent.PersistString, new ModelListInitializationHelper(inspectionContent, DockState.DockRightAutoHide));

            // The caller gets exactly two entries, one for work orders and one for inspections.
            return docks;
        }
    }
}
