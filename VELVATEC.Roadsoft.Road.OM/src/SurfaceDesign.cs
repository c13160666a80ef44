/*
 * Holds one road segment's pavement design: layer thicknesses, lookup selections for
 * specifications, materials, treatments and asphalt types, geotextile notes, a total structural
 * number and an ESAL count. Each property setter stores a new value only when it differs and then
 * calls OnPropertyChanged, which notifies listeners and sets the dirty flag that Save checks
 * before writing through OMDAL.Segment.SaveSurfaceDesign. Both constructors write the backing
 * fields directly, so a freshly built object starts with DataChanged false and raises no events.
 * The string-typed companion properties parse text input and forward it to the numeric setters, so
 * bound editors take the same change path. Equality compares every design value, with the note and
 * geotextile strings going through EqualsIgnoreCase.
 */
using System.ComponentModel;
using DALRINOR.Common.Extensions.PCL;
using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM
{
   /// <summary>
   /// Mutable, bindable design record; every setter funnels through OnPropertyChanged, which is the
   /// only place in this class that sets the dirty flag.
   /// </summary>
   public class SurfaceDesign : INotifyPropertyChanged, System.IEquatable<SurfaceDesign>
   {
      private decimal _BaseThickness;
      public decimal BaseThickness
      {
         get => _BaseThickness;
         set
         {
            // An assignment equal to the current value is ignored, so it raises no event and does
            // not mark the object dirty; the same guard appears in every setter below.
            if (_BaseThickness != value)
            {
               _BaseThickness = value;
               OnPropertyChanged("BaseThickness");
            }
         }
      }

      /// <summary>
      /// Text form of BaseThickness for editing; the getter formats with the current culture, and
      /// the setter parses with it and then goes through the BaseThickness setter so the change is
      /// flagged and announced.
      /// </summary>
      public string BaseThicknessString
      {
         get => BaseThickness.ToString();
         set
         {
				// Unparseable text such as "abc" or an empty string is dropped silently:
				// BaseThickness keeps its old value and no event fires. Text such as "12.5"
				// becomes 12.5 and, if that differs, raises the BaseThickness change.
				if (!decimal.TryParse(value, out decimal thickness))
					return;

				BaseThickness = thickness;
			}
      }

      private BaseTreatmentLookupValue _BaseTreatment;
      public BaseTreatmentLookupValue BaseTreatment
      {
         get => _BaseTreatment;
         set
         {
            // Lookup values are compared with their type's != operator, so whether a different
            // instance with the same content counts as a change depends on that type.
            if (_BaseTreatment != value)
            {
               _BaseTreatment = value;
               OnPropertyChanged("BaseTreatment");
            }
         }
      }

      private string _BaseSpecificationNotes;
      public string BaseSpecificationNotes
      {
         get => _BaseSpecificationNotes;
         set
         {
            if (_BaseSpecificationNotes != value)
            {
               _BaseSpecificationNotes = value;
               OnPropertyChanged("BaseSpecificationNotes");
            }
         }
      }

      private BaseSpecificationLookupValue _BaseSpecification;
      public BaseSpecificationLookupValue BaseSpecification
      {
         get => _BaseSpecification;
         set
         {
            if (_BaseSpecification != value)
            {
               _BaseSpecification = value;
               OnPropertyChanged("BaseSpecification");
            }
         }
      }

      private BaseMaterialLookupValue _BaseMaterial;
      public BaseMaterialLookupValue BaseMaterial
      {
         get => _BaseMaterial;
         set
         {
            if (_BaseMaterial != value)
            {
               _BaseMaterial = value;
               OnPropertyChanged("BaseMaterial");
            }
         }
      }

      /// <summary>
      /// Dirty flag: set by OnPropertyChanged on any real property change and cleared only by Save;
      /// constructors leave it false.
      /// </summary>
      private bool _DataChanged;
      /// <summary>
      /// Read-only to callers, so the only way to reset it is Save.
      /// </summary>
      public bool DataChanged
      {
         get => _DataChanged;
      }

      private int _ESAL;
      public int ESAL
      {
         get => _ESAL;
         set
         {
            if (_ESAL != value)
            {
               _ESAL = value;
               OnPropertyChanged("ESAL");
            }
         }
      }

      /// <summary>
      /// Text form of ESAL; parsing uses int.TryParse, so text with a fraction such as "12.5" or a
      /// number outside the int range is rejected and ESAL keeps its old value.
      /// </summary>
      public string ESALString
      {
         get => ESAL.ToString();
		  set
		  {
			  // A failed parse returns without touching ESAL, so no change event and no dirty mark
			  // follow.
			  if (!int.TryParse(value, out int thickness))
				  return;

			  ESAL = thickness;
		  }
      }

      private string _BaseGeotextile;
      public string BaseGeotextile
      {
         get => _BaseGeotextile;
         set
         {
            if (_BaseGeotextile != value)
            {
               _BaseGeotextile = value;
               OnPropertyChanged("BaseGeotextile");
            }
         }
      }

      private string _SubBaseGeotextile;
      public string SubBaseGeotextile
      {
         get => _SubBaseGeotextile;
         set
         {
            if (_SubBaseGeotextile != value)
            {
               _SubBaseGeotextile = value;
               OnPropertyChanged("SubBaseGeotextile");
            }
         }
      }

      private string _SurfaceGeotextile;
      public string SurfaceGeotextile
      {
         get => _SurfaceGeotextile;
         set
         {
            if (_SurfaceGeotextile != value)
            {
               _SurfaceGeotextile = value;
               OnPropertyChanged("SurfaceGeotextile");
            }
         }
      }

      private ACTypeLookupValue _IntermediateACType;
      public ACTypeLookupValue IntermediateACType
      {
         get => _IntermediateACType;
         set
         {
            if (_IntermediateACType != value)
            {
               _IntermediateACType = value;
               OnPropertyChanged("IntermediateACType");
            }
         }
      }

      private decimal _IntermediateThickness;
      public decimal IntermediateThickness
      {
         get => _IntermediateThickness;
         set
         {
            if (_IntermediateThickness != value)
            {
               _IntermediateThickness = value;
               // The change is announced under both the numeric name and the string name, so a
               // view bound to IntermediateThicknessString refreshes when the numeric value is set
               // directly.
               OnPropertyChanged("IntermediateThickness");
               OnPropertyChanged("IntermediateThicknessString");
            }
         }
      }

      /// <summary>
      /// The setter goes through IntermediateThickness, so a successful parse raises both the
      /// numeric and the string notifications.
      /// </summary>
      public string IntermediateThicknessString
      {
         get => IntermediateThickness.ToString();
         set
         {
         	// Invalid text leaves IntermediateThickness unchanged and raises nothing.
         	if (!decimal.TryParse(value, out decimal thickness))
         		return;

         	IntermediateThickness = thickness;
         }
      }

      private SurfaceSpecificationLookupValue _IntermediateSpecification;
      public SurfaceSpecificationLookupValue IntermediateSpecification
      {
         get => _IntermediateSpecification;
         set
         {
            if (_IntermediateSpecification != value)
            {
               _IntermediateSpecification = value;
               OnPropertyChanged("IntermediateSpecification");
            }
         }
      }

      private ACTypeLookupValue _LevelingACType;
      public ACTypeLookupValue LevelingACType
      {
         get => _LevelingACType;
         set
         {
            if (_LevelingACType != value)
            {
               _LevelingACType = value;
               OnPropertyChanged("LevelingACType");
            }
         }
      }

      private decimal _LevelingThickness;
      public decimal LevelingThickness
      {
         get => _LevelingThickness;
         set
         {
            if (_LevelingThickness != value)
            {
               _LevelingThickness = value;
               OnPropertyChanged("LevelingThickness");
            }
         }
      }

      public string LevelingThicknessString
      {
         get => LevelingThickness.ToString();
         set
         {
         	// Same parse rule as the other thickness strings: only text that parses as a decimal
         	// in the current culture reaches LevelingThickness.
         	if (!decimal.TryParse(value, out decimal thickness))
         		return;

         	LevelingThickness = thickness;
         }
      }

      private SurfaceSpecificationLookupValue _LevelingSpecification;
      public SurfaceSpecificationLookupValue LevelingSpecification
      {
         get => _LevelingSpecification;
         set
         {
            if (_LevelingSpecification != value)
            {
               _LevelingSpecification = value;
               OnPropertyChanged("LevelingSpecification");
            }
         }
      }

      private decimal _SubBaseThickness;
      public decimal SubBaseThickness
      {
         get => _SubBaseThickness;
         set
         {
            if (_SubBaseThickness != value)
            {
               _SubBaseThickness = value;
               OnPropertyChanged("SubBaseThickness");
            }
         }
      }

      public string SubBaseThicknessString
      {
         get => SubBaseThickness.ToString();
         set
         {
         	// Rejected text leaves SubBaseThickness as it was.
         	if (!decimal.TryParse(value, out decimal thickness))
         		return;

         	SubBaseThickness = thickness;
         }
      }

      private string _SubBaseSpecificationNotes;
      public string SubBaseSpecificationNotes
      {
         get => _SubBaseSpecificationNotes;
         set
         {
            if (_SubBaseSpecificationNotes != value)
            {
               _SubBaseSpecificationNotes = value;
               OnPropertyChanged("SubBaseSpecificationNotes");
            }
         }
      }

      private SubBaseSpecificationLookupValue _SubBaseSpecification;
      public SubBaseSpecificationLookupValue SubBaseSpecification
      {
         get => _SubBaseSpecification;
         set
         {
            if (_SubBaseSpecification != value)
            {
               _SubBaseSpecification = value;
               OnPropertyChanged("SubBaseSpecification");
            }
         }
      }

      private SubBaseTreatmentLookupValue _SubBaseTreatment;
      public SubBaseTreatmentLookupValue SubBaseTreatment
      {
         get => _SubBaseTreatment;
         set
         {
            if (_SubBaseTreatment != value)
            {
               _SubBaseTreatment = value;
               OnPropertyChanged("SubBaseTreatment");
            }
         }
      }

      private SubBaseMaterialLookupValue _SubBaseMaterial;
      public SubBaseMaterialLookupValue SubBaseMaterial
      {
         get => _SubBaseMaterial;
         set
         {
            if (_SubBaseMaterial != value)
            {
               _SubBaseMaterial = value;
               OnPropertyChanged("SubBaseMaterial");
            }
         }
      }

      private SubgradeGroupClassificationLookupValue _SubgradeGroupClass;
      public SubgradeGroupClassificationLookupValue SubgradeGroupClass
      {
         get => _SubgradeGroupClass;
         set
         {
            if (_SubgradeGroupClass != value)
            {
               _SubgradeGroupClass = value;
               OnPropertyChanged("SubgradeGroupClass");
            }
         }
      }

      private SubgradeSoilSystemLookupValue _SubgradeSoilSystem;
      public SubgradeSoilSystemLookupValue SubgradeSoilSystem
      {
         get => _SubgradeSoilSystem;
         set
         {
            if (_SubgradeSoilSystem != value)
            {
               _SubgradeSoilSystem = value;
               OnPropertyChanged("SubgradeSoilSystem");
            }
         }
      }

      private SubgradeTreatmentLookupValue _SubgradeTreatment;
      public SubgradeTreatmentLookupValue SubgradeTreatment
      {
         get => _SubgradeTreatment;
         set
         {
            if (_SubgradeTreatment != value)
            {
               _SubgradeTreatment = value;
               OnPropertyChanged("SubgradeTreatment");
            }
         }
      }

      private decimal _SurfaceThickness;
      public decimal SurfaceThickness
      {
         get => _SurfaceThickness;
         set
         {
            if (_SurfaceThickness != value)
            {
               _SurfaceThickness = value;
               OnPropertyChanged("SurfaceThickness");
            }
         }
      }

      public string SurfaceThicknessString
      {
         get => SurfaceThickness.ToString();
         set
         {
         	// Text that fails to parse is ignored, so SurfaceThickness keeps its old value.
         	if (!decimal.TryParse(value, out decimal thickness))
         		return;

         	SurfaceThickness = thickness;
         }
      }

      private string _SurfaceSpecificationNotes;
      public string SurfaceSpecificationNotes
      {
         get => _SurfaceSpecificationNotes;
         set
         {
            if (_SurfaceSpecificationNotes != value)
            {
               _SurfaceSpecificationNotes = value;
               OnPropertyChanged("SurfaceSpecificationNotes");
            }
         }
      }

      private SurfaceSpecificationLookupValue _SurfaceSpecification;
      public SurfaceSpecificationLookupValue SurfaceSpecification
      {
         get => _SurfaceSpecification;
         set
         {
            if (_SurfaceSpecification != value)
            {
               _SurfaceSpecification = value;
               OnPropertyChanged("SurfaceSpecification");
            }
         }
      }

      private decimal _TotalStructuralNo;
      public decimal TotalStructuralNo
      {
         get => _TotalStructuralNo;
         set
         {
            if (_TotalStructuralNo != value)
            {
               _TotalStructuralNo = value;
               OnPropertyChanged("TotalStructuralNo");
            }
         }
      }

      public string TotalStructuralNoString
      {
         get => TotalStructuralNo.ToString();
         set
         {
            // A failed parse returns early; otherwise TotalStructuralNo is set and flagged as
            // changed when the value differs.
            if (!decimal.TryParse(value, out decimal total))
               return;

            TotalStructuralNo = total;
         }
      }

      private ACTypeLookupValue _WearingACType;
      public ACTypeLookupValue WearingACType
      {
         get => _WearingACType;
         set
         {
            if (_WearingACType != value)
            {
               _WearingACType = value;
               OnPropertyChanged("WearingACType");
            }
         }
      }

      /// <summary>
      /// Builds a design from stored values: the numeric IDs are resolved to lookup objects through
      /// the Lookups tables, while thicknesses, notes, the structural number, ESAL and geotextile
      /// strings are copied as given. Because only backing fields are assigned, no events fire and
      /// DataChanged stays false, so an object loaded this way is not saved again until something
      /// is edited.
      /// </summary>
      public SurfaceDesign(string surfaceSpecificationNotes, byte baseMaterial, decimal surfaceThickness, string baseSpecificationNotes, decimal baseThickness, byte subBaseType, string subBaseSpec, decimal subBaseDepth, int subBaseMaterial,
         int wearingACType, int intermediateSpecification, decimal intermediateThickness, int intermediateACType, int levelingSpecification, decimal levelingThickness, int levelingACType, int baseSpecification, int baseTreatment,
         int subBaseSpecification, int subBaseTreatment, short subgradeSoilSystem, int subgradeGroupClass, int subgradeTreatment, decimal totalStructuralNo, int esal,
         string surfaceGeotextile, string baseGeotextile, string subBaseGeotextile)
      {
         _SurfaceSpecificationNotes = surfaceSpecificationNotes;
         // Each ID is turned into its lookup value here, so the fields hold lookup objects rather
         // than raw IDs; what GetByID returns for an unknown ID is decided by the lookup table.
         _BaseMaterial = Lookups.BaseMaterialLookup.GetByID(baseMaterial);
         _SurfaceThickness = surfaceThickness;
         _BaseSpecificationNotes = baseSpecificationNotes;
         _BaseThickness = baseThickness;
         _SubBaseMaterial = Lookups.SubBaseMaterialLookup.GetByID(subBaseType);
         _SubBaseSpecificationNotes = subBaseSpec;
         _SubBaseThickness = subBaseDepth;
         _SurfaceSpecification = Lookups.SurfaceSpecificationLookup.GetByID(subBaseMaterial);
         _WearingACType = Lookups.ACTypeLookup.GetByID(wearingACType);
         _IntermediateSpecification = Lookups.SurfaceSpecificationLookup.GetByID(intermediateSpecification);
         _IntermediateThickness = intermediateThickness;
         _IntermediateACType = Lookups.ACTypeLookup.GetByID(intermediateACType);
         _LevelingSpecification = Lookups.SurfaceSpecificationLookup.GetByID(levelingSpecification);
         _LevelingThickness = levelingThickness;
         _LevelingACType = Lookups.ACTypeLookup.GetByID(levelingACType);
         _BaseSpecification = Lookups.BaseSpecificationLookup.GetByID(baseSpecification);
         _BaseTreatment = Lookups.BaseTreatmentLookup.GetByID(baseTreatment);
         _SubBaseSpecification = Lookups.SubBaseSpecificationLookup.GetByID(subBaseSpecification);
         _SubBaseTreatment = Lookups.SubBaseTreatmentLookup.GetByID(subBaseTreatment);
         _SubgradeGroupClass = Lookups.SubgradeGroupClassificationLookup.GetByID(subgradeGroupClass);
         _SubgradeSoilSystem = Lookups.SubgradeSoilSystemLookup.GetByID(subgradeSoilSystem);
         _SubgradeTreatment = Lookups.SubgradeTreatmentLookup.GetByID(subgradeTreatment);
         _TotalStructuralNo = totalStructuralNo;
         _ESAL = esal;
         _SurfaceGeotextile = surfaceGeotextile;
         _BaseGeotextile = baseGeotextile;
         _SubBaseGeotextile = subBaseGeotextile;
      }

		/// <summary>
		/// Blank design: every lookup field is set to the entry with ID 0, while thicknesses, the
		/// structural number and ESAL stay 0 and the note and geotextile strings stay null. As with
		/// the other constructor, DataChanged starts false.
		/// </summary>
		public SurfaceDesign()
		{
			// ID 0 is resolved for each lookup so the lookup properties start from that table's
			// entry for 0 instead of being left unassigned by the constructor.
			_BaseMaterial = Lookups.BaseMaterialLookup.GetByID(0);
			_SubBaseMaterial = Lookups.SubBaseMaterialLookup.GetByID(0);
			_SurfaceSpecification = Lookups.SurfaceSpecificationLookup.GetByID(0);
			_WearingACType = Lookups.ACTypeLookup.GetByID(0);
			_IntermediateSpecification = Lookups.SurfaceSpecificationLookup.GetByID(0);
			_IntermediateACType = Lookups.ACTypeLookup.GetByID(0);
			_LevelingSpecification = Lookups.SurfaceSpecificationLookup.GetByID(0);
			_LevelingACType = Lookups.ACTypeLookup.GetByID(0);
			_BaseSpecification = Lookups.BaseSpecificationLookup.GetByID(0);
			_BaseTreatment = Lookups.BaseTreatmentLookup.GetByID(0);
			_SubBaseSpecification = Lookups.SubBaseSpecificationLookup.GetByID(0);
			_SubBaseTreatment = Lookups.SubBaseTreatmentLookup.GetByID(0);
			_SubgradeGroupClass = Lookups.SubgradeGroupClassificationLookup.GetByID(0);
			_SubgradeSoilSystem = Lookups.SubgradeSoilSystemLookup.GetByID(0);
			_SubgradeTreatment = Lookups.SubgradeTreatmentLookup.GetByID(0);
		}

		/// <summary>
		/// Persists the design for the given segment only when some property has changed since
		/// construction or the last Save; calling it on an unchanged object performs no write.
		/// </summary>
		public void Save(int segmentID)
      {
         // Skips the database call when nothing changed, so repeated Save calls after one edit
         // write only once.
         if (_DataChanged)
         {
            OMDAL.Segment.SaveSurfaceDesign(segmentID, this);
         }
         // Clears the flag after the write, or when there was nothing to write. If
         // SaveSurfaceDesign throws, this line is not reached and the object stays dirty, so a
         // later Save tries again.
         _DataChanged = false;
      }

      /// <summary>
      /// So we get an event when one of the values is changed.  Some in the UI want to know when
      /// one of them is changed so they can update other UI aspects or whatever
      /// </summary>
      [field: System.NonSerialized]
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// Simple method to generate an event
      /// </summary>
      /// <param name="propertyName"></param>
      protected virtual void OnPropertyChanged(string propertyName)
      {
         // Copies the delegate to a local first, so a handler removed on another thread between
         // the null check and the call cannot cause a null invocation.
         var propertyChanged = PropertyChanged;
         if (propertyChanged != null)
            propertyChanged(this, new PropertyChangedEventArgs(propertyName));

         // The dirty flag is set whether or not anyone is subscribed, so edits made with no UI
         // attached are still saved. A derived override that does not call this base method would
         // skip the flag.
         _DataChanged = true;
      }

	  /// <summary>
	  /// A null argument or an object of another type becomes null through the as cast, and
	  /// Equals(SurfaceDesign) returns false for it.
	  /// </summary>
	  public override bool Equals(object obj)
	  {
		  return Equals(obj as SurfaceDesign);
	  }

		/// <summary>
		/// Value equality over every design field, checked in order with &amp;&amp; so the first
		/// mismatch ends the comparison.
		/// </summary>
		public bool Equals(SurfaceDesign other)
		{
			// The != here is the overloaded operator; for a null argument it calls Equals(null) on
			// the non-null side, which comes back false, so the chain ends without recursion. The
			// GetType check makes a derived instance unequal to a base instance with the same
			// values. Lookup fields are compared with their own == operator, numbers by value, and
			// the note and geotextile strings through EqualsIgnoreCase.
			return other != null &&
			   GetType() == other.GetType() &&
			   SurfaceSpecificationNotes.EqualsIgnoreCase(other.SurfaceSpecificationNotes) &&
				BaseMaterial == other.BaseMaterial &&
				SurfaceThickness == other.SurfaceThickness &&
				BaseSpecificationNotes.EqualsIgnoreCase(other.BaseSpecificationNotes) &&
				BaseThickness == other.BaseThickness &&
				SubBaseMaterial == other.SubBaseMaterial &&
				SubBaseSpecificationNotes.EqualsIgnoreCase(other.SubBaseSpecificationNotes) &&
				SubBaseThickness == other.SubBaseThickness &&
				SurfaceSpecification == other.SurfaceSpecification &&
				WearingACType == other.WearingACType &&
				IntermediateSpecification == other.IntermediateSpecification &&
				IntermediateThickness == other.IntermediateThickness &&
				IntermediateACType == other.IntermediateACType &&
				LevelingSpecification == other.LevelingSpecification &&
				LevelingThickness == other.LevelingThickness &&
				LevelingACType == other.LevelingACType &&
				BaseSpecification == other.BaseSpecification &&
				BaseTreatment == other.BaseTreatment &&
				SubBaseSpecification == other.SubBaseSpecification &&
				SubBaseTreatment == other.SubBaseTreatment &&
				SubgradeSoilSystem == other.SubgradeSoilSystem &&
				SubgradeGroupClass == other.SubgradeGroupClass &&
				SubgradeTreatment == other.SubgradeTreatment &&
				TotalStructuralNo == other.TotalStructuralNo &&
				ESAL == other.ESAL &&
				SurfaceGeotextile.EqualsIgnoreCase(other.SurfaceGeotextile) &&
				BaseGeotextile.EqualsIgnoreCase(other.BaseGeotextile) &&
				SubBaseGeotextile.EqualsIgnoreCase(other.SubBaseGeotextile);
		}

		/// <summary>
		/// Determines whether the specified objects are equal.
		/// </summary>
		/// <param name="lhs">The left object.</param>
		/// <param name="rhs">The right object.</param>
		/// <returns>Whether the specified objects are equal.</returns>
		public static bool operator== (SurfaceDesign lhs, SurfaceDesign rhs)
		{
			// Two nulls are equal, and a null left side is unequal to any non-null right side;
			// this check avoids calling Equals on a null reference.
			if (ReferenceEquals(lhs, null))
				return ReferenceEquals(rhs, null);

			// With a non-null left side, the value comparison in Equals decides, including
			// returning false when rhs is null.
			return lhs.Equals(rhs);
		}

		/// <summary>
		/// Determines whether the specified objects are not equal.
		/// </summary>
		/// <param name="lhs">The left object.</param>
		/// <param name="rhs">The right object.</param>
		/// <returns>Whether the specified objects are not equal.</returns>
		public static bool operator!= (SurfaceDesign lhs, SurfaceDesign rhs)
		{
			// Defined as the negation of ==, so the two operators always agree.
			return !(lhs == rhs);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current object.</returns>
		public override int GetHashCode()
		{
			// Returns the hash from the base object implementation rather than one computed from
			// the fields that Equals compares.
			return base.GetHashCode();
		}

		/// <summary>
		/// Override Object ToString
		/// </summary>
		/// <returns>String representation of object</returns>
		public override string ToString()
	  {
		  // Shows only the three specification note strings; string.Format renders a null note as
		  // an empty string, so a blank design prints as "SurfSpec: , BaseSpec: , SubBaseSpec: ".
		  return string.Format("SurfSpec: {0}, BaseSpec: {1}, SubBaseSpec: {2}", _SurfaceSpecificationNotes, _BaseSpecificationNotes, _SubBaseSpecificationNotes);
	  }
   }
}
