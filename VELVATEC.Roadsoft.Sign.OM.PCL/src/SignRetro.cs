/*
 * Extends SignDetails with the retro settings for one sign: flags choosing which of measurement,
 * visual, control group, expected sign life, blanket group and other apply, the chosen groups, the
 * replacement years, and the latest measurement and visual records. Every constructor loads these
 * settings from the OMDAL data layer for the support and sign IDs right after the base constructor
 * runs. The editable values sit in the SignRetroData struct, so BeginEdit snapshots them by plain
 * struct assignment, CancelEdit copies the snapshot back and EndEdit saves through the data layer.
 * The latest measurement and visual are held outside the struct, so CancelEdit does not undo them.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
   public class SignRetro : SignDetails, INotifyPropertyChanged, IEditableObject
   {
      /// <summary>
      /// Being a struct, assigning it copies every field, which is how BeginEdit takes its
      /// snapshot.
      /// </summary>
      internal struct SignRetroData
      {
         internal bool UseMeasurement;
         internal bool UseVisual;
         internal bool UseControlGroup;
         internal RetroControlGroup ControlGroup;
         internal bool IsControlSign;
         internal bool UseExpectedSignLife;
         internal short ESLReplaceYear;
         internal bool UseBlanketGroup;
         internal RetroBlanketGroup BlanketGroup;
         internal bool UseOther;
         internal string OtherField;
         internal short UserReplaceYear;
      }

      #region Private Members

      /// <summary>
      /// Stays 0 when Load finds no row for the support and sign.
      /// </summary>
      int _RetroID;

      /// <summary>
      /// Declared as a field rather than a property, so the setters below can assign its members in
      /// place.
      /// </summary>
      SignRetroData _SignRetroData;
      /// <summary>
      /// Snapshot taken by BeginEdit; EndEdit resets it to default values.
      /// </summary>
      SignRetroData _UndoData;
      bool _Inedit;
      RetroMeasurement _LastMeasurement;
      RetroVisual _LastVisual;

      #endregion Private Members

      /// <summary>
      /// Passes 0 as the base constructor's last argument and then loads the retro row, so
      /// constructing an instance queries the data layer.
      /// </summary>
      public SignRetro(int supportid, int signid, string mutcd, string description, byte[] image, SignType signType,
         FunctionalClass functionalClass, BackgroundColor backColor, LegendColor legColor, LegendColor auxColor1, LegendColor auxColor2,
         bool boldSymbol, SheetShape sheetShape, bool archiveInd, DateTime archiveDate)
          : base(supportid, signid, mutcd, description, image, signType, functionalClass, backColor, legColor, auxColor1, auxColor2, boldSymbol, sheetShape, archiveInd, archiveDate, 0)
      {
         _RetroID = 0;
         Load(supportid, signid);
      }

      /// <summary>
      /// Defaults to not archived, with Sign.UNSPECIFIED_ARCHIVE_DATE.
      /// </summary>
      public SignRetro(int supportid, int signid, string mutcd, string description, byte[] image, SignType signType,
         FunctionalClass functionalClass, BackgroundColor backColor, LegendColor legColor, LegendColor auxColor1, LegendColor auxColor2,
         bool boldSymbol, SheetShape sheetShape)
         : this(supportid, signid, mutcd, description, image, signType, functionalClass, backColor, legColor, auxColor1, auxColor2, boldSymbol, sheetShape, false, Sign.UNSPECIFIED_ARCHIVE_DATE)
      { }

      /// <summary>
      /// Copies the identifying and display fields of an existing Sign, then loads retro data for
      /// its support and sign IDs.
      /// </summary>
      public SignRetro(Sign sign)
         : this(sign.SupportID, sign.ID, sign.MUTCDCode, sign.MUTCDDescription, sign.Image, sign.Type,
            sign.FunctionalCategory, sign.BackgroundColor, sign.LegendColor, sign.AuxColor1, sign.AuxColor2, sign.BoldSymbol, sign.SheetShape, sign.ArchiveInd, sign.ArchiveDate)
      { }

      public RetroBlanketGroup BlanketGroup
      {
         [DebuggerStepThrough]
         get { return _SignRetroData.BlanketGroup; }
         // Each setter in this class writes into _SignRetroData and raises PropertyChanged only
         // when the value actually changes.
         set
         {
            if (_SignRetroData.BlanketGroup != value)
            {
               _SignRetroData.BlanketGroup = value;
               OnPropertyChanged("BlanketGroup");
            }
         }
      }

      public RetroControlGroup ControlGroup
      {
         [DebuggerStepThrough]
         get { return _SignRetroData.ControlGroup; }
         set
         {
            if (_SignRetroData.ControlGroup != value)
            {
               _SignRetroData.ControlGroup = value;
               OnPropertyChanged("ControlGroup");
            }
         }
      }

      public short ESLReplaceYear
      {
         [DebuggerStepThrough]
         get { return _SignRetroData.ESLReplaceYear; }
         set
         {
            if (_SignRetroData.ESLReplaceYear != value)
            {
               _SignRetroData.ESLReplaceYear = value;
               OnPropertyChanged("ESLReplaceYear");
            }
         }
      }

      public bool IsControlSign
      {
         [DebuggerStepThrough]
         get { return _SignRetroData.IsControlSign; }
         set
         {
            if (_SignRetroData.IsControlSign != value)
            {
               _SignRetroData.IsControlSign = value;
               OnPropertyChanged("IsControlSign");
            }
         }
      }

      /// <summary>
      /// LastMeasurement and LastVisual live outside _SignRetroData, so changes to them survive
      /// CancelEdit.
      /// </summary>
      public RetroMeasurement LastMeasurement
      {
         [DebuggerStepThrough]
         get { return _LastMeasurement; }
         set
         {
            if (_LastMeasurement != value)
            {
               _LastMeasurement = value;
               OnPropertyChanged("LastMeasurement");
            }
         }
      }

      public RetroVisual LastVisual
      {
         [DebuggerStepThrough]
         get { return _LastVisual; }
         set
         {
            if (_LastVisual != value)
            {
               _LastVisual = value;
               OnPropertyChanged("LastVisual");
            }
         }
      }



      public string OtherField
      {
         [DebuggerStepThrough]
         get { return _SignRetroData.OtherField; }
         set
         {
            if (_SignRetroData.OtherField != value)
            {
               _SignRetroData.OtherField = value;
               OnPropertyChanged("OtherField");
            }
         }
      }

      /// <summary>
      /// Read-only; only Load assigns it.
      /// </summary>
      public int RetroID
      {
         [DebuggerStepThrough]
         get { return _RetroID; }
      }

      public bool UseBlanketGroup
      {
         [DebuggerStepThrough]
         get { return _SignRetroData.UseBlanketGroup; }
         set
         {
            if (_SignRetroData.UseBlanketGroup != value)
            {
               _SignRetroData.UseBlanketGroup = value;
               OnPropertyChanged("UseBlanketGroup");
            }
         }
      }

      public bool UseControlGroup
      {
         [DebuggerStepThrough]
         get { return _SignRetroData.UseControlGroup; }
         set
         {
            if (_SignRetroData.UseControlGroup != value)
            {
               _SignRetroData.UseControlGroup = value;
               OnPropertyChanged("UseControlGroup");
            }
         }
      }

      public bool UseExpectedSignLife
      {
         [DebuggerStepThrough]
         get { return _SignRetroData.UseExpectedSignLife; }
         set
         {
            if (_SignRetroData.UseExpectedSignLife != value)
            {
               _SignRetroData.UseExpectedSignLife = value;
               OnPropertyChanged("UseExpectedSignLife");
            }
         }
      }

      public bool UseMeasurement
      {
         [DebuggerStepThrough]
         get { return _SignRetroData.UseMeasurement; }
         set
         {
            if (_SignRetroData.UseMeasurement != value)
            {
               _SignRetroData.UseMeasurement = value;
               OnPropertyChanged("UseMeasurement");
            }
         }
      }

      public bool UseOther
      {
         [DebuggerStepThrough]
         get { return _SignRetroData.UseOther; }
         set
         {
            if (_SignRetroData.UseOther != value)
            {
               _SignRetroData.UseOther = value;
               OnPropertyChanged("UseOther");
            }
         }
      }

      public short UserReplaceYear
      {
         [DebuggerStepThrough]
         get { return _SignRetroData.UserReplaceYear; }
         set
         {
            if (_SignRetroData.UserReplaceYear != value)
            {
               _SignRetroData.UserReplaceYear = value;
               OnPropertyChanged("UserReplaceYear");
            }
         }
      }

      public bool UseVisual
      {
         [DebuggerStepThrough]
         get { return _SignRetroData.UseVisual; }
         set
         {
            if (_SignRetroData.UseVisual != value)
            {
               _SignRetroData.UseVisual = value;
               OnPropertyChanged("UseVisual");
            }
         }
      }

      /// <summary>
      /// Copies the data layer's row straight into the fields, bypassing the setters, so no
      /// PropertyChanged is raised. With several rows the last one wins, and with none every value
      /// keeps its default.
      /// </summary>
      private void Load(int supportID, int signID)
      {
         using (DataTable tblRetros = DAL.OMDAL.SignRetro.GetSignRetro(supportID, signID))
         {
            foreach (DataRow row in tblRetros.Rows)
            {
               // The ID, group IDs and years are unboxed as int or short, so these columns must
               // hold exactly those types and no nulls.
               _RetroID = (int)row["ID"];
               int blanketGroupID = (int)row["BlanketGroupID"];
               _SignRetroData.BlanketGroup = RetroBlanketGroup.GetRetroBlanketGroup(blanketGroupID);

               int controlGroupID = (int)row["ControlGroupID"];
               _SignRetroData.ControlGroup = RetroControlGroup.GetRetroControlGroup(controlGroupID);


               _SignRetroData.ESLReplaceYear = (short)row["ESLReplaceYear"];
               _SignRetroData.IsControlSign = (bool)row["IsControlSign"];
               // The measurement is looked up only when the row names one, and the first entry
               // returned for this retro ID is then used.
               if (row["LastMeasurementID"] != DBNull.Value)
               {
                  var measurementID = (int)row["LastMeasurementID"];
                  var measurements = RetroMeasurement.GetRetroMeasurements(_RetroID);

                  _LastMeasurement = measurements.First();
               }
               // A null visual ID leaves _LastVisual unchanged.
               if (row["LastVisualID"] != DBNull.Value)
               {
                  int visualID = (int)row["LastVisualID"];
                  _LastVisual = RetroVisual.GetRetroVisual(visualID);
               }

               // A database null becomes an empty string rather than null, because DBNull's
               // ToString returns an empty string.
               _SignRetroData.OtherField = row["OtherField"].ToString();
               _SignRetroData.UseBlanketGroup = (bool)row["UseBlanket"];
               _SignRetroData.UseControlGroup = (bool)row["UseControl"];
               _SignRetroData.UseExpectedSignLife = (bool)row["UseESL"];
               _SignRetroData.UseMeasurement = (bool)row["UseMeasurement"];
               _SignRetroData.UseOther = (bool)row["UseOther"];
               _SignRetroData.UserReplaceYear = (short)row["UserReplaceYear"];
               _SignRetroData.UseVisual = (bool)row["UseVisual"];
            }
         }
      }

      /// <summary>
      /// Writes the whole object through the data layer; within this class only EndEdit calls it.
      /// </summary>
      void Save()
      {
         DAL.OMDAL.SignRetro.Save(this);
      }

      #region INotifyPropertyChanged Members

      [field: NonSerialized]
      public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
      /// <summary>
      /// The local copy keeps a concurrent unsubscribe between the check and the call from causing
      /// a null invocation.
      /// </summary>
      protected virtual void OnPropertyChanged(string propertyName)
      {
         var propertyChanged = PropertyChanged;
         if (propertyChanged != null) { propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName)); }
      }
      /// <summary>
      /// Forwards to the public event, so both subscription paths share one invocation list.
      /// </summary>
      event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
      {
         add { PropertyChanged += value; }
         remove { PropertyChanged -= value; }
      }

      #endregion INotifyPropertyChanged Members
      #region IEditableObject Members

      /// <summary>
      /// The snapshot is a struct copy, and a second BeginEdit during an open edit keeps the first
      /// snapshot.
      /// </summary>
      public void BeginEdit()
      {
         if (_Inedit == false)
         {
            _UndoData = this._SignRetroData;
            _Inedit = true;
         }
      }
      /// <summary>
      /// Restores all struct fields at once without raising PropertyChanged.
      /// </summary>
      public void CancelEdit()
      {
         if (_Inedit == true)
         {
            _SignRetroData = _UndoData;
            _Inedit = false;
         }
      }
      /// <summary>
      /// Saves whenever an edit is open, whether or not anything changed, then clears the snapshot.
      /// </summary>
      public void EndEdit()
      {
         if (_Inedit == true)
         {
            Save();
            _UndoData = new SignRetroData();
            _Inedit = false;
         }
      }

      #endregion IEditableObject Members
   }
}
