/*
 * Keeps an ordered list of map layers in step with the layer stack of a single TatukGIS viewer.
 * Inserting a layer hooks its AddedToViewer and Disposed events and opens it when it can; with
 * OrderByType on, the comparer places it. The first layer to reach a viewer binds _Viewer, and a
 * later layer on another viewer is rejected. Moves and Reset notifications pass through
 * OnListChanged, which moves the matching viewer layers so that list index i sits at viewer index
 * Count-1-i. AddLayersToViewer is called once the list is filled, and Dispose empties the list and
 * disposes the layers it held.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;

using DALRINOR.Common.PCL;
using DALRINOR.Common.PCL.BindingLists;
using DALRINOR.Common.Extensions.PCL;

using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;

namespace VELVATEC.Tatuk
{
   [Serializable]
   public class MapLayerBindingList<T> : MovableBindingList<T>,
      // ReSharper disable once RedundantExtendsListEntry
      IDisposable
      where T : MapLayer
   {
      /// <summary>
      /// When true the list is kept in comparer order: setting it sorts at once, and InsertItem
      /// places new layers by the comparer instead of at the requested index.
      /// </summary>
      private bool _OrderByType = false;

      /// <summary>
      /// Viewer the layers are bound to. It is not serialized, so a deserialized list is unbound
      /// until a layer reaches a viewer or AddLayersToViewer runs; it is reset to null when the
      /// list empties.
      /// </summary>
      [NonSerialized]
      private TGIS_Viewer _Viewer = null;

      /// <summary>
      /// Stays null until first read through Comparer, which then fills in a
      /// MapLayerTypeNameComparer.
      /// </summary>
      private IComparer<T> _Comparer;

      /// <summary>
      /// True only while ApplySortCore runs; it blocks a nested sort and stops InsertItem from
      /// placing re-added items by the comparer.
      /// </summary>
      private bool _STFU_SortInProgress = false; // gross!
      /// <summary>
      /// True only while Move runs, so InsertItem keeps the target index rather than placing the
      /// item by the comparer; also read through IsMoving.
      /// </summary>
      private bool _STFU_HeyImMovingHere = false; // gross!

      #region Constructors (static & instance)

      /// <summary>
      /// Static form that adds any layer sequence to a viewer; every check runs before the viewer
      /// is touched, so a failed check leaves the viewer unchanged.
      /// </summary>
      public static void AddLayersToViewer( IEnumerable<T> layers,
                                            TGIS_ViewerWnd viewer )
      {
         // Rejects the whole batch if any layer is already open on a viewer.
         if ( layers.Count( item => item.IsOpen && item.IsOnViewer ) > 0 )
         {
            throw new VELVATECTatukException( "One or more layers in the layer list already on a viewer." );
         }

         // Every layer must be able to open; the names of those that cannot are listed one per
         // line in the message.
         if ( layers.Count( layer => layer.CanOpen() ) != layers.Count() )
         {
            var layerNames = layers.Where( layer => ! layer.CanOpen() )
                                   .Select( layer => layer.Name ).ToArray();
            var layerList = String.Join( "," + Environment.NewLine, layerNames );

            throw new VELVATECTatukException( "Unable to open layers: "
                                       + Environment.NewLine
                                       + layerList );
         }

         // Errors raised while adding are held here so the hush scope closes and the unlock check
         // runs before the error is rethrown, wrapped.
         Exception addError = null;

         using ( new HushHelper( viewer ) )
         {
            try
            {
               // Locks the viewer only if it was not already locked.
               if ( ! viewer.IsLocked )
               {
                  viewer.Lock();
               }

               // Layers go in from the last list item to the first; ReorderViewerLayers likewise
               // puts list index i at viewer index Count-1-i.
               foreach ( var layer in layers.Reverse() )
               {
                  layer.AddLayerToViewer( viewer );

                  // A layer with an unknown coordinate system takes the viewer's EPSG code; a
                  // layer that has its own system keeps it.
                  if ( layer.TGISLayer.CS.EPSG == TGIS_Utils.CSUnknownCoordinateSystem.EPSG )
                  {
                     Trace.WriteLine( "Setting Projection to EPSG#" + viewer.CS.EPSG + " for layer '" + layer.Name + "'",
                                      typeof( MapLayerBindingList<T> ).Name );
                     layer.TGISLayer.SetCSByEPSG( viewer.CS.EPSG );
                  }
                  else
                  {
                     Trace.WriteLine( "Not pushing projection to layer '"
                                      + layer.Name + "'"
                                      + " because it's already set to " + layer.TGISLayer.CS.EPSG,
                                      typeof( MapLayerBindingList<T> ).Name );
                  }
               }
            }
            catch ( Exception ex )
            {
               addError = ex;
            }
         }

         // Unlocks only when HushHelper does not report the viewer as hushed.
         if ( ! HushHelper.IsKeyHushed( viewer ) )
         {
            viewer.Unlock();
         }

         if ( addError != null )
         {
            throw new VELVATECTatukException( "Exception occured adding layer(s) to viewer.", addError );
         }
      }


      public MapLayerBindingList () : base ()
      {
      }

      public MapLayerBindingList ( IComparer<T> comparer ) : base ()
      {
         _Comparer = comparer;
      }


      public MapLayerBindingList ( IList<T> list ) : base ( list )
      {
      }

      public MapLayerBindingList ( IList<T> list, IComparer<T> comparer  ) : base ( list )
      {
         _Comparer = comparer;
      }


      public MapLayerBindingList ( IEnumerable<T> list ) : base ( list )
      {
      }

      public MapLayerBindingList ( IEnumerable<T> list, IComparer<T> comparer ) : base ( list )
      {
         _Comparer = comparer;
      }

      #endregion

      /// <summary>
      /// Reading this never yields null, since a missing comparer is replaced by
      /// MapLayerTypeNameComparer. Assigning a different comparer re-sorts at once when OrderByType
      /// is on.
      /// </summary>
      public IComparer<T> Comparer
      {
         get
         {
            if ( _Comparer == null )
            {
               _Comparer = new MapLayerTypeNameComparer<T>();
            }

            return ( _Comparer );
         }
         set
         {
            if ( _Comparer != value )
            {
               _Comparer = value;

               // ApplySortCore throws when OrderByType is off, so the re-sort is attempted only
               // when it is on.
               if ( this.OrderByType )
               {
                  ApplySortCore( null, ListSortDirection.Ascending );
               }
            }
         }
      }

      /// <summary>
      /// True only while Move is removing and reinserting an item.
      /// </summary>
      public bool IsMoving
      {
         get
         {
            return ( _STFU_HeyImMovingHere );
         }
      }

      /// <summary>
      /// Case-insensitive name lookup that returns the first match, or null when no layer has that
      /// name.
      /// </summary>
      public virtual T this [ string layerName ]
      {
         get
         {
            return ( this.Items.FirstOrDefault( ml => ml.Name.Equals( layerName, StringComparison.OrdinalIgnoreCase ) ) );
         }
      }

      /// <summary>
      /// Turning this on sorts ascending at once; turning it off keeps the current order and only
      /// stops new items from being placed by the comparer.
      /// </summary>
      public bool OrderByType
      {
         get
         {
            return ( _OrderByType );
         }
         set
         {
            if ( _OrderByType != value )
            {
               _OrderByType = value;

               if ( _OrderByType == true )
               {
                  ApplySortCore( null, ListSortDirection.Ascending );
               }
            }
         }
      }

      /// <summary>
      /// Tells BindingList that sorting is supported, so ApplySort is routed to ApplySortCore
      /// below.
      /// </summary>
      protected override bool SupportsSortingCore
      {
         get
         {
            return ( true );
         }
      }


      #region Event handlers

      /// <summary>
      /// The first layer to reach a viewer binds this list to that viewer. A layer arriving on the
      /// bound viewer needs nothing, and one arriving on any other viewer throws.
      /// </summary>
      private void layer_AddedToViewer ( object sender, EventArgs e )
      {
         T layer = (T) sender;

         if ( layer.TGISLayer.Viewer != _Viewer )
         {
            if ( _Viewer == null )
            {
               _Viewer = layer.TGISLayer.Viewer;
               return;
            }

            throw new InvalidOperationException( "Layer '" + layer + "' was added to a viewer different from other layers in this MapLayerBindingList!" );
         }
      }

      /// <summary>
      /// A layer disposed elsewhere is dropped from the list, which also unhooks its handlers
      /// through RemoveItem.
      /// </summary>
      private void layer_Disposed ( object sender, EventArgs e )
      {
         T layer = (T) sender;
         Remove( layer );
      }

      #endregion

      /// <summary>
      /// Binds _Viewer before adding, so the AddedToViewer callbacks raised while adding compare
      /// each layer's viewer against it.
      /// </summary>
      public void AddLayersToViewer ( TGIS_ViewerWnd viewer )
      {
         if ( viewer == null )
         {
            throw new ArgumentNullException( "viewer" );
         }

         _Viewer = viewer;

         // Sorts through the base sort rather than ApplySortCore, with list-change events off, so
         // no Reset reaches OnListChanged and tries to reorder viewer layers that are not on the
         // viewer yet.
         if ( _OrderByType )
         {
            bool listChangesRaised = base.RaiseListChangedEvents;
            try
            {
               base.RaiseListChangedEvents = false;

               base.ApplySortCore( null, ListSortDirection.Ascending );
            }
            finally
            {
               base.RaiseListChangedEvents = listChangesRaised;
            }
         }

         AddLayersToViewer( this, viewer );
      }


      // NOTE: This can only sort by the entire object, you can't sort by property name o_O
      protected override void ApplySortCore ( PropertyDescriptor prop, ListSortDirection direction )
      {
         // A sort triggered while one is already running returns at once. The prop argument is
         // ignored, and whole layers are ordered by Comparer.
         if ( _STFU_SortInProgress == true )
         {
            return;
         }

         if ( _OrderByType == false )
         {
            throw new NotSupportedException( "Can not sort, OrderByType is false" );
         }

         // Events stay off while the list is rebuilt, so the clear and each re-add raise nothing;
         // a single Reset follows from ResetBindings once the flags are restored.
         bool listChangesRaised = base.RaiseListChangedEvents;
         try
         {
            _STFU_SortInProgress = true;
            base.RaiseListChangedEvents = false;

            T[] sortedList;

            // The sorted copy is materialized with ToArray before the list is cleared, because
            // OrderBy reads the list lazily.
            if ( direction == ListSortDirection.Ascending )
            {
               sortedList = (T[]) this.OrderBy( layer => layer, this.Comparer ).ToArray();
            }
            else
            {
               sortedList = this.OrderByDescending( layer => layer, this.Comparer ).ToArray();
            }

            // Clearing through base skips the ClearItems override. Each re-added item passes
            // through InsertItem, where the sort flag keeps it at the appended position, so the
            // array order is preserved.
            base.ClearItems();

            foreach ( var item in sortedList )
            {
               base.Add( item );
            }
         }
         catch ( Exception ex )
         {
            // Any failure is wrapped, and the finally block still restores the events setting and
            // the sort flag.
            throw new VELVATECTatukException( "Exception occured while sorting the list", ex );
         }
         finally
         {
            base.RaiseListChangedEvents = listChangesRaised;
            _STFU_SortInProgress = false;
         }

         // Runs after the flags are reset, so when list-change events are enabled its Reset
         // reaches OnListChanged, which resyncs the viewer if one is bound.
         base.ResetBindings();
      }


      /// <summary>
      /// Unhooks every layer before clearing, so cleared layers no longer call back into this list.
      /// </summary>
      protected override void ClearItems ()
      {
         foreach ( var layer in this )
         {
            UnhookEventHandlers( layer );
         }

         base.ClearItems();
      }


      /// <summary>
      /// Finds a layer in the viewer's items by reference and returns -1 when it is not there.
      /// </summary>
      private int GetViewerIndex ( TGIS_Viewer viewer, TGIS_LayerAbstract layer )
      {
         for ( int i = 0; i < viewer.Items.Count; i++ )
         {
            if ( viewer.Items[ i ] == layer )
            {
               return ( i );
            }
         }

         return ( -1 );
      }


      /// <summary>
      /// Adding a layer that is already in the list is silently ignored.
      /// </summary>
      protected override void InsertItem ( int index, T item )
      {
         if ( this.Contains( item ) )
         {
            return;
         }

         // Handlers are hooked here and unhooked in RemoveItem and ClearItems.
         item.AddedToViewer += layer_AddedToViewer;
         item.Disposed += layer_Disposed;

         // A closed layer that can open is opened on insert; one that cannot stays closed.
         if ( item.IsOpen == false && item.CanOpen() )
         {
            item.OpenLayer();
         }

         // In OrderByType mode the requested index is replaced by the comparer position, except
         // during a sort or a move and for the first item added to an empty list.
         if ( _STFU_SortInProgress == false &&
              _STFU_HeyImMovingHere == false &&
              _OrderByType == true && Count > 0 )
         {
            int insertAtIndex = 0;

            // Ascending: the new item goes before the first item it is equal to or less than.
            // Example: with list A, C and new item B, B vs A is positive (index 1) and B vs C is
            // negative, so B lands at index 1.
            if ( SortDirectionCore == ListSortDirection.Ascending )
            {
               foreach ( var listItem in Items )
               {
                  int compareToRslt = Comparer.Compare( item, listItem );

                  if ( compareToRslt == 0 )
                  {
                     break; // Equal
                  }

                  // Any negative result means less than, so the comparer may return any
                  // negative or positive number.
                  if ( compareToRslt < 0 )
                  {
                     break; // Less Than
                  }

                  insertAtIndex++;
               }
            }
            else
            {
               // Descending: the new item goes before the first item it is equal to or greater
               // than; if there is none, it goes last.
               foreach ( var listItem in Items )
               {
                  int compareToRslt = Comparer.Compare( item, listItem );

                  if ( compareToRslt == 0 )
                  {
                     break; // Equal
                  }

                  if ( compareToRslt > 0 )
                  {
                     break; // Greater Than
                  }

                  insertAtIndex++;
               }
            }

            index = insertAtIndex;
         }

         base.InsertItem ( index, item );
      }


      /// <summary>
      /// Moves one item without letting InsertItem re-place it, then raises a single ItemMoved
      /// notification that OnListChanged turns into a viewer layer move.
      /// </summary>
      public override void Move ( int fromIndex,
                                 int toIndex )
      {
         // Equal indexes do nothing and raise nothing.
         if ( fromIndex == toIndex )
         {
            return;
         }

         if ( fromIndex < 0 || fromIndex > this.Count - 1 )
         {
            throw new IndexOutOfRangeException( "fromIndex (" + fromIndex + ") is invalid (Count=" + this.Count + ")" );
         }

         if ( toIndex < 0 || toIndex > this.Count - 1 )
         {
            throw new IndexOutOfRangeException( "toIndex (" + toIndex + ") is invalid (Count=" + this.Count + ")" );
         }

         bool listChangesRaised = base.RaiseListChangedEvents;

         try
         {
            _STFU_HeyImMovingHere = true;
            base.RaiseListChangedEvents = false;

            // RemoveAt runs RemoveItem, which unhooks the layer. Insert runs InsertItem, which
            // hooks it again and, because the move flag is set, keeps toIndex.
            var item = this[ fromIndex ];
            base.RemoveAt( fromIndex );
            base.Insert( toIndex, item );

            // OnListChanged is called directly so the ItemMoved event goes out even though
            // RaiseListChangedEvents is off; a move from 1 to 3 carries NewIndex 3 and OldIndex 1.
            OnListChanged( new ListChangedEventArgs( ListChangedType.ItemMoved,
                                                          toIndex,
                                                          fromIndex ) );
         }
         finally
         {
            base.RaiseListChangedEvents = listChangesRaised;
            _STFU_HeyImMovingHere = false;
         }
      }


      /// <summary>
      /// Base listeners are notified first. Then, if a viewer is bound, ItemMoved moves one viewer
      /// layer and Reset resyncs all of them; other change types leave the viewer as it is.
      /// </summary>
      protected override void OnListChanged ( ListChangedEventArgs e )
      {
         base.OnListChanged( e );

         if ( e.ListChangedType == ListChangedType.ItemMoved && _Viewer != null )
         {
            // NewIndex = index the item was moved to in the list
            // OldIndex = index the item WAS at in the list
            ReorderViewerLayers( e.OldIndex, e.NewIndex );
         }
         else if ( e.ListChangedType == ListChangedType.Reset && _Viewer != null )
         {
            // Resync all layers in 'this' list to match the viewer state
            ReorderViewerLayers();
         }
      }


      /// <summary>
      /// Calls to these methods are dropped from builds without the DEBUG symbol.
      /// </summary>
      [Conditional( "DEBUG" )]
      public void PrintList ()
      {
         PrintList( null );
      }

      [Conditional( "DEBUG" )]
      public void PrintList ( string header )
      {
         var sb = new StringBuilder();

         if ( string.IsNullOrEmpty( header ) == false )
         {
            sb.AppendLine( header );
         }

         // For an unbound list, prints each list index and name.
         if ( _Viewer == null )
         {
            sb.AppendLine( "No viewer bound to the layers yet." );

            for ( int i = 0; i < this.Count; i++ )
            {
               sb.AppendLine( String.Format( "{0}\t{1}", i.ToString(), this[ i ].Name ) );
            }
         }
         else
         {
            // Header
            sb.AppendLine( "Lst\tVwr\tLayer" );

            // For a bound list, prints one row per viewer layer, skipping names that contain
            // scratch, with the list index beside the viewer index. Every other viewer layer must
            // be in this list, since First throws when it is not.
            for ( int i = 0; i < _Viewer.Items.Count; i++ )
            {
               var layer = (TGIS_LayerAbstract) _Viewer.Items[ i ];

               if ( layer.Name.ToLower().Contains( "scratch" ) )
               {
                  continue;
               }

               // Find the ML that matches this layer in the reordering list
               var ml = this.First( item => item.TGISLayer == layer );
               int lstu = this.IndexOf( ml );

               sb.AppendLine( String.Format( "{0}\t{1}\t{2}",
                                             lstu.ToString(),
                                             i.ToString(),
                                             ml.Name ) );
            }
         }

         Trace.Write( sb.ToString() + Environment.NewLine );
      }


      /// <summary>
      /// Reads the layer before removing it so its handlers can be unhooked. The viewer binding is
      /// dropped when the last layer goes, so the next layer to reach a viewer binds anew.
      /// </summary>
      protected override void RemoveItem ( int index )
      {
         var layer = this[ index ];

         UnhookEventHandlers( layer );

         base.RemoveItem( index );

         if ( Count == 0 )
         {
            _Viewer = null;
         }
      }


      /// <summary>
      /// Full resync: for each list index i it finds the layer's viewer index and moves the layer
      /// by the difference from Count-1-i. Example: with 3 layers, list item 0 found at viewer
      /// index 0 has ideal index 2, so Move(-2) is called.
      /// </summary>
      private void ReorderViewerLayers ()
      {
         bool isLocked = false;

         try
         {
            // The earlier lock state is kept so the finally block unlocks only when the viewer was
            // not locked on entry.
            isLocked = _Viewer.IsLocked;
            _Viewer.Lock();

            // Inside the MapLayer.UpdateHushSync scope, each list layer must be open, on this
            // viewer and present in its items, or a MapLayerException is thrown.
            using ( new HushHelper( MapLayer.UpdateHushSync ) )
            {
               for ( int i = 0; i < this.Count; i++ )
               {
                  var ml = this[ i ];

                  if ( ml.IsOpen == false || ml.IsOnViewer == false )
                  {
                     throw new MapLayerException( "Layer '" + ml + "' has become unloaded from the viewer unexpectedly." );
                  }

                  var tgisLayer = ml.TGISLayer;

                  if ( tgisLayer.Viewer != _Viewer )
                  {
                     throw new MapLayerException( "Layer '" + ml + "' has been moved to a different TGIS_Viewer unexpectedly." );
                  }

                  int viewIndex = GetViewerIndex( _Viewer, tgisLayer );

                  if ( viewIndex == -1 )
                  {
                     throw new MapLayerException( "Layer '" + ml + "' could no longer be found on the TGIS_Viewer!" );
                  }

                  var idealIndex = ( Count - ( 1 + i ) );
                  int difference = viewIndex - idealIndex;

                  if ( difference != 0 )
                  {
                     tgisLayer.Move( difference );
                  }
               }
            }

            // A single Update on the first layer follows the whole reorder.
            if ( this.Count > 0 )
            {
               this[ 0 ].Update();
            }
         }
         finally
         {
            if ( isLocked == false )
            {
               _Viewer.Unlock();
            }
         }
      }


      /// <summary>
      /// Moves only the moved layer, by newIndex - oldIndex; for example, a list move from 1 to 3
      /// calls Move(2). The layer is read at newIndex because the list has already changed.
      /// </summary>
      private void ReorderViewerLayers ( int oldIndex, int newIndex )
      {
         bool isLocked = false;

         try
         {
            isLocked = _Viewer.IsLocked;
            _Viewer.Lock();

            var ml = this[ newIndex ];
            var tgisLayer = ml.TGISLayer;

            using ( new HushHelper( MapLayer.UpdateHushSync ) )
            {
               // NOTE: This might fail in some cases because the index's passed aren't correct
               tgisLayer.Move( newIndex - oldIndex );
            }

            ml.Update();
         }
         finally
         {
            if ( isLocked == false )
            {
               _Viewer.Unlock();
            }
         }
      }


      /// <summary>
      /// Reverses the hooking done in InsertItem and OnDeserialized.
      /// </summary>
      private void UnhookEventHandlers ( T layer )
      {
         layer.AddedToViewer -= layer_AddedToViewer;
         layer.Disposed -= layer_Disposed;
      }


      #region IDisposable

      #region Events

      /// <summary>
      /// These events are not serialized, so their handlers are not carried over to a deserialized
      /// list.
      /// </summary>
      [field: NonSerialized]
      public event EventHandler Disposed;
      [field: NonSerialized]
      public event EventHandler Disposing;

      #endregion

      #region Properties

      [System.ComponentModel.Browsable( false )]
      public bool IsDisposed
      {
         get
         {
            return ( _Disposed );
         }
      }

      [System.ComponentModel.Browsable( false )]
      public bool IsDisposing
      {
         get
         {
            return ( _IsDisposing );
         }
         protected set
         {
            _IsDisposing = value;
         }
      }

      #endregion

      public void Dispose ()
      {
         this.Dispose( true );
         GC.SuppressFinalize( this );
      }

      void IDisposable.Dispose ()
      {
         this.Dispose();
      }

      /// <summary>
      /// Only the disposing path does any work, and a call made after disposal has finished returns
      /// at once.
      /// </summary>
      protected virtual void Dispose ( bool disposing )
      {
         if ( disposing == true )
         {
            if ( Equals( _Disposed, true ) )
            {
               return;
            }

            // ReSharper disable once InconsistentlySynchronizedField
            Interlocked.CompareExchange( ref _DisposeLock, new object(), null );
            // The CompareExchange above creates the lock object only once, so concurrent callers
            // lock the same object.
            object lockObject = _DisposeLock;
            bool lockTaken = false;

            try
            {
               Monitor.Enter( lockObject, ref lockTaken );
               _IsDisposing = true;

               // Disposing is raised before the items are touched, and at most once per list.
               this.OnDisposing();

               try
               {
                  // The items are copied and the list emptied with events off before each layer is
                  // disposed, so if a disposed layer raises Disposed, the Remove in layer_Disposed
                  // finds the list already empty.
                  List<T> items = new List<T>( this );
                  base.RaiseListChangedEvents = false;
                  base.ClearItems();

                  foreach ( var layer in items )
                  {
                     layer.Dispose();
                  }
               }
               catch ( Exception ex )
               {
                  // Failures while clearing or disposing layers are traced and swallowed, so the
                  // list is still marked disposed and Disposed is still raised.
                  Trace.WriteLine( "Swallowed exception (" + ex.GetType().Name + ") trying to clear/unbind from items in list: "
                              + ( ex ).ToHumanReadableString(),
                              typeof( MapLayerBindingList<T> ).Name );
               }

               _Disposed = true;
               _IsDisposing = false;

               this.OnDisposed();
            }
            finally
            {
               if ( lockTaken == true )
               {
                  Monitor.Exit( lockObject );
               }
            }
         }
      }

      #region Event triggers

      /// <summary>
      /// The _OnDisposingRaised flag limits the Disposing event to one raise.
      /// </summary>
      protected virtual void OnDisposing ()
      {
         if ( _OnDisposingRaised == true )
         {
            return;
         }

         EventHandler handler = Disposing;
         if ( handler != null )
         {
            handler( this, EventArgs.Empty );
         }

         _OnDisposingRaised = true;
      }

      /// <summary>
      /// The handler is copied to a local before the null check, so an unsubscribe on another
      /// thread cannot null it between the check and the call.
      /// </summary>
      protected virtual void OnDisposed ()
      {
         EventHandler handler = this.Disposed;
         if ( handler != null )
         {
            handler( this, EventArgs.Empty );
         }
      }

      #endregion

      #region Deserialization handling

      // PRE: None
      // POST: Hook up layers events
      [OnDeserialized]
      private void OnDeserialized ( StreamingContext context )
      {
         // Rehooks the AddedToViewer and Disposed handlers of each deserialized layer, as
         // InsertItem does on add; _Viewer stays null until a layer reaches a viewer.
         foreach ( var layer in this )
         {
            layer.AddedToViewer += layer_AddedToViewer;
            layer.Disposed += layer_Disposed;
         }
      }

      #endregion

      // We use this to detect dupe Dispose attempts
      [NonSerialized]
      private bool _Disposed;

      // This is used to determine if the object is undergoing the disposition process
      [NonSerialized]
      private bool _IsDisposing;

      // Used for hooking dispose where a race-condition might cause two concurrent dispose processes
      // ReSharper disable once InconsistentNaming
      [NonSerialized]
      private object _DisposeLock;

      // This is used to determine if the Disposing event has been raised yet
      [NonSerialized]
      private bool _OnDisposingRaised;

      #endregion
   }
}
