/*
 * Event data for a single photo-store file action. It also fits the general file-store event shape
 * by translating the photo action into the matching file-store action.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
	public class PhotoStoreFileEventArgs : FileStoreEventArgs
	{
		PhotoStoreActionType _Action;
		IPhotoStoreFile _File;

		/// <summary>
		/// The three update kinds (album, date taken and location) all collapse to Update, and any
		/// unlisted value throws PhotoStoreException.
		/// </summary>
		internal static FileStoreActionType Translate(PhotoStoreActionType action)
		{
			switch (action)
			{
				case PhotoStoreActionType.Unspecified:
					return FileStoreActionType.Unspecified;
				case PhotoStoreActionType.Add:
					return FileStoreActionType.Add;
				case PhotoStoreActionType.Delete:
					return FileStoreActionType.Delete;
				case PhotoStoreActionType.Get:
					return FileStoreActionType.Get;
				case PhotoStoreActionType.UpdateAlbum:
				case PhotoStoreActionType.UpdateDateTaken:
				case PhotoStoreActionType.UpdateLocation:
					return FileStoreActionType.Update;
				default:
					throw new PhotoStoreException("Unknown PS Action Type: '" + action.ToString() + "'");
			}
		}

		/// <summary>
		/// Translation runs inside the base call, so an unknown action throws before any field is
		/// set. The photo-specific action is kept here because the base receives only the
		/// translated value.
		/// </summary>
		public PhotoStoreFileEventArgs(PhotoStoreActionType action, IPhotoStoreFile psFile)
			: base(Translate(action), psFile)
		{
			_Action = action;
			_File = psFile;
		}

		public PhotoStoreActionType PhotoStoreAction { [DebuggerStepThrough]get { return _Action; } }
		public IPhotoStoreFile PhotoStoreFile { [DebuggerStepThrough]get { return _File; } }
	}
}
