using System.Diagnostics;
using System.Windows.Forms;

namespace DALRINOR.WinForms.Controls
{
	/// <summary>
	/// A grid that never shows the default data-error dialog: a value the data source rejects is traced and
	/// the cell edit is cancelled, so the user can correct it.
	/// </summary>
	public class SafeDataGridView : DataGridView
	{
		protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
		{
			Trace.WriteLine(string.Format("Grid data error at row {0}, column {1}: {2}", e.RowIndex, e.ColumnIndex, e.Exception?.Message), GetType().Name);
			e.ThrowException = false;
			e.Cancel = true;
			base.OnDataError(false, e);
		}
	}
}
