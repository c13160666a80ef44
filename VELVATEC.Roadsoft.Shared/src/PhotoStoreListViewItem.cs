/*
 * Provides a ListViewItem that also carries the IPhotoStoreFile it stands for, so code handling a
 * list-view selection can reach the file. Each constructor passes its list-view arguments
 * unchanged to the ListViewItem constructor with the same shape, then stores the file through the
 * PhotoStoreFile property. The file is always the last parameter, which keeps the overload set
 * parallel to the base class.
 */
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Drawing;
using VELVATEC.Roadsoft.Shared.FileStore;

namespace VELVATEC.Roadsoft.Shared
{
	public class PhotoStoreListViewItem : ListViewItem
	{
		/// <summary>
		/// Only the PhotoStoreFile property reads or writes this field.
		/// </summary>
		IPhotoStoreFile _PhotoStoreFile;

		public PhotoStoreListViewItem(IPhotoStoreFile psFile)
			: base()
		{
			// No null check is made, so an item can be built without a file.
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(ListViewGroup group, IPhotoStoreFile psFile)
			: base(group)
		{
			PhotoStoreFile = psFile;
		}

		/// <summary>
		/// The text becomes the item's first column.
		/// </summary>
		public PhotoStoreListViewItem(string text, IPhotoStoreFile psFile)
			: base(text)
		{
			PhotoStoreFile = psFile;
		}

		/// <summary>
		/// The first element is the item text and the remaining elements become subitems.
		/// </summary>
		public PhotoStoreListViewItem(string[] items, IPhotoStoreFile psFile)
			: base(items)
		{
			PhotoStoreFile = psFile;
		}

		/// <summary>
		/// The image index refers to the owning ListView's image list.
		/// </summary>
		public PhotoStoreListViewItem(ListViewItem.ListViewSubItem[] subItems, int imageIndex, IPhotoStoreFile psFile)
			: base(subItems, imageIndex)
		{
			PhotoStoreFile = psFile;
		}

		/// <summary>
		/// The image key looks up the image by name in the owning ListView's image list instead of
		/// by position.
		/// </summary>
		public PhotoStoreListViewItem(ListViewItem.ListViewSubItem[] subItems, string imageKey, IPhotoStoreFile psFile)
			: base(subItems, imageKey)
		{
			PhotoStoreFile = psFile;
		}

		/// <summary>
		/// Passes the serialization data to the base class and still takes the file as a separate
		/// argument.
		/// </summary>
		protected PhotoStoreListViewItem(SerializationInfo info, StreamingContext context, IPhotoStoreFile psFile)
			: base(info, context)
		{
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(string text, int imageIndex, IPhotoStoreFile psFile)
			: base(text, imageIndex)
		{
			PhotoStoreFile = psFile;
		}

		/// <summary>
		/// The group places the item under that group heading when the ListView shows groups.
		/// </summary>
		public PhotoStoreListViewItem(string text, ListViewGroup group, IPhotoStoreFile psFile)
			: base(text, group)
		{
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(string text, string imageKey, IPhotoStoreFile psFile)
			: base(text, imageKey)
		{
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(string[] items, int imageIndex, IPhotoStoreFile psFile)
			: base(items, imageIndex)
		{
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(string[] items, ListViewGroup group, IPhotoStoreFile psFile)
			: base(items, group)
		{
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(string[] items, string imageKey, IPhotoStoreFile psFile)
			: base(items, imageKey)
		{
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(ListViewItem.ListViewSubItem[] subItems, int imageIndex, ListViewGroup group, IPhotoStoreFile psFile)
			: base(subItems, imageIndex, group)
		{
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(ListViewItem.ListViewSubItem[] subItems, string imageKey, ListViewGroup group, IPhotoStoreFile psFile)
			: base(subItems, imageKey, group)
		{
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(string text, int imageIndex, ListViewGroup group, IPhotoStoreFile psFile)
			: base(text, imageIndex, group)
		{
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(string text, string imageKey, ListViewGroup group, IPhotoStoreFile psFile)
			: base(text, imageKey, group)
		{
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(string[] items, int imageIndex, ListViewGroup group, IPhotoStoreFile psFile)
			: base(items, imageIndex, group)
		{
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(string[] items, string imageKey, ListViewGroup group, IPhotoStoreFile psFile)
			: base(items, imageKey, group)
		{
			PhotoStoreFile = psFile;
		}

		/// <summary>
		/// The colors and font are applied to the item, and with it its subitems.
		/// </summary>
		public PhotoStoreListViewItem(string[] items, int imageIndex, Color foreColor, Color backColor, Font font, IPhotoStoreFile psFile)
			: base(items, imageIndex, foreColor, backColor, font)
		{
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(string[] items, string imageKey, Color foreColor, Color backColor, Font font, IPhotoStoreFile psFile)
			: base(items, imageKey, foreColor, backColor, font)
		{
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(string[] items, int imageIndex, Color foreColor, Color backColor, Font font, ListViewGroup group, IPhotoStoreFile psFile)
			: base(items, imageIndex, foreColor, backColor, font, group)
		{
			PhotoStoreFile = psFile;
		}

		public PhotoStoreListViewItem(string[] items, string imageKey, Color foreColor, Color backColor, Font font, ListViewGroup group, IPhotoStoreFile psFile)
			: base(items, imageKey, foreColor, backColor, font, group)
		{
			PhotoStoreFile = psFile;
		}

		/// <summary>
		/// Assignment only happens when a different reference is given; no event is raised either
		/// way, so the result equals a plain assignment.
		/// </summary>
		public IPhotoStoreFile PhotoStoreFile
		{
			get { return _PhotoStoreFile; }
			set
			{
				if (!ReferenceEquals(_PhotoStoreFile, value))
				{
					_PhotoStoreFile = value;
				}
			}
		}
	}
}
