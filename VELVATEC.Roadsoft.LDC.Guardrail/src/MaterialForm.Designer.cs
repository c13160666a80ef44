namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    partial class MaterialForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaterialForm));
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._CancelButton = new System.Windows.Forms.Button();
            this._SaveButton = new System.Windows.Forms.Button();
            this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this._TableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._TableLayoutPanel.SetColumnSpan(this._SmartPropertyGrid, 2);
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 3);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.ArrowKeys;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(372, 355);
            this._SmartPropertyGrid.TabIndex = 4;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeyWithAutoFocus;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
            this._SmartPropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(this._SmartPropertyGrid_PropertyChanged);
            this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._SmartPropertyGrid_HyperLinkPropertyClicked);
            // 
            // _CancelButton
            // 
            this._CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._CancelButton.AutoSize = true;
            this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._CancelButton.Location = new System.Drawing.Point(305, 364);
            this._CancelButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Padding = new System.Windows.Forms.Padding(2);
            this._CancelButton.Size = new System.Drawing.Size(70, 60);
            this._CancelButton.TabIndex = 7;
            this._CancelButton.Text = "&Cancel";
            this._CancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._CancelButton.UseVisualStyleBackColor = true;
            this._CancelButton.Click += new System.EventHandler(this._CancelButton_Click);
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._SaveButton.AutoSize = true;
            this._SaveButton.Location = new System.Drawing.Point(224, 364);
            this._SaveButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Padding = new System.Windows.Forms.Padding(2);
            this._SaveButton.Size = new System.Drawing.Size(75, 60);
            this._SaveButton.TabIndex = 6;
            this._SaveButton.Text = "&Save";
            this._SaveButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
            // 
            // _TableLayoutPanel
            // 
            this._TableLayoutPanel.ColumnCount = 2;
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 0);
            this._TableLayoutPanel.Controls.Add(this._SaveButton, 0, 1);
            this._TableLayoutPanel.Controls.Add(this._CancelButton, 1, 1);
            this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._TableLayoutPanel.Name = "_TableLayoutPanel";
            this._TableLayoutPanel.RowCount = 2;
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TableLayoutPanel.Size = new System.Drawing.Size(378, 427);
            this._TableLayoutPanel.TabIndex = 8;
            // 
            // MaterialForm
            // 
            this.AcceptButton = this._SaveButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._CancelButton;
            this.ClientSize = new System.Drawing.Size(378, 427);
            this.Controls.Add(this._TableLayoutPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MaterialForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MaterialForm";
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this._TableLayoutPanel.ResumeLayout(false);
            this._TableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private System.Windows.Forms.Button _CancelButton;
        private System.Windows.Forms.Button _SaveButton;
        private System.Windows.Forms.TableLayoutPanel _TableLayoutPanel;
    }
}
