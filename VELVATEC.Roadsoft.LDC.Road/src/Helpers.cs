using System.Threading.Tasks;
using System.Windows.Forms;

namespace VELVATEC.Roadsoft.LDC.Util
{
    public static class Helpers
    {
        /// <summary>
        /// Asks the crew to confirm, before it is saved, the record an action makes for an asset with the given ID
        /// (e.g. "Created", "Segment - IBR", "B1"). The dialog is modal, so the task is complete when it returns.
        /// </summary>
        public static Task<DALRINOR.Entity.View.Core.DialogResult> ShowIdCheckDialog(IWin32Window owner, string action, string assetName, string id)
        {
            var answer = MessageBox.Show(owner, $"{assetName} {id} will be {action.ToLowerInvariant()}. Continue?", assetName,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            return Task.FromResult(answer == DialogResult.OK ? DALRINOR.Entity.View.Core.DialogResult.OK : DALRINOR.Entity.View.Core.DialogResult.Cancel);
        }
    }
}
