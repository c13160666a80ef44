using System;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    /// <summary>
    /// The handler receives only the event arguments, with no sender.
    /// </summary>
    public delegate void UpdateCulvertEventHandler(UpdateCulvertEventArgs e);

    /// <summary>
    /// The culvert whose data CulvertForm changed.
    /// </summary>
    public class UpdateCulvertEventArgs : EventArgs
    {
        public UpdateCulvertEventArgs(VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert culvert)
        {
            Culvert = culvert;
        }

        /// <summary>
        /// The culvert is set once, in the constructor.
        /// </summary>
        public VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert Culvert { get; }
    }
}
