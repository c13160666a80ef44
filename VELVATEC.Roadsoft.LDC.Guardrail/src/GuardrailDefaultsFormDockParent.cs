/*
 * Hosts the guardrail default-setting windows as tabbed documents inside one docking panel. The
 * constructor builds the layout first, so `_DockPanel` exists before anything docks into it. The
 * child forms are created only when the form loads: one field-visibility form, one general
 * defaults form and three material forms ("Beam", "Post", "Block"). All five share the same
 * `GuardrailDataManager`. When the form closes, it closes the general and field-visibility forms
 * and writes any exception to `Trace` instead of rethrowing it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    /// <summary>
    /// This form is used to parent other dockable panels that allow dockable form windows that set the
    /// defaults for the dockable guardrail form. 
    /// </summary>
    public class GuardrailDefaultsFormDockParent : RSLDCBaseForm
    {
        private GuardrailFieldSettingsForm _GuardrailFieldSettingsForm;
        private GuardrailDefaultForm _GuardrailDefaultForm;
        private GuardrailDefaultMtrlForm _GuardrailDefaultMtrlForm;

        private System.ComponentModel.IContainer components;
        private DockPanel _DockPanel;


        /// <summary>
        /// Constructor is used to create the interior dockable forms used in the defaults window
        /// </summary>
        /// <param name="guardrailDataManager"> datamanager for guardrail data</param>
        public GuardrailDefaultsFormDockParent(GuardrailDataManager guardrailDataManager)
        {
            // This call must come first, because the `Load` handler docks every child into
            // `_DockPanel`, which is created here.
            InitializeComponent();

            // The lambda captures `guardrailDataManager`, so the child forms are built from it
            // only when the form first loads, not in the constructor.
            this.Load += (o, e) =>
            {
                //create all the interior windows for the choices of guardrail defaults
                _GuardrailFieldSettingsForm = new GuardrailFieldSettingsForm(guardrailDataManager.LDCManager);
                // `DockState.Document` places each child as a tab in `_DockPanel`'s document area,
                // in the order shown.
                _GuardrailFieldSettingsForm.Show(_DockPanel, DockState.Document);

                _GuardrailDefaultForm = new GuardrailDefaultForm(guardrailDataManager);
                _GuardrailDefaultForm.Show(_DockPanel, DockState.Document);

                _GuardrailDefaultMtrlForm = new GuardrailDefaultMtrlForm(guardrailDataManager, "Beam");
                _GuardrailDefaultMtrlForm.Show(_DockPanel, DockState.Document);

                _GuardrailDefaultMtrlForm = new GuardrailDefaultMtrlForm(guardrailDataManager, "Post");
                _GuardrailDefaultMtrlForm.Show(_DockPanel, DockState.Document);

                _GuardrailDefaultMtrlForm = new GuardrailDefaultMtrlForm(guardrailDataManager, "Block");
                _GuardrailDefaultMtrlForm.Show(_DockPanel, DockState.Document);

                //select the general tab for the user to see first
                _GuardrailDefaultForm.Show();
            };
        }

        #region Form Stuff
        /// <summary>
        /// Handles the form closing functionality of this form
        /// </summary>
        /// <param name="sender">object from which this event originates</param>
        /// <param name="e">additional event arguments</param>
        private void GuardrailDefaultsFormDockParent_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Catching here lets the parent finish closing even if a child's `Close` throws; the
            // message is traced with this class name as its category.
            try
            {
                //close the frames so the guardrail dialog is available again
                _GuardrailDefaultForm.Close();
                _GuardrailFieldSettingsForm.Close();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Closing the form: " + ex.ToString(), typeof(GuardrailDefaultsFormDockParent).Name);
            }
        }
        #endregion Form Stuff

        #region commonly used RSLDC forms code 2008 v4

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates `_DockPanel` filling the 647x480 client area in `DockingSdi` style, with a skin
        /// drawn from system colors. It also wires `FormClosing` to the handler above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GuardrailDefaultsFormDockParent));
            this._DockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.SuspendLayout();
            this._DockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DockPanel.DockBackColor = System.Drawing.SystemColors.Control;
            this._DockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingSdi;
            this._DockPanel.Location = new System.Drawing.Point(0, 0);
            this._DockPanel.Name = "_DockPanel";
            this._DockPanel.Size = new System.Drawing.Size(647, 480);
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient19 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            dockPanelGradient19.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient19.StartColor = System.Drawing.SystemColors.ControlLight;
            WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin autoHideStripSkin3 = new WeifenLuo.WinFormsUI.Docking.AutoHideStripSkin();
            autoHideStripSkin3.DockStripGradient = dockPanelGradient19;
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient17 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            tabGradient17.EndColor = System.Drawing.SystemColors.Control;
            tabGradient17.StartColor = System.Drawing.SystemColors.Control;
            tabGradient17.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            autoHideStripSkin3.TabGradient = tabGradient17;
            autoHideStripSkin3.TextFont = new System.Drawing.Font("Segoe UI", 9F);
            WeifenLuo.WinFormsUI.Docking.DockPanelSkin dockPanelSkin3 = new WeifenLuo.WinFormsUI.Docking.DockPanelSkin();
            dockPanelSkin3.AutoHideStripSkin = autoHideStripSkin3;
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient18 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            tabGradient18.EndColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient18.StartColor = System.Drawing.SystemColors.ControlLightLight;
            tabGradient18.TextColor = System.Drawing.SystemColors.ControlText;
            WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient dockPaneStripGradient5 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripGradient();
            dockPaneStripGradient5.ActiveTabGradient = tabGradient18;
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient20 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            dockPanelGradient20.EndColor = System.Drawing.SystemColors.Control;
            dockPanelGradient20.StartColor = System.Drawing.SystemColors.Control;
            dockPaneStripGradient5.DockStripGradient = dockPanelGradient20;
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient19 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            tabGradient19.EndColor = System.Drawing.SystemColors.ControlLight;
            tabGradient19.StartColor = System.Drawing.SystemColors.ControlLight;
            tabGradient19.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripGradient5.InactiveTabGradient = tabGradient19;
            WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin dockPaneStripSkin3 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripSkin();
            dockPaneStripSkin3.DocumentGradient = dockPaneStripGradient5;
            dockPaneStripSkin3.TextFont = new System.Drawing.Font("Segoe UI", 9F);
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient20 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            tabGradient20.EndColor = System.Drawing.SystemColors.ActiveCaption;
            tabGradient20.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient20.StartColor = System.Drawing.SystemColors.GradientActiveCaption;
            tabGradient20.TextColor = System.Drawing.SystemColors.ActiveCaptionText;
            WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient dockPaneStripToolWindowGradient1 = new WeifenLuo.WinFormsUI.Docking.DockPaneStripToolWindowGradient();
            dockPaneStripToolWindowGradient1.ActiveCaptionGradient = tabGradient20;
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient21 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            tabGradient21.EndColor = System.Drawing.SystemColors.Control;
            tabGradient21.StartColor = System.Drawing.SystemColors.Control;
            tabGradient21.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.ActiveTabGradient = tabGradient21;
            WeifenLuo.WinFormsUI.Docking.DockPanelGradient dockPanelGradient21 = new WeifenLuo.WinFormsUI.Docking.DockPanelGradient();
            dockPanelGradient21.EndColor = System.Drawing.SystemColors.ControlLight;
            dockPanelGradient21.StartColor = System.Drawing.SystemColors.ControlLight;
            dockPaneStripToolWindowGradient1.DockStripGradient = dockPanelGradient21;
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient22 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            tabGradient22.EndColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient22.LinearGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            tabGradient22.StartColor = System.Drawing.SystemColors.GradientInactiveCaption;
            tabGradient22.TextColor = System.Drawing.SystemColors.ControlText;
            dockPaneStripToolWindowGradient1.InactiveCaptionGradient = tabGradient22;
            WeifenLuo.WinFormsUI.Docking.TabGradient tabGradient23 = new WeifenLuo.WinFormsUI.Docking.TabGradient();
            tabGradient23.EndColor = System.Drawing.Color.Transparent;
            tabGradient23.StartColor = System.Drawing.Color.Transparent;
            tabGradient23.TextColor = System.Drawing.SystemColors.ControlDarkDark;
            dockPaneStripToolWindowGradient1.InactiveTabGradient = tabGradient23;
            dockPaneStripSkin3.ToolWindowGradient = dockPaneStripToolWindowGradient1;
            dockPanelSkin3.DockPaneStripSkin = dockPaneStripSkin3;
            this._DockPanel.TabIndex = 35;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(647, 480);
            this.Controls.Add(this._DockPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GuardrailDefaultsFormDockParent";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Guardrail Defaults";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GuardrailDefaultsFormDockParent_FormClosing);
            this.ResumeLayout(false);
        }
        #endregion commonly used RSLDC forms code 2008 v4
    }
}
