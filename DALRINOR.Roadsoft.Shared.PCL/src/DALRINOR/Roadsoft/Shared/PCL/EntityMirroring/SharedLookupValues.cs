using System.ComponentModel;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// The state of a work order.
    /// </summary>
    [Table("WorkOrderStatus", "Shared")]
    [DisplayName("Work Order Status")]
    public class WorkOrderStatusLookupValue : EntityMirrorLookupValue<WorkOrderStatusLookupValue>
    {
        /// <summary>
        /// The row of open work orders (ID 1).
        /// </summary>
        public static WorkOrderStatusLookupValue Open { get; } = new WorkOrderStatusLookupValue { ID = 1, Name = "Open", Abbreviation = "O", Description = "Open", UserDefined = false };
    }

    /// <summary>
    /// How urgent a work order is.
    /// </summary>
    [Table("WorkOrderPriority", "Shared")]
    [DisplayName("Work Order Priority")]
    public class WorkOrderPriorityLookupValue : EntityMirrorLookupValue<WorkOrderPriorityLookupValue>
    {
    }

    /// <summary>
    /// How reliable a measured value is (1, highly reliable, to 5, all estimated).
    /// </summary>
    [Table("ConfidenceGrade", "Shared")]
    [DisplayName("Confidence Grade")]
    public class ConfidenceGradeLookupValue : EntityMirrorLookupValue<ConfidenceGradeLookupValue>
    {
        /// <summary>
        /// No value chosen (ID 0, a row no table holds).
        /// </summary>
        public static ConfidenceGradeLookupValue Undefined { get; } = new ConfidenceGradeLookupValue { ID = 0, Name = "Undefined", Abbreviation = "", Description = "Undefined", UserDefined = false };
    }

    /// <summary>
    /// The unit a length is measured in.
    /// </summary>
    [Table("LengthUnit", "Shared")]
    [DisplayName("Length Unit")]
    public class LengthUnitLookupValue : EntityMirrorLookupValue<LengthUnitLookupValue>
    {
        /// <summary>
        /// No value chosen (ID 0, a row no table holds).
        /// </summary>
        public static LengthUnitLookupValue Undefined { get; } = new LengthUnitLookupValue { ID = 0, Name = "Undefined", Abbreviation = "", Description = "Undefined", UserDefined = false };
    }

    /// <summary>
    /// How severe the failure of an asset would be.
    /// </summary>
    [Table("ConsequenceOfFailure", "Shared")]
    [DisplayName("Consequence Of Failure")]
    public class ConsequenceOfFailureLookupValue : EntityMirrorLookupValue<ConsequenceOfFailureLookupValue>
    {
    }

    /// <summary>
    /// How likely an asset is to fail.
    /// </summary>
    [Table("ProbabilityOfFailure", "Shared")]
    [DisplayName("Probability Of Failure")]
    public class ProbabilityOfFailureLookupValue : EntityMirrorLookupValue<ProbabilityOfFailureLookupValue>
    {
    }

    /// <summary>
    /// The condition an inspection found.
    /// </summary>
    [Table("InspectionConditionGrade", "Shared")]
    [DisplayName("Inspection Condition Grade")]
    public class InspectionConditionGradeLookupValue : EntityMirrorLookupValue<InspectionConditionGradeLookupValue>
    {
    }
}
