using System;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// Asks the module named by <see cref="Target"/> to show its defaults form.
    /// </summary>
    public class RaiseDefaultFormEventArgs : EventArgs
    {
        public enum ArgTarget { Guardrail, MarkModule, Sidewalks, SignDefaults, SupportDefaults, Culvert, Driveway }

        public RaiseDefaultFormEventArgs(ArgTarget target)
        {
            Target = target;
        }

        public ArgTarget Target { get; }
    }
}
