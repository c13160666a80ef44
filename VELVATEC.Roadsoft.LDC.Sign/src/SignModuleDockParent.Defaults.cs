using System;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.LDC.Core;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    /// <summary>
    /// The support and sign defaults windows, opened by the host's defaults event (the main
    /// window's Defaults command or this window's "Edit ... Defaults" items) while this window is
    /// open; the field visibility chosen there is kept in the settings file. On closing, the data
    /// manager lets go of the host's events.
    /// </summary>
    public partial class SignModuleDockParent
    {
        protected override void OnLoad(EventArgs e)
        {
            LDCManager.RaiseDefaultsForm += RaiseDefaultsFormEvent;
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            LDCManager.RaiseDefaultsForm -= RaiseDefaultsFormEvent;
            _SignDataManager?.Detach();
            base.OnFormClosed(e);
        }

        private void RaiseDefaultsFormEvent(object sender, RaiseDefaultFormEventArgs e)
        {
            try
            {
                switch (e.Target)
                {
                    case RaiseDefaultFormEventArgs.ArgTarget.SupportDefaults:
                        using (_SupportDefaultsFormDockParent = new SupportDefaultsFormDockParent(LDCManager))
                        {
                            _SupportDefaultsFormDockParent.ShowDialog(this);
                        }
                        _SupportDefaultsFormDockParent = null;
                        break;
                    case RaiseDefaultFormEventArgs.ArgTarget.SignDefaults:
                        using (_SignDefaultsFormDockParent = new SignDefaultsFormDockParent(LDCManager))
                        {
                            _SignDefaultsFormDockParent.ShowDialog(this);
                        }
                        _SignDefaultsFormDockParent = null;
                        break;
                    default:
                        return;
                }
                LDCManager.Settings.Save(LDCManager.SettingsPath);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
    }
}
