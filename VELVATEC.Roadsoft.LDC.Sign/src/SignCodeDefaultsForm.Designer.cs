namespace VELVATEC.Roadsoft.LDC.Sign
{
    internal partial class SignCodeDefaultsForm
    {
        private System.ComponentModel.IContainer components = null;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SignDefaultSmartPropertyGrid;
        private System.Windows.Forms.Button _SaveButton;
        private System.Windows.Forms.ComboBox _SignDefaultComboBox;
        private System.Windows.Forms.Button _DeleteButton;
        private System.Windows.Forms.Label _NewSignDefaultLabel;
        private System.Windows.Forms.TableLayoutPanel _RooTTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _ButtonsTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _DefaultTableLayoutPanel;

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
            this._SignDefaultSmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._SaveButton = new System.Windows.Forms.Button();
            this._DeleteButton = new System.Windows.Forms.Button();
            this._SignDefaultComboBox = new System.Windows.Forms.ComboBox();
            this._NewSignDefaultLabel = new System.Windows.Forms.Label();
            this._RooTTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._DefaultTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._ButtonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SignDefaultSmartPropertyGrid)).BeginInit();
            this._RooTTableLayoutPanel.SuspendLayout();
            this._DefaultTableLayoutPanel.SuspendLayout();
            this._ButtonsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _SignDefaultSmartPropertyGrid
            // 
            this._SignDefaultSmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SignDefaultSmartPropertyGrid.CommentsHeight = 70;
            this._SignDefaultSmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SignDefaultSmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SignDefaultSmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SignDefaultSmartPropertyGrid.LabelColumnWidthRatio = 0.25;
            this._SignDefaultSmartPropertyGrid.Location = new System.Drawing.Point(3, 45);
            this._SignDefaultSmartPropertyGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SignDefaultSmartPropertyGrid.Name = "_SignDefaultSmartPropertyGrid";
            this._SignDefaultSmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.ArrowKeys;
            this._SignDefaultSmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SignDefaultSmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SignDefaultSmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SignDefaultSmartPropertyGrid.Size = new System.Drawing.Size(513, 502);
            this._SignDefaultSmartPropertyGrid.TabIndex = 22;
            this._SignDefaultSmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeyWithAutoFocus;
            this._SignDefaultSmartPropertyGrid.Text = "propertyGrid1";
            this._SignDefaultSmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabels | VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValues;
            // 
            // _SaveButton
            // 
            this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._SaveButton.AutoSize = true;
            this._SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SaveButton.Enabled = false;
            this._SaveButton.Location = new System.Drawing.Point(359, 4);
            this._SaveButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SaveButton.MinimumSize = new System.Drawing.Size(0, 78);
            this._SaveButton.Name = "_SaveButton";
            this._SaveButton.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this._SaveButton.Size = new System.Drawing.Size(67, 78);
            this._SaveButton.TabIndex = 30;
            this._SaveButton.Text = "&Save";
            this._SaveButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._SaveButton.UseVisualStyleBackColor = true;
            this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
            // 
            // _DeleteButton
            // 
            this._DeleteButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._DeleteButton.AutoSize = true;
            this._DeleteButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DeleteButton.Location = new System.Drawing.Point(432, 4);
            this._DeleteButton.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._DeleteButton.MinimumSize = new System.Drawing.Size(0, 78);
            this._DeleteButton.Name = "_DeleteButton";
            this._DeleteButton.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this._DeleteButton.Size = new System.Drawing.Size(78, 78);
            this._DeleteButton.TabIndex = 32;
            this._DeleteButton.Text = "&Delete";
            this._DeleteButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._DeleteButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._DeleteButton.UseVisualStyleBackColor = true;
            this._DeleteButton.Click += new System.EventHandler(this._DeleteButton_Click);
            // 
            // _SignDefaultComboBox
            // 
            this._SignDefaultComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._SignDefaultComboBox.FormattingEnabled = true;
            this._SignDefaultComboBox.Location = new System.Drawing.Point(3, 4);
            this._SignDefaultComboBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SignDefaultComboBox.Name = "_SignDefaultComboBox";
            this._SignDefaultComboBox.Size = new System.Drawing.Size(333, 25);
            this._SignDefaultComboBox.TabIndex = 32;
            this._SignDefaultComboBox.SelectedIndexChanged += new System.EventHandler(this._SignDefaultComboBox_SelectedIndexChanged);
            // 
            // _NewSignDefaultLabel
            // 
            this._NewSignDefaultLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._NewSignDefaultLabel.AutoSize = true;
            this._NewSignDefaultLabel.Location = new System.Drawing.Point(342, 10);
            this._NewSignDefaultLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._NewSignDefaultLabel.Name = "_NewSignDefaultLabel";
            this._NewSignDefaultLabel.Size = new System.Drawing.Size(168, 19);
            this._NewSignDefaultLabel.TabIndex = 33;
            this._NewSignDefaultLabel.Text = "Current New Sign Default:";
            this._NewSignDefaultLabel.UseWaitCursor = true;
            // 
            // _RooTTableLayoutPanel
            // 
            this._RooTTableLayoutPanel.ColumnCount = 1;
            this._RooTTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTTableLayoutPanel.Controls.Add(this._DefaultTableLayoutPanel, 0, 0);
            this._RooTTableLayoutPanel.Controls.Add(this._SignDefaultSmartPropertyGrid, 0, 1);
            this._RooTTableLayoutPanel.Controls.Add(this._ButtonsTableLayoutPanel, 0, 2);
            this._RooTTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RooTTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RooTTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._RooTTableLayoutPanel.Name = "_RooTTableLayoutPanel";
            this._RooTTableLayoutPanel.RowCount = 3;
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RooTTableLayoutPanel.Size = new System.Drawing.Size(519, 645);
            this._RooTTableLayoutPanel.TabIndex = 28;
            // 
            // _DefaultTableLayoutPanel
            // 
            this._DefaultTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._DefaultTableLayoutPanel.AutoSize = true;
            this._DefaultTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DefaultTableLayoutPanel.ColumnCount = 2;
            this._DefaultTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._DefaultTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._DefaultTableLayoutPanel.Controls.Add(this._NewSignDefaultLabel, 1, 0);
            this._DefaultTableLayoutPanel.Controls.Add(this._SignDefaultComboBox, 0, 0);
            this._DefaultTableLayoutPanel.Location = new System.Drawing.Point(3, 4);
            this._DefaultTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._DefaultTableLayoutPanel.Name = "_DefaultTableLayoutPanel";
            this._DefaultTableLayoutPanel.RowCount = 1;
            this._DefaultTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._DefaultTableLayoutPanel.Size = new System.Drawing.Size(513, 33);
            this._DefaultTableLayoutPanel.TabIndex = 29;
            // 
            // _ButtonsTableLayoutPanel
            // 
            this._ButtonsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._ButtonsTableLayoutPanel.AutoSize = true;
            this._ButtonsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ButtonsTableLayoutPanel.ColumnCount = 2;
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._ButtonsTableLayoutPanel.Controls.Add(this._SaveButton, 0, 0);
            this._ButtonsTableLayoutPanel.Controls.Add(this._DeleteButton, 1, 0);
            this._ButtonsTableLayoutPanel.Location = new System.Drawing.Point(3, 555);
            this._ButtonsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._ButtonsTableLayoutPanel.Name = "_ButtonsTableLayoutPanel";
            this._ButtonsTableLayoutPanel.RowCount = 1;
            this._ButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._ButtonsTableLayoutPanel.Size = new System.Drawing.Size(513, 86);
            this._ButtonsTableLayoutPanel.TabIndex = 6;
            // 
            // SignCodeDefaultsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(519, 645);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.ControlBox = false;
            this.Controls.Add(this._RooTTableLayoutPanel);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SignCodeDefaultsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TabText = "Code Defaults";
            this.Text = "Code Defaults";
            this.Icon = VELVATEC.Roadsoft.Shared.Properties.Resources.defaults_icon;
            this.Activated += new System.EventHandler(this._SignCodeDefaultsForm_Click);
            this.Load += new System.EventHandler(this.Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this._SignDefaultSmartPropertyGrid)).EndInit();
            this._RooTTableLayoutPanel.ResumeLayout(false);
            this._RooTTableLayoutPanel.PerformLayout();
            this._DefaultTableLayoutPanel.ResumeLayout(false);
            this._DefaultTableLayoutPanel.PerformLayout();
            this._ButtonsTableLayoutPanel.ResumeLayout(false);
            this._ButtonsTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
