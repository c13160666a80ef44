/*
 * Shows a stream crossing survey's fish passage answers in a property grid and lets the user edit
 * the measurements behind them. PopulateData stores the survey and culvert, clears the grid and
 * rebuilds it. Each question is a Yes/No parent row with id boolChange, and its children are the
 * measurements that question rests on; a second category holds the passability ratings. The grid
 * events then work on that layout: PropertyChanged expands or collapses a parent when its Yes/No
 * flips, PropertyUpDown steps numbers, and the in-place editor events resize the row being edited.
 * The delete link handler removes a span in the database and calls PopulateData again with the
 * stored survey and culvert, so PopulateData must have run before that link is clicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.ExceptionHandling.WinForms;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Common.DB;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VisualHint.SmartPropertyGrid;
using DAL = VELVATEC.Roadsoft.Culvert.OM.PCL.DAL;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    /// <summary>
    /// A user control whose only child is the property grid, docked to fill it; its only data are
    /// the survey and culvert last passed to PopulateData.
    /// </summary>
    class SurveyPassabilityControl : UserControl
    {
        /// <summary>
        /// Fixed property ids with a special role. Every Yes/No question row gets boolChange, and
        /// the plugged percent row gets twentyPercent. The other rows take a survey or span ID, so
        /// the handlers below tell rows apart by id alone.
        /// </summary>
        private enum DataFields
        {
            boolChange = -1,
            twentyPercent = -2,
        }

        /// <summary>
        /// Set by PopulateData and read by the delete handler, both to limit the SQL delete to this
        /// survey and to rebuild the grid.
        /// </summary>
        private  StreamCrossingSurvey _Survey;
        /// <summary>
        /// Kept only so it can be passed back into PopulateData when the grid is rebuilt after a
        /// delete.
        /// </summary>
        private VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert _Culvert = null;
        /// <summary>
        /// Designer container, released in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        
        public SurveyPassabilityControl()
        {
            InitializeComponent();
            // Applied after InitializeComponent, because the grid object only exists once that
            // method has run.
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
        }

        #region Property Grid Events
        private void _SmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            
            // Only rows tagged "Delete" act; any other hyperlink click does nothing.
            if (e.PropertyEnum.Property.Tag.ToString() == "Delete") //Is Delete Link
            {
                if (MessageBox.Show("Delete Span?", "Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) ==
                DialogResult.Yes)
                {
                    // The row id is used as the span ID, and the delete also matches SurveyID, so
                    // only a span belonging to the shown survey can match.
                    int spanID = e.PropertyEnum.Property.Id;
                    DALUtils.Inline.ExecuteNonQuery(DAL.OMDAL.ConnectionProvider, "DELETE FROM CULV_StreamCrossingSpan WHERE ID=@ID AND SurveyID=@SurveyID", "@ID", spanID, "@SurveyID", _Survey.ID);
                    // The span list is reloaded before the rebuild, so the deleted span no longer
                    // appears in PopulateData's SpanNumber 1 lookup.
                    _Survey.PopulateSpanList();
                    PopulateData(_Survey, _Culvert);
                }
            }
        }

        private void _SmartPropertyGrid_InPlaceCtrlVisible(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                // Only the up/down editor gets a double-height row; other in-place editors keep
                // the normal height.
                if (e.InPlaceCtrl is PropInPlaceUpDown)
                {
                    e.PropertyEnum.Property.HeightMultiplier = 2;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        private void _SmartPropertyGrid_InPlaceCtrlHidden(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            try
            {
                if (e.InPlaceCtrl is PropInPlaceUpDown)
                {
                    // Restores the height set when the up/down editor appeared, so a row is only
                    // tall while it is being edited.
                    e.PropertyEnum.Property.HeightMultiplier = 1;
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            try
            {
                // Only Yes/No question rows react; edits to child measurements pass through. For
                // example, setting "Is the outlet Perched?" to Yes expands the row to show Perch
                // Height, and No collapses it. For the rows added with AppendManagedProperty,
                // which hold a computed value, this expand or collapse is the handler's only
                // effect.
                if (e.PropertyEnum.Property.Id == (int) DataFields.boolChange)
                {
                    var expanded = (bool) e.PropertyEnum.Property.Value.GetValue();
                    _SmartPropertyGrid.ExpandProperty(e.PropertyEnum, expanded);
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        private void _SmartPropertyGrid_PropertyUpDown(object sender, PropertyUpDownEventArgs e)
        {
            try
            {
                // Decimal measurements step by 0.1, while the plugged percent row (twentyPercent)
                // steps by 20.
                if (e.PropertyEnum.Property.Id != (int)DataFields.twentyPercent)
                {
                    // A value of -1 is treated as 0 before stepping, so Up on -1 gives 0.1 rather
                    // than -0.9.
                    if (double.Parse(e.Value) == -1)
                        e.Value = "0";
                    e.Value = (double.Parse(e.Value) + (e.ButtonPressed == PropertyUpDownEventArgs.UpDownButtons.Up ? .1 : -.1)).ToString();
                    // Any result below zero becomes -1, the validators' lower limit. Example: 0
                    // with Down gives -0.1, which is stored as -1.
                    if (double.Parse(e.Value) < 0)
                        e.Value = "-1";
                }
                else
                {
                    // Here -1 is also treated as 0, but no lower snap follows. Stepping Down from
                    // 0 yields -20, and the row's validator set in PopulateData bounds the value
                    // to -1 through 100.
                    if (short.Parse(e.Value) == -1)
                        e.Value = "0";
                    e.Value = (short.Parse(e.Value) + (e.ButtonPressed == PropertyUpDownEventArgs.UpDownButtons.Up ? 20 : -20)).ToString();
                }
            }
            catch (Exception ex)
            {
                // Parse errors on text that is not numeric end up here and are passed to
                // DisplayException with the parent form.
                CommonUtils.DisplayException(ex, this.ParentForm);
            }
        }

        #endregion

        public void PopulateData(StreamCrossingSurvey survey,VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert)
        {
            // Stored first, so the delete handler can rebuild this same view later.
            _Survey = survey;
            _Culvert = culvert;
                      
            // Clearing makes the method repeatable: each call builds the grid from scratch instead
            // of appending to it.
            _SmartPropertyGrid.Clear();
            var category = _SmartPropertyGrid.AppendRootCategory(0, "Fish Passage Determination");
            // Bound by name to the survey's IsPerched; ResetDisplayedValues then shows the bool as
            // Yes or No.
            var boolEnum = _SmartPropertyGrid.AppendProperty(category, (int)DataFields.boolChange, "Is the outlet Perched?", survey, "IsPerched", "Is the outlet elevated above the downstream water surface?");
            boolEnum.Property.Value.ResetDisplayedValues("Yes", "No");

            // Measurement rows bind to the survey's *String properties and use the survey ID as
            // their row id, not the boolChange or twentyPercent ids the handlers check.
            var property = _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Perch Height (ft.)",survey,"PerchHeightString", "The vertical distance from the downstream water surface to the bottom of the stream crossing structure to the nearest 0.1 foot. Enter 0 if not perched.");
            // Every decimal measurement is limited to -1 through 999; -1 is also the value the
            // up/down handler snaps to below zero.
            property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
            // The editupdown feel supplies the spin buttons that raise PropertyUpDown and the
            // in-place editor events that double the row height.
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            // Each group starts collapsed whatever its Yes/No value, and stays that way until the
            // user changes it.
            _SmartPropertyGrid.ExpandProperty(boolEnum, false);

            boolEnum = _SmartPropertyGrid.AppendProperty(category, (int)DataFields.boolChange, "Is an Upstream Pond Present?", survey, "IsUpstreamPondPresent", "Is the stream channel noticeably wider directly above the crossing than in other sections of the stream?");
            boolEnum.Property.Value.ResetDisplayedValues("Yes", "No");

            property = _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Upstream Pond Length", survey, "UpstreamPondLengthString", "Measure to the nearest 0.1 foot. Estimate if unable to measure.");
            property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            property = _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Upstream Pond Width", survey, "UpstreamPondWidthString", "Measure to the nearest 0.1 foot. Estimate if unable to measure.");
            property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            _SmartPropertyGrid.ExpandProperty(boolEnum, false);

            boolEnum = _SmartPropertyGrid.AppendProperty(category, (int)DataFields.boolChange, "Is a Scour Pool Present?", survey, "IsScourPoolPresent", "Is the stream channel noticeably wider and deeper directly below the crossing than in other sections of the stream?");
            boolEnum.Property.Value.ResetDisplayedValues("Yes", "No");

            property = _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Scour Pool Length", survey, "ScourPoolLengthString", "Measure to the nearest 0.1 foot. Estimate if unable to measure.");
            property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            property = _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Scour Pool Width", survey, "ScourPoolWidthString", "Measure to the nearest 0.1 foot. Estimate if unable to measure.");
            property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            property = _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Scour Pool Depth", survey, "ScourPoolDepthString", "Measure to the nearest 0.1 foot. Estimate if unable to measure.");
            property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            _SmartPropertyGrid.ExpandProperty(boolEnum, false);

            boolEnum = _SmartPropertyGrid.AppendProperty(category, (int)DataFields.boolChange, "Is Structure fully Backwatered?", survey, "IsBackwatered", "Is the structure fully backwatered?");
            boolEnum.Property.Value.ResetDisplayedValues("Yes", "No");
            // Comment rows use a text box editor instead of the up/down feel and have no
            // validator.
            _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Backwater Comments", survey, "BackwaterComments", "Record comments related to Backwater Design.", new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
            _SmartPropertyGrid.ExpandProperty(boolEnum, false);

            boolEnum = _SmartPropertyGrid.AppendProperty(category, (int)DataFields.boolChange, "Is there evidence of Overtopping?", survey, "IsOvertopping", "Is there evidence of frequent overtopping or prior culvert wash-outs?");
            boolEnum.Property.Value.ResetDisplayedValues("Yes", "No");
            _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Overtopping Comments", survey, "OvertoppingComments", "Record comments related to evidence of overtopping or wash-outs.", new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
            _SmartPropertyGrid.ExpandProperty(boolEnum, false);

            boolEnum = _SmartPropertyGrid.AppendProperty(category, (int)DataFields.boolChange, "Is Substrate Entire Length?", survey, "IsSubstrateEntireLength", "Is there substrate through the structure's entire length?");
            boolEnum.Property.Value.ResetDisplayedValues("Yes", "No");
            _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Structure Interior", survey, "StructureInterior", "The interior characteristic of the structure.");
            _SmartPropertyGrid.ExpandProperty(boolEnum, false);

            // This question is not a stored field. It is computed at build time from two survey
            // values and added as a managed property, so it reflects them only as of this call.
            // Equal substrates read Yes.
            bool value = survey.SubstrateInStructure == survey.RiffleSubstrate;
            boolEnum = _SmartPropertyGrid.AppendManagedProperty(category, (int)DataFields.boolChange, "Does Structure Substrate match Stream?", typeof(bool), value, "Does the structure substrate match the riffle substrate?");
            boolEnum.Property.Value.ResetDisplayedValues("Yes", "No");
            _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Substrate In Structure", survey, "SubstrateInStructure", "The natural stream bed material in the structure.");
            _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Riffle Dominate Substrate", survey, "RiffleSubstrate", "The value that best describes the material on the bed of the reference riffle.");
            _SmartPropertyGrid.ExpandProperty(boolEnum, false);

            // div stays 0 when RiffleWaterDepth is zero or below, which avoids a decimal
            // divide-by-zero and makes testRatio true. Example: an outlet depth of 0.05 ft over a
            // riffle depth of 1.0 ft gives 0.05, which is under 0.1, so the row reads Yes; 0.2
            // over 1.0 gives 0.2, so No.
            decimal div = 0;
            if (survey.RiffleWaterDepth>0)
                div = survey.StructureWaterDepthOutlet/ survey.RiffleWaterDepth;
            bool testRatio = div < (decimal)0.1;
            boolEnum = _SmartPropertyGrid.AppendManagedProperty(category, (int)DataFields.boolChange, "Is Structure Water Depth/Stream Depth < 0.1?", typeof(bool), testRatio, "Is the ratio of the structure water depth to the stream water depth less than 0.1?");
            boolEnum.Property.Value.ResetDisplayedValues("Yes", "No");

            property = _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Structure Water Depth (ft.)", survey, "StructureWaterDepthOutletString", "The water depth at the outlet to the nearest 0.1 foot.");
            property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            property = _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Riffle Water Depth (ft.)", survey, "RiffleWaterDepthString", "Measure the water depth from the streambed to the water surface to the nearest 0.1 foot.");
            property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            _SmartPropertyGrid.ExpandProperty(boolEnum, false);

            // Strict comparison, computed once at build time; equal velocities read No.
            bool testVelocity = survey.StructureWaterVelocityOutlet > survey.RiffleWaterVelocity;
            boolEnum = _SmartPropertyGrid.AppendManagedProperty(category, (int)DataFields.boolChange, "Is Structure Water Velocity vs. Stream?", typeof(bool), testVelocity, "Is the structure water velocity faster than the stream water velocity?");
            boolEnum.Property.Value.ResetDisplayedValues("Yes", "No");

            property = _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Structure Water Velocity (ft/sec)", survey, "StructureWaterVelocityOutletString", "The water velocity at the outlet of the structure. Current meter required, otherwise enter velocity by dividing the length of structure by the time it took an object to float through structure.");
            property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            property = _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Riffle Water Velocity (ft/sec)", survey, "RiffleWaterVelocityString", "Measure the water velocity at the deepest point of the riffle. ");
            property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
            _SmartPropertyGrid.ExpandProperty(boolEnum, false);

            // Only spans numbered 1 get a width group. A survey with no such span shows no width
            // question, and each span numbered 1 adds its own group.
            foreach (StreamCrossingSpan streamCrossingSpan in survey.SpanList)
            {
                if (streamCrossingSpan.SpanNumber == 1)
                {
                    // Same guard as the depth ratio: a bankfull width of zero or less leaves div2
                    // at 0 and the answer Yes. Example: a span width of 4 ft over a bankfull width
                    // of 10 ft gives 0.4, which is under 0.5, so Yes.
                    decimal div2 = 0;
                    if (survey.RiffleBankFullWidth>0)
                        div2 = streamCrossingSpan.Width / survey.RiffleBankFullWidth;
                    bool testWidth = div2 < (decimal)0.5;
                    boolEnum = _SmartPropertyGrid.AppendManagedProperty(category, (int)DataFields.boolChange, "Is Structure Width/Stream Width < 0.5?", typeof(bool), testWidth, "Is the ratio of the structure width to stream bankfull width less than 0.5?");
                    boolEnum.Property.Value.ResetDisplayedValues("Yes", "No");

                    // Span rows bind to the span object itself rather than the survey, and use the
                    // span's ID as their row id.
                    property = _SmartPropertyGrid.AppendProperty(boolEnum, streamCrossingSpan.ID, "Main Span Length (ft.)", streamCrossingSpan, "LengthString", "Measure the structure length to the nearest 0.1 foot.");
                    property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
                    property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
                    
                    property = _SmartPropertyGrid.AppendProperty(boolEnum, streamCrossingSpan.ID, "Main Span Width (ft.)", streamCrossingSpan, "WidthString", "Measure the structure width to the nearest 0.1 foot.");
                    property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
                    property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

                    property = _SmartPropertyGrid.AppendProperty(boolEnum, streamCrossingSpan.ID, "Main Span Height (ft.)", streamCrossingSpan, "HeightString", "Measure the structure height to the nearest 0.1 foot.");
                    property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
                    property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

                    // Bankfull width is placed in the span group because it is the divisor of the
                    // width ratio shown there, even though it is bound to the survey.
                    property = _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Riffle Bankfull Width (ft.)", survey, "RiffleBankFullWidthString", "Measure the bankfull width of the stream, perpendicular to the direction of flow, to the nearest 0.1 foot. Bankfull width is the channel width at the point where water has filled the principal channel and just begins to flow onto the active floodplain.");
                    property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, (decimal)999);
                    property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");
                    _SmartPropertyGrid.ExpandProperty(boolEnum, false);
                }         
            }
            // Yes only when the plugged material is at the inlet and a percent above zero is
            // recorded; a plugged outlet or a 0% plug reads No.
            bool booleanPlugged = survey.PluggedLocation ==
                                       LocationPluggedCrushed.Inlet && survey.PluggedPercent > 0;

            boolEnum = _SmartPropertyGrid.AppendManagedProperty(category, (int)DataFields.boolChange, "Is Debris blocking Inlet?", typeof(bool), booleanPlugged, "Is there debris blocking the inlet?");
            boolEnum.Property.Value.ResetDisplayedValues("Yes", "No");

            // Uses twentyPercent as its row id, so PropertyUpDown steps it by 20 and parses it as
            // a short instead of a double.
            property = _SmartPropertyGrid.AppendProperty(boolEnum, (int)DataFields.twentyPercent, "Plugged %", survey, "PluggedPercentString", "The plugged percentage to the nearest 20%.");
            // The bounds are short values, matching the short parse in PropertyUpDown.
            property.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)-1, (short)100);
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            _SmartPropertyGrid.AppendProperty(boolEnum, survey.ID, "Plugged Location", survey, "PluggedLocation", "The location of the plugged material.");
            _SmartPropertyGrid.ExpandProperty(boolEnum, false);

            // Second root category; its rows sit directly under it rather than under a Yes/No
            // parent.
            category = _SmartPropertyGrid.AppendRootCategory(0, "Passability Ratings");
            // Made read-only, so the calculated value is shown here but cannot be edited.
            _SmartPropertyGrid.AppendProperty(category, survey.ID, "Calculated Passability", survey, "CalculatedPassability", "Values: 0 - Most species cannot pass at most stream flows; 0.5 - Some species cannot pass at most stream flows; 0.9 - Barrier at high flows; 1 - No passage problem; -1 - Data Incomplete.").SetPropertyReadOnly();

            // Bounded from -1 to 1 rather than to 999, and stepped by 0.1 like the measurements
            // because its id is the survey ID.
            property = _SmartPropertyGrid.AppendProperty(category, survey.ID, "User Defined Passability", survey, "DefinedPassabilityString", "Enter in a value 0-1 to the nearest 0.1.");
            property.Property.Value.Validator = new PropertyValidatorMinMaxEx((decimal)-1, decimal.One);
            property.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editupdown");

            _SmartPropertyGrid.AppendProperty(category, survey.ID, "User Defined Passability Comments", survey, "PassabilityComments", "Record comments related to Passability Determination.",new EditorAttribute(typeof(TextBoxEditor), typeof(System.Drawing.Design.UITypeEditor)));
            _SmartPropertyGrid.ExpandProperty(boolEnum, false);

            // Called last, once every row exists, and followed by Refresh so the rebuilt grid is
            // redrawn.
            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed on the managed path, while base.Dispose runs in both
            // cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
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
            this._SmartPropertyGrid.LabelColumnWidthRatio = 0.25D;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.ControlTab;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(349, 573);
            this._SmartPropertyGrid.TabIndex = 24;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.ItemCategory;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.Extended;
            this._SmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this._SmartPropertyGrid_PropertyChanged);
            this._SmartPropertyGrid.PropertyUpDown += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyUpDownEventHandler(this._SmartPropertyGrid_PropertyUpDown);
            this._SmartPropertyGrid.InPlaceCtrlVisible += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlVisibleEventHandler(this._SmartPropertyGrid_InPlaceCtrlVisible);
            this._SmartPropertyGrid.InPlaceCtrlHidden += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlHiddenEventHandler(this._SmartPropertyGrid_InPlaceCtrlHidden);
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            // 
            // SurveyPassabilityControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._SmartPropertyGrid);
            this.Name = "SurveyPassabilityControl";
            this.Size = new System.Drawing.Size(349, 573);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
