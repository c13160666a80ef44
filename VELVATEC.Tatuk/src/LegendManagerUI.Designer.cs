namespace VELVATEC.Tatuk
{
    using TatukGIS.NDK;
    using TatukGIS.NDK.WinForms;

    using DALRINOR.Common.Utils;

    partial class LegendManagerUI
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

            _STFUSelectionChanged = true;

            if (_VlpCopy != null)
            {
                try
                {
                    _VlpCopy.Dispose();
                }
                catch
                {
                    // ignored
                }
            }
            _VlpCopy = null;

            CurrentVllp = null;
            _ItemsGrid.DataSource = null;
            if (_LegendManager != null)
            {
                try
                {
                    _LegendManager.Dispose();
                }
                catch
                {
                    // ignored
                }
            }
            if (_PreviewLayer != null)
            {
                try   
                {
                    _PreviewLayer.Dispose();
                }
                catch
                {
                    // ignored
                }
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
            this.components = new System.ComponentModel.Container();
            var tatukGISCoordinateSystem2 = new TatukGIS.NDK.TGIS_CSUnknownCoordinateSystem();
            this._ItemsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LegendLoadButton = new System.Windows.Forms.Button();
            this._LegendClearButton = new System.Windows.Forms.Button();
            this._PreviewViewer = new TatukGIS.NDK.WinForms.TGIS_ViewerWnd();
            this._LabelPreview = new System.Windows.Forms.Label();
            this._LegendItemsSplitContainer = new System.Windows.Forms.SplitContainer();
            this._LegendItemsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LabelLegendItems = new System.Windows.Forms.Label();
            this._ItemsGrid = new System.Windows.Forms.DataGridView();
            this._ItemsGridContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._LegendItemsApplySameColorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._LegendItemsEditQueryText = new System.Windows.Forms.ToolStripMenuItem();
            this._LegendItemsApplyRandomColorsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._LegendItemsMenuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._LegendItemsIncrementSizesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._LegendItemsMenuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._LegendItemsDeleteSelectedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._LegendItemsClearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._ItemsToolStrip = new System.Windows.Forms.ToolStrip();
            this._LegendItemsApplySameColorButton = new System.Windows.Forms.ToolStripButton();
            this._LegendItemsApplyRandomColorsButton = new System.Windows.Forms.ToolStripButton();
            this._ItemsToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._LegendItemsIncrementSizesButton = new System.Windows.Forms.ToolStripButton();
            this._ItemsToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._LegendItemsDeleteSelectedButton = new System.Windows.Forms.ToolStripButton();
            this._LegendItemsClearButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._SortUpButton = new System.Windows.Forms.ToolStripButton();
            this._SortDownButton = new System.Windows.Forms.ToolStripButton();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this._LabelLegendProperties = new System.Windows.Forms.Label();
            this._SelectedItemPropertiesGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._ApplyPropertyToAllButton = new System.Windows.Forms.Button();
            this._DividerPanel = new System.Windows.Forms.Panel();
            this._LegendSaveButton = new System.Windows.Forms.Button();
            this._LegendDeleteButton = new System.Windows.Forms.Button();
            this._ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this._ItemsTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._LegendItemsSplitContainer)).BeginInit();
            this._LegendItemsSplitContainer.Panel1.SuspendLayout();
            this._LegendItemsSplitContainer.Panel2.SuspendLayout();
            this._LegendItemsSplitContainer.SuspendLayout();
            this._LegendItemsTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ItemsGrid)).BeginInit();
            this._ItemsGridContextMenuStrip.SuspendLayout();
            this._ItemsToolStrip.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SelectedItemPropertiesGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _ItemsTableLayoutPanel
            // 
            this._ItemsTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._ItemsTableLayoutPanel.ColumnCount = 6;
            this._ItemsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ItemsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ItemsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ItemsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ItemsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._ItemsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ItemsTableLayoutPanel.Controls.Add(this._LegendLoadButton, 0, 3);
            this._ItemsTableLayoutPanel.Controls.Add(this._LegendClearButton, 0, 3);
            this._ItemsTableLayoutPanel.Controls.Add(this._PreviewViewer, 5, 1);
            this._ItemsTableLayoutPanel.Controls.Add(this._LabelPreview, 5, 0);
            this._ItemsTableLayoutPanel.Controls.Add(this._LegendItemsSplitContainer, 0, 0);
            this._ItemsTableLayoutPanel.Controls.Add(this._DividerPanel, 0, 2);
            this._ItemsTableLayoutPanel.Controls.Add(this._LegendSaveButton, 2, 3);
            this._ItemsTableLayoutPanel.Controls.Add(this._LegendDeleteButton, 3, 3);
            this._ItemsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ItemsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._ItemsTableLayoutPanel.Name = "_ItemsTableLayoutPanel";
            this._ItemsTableLayoutPanel.RowCount = 4;
            this._ItemsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ItemsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._ItemsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ItemsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ItemsTableLayoutPanel.Size = new System.Drawing.Size(647, 347);
            this._ItemsTableLayoutPanel.TabIndex = 2;
            // 
            // _LegendLoadButton
            // 
            this._LegendLoadButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this._LegendLoadButton.AutoSize = true;
            this._LegendLoadButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._LegendLoadButton.Location = new System.Drawing.Point(82, 313);
            this._LegendLoadButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this._LegendLoadButton.Name = "_LegendLoadButton";
            this._LegendLoadButton.Padding = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this._LegendLoadButton.Size = new System.Drawing.Size(67, 31);
            this._LegendLoadButton.TabIndex = 31;
            this._LegendLoadButton.Text = "&Load";
            this._LegendLoadButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._LegendLoadButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ToolTip.SetToolTip(this._LegendLoadButton, "Load a Saved Legend");
            this._LegendLoadButton.UseVisualStyleBackColor = true;
            this._LegendLoadButton.Click += new System.EventHandler(this._LegendLoadButton_Click);
            // 
            // _LegendClearButton
            // 
            this._LegendClearButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this._LegendClearButton.AutoSize = true;
            this._LegendClearButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._LegendClearButton.Location = new System.Drawing.Point(5, 313);
            this._LegendClearButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this._LegendClearButton.Name = "_LegendClearButton";
            this._LegendClearButton.Padding = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this._LegendClearButton.Size = new System.Drawing.Size(67, 31);
            this._LegendClearButton.TabIndex = 30;
            this._LegendClearButton.Text = "&Clear";
            this._LegendClearButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._LegendClearButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ToolTip.SetToolTip(this._LegendClearButton, "Clear all current Legend criteria");
            this._LegendClearButton.UseVisualStyleBackColor = true;
            this._LegendClearButton.Click += new System.EventHandler(this._LegendClearButton_Click);
            // 
            // _PreviewViewer
            // 
            this._PreviewViewer.BackColor = System.Drawing.SystemColors.Window;
            this._PreviewViewer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._PreviewViewer.Copyright = "TatukGIS Developer Kernel. 10.42.0.15400  (c)2000-2016 TatukGIS. ALL RIGHTS RESER" +
    "VED.";
            tatukGISCoordinateSystem2.DescriptionEx = null;
            tatukGISCoordinateSystem2.ReversedCoordinates = false;
            this._PreviewViewer.CS = tatukGISCoordinateSystem2;
            this._PreviewViewer.Cursor = System.Windows.Forms.Cursors.Default;
            this._PreviewViewer.CursorForDrag = System.Windows.Forms.Cursors.Default;
            this._PreviewViewer.CursorForEdit = System.Windows.Forms.Cursors.Default;
            this._PreviewViewer.CursorForSelect = System.Windows.Forms.Cursors.Default;
            this._PreviewViewer.CursorForUserDefined = System.Windows.Forms.Cursors.Default;
            this._PreviewViewer.CursorForZoom = System.Windows.Forms.Cursors.Default;
            this._PreviewViewer.CursorForZoomEx = System.Windows.Forms.Cursors.Default;
            this._PreviewViewer.Device = TatukGIS.NDK.TGIS_Device.GDI;
            this._PreviewViewer.FullPaint = true;
            this._PreviewViewer.Location = new System.Drawing.Point(562, 16);
            this._PreviewViewer.MultiUserMode = TatukGIS.NDK.TGIS_MultiUser.Disabled;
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
            this._PreviewViewer.SelectionColor = System.Drawing.Color.White;
            this._PreviewViewer.SelectionPattern = null;
            this._PreviewViewer.Size = new System.Drawing.Size(82, 78);
            this._PreviewViewer.TabIndex = 26;
            this._PreviewViewer.TemporaryScaleInternal = 0D;
            this._PreviewViewer.View3D = false;
            this._PreviewViewer.ViewportOffset = new System.Drawing.Point(0, 0);
            this._PreviewViewer.ZoomEx = 15.047123889803848D;
            // 
            // _LabelPreview
            // 
            this._LabelPreview.AutoSize = true;
            this._LabelPreview.Location = new System.Drawing.Point(562, 0);
            this._LabelPreview.Name = "_LabelPreview";
            this._LabelPreview.Size = new System.Drawing.Size(48, 13);
            this._LabelPreview.TabIndex = 27;
            this._LabelPreview.Text = "Preview:";
            // 
            // _LegendItemsSplitContainer
            // 
            this._ItemsTableLayoutPanel.SetColumnSpan(this._LegendItemsSplitContainer, 5);
            this._LegendItemsSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LegendItemsSplitContainer.Location = new System.Drawing.Point(3, 3);
            this._LegendItemsSplitContainer.Name = "_LegendItemsSplitContainer";
            // 
            // _LegendItemsSplitContainer.Panel1
            // 
            this._LegendItemsSplitContainer.Panel1.Controls.Add(this._LegendItemsTableLayoutPanel);
            // 
            // _LegendItemsSplitContainer.Panel2
            // 
            this._LegendItemsSplitContainer.Panel2.Controls.Add(this.tableLayoutPanel3);
            this._ItemsTableLayoutPanel.SetRowSpan(this._LegendItemsSplitContainer, 2);
            this._LegendItemsSplitContainer.Size = new System.Drawing.Size(553, 298);
            this._LegendItemsSplitContainer.SplitterDistance = 280;
            this._LegendItemsSplitContainer.TabIndex = 28;
            // 
            // _LegendItemsTableLayoutPanel
            // 
            this._LegendItemsTableLayoutPanel.AutoSize = true;
            this._LegendItemsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._LegendItemsTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._LegendItemsTableLayoutPanel.ColumnCount = 1;
            this._LegendItemsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._LegendItemsTableLayoutPanel.Controls.Add(this._LabelLegendItems, 0, 0);
            this._LegendItemsTableLayoutPanel.Controls.Add(this._ItemsGrid, 0, 1);
            this._LegendItemsTableLayoutPanel.Controls.Add(this._ItemsToolStrip, 0, 2);
            this._LegendItemsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LegendItemsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._LegendItemsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._LegendItemsTableLayoutPanel.Name = "_LegendItemsTableLayoutPanel";
            this._LegendItemsTableLayoutPanel.RowCount = 3;
            this._LegendItemsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LegendItemsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._LegendItemsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LegendItemsTableLayoutPanel.Size = new System.Drawing.Size(280, 298);
            this._LegendItemsTableLayoutPanel.TabIndex = 0;
            // 
            // _LabelLegendItems
            // 
            this._LabelLegendItems.AutoSize = true;
            this._LabelLegendItems.Location = new System.Drawing.Point(3, 0);
            this._LabelLegendItems.Name = "_LabelLegendItems";
            this._LabelLegendItems.Size = new System.Drawing.Size(35, 13);
            this._LabelLegendItems.TabIndex = 24;
            this._LabelLegendItems.Text = "Items:";
            // 
            // _ItemsGrid
            // 
            this._ItemsGrid.AllowUserToAddRows = false;
            this._ItemsGrid.AllowUserToDeleteRows = false;
            this._ItemsGrid.AllowUserToResizeRows = false;
            this._ItemsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._ItemsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._ItemsGrid.ContextMenuStrip = this._ItemsGridContextMenuStrip;
            this._ItemsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ItemsGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this._ItemsGrid.Location = new System.Drawing.Point(3, 16);
            this._ItemsGrid.MultiSelect = false;
            this._ItemsGrid.Name = "_ItemsGrid";
            this._ItemsGrid.RowHeadersVisible = false;
            this._ItemsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._ItemsGrid.Size = new System.Drawing.Size(274, 254);
            this._ItemsGrid.TabIndex = 8;
            this._ToolTip.SetToolTip(this._ItemsGrid, "Right-click for options");
            this._ItemsGrid.CurrentCellChanged += new System.EventHandler(this._ItemsGrid_CurrentCellChanged);
            // 
            // _ItemsGridContextMenuStrip
            // 
            this._ItemsGridContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._LegendItemsApplySameColorMenuItem,
            this._LegendItemsEditQueryText,
            this._LegendItemsApplyRandomColorsMenuItem,
            this._LegendItemsMenuSeparator1,
            this._LegendItemsIncrementSizesMenuItem,
            this._LegendItemsMenuSeparator2,
            this._LegendItemsDeleteSelectedMenuItem,
            this._LegendItemsClearMenuItem});
            this._ItemsGridContextMenuStrip.Name = "_LegendItemsContextMenuStrip";
            this._ItemsGridContextMenuStrip.Size = new System.Drawing.Size(254, 126);
            // 
            // _LegendItemsApplySameColorMenuItem
            // 
            this._LegendItemsApplySameColorMenuItem.Image = global::VELVATEC.Tatuk.Properties.Resources.LineColorHS;
            this._LegendItemsApplySameColorMenuItem.Name = "_LegendItemsApplySameColorMenuItem";
            this._LegendItemsApplySameColorMenuItem.Size = new System.Drawing.Size(253, 22);
            this._LegendItemsApplySameColorMenuItem.Text = "Apply Selected Color to All Items";
            this._LegendItemsApplySameColorMenuItem.Click += new System.EventHandler(this._ItemsGridContextMenu_Click);
            // 
            // _LegendItemsApplyRandomColorsMenuItem
            // 
            this._LegendItemsApplyRandomColorsMenuItem.Image = global::VELVATEC.Tatuk.Properties.Resources.color_swatch;
            this._LegendItemsApplyRandomColorsMenuItem.Name = "_LegendItemsApplyRandomColorsMenuItem";
            this._LegendItemsApplyRandomColorsMenuItem.Size = new System.Drawing.Size(253, 22);
            this._LegendItemsApplyRandomColorsMenuItem.Text = "Apply Random Colors to All Items";
            this._LegendItemsApplyRandomColorsMenuItem.Click += new System.EventHandler(this._ItemsGridContextMenu_Click);
            // 
            // _LegendItemsEditQueryText
            // 
            this._LegendItemsEditQueryText.Image = global::VELVATEC.Tatuk.Properties.Resources.page_white_gear;
            this._LegendItemsEditQueryText.Name = "_LegendItemsEditQueryText";
            this._LegendItemsEditQueryText.Size = new System.Drawing.Size(253, 22);
            this._LegendItemsEditQueryText.Text = "Edit Item Label";
            this._LegendItemsEditQueryText.Click += new System.EventHandler(this._ItemsGridContextMenu_Click);
            // 
            // _LegendItemsMenuSeparator1
            // 
            this._LegendItemsMenuSeparator1.Name = "_LegendItemsMenuSeparator1";
            this._LegendItemsMenuSeparator1.Size = new System.Drawing.Size(250, 6);
            // 
            // _LegendItemsIncrementSizesMenuItem
            // 
            this._LegendItemsIncrementSizesMenuItem.Image = global::VELVATEC.Tatuk.Properties.Resources.List_NumberedRTLHS;
            this._LegendItemsIncrementSizesMenuItem.Name = "_LegendItemsIncrementSizesMenuItem";
            this._LegendItemsIncrementSizesMenuItem.Size = new System.Drawing.Size(253, 22);
            this._LegendItemsIncrementSizesMenuItem.Text = "Auto Increment Sizes";
            this._LegendItemsIncrementSizesMenuItem.ToolTipText = "Reset all legend item sizes and increment from 1.";
            this._LegendItemsIncrementSizesMenuItem.Click += new System.EventHandler(this._ItemsGridContextMenu_Click);
            // 
            // _LegendItemsMenuSeparator2
            // 
            this._LegendItemsMenuSeparator2.Name = "_LegendItemsMenuSeparator2";
            this._LegendItemsMenuSeparator2.Size = new System.Drawing.Size(250, 6);
            // 
            // _LegendItemsDeleteSelectedMenuItem
            // 
            this._LegendItemsDeleteSelectedMenuItem.Image = global::VELVATEC.Tatuk.Properties.Resources.DeleteHS;
            this._LegendItemsDeleteSelectedMenuItem.Name = "_LegendItemsDeleteSelectedMenuItem";
            this._LegendItemsDeleteSelectedMenuItem.Size = new System.Drawing.Size(253, 22);
            this._LegendItemsDeleteSelectedMenuItem.Text = "Delete Selected Item";
            this._LegendItemsDeleteSelectedMenuItem.Click += new System.EventHandler(this._ItemsGridContextMenu_Click);
            // 
            // _LegendItemsClearMenuItem
            // 
            this._LegendItemsClearMenuItem.Name = "_LegendItemsClearMenuItem";
            this._LegendItemsClearMenuItem.Size = new System.Drawing.Size(253, 22);
            this._LegendItemsClearMenuItem.Text = "Clear All Items";
            this._LegendItemsClearMenuItem.Click += new System.EventHandler(this._ItemsGridContextMenu_Click);
            // 
            // _ItemsToolStrip
            // 
            this._LegendItemsTableLayoutPanel.SetColumnSpan(this._ItemsToolStrip, 2);
            this._ItemsToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._LegendItemsApplySameColorButton,
            this._LegendItemsApplyRandomColorsButton,
            this._ItemsToolStripSeparator1,
            this._LegendItemsIncrementSizesButton,
            this._ItemsToolStripSeparator2,
            this._LegendItemsDeleteSelectedButton,
            this._LegendItemsClearButton,
            this.toolStripSeparator1,
            this._SortUpButton,
            this._SortDownButton});
            this._ItemsToolStrip.Location = new System.Drawing.Point(0, 273);
            this._ItemsToolStrip.Name = "_ItemsToolStrip";
            this._ItemsToolStrip.Size = new System.Drawing.Size(191, 25);
            this._ItemsToolStrip.TabIndex = 25;
            this._ItemsToolStrip.Text = "_ItemsToolStrip";
            // 
            // _LegendItemsApplySameColorButton
            // 
            this._LegendItemsApplySameColorButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._LegendItemsApplySameColorButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._LegendItemsApplySameColorButton.Name = "_LegendItemsApplySameColorButton";
            this._LegendItemsApplySameColorButton.Size = new System.Drawing.Size(23, 22);
            this._LegendItemsApplySameColorButton.ToolTipText = "Apply Selected Color to All Items";
            this._LegendItemsApplySameColorButton.Click += new System.EventHandler(this._ItemsGridContextMenu_Click);
            // 
            // _LegendItemsApplyRandomColorsButton
            // 
            this._LegendItemsApplyRandomColorsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._LegendItemsApplyRandomColorsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._LegendItemsApplyRandomColorsButton.Name = "_LegendItemsApplyRandomColorsButton";
            this._LegendItemsApplyRandomColorsButton.Size = new System.Drawing.Size(23, 22);
            this._LegendItemsApplyRandomColorsButton.ToolTipText = "Apply Random Colors to All Items";
            this._LegendItemsApplyRandomColorsButton.Click += new System.EventHandler(this._ItemsGridContextMenu_Click);
            // 
            // _ItemsToolStripSeparator1
            // 
            this._ItemsToolStripSeparator1.Name = "_ItemsToolStripSeparator1";
            this._ItemsToolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // _LegendItemsIncrementSizesButton
            // 
            this._LegendItemsIncrementSizesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._LegendItemsIncrementSizesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._LegendItemsIncrementSizesButton.Name = "_LegendItemsIncrementSizesButton";
            this._LegendItemsIncrementSizesButton.Size = new System.Drawing.Size(23, 22);
            this._LegendItemsIncrementSizesButton.ToolTipText = "Auto Increment Sizes";
            this._LegendItemsIncrementSizesButton.Click += new System.EventHandler(this._ItemsGridContextMenu_Click);
            // 
            // _ItemsToolStripSeparator2
            // 
            this._ItemsToolStripSeparator2.Name = "_ItemsToolStripSeparator2";
            this._ItemsToolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // _LegendItemsDeleteSelectedButton
            // 
            this._LegendItemsDeleteSelectedButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._LegendItemsDeleteSelectedButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._LegendItemsDeleteSelectedButton.Name = "_LegendItemsDeleteSelectedButton";
            this._LegendItemsDeleteSelectedButton.Size = new System.Drawing.Size(23, 22);
            this._LegendItemsDeleteSelectedButton.ToolTipText = "Delete Selected Item";
            this._LegendItemsDeleteSelectedButton.Click += new System.EventHandler(this._ItemsGridContextMenu_Click);
            // 
            // _LegendItemsClearButton
            // 
            this._LegendItemsClearButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._LegendItemsClearButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._LegendItemsClearButton.Name = "_LegendItemsClearButton";
            this._LegendItemsClearButton.Size = new System.Drawing.Size(23, 22);
            this._LegendItemsClearButton.ToolTipText = "Clear All Items";
            this._LegendItemsClearButton.Click += new System.EventHandler(this._ItemsGridContextMenu_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // _SortUpButton
            // 
            this._SortUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._SortUpButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._SortUpButton.Name = "_SortUpButton";
            this._SortUpButton.Size = new System.Drawing.Size(23, 22);
            this._SortUpButton.ToolTipText = "Sort Up Button";
            this._SortUpButton.Click += new System.EventHandler(this._SortUpButton_Click);
            // 
            // _SortDownButton
            // 
            this._SortDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._SortDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._SortDownButton.Name = "_SortDownButton";
            this._SortDownButton.Size = new System.Drawing.Size(23, 20);
            this._SortDownButton.ToolTipText = "Sort Down Button";
            this._SortDownButton.Click += new System.EventHandler(this._SortDownButton_Click);
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel3.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this._LabelLegendProperties, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this._SelectedItemPropertiesGrid, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this._ApplyPropertyToAllButton, 0, 2);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 3;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30.76923F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.Size = new System.Drawing.Size(269, 298);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // _LabelLegendProperties
            // 
            this._LabelLegendProperties.AutoSize = true;
            this._LabelLegendProperties.Location = new System.Drawing.Point(3, 0);
            this._LabelLegendProperties.Name = "_LabelLegendProperties";
            this._LabelLegendProperties.Size = new System.Drawing.Size(80, 13);
            this._LabelLegendProperties.TabIndex = 25;
            this._LabelLegendProperties.Text = "Item Properties:";
            // 
            // _SelectedItemPropertiesGrid
            // 
            this._SelectedItemPropertiesGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SelectedItemPropertiesGrid.CommentsHeight = 35;
            this._SelectedItemPropertiesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SelectedItemPropertiesGrid.Location = new System.Drawing.Point(3, 16);
            this._SelectedItemPropertiesGrid.Name = "_SelectedItemPropertiesGrid";
            this._SelectedItemPropertiesGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SelectedItemPropertiesGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SelectedItemPropertiesGrid.Size = new System.Drawing.Size(263, 252);
            this._SelectedItemPropertiesGrid.TabIndex = 9;
            this._SelectedItemPropertiesGrid.Text = "Legend Item Preview Grid";
            // 
            // _ApplyPropertyToAllButton
            // 
            this._ApplyPropertyToAllButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ApplyPropertyToAllButton.AutoSize = true;
            this._ApplyPropertyToAllButton.Location = new System.Drawing.Point(2, 273);
            this._ApplyPropertyToAllButton.Margin = new System.Windows.Forms.Padding(2);
            this._ApplyPropertyToAllButton.Name = "_ApplyPropertyToAllButton";
            this._ApplyPropertyToAllButton.Size = new System.Drawing.Size(155, 23);
            this._ApplyPropertyToAllButton.TabIndex = 26;
            this._ApplyPropertyToAllButton.Text = "Apply Property to All Items";
            this._ApplyPropertyToAllButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._ApplyPropertyToAllButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ApplyPropertyToAllButton.UseVisualStyleBackColor = true;
            this._ApplyPropertyToAllButton.Click += new System.EventHandler(this._ApplyPropertyToAllButton_Click);
            // 
            // _DividerPanel
            // 
            this._DividerPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._DividerPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._ItemsTableLayoutPanel.SetColumnSpan(this._DividerPanel, 5);
            this._DividerPanel.Location = new System.Drawing.Point(1, 305);
            this._DividerPanel.Margin = new System.Windows.Forms.Padding(1);
            this._DividerPanel.Name = "_DividerPanel";
            this._DividerPanel.Size = new System.Drawing.Size(557, 4);
            this._DividerPanel.TabIndex = 29;
            // 
            // _LegendSaveButton
            // 
            this._LegendSaveButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this._LegendSaveButton.AutoSize = true;
            this._LegendSaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._LegendSaveButton.Location = new System.Drawing.Point(159, 313);
            this._LegendSaveButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this._LegendSaveButton.Name = "_LegendSaveButton";
            this._LegendSaveButton.Padding = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this._LegendSaveButton.Size = new System.Drawing.Size(68, 31);
            this._LegendSaveButton.TabIndex = 32;
            this._LegendSaveButton.Text = "&Save";
            this._LegendSaveButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._LegendSaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ToolTip.SetToolTip(this._LegendSaveButton, "Save this Legend");
            this._LegendSaveButton.UseVisualStyleBackColor = true;
            this._LegendSaveButton.Click += new System.EventHandler(this._LegendSaveButton_Click);
            // 
            // _LegendDeleteButton
            // 
            this._LegendDeleteButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this._LegendDeleteButton.AutoSize = true;
            this._LegendDeleteButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._LegendDeleteButton.Location = new System.Drawing.Point(237, 313);
            this._LegendDeleteButton.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this._LegendDeleteButton.Name = "_LegendDeleteButton";
            this._LegendDeleteButton.Padding = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this._LegendDeleteButton.Size = new System.Drawing.Size(74, 31);
            this._LegendDeleteButton.TabIndex = 33;
            this._LegendDeleteButton.Text = "&Delete";
            this._LegendDeleteButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._LegendDeleteButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ToolTip.SetToolTip(this._LegendDeleteButton, "Delete a saved legend from the database.");
            this._LegendDeleteButton.UseVisualStyleBackColor = true;
            this._LegendDeleteButton.Click += new System.EventHandler(this._LegendDeleteButton_Click);
            // 
            // LegendManagerUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._ItemsTableLayoutPanel);
            this.Name = "LegendManagerUI";
            this.Size = new System.Drawing.Size(647, 347);
            this._ItemsTableLayoutPanel.ResumeLayout(false);
            this._ItemsTableLayoutPanel.PerformLayout();
            this._LegendItemsSplitContainer.Panel1.ResumeLayout(false);
            this._LegendItemsSplitContainer.Panel1.PerformLayout();
            this._LegendItemsSplitContainer.Panel2.ResumeLayout(false);
            this._LegendItemsSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._LegendItemsSplitContainer)).EndInit();
            this._LegendItemsSplitContainer.ResumeLayout(false);
            this._LegendItemsTableLayoutPanel.ResumeLayout(false);
            this._LegendItemsTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ItemsGrid)).EndInit();
            this._ItemsGridContextMenuStrip.ResumeLayout(false);
            this._ItemsToolStrip.ResumeLayout(false);
            this._ItemsToolStrip.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SelectedItemPropertiesGrid)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.TableLayoutPanel _ItemsTableLayoutPanel;
        private TatukGIS.NDK.WinForms.TGIS_ViewerWnd _PreviewViewer;
        private System.Windows.Forms.Label _LabelPreview;
        private System.Windows.Forms.SplitContainer _LegendItemsSplitContainer;
        private System.Windows.Forms.TableLayoutPanel _LegendItemsTableLayoutPanel;
        private System.Windows.Forms.Label _LabelLegendItems;
        private System.Windows.Forms.DataGridView _ItemsGrid;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label _LabelLegendProperties;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SelectedItemPropertiesGrid;
        private System.Windows.Forms.ContextMenuStrip  _ItemsGridContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem  _LegendItemsEditQueryText;
        private System.Windows.Forms.ToolStripMenuItem  _LegendItemsApplySameColorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem  _LegendItemsApplyRandomColorsMenuItem;
        private System.Windows.Forms.ToolStripSeparator  _LegendItemsMenuSeparator1;
        private System.Windows.Forms.ToolStripMenuItem  _LegendItemsDeleteSelectedMenuItem;
        private System.Windows.Forms.ToolStripMenuItem  _LegendItemsClearMenuItem;
        private System.Windows.Forms.ToolTip _ToolTip;
        private System.Windows.Forms.ToolStripMenuItem _LegendItemsIncrementSizesMenuItem;
        private System.Windows.Forms.ToolStripSeparator _LegendItemsMenuSeparator2;
        private System.Windows.Forms.ToolStrip _ItemsToolStrip;
        private System.Windows.Forms.ToolStripButton _LegendItemsApplySameColorButton;
        private System.Windows.Forms.ToolStripButton _LegendItemsApplyRandomColorsButton;
        private System.Windows.Forms.ToolStripSeparator _ItemsToolStripSeparator1;
        private System.Windows.Forms.ToolStripButton _LegendItemsIncrementSizesButton;
        private System.Windows.Forms.ToolStripSeparator _ItemsToolStripSeparator2;
        private System.Windows.Forms.ToolStripButton _LegendItemsDeleteSelectedButton;
        private System.Windows.Forms.ToolStripButton _LegendItemsClearButton;
        private System.Windows.Forms.Panel _DividerPanel;
        private System.Windows.Forms.Button _LegendClearButton;
        private System.Windows.Forms.Button _LegendLoadButton;
        private System.Windows.Forms.Button _LegendSaveButton;
        private System.Windows.Forms.Button _ApplyPropertyToAllButton;
        private System.Windows.Forms.Button _LegendDeleteButton;
        private System.Windows.Forms.ToolStripButton _SortUpButton;
        private System.Windows.Forms.ToolStripButton _SortDownButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
