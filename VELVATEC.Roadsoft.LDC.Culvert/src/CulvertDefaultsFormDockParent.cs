/*
 * Hosts two dockable child forms as document tabs inside one dock panel and closes both when the
 * parent closes. The children are created only when the parent loads, so the closing handler
 * depends on Load having run first.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    public partial class CulvertDefaultsFormDockParent : RSLDCBaseForm
    {
        private CulvertDefaultsForm _CulvertDefaultsForm;
        private CulvertFieldSettingsForm _CulvertFieldSettingsForm;

        public CulvertDefaultsFormDockParent(LDCManager ldcManager)
        {
            InitializeComponent();
            this.Load += (s, e) =>
            {
                // The field settings form gets the same manager this parent received; the defaults
                // form is created without one.
                _CulvertFieldSettingsForm = new CulvertFieldSettingsForm(ldcManager);
                _CulvertFieldSettingsForm.Show(_DockPanel, DockState.Document);
                _CulvertDefaultsForm = new CulvertDefaultsForm();
                _CulvertDefaultsForm.Show(_DockPanel, DockState.Document);
            };
        }

        private void CulvertDefaultsFormDockParent_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // If Load never ran, these fields are null and Close throws. The catch writes that
                // to Trace so the parent still closes. A throw from the first Close skips the
                // second.
                _CulvertDefaultsForm.Close();
                _CulvertFieldSettingsForm.Close();
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Closing the form: " + ex.ToString(), typeof(CulvertDefaultsFormDockParent).Name);
            }
        }
    }
}
