namespace VELVATEC.Tatuk.Controls
{
    partial class ScaleTrackBar
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._Label = new System.Windows.Forms.Label();
            this._ScaleTrackBar = new System.Windows.Forms.TrackBar();
            this._ScaleTextBox = new System.Windows.Forms.TextBox();
            this._SetToViewerCurrentButton = new System.Windows.Forms.Button();
            this._ToolTips = new System.Windows.Forms.ToolTip(this.components);
            this._RootTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ScaleTrackBar)).BeginInit();
            this.SuspendLayout();
            // 
            // _RootTableLayoutPanel
            // 
            this._RootTableLayoutPanel.AutoSize = true;
            this._RootTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._RootTableLayoutPanel.ColumnCount = 1;
            this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._RootTableLayoutPanel.Controls.Add(this._Label, 0, 0);
            this._RootTableLayoutPanel.Controls.Add(this._ScaleTrackBar, 0, 1);
            this._RootTableLayoutPanel.Controls.Add(this._ScaleTextBox, 0, 2);
            this._RootTableLayoutPanel.Controls.Add(this._SetToViewerCurrentButton, 0, 3);
            this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
            this._RootTableLayoutPanel.RowCount = 4;
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.Size = new System.Drawing.Size(57, 110);
            this._RootTableLayoutPanel.TabIndex = 1;
            // 
            // _Label
            // 
            this._Label.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._Label.AutoSize = true;
            this._Label.Location = new System.Drawing.Point(10, 0);
            this._Label.Name = "_Label";
            this._Label.Size = new System.Drawing.Size(37, 13);
            this._Label.TabIndex = 0;
            this._Label.Text = "Scale:";
            this._Label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _ScaleTrackBar
            // 
            this._ScaleTrackBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this._ScaleTrackBar.BackColor = System.Drawing.SystemColors.Control;
            this._ScaleTrackBar.Location = new System.Drawing.Point(6, 16);
            this._ScaleTrackBar.Name = "_ScaleTrackBar";
            this._ScaleTrackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this._ScaleTrackBar.Size = new System.Drawing.Size(45, 38);
            this._ScaleTrackBar.TabIndex = 1;
            this._ScaleTrackBar.TickStyle = System.Windows.Forms.TickStyle.Both;
            this._ScaleTrackBar.Scroll += new System.EventHandler(this._ScaleTrackBar_Scroll);
            this._ScaleTrackBar.ValueChanged += new System.EventHandler(this._ScaleTrackBar_ValueChanged);
            this._ScaleTrackBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this._ScaleTrackBar_MouseUp);
            // 
            // _ScaleTextBox
            // 
            this._ScaleTextBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._ScaleTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._ScaleTextBox.Location = new System.Drawing.Point(3, 60);
            this._ScaleTextBox.Name = "_ScaleTextBox";
            this._ScaleTextBox.ReadOnly = true;
            this._ScaleTextBox.Size = new System.Drawing.Size(51, 18);
            this._ScaleTextBox.TabIndex = 2;
            this._ScaleTextBox.Text = "1:0000000";
            this._ScaleTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // _SetToViewerCurrentButton
            // 
            this._SetToViewerCurrentButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._SetToViewerCurrentButton.AutoSize = true;
            this._SetToViewerCurrentButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SetToViewerCurrentButton.Location = new System.Drawing.Point(3, 84);
            this._SetToViewerCurrentButton.Name = "_SetToViewerCurrentButton";
            this._SetToViewerCurrentButton.Size = new System.Drawing.Size(51, 23);
            this._SetToViewerCurrentButton.TabIndex = 3;
            this._SetToViewerCurrentButton.Text = "Current";
            this._ToolTips.SetToolTip(this._SetToViewerCurrentButton, "Sets the scalebar to whatever the viewer's current scale is.");
            this._SetToViewerCurrentButton.UseVisualStyleBackColor = true;
            this._SetToViewerCurrentButton.Visible = false;
            this._SetToViewerCurrentButton.Click += new System.EventHandler(this._SetToViewerCurrentButton_Click);
            // 
            // ScaleTrackBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this._RootTableLayoutPanel);
            this.Name = "ScaleTrackBar";
            this.Size = new System.Drawing.Size(57, 110);
            this._RootTableLayoutPanel.ResumeLayout(false);
            this._RootTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ScaleTrackBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.TableLayoutPanel _RootTableLayoutPanel;
        private System.Windows.Forms.Label _Label;
        private System.Windows.Forms.TrackBar _ScaleTrackBar;
        private System.Windows.Forms.TextBox _ScaleTextBox;
        private System.Windows.Forms.Button _SetToViewerCurrentButton;
        private System.Windows.Forms.ToolTip _ToolTips;
    }
}
