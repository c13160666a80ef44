/*
 * Carries the action that happened and the affected file to handlers of a file-store event. Both
 * values are set once in the constructor and exposed read-only.
 */
using System;

namespace VELVATEC.Roadsoft.Shared.FileStore
{
	#region Class FileStoreEventArgs ~
	public class FileStoreEventArgs : EventArgs
	{
		#region Constructor ~
		/// <summary>
		/// Neither argument is checked, so a null file is stored and returned as given.
		/// </summary>
		public FileStoreEventArgs(FileStoreActionType action, IFileStoreFile fsFile)
		{
			_Action = action;
			_File = fsFile;
		}
		#endregion ~ Constructor

		#region Private Fields ~
		private FileStoreActionType _Action;
		private IFileStoreFile _File;
		#endregion ~ Private Fields

		#region Public Properties ~
		public FileStoreActionType Action { get { return _Action; } }
		public IFileStoreFile File { get { return _File; } }
		#endregion ~ Public Properties
	}
	#endregion ~ Class FileStoreEventArgs
}
