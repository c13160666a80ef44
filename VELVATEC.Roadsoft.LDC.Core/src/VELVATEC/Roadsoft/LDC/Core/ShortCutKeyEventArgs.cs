using System.Windows.Forms;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// Key event arguments that also carry the name of the module that was current when the shortcut was pressed.
    /// </summary>
    public class ShortCutKeyEventArgs : KeyEventArgs
    {
        private string _CurrentModule;

        /// <summary>
        /// Only KeyData is copied from e. Handled and SuppressKeyPress set on the original are not
        /// carried over.
        /// </summary>
        public ShortCutKeyEventArgs(string module, KeyEventArgs e) : base(e.KeyData)
        {
            // The module name is stored as given, and null or empty values are not checked.
            _CurrentModule = module;
        }

        public string CurrentModule
        {
            get { return _CurrentModule; }
        }
    }
}
