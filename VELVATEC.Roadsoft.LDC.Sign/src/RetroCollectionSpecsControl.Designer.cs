namespace VELVATEC.Roadsoft.LDC.Sign
{
    partial class RetroCollectionSpecsControl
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
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this._RetroParentPanel = new System.Windows.Forms.Panel();
            this._RetroDetailsSubTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._AimCheckBox = new System.Windows.Forms.CheckBox();
            this._AgeCheckBox = new System.Windows.Forms.CheckBox();
            this._VehicleLabel = new System.Windows.Forms.Label();
            this._ProcedureLabel = new System.Windows.Forms.Label();
            this._VehicleCombobox = new System.Windows.Forms.ComboBox();
            this._ProcedureCombobox = new System.Windows.Forms.ComboBox();
            this._RetroParentPanel.SuspendLayout();
            this._RetroDetailsSubTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _RetroParentPanel
            // 
            this._RetroParentPanel.AutoSize = true;
            this._RetroParentPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._RetroParentPanel.BackColor = System.Drawing.SystemColors.ControlDark;
            this._RetroParentPanel.Controls.Add(this._RetroDetailsSubTableLayoutPanel);
            this._RetroParentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RetroParentPanel.Location = new System.Drawing.Point(0, 0);
            this._RetroParentPanel.Name = "_RetroParentPanel";
            this._RetroParentPanel.Padding = new System.Windows.Forms.Padding(1);
            this._RetroParentPanel.Size = new System.Drawing.Size(240, 94);
            this._RetroParentPanel.TabIndex = 14;
            // 
            // _RetroDetailsSubTableLayoutPanel
            // 
            this._RetroDetailsSubTableLayoutPanel.AutoSize = true;
            this._RetroDetailsSubTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._RetroDetailsSubTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._RetroDetailsSubTableLayoutPanel.ColumnCount = 2;
            this._RetroDetailsSubTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._RetroDetailsSubTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._RetroDetailsSubTableLayoutPanel.Controls.Add(this._AimCheckBox, 0, 3);
            this._RetroDetailsSubTableLayoutPanel.Controls.Add(this._AgeCheckBox, 0, 2);
            this._RetroDetailsSubTableLayoutPanel.Controls.Add(this._VehicleLabel, 0, 0);
            this._RetroDetailsSubTableLayoutPanel.Controls.Add(this._ProcedureLabel, 0, 1);
            this._RetroDetailsSubTableLayoutPanel.Controls.Add(this._VehicleCombobox, 1, 0);
            this._RetroDetailsSubTableLayoutPanel.Controls.Add(this._ProcedureCombobox, 1, 1);
            this._RetroDetailsSubTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RetroDetailsSubTableLayoutPanel.Location = new System.Drawing.Point(1, 1);
            this._RetroDetailsSubTableLayoutPanel.Margin = new System.Windows.Forms.Padding(2);
            this._RetroDetailsSubTableLayoutPanel.Name = "_RetroDetailsSubTableLayoutPanel";
            this._RetroDetailsSubTableLayoutPanel.RowCount = 4;
            this._RetroDetailsSubTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RetroDetailsSubTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RetroDetailsSubTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RetroDetailsSubTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RetroDetailsSubTableLayoutPanel.Size = new System.Drawing.Size(238, 92);
            this._RetroDetailsSubTableLayoutPanel.TabIndex = 10;
            // 
            // _AimCheckBox
            // 
            this._AimCheckBox.AutoSize = true;
            this._RetroDetailsSubTableLayoutPanel.SetColumnSpan(this._AimCheckBox, 2);
            this._AimCheckBox.Location = new System.Drawing.Point(5, 74);
            this._AimCheckBox.Margin = new System.Windows.Forms.Padding(5, 1, 1, 1);
            this._AimCheckBox.Name = "_AimCheckBox";
            this._AimCheckBox.Size = new System.Drawing.Size(223, 17);
            this._AimCheckBox.TabIndex = 12;
            this._AimCheckBox.Text = "Headlight aiming was checked on vehicle";
            this._AimCheckBox.UseVisualStyleBackColor = true;
            // 
            // _AgeCheckBox
            // 
            this._AgeCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._AgeCheckBox.AutoSize = true;
            this._RetroDetailsSubTableLayoutPanel.SetColumnSpan(this._AgeCheckBox, 2);
            this._AgeCheckBox.Location = new System.Drawing.Point(5, 55);
            this._AgeCheckBox.Margin = new System.Windows.Forms.Padding(5, 1, 1, 1);
            this._AgeCheckBox.Name = "_AgeCheckBox";
            this._AgeCheckBox.Size = new System.Drawing.Size(193, 17);
            this._AgeCheckBox.TabIndex = 5;
            this._AgeCheckBox.Text = "An Inspector is at least 60 years old";
            this._AgeCheckBox.UseVisualStyleBackColor = true;
            // 
            // _VehicleLabel
            // 
            this._VehicleLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._VehicleLabel.AutoSize = true;
            this._VehicleLabel.Location = new System.Drawing.Point(17, 7);
            this._VehicleLabel.Name = "_VehicleLabel";
            this._VehicleLabel.Size = new System.Drawing.Size(45, 13);
            this._VehicleLabel.TabIndex = 1;
            this._VehicleLabel.Text = "Vehicle:";
            // 
            // _ProcedureLabel
            // 
            this._ProcedureLabel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._ProcedureLabel.AutoSize = true;
            this._ProcedureLabel.Location = new System.Drawing.Point(3, 34);
            this._ProcedureLabel.Name = "_ProcedureLabel";
            this._ProcedureLabel.Size = new System.Drawing.Size(59, 13);
            this._ProcedureLabel.TabIndex = 3;
            this._ProcedureLabel.Text = "Procedure:";
            // 
            // _VehicleCombobox
            // 
            this._VehicleCombobox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._VehicleCombobox.FormattingEnabled = true;
            this._VehicleCombobox.Location = new System.Drawing.Point(68, 3);
            this._VehicleCombobox.Name = "_VehicleCombobox";
            this._VehicleCombobox.Size = new System.Drawing.Size(167, 21);
            this._VehicleCombobox.TabIndex = 4;
            // 
            // _ProcedureCombobox
            // 
            this._ProcedureCombobox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ProcedureCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ProcedureCombobox.FormattingEnabled = true;
            this._ProcedureCombobox.Location = new System.Drawing.Point(68, 30);
            this._ProcedureCombobox.Name = "_ProcedureCombobox";
            this._ProcedureCombobox.Size = new System.Drawing.Size(167, 21);
            this._ProcedureCombobox.TabIndex = 5;
            // 
            // RetroCollectionSpecsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._RetroParentPanel);
            this.MinimumSize = new System.Drawing.Size(240, 0);
            this.Name = "RetroCollectionSpecsControl";
            this.Size = new System.Drawing.Size(240, 94);
            this._RetroParentPanel.ResumeLayout(false);
            this._RetroParentPanel.PerformLayout();
            this._RetroDetailsSubTableLayoutPanel.ResumeLayout(false);
            this._RetroDetailsSubTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel _RetroParentPanel;
        private System.Windows.Forms.TableLayoutPanel _RetroDetailsSubTableLayoutPanel;
        private System.Windows.Forms.CheckBox _AimCheckBox;
        private System.Windows.Forms.CheckBox _AgeCheckBox;
        private System.Windows.Forms.Label _VehicleLabel;
        private System.Windows.Forms.Label _ProcedureLabel;
        private System.Windows.Forms.ComboBox _VehicleCombobox;
        private System.Windows.Forms.ComboBox _ProcedureCombobox;
    }
}
