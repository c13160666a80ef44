using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms.BindingLists;
using VELVATEC.Common.DB;
using static VELVATEC.Roadsoft.PavementMark.OM.Linear.DAL;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using System.ComponentModel;
using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations;

namespace VELVATEC.Roadsoft.PavementMark.OM.Linear
{
	///<summary>
	/// Represents the type of a passing zone in roadsoft. Specifies double or single lines.
	///</summary>
	[DisplayName( "Linear Mark Type" )]
	[Description( "A linear mark will have a type associated with it, this type has a description and visual representation that the user can modify." )]
	public sealed class LinearMarkType : EnhancedLookupValue, IOrderableWithImage
	{
		#region Public Static Subclasses

		/// <summary>
		/// Enum value indicating double or single lines.
		/// </summary>
		public enum Count
		{
			/// <summary>
			/// Single Line
			/// </summary>
			Single = 1,
			/// <summary>
			/// Double Line
			/// </summary>
			Double = 2
		}
		#endregion

		#region Private Fields

		private readonly int _ID;
		private string _Abbreviation;
		private string _Description;
		private int _DisplayPriority;
		private string _DisplayPriorityName;
		private bool _DoubleLine;
		private Image _Image;
		private string _ImageName;
		private LinearMarkTypePartial _LeftPartial;
		private Count _LineQuantity;
		private string _LineQuantityPropName;
		private LinearMarkTypePartial _RightPartial;
		private SafetyPriorityLookupValue _SafetyPriority;
		private string _SafetyPriorityName;
		private bool _Visible = true;
		private string _VisibleName;

		#endregion

		#region Public Static Enums

		/// <summary>
		/// An enumeration that identifies a line type in RoadSoft, internal to Roadsoft and should not change.
		/// </summary>
		public enum MarkTypeIDs
		{
			/// <summary>
			/// Passing zone left pertains to a line type that can be crossed leftwards.
			/// </summary>
			PassingZoneLeft = 1,

			/// <summary>
			/// Passing zone right pertains to a line type that can be crossed rightwards.
			/// </summary>
			PassingZoneRight = 2,

			/// <summary>
			///Passing zone no pass pertains to a marking that cannot be crossed.
			/// </summary>
			PassingZoneNoPass = 3,

			/// <summary>
			///Passing zone both the line is crossable in both directions.
			/// </summary>
			PassingZoneBoth = 4,

			/// <summary>
			/// An edge of pavement line.
			/// </summary>
			EdgeLine = 10
		}
		#endregion

		#region Public Constructors

		/// <summary>
		/// Initializes a New Linear Mark Type
		/// </summary>
		/// <param name="id">The TABLE_KEY provide by the Database</param>
		/// <param name="name">The name of linear mark</param>
		/// <param name="abbreviation">The abbreviation of the Mark</param>
		/// <param name="description">The description of the mark</param>
		/// <param name="userDefined">True if the mark was loaded from the Database</param>
		/// <param name="left">The Left Partial</param>
		/// <param name="right">The Right Partial</param>
		/// <param name="doubleLine">True indicates double lines, shorthand for LineQuanitty = LinearMarkType.</param>
		/// <param name="displayPriority">Enum Value of Display Priority</param>
		/// <param name="safetyPriority">Enum Value of Safety Priority</param>
		/// <param name="image">Represenation of the Mark</param>
		public LinearMarkType(
			int id,
			string name,
			string abbreviation,
			string description,
			bool userDefined,
			LinearMarkTypePartial left,
			LinearMarkTypePartial right,
			bool doubleLine,
			int displayPriority,
			SafetyPriorityLookupValue safetyPriority,
			Image image)
			: base(id, name, abbreviation, description, userDefined)
		{
			_ID = id;
			_Description = description;
			_Abbreviation = abbreviation;
			_DisplayPriority = displayPriority;
			_SafetyPriority = safetyPriority;
			_Image = image;
			_DoubleLine = doubleLine;
			// The line count is kept as Count.Double or Count.Single, so a stored flag of true
			// gives a LineQuantity whose numeric value is 2.
			_LineQuantity = doubleLine ? Count.Double : Count.Single;
			_LeftPartial = left;
			_RightPartial = right;
		}

		/// <summary>
		/// used in creating mark types, initializes a new instance of the Mark Type, loads complex types from db
		/// </summary>
		/// <param name="id">Linear Mark Type ID from Database</param>
		/// <param name="name">name of mark</param>
		/// <param name="abbreviation">abbreviation of mark</param>
		/// <param name="description">description of mark type</param>
		/// <param name="userDefined">true if the mark was loaded from the database</param>
		/// <param name="left">Enum Value of Left Partial</param>
		/// <param name="right">Enum Value of Right Partial</param>
		/// <param name="doubleLine">True indicates double lines, shorthand for LineQuanitty = LinearMarkType.</param>
		/// <param name="displayPriority">Enum Value of Display Priority</param>
		/// <param name="safetyPriority">Enum Value of Safety Priority</param>
		public LinearMarkType(
			int id,
			string name,
			string abbreviation,
			string description,
			bool userDefined,
			int displayPriority,
			int safetyPriority,
			int left,
			int right,
			bool doubleLine)
			: base(id, name, abbreviation, description, userDefined)
		{
			_ID = id;
			_Description = description;
			_Abbreviation = abbreviation;
			// IsDouble and LineQuantity both come from the same flag, so the two agree for types
			// loaded through this constructor.
			_DoubleLine = doubleLine;

			_DisplayPriority = displayPriority;
			// The IDs are resolved through the shared lookups, so the lookups must already be
			// loaded and must hold these IDs.
			_SafetyPriority = Lookups.SafetyPriorityLookup.GetByID( safetyPriority );

			_LineQuantity = doubleLine ? Count.Double : Count.Single;
			_LeftPartial = Lookups.PartialLookup.GetByID( left );
			_RightPartial = Lookups.PartialLookup.GetByID( right );

			// The lookup query for this table does not select the image, so the stored row is read
			// again by ID to fill it. The ID must therefore name a row that already exists.
			LoadComplexTypes();
		}

		/// <summary>
		/// Used for Exemplars, Initializes a new Mark type;
		/// </summary>
		public LinearMarkType()
			: base( DefaultID, "", "", "", true )
		{
			Name = "New Mark";
			Abbreviation = "Abbr";
			Description = "Description of mark type.";
			// First() throws InvalidOperationException on an empty sequence, so the line style
			// lookup must hold at least one entry before a default type is built.
			LeftPartial = new LinearMarkTypePartial( DefaultID, "Default Partial", "Default Partial", "DP", true, Lookups.ColorLookup.GetByID( 1 ), Lookups.LineStyleLookup.First(), true );
			LeftPartial = LeftPartial.Create();
			RightPartial = new LinearMarkTypePartial( DefaultID, "Default Partial", "Default Partial", "DP", true, Lookups.ColorLookup.GetByID( 1 ), Lookups.LineStyleLookup.First(), true );
			RightPartial.Create();
			Image = VELVATEC.Roadsoft.Shared.Properties.Resources.cancel;
			SafetyPriority = Lookups.SafetyPriorityLookup.First();
			// This runs last so the setter sees a change from the field default of false, and so
			// LineQuantity is set to Double as well.
			IsDouble = true;
		}

		#endregion

		/// <summary>
		/// Gets or sets the abbreviation.
		/// </summary>
		/// <value>
		/// The abbreviation.
		/// </value>
		[StringLength( 10, MinimumLength = 1 )]
		public override string Abbreviation
		{
			get { return base.Abbreviation; }
			set { base.Abbreviation = value; }
		}

		/// <summary>
		/// Gets the abbreviation maximum length.
		/// </summary>
		/// <value>
		/// The abbreviation maximum length.
		/// </value>
		[Browsable( false )]
		public override int AbbreviationMaxLength
		{
			get { return 10; }
		}

		/// <summary>
		/// Gets the dependencies.
		/// </summary>
		/// <value>
		/// The dependencies.
		/// </value>
		public override List<KeyValuePair<string, string>> Dependencies
		{
			get
			{
				// These table and column pairs are the same places IsInUse and LookupValueInUse
				// count references in. Keep all three in step.
				return new List<KeyValuePair<string, string>>
				{
					new KeyValuePair<string, string>( "LMARK_Linear", "MarkType" ),
					new KeyValuePair<string, string>( "LMARK_LinearDefaults", "MarkType" )
				};
			}
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>
		/// The description.
		/// </value>
		[StringLength( 50, MinimumLength = 1 )]
		public override string Description
		{
			get { return base.Description; }
			set { base.Description = value; }
		}

		/// <summary>
		/// Gets the description maximum length.
		/// </summary>
		/// <value>
		/// The description maximum length.
		/// </value>
		[Browsable( false )]
		public override int DescriptionMaxLength
		{
			get { return 50; }
		}

		/// <summary>
		/// Gets or sets the display priority.
		/// </summary>
		/// <value>
		/// The display priority.
		/// </value>
		public int DisplayPriority
		{
			get { return _DisplayPriority; }
			set
			{
				if ( value != _DisplayPriority )
				{
					_DisplayPriority = value;
					// The grid property name is looked up from the expression only on the first
					// real change, then cached per instance. Assigning an unchanged value raises
					// no event.
					if ( _DisplayPriorityName == null )
					{
						string name, propertyName;
						SharedUtils.SmartPropertyGridInformation( out name, out propertyName, () => DisplayPriority );
						_DisplayPriorityName = propertyName;
					}
					OnPropertyChanged( _DisplayPriorityName );
				}
			}
		}

		/// <summary>
		/// Gets or sets the image.
		/// </summary>
		/// <value>
		/// The image.
		/// </value>
		[DisplayName( "Image" )]
		[Description( "Image" )]
		public Image Image
		{
			get { return _Image; }
			set
			{
				if ( value != _Image )
				{
					_Image = value;
					if ( _ImageName == null )
					{
						string name, propertyName;
						SharedUtils.SmartPropertyGridInformation( out name, out propertyName, () => Image );
						_ImageName = propertyName;
					}
					OnPropertyChanged( _ImageName );
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is double.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is double; otherwise, <c>false</c>.
		/// </value>
		[Description( "The number of lines that compose this linear mark type." )]
		[DisplayName( "Is Double" )]
		[BooleanDisplayStrings( "Yes", "No", false )]
		[PropertyValueDisplayedAs( "Yes", "No" )]
		public bool IsDouble
		{
			// Same as LineQuantity expressed as a flag. Only this setter keeps both in step;
			// setting LineQuantity directly leaves this flag as it was.
			get
			{
				return _DoubleLine;
			}
			set
			{
				if ( _DoubleLine != value )
				{
					_DoubleLine = value;
					LineQuantity = value ? Count.Double : Count.Single;
				}
			}
		}

		/// <summary>
		/// Gets or sets the left partial.
		/// </summary>
		/// <value>
		/// The left partial.
		/// </value>
		public LinearMarkTypePartial LeftPartial
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _LeftPartial; }
			set
			{
				// The cast makes the comparison use the operator resolved for EnhancedLookupValue,
				// not one declared on the partial type. No change notification is raised.
				if ( (EnhancedLookupValue)_LeftPartial != value )
				{
					_LeftPartial = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of lines.
		/// </summary>
		/// <value>
		/// The number of lines.
		/// </value>
		[Description( "The number of lines that compose this linear mark type." )]
		[DisplayName( "Line Quantity" )]
		[PropertyFeel( "radiobutton" )]
		[PropertyLook( typeof ( PropertyRadioButtonLook ) )]
		public Count LineQuantity
		{
			get { return _LineQuantity; }
			set
			{
				// This setter caches the grid property name but raises no property-changed event.
				if ( value != _LineQuantity )
				{
					_LineQuantity = value;
					if ( _LineQuantityPropName == null )
					{
						string name;
						SharedUtils.SmartPropertyGridInformation( out name, out _LineQuantityPropName, () => LineQuantity );
					}
				}
			}
		}

		/// <summary>
		/// Gets the lookup.
		/// </summary>
		/// <value>
		/// The lookup.
		/// </value>
		public override IEnhancedLookup Lookup
		{
			get { return Lookups.LinearMarkTypeLookup; }
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		[StringLength( 25, MinimumLength = 1 )]
		public override string Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		/// <summary>
		/// Gets the name maximum length.
		/// </summary>
		/// <value>
		/// The name maximum length.
		/// </value>
		[Browsable( false )]
		public override int NameMaxLength
		{
			get { return 25; }
		}

		/// <summary>
		/// Gets or sets the right partial.
		/// </summary>
		/// <value>
		/// The right partial.
		/// </value>
		public LinearMarkTypePartial RightPartial
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _RightPartial; }
			set
			{
				if ( (EnhancedLookupValue)_RightPartial != value )
				{
					_RightPartial = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the safety priority identifier.
		/// </summary>
		/// <value>
		/// The safety priority identifier.
		/// </value>
		public SafetyPriorityLookupValue SafetyPriority
		{
			get { return _SafetyPriority; }
			set
			{
				// The cast selects the EnhancedLookupValue inequality operator for the comparison.
				if ( (EnhancedLookupValue)value != _SafetyPriority )
				{
					_SafetyPriority = value;
					if ( _SafetyPriorityName == null )
					{
						string name;
						SharedUtils.SmartPropertyGridInformation( out name, out _SafetyPriorityName, () => SafetyPriority );
					}
					OnPropertyChanged( _SafetyPriorityName );
				}
			}
		}

		/// <summary>
		/// Gets the Database table that is affected by lookuptable actions.
		/// </summary>
		/// <value>
		/// The table.
		/// </value>
		public override string Table { get { return Lookups.LinearMarkTypeLookup.Table; } }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="LookupValue"/> is visible.
		/// </summary>
		/// <value>
		///   <c>true</c> if visible; otherwise, <c>false</c>.
		/// </value>
		[DisplayName( "Visible" )]
		[Description( "Visible" )]
		[BooleanDisplayStrings( "Yes", "No", false )]
		[PropertyValueDisplayedAs( "Yes", "No" )]
		public bool Visible
		{
			get { return _Visible; }
			set
			{
				if ( value != _Visible )
				{
					_Visible = value;
					if ( _VisibleName == null )
					{
						string name;
						SharedUtils.SmartPropertyGridInformation( out name, out _VisibleName, () => Visible );
					}
					OnPropertyChanged( _VisibleName );
				}
			}
		}

		#region Public Static Methods

		/// <summary>
		/// Assembles a Custom Mark Type, Saves It to Database
		/// </summary>
		/// <param name="name">The name of linear mark</param>
		/// <param name="abbreviation">The abbreviation of the Mark</param>
		/// <param name="description">The description of the mark</param>
		/// <param name="userDefined">True if the mark was loaded from the Database</param>
		/// <param name="left">Enum Value of Left Partial</param>
		/// <param name="right">Enum Value of Right Partial</param>
		/// <param name="isDouble">True indicates double lines, shorthand for LineQuanitty = LinearMarkType.</param>
		/// <param name="displayPriority">Enum Value of Display Priority</param>
		/// <param name="safetyPriority">Enum Value of Safety Priority</param>
		/// <param name="image">Represenation of the Mark</param>
		/// <returns>LinearMarkType object</returns>
		public static LinearMarkType Create(
			string name,
			string abbreviation,
			string description,
			bool userDefined,
			int displayPriority,
			SafetyPriorityLookupValue safetyPriority,
			LinearMarkTypePartial left,
			LinearMarkTypePartial right,
			bool isDouble, Image image )
		{
			// The data layer writes the row and returns the stored instance.
			LinearMarkType lmt = VELVATEC.Roadsoft.PavementMark.OM.Linear.DAL.OMDAL.LinearMarkType.Create( name, abbreviation, description, userDefined, displayPriority, safetyPriority, left, right, isDouble, image );

			//only reload lookup values if we add a new one.
			Lookups.LinearMarkTypeLookup.Refresh();

			return lmt;
		}

		/// <summary>
		/// Ref a create linear mark
		/// </summary>
		/// <param name="t">a Linear mark in the form</param>
		/// <returns></returns>
		public static LinearMarkType Create( ref LinearMarkType t )
		{
			// The caller's variable is replaced with the instance returned by the data layer, so
			// it carries the stored ID. The object passed in is dropped.
			LinearMarkType lmt =
				VELVATEC.Roadsoft.PavementMark.OM.Linear.DAL.OMDAL.LinearMarkType.Create( t.Name, t.Abbreviation, t.Description, t.UserDefined, t.DisplayPriority, t.SafetyPriority, t.LeftPartial,
				                                                              t.RightPartial, t.IsDouble, t.Image );
			t = lmt;

			//only reload lookup values if we add a new one.
			Lookups.LinearMarkTypeLookup.Refresh();

			return t;
		}

		/// <summary>
		/// Produces a Linear Mark Type default to present to user
		/// </summary>
		/// <returns></returns>
		public static LinearMarkType Default()
		{
			return new LinearMarkType();
		}

		/// <summary>
		/// Loads a list of linear mark types according to the current color
		/// </summary>
		/// <param name="color">mark color</param>
		/// <returns>List of LinearMarkTypes</returns>
		public static SortableBindingList<LinearMarkType> Retrieve( ColorLookupValue color )
		{
			return VELVATEC.Roadsoft.PavementMark.OM.Linear.DAL.OMDAL.LinearMarkType.Retrieve( color );
		}

		/// <summary>
		/// Loads a single linear mark type by its ID
		/// </summary>
		/// <param name="typeID">Linear Mark Type ID from Database</param>
		/// <returns>The LinearMarkType</returns>
		public static LinearMarkType Retrieve( int typeID )
		{
			return VELVATEC.Roadsoft.PavementMark.OM.Linear.DAL.OMDAL.LinearMarkType.Retrieve( typeID );
		}

		/// <summary>
		/// Returns All LinearMarkTypes from DAL
		/// </summary>
		/// <returns></returns>
		public static SortableBindingList<LinearMarkType> Retrieve()
		{
			return VELVATEC.Roadsoft.PavementMark.OM.Linear.DAL.OMDAL.LinearMarkType.Retrieve();
		}

		/// <summary>
		/// Runs Unit test on the DAL
		/// </summary>
		public static void TestDAL()
		{
			// This runs against the live database. It creates and deletes a test row and writes
			// the first stored type back unchanged.
			LinearMarkTypeDALTest.Test( VELVATEC.Roadsoft.PavementMark.OM.Linear.DAL.OMDAL.LinearMarkType );
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Deletes this instance from the database and from lookup.
		/// </summary>
		public void Delete()
		{
			// This removes only the database row. The shared lookup is not refreshed here; the
			// lookup's own Delete does that afterwards.
			VELVATEC.Roadsoft.PavementMark.OM.Linear.DAL.OMDAL.LinearMarkType.Delete( this );
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals( object obj )
		{
			if ( obj == null )
			{
				return false;
			}
			if ( ReferenceEquals( this, obj ) )
			{
				return true;
			}
			if ( obj.GetType() != GetType() )
			{
				return false;
			}
			return Equals( (LinearMarkType)obj );
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		/// 	<c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals( LinearMarkType other )
		{
			// Equality needs both the base comparison and the same ID.
			return base.Equals( other ) && _ID == other._ID;
		}

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			unchecked
			{
				// The hash depends only on the ID, so types that are equal share a hash. Example:
				// ID 3 gives 1191 ^ 3 = 1188.
				return ( _ID * 397 ) ^ _ID;
			}
		}

		/// <summary>
		/// Queries the database is the linear mark is used on any roads.
		/// </summary>
		/// <returns></returns>
		public override bool IsInUse()
		{
			// The first non-zero count returns at once, so the second table is read only when the
			// first has no references.
			string sql = "SELECT count(*) FROM LMARK_Linear WHERE MarkType=@ConID";
			if ( int.Parse( DALUtils.Inline.GetScalar( DAL.OMDAL.ConnectionProvider, sql,
													   "@ConID", ID ).ToString() ) > 0 )
			{
				return true;
			}
			sql = "SELECT count(*) FROM LMARK_LinearDefaults WHERE MarkType=@ConID";
			if ( int.Parse( DALUtils.Inline.GetScalar( DAL.OMDAL.ConnectionProvider, sql,
													   "@ConID", ID ).ToString() ) > 0 )
			{
				return true;
			}
			return false;
		}

		#endregion

		#region Private Methods

		private void LoadComplexTypes()
		{
			LinearMarkType d = VELVATEC.Roadsoft.PavementMark.OM.Linear.DAL.OMDAL.LinearMarkType.Retrieve( ID );
			Image = d.Image;
		}

		/// <summary>
		/// Saves this instance to the database.
		/// </summary>
		public void Save()
		{
			// Both partials are written before the type row, and both must be non-null.
			_LeftPartial.Update();
			_RightPartial.Update();
			VELVATEC.Roadsoft.PavementMark.OM.Linear.DAL.OMDAL.LinearMarkType.Save( this );
		}

		#endregion

		#region Public Static Operators

		/// <summary>
		/// Implements the operator ==.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator ==( LinearMarkType a, LinearMarkType b )
		{
			// ReferenceEquals is used so these checks do not call this operator again.
			if ( ReferenceEquals( a, b ) )
			{
				return true;
			}
			if ( ReferenceEquals( a, null ) || ReferenceEquals( b, null ) )
			{
				return false;
			}
			// Only the IDs are compared, so two instances with the same ID are == even when their
			// other fields differ.
			return a.ID == b.ID;
		}

		/// <summary>
		/// Implements the operator !=.
		/// </summary>
		/// <param name="a">A.</param>
		/// <param name="b">The b.</param>
		/// <returns>The result of the operator.</returns>
		public static bool operator !=( LinearMarkType a, LinearMarkType b )
		{
			return !( a == b );
		}

		#endregion

		#region Nested type: LinearMarkTypeDALTest

		/// <summary>
		/// Every test goes through the given data layer. Any exception, including First() on an
		/// empty table, is shown to the user and stops the remaining tests.
		/// </summary>
		private static class LinearMarkTypeDALTest
		{
			public static void Test( ILinearMarkTypeDAL dal )
			{
				try
				{
					TestDefault( dal );
					TestCreate( dal );
					TestRetrieve( dal );
					TestSave( dal );
					TestDelete( dal );
				}
				catch ( Exception e )
				{
					CommonUtils.DisplayException( e );
				}
			}

			private static void TestCreate( ILinearMarkTypeDAL dal )
			{
				LinearMarkType type = dal.Default();
				// The new row reuses the default's name and partials with a fixed test
				// abbreviation, and it is deleted right away.
				type = dal.Create(
					type.Name,
					"TEST",
					"Test Copy Type",
					true,
					0,
					Lookups.SafetyPriorityLookup.First(),
					type.LeftPartial,
					type.RightPartial,
					type.IsDouble,
					type.Image );
				dal.Delete( type );
			}

			private static void TestDefault( ILinearMarkTypeDAL dal )
			{
				dal.Default();
			}

			private static void TestDelete( ILinearMarkTypeDAL dal )
			{
				LinearMarkType type = dal.Default();
				type = dal.Create(
					type.Name,
					"TEST",
					"Test Copy Type",
					true,
					0,
					Lookups.SafetyPriorityLookup.First(),
					type.LeftPartial,
					type.RightPartial,
					type.IsDouble,
					type.Image );
				dal.Delete( type );
			}

			private static void TestRetrieve( ILinearMarkTypeDAL dal )
			{
				SortableBindingList<LinearMarkType> types = dal.Retrieve();
				// This needs at least one stored type whose left partial has a color.
				dal.Retrieve( types.First().LeftPartial.Color );
				dal.Retrieve( types.First().ID );
			}

			private static void TestSave( ILinearMarkTypeDAL dal )
			{
				SortableBindingList<LinearMarkType> types = dal.Retrieve();
				dal.Save( types.First() );
			}
		}

		#endregion
	}
}
