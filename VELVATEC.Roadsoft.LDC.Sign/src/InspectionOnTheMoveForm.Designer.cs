namespace VELVATEC.Roadsoft.LDC.Sign
{
    partial class InspectionOnTheMoveForm
    {
        private System.ComponentModel.IContainer components;
        private C1.Win.C1FlexGrid.C1FlexGrid _SignListFlexGrid;
        private C1.Win.C1FlexGrid.C1FlexGrid _SupportListFlexGrid;
        private System.Windows.Forms.Button _ToggleFacingButton;
        private System.Windows.Forms.Button _SubmitRatingsButton;
        private System.Windows.Forms.Button _ToggleSideOfStreetButton;
        private System.Windows.Forms.Button _ToggleRatingButton;
        private System.Windows.Forms.ToolTip _ToolTip;
        private System.Windows.Forms.MenuStrip _MenuStrip;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearSupportListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setBufferDistanceForQueuingSupportsToolStripMenuItem;
        private System.Windows.Forms.TableLayoutPanel _SpecsTableLayoutPanel;
        private System.Windows.Forms.Button _ConfirmSpecsButton;
        private System.Windows.Forms.Panel _JFLSpecsPanel;
        private System.Windows.Forms.TableLayoutPanel _ButtonsTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _DataTableLayoutPanel;
        private System.Windows.Forms.SplitContainer _GridsSplitContainer;
        private System.Windows.Forms.TableLayoutPanel _RootTableLayoutPanel;
        private System.Windows.Forms.Button _OpenFullRatingButton;
        private System.Windows.Forms.Timer _Timer;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                try
                {
                    if (_SignDataManager != null)
                    {
                        _SignDataManager.SignSelectionChanged -= _SignDataManager_SignSelectionChanged;
                        _SignDataManager.SupportSelectionChanged -= _SignDataManager_SupportSelectionChanged;
                        _SignDataManager.RetroShortcutEvent -= _SignDataManager_RetroShortcutEvent;
                        _SignDataManager.NewSignAdded -= _SignDataManager_NewSignAdded;
                    }
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking _SignDataManager events: " + ex.ToString(), typeof(InspectionOnTheMoveForm).Name);
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectionOnTheMoveForm));
            this._SignListFlexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this._SupportListFlexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this._ToggleFacingButton = new System.Windows.Forms.Button();
            this._SubmitRatingsButton = new System.Windows.Forms.Button();
            this._ToggleSideOfStreetButton = new System.Windows.Forms.Button();
            this._ToggleRatingButton = new System.Windows.Forms.Button();
            this._ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this._OpenFullRatingButton = new System.Windows.Forms.Button();
            this._MenuStrip = new System.Windows.Forms.MenuStrip();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearSupportListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setBufferDistanceForQueuingSupportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._SpecsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._ConfirmSpecsButton = new System.Windows.Forms.Button();
            this._JFLSpecsPanel = new System.Windows.Forms.Panel();
            this._ButtonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._DataTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._GridsSplitContainer = new System.Windows.Forms.SplitContainer();
            this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._Timer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._SignListFlexGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._SupportListFlexGrid)).BeginInit();
            this._MenuStrip.SuspendLayout();
            this._SpecsTableLayoutPanel.SuspendLayout();
            this._JFLSpecsPanel.SuspendLayout();
            this._ButtonsTableLayoutPanel.SuspendLayout();
            this._DataTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._GridsSplitContainer)).BeginInit();
            this._GridsSplitContainer.Panel1.SuspendLayout();
            this._GridsSplitContainer.Panel2.SuspendLayout();
            this._GridsSplitContainer.SuspendLayout();
            this._RootTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SignListFlexGrid
            // 
            this._SignListFlexGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this._SignListFlexGrid.AllowEditing = false;
            this._SignListFlexGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this._SignListFlexGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this._SignListFlexGrid.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._SignListFlexGrid.ColumnInfo = "0,0,0,0,0,95,Columns:";
            this._SignListFlexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SignListFlexGrid.ExtendLastCol = true;
            this._SignListFlexGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this._SignListFlexGrid.Location = new System.Drawing.Point(0, 0);
            this._SignListFlexGrid.Name = "_SignListFlexGrid";
            this._SignListFlexGrid.Rows.Count = 0;
            this._SignListFlexGrid.Rows.DefaultSize = 19;
            this._SignListFlexGrid.Rows.Fixed = 0;
            this._SignListFlexGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._SignListFlexGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this._SignListFlexGrid.Size = new System.Drawing.Size(127, 244);
            this._SignListFlexGrid.StyleInfo = resources.GetString("_SignListFlexGrid.StyleInfo");
            this._SignListFlexGrid.TabIndex = 5;
            this._SignListFlexGrid.SelChange += new System.EventHandler(this._SignListFlexGrid_SelChange);
            this._SignListFlexGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this._SignListFlexGrid_OwnerDrawCell);
            // 
            // _SupportListFlexGrid
            // 
            this._SupportListFlexGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this._SupportListFlexGrid.AllowEditing = false;
            this._SupportListFlexGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this._SupportListFlexGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this._SupportListFlexGrid.BackColor = System.Drawing.Color.Gainsboro;
            this._SupportListFlexGrid.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._SupportListFlexGrid.ColumnInfo = "0,0,0,0,0,95,Columns:";
            this._SupportListFlexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SupportListFlexGrid.ExtendLastCol = true;
            this._SupportListFlexGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this._SupportListFlexGrid.Location = new System.Drawing.Point(0, 0);
            this._SupportListFlexGrid.Name = "_SupportListFlexGrid";
            this._SupportListFlexGrid.Rows.Count = 0;
            this._SupportListFlexGrid.Rows.DefaultSize = 19;
            this._SupportListFlexGrid.Rows.Fixed = 0;
            this._SupportListFlexGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._SupportListFlexGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this._SupportListFlexGrid.Size = new System.Drawing.Size(237, 244);
            this._SupportListFlexGrid.StyleInfo = resources.GetString("_SupportListFlexGrid.StyleInfo");
            this._SupportListFlexGrid.TabIndex = 6;
            this._SupportListFlexGrid.SelChange += new System.EventHandler(this._SupportListFlexGrid_SelChange);
            // 
            // _ToggleFacingButton
            // 
            this._ToggleFacingButton.AutoSize = true;
            this._ToggleFacingButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ToggleFacingButton.Location = new System.Drawing.Point(202, 0);
            this._ToggleFacingButton.Margin = new System.Windows.Forms.Padding(0);
            this._ToggleFacingButton.MinimumSize = new System.Drawing.Size(0, 32);
            this._ToggleFacingButton.Name = "_ToggleFacingButton";
            this._ToggleFacingButton.Size = new System.Drawing.Size(50, 49);
            this._ToggleFacingButton.TabIndex = 7;
            this._ToggleFacingButton.Text = "Toggle\r\nSign\r\nFacing";
            this._ToggleFacingButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._ToggleFacingButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ToolTip.SetToolTip(this._ToggleFacingButton, "Toggle sign facing (Ctrl + F)");
            this._ToggleFacingButton.UseVisualStyleBackColor = true;
            this._ToggleFacingButton.Visible = false;
            this._ToggleFacingButton.Click += new System.EventHandler(this._ToggleFacingButton_Click);
            // 
            // _SubmitRatingsButton
            // 
            this._SubmitRatingsButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._SubmitRatingsButton.AutoSize = true;
            this._SubmitRatingsButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SubmitRatingsButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._SubmitRatingsButton.Location = new System.Drawing.Point(0, 0);
            this._SubmitRatingsButton.Margin = new System.Windows.Forms.Padding(0);
            this._SubmitRatingsButton.MinimumSize = new System.Drawing.Size(0, 32);
            this._SubmitRatingsButton.Name = "_SubmitRatingsButton";
            this._SubmitRatingsButton.Size = new System.Drawing.Size(51, 49);
            this._SubmitRatingsButton.TabIndex = 8;
            this._SubmitRatingsButton.Text = "Save\r\nCondtn\r\nData";
            this._SubmitRatingsButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._SubmitRatingsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ToolTip.SetToolTip(this._SubmitRatingsButton, "Submit retro ratings (Ctrl  + Space)");
            this._SubmitRatingsButton.UseVisualStyleBackColor = true;
            this._SubmitRatingsButton.Click += new System.EventHandler(this._SubmitRatingsButton_Click);
            // 
            // _ToggleSideOfStreetButton
            // 
            this._ToggleSideOfStreetButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._ToggleSideOfStreetButton.AutoSize = true;
            this._ToggleSideOfStreetButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ToggleSideOfStreetButton.Location = new System.Drawing.Point(150, 0);
            this._ToggleSideOfStreetButton.Margin = new System.Windows.Forms.Padding(0);
            this._ToggleSideOfStreetButton.MinimumSize = new System.Drawing.Size(0, 32);
            this._ToggleSideOfStreetButton.Name = "_ToggleSideOfStreetButton";
            this._ToggleSideOfStreetButton.Size = new System.Drawing.Size(52, 49);
            this._ToggleSideOfStreetButton.TabIndex = 9;
            this._ToggleSideOfStreetButton.Text = "Toggle\r\nSide Of\r\nStreet";
            this._ToggleSideOfStreetButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._ToggleSideOfStreetButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ToolTip.SetToolTip(this._ToggleSideOfStreetButton, "Toggle side of street (Ctrl + S)");
            this._ToggleSideOfStreetButton.UseVisualStyleBackColor = true;
            this._ToggleSideOfStreetButton.Click += new System.EventHandler(this._ToggleSideOfStreetButton_Click);
            // 
            // _ToggleRatingButton
            // 
            this._ToggleRatingButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._ToggleRatingButton.AutoSize = true;
            this._ToggleRatingButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ToggleRatingButton.Location = new System.Drawing.Point(51, 0);
            this._ToggleRatingButton.Margin = new System.Windows.Forms.Padding(0);
            this._ToggleRatingButton.MinimumSize = new System.Drawing.Size(0, 32);
            this._ToggleRatingButton.Name = "_ToggleRatingButton";
            this._ToggleRatingButton.Size = new System.Drawing.Size(51, 49);
            this._ToggleRatingButton.TabIndex = 10;
            this._ToggleRatingButton.Text = "Toggle\r\nSign\r\nCondtn";
            this._ToggleRatingButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._ToggleRatingButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ToolTip.SetToolTip(this._ToggleRatingButton, "Toggle retro rating (Ctrl+R)");
            this._ToggleRatingButton.UseVisualStyleBackColor = true;
            this._ToggleRatingButton.Click += new System.EventHandler(this._ToggleRatingButton_Click);
            // 
            // _OpenFullRatingButton
            // 
            this._OpenFullRatingButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._OpenFullRatingButton.AutoSize = true;
            this._OpenFullRatingButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._OpenFullRatingButton.Location = new System.Drawing.Point(102, 0);
            this._OpenFullRatingButton.Margin = new System.Windows.Forms.Padding(0);
            this._OpenFullRatingButton.MinimumSize = new System.Drawing.Size(0, 32);
            this._OpenFullRatingButton.Name = "_OpenFullRatingButton";
            this._OpenFullRatingButton.Size = new System.Drawing.Size(48, 49);
            this._OpenFullRatingButton.TabIndex = 11;
            this._OpenFullRatingButton.Text = "Open \r\nFull \r\nRating";
            this._OpenFullRatingButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._OpenFullRatingButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ToolTip.SetToolTip(this._OpenFullRatingButton, "Open Full Retro Rating (Ctrl + O)");
            this._OpenFullRatingButton.UseVisualStyleBackColor = true;
            this._OpenFullRatingButton.Click += new System.EventHandler(this._OpenFullRatingButton_Click);
            // 
            // _MenuStrip
            // 
            this._MenuStrip.GripMargin = new System.Windows.Forms.Padding(0);
            this._MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem});
            this._MenuStrip.Location = new System.Drawing.Point(0, 0);
            this._MenuStrip.Name = "_MenuStrip";
            this._MenuStrip.Padding = new System.Windows.Forms.Padding(0);
            this._MenuStrip.Size = new System.Drawing.Size(370, 24);
            this._MenuStrip.TabIndex = 12;
            this._MenuStrip.Text = "menuStrip1";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearSupportListToolStripMenuItem,
            this.setBufferDistanceForQueuingSupportsToolStripMenuItem});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(61, 24);
            this.settingsToolStripMenuItem.Text = "Settings";
            // 
            // clearSupportListToolStripMenuItem
            // 
            this.clearSupportListToolStripMenuItem.Name = "clearSupportListToolStripMenuItem";
            this.clearSupportListToolStripMenuItem.Size = new System.Drawing.Size(290, 22);
            this.clearSupportListToolStripMenuItem.Text = "Clear Support List";
            this.clearSupportListToolStripMenuItem.Click += new System.EventHandler(this.clearSupportListToolStripMenuItem_Click);
            // 
            // setBufferDistanceForQueuingSupportsToolStripMenuItem
            // 
            this.setBufferDistanceForQueuingSupportsToolStripMenuItem.Name = "setBufferDistanceForQueuingSupportsToolStripMenuItem";
            this.setBufferDistanceForQueuingSupportsToolStripMenuItem.Size = new System.Drawing.Size(290, 22);
            this.setBufferDistanceForQueuingSupportsToolStripMenuItem.Text = "Set Buffer Distance for Queuing Supports";
            this.setBufferDistanceForQueuingSupportsToolStripMenuItem.Click += new System.EventHandler(this.setBufferDistanceForQueuingSupportsToolStripMenuItem_Click);
            // 
            // _SpecsTableLayoutPanel
            // 
            this._SpecsTableLayoutPanel.AutoSize = true;
            this._SpecsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SpecsTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._SpecsTableLayoutPanel.ColumnCount = 1;
            this._SpecsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._SpecsTableLayoutPanel.Controls.Add(this._ConfirmSpecsButton, 0, 2);
            this._SpecsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SpecsTableLayoutPanel.Location = new System.Drawing.Point(2, 2);
            this._SpecsTableLayoutPanel.MinimumSize = new System.Drawing.Size(0, 65);
            this._SpecsTableLayoutPanel.Name = "_SpecsTableLayoutPanel";
            this._SpecsTableLayoutPanel.RowCount = 3;
            this._SpecsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._SpecsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._SpecsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this._SpecsTableLayoutPanel.Size = new System.Drawing.Size(360, 65);
            this._SpecsTableLayoutPanel.TabIndex = 13;
            // 
            // _ConfirmSpecsButton
            // 
            this._ConfirmSpecsButton.Location = new System.Drawing.Point(3, 3);
            this._ConfirmSpecsButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._ConfirmSpecsButton.Name = "_ConfirmSpecsButton";
            this._ConfirmSpecsButton.Padding = new System.Windows.Forms.Padding(2);
            this._ConfirmSpecsButton.Size = new System.Drawing.Size(108, 60);
            this._ConfirmSpecsButton.TabIndex = 2;
            this._ConfirmSpecsButton.Text = "Start Collection";
            this._ConfirmSpecsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._ConfirmSpecsButton.UseVisualStyleBackColor = true;
            this._ConfirmSpecsButton.Click += new System.EventHandler(this._ConfirmSpecsButton_Click);
            // 
            // _JFLSpecsPanel
            // 
            this._JFLSpecsPanel.AutoSize = true;
            this._JFLSpecsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._JFLSpecsPanel.BackColor = System.Drawing.SystemColors.ControlDark;
            this._JFLSpecsPanel.Controls.Add(this._SpecsTableLayoutPanel);
            this._JFLSpecsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._JFLSpecsPanel.Location = new System.Drawing.Point(3, 3);
            this._JFLSpecsPanel.Name = "_JFLSpecsPanel";
            this._JFLSpecsPanel.Padding = new System.Windows.Forms.Padding(2);
            this._JFLSpecsPanel.Size = new System.Drawing.Size(364, 69);
            this._JFLSpecsPanel.TabIndex = 14;
            // 
            // _ButtonsTableLayoutPanel
            // 
            this._ButtonsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._ButtonsTableLayoutPanel.AutoSize = true;
            this._ButtonsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ButtonsTableLayoutPanel.ColumnCount = 5;
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._ButtonsTableLayoutPanel.Controls.Add(this._SubmitRatingsButton, 0, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._ToggleRatingButton, 1, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._ToggleFacingButton, 4, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._ToggleSideOfStreetButton, 3, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._OpenFullRatingButton, 2, 0);
            this._ButtonsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._ButtonsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._ButtonsTableLayoutPanel.Name = "_ButtonsTableLayoutPanel";
            this._ButtonsTableLayoutPanel.RowCount = 1;
            this._ButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ButtonsTableLayoutPanel.Size = new System.Drawing.Size(370, 49);
            this._ButtonsTableLayoutPanel.TabIndex = 15;
            // 
            // _DataTableLayoutPanel
            // 
            this._DataTableLayoutPanel.AutoSize = true;
            this._DataTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DataTableLayoutPanel.ColumnCount = 1;
            this._DataTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._DataTableLayoutPanel.Controls.Add(this._ButtonsTableLayoutPanel, 0, 0);
            this._DataTableLayoutPanel.Controls.Add(this._GridsSplitContainer, 0, 1);
            this._DataTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DataTableLayoutPanel.Location = new System.Drawing.Point(0, 75);
            this._DataTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._DataTableLayoutPanel.Name = "_DataTableLayoutPanel";
            this._DataTableLayoutPanel.RowCount = 2;
            this._DataTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._DataTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._DataTableLayoutPanel.Size = new System.Drawing.Size(370, 297);
            this._DataTableLayoutPanel.TabIndex = 16;
            this._DataTableLayoutPanel.Visible = false;
            // 
            // _GridsSplitContainer
            // 
            this._GridsSplitContainer.BackColor = System.Drawing.Color.Gold;
            this._GridsSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._GridsSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this._GridsSplitContainer.IsSplitterFixed = true;
            this._GridsSplitContainer.Location = new System.Drawing.Point(2, 51);
            this._GridsSplitContainer.Margin = new System.Windows.Forms.Padding(2);
            this._GridsSplitContainer.Name = "_GridsSplitContainer";
            // 
            // _GridsSplitContainer.Panel1
            // 
            this._GridsSplitContainer.Panel1.Controls.Add(this._SignListFlexGrid);
            // 
            // _GridsSplitContainer.Panel2
            // 
            this._GridsSplitContainer.Panel2.Controls.Add(this._SupportListFlexGrid);
            this._GridsSplitContainer.Size = new System.Drawing.Size(366, 244);
            this._GridsSplitContainer.SplitterDistance = 127;
            this._GridsSplitContainer.SplitterWidth = 2;
            this._GridsSplitContainer.TabIndex = 16;
            // 
            // _RootTableLayoutPanel
            // 
            this._RootTableLayoutPanel.AutoSize = true;
            this._RootTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._RootTableLayoutPanel.ColumnCount = 1;
            this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._RootTableLayoutPanel.Controls.Add(this._JFLSpecsPanel, 0, 0);
            this._RootTableLayoutPanel.Controls.Add(this._DataTableLayoutPanel, 0, 1);
            this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 24);
            this._RootTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
            this._RootTableLayoutPanel.RowCount = 2;
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.Size = new System.Drawing.Size(370, 372);
            this._RootTableLayoutPanel.TabIndex = 17;
            // 
            // _Timer
            // 
            this._Timer.Interval = 1000;
            this._Timer.Tick += new System.EventHandler(this._Timer_Tick);
            // 
            // InspectionOnTheMoveForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(370, 396);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._RootTableLayoutPanel);
            this.Controls.Add(this._MenuStrip);
            this.MainMenuStrip = this._MenuStrip;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InspectionOnTheMoveForm";
            this.Text = "Collect Inspections";
            this.Load += new System.EventHandler(this.InspectionOnTheMoveForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._SignListFlexGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._SupportListFlexGrid)).EndInit();
            this._MenuStrip.ResumeLayout(false);
            this._MenuStrip.PerformLayout();
            this._SpecsTableLayoutPanel.ResumeLayout(false);
            this._JFLSpecsPanel.ResumeLayout(false);
            this._JFLSpecsPanel.PerformLayout();
            this._ButtonsTableLayoutPanel.ResumeLayout(false);
            this._ButtonsTableLayoutPanel.PerformLayout();
            this._DataTableLayoutPanel.ResumeLayout(false);
            this._DataTableLayoutPanel.PerformLayout();
            this._GridsSplitContainer.Panel1.ResumeLayout(false);
            this._GridsSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._GridsSplitContainer)).EndInit();
            this._GridsSplitContainer.ResumeLayout(false);
            this._RootTableLayoutPanel.ResumeLayout(false);
            this._RootTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
