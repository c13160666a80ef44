/*
 * Holds the default settings for a sign, exposing fields of a SignData as properties grouped by
 * Category and DisplayName attributes for a property grid. Each setter raises PropertyChanged only
 * when the value actually changes. Load fetches defaults from DAL.OMDAL.SignDefault.GetSignDefault
 * for a sign type and MUTCD, copying the first row's columns into _SignData or writing fallback
 * values when there is no row. Save and Delete pass a hierarchy level to the same DAL class, and
 * the public overloads target the global level. The constructor loads the Unspecified/null
 * defaults, so every new instance starts with a database read.
 */
using static VELVATEC.Roadsoft.Sign.PCL.OM.SignDetails;

namespace VELVATEC.Roadsoft.Sign.PCL.OM
{
	/// <summary>
	/// This class defines all the default settings for a certain sign type
	/// </summary>
	public class SignDefault : System.ComponentModel.INotifyPropertyChanged
	{
		//*************************************************************
		//***  Public members
		//*************************************************************
	#region Properties

		[System.ComponentModel.Category("Background Material"), System.ComponentModel.DisplayName("Lot Number")]
		public string BackgroundLotNumber
		{
			get { return _SignData.BackgroundLotNumber; }
			// Every setter here compares before assigning, so assigning the current value changes
			// nothing and raises no event; for strings the comparison is by value, so setting
			// "A12" over "A12" is silent.
			set { if (_SignData.BackgroundLotNumber != value) { _SignData.BackgroundLotNumber = value; OnPropertyChanged("BackgroundLotNumber"); } }
		}

		/// <summary>
		/// ExpandableObjectConverter lets a property grid expand the RetroProduct to show and edit
		/// its own properties under this entry.
		/// </summary>
		[System.ComponentModel.Category("Background Material"), System.ComponentModel.DisplayName("Retro Product"),
		 System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public RetroProduct BackgroundRetroProduct
		{
			get { return _SignData.BackgroundRetroProduct; }
			set { if (_SignData.BackgroundRetroProduct != value) { _SignData.BackgroundRetroProduct = value; OnPropertyChanged("BackgroundRetroProduct"); } }
		}

		[System.ComponentModel.Category("Background Material"), System.ComponentModel.DisplayName("ASTM Type")]
		public RetroTypeLookupValue BackgroundRetroType
		{
			get { return _SignData.BackgroundRetroType; }
			set { if (_SignData.BackgroundRetroType != value) { _SignData.BackgroundRetroType = value; OnPropertyChanged("BackgroundRetroType"); } }
		}

		[System.ComponentModel.Category("Legend Material"), System.ComponentModel.DisplayName("Lot Number")]
		public string LegendLotNumber
		{
			get { return _SignData.LegendLotNumber; }
			set { if (_SignData.LegendLotNumber != value) { _SignData.LegendLotNumber = value; OnPropertyChanged("LegendLotNumber"); } }
		}

		[System.ComponentModel.Category("Legend Material"), System.ComponentModel.DisplayName("Retro Product"),
		 System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public RetroProduct LegendRetroProduct
		{
			get { return _SignData.LegendRetroProduct; }
			set { if (_SignData.LegendRetroProduct != value) { _SignData.LegendRetroProduct = value; OnPropertyChanged("LegendRetroProduct"); } }
		}

		[System.ComponentModel.Category("Legend Material"), System.ComponentModel.DisplayName("ASTM Type")]
		public RetroTypeLookupValue LegendRetroType
		{
			get { return _SignData.LegendRetroType; }
			set { if (_SignData.LegendRetroType != value) { _SignData.LegendRetroType = value; OnPropertyChanged("LegendRetroType"); } }
		}

		[System.ComponentModel.Category("Sheet Dimensions"), System.ComponentModel.DisplayName("SheetDimension Unit")]
		public Unit HeightUnit
		{
			// Only the getter is marked DebuggerStepThrough, so the debugger steps over reads but
			// still stops in the setter.
			[System.Diagnostics.DebuggerStepThrough]
			get { return _SignData.HeightUnit; }
			// Height and width units are kept equal: setting either one writes both. Only
			// "HeightUnit" is raised here, although WidthUnit changed too, so a listener bound to
			// WidthUnit is not told.
			set { if (_SignData.HeightUnit != value) { _SignData.HeightUnit = value; _SignData.WidthUnit = value; OnPropertyChanged("HeightUnit"); } }
		}

		[System.ComponentModel.Category("Sheet Dimensions"), System.ComponentModel.DisplayName("SheetDimension Unit")]
		public Unit WidthUnit
		{
			get { return _SignData.WidthUnit; }
			// The mirror of HeightUnit's setter; setting WidthUnit raises only "WidthUnit". Both
			// properties share the same DisplayName.
			set { if (_SignData.WidthUnit != value) { _SignData.WidthUnit = value; _SignData.HeightUnit = value; OnPropertyChanged("WidthUnit"); } }
		}

		[System.ComponentModel.Category("Sheet Dimensions"), System.ComponentModel.DisplayName("Sheet Width")]
		public int Width
		{
			get { return _SignData.Width; }
			// Width and Height are ints here, but Load fills them from short columns.
			set { if (_SignData.Width != value) { _SignData.Width = value; OnPropertyChanged("Width"); } }
		}

		[System.ComponentModel.Category("Sheet Dimensions"), System.ComponentModel.DisplayName("Sheet Height")]
		public int Height
		{
			get { return _SignData.Height; }
			set { if (_SignData.Height != value) { _SignData.Height = value; OnPropertyChanged("Height"); } }
		}

		[System.ComponentModel.Category("Information"), System.ComponentModel.DisplayName("Pay Item Code")]
		public SignPayCode PayCode
		{
			get { return _SignData.PayCode; }
			set { if (_SignData.PayCode != value) { _SignData.PayCode = value; OnPropertyChanged("PayCode"); } }
		}

		[System.ComponentModel.Category("Memo"), System.ComponentModel.DisplayName("Memo")]
		public string Memo
		{
			get { return _SignData.Memo; }
			set { if (_SignData.Memo != value) { _SignData.Memo = value; OnPropertyChanged("Memo"); } }
		}

		[System.ComponentModel.Category("Information"), System.ComponentModel.DisplayName("Sight Distance")]
		public string SightDistance
		{
			get { return _SignData.SightDistance; }
			set { if (_SignData.SightDistance != value) { _SignData.SightDistance = value; OnPropertyChanged("SightDistance"); } }
		}

		[System.ComponentModel.Category("Information"), System.ComponentModel.DisplayName("RetroReflectivity"),
		 System.ComponentModel.Browsable(false)]
		public Visibility RetroReflectivity
		{
			// Hidden from the property grid by Browsable(false) but still settable in code; Load
			// always resets it to Undefined because it has no database column.
			get { return _SignData.RetroReflectivity; }
			set { if (_SignData.RetroReflectivity != value) { _SignData.RetroReflectivity = value; OnPropertyChanged("RetroReflectivity"); } }
		}

		[System.ComponentModel.Category("Information"), System.ComponentModel.DisplayName("Day Visibility"),
		 System.ComponentModel.Browsable(false)]
		public Visibility DayVisibility
		{
			// Day and night visibility live on this object rather than in _SignData, and Load
			// resets them whether or not a row is found.
			get { return _DayVisibility; }
			set { if (_DayVisibility != value) { _DayVisibility = value; OnPropertyChanged("DayVisibility"); } }
		}

		[System.ComponentModel.Category("Information"), System.ComponentModel.DisplayName("Night Visibility"),
		 System.ComponentModel.Browsable(false)]
		public Visibility NightVisibility
		{
			get { return _NightVisibility; }
			set { if (_NightVisibility != value) { _NightVisibility = value; OnPropertyChanged("NightVisibility"); } }
		}

		[System.ComponentModel.Category("Information"), System.ComponentModel.DisplayName("Size"),
		 System.ComponentModel.Browsable(false)]
		public string Size
		{
			// Read-only; only Load writes _Size, and it always sets it to an empty string.
			get { return _Size; }
		}

		[System.ComponentModel.Category("Information"), System.ComponentModel.DisplayName("Description")]
		public string Description
		{
			get { return _SignData.Description; }
			set { if (_SignData.Description != value) { _SignData.Description = value; OnPropertyChanged("Description"); } }
		}

		[System.ComponentModel.Category("Material"), System.ComponentModel.DisplayName("Legend Material"),
		 System.ComponentModel.Browsable(false)]
		public LegendMaterialLookupValue LegendMaterial
		{
			get { return _SignData.LegendMaterial; }
			set { if (_SignData.LegendMaterial != value) { _SignData.LegendMaterial = value; OnPropertyChanged("LegendMaterial"); } }
		}

		[System.ComponentModel.Category("Material"), System.ComponentModel.DisplayName("Background Material"),
		 System.ComponentModel.Browsable(false)]
		public BackgroundMaterialLookupValue BackgroundMaterial
		{
			get { return _SignData.BackgroundMaterial; }
			set { if (_SignData.BackgroundMaterial != value) { _SignData.BackgroundMaterial = value; OnPropertyChanged("BackgroundMaterial"); } }
		}

		[System.ComponentModel.Category("Substrate Material"), System.ComponentModel.DisplayName("Substrate Material")]
		public SubstrateMaterialLookupValue SubstrateMaterial
		{
			get { return _SignData.SubstrateMaterial; }
			set { if (_SignData.SubstrateMaterial != value) { _SignData.SubstrateMaterial = value; OnPropertyChanged("SubstrateMaterial"); } }
		}

		[System.ComponentModel.Category("Information"), System.ComponentModel.DisplayName("Bottom Height")]
		public string BottomHeight
		{
			get { return _SignData.BottomHeight; }
			set { if (_SignData.BottomHeight != value) { _SignData.BottomHeight = value; OnPropertyChanged("BottomHeight"); } }
		}

		[System.ComponentModel.Category("Information"), System.ComponentModel.DisplayName("Direction Faces")]
		public DirectionFaces DirectionFaces
		{
			// The property name differs from the SignData field (DirFaces), and the event carries
			// the property name, "DirectionFaces".
			get { return _SignData.DirFaces; }
			set { if (_SignData.DirFaces != value) { _SignData.DirFaces = value; OnPropertyChanged("DirectionFaces"); } }
		}

		[System.ComponentModel.Category("Information"), System.ComponentModel.DisplayName("Inventory Number")]
		public string InventoryNumber
		{
			// Backed by SignData.UserInvNo; the raised name is "InventoryNumber".
			get { return _SignData.UserInvNo; }
			set { if (_SignData.UserInvNo != value) { _SignData.UserInvNo = value; OnPropertyChanged("InventoryNumber"); } }
		}

		[System.ComponentModel.Category("Information"), System.ComponentModel.DisplayName("Traffic Control Order Number")]
		public string TCONumber
		{
			get { return _SignData.TCONumber; }
			set { if (_SignData.TCONumber != value) { _SignData.TCONumber = value; OnPropertyChanged("TCONumber"); } }
		}

		[System.ComponentModel.Browsable(false)]
		public virtual bool UseDefaults
		{
			// Kept on this object rather than in _SignData; virtual so a derived class can change
			// how the flag is read or set.
			get { return _UseDefaults; }
			set { if (_UseDefaults != value) { _UseDefaults = value; OnPropertyChanged("UseDefaults"); } }
		}

		/// <summary>
		/// Protected, so derived classes can read and write the backing state directly without
		/// raising PropertyChanged.
		/// </summary>
		protected SignData _SignData;
		protected string _Size;
		protected Visibility _DayVisibility;
		protected Visibility _NightVisibility;
		protected bool _UseDefaults;

	#endregion

		//*************************************************************
		//***  Public Members
		//*************************************************************
	#region Members

		public SignDefault() : base()
		{
			// _SignData is reset to its default before Load, which then writes every field either
			// from a row or from fallbacks.
			_SignData = default(SignData);
			// A database query runs during construction, using the Unspecified sign type and no
			// MUTCD.
			Load(SignType.Unspecified, null);
		}

		/// <summary>
		/// Loads all of the defaults as stored in the database at the specified sign level
		/// </summary>
		/// <remarks>Inheritance does not apply</remarks>
		public void Load(SignType signType, MUTCD mutcd)
		{
			// The using block disposes the DataTable once the values are copied out.
			using (System.Data.DataTable dt = DAL.OMDAL.SignDefault.GetSignDefault(signType, mutcd))
			{
				//We'll want to make sure there's at least ONE result
				//  and get only the first. Should there be more than on
				//  we don't really know what to do anyway
				if (dt.Rows.Count > 0)
				{
					// Only the first row is read; any other rows are ignored.
					System.Data.DataRow dr = dt.Rows[0];

					// Load writes the fields directly rather than through the properties, so a
					// reload raises no PropertyChanged events and bound views are not refreshed.
					_SignData.UserInvNo = dr["UserInvNo"].ToString();
					_SignData.TCONumber = dr["TCONumber"].ToString();
					// The casts unbox, so the column must hold a boxed short; a DBNull or any
					// other numeric type throws InvalidCastException. The same holds for every
					// (short), (int) and (bool) cast below.
					_SignData.DirFaces = (DirectionFaces) ((short) dr["DirFaces"]);
					_SignData.BottomHeight = dr["BottomHt"].ToString();
					// Unboxes the short first, then widens it to int for GetByID.
					_SignData.SubstrateMaterial = Lookups.SubstrateMaterialLookup.GetByID((int) (short) dr["SubstrMat"]);
					// Background and legend material always come from lookup ID 0, whatever the
					// row holds; only the substrate is read from the row.
					_SignData.BackgroundMaterial = Lookups.BackgroundMaterialLookup.GetByID(0);
					_SignData.LegendMaterial = Lookups.LegendMaterialLookup.GetByID(0);
					// MUTCD is taken from the argument, not from the row.
					_SignData.MUTCD = mutcd;
					_SignData.Description = dr["sDesc"].ToString();
					// Size, retroreflectivity and the day/night visibilities have no columns, so
					// they are reset to empty or Undefined even when a row exists.
					_Size = ""; //not in db
					_SignData.RetroReflectivity = Visibility.Undefined; //not in db
					_SignData.SightDistance = dr["SightDist"].ToString();
					_DayVisibility = Visibility.Undefined; //not in db
					_NightVisibility = Visibility.Undefined; //not in db
					_SignData.Memo = dr["Memo"].ToString();
					_UseDefaults = (bool) dr["fUseDefaults"];
					// PayCode is unboxed from an int column, unlike the short columns around it.
					_SignData.PayCode = (SignPayCode) ((int) dr["PayCode"]);
					_SignData.Height = (short) dr["Height"];
					_SignData.Width = (short) dr["Width"];

					// A single SizeUnit column feeds both units, keeping them equal just as the
					// unit setters do.
					_SignData.WidthUnit = (Unit) ((short) dr["SizeUnit"]);
					_SignData.HeightUnit = (Unit) ((short) dr["SizeUnit"]);

					_SignData.BackgroundRetroType = Lookups.RetroTypeLookup.GetByID((int) (short) dr["BackgrdRetroType"]);
					// GetRetroProduct takes the short directly; the retro type lookups take it
					// widened to int.
					_SignData.BackgroundRetroProduct = RetroProduct.GetRetroProduct((short) dr["BackgrdProduct"]);
					_SignData.BackgroundLotNumber = dr["BackgrdLotNo"].ToString();
					_SignData.LegendRetroType = Lookups.RetroTypeLookup.GetByID((int) (short) dr["LegendRetroType"]);
					_SignData.LegendRetroProduct = RetroProduct.GetRetroProduct((short) dr["LegendProduct"]);
					_SignData.LegendLotNumber = dr["LegendLotNo"].ToString();
				}
				else //no default values
				{
					// This branch resets every value, so a reload with no row keeps nothing
					// from an earlier Load or setter.
					_SignData.UserInvNo = "";
					_SignData.DirFaces = default(DirectionFaces);
					_SignData.Height = 0;
					_SignData.Width = 0;
					_SignData.PayCode = default(SignPayCode);
					_SignData.WidthUnit = default(Unit);
					_SignData.HeightUnit = default(Unit);
					_UseDefaults = false;
					_SignData.RetroReflectivity = Visibility.Undefined;
					_DayVisibility = Visibility.Undefined;
					_NightVisibility = Visibility.Undefined;
					_SignData.TCONumber = "";
					_SignData.BottomHeight = "";
					_SignData.Description = "";
					_Size = "";
					_SignData.Memo = "";
					_SignData.SightDistance = "";
					// With no row, every lookup falls back to ID 0 and every RetroProduct to
					// product 0.
					_SignData.SubstrateMaterial = Lookups.SubstrateMaterialLookup.GetByID(0);
					_SignData.BackgroundMaterial = Lookups.BackgroundMaterialLookup.GetByID(0);
					_SignData.LegendMaterial = Lookups.LegendMaterialLookup.GetByID(0);
					_SignData.BackgroundRetroType = Lookups.RetroTypeLookup.GetByID(0);
					_SignData.BackgroundRetroProduct = RetroProduct.GetRetroProduct(0);
					_SignData.BackgroundLotNumber = "";
					_SignData.LegendRetroType = Lookups.RetroTypeLookup.GetByID(0);
					_SignData.LegendRetroProduct = RetroProduct.GetRetroProduct(0);
					_SignData.LegendLotNumber = "";
					// MUTCD is still recorded from the argument, so the object remembers the level
					// that was asked for even when nothing was stored there.
					_SignData.MUTCD = mutcd;
				}
			}
		}

		/// <summary>
		/// Saves the current defaults at the globally level (no inheritance)
		/// </summary>
		public void Save()
		{
			// Saves at the Global level with an Unspecified sign type and no MUTCD. False is
			// passed for useDefaults regardless of the UseDefaults property.
			Save(SignDefaultHierarchy.Global, SignType.Unspecified, null, false);
		}

		internal void Save(SignDefaultHierarchy level, SignType signType, MUTCD mutcd, bool useDefaults)
		{
			// The DAL receives this object, so it saves whatever values the properties hold at the
			// moment of the call.
			DAL.OMDAL.SignDefault.Save(level, signType, mutcd, useDefaults, this);
		}

		/// <summary>
		/// Delete the current sign defaults at this level from the database
		/// </summary>
		public void Delete()
		{
			// Removes the Global-level row, the same Unspecified/null key that the constructor
			// loads and Save writes.
			Delete(SignDefaultHierarchy.Global, SignType.Unspecified, null);
		}

		internal void Delete(SignDefaultHierarchy level, SignType signType, MUTCD mutcd)
		{
			DAL.OMDAL.SignDefault.Delete(level, signType, mutcd);
		}
		#endregion

		#region INotifyPropertyChanged

		/// <summary>
		/// NonSerialized on the event's backing field keeps subscribers out of serialization, so
		/// serializing this object does not drag its listeners along.
		/// </summary>
		[field: System.NonSerialized]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the property change event to all of the attached listeners
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Copying the delegate to a local first means a handler removed on another thread
			// between the null check and the call cannot cause a NullReferenceException.
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
		#endregion
	}
}
