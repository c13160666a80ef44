using System;
using VELVATEC.Roadsoft.Sign.PCL.OM;

namespace VELVATEC.Roadsoft.LDC.Sign
{
#pragma warning disable CA1707 // Identifiers should not contain underscores
    partial class SignForm
#pragma warning restore CA1707 // Identifiers should not contain underscores
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                try
                {
                    this.SignDataManager = null;
                }
                catch (Exception exp)
                {
                    System.Diagnostics.Trace.WriteLine("Swallowed exception (" + exp.GetType().Name + ") Unhooking _SignDataManager events: " + exp.ToString(), this.GetType().Name);
                }

            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Windows Form Designer generated code
        private VisualHint.SmartPropertyGrid.PropertyGrid _SignSmartPropertyGrid;
        #endregion
    }
}
