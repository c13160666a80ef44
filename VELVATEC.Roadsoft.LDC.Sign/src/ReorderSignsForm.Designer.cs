namespace VELVATEC.Roadsoft.LDC.Sign
{
   partial class ReorderSignsForm
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (this.components != null))
         {
            this.components.Dispose();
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
         this._SignListSmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
         ((System.ComponentModel.ISupportInitialize)(this._SignListSmartPropertyGrid)).BeginInit();
         this.SuspendLayout();
         // 
         // _SignListSmartPropertyGrid
         // 
         this._SignListSmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
         this._SignListSmartPropertyGrid.CommentsHeight = 70;
         this._SignListSmartPropertyGrid.CommentsVisibility = true;
         this._SignListSmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
         this._SignListSmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
         this._SignListSmartPropertyGrid.LabelColumnWidthRatio = 0D;
         this._SignListSmartPropertyGrid.Location = new System.Drawing.Point(0, 0);
         this._SignListSmartPropertyGrid.Name = "_SignListSmartPropertyGrid";
         this._SignListSmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.CursorKeys;
         this._SignListSmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
         this._SignListSmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
         this._SignListSmartPropertyGrid.ReadOnlyForeColor = System.Drawing.Color.LightSteelBlue;
         this._SignListSmartPropertyGrid.SelectedBackColor = System.Drawing.Color.DodgerBlue;
         this._SignListSmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.DodgerBlue;
         this._SignListSmartPropertyGrid.Size = new System.Drawing.Size(201, 450);
         this._SignListSmartPropertyGrid.TabIndex = 30;
         this._SignListSmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.Cell;
         this._SignListSmartPropertyGrid.Text = "propertyGrid1";
         this._SignListSmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ComPlus;
         this._SignListSmartPropertyGrid.ValueNotValidBehaviorMode = VisualHint.SmartPropertyGrid.PropertyGrid.ValueNotValidBehaviorModes.Beep;
         this._SignListSmartPropertyGrid.PropertyUpDown += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyUpDownEventHandler(this._SignListSmartPropertyGrid_PropertyUpDown);
         // 
         // ReorderSignsForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(201, 450);
         this.Controls.Add(this._SignListSmartPropertyGrid);
         this.Icon = global::VELVATEC.Roadsoft.LDC.Sign.Properties.Resources.sign_module;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "ReorderSignsForm";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "Reorder Signs";
         ((System.ComponentModel.ISupportInitialize)(this._SignListSmartPropertyGrid)).EndInit();
         this.ResumeLayout(false);

      }

      #endregion

      private VisualHint.SmartPropertyGrid.PropertyGrid _SignListSmartPropertyGrid;
   }
}
