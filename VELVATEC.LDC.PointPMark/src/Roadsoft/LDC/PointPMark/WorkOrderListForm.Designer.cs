using System;
using VELVATEC.Roadsoft.PointPMark.OM;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.LDC.PointPMark
{
    partial class WorkOrderListForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button _AddWorkOrderButton;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
                try {
                    if (_PointMarkDataManager != null) {
                        _PointMarkDataManager.PointMarkSelectionChanged -= _PointMarkDataManager_PointMarkSelectionChanged;
                    }
                } catch (Exception ex) { System.Diagnostics.Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking _CulvertDataManager events: " + ex.ToString(), typeof(WorkOrderListForm).Name); }
            }
            base.Dispose(disposing);
        }
        
        
        #region Windows Form Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkOrderListForm));
            this._AddWorkOrderButton = new System.Windows.Forms.Button();
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _AddWorkOrderButton
            // 
            this._AddWorkOrderButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._AddWorkOrderButton.AutoSize = true;
            this._AddWorkOrderButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._AddWorkOrderButton.Location = new System.Drawing.Point(3, 3);
            this._AddWorkOrderButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._AddWorkOrderButton.Name = "_AddWorkOrderButton";
            this._AddWorkOrderButton.Padding = new System.Windows.Forms.Padding(3);
            this._AddWorkOrderButton.Size = new System.Drawing.Size(116, 60);
            this._AddWorkOrderButton.TabIndex = 4;
            this._AddWorkOrderButton.Text = "Add Work Order";
            this._AddWorkOrderButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._AddWorkOrderButton.UseVisualStyleBackColor = true;
            this._AddWorkOrderButton.Click += new System.EventHandler(this._AddWorkOrderButton_Click);
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 35;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.LabelColumnWidthRatio = 0.33D;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 69);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(272, 511);
            this._SmartPropertyGrid.TabIndex = 3;
            this._SmartPropertyGrid.Text = "smartPropertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ShowForTablePropertiesAndNonTableProperties;
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            this._SmartPropertyGrid.MouseEnter += new System.EventHandler(this._SmartPropertyGrid_MouseEnter);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this._AddWorkOrderButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._SmartPropertyGrid, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(278, 583);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // WorkOrderListForm
            // 
            this.AutoHidePortion = 0.99D;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(278, 583);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "WorkOrderListForm";
            this.TabText = "Work Orders";
            this.Text = "Work Orders";
            this.Load += new System.EventHandler(this.WorkOrderListForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
