/*
 * Data-access contract for Project records, extending IDAL. Create takes costs, material amounts
 * and volumes as decimals, using SegmentLengthUnit for material units and ProjectVolumeUnit for
 * volume units, plus lookup values for contractor, material, priority, project number and status.
 * The Retrieve overloads return sortable binding lists of all or filtered by id, framework
 * segment, segment, status or priority, and RetrieveUIDs returns a List of Int32 uids for one
 * project.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.WinForms.BindingLists;
using System;
using System.Collections.Generic;
using System.Data;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
    public interface IProjectDAL : IDAL
    {
        Project Create(decimal actualCost, decimal actualMaterial, DateTime completionDate,
            ContractorLookupValue contractor, DateTime enteredDate, DateTime estimatedCompletionDate,
            decimal estimatedCost, decimal estimatedMaterial,
            MaterialLookupValue material, SegmentLengthUnit materialUnits,
            PriorityLookupValue priority, ProjectNumberLookupValue projectNumber,
            string projectReason, string shortDesc, StatusLookupValue status,
            decimal estimatedVolumeMaterial, decimal actualVolumeMaterial, ProjectVolumeUnit volumeUnits);

        SortableBindingList<Project> Retrieve();

        /// <summary>
        /// Returns a list even though it filters on a single id.
        /// </summary>
        SortableBindingList<Project> Retrieve(int id);

        SortableBindingList<Project> Retrieve(FrameworkSegment fwseg);

        SortableBindingList<Project> Retrieve(Segment segment);

        SortableBindingList<Project> Retrieve(StatusLookupValue status);

        SortableBindingList<Project> Retrieve(PriorityLookupValue priority);

        List<Int32> RetrieveUIDs(Project project);

        void Update(Project project);

        void Delete(Project project);

        void AddSelectedSegmentsToProject(Project project, bool useMap, int layerID, Guid sessionID);

        SortableBindingList<Project> PopulateList(DataTable projectT);
    }
}
