namespace VELVATEC.Roadsoft.Shared
{
   partial class FWChangeListForm
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FWChangeListForm));
         this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
         this._SubmitAllButton = new System.Windows.Forms.Button();
         this._ChangeRequestsDataGridView = new System.Windows.Forms.DataGridView();
         this._gcolTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this._gcolCreatedDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this._gcolDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this._gcolPersonalNotes = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this._gcolMapVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this._gcolIsSubmitted = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this._gcolSubmissionDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
         this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
         this._CloseButton = new System.Windows.Forms.Button();
         this._SaveButton = new System.Windows.Forms.Button();
         this._ApplyToMapButton = new System.Windows.Forms.Button();
         this._RemoveFromMapButton = new System.Windows.Forms.Button();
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
         this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 317F));
         this.tableLayoutPanel1.Controls.Add(this._SubmitAllButton, 0, 1);
         this.tableLayoutPanel1.Controls.Add(this._ChangeRequestsDataGridView, 0, 0);
         this.tableLayoutPanel1.Controls.Add(this._SmartPropertyGrid, 2, 0);
         this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 1);
         this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
         this.tableLayoutPanel1.Name = "tableLayoutPanel1";
         this.tableLayoutPanel1.RowCount = 2;
         this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
         this.tableLayoutPanel1.Size = new System.Drawing.Size(980, 464);
         this.tableLayoutPanel1.TabIndex = 0;
         // 
         // _SubmitAllButton
         // 
         this._SubmitAllButton.Location = new System.Drawing.Point(3, 427);
         this._SubmitAllButton.Name = "_SubmitAllButton";
         this._SubmitAllButton.Padding = new System.Windows.Forms.Padding(3);
         this._SubmitAllButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
         this._SubmitAllButton.Size = new System.Drawing.Size(188, 29);
         this._SubmitAllButton.TabIndex = 28;
         this._SubmitAllButton.Text = "Submit all unsubmitted requests";
         this._SubmitAllButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
         this._SubmitAllButton.UseVisualStyleBackColor = true;
         this._SubmitAllButton.Visible = false;
         this._SubmitAllButton.Click += new System.EventHandler(this._SubmitAllButton_Click);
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
            this._gcolCreatedDate,
            this._gcolDescription,
            this._gcolPersonalNotes,
            this._gcolMapVersion,
            this._gcolIsSubmitted,
            this._gcolSubmissionDate});
         this.tableLayoutPanel1.SetColumnSpan(this._ChangeRequestsDataGridView, 2);
         this._ChangeRequestsDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
         this._ChangeRequestsDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
         this._ChangeRequestsDataGridView.Location = new System.Drawing.Point(3, 3);
         this._ChangeRequestsDataGridView.MultiSelect = false;
         this._ChangeRequestsDataGridView.Name = "_ChangeRequestsDataGridView";
         this._ChangeRequestsDataGridView.ReadOnly = true;
         this._ChangeRequestsDataGridView.RowHeadersVisible = false;
         this._ChangeRequestsDataGridView.RowHeadersWidth = 21;
         this._ChangeRequestsDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
         this._ChangeRequestsDataGridView.RowTemplate.Height = 21;
         this._ChangeRequestsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
         this._ChangeRequestsDataGridView.Size = new System.Drawing.Size(657, 418);
         this._ChangeRequestsDataGridView.TabIndex = 27;
         this._ChangeRequestsDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this._ChangeRequestsDataGridView_CellFormatting);
         this._ChangeRequestsDataGridView.SelectionChanged += new System.EventHandler(this._ChangeRequestsDataGridView_SelectionChanged);
         // 
         // _gcolTitle
         // 
         this._gcolTitle.DataPropertyName = "Title";
         this._gcolTitle.HeaderText = "Title";
         this._gcolTitle.Name = "_gcolTitle";
         this._gcolTitle.ReadOnly = true;
         this._gcolTitle.Width = 52;
         // 
         // _gcolCreatedDate
         // 
         this._gcolCreatedDate.DataPropertyName = "CreatedDate";
         this._gcolCreatedDate.HeaderText = "Created Date";
         this._gcolCreatedDate.Name = "_gcolCreatedDate";
         this._gcolCreatedDate.ReadOnly = true;
         this._gcolCreatedDate.Width = 95;
         // 
         // _gcolDescription
         // 
         this._gcolDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
         this._gcolDescription.DataPropertyName = "SubmissionDescription";
         this._gcolDescription.HeaderText = "Description";
         this._gcolDescription.Name = "_gcolDescription";
         this._gcolDescription.ReadOnly = true;
         // 
         // _gcolPersonalNotes
         // 
         this._gcolPersonalNotes.DataPropertyName = "PersonalNotes";
         this._gcolPersonalNotes.HeaderText = "Personal Notes";
         this._gcolPersonalNotes.Name = "_gcolPersonalNotes";
         this._gcolPersonalNotes.ReadOnly = true;
         this._gcolPersonalNotes.Width = 104;
         // 
         // _gcolMapVersion
         // 
         this._gcolMapVersion.DataPropertyName = "FrameworkVersion";
         this._gcolMapVersion.HeaderText = "Map Version";
         this._gcolMapVersion.Name = "_gcolMapVersion";
         this._gcolMapVersion.ReadOnly = true;
         this._gcolMapVersion.Width = 91;
         // 
         // _gcolIsSubmitted
         // 
         this._gcolIsSubmitted.DataPropertyName = "IsSubmitted";
         this._gcolIsSubmitted.HeaderText = "Submitted";
         this._gcolIsSubmitted.Name = "_gcolIsSubmitted";
         this._gcolIsSubmitted.ReadOnly = true;
         this._gcolIsSubmitted.Width = 79;
         // 
         // _gcolSubmissionDate
         // 
         this._gcolSubmissionDate.DataPropertyName = "SubmissionDate";
         this._gcolSubmissionDate.HeaderText = "Submission Date";
         this._gcolSubmissionDate.Name = "_gcolSubmissionDate";
         this._gcolSubmissionDate.ReadOnly = true;
         this._gcolSubmissionDate.Width = 111;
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
         this._SmartPropertyGrid.Location = new System.Drawing.Point(666, 3);
         this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
         this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.ArrowKeys;
         this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
         this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
         this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
         this._SmartPropertyGrid.ShowAdditionalIndentation = true;
         this._SmartPropertyGrid.Size = new System.Drawing.Size(311, 418);
         this._SmartPropertyGrid.TabIndex = 5;
         this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeyWithAutoFocus;
         this._SmartPropertyGrid.Text = "propertyGrid1";
         this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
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
         this.flowLayoutPanel1.Controls.Add(this._RemoveFromMapButton);
         this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.flowLayoutPanel1.Location = new System.Drawing.Point(197, 427);
         this.flowLayoutPanel1.Name = "flowLayoutPanel1";
         this.flowLayoutPanel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
         this.flowLayoutPanel1.Size = new System.Drawing.Size(780, 34);
         this.flowLayoutPanel1.TabIndex = 0;
         // 
         // _CloseButton
         // 
         this._CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this._CloseButton.AutoSize = true;
         this._CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this._CloseButton.Location = new System.Drawing.Point(705, 3);
         this._CloseButton.Name = "_CloseButton";
         this._CloseButton.Padding = new System.Windows.Forms.Padding(3);
         this._CloseButton.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
         this._CloseButton.Size = new System.Drawing.Size(72, 29);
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
         this._SaveButton.Location = new System.Drawing.Point(630, 3);
         this._SaveButton.Name = "_SaveButton";
         this._SaveButton.Padding = new System.Windows.Forms.Padding(3);
         this._SaveButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
         this._SaveButton.Size = new System.Drawing.Size(69, 29);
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
         this._ApplyToMapButton.Location = new System.Drawing.Point(513, 3);
         this._ApplyToMapButton.Name = "_ApplyToMapButton";
         this._ApplyToMapButton.Padding = new System.Windows.Forms.Padding(3);
         this._ApplyToMapButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
         this._ApplyToMapButton.Size = new System.Drawing.Size(111, 29);
         this._ApplyToMapButton.TabIndex = 10;
         this._ApplyToMapButton.Text = "&Apply to Map";
         this._ApplyToMapButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
         this._ApplyToMapButton.UseVisualStyleBackColor = true;
         this._ApplyToMapButton.Click += new System.EventHandler(this._ApplyToMapButton_Click);
         // 
         // _RemoveFromMapButton
         // 
         this._RemoveFromMapButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this._RemoveFromMapButton.AutoSize = true;
         this._RemoveFromMapButton.Location = new System.Drawing.Point(374, 3);
         this._RemoveFromMapButton.Name = "_RemoveFromMapButton";
         this._RemoveFromMapButton.Padding = new System.Windows.Forms.Padding(3);
         this._RemoveFromMapButton.RightToLeft = System.Windows.Forms.RightToLeft.No;
         this._RemoveFromMapButton.Size = new System.Drawing.Size(133, 29);
         this._RemoveFromMapButton.TabIndex = 11;
         this._RemoveFromMapButton.Text = "&Remove from Map";
         this._RemoveFromMapButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
         this._RemoveFromMapButton.UseVisualStyleBackColor = true;
         this._RemoveFromMapButton.Click += new System.EventHandler(this._RemoveFromMapButton_Click);
         // 
         // FWChangeListForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(980, 464);
         this.Controls.Add(this.tableLayoutPanel1);
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.MinimizeBox = false;
         this.Name = "FWChangeListForm";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = "Manage Framework Map Correction Requests";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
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
      private System.Windows.Forms.Button _SubmitAllButton;
      private System.Windows.Forms.Button _RemoveFromMapButton;
      private System.Windows.Forms.DataGridViewTextBoxColumn _gcolTitle;
      private System.Windows.Forms.DataGridViewTextBoxColumn _gcolCreatedDate;
      private System.Windows.Forms.DataGridViewTextBoxColumn _gcolDescription;
      private System.Windows.Forms.DataGridViewTextBoxColumn _gcolPersonalNotes;
      private System.Windows.Forms.DataGridViewTextBoxColumn _gcolMapVersion;
      private System.Windows.Forms.DataGridViewTextBoxColumn _gcolIsSubmitted;
      private System.Windows.Forms.DataGridViewTextBoxColumn _gcolSubmissionDate;
   }
}
