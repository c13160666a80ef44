namespace VELVATEC.Tatuk
{
    partial class LayerRenderingUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._PreviewViewer = new TatukGIS.NDK.WinForms.TGIS_ViewerWnd();
			this._PropertiesGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
			this._LabelDisplayName = new System.Windows.Forms.Label();
			this._DisplayNameTextBox = new System.Windows.Forms.TextBox();
			this._LocationLabel = new System.Windows.Forms.Label();
			this._LocalTextBox = new System.Windows.Forms.TextBox();
			this._TableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._PropertiesGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// _TableLayoutPanel
			// 
			this._TableLayoutPanel.AutoSize = true;
			this._TableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._TableLayoutPanel.ColumnCount = 2;
			this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._TableLayoutPanel.Controls.Add(this._PreviewViewer, 1, 0);
			this._TableLayoutPanel.Controls.Add(this._PropertiesGrid, 0, 0);
			this._TableLayoutPanel.Controls.Add(this._LabelDisplayName, 0, 2);
			this._TableLayoutPanel.Controls.Add(this._DisplayNameTextBox, 0, 3);
			this._TableLayoutPanel.Controls.Add(this._LocationLabel, 0, 4);
			this._TableLayoutPanel.Controls.Add(this._LocalTextBox, 0, 5);
			this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._TableLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
			this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._TableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this._TableLayoutPanel.Name = "_TableLayoutPanel";
			this._TableLayoutPanel.RowCount = 6;
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._TableLayoutPanel.Size = new System.Drawing.Size(544, 315);
			this._TableLayoutPanel.TabIndex = 2;
			// 
			// _PreviewViewer
			// 
			this._PreviewViewer.BackColor = System.Drawing.SystemColors.Window;
			this._PreviewViewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._PreviewViewer.Copyright = "TatukGIS Developer Kernel. 10.42.0.15400  (c)2000-2016 TatukGIS. ALL RIGHTS RESER" +
    "VED.";
			TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem tGIS_CSUnknownCoordinateSystem1 = new TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem();
			tGIS_CSUnknownCoordinateSystem1.DescriptionEx = null;
			tGIS_CSUnknownCoordinateSystem1.ReversedCoordinates = false;
			this._PreviewViewer.CS = tGIS_CSUnknownCoordinateSystem1;
			this._PreviewViewer.Cursor = System.Windows.Forms.Cursors.Default;
			this._PreviewViewer.CursorForDrag = System.Windows.Forms.Cursors.Default;
			this._PreviewViewer.CursorForEdit = System.Windows.Forms.Cursors.Default;
			this._PreviewViewer.CursorForSelect = System.Windows.Forms.Cursors.Default;
			this._PreviewViewer.CursorForUserDefined = System.Windows.Forms.Cursors.Default;
			this._PreviewViewer.CursorForZoom = System.Windows.Forms.Cursors.Default;
			this._PreviewViewer.CursorForZoomEx = System.Windows.Forms.Cursors.Default;
			this._PreviewViewer.Device = TatukGIS.NDK.TGIS_Device.Window;
			this._PreviewViewer.FullPaint = true;
			this._PreviewViewer.Location = new System.Drawing.Point(459, 3);
			this._PreviewViewer.MultiUserMode = TatukGIS.NDK.TGIS_MultiUser.None;
			this._PreviewViewer.Name = "_PreviewViewer";
			this._PreviewViewer.PrinterModeForceBitmap = false;
			this._PreviewViewer.PrinterTileSize = 1024;
			this._PreviewViewer.PrintFooter = null;
			this._PreviewViewer.PrintFooterFont = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._PreviewViewer.PrintFooterFontColor = System.Drawing.SystemColors.WindowText;
			this._PreviewViewer.PrintSubtitle = null;
			this._PreviewViewer.PrintSubtitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._PreviewViewer.PrintSubtitleFontColor = System.Drawing.SystemColors.WindowText;
			this._PreviewViewer.PrintTitle = null;
			this._PreviewViewer.PrintTitleFont = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._PreviewViewer.PrintTitleFontColor = System.Drawing.SystemColors.WindowText;
			this._PreviewViewer.RotationAngle = 0D;
			this._PreviewViewer.ScaleAsFloat = 1D;
			this._PreviewViewer.ScaleAsText = "1:1";
			this._PreviewViewer.SelectionColor = System.Drawing.Color.Yellow;
			this._PreviewViewer.SelectionOutlineOnly = true;
			this._PreviewViewer.SelectionPattern = null;
			this._PreviewViewer.SelectionTransparency = ((byte)(50));
			this._PreviewViewer.SelectionWidth = -2;
			this._PreviewViewer.Size = new System.Drawing.Size(82, 78);
			this._PreviewViewer.TabIndex = 20;
			this._PreviewViewer.TemporaryScaleInternal = 0D;
			this._PreviewViewer.View3D = false;
			this._PreviewViewer.ViewportOffset = new System.Drawing.Point(0, 0);
			this._PreviewViewer.ZoomEx = 15.047123889803848D;
			// 
			// _PropertiesGrid
			// 
			this._PropertiesGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._PropertiesGrid.CommentsVisibility = true;
			this._PropertiesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._PropertiesGrid.Location = new System.Drawing.Point(3, 3);
			this._PropertiesGrid.Name = "_PropertiesGrid";
			this._PropertiesGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.EndSelection;
			this._PropertiesGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
			this._PropertiesGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
			this._TableLayoutPanel.SetRowSpan(this._PropertiesGrid, 2);
			this._PropertiesGrid.Size = new System.Drawing.Size(450, 231);
			this._PropertiesGrid.TabIndex = 21;
			this._PropertiesGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.SelectNextControl;
			this._PropertiesGrid.Text = "_RenderPropertiesGrid";
			this._PropertiesGrid.PropertySelected += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertySelectedEventHandler(this._PropertiesGrid_PropertySelected);
			this._PropertiesGrid.PropertyUpDown += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyUpDownEventHandler(this._PropertiesGrid_PropertyUpDown);
			// 
			// _LabelDisplayName
			// 
			this._LabelDisplayName.AutoSize = true;
			this._LabelDisplayName.Location = new System.Drawing.Point(3, 237);
			this._LabelDisplayName.Name = "_LabelDisplayName";
			this._LabelDisplayName.Size = new System.Drawing.Size(104, 13);
			this._LabelDisplayName.TabIndex = 22;
			this._LabelDisplayName.Text = "Layer Display Name:";
			// 
			// _DisplayNameTextBox
			// 
			this._DisplayNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this._DisplayNameTextBox.Location = new System.Drawing.Point(3, 253);
			this._DisplayNameTextBox.Name = "_DisplayNameTextBox";
			this._DisplayNameTextBox.Size = new System.Drawing.Size(450, 20);
			this._DisplayNameTextBox.TabIndex = 23;
			// 
			// _LocationLabel
			// 
			this._LocationLabel.AutoSize = true;
			this._LocationLabel.Location = new System.Drawing.Point(3, 276);
			this._LocationLabel.Name = "_LocationLabel";
			this._LocationLabel.Size = new System.Drawing.Size(51, 13);
			this._LocationLabel.TabIndex = 24;
			this._LocationLabel.Text = "Location:";
			// 
			// _LocalTextBox
			// 
			this._LocalTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this._LocalTextBox.Location = new System.Drawing.Point(3, 292);
			this._LocalTextBox.Name = "_LocalTextBox";
			this._LocalTextBox.ReadOnly = true;
			this._LocalTextBox.Size = new System.Drawing.Size(450, 20);
			this._LocalTextBox.TabIndex = 25;
			// 
			// LayerRenderingUI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._TableLayoutPanel);
			this.Name = "LayerRenderingUI";
			this.Size = new System.Drawing.Size(544, 315);
			this._TableLayoutPanel.ResumeLayout(false);
			this._TableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._PropertiesGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion

		private System.Windows.Forms.TableLayoutPanel _TableLayoutPanel;
		private TatukGIS.NDK.WinForms.TGIS_ViewerWnd _PreviewViewer;
		private VisualHint.SmartPropertyGrid.PropertyGrid _PropertiesGrid;
		private System.Windows.Forms.Label _LabelDisplayName;
		private System.Windows.Forms.TextBox _DisplayNameTextBox;
		private System.Windows.Forms.Label _LocationLabel;
		private System.Windows.Forms.TextBox _LocalTextBox;
    }
}
