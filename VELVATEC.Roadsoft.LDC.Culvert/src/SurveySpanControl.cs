/*
 * Shows a stream-crossing survey and its spans as editable rows in a property grid, and adds or
 * deletes span records in the database. PopulateData must run first: it stores the survey and
 * culvert in fields, clears the grid and rebuilds every category, and the event handlers read
 * those fields. Changing the perched flag or the velocity method shows or hides dependent rows,
 * and the up/down buttons step numbers by 0.1 with -1 as the floor. The Add and Delete links save
 * all spans, run an INSERT or DELETE on CULV_StreamCrossingSpan, reload the span list and call
 * PopulateData again to redraw.
 */
using System;
using System.Data;
using VELVATEC.Common.DB;
using System.Linq;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.ExceptionHandling.WinForms;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Culvert.OM.PCL;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    internal partial class SurveySpanControl : UserControl
    {
        /// <summary>
        /// Ids for the rows that the handlers react to or look up with FindProperty;
        /// PropertyChanged switches on them. Other rows use survey.ID or sp.ID as their id, so
        /// these negative values stay apart from any non-negative record id.
        /// </summary>
        enum DataFields
        {
            IsPerched = -1,
            Outlet = -2,
            Inlet = -3,
            Depth = -4,
            MeasuredWith = -5,
        }

        public SurveySpanControl()
        {
            InitializeComponent();

            // Runs after InitializeComponent, which creates the grid being styled.
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
        }

        /// <summary>
        /// Ends each PopulateData pass holding the last span in SpanList order, or null when there
        /// are none; the Add branch copies its number, size and material into the new span.
        /// </summary>
        private StreamCrossingSpan _MaxSpan;
        /// <summary>
        /// Set only by PopulateData, so any handler that reads it needs PopulateData to have run
        /// first.
        /// </summary>
        private StreamCrossingSurvey _Survey;
        /// <summary>
        /// Not read by the handlers; it is only passed back to PopulateData when the grid is
        /// rebuilt after an add or delete.
        /// </summary>
        private VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert _Culvert;

        /// <summary>
        /// Handles the two hyperlink rows that PopulateData adds, telling them apart by the Tag
        /// string set on each.
        /// </summary>
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            // Runs before the tag check and before the Yes/No prompt, so spans are saved even when
            // the user answers No; both branches end by rebuilding the grid from the span list.
            foreach (var sp in _Survey.SpanList)
            {
                sp.Save();
            }

            // PopulateData sets "Delete" only on the last span's link and "Add" on the closing
            // link; any other tag does nothing beyond the saves above.
            switch (e.PropertyEnum.Property.Tag.ToString())
            {
                case "Delete":
                    if (MessageBox.Show("Delete Span?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        // The Delete link row is given sp.ID as its id in PopulateData, so this is
                        // the database ID of the span to remove.
                        int spanID = e.PropertyEnum.Property.Id;

                        // The SurveyID condition limits the delete to a span of the survey
                        // currently shown.
                        DALUtils.Inline.ExecuteNonQuery(DAL.OMDAL.ConnectionProvider, "DELETE FROM CULV_StreamCrossingSpan WHERE ID=@ID AND SurveyID=@SurveyID",
                            "@ID", spanID,
                            "@SurveyID", _Survey.ID);

                        // The span list is repopulated before PopulateData, which builds the span
                        // categories from survey.SpanList.
                        _Survey.PopulateSpanList();
                        PopulateData(_Survey, _Culvert);
                    }
                    break;

                case "Add":
                    if (MessageBox.Show("Add new Span?", "Add Span", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        // Values used when no span exists yet: span 1, all sizes -1 (the floor the
                        // validators and the up/down handler allow) and Unknown material.
                        short spanNumber = 1;
                        decimal length = -1, width = -1, height = -1;
                        CulvertMaterial material = CulvertMaterial.Unknown;

                        if (_MaxSpan != null)
                        {
                            // Example: if the last span is number 2 with length 40.5, the new row
                            // is span 3 with length 40.5 and the same width, height and material.
                            spanNumber = (short)(_MaxSpan.SpanNumber + 1);
                            length = _MaxSpan.Length;
                            width = _MaxSpan.Width;
                            height = _MaxSpan.Height;
                            material = _MaxSpan.Material;
                        }

                        // No ID is given, so the database must supply it; the new row appears in
                        // the grid only after the reload and rebuild below.
                        DALUtils.Inline.ExecuteNonQuery(DAL.OMDAL.ConnectionProvider, @"INSERT INTO CULV_StreamCrossingSpan (SurveyID, SpanNumber, Length, Width, Height, Material)
                          VALUES (@SurveyID, @SpanNumber, @Length, @Width, @Height, @Material) ",
                          "@SurveyID", _Survey.ID,
                          "@SpanNumber", spanNumber,
                          "@Length", length,
                          "@Width", width,
                          "@Height", height,
                          "@Material", material);

                        _Survey.PopulateSpanList();
                        PopulateData(_Survey, _Culvert);
                    }
                    break;
            }
        }

        private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                // Doubles the row height while the up/down editor is open; the hidden handler
                // below puts it back to 1.
                if (e.InPlaceCtrl is PropInPlaceUpDown)
                    e.PropertyEnum.Property.HeightMultiplier = 2;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, ParentForm);

            }
        }

        private void _SmartPropertyGrid_InPlaceCtrlHidden(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                // Resets what the visible handler doubled; both check the editor type, so rows
                // with other editors keep their height.
                if (e.InPlaceCtrl is PropInPlaceUpDown)
                    e.PropertyEnum.Property.HeightMultiplier = 1;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, ParentForm);

            }
        }

        private void _SmartPropertyGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only the perched flag and the velocity method change the layout; edits to any
                // other row are ignored here.
                switch (e.PropertyEnum.Property.Id)
                {
                    case (int)DataFields.IsPerched:
                        var isPerched = (bool)e.PropertyEnum.Property.Value.GetValue();
                        // Expands the row to show its Perch Height child when perched and
                        // collapses it when not.
                        _SmartPropertyGrid.ExpandProperty(e.PropertyEnum, isPerched);
                        break;

                    case (int)DataFields.MeasuredWith:
                        var measuredWith = (MeasureWith)e.PropertyEnum.Property.Value.GetValue();

                        // Current meter shows only the outlet velocity; floating object shows
                        // outlet, inlet and depth; any other method hides all three. PopulateData
                        // applies the same rules when the grid is built, so the two places must
                        // match.
                        if (measuredWith == MeasureWith.CurrentMeter)
                        {
                            var p = _SmartPropertyGrid.FindProperty((int)DataFields.Outlet);
                            _SmartPropertyGrid.ShowProperty(p, true);
                            p = _SmartPropertyGrid.FindProperty((int)DataFields.Inlet);
                            _SmartPropertyGrid.ShowProperty(p, false);
                            p = _SmartPropertyGrid.FindProperty((int)DataFields.Depth);
                            _SmartPropertyGrid.ShowProperty(p, false);
                        }
                        else if (measuredWith == MeasureWith.EstByFloatingObj)
                        {
                            var p = _SmartPropertyGrid.FindProperty((int)DataFields.Outlet);
                            _SmartPropertyGrid.ShowProperty(p, true);
                            p = _SmartPropertyGrid.FindProperty((int)DataFields.Inlet);
                            _SmartPropertyGrid.ShowProperty(p, true);
                            p = _SmartPropertyGrid.FindProperty((int)DataFields.Depth);
                            _SmartPropertyGrid.ShowProperty(p, true);
                        }
                        else
                        {
                            var p = _SmartPropertyGrid.FindProperty((int)DataFields.Outlet);
                            _SmartPropertyGrid.ShowProperty(p, false);
                            p = _SmartPropertyGrid.FindProperty((int)DataFields.Inlet);
                            _SmartPropertyGrid.ShowProperty(p, false);
                            p = _SmartPropertyGrid.FindProperty((int)DataFields.Depth);
                            _SmartPropertyGrid.ShowProperty(p, false);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, ParentForm);
            }
        }

        private void _SmartPropertyGrid_PropertyUpDown(object sender, PropertyUpDownEventArgs e)
        {
            try
            {
                // A value of -1 is stepped from as if it were 0, so Up from -1 gives 0.1 instead
                // of -0.9.
                if (double.Parse(e.Value) == -1)
                    e.Value = "0";
                e.Value = (double.Parse(e.Value) + (e.ButtonPressed == PropertyUpDownEventArgs.UpDownButtons.Up
                    ? 0.1 : -0.1)).ToString();

                // Any result below zero drops to -1; for example Down from 0.05 gives -0.05, which
                // becomes -1.
                if (double.Parse(e.Value) < 0)
                    e.Value = "-1";
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, ParentForm);

            }
        }

        public void PopulateData(StreamCrossingSurvey survey, VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert)
        {
            // Kept in fields because the hyperlink handler inserts and deletes against this survey
            // and then calls PopulateData again with both.
            _Survey = survey;
            _Culvert = culvert;

            // Clearing removes every row and category, so each call rebuilds the grid from
            // scratch.
            _SmartPropertyGrid.Clear();

            var cat = _SmartPropertyGrid.AppendRootCategory(0, "Primary Span Measurements");

            var prop = _SmartPropertyGrid.AppendProperty(cat, (int)DataFields.IsPerched, "Is Perched?",
                survey, "IsPerched", "Is the outlet elevated above the downstream water surface?");
            // Shows the boolean flag as Yes/No instead of the default boolean text.
            prop.Property.Value.ResetDisplayedValues(new[] { "Yes", "No" });

            // Appended under the Is Perched row rather than the category, which is what lets
            // ExpandProperty show or hide it with the flag.
            var num = _SmartPropertyGrid.AppendProperty(prop, survey.ID, "Perch Height (ft.)",
                survey, "PerchHeightString", "The vertical distance from the downstream water surface " +
                                             "to the bottom of the stream crossing structure to the nearest 0.1 foot. Enter 0 if not perched.");
            // Values from -1 to 999 are accepted; -1 is the same floor the up/down handler clamps
            // to.
            num.Property.Value.Validator = new PropertyValidatorMinMaxEx(-1m, 999m);
            num.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            // update view based on this control
            _SmartPropertyGrid.ExpandProperty(prop, survey.IsPerched);

            num = _SmartPropertyGrid.AppendProperty(cat, survey.ID, "Water Depth Inlet (ft.)",
                survey, "StructureWaterDepthInletString", "The water depth at the inlet to the nearest 0.1 foot.");
            num.Property.Value.Validator = new PropertyValidatorMinMaxEx(-1m, 999m);
            num.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            num = _SmartPropertyGrid.AppendProperty(cat, survey.ID, "Water Depth Outlet (ft.)",
                survey, "StructureWaterDepthOutletString", "The water depth at the outlet to the nearest 0.1 foot.");
            num.Property.Value.Validator = new PropertyValidatorMinMaxEx(-1m, 999m);
            num.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            num = _SmartPropertyGrid.AppendProperty(cat, survey.ID, "Embedded Depth Inlet (ft.)",
                survey, "StructureEmbeddedDepthInletString", "The depth of streambed substrate to the nearest 0.1 foot just inside the inlet.");
            num.Property.Value.Validator = new PropertyValidatorMinMaxEx(-1m, 999m);
            num.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            num = _SmartPropertyGrid.AppendProperty(cat, survey.ID, "Embedded Depth Outlet (ft.)",
                survey, "StructureEmbeddedDepthOutletString", "The depth of streambed substrate to the nearest 0.1 foot just inside the outlet.");
            num.Property.Value.Validator = new PropertyValidatorMinMaxEx(-1m, 999m);
            num.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            // Parent of the three velocity rows, so showing or hiding them follows this row's
            // value.
            prop = _SmartPropertyGrid.AppendProperty(cat, (int)DataFields.MeasuredWith, "Water Velocity Measured With",
                survey, "StructureWaterVelocityMeasuredWith", "How the water velocity was measured.");

            num = _SmartPropertyGrid.AppendProperty(prop, (int)DataFields.Inlet, "Water Velocity Inlet (ft/sec)",
                survey, "StructureWaterVelocityInletString", "The water velocity at the inlet of the structure." +
                                                             " Current meter required, otherwise enter velocity by dividing the length" +
                                                             " of structure by the time it took an object to float through structure.");
            num.Property.Value.Validator = new PropertyValidatorMinMaxEx(-1m, 999m);
            num.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            // All three velocity rows start hidden; the two checks below show them for the current
            // method using the same rules as the MeasuredWith handler.
            _SmartPropertyGrid.ShowProperty(num, false);

            var num1 = _SmartPropertyGrid.AppendProperty(prop, (int)DataFields.Outlet, "Water Velocity Outlet (ft/sec)",
                survey, "StructureWaterVelocityOutletString", "The water velocity at the outlet of the structure." +
                                                              " Current meter required, otherwise enter velocity by dividing the length" +
                                                              " of structure by the time it took an object to float through structure.");
            num1.Property.Value.Validator = new PropertyValidatorMinMaxEx(-1m, 999m);
            num1.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            _SmartPropertyGrid.ShowProperty(num1, false);

            var num2 = _SmartPropertyGrid.AppendProperty(prop, (int)DataFields.Depth, "Water Velocity Depth (ft.)",
                survey, "StructureWaterVelocityMeasuredString",
                "The depth at which the water velocity measurement was taken to the nearest 0.1 foot. Enter 0 if at surface.");
            num2.Property.Value.Validator = new PropertyValidatorMinMaxEx(-1m, 999m);
            num2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            _SmartPropertyGrid.ShowProperty(num2, false);

            // update view based on this control
            if (survey.StructureWaterVelocityMeasuredWith == MeasureWith.CurrentMeter)
            {
                _SmartPropertyGrid.ShowProperty(num1, true);
            }

            if (survey.StructureWaterVelocityMeasuredWith == MeasureWith.EstByFloatingObj)
            {
                _SmartPropertyGrid.ShowProperty(num, true);
                _SmartPropertyGrid.ShowProperty(num1, true);
                _SmartPropertyGrid.ShowProperty(num2, true);
            }

            // The method row is always expanded; its children's visibility is set separately by
            // ShowProperty.
            _SmartPropertyGrid.ExpandProperty(prop, true);

            // new / first span
            
            if (!(survey.SpanList.Count() == 0))
            {
                // Created before the loop, so a span with number 1 or lower is placed under this
                // main category.
                cat = _SmartPropertyGrid.AppendRootCategory(0, "Span 1 (Main Span)");

                foreach (var sp in survey.SpanList)
                {
                    // H/D Double Barrel Spans
                    if (sp.SpanNumber > 1)
                    {
                        // Each span numbered above 1 gets its own category, and its rows and any
                        // links after it go there.
                        cat = _SmartPropertyGrid.AppendRootCategory(0, "Span " + sp.SpanNumber);
                    }

                    // span data
                    num = _SmartPropertyGrid.AppendProperty(cat, sp.ID, "Length (ft.)",
                        sp, "LengthString", "Measure the structure length to the nearest 0.1 foot.");
                    // Span rows use sp.ID as their id and bind to that span object, so edits land
                    // on the span and are saved by the hyperlink handler.
                    num.Property.Value.Validator = new PropertyValidatorMinMaxEx(-1m, 999m);
                    num.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

                    num1 = _SmartPropertyGrid.AppendProperty(cat, sp.ID, "Width (ft.)",
                        sp, "WidthString", "Measure the structure width to the nearest 0.1 foot.");
                    num1.Property.Value.Validator = new PropertyValidatorMinMaxEx(-1m, 999m);
                    num1.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

                    num2 = _SmartPropertyGrid.AppendProperty(cat, sp.ID, "Height (ft.)",
                        sp, "HeightString", "Measure the structure height to the nearest 0.1 foot.");
                    num2.Property.Value.Validator = new PropertyValidatorMinMaxEx(-1m, 999m);
                    num2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

                    _SmartPropertyGrid.AppendProperty(cat, sp.ID, "Material",
                        sp, "Material", "Indicate the material which best describes the structure.");

                    // Only the last span gets a Delete link, and only when its number is above 1
                    // and equals the span count; with spans 1, 2 and 3 the link appears under span
                    // 3.
                    if ((sp.SpanNumber > 1) && (sp.SpanNumber == survey.SpanList.Count()))
                        _SmartPropertyGrid.AppendHyperLinkProperty(cat, sp.ID, "Delete Span...", "").Property.Tag = "Delete";

                    // Overwritten on every pass, so after the loop it holds the last span in list
                    // order.
                    _MaxSpan = sp;
                }

                // Added after the loop, so the Add link sits in the last category that was
                // created.
                _SmartPropertyGrid.AppendHyperLinkProperty(cat, survey.ID, "Add Span...", "").Property.Tag = "Add";
            }
            else
            {
                // Cleared so that an Add from an empty survey starts at span 1 with the -1
                // defaults.
                _MaxSpan = null;
                cat = _SmartPropertyGrid.AppendRootCategory(0, "No Spans Defined");

                _SmartPropertyGrid.AppendHyperLinkProperty(cat, survey.ID, "Add Span...", "").Property.Tag = "Add";
            }

            // Runs after all rows are added so the label column width takes every row into
            // account.
            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }
    }
}
