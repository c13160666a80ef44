using System;
using OM = VELVATEC.Roadsoft.Guardrail.OM;
using VELVATEC.Roadsoft.Guardrail.OM;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    /// <summary>
    /// Carries one guardrail to handlers of UpdateGuardrailEventHandler, a delegate that receives
    /// only these arguments and no sender.
    /// </summary>
    internal class UpdateGuardrailEventArgs : EventArgs
    {


        private OM.Guardrail _Guardrail;

        public UpdateGuardrailEventArgs(OM.Guardrail Guardrail)
        {
            _Guardrail = Guardrail;
        }

        public OM.Guardrail Guardrail
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return _Guardrail; }
            set
            {
                // Assigns only when the reference differs.
                if (_Guardrail != value)
                {
                    _Guardrail = value;
                }
            }
        }

    }
    internal delegate void UpdateGuardrailEventHandler(UpdateGuardrailEventArgs e);
}
