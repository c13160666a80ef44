using DALRINOR.Common.PCL;
using DALRINOR.SmartPropertyGrid;
using VisualHint.SmartPropertyGrid;

namespace DALRINOR.Entity.View.WinForms
{
    public sealed partial class ModelListAddEditWindow<T>
    {
        /// <summary>
        /// Rebuilds the grid with one category per item of the list, records each row's value for Undo and restores
        /// the expansion state the user left the categories in.
        /// </summary>
        private void InitializeItems()
        {
            // Detached during the rebuild so filling the grid does not set UnsavedChanges; it is
            // attached again only after EndUpdate.
            SmartPropertyGrid.PropertyChanged -= SmartPropertyGrid_PropertyChanged;
            SmartPropertyGrid.BeginUpdate();
            try
            {
                SmartPropertyGrid.Clear();
                _SavedProperties.Clear();

                foreach (T item in _List.Items)
                {
                    PropertyList = typeof(T).BuildModelForView(false, "", item.DisplayValue);
                    SmartPropertyGrid.BuildFromModel(PropertyList, item, false);
                }

                foreach (PropertyEnumerator row in SmartPropertyGrid)
                {
                    // Rows with no value are left out of the Undo record.
                    if (row.Property.Value != null)
                        _SavedProperties[row.Property] = row.Property.Value.GetValue();
                    // Expansion is looked up by display name, so rows that share a name get the
                    // same state.
                    if (_ExpandedCategories.TryGetValue(row.Property.DisplayName, out bool expanded))
                        SmartPropertyGrid.ExpandProperty(row, expanded);
                }
            }
            finally
            {
                SmartPropertyGrid.EndUpdate();
            }

            SmartPropertyGrid.PropertyChanged += SmartPropertyGrid_PropertyChanged;
        }

        private void SmartPropertyGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UnsavedChanges = true;
        }
    }
}
