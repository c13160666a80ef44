/*
 * Pairs the left and right curb and gutter of a segment and tracks whether either side has been
 * edited since construction or since the last save. Each side's PropertyChanged is raised again
 * here as "Left" or "Right", and that re-raise sets the dirty flag. Save checks the flag before
 * writing both sides through the data layer. Two commands copy all six values from one side to the
 * other through the setters, so a copy marks the pair dirty only when some value actually differs.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Entity;
using VELVATEC.Roadsoft.Road.OM;
using VELVATEC.Roadsoft.Shared;


namespace VELVATEC.Roadsoft.Road.OM
{
    public class CurbGutters : INotifyPropertyChanged, IEquatable<CurbGutters> {
	    /// <summary>
	    /// Dirty flag, set by OnPropertyChanged and cleared by Save. It starts false because both
	    /// sides are built without raising events.
	    /// </summary>
	    bool _DataChanged;
        private CurbGutter _Left;
        private CurbGutter _Right;

        private ICommand _ApplyLeftToRight;
        private ICommand _ApplyRightToLeft;

        [Browsable(false)]
        public bool DataChanged
        {
            get { return _DataChanged; }
        }

        /// <summary>
        /// Orders 0 and 10 put the two copy buttons before and after the curb and gutter columns,
        /// which are numbered 1 to 6.
        /// </summary>
        [Display(Order = 0)]
        [DisplayName("")]
        [Description("Apply Left => Right")]
        [View(ViewType.ButtonColumn)]
        public ICommand ApplyLeftToRight
        {
            get { return _ApplyLeftToRight; }
        }

        [Display(Order = 10)]
        [DisplayName("")]
        [Description("Apply Right => Left")]
        [View(ViewType.ButtonColumn)]
        public ICommand ApplyRightToLeft
        {
            get { return _ApplyRightToLeft; }
        }


        [DisplayName("Left Curb and Gutter")]
        [SubCategoryModel("Left Curb and Gutter")]
        [Browsable(false)]
        public CurbGutter Left {
            get { return _Left; }
        }

        [DisplayName("Right Curb and Gutter")]
        [SubCategoryModel("Right Curb and Gutter")]
        [Browsable(false)]
        public CurbGutter Right {
            get { return _Right; }
        }

        public CurbGutters( byte typeLeft, byte ratingLeft, short ratingYearLeft, short configLeft, short yearBuiltLeft, short revealLeft,
                            byte typeRight, byte ratingRight, short ratingYearRight, short configRight, short yearBuiltRight, short revealRight)
        {

            // Each subscription is added after its side is built, and the CurbGutter constructor
            // raises no events, so a new pair starts clean.
            _Left = new CurbGutter( typeLeft, ratingLeft, ratingYearLeft, configLeft, yearBuiltLeft, revealLeft);
            // The sender and event args are dropped: any property change on the left side becomes
            // a single "Left" notification.
            _Left.PropertyChanged += (sender, e) => OnPropertyChanged("Left");

            _Right = new CurbGutter( typeRight, ratingRight, ratingYearRight, configRight, yearBuiltRight, revealRight);
            _Right.PropertyChanged += (sender, e) => OnPropertyChanged("Right");
		
		    _ApplyLeftToRight = new WinCommand(x => ApplyLeftToRightMethod());
		    _ApplyRightToLeft = new WinCommand(x => ApplyRightToLeftMethod());
        }

        public void Save(int segmentID) 
        {
            // Writes both sides only when something changed. The flag is cleared afterwards, so if
            // SaveCurbGutters throws, the flag stays set and a later Save tries again.
            if (_DataChanged)
            {
                DAL.OMDAL.Segment.SaveCurbGutters(segmentID, _Left, _Right);
            }
            _DataChanged = false;
        }

        private void ApplyLeftToRightMethod()
        {
            // Each assignment goes through Right's setters and raises a "Right" notification for
            // each differing value. Rating comes before RatingYear so that the copied year
            // replaces the one the Rating setter stamps.
            Right.Configuration = Left.Configuration;
            Right.Rating = Left.Rating;
            Right.RatingYear = Left.RatingYear;
            Right.Reveal = Left.Reveal;
            Right.Type = Left.Type;
            Right.YearBuilt = Left.YearBuilt;
        }
        private void ApplyRightToLeftMethod()
        {
            // Mirror of the left-to-right copy, keeping the same Rating-before-RatingYear order.
            Left.Configuration = Right.Configuration;
            Left.Rating = Right.Rating;
            Left.RatingYear = Right.RatingYear;
            Left.Reveal = Right.Reveal;
            Left.Type = Right.Type;
            Left.YearBuilt = Right.YearBuilt;
        }


        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName) {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));

            // The flag is set after notifying, whether or not anyone is subscribed, so every
            // change on either side marks the pair dirty.
            _DataChanged = true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CurbGutters);
        }

        public bool Equals(CurbGutters other)
        {
            if (other == null) return false;
            // The sides are compared with the CurbGutter == operator, which compares their values
            // rather than their references.
            return GetType() == other.GetType() && Left == other.Left && Right == other.Right;
        }

        public static bool operator ==(CurbGutters lhs, CurbGutters rhs)
        {
            if ((object)lhs == null)
                return (object)rhs == null;

            return lhs.Equals(rhs);
        }
        public static bool operator !=(CurbGutters lhs, CurbGutters rhs)
        {
            return !(lhs == rhs);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }


        public override string ToString() { 
			// {0} is the newline, so the result is two lines: "Left: Type: …" followed by "Right:
			// Type: …".
			return string.Format("Left: {1}{0}Right: {2}", 
				Environment.NewLine, 
				_Left.ToString(), 
				_Right.ToString());
		}
    }
}
