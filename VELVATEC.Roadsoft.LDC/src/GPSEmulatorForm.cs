/*
 * Hands the manager's GPS helper to the emulation control, switches that GPS into emulation and
 * marks GPS as running; on closing it stops an open COM port, turns emulation off and clears the
 * running flag.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using DALRINOR.GPS;
using DALRINOR.GPS.Controls;
using DALRINOR.Common.Extensions.PCL;
using VELVATEC.Roadsoft.LDC.Core;

namespace VELVATEC.Roadsoft.LDC
{
    public partial class GPSEmulatorForm:Shared.RSLDCBaseDockableForm
    {
        private LDCManager _LDCManager;

        public GPSEmulatorForm(LDCManager ldcManager)
        {
            InitializeComponent();

            _LDCManager = ldcManager;
            // The helper is cast to GPS, so a helper of another type throws InvalidCastException
            // while the form is built.
            _EmulationControl.GPS = (GPS)ldcManager.GPSHelper;
            ((GPS)ldcManager.GPSHelper).EmulateGPS = true;
            ldcManager.IsGPSRunning = true;

        }

        private void GPSEmulatorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (((GPS)_LDCManager.GPSHelper).IsComPortOpen)
                {
                    ((GPS)_LDCManager.GPSHelper).Stop();
                }
                ((GPS)_LDCManager.GPSHelper).EmulateGPS = false;
                _LDCManager.IsGPSRunning = false;
            }
            catch (Exception exception)
            {
                // Failures are only traced; the handler never cancels the close.
                Trace.WriteLine("Swallowed exception (" + exception.GetType().Name + ") Closing the Form: " + exception.ToHumanReadableString(), typeof(GPSEmulatorForm).Name);
            }
        }
    }
}
