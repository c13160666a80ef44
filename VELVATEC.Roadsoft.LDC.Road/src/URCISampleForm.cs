/*
 * Shows and edits one URCI sample taken from a data manager, using three views: a header property
 * grid for the location and sample fields, a second property grid that lists each distress with
 * its severity and quantity, and a totals flex grid. When the manager raises its selection-changed
 * event, all three views are rebuilt. A change to width, severity or quantity recomputes density
 * and deduct values on the affected distress records and saves them. ResetCalculations then
 * recomputes the sample's totals, saves the sample and rebuilds all three views. The add and
 * delete distress links appear only while the sample is new.
 */
using System;
using System.Text;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Road.OM;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared;
using DALRINOR.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Road
{
    /// <summary>
    /// form used to manage URCI Samples
    /// </summary>
    public class URCISampleForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Holds the shared current sample that every handler reads through CurrentURCISample; the
        /// form subscribes to it in the constructor and unsubscribes in Dispose.
        /// </summary>
        private URCISampleDataManager _URCISampleDataManager;

        /// <summary>
        /// delete request event
        /// </summary>
        public event EventHandler DeleteRequest;

        /// <summary>
        /// fire delete request event
        /// </summary>
        private void OnDeleteRequest()
        {
            // The null-conditional invoke does nothing when no handler is attached.
            DeleteRequest?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="dataManager"> URCISampleData manager</param>
        internal URCISampleForm(URCISampleDataManager dataManager)
        {
            // InitializeComponent must run first because it creates the grids that the populate
            // calls below fill.
            InitializeComponent();
            _URCISampleDataManager = dataManager;
            _URCISampleDataManager.URCISampleSelectionChanged += _URCISampleDataManager_SampleSelectionChanged;
            // The style is applied before the first population, so the header grid is built
            // already styled.
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithoutComments);
            PopulateData();
            PopulateURCICalculationGrid();
            PopulateTotalsFlexGrid();
        }

        /// <summary>
        /// handler for smart propertygrid property changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _SmartPropertyGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //if the haven't set the property tag then return
            if(e.PropertyEnum.Property.Tag == null)
                return;

            int id = e.PropertyEnum.Property.Id;
            switch(e.PropertyEnum.Property.Tag.ToString())
            {
                case "Width":
                    // The new width is stored before the area is derived, because the area
                    // calculation reads Width back from the sample together with BMP and EMP.
                    short width = (short)e.PropertyEnum.Property.Value.GetValue();
                    _URCISampleDataManager.CurrentURCISample.Width = width;
                    // The area depends on width and the BMP to EMP length, so every width edit
                    // must recompute it before any distress value that uses the area.
                    _URCISampleDataManager.CurrentURCISample.Area = (short)URCIUtils.GetAreaInSquareFeet(_URCISampleDataManager.CurrentURCISample.Width, _URCISampleDataManager.CurrentURCISample.BMP, _URCISampleDataManager.CurrentURCISample.EMP);

                    //now need to look through each sample data and update the dependant on the area
                    foreach(URCISampleData sampleData in URCISampleData.GetSampleDataList(_URCISampleDataManager.CurrentURCISample.ID))
                    {
                        // Rutting distresses always get a density of zero, but their deduct value
                        // is still recomputed below from the new area and the stored quantity.
                        if(sampleData.DistressType == URCI_DistressType.Rutting)
                        {
                            sampleData.Density = 0;
                        }
                        else
                        {
                            sampleData.Density = (decimal)URCIUtils.GetDensity(_URCISampleDataManager.CurrentURCISample.Area, (double)sampleData.Quantity);
                        }
                        sampleData.DeductValue = URCIUtils.GetDeductValue(sampleData.DistressType, sampleData.Severity, _URCISampleDataManager.CurrentURCISample.Area, (double)sampleData.Quantity);
                        // Each distress record is saved on its own, so the totals in
                        // ResetCalculations see the updated deduct values.
                        sampleData.Save();
                    }

                    // This also rebuilds the header grid that raised this event, so the refreshed
                    // Area shows at once.
                    ResetCalculations();

                    break;
            }
        }

        /// <summary>
        /// handler for _URCISampleDataManager SampleSelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _URCISampleDataManager_SampleSelectionChanged(object sender, EventArgs e)
        {
            // The views are rebuilt in the same order as in the constructor; each populate call
            // handles a null current sample itself.
            PopulateData();
            PopulateURCICalculationGrid();
            PopulateTotalsFlexGrid();
        }

        /// <summary>
        /// handles the smart propertygrid hyper link property clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _URCISmartPropertyGrid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            int id = e.PropertyEnum.Property.Id;
            switch(e.PropertyEnum.Property.Tag.ToString())
            {
                //user wants to delete a distress
                case "Delete":
                    // Answering No leaves the record and all views untouched.
                    if(MessageBox.Show("Delete Distress?", "Delete Distress", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                        return;
                    // The id here is the distress record ID, because the Delete link is appended
                    // with urciSampleData.ID in PopulateURCICalculationGrid.
                    URCISampleData sampleData = URCISampleData.GetSampleData(id, _URCISampleDataManager.CurrentURCISample.ID);
                    sampleData.Delete();
                    ResetCalculations();
                    return;
                case "Add":
                    // The dialog receives the current sample, so any distress it adds belongs to
                    // that sample.
                    using(URCIAddDistressForm frm = new URCIAddDistressForm(_URCISampleDataManager.CurrentURCISample))
                    {
                        frm.ShowDialog(this);
                        // Totals are recomputed and the views rebuilt after the dialog closes,
                        // whatever the dialog result, so a new distress appears without a
                        // reselect.
                        ResetCalculations();
                    }
                    return;
            }
        }

        /// <summary>
        /// handler for urci smart propertygrid property changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _URCISmartPropertyGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //if the haven't set the property tag then return
            if(e.PropertyEnum.Property.Tag == null)
                return;

            int id = e.PropertyEnum.Property.Id;
            // Severity and Quantity rows carry the distress record ID, so this lookup returns the
            // record being edited; it is fetched once so both cases and the Save below share it.
            URCISampleData sampleData = URCISampleData.GetSampleData(id, _URCISampleDataManager.CurrentURCISample.ID);

            switch(e.PropertyEnum.Property.Tag.ToString())
            {
                //handle severity change
                case "Severity":
                    // The deduct value is computed with the new severity passed in explicitly,
                    // before it is stored on sampleData. It is based on the sample area and the
                    // quantity already stored for that distress.
                    URCI_Severity severity = (URCI_Severity)e.PropertyEnum.Property.Value.GetValue();
                    sampleData.DeductValue = URCIUtils.GetDeductValue(sampleData.DistressType, severity, _URCISampleDataManager.CurrentURCISample.Area, (double)sampleData.Quantity);
                    sampleData.Severity = severity;

                    break;

                //handle quantity change
                case "Quantity":
                    // Density and deduct value take the new quantity as an argument, so they are
                    // computed before it is stored; the Quantity row is read-only for Rutting,
                    // which keeps rutting density out of this path.
                    decimal quantity = (decimal)e.PropertyEnum.Property.Value.GetValue();

                    sampleData.Density = (decimal)URCIUtils.GetDensity(_URCISampleDataManager.CurrentURCISample.Area, (double)quantity);
                    sampleData.DeductValue = URCIUtils.GetDeductValue(sampleData.DistressType, sampleData.Severity, _URCISampleDataManager.CurrentURCISample.Area, (double)quantity);
                    sampleData.Quantity = quantity;
                    break;
            }

            // Saving before ResetCalculations lets the sample totals include the changed distress.
            sampleData.Save();
            ResetCalculations();

            //rebind all the data
            PropertyEnumerator distressEnumerator = _URCISmartPropertyGrid.FindProperty(id);
            // ResetCalculations has already rebuilt the grid, so the row is found again by its
            // record ID and expanded to keep the edited distress open.
            _URCISmartPropertyGrid.ExpandProperty(distressEnumerator, true);
        }

        /// <summary>
        /// populates the data in the Smart PropertyGrid
        /// </summary>
        private void PopulateData()
        {
            //clear out and then bind
            _SmartPropertyGrid.Clear();

            //if we don't have any records then return
            if(_URCISampleDataManager.CurrentURCISample == null)
            {
                // A placeholder category replaces the fields when there is no current sample, and
                // nothing further is bound.
                PropertyEnumerator enumerator = _SmartPropertyGrid.AppendRootCategory(0, "No URCI Sample Selected");
                return;
            }

            PropertyEnumerator root = _SmartPropertyGrid.AppendRootCategory(0, "Location Information");
            // The road segment is a display-only text built as name, BMP and EMP, for example
            // "Main 0.5 - 1.2", and shown with the "button" feel.
            _SmartPropertyGrid.AppendManagedProperty(root, 0, "Road Segment", typeof(string), _URCISampleDataManager.CurrentURCISample.PR.Name + " " + _URCISampleDataManager.CurrentURCISample.BMP.ToString() + " - " + _URCISampleDataManager.CurrentURCISample.EMP.ToString(), "").Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("button");
            _SmartPropertyGrid.AppendProperty(root, 0, "Date", _URCISampleDataManager.CurrentURCISample, "InspectionDate", "");
            // The "Width" tag is what routes edits of this row to the width case in
            // _SmartPropertyGrid_PropertyChanged; rows without a tag are ignored there.
            _SmartPropertyGrid.AppendProperty(root, 0, "Width of Sample", _URCISampleDataManager.CurrentURCISample, "Width", "").Property.Tag = "Width";
            // Area is derived from width and segment length, so it is read-only here and only
            // changes through the width path.
            _SmartPropertyGrid.AppendProperty(root, 0, "Area of Sample", _URCISampleDataManager.CurrentURCISample, "Area", "").SetPropertyReadOnly();
            _SmartPropertyGrid.AppendProperty(root, 0, "Inspector", _URCISampleDataManager.CurrentURCISample, "Inspector", "");
            _SmartPropertyGrid.AppendProperty(root, 0, "Remarks", _URCISampleDataManager.CurrentURCISample, "Remarks", "");

            //if the sample exists then mark as read only
            if(!_URCISampleDataManager.CurrentURCISample.IsNew)
                root.SetPropertyReadOnly();

            // The grid is expanded and the label column sized again after each rebuild, because
            // Clear discards the earlier layout.
            _SmartPropertyGrid.ExpandAllProperties(true);
            _SmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// populates the urci calculation smart propertygrid
        /// </summary>
        private void PopulateURCICalculationGrid()
        {
            //clear out and then bind
            _URCISmartPropertyGrid.Clear();

            // if we don't have any records then return
            if(_URCISampleDataManager.CurrentURCISample == null)
            {
                // With no sample, only the placeholder is shown and the label column is still
                // adjusted to fit it.
                PropertyEnumerator enumerator = _URCISmartPropertyGrid.AppendRootCategory(0, "No URCI Sample Selected");
                _URCISmartPropertyGrid.AdjustLabelColumn();
                return;
            }

            //bind each
            PropertyEnumerator root = _URCISmartPropertyGrid.AppendRootCategory(0, "Distress Quantity, Severity and Calculations");

            //check if we have to add a new property
            if(_URCISampleDataManager.CurrentURCISample.IsNew)
                _URCISmartPropertyGrid.AppendHyperLinkProperty(root, 0, "Add New Distress...", "").Property.Tag = "Add";

            // Each distress becomes a parent row, with editable Severity and Quantity children,
            // all keyed by the record ID that the event handlers use for lookup.
            foreach(URCISampleData urciSampleData in URCISampleData.GetSampleDataList(_URCISampleDataManager.CurrentURCISample.ID))
            {
                // The summary text is built from stored values, for example "Density: 2.5 - Deduct
                // Value: 10", so it changes only when the grid is rebuilt.
                PropertyEnumerator distressEnumerator = _URCISmartPropertyGrid.AppendManagedProperty(root, urciSampleData.ID, urciSampleData.DistressType.ToString(), typeof(string), "Density: " + urciSampleData.Density.ToString() + " - Deduct Value: " + urciSampleData.DeductValue.ToString(), "");

                //editable properties
                PropertyEnumerator distressProperty = _URCISmartPropertyGrid.AppendProperty(distressEnumerator, urciSampleData.ID, "Severity", urciSampleData, "Severity", "");
                // The tags select the Severity or Quantity case in
                // _URCISmartPropertyGrid_PropertyChanged.
                distressProperty.Property.Tag = "Severity";
                distressProperty = _URCISmartPropertyGrid.AppendProperty(distressEnumerator, urciSampleData.ID, "Quantity", urciSampleData, "Quantity", "");
                distressProperty.Property.Tag = "Quantity";

                //if we have a rutting type then need to make the quantity readonly
                if(urciSampleData.DistressType == URCI_DistressType.Rutting)
                    distressProperty.SetPropertyReadOnly();

                //check if we have to add a new property
                if(_URCISampleDataManager.CurrentURCISample.IsNew)
                    _URCISmartPropertyGrid.AppendHyperLinkProperty(distressProperty, urciSampleData.ID, "Delete Distress...", "").Property.Tag = "Delete";
                else
                    distressEnumerator.SetPropertyReadOnly();

                // Every distress row is expanded, so its Severity and Quantity children show
                // without a click.
                _URCISmartPropertyGrid.ExpandProperty(distressEnumerator, true);
            }

            _URCISmartPropertyGrid.AdjustLabelColumn();
        }

        /// <summary>
        /// populates the flex grid that holds the total data
        /// </summary>
        private void PopulateTotalsFlexGrid()
        {
            // Painting is suspended while rows and columns are reset, and resumed once the detail
            // row is added.
            this._TotalsC1FlexGrid.Redraw = false;
            this._TotalsC1FlexGrid.ClipSeparators = "\t\n";
            // Cutting the grid back to the header row drops the previous detail row, so repeated
            // calls do not stack totals.
            this._TotalsC1FlexGrid.Rows.Count = 1;	//we need only header and 1 detail row
            this._TotalsC1FlexGrid.Cols.Count = 4;
            this._TotalsC1FlexGrid.Rows.Fixed = 1;	//we need only the header fixed
            this._TotalsC1FlexGrid.Cols.Fixed = 1;
            if(_URCISampleDataManager.CurrentURCISample != null)
                this._TotalsC1FlexGrid.AddItem(_URCISampleDataManager.CurrentURCISample.TotalDeductValue.ToString() + "\t" + _URCISampleDataManager.CurrentURCISample.qValue.ToString() + "\t" + _URCISampleDataManager.CurrentURCISample.URCI.ToString() + "\t" + _URCISampleDataManager.CurrentURCISample.RatingDescription, 1);
            this._TotalsC1FlexGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this._TotalsC1FlexGrid.Redraw = true;
            // Disabling the grid makes the totals display-only.
            this._TotalsC1FlexGrid.Enabled = false;
        }

        #region Private Methods

        /// <summary>
        /// based on the data records re-populates the current sample record and calculations
        /// </summary>
        private void ResetCalculations()
        {
            // qValue and the total deduct value are computed first, because GetURCIValues derives
            // the URCI and its rating description from both.
            _URCISampleDataManager.CurrentURCISample.qValue = _URCISampleDataManager.CurrentURCISample.GetqValue();
            _URCISampleDataManager.CurrentURCISample.TotalDeductValue = _URCISampleDataManager.CurrentURCISample.GetTotalDeductValue();
            URCIUtils.GetURCIValues(_URCISampleDataManager.CurrentURCISample.TotalDeductValue, _URCISampleDataManager.CurrentURCISample.qValue, out short urci, out string description) ;
            _URCISampleDataManager.CurrentURCISample.URCI = urci;
            _URCISampleDataManager.CurrentURCISample.RatingDescription = description;
            // The sample is saved before the views are rebuilt, so all three show the recomputed
            // totals.
            _URCISampleDataManager.CurrentURCISample.Save();
            PopulateURCICalculationGrid();
            PopulateTotalsFlexGrid();
            PopulateData();
        }

        #endregion Private Methods

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribing from the manager, whatever the disposing flag, stops its selection
            // event from repopulating grids on a disposed form and releases the manager's
            // reference to this form.
            _URCISampleDataManager.URCISampleSelectionChanged -= _URCISampleDataManager_SampleSelectionChanged;
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(URCISampleForm));
            this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._URCISmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._TotalsC1FlexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._TableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._URCISmartPropertyGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._TotalsC1FlexGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _TableLayoutPanel
            // 
            this._TableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TableLayoutPanel.ColumnCount = 1;
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.Controls.Add(this._URCISmartPropertyGrid, 0, 3);
            this._TableLayoutPanel.Controls.Add(this._TotalsC1FlexGrid, 0, 4);
            this._TableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._TableLayoutPanel.Name = "_TableLayoutPanel";
            this._TableLayoutPanel.RowCount = 5;
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 135F));
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this._TableLayoutPanel.Size = new System.Drawing.Size(337, 394);
            this._TableLayoutPanel.TabIndex = 0;
            // 
            // _URCISmartPropertyGrid
            // 
            this._URCISmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._URCISmartPropertyGrid.CommentsHeight = 70;
            this._URCISmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._URCISmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._URCISmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._URCISmartPropertyGrid.Location = new System.Drawing.Point(3, 138);
            this._URCISmartPropertyGrid.Name = "_URCISmartPropertyGrid";
            this._URCISmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.Advanced;
            this._URCISmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._URCISmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._URCISmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._URCISmartPropertyGrid.Size = new System.Drawing.Size(331, 203);
            this._URCISmartPropertyGrid.TabIndex = 9;
            this._URCISmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.AfterLastProperty;
            this._URCISmartPropertyGrid.Text = "propertyGrid1";
            this._URCISmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.Controls;
            this._URCISmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this._URCISmartPropertyGrid_PropertyChanged);
            this._URCISmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._URCISmartPropertyGrid_HyperLinkPropertyClicked);
            // 
            // _TotalsC1FlexGrid
            // 
            this._TotalsC1FlexGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this._TotalsC1FlexGrid.AllowEditing = false;
            this._TotalsC1FlexGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this._TotalsC1FlexGrid.ColumnInfo = resources.GetString("_TotalsC1FlexGrid.ColumnInfo");
            this._TotalsC1FlexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TotalsC1FlexGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._TotalsC1FlexGrid.Location = new System.Drawing.Point(3, 347);
            this._TotalsC1FlexGrid.Name = "_TotalsC1FlexGrid";
            this._TotalsC1FlexGrid.Rows.Count = 1;
            this._TotalsC1FlexGrid.Rows.DefaultSize = 19;
            this._TotalsC1FlexGrid.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this._TotalsC1FlexGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
            this._TotalsC1FlexGrid.Size = new System.Drawing.Size(331, 44);
            this._TotalsC1FlexGrid.StyleInfo = resources.GetString("_TotalsC1FlexGrid.StyleInfo");
            this._TotalsC1FlexGrid.TabIndex = 8;
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 3);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.Advanced;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(331, 129);
            this._SmartPropertyGrid.TabIndex = 5;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.AfterLastProperty;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.Controls;
            this._SmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this._SmartPropertyGrid_PropertyChanged);
            // 
            // URCISampleForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(337, 394);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._TableLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "URCISampleForm";
            this.Text = "Unsurfaced Road Inspection";
            this._TableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._URCISmartPropertyGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._TotalsC1FlexGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _TableLayoutPanel;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private C1.Win.C1FlexGrid.C1FlexGrid _TotalsC1FlexGrid;
        private VisualHint.SmartPropertyGrid.PropertyGrid _URCISmartPropertyGrid;

        #endregion
    }
}
