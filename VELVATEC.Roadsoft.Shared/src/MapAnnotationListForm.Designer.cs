namespace VELVATEC.Roadsoft.Shared
{
    partial class MapAnnotationListForm
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapAnnotationListForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._ChangeRequestsDataGridView = new System.Windows.Forms.DataGridView();
            this._gcolTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._gcolMapVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._gcolIsSubmitted = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._gcolCreatedDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._gcolDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._gcolPersonalNotes = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this._CloseButton = new System.Windows.Forms.Button();
            this._SaveButton = new System.Windows.Forms.Button();
            this._ApplyToMapButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ChangeRequestsDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 370F));
            this.tableLayoutPanel1.Controls.Add(this._ChangeRequestsDataGridView, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._SmartPropertyGrid, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 52F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1143, 607);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // _ChangeRequestsDataGridView
            // 
            this._ChangeRequestsDataGridView.AllowUserToAddRows = false;
            this._ChangeRequestsDataGridView.AllowUserToDeleteRows = false;
            this._ChangeRequestsDataGridView.AllowUserToResizeColumns = false;
            this._ChangeRequestsDataGridView.AllowUserToResizeRows = false;
            this._ChangeRequestsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this._ChangeRequestsDataGridView.ColumnHeadersHeight = 21;
            this._ChangeRequestsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this._ChangeRequestsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._gcolTitle,
            this._gcolMapVersion,
            this._gcolIsSubmitted,
            this._gcolCreatedDate,
            this._gcolDescription,
            this._gcolPersonalNotes});
            this.tableLayoutPanel1.SetColumnSpan(this._ChangeRequestsDataGridView, 2);
            this._ChangeRequestsDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ChangeRequestsDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this._ChangeRequestsDataGridView.Location = new System.Drawing.Point(3, 4);
            this._ChangeRequestsDataGridView.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._ChangeRequestsDataGridView.MultiSelect = false;
            this._ChangeRequestsDataGridView.Name = "_ChangeRequestsDataGridView";
            this._ChangeRequestsDataGridView.ReadOnly = true;
            this._ChangeRequestsDataGridView.RowHeadersVisible = false;
            this._ChangeRequestsDataGridView.RowHeadersWidth = 21;
            this._ChangeRequestsDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._ChangeRequestsDataGridView.RowTemplate.Height = 21;
            this._ChangeRequestsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._ChangeRequestsDataGridView.Size = new System.Drawing.Size(767, 547);
            this._ChangeRequestsDataGridView.TabIndex = 27;
            this._ChangeRequestsDataGridView.SelectionChanged += new System.EventHandler(this._ChangeRequestsDataGridView_SelectionChanged);
            // 
            // _gcolTitle
            // 
            this._gcolTitle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this._gcolTitle.DataPropertyName = "Title";
            this._gcolTitle.HeaderText = "Title";
            this._gcolTitle.Name = "_gcolTitle";
            this._gcolTitle.ReadOnly = true;
            this._gcolTitle.Width = 59;
            // 
            // _gcolMapVersion
            // 
            this._gcolMapVersion.DataPropertyName = "PRNo";
            this._gcolMapVersion.HeaderText = "PRNo";
            this._gcolMapVersion.Name = "_gcolMapVersion";
            this._gcolMapVersion.ReadOnly = true;
            this._gcolMapVersion.Width = 68;
            // 
            // _gcolIsSubmitted
            // 
            this._gcolIsSubmitted.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this._gcolIsSubmitted.DataPropertyName = "RoadName";
            this._gcolIsSubmitted.HeaderText = "Road Name";
            this._gcolIsSubmitted.Name = "_gcolIsSubmitted";
            this._gcolIsSubmitted.ReadOnly = true;
            this._gcolIsSubmitted.Width = 105;
            // 
            // _gcolCreatedDate
            // 
            this._gcolCreatedDate.DataPropertyName = "CreatedDate";
            this._gcolCreatedDate.HeaderText = "Created Date";
            this._gcolCreatedDate.Name = "_gcolCreatedDate";
            this._gcolCreatedDate.ReadOnly = true;
            this._gcolCreatedDate.Width = 115;
            // 
            // _gcolDescription
            // 
            this._gcolDescription.DataPropertyName = "CreatedBy";
            this._gcolDescription.HeaderText = "Created By";
            this._gcolDescription.Name = "_gcolDescription";
            this._gcolDescription.ReadOnly = true;
            this._gcolDescription.Width = 101;
            // 
            // _gcolPersonalNotes
            // 
            this._gcolPersonalNotes.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._gcolPersonalNotes.DataPropertyName = "Notes";
            this._gcolPersonalNotes.HeaderText = "Notes";
            this._gcolPersonalNotes.Name = "_gcolPersonalNotes";
            this._gcolPersonalNotes.ReadOnly = true;
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 90;
            this._SmartPropertyGrid.CommentsVisibility = true;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.LabelColumnWidthRatio = 0.35D;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(776, 4);
            this._SmartPropertyGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.TabKey;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.ShowAdditionalIndentation = true;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(364, 547);
            this._SmartPropertyGrid.TabIndex = 5;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeyWithAutoFocus;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValuesAndLabels;
            this._SmartPropertyGrid.PropertySelected += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertySelectedEventHandler(this._SmartPropertyGrid_PropertySelected);
            this._SmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this._SmartPropertyGrid_PropertyChanged);
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            // 
            // flowLayoutPanel1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 2);
            this.flowLayoutPanel1.Controls.Add(this._CloseButton);
            this.flowLayoutPanel1.Controls.Add(this._SaveButton);
            this.flowLayoutPanel1.Controls.Add(this._ApplyToMapButton);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(229, 559);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.flowLayoutPanel1.Size = new System.Drawing.Size(911, 44);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // _CloseButton
            // 
            this._CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._CloseButton.AutoSize = true;
            this._CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CloseButton.Location = new System.Drawing.Point(824, 4);
            this._CloseButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._CloseButton.Name = "_CloseButton";
            this._CloseButton.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._CloseButton.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this._CloseButton.Size = new System.Drawing.Size(84, 38);
            this._CloseButton.TabIndex = 9;
            this._CloseButton.Text = "&Close";
            this._CloseButton.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this._CloseButton.UseVisualStyleBackColor = true;
            this._CloseButton.Click += new System.EventHandler(this._CloseButton_Click);
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._SaveButton.AutoSize = true;
            this._SaveButton.Location = new System.Drawing.Point(738, 4);
            this._SaveButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SaveButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._SaveButton.Size = new System.Drawing.Size(80, 38);
            this._SaveButton.TabIndex = 8;
            this._SaveButton.Text = "&Save";
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
            // 
            // _ApplyToMapButton
            // 
            this._ApplyToMapButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._ApplyToMapButton.AutoSize = true;
            this._ApplyToMapButton.Location = new System.Drawing.Point(603, 4);
            this._ApplyToMapButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._ApplyToMapButton.Name = "_ApplyToMapButton";
            this._ApplyToMapButton.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._ApplyToMapButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this._ApplyToMapButton.Size = new System.Drawing.Size(129, 38);
            this._ApplyToMapButton.TabIndex = 10;
            this._ApplyToMapButton.Text = "&Apply to Map";
            this._ApplyToMapButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ApplyToMapButton.UseVisualStyleBackColor = true;
            this._ApplyToMapButton.Click += new System.EventHandler(this._ApplyToMapButton_Click);
            // 
            // MapAnnotationListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1143, 607);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.Icon = global::VELVATEC.Roadsoft.Shared.Properties.Resources.Doc_Info;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimizeBox = false;
            this.Name = "MapAnnotationListForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Map Annotations";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.Shown += new System.EventHandler(this.Form_Shown);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._ChangeRequestsDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private System.Windows.Forms.DataGridView _ChangeRequestsDataGridView;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button _CloseButton;
        private System.Windows.Forms.Button _SaveButton;
        private System.Windows.Forms.Button _ApplyToMapButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn _gcolTitle;
        private System.Windows.Forms.DataGridViewTextBoxColumn _gcolMapVersion;
        private System.Windows.Forms.DataGridViewTextBoxColumn _gcolIsSubmitted;
        private System.Windows.Forms.DataGridViewTextBoxColumn _gcolCreatedDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn _gcolDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn _gcolPersonalNotes;
    }
}
