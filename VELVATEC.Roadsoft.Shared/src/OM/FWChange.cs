using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;

using VELVATEC.Tatuk;

using TatukGIS.NDK;

using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms;
using DALRINOR.Common.WinForms.BindingLists;
using DALRINOR.Roadsoft.Shared;
using DALRINOR.Roadsoft.Shared.FWChangeRequest;



namespace VELVATEC.Roadsoft.Shared.OM
{
	#region FWChange Object

	#region class FWChange

	/// <summary>
	/// Map framework change request
	/// </summary>
	public class FWChange : INotifyPropertyChanged, IComparable<FWChange>
	{
		#region Constants

		// Default ID.  The OMDAL functions will reset to valid ID when
		// object is saved to DB
		//
		private const int DEFAULT_FWCHANGE_ID = -1;

		#endregion Constants

		#region Properties

		// Field to indicate if any data is changed
		//
		protected bool _DataChanged;

		/// <summary>
		/// Gets the list of FW Change objects available to this user
		/// </summary>
		/// <returns>SortableBindingList(FWChange) object when succeed,
		/// otherwise, returns null</returns>
		public static SortableBindingList<FWChange> GetList()
		{
			// Returns whatever the data layer gives back. Callers should be ready for null.
			return DALShared.OMDAL.FWChange.RetrieveList();
		}

		#endregion Access and Retrieve FWChange information from DB

		#region Constructors

		/// <summary>
		/// Constructor - assign passed value to member variables
		/// </summary>
		/// <param name="fwChangeID">ID</param>
		/// <param name="contactInfoID">Contact info ID</param>
		/// <param name="createdDate">Created Date</param>
		/// <param name="fwVersion">FW version</param>
		/// <param name="isSubmitted">Status</param>
		/// <param name="image">Screen Capture</param>
		/// <param name="imageName">Screen capture name</param>
		/// <param name="personalNotes">Personal Notes</param>
		/// <param name="submissionDate">Submission date</param>
		/// <param name="submissionDescription">Submission description</param>
		/// <param name="title">Title</param>
		/// <param name="latitude">Latitude</param>
		/// <param name="longitude">Logitude</param>
		public FWChange(int fwChangeID, int contactInfoID,
		 DateTime createdDate, string fwVersion, bool isSubmitted,
		 byte[] image, string imageName, string personalNotes,
		 DateTime submissionDate, string submissionDescription,
		 string title, string latitude, string longitude,
		 int? prNo, string roadName)
		{
			_ID = fwChangeID;
			_CreatedDate = createdDate;
			_FrameworkVersion = fwVersion;
			_ImageName = imageName;
			_Image = image;
			_IsSubmitted = isSubmitted;
			_PersonalNotes = personalNotes;
			_SubmissionDate = submissionDate;
			_SubmissionDescription = submissionDescription;
			_Title = title;
			_Latitude = latitude;
			_Longitude = longitude;
			_PRNo = prNo;
			_RoadName = roadName;

			// create FWChangeContactInfo object
			//
			_ContactInfo = new FWChangeContactInfo(contactInfoID);
		}

		/// <summary>
		/// Constructor 2 - initiallized all member variables; ID assigned to
		///					its default
		/// </summary>
		public FWChange(string frameworkVersion)
		{
			// initialize member data
			//
			_ID = DEFAULT_FWCHANGE_ID;
			_Image = null;
			_ContactInfo = new FWChangeContactInfo();
			DateTime now = DateTime.Now;
			// Drops the milliseconds but keeps Kind, so the creation time has the same
			// whole-second precision as the image name built from it.
			_CreatedDate = new DateTime(now.Year, now.Month, now.Day,
			 now.Hour, now.Minute, now.Second, now.Kind);
			_FrameworkVersion = frameworkVersion;
			// The image name is built from the creation time, so a time of 14:05:09.730 gives a
			// name ending in "-140509".
			_ImageName = _CreatedDate.ToString("yyyyMMdd-HHmmss");
			_IsSubmitted = false;
			_PersonalNotes = string.Empty;
			_SubmissionDate = DateTime.Parse("1/1/1900 12:00:00 AM");
			_SubmissionDescription = string.Empty;
			_Title = string.Empty;
			_Latitude = string.Empty;
			_Longitude = string.Empty;
		}

		#endregion Constructors

		#region Declarations

		private FWChangeContactInfo _ContactInfo;
		private DateTime _CreatedDate;
		private string _FrameworkVersion;
		private string _ImageName;
		private int _ID;
		private bool _IsSubmitted;
		private byte[] _Image;
		private string _Latitude;
		private string _Longitude;
		private string _PersonalNotes;
		private DateTime _SubmissionDate;
		private string _SubmissionDescription;
		private string _Title;

		private string _RoadName;
		private int? _PRNo;

		#endregion Declarations

		#region Events

		/// <summary>
		/// Event - property changed
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Event handling method - raise PropertyChanged event
		/// </summary>
		/// <param name="propertyName">Changed property</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// The handler is copied first, so a subscriber leaving between the null test and the
			// call cannot make the call fail.
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
			// Set even when no one is subscribed, so the flag records every real change made
			// through a setter.
			_DataChanged = true;
		}

		#endregion Events

		#region Public Properties

		/// <summary>
		/// Gets the ContactInfo object
		/// </summary>
		[Browsable(false)]
		public FWChangeContactInfo ContactInfo
		{
			get { return _ContactInfo; }
			set
			{
				if (!ReferenceEquals(_ContactInfo, value))
				{
					_ContactInfo = value;
					OnPropertyChanged("ContactInfo");
				}
			}
		}

		/// <summary>
		/// Gets the created date
		/// </summary>
		[DisplayName("Created Date")]
		public DateTime CreatedDate
		{
			get { return _CreatedDate; }
		}

		/// <summary>
		/// Gets the version
		/// </summary>
		[DisplayName("Map Version")]
		public string FrameworkVersion
		{
			get { return _FrameworkVersion; }
		}

		/// <summary>
		/// Gets the ID
		/// </summary>
		[Browsable(false)]
		public int ID
		{
			get { return _ID; }
		}

		/// <summary>
		/// Gets/Sets the image
		/// </summary>
		[Browsable(false)]
		public byte[] Image
		{
			get { return _Image; }
			set
			{
				// Arrays compare by reference. Assigning a new array with the same bytes still
				// raises the event, but reassigning the same instance does not.
				if (_Image != value)
				{
					_Image = value;
					OnPropertyChanged("Image");
				}
			}
		}

		/// <summary>
		/// Gets the image name
		/// </summary>
		[Browsable(false)]
		public string ImageName
		{
			get { return _ImageName; }
		}

		/// <summary>
		/// Gets/Sets the submission status
		/// </summary>
		[DisplayName("Submitted")]
		public bool IsSubmitted
		{
			get { return _IsSubmitted; }
			set
			{
				if (value != _IsSubmitted)
				{
					_IsSubmitted = value;
					OnPropertyChanged("IsSubmitted");
				}
			}
		}

		/// <summary>
		/// Gets/Sets the latitude
		/// </summary>
		public string Latitude
		{
			get { return _Latitude; }
			set
			{
				if (_Latitude != value)
				{
					_Latitude = value;
					OnPropertyChanged("Latitude");
				}
			}
		}

		/// <summary>
		/// Gets/Sets the longitude
		/// </summary>
		public string Longitude
		{
			get { return _Longitude; }
			set
			{
				if (_Longitude != value)
				{
					_Longitude = value;
					OnPropertyChanged("Longitude");
				}
			}
		}

		/// <summary>
		/// Gets/Sets the notes
		/// </summary>
		[DisplayName("Personal Notes")]
		public string PersonalNotes
		{
			get { return _PersonalNotes; }
			set
			{
				if (_PersonalNotes != value)
				{
					_PersonalNotes = value;
					OnPropertyChanged("PersonalNotes");
				}
			}
		}

		/// <summary>
		/// Gets/Sets the submission date
		/// </summary>
		public DateTime SubmissionDate
		{
			get { return _SubmissionDate; }
			set
			{
				if (value != _SubmissionDate)
				{
					_SubmissionDate = value;
					OnPropertyChanged("SubmissionDate");
				}
			}
		}

		/// <summary>
		/// Gets/Sets the submit info
		/// </summary>
		[DisplayName("Description")]
		public string SubmissionDescription
		{
			get { return _SubmissionDescription; }
			set
			{
				if (_SubmissionDescription != value)
				{
					_SubmissionDescription = value;
					OnPropertyChanged("SubmissionDescription");
				}
			}
		}

		/// <summary>
		/// Gets/Sets the title
		/// </summary>
		public string Title
		{
			get { return _Title; }
			set
			{
				if (_Title != value)
				{
					_Title = value;
					OnPropertyChanged("Title");
				}
			}
		}

		[DisplayName("Road Name")]
		public string RoadName
		{
			get { return _RoadName; }
			set
			{
				if (_RoadName != value)
				{
					_RoadName = value;
					OnPropertyChanged("RoadName");
				}
			}
		}

		[DisplayName("PR Number")]
		public int? PRNo
		{
			get { return _PRNo; }
			set
			{
				if (_PRNo != value)
				{
					_PRNo = value;
					OnPropertyChanged("PRNo");
				}
			}
		}

		#endregion Public Properties

		#region Public Methods

		/// <summary>
		/// Convert object to a change request info object
		/// </summary>
		/// <returns></returns>
		public FWChangeRequestInfo ConvertToRequestInfo(string rsVersion)
		{
			// The submission time is read from the clock at conversion; SubmissionDate is not
			// passed on. The contact fields are copied as they are at this moment.
			return new FWChangeRequestInfo(
			 CreatedDate,
			  FrameworkVersion,
			   Image, ImageName,
			   DateTime.UtcNow,
			   SubmissionDescription, Title,
			   ContactInfo.FirstName,
			    ContactInfo.LastName, ContactInfo.Email, ContactInfo.Employer,
			    Latitude, Longitude, rsVersion,
			    PRNo, RoadName);
		}

		/// <summary>
		/// Delete FWChange
		/// </summary>
		public void Delete()
		{
			try
			{
				// Errors are shown and swallowed, so the caller cannot tell whether the row was
				// removed.
				DALShared.OMDAL.FWChange.Delete(this);
			}
			catch (Exception exc)
			{
				CommonUtils.DisplayException(exc);
			}
		}

		/// <summary>
		/// Save FWChange to database
		/// </summary>
		public void Save()
		{
			try
			{
				// An ID of -1 marks an object never stored. It is inserted and takes the ID of the
				// returned row. Any other ID is updated in place.
				if (_ID == DEFAULT_FWCHANGE_ID)
				{
					// flag is default value, add the FWChange object to
					// database as new item
					//
					FWChange fwChangeInserted = DALShared.OMDAL.FWChange.Insert(this);
					_ID = fwChangeInserted.ID;
				}
				else
				{
					DALShared.OMDAL.FWChange.Update(this);
				}
			}

			catch (Exception exc)
			{
				// Errors are shown here and not rethrown, so the caller cannot tell a failed save.
				// After a failed insert the ID stays -1, and the next Save tries to insert again.
				CommonUtils.DisplayException(exc);
			}
		}

        public Bitmap GetBitmap()
        {
            Bitmap bitmap = null;
            try
			{
				// _Image holds compressed content. It is unpacked into the staging folder under
				// ImageName and then opened. Returns null if either step throws.
				bitmap = new Bitmap(FWChangeUtils.UnzipImage(FWChangeUtils.TemporaryStagingPath, _ImageName, _Image));
			}
			catch (Exception exc)
			{
				CommonUtils.DisplayException(exc);
			}
			// return bitmap
			return bitmap;
        }

		/// <summary>
		/// Gets the map layer
		/// </summary>
		/// <returns></returns>
		public FileMapLayer GetMapLayer()
		{
			FileMapLayer mapLayer = null;

			// now, decompress the file content byte array and write to
			// a temporary location
			//
			try
			{
				// Uses the same stored bytes as GetBitmap, so which method suits a report depends
				// on what was stored in it. Returns null after showing any error.
				mapLayer = FileMapLayer.Load(
									 FWChangeUtils.UnzipImage(
										FWChangeUtils.TemporaryStagingPath,
										_ImageName, _Image));
			}
			catch (Exception exc)
			{
				CommonUtils.DisplayException(exc);
			}

			// return layer
			//
			return mapLayer;
		}

		/// <summary>
		/// Writes the fields directly instead of through the Latitude and Longitude setters. No
		/// PropertyChanged is raised and _DataChanged is left as it was. Y of the converted centre
		/// point becomes latitude and X becomes longitude, as text in the current culture.
		/// </summary>
		public void SetLatLon(TGIS_CSCoordinateSystem viewerCS, TGIS_Extent extent)
		{
			TGIS_Point pt = TatukUtils.GetCenterPointOfExtent(extent);
			TGIS_Point gpsPoint = TatukUtils.GetGPSPointFromMapPoint(viewerCS, pt);

			_Latitude = gpsPoint.Y.ToString();
			_Longitude = gpsPoint.X.ToString();
		}

		#endregion Public Methods

		#region IEquatable and IComparable

		/// <summary>
		/// Determines if input object is equal to this instance.
		/// </summary>
		/// <param name="obj">Input object</param>
		/// <returns>True if input object is equal to this instance of class,
		/// otherwise returns false</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as FWChange);
		}

		/// <summary>
		/// Determines if input object is equal to this instance.
		/// </summary>
		/// <param name="other">Input object</param>
		/// <returns>True if input object is equal to this instance of class,
		/// otherwise returns false</returns>
		public bool Equals(FWChange other)
		{
			// Identity is the database ID alone. Two unsaved reports both hold -1 and so compare
			// equal, whatever their content.
			return other != null && this._ID == other._ID;
		}

		#region Overloading operator==

		/// <summary>
		/// Determines if two object is equal
		/// </summary>
		/// <param name="lhs">Left hand object</param>
		/// <param name="rhs">Right hand object</param>
		/// <returns>True if equal</returns>
		public static bool operator ==(FWChange lhs, FWChange rhs)
		{
			// The casts to object keep this null test from calling this operator again.
			if (((object)lhs) == null)
				return ((object)rhs) == null;
			return lhs.Equals(rhs);
		}

		#endregion Overloading operator==

		#region Overloading operator!=

		/// <summary>
		/// Determines if two object is not equal
		/// </summary>
		/// <param name="lhs">Left hand object</param>
		/// <param name="rhs">Right hand object</param>
		/// <returns>True if two objects are not equal</returns>
		public static bool operator !=(FWChange lhs, FWChange rhs)
		{
			return !(lhs == rhs);
		}

		#endregion Overloading operator!=

		/// <summary>
		/// Gets the hash code for the object
		/// </summary>
		/// <returns>Returns object's GetHashCode()</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Copmares the input object with this instance
		/// </summary>
		/// <param name="other">Input object</param>
		/// <returns>0 if equal, 1 if this instance is greater than
		/// input object</returns>
		public int CompareTo(FWChange other)
		{
			// Orders reports by creation time, not by ID.
			return this.CreatedDate.CompareTo(other.CreatedDate);
		}

		#endregion IEquatable and IComparable
	}

	#endregion class FWChange

	#endregion FWChange Object

	#region Feedback Change Object

	#region class FWChangeContactInfo

	/// <summary>
	/// Wrapper class for FWChangeContactInfo
	/// </summary>
	public class FWChangeContactInfo : INotifyPropertyChanged
	{
		#region Constants

		// Default ID.  The OMDAL functions will reset to valid ID when
		// object is saved to DB
		//
		private const int DEFAULT_ID = -1;

		#endregion Constants

		#region Declarations

		// Field to indicate if any data is changed
		//
		protected bool _DataChanged;

		private string _Email;
		private string _Employer;
		private string _FirstName;
		private int _ID;
		private string _LastName;

		#endregion Declarations

		#region Constructors

		/// <summary>
		/// Constructor 1 - Loads the object into memory based on user info
		///					in database
		/// </summary>
		public FWChangeContactInfo(int contactID, string firstName,
		 string lastName, string email, string employer)
		{
			// Only a positive ID is trusted along with the passed values. Otherwise the passed
			// values are ignored and the fields are blanked.
			if (contactID > 0)
			{
				// contact info is good
				//
				_ID = contactID;
				_FirstName = firstName;
				_LastName = lastName;
				_Email = email;
				_Employer = employer;
			}
			else
			{
				// load with default info
				Load(DEFAULT_ID);
			}
		}

		/// <summary>
		/// Constructor 2 - Loads the object into memory based on parameter
		/// </summary>
		/// <param name="contactID">ID in database</param>
		public FWChangeContactInfo(int contactID)
		{
			Load(contactID);
		}

		/// <summary>
		/// Constructor 3 - initiallized all member variables; ID assigned to
		///					its default
		/// </summary>
		public FWChangeContactInfo()
		{
			Load(DEFAULT_ID);
		}

		#endregion Constructors

		#region Events

		/// <summary>
		/// Event - property changed
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Event handling method - raise PropertyChanged event
		/// </summary>
		/// <param name="propertyName">Changed property</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
			_DataChanged = true;
		}

		#endregion Events

		#region Public Properties

		/// <summary>
		/// Gets/Sets the email
		/// </summary>
		public string Email
		{
			get { return _Email; }
			set
			{
				if (_Email != value)
				{
					_Email = value;
					OnPropertyChanged("Email");
				}
			}
		}

		/// <summary>
		/// Gets/Sets the employer
		/// </summary>
		public string Employer
		{
			get { return _Employer; }
			set
			{
				if (_Employer != value)
				{
					_Employer = value;
					OnPropertyChanged("Employer");
				}
			}
		}

		/// <summary>
		/// Gets/Sets the first name
		/// </summary>
		public string FirstName
		{
			get { return _FirstName; }
			set
			{
				if (_FirstName != value)
				{
					_FirstName = value;
					OnPropertyChanged("FirstName");
				}
			}
		}

		/// <summary>
		/// Gets the full name
		/// </summary>
		public string FullName
		{
			// With blank names this gives a single space.
			get { return this.FirstName + " " + this.LastName; }
		}

		/// <summary>
		/// Gets the ID
		/// </summary>
		public int ID
		{
			get { return _ID; }
			// The ID can change without raising PropertyChanged or setting _DataChanged.
			set
			{
				if (_ID != value)
				{
					_ID = value;
				}
			}
		}

		/// <summary>
		/// Gets/Sets the last name
		/// </summary>
		public string LastName
		{
			get { return _LastName; }
			set
			{
				if (_LastName != value)
				{
					_LastName = value;
					OnPropertyChanged("LastName");
				}
			}
		}

		#endregion Public Properties

		#region Private Methods

		/// <summary>
		/// Load object
		/// </summary>
		/// <param name="id">Unique ID</param>
		private void Load(int id)
		{
			try
			{
				// A positive ID is read from the database. Any other ID gives the default -1 with
				// empty strings.
				if (id > 0)
				{
					FWChangeContactInfo contactInfo =
					 DALShared.OMDAL.FWChangeContactInfo.Retrieve(id);
					_ID = contactInfo.ID;
					_Email = contactInfo.Email;
					_Employer = contactInfo.Employer;
					_FirstName = contactInfo.FirstName;
					_LastName = contactInfo.LastName;
				}
				else
				{
					_ID = DEFAULT_ID;
					_Email = "";
					_Employer = "";
					_FirstName = "";
					_LastName = "";
				}
			}
			catch (Exception exc)
			{
				// If the lookup throws, the error is shown and any field not yet assigned keeps
				// its previous value, which is null in a constructor.
				CommonUtils.DisplayException(exc);
			}
		}

		#endregion Private Methods

		#region Public Methods

		/// <summary>
		/// Save the user's personal info to DB
		/// </summary>
		public void Save()
		{
			try
			{
				// Failures are shown to the user and not rethrown.
				DALShared.OMDAL.FWChangeContactInfo.Save(this);
			}

			catch (Exception exc)
			{
				CommonUtils.DisplayException(exc);
			}
		}

		#endregion Public Methods

		#region IEquatable
		#region Equals
		/// <summary>
		/// Determines if input object is equal to this instance.
		/// </summary>
		/// <param name="obj">Input object</param>
		/// <returns>True if input object is equal to this instance of class,
		/// otherwise returns false</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as FWChangeContactInfo);
		}

		/// <summary>
		/// Determines if input object is equal to this instance.
		/// </summary>
		/// <param name="other">Input object</param>
		/// <returns>True if input object is equal to this instance of class,
		/// otherwise returns false</returns>
		public bool Equals(FWChangeContactInfo other)
		{
			// As with FWChange, identity is the ID only, so all unsaved contacts (ID -1) are
			// equal.
			return other != null && this._ID == other._ID;
		}
		#endregion Equals

		#region Overloading operator==

		/// <summary>
		/// Determines if two object is equal
		/// </summary>
		/// <param name="lhs">Left hand object</param>
		/// <param name="rhs">Right hand object</param>
		/// <returns>True if equal</returns>
		public static bool operator ==(
		 FWChangeContactInfo lhs, FWChangeContactInfo rhs)
		{
			// Casting to object avoids calling this operator again while testing for null.
			if (((object)lhs) == null)
				return ((object)rhs) == null;
			return lhs.Equals(rhs);
		}

		#endregion Overloading operator==

		#region Overloading operator!=

		/// <summary>
		/// Determines if two object is not equal
		/// </summary>
		/// <param name="lhs">Left hand object</param>
		/// <param name="rhs">Right hand object</param>
		/// <returns>True if two objects are not equal</returns>
		public static bool operator !=(
		 FWChangeContactInfo lhs, FWChangeContactInfo rhs)
		{
			return !(lhs == rhs);
		}

		#endregion Overloading operator!=
		#region GetHashCode
		/// <summary>
		/// Gets the hash code for the object
		/// </summary>
		/// <returns>Returns object's GetHashCode()</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion GetHashCode

		#endregion IEquatable
	}

	#endregion class FWChangeContactInfo

	#endregion Feedback Chang eObject

	#region PR Object

	#region class PR

	/// <summary>
	/// Road path identified by its PR number
	/// </summary>
	public class PR : RoadPath, IEquatable<int>, IEquatable<PR>, INotifyPropertyChanged
	{
		#region Declarations

		private string _Name;
		private readonly int _PRNo;

		#endregion Declarations

		#region Private Static Readonly functions

		[Browsable(false)]
		public override RoadPath EmptyPath
		{
			// Returns a fresh instance on each call, not the shared Empty.
			get { return new PR(); }
		}

		#endregion Private Static Readonly functions

		#region Implicit Operator

		public static implicit operator Int32(PR pr)
		{
			// A null PR converts to NULL_PRNo, -1, rather than throwing.
			return pr != null ? pr._PRNo : NULL_PRNo;
		}

		/// <summary>
		/// The name is left empty, so ToString shows only the number followed by the separator.
		/// </summary>
		public static implicit operator PR(Int32 prno)
		{
			return new PR(prno, string.Empty);
		}

		#endregion Implicit Operator

		#region Constructor

		public PR() : this(NULL_PRNo, string.Empty) { }
		public PR(int prno) : this(prno, string.Empty) { }

		/// <summary>
		/// Constructor
		/// </summary>
		public PR(Int32 prno, string name) : base(prno, name, prno)
		{
			_PRNo = prno;
			_Name = name;
		}

		#endregion Constructor

		#region Properties

		/// <summary>
		/// Int32 ID of this object
		/// </summary>
		public Int32 PRNo { get { return _PRNo; } }

		#endregion Properties

		#region INotifyPropertyChanged Members

		/// <summary> PropertyChanged Event </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion INotifyPropertyChanged Members

		#region IEquatable and Overrides

		public override bool Equals(object obj)
		{
			// Check for null object and exit with false
			if (obj == null) return false;

			// Check for the same reference and exit with true
			if (ReferenceEquals(this, obj)) return true;

			// Get the highest type of the two objects may raise the issue
			//  that the content of the super type is identical whereas
			//   the two objects are of different types.

			// Therefore I need to assure that object types are identical.
			if (obj.GetType() != GetType()) return false;

			// Use the implementation of IEquatable
			return this.Equals((PR)obj);
		}

		public bool Equals(PR other)
		{
			// Check for object null in current object and exit with false
			if (other == null) return false;

			if (ReferenceEquals(this, other)) return true;

			// Compare PR numbers
			return _PRNo == other._PRNo;
		}

		public bool Equals(int other)
		{
			return other != null && _PRNo == other;
		}

		public static bool operator ==(PR lhs, PR rhs)
		{
			// Check if rhs is null object reference and exit with true for equal.
			//  This also serves to check for the same reference and exit with
			//   true if both objects are the same.
			if ((object)lhs == null)
				return (object)rhs == null;

			// Use the bult-in Equals() implementation to determine if left hand
			//  is equal to right hand. Implicit call to IEquatable implementation
			return lhs.Equals(rhs);
		}

		public static bool operator !=(PR lhs, PR rhs)
		{
			return !(lhs == rhs);
		}

		/// <summary>
		/// Uses the PR number, the same value Equals compares, so equal PRs hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return _PRNo;
		}

		public override string ToString()
		{
			// Zero and negative numbers, including NULL_PRNo, show as an empty string. Number 12
			// named "Main" shows as "12 : Main".
			if (_PRNo <= 0)
				return string.Empty;
			return string.Format("{0} : {1}", _PRNo.ToString(), _Name);
		}

		#endregion IEquatable and Overrides

		/// <summary>
		/// Must stay declared above Empty. Static readonly fields initialize in textual order, so
		/// if Empty came first, PR() would read this field while it is still 0 and Empty would get
		/// number 0 instead of -1.
		/// </summary>
		public static readonly int NULL_PRNo = -1;
		public static readonly PR Empty = new PR();
	}

	#endregion class PR

	#endregion PR Object
}
