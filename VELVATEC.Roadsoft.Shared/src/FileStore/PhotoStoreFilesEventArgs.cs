/*
 * Event data holding a set of photo-store files, copied into a list on construction so later
 * changes to the source are not seen.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
	public class PhotoStoreFilesEventArgs : EventArgs
	{
		private List<IPhotoStoreFile> _Files;

		public PhotoStoreFilesEventArgs(IEnumerable<IPhotoStoreFile> files)
			: base()
		{
			_Files = files.ToList();
		}
		public IEnumerable<IPhotoStoreFile> Files { [DebuggerStepThrough]get { return _Files; } }
	}
}
