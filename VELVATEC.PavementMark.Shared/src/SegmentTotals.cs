/*
 * Keeps totals of calculated and measured lengths for a property grid, and lists the segments
 * whose unit is None and so can't be added in. When built from a data manager, it subscribes to
 * the manager's checked-selection, segment-selection and data events and to the settings' unit
 * events, then computes once. In Multiple select mode the totals sum the checked segments of every
 * PR in CurrentPRList; otherwise they cover only the current segment. Each recompute builds Length
 * values starting in the settings' units, caches their decimals and raises
 * TotalUpdateEventHandler. When built from a single segment, the totals grow only through
 * AddSegmentToTotal.
 */
using System;
using System.Linq;
using System.ComponentModel;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms.BindingLists;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VELVATEC.Roadsoft.Shared.Length;
using VELVATEC.Roadsoft.Shared.PCL;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.PavementMark.Shared.Linear
{
	public class SegmentTotals
	{
		#region SegmentsUnableToBeUsed

		/// <summary>
		/// Segments whose CalculatedLengthUnit is None, which add nothing to the calculated total.
		/// The list object is readonly and is only cleared and refilled, so anything bound to it
		/// keeps the same instance.
		/// </summary>
		private readonly SortableBindingList<Segment> _CalcUnusableSegments = new SortableBindingList<Segment>();
		public SortableBindingList<Segment> CalcUnusableSegments
		{
			get { return _CalcUnusableSegments; }
		}

		/// <summary>
		/// Same rule for the measured total, keyed on UserLengthUnit.
		/// </summary>
		private readonly SortableBindingList<Segment> _UserUnusableSegments = new SortableBindingList<Segment>();
		public SortableBindingList<Segment> UserUnusableSegments
		{
			get { return _UserUnusableSegments; }
		}

		#endregion

		#region CalculatedLength

		/// <summary>
		/// The total is kept as a Length plus a cached decimal copy. The property returns the
		/// decimal, which is refreshed whenever the Length is rebuilt or its display unit changes.
		/// </summary>
		private Length _CalculatedLength;
		private decimal _CalculatedLengthDecimal;

		[DisplayName("Calculated Length")]
		[Description("The length that is calculated from the gps locations and milepoints.")]
		public decimal CalculatedLength
		{
			get
			{
				// decimal.Round uses banker's rounding here, so 2.345 shows as 2.34 and 2.355 as
				// 2.36.
				return decimal.Round(_CalculatedLengthDecimal, 2);
			}
		}

		[DisplayName("Calculated Length Unit")]
		[Description("The unit that the calculated length is displayed as.")]
		[ValueAddedToProperty("unit", "CalculatedLength")]
		public SegmentLengthUnit CalcLengthUnit
		{
			get
			{
				// The unit is stored in the shared settings, not in this instance. Instances built
				// from a data manager listen for that setting's change event and convert their
				// totals when it fires.
				return (SegmentLengthUnit)LinearMarkSettings.TotalCalculatedLengthUnit;
			}
			set
			{
				LinearMarkSettings.TotalCalculatedLengthUnit = (int)value;
			}
		}

		#endregion

		#region UserLength

		private Length _UserLength;
		private decimal _UserLengthDecimal;

		[DisplayName("Measured Length")]
		[Description("The length as measured by an engineer possibly using a measuring device.")]
		public decimal UserLength
		{
			get
			{
				return decimal.Round(_UserLengthDecimal, 2);
			}
		}

		[DisplayName("Measured Length Unit")]
		[Description("The unit that the measured length is displayed as.")]
		[ValueAddedToProperty("unit", "UserLength")]
		public SegmentLengthUnit UserLengthUnit
		{
			get
			{
				return (SegmentLengthUnit)LinearMarkSettings.TotalUserLengthUnit;
			}
			set
			{
				LinearMarkSettings.TotalUserLengthUnit = (int)value;
			}
		}

		#endregion

		/// <summary>
		/// Subscribing before the first calculation lets later changes from the manager or the
		/// settings keep the totals current.
		/// </summary>
		public SegmentTotals(LinearMarkDataManagerBase lmDataManager)
		{
			#region Event Registration

			lmDataManager.CheckedMapSelectionChanged += CheckedMapSelectionChanged_EventHandler;
			lmDataManager.SegmentSelectionChanged += LinearMarkDataManager_SegmentSelectionChanged;
			lmDataManager.LinearMarksDataChanged += LinearMarkDataChanged_EventHandler;
			LinearMarkSettings.TotalCalculatedLengthUnitChanged += TotalLengthUnitChangedEventHandler;
			LinearMarkSettings.TotalUserLengthUnitChanged += TotalLengthUnitChangedEventHandler;

			#endregion

			CalculateTotals(lmDataManager);
		}

		/// <summary>
		/// This form subscribes to no events, so its totals change only through further
		/// AddSegmentToTotal calls.
		/// </summary>
		public SegmentTotals(Segment segment)
		{
			AddSegmentToTotal(segment);
		}

		/// <summary>
		/// Adds the segment's stored CalculatedLength and UserLength, each in its own unit; the
		/// totals start at zero in the settings' units on first use. It neither records None-unit
		/// segments nor raises TotalUpdateEventHandler.
		/// </summary>
		public void AddSegmentToTotal(Segment segment)
		{
			if(_CalculatedLength == null)
			{
				_CalculatedLength = Length.FromDecimal(0, (GlobalLengthUnit)LinearMarkSettings.TotalCalculatedLengthUnit);
			}
			if(_UserLength == null)
			{
				_UserLength = Length.FromDecimal(0, (GlobalLengthUnit)LinearMarkSettings.TotalUserLengthUnit);
			}

			var calcLength = Length.FromDecimal(segment.CalculatedLength, (GlobalLengthUnit)segment.CalculatedLengthUnit);
			_CalculatedLength += calcLength;

			var userLength = Length.FromDecimal(segment.UserLength, (GlobalLengthUnit)segment.UserLengthUnit);
			_UserLength += userLength;

			_CalculatedLengthDecimal = _CalculatedLength.ToDecimal();
			_UserLengthDecimal = _UserLength.ToDecimal();
		}

		/// <summary>
		/// In Multiple select mode, rebuilds both totals from scratch, moves unit-less segments to
		/// the unusable lists and raises the update event at the end. The other path also raises
		/// the event, through the selection handler.
		/// </summary>
		public void CalculateTotals(LinearMarkDataManagerBase lmDataManager)
		{
			// Outside Multiple select mode no segments are checked; the totals are those of the
			// current segment, as each selection change sets them.
			if(lmDataManager.SelectMode != LinearMarkDataManagerBase.SelectModeEnum.Multiple)
			{
				LinearMarkDataManager_SegmentSelectionChanged(lmDataManager, EventArgs.Empty);
				return;
			}

			_CalcUnusableSegments.Clear();
			_UserUnusableSegments.Clear();

			var userVal = Length.FromDecimal(0, (GlobalLengthUnit)LinearMarkSettings.TotalUserLengthUnit);
			var calcVal = Length.FromDecimal(0, (GlobalLengthUnit)LinearMarkSettings.TotalCalculatedLengthUnit);
			foreach(var pr in lmDataManager.CurrentPRList)
			{
				var segList = from seg in lmDataManager.GetSegmentList(pr) where seg.Checked select seg;
				foreach(Segment seg in segList)
				{
					if(seg.CalculatedLengthUnit != (SegmentLengthUnit)GlobalLengthUnit.None)
					{
						// The calculated length here comes from the milepoints, not from
						// seg.CalculatedLength. For example, BMP 1.25 to EMP 1.75 gives 0.5 miles,
						// which is then converted to the segment's CalculatedLengthUnit.
						Length tmp = Length.FromDecimal(seg.EMP - seg.BMP, GlobalLengthUnit.Miles).ToNewUnits(seg.CalculatedLengthUnit);
						calcVal = calcVal + tmp;
					}
					else
					{
						_CalcUnusableSegments.Add(seg);
					}

					if(seg.UserLengthUnit != (SegmentLengthUnit)GlobalLengthUnit.None)
					{
						Length tmp = Length.FromDecimal(seg.UserLength, seg.UserLengthUnit);
						userVal = userVal + tmp;
					}
					else
					{
						_UserUnusableSegments.Add(seg);
					}
				}
			}

			_CalculatedLength = calcVal;
			_UserLength = userVal;

			_CalculatedLengthDecimal = calcVal.ToDecimal();
			_UserLengthDecimal = userVal.ToDecimal();

			OnTotalUpdateEventHandler();
		}

		public event EventHandler TotalUpdateEventHandler;
		protected virtual void OnTotalUpdateEventHandler()
		{
			if(TotalUpdateEventHandler != null)
			{
				TotalUpdateEventHandler(this, EventArgs.Empty);
			}
		}

		#region EventHandlers

		/// <summary>
		/// Converts the cached totals to the newly chosen units without recomputing them from
		/// segments. Any exception is displayed rather than thrown.
		/// </summary>
		private void TotalLengthUnitChangedEventHandler(object sender, EventArgs args)
		{
			try
			{
				_CalculatedLengthDecimal = _CalculatedLength.ToNewUnits(CalcLengthUnit).ToDecimal();
				_UserLengthDecimal = _UserLength.ToNewUnits(UserLengthUnit).ToDecimal();
				OnTotalUpdateEventHandler();
			}
			catch(Exception e)
			{
				CommonUtils.DisplayException(e);
			}
		}

		private void CheckedMapSelectionChanged_EventHandler(object sender, EventArgs e)
		{
			try
			{
				// IsSubclassOf is false for LinearMarkDataManagerBase itself, so only derived
				// managers are accepted. A null sender throws on GetType and, like the
				// ArgumentException, is caught and displayed.
				if(sender.GetType().IsSubclassOf(typeof(LinearMarkDataManagerBase)))
				{
					CalculateTotals(sender as LinearMarkDataManagerBase);
				}
				else
				{
					throw new ArgumentException();
				}
			}
			catch(Exception ex)
			{
				CommonUtils.DisplayException(ex);
			}
		}

		private void LinearMarkDataChanged_EventHandler(object sender, EventArgs e)
		{
			try
			{
				if(sender.GetType().IsSubclassOf(typeof(LinearMarkDataManagerBase)))
				{
					CalculateTotals(sender as LinearMarkDataManagerBase);
				}
				else
				{
					throw new ArgumentException();
				}
			}
			catch(Exception ex)
			{
				CommonUtils.DisplayException(ex);
			}
		}

		/// <summary>
		/// Outside Multiple select mode the totals cover only the current segment (none gives zero);
		/// in Multiple select mode they stay the sum of the checked segments.
		/// </summary>
		private void LinearMarkDataManager_SegmentSelectionChanged(object sender, EventArgs e)
		{
			try
			{
				// The cast throws for a sender that is not a data manager, and the catch below
				// displays the error.
				LinearMarkDataManagerBase lmDataManager = (LinearMarkDataManagerBase)sender;
				if(lmDataManager.SelectMode == LinearMarkDataManagerBase.SelectModeEnum.Multiple) return;

				_CalcUnusableSegments.Clear();
				_UserUnusableSegments.Clear();

				var userVal = Length.FromDecimal(0, (GlobalLengthUnit)LinearMarkSettings.TotalUserLengthUnit);
				var calcVal = Length.FromDecimal(0, (GlobalLengthUnit)LinearMarkSettings.TotalCalculatedLengthUnit);

				// With no current segment, nothing is marked unusable and the update event still
				// fires.
				Segment seg = lmDataManager.CurrentSegment;
				if(seg != null && seg.CalculatedLengthUnit != (SegmentLengthUnit)GlobalLengthUnit.None)
				{
					Length tmp = Length.FromDecimal(seg.EMP - seg.BMP, GlobalLengthUnit.Miles).ToNewUnits(seg.CalculatedLengthUnit);
					calcVal += tmp;
				}
				else if(seg != null)
				{
					_CalcUnusableSegments.Add(seg);
				}

				if(seg != null && seg.UserLengthUnit != (SegmentLengthUnit)GlobalLengthUnit.None)
				{
					Length tmp = Length.FromDecimal(seg.UserLength, seg.UserLengthUnit);
					userVal += tmp;
				}
				else if(seg != null)
				{
					_UserUnusableSegments.Add(seg);
				}
				
				_CalculatedLength = calcVal;
				_UserLength = userVal;

				_CalculatedLengthDecimal = calcVal.ToDecimal();
				_UserLengthDecimal = userVal.ToDecimal();

				OnTotalUpdateEventHandler();
			}
			catch(Exception ex)
			{
				CommonUtils.DisplayException(ex);
			}
		}

		#endregion
	}
}
