/*
 * Shows the inspections of the linear mark data manager as a read-only property grid, one
 * subcategory per inspection, newest first, under a root category with an "Add..." link and an
 * "Edit/Delete..." link per inspection. The grid is rebuilt from scratch by
 * PopulateSmartPropertyGrid whenever the manager raises a selection or inspection-data event, or
 * after a create/edit dialog closes. Link clicks open CreateInspectionForm only when the form was
 * built as editable. The manager is held for the form's lifetime, and its two events are unhooked
 * in Dispose.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Linq.Expressions;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using VisualHint.SmartPropertyGrid;
using DALRINOR.SmartPropertyGrid;
using TatukGIS.NDK;
using System.Diagnostics.CodeAnalysis;
using VELVATEC.Roadsoft.Shared.OM;
using DALRINOR.Common.WinForms.BindingLists;
using DALRINOR.Common.Extensions;

namespace VELVATEC.PavementMark.Shared.Linear
{
    public partial class InspectionForm : RSLDCBaseDockableForm
    {
        #region Enums

        /// <summary>
        /// Negative ids tag the grid's field properties, so they never overlap the non-negative
        /// indices used as subcategory ids.
        /// </summary>
        private enum Field
        {
            Condition = -1,		//'condition',
            Date = -2,			//'i_date',
            FWSegID = -3,		//'fwsegid',
            ID = -4,			//'id',
            Inspector = -5,		//'inspector',
            Memo = -6,			//'memo',
            NightInspection = -7,	//'night_i',
            WorkPriority = -8,	//'workpriority',
			AddLink = -9,
			EditLink = -10
        };

        #endregion

        #region Data Members

        private readonly LinearMarkDataManagerBase _LMDataManager;
        /// <summary>
        /// The inspections in the order they are shown, so a link's Tag index can be mapped back to
        /// an inspection.
        /// </summary>
        private SortableBindingList<Inspection> _CurrentInspections;

	    /// <summary>
	    /// When false, the add and edit links are greyed and clicks on them are ignored.
	    /// </summary>
	    bool editable_state;

        #endregion

        #region Constructor

        /// <summary>
        /// Public entry point, which is always editable; the read-only variant goes through
        /// AsEditable.
        /// </summary>
        public InspectionForm(LinearMarkDataManagerBase lmDataManager) : this()
        {
	        editable_state = true;
	        _LMDataManager = lmDataManager;

            // Both subscriptions are removed in Dispose; without that, the manager would keep the
            // closed form alive and keep calling it.
            _LMDataManager.SegmentSelectionChanged += _LMDataManager_SegmentSelectionChanged;
            _LMDataManager.InspectionDataChanged += _LMDataManager_AddCreatedInspectionChanged;

            PopulateSmartPropertyGrid();
        }

        private InspectionForm(LinearMarkDataManagerBase lmDataManager, bool editable) : this()
        {
	        editable_state = editable;
         
            _LMDataManager = lmDataManager;

            _LMDataManager.SegmentSelectionChanged += _LMDataManager_SegmentSelectionChanged;
            _LMDataManager.InspectionDataChanged += _LMDataManager_AddCreatedInspectionChanged;

            PopulateSmartPropertyGrid();
        }

        /// <summary>
        /// All other constructors chain here, so the designer controls exist before the grid is
        /// populated.
        /// </summary>
        private InspectionForm()
        {
            InitializeComponent();

			_SmartPropertyGrid.SetStyle (SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
        }

        private void PopulateSmartPropertyGrid()
        {
            string field_category, field_category_description;

			// When the manager holds no inspections, the form keeps that same list instance, and
			// the loop below adds nothing; otherwise a new list is filled newest first.
			_CurrentInspections = _LMDataManager.Inspections.Count == 0 ? _LMDataManager.Inspections : new SortableBindingList<Inspection>();
			foreach (Inspection ord in _LMDataManager.Inspections.OrderByDescending(ord => ord.Date))
				_CurrentInspections.Add (ord);

			// Everything is cleared and re-added, so any change to the inspections means a full
			// rebuild rather than an in-place update.
			_SmartPropertyGrid.Clear();
			_SmartPropertyGrid.CommentsVisibility = true;
			_SmartPropertyGrid.ExpandAllProperties();
            _SmartPropertyGrid.CommentsHeight = 50;

			DisplayNameAttribute attr = Attribute.GetCustomAttributes(typeof(Inspection)).OfType<DisplayNameAttribute>().FirstOrDefault();
			// The root label is the class's DisplayName, or the type name, plus "s"; with no
			// attribute, "Inspection" becomes "Inspections".
			string root_category_name = attr == null ? typeof(Inspection).Name : attr.DisplayName;
			root_category_name += "s";

			PropertyEnumerator root = _SmartPropertyGrid.AppendRootCategory(0, root_category_name);

			// Add inspection hyperlink

			var addProp = _SmartPropertyGrid.AppendHyperLinkProperty(root, (int)Field.AddLink, "Add...", "Add new inspection");

			if(!editable_state)
			{
				_SmartPropertyGrid.EnableProperty(addProp, false);
				addProp.Property.DisabledForeColor = Color.Gray;
			}

			int idx = 0;
			foreach (Inspection insp in _CurrentInspections)
			{
				// idx is post-incremented, so the first inspection gets subcategory id 0 and idx
				// becomes 1.
				PropertyEnumerator linearMarkItem = _SmartPropertyGrid.AppendSubCategory(root, idx++, insp.Date.ToShortDateString());

				// Add inspector

				SharedUtils.SmartPropertyGridInformation(out field_category, out field_category_description, () => insp.Inspector);
				{
					var prop = _SmartPropertyGrid.AppendProperty(linearMarkItem, (int)Field.Inspector, field_category, insp, field_category_description);
					prop.Property.Value.ReadOnly = true;
				};

				// Add condition

				SharedUtils.SmartPropertyGridInformation(out field_category, out field_category_description, () => insp.Condition);
				{
					var prop = _SmartPropertyGrid.AppendProperty(linearMarkItem, (int)Field.Condition, field_category, insp, field_category_description, null, new PropertyValueDisplayedAsAttribute(false, Lookups.ConditionLookup.ToArray()));
					prop.Property.Value.ReadOnly = true;
				};
			
				// Add work priority

				SharedUtils.SmartPropertyGridInformation(out field_category, out field_category_description, () => insp.WorkPriority);
				{
					var prop = _SmartPropertyGrid.AppendProperty(linearMarkItem, (int)Field.WorkPriority, field_category, insp, field_category_description);
					prop.Property.Value.ReadOnly = true;
				};

				// Add night

				SharedUtils.SmartPropertyGridInformation(out field_category, out field_category_description, () => insp.NightInspection);
				{
					var prop = _SmartPropertyGrid.AppendProperty(linearMarkItem, (int)Field.NightInspection, field_category, insp, field_category_description);
					prop.Property.Value.ReadOnly = true;
				};

				// Add memo

				SharedUtils.SmartPropertyGridInformation(out field_category, out field_category_description, () => insp.Memo);
				{
					var prop = _SmartPropertyGrid.AppendProperty(linearMarkItem, (int)Field.Memo, field_category, insp, field_category_description);
					// The multiline look, three rows high, is used only when the memo has visible
					// text; empty or whitespace memos stay single-line.
					if (!String.IsNullOrWhiteSpace(insp.Memo))
					{
						prop.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("multilineedit");
						prop.Property.HeightMultiplier = 3;
						prop.Property.Look = new PropertyMultilineEditLook();
					}
					prop.Property.Value.ReadOnly = true;
				};
				var editProp = _SmartPropertyGrid.AppendHyperLinkProperty(linearMarkItem, (int)Field.EditLink, "Edit/Delete...", "Edit or delete this inspection");
				// idx - 1 undoes the post-increment, so the Tag holds this inspection's position
				// in _CurrentInspections; for the first inspection the Tag is 0.
				editProp.Property.Tag = idx - 1;
				if (!editable_state)
				{
					editProp.SetPropertyReadOnly();
					editProp.Property.DisabledForeColor = Color.Gray;
				}
			}

		}

		/// <summary>
		/// Factory for the private constructor, which lets callers choose a read-only form.
		/// </summary>
		public static InspectionForm AsEditable(LinearMarkDataManagerBase lmDataManager, bool editable)
		{
			return new InspectionForm(lmDataManager, editable);
		}

		private void DisplayAccessDeniedMessage()
		{
			MessageBox.Show("You do not have write permissions for the Linear Pavement Mark Layer",
				"Permission Denied.",
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

        #endregion

		#region Event Handlers

		/// <summary>
		/// Rebuilds on the thread that raised the event, and shows any failure instead of letting
		/// it reach the manager.
		/// </summary>
		private void _LMDataManager_AddCreatedInspectionChanged(object sender, EventArgs e)
		{
			try
			{
				PopulateSmartPropertyGrid();
			}
			catch (Exception ex)
			{
				CommonUtils.DisplayException(ex);
			}
		}

		private void _LMDataManager_SegmentSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // The selection event is marshalled to the UI thread before the grid is touched.
                this.DoOnUIThread(
                    delegate
                    {
						// This is a reference comparison: the grid is skipped only when the form
						// holds the manager's own list, which happens only when that list was
						// empty at the last rebuild.
						if (_CurrentInspections != _LMDataManager.Inspections)
							PopulateSmartPropertyGrid();
                    });
            }
            catch (Exception exception)
            {
                CommonUtils.DisplayException(exception);
            }
        }
 
		/// <summary>
		/// Wired in the designer to the layout panel's resize, dock and mouse-enter events, so the
		/// label column is refit to the current width.
		/// </summary>
		private void _SmartPropertyGrid_Adjust(object sender, EventArgs e)
		{
			_SmartPropertyGrid.AdjustLabelColumn();
		}

		private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
		{
			try
			{
				// Clicks do nothing on a read-only form, even though the links are still shown.
				if (editable_state)
				{
					if (e.PropertyEnum.Property.Id == (int)Field.AddLink)
					{
						// A new inspection needs a segment to attach to; without one, the user is
						// told to select a segment and no dialog opens.
						if (_LMDataManager.CurrentSegment != null)
						{
							using (CreateInspectionForm f = new CreateInspectionForm(_LMDataManager, _LMDataManager.CurrentSegment))
								f.ShowDialog(this);
							// After the modal dialog closes, the grid is rebuilt so any added
							// inspection appears in date order.
							PopulateSmartPropertyGrid();
						}
						else
						{
							MessageBox.Show("Please select a segment before trying to add an inspection.", "No Segment Selected.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						}
					}

					if (e.PropertyEnum.Property.Id == (int)Field.EditLink)
					{
						// The Tag set when the grid was built is the index into
						// _CurrentInspections; the rebuild after the dialog resets these tags to
						// match the new order.
						int insp_idx = (int)e.PropertyEnum.Property.Tag;
						if (!editable_state)
							insp_idx = 0;
						using (CreateInspectionForm f = new CreateInspectionForm(_LMDataManager, _LMDataManager.CurrentSegment, _CurrentInspections[insp_idx]))
							f.ShowDialog(this);
						PopulateSmartPropertyGrid();
					}
				}
			}
			catch (Exception ex)
			{
				CommonUtils.DisplayException(ex);
			}
		}
        #endregion
	

        #region Dispose

        /// <summary>
        /// Components are disposed first, then the manager events are unhooked.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                #region Dispose Components

                if (this.components != null)
                {
                    this.components.Dispose();
                }

                #endregion

                #region Unhook Events

                // A failure while unhooking is traced and swallowed so that base.Dispose still
                // runs.
                try
                {
                    #region _LMDataManager events
                    if (_LMDataManager != null)
                    {
                        _LMDataManager.SegmentSelectionChanged -= _LMDataManager_SegmentSelectionChanged;
                        _LMDataManager.InspectionDataChanged -= _LMDataManager_AddCreatedInspectionChanged;
                    }
                    #endregion
                }
                catch (Exception e)
                {
                    Trace.WriteLine("Swallowed exception (" + e.GetType().Name + ") Unhooking _LMDataManager events: " + e.ToString(), typeof(InspectionForm).Name);
                }

                #endregion

            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
