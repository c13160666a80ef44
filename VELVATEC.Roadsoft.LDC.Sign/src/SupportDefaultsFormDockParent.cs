/*
 * Hosts two dockable child forms, support field settings and support defaults, as document tabs in
 * _DockPanel, and closes both when the host closes. The children are created in the Load handler,
 * so both fields are null until Load runs.
 */
using System;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.LDC.Core;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    public partial class SupportDefaultsFormDockParent : RSLDCBaseForm
    {
        SupportDefaultsForm _SupportDefaultsForm;
        SupportFieldSettingsForm _SupportFieldSettingsForm;

        public SupportDefaultsFormDockParent(LDCManager ldcManager)
        {
            InitializeComponent();

            // The lambda captures ldcManager, since the manager is needed only when the field
            // settings form is built.
            this.Load += (s, e) =>
            {
                _SupportFieldSettingsForm = new SupportFieldSettingsForm(ldcManager);
                _SupportFieldSettingsForm.Show(_DockPanel, WeifenLuo.WinFormsUI.Docking.DockState.Document);

                _SupportDefaultsForm = new SupportDefaultsForm();
                _SupportDefaultsForm.Show(_DockPanel, WeifenLuo.WinFormsUI.Docking.DockState.Document);
            };
        }

        private void SupportDefaultsFormDockParent_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                _SupportDefaultsForm.Close();
                _SupportFieldSettingsForm.Close();
            }
            catch (Exception ex)
            {
                // The exception is written to Trace, with the class name as the category, and is
                // not rethrown, so the host still closes.
                System.Diagnostics.Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") closing the form: " + ex.ToString(), typeof(SupportDefaultsFormDockParent).Name);
            }
        }

    }
}
