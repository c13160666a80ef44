/*
 * Holds sign library search results as a bindable list. The constructor fills it once from the
 * rows returned for a sign type, functional category, search text and record limit. Each row
 * becomes a SignLibraryItem built from its image, code, description, type, colors, bold flag and
 * shape. Disposing the list raises Disposing, disposes each item that is not already disposed,
 * marks the list disposed and then raises Disposed; a second call returns at once.
 */
namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
    using System.ComponentModel;
    using System.Data;

    using DALRINOR.Entity.View.Core;
    using System;
    using VELVATEC;

    public class SignLibrary : BindingList<SignLibraryItem>, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Filled once here by type, functional category, search text and record limit. It never
        /// reloads.
        /// </summary>
        public SignLibrary(string signType, string functionalCategory, string searchString, int limitRecords)
        {
            using (var dt = DAL.OMDAL.SignLibrary.GetLibraryItems(signType, searchString, limitRecords, functionalCategory))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    var data = dr["SignImage"];
                    byte[] image = null;

                    // DBNull and zero-length images both become null, so consumers need to check
                    // only for null.
                    if (data != DBNull.Value)
                    {
                        image = (byte[])data;
                        if (image.Length == 0)
                            image = null;
                    }

                    var code = dr["Code"].ToString();
                    var desc = dr["Description"].ToString();
                    // Values are unboxed directly into enums, so each column's stored type must
                    // match the enum's underlying type or the cast throws.
                    var signType1 = (SignType)dr["SignType"];
                    var functCat = (FunctionalClass)dr["FuncCat"];
                    var backColor = (BackgroundColor)dr["BackgroundColor"];
                    var legColor = (LegendColor)dr["LegendColor"];
                    var aux1Color = (LegendColor)dr["AuxColor1"];
                    var aux2Color = (LegendColor)dr["AuxColor2"];
                    var isBold = (bool)dr["BoldSymbol"];
                    var shapeType = (SheetShape)dr["SheetShape"];

                    var sign = new SignLibraryItem(image, code, desc,
                                                    signType1, functCat, backColor,
                                                    legColor, aux1Color, aux2Color,
                                                    isBold, shapeType);
                    Add(sign);
                }
            }
        }

        #endregion

        #region Properties

        [NonSerialized]
        bool _Disposed;
        [NonSerialized]
        bool _IsDisposing;

        /// <summary>
        /// Created on the first Dispose call, not at construction.
        /// </summary>
        [NonSerialized]
        object _DisposeLock;

        [Browsable(false)]
        public bool IsDisposed
        {
            get { return _Disposed; }
        }

        [Browsable(false)]
        public bool IsDisposing
        {
            get { return _IsDisposing; }
            protected set { _IsDisposing = value; }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Releases all resources used by this <see cref="SignLibrary"/>.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The explicit implementation forwards to the public Dispose, so both routes run the same
        /// path.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Dispose();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Calls after disposal return here. Dispose(false) does nothing at all.
                if (object.Equals(_Disposed, true))
                {
                    return;
                }
                // CompareExchange installs a lock object only when none exists, so concurrent
                // first calls all lock on the same object.
                System.Threading.Interlocked.CompareExchange(ref _DisposeLock, new object(), null);
                lock (_DisposeLock)
                {
                    _IsDisposing = true;
                    this.OnDisposing();
                    foreach (SignLibraryItem item in this)
                    {
                        // An item's exception is swallowed so that one failing item does not stop
                        // the remaining items from being disposed.
                        try
                        {
                            if ((item != null) && !item.IsDisposed)
                            {
                                item.Dispose();
                            }
                        }
                        catch
                        {

                        }
                    }
                    // Disposed is raised only after every item has been attempted and both flags
                    // have been updated.
                    _Disposed = true;
                    _IsDisposing = false;
                    this.OnDisposed();
                }
            }
        }

        [field: NonSerialized]
        public event EventHandler Disposed;

        /// <summary>
        /// Raises the <see cref="E:Disposed"/> event.
        /// </summary>
        protected virtual void OnDisposed()
        {
            if (this.Disposed != null)
            {
                this.Disposed(this, EventArgs.Empty);
            }
        }

        [field: NonSerialized]
        public event EventHandler Disposing;

        /// <summary>
        /// Raises the <see cref="E:Disposing"/> event.
        /// </summary>
        protected virtual void OnDisposing()
        {
            if (this.Disposing != null)
            {
                this.Disposing(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
