using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Common;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared;
using TatukGIS.NDK;

namespace VELVATEC.Roadsoft.LDC.Core
{
    public partial class MapAnnotationModuleDockParent
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _SaveButton;
        private System.Windows.Forms.Button _AddButton;
        private System.Windows.Forms.Button _AdjustButton;
        private System.Windows.Forms.TableLayoutPanel _RootTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _ButtonsTableLayoutPanel;
        private System.Windows.Forms.Panel _JustForLooksPanel;
        private System.Windows.Forms.TableLayoutPanel _TriTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _LTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _MTableLayoutPanel;
        private System.Windows.Forms.Button _SelectedButton;
        private System.Windows.Forms.TableLayoutPanel _RTableLayoutPanel;
        private System.Windows.Forms.ToolTip _ToolTips;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._JustForLooksPanel = new System.Windows.Forms.Panel();
            this._TriTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._MTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SelectedButton = new System.Windows.Forms.Button();
            this._RTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._ButtonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SaveButton = new System.Windows.Forms.Button();
            this._AddButton = new System.Windows.Forms.Button();
            this._AdjustButton = new System.Windows.Forms.Button();
            this._ToolTips = new System.Windows.Forms.ToolTip(this.components);
            this._RootTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this._JustForLooksPanel.SuspendLayout();
            this._TriTableLayoutPanel.SuspendLayout();
            this._MTableLayoutPanel.SuspendLayout();
            this._ButtonsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _RootTableLayoutPanel
            // 
            this._RootTableLayoutPanel.ColumnCount = 1;
            this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._RootTableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 2);
            this._RootTableLayoutPanel.Controls.Add(this._JustForLooksPanel, 0, 0);
            this._RootTableLayoutPanel.Controls.Add(this._ButtonsTableLayoutPanel, 0, 1);
            this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RootTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
            this._RootTableLayoutPanel.RowCount = 3;
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._RootTableLayoutPanel.Size = new System.Drawing.Size(408, 670);
            this._RootTableLayoutPanel.TabIndex = 34;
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
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 171);
            this._SmartPropertyGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.Standard;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.ShowAdditionalIndentation = true;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(402, 495);
            this._SmartPropertyGrid.TabIndex = 40;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.NextUI;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.EnablePropertyToolTips;
            this._SmartPropertyGrid.PropertySelected += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertySelectedEventHandler(this._SmartPropertyGrid_PropertySelected);
            this._SmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this._SmartPropertyGrid_PropertyChanged);
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            // 
            // _JustForLooksPanel
            // 
            this._JustForLooksPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._JustForLooksPanel.AutoSize = true;
            this._JustForLooksPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._JustForLooksPanel.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this._JustForLooksPanel.Controls.Add(this._TriTableLayoutPanel);
            this._JustForLooksPanel.Location = new System.Drawing.Point(3, 4);
            this._JustForLooksPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 1);
            this._JustForLooksPanel.Name = "_JustForLooksPanel";
            this._JustForLooksPanel.Padding = new System.Windows.Forms.Padding(1);
            this._JustForLooksPanel.Size = new System.Drawing.Size(402, 82);
            this._JustForLooksPanel.TabIndex = 39;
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
            this._TriTableLayoutPanel.Size = new System.Drawing.Size(400, 80);
            this._TriTableLayoutPanel.TabIndex = 0;
            // 
            // _LTableLayoutPanel
            // 
            this._LTableLayoutPanel.AutoSize = true;
            this._LTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._LTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._LTableLayoutPanel.ColumnCount = 1;
            this._LTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._LTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LTableLayoutPanel.Location = new System.Drawing.Point(400, 0);
            this._LTableLayoutPanel.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._LTableLayoutPanel.Name = "_LTableLayoutPanel";
            this._LTableLayoutPanel.RowCount = 1;
            this._LTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LTableLayoutPanel.Size = new System.Drawing.Size(1, 80);
            this._LTableLayoutPanel.TabIndex = 41;
            // 
            // _MTableLayoutPanel
            // 
            this._MTableLayoutPanel.AutoSize = true;
            this._MTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._MTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._MTableLayoutPanel.ColumnCount = 1;
            this._MTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._MTableLayoutPanel.Controls.Add(this._SelectedButton, 0, 0);
            this._MTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._MTableLayoutPanel.Location = new System.Drawing.Point(1, 0);
            this._MTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._MTableLayoutPanel.Name = "_MTableLayoutPanel";
            this._MTableLayoutPanel.RowCount = 1;
            this._MTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._MTableLayoutPanel.Size = new System.Drawing.Size(398, 80);
            this._MTableLayoutPanel.TabIndex = 40;
            // 
            // _SelectedButton
            // 
            this._SelectedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._SelectedButton.AutoSize = true;
            this._SelectedButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SelectedButton.BackColor = System.Drawing.Color.Yellow;
            this._SelectedButton.Location = new System.Drawing.Point(1, 1);
            this._SelectedButton.Margin = new System.Windows.Forms.Padding(1);
            this._SelectedButton.MinimumSize = new System.Drawing.Size(0, 78);
            this._SelectedButton.Name = "_SelectedButton";
            this._SelectedButton.Size = new System.Drawing.Size(396, 78);
            this._SelectedButton.TabIndex = 2;
            this._SelectedButton.Text = "MP: 0.000\r\n[PR - PRName]";
            this._SelectedButton.UseVisualStyleBackColor = false;
            // 
            // _RTableLayoutPanel
            // 
            this._RTableLayoutPanel.AutoSize = true;
            this._RTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._RTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._RTableLayoutPanel.ColumnCount = 1;
            this._RTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._RTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this._RTableLayoutPanel.Name = "_RTableLayoutPanel";
            this._RTableLayoutPanel.RowCount = 1;
            this._RTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RTableLayoutPanel.Size = new System.Drawing.Size(1, 80);
            this._RTableLayoutPanel.TabIndex = 39;
            // 
            // _ButtonsTableLayoutPanel
            // 
            this._ButtonsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._ButtonsTableLayoutPanel.AutoSize = true;
            this._ButtonsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ButtonsTableLayoutPanel.ColumnCount = 4;
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.Controls.Add(this._SaveButton, 3, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._AddButton, 2, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._AdjustButton, 1, 0);
            this._ButtonsTableLayoutPanel.Location = new System.Drawing.Point(0, 87);
            this._ButtonsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._ButtonsTableLayoutPanel.Name = "_ButtonsTableLayoutPanel";
            this._ButtonsTableLayoutPanel.RowCount = 1;
            this._ButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ButtonsTableLayoutPanel.Size = new System.Drawing.Size(408, 80);
            this._ButtonsTableLayoutPanel.TabIndex = 35;
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._SaveButton.AutoSize = true;
            this._SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SaveButton.Location = new System.Drawing.Point(358, 1);
            this._SaveButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._SaveButton.MinimumSize = new System.Drawing.Size(0, 78);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Size = new System.Drawing.Size(47, 78);
            this._SaveButton.TabIndex = 29;
            this._SaveButton.Text = "Save";
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
            // 
            // _AddButton
            // 
            this._AddButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._AddButton.AutoSize = true;
            this._AddButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AddButton.Location = new System.Drawing.Point(308, 1);
            this._AddButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._AddButton.MinimumSize = new System.Drawing.Size(0, 78);
            this._AddButton.Name = "_AddButton";
            this._AddButton.Size = new System.Drawing.Size(44, 78);
            this._AddButton.TabIndex = 33;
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
            this._AdjustButton.Location = new System.Drawing.Point(244, 1);
            this._AdjustButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this._AdjustButton.MinimumSize = new System.Drawing.Size(0, 78);
            this._AdjustButton.Name = "_AdjustButton";
            this._AdjustButton.Size = new System.Drawing.Size(58, 78);
            this._AdjustButton.TabIndex = 34;
            this._AdjustButton.Text = "Adjust";
            this._AdjustButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AdjustButton.UseVisualStyleBackColor = true;
            this._AdjustButton.Click += new System.EventHandler(this._AdjustButton_Click);
            // 
            // MapAnnotationModuleDockParent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(408, 670);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._RootTableLayoutPanel);
            this.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.Icon = global::VELVATEC.Roadsoft.Shared.Properties.Resources.Map_annotation_ico;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MapAnnotationModuleDockParent";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.Document;
            this.Text = "Map Annotation";
            this.Load += new System.EventHandler(this.MapAnnotationModuleDockParent_Load);
            this._RootTableLayoutPanel.ResumeLayout(false);
            this._RootTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this._JustForLooksPanel.ResumeLayout(false);
            this._JustForLooksPanel.PerformLayout();
            this._TriTableLayoutPanel.ResumeLayout(false);
            this._TriTableLayoutPanel.PerformLayout();
            this._MTableLayoutPanel.ResumeLayout(false);
            this._MTableLayoutPanel.PerformLayout();
            this._ButtonsTableLayoutPanel.ResumeLayout(false);
            this._ButtonsTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
