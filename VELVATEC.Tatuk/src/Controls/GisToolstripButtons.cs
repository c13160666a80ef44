/*
 * Toolstrip button kinds; None, PointSelectButton and PanButton alias Unknown, Select and Pan.
 */
namespace VELVATEC.Tatuk.Controls
{
    public enum GisToolstripButtons
    {
        Unknown,
        Select,
        Pan,
        Zoom,
        ZoomEx,
        FullExtent,
        None = Unknown,
        PointSelectButton = Select,
        PanButton = Pan
    }
}
