/*
 * Shows a stream crossing survey's erosion locations in a property grid and lets the user add or
 * delete locations through hyperlink rows that write straight to the CULV_StreamCrossingErosion
 * table. PopulateData must run first: it stores the survey and culvert in fields that the
 * hyperlink handler reads, clears the grid, rebuilds it from survey.ErosionList, and sets the
 * survey's IsErosionPresent flag from whether that list is empty. After each add or delete the
 * handler reloads the list and calls PopulateData again, so the grid is rebuilt from the database.
 * The up-down and in-place editor handlers step numeric values by 0.1 and keep -1 as the lowest
 * value.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VELVATEC.Roadsoft.Culvert.Shared;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.Common.Utils;
using VELVATEC.Common.DB.DALUtils;
using VELVATEC.Roadsoft.Culvert.OM.PCL.DAL;
using DALRINOR.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    internal partial class SurveyErosionControl : UserControl
    {
        /// <summary>
        /// Set by PopulateData; hyperlink rows only exist after PopulateData has run, so this is
        /// assigned before the click handler reads it.
        /// </summary>
        StreamCrossingSurvey _Survey;
        /// <summary>
        /// Kept only so the click handler can pass it back to PopulateData when it rebuilds the
        /// grid.
        /// </summary>
        VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert _Culvert;

        public SurveyErosionControl()
        {
            InitializeComponent();

            // Runs after InitializeComponent because the grid is only created there.
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
        }

        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, VisualHint.SmartPropertyGrid.PropertyHyperLinkClickedEventArgs e)
        {
            // Saves every erosion record before adding or deleting, so values edited in the grid
            // reach the database before the list is reloaded from it below.
            foreach (StreamCrossingErosion sce in _Survey.ErosionList)
                sce.Save();

            // The tag is "Add" or "Delete", as set on the hyperlink rows in PopulateData; any
            // other tag does nothing beyond the save above.
            switch (e.PropertyEnum.Property.Tag.ToString())
            {
                case "Delete":
                    {
                        if (MessageBox.Show("Delete Erosion Location?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                            break;

                        // For Delete links the property Id is the erosion record's ID, because
                        // PopulateData appends each Delete link with sce.ID.
                        int id = e.PropertyEnum.Property.Id;
                        // The SurveyID condition limits the delete to a row belonging to the
                        // current survey.
                        Common.DB.DALUtils.Inline.ExecuteNonQuery(OMDAL.ConnectionProvider, @"DELETE FROM CULV_StreamCrossingErosion WHERE ID=@ID AND SurveyID=@SurveyID"
                                                            , "@ID", id
                                                            , "@SurveyID", _Survey.ID);
                        // Reload the list from the database first, then rebuild the grid from it;
                        // rebuilding alone would still show the deleted row.
                        _Survey.PopulateErosionList();
                        PopulateData(_Survey, _Culvert);
                        break;
                    }
                case "Add":
                    {
                        if (MessageBox.Show("Add new Erosion Location?", "Add Erosion Location", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                            break;

                        // The new row starts with Length, Width and Depth at -1, the lower bound
                        // of the validators in PopulateData and the floor kept by the up-down
                        // handler, and with Location, IsReachingStream and MaterialEroded at 0.
                        Common.DB.DALUtils.Inline.ExecuteNonQuery(OMDAL.ConnectionProvider, @"INSERT INTO CULV_StreamCrossingErosion (SurveyID, Location, Length, Width, Depth, IsReachingStream, MaterialEroded)
                          VALUES (@SurveyID, 0, -1, -1, -1, 0, 0) ", "@SurveyID", _Survey.ID);
                        _Survey.PopulateErosionList();
                        PopulateData(_Survey, _Culvert);
                        break;

                    }
            }
        }

        /// <summary>
        /// While an up-down editor is shown its row is drawn at double height; the hidden handler
        /// below sets it back to 1.
        /// </summary>
        private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, VisualHint.SmartPropertyGrid.InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                if (e.InPlaceCtrl is PropInPlaceUpDown)
                    e.PropertyEnum.Property.HeightMultiplier = 2;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, ParentForm);
            }
        }

        private void _SmartPropertyGrid_InPlaceCtrlHidden(object sender, VisualHint.SmartPropertyGrid.InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                if (e.InPlaceCtrl is PropInPlaceUpDown)
                    e.PropertyEnum.Property.HeightMultiplier = 1;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, ParentForm);
            }
        }

        /// <summary>
        /// Steps by 0.1 and clamps at -1. Traces: "-1" with Up becomes 0 then 0.1; "0" with Down
        /// becomes -0.1, which is below 0, so "-1"; "2.5" with Up becomes 2.6. Text that
        /// double.Parse cannot read throws and is shown through DisplayException.
        /// </summary>
        private void _SmartPropertyGrid_PropertyUpDown(object sender, VisualHint.SmartPropertyGrid.PropertyUpDownEventArgs e)
        {
            try
            {
                if (double.Parse(e.Value) == -1)
                    e.Value = "0";
                e.Value = (double.Parse(e.Value) + (e.ButtonPressed == PropertyUpDownEventArgs.UpDownButtons.Up ? 0.1 : -0.1)).ToString();

                if (double.Parse(e.Value) < 0)
                    e.Value = "-1";
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, ParentForm);
            }
        }

        /// <summary>
        /// Rebuilds the whole grid each call, so it is safe to call again after the erosion list
        /// changes.
        /// </summary>
        public void PopulateData(StreamCrossingSurvey survey, VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert)
        {
            _Survey = survey;
            _Culvert = culvert;

            _SmartPropertyGrid.Clear();

            // With no erosion locations the grid shows only a category with an Add link, and the
            // overall erosion rows are not shown at all.
            if (survey.ErosionList.Count() == 0)
            {
                PropertyEnumerator pe = _SmartPropertyGrid.AppendRootCategory(0, "No Erosion Defined");
                // The Add case never reads the property Id, so survey.ID here only identifies the
                // row.
                _SmartPropertyGrid.AppendHyperLinkProperty(pe, survey.ID, "Add Erosion Location...", "").Property.Tag = "Add";

                survey.IsErosionPresent = false;
            }
            else
            {
                survey.IsErosionPresent = true;

                PropertyEnumerator cat_erosion = _SmartPropertyGrid.AppendRootCategory(0, "Erosion Location Information");

                foreach (StreamCrossingErosion sce in survey.ErosionList)
                {
                    // Each location row is the parent of that record's detail rows, and every row
                    // of one record uses sce.ID as its property Id.
                    PropertyEnumerator location = _SmartPropertyGrid.AppendProperty(cat_erosion, sce.ID, "Location", sce, "Location", "The location of each distinct eroding area. Left and Right are facing downstream. Note prominent streambank erosion within 50 feet of crossing.");

                    PropertyEnumerator length = _SmartPropertyGrid.AppendProperty(location, sce.ID, "Length (ft.)", sce, "LengthString", "Measure the length of eroded area to the nearest 0.1 foot.");
                    // The -1 to 999 range admits the -1 that new rows are inserted with and that
                    // the up-down handler clamps to.
                    length.Property.Value.Validator = new PropertyValidatorMinMaxEx(-1m, 999m);
                    // The editupdown feel is what raises PropertyUpDown and shows the
                    // PropInPlaceUpDown editor handled above.
                    length.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
                    PropertyEnumerator width = _SmartPropertyGrid.AppendProperty(location, sce.ID, "Width (ft.)", sce, "WidthString", "Measure the width of eroded area to the nearest 0.1 foot.");
                    width.Property.Value.Validator = new PropertyValidatorMinMaxEx(-1m, 999m);
                    width.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
                    PropertyEnumerator depth = _SmartPropertyGrid.AppendProperty(location, sce.ID, "Depth (ft.)", sce, "DepthString", "Measure the depth of eroded area to the nearest 0.1 foot.");
                    depth.Property.Value.Validator = new PropertyValidatorMinMaxEx(-1m, 999m);
                    depth.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
                    PropertyEnumerator reaching = _SmartPropertyGrid.AppendProperty(location, sce.ID, "Is Reaching Stream?", sce, "IsReachingStream", "Is the eroded material reaching the stream?");
                    // Shows the boolean as Yes or No instead of the default labels.
                    reaching.Property.Value.ResetDisplayedValues("Yes", "No");

                    _SmartPropertyGrid.AppendProperty(location, sce.ID, "Material Eroded", sce, "MaterialEroded", "Indicate the soil type which best describes the eroded sediment.");

                    _SmartPropertyGrid.AppendHyperLinkProperty(location, sce.ID, "Delete Erosion Location...", "").Property.Tag = "Delete";

                    // Expands each location so its detail rows are visible without a click.
                    _SmartPropertyGrid.ExpandProperty(location, true);
                }

                PropertyEnumerator cat_overall = _SmartPropertyGrid.AppendRootCategory(0, "Overall Erosion Information");

                _SmartPropertyGrid.AppendProperty(cat_overall, survey.ID, "Is Erosion Correctable?", survey, "IsErosionCorrectable", "Can corrective actions be installed to address the erosion problem(s).").Property.Value.ResetDisplayedValues("Yes", "No");
                _SmartPropertyGrid.AppendProperty(cat_overall, survey.ID, "Extent of Erosion", survey, "ErosionExtent", "Indicate the word that best describes the overall extent of erosion near the crossing.");
                _SmartPropertyGrid.AppendProperty(cat_overall, survey.ID, "Erosion Notes", survey, "ErosionNotes", "Provide more detail on corrective action options or other notes of interest.", new System.ComponentModel.EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));


                _SmartPropertyGrid.AppendHyperLinkProperty(cat_overall, survey.ID, "Add Erosion Location...", "").Property.Tag = "Add";

            }

            // Sized after all rows are appended so the label column fits the longest label.
            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }


    }
}
