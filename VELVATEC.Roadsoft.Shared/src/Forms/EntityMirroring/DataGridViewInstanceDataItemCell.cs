/*
 * Grid cell that shows one custom field of the row's bound entity. The field is chosen by matching
 * its label to the owning column's header text. The value passed in by the grid is ignored.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Shared.Forms.EntityMirroring
{
    [Obsolete("Use object from DALRINOR.Entity.View.WinForms")]
    public class DataGridViewInstanceDataItemCell : DataGridViewTextBoxCell
    {
        protected override object GetFormattedValue(object value, int rowIndex,
    ref DataGridViewCellStyle cellStyle,
    TypeConverter valueTypeConverter,
    TypeConverter formattedValueTypeConverter,
    DataGridViewDataErrorContexts context)
        {
            // The bound item must implement IInstanceDataEntity, or the as-cast yields null. First
            // throws InvalidOperationException when no custom field label equals the header text.
            // The field value is turned into a string with ToSafeString.
            return (DataGridView.Rows[rowIndex].DataBoundItem as IInstanceDataEntity).CustomData.CustomFields.First(inst => inst.Label == OwningColumn.HeaderText).ValueAsObject.ToSafeString();
        }

    }
}
