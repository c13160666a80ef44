/*
 * Carries one SupportDetails object to handlers of SupportForm's SignUpdatedEvent. The object is
 * set at construction and can be replaced later through Support.
 */
#region Using Directives
using System;
using VELVATEC.Roadsoft.Sign.PCL.OM;
#endregion

namespace VELVATEC.Roadsoft.LDC.Sign
{
    class UpdateSupportEventArgs : EventArgs
    {
        #region Data Members
        private SupportDetails _Support;
        #endregion

        #region Constructor
        public UpdateSupportEventArgs(SupportDetails support)
        {
            _Support = support;
        }
        #endregion

        #region Properties
        public SupportDetails Support
        {
            get { return _Support; }
            // Assigns only when the reference differs, so setting the same instance does nothing.
            set { if (_Support != value) { _Support = value;  } }
        }
        #endregion
    }
}
