using VELVATEC.Roadsoft.PavementMark.OM.Linear;

namespace VELVATEC.LDC.PavementMark.Linear
{
    /// <summary>
    /// Collection state of a segment shape, as its Status field on the linear mark layer holds it: still to be
    /// collected (no marks yet) or collected in this session.
    /// </summary>
    public enum MarkCollectionStatus
    {
        Approaching = Segment.LinearMarkShapeStatus.NoMarks,
        InProgress = Segment.LinearMarkShapeStatus.HasBeenModified
    }
}
