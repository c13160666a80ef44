using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DALRINOR.Common.DB.PCL;

namespace VELVATEC.Roadsoft.Shared.EnhancedLookup
{
    /// <summary>
    /// Drop-down editor that lists the values of one lookup in a list box: the list shows each value's DisplayMember,
    /// values are matched by their ValueMember, and the value clicked becomes the property's new value. Subclasses name
    /// the lookup.
    /// </summary>
    public abstract class EnhancedLookupListBoxEditor : UITypeEditor
    {
        private const int MaxVisibleItems = 12;

        protected EnhancedLookupValue _SelectedItem;

        protected abstract string DisplayMember { get; }

        protected abstract string ValueMember { get; }

        protected abstract int Count { get; }

        protected abstract IEnumerable<EnhancedLookupValue> LookupValues { get; }

        protected abstract object SelectedItem { get; set; }

        protected abstract void Refresh();

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (service == null)
                return value;
            // Refresh runs before LookupValues is read, so the list shows the lookup's current
            // values.
            Refresh();
            SelectedItem = value;
            using (var list = new ListBox { DisplayMember = DisplayMember, BorderStyle = BorderStyle.None })
            {
                // Values are matched by their ValueMember key, not by reference, so a different
                // instance with the same key is still preselected.
                var current = KeyOf(value);
                foreach (var item in LookupValues)
                {
                    int index = list.Items.Add(item);
                    if (current != null && Equals(KeyOf(item), current))
                        list.SelectedIndex = index;
                }
                // Shows between 1 and 12 rows: a Count of 30 gives 12 * ItemHeight + 4 pixels, and
                // a Count of 0 still gives one row.
                list.Height = Math.Max(1, Math.Min(Count, MaxVisibleItems)) * list.ItemHeight + 4;
                // Stays false when the drop-down closes by Escape or by losing focus, so the value
                // passed in is returned.
                bool chosen = false;
                Action choose = () =>
                {
                    // With nothing selected, a click or Enter does nothing and the drop-down stays
                    // open.
                    if (list.SelectedItem == null)
                        return;
                    SelectedItem = list.SelectedItem;
                    chosen = true;
                    service.CloseDropDown();
                };
                list.Click += (s, e) => choose();
                list.KeyDown += (s, e) =>
                {
                    if (e.KeyCode == Keys.Enter)
                        choose();
                    else if (e.KeyCode == Keys.Escape)
                        service.CloseDropDown();
                };
                service.DropDownControl(list);
                return chosen && SelectedItem != null ? SelectedItem : value;
            }
        }

        private object KeyOf(object item)
        {
            if (item == null)
                return null;
            var property = TypeDescriptor.GetProperties(item)[ValueMember];
            // When the item has no ValueMember property, the item itself serves as its key.
            return property != null ? property.GetValue(item) : item;
        }
    }
}
