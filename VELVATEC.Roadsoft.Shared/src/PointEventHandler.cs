/*
 * Handler for point events. It takes only the event args and no sender.
 */
namespace VELVATEC.Roadsoft.Shared
{
	public delegate void PointEventHandler(PointEventArgs e);
}
