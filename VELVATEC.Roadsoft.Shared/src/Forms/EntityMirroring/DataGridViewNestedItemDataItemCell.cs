/*
 * Grid cell that shows a value one level below the row's bound object. It follows a column
 * DataPropertyName of the form "Outer.Inner". Doubles are shown with an optional custom format, or
 * with "N" when no format is set.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;

namespace VELVATEC.Roadsoft.Shared.Forms.EntityMirroring
{
    [Obsolete("Use object from DALRINOR.Entity.View.WinForms")]
    public class DataGridViewNestedItemDataItemCell : DataGridViewTextBoxCell
    {
        private string StringFormat { get; set; }
        /// <summary>
        /// Only double is accepted here. Any other type throws NotImplementedException, so a custom
        /// format is only ever set for double values.
        /// </summary>
        public DataGridViewNestedItemDataItemCell(Type type, string stringFormat)
        {
            if (type == typeof(double))
            {
                StringFormat = stringFormat;
            }
            else
            {
                throw new NotImplementedException("Adding string format is only supported for doubles");
            }
        }

        public DataGridViewNestedItemDataItemCell()
        {

        }

        /// <summary>
        /// The grid creates cells by cloning a template cell. Copying StringFormat keeps the custom
        /// format on every cloned cell.
        /// </summary>
        public override object Clone()
        {
            var theClone = (DataGridViewNestedItemDataItemCell)base.Clone();
            theClone.StringFormat = StringFormat;
            return theClone;
        }
        protected override object GetFormattedValue(object value, int rowIndex,
            ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter,
            TypeConverter formattedValueTypeConverter,
            DataGridViewDataErrorContexts context)
        {
            //value is the last property in the chain; instead, get the nested value

            var rowObject = DataGridView.Rows[rowIndex].DataBoundItem;
            // Only the first two segments are read. "Segment.Length" takes Segment from the row,
            // then Length from that result, and deeper segments are ignored.
            string[] chain = OwningColumn.DataPropertyName.Split('.');
            object projection = rowObject.GetType().GetProperty(chain[0]).GetValue(rowObject); //get the item from the collection I represent
            if (projection == null)
            {
                return string.Empty;
            }

            PropertyInfo pi = projection.GetType().GetRuntimeProperty(chain[1]);
            object rtn = pi.GetValue(projection);

            //ok, let's try to format this
            if (StringFormat != null)
            {
                // A custom format casts the nested value to double, so a non-double value throws
                // here.
                return ((double)rtn).ToString(StringFormat);
            }
            // Without a custom format, a double property such as 1234.5 is shown as "1,234.50"
            // under a culture that uses those separators. Other types go through ToSafeString.
            if (pi.PropertyType == typeof(double))
            {
                return ((double)rtn).ToString("N");
            }

            return rtn.ToSafeString();
        }
    }
}
