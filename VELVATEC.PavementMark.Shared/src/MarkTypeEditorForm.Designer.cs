namespace VELVATEC.PavementMark.Shared.Linear
{
    partial class MarkTypeEditorForm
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
            this.components = new System.ComponentModel.Container();
            TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem tGIS_CSUnknownCoordinateSystem1 = new TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkTypeEditorForm));
            this._MarkTypeLabel = new System.Windows.Forms.Label();
            this._AddNewButton = new System.Windows.Forms.Button();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.CancelButton = new System.Windows.Forms.Button();
            this._SaveAllButton = new System.Windows.Forms.Button();
            this._LinearMarkViewer = new TatukGIS.NDK.WinForms.TGIS_ViewerWnd();
            this._LeftLineColorDialog = new System.Windows.Forms.ColorDialog();
            this._RightLineColorDialog = new System.Windows.Forms.ColorDialog();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._MarkTypeDataGridView = new System.Windows.Forms.DataGridView();
            this._SaveAllTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.flowLayoutPanel5.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._MarkTypeDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _MarkTypeLabel
            // 
            this._MarkTypeLabel.AutoSize = true;
            this._MarkTypeLabel.Location = new System.Drawing.Point(3, 0);
            this._MarkTypeLabel.Name = "_MarkTypeLabel";
            this._MarkTypeLabel.Size = new System.Drawing.Size(63, 13);
            this._MarkTypeLabel.TabIndex = 0;
            this._MarkTypeLabel.Text = "Mark Types";
            // 
            // _AddNewButton
            // 
            this._AddNewButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._AddNewButton.Location = new System.Drawing.Point(13, 3);
            this._AddNewButton.Name = "_AddNewButton";
            this._AddNewButton.Size = new System.Drawing.Size(75, 30);
            this._AddNewButton.TabIndex = 3;
            this._AddNewButton.Text = "Add New";
            this._AddNewButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._AddNewButton.UseVisualStyleBackColor = true;
            this._AddNewButton.Click += new System.EventHandler(this._AddNewButton_Click);
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 45;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(240, 19);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.Color.White;
            this.tableLayoutPanel1.SetRowSpan(this._SmartPropertyGrid, 2);
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(421, 396);
            this._SmartPropertyGrid.TabIndex = 8;
            this._SmartPropertyGrid.Text = "_SmartPropertyGrid";
            this._SmartPropertyGrid.ToolTipMode = ((VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes)((VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabels | VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValues)));
            this._SmartPropertyGrid.InPlaceCtrlVisible += new VisualHint.SmartPropertyGrid.PropertyGrid.InPlaceCtrlVisibleEventHandler(this._SmartPropertyGrid_InPlaceCtrlVisible);
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.Controls.Add(this.flowLayoutPanel1);
            this.flowLayoutPanel5.Controls.Add(this._LinearMarkViewer);
            this.flowLayoutPanel5.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel5.Location = new System.Drawing.Point(240, 421);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(419, 91);
            this.flowLayoutPanel5.TabIndex = 10;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.flowLayoutPanel1.Controls.Add(this.CancelButton);
            this.flowLayoutPanel1.Controls.Add(this._SaveAllButton);
            this.flowLayoutPanel1.Controls.Add(this._AddNewButton);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(163, 47);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(253, 34);
            this.flowLayoutPanel1.TabIndex = 10;
            // 
            // CancelButton
            // 
            this.CancelButton.Location = new System.Drawing.Point(175, 3);
            this.CancelButton.Name = "CancelButton";
            this.CancelButton.Size = new System.Drawing.Size(75, 30);
            this.CancelButton.TabIndex = 8;
            this.CancelButton.Text = "Close";
            this.CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.CancelButton.UseVisualStyleBackColor = true;
            this.CancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // _SaveAllButton
            // 
            this._SaveAllButton.Location = new System.Drawing.Point(94, 3);
            this._SaveAllButton.Name = "_SaveAllButton";
            this._SaveAllButton.Size = new System.Drawing.Size(75, 30);
            this._SaveAllButton.TabIndex = 10;
            this._SaveAllButton.Text = "Save";
            this._SaveAllButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveAllButton.UseVisualStyleBackColor = true;
            this._SaveAllButton.Click += new System.EventHandler(this._SaveAllButton_Click);
            // 
            // _LinearMarkViewer
            // 
            this._LinearMarkViewer.BackColor = System.Drawing.SystemColors.Window;
            this._LinearMarkViewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._LinearMarkViewer.Copyright = "TatukGIS Developer Kernel. 10.42.0.15400  (c)2000-2016 TatukGIS. ALL RIGHTS RESERV" +
    "ED.";
            tGIS_CSUnknownCoordinateSystem1.DescriptionEx = null;
            tGIS_CSUnknownCoordinateSystem1.ReversedCoordinates = false;
            this._LinearMarkViewer.CS = tGIS_CSUnknownCoordinateSystem1;
            this._LinearMarkViewer.Cursor = System.Windows.Forms.Cursors.Default;
            this._LinearMarkViewer.CursorForDrag = System.Windows.Forms.Cursors.Default;
            this._LinearMarkViewer.CursorForEdit = System.Windows.Forms.Cursors.Default;
            this._LinearMarkViewer.CursorForSelect = System.Windows.Forms.Cursors.Default;
            this._LinearMarkViewer.CursorForUserDefined = System.Windows.Forms.Cursors.Default;
            this._LinearMarkViewer.CursorForZoom = System.Windows.Forms.Cursors.Default;
            this._LinearMarkViewer.CursorForZoomEx = System.Windows.Forms.Cursors.Default;
            this._LinearMarkViewer.Device = TatukGIS.NDK.TGIS_Device.GDI;
            this._LinearMarkViewer.FullPaint = true;
            this._LinearMarkViewer.Location = new System.Drawing.Point(3, 3);
            this._LinearMarkViewer.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._LinearMarkViewer.MultiUserMode = TatukGIS.NDK.TGIS_MultiUser.Single;
            this._LinearMarkViewer.Name = "_LinearMarkViewer";
            this._LinearMarkViewer.PrinterModeForceBitmap = false;
            this._LinearMarkViewer.PrinterTileSize = 2700;
            this._LinearMarkViewer.PrintFooter = null;
            this._LinearMarkViewer.PrintFooterFont = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._LinearMarkViewer.PrintFooterFontColor = System.Drawing.SystemColors.WindowText;
            this._LinearMarkViewer.PrintSubtitle = null;
            this._LinearMarkViewer.PrintSubtitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._LinearMarkViewer.PrintSubtitleFontColor = System.Drawing.SystemColors.WindowText;
            this._LinearMarkViewer.PrintTitle = null;
            this._LinearMarkViewer.PrintTitleFont = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._LinearMarkViewer.PrintTitleFontColor = System.Drawing.SystemColors.WindowText;
            this._LinearMarkViewer.RotationAngle = 0D;
            this._LinearMarkViewer.ScaleAsFloat = 1D;
            this._LinearMarkViewer.ScaleAsText = "1:1";
            this._LinearMarkViewer.SelectionColor = System.Drawing.Color.White;
            this._LinearMarkViewer.SelectionPattern = ((System.Drawing.Bitmap)(resources.GetObject("_LinearMarkViewer.SelectionPattern")));
            this._LinearMarkViewer.Size = new System.Drawing.Size(154, 81);
            this._LinearMarkViewer.TabIndex = 9;
            this._LinearMarkViewer.TemporaryScaleInternal = 0D;
            this._LinearMarkViewer.View3D = false;
            this._LinearMarkViewer.ViewportOffset = new System.Drawing.Point(0, 0);
            this._LinearMarkViewer.Zoom = 0D;
            this._LinearMarkViewer.ZoomEx = 0D;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 427F));
            this.tableLayoutPanel1.Controls.Add(this._MarkTypeDataGridView, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._MarkTypeLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel5, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this._SmartPropertyGrid, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 37F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 365F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(664, 515);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // _MarkTypeDataGridView
            // 
            this._MarkTypeDataGridView.AllowUserToAddRows = false;
            this._MarkTypeDataGridView.AllowUserToDeleteRows = false;
            this._MarkTypeDataGridView.AllowUserToResizeColumns = false;
            this._MarkTypeDataGridView.AllowUserToResizeRows = false;
            this._MarkTypeDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._MarkTypeDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._MarkTypeDataGridView.Location = new System.Drawing.Point(3, 19);
            this._MarkTypeDataGridView.MultiSelect = false;
            this._MarkTypeDataGridView.Name = "_MarkTypeDataGridView";
            this._MarkTypeDataGridView.RowHeadersVisible = false;
            this.tableLayoutPanel1.SetRowSpan(this._MarkTypeDataGridView, 3);
            this._MarkTypeDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._MarkTypeDataGridView.ShowEditingIcon = false;
            this._MarkTypeDataGridView.Size = new System.Drawing.Size(231, 493);
            this._MarkTypeDataGridView.TabIndex = 12;
            this._MarkTypeDataGridView.DataSourceChanged += new System.EventHandler(this._MarkTypeDataGridView_DataSourceChanged);
            this._MarkTypeDataGridView.SelectionChanged += new System.EventHandler(this._MarkTypeDataGridView_SelectionChanged);
            // 
            // _SaveAllTimer
            // 
            this._SaveAllTimer.Interval = 500;
            this._SaveAllTimer.Tick += new System.EventHandler(this._SaveAllTimer_Tick);
            // 
            // MarkTypeEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(664, 515);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MarkTypeEditorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Mark Types";
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._MarkTypeDataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label _MarkTypeLabel;
        private System.Windows.Forms.ColorDialog _LeftLineColorDialog;
        private System.Windows.Forms.ColorDialog _RightLineColorDialog;
        private System.Windows.Forms.Button _AddNewButton;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.Button CancelButton;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private TatukGIS.NDK.WinForms.TGIS_ViewerWnd _LinearMarkViewer;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.DataGridView _MarkTypeDataGridView;
        private System.Windows.Forms.Button _SaveAllButton;
        private System.Windows.Forms.Timer _SaveAllTimer;
    }
}
