using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DALRINOR.Common.WinForms.Extensions;

namespace DALRINOR.WinForms.Controls
{
	/// <summary>
	/// Helpers shared by the program's forms: display texts of model properties, common grid set-up,
	/// uniform fonts and DPI scaling of control images.
	/// </summary>
	public static class Utilities
	{
		private static readonly ConditionalWeakTable<Control, object> ScaledControls = new ConditionalWeakTable<Control, object>();

		/// <summary>
		/// The display name of a property of <paramref name="instance"/>: its [DisplayName] or [Display(Name)],
		/// else the property name.
		/// </summary>
		public static string GetDisplayAttribute(object instance, string propertyName)
		{
			PropertyDescriptor descriptor = FindProperty(instance, propertyName);
			if (descriptor == null)
				return propertyName;
			if (descriptor.Attributes[typeof(DisplayNameAttribute)] is DisplayNameAttribute displayName && !string.IsNullOrEmpty(displayName.DisplayName))
				return displayName.DisplayName;
			if (descriptor.Attributes[typeof(DisplayAttribute)] is DisplayAttribute display && !string.IsNullOrEmpty(display.GetName()))
				return display.GetName();
			return descriptor.DisplayName;
		}

		/// <summary>
		/// The [Description] (or [Display(Description)]) of a property of <paramref name="instance"/>, else an empty string.
		/// </summary>
		public static string GetDescriptionAttribute(object instance, string propertyName)
		{
			PropertyDescriptor descriptor = FindProperty(instance, propertyName);
			if (descriptor == null)
				return string.Empty;
			if (!string.IsNullOrEmpty(descriptor.Description))
				return descriptor.Description;
			if (descriptor.Attributes[typeof(DisplayAttribute)] is DisplayAttribute display && !string.IsNullOrEmpty(display.GetDescription()))
				return display.GetDescription();
			return string.Empty;
		}

		private static PropertyDescriptor FindProperty(object instance, string propertyName)
		{
			if (instance == null || string.IsNullOrEmpty(propertyName))
				return null;
			return TypeDescriptor.GetProperties(instance)[propertyName];
		}

		/// <summary>
		/// Gives a grid the program's common look: flat headers, alternating row shading, no row resizing and
		/// double-buffered painting.
		/// </summary>
		public static void SetDataGridViewDefaults(this DataGridView grid)
		{
			if (grid == null)
				return;
			grid.BackgroundColor = SystemColors.Window;
			grid.BorderStyle = BorderStyle.FixedSingle;
			grid.EnableHeadersVisualStyles = false;
			grid.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.Control;
			grid.ColumnHeadersDefaultCellStyle.Font = new Font(grid.Font, FontStyle.Bold);
			grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			grid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(240, 244, 250);
			grid.AllowUserToResizeRows = false;
			grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(grid, true, null);
		}

		/// <summary>
		/// Makes a right click select the row under the mouse first, so context menus act on that row.
		/// </summary>
		public static void HandleGridRightClickForRowSelection(this DataGridView grid)
		{
			grid.CellMouseDown += (sender, e) =>
			{
				if (e.Button != MouseButtons.Right || e.RowIndex < 0)
					return;
				DataGridViewRow row = grid.Rows[e.RowIndex];
				if (row.Selected)
					return;
				grid.ClearSelection();
				row.Selected = true;
				int column = e.ColumnIndex >= 0 ? e.ColumnIndex : FirstVisibleColumn(grid);
				if (column >= 0)
					grid.CurrentCell = row.Cells[column];
			};
		}

		private static int FirstVisibleColumn(DataGridView grid)
		{
			DataGridViewColumn column = grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
			return column?.Index ?? -1;
		}

		/// <summary>
		/// Gives every child control of <paramref name="control"/> the family and size of <paramref name="font"/>
		/// (the control's own font when null), keeping each child's style (bold, italic ...).
		/// </summary>
		public static void SetFontForAllControls(this Control control, Font font = null)
		{
			if (control == null)
				return;
			Font source = font ?? control.Font;
			if (font != null)
				control.Font = font;
			foreach (Control child in control.Controls)
			{
				if (child.Font.FontFamily.Name != source.FontFamily.Name || Math.Abs(child.Font.Size - source.Size) > 0.01f)
					child.Font = new Font(source.FontFamily, source.Size, child.Font.Style, source.Unit);
				SetFontForAllControls(child, null);
			}
		}

		/// <summary>
		/// Enlarges the images of buttons, labels, picture boxes and tool strips in <paramref name="control"/>
		/// by the screen's DPI factor (nothing at 96 DPI); each control is scaled once.
		/// </summary>
		public static void ScaleFormControlImages(this Control control)
		{
			if (control == null)
				return;
			float factor;
			using (Graphics graphics = control.CreateGraphics())
				factor = graphics.DpiX / 96f;
			if (factor <= 1.01f)
				return;
			ScaleImages(control, factor);
		}

		private static void ScaleImages(Control control, float factor)
		{
			if (!ScaledControls.TryGetValue(control, out _))
			{
				ScaledControls.Add(control, null);
				switch (control)
				{
					case ButtonBase button when button.Image != null:
						button.Image = Scale(button.Image, factor);
						break;
					case Label label when label.Image != null:
						label.Image = Scale(label.Image, factor);
						break;
					case PictureBox picture when picture.Image != null && picture.SizeMode == PictureBoxSizeMode.Normal:
						picture.Image = Scale(picture.Image, factor);
						break;
					case ToolStrip strip:
						strip.ImageScalingSize = new Size((int)Math.Round(strip.ImageScalingSize.Width * factor), (int)Math.Round(strip.ImageScalingSize.Height * factor));
						break;
				}
			}
			foreach (Control child in control.Controls)
				ScaleImages(child, factor);
		}

		private static Image Scale(Image image, float factor)
		{
			return ImageScaling.Resize(image, (int)Math.Round(image.Width * factor), (int)Math.Round(image.Height * factor));
		}
	}
}
