namespace VELVATEC.Roadsoft.LDC.Guardrail
{
  partial class GuardrailForm
  {
    private System.ComponentModel.IContainer components = null;

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GuardrailForm));
      this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
      ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
      this.SuspendLayout();
      // 
      // _SmartPropertyGrid
      // 
      this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this._SmartPropertyGrid.CommentsHeight = 70;
      this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
      this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
      this._SmartPropertyGrid.LabelColumnWidthRatio = 0.25;
      this._SmartPropertyGrid.Location = new System.Drawing.Point(0, 0);
      this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
      this._SmartPropertyGrid.NavigationKeyMode = (VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes)1;
      this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
      this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
      this._SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.GradientActiveCaption;
      this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
      this._SmartPropertyGrid.Size = new System.Drawing.Size(349, 573);
      this._SmartPropertyGrid.TabIndex = 24;
      this._SmartPropertyGrid.TabKeyNavigationMode = (VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes)2;
      this._SmartPropertyGrid.Text = "propertyGrid1";
      this._SmartPropertyGrid.ToolTipMode = (VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes)3;
      this._SmartPropertyGrid.HyperLinkPropertyClicked += new VisualHint.SmartPropertyGrid.PropertyGrid.HyperLinkPropertyClickedEventHandler(this._GuardrailSmartPropertyGrid_HyperLinkPropertyClicked);
      this._SmartPropertyGrid.MouseEnter += new System.EventHandler(this._GuardrailSmartPropertyGrid_MouseEnter);
      // 
      // GuardrailForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(349, 573);
      this.CloseButton = false;
      this.CloseButtonVisible = false;
      this.Controls.Add(this._SmartPropertyGrid);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "GuardrailForm";
      this.Text = "Guardrail";
      this.Load += new System.EventHandler(this.GuardrailForm_Load);
      ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
  }
}
