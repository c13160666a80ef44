using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    partial class CulvertDefaultsFormDockParent
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DockPanel _DockPanel;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _DockPanel = new DockPanel();
            DockPanelSkin dockPanelSkin3 = new DockPanelSkin();
            AutoHideStripSkin autoHideStripSkin3 = new AutoHideStripSkin();
            DockPanelGradient dockPanelGradient9 = new DockPanelGradient();
            TabGradient tabGradient25 = new TabGradient();
            DockPaneStripSkin dockPaneStripSkin3 = new DockPaneStripSkin();
            DockPaneStripGradient dockPaneStripGradient3 = new DockPaneStripGradient();
            TabGradient tabGradient26 = new TabGradient();
            DockPanelGradient dockPanelGradient10 = new DockPanelGradient();
            TabGradient tabGradient27 = new TabGradient();
            DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient3 = new DockPaneStripToolWindowGradient();
            TabGradient tabGradient28 = new TabGradient();
            TabGradient tabGradient29 = new TabGradient();
            DockPanelGradient dockPanelGradient11 = new DockPanelGradient();
            TabGradient tabGradient30 = new TabGradient();
            TabGradient tabGradient31 = new TabGradient();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CulvertDefaultsFormDockParent));
            this.SuspendLayout();
            // 
            // _DockPanel
            // 
            this._DockPanel.ActiveAutoHideContent = null;
            this._DockPanel.Dock = DockStyle.Fill;
            this._DockPanel.DockBackColor = System.Drawing.SystemColors.Control;
            this._DockPanel.DocumentStyle = DocumentStyle.DockingWindow;
            this._DockPanel.Location = new System.Drawing.Point(0, 0);
            this._DockPanel.Name = "_DockPanel";
            this._DockPanel.Size = new System.Drawing.Size(463, 594);

            // 
            // CulvertDefaultsFormDockParent
            // 
            
            this.FormClosing += CulvertDefaultsFormDockParent_FormClosing;
            dockPanelGradient9.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient9.StartColor = System.Drawing.SystemColors.ControlLight;
            autoHideStripSkin3.DockStripGradient = dockPanelGradient9;
            tabGradient25.EndColor = System.Drawing.SystemColors.Control;
            tabGradient25.StartColor = System.Drawing.SystemColors.Control;
            tabGradient25.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin3.TabGradient = tabGradient25;
            autoHideStripSkin3.TextFont = new System.Drawing.Font("Segoe UI", 9F);
            dockPanelSkin3.AutoHideStripSkin = autoHideStripSkin3;
            tabGradient26.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient26.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient26.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient3.ActiveTabGradient = tabGradient26;
            dockPanelGradient10.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient10.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient3.DockStripGradient = dockPanelGradient10;
            tabGradient27.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient27.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient27.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient3.InactiveTabGradient = tabGradient27;
            dockPaneStripSkin3.DocumentGradient = dockPaneStripGradient3;
            dockPaneStripSkin3.TextFont = new System.Drawing.Font("Segoe UI", 9F);
            tabGradient28.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient28.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient28.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient28.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            dockPaneStripToolWindowGradient3.ActiveCaptionGradient = tabGradient28;
            tabGradient29.EndColor = System.Drawing.SystemColors.Control;
            tabGradient29.StartColor = System.Drawing.SystemColors.Control;
            tabGradient29.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient3.ActiveTabGradient = tabGradient29;
            dockPanelGradient11.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient11.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient3.DockStripGradient = dockPanelGradient11;
            tabGradient30.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient30.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient30.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient30.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient3.InactiveCaptionGradient = tabGradient30;
            tabGradient31.EndColor = System.Drawing.Color.Transparent;
            tabGradient31.StartColor = System.Drawing.Color.Transparent;
            tabGradient31.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient3.InactiveTabGradient = tabGradient31;
            dockPaneStripSkin3.ToolWindowGradient = dockPaneStripToolWindowGradient3;
            dockPanelSkin3.DockPaneStripSkin = dockPaneStripSkin3;
            this._DockPanel.TabIndex = 34;
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(463, 594);
            this.Controls.Add(this._DockPanel);

            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CulvertDefaultsFormDockParent";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Culvert Defaults";
            this.ResumeLayout(false);
        }

        #endregion
    }

}
