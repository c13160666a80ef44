/*
 * Shows a stream crossing survey and its culvert as rows of an editable property grid that fills
 * the whole control. PopulateData clears the grid and rebuilds one "Crossing Information"
 * category, binding each row to a property of the survey or the culvert. Handlers wired in
 * InitializeComponent then change how the grid behaves: the overtopping row opens or closes its
 * comments child, up/down buttons step values in fixed increments, and rows grow taller while an
 * up/down editor is open. Every handler catches its exceptions and shows them against the parent
 * form.
 */
using System;
using DALRINOR.Common.Utils;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;
using DALRINOR.WinForms.Controls;
using VELVATEC.Common.DB.OldLookups;
using VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL;
using VELVATEC.Roadsoft.Shared.PCL.DAL;
using VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL.Repositories;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VELVATEC.Roadsoft.Culvert.Shared;
using VELVATEC.Tatuk;
using VELVATEC.Roadsoft.Shared.PCL.Utils;
using VELVATEC.Culverts.OM;
using DALRINOR.WinForms;
using DALRINOR.SmartPropertyGrid;
namespace VELVATEC.Roadsoft.LDC.Culvert
{
	internal class SurveyCrossingControl : UserControl
	{
	    /// <summary>
	    /// Row Ids that let the handlers recognise special rows, since ordinary rows all get the
	    /// survey's ID. Both percentage rows share twentyPercent, so the up/down handler treats
	    /// them the same way.
	    /// </summary>
	    private enum DataFields
	    {
	        IsOvertopping = -1,
	        twentyPercent = -2
	    }
	    #region Control event handlers

		private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
		{
			try
			{
				if (e.InPlaceCtrl is PropInPlaceUpDown)
				{
					// Doubles the row height while an in-place up/down editor is shown. The hidden
					// handler below sets it back to 1.
					e.PropertyEnum.Property.HeightMultiplier = 2;
				}
			}
			catch (Exception ex)
			{
				ex.DisplayException(ParentForm);
			}
		}

		private void _SmartPropertyGrid_InPlaceCtrlHidden(object sender, InPlaceCtrlVisibleEventArgs e)
		{
			try
			{
				if (e.InPlaceCtrl is PropInPlaceUpDown)
				{
					e.PropertyEnum.Property.HeightMultiplier = 1;
				}
			}
			catch (Exception ex)
			{
				ex.DisplayException(ParentForm);
			}
		}


		/// <summary>
		/// Adjust the width of the columns to an optimal setting
		/// </summary>
		private void _CulvertSmartPropertyGrid_MouseEnter(object sender, EventArgs e)
		{
			try
			{
			    // Fits the label column again whenever the pointer enters the grid.
			    _SmartPropertyGrid.AdjustLabelColumn();
			}
			catch (Exception ex)
			{
				ex.DisplayException(ParentForm);
			}
		}


		private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
		{
			try
			{
				// Only the overtopping row reacts. Its value is cast to bool and used to expand or
				// collapse it, so the comments child shows only for Yes. A value that is not a
				// bool throws, and the catch below displays it.
				if (e.PropertyEnum.Property.Id == (int) DataFields.IsOvertopping)
				{
					var flag = (bool) e.PropertyEnum.Property.Value.GetValue();
					_SmartPropertyGrid.ExpandProperty(e.PropertyEnum, flag);
				}
			}
			catch (Exception ex)
			{
				ex.DisplayException(ParentForm);
			}
		}

		private void _SmartPropertyGrid_PropertyUpDown(object sender, PropertyUpDownEventArgs e)
		{
			try
			{
				// Decimal rows move by 0.1, and -1 is treated as 0 first. For example, -1 with Up
				// gives 0.1, 0.1 with Down gives 0, and 0 with Down gives -0.1, which snaps to -1.
				if (e.PropertyEnum.Property.Id != (int) DataFields.twentyPercent)
				{
					if (double.Parse(e.Value) == -1)
						e.Value = "0";
					e.Value = (double.Parse(e.Value) + (e.ButtonPressed == PropertyUpDownEventArgs.UpDownButtons.Up ? 0.1 : -0.1)).ToString();
				    if (double.Parse(e.Value) < 0)
				    {
				        e.Value = "-1";
				    }
				}
				else
				{
				    // Percentage rows move by 20, also starting from 0 when the value is -1, so -1
				    // with Up gives 20. This branch does not snap back to -1. The allowed range
				    // comes from the -1..100 validators set in PopulateData. A value that does not
				    // parse as a short throws and is displayed.
				    if (short.Parse(e.Value) == -1)
				    {
				        e.Value = "0";
				    }
                    e.Value = (short.Parse(e.Value) + (e.ButtonPressed == PropertyUpDownEventArgs.UpDownButtons.Up ? 20 : -20)).ToString();
				}
			}
			catch (Exception ex)
			{
				ex.DisplayException(ParentForm);
			}
		}

		private IContainer components;
	    private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;

        /// <summary>
        /// InitializeComponent must run first because it creates the grid that SetStyle styles.
        /// </summary>
        public SurveyCrossingControl()
	    {
            InitializeComponent();
		    _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
	    }

	    #endregion

		#region Populate data

		public void PopulateData(StreamCrossingSurvey survey, VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert)
		{
            // Clearing first lets PopulateData be called again for another survey without adding
            // duplicate rows.
            _SmartPropertyGrid.Clear();

            var surveyID = survey.ID;

			/* Crossing Information */
			var crossingCat = _SmartPropertyGrid.AppendRootCategory(0, "Crossing Information");
            _SmartPropertyGrid.AppendProperty(crossingCat, surveyID, "General Condition", survey, "GeneralCondition", "The condition of the structure.");
            // Boolean rows show Yes/No in place of the raw true/false values.
            _SmartPropertyGrid.AppendProperty(crossingCat, surveyID, "Is Backwatered?", survey, "IsBackwatered", "Is the structure fully backwatered?").Property.Value.ResetDisplayedValues(new[] { "Yes", "No" });
			_SmartPropertyGrid.AppendProperty(crossingCat, surveyID, "Backwater Comments", survey, "BackwaterComments", "Record comments related to Backwater Design.",
				new Attribute[]
				{
                    new EditorAttribute(typeof (TextBoxEditor), typeof (UITypeEditor))
				});
			// Uses the IsOvertopping Id so the PropertyChanged handler can pick out this row.
			var isOvertoppingProp = _SmartPropertyGrid.AppendProperty(crossingCat, (int) DataFields.IsOvertopping, "Evidence of Overtopping?", survey, "IsOvertopping", "Is there evidence of frequent overtopping or prior culvert wash-outs?");
			isOvertoppingProp.Property.Value.ResetDisplayedValues(new[] { "Yes", "No" });
			// Appended under the overtopping row, not the category, so expanding or collapsing
			// that row shows or hides it.
			_SmartPropertyGrid.AppendProperty(isOvertoppingProp, surveyID, "Overtopping Comments", survey, "OvertoppingComments", "Record comments related to evidence of overtopping or wash-outs.",
				new Attribute[]
				{
                    new EditorAttribute(typeof (TextBoxEditor), typeof (UITypeEditor))
				});
			// Sets the starting expansion to match the saved survey value. After that,
			// PropertyChanged keeps it in step.
			_SmartPropertyGrid.ExpandProperty(isOvertoppingProp, survey.IsOvertopping);
			// Shape and the inlet and outlet structures are bound to the culvert, not the survey.
			// Their shown choices come from the lookup lists.
			_SmartPropertyGrid.AppendProperty(crossingCat, surveyID, "Structure Shape", culvert, "Shape", "The shape of the structure.",
                new PropertyValueDisplayedAsAttribute(false, Lookups.ShapeLookup.ToArray()));
			_SmartPropertyGrid.AppendProperty(crossingCat, surveyID, "Inlet Structure", culvert, "EntranceStructure", "The inlet (entrance) structure.",
                new PropertyValueDisplayedAsAttribute(false, Lookups.EndStructureLookup.ToArray()));
			_SmartPropertyGrid.AppendProperty(crossingCat, surveyID, "Outlet Structure", culvert, "ExitStructure", "The outlet (exit) structure.",
                new PropertyValueDisplayedAsAttribute(false, Lookups.EndStructureLookup.ToArray()));
			_SmartPropertyGrid.AppendProperty(crossingCat, surveyID, "Outlet Type", survey, "OutletType", "The outlet description of the stream leaving the structure.",
                new PropertyValueDisplayedAsAttribute(false, Lookups.OutletTypeLookup.ToArray()));
			_SmartPropertyGrid.AppendProperty(crossingCat, surveyID, "Substrate In Structure", survey, "SubstrateInStructure", "The natural stream bed material in the structure.");
			_SmartPropertyGrid.AppendProperty(crossingCat, surveyID, "Is Substrate Entire Length?", survey, "IsSubstrateEntireLength", "Is there substrate through the structure's entire length?");
			_SmartPropertyGrid.AppendProperty(crossingCat, surveyID, "Structure Interior", survey, "StructureInterior", "The interior characteristic of the structure.");
			// The percentage is edited through its string property with the up/down feel. The
			// twentyPercent Id makes the handler step it by 20, and the validator accepts -1
			// through 100.
			var twentyPercentProp = _SmartPropertyGrid.AppendProperty(crossingCat, (int)DataFields.twentyPercent, "Plugged %", survey, "PluggedPercentString", "The plugged percentage to the nearest 20%.");
			twentyPercentProp.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)-1, (short)100);
            twentyPercentProp.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
			_SmartPropertyGrid.AppendProperty(crossingCat, surveyID, "Plugged Location", survey, "PluggedLocation", "The location of the plugged material.");
			var twentyPercentProp2 = _SmartPropertyGrid.AppendProperty(crossingCat, (int)DataFields.twentyPercent, "Crushed %", survey, "CrushedPercentString", "The crushed percentage to the nearest 20%.");
			twentyPercentProp2.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)-1, (short)100);
            twentyPercentProp2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
			_SmartPropertyGrid.AppendProperty(crossingCat, surveyID, "Crushed Location", survey, "CrushedLocation", "The location of the crushed area.");
			_SmartPropertyGrid.AppendProperty(crossingCat, surveyID, "Is Rusted Through?", survey, "IsRustedThrough", "Is the structure rusted through? Surface rust should not be noted.").Property.Value.ResetDisplayedValues(new[] { "Yes", "No" });

			// Label width is fitted only after all rows exist, then the grid is redrawn.
			_SmartPropertyGrid.AdjustLabelColumn();
			_SmartPropertyGrid.Refresh();
		}

	    #endregion

		#region Code required for designer support

		/// <summary>
		/// Releases the designer container when disposing, then lets the base class release the
		/// grid and the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and lays out the grid and connects every event handler in this control. Until
		/// this runs, the grid field is null.
		/// </summary>
		private void InitializeComponent()
		{
		    this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
		    ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
		    this.SuspendLayout();
		    // 
		    // _SmartPropertyGrid
		    // 
		    this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
		    this._SmartPropertyGrid.CommentsHeight = 70;
		    this._SmartPropertyGrid.CommentsVisibility = true;
		    this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
		    this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
		    this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
		    this._SmartPropertyGrid.LabelColumnWidthRatio = 0.25;
		    this._SmartPropertyGrid.Location = new System.Drawing.Point(0, 0);
		    this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
		    this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.Fox;
		    this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
		    this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
		    this._SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.GradientActiveCaption;
		    this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
		    this._SmartPropertyGrid.Size = new System.Drawing.Size(260, 295);
		    this._SmartPropertyGrid.TabIndex = 25;
		    this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.FullLoop;
		    this._SmartPropertyGrid.Text = "propertyGrid1";
		    this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.Images;
		    this._SmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this._SmartPropertyGrid_PropertyChanged);
		    this._SmartPropertyGrid.PropertyUpDown += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyUpDownEventHandler(this._SmartPropertyGrid_PropertyUpDown);
		    this._SmartPropertyGrid.InPlaceCtrlVisible += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlVisibleEventHandler(this._SmartPropertyGrid_InPlaceCtrlVisible);
		    this._SmartPropertyGrid.InPlaceCtrlHidden += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlHiddenEventHandler(this._SmartPropertyGrid_InPlaceCtrlHidden);
		    this._SmartPropertyGrid.MouseEnter += new System.EventHandler(this._CulvertSmartPropertyGrid_MouseEnter);
		    // 
		    // SurveyCrossingControl
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.Controls.Add(this._SmartPropertyGrid);
		    this.Name = "SurveyCrossingControl";
		    this.Size = new System.Drawing.Size(260, 295);
		    ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
		    this.ResumeLayout(false);

		}

		#endregion

	}
}
