namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// How a layer's shapes are placed on the road network. The short names are the same values
    /// as the detailed ones: Point is a point event drawn as a point, Line a segment within one link.
    /// </summary>
    public enum LinearReferenceType
    {
        None = 0,
        PointEvent = 1,
        PointAsPoint = PointEvent,
        Point = PointEvent,
        PointChain = 2,
        PointAsPerpendicularLine = PointChain,
        LineSingleLink = 3,
        SegmentWithinLink = LineSingleLink,
        Line = LineSingleLink,
        LineSingleLinkMulti = 4,
        SegmentSpanningLinks = LineSingleLinkMulti,
        Polygon = 5,
        LineOffset = 6,
        WithOffset = 7
    }
}
