/*
 * Contract shared by water assets for install, depth, lifecycle, condition and failure-risk data,
 * with criticality kept as a settable integer alongside two criticality methods whose work is left
 * entirely to implementers.
 */
using System;
using System.ComponentModel.DataAnnotations;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;

namespace DALRINOR.Roadsoft.Stormwater.OM.PCL
{
    public interface IWaterAsset
    {
        /// <summary>
        /// Get-only text and grade members here and below are supplied by the implementer; callers
        /// cannot assign them through this interface.
        /// </summary>
        string ConditionInformation { get; }
        ConfidenceGradeLookupValue ConfidenceGradeInstallDate { get; set; }
        ConsequenceOfFailureLookupValue ConsequenceOfFailure { get; set; }
        int Criticality { get; set; }
        string CriticalityAssessment { get; }
        double Depth { get; set; }
        LengthUnitLookupValue DepthUnit { get; set; }
        string ExternalUniqueID { get; set; }
        string FacilityID { get; set; }
        DateTime InstallDate { get; set; }
        InspectionConditionGradeLookupValue LatestConditionGrade { get; }
        ProbabilityOfFailureLookupValue LatestProbabilityOfFailure { get; }
        int LifeExpectancyYears { get; set; }
        int ReplacementYear { get; set; }
        string StructureFeatures { get; }


        void RunCriticalityUpdate();
        void SetCriticality();
    }
}
