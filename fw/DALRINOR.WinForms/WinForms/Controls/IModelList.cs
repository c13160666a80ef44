using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DALRINOR.WinForms.Controls
{
	/// <summary>
	/// An editable list of models for list editors: the items, and the command that adds a new one.
	/// </summary>
	public interface IModelList<T>
	{
		ObservableCollection<T> Items { get; }

		ICommand CreateItem { get; }
	}
}
