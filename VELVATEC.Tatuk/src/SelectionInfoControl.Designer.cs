using System;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Tatuk
{
    partial class SelectionInfoControl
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
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }

                try {
                    this.CurrentMapLayer = null;
                } catch (Exception ex) {
                    System.Diagnostics.Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Setting CurrentMapLayer=null: " + ex.ToHumanReadableString(), typeof(SelectionInfoControl).Name);
                }

                this._CurrentMapLayer = null;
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this._ParentTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SelectionsDataGridView = new System.Windows.Forms.DataGridView();
            this._GridContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._ZoomToSelectedFeatureMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._CenterSelectedFeatureInMapMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this._RemoveSelectedFeatureFromSelectionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._CustomToolstripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this._CustomActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportCurrentInfoToCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._OptionsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LimitSelectionInfoCheckbox = new System.Windows.Forms.CheckBox();
            this._RecordLimitLabel = new System.Windows.Forms.Label();
            this._RecordLimitTextbox = new System.Windows.Forms.TextBox();
            this._FrozenColumnsLabel = new System.Windows.Forms.Label();
            this._FrozenColumnsUpDown = new System.Windows.Forms.NumericUpDown();
            this._StatusStrip = new System.Windows.Forms.StatusStrip();
            this._StatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._ProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this._ShowOptionsButton = new System.Windows.Forms.Button();
            this._Tooltips = new System.Windows.Forms.ToolTip(this.components);
            this._ParentTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SelectionsDataGridView)).BeginInit();
            this._GridContextMenuStrip.SuspendLayout();
            this._OptionsTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._FrozenColumnsUpDown)).BeginInit();
            this._StatusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _ParentTableLayoutPanel
            // 
            this._ParentTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._ParentTableLayoutPanel.ColumnCount = 2;
            this._ParentTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ParentTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._ParentTableLayoutPanel.Controls.Add(this._SelectionsDataGridView, 1, 1);
            this._ParentTableLayoutPanel.Controls.Add(this._OptionsTableLayoutPanel, 1, 0);
            this._ParentTableLayoutPanel.Controls.Add(this._StatusStrip, 0, 2);
            this._ParentTableLayoutPanel.Controls.Add(this._ShowOptionsButton, 0, 0);
            this._ParentTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ParentTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._ParentTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._ParentTableLayoutPanel.Name = "_ParentTableLayoutPanel";
            this._ParentTableLayoutPanel.RowCount = 3;
            this._ParentTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ParentTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this._ParentTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ParentTableLayoutPanel.Size = new System.Drawing.Size(724, 289);
            this._ParentTableLayoutPanel.TabIndex = 2;
            // 
            // _SelectionsDataGridView
            // 
            this._SelectionsDataGridView.AllowUserToAddRows = false;
            this._SelectionsDataGridView.AllowUserToDeleteRows = false;
            this._SelectionsDataGridView.AllowUserToResizeColumns = false;
            this._SelectionsDataGridView.AllowUserToResizeRows = false;
            this._SelectionsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this._SelectionsDataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this._SelectionsDataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._SelectionsDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this._SelectionsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._SelectionsDataGridView.ContextMenuStrip = this._GridContextMenuStrip;
            this._SelectionsDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SelectionsDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this._SelectionsDataGridView.Location = new System.Drawing.Point(10, 33);
            this._SelectionsDataGridView.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this._SelectionsDataGridView.Name = "_SelectionsDataGridView";
            this._SelectionsDataGridView.ReadOnly = true;
            this._SelectionsDataGridView.RowHeadersVisible = false;
            this._SelectionsDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._SelectionsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._SelectionsDataGridView.ShowCellToolTips = false;
            this._SelectionsDataGridView.ShowEditingIcon = false;
            this._SelectionsDataGridView.Size = new System.Drawing.Size(714, 234);
            this._SelectionsDataGridView.TabIndex = 5;
            this._SelectionsDataGridView.DataSourceChanged += new System.EventHandler(this._SelectionsDataGridView_DataSourceChanged);
            this._SelectionsDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._SelectionsDataGridView_CellClick);
            this._SelectionsDataGridView.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this._SelectionsDataGridView_RowEnter);
            this._SelectionsDataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this._SelectionsDataGridView_KeyDown);
            this._SelectionsDataGridView.KeyUp += new System.Windows.Forms.KeyEventHandler(this._SelectionsDataGridView_KeyUp);
            // 
            // _GridContextMenuStrip
            // 
            this._GridContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._ZoomToSelectedFeatureMenuItem,
            this._CenterSelectedFeatureInMapMenuItem,
            this.toolStripSeparator1,
            this._RemoveSelectedFeatureFromSelectionMenuItem,
            this._CustomToolstripSeparator,
            this._CustomActionMenuItem,
            this.exportCurrentInfoToCSVToolStripMenuItem});
            this._GridContextMenuStrip.Name = "contextMenuStrip1";
            this._GridContextMenuStrip.Size = new System.Drawing.Size(308, 126);
            // 
            // _ZoomToSelectedFeatureMenuItem
            // 
            this._ZoomToSelectedFeatureMenuItem.Name = "_ZoomToSelectedFeatureMenuItem";
            this._ZoomToSelectedFeatureMenuItem.Size = new System.Drawing.Size(307, 22);
            this._ZoomToSelectedFeatureMenuItem.Text = "Zoom to Highlighted Feature";
            this._ZoomToSelectedFeatureMenuItem.Click += new System.EventHandler(this._ZoomToSelectedFeatureMenuItem_Click);
            // 
            // _CenterSelectedFeatureInMapMenuItem
            // 
            this._CenterSelectedFeatureInMapMenuItem.Name = "_CenterSelectedFeatureInMapMenuItem";
            this._CenterSelectedFeatureInMapMenuItem.Size = new System.Drawing.Size(307, 22);
            this._CenterSelectedFeatureInMapMenuItem.Text = "Center Highlighted Feature in Map";
            this._CenterSelectedFeatureInMapMenuItem.Click += new System.EventHandler(this._CenterSelectedFeatureInMapMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(304, 6);
            // 
            // _RemoveSelectedFeatureFromSelectionMenuItem
            // 
            this._RemoveSelectedFeatureFromSelectionMenuItem.Name = "_RemoveSelectedFeatureFromSelectionMenuItem";
            this._RemoveSelectedFeatureFromSelectionMenuItem.Size = new System.Drawing.Size(307, 22);
            this._RemoveSelectedFeatureFromSelectionMenuItem.Text = "Remove Highlighted Feature From Selection";
            this._RemoveSelectedFeatureFromSelectionMenuItem.Click += new System.EventHandler(this._RemoveSelectedFeatureFromSelectionMenuItem_Click);
            // 
            // _CustomToolstripSeparator
            // 
            this._CustomToolstripSeparator.Name = "_CustomToolstripSeparator";
            this._CustomToolstripSeparator.Size = new System.Drawing.Size(304, 6);
            this._CustomToolstripSeparator.Visible = false;
            // 
            // _CustomActionMenuItem
            // 
            this._CustomActionMenuItem.Name = "_CustomActionMenuItem";
            this._CustomActionMenuItem.Size = new System.Drawing.Size(307, 22);
            this._CustomActionMenuItem.Text = "custom layer menu";
            this._CustomActionMenuItem.Visible = false;
            this._CustomActionMenuItem.Click += new System.EventHandler(this._CustomActionMenuItem_Click);
            // 
            // exportCurrentInfoToCSVToolStripMenuItem
            // 
            this.exportCurrentInfoToCSVToolStripMenuItem.Enabled = false;
            this.exportCurrentInfoToCSVToolStripMenuItem.Name = "exportCurrentInfoToCSVToolStripMenuItem";
            this.exportCurrentInfoToCSVToolStripMenuItem.Size = new System.Drawing.Size(307, 22);
            this.exportCurrentInfoToCSVToolStripMenuItem.Text = "Export Current Info to CSV";
            this.exportCurrentInfoToCSVToolStripMenuItem.Click += new System.EventHandler(this.exportCurrentInfoToCSVToolStripMenuItem_Click);
            // 
            // _OptionsTableLayoutPanel
            // 
            this._OptionsTableLayoutPanel.AutoSize = true;
            this._OptionsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._OptionsTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._OptionsTableLayoutPanel.ColumnCount = 6;
            this._OptionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._OptionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._OptionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._OptionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._OptionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._OptionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._OptionsTableLayoutPanel.Controls.Add(this._LimitSelectionInfoCheckbox, 0, 0);
            this._OptionsTableLayoutPanel.Controls.Add(this._RecordLimitLabel, 1, 0);
            this._OptionsTableLayoutPanel.Controls.Add(this._RecordLimitTextbox, 2, 0);
            this._OptionsTableLayoutPanel.Controls.Add(this._FrozenColumnsLabel, 4, 0);
            this._OptionsTableLayoutPanel.Controls.Add(this._FrozenColumnsUpDown, 5, 0);
            this._OptionsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._OptionsTableLayoutPanel.Location = new System.Drawing.Point(13, 3);
            this._OptionsTableLayoutPanel.Name = "_OptionsTableLayoutPanel";
            this._OptionsTableLayoutPanel.RowCount = 1;
            this._OptionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._OptionsTableLayoutPanel.Size = new System.Drawing.Size(708, 26);
            this._OptionsTableLayoutPanel.TabIndex = 0;
            // 
            // _LimitSelectionInfoCheckbox
            // 
            this._LimitSelectionInfoCheckbox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._LimitSelectionInfoCheckbox.AutoSize = true;
            this._LimitSelectionInfoCheckbox.Location = new System.Drawing.Point(3, 4);
            this._LimitSelectionInfoCheckbox.Name = "_LimitSelectionInfoCheckbox";
            this._LimitSelectionInfoCheckbox.Size = new System.Drawing.Size(151, 17);
            this._LimitSelectionInfoCheckbox.TabIndex = 0;
            this._LimitSelectionInfoCheckbox.Text = "Limit amount of info shown";
            this._Tooltips.SetToolTip(this._LimitSelectionInfoCheckbox, "Limit the number of records shown in the grid - this can speed up displaying of " +
        "the grid when you make a large selection.");
            this._LimitSelectionInfoCheckbox.UseVisualStyleBackColor = true;
            // 
            // _RecordLimitLabel
            // 
            this._RecordLimitLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._RecordLimitLabel.AutoSize = true;
            this._RecordLimitLabel.Location = new System.Drawing.Point(167, 6);
            this._RecordLimitLabel.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this._RecordLimitLabel.Name = "_RecordLimitLabel";
            this._RecordLimitLabel.Size = new System.Drawing.Size(47, 13);
            this._RecordLimitLabel.TabIndex = 1;
            this._RecordLimitLabel.Text = "Limit To:";
            // 
            // _RecordLimitTextbox
            // 
            this._RecordLimitTextbox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._RecordLimitTextbox.Location = new System.Drawing.Point(220, 3);
            this._RecordLimitTextbox.Name = "_RecordLimitTextbox";
            this._RecordLimitTextbox.Size = new System.Drawing.Size(100, 20);
            this._RecordLimitTextbox.TabIndex = 2;
            this._Tooltips.SetToolTip(this._RecordLimitTextbox, "Maximum number of selections to show in the grid");
            // 
            // _FrozenColumnsLabel
            // 
            this._FrozenColumnsLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._FrozenColumnsLabel.AutoSize = true;
            this._FrozenColumnsLabel.Location = new System.Drawing.Point(353, 6);
            this._FrozenColumnsLabel.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this._FrozenColumnsLabel.Name = "_FrozenColumnsLabel";
            this._FrozenColumnsLabel.Size = new System.Drawing.Size(85, 13);
            this._FrozenColumnsLabel.TabIndex = 3;
            this._FrozenColumnsLabel.Text = "Frozen Columns:";
            // 
            // _FrozenColumnsUpDown
            // 
            this._FrozenColumnsUpDown.AutoSize = true;
            this._FrozenColumnsUpDown.Location = new System.Drawing.Point(444, 3);
            this._FrozenColumnsUpDown.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._FrozenColumnsUpDown.Name = "_FrozenColumnsUpDown";
            this._FrozenColumnsUpDown.Size = new System.Drawing.Size(35, 20);
            this._FrozenColumnsUpDown.TabIndex = 4;
            this._Tooltips.SetToolTip(this._FrozenColumnsUpDown, "The number of columns in the grid that will remain in place when scrolling to the" +
        " right.");
            // 
            // _StatusStrip
            // 
            this._ParentTableLayoutPanel.SetColumnSpan(this._StatusStrip, 2);
            this._StatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._StatusLabel,
            this._ProgressBar});
            this._StatusStrip.Location = new System.Drawing.Point(0, 267);
            this._StatusStrip.Name = "_StatusStrip";
            this._StatusStrip.Size = new System.Drawing.Size(724, 22);
            this._StatusStrip.SizingGrip = false;
            this._StatusStrip.TabIndex = 6;
            // 
            // _StatusLabel
            // 
            this._StatusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._StatusLabel.Name = "_StatusLabel";
            this._StatusLabel.Size = new System.Drawing.Size(709, 17);
            this._StatusLabel.Spring = true;
            this._StatusLabel.Text = "Ready";
            // 
            // _ProgressBar
            // 
            this._ProgressBar.Name = "_ProgressBar";
            this._ProgressBar.Size = new System.Drawing.Size(100, 16);
            this._ProgressBar.Visible = false;
            // 
            // _ShowOptionsButton
            // 
            this._ShowOptionsButton.AutoSize = true;
            this._ShowOptionsButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ShowOptionsButton.Location = new System.Drawing.Point(0, 0);
            this._ShowOptionsButton.Margin = new System.Windows.Forms.Padding(0);
            this._ShowOptionsButton.Name = "_ShowOptionsButton";
            this._ShowOptionsButton.Padding = new System.Windows.Forms.Padding(2);
            this._ParentTableLayoutPanel.SetRowSpan(this._ShowOptionsButton, 2);
            this._ShowOptionsButton.Size = new System.Drawing.Size(10, 10);
            this._ShowOptionsButton.TabIndex = 4;
            this._ShowOptionsButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._ShowOptionsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._Tooltips.SetToolTip(this._ShowOptionsButton, "Show Selection Info window options");
            this._ShowOptionsButton.UseVisualStyleBackColor = true;
            this._ShowOptionsButton.Click += new System.EventHandler(this._ToggleOptionsButton_Click);
            // 
            // SelectionInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this._ParentTableLayoutPanel);
            this.Name = "SelectionInfoControl";
            this.Size = new System.Drawing.Size(724, 289);
            this._ParentTableLayoutPanel.ResumeLayout(false);
            this._ParentTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._SelectionsDataGridView)).EndInit();
            this._GridContextMenuStrip.ResumeLayout(false);
            this._OptionsTableLayoutPanel.ResumeLayout(false);
            this._OptionsTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._FrozenColumnsUpDown)).EndInit();
            this._StatusStrip.ResumeLayout(false);
            this._StatusStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _ParentTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _OptionsTableLayoutPanel;
        private System.Windows.Forms.CheckBox _LimitSelectionInfoCheckbox;
        private System.Windows.Forms.Label _RecordLimitLabel;
        private System.Windows.Forms.TextBox _RecordLimitTextbox;
        private System.Windows.Forms.Label _FrozenColumnsLabel;
        private System.Windows.Forms.NumericUpDown _FrozenColumnsUpDown;
        private System.Windows.Forms.DataGridView _SelectionsDataGridView;
        private System.Windows.Forms.Button _ShowOptionsButton;
        private System.Windows.Forms.ToolTip _Tooltips;
        private System.Windows.Forms.ContextMenuStrip _GridContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _ZoomToSelectedFeatureMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _CenterSelectedFeatureInMapMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem _RemoveSelectedFeatureFromSelectionMenuItem;
        private System.Windows.Forms.ToolStripSeparator _CustomToolstripSeparator;
        private System.Windows.Forms.ToolStripMenuItem _CustomActionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportCurrentInfoToCSVToolStripMenuItem;
        private System.Windows.Forms.StatusStrip _StatusStrip;
        private System.Windows.Forms.ToolStripStatusLabel _StatusLabel;
        private System.Windows.Forms.ToolStripProgressBar _ProgressBar;
    }
}
