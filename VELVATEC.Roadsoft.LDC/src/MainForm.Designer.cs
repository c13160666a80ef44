namespace VELVATEC.Roadsoft.LDC
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._MenuStrip = new System.Windows.Forms.MenuStrip();
            this._ToolStrip = new System.Windows.Forms.ToolStrip();
            this._DockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this._MapContent = new VELVATEC.Roadsoft.Shared.RSLDCBaseDockableForm();
            this._LayersContent = new VELVATEC.Roadsoft.Shared.RSLDCBaseDockableForm();
            this._LayersListView = new VELVATEC.Tatuk.Controls.MapLayersListView();
            this._FileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._ChangeDatabaseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._BrowseDatabaseMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._DBStatisticsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._FileSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._BackupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._ExportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._FileSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._ExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._ModulesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._NoModulesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._ToolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._FindRoadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._AddLayerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._FWChangeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._ToolsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._DefaultsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._DefaultsCulvertMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._DefaultsDrivewayMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._DefaultsGuardrailMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._DefaultsMarkingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._DefaultsSidewalkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._DefaultsSignMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._DefaultsSupportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._CloudMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._SetCloudKeyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._ViewCloudKeyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._RequestCloudKeyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._CloudSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._UploadToCloudMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._CloudCleanupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._SettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._GPSSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._GPSMapSettingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._GPSEmulatorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._SmartSelectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._SettingsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._LockLayoutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._ResetLayoutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._HelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._ShortcutKeysMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._UpdateHistoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._HelpSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._AboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._SelectToolButton = new System.Windows.Forms.ToolStripButton();
            this._PanToolButton = new System.Windows.Forms.ToolStripButton();
            this._ZoomToolButton = new System.Windows.Forms.ToolStripButton();
            this._FullExtentButton = new System.Windows.Forms.ToolStripButton();
            this._ToolSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._GPSButton = new System.Windows.Forms.ToolStripButton();
            this._LockSelectionButton = new System.Windows.Forms.ToolStripButton();
            this._MenuStrip.SuspendLayout();
            this._ToolStrip.SuspendLayout();
            this._LayersContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // _MenuStrip
            // 
            this._MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._FileMenuItem,
            this._ModulesMenuItem,
            this._ToolsMenuItem,
            this._SettingsMenuItem,
            this._HelpMenuItem});
            this._MenuStrip.Location = new System.Drawing.Point(0, 0);
            this._MenuStrip.Name = "_MenuStrip";
            this._MenuStrip.Size = new System.Drawing.Size(1024, 24);
            this._MenuStrip.TabIndex = 0;
            // 
            // _FileMenuItem
            // 
            this._FileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._ChangeDatabaseMenuItem,
            this._BrowseDatabaseMenuItem,
            this._DBStatisticsMenuItem,
            this._FileSeparator1,
            this._BackupMenuItem,
            this._ExportMenuItem,
            this._FileSeparator2,
            this._ExitMenuItem});
            this._FileMenuItem.Name = "_FileMenuItem";
            this._FileMenuItem.Text = "&File";
            // 
            // _ChangeDatabaseMenuItem
            // 
            this._ChangeDatabaseMenuItem.Name = "_ChangeDatabaseMenuItem";
            this._ChangeDatabaseMenuItem.Text = "&Change Database / Crew...";
            this._ChangeDatabaseMenuItem.Click += new System.EventHandler(this._ChangeDatabaseMenuItem_Click);
            // 
            // _BrowseDatabaseMenuItem
            // 
            this._BrowseDatabaseMenuItem.Name = "_BrowseDatabaseMenuItem";
            this._BrowseDatabaseMenuItem.Text = "&Browse for LDC Database...";
            this._BrowseDatabaseMenuItem.Click += new System.EventHandler(this._BrowseDatabaseMenuItem_Click);
            // 
            // _DBStatisticsMenuItem
            // 
            this._DBStatisticsMenuItem.Name = "_DBStatisticsMenuItem";
            this._DBStatisticsMenuItem.Text = "Current DB &Statistics...";
            this._DBStatisticsMenuItem.Click += new System.EventHandler(this._DBStatisticsMenuItem_Click);
            // 
            // _FileSeparator1
            // 
            this._FileSeparator1.Name = "_FileSeparator1";
            this._FileSeparator1.Size = new System.Drawing.Size(220, 6);
            // 
            // _BackupMenuItem
            // 
            this._BackupMenuItem.Name = "_BackupMenuItem";
            this._BackupMenuItem.Text = "Bac&kup Database...";
            this._BackupMenuItem.Click += new System.EventHandler(this._BackupMenuItem_Click);
            // 
            // _ExportMenuItem
            // 
            this._ExportMenuItem.Name = "_ExportMenuItem";
            this._ExportMenuItem.Text = "&Export Data...";
            this._ExportMenuItem.Click += new System.EventHandler(this._ExportMenuItem_Click);
            // 
            // _FileSeparator2
            // 
            this._FileSeparator2.Name = "_FileSeparator2";
            this._FileSeparator2.Size = new System.Drawing.Size(220, 6);
            // 
            // _ExitMenuItem
            // 
            this._ExitMenuItem.Name = "_ExitMenuItem";
            this._ExitMenuItem.Text = "E&xit";
            this._ExitMenuItem.Click += new System.EventHandler(this._ExitMenuItem_Click);
            // 
            // _ModulesMenuItem
            // 
            this._ModulesMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._NoModulesMenuItem});
            this._ModulesMenuItem.Name = "_ModulesMenuItem";
            this._ModulesMenuItem.Text = "&Modules";
            this._ModulesMenuItem.DropDownOpening += new System.EventHandler(this._ModulesMenuItem_DropDownOpening);
            // 
            // _NoModulesMenuItem
            // 
            this._NoModulesMenuItem.Name = "_NoModulesMenuItem";
            this._NoModulesMenuItem.Text = "(no modules)";
            this._NoModulesMenuItem.Enabled = false;
            // 
            // _ToolsMenuItem
            // 
            this._ToolsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._FindRoadMenuItem,
            this._AddLayerMenuItem,
            this._FWChangeMenuItem,
            this._ToolsSeparator1,
            this._DefaultsMenuItem,
            this._CloudMenuItem});
            this._ToolsMenuItem.Name = "_ToolsMenuItem";
            this._ToolsMenuItem.Text = "&Tools";
            // 
            // _FindRoadMenuItem
            // 
            this._FindRoadMenuItem.Name = "_FindRoadMenuItem";
            this._FindRoadMenuItem.Text = "&Find Road...";
            this._FindRoadMenuItem.Click += new System.EventHandler(this._FindRoadMenuItem_Click);
            // 
            // _AddLayerMenuItem
            // 
            this._AddLayerMenuItem.Name = "_AddLayerMenuItem";
            this._AddLayerMenuItem.Text = "&Add Map Layer...";
            this._AddLayerMenuItem.Click += new System.EventHandler(this._AddLayerMenuItem_Click);
            // 
            // _FWChangeMenuItem
            // 
            this._FWChangeMenuItem.Name = "_FWChangeMenuItem";
            this._FWChangeMenuItem.Text = "Framework &Change Requests...";
            this._FWChangeMenuItem.Click += new System.EventHandler(this._FWChangeMenuItem_Click);
            // 
            // _ToolsSeparator1
            // 
            this._ToolsSeparator1.Name = "_ToolsSeparator1";
            this._ToolsSeparator1.Size = new System.Drawing.Size(220, 6);
            // 
            // _DefaultsMenuItem
            // 
            this._DefaultsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._DefaultsCulvertMenuItem,
            this._DefaultsDrivewayMenuItem,
            this._DefaultsGuardrailMenuItem,
            this._DefaultsMarkingMenuItem,
            this._DefaultsSidewalkMenuItem,
            this._DefaultsSignMenuItem,
            this._DefaultsSupportMenuItem});
            this._DefaultsMenuItem.Name = "_DefaultsMenuItem";
            this._DefaultsMenuItem.Text = "&Defaults";
            // 
            // _DefaultsCulvertMenuItem
            // 
            this._DefaultsCulvertMenuItem.Name = "_DefaultsCulvertMenuItem";
            this._DefaultsCulvertMenuItem.Text = "&Culvert Defaults...";
            this._DefaultsCulvertMenuItem.Click += new System.EventHandler(this.DefaultsMenuItem_Click);
            // 
            // _DefaultsDrivewayMenuItem
            // 
            this._DefaultsDrivewayMenuItem.Name = "_DefaultsDrivewayMenuItem";
            this._DefaultsDrivewayMenuItem.Text = "&Driveway Defaults...";
            this._DefaultsDrivewayMenuItem.Click += new System.EventHandler(this.DefaultsMenuItem_Click);
            // 
            // _DefaultsGuardrailMenuItem
            // 
            this._DefaultsGuardrailMenuItem.Name = "_DefaultsGuardrailMenuItem";
            this._DefaultsGuardrailMenuItem.Text = "&Guardrail Defaults...";
            this._DefaultsGuardrailMenuItem.Click += new System.EventHandler(this.DefaultsMenuItem_Click);
            // 
            // _DefaultsMarkingMenuItem
            // 
            this._DefaultsMarkingMenuItem.Name = "_DefaultsMarkingMenuItem";
            this._DefaultsMarkingMenuItem.Text = "Pavement &Marking Defaults...";
            this._DefaultsMarkingMenuItem.Click += new System.EventHandler(this.DefaultsMenuItem_Click);
            // 
            // _DefaultsSidewalkMenuItem
            // 
            this._DefaultsSidewalkMenuItem.Name = "_DefaultsSidewalkMenuItem";
            this._DefaultsSidewalkMenuItem.Text = "Side&walk Defaults...";
            this._DefaultsSidewalkMenuItem.Click += new System.EventHandler(this.DefaultsMenuItem_Click);
            // 
            // _DefaultsSignMenuItem
            // 
            this._DefaultsSignMenuItem.Name = "_DefaultsSignMenuItem";
            this._DefaultsSignMenuItem.Text = "&Sign Defaults...";
            this._DefaultsSignMenuItem.Click += new System.EventHandler(this.DefaultsMenuItem_Click);
            // 
            // _DefaultsSupportMenuItem
            // 
            this._DefaultsSupportMenuItem.Name = "_DefaultsSupportMenuItem";
            this._DefaultsSupportMenuItem.Text = "S&upport Defaults...";
            this._DefaultsSupportMenuItem.Click += new System.EventHandler(this.DefaultsMenuItem_Click);
            // 
            // _CloudMenuItem
            // 
            this._CloudMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._SetCloudKeyMenuItem,
            this._ViewCloudKeyMenuItem,
            this._RequestCloudKeyMenuItem,
            this._CloudSeparator1,
            this._UploadToCloudMenuItem,
            this._CloudCleanupMenuItem});
            this._CloudMenuItem.Name = "_CloudMenuItem";
            this._CloudMenuItem.Text = "C&loud Management";
            // 
            // _SetCloudKeyMenuItem
            // 
            this._SetCloudKeyMenuItem.Name = "_SetCloudKeyMenuItem";
            this._SetCloudKeyMenuItem.Text = "&Set Cloud Key...";
            this._SetCloudKeyMenuItem.Click += new System.EventHandler(this._SetCloudKeyMenuItem_Click);
            // 
            // _ViewCloudKeyMenuItem
            // 
            this._ViewCloudKeyMenuItem.Name = "_ViewCloudKeyMenuItem";
            this._ViewCloudKeyMenuItem.Text = "&View Cloud Key...";
            this._ViewCloudKeyMenuItem.Click += new System.EventHandler(this._ViewCloudKeyMenuItem_Click);
            // 
            // _RequestCloudKeyMenuItem
            // 
            this._RequestCloudKeyMenuItem.Name = "_RequestCloudKeyMenuItem";
            this._RequestCloudKeyMenuItem.Text = "&Request Cloud Key...";
            this._RequestCloudKeyMenuItem.Click += new System.EventHandler(this._RequestCloudKeyMenuItem_Click);
            // 
            // _CloudSeparator1
            // 
            this._CloudSeparator1.Name = "_CloudSeparator1";
            this._CloudSeparator1.Size = new System.Drawing.Size(220, 6);
            // 
            // _UploadToCloudMenuItem
            // 
            this._UploadToCloudMenuItem.Name = "_UploadToCloudMenuItem";
            this._UploadToCloudMenuItem.Text = "&Upload Database Package...";
            this._UploadToCloudMenuItem.Click += new System.EventHandler(this._UploadToCloudMenuItem_Click);
            // 
            // _CloudCleanupMenuItem
            // 
            this._CloudCleanupMenuItem.Name = "_CloudCleanupMenuItem";
            this._CloudCleanupMenuItem.Text = "Cloud File Storage &Cleanup...";
            this._CloudCleanupMenuItem.Click += new System.EventHandler(this._CloudCleanupMenuItem_Click);
            // 
            // _SettingsMenuItem
            // 
            this._SettingsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._GPSSettingsMenuItem,
            this._GPSMapSettingsMenuItem,
            this._GPSEmulatorMenuItem,
            this._SmartSelectMenuItem,
            this._SettingsSeparator1,
            this._LockLayoutMenuItem,
            this._ResetLayoutMenuItem});
            this._SettingsMenuItem.Name = "_SettingsMenuItem";
            this._SettingsMenuItem.Text = "&Settings";
            // 
            // _GPSSettingsMenuItem
            // 
            this._GPSSettingsMenuItem.Name = "_GPSSettingsMenuItem";
            this._GPSSettingsMenuItem.Text = "&GPS Settings...";
            this._GPSSettingsMenuItem.Click += new System.EventHandler(this._GPSSettingsMenuItem_Click);
            // 
            // _GPSMapSettingsMenuItem
            // 
            this._GPSMapSettingsMenuItem.Name = "_GPSMapSettingsMenuItem";
            this._GPSMapSettingsMenuItem.Text = "GPS &Map Settings...";
            this._GPSMapSettingsMenuItem.Click += new System.EventHandler(this._GPSMapSettingsMenuItem_Click);
            // 
            // _GPSEmulatorMenuItem
            // 
            this._GPSEmulatorMenuItem.Name = "_GPSEmulatorMenuItem";
            this._GPSEmulatorMenuItem.Text = "GPS &Emulator";
            this._GPSEmulatorMenuItem.Click += new System.EventHandler(this._GPSEmulatorMenuItem_Click);
            // 
            // _SmartSelectMenuItem
            // 
            this._SmartSelectMenuItem.Name = "_SmartSelectMenuItem";
            this._SmartSelectMenuItem.Text = "&Smart Select Settings...";
            this._SmartSelectMenuItem.Click += new System.EventHandler(this._SmartSelectMenuItem_Click);
            // 
            // _SettingsSeparator1
            // 
            this._SettingsSeparator1.Name = "_SettingsSeparator1";
            this._SettingsSeparator1.Size = new System.Drawing.Size(220, 6);
            // 
            // _LockLayoutMenuItem
            // 
            this._LockLayoutMenuItem.Name = "_LockLayoutMenuItem";
            this._LockLayoutMenuItem.Text = "&Lock Module Layout";
            this._LockLayoutMenuItem.Click += new System.EventHandler(this._LockLayoutMenuItem_Click);
            this._LockLayoutMenuItem.CheckOnClick = true;
            // 
            // _ResetLayoutMenuItem
            // 
            this._ResetLayoutMenuItem.Name = "_ResetLayoutMenuItem";
            this._ResetLayoutMenuItem.Text = "&Reset Module Layout";
            this._ResetLayoutMenuItem.Click += new System.EventHandler(this._ResetLayoutMenuItem_Click);
            // 
            // _HelpMenuItem
            // 
            this._HelpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._ShortcutKeysMenuItem,
            this._UpdateHistoryMenuItem,
            this._HelpSeparator1,
            this._AboutMenuItem});
            this._HelpMenuItem.Name = "_HelpMenuItem";
            this._HelpMenuItem.Text = "&Help";
            // 
            // _ShortcutKeysMenuItem
            // 
            this._ShortcutKeysMenuItem.Name = "_ShortcutKeysMenuItem";
            this._ShortcutKeysMenuItem.Text = "&Shortcut Keys";
            this._ShortcutKeysMenuItem.Click += new System.EventHandler(this._ShortcutKeysMenuItem_Click);
            // 
            // _UpdateHistoryMenuItem
            // 
            this._UpdateHistoryMenuItem.Name = "_UpdateHistoryMenuItem";
            this._UpdateHistoryMenuItem.Text = "&Update History";
            this._UpdateHistoryMenuItem.Click += new System.EventHandler(this._UpdateHistoryMenuItem_Click);
            // 
            // _HelpSeparator1
            // 
            this._HelpSeparator1.Name = "_HelpSeparator1";
            this._HelpSeparator1.Size = new System.Drawing.Size(220, 6);
            // 
            // _AboutMenuItem
            // 
            this._AboutMenuItem.Name = "_AboutMenuItem";
            this._AboutMenuItem.Text = "&About Roadsoft LDC";
            this._AboutMenuItem.Click += new System.EventHandler(this._AboutMenuItem_Click);
            // 
            // _ToolStrip
            // 
            this._ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._SelectToolButton,
            this._PanToolButton,
            this._ZoomToolButton,
            this._FullExtentButton,
            this._ToolSeparator1,
            this._GPSButton,
            this._LockSelectionButton});
            this._ToolStrip.Location = new System.Drawing.Point(0, 24);
            this._ToolStrip.Name = "_ToolStrip";
            this._ToolStrip.Size = new System.Drawing.Size(1024, 25);
            this._ToolStrip.TabIndex = 1;
            // 
            // _SelectToolButton
            // 
            this._SelectToolButton.Name = "_SelectToolButton";
            this._SelectToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._SelectToolButton.Text = "Select";
            this._SelectToolButton.Click += new System.EventHandler(this.MapToolButton_Click);
            // 
            // _PanToolButton
            // 
            this._PanToolButton.Name = "_PanToolButton";
            this._PanToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._PanToolButton.Text = "Pan";
            this._PanToolButton.Click += new System.EventHandler(this.MapToolButton_Click);
            // 
            // _ZoomToolButton
            // 
            this._ZoomToolButton.Name = "_ZoomToolButton";
            this._ZoomToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._ZoomToolButton.Text = "Zoom";
            this._ZoomToolButton.Click += new System.EventHandler(this.MapToolButton_Click);
            // 
            // _FullExtentButton
            // 
            this._FullExtentButton.Name = "_FullExtentButton";
            this._FullExtentButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._FullExtentButton.Text = "Full Extent";
            this._FullExtentButton.Click += new System.EventHandler(this._FullExtentButton_Click);
            // 
            // _ToolSeparator1
            // 
            this._ToolSeparator1.Name = "_ToolSeparator1";
            this._ToolSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // _GPSButton
            // 
            this._GPSButton.Name = "_GPSButton";
            this._GPSButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._GPSButton.Text = "GPS";
            this._GPSButton.Click += new System.EventHandler(this._GPSButton_Click);
            // 
            // _LockSelectionButton
            // 
            this._LockSelectionButton.Name = "_LockSelectionButton";
            this._LockSelectionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this._LockSelectionButton.Text = "Lock Selection";
            this._LockSelectionButton.Click += new System.EventHandler(this._LockSelectionButton_Click);
            // 
            // _DockPanel
            // 
            this._DockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingWindow;
            this._DockPanel.Location = new System.Drawing.Point(0, 49);
            this._DockPanel.Name = "_DockPanel";
            this._DockPanel.Size = new System.Drawing.Size(1024, 719);
            this._DockPanel.TabIndex = 2;
            // 
            // _MapContent
            // 
            this._MapContent.CloseButton = false;
            this._MapContent.CloseButtonVisible = false;
            this._MapContent.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
            this._MapContent.Name = "_MapContent";
            this._MapContent.TabText = "Map";
            this._MapContent.Text = "Map";
            // 
            // _LayersContent
            // 
            this._LayersContent.AutoHidePortion = 0.2D;
            this._LayersContent.CloseButton = false;
            this._LayersContent.CloseButtonVisible = false;
            this._LayersContent.Controls.Add(this._LayersListView);
            this._LayersContent.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight) 
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom)));
            this._LayersContent.Name = "_LayersContent";
            this._LayersContent.TabText = "Layers";
            this._LayersContent.Text = "Layers";
            // 
            // _LayersListView
            // 
            this._LayersListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LayersListView.Name = "_LayersListView";
            this._LayersListView.TabIndex = 0;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Controls.Add(this._DockPanel);
            this.Controls.Add(this._ToolStrip);
            this.Controls.Add(this._MenuStrip);
            this.Icon = global::VELVATEC.Roadsoft.LDC.Properties.Resources.LDCIcon;
            this.KeyPreview = true;
            this.MainMenuStrip = this._MenuStrip;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Roadsoft LDC";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this._MenuStrip.ResumeLayout(false);
            this._MenuStrip.PerformLayout();
            this._ToolStrip.ResumeLayout(false);
            this._ToolStrip.PerformLayout();
            this._LayersContent.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip _MenuStrip;
        private System.Windows.Forms.ToolStrip _ToolStrip;
        private WeifenLuo.WinFormsUI.Docking.DockPanel _DockPanel;
        private VELVATEC.Roadsoft.Shared.RSLDCBaseDockableForm _MapContent;
        private VELVATEC.Roadsoft.Shared.RSLDCBaseDockableForm _LayersContent;
        private VELVATEC.Tatuk.Controls.MapLayersListView _LayersListView;
        private System.Windows.Forms.ToolStripMenuItem _FileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ChangeDatabaseMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _BrowseDatabaseMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _DBStatisticsMenuItem;
        private System.Windows.Forms.ToolStripSeparator _FileSeparator1;
        private System.Windows.Forms.ToolStripMenuItem _BackupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ExportMenuItem;
        private System.Windows.Forms.ToolStripSeparator _FileSeparator2;
        private System.Windows.Forms.ToolStripMenuItem _ExitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ModulesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _NoModulesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ToolsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _FindRoadMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _AddLayerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _FWChangeMenuItem;
        private System.Windows.Forms.ToolStripSeparator _ToolsSeparator1;
        private System.Windows.Forms.ToolStripMenuItem _DefaultsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _DefaultsCulvertMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _DefaultsDrivewayMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _DefaultsGuardrailMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _DefaultsMarkingMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _DefaultsSidewalkMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _DefaultsSignMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _DefaultsSupportMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _CloudMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _SetCloudKeyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ViewCloudKeyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _RequestCloudKeyMenuItem;
        private System.Windows.Forms.ToolStripSeparator _CloudSeparator1;
        private System.Windows.Forms.ToolStripMenuItem _UploadToCloudMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _CloudCleanupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _SettingsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _GPSSettingsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _GPSMapSettingsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _GPSEmulatorMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _SmartSelectMenuItem;
        private System.Windows.Forms.ToolStripSeparator _SettingsSeparator1;
        private System.Windows.Forms.ToolStripMenuItem _LockLayoutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ResetLayoutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _HelpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ShortcutKeysMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _UpdateHistoryMenuItem;
        private System.Windows.Forms.ToolStripSeparator _HelpSeparator1;
        private System.Windows.Forms.ToolStripMenuItem _AboutMenuItem;
        private System.Windows.Forms.ToolStripButton _SelectToolButton;
        private System.Windows.Forms.ToolStripButton _PanToolButton;
        private System.Windows.Forms.ToolStripButton _ZoomToolButton;
        private System.Windows.Forms.ToolStripButton _FullExtentButton;
        private System.Windows.Forms.ToolStripSeparator _ToolSeparator1;
        private System.Windows.Forms.ToolStripButton _GPSButton;
        private System.Windows.Forms.ToolStripButton _LockSelectionButton;
    }
}
