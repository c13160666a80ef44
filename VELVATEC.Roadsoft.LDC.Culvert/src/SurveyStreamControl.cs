/*
 * Shows a stream crossing survey's stream and riffle measurements in a property grid for editing.
 * PopulateData clears the grid and rebuilds two root categories whose rows are bound by property
 * name to the survey object, so edits in the grid go to that survey. Three yes/no rows carry
 * negative ids from DataFields. When one of them changes, the PropertyChanged handler reads its
 * new value and expands or collapses its child rows to match. The measurement rows use an up-down
 * editor: its buttons step the text by 0.1 through the PropertyUpDown handler, and the row is
 * drawn at double height while that editor is shown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VELVATEC.Roadsoft.Shared.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Common.PCL;
using VisualHint.SmartPropertyGrid;
using DALRINOR.SmartPropertyGrid;
using DALRINOR.Entity.Storage;
using System.Drawing.Design;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    internal partial class SurveyStreamControl : UserControl
    {
        #region Constructors & Destructors

        /// <summary>
        /// Builds the grid from designer code, then applies the shared editable-with-comments
        /// style. The style call needs the grid that InitializeComponent creates, so the order
        /// matters.
        /// </summary>
        public SurveyStreamControl()
        {
            InitializeComponent();
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Gives the up-down editor room by drawing its row at twice the normal height while the
        /// editor is on screen. Other in-place editors leave the row height alone.
        /// </summary>
        private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                if (e.InPlaceCtrl is PropInPlaceUpDown)
                    e.PropertyEnum.Property.HeightMultiplier = 2;
            }
            catch (Exception ex)
            {
                // Errors are shown to the user against the parent form rather than thrown back
                // into the grid's event code.
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        /// <summary>
        /// Restores normal row height when the up-down editor goes away. It must stay paired with
        /// the visible handler, or rows stay doubled after editing.
        /// </summary>
        private void _SmartPropertyGrid_InPlaceCtrlHidden(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                if (e.InPlaceCtrl is PropInPlaceUpDown)
                    e.PropertyEnum.Property.HeightMultiplier = 1;
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        /// <summary>
        /// Expands or collapses the children of a yes/no row after its value changes. The row id is
        /// turned into text and parsed as DataFields. A numeric string parses even when it names no
        /// member, so an id of 5 becomes (DataFields)5 and reaches the default case, doing nothing.
        /// Root categories (id 0) and child rows, whose id is the survey's ID, go through this
        /// parse as well.
        /// </summary>
        private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            try
            {
                #region determine if children properties should be enabled/disabled
                DataFields dataField;
                if (Enum.TryParse(e.PropertyEnum.Property.Id.ToString(), out dataField))
                {
                    bool value;

                    // All three cases act the same way on the row that raised the event; only the
                    // ids differ.
                    switch (dataField)
                    {
                        case DataFields.IsScourPool:
                            // The yes/no rows are bound to bool survey properties, so the value
                            // casts to bool. True expands the row to show its measurement children
                            // and false collapses them. A non-bool value would throw and be
                            // reported by the catch.
                            value = (bool)e.PropertyEnum.Property.Value.GetValue();
                            _SmartPropertyGrid.ExpandProperty(e.PropertyEnum, value);
                            break;
                        case DataFields.IsUpstreamPond:
                            value = (bool)e.PropertyEnum.Property.Value.GetValue();
                            _SmartPropertyGrid.ExpandProperty(e.PropertyEnum, value);
                            break;
                        case DataFields.IsHeadChanged:
                            value = (bool)e.PropertyEnum.Property.Value.GetValue();
                            _SmartPropertyGrid.ExpandProperty(e.PropertyEnum, value);
                            break;
                        default:
                            break;
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, ParentForm);
            }
        }

        /// <summary>
        /// Replaces stepping for up-down editors with fixed steps of 0.1 that stop at -1. For
        /// example, text "-1" stepped up is first treated as 0 and becomes "0.1". Text "0" stepped
        /// down gives -0.1, which is below zero and so is set to "-1". Text that does not parse as
        /// a number throws and is shown through the catch.
        /// </summary>
        private void _SmartPropertyGrid_PropertyUpDown(object sender, PropertyUpDownEventArgs e)
        {
            try
            {
                // -1 is the lowest value the validators allow, so stepping up from it restarts
                // from 0 rather than moving to -0.9.
                if (Double.Parse(e.Value) == -1)
                    e.Value = "0";
                double val = Double.Parse(e.Value) + (e.ButtonPressed == PropertyUpDownEventArgs.UpDownButtons.Up ? .1 : -.1);
                e.Value = val.ToString();
                // Any negative result collapses to -1, so the buttons never produce a value
                // between -1 and 0.
                if (Double.Parse(e.Value) < 0)
                    e.Value = "-1";
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, ParentForm);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ids given to the three yes/no rows. The change handler matches rows against these
        /// values, so each toggle row must be appended with one of them to have its children follow
        /// its value.
        /// </summary>
        private enum DataFields
        {
            IsScourPool = -1,
            IsUpstreamPond = -2,
            IsHeadChanged = -3,
        }

        /// <summary>
        /// Rebuilds the grid from the given survey. Each row is bound to a survey property named by
        /// a string, so renaming a survey property needs the matching string changed here. Rows
        /// appear in the order they are appended, and a child goes under the enumerator its
        /// parent's append returned.
        /// </summary>
        public void PopulateData(StreamCrossingSurvey survey, VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert)
        {
            #region Clear & Populate Property Grid

            // Clearing first means calling this again for another survey replaces the rows instead
            // of adding to them.
            _SmartPropertyGrid.Clear();

            // Ordinary rows take the survey's ID as their property id; only the toggle rows use
            // DataFields ids.
            int parentID = survey.ID;
            PropertyEnumerator topLevelParent = _SmartPropertyGrid.AppendRootCategory(0, "Stream Information");

            //Stream Flow
            _SmartPropertyGrid.AppendProperty(topLevelParent, parentID, "Stream Flow", survey, "StreamFlow",
                "Choose the value that best describes the stream flow conditions during the survey.");

            //IsSourPool
            PropertyEnumerator scourPool = _SmartPropertyGrid.AppendProperty(topLevelParent, (int)DataFields.IsScourPool,
                "Is Scour Pool Present?", survey, "IsScourPoolPresent", "Is the stream channel noticeably wider and deeper " +
                    "directly below the crossing than in other sections of the stream?");
            // Shows the bool as Yes/No in the choice list instead of the default labels.
            scourPool.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });
            //Scour Pool IsPresent = true
            //  Scour Pool Length
            PropertyEnumerator scourPoolLength = _SmartPropertyGrid.AppendProperty(scourPool, parentID, "Scour Pool Length",
                survey, "ScourPoolLengthString", "Measure to the nearest 0.1 foot. Estimate if unable to measure.");
            // Measurements are edited through string properties. The validator limits entries to
            // -1 through 999, the same floor the up-down handler clamps to.
            scourPoolLength.Property.Value.Validator = new PropertyValidatorMinMaxEx(Decimal.MinusOne, (Decimal)999);
            // The registered "editupdown" feel puts the up-down editor on this row, which brings
            // in the height and stepping handlers above.
            scourPoolLength.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            //  Scour Pool Width
            PropertyEnumerator scourPoolWidth = _SmartPropertyGrid.AppendProperty(scourPool, parentID, "Scour Pool Width",
                survey, "ScourPoolWidthString", "Measure to the nearest 0.1 foot. Estimate if unable to measure.");
            scourPoolWidth.Property.Value.Validator = new PropertyValidatorMinMaxEx(Decimal.MinusOne, (Decimal)999);
            scourPoolWidth.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            //  Scour Pool Depth
            PropertyEnumerator scourPoolDepth = _SmartPropertyGrid.AppendProperty(scourPool, parentID, "Scour Pool Depth",
                survey, "ScourPoolDepthString", "Measure to the nearest 0.1 foot. Estimate if unable to measure.");
            scourPoolDepth.Property.Value.Validator = new PropertyValidatorMinMaxEx(Decimal.MinusOne, (Decimal)999);
            scourPoolDepth.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            // Sets the initial expanded state from the survey after the children exist; later
            // changes come through the PropertyChanged handler.
            _SmartPropertyGrid.ExpandProperty(scourPool, survey.IsScourPoolPresent);

            //IsUpstreamPond
            PropertyEnumerator upstreamPond = _SmartPropertyGrid.AppendProperty(topLevelParent, (int)DataFields.IsUpstreamPond,
                "Is Upstream Pond Present?", survey, "IsUpstreamPondPresent", "Is the stream channel noticeably wider directly " +
                    "above the crossing than in other sections of the stream?");
            upstreamPond.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });
            //Up Pond IsPresent = true
            //  Up Pond Length
            PropertyEnumerator polLength = _SmartPropertyGrid.AppendProperty(upstreamPond, parentID, "Upstream Pond Length",
                survey, "UpstreamPondLengthString", "Measure to the nearest 0.1 foot. Estimate if unable to measure.");
            polLength.Property.Value.Validator = new PropertyValidatorMinMaxEx(Decimal.MinusOne, (Decimal)999);
            polLength.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            //  Up Pond Width
            PropertyEnumerator polWidth = _SmartPropertyGrid.AppendProperty(upstreamPond, parentID, "Upstream Pond Width",
                survey, "UpstreamPondWidthString", "Measure to the nearest 0.1 foot. Estimate if unable to measure.");
            polWidth.Property.Value.Validator = new PropertyValidatorMinMaxEx(Decimal.MinusOne, (Decimal)999);
            polWidth.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            _SmartPropertyGrid.ExpandProperty(upstreamPond, survey.IsUpstreamPondPresent);

            //IsHeadChanged
            PropertyEnumerator headChanged = _SmartPropertyGrid.AppendProperty(topLevelParent, (int)DataFields.IsHeadChanged,
                "Is Head Change Present?", survey, "IsHeadChanged", "Is there a change in head from the upstream side to " +
                    "downstream side?");
            headChanged.Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });
            //Head Change IsHeadChanged = true
            //  Head Change Comments
            _SmartPropertyGrid.AppendProperty(headChanged, parentID, "Head Change Comments", survey,
                "HeadChangeComments", "Record comments related to change in head. Include Height of Head if possible.",
                new Attribute[] { new EditorAttribute(typeof(DALRINOR.SmartPropertyGrid.TextBoxEditor), typeof(UITypeEditor)) });
            // Head change comments stay collapsed while the survey says no head change is present.
            _SmartPropertyGrid.ExpandProperty(headChanged, survey.IsHeadChanged);

            #region Reference Riffle
            // Starts a second root category. Reassigning topLevelParent makes the riffle rows that
            // follow its children.
            topLevelParent = _SmartPropertyGrid.AppendRootCategory(0, "Riffle Information");
            //  Water Depth
            PropertyEnumerator waterDepth = _SmartPropertyGrid.AppendProperty(topLevelParent, parentID,
                "Water Depth (ft.)", survey, "RiffleWaterDepthString", "Measure the water depth from the streambed to the" +
                    " water surface to the nearest 0.1 foot.");
            waterDepth.Property.Value.Validator = new PropertyValidatorMinMaxEx(Decimal.MinusOne, (Decimal)999);
            waterDepth.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            //  Bank Full Width
            PropertyEnumerator bankFullW = _SmartPropertyGrid.AppendProperty(topLevelParent, parentID, "Bankfull Width (ft.)",
                survey, "RiffleBankFullWidthString", "Measure the bankfull width of the stream, perpendicular to the " +
                    "direction of flow, to the nearest 0.1 foot. Bankfull width is the channel width at the point where " +
                    "water has filled the principal channel and just begins to flow onto the active floodplain.");
            bankFullW.Property.Value.Validator = new PropertyValidatorMinMaxEx(Decimal.MinusOne, (Decimal)999);
            bankFullW.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            //  Wetted Width
            PropertyEnumerator wettedW = _SmartPropertyGrid.AppendProperty(topLevelParent, parentID, "Wetted Width (ft.)", survey,
                "RiffleWettedWidthString", "Measure the distance between the edges of the water at the time of " +
                    "measurement, perpendicular to the direction of flow, to the nearest 0.1 foot.");
            wettedW.Property.Value.Validator = new PropertyValidatorMinMaxEx(Decimal.MinusOne, (Decimal)999);
            wettedW.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            //  Water Velocity
            PropertyEnumerator waterVel = _SmartPropertyGrid.AppendProperty(topLevelParent, parentID, "Water Velocity (ft/sec)",
                survey, "RiffleWaterVelocityString", "Measure the water velocity at the deepest point of the riffle. ");
            waterVel.Property.Value.Validator = new PropertyValidatorMinMaxEx(Decimal.MinusOne, (Decimal)999);
            waterVel.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            //  Measured With
            _SmartPropertyGrid.AppendProperty(topLevelParent, parentID, "Measured With", survey, "RiffleMeasuredWith",
                "How the water velocity was measured.");

            //  Dominate Substrate
            _SmartPropertyGrid.AppendProperty(topLevelParent, parentID, "Dominate Substrate", survey, "RiffleSubstrate",
                "The value that best describes the material on the bed of the reference riffle.");
            #endregion

            // Sizes the label column to the labels just added.
            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh(); //fix for VisualHint Property Grid not displaying choice list
            #endregion
        }

        #endregion
    }
}
