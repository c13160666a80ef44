namespace VELVATEC.Roadsoft.LDC
{
   partial class SplashForm
   {
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.ContextMenuStrip _DebugContextMenuStrip;
      private System.Windows.Forms.ToolStripMenuItem copySplashImageURLToClipboardToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem gimmeAnotherToolStripMenuItem;
      internal System.Windows.Forms.PictureBox _SplashImage;
      private System.Windows.Forms.StatusStrip statusStrip1;
      private System.Windows.Forms.ToolStripStatusLabel _CopyrightLabel;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this._SplashImage = new System.Windows.Forms.PictureBox();
         this._DebugContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
         this.copySplashImageURLToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.gimmeAnotherToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.statusStrip1 = new System.Windows.Forms.StatusStrip();
         this._CopyrightLabel = new System.Windows.Forms.ToolStripStatusLabel();
         this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
         ((System.ComponentModel.ISupportInitialize)(this._SplashImage)).BeginInit();
         this._DebugContextMenuStrip.SuspendLayout();
         this.statusStrip1.SuspendLayout();
         this.tableLayoutPanel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // _SplashImage
         // 
         this._SplashImage.BackColor = System.Drawing.Color.FromArgb(0, 84, 164);
         this._SplashImage.Dock = System.Windows.Forms.DockStyle.Fill;
         this._SplashImage.Image = global::VELVATEC.Roadsoft.LDC.Properties.Resources.LDC_Splash;
         this._SplashImage.Location = new System.Drawing.Point(3, 3);
         this._SplashImage.Name = "_SplashImage";
         this._SplashImage.Size = new System.Drawing.Size(808, 608);
         this._SplashImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
         this._SplashImage.TabIndex = 0;
         this._SplashImage.TabStop = false;
         // 
         // _DebugContextMenuStrip
         // 
         this._DebugContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copySplashImageURLToClipboardToolStripMenuItem,
            this.gimmeAnotherToolStripMenuItem});
         this._DebugContextMenuStrip.Name = "_DebugContextMenuStrip";
         this._DebugContextMenuStrip.Size = new System.Drawing.Size(269, 48);
         // 
         // copySplashImageURLToClipboardToolStripMenuItem
         // 
         this.copySplashImageURLToClipboardToolStripMenuItem.Name = "copySplashImageURLToClipboardToolStripMenuItem";
         this.copySplashImageURLToClipboardToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
         this.copySplashImageURLToClipboardToolStripMenuItem.Text = "Copy Splash Image URL to Clipboard";
         this.copySplashImageURLToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copySplashImageURLToClipboardToolStripMenuItem_Click);
         // 
         // gimmeAnotherToolStripMenuItem
         // 
         this.gimmeAnotherToolStripMenuItem.Name = "gimmeAnotherToolStripMenuItem";
         this.gimmeAnotherToolStripMenuItem.Size = new System.Drawing.Size(268, 22);
         this.gimmeAnotherToolStripMenuItem.Text = "Gimme another";
         this.gimmeAnotherToolStripMenuItem.Click += new System.EventHandler(this.gimmeAnotherToolStripMenuItem_Click);
         // 
         // statusStrip1
         // 
         this.statusStrip1.BackColor = System.Drawing.Color.FromArgb(0, 84, 164);
         this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._CopyrightLabel});
         this.statusStrip1.Location = new System.Drawing.Point(0, 614);
         this.statusStrip1.Name = "statusStrip1";
         this.statusStrip1.Size = new System.Drawing.Size(814, 22);
         this.statusStrip1.SizingGrip = false;
         this.statusStrip1.TabIndex = 6;
         this.statusStrip1.Text = "statusStrip1";
         // 
         // _CopyrightLabel
         // 
         this._CopyrightLabel.BackColor = System.Drawing.Color.FromArgb(0, 84, 164);
         this._CopyrightLabel.ForeColor = System.Drawing.Color.White;
         this._CopyrightLabel.Name = "_CopyrightLabel";
         this._CopyrightLabel.Size = new System.Drawing.Size(799, 17);
         this._CopyrightLabel.Spring = true;
         this._CopyrightLabel.Text = "_CopyrightLabel";
         // 
         // tableLayoutPanel1
         // 
         this.tableLayoutPanel1.AutoSize = true;
         this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.tableLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(0, 84, 164);
         this.tableLayoutPanel1.ColumnCount = 1;
         this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
         this.tableLayoutPanel1.Controls.Add(this._SplashImage, 0, 0);
         this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
         this.tableLayoutPanel1.Name = "tableLayoutPanel1";
         this.tableLayoutPanel1.RowCount = 1;
         this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         this.tableLayoutPanel1.Size = new System.Drawing.Size(814, 614);
         this.tableLayoutPanel1.TabIndex = 7;
         // 
         // SplashForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoSize = true;
         this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.BackColor = System.Drawing.Color.FromArgb(0, 84, 164);
         this.ClientSize = new System.Drawing.Size(814, 636);
         this.ControlBox = false;
         this.Controls.Add(this.tableLayoutPanel1);
         this.Controls.Add(this.statusStrip1);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
         this.Icon = global::VELVATEC.Roadsoft.LDC.Properties.Resources.LDCIcon;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "SplashForm";
         this.Opacity = 0.85D;
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
         this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
         this.Text = "Roadsoft";
         this.Load += new System.EventHandler(this.SplashForm_Load);
         this.Shown += new System.EventHandler(this.SplashForm_Shown);
         ((System.ComponentModel.ISupportInitialize)(this._SplashImage)).EndInit();
         this._DebugContextMenuStrip.ResumeLayout(false);
         this.statusStrip1.ResumeLayout(false);
         this.statusStrip1.PerformLayout();
         this.tableLayoutPanel1.ResumeLayout(false);
         this.tableLayoutPanel1.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   }
}
