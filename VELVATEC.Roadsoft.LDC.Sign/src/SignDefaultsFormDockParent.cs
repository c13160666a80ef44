using System;
using System.Windows.Forms;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    /// <summary>
    /// Hosts the sign field-visibility pane and the global, sign-type and sign-code defaults panes
    /// as documents of one dock panel.
    /// </summary>
    public class SignDefaultsFormDockParent : RSLDCBaseForm
    {
        private SignFieldSettingsForm _SignFieldSettingsForm;
        private SignGlobalDefaultsForm _SignGlobalDefaultsForm;
        private SignTypeDefaultsForm _SignTypeDefaultsForm;
        private SignCodeDefaultsForm _SignCodeDefaultsForm;
        private DockPanel _DockPanel;

        public SignDefaultsFormDockParent(LDCManager ldcManager)
        {
            InitializeComponent();

            // The panes are created in Load, once the dock panel exists; they appear as tabs in
            // this order and the field-visibility pane is shown first.
            this.Load += (s, e) =>
            {
                // Only the field-visibility pane receives the LDC manager.
                _SignFieldSettingsForm = new SignFieldSettingsForm(ldcManager);
                _SignFieldSettingsForm.Show(_DockPanel, DockState.Document);

                _SignGlobalDefaultsForm = new SignGlobalDefaultsForm();
                _SignGlobalDefaultsForm.Show(_DockPanel, DockState.Document);

                _SignTypeDefaultsForm = new SignTypeDefaultsForm();
                _SignTypeDefaultsForm.Show(_DockPanel, DockState.Document);

                _SignCodeDefaultsForm = new SignCodeDefaultsForm();
                _SignCodeDefaultsForm.Show(_DockPanel, DockState.Document);

                _SignFieldSettingsForm.Show();
            };
        }

        private void SignDefaultsFormDockParent_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Panes close in reverse order of creation. The fields stay null until Load has
                // run, so the null checks cover a close before any pane exists.
                _SignCodeDefaultsForm?.Close();
                _SignTypeDefaultsForm?.Close();
                _SignGlobalDefaultsForm?.Close();
                _SignFieldSettingsForm?.Close();
            }
            catch (Exception ex)
            {
                // An exception from one pane skips the Close calls after it. It is traced and
                // swallowed, and e.Cancel is never set, so the parent form still closes.
                System.Diagnostics.Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") closing the form: " + ex.ToString(), typeof(SignDefaultsFormDockParent).Name);
            }
        }

        private void InitializeComponent()
        {
            this._DockPanel = new DockPanel();
            this.SuspendLayout();
            this._DockPanel.Dock = DockStyle.Fill;
            this._DockPanel.DocumentStyle = DocumentStyle.DockingSdi;
            this._DockPanel.Name = "_DockPanel";
            this._DockPanel.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(520, 560);
            this.Controls.Add(this._DockPanel);
            this.Icon = Properties.Resources.sign_module;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SignDefaultsFormDockParent";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Sign Defaults";
            this.FormClosing += new FormClosingEventHandler(this.SignDefaultsFormDockParent_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
