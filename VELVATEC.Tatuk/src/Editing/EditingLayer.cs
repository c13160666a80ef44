/*
 * Wraps one vector MapLayer so its shapes can be edited one at a time through the TatukGIS editor.
 * The constructor opens and checks the layer. The MapLayer setter hooks the layer's shape-change
 * events, which set HasChanges. Once the layer is on a viewer, the setter also adds a GUID string
 * column and fills it for every shape if that column is missing. All StartEdit overloads lead to
 * one virtual method: it checks the shape and the editor state, records whether the layer was
 * already dirty, and hands the shape to an EditingShape. FinishEdit and AbortEdit close that shape
 * and clear CurrentEditingShape. Save refuses to run while the editor is in edit, and Dispose
 * aborts any open edit before unhooking the layer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using DALRINOR.Common.Extensions.PCL;

using TatukGIS.NDK;

namespace VELVATEC.Tatuk.Editing
{
	#pragma warning disable 1591

	//http://geoinformatic.net/tatukdoc/cs/html/T_TatukGIS_Editor_TGIS_EditorTransactional.htm

	public class EditingLayer:
		INotifyPropertyChanged, IDisposable
	{
		#region events 

		public event EventHandler EditAborted;
		public event EventHandler EditStarted;
		public event EventHandler EditFinished;
		public event EventHandler Saving;
		public event EventHandler Saved;      


		/// <summary>
		/// A null delegate means there are no subscribers, so nothing is raised; otherwise every
		/// handler gets this instance as sender and empty args.
		/// </summary>
		protected virtual void OnEventHandlerEvent(EventHandler handlers)
		{
			if (handlers != null)
				handlers(this, EventArgs.Empty);
		}


		protected virtual void OnEditAborted()
		{
			OnEventHandlerEvent(EditAborted);
		}


		protected virtual void OnEditFinished()
		{
			OnEventHandlerEvent(EditFinished);
		}


		protected virtual void OnEditStarted()
		{
			OnEventHandlerEvent(EditStarted);
		}


		protected virtual void OnSaving()
		{
			OnEventHandlerEvent(Saving);
		}


		protected virtual void OnSaved()
		{
			OnEventHandlerEvent(Saved);
		}
		#endregion


		/// <summary>
		/// Name of the string field that holds each shape's GUID; InitializeGuidColumn creates it
		/// and the EditingShape Shape setter fills it in.
		/// </summary>
		public const string GUIDCOLUMN = "EditGuid";


		#region member fields

		private MapLayer _MapLayer;
		private bool _HasChanges;
		private EditingShape _CurrentEditingShape;
		/// <summary>
		/// Snapshot of HasChanges taken in StartEdit, so AbortEdit resets HasChanges to false only
		/// when the layer was clean before the edit began.
		/// </summary>
		private bool _HadChangesBeforeStartEdit;

		[NonSerialized]
		private bool _Disposed;
		[NonSerialized]
		private bool _IsDisposing;
		[NonSerialized]
		protected object _DisposeLock;
		[NonSerialized]
		private bool _OnDisposingRaised;

		#endregion


		//opens the mapLayer if it isn't open already.
		public EditingLayer(
			/*[NotNull]*/
			MapLayer editableMapLayer)
		{
			if (editableMapLayer == null)
				throw new ArgumentNullException("layerToEdit");

			// The layer is opened before the checks below, so the type and exportability tests run
			// against an open layer.
			if (!editableMapLayer.IsOpen)
				editableMapLayer.OpenLayer();

			if (editableMapLayer.Type != LayerType.Vector)
				throw new ArgumentException("Specified MapLayer is not a vector layer.");

			// Writing changes back needs an exportable TGIS layer; otherwise a MapLayerException
			// carrying the layer is thrown.
			if (!editableMapLayer.TGISLayer.IsExportable)
				throw new MapLayerException("Underlying API(Tatuk) does not support writing of specified layer type.",
					editableMapLayer);

			// Assigning through the property, not the field, wires the change events and the GUID
			// column setup.
			MapLayer = editableMapLayer;
		}


		public virtual EditingShape CurrentEditingShape
		{
			[DebuggerStepThrough]
			get { return _CurrentEditingShape; }

			// The == comparison here uses EditingShape's operator, which compares the layer and
			// EditingID, so PropertyChanged fires only when a different shape becomes current.
			protected set {
				if (_CurrentEditingShape == value)
					return;

				_CurrentEditingShape = value;
				OnPropertyChanged("CurrentEditingShape");
			}
		}



		public bool HasChanges
		{
			[DebuggerStepThrough]
			get { return _HasChanges; }

			protected set
			{
				// PropertyChanged fires only on an actual true/false transition, so repeated
				// change events don't flood listeners.
				if (_HasChanges == value)
					return;

				_HasChanges = value;
				OnPropertyChanged("HasChanges");
			}
		}


		public bool IsInEdit
		{
			// Both conditions must hold: this layer has a current shape and the viewer's editor
			// reports InEdit.
			[DebuggerStepThrough]
			get { return CurrentEditingShape != null && Editor.InEdit; }
		}



		public MapLayer MapLayer
		{
			[DebuggerStepThrough]
			get { return _MapLayer; }
			private set {
				if (_MapLayer == value)
					return;

				// Old handlers are removed before the field is replaced, because TgisLayer reads
				// _MapLayer and would otherwise point at the new layer.
				if (_MapLayer != null)
				{
					_MapLayer.AddedToViewer -= _MapLayer_AddedToViewer;
					TgisLayer.ShapeFieldChange -= TgisLayer_ShapeFieldChange;
					TgisLayer.ShapeGeometryChange -= TgisLayer_ShapeGeometryChange;
				}

				_MapLayer = value;

				if (_MapLayer != null)
				{
					// GUID setup goes through StartEdit, which needs the viewer's editor. If the
					// layer is not on a viewer yet, the setup is deferred to the AddedToViewer
					// event.
					if (!_MapLayer.IsOnViewer)
						_MapLayer.AddedToViewer += _MapLayer_AddedToViewer;
					else
						InitializeGuidColumn();

					TgisLayer.ShapeFieldChange += TgisLayer_ShapeFieldChange;
					TgisLayer.ShapeGeometryChange += TgisLayer_ShapeGeometryChange;
				}
			}
		}


		protected TGIS_LayerVector TgisLayer
		{
			// The cast relies on the vector-type check in the constructor; after disposal
			// _MapLayer is null and this getter throws NullReferenceException.
			[DebuggerStepThrough]
			get { return (TGIS_LayerVector) _MapLayer.TGISLayer; }
		}


		protected TGIS_Editor Editor
		{
			// Reached through the layer's viewer, so every layer on the same viewer shares this
			// one editor.
			[DebuggerStepThrough]
			get { return TgisLayer.Viewer.Editor; }
		}


		void _MapLayer_AddedToViewer(object sender, EventArgs e)
		{
			// The handler unsubscribes itself so the GUID setup runs only for the first
			// AddedToViewer.
			_MapLayer.AddedToViewer -= _MapLayer_AddedToViewer;
			InitializeGuidColumn();
		}


		void TgisLayer_ShapeGeometryChange(object _sender, TGIS_ShapeEventArgs _e)
		{
			// Any geometry or field change reported by the TGIS layer marks the layer dirty,
			// including the GUID writes made by InitializeGuidColumn.
			HasChanges = true;
		}


		void TgisLayer_ShapeFieldChange(object _sender, TGIS_ShapeFieldChangeEventArgs _e)
		{
			HasChanges = true;
		}


		public void AbortEdit()
		{
			if (CurrentEditingShape == null)
				throw new InvalidOperationException("No editing operation is currently in progress.");

			AbortEdit(CurrentEditingShape);
		}


		/// <summary>
		/// Aborts the shape, clears CurrentEditingShape and raises EditAborted, then restores
		/// HasChanges from the StartEdit snapshot. For example, clean, edit, abort gives false;
		/// dirty, edit, abort stays true.
		/// </summary>
		public virtual void AbortEdit(EditingShape editingShape)
		{
			if (editingShape == null)
				throw new ArgumentNullException(nameof(editingShape), "Parameter 'editingShape' can not be null.");

			editingShape.AbortEdit();
			CurrentEditingShape = null;
			OnEditAborted();

			//abort any changes since the edit was started
			if (!_HadChangesBeforeStartEdit)
				HasChanges = false;
		}


		//[NotNull]
		protected virtual EditingShape CreateEditingShape(TGIS_Shape shape)
		{
			// A virtual factory, so subclasses can supply their own EditingShape type to every
			// StartEdit path.
			return new EditingShape(this, shape);
		}


		///<summary>
		///Creates empty shape in our layer and puts layer it into editing mode.
		// ReSharper disable once UnusedMethodReturnValue.Global
		///</summary>
		//[NotNull]
		public EditingShape CreateNewShape()
		{
			return CreateNewShape(false);
		}

        ///<summary>
		///Creates empty shape in our layer and puts layer it into editing mode.
		// ReSharper disable once UnusedMethodReturnValue.Global
        ///</summary>
        //[NotNull]
        public EditingShape CreateNewShape(bool disableTatukEditor)
        {
            // The fresh shape has no parts yet; StartEdit adds part 0 before editing begins.
            TGIS_Shape newShape = CreateNewTgisShape();
            return CreateNewShape(newShape, disableTatukEditor);
        }


        ///<summary>
        ///Creates empty shape in our layer and puts layer it into editing mode.
        ///</summary>
        //[NotNull]
        protected EditingShape CreateNewShape(TGIS_Shape newShape, bool disableTatukEditor)
		{
		    EditingShape newEditingShape = StartEdit(newShape, disableTatukEditor);

			return newEditingShape;
		}


		//[NotNull]
		protected virtual TGIS_Shape CreateNewTgisShape()
		{
			// Maps the MapLayer's vector types to the TGIS shape type that CreateShape needs.
			TGIS_ShapeType shapeType = Convert.ToTGISShapeType(MapLayer.VectorTypes);
			return TgisLayer.CreateShape(shapeType);
		}


		///<summary>
		///Finishes editing in the current underlying EditingShape
		///</summary>
		public void FinishEdit()
		{
			if (CurrentEditingShape == null)
				throw new InvalidOperationException("No editing operation is currently in progress.");

			FinishEdit(CurrentEditingShape);
		}


		public virtual void FinishEdit(EditingShape editingShape)
		{
			// EditingShape.FinishEdit may abort an empty new shape instead. EditFinished is still
			// raised in that case, and HasChanges is left as it is.
			editingShape.FinishEdit();
			CurrentEditingShape = null;
			OnEditFinished();
		}


		//[NotNull]
		public virtual TGIS_LayerVector GetAsyncTgisLayer()
		{
			return GetAsyncTgisLayer(false);
		}


		//[NotNull]
		public virtual TGIS_LayerVector GetAsyncTgisLayer(bool saveFirst)
		{
			if (saveFirst)
			{
				// Saving first means the layer built below, from the SQL definition or the file,
				// can see the edits pending on this layer.
				Save();
			}

            // Chooses by interface: SQL layers are checked first, then file layers; any other
            // MapLayer type throws NotImplementedException.
            Type layerType = MapLayer.GetType();
			if (typeof(ISqlMapLayer).IsAssignableFrom(
                layerType))
			{
				return SqlMapLayer.InstanceTGISLayer((ISqlMapLayer) MapLayer);
			}

            if (typeof(IFileMapLayer).IsAssignableFrom(
                layerType))
            {
                var fileMapLayer = (IFileMapLayer)MapLayer;
                return (TGIS_LayerVector)FileLayerFormat.CreateTGISLayer(fileMapLayer.Filename, fileMapLayer.LayerFormat.Format);
            }

			//if none of those...
			throw new NotImplementedException("An unknown MapLayer type is being used: '" + MapLayer.GetType().Name + "'");
		}

		///<summary>
		///Starts editing of a shape
		///</summary>
		///<param name="uid"></param>
		//[NotNull]
		public EditingShape StartEdit(int uid)
		{
			// The uid and shape overloads default to part 0 with the Tatuk editor enabled.
			return StartEdit(uid, 0);
		}


		///<summary>
		///Starts editing of a shape
		///</summary>
		///<param name="uid"></param>
		///<param name="part"></param>
		//[NotNull]
		public EditingShape StartEdit(int uid, int part)
		{
			return StartEdit(uid, part, false);
		}


		///<summary>
		///Starts editing of a shape
		///</summary>
		///<param name="uid"></param>
		public EditingShape StartEdit(int uid, bool disableTatukEditor)
		{
			return StartEdit(uid, 0, disableTatukEditor);
		}


		///<summary>
		///Starts editing of a shape
		///</summary>
		///<param name="uid"></param>
		///<param name="part"></param>
		//[NotNull]
		public EditingShape StartEdit(int uid, int part, bool disableTatukEditor)
		{
			// ReSharper disable once SuspiciousTypeConversion.Global
			var shape = (TGIS_Shape) TgisLayer.GetShape(uid);

			// ReSharper disable once ConvertIfStatementToReturnStatement
			if (shape is null)
				throw new ArgumentException(string.Format("Specified uid, {0}, is not found on MapLayer {1}({2}).",
					uid, MapLayer.DisplayName, MapLayer.Name));

			// A uid that GetShape does not find raises ArgumentException here, before any state
			// changes.
			return StartEdit(shape, part, disableTatukEditor);
		}

		///<summary>
		///Starts editing of a shape
		///</summary>
		///<param name="shape"></param>
		//[NotNull]
		public EditingShape StartEdit(TGIS_Shape shape)
		{
			return StartEdit(shape, 0);
		}


		///<summary>
		///Starts editing of a shape
		///</summary>
		///<param name="shape"></param>
		///<param name="part"></param>
		//[NotNull]
		public EditingShape StartEdit(TGIS_Shape shape, int part)
		{
			return StartEdit(shape, part, false);
		}


		///<summary>
		///Starts editing of a shape
		///</summary>
		///<param name="shape"></param>
		public EditingShape StartEdit(TGIS_Shape shape, bool disableTatukEditor)
		{
			return StartEdit(shape, 0, disableTatukEditor);
		}


		///<summary>
		///Starts editing of a shape
		///</summary>
		///<param name="shape"></param>
		///<param name="part"></param>
		//[NotNull]
		public virtual EditingShape StartEdit(TGIS_Shape shape, int part, bool disableTatukEditor)
		{
			if (shape == null)
				throw new ArgumentNullException(nameof(shape), "Parameter 'shape' can not be null.");
			if (part < 0)
				throw new ArgumentException("Specied shape-part is invalid (<0)");
			// Shapes from another layer are rejected, so the field backup and the GUID column
			// always belong to this layer.
			if (shape.Layer != TgisLayer)
				throw new InvalidOperationException("Specified shape is not on this EditingLayer's Maplayer.");

            // The editor is shared per viewer, so an edit in progress on any layer of this viewer
            // blocks a new one.
            if (TgisLayer.Viewer.Editor.InEdit)
				throw new InvalidOperationException("Only one edit operation may be executing at a time.");

			//track changes independent of the shape when in edit
			_HadChangesBeforeStartEdit = HasChanges;


			//check shape
			if (shape.GetNumParts() - 1 < part)
			{
				// A shape with zero parts gets one added so part 0 becomes valid. Otherwise an
				// out-of-range part throws: with 2 parts and part 2, 1 < 2 fails.
				if (shape.GetNumParts() == 0)
				{
					shape.AddPart();
				}
				else				
					throw new ArgumentException("Specified shape-part is invalid (" + part + ") shape only has " + shape.GetNumParts() + "parts.");
			}

			// The shape backs up its fields and enters the editor before it becomes current, so
			// EditStarted handlers see a started shape.
			EditingShape editingShape = CreateEditingShape(shape);
			editingShape.StartEdit(disableTatukEditor, part);

			CurrentEditingShape = editingShape;
			OnEditStarted();
			return CurrentEditingShape;
		}


		private void InitializeGuidColumn()
		{
			// FindField returns -1 when the column is absent; an existing column skips the whole
			// pass.
			if (TgisLayer.FindField(GUIDCOLUMN) != -1)
				return;

			Guid g = Guid.NewGuid();
			// The column width is the length of a braces-format GUID, which is 38 characters.
			int size = g.ToString("B").Length;
			TgisLayer.AddField(GUIDCOLUMN, TGIS_FieldType.String, size, /*decimal=*/ 0);

			// Starting and finishing each shape with the Tatuk editor disabled builds an
			// EditingShape, whose Shape setter writes a GUID where one is missing. Each shape also
			// raises EditStarted and EditFinished.
			foreach (TGIS_Shape shape in TgisLayer.Loop())
			{
				EditingShape editingShape = StartEdit(shape, true);
				FinishEdit(editingShape);
			}

			// Persists the new column and the GUIDs written in the loop.
			Save();
		}


		public virtual void Save()
		{
			// An edit in progress anywhere on the viewer blocks saving. When MustSave is false,
			// the method returns without raising events or resetting HasChanges.
			if (TgisLayer.Viewer.Editor.InEdit)
				throw new InvalidOperationException("You must finish, or abort, the editing operation before saving.");

			if (!TgisLayer.MustSave()) return;

			OnSaving();
			TgisLayer.SaveAll();
			OnSaved();

			// Reset only after SaveAll returns; if SaveAll throws, HasChanges stays true and Saved
			// is not raised.
			HasChanges = false;
		}


		#region overrides 

		/// <summary>
		/// Equality and hashing follow the wrapped MapLayer, so two EditingLayers over the same
		/// MapLayer are equal.
		/// </summary>
		public override bool Equals(Object obj)
		{
			return Equals(obj as EditingLayer);
		}


		//[ContractAnnotation(null => false, notnull => false)]
		public bool Equals(EditingLayer other)
		{
			return other != null &&
				MapLayer.Equals(other.MapLayer);
		}


		[DebuggerStepThrough]
		public static bool operator ==(EditingLayer lhs, EditingLayer rhs)
		{
			// Two null operands are equal; a null left side is never equal to a non-null right
			// side.
			if (lhs is null)
				return rhs is null;

			return lhs.Equals(rhs);
		}


		[DebuggerStepThrough]
		public static bool operator !=(EditingLayer lhs, EditingLayer rhs)
		{
			return !(lhs == rhs);
		}


		[DebuggerStepThrough]
		public override int GetHashCode()
		{
			return MapLayer.GetHashCode();
		}


		[DebuggerStepThrough]
		public override string ToString()
		{
			return "EditingLayer for MapLayer: " + MapLayer.ToString();
		}
		#endregion


		#region disposing

		[field: NonSerialized]
		public event EventHandler Disposed;

		[field: NonSerialized]
		public event EventHandler Disposing;


		[Browsable(false)]
		public bool IsDisposed
		{
			get { return _Disposed; }
		}


		[Browsable(false)]
		public bool IsDisposing
		{
			[DebuggerStepThrough]
			get { return _IsDisposing; }

			[DebuggerStepThrough]
			protected set { _IsDisposing = value; }
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// The explicit interface member forwards to the public Dispose.
		/// </summary>
		void IDisposable.Dispose()
		{
			Dispose();
		}


		protected virtual void Dispose(bool disposing)
		{
			// A call with disposing false does nothing; all cleanup is managed.
			if (!disposing)
				return;

			if (_Disposed)
				return;

			Interlocked.CompareExchange(ref _DisposeLock, new object(), null);
			lock (_DisposeLock)
			{
				_IsDisposing = true;
				OnDisposing();

				// The open edit is aborted while MapLayer is still set, because AbortEdit reaches
				// the layer through it. Failures are traced and swallowed so disposal carries on.
				if (IsInEdit)
				{
					try
					{
						AbortEdit();
					}
					catch (Exception ex)
					{
						Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to abort the in-progress edit operation: " + ex.ToHumanReadableString(),
							typeof(EditingLayer).Name);
					}
				}

				try
				{
					// Setting null runs the setter, which unhooks the AddedToViewer and
					// shape-change handlers from the old layer.
					MapLayer = null;
				}
				catch (Exception ex)
				{
					Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to let go of the wrapped MapLayer: " + ex.ToHumanReadableString(),
						typeof(EditingLayer).Name);
				}

				_Disposed = true;
				_IsDisposing = false;
				// Disposed is raised after the flags are set, so handlers see IsDisposed true and
				// IsDisposing false.
				OnDisposed();
			}
		}


		protected virtual void OnDisposed()
		{
			EventHandler handlers = Disposed;
			if (handlers != null)
				handlers(this, EventArgs.Empty);
		}


		protected virtual void OnDisposing()
		{
			// The flag means Disposing is raised at most once per instance.
			if (_OnDisposingRaised)
				return;

			EventHandler handlers = Disposing;
			if (handlers != null)
				handlers(this, EventArgs.Empty);

			_OnDisposingRaised = true;
		}
		#endregion


		#region INotifyPropertyChanged

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;


		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handlers = PropertyChanged;
			if (handlers != null)
				handlers(this, new PropertyChangedEventArgs(propertyName));
		}


		/// <summary>
		/// The explicit interface event forwards to the public PropertyChanged event, so
		/// subscribers through either one receive the same notifications.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			[DebuggerStepThrough]
			add { PropertyChanged += value; }

			[DebuggerStepThrough]
			remove { PropertyChanged -= value; }
		}
		#endregion
	}
}
