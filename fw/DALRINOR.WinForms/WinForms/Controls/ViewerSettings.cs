using System;
using System.ComponentModel;
using System.Drawing;

namespace DALRINOR.WinForms.Controls
{
	/// <summary>
	/// Display settings of a map viewer: how selections are drawn and how the viewer paints.
	/// </summary>
	[TypeConverter(typeof(ViewerSettingsConverter))]
	public class ViewerSettings : INotifyPropertyChanged
	{
		private Color _SelectionColor = Color.Red;
		private int _SelectionTransparency = 50;
		private bool _ClearSelectionOnMiss = true;
		private bool _CachedPaint = true;
		private bool _IncrementalPaint = true;

		public event PropertyChangedEventHandler PropertyChanged;

		public Color SelectionColor
		{
			get { return _SelectionColor; }
			set { Set(ref _SelectionColor, value, nameof(SelectionColor)); }
		}

		/// <summary>Transparency of selected shapes in percent (0 opaque to 100 invisible).</summary>
		public int SelectionTransparency
		{
			get { return _SelectionTransparency; }
			set { Set(ref _SelectionTransparency, Math.Max(0, Math.Min(100, value)), nameof(SelectionTransparency)); }
		}

		/// <summary>Whether a click on empty map clears the selection.</summary>
		public bool ClearSelectionOnMiss
		{
			get { return _ClearSelectionOnMiss; }
			set { Set(ref _ClearSelectionOnMiss, value, nameof(ClearSelectionOnMiss)); }
		}

		public bool CachedPaint
		{
			get { return _CachedPaint; }
			set { Set(ref _CachedPaint, value, nameof(CachedPaint)); }
		}

		public bool IncrementalPaint
		{
			get { return _IncrementalPaint; }
			set { Set(ref _IncrementalPaint, value, nameof(IncrementalPaint)); }
		}

		private void Set<T>(ref T field, T value, string propertyName)
		{
			if (Equals(field, value))
				return;
			field = value;
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	/// <summary>
	/// Shows <see cref="ViewerSettings"/> as an expandable row in property grids.
	/// </summary>
	public class ViewerSettingsConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is ViewerSettings)
				return string.Empty;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
