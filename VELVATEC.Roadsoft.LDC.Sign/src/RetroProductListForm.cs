/*
 * A modal dialog for choosing a retroreflectivity product. On Load it fetches all products with
 * RetroProduct.GetRetroProducts, binds them to a read-only, single-row-selection grid, and
 * highlights the product passed to the constructor. A mouse click on a row stores that row's bound
 * product in _RetroProduct, which the RetroProduct property returns. OK and Cancel only set
 * DialogResult and close, so the property keeps the last clicked product even after Cancel;
 * callers should check DialogResult first. Exceptions in the handlers are shown with
 * CommonUtils.DisplayException instead of being rethrown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Common.Utils;

namespace VELVATEC.Roadsoft.LDC.Sign {
    using VELVATEC.Roadsoft.Shared;
    using VELVATEC.Roadsoft.Sign.PCL.OM;

    /// <summary>
    /// Lets the user pick a retroreflectivity product from the list of known products.
    /// </summary>
    internal class RetroProductListForm : RSLDCBaseForm {
        /// <summary>
        /// Kept as a field so PopulateGrid can search it with IndexOf for the preselected product.
        /// </summary>
        private BindingList<RetroProduct> _RetroProducts;
        /// <summary>
        /// Holds the selection: first the constructor argument, then each row the user clicks.
        /// </summary>
        private RetroProduct _RetroProduct;

        private IContainer components;
        private DataGridView _ProductDataGridView;
        private Button _OKButton;
        private Button _CancelButton;
        private DataGridViewTextBoxColumn Manufacturer;
        private DataGridViewTextBoxColumn BrandName;
        private DataGridViewTextBoxColumn SeriesNumber;
        private DataGridViewTextBoxColumn Warranty;
        private DataGridViewTextBoxColumn RetroType;
        private DataGridViewTextBoxColumn CurrentLotNumber;
        private TableLayoutPanel _RooTTableLayoutPanel;
        private TableLayoutPanel _ButtonsTableLayoutPanel;

        public RetroProductListForm() {
            this.InitializeComponent();
            this._OKButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept;
            this._CancelButton.Image = VELVATEC.Roadsoft.Shared.Properties.Resources.cancel;

            // Only the designer columns appear, and each maps to a product property through its
            // DataPropertyName.
            this._ProductDataGridView.AutoGenerateColumns = false;
            DALRINOR.WinForms.Controls.Utilities.SetDataGridViewDefaults(this._ProductDataGridView);
        }

        public RetroProductListForm(RetroProduct retroProduct)
            : this() {
            // Only stored here, because the grid has no rows until Load runs PopulateGrid.
            this._RetroProduct = retroProduct;
        }

        #region Event Handlers
        private void RetroProductListForm_Load(object sender, EventArgs e) {
            try {
                this.PopulateGrid();
            }
            catch (Exception x) {
                CommonUtils.DisplayException(x, this);
            }
        }

        private void _ProductDataGridView_MouseDown(object sender, MouseEventArgs e) {
            try {
                // Clicks on an empty grid are ignored. Only mouse clicks update the selection, so
                // keyboard moves leave _RetroProduct unchanged.
                if(this._ProductDataGridView.SelectedRows.Count < 1) {
                    return;
                }
                var hit = this._ProductDataGridView.HitTest(e.X, e.Y);
                // HitTest returns -1 for clicks on the column headers or the blank area below the
                // last row.
                if(hit.RowIndex == -1) {
                    return;
                }

                // MultiSelect is off, so after clearing, SelectedRows[0] is always the clicked
                // row.
                this._ProductDataGridView.ClearSelection();
                this._ProductDataGridView.Rows[hit.RowIndex].Selected = true;
                DataGridViewRow row = this._ProductDataGridView.SelectedRows[0];
                this._RetroProduct = (RetroProduct)row.DataBoundItem;

            }
            catch (Exception x) {
                CommonUtils.DisplayException(x, this);
            }
        }

        private void _OKButton_Click(object sender, EventArgs e) {
            try {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception x) {
                CommonUtils.DisplayException(x, this);
            }
        }

        private void _CancelButton_Click(object sender, EventArgs e) {
            try {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch(Exception x) {
                CommonUtils.DisplayException(x, this);
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the selected retroreflectivity product.
        /// </summary>
        public RetroProduct RetroProduct {
            get { return this._RetroProduct; }
            set {
                // This is a reference comparison. Setting the property after Load does not move
                // the grid highlight.
                if(this._RetroProduct != value) {
                    this._RetroProduct = value;
                }
            }
        }
        #endregion

        #region Private Methods
        private void PopulateGrid() {
            this._RetroProducts = new BindingList<RetroProduct>(RetroProduct.GetRetroProducts());
            this._ProductDataGridView.DataSource = this._RetroProducts;
            if(this._RetroProduct != null) {
                this._ProductDataGridView.ClearSelection();
                // IndexOf matches by Equals, so the preset product must equal one of the fetched
                // items. A result of -1 makes the Rows indexer throw, and the Load handler catches
                // and displays that exception.
                var index = this._RetroProducts.IndexOf(this._RetroProduct);
                this._ProductDataGridView.Rows[index].Selected = true;
                
                // Displayed is false when the row is scrolled out of view. Making it the first
                // visible row brings it on screen.
                if(!this._ProductDataGridView.Rows[index].Displayed) {
                    this._ProductDataGridView.FirstDisplayedScrollingRowIndex = this._ProductDataGridView.Rows[index].Index;
                }
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer's component container before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The root panel gives row 0 (the grid) 100 percent of the height and sizes row 1 (the
        /// buttons) to its content.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RetroProductListForm));
            this._ProductDataGridView = new System.Windows.Forms.DataGridView();
            this._OKButton = new System.Windows.Forms.Button();
            this._CancelButton = new System.Windows.Forms.Button();
            this._RooTTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._ButtonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Manufacturer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BrandName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SeriesNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Warranty = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RetroType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CurrentLotNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this._ProductDataGridView)).BeginInit();
            this._RooTTableLayoutPanel.SuspendLayout();
            this._ButtonsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _ProductDataGridView
            // 
            this._ProductDataGridView.AllowUserToAddRows = false;
            this._ProductDataGridView.AllowUserToDeleteRows = false;
            this._ProductDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this._ProductDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._ProductDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Manufacturer,
            this.BrandName,
            this.SeriesNumber,
            this.Warranty,
            this.RetroType,
            this.CurrentLotNumber});
            this._ProductDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ProductDataGridView.Location = new System.Drawing.Point(3, 3);
            this._ProductDataGridView.MultiSelect = false;
            this._ProductDataGridView.Name = "_ProductDataGridView";
            this._ProductDataGridView.ReadOnly = true;
            this._ProductDataGridView.RowHeadersWidth = 21;
            this._ProductDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._ProductDataGridView.Size = new System.Drawing.Size(644, 503);
            this._ProductDataGridView.TabIndex = 0;
            this._ProductDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this._ProductDataGridView_MouseDown);
            // 
            // _OKButton
            // 
            this._OKButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._OKButton.AutoSize = true;
            this._OKButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._OKButton.Location = new System.Drawing.Point(495, 4);
            this._OKButton.MinimumSize = new System.Drawing.Size(70, 60);
            this._OKButton.Name = "_OKButton";
            this._OKButton.Padding = new System.Windows.Forms.Padding(2);
            this._OKButton.Size = new System.Drawing.Size(70, 60);
            this._OKButton.TabIndex = 31;
            this._OKButton.Text = "&OK";
            this._OKButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._OKButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
            // 
            // _CancelButton
            // 
            this._CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._CancelButton.AutoSize = true;
            this._CancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._CancelButton.Location = new System.Drawing.Point(571, 4);
            this._CancelButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Padding = new System.Windows.Forms.Padding(2);
            this._CancelButton.Size = new System.Drawing.Size(70, 60);
            this._CancelButton.TabIndex = 32;
            this._CancelButton.Text = "&Cancel";
            this._CancelButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CancelButton.UseVisualStyleBackColor = true;
            this._CancelButton.Click += new System.EventHandler(this._CancelButton_Click);
            // 
            // _RooTTableLayoutPanel
            // 
            this._RooTTableLayoutPanel.ColumnCount = 1;
            this._RooTTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._RooTTableLayoutPanel.Controls.Add(this._ButtonsTableLayoutPanel, 0, 1);
            this._RooTTableLayoutPanel.Controls.Add(this._ProductDataGridView, 0, 0);
            this._RooTTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RooTTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RooTTableLayoutPanel.Name = "_RooTTableLayoutPanel";
            this._RooTTableLayoutPanel.RowCount = 2;
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RooTTableLayoutPanel.Size = new System.Drawing.Size(650, 583);
            this._RooTTableLayoutPanel.TabIndex = 6;
            // 
            // _ButtonsTableLayoutPanel
            // 
            this._ButtonsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._ButtonsTableLayoutPanel.ColumnCount = 2;
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.Controls.Add(this._CancelButton, 1, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._OKButton, 0, 0);
            this._ButtonsTableLayoutPanel.Location = new System.Drawing.Point(3, 512);
            this._ButtonsTableLayoutPanel.Name = "_ButtonsTableLayoutPanel";
            this._ButtonsTableLayoutPanel.RowCount = 1;
            this._ButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ButtonsTableLayoutPanel.Size = new System.Drawing.Size(644, 68);
            this._ButtonsTableLayoutPanel.TabIndex = 6;
            // 
            // Manufacturer
            // 
            this.Manufacturer.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Manufacturer.DataPropertyName = "Manufacturer";
            this.Manufacturer.HeaderText = "Manufacturer";
            this.Manufacturer.Name = "Manufacturer";
            this.Manufacturer.ReadOnly = true;
            // 
            // BrandName
            // 
            this.BrandName.DataPropertyName = "BrandName";
            this.BrandName.HeaderText = "Brand Name";
            this.BrandName.Name = "BrandName";
            this.BrandName.ReadOnly = true;
            this.BrandName.Width = 91;
            // 
            // SeriesNumber
            // 
            this.SeriesNumber.DataPropertyName = "SeriesNumber";
            this.SeriesNumber.HeaderText = "Series Number";
            this.SeriesNumber.Name = "SeriesNumber";
            this.SeriesNumber.ReadOnly = true;
            this.SeriesNumber.Width = 101;
            // 
            // Warranty
            // 
            this.Warranty.DataPropertyName = "Warranty";
            this.Warranty.HeaderText = "Warranty";
            this.Warranty.Name = "Warranty";
            this.Warranty.ReadOnly = true;
            this.Warranty.Width = 75;
            // 
            // RetroType
            // 
            this.RetroType.DataPropertyName = "RetroType";
            this.RetroType.HeaderText = "ASTM Type";
            this.RetroType.Name = "RetroType";
            this.RetroType.ReadOnly = true;
            this.RetroType.Width = 89;
            // 
            // CurrentLotNumber
            // 
            this.CurrentLotNumber.DataPropertyName = "CurrentLotNumber";
            this.CurrentLotNumber.HeaderText = "Lot #";
            this.CurrentLotNumber.Name = "CurrentLotNumber";
            this.CurrentLotNumber.ReadOnly = true;
            this.CurrentLotNumber.Width = 57;
            // 
            // RetroProductListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(650, 583);
            this.Controls.Add(this._RooTTableLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RetroProductListForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RetroReflectivity Products";
            this.Load += new System.EventHandler(this.RetroProductListForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._ProductDataGridView)).EndInit();
            this._RooTTableLayoutPanel.ResumeLayout(false);
            this._ButtonsTableLayoutPanel.ResumeLayout(false);
            this._ButtonsTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
