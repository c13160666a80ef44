/*
 * Property-grid drop-down editor that edits an int through a NumericUpDown. The control shows the
 * value's magnitude, the editor stores the negated result, and pressing Enter closes the
 * drop-down.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using TatukGIS.NDK.WinForms;
using TatukGIS.NDK;

namespace VELVATEC.Tatuk
{
	internal class ShapeSizeUpDownEditor : UITypeEditor
	{
		private NumericUpDown _UpDownControl;
		private IWindowsFormsEditorService _Service = null;

		public ShapeSizeUpDownEditor()
		{
			_UpDownControl = new NumericUpDown();
			// The range is -20 to 100. A stored value whose magnitude exceeds 100 makes the Value
			// assignment in EditValue throw, and a picked -5 is returned as 5.
			_UpDownControl.Minimum = -20;
			_UpDownControl.Maximum = 100;

			_UpDownControl.KeyDown += new KeyEventHandler(_UpDownControl_KeyDown);
		}

		void _UpDownControl_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				_Service.CloseDropDown();
				_Service = null;
			}
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			_Service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			// Without an editor service, the value passes back unchanged.
			if (_Service == null) return value;

			if(value != null) _UpDownControl.Value = Math.Abs((int)value);

			_Service.DropDownControl(_UpDownControl);

			// Returns a boxed int. Example: a stored -12 shows as 12 and, left unchanged, returns
			// -12.
			return (int)_UpDownControl.Value * -1;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}
	}
}
