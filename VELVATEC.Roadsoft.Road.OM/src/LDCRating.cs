using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.DAL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Entity.Core;
using ReadOnlyAttribute = DALRINOR.Common.Extensions.PCL.ReadOnlyAttribute;

namespace VELVATEC.Roadsoft.Road.OM
{
	/// <summary>
	/// A LDCRating object will represent a Ride Condition rating for a branch; rating for ride, drainage or both.
	/// </summary>
	public class LDCRating : INotifyPropertyChanged, IAssociatedModel<LDCRating>, IAssociatedModel
	{
		/// <summary>
		/// Loads the data for an asset level ride condition rating for an asset.
		/// </summary>
		/// <param name="segmentID">A unique identifier for an asset level that represents a branch.</param>
		/// <returns>An enumerable representation of LDCRatings for the specified asset.</returns>
		public static IEnumerable<LDCRating> GetRatings(int segmentID)
		{
			// Throws InvalidCastException if DAL.OMDAL.LDCRating does not implement
			// IAssetActivityDAL<LDCRating>.
			return ((IAssetActivityDAL<LDCRating>)DAL.OMDAL.LDCRating).LoadActivities(segmentID);
		}

		/// <summary>
		/// Creates a Ride Condition rating with the given values.
		/// </summary>
		public LDCRating(BaseDrainRideRatings baseRating, string crew, string regionCrew, string jalletecCrew, DateTime date,
			BaseDrainRideRatings drainRating, string memo, BaseDrainRideRatings rideRating, IBRRatings widthRating,
			IBRRatings drainageRating, IBRRatings structureRating, LDCRatingStatus status, PavementPaserRatings surfaceRating,
			Treatment treatment)
		{
			// Fields are set directly, so building a rating raises no PropertyChanged. Neither
			// constructor assigns _ID, so ID stays 0 for objects created here.
			_BaseRating = baseRating;
			_Crew = crew;
			_RegionCrew = regionCrew;
			_JALLETECCrew = jalletecCrew;
			_Date = date;
			_DrainRating = drainRating;
			_Memo = memo;
			_RideRating = rideRating;
			_WidthRating = widthRating;
			_DrainageRating = drainageRating;
			_StructureRating = structureRating;
			_Status = status;
			_SurfaceRating = surfaceRating;
			_Treatment = treatment;
		}

		/// <summary>
		/// Creates an empty Ride Condition rating.
		/// </summary>
		public LDCRating()
		{
		}

		/// <summary>
		/// Gets or sets the base rating entry found on the ride condition rating form.
		/// </summary>
		[Dependency("IsBaseDrainageRide")]
		[DisplayName("Base Rating")]
		[Display(Order = 7)]
		[ReadOnly]
		public BaseDrainRideRatings BaseRating
		{
			get { return _BaseRating; }
			set
			{
				if (_BaseRating != value)
				{
					_BaseRating = value;
					OnPropertyChanged("BaseRating");
				}
			}
		}

		/// <summary>
		/// Gets or sets the crew member name(s) responsible for the ride condition rating entry.
		/// </summary>
		/// <remarks>
		/// This represents the Crew entry in the form.
		/// </remarks>
		[View(ViewType.General, PropertyGridAppendRule.None, 3)]
		[Display(Order = 6)]
		[Browsable(true)]
		[DisplayName("Crew")]
		[Description("Person(s) performing the rating.")]
		[StringLength(50, MinimumLength = 0)]
		[ReadOnly]
		public string Crew
		{
			get { return _Crew; }
			set
			{
				if (_Crew != value)
				{
					_Crew = value;
					OnPropertyChanged("Crew");
				}
			}
		}

		/// <summary>
		/// Gets the crew member name(s) responsible for the ride condition rating entry.
		/// </summary>
		/// <remarks>
		/// This property was added so that ride work could show all crews.
		/// </remarks>
		[View(ViewType.General, PropertyGridAppendRule.None, 3)]
		[Display(Order = 7)]
		[Browsable(true)]
		[DisplayName("Full Crew")]
		[Description("Person(s) performing the rating.")]
		[StringLength(150, MinimumLength = 0)]
		[ReadOnly]
		public string FullCrew
		{
			get
			{
				// Joins the non-empty crews in a fixed order: Crew, then JALLETEC crew, then
				// region crew. For example, Crew "A", JALLETECCrew "" and RegionCrew "B" give "A,
				// B".
				string fullCrew = _Crew.ToSafeString();
				if (_JALLETECCrew.ToSafeString().Length > 0)
					fullCrew += ", " + _JALLETECCrew;
				if (_RegionCrew.ToSafeString().Length > 0)
					fullCrew += ", " + _RegionCrew;
				return fullCrew;
			}
		}

		/// <summary>
		/// Gets or sets the date that the ride condition rating was performed.
		/// </summary>
		[Range(typeof(DateTime), "1/1/1900", "12/31/2999")]
		[View(ViewType.Summary, PropertyGridAppendRule.None, 3)]
		[DisplayName("Rating Date")]
		[Display(Order = 1)]
		[Description("Date of the condition rating.")]
		[ReadOnly]
		public DateTime Date
		{
			get { return _Date; }
			set
			{
				if (_Date != value)
				{
					_Date = value;
					OnPropertyChanged("Date");
				}
			}
		}

		/// <summary>
		/// FOR INTERNAL USE ONLY.
		/// </summary>
		/// <remarks>
		/// FOR INTERNAL USE ONLY.
		/// The BindingSource used to bind the LDCRating does not handle
		/// DateTime property.  This property provides a string representation that was
		/// readable by the BindingSource.
		/// </remarks>
		[Browsable(false)]
		public string DateString { get { return Date.ToString("d"); } }

		/// <summary>
		/// Gets or sets the drain base rating found on the ride condition rating form.
		/// </summary>
		[Dependency("IsBaseDrainageRide")]
		[DisplayName("Drainage Rating")]
		[Display(Order = 8)]
		[ReadOnly]
		public BaseDrainRideRatings DrainRating
		{
			get { return _DrainRating; }
			set
			{
				if (_DrainRating != value)
				{
					_DrainRating = value;
					OnPropertyChanged("DrainRating");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Ride Condition rating should be saved in the database.
		/// </summary>
		/// <value>True so that the rating will be saved in the database.  Otherwise, false.</value>
		[Browsable(false)]
		public bool IsDirty
		{
			// IsDirty is never set true by the property setters, because OnPropertyChanged here
			// does not touch it. Only Undo writes it, and only to false.
			get { return _IsDirty; }
			private set
			{
				if (_IsDirty != value)
				{
					_IsDirty = value;
					OnPropertyChanged("IsDirty");
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the Ride Condition rating is of type Base-Drainage or Base-Drainage-Ride.
		/// </summary>
		/// <value>True if the rating is Base-Drainage or Base-Drainage-Ride.  Otherwise, false.</value>
		[Browsable(false)]
		public bool IsBaseDrainageRide
		{
			// Any one nonzero base, drain or ride rating is enough. All three must be 0 for this
			// to be false.
			get { return (_BaseRating != 0) || (_DrainRating != 0) || (_RideRating != 0); }
		}

		/// <summary>
		/// Gets a value indication whether the Ride Condition rating contains IBR related ratings information.
		/// </summary>
		/// <value>True if the rating IBR; otherwise, false.</value>
		[Browsable(false)]
		public bool IsIBR
		{
			get
			{
				// All three IBR ratings must be above zero. A rating with any one of them at 0 is
				// treated as PASER.
				return (this.DrainageRating > 0) &&
					(this.WidthRating > 0) &&
					(this.StructureRating > 0);
			}
		}

		/// <summary>
		/// Gets a value indication whether the Condition rating contains PASER related ratings information.
		/// </summary>
		/// <value>True if the rating is PASER; otherwise, false.</value>
		[Browsable(false)]
		public bool IsPASER
		{
			// Defined only as the negation of IsIBR, so an all-zero rating counts as PASER even
			// when SurfaceRating was never set.
			get { return !this.IsIBR; }
		}

		/// <summary>
		/// Gets the unique identifer for the Ride Condition rating.
		/// </summary>
		[Browsable(false)]
		public int ID
		{
			get { return _ID; }
		}

		/// <summary>
		/// Gets the main rating of ride condition rating as a string.
		/// </summary>
		/// <value>
		/// For PASER ratings, returns PASER: (pavement rating) ex: PASER: 8
		/// For IBR ratings, returns IBR: (overall IBR rating) ex: IBR: 32
		/// </value>
		[Browsable(false)]
		public string MainRating
		{
			get
			{
				// PASER shows the numeric value of the surface rating enum. IBR shows the derived
				// 0 to 9 score, for example width 2, drainage 1, structure 3 gives "IBR: 6".
				return (this.IsPASER ? "PASER: " + ((int)this.SurfaceRating) :
					"IBR: " + this.IBRRating);
			}
		}

		/// <summary>
		/// Gets or sets the JALLETEC crew member name(s) responsible for the ride condition rating entry.
		/// </summary>
		/// <remarks>
		/// This represents the JALLETEC Crew entry in the form.
		/// </remarks>
		[Dependency("IsPASER")]
		[View(ViewType.General, PropertyGridAppendRule.None, 3)]
		[Display(Order = 6)]
		[Browsable(false)]
		[DisplayName("JALLETEC Crew")]
		[Description("JALLETEC Person(s) performing the rating.")]
		[StringLength(50, MinimumLength = 0)]
		[ReadOnly]
		public string JALLETECCrew
		{
			get { return _JALLETECCrew; }
			set
			{
				if (_JALLETECCrew != value)
				{
					_JALLETECCrew = value;
					OnPropertyChanged("JALLETECCrew");
				}
			}
		}

		/// <summary>
		/// Gets or sets off the extra text that goes along with the rating.
		/// </summary>
		[Description("Any additional data related to the rating.")]
		[DisplayName("Memo")]
		[View(ViewType.BackOfRating, PropertyGridAppendRule.None, 3)]
		[Display(Order = 20)]
		[ReadOnly]
		public string Memo
		{
			get { return _Memo; }
			set
			{
				if (_Memo != value)
				{
					_Memo = value;
					OnPropertyChanged("Memo");
				}
			}
		}

		/// <summary>
		/// Gets or sets the region crew member name(s) responsible for the ride condition rating entry.
		/// </summary>
		/// <remarks>
		/// This represents the Region Crew entry in the form.
		/// </remarks>
		[Dependency("IsPASER")]
		[View(ViewType.General, PropertyGridAppendRule.None, 3)]
		[Display(Order = 6)]
		[Browsable(false)]
		[DisplayName("Region Crew")]
		[Description("Region Person(s) performing the rating.")]
		[StringLength(50, MinimumLength = 0)]
		[ReadOnly]
		public string RegionCrew
		{
			get { return _RegionCrew; }
			set
			{
				if (_RegionCrew != value)
				{
					_RegionCrew = value;
					OnPropertyChanged("RegionCrew");
				}
			}
		}

		/// <summary>
		/// Gets or sets the base rating entry found on the ride condition rating form.
		/// </summary>
		[Dependency("IsBaseDrainageRide")]
		[DisplayName("Ride Rating")]
		[Display(Order = 9)]
		[ReadOnly]
		public BaseDrainRideRatings RideRating
		{
			get { return _RideRating; }
			set
			{
				if (_RideRating != value)
				{
					_RideRating = value;
					OnPropertyChanged("RideRating");
				}
			}
		}

		/// <summary>
		/// Gets or sets the status of the rating.
		/// </summary>
		[Browsable(false)]
		public LDCRatingStatus Status
		{
			get { return _Status; }
			set
			{
				if (_Status != value)
				{
					_Status = value;
					OnPropertyChanged("Status");
				}
			}
		}

		/// <summary>
		/// Gets or sets the surface rating entry found on the ride condition rating form.
		/// </summary>
		[Dependency("IsPASER")]
		[DisplayName("Surface Rating")]
		[Description("")]
		[Display(Order = 2)]
		[View(ViewType.General, PropertyGridAppendRule.None, 3)]
		[ReadOnly]
		public PavementPaserRatings SurfaceRating
		{
			get { return _SurfaceRating; }
			set
			{
				if (_SurfaceRating != value)
				{
					_SurfaceRating = value;
					OnPropertyChanged("SurfaceRating");
				}
			}
		}

		/// <summary>
		/// Gets a list of all surface ratings.
		/// </summary>
		[Browsable(false)]
		public IEnumerable<PavementPaserRatings> PavementRatings
		{
			get
			{
				// Enumerates afresh on every read, yielding the enum values in ascending order of
				// their underlying value.
				foreach (PavementPaserRatings paverRating in Enum.GetValues(typeof(PavementPaserRatings)))
					yield return paverRating;
			}
		}

		/// <summary>
		/// Gets or sets the width rating entry found on the ride condition rating form.
		/// </summary>
		[Dependency("IsIBR")]
		[DisplayName("Width Rating")]
		[Display(Order = 3)]
		[ReadOnly]
		public IBRRatings WidthRating
		{
			get { return _WidthRating; }
			set
			{
				if (_WidthRating != value)
				{
					_WidthRating = value;
					OnPropertyChanged("WidthRating");
				}
			}
		}

		/// <summary>
		/// Gets or sets the drainage rating entry found on the ride condition rating form.
		/// </summary>
		[Dependency("IsIBR")]
		[DisplayName("Drainage Rating")]
		[Display(Order = 4)]
		[ReadOnly]
		public IBRRatings DrainageRating
		{
			get { return _DrainageRating; }
			set
			{
				if (_DrainageRating != value)
				{
					_DrainageRating = value;
					OnPropertyChanged("DrainageRating");
				}
			}
		}

		/// <summary>
		/// Gets or sets the structure rating entry found on the ride condition rating form.
		/// </summary>
		[Dependency("IsIBR")]
		[DisplayName("Structure Rating")]
		[Display(Order = 5)]
		[ReadOnly]
		public IBRRatings StructureRating
		{
			get { return _StructureRating; }
			set
			{
				if (_StructureRating != value)
				{
					_StructureRating = value;
					OnPropertyChanged("StructureRating");
				}
			}
		}

		/// <summary>
		/// Gets the overall IBR rating entry found on the ride condition rating form.
		/// </summary>
		[Dependency("IsIBR")]
		[DisplayName("IBR Rating")]
		[Display(Order = 2)]
		[View(ViewType.General, PropertyGridAppendRule.None, 3)]
		[ReadOnly]
		public int IBRRating
		{
			// Uses the same weight tables as IBR, so a width, drainage or structure rating above 3
			// throws IndexOutOfRangeException on read.
			get { return IBR.CalculateOverallRating(_WidthRating, _DrainageRating, _StructureRating); }
		}

		/// <summary>
		/// Gets or sets the treatment associated with the Ride Condition rating.
		/// </summary>
		/// <remarks>
		/// The associated treatment of a Ride Condition rating.
		/// </remarks>
		[Browsable(false)]
		public Treatment Treatment
		{
			get { return _Treatment; }
			set
			{
				if (_Treatment != value)
				{
					_Treatment = value;
					OnPropertyChanged("Treatment");
				}
			}
		}

		/// <summary>
		/// Gets the treatment name, or an empty string if there is none.
		/// </summary>
		[Display(Order = 4)]
		[View(ViewType.General, PropertyGridAppendRule.None, 3)]
		[DisplayName("Treatment")]
		[Description("The treatment associated with the rating.")]
		[ReadOnly]
		[Dependency("IsPASER")]
		public string TreatmentString
		{
			get
			{
				// Both a missing treatment and a treatment with a null name give an empty string.
				if (this.Treatment == null)
					return "";
				else
					return this.Treatment.Name ?? "";
			}
		}

		/// <summary>
		/// Don't use.
		/// </summary>
		/// <remarks>
		/// There is no implemntation for this method.
		/// </remarks>
		public void BeginEdit()
		{
		}

		/// <summary>
		/// Don't use.
		/// </summary>
		/// <remarks>
		/// There is no implemntation for this method.
		/// </remarks>
		public void CancelEdit()
		{
		}

		/// <summary>
		/// Don't use.
		/// </summary>
		/// <remarks>
		/// There is no implemntation for this method.
		/// </remarks>
		public void Create()
		{
		}

		/// <summary>
		/// A default model.
		/// </summary>
		/// <param name="assocationID">DOnT`T USE THIS.</param>
		/// <returns>Always null.</returns>
		public LDCRating DefaultModel(int assocationID)
		{
            // Always null, whatever association ID is passed.
            return null;
		}

		/// <summary>
		/// The non-generic interface member forwards here, so it also returns null.
		/// </summary>
		object IAssociatedModel.DefaultModel(int associationID)
		{
			return this.DefaultModel(associationID);
		}

		/// <summary>
		/// Gets the default order in which Ride Condition ratings appear.
		/// </summary>
		/// <param name="items">IEnumerable of Ride Condition ratings</param>
		/// <returns>Enumerable of Ride Condition ratings ordered by date from latest to oldest.</returns>
		public IEnumerable<LDCRating> DefaultOrder(IEnumerable<LDCRating> items)
		{
			// OrderByDescending is stable, so ratings on the same date keep their input order. The
			// ordering runs lazily when the result is enumerated.
			return items.OrderByDescending(i => i.Date);
		}

		/// <summary>
		/// Don't use.
		/// </summary>
		/// <remarks>
		/// There is no implemntation for this method.
		/// </remarks>
		public void Delete()
		{
		}

		/// <summary>
		/// Don't use.
		/// </summary>
		/// <remarks>
		/// There is no implemntation for this method.
		/// </remarks>
		public void Save()
		{
		}

		/// <summary>
		/// Don't use.
		/// </summary>
		/// <seealso cref="Save"/>
		/// <remarks>
		/// There is no implemntation for this method.  It remains here because it is
		/// referenced.
		/// </remarks>
		public void EndEdit()
		{
		}

		/// <summary>
		/// Gets a value indicating whether the Ride Condition rating contains all require information for posting to the databse.
		/// </summary>
		/// <param name="reason">A string indicating why Ride Condition rating is not valid.</param>
		/// <returns>Always true because Ride Condition ratings do not require any specific information.</returns>
		public bool IsValid(out string reason)
		{
			// Every rating passes, with an empty reason.
			reason = "";
			return true;
		}

		/// <summary>
		/// Revert back to the original data rating.
		/// </summary>
		public void Undo()
		{
			// Only clears the flag. Field values are not restored, and PropertyChanged("IsDirty")
			// fires only if the flag was true.
			this.IsDirty = false;
		}

		/// <summary>
		/// A Ride Condition rating has been changed.
		/// </summary>
		public event EventHandler IsDirtyChanged;

		#region INotifyPropertyChanged Members

		/// <summary>
		/// A property has been changed.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// A property has been changed.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// Unlike IBR and IBRPreset, raising a change here does not mark the rating dirty.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// A property has changed.
		/// </summary>
		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			// Forwards to the public event, so both subscription routes share one subscriber list.
			add { this.PropertyChanged += value; }
			remove { this.PropertyChanged -= value; }
		}

		#endregion

		#region Private members

		private BaseDrainRideRatings _BaseRating;
		private string _Crew;
		private string _RegionCrew;
		private int _ID;
		private bool _IsDirty;
		private string _JALLETECCrew;
		private DateTime _Date;
		private BaseDrainRideRatings _DrainRating;
		private string _Memo;
		private BaseDrainRideRatings _RideRating;
		private LDCRatingStatus _Status;
		private PavementPaserRatings _SurfaceRating;
		private IBRRatings _WidthRating;
		private IBRRatings _DrainageRating;
		private IBRRatings _StructureRating;
		private Treatment _Treatment;
		#endregion
	}
}
