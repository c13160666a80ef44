namespace DALRINOR.LDC.Sidewalk.Controls
{
    partial class NextPrevControl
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
            this._JustForLooksPanel = new System.Windows.Forms.Panel();
            this._TriTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._NextSidewalkButton = new System.Windows.Forms.Button();
            this._MTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._SelectedSidewalkButton = new System.Windows.Forms.Button();
            this._RTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._PreviousSidewalkButton = new System.Windows.Forms.Button();
            this._JustForLooksPanel.SuspendLayout();
            this._TriTableLayoutPanel.SuspendLayout();
            this._LTableLayoutPanel.SuspendLayout();
            this._MTableLayoutPanel.SuspendLayout();
            this._RTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _JustForLooksPanel
            // 
            this._JustForLooksPanel.AutoSize = true;
            this._JustForLooksPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._JustForLooksPanel.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this._JustForLooksPanel.Controls.Add(this._TriTableLayoutPanel);
            this._JustForLooksPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._JustForLooksPanel.Location = new System.Drawing.Point(0, 0);
            this._JustForLooksPanel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            this._JustForLooksPanel.Name = "_JustForLooksPanel";
            this._JustForLooksPanel.Padding = new System.Windows.Forms.Padding(1);
            this._JustForLooksPanel.Size = new System.Drawing.Size(294, 64);
            this._JustForLooksPanel.TabIndex = 41;
            // 
            // _TriTableLayoutPanel
            // 
            this._TriTableLayoutPanel.AutoSize = true;
            this._TriTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TriTableLayoutPanel.ColumnCount = 3;
            this._TriTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._TriTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._TriTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._TriTableLayoutPanel.Controls.Add(this._LTableLayoutPanel, 2, 0);
            this._TriTableLayoutPanel.Controls.Add(this._MTableLayoutPanel, 1, 0);
            this._TriTableLayoutPanel.Controls.Add(this._RTableLayoutPanel, 0, 0);
            this._TriTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TriTableLayoutPanel.Location = new System.Drawing.Point(1, 1);
            this._TriTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._TriTableLayoutPanel.Name = "_TriTableLayoutPanel";
            this._TriTableLayoutPanel.RowCount = 1;
            this._TriTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TriTableLayoutPanel.Size = new System.Drawing.Size(292, 62);
            this._TriTableLayoutPanel.TabIndex = 0;
            // 
            // _LTableLayoutPanel
            // 
            this._LTableLayoutPanel.AutoSize = true;
            this._LTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._LTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._LTableLayoutPanel.ColumnCount = 1;
            this._LTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._LTableLayoutPanel.Controls.Add(this._NextSidewalkButton, 0, 0);
            this._LTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._LTableLayoutPanel.Location = new System.Drawing.Point(204, 0);
            this._LTableLayoutPanel.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._LTableLayoutPanel.Name = "_LTableLayoutPanel";
            this._LTableLayoutPanel.RowCount = 1;
            this._LTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._LTableLayoutPanel.Size = new System.Drawing.Size(88, 62);
            this._LTableLayoutPanel.TabIndex = 41;
            // 
            // _NextSidewalkButton
            // 
            this._NextSidewalkButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._NextSidewalkButton.AutoSize = true;
            this._NextSidewalkButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._NextSidewalkButton.Location = new System.Drawing.Point(1, 1);
            this._NextSidewalkButton.Margin = new System.Windows.Forms.Padding(1);
            this._NextSidewalkButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._NextSidewalkButton.Name = "_NextSidewalkButton";
            this._NextSidewalkButton.Size = new System.Drawing.Size(86, 60);
            this._NextSidewalkButton.TabIndex = 3;
            this._NextSidewalkButton.Text = "{0}MP - {1}";
            this._NextSidewalkButton.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this._NextSidewalkButton.UseVisualStyleBackColor = true;
            this._NextSidewalkButton.Click += new System.EventHandler(this._NextSidewalkButton_Click);
            // 
            // _MTableLayoutPanel
            // 
            this._MTableLayoutPanel.AutoSize = true;
            this._MTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._MTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._MTableLayoutPanel.ColumnCount = 1;
            this._MTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._MTableLayoutPanel.Controls.Add(this._SelectedSidewalkButton, 0, 0);
            this._MTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._MTableLayoutPanel.Location = new System.Drawing.Point(89, 0);
            this._MTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._MTableLayoutPanel.Name = "_MTableLayoutPanel";
            this._MTableLayoutPanel.RowCount = 1;
            this._MTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._MTableLayoutPanel.Size = new System.Drawing.Size(114, 62);
            this._MTableLayoutPanel.TabIndex = 40;
            // 
            // _SelectedSidewalkButton
            // 
            this._SelectedSidewalkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._SelectedSidewalkButton.AutoSize = true;
            this._SelectedSidewalkButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._SelectedSidewalkButton.BackColor = System.Drawing.Color.Yellow;
            this._SelectedSidewalkButton.Location = new System.Drawing.Point(1, 1);
            this._SelectedSidewalkButton.Margin = new System.Windows.Forms.Padding(1);
            this._SelectedSidewalkButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._SelectedSidewalkButton.Name = "_SelectedSidewalkButton";
            this._SelectedSidewalkButton.Size = new System.Drawing.Size(112, 60);
            this._SelectedSidewalkButton.TabIndex = 2;
            this._SelectedSidewalkButton.Text = "BMP: {0} - EMP: {1}\r\nPR - {2}";
            this._SelectedSidewalkButton.UseVisualStyleBackColor = false;
            this._SelectedSidewalkButton.Click += new System.EventHandler(this._SelectedSidewalkButton_Click);
            // 
            // _RTableLayoutPanel
            // 
            this._RTableLayoutPanel.AutoSize = true;
            this._RTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._RTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._RTableLayoutPanel.ColumnCount = 1;
            this._RTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._RTableLayoutPanel.Controls.Add(this._PreviousSidewalkButton, 0, 0);
            this._RTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this._RTableLayoutPanel.Name = "_RTableLayoutPanel";
            this._RTableLayoutPanel.RowCount = 1;
            this._RTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RTableLayoutPanel.Size = new System.Drawing.Size(88, 62);
            this._RTableLayoutPanel.TabIndex = 39;
            // 
            // _PreviousSidewalkButton
            // 
            this._PreviousSidewalkButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._PreviousSidewalkButton.AutoSize = true;
            this._PreviousSidewalkButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._PreviousSidewalkButton.Location = new System.Drawing.Point(1, 1);
            this._PreviousSidewalkButton.Margin = new System.Windows.Forms.Padding(1);
            this._PreviousSidewalkButton.MinimumSize = new System.Drawing.Size(0, 60);
            this._PreviousSidewalkButton.Name = "_PreviousSidewalkButton";
            this._PreviousSidewalkButton.Size = new System.Drawing.Size(86, 60);
            this._PreviousSidewalkButton.TabIndex = 1;
            this._PreviousSidewalkButton.Text = "{0}MP - {1}";
            this._PreviousSidewalkButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this._PreviousSidewalkButton.UseVisualStyleBackColor = true;
            this._PreviousSidewalkButton.Click += new System.EventHandler(this._PreviousSidewalkButton_Click);
            // 
            // NextPrevControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._JustForLooksPanel);
            this.Name = "NextPrevControl";
            this.Size = new System.Drawing.Size(294, 64);
            this._JustForLooksPanel.ResumeLayout(false);
            this._JustForLooksPanel.PerformLayout();
            this._TriTableLayoutPanel.ResumeLayout(false);
            this._TriTableLayoutPanel.PerformLayout();
            this._LTableLayoutPanel.ResumeLayout(false);
            this._LTableLayoutPanel.PerformLayout();
            this._MTableLayoutPanel.ResumeLayout(false);
            this._MTableLayoutPanel.PerformLayout();
            this._RTableLayoutPanel.ResumeLayout(false);
            this._RTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel _JustForLooksPanel;
        private System.Windows.Forms.TableLayoutPanel _TriTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _LTableLayoutPanel;
        private System.Windows.Forms.Button _NextSidewalkButton;
        private System.Windows.Forms.TableLayoutPanel _MTableLayoutPanel;
        private System.Windows.Forms.Button _SelectedSidewalkButton;
        private System.Windows.Forms.TableLayoutPanel _RTableLayoutPanel;
        private System.Windows.Forms.Button _PreviousSidewalkButton;
    }
}
