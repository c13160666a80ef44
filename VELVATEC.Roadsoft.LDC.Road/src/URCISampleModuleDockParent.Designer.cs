using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Entity.View.Core;
using DALRINOR.GPS;
using DALRINOR.MapComponent;
using DALRINOR.Roadsoft.Shared.PCL;
using C1.Win.C1FlexGrid;
using System;
using System.ComponentModel;
using System.Data.SQLite;
using System.Windows.Forms;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.Road.OM;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Tatuk;
using VELVATEC.Roadsoft.LDC.Road.Properties;

namespace VELVATEC.Roadsoft.LDC.Road
{
    partial class URCISampleModuleDockParent
    {
		private System.ComponentModel.IContainer components;
		private WeifenLuo.WinFormsUI.Docking.DockPanel _DockPanel;
		private System.Windows.Forms.Button _NextURCISampleButton;
		private System.Windows.Forms.Button _PreviousURCISampleButton;
		private System.Windows.Forms.Button _SaveButton;
		private System.Windows.Forms.Button _AddButton;
		private Button _AdjustButton;
		private TableLayoutPanel _RootTableLayoutPanel;
		private TableLayoutPanel _ButtonsTableLayoutPanel;
		private Panel _JustForLooksPanel;
		private TableLayoutPanel _TriTableLayoutPanel;
		private TableLayoutPanel _LTableLayoutPanel;
		private TableLayoutPanel _MTableLayoutPanel;
		private Button _SelectedURCISampleButton;
		private TableLayoutPanel _RTableLayoutPanel;
		private ToolTip _ToolTips;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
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
            WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
            WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin1 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient1 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient2 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient2 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient3 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient4 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient5 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient3 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient6 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient7 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(URCISampleModuleDockParent));
            this._DockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this._NextURCISampleButton = new System.Windows.Forms.Button();
            this._PreviousURCISampleButton = new System.Windows.Forms.Button();
            this._SaveButton = new System.Windows.Forms.Button();
            this._AddButton = new System.Windows.Forms.Button();
            this._AdjustButton = new System.Windows.Forms.Button();
            this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._JustForLooksPanel = new System.Windows.Forms.Panel();
            this._TriTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._MTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SelectedURCISampleButton = new System.Windows.Forms.Button();
            this._RTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._ButtonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._ToolTips = new System.Windows.Forms.ToolTip(this.components);
            this._RootTableLayoutPanel.SuspendLayout();
            this._JustForLooksPanel.SuspendLayout();
            this._TriTableLayoutPanel.SuspendLayout();
            this._LTableLayoutPanel.SuspendLayout();
            this._MTableLayoutPanel.SuspendLayout();
            this._RTableLayoutPanel.SuspendLayout();
            this._ButtonsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _DockPanel
            // 
            this._DockPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DockPanel.DockBackColor = System.Drawing.SystemColors.Control;
            this._DockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingWindow;
            this._DockPanel.Location = new System.Drawing.Point(3, 82);
            this._DockPanel.Name = "_DockPanel";
            this._DockPanel.Size = new System.Drawing.Size(344, 342);
            dockPanelGradient1.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient1.StartColor = System.Drawing.SystemColors.ControlLight;
            autoHideStripSkin1.DockStripGradient = dockPanelGradient1;
            tabGradient1.EndColor = System.Drawing.SystemColors.Control;
            tabGradient1.StartColor = System.Drawing.SystemColors.Control;
            tabGradient1.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin1.TabGradient = tabGradient1;
            autoHideStripSkin1.TextFont = new System.Drawing.Font("Segoe UI", 9F);
            dockPanelSkin1.AutoHideStripSkin = autoHideStripSkin1;
            tabGradient2.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient2.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.ActiveTabGradient = tabGradient2;
            dockPanelGradient2.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient2.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient1.DockStripGradient = dockPanelGradient2;
            tabGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient3.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient1.InactiveTabGradient = tabGradient3;
            dockPaneStripSkin1.DocumentGradient = dockPaneStripGradient1;
            dockPaneStripSkin1.TextFont = new System.Drawing.Font("Segoe UI", 9F);
            tabGradient4.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient4.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient4.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient4.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient4;
            tabGradient5.EndColor = System.Drawing.SystemColors.Control;
            tabGradient5.StartColor = System.Drawing.SystemColors.Control;
            tabGradient5.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient5;
            dockPanelGradient3.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient3.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient3;
            tabGradient6.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient6.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient6.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient6;
            tabGradient7.EndColor = System.Drawing.Color.Transparent;
            tabGradient7.StartColor = System.Drawing.Color.Transparent;
            tabGradient7.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient7;
            dockPaneStripSkin1.ToolWindowGradient = dockPaneStripToolWindowGradient1;
            dockPanelSkin1.DockPaneStripSkin = dockPaneStripSkin1;
            this._DockPanel.TabIndex = 26;
            // 
            // _NextURCISampleButton
            // 
            this._NextURCISampleButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._NextURCISampleButton.AutoSize = true;
            this._NextURCISampleButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._NextURCISampleButton.Location = new System.Drawing.Point(1, 3);
            this._NextURCISampleButton.Margin = new System.Windows.Forms.Padding(1);
            this._NextURCISampleButton.MinimumSize = new System.Drawing.Size(0, 32);
            this._NextURCISampleButton.Name = "_NextURCISampleButton";
            this._NextURCISampleButton.Size = new System.Drawing.Size(82, 32);
            this._NextURCISampleButton.TabIndex = 3;
            this._NextURCISampleButton.Text = "MP: 0.000";
            this._NextURCISampleButton.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this._NextURCISampleButton.UseVisualStyleBackColor = true;
            this._NextURCISampleButton.Click += new System.EventHandler(_NextURCISample_Click);
            // 
            // _PreviousURCISampleButton
            // 
            this._PreviousURCISampleButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._PreviousURCISampleButton.AutoSize = true;
            this._PreviousURCISampleButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._PreviousURCISampleButton.Location = new System.Drawing.Point(1, 3);
            this._PreviousURCISampleButton.Margin = new System.Windows.Forms.Padding(1);
            this._PreviousURCISampleButton.MinimumSize = new System.Drawing.Size(0, 32);
            this._PreviousURCISampleButton.Name = "_PreviousURCISampleButton";
            this._PreviousURCISampleButton.Size = new System.Drawing.Size(82, 32);
            this._PreviousURCISampleButton.TabIndex = 1;
            this._PreviousURCISampleButton.Text = "MP: 0.000";
            this._PreviousURCISampleButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._PreviousURCISampleButton.UseVisualStyleBackColor = true;
            this._PreviousURCISampleButton.Click += new System.EventHandler(_PreviousURCISampleButton_Click);
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._SaveButton.AutoSize = true;
            this._SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SaveButton.Location = new System.Drawing.Point(289, 1);
            this._SaveButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._SaveButton.MinimumSize = new System.Drawing.Size(0, 33);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Size = new System.Drawing.Size(58, 33);
            this._SaveButton.TabIndex = 29;
            this._SaveButton.Text = "Save";
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(_SaveButton_Click);
            // 
            // _AddButton
            // 
            this._AddButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._AddButton.AutoSize = true;
            this._AddButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AddButton.Location = new System.Drawing.Point(231, 1);
            this._AddButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._AddButton.MinimumSize = new System.Drawing.Size(0, 33);
            this._AddButton.Name = "_AddButton";
            this._AddButton.Size = new System.Drawing.Size(52, 33);
            this._AddButton.TabIndex = 34;
            this._AddButton.Text = "Add";
            this._AddButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AddButton.UseVisualStyleBackColor = true;
            this._AddButton.Click += new System.EventHandler(this._AddButton_Click);
            // 
            // _AdjustButton
            // 
            this._AdjustButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._AdjustButton.AutoSize = true;
            this._AdjustButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AdjustButton.Location = new System.Drawing.Point(163, 1);
            this._AdjustButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._AdjustButton.MinimumSize = new System.Drawing.Size(0, 33);
            this._AdjustButton.Name = "_AdjustButton";
            this._AdjustButton.Size = new System.Drawing.Size(62, 33);
            this._AdjustButton.TabIndex = 35;
            this._AdjustButton.Text = "Adjust";
            this._AdjustButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AdjustButton.UseVisualStyleBackColor = true;
            this._AdjustButton.Click += new System.EventHandler(this._AdjustButton_Click);
            // 
            // _RootTableLayoutPanel
            // 
            this._RootTableLayoutPanel.ColumnCount = 1;
            this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RootTableLayoutPanel.Controls.Add(this._JustForLooksPanel, 0, 0);
            this._RootTableLayoutPanel.Controls.Add(this._ButtonsTableLayoutPanel, 0, 1);
            this._RootTableLayoutPanel.Controls.Add(this._DockPanel, 0, 2);
            this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
            this._RootTableLayoutPanel.RowCount = 3;
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RootTableLayoutPanel.Size = new System.Drawing.Size(350, 427);
            this._RootTableLayoutPanel.TabIndex = 34;
            // 
            // _JustForLooksPanel
            // 
            this._JustForLooksPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._JustForLooksPanel.AutoSize = true;
            this._JustForLooksPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._JustForLooksPanel.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this._JustForLooksPanel.Controls.Add(this._TriTableLayoutPanel);
            this._JustForLooksPanel.Location = new System.Drawing.Point(3, 3);
            this._JustForLooksPanel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this._JustForLooksPanel.Name = "_JustForLooksPanel";
            this._JustForLooksPanel.Padding = new System.Windows.Forms.Padding(1);
            this._JustForLooksPanel.Size = new System.Drawing.Size(344, 40);
            this._JustForLooksPanel.TabIndex = 40;
            // 
            // _TriTableLayoutPanel
            // 
            this._TriTableLayoutPanel.AutoSize = true;
            this._TriTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TriTableLayoutPanel.ColumnCount = 3;
            this._TriTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TriTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TriTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TriTableLayoutPanel.Controls.Add(this._LTableLayoutPanel, 2, 0);
            this._TriTableLayoutPanel.Controls.Add(this._MTableLayoutPanel, 1, 0);
            this._TriTableLayoutPanel.Controls.Add(this._RTableLayoutPanel, 0, 0);
            this._TriTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TriTableLayoutPanel.Location = new System.Drawing.Point(1, 1);
            this._TriTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._TriTableLayoutPanel.Name = "_TriTableLayoutPanel";
            this._TriTableLayoutPanel.RowCount = 1;
            this._TriTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TriTableLayoutPanel.Size = new System.Drawing.Size(342, 38);
            this._TriTableLayoutPanel.TabIndex = 0;
            // 
            // _LTableLayoutPanel
            // 
            this._LTableLayoutPanel.AutoSize = true;
            this._LTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._LTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._LTableLayoutPanel.ColumnCount = 1;
            this._LTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LTableLayoutPanel.Controls.Add(this._NextURCISampleButton, 0, 0);
            this._LTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LTableLayoutPanel.Location = new System.Drawing.Point(258, 0);
            this._LTableLayoutPanel.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._LTableLayoutPanel.Name = "_LTableLayoutPanel";
            this._LTableLayoutPanel.RowCount = 1;
            this._LTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LTableLayoutPanel.Size = new System.Drawing.Size(84, 38);
            this._LTableLayoutPanel.TabIndex = 41;
            // 
            // _MTableLayoutPanel
            // 
            this._MTableLayoutPanel.AutoSize = true;
            this._MTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._MTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._MTableLayoutPanel.ColumnCount = 1;
            this._MTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._MTableLayoutPanel.Controls.Add(this._SelectedURCISampleButton, 0, 0);
            this._MTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._MTableLayoutPanel.Location = new System.Drawing.Point(85, 0);
            this._MTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._MTableLayoutPanel.Name = "_MTableLayoutPanel";
            this._MTableLayoutPanel.RowCount = 1;
            this._MTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._MTableLayoutPanel.Size = new System.Drawing.Size(172, 38);
            this._MTableLayoutPanel.TabIndex = 40;
            // 
            // _SelectedURCISampleButton
            // 
            this._SelectedURCISampleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._SelectedURCISampleButton.AutoSize = true;
            this._SelectedURCISampleButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SelectedURCISampleButton.BackColor = System.Drawing.Color.Yellow;
            this._SelectedURCISampleButton.Location = new System.Drawing.Point(1, 1);
            this._SelectedURCISampleButton.Margin = new System.Windows.Forms.Padding(1);
            this._SelectedURCISampleButton.Name = "_SelectedURCISampleButton";
            this._SelectedURCISampleButton.Size = new System.Drawing.Size(170, 36);
            this._SelectedURCISampleButton.TabIndex = 2;
            this._SelectedURCISampleButton.Text = "MP: 0.000\r\n[PR - PRName]";
            this._SelectedURCISampleButton.UseVisualStyleBackColor = false;
            // 
            // _RTableLayoutPanel
            // 
            this._RTableLayoutPanel.AutoSize = true;
            this._RTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._RTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._RTableLayoutPanel.ColumnCount = 1;
            this._RTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._RTableLayoutPanel.Controls.Add(this._PreviousURCISampleButton, 0, 0);
            this._RTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this._RTableLayoutPanel.Name = "_RTableLayoutPanel";
            this._RTableLayoutPanel.RowCount = 1;
            this._RTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RTableLayoutPanel.Size = new System.Drawing.Size(84, 38);
            this._RTableLayoutPanel.TabIndex = 39;
            // 
            // _ButtonsTableLayoutPanel
            // 
            this._ButtonsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._ButtonsTableLayoutPanel.AutoSize = true;
            this._ButtonsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ButtonsTableLayoutPanel.ColumnCount = 3;
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._ButtonsTableLayoutPanel.Controls.Add(this._SaveButton, 2, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._AdjustButton, 0, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._AddButton, 1, 0);
            this._ButtonsTableLayoutPanel.Location = new System.Drawing.Point(0, 44);
            this._ButtonsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._ButtonsTableLayoutPanel.Name = "_ButtonsTableLayoutPanel";
            this._ButtonsTableLayoutPanel.RowCount = 1;
            this._ButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this._ButtonsTableLayoutPanel.Size = new System.Drawing.Size(350, 35);
            this._ButtonsTableLayoutPanel.TabIndex = 35;
            // 
            // URCISampleModuleDockParent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(350, 427);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._RootTableLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "URCISampleModuleDockParent";
            this.Text = "URCI";
            this.Load += new System.EventHandler(this.URCISampleModuleDockParent_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.URCISampleModuleDockParent_FormClosing);
            this._RootTableLayoutPanel.ResumeLayout(false);
            this._RootTableLayoutPanel.PerformLayout();
            this._JustForLooksPanel.ResumeLayout(false);
            this._JustForLooksPanel.PerformLayout();
            this._TriTableLayoutPanel.ResumeLayout(false);
            this._TriTableLayoutPanel.PerformLayout();
            this._LTableLayoutPanel.ResumeLayout(false);
            this._LTableLayoutPanel.PerformLayout();
            this._MTableLayoutPanel.ResumeLayout(false);
            this._MTableLayoutPanel.PerformLayout();
            this._RTableLayoutPanel.ResumeLayout(false);
            this._RTableLayoutPanel.PerformLayout();
            this._ButtonsTableLayoutPanel.ResumeLayout(false);
            this._ButtonsTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion
    }
}
