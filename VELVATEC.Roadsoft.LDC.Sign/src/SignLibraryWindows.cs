/*
 * Loads sign library entries into a bindable list and owns their disposal. The constructor queries
 * the library by sign type, search text and record limit, turning each row into a
 * SignLibraryItemWindows. A null or zero-length image is passed on as null, so that item shows its
 * empty-sign image. Dispose runs once: it raises Disposing, disposes every item not already
 * disposed, marks the list disposed and raises Disposed, with IsDisposing true in between.
 */
using System;
using System.Threading;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using System.ComponentModel;
using System.Data;

namespace VELVATEC.Roadsoft.LDC.Sign
{
   public class SignLibraryWindows : BindingList<SignLibraryItemWindows>, IDisposable
   {
       /// <summary>
       /// The disposal state fields are marked NonSerialized, so they are excluded when the list is
       /// serialized.
       /// </summary>
       [NonSerialized]
       private bool _Disposed = false;
       [NonSerialized]
       private bool _IsDisposing = false;
       [NonSerialized]
       private Object _DisposeLock;

      #region events
      /// <summary>
      /// The field: target applies NonSerialized to the generated delegate fields, so subscribers
      /// are not serialized along with the list.
      /// </summary>
      [field: NonSerialized]
      public event EventHandler Disposed;
      [field: NonSerialized]
      public event EventHandler Disposing;
      #endregion Events


       #region constructors
         /// <summary>
         /// Every column read below must exist in each row. A missing column, or a DBNull in a cast
         /// column, makes the cast throw and aborts construction.
         /// </summary>
         public SignLibraryWindows(string signType, string searchString, int limitRecords)
       {
          using (DataTable dt = VELVATEC.Roadsoft.Sign.PCL.OM.DAL.OMDAL.SignLibrary.GetLibraryItems(signType, searchString, limitRecords))
          {
             foreach (DataRow dr in dt.Rows)
             {
                object imgObj = dr["SignImage"];
                byte[] imageBytes = null;
                if (imgObj != DBNull.Value)
                {
                   imageBytes = (byte[])imgObj;

                   // An empty byte array is treated like a database NULL, so the item falls back
                   // to its empty-sign image instead of decoding zero bytes.
                   if (imageBytes.Length == 0)
                   {
                      imageBytes = null;
                   }
                }
                string code = dr["Code"].ToString();
                string description = dr["Description"].ToString();
                // Enum columns are unboxed directly, so the stored values must match each enum's
                // underlying type.
                SignType signType2 = (SignType)dr["SignType"];
                FunctionalClass functionalClass = (FunctionalClass)dr["FuncCat"];
                BackgroundColor backColor = (BackgroundColor)dr["BackgroundColor"];
                LegendColor legendColor = (LegendColor)dr["LegendColor"];
                LegendColor auxcolor1 = (LegendColor)dr["AuxColor1"];
                LegendColor auxcolor2 = (LegendColor)dr["AuxColor2"];
                bool boldSymbol = (bool)dr["BoldSymbol"];
                SheetShape sheetShape = (SheetShape)dr["SheetShape"];

                SignLibraryItemWindows newLibraryItem = new SignLibraryItemWindows(imageBytes,
                                                                                   code,
                                                                                   description,
                                                                                   signType2,
                                                                                   functionalClass,
                                                                                   backColor,
                                                                                   legendColor,
                                                                                   auxcolor1,
                                                                                   auxcolor2,
                                                                                   boldSymbol,
                                                                                   sheetShape
                                                                                   );
                this.Add(newLibraryItem);
             }
          }
       }
      #endregion

       #region IDisposable Members
       /// <summary>
       /// This is the public entry point; the explicit IDisposable implementation below forwards
       /// here.
       /// </summary>
       public void Dispose()
       {
           Dispose(true);
           GC.SuppressFinalize(this);
       }

       void IDisposable.Dispose()
       {
           this.Dispose();
       }

       /// <summary>
       /// Only the disposing path does any work; a call with false does nothing.
       /// </summary>
       protected virtual void Dispose(bool disposing)
       {
           if (disposing)
           {
               // Repeated calls return here once a previous disposal has completed.
               if (object.Equals(_Disposed, true))
                   return;

               // Creates the lock object on first use. CompareExchange installs it only while the
               // field is still null, so concurrent first callers lock the same object.
               Interlocked.CompareExchange(ref this._DisposeLock, new Object(), null);
               lock (_DisposeLock)
               {
                  _IsDisposing = true;
                  OnDisposing();
                  // A failure while disposing one item is swallowed, so one bad item does not stop
                  // the rest from being released.
                  foreach( SignLibraryItemWindows _s in this)
                  {
                     try
                     {
                        if ( _s != null && !_s.IsDisposed )
                        {
                           _s.Dispose();
                        }
                     }
                     catch { }
                  }
                  // Both flags are settled before Disposed fires, so its handlers see IsDisposed
                  // true and IsDisposing false.
                  _Disposed = true;
                  _IsDisposing = false;
                  OnDisposed();
               }
           }
       }
       protected virtual void OnDisposed()
       {
           // The handler is copied to a local before the null check, so an unsubscribe between the
           // check and the call cannot leave a null delegate to invoke.
           EventHandler handler = Disposed;
           if (handler != null)
           {
               handler(this, EventArgs.Empty);
           }
       }
       protected virtual void OnDisposing()
       {
           EventHandler handler = Disposing;
           if (handler != null)
           {
               handler(this, EventArgs.Empty);
           }
       }
       [Browsable(false)]
       public bool IsDisposed
       {
           get { return _Disposed; }
       }

       [Browsable(false)]
       public bool IsDisposing
       {
           [System.Diagnostics.DebuggerStepThrough]
           get { return _IsDisposing; }
           [System.Diagnostics.DebuggerStepThrough]
           protected set { _IsDisposing = value; }
       }
       #endregion

   }
}
