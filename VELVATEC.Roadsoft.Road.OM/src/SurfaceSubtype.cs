/*
 * Holds one surface subtype from the lookup table: its description, abbreviation, parent surface
 * type, rating type, default road and shoulder widths, curve, archived flag and MIRE surface type.
 * Instances come from the thirteen-argument constructor, whose parameters follow the column order
 * of the SurfaceSubTypeLookup query. They are written back through OMDAL.SurfaceSubtype, which
 * inserts or updates depending on the ID. Exceptions from the data layer are passed to
 * PortableUtils.DisplayException and go no further, so callers get no error signal.
 */
using System.Collections.Generic;

using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL;

using static VELVATEC.Roadsoft.Road.OM.DAL;

namespace VELVATEC.Roadsoft.Road.OM {
	public class SurfaceSubtype : EnhancedLookupValue {
		/// <summary>
		/// A single shared fallback instance with ID and surface-type ID 30, rating None, zero
		/// default widths, no curve and not archived; because it is one static object, a change to
		/// any of its settable properties is seen by every user.
		/// </summary>
		public static readonly SurfaceSubtype UndefinedValue = new SurfaceSubtype(30, "Undefined", "Undef", 30, "Undefined", 0, 0, 0, 0, 0, "", false, 0);

		/// <summary>
		/// Also returned by SurfaceSubTypeLookup.Table, so the value and its lookup name the same
		/// table.
		/// </summary>
		public const string TABLE = "ROAD_zlk_SurfaceSubType";

		private bool _Archived;
		private int _CurveID;
		private string _Curve;
		private decimal _DefaultLeftShoulderWidth;
		private decimal _DefaultRightShoulderWidth;
		private decimal _DefaultRoadWidth;
		private RatingType _RatingType;
		private string _SurfaceType;
		private short _SurfTypeID;
		private bool _RALLANEXNonPaved;
		private MIRESurfaceType _MireSurfaceType;
		/// <summary>
		/// The LDC forms name None NoValue and the five-step (gravel) scale PASER: those subtypes are rated on the
		/// even buttons or by IBR.
		/// </summary>
		public enum RatingType : byte { None = 0, Pavement = 10, NonPavement = 5, NoValue = None, PASER = NonPavement }

		/// <summary>
		/// If the data layer throws, the exception is displayed and the method returns null, so
		/// callers must check for null.
		/// </summary>
		public static SurfaceSubtype LoadFromID(int subtypeID) {
			var returnVal = default(SurfaceSubtype);
			try {
				returnVal = OMDAL.SurfaceSubtype.LoadFromID(subtypeID);
			} catch (System.Exception e) {
				PortableUtils.DisplayException(e);
			}
			return returnVal;
		}

		/// <summary>
		/// This operator allows the user to simply cast this value as an int, because it knows that the ID holds the short value of this type.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static explicit operator int(SurfaceSubtype value) {
			// Reads ID straight from the argument, so casting a null reference throws a
			// NullReferenceException.
			return value.ID;
		}

		/// <summary>
		/// Leaves every field at its default: rating None, zero widths, SurfTypeID 0 and
		/// RALLANEXNonPaved false.
		/// </summary>
		public SurfaceSubtype() { }
		/// <summary>
		/// Name is always passed as an empty string, and the description fills the Description
		/// slot.
		/// </summary>
		public SurfaceSubtype(int id, string description, string abbreviation, int surfTypeID, string surfaceType, byte ratingType, decimal defRoadWidth, decimal defLSWidth, decimal defRSWidth, int curveID, string curveName, bool isArchived, byte mireSurfaceType) : base(id: id, name: "", abbreviation: abbreviation, description: description, true) {
			this._CurveID = curveID;
			this._Curve = curveName;
			this._DefaultRoadWidth = defRoadWidth;
			this._DefaultLeftShoulderWidth = defLSWidth;
			this._DefaultRightShoulderWidth = defRSWidth;
			// The cast keeps the low 16 bits, so 40000 would become -25536. The RALLANEX check below
			// reads the uncast int.
			this._SurfTypeID = (short)surfTypeID;
			this._SurfaceType = surfaceType;
			// The byte is cast without checking, so any value other than 0, 5 or 10 becomes an
			// unnamed RatingType.
			this._RatingType = (RatingType)ratingType;
			this._Archived = isArchived;
			this._MireSurfaceType = (MIRESurfaceType)mireSurfaceType;
			this._RALLANEXNonPaved = false;
			// 32 and 33 are non-paved and will default RALLANEX to sheets instead of pavement
			if(surfTypeID == 32 || surfTypeID == 33) {
				this._RALLANEXNonPaved = true;
			}
		}

		/// <summary>
		/// Make the ID browsable, so that it can be loaded into the Enhanced Combobox Lookups.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		public new int ID {
			get { return base.ID; }
			set { base.ID = value; }
		}

		/// <summary>
		/// Keeps abbreviations between 1 and 6 characters, the same limit that
		/// AbbreviationMaxLength reports.
		/// </summary>
		[System.ComponentModel.DataAnnotations.StringLengthAttribute(6, MinimumLength = 1)]
		[System.ComponentModel.Browsable(false)]
		public override string Abbreviation {
			get { return base.Abbreviation; }
			set { base.Abbreviation = value; }
		}
		public override int AbbreviationMaxLength {
			get { return 6; }
		}

		public bool Archived {
			get { return this._Archived; }
		}

		/// <summary>
		/// These setters raise no change notification and set no dirty flag; Save writes whatever
		/// values are current.
		/// </summary>
		public int CurveID {
			get => this._CurveID;
			set {
				if(this._CurveID != value) {
					this._CurveID = value;
				}
			}
		}

		public string Curve {
			get => this._Curve;
			set {
				if(this._Curve != value) {
					this._Curve = value;
				}
			}
		}

		public decimal DefaultLeftShoulderWidth {
			get => this._DefaultLeftShoulderWidth;
			set {
				if(this._DefaultLeftShoulderWidth != value) {
					this._DefaultLeftShoulderWidth = value;
				}
			}
		}

		/// <summary>
		/// Parses with decimal.TryParse, so "2.5" sets the width to 2.5, while "abc" or an empty
		/// string leaves the old width in place.
		/// </summary>
		public string DefaultLeftShoulderWidthString {
			get => this.DefaultLeftShoulderWidth.ToString();
			set {
				decimal output = 0;
				if(decimal.TryParse(value, out output)) {
					if(this._DefaultLeftShoulderWidth != output) {
						this._DefaultLeftShoulderWidth = output;
					}
				}
			}
		}

		public decimal DefaultRightShoulderWidth {
			get => this._DefaultRightShoulderWidth;
			set {
				if(this._DefaultRightShoulderWidth != value) {
					this._DefaultRightShoulderWidth = value;
				}
			}
		}

		public string DefaultRightShoulderWidthString {
			get => this.DefaultRightShoulderWidth.ToString();
			set {
				decimal output = 0;
				if(decimal.TryParse(value, out output)) {
					if(this._DefaultRightShoulderWidth != output) {
						this._DefaultRightShoulderWidth = output;
					}
				}
			}
		}

		public decimal DefaultRoadWidth {
			get => this._DefaultRoadWidth;
			set {
				if(this._DefaultRoadWidth != value) {
					this._DefaultRoadWidth = value;
				}
			}
		}

		public string DefaultRoadWidthString {
			get => this.DefaultRoadWidth.ToString();
			set {
				decimal output = 0;
				if(decimal.TryParse(value, out output)) {
					if(this._DefaultRoadWidth != output) {
						this._DefaultRoadWidth = output;
					}
				}
			}
		}

		/// <summary>
		/// Tells the lookup framework that ROAD_Segment.SurfaceSubType refers to this value; a new
		/// list is built on each read.
		/// </summary>
		public override List<KeyValuePair<string, string>> Dependencies {
			get {
				var returnVal = new List<KeyValuePair<string, string>>();
				returnVal.Add(new KeyValuePair<string, string>("ROAD_Segment", "SurfaceSubType"));
				return returnVal;
			}
		}
		[System.ComponentModel.DataAnnotations.StringLengthAttribute(50, MinimumLength = 1)]
		public override string Description {
			get { return base.Description; }
			set { base.Description = value; }
		}
		public override int DescriptionMaxLength {
			get { return 50; }
		}
		public override IEnhancedLookup Lookup {
			get { return Lookups.SurfaceSubTypeLookup; }
		}

		public MIRESurfaceType MireSurfaceType {
			get => this._MireSurfaceType;
			set {
				if(this._MireSurfaceType != value) {
					this._MireSurfaceType = value;
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public override string Name { get; set; }
		/// <summary>
		/// Reuses the 50-character description limit even though Name is hidden from browsing.
		/// </summary>
		public override int NameMaxLength {
			get { return this.DescriptionMaxLength; }
		}
		public RatingType RatingTypeValue {
			get { return this._RatingType; }
		}
		public string SurfaceType {
			get { return this._SurfaceType; }
		}

		public short SurfTypeID {
			get { return this._SurfTypeID; }
		}

		public override string Table {
			get { return TABLE; }
		}
		public bool RALLANEXNonPaved {
			get { return this._RALLANEXNonPaved; }
		}

		/// <summary>
		/// Queries the data layer on every read, keyed by the 16-bit SurfTypeID rather than the
		/// uncast constructor value.
		/// </summary>
		public List<Treatment> Treatments {
			get {
				return OMDAL.Treatment.GetTreatmentsBySurfaceType(this.SurfTypeID);
			}
		}

		public void Delete() {
			try {
				OMDAL.SurfaceSubtype.Delete(this);
			} catch (System.Exception e) {
				PortableUtils.DisplayException(e);
			}
		}

		/// <summary>
		/// An ID of -1 marks a row not yet stored; the ID returned by Insert is copied back so the
		/// next Save updates. If Insert throws, the ID stays -1.
		/// </summary>
		public void Save() {
			try {
				if(this.ID == -1) {
					var updated = OMDAL.SurfaceSubtype.Insert(this);
					this.ID = updated.ID;
				} else {
					OMDAL.SurfaceSubtype.Update(this);
				}
			} catch (System.Exception e) {
				PortableUtils.DisplayException(e);
			}
		}
	}
}
