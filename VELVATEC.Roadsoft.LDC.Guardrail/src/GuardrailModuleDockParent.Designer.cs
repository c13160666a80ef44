namespace VELVATEC.Roadsoft.LDC.Guardrail
{
	partial class GuardrailModuleDockParent
	{
		private System.ComponentModel.IContainer components;
		private WeifenLuo.WinFormsUI.Docking.DockPanel _DockPanel;
		private System.Windows.Forms.Button _NextGuardrailButton;
		private System.Windows.Forms.Button _PreviousGuardrailButton;
		private System.Windows.Forms.Button _SaveButton;
		private System.Windows.Forms.Button _AddButton;
		private System.Windows.Forms.Button _AdjustButton;
		private System.Windows.Forms.TableLayoutPanel _RootTableLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel _ButtonsTableLayoutPanel;
		private System.Windows.Forms.Panel _JustForLooksPanel;
		private System.Windows.Forms.TableLayoutPanel _TriTableLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel _LTableLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel _MTableLayoutPanel;
		private System.Windows.Forms.Button _SelectedGuardrailButton;
		private System.Windows.Forms.TableLayoutPanel _RTableLayoutPanel;
		private System.Windows.Forms.ToolTip _ToolTips;
		private System.Windows.Forms.Button _DefaultsButton;
		private System.Windows.Forms.ContextMenuStrip _DefaultsContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem _EditDefaultsMenuItem;
		private System.Windows.Forms.ToolStripMenuItem _SetDefaultsMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem setBeamDefaultsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem setBlockDefaultsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem setPostDefaultsToolStripMenuItem;

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GuardrailModuleDockParent));
			this._DockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
			this._NextGuardrailButton = new System.Windows.Forms.Button();
			this._PreviousGuardrailButton = new System.Windows.Forms.Button();
			this._SaveButton = new System.Windows.Forms.Button();
			this._AddButton = new System.Windows.Forms.Button();
			this._AdjustButton = new System.Windows.Forms.Button();
			this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._JustForLooksPanel = new System.Windows.Forms.Panel();
			this._TriTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._LTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._MTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._SelectedGuardrailButton = new System.Windows.Forms.Button();
			this._RTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._ButtonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._DefaultsButton = new System.Windows.Forms.Button();
			this._ToolTips = new System.Windows.Forms.ToolTip(this.components);
			this._DefaultsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._EditDefaultsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this._SetDefaultsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.setBeamDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.setPostDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.setBlockDefaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._RootTableLayoutPanel.SuspendLayout();
			this._JustForLooksPanel.SuspendLayout();
			this._TriTableLayoutPanel.SuspendLayout();
			this._LTableLayoutPanel.SuspendLayout();
			this._MTableLayoutPanel.SuspendLayout();
			this._RTableLayoutPanel.SuspendLayout();
			this._ButtonsTableLayoutPanel.SuspendLayout();
			this._DefaultsContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// _DockPanel
			// 
			this._DockPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._DockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._DockPanel.DockBackColor = System.Drawing.SystemColors.Control;
			this._DockPanel.DockLeftPortion = 0.45D;
			this._DockPanel.DockRightPortion = 0.45D;
			this._DockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingSdi;
			this._DockPanel.Location = new System.Drawing.Point(3, 171);
			this._DockPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this._DockPanel.Name = "_DockPanel";
			this._DockPanel.Size = new System.Drawing.Size(402, 383);
			this._DockPanel.TabIndex = 26;
			// 
			// _NextGuardrailButton
			// 
			this._NextGuardrailButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._NextGuardrailButton.AutoSize = true;
			this._NextGuardrailButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._NextGuardrailButton.Location = new System.Drawing.Point(1, 1);
			this._NextGuardrailButton.Margin = new System.Windows.Forms.Padding(1);
			this._NextGuardrailButton.MinimumSize = new System.Drawing.Size(0, 78);
			this._NextGuardrailButton.Name = "_NextGuardrailButton";
			this._NextGuardrailButton.Size = new System.Drawing.Size(98, 78);
			this._NextGuardrailButton.TabIndex = 3;
			this._NextGuardrailButton.Text = "MP: 0.000";
			this._NextGuardrailButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this._NextGuardrailButton.UseVisualStyleBackColor = true;
			this._NextGuardrailButton.Click += new System.EventHandler(this._NextGuardrail_Click);
			// 
			// _PreviousGuardrailButton
			// 
			this._PreviousGuardrailButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._PreviousGuardrailButton.AutoSize = true;
			this._PreviousGuardrailButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._PreviousGuardrailButton.Location = new System.Drawing.Point(1, 1);
			this._PreviousGuardrailButton.Margin = new System.Windows.Forms.Padding(1);
			this._PreviousGuardrailButton.MinimumSize = new System.Drawing.Size(0, 78);
			this._PreviousGuardrailButton.Name = "_PreviousGuardrailButton";
			this._PreviousGuardrailButton.Size = new System.Drawing.Size(98, 78);
			this._PreviousGuardrailButton.TabIndex = 1;
			this._PreviousGuardrailButton.Text = "MP: 0.000";
			this._PreviousGuardrailButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this._PreviousGuardrailButton.UseVisualStyleBackColor = true;
			this._PreviousGuardrailButton.Click += new System.EventHandler(this._PreviousGuardrailButton_Click);
			// 
			// _SaveButton
			// 
			this._SaveButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._SaveButton.AutoSize = true;
			this._SaveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._SaveButton.Location = new System.Drawing.Point(342, 1);
			this._SaveButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this._SaveButton.MinimumSize = new System.Drawing.Size(0, 78);
			this._SaveButton.Name = "_SaveButton";
			this._SaveButton.Size = new System.Drawing.Size(63, 78);
			this._SaveButton.TabIndex = 29;
			this._SaveButton.Text = "Save";
			this._SaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this._SaveButton.UseVisualStyleBackColor = true;
			this._SaveButton.Click += new System.EventHandler(this._SaveButton_Click);
			// 
			// _AddButton
			// 
			this._AddButton.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._AddButton.AutoSize = true;
			this._AddButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._AddButton.Location = new System.Drawing.Point(276, 1);
			this._AddButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this._AddButton.MinimumSize = new System.Drawing.Size(0, 78);
			this._AddButton.Name = "_AddButton";
			this._AddButton.Size = new System.Drawing.Size(60, 78);
			this._AddButton.TabIndex = 34;
			this._AddButton.Text = "Add";
			this._AddButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this._AddButton.UseVisualStyleBackColor = true;
			this._AddButton.Click += new System.EventHandler(this._AddButton_Click);
			// 
			// _AdjustButton
			// 
			this._AdjustButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this._AdjustButton.AutoSize = true;
			this._AdjustButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._AdjustButton.Location = new System.Drawing.Point(196, 1);
			this._AdjustButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this._AdjustButton.MinimumSize = new System.Drawing.Size(0, 78);
			this._AdjustButton.Name = "_AdjustButton";
			this._AdjustButton.Size = new System.Drawing.Size(74, 78);
			this._AdjustButton.TabIndex = 35;
			this._AdjustButton.Text = "Adjust";
			this._AdjustButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this._AdjustButton.UseVisualStyleBackColor = true;
			this._AdjustButton.Click += new System.EventHandler(this._AdjustButton_Click);
			// 
			// _RootTableLayoutPanel
			// 
			this._RootTableLayoutPanel.ColumnCount = 1;
			this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._RootTableLayoutPanel.Controls.Add(this._JustForLooksPanel, 0, 0);
			this._RootTableLayoutPanel.Controls.Add(this._ButtonsTableLayoutPanel, 0, 1);
			this._RootTableLayoutPanel.Controls.Add(this._DockPanel, 0, 2);
			this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._RootTableLayoutPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
			this._RootTableLayoutPanel.RowCount = 3;
			this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._RootTableLayoutPanel.Size = new System.Drawing.Size(408, 558);
			this._RootTableLayoutPanel.TabIndex = 34;
			// 
			// _JustForLooksPanel
			// 
			this._JustForLooksPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._JustForLooksPanel.AutoSize = true;
			this._JustForLooksPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._JustForLooksPanel.BackColor = System.Drawing.SystemColors.ActiveBorder;
			this._JustForLooksPanel.Controls.Add(this._TriTableLayoutPanel);
			this._JustForLooksPanel.Location = new System.Drawing.Point(3, 4);
			this._JustForLooksPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 1);
			this._JustForLooksPanel.Name = "_JustForLooksPanel";
			this._JustForLooksPanel.Padding = new System.Windows.Forms.Padding(1);
			this._JustForLooksPanel.Size = new System.Drawing.Size(402, 82);
			this._JustForLooksPanel.TabIndex = 40;
			// 
			// _TriTableLayoutPanel
			// 
			this._TriTableLayoutPanel.AutoSize = true;
			this._TriTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._TriTableLayoutPanel.ColumnCount = 3;
			this._TriTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._TriTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._TriTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._TriTableLayoutPanel.Controls.Add(this._LTableLayoutPanel, 2, 0);
			this._TriTableLayoutPanel.Controls.Add(this._MTableLayoutPanel, 1, 0);
			this._TriTableLayoutPanel.Controls.Add(this._RTableLayoutPanel, 0, 0);
			this._TriTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._TriTableLayoutPanel.Location = new System.Drawing.Point(1, 1);
			this._TriTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this._TriTableLayoutPanel.Name = "_TriTableLayoutPanel";
			this._TriTableLayoutPanel.RowCount = 1;
			this._TriTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._TriTableLayoutPanel.Size = new System.Drawing.Size(400, 80);
			this._TriTableLayoutPanel.TabIndex = 0;
			// 
			// _LTableLayoutPanel
			// 
			this._LTableLayoutPanel.AutoSize = true;
			this._LTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._LTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
			this._LTableLayoutPanel.ColumnCount = 1;
			this._LTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._LTableLayoutPanel.Controls.Add(this._NextGuardrailButton, 0, 0);
			this._LTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._LTableLayoutPanel.Location = new System.Drawing.Point(300, 0);
			this._LTableLayoutPanel.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
			this._LTableLayoutPanel.Name = "_LTableLayoutPanel";
			this._LTableLayoutPanel.RowCount = 1;
			this._LTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._LTableLayoutPanel.Size = new System.Drawing.Size(100, 80);
			this._LTableLayoutPanel.TabIndex = 41;
			// 
			// _MTableLayoutPanel
			// 
			this._MTableLayoutPanel.AutoSize = true;
			this._MTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._MTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
			this._MTableLayoutPanel.ColumnCount = 1;
			this._MTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._MTableLayoutPanel.Controls.Add(this._SelectedGuardrailButton, 0, 0);
			this._MTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._MTableLayoutPanel.Location = new System.Drawing.Point(101, 0);
			this._MTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this._MTableLayoutPanel.Name = "_MTableLayoutPanel";
			this._MTableLayoutPanel.RowCount = 1;
			this._MTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._MTableLayoutPanel.Size = new System.Drawing.Size(198, 80);
			this._MTableLayoutPanel.TabIndex = 40;
			// 
			// _SelectedGuardrailButton
			// 
			this._SelectedGuardrailButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._SelectedGuardrailButton.AutoSize = true;
			this._SelectedGuardrailButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._SelectedGuardrailButton.BackColor = System.Drawing.Color.Yellow;
			this._SelectedGuardrailButton.Location = new System.Drawing.Point(1, 1);
			this._SelectedGuardrailButton.Margin = new System.Windows.Forms.Padding(1);
			this._SelectedGuardrailButton.MinimumSize = new System.Drawing.Size(0, 78);
			this._SelectedGuardrailButton.Name = "_SelectedGuardrailButton";
			this._SelectedGuardrailButton.Size = new System.Drawing.Size(196, 78);
			this._SelectedGuardrailButton.TabIndex = 2;
			this._SelectedGuardrailButton.Text = "MP: 0.000\r\n[PR - PRName]";
			this._SelectedGuardrailButton.UseVisualStyleBackColor = false;
			// 
			// _RTableLayoutPanel
			// 
			this._RTableLayoutPanel.AutoSize = true;
			this._RTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._RTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
			this._RTableLayoutPanel.ColumnCount = 1;
			this._RTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._RTableLayoutPanel.Controls.Add(this._PreviousGuardrailButton, 0, 0);
			this._RTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._RTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._RTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
			this._RTableLayoutPanel.Name = "_RTableLayoutPanel";
			this._RTableLayoutPanel.RowCount = 1;
			this._RTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._RTableLayoutPanel.Size = new System.Drawing.Size(100, 80);
			this._RTableLayoutPanel.TabIndex = 39;
			// 
			// _ButtonsTableLayoutPanel
			// 
			this._ButtonsTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._ButtonsTableLayoutPanel.AutoSize = true;
			this._ButtonsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._ButtonsTableLayoutPanel.ColumnCount = 4;
			this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._ButtonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._ButtonsTableLayoutPanel.Controls.Add(this._DefaultsButton, 0, 0);
			this._ButtonsTableLayoutPanel.Controls.Add(this._SaveButton, 3, 0);
			this._ButtonsTableLayoutPanel.Controls.Add(this._AdjustButton, 1, 0);
			this._ButtonsTableLayoutPanel.Controls.Add(this._AddButton, 2, 0);
			this._ButtonsTableLayoutPanel.Location = new System.Drawing.Point(0, 87);
			this._ButtonsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this._ButtonsTableLayoutPanel.Name = "_ButtonsTableLayoutPanel";
			this._ButtonsTableLayoutPanel.RowCount = 1;
			this._ButtonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._ButtonsTableLayoutPanel.Size = new System.Drawing.Size(408, 80);
			this._ButtonsTableLayoutPanel.TabIndex = 35;
			// 
			// _DefaultsButton
			// 
			this._DefaultsButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._DefaultsButton.AutoSize = true;
			this._DefaultsButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._DefaultsButton.Location = new System.Drawing.Point(3, 1);
			this._DefaultsButton.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this._DefaultsButton.MinimumSize = new System.Drawing.Size(0, 78);
			this._DefaultsButton.Name = "_DefaultsButton";
			this._DefaultsButton.Size = new System.Drawing.Size(85, 78);
			this._DefaultsButton.TabIndex = 36;
			this._DefaultsButton.Text = "Defaults";
			this._DefaultsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this._DefaultsButton.UseVisualStyleBackColor = true;
			this._DefaultsButton.Click += new System.EventHandler(this._DefaultsButton_Click);
			// 
			// _DefaultsContextMenuStrip
			// 
			this._DefaultsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._EditDefaultsMenuItem,
            this.toolStripSeparator1,
            this._SetDefaultsMenuItem,
            this.setBeamDefaultsToolStripMenuItem,
            this.setPostDefaultsToolStripMenuItem,
            this.setBlockDefaultsToolStripMenuItem});
			this._DefaultsContextMenuStrip.Name = "_DefaultsContextMenuStrip";
			this._DefaultsContextMenuStrip.Size = new System.Drawing.Size(188, 142);
			// 
			// _EditDefaultsMenuItem
			// 
			this._EditDefaultsMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("_EditDefaultsMenuItem.Image")));
			this._EditDefaultsMenuItem.Name = "_EditDefaultsMenuItem";
			this._EditDefaultsMenuItem.Size = new System.Drawing.Size(187, 22);
			this._EditDefaultsMenuItem.Text = "Edit Defaults";
			this._EditDefaultsMenuItem.Click += new System.EventHandler(this._EditDefaultsMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(184, 6);
			// 
			// _SetDefaultsMenuItem
			// 
			this._SetDefaultsMenuItem.Image = Properties.Resources.guardrail;
			this._SetDefaultsMenuItem.Name = "_SetDefaultsMenuItem";
			this._SetDefaultsMenuItem.Size = new System.Drawing.Size(187, 22);
			this._SetDefaultsMenuItem.Text = "Set Guardrail Defaults";
			this._SetDefaultsMenuItem.Click += new System.EventHandler(this._SetGuardrailDefaultsMenuItem_Click);
			// 
			// setBeamDefaultsToolStripMenuItem
			// 
			this.setBeamDefaultsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("setBeamDefaultsToolStripMenuItem.Image")));
			this.setBeamDefaultsToolStripMenuItem.Name = "setBeamDefaultsToolStripMenuItem";
			this.setBeamDefaultsToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
			this.setBeamDefaultsToolStripMenuItem.Text = "Add Beam Defaults";
			this.setBeamDefaultsToolStripMenuItem.Click += new System.EventHandler(this._SetBeamDefaultsMenuItem_Click);
			// 
			// setPostDefaultsToolStripMenuItem
			// 
			this.setPostDefaultsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("setPostDefaultsToolStripMenuItem.Image")));
			this.setPostDefaultsToolStripMenuItem.Name = "setPostDefaultsToolStripMenuItem";
			this.setPostDefaultsToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
			this.setPostDefaultsToolStripMenuItem.Text = "Add Post Defaults";
			this.setPostDefaultsToolStripMenuItem.Click += new System.EventHandler(this._SetPostDefaultsMenuItem_Click);
			// 
			// setBlockDefaultsToolStripMenuItem
			// 
			this.setBlockDefaultsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("setBlockDefaultsToolStripMenuItem.Image")));
			this.setBlockDefaultsToolStripMenuItem.Name = "setBlockDefaultsToolStripMenuItem";
			this.setBlockDefaultsToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
			this.setBlockDefaultsToolStripMenuItem.Text = "Add Block Defaults";
			this.setBlockDefaultsToolStripMenuItem.Click += new System.EventHandler(this._SetBlockDefaultsMenuItem_Click);
			// 
			// GuardrailModuleDockParent
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(408, 558);
			this.CloseButton = false;
			this.CloseButtonVisible = false;
			this.Controls.Add(this._RootTableLayoutPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GuardrailModuleDockParent";
			this.Text = "Guardrail";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GuardrailModuleDockParent_FormClosing);
			this.Load += new System.EventHandler(this.GuardrailModuleDockParent_Load);
			this._RootTableLayoutPanel.ResumeLayout(false);
			this._RootTableLayoutPanel.PerformLayout();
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
			this._ButtonsTableLayoutPanel.ResumeLayout(false);
			this._ButtonsTableLayoutPanel.PerformLayout();
			this._DefaultsContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
