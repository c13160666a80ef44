/*
 * Represents one sign-library entry keyed by its MUTCD code. It loads the entry from and saves it
 * through the OMDAL data layer, and supports property-change notification, disposal events and
 * begin/cancel/end editing. The editable field values live in a private SignLibraryItemData object
 * held in _CurrentData: BeginEdit clones it into _UndoData, CancelEdit swaps the clone back, and
 * EndEdit saves when the values differ or the image was replaced. The image is kept apart from
 * that object in _CurrentImage, and _ImageUpdated records each replacement. Saving stores no image
 * when its hash matches the empty-sign resource image, and a change of functional category makes
 * the data layer recalculate support, sign and night priorities for the code.
 */
using DALRINOR.Common.PCL.Security;
using DALRINOR.Entity.View.Core;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using VELVATEC.Roadsoft.Sign.OM.PCL.Properties;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
   #region SignLibraryItem

   public class SignLibraryItem : INotifyPropertyChanged, IDisposable, IEditableObject
   {
      #region Class: SignLibraryItemData

      /// <summary>
      /// Holds every editable field except the image. Clone copies each field into a new instance
      /// and Equals compares all of them, so the snapshot taken by BeginEdit can be compared with
      /// the live values.
      /// </summary>
      private class SignLibraryItemData : ICloneable
      {
         public string _MUTCDCode;
         public string _MUTCDDescription;
         public SignType _Type;
         public FunctionalClass _FunctionalCategory;
         public BackgroundColor _BackgroundColor;
         public LegendColor _LegendColor;
         public LegendColor _AuxColor1;
         public LegendColor _AuxColor2;
         public bool _BoldSymbol;
         public SheetShape _SheetShape;

         public object Clone()
         {
            return new SignLibraryItemData()
            {
               _MUTCDCode = _MUTCDCode,
               _MUTCDDescription = _MUTCDDescription,
               _Type = _Type,
               _FunctionalCategory = _FunctionalCategory,
               _BackgroundColor = _BackgroundColor,
               _LegendColor = _LegendColor,
               _AuxColor1 = _AuxColor1,
               _AuxColor2 = _AuxColor2,
               _BoldSymbol = _BoldSymbol,
               _SheetShape = _SheetShape
            };
         }

         public override bool Equals(object obj)
         {
            return Equals(obj as SignLibraryItemData);
         }

         public bool Equals(SignLibraryItemData other)
         {
            // Codes are compared with string ==, which is ordinal and case-sensitive, unlike the
            // outer class's Equals, which ignores case.
            return other != null && (_MUTCDCode == other._MUTCDCode &&
               _MUTCDDescription.Equals(other._MUTCDDescription) &&
               _Type == other._Type &&
               _BackgroundColor == other._BackgroundColor && _LegendColor == other._LegendColor && _AuxColor1 == other._AuxColor1 && _AuxColor2 == other._AuxColor2 &&
               _BoldSymbol == other._BoldSymbol && _FunctionalCategory == other._FunctionalCategory && _SheetShape == other._SheetShape);
         }

         [DebuggerStepThrough]
         public static bool operator ==(SignLibraryItemData lhs, SignLibraryItemData rhs)
         {
            // Two nulls are equal, and a null left side never equals a non-null right side;
            // otherwise the field-by-field Equals decides, and it returns false for a null right
            // side.
            if (ReferenceEquals(lhs, null)) return ReferenceEquals(rhs, null);
            return lhs.Equals(rhs);
         }
         [DebuggerStepThrough]
         public static bool operator !=(SignLibraryItemData lhs, SignLibraryItemData rhs) { return !(lhs == rhs); }
         [DebuggerStepThrough]
         public override int GetHashCode() { return base.GetHashCode(); }
         [DebuggerStepThrough]
         public override string ToString() { return base.ToString(); }
      }

      #endregion Class: SignLibraryItemData

      //╔═══════════════════════════════════════════╗
      //║              Private Members              ║
      //╚═══════════════════════════════════════════╝
      #region Private Members

      private byte[] _CurrentImage;
      /// <summary>
      /// True between BeginEdit and the CancelEdit or saving EndEdit that closes the edit; while it
      /// is true, further BeginEdit calls keep the first snapshot.
      /// </summary>
      private bool _EditStarted;
      private SignLibraryItemData _CurrentData;
      /// <summary>
      /// Snapshot taken by the latest BeginEdit; it is null until BeginEdit is first called.
      /// </summary>
      private SignLibraryItemData _UndoData;
      /// <summary>
      /// Hash of the empty-sign resource image, computed by the first constructor call and shared
      /// by all instances so that Save can recognise the template.
      /// </summary>
      private static string _EmptySignImageHash = null;
      /// <summary>
      /// Set by every Image replacement, including the one in the constructor, and cleared by
      /// BeginEdit, CancelEdit, EndEdit and Save.
      /// </summary>
      private bool _ImageUpdated = false; //Used to track if the image has been updated

      #endregion Private Members
      /// <summary>
      /// These static helpers forward the code straight to the data layer and add no checks of
      /// their own.
      /// </summary>
      public static bool MutcdExists(string mutcd)
      {
         return DAL.OMDAL.SignLibraryItem.MutcdExists(mutcd);
      }

      public static int CountOfSignsUsingCode(string mutcd)
      {
         return DAL.OMDAL.SignLibraryItem.CountOfSignsUsingCode(mutcd);
      }

      public static void DeleteMUTCD(string mutcd)
      {
         DAL.OMDAL.SignLibraryItem.Delete(mutcd);
      }

      /// <summary>
      /// Returns null when the data layer returns no row. If several rows come back, each one
      /// builds a new item and the last one is returned. The code is taken from the argument, not
      /// from the row.
      /// </summary>
      public static SignLibraryItem GetSignLibraryItem(string mutcd)
      {
         SignLibraryItem item = null;

         using (DataTable tbl = DAL.OMDAL.SignLibraryItem.GetSignLibraryItem(mutcd))
         {
            foreach (DataRow row in tbl.Rows)
            {
               object imageData = row["SignImage"];
               byte[] image = null;
               // A database null leaves image null, which the constructor replaces with the
               // empty-sign resource.
               if ((imageData != DBNull.Value))
               {
                  image = (byte[])imageData;
               }

               string mutcdCode = mutcd;
               string description = row["Description"].ToString();
               // Each column is unboxed as int (bool for BoldSymbol) before the enum cast, so a
               // column of another numeric type or a null value makes the unboxing throw
               // InvalidCastException.
               SignType signType = (SignType)(int)row["SignType"];
               FunctionalClass functionalCategory = (FunctionalClass)(Int32)row["FuncCat"];
               BackgroundColor backgroundColor = (BackgroundColor)(Int32)row["BackgroundColor"];
               LegendColor legendColor = (LegendColor)(Int32)row["LegendColor"];
               LegendColor auxColor1 = (LegendColor)(Int32)row["AuxColor1"];
               LegendColor auxcolor2 = (LegendColor)(Int32)row["AuxColor2"];
               bool boldSymbol = (bool)row["BoldSymbol"];
               SheetShape sheetShape = (SheetShape)(Int32)row["SheetShape"];

               item = new SignLibraryItem(image, mutcdCode, description, signType, functionalCategory,
                     backgroundColor, legendColor, auxColor1, auxcolor2, boldSymbol, sheetShape);
            }
         }

         return item;
      }

      /// <summary>
      /// A null or empty code is rejected with ArgumentException before any state is set.
      /// </summary>
      public SignLibraryItem(byte[] image, string mutcdCode, string description, SignType signType,
         FunctionalClass functionClass, BackgroundColor backColor, LegendColor legColor,
         LegendColor auxColor1, LegendColor auxColor2, bool boldSymbol, SheetShape sheetShape)
      {

         if (string.IsNullOrEmpty(mutcdCode))
         {
            throw new ArgumentException("MUTCD can not be null/empty-string", "mutcd");
         }

         // Only the first construction computes the hash; later instances reuse the static value.
         if (_EmptySignImageHash == null)
         {
            using (MemoryStream ms = new MemoryStream(Resources.EmptySignImage))
            {
               _EmptySignImageHash = Security.CreateHashString(ms.ToArray()); //Generate the hash used to compare empty sign image templates to save on DB size.
            }
         }

         _CurrentData = new SignLibraryItemData();

         _CurrentData._MUTCDCode = mutcdCode;
         _CurrentData._MUTCDDescription = description;
         _CurrentData._Type = signType;
         _CurrentData._FunctionalCategory = functionClass;
         _CurrentData._BackgroundColor = backColor;
         _CurrentData._LegendColor = legColor;
         _CurrentData._AuxColor1 = auxColor1;
         _CurrentData._AuxColor2 = auxColor2;
         _CurrentData._BoldSymbol = boldSymbol;
         _CurrentData._SheetShape = sheetShape;

         // Image is assigned through the property, so construction raises PropertyChanged for
         // Image and leaves _ImageUpdated true until BeginEdit or Save clears it.
         if (image != null)
         {
            Image = image;
         }
         else
         {
            Image = Resources.EmptySignImage;
         }
      }

      //---Properties---
      //╔═══════════════════════════════════════════╗
      //║              Public Properties            ║
      //╚═══════════════════════════════════════════╝
      #region Public Properties
      [System.ComponentModel.Description("Auxiliary Color 1")]
      [System.ComponentModel.DisplayName("Auxiliary Color 1")]
      [System.ComponentModel.Category("Details")]
      [System.ComponentModel.DataAnnotations.Display(Order = 7)]
      public LegendColor AuxColor1
      {
         get { return _CurrentData._AuxColor1; }
         // Each field setter in this region follows the same pattern: it writes into _CurrentData
         // and raises PropertyChanged only when the value actually differs, so assigning an equal
         // value is silent.
         set
         {
            if (_CurrentData._AuxColor1 != value)
            {
               _CurrentData._AuxColor1 = value;
               OnPropertyChanged("AuxColor1");
            }
         }
      }

      [System.ComponentModel.Description("Auxiliary Color 2")]
      [System.ComponentModel.DisplayName("Auxiliary Color 2")]
      [System.ComponentModel.Category("Details")]
      [System.ComponentModel.DataAnnotations.Display(Order = 8)]
      public LegendColor AuxColor2
      {
         get { return _CurrentData._AuxColor2; }
         set
         {
            if (_CurrentData._AuxColor2 != value)
            {
               _CurrentData._AuxColor2 = value;
               OnPropertyChanged("AuxColor2");
            }
         }
      }

      [System.ComponentModel.Description("Background Color")]
      [System.ComponentModel.DisplayName("Background Color")]
      [System.ComponentModel.Category("Details")]
      [System.ComponentModel.DataAnnotations.Display(Order = 2)]
      public BackgroundColor BackgroundColor
      {
         get { return _CurrentData._BackgroundColor; }
         set
         {
            if (_CurrentData._BackgroundColor != value)
            {
               _CurrentData._BackgroundColor = value;
               OnPropertyChanged("BackgroundColor");
            }
         }
      }
      [System.ComponentModel.Description("Bold Symbol")]
      [System.ComponentModel.DisplayName("Bold Symbol")]
      [System.ComponentModel.Category("Details")]
      [System.ComponentModel.DataAnnotations.Display(Order = 4)]
      public bool BoldSymbol
      {
         get { return _CurrentData._BoldSymbol; }
         set
         {
            if (_CurrentData._BoldSymbol != value)
            {
               _CurrentData._BoldSymbol = value;
               OnPropertyChanged("BoldSymbol");
            }
         }
      }

      [System.ComponentModel.Description("Functional Category")]
      [System.ComponentModel.DisplayName("Functional Category")]
      [System.ComponentModel.Category("Category")]
      [System.ComponentModel.DataAnnotations.Display(Order = 1)]
      public FunctionalClass FunctionalCategory
      {
         get { return _CurrentData._FunctionalCategory; }
         set
         {
            if (_CurrentData._FunctionalCategory != value)
            {
               _CurrentData._FunctionalCategory = value;
               OnPropertyChanged("FunctionalCategory");
            }
         }
      }

      [System.ComponentModel.Description("Sign Image")]
      [System.ComponentModel.Category("Misc")]
      [System.ComponentModel.DataAnnotations.Display(Order = 0)]
      public Byte[] Image
      {
         get
         {
            return _CurrentImage;
         }
         set
         {
            // Arrays are compared by reference, so assigning a different array with identical
            // bytes still counts as a replacement, raises PropertyChanged and sets _ImageUpdated.
            if (_CurrentImage != value)
            {
               // The old array is zeroed in place, so any other code still holding that same array
               // sees all zeros afterwards.
               if (_CurrentImage != null)
               {
                  //Ensure that the old array is immediately cleared out instead of waiting for garbage collection.
                  Array.Clear(_CurrentImage, 0, _CurrentImage.Length);
               }

               _CurrentImage = value;
               OnPropertyChanged("Image");
               // The flag is set after the event, so handlers of the Image change still see the
               // previous _ImageUpdated value.
               _ImageUpdated = true;
            }
         }
      }

      [System.ComponentModel.Browsable(false)]
      public bool ImageUpdated
      {
         get { return _ImageUpdated; }
         // Unlike the other setters, this one raises no PropertyChanged.
         set
         {
            if (_ImageUpdated != value)
            {
               _ImageUpdated = value;
            }
         }
      }
      [System.ComponentModel.Description("Legend Color")]
      [System.ComponentModel.DisplayName("Legend Color")]
      [System.ComponentModel.Category("Details")]
      [System.ComponentModel.DataAnnotations.Display(Order = 3)]
      public LegendColor LegendColor
      {
         get { return _CurrentData._LegendColor; }
         set
         {
            if (_CurrentData._LegendColor != value)
            {
               _CurrentData._LegendColor = value;
               OnPropertyChanged("LegendColor");
            }
         }
      }

      [System.ComponentModel.Description("Manual Uniform Traffic Control Device Code")]
      [System.ComponentModel.DisplayName("MUTCD Code")]
      [System.ComponentModel.Category("Details")]
      [System.ComponentModel.DataAnnotations.Display(Order = 0)]
      [DALRINOR.Common.Extensions.PCL.ReadOnly]
      public virtual string MUTCDCode
      {
         get { return _CurrentData._MUTCDCode; }
         set
         {
            // Equals and GetHashCode depend on this code, so an item stored as a dictionary key or
            // in a hash set should not have its code changed while it is stored.
            if (_CurrentData._MUTCDCode != value)
            {
               _CurrentData._MUTCDCode = value;
               OnPropertyChanged("MUTCDCode");
            }
         }
      }

      [System.ComponentModel.Description("MUTCD Description")]
      [System.ComponentModel.DisplayName("MUTCD Description")]
      [System.ComponentModel.Category("Details")]
      [System.ComponentModel.DataAnnotations.Display(Order = 1)]
      public virtual string MUTCDDescription
      {
         get { return _CurrentData._MUTCDDescription; }
         set
         {
            if (_CurrentData._MUTCDDescription != value)
            {
               _CurrentData._MUTCDDescription = value;
               OnPropertyChanged("MUTCDDescription");
            }
         }
      }

      [System.ComponentModel.Description("Sheet Shape")]
      [System.ComponentModel.DisplayName("Sheet Shape")]
      [System.ComponentModel.Category("Details")]
      [System.ComponentModel.DataAnnotations.Display(Order = 5)]
      public SheetShape SheetShape
      {
         get { return _CurrentData._SheetShape; }
         set
         {
            if (_CurrentData._SheetShape != value)
            {
               _CurrentData._SheetShape = value;
               OnPropertyChanged("SheetShape");
            }
         }
      }

      [System.ComponentModel.Description("Sign Type")]
      [System.ComponentModel.DisplayName("Sign Type")]
      [System.ComponentModel.Category("Category")]
      [System.ComponentModel.DataAnnotations.Display(Order = 0)]
      [DALRINOR.Common.Extensions.PCL.ReadOnly]
      public SignType Type
      {
         get { return _CurrentData._Type; }
         set
         {
            if (_CurrentData._Type != value)
            {
               _CurrentData._Type = value;
               OnPropertyChanged("Type");
            }
         }
      }

      /// <summary>
      /// Uses SignLibraryItemData's value equality to compare the fields with the BeginEdit
      /// snapshot, and ignores the image. It returns false before any BeginEdit, and after
      /// CancelEdit, when both references point at the snapshot. EndEdit does not clear the
      /// snapshot, so after a save this still compares against the values from the last BeginEdit.
      /// </summary>
      public bool ChangesPending()
      {
         if (_CurrentData == null || _UndoData == null)
         {
            return false;
         }

         if (_CurrentData != _UndoData)
         {
            return true;
         }

         return false;
      }

      /// <summary>
      /// Persists the item, giving the data layer a separate copy of the image bytes, and
      /// recalculates priorities when the functional category differs from OldFuncCat.
      /// </summary>
      internal void Save(FunctionalClass OldFuncCat)
      {
         bool imageIsEmpty = false;
         byte[] image = Image?.ToArray();
         // The template is detected by hash: an image whose bytes hash to _EmptySignImageHash is
         // passed as null. For example, an item constructed with a null image holds the template
         // and so stores no image.
         if (image != null)
         {
            //Don't save the image if it is the default sign template
            if (Security.CreateHashString(image) == _EmptySignImageHash)
            {
               image = null;
            }
         }
         else
         {
            // A null Image is also saved as null, but this flag makes the item fall back to the
            // empty-sign resource once the save is done.
            imageIsEmpty = true;
         }
         DAL.OMDAL.SignLibraryItem.Save(this, image);

         if (imageIsEmpty)
         {
            // Reassigning raises PropertyChanged and sets _ImageUpdated, which the last line of
            // this method clears again.
            Image = Resources.EmptySignImage;
         }

         // Example: with OldFuncCat holding the category from before the edit, changing
         // FunctionalCategory recalculates priorities, while saving with the same category skips
         // that step.
         if (OldFuncCat != _CurrentData._FunctionalCategory)
         {
            UpdatePriorities(_CurrentData._MUTCDCode);
         }
         _ImageUpdated = false;
      }

      /// <summary>
      /// Uses the category from the BeginEdit snapshot as the old value, so BeginEdit must have
      /// been called first; before that, _UndoData is null and this throws NullReferenceException.
      /// </summary>
      public void Save()
      {
         Save(_UndoData._FunctionalCategory);
      }

      /// <summary>
      /// Each support returned for the code gets its priority set from the data layer's maximum
      /// functional category for that support, and then the sign and night priorities for the code
      /// are updated.
      /// </summary>
      public void UpdatePriorities(string mutcd)
      {
         using (DataTable tbl = DAL.OMDAL.SignLibraryItem.GetSupportIDs(mutcd))
         {
            foreach (DataRow row in tbl.Rows)
            {
               int supportID = (int)row["SupportID"];
               UpdateSupportPriority(supportID);
            }
         }
         DAL.OMDAL.SignLibraryItem.UpdateSignPriority(mutcd);
         DAL.OMDAL.SignLibraryItem.UpdateNightPriority(mutcd);
      }

      private void UpdateSupportPriority(int supportID)
      {
         short maxFunctionClass = DAL.OMDAL.SignLibraryItem.GetMaxFunctionalCategory(supportID);

         DAL.OMDAL.SignLibraryItem.UpdateSupportPriority(supportID, maxFunctionClass);
      }
      #endregion Public Properties

      //---Public Methods/Functions---

      //╔═══════════════════════════════════════════╗
      //║              Public Methods               ║
      //╚═══════════════════════════════════════════╝
      #region Equals and GetHashCode
      public override bool Equals(object obj)
      {
         return Equals(obj as SignLibraryItem);
      }

      /// <summary>
      /// Identity is the MUTCD code alone, compared ordinally and ignoring case, so items with
      /// codes "ab" and "AB" are equal even when every other field differs; GetHashCode uses the
      /// same comparer to stay consistent with this.
      /// </summary>
      public bool Equals(SignLibraryItem other)
      {
         return other != null && _CurrentData._MUTCDCode.Equals(other._CurrentData._MUTCDCode, StringComparison.OrdinalIgnoreCase);
      }

      public static bool operator ==(SignLibraryItem lhs, SignLibraryItem rhs)
      {
         // Nulls are handled before delegating, so comparing two null references gives true
         // without calling Equals.
         if (ReferenceEquals(lhs, null)) return ReferenceEquals(rhs, null);
         return lhs.Equals(rhs);
      }
      public static bool operator !=(SignLibraryItem lhs, SignLibraryItem rhs) { return !(lhs == rhs); }
      public override int GetHashCode() { return _CurrentData._MUTCDCode == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(_CurrentData._MUTCDCode); }
      #endregion Equals and GetHashCode
      public override string ToString()
      {
         // Produces "code : description", for example "X1 : Example" for code X1 and description
         // Example.
         return $"{_CurrentData._MUTCDCode} : {_CurrentData._MUTCDDescription}";
      }

      #region INotifyPropertyChanged Members

      [field: NonSerialized]
      public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
      protected virtual void OnPropertyChanged(string propertyName)
      {
         // Copying the delegate to a local first means a handler removed on another thread between
         // the null check and the call cannot cause a null invocation.
         var propertyChanged = PropertyChanged;
         if (propertyChanged != null) { propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName)); }
      }
      /// <summary>
      /// The explicit interface event forwards to the public event, so subscribers added through
      /// either path share one invocation list.
      /// </summary>
      event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
      {
         add { PropertyChanged += value; }
         remove { PropertyChanged -= value; }
      }

      #endregion INotifyPropertyChanged Members
      #region IDisposable Members

      [field: NonSerialized]
      public event EventHandler Disposed;
      [field: NonSerialized]
      public event EventHandler Disposing;
      [NonSerialized]
      private bool _Disposed;
      [System.ComponentModel.Browsable(false)]
      public bool IsDisposed { get { return _Disposed; } }
      [System.ComponentModel.Browsable(false)]
      public bool IsDisposing { [DebuggerStepThrough]get { return _IsDisposing; } [DebuggerStepThrough]protected set { _IsDisposing = value; } }
      [NonSerialized]
      private bool _IsDisposing;
      /// <summary>
      /// Created on the first explicit Dispose call.
      /// </summary>
      [NonSerialized]
      private object _DisposeLock;
      public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
      void IDisposable.Dispose() { Dispose(); }
      /// <summary>
      /// Acts only on explicit disposal and only while not yet disposed. Disposing is raised while
      /// IsDisposing is true and before IsDisposed becomes true, and Disposed is raised after both
      /// flags are settled.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
         if ((disposing && !object.Equals(_Disposed, true)))
         {
            // CompareExchange installs a new lock object only while the field is still null, so
            // concurrent first calls lock the same object.
            Interlocked.CompareExchange(ref _DisposeLock, new object(), null);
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
      protected virtual void OnDisposed() { EventHandler handler = this.Disposed; if (handler != null) handler(this, EventArgs.Empty); }
      protected virtual void OnDisposing() { EventHandler handler = this.Disposing; if (handler != null) handler(this, EventArgs.Empty); }
      #endregion IDisposable Members
      #region IEditableObject Members

      /// <summary>
      /// The snapshot is a clone of the field values and leaves out the image; calling again while
      /// an edit is open does nothing, so the first snapshot is kept.
      /// </summary>
      public void BeginEdit()
      {
         if (_EditStarted == false)
         {
            _UndoData = (SignLibraryItemData)_CurrentData.Clone();
            _ImageUpdated = false;
            _EditStarted = true;
         }
      }
      /// <summary>
      /// Restores the fields by making the snapshot object the live data, without raising
      /// PropertyChanged; a replaced image is not reverted, and only its flag is cleared.
      /// </summary>
      public void CancelEdit()
      {
         if (_EditStarted == true)
         {
            _CurrentData = _UndoData;
            _EditStarted = false;
            _ImageUpdated = false;
         }
      }
      /// <summary>
      /// Saves only when the field values differ from the snapshot or the image was replaced; the
      /// snapshot's functional category decides whether priorities are recalculated.
      /// </summary>
      public void EndEdit()
      {
         if ((_EditStarted == true && _CurrentData != _UndoData) ||
             (_EditStarted == true && _ImageUpdated == true))
         {
            _ImageUpdated = false;

            Save(_UndoData._FunctionalCategory);
            _EditStarted = false;
         }
      }

      #endregion IEditableObject Members
   }

   #endregion SignLibraryItem
}
