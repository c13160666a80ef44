/*
 * Event data carrying one PhotoStoreListViewItem, fixed at construction and exposed read-only as
 * PSListViewItem.
 */
using System;

namespace VELVATEC.Roadsoft.Shared
{
	public class PhotoStoreListViewItemEventArgs : EventArgs
	{
		private PhotoStoreListViewItem _PSLVI;

		public PhotoStoreListViewItemEventArgs(PhotoStoreListViewItem pslvi)
		{
			_PSLVI = pslvi;
		}

		public PhotoStoreListViewItem PSListViewItem
		{
			get { return _PSLVI; }
		}
	}
}
