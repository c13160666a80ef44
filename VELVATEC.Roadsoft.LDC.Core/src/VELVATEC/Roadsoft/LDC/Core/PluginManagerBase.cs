using DALRINOR.Roadsoft.Shared.PCL;
using System;
using System.ComponentModel;
using System.Threading;

namespace VELVATEC.Roadsoft.LDC.Core
{
	/// <summary>
	/// The base class for all Plug-in Manager types.  Provides the basic contract and support for Plug-ins necessary to load properly in RSLDC
	/// </summary>
	/// <project />
	/// <date>2/9/2015 11:34 AM</date>
	public abstract partial class PluginManagerBase : IPluginManager
	{
		/// <summary>
		/// Every plug-in must supply the main dock content it shows for the given manager.
		/// </summary>
		public abstract PluginDockContent InstanceMainDockContent(LDCManager ldcManager);

		/// <summary>
		/// Returns Unspecified unless a subclass overrides it to tie the plug-in to a module.
		/// </summary>
		public virtual RoadsoftModuleType ImplementsModule()
		{
			return RoadsoftModuleType.Unspecified;
		}
	}

	/// <summary>
	/// Support for disposing of contained class instance
	/// </summary>
	public abstract partial class PluginManagerBase : INotifyPropertyChanged, IDisposable
	{
		#region Attributes

		[NonSerialized]
		private bool _Disposed = false;

		[NonSerialized]
		private bool _IsDisposing = false;

		[NonSerialized]
		protected object _DisposeLock;

		[NonSerialized]
		private bool _OnDisposingRaised;

		#endregion Attributes

		#region INotifyPropertyChanged Members

		[field: NonSerialized()]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion INotifyPropertyChanged Members

		#region IDisposable Members

		[field: NonSerialized()]
		public event EventHandler Disposed;

		[field: NonSerialized()]
		public event EventHandler Disposing;

		/// <summary>
		/// Gets whether or not this object is disposed.
		/// </summary>
		/// <value>true if disposed, false otherwise</value>
		[Browsable(false)]
		public bool IsDisposed
		{
			get { return _Disposed; }
		}

		/// <summary>
		/// Gets whether due to the GC or calling dispose manually.
		/// </summary>
		/// <value>true if disposing, false otherwise</value>
		[Browsable(false)]
		public bool IsDisposing
		{
			get { return _IsDisposing; }
			protected set { _IsDisposing = value; }
		}

		public void Dispose()
		{
			Dispose(true);
			// Use SupressFinalize in case a subclass
			// of this type implements a finalizer.
			GC.SuppressFinalize(this);
		}

		void IDisposable.Dispose()
		{
			Dispose();
		}

		/// <summary>
		/// Attempts to dispose of the instance.
		/// </summary>
		/// <param name="disposing">If disposing equals true, the method
		/// has been called directly or indirectly by a user's code. Managed and unmanaged
		/// resources can be disposed.If disposing equals false, the method has been called
		/// by the garbage collector from inside the finalizer and you should not reference
		/// other objects. Only unmanaged resources can be disposed.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if (disposing)
			{
				// A repeat call returns at once. The finalizer path (disposing false) does nothing
				// in this base class.
				if (Object.Equals(_Disposed, true))
					return;

				// another thread could be inside the middle of the lock
				// leaving _DisposeLock in a weird state
				Interlocked.CompareExchange(ref _DisposeLock, new object(), null);

				// Order matters: Disposing is raised while IsDisposing is true. The flag is set
				// before the Disposed event, so its handlers see IsDisposed true.
				lock (_DisposeLock)
				{
					_IsDisposing = true;
					OnDisposing();
					_Disposed = true;
					_IsDisposing = false;
					OnDisposed();
				}
			}
		}

		/// <summary>
		/// This event is called after all the fields are released and/or deactivated during a dispose operation
		/// </summary>
		protected virtual void OnDisposed()
		{
			if (Disposed != null)
				Disposed(this, EventArgs.Empty);
		}

		/// <summary>
		/// This event is called at the beginning of a dispose operation allowing early release or deactivation of fields
		/// </summary>
		protected virtual void OnDisposing()
		{
			// Disposing is raised at most once per instance, even if OnDisposing is called again.
			if (_OnDisposingRaised == true)
				return;

			if (Disposing != null)
				Disposing(this, EventArgs.Empty);

			_OnDisposingRaised = true;
		}

		#endregion IDisposable Members
	}
}
