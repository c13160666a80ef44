/*
 * Handler for photo-store list view item events that carries the sender.
 */
using System.Windows.Forms;

namespace VELVATEC.Roadsoft.Shared
{
    public delegate void PhotoStoreListViewItemEventHandler(object sender, PhotoStoreListViewItemEventArgs args);
}
