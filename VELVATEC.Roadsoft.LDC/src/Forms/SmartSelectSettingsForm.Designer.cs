namespace VELVATEC.Roadsoft.LDC.Forms
{
    partial class SmartSelectSettingsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem unknownCoordinateSystem = new TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartSelectSettingsForm));
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._Viewer = new TatukGIS.NDK.WinForms.TGIS_ViewerWnd();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripPlaceCircle = new System.Windows.Forms.ToolStripButton();
            this.toolStripPanButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripZoomButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSizeRadiusButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripResetButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.linesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.AutoScroll = true;
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.ColumnsLock = true;
            this._SmartPropertyGrid.CommentsHeight = 35;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 3);
            this._SmartPropertyGrid.MinimumSize = new System.Drawing.Size(155, 53);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.TabKey;
            this._SmartPropertyGrid.NeedsControlKeyForHyperlinks = false;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(227, 73);
            this._SmartPropertyGrid.TabIndex = 25;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeyInChildControlsToo;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
            this._SmartPropertyGrid.ValueNotValidBehaviorMode = VisualHint.SmartPropertyGrid.PropertyGrid.ValueNotValidBehaviorModes.IgnoreAndRestore;
            // 
            // _Viewer
            // 
            this._Viewer.AllowDrop = true;
            this._Viewer.BackColor = System.Drawing.SystemColors.Window;
            this._Viewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._Viewer.Copyright = "TatukGIS Developer Kernel. 10.42.0.15400  (c)2000-2016 TatukGIS. ALL RIGHTS RESERVED.";
            unknownCoordinateSystem.DescriptionEx = null;
            unknownCoordinateSystem.ReversedCoordinates = false;
            this._Viewer.CS = unknownCoordinateSystem;
            this._Viewer.Cursor = System.Windows.Forms.Cursors.Default;
            this._Viewer.CursorForDrag = System.Windows.Forms.Cursors.Default;
            this._Viewer.CursorForEdit = System.Windows.Forms.Cursors.Default;
            this._Viewer.CursorForSelect = System.Windows.Forms.Cursors.Default;
            this._Viewer.CursorForUserDefined = System.Windows.Forms.Cursors.Default;
            this._Viewer.CursorForZoom = System.Windows.Forms.Cursors.Default;
            this._Viewer.CursorForZoomEx = System.Windows.Forms.Cursors.Default;
            this._Viewer.Device = TatukGIS.NDK.TGIS_Device.Window;
            this._Viewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Viewer.FullPaint = true;
            this._Viewer.Location = new System.Drawing.Point(3, 107);
            this._Viewer.MultiUserMode = TatukGIS.NDK.TGIS_MultiUser.Default;
            this._Viewer.Name = "_Viewer";
            this._Viewer.PrinterModeForceBitmap = false;
            this._Viewer.PrinterTileSize = 1024;
            this._Viewer.PrintFooter = null;
            this._Viewer.PrintFooterFont = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Viewer.PrintFooterFontColor = System.Drawing.SystemColors.WindowText;
            this._Viewer.PrintSubtitle = null;
            this._Viewer.PrintSubtitleFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Viewer.PrintSubtitleFontColor = System.Drawing.SystemColors.WindowText;
            this._Viewer.PrintTitle = null;
            this._Viewer.PrintTitleFont = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._Viewer.PrintTitleFontColor = System.Drawing.SystemColors.WindowText;
            this._Viewer.RotationAngle = 0D;
            this._Viewer.ScaleAsFloat = 1D;
            this._Viewer.ScaleAsText = "1:1";
            this._Viewer.SelectionColor = System.Drawing.Color.White;
            this._Viewer.SelectionPattern = null;
            this._Viewer.Size = new System.Drawing.Size(227, 247);
            this._Viewer.TabIndex = 26;
            this._Viewer.TemporaryScaleInternal = 0D;
            this._Viewer.View3D = false;
            this._Viewer.ViewportOffset = new System.Drawing.Point(0, 0);
            this._Viewer.Zoom = 0D;
            this._Viewer.ZoomEx = 0D;
            this._Viewer.ZoomChange += new System.EventHandler(this._Viewer_ZoomChange);
            this._Viewer.MouseClick += new System.Windows.Forms.MouseEventHandler(this._Viewer_MouseClick);
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripPlaceCircle,
            this.toolStripPanButton,
            this.toolStripSeparator1,
            this.toolStripZoomButton,
            this.toolStripSeparator2,
            this.toolStripSizeRadiusButton,
            this.toolStripSeparator3,
            this.toolStripResetButton,
            this.toolStripSeparator4,
            this.toolStripDropDownButton1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 79);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(233, 25);
            this.toolStrip1.TabIndex = 27;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripPlaceCircle
            // 
            this.toolStripPlaceCircle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPlaceCircle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPlaceCircle.Name = "toolStripPlaceCircle";
            this.toolStripPlaceCircle.Size = new System.Drawing.Size(23, 22);
            this.toolStripPlaceCircle.Text = "toolStripPlaceCircle";
            this.toolStripPlaceCircle.ToolTipText = "Test map selection";
            this.toolStripPlaceCircle.Click += new System.EventHandler(this.toolStripPlaceCircle_Click);
            // 
            // toolStripPanButton
            // 
            this.toolStripPanButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripPanButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPanButton.Name = "toolStripPanButton";
            this.toolStripPanButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripPanButton.Text = "toolStripPanButton";
            this.toolStripPanButton.ToolTipText = "Pan";
            this.toolStripPanButton.Click += new System.EventHandler(this.toolStripPanButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripZoomButton
            // 
            this.toolStripZoomButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripZoomButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripZoomButton.Name = "toolStripZoomButton";
            this.toolStripZoomButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripZoomButton.Text = "toolStripZoomButton";
            this.toolStripZoomButton.ToolTipText = "Zoom in/out";
            this.toolStripZoomButton.Click += new System.EventHandler(this.toolStripZoomButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSizeRadiusButton
            // 
            this.toolStripSizeRadiusButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSizeRadiusButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSizeRadiusButton.Name = "toolStripSizeRadiusButton";
            this.toolStripSizeRadiusButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripSizeRadiusButton.Text = "toolStripSizeRadiusButton";
            this.toolStripSizeRadiusButton.ToolTipText = "Adjust Radius";
            this.toolStripSizeRadiusButton.Visible = false;
            this.toolStripSizeRadiusButton.Click += new System.EventHandler(this.toolStripSizeRadiusButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator3.Visible = false;
            // 
            // toolStripResetButton
            // 
            this.toolStripResetButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripResetButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripResetButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripResetButton.Name = "toolStripResetButton";
            this.toolStripResetButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripResetButton.ToolTipText = "Zoom to Full Extent";
            this.toolStripResetButton.Click += new System.EventHandler(this.toolStripResetButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.linesToolStripMenuItem,
            this.pointsToolStripMenuItem});
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(29, 22);
            this.toolStripDropDownButton1.Text = "toolStripDropDownButton1";
            // 
            // linesToolStripMenuItem
            // 
            this.linesToolStripMenuItem.Name = "linesToolStripMenuItem";
            this.linesToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.linesToolStripMenuItem.Text = "Lines";
            this.linesToolStripMenuItem.Click += new System.EventHandler(this.linesToolStripMenuItem_Click);
            // 
            // pointsToolStripMenuItem
            // 
            this.pointsToolStripMenuItem.Name = "pointsToolStripMenuItem";
            this.pointsToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.pointsToolStripMenuItem.Text = "Points";
            this.pointsToolStripMenuItem.Click += new System.EventHandler(this.pointsToolStripMenuItem_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._SmartPropertyGrid, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._Viewer, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.toolStrip1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(233, 376);
            this.tableLayoutPanel1.TabIndex = 28;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 357);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(193, 19);
            this.label1.TabIndex = 28;
            this.label1.Text = "Click the map to test selection";
            // 
            // SmartSelectSettingsForm
            // 
            this.ClientSize = new System.Drawing.Size(233, 376);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(249, 415);
            this.Name = "SmartSelectSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Smart Select Configuration";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SmartSelectSettingsForm_FormClosing);
            this.Shown += new System.EventHandler(this.SmartSelectSettingsForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private TatukGIS.NDK.WinForms.TGIS_ViewerWnd _Viewer;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripPanButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripZoomButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripSizeRadiusButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ToolStripButton toolStripResetButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripPlaceCircle;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem linesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pointsToolStripMenuItem;
        private System.Windows.Forms.Label label1;
    }
}
