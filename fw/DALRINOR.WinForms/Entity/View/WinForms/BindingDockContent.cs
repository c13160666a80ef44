using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.PCL;
using DALRINOR.DockPanelSuite;
using WeifenLuo.WinFormsUI.Docking;
using Property = VisualHint.SmartPropertyGrid.Property;
using PropertyEnumerator = VisualHint.SmartPropertyGrid.PropertyEnumerator;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace DALRINOR.Entity.View.WinForms
{
	/// <summary>
	/// A dockable window that shows a bound object (<see cref="BindingContext"/>, e.g. the current asset or a list
	/// of its activities) and remembers its own size, when shown on its own, in <see cref="Settings"/>.
	/// </summary>
	public class BindingDockContent : DockContent, INotifyPropertyChanged
	{
		private object _BindingContext;

		/// <summary>Raised whenever <see cref="BindingContext"/> is assigned.</summary>
		public new event EventHandler BindingContextChanged;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <param name="settings">Where the window keeps its settings; null for none.</param>
		public BindingDockContent(ICTTSettings settings)
		{
			Settings = settings;
			HasSettings = settings != null;
		}

		public ICTTSettings Settings { get; set; }

		/// <summary>The resolution of the window's screen (Mono's WinForms has no Control.DeviceDpi).</summary>
		public new int DeviceDpi
		{
			get
			{
				using (var graphics = CreateGraphics())
					return (int)graphics.DpiX;
			}
		}

		/// <summary>
		/// Under Mono a docked form squeezed to no height has its window unmapped and mapped again without end (stack
		/// overflow): it is kept at least one pixel high and wide.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, y, Math.Max(width, 1), Math.Max(height, 1), specified);
		}

		/// <summary>Whether the window reads and writes its size in <see cref="Settings"/>.</summary>
		public bool HasSettings { get; set; }

		/// <summary>The object the window shows.</summary>
		public new object BindingContext
		{
			get { return _BindingContext; }
			set
			{
				_BindingContext = value;
				BindingContextChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>The models shown: the items of a bound list, or the bound object itself.</summary>
		public virtual IEnumerable<object> Models
		{
			get
			{
				if (_BindingContext == null)
					yield break;
				if (_BindingContext is IEnumerable items && !(_BindingContext is string))
				{
					foreach (object item in items)
						yield return item;
				}
				else
				{
					yield return _BindingContext;
				}
			}
		}

		/// <summary>The key the window's size is stored under; empty to store nothing.</summary>
		protected virtual string SizeSettingKey => GetType().FullName;

		/// <summary>Identifies the window in saved dock layouts.</summary>
		public string PersistString => GetPersistString();

		private bool StoresSize => HasSettings && Settings != null && !string.IsNullOrEmpty(SizeSettingKey)
			&& (DockPanel == null || DockState == DockState.Float || DockState == DockState.Unknown);

		protected override void OnLoad(EventArgs e)
		{
			this.SetDockPanelGlobalTheme();
			if (StoresSize)
			{
				var stored = Settings.GetCustomSetting<BindingDockContentSettings>(SizeSettingKey, null);
				if (stored != null && stored.Width > 0 && stored.Height > 0)
					Size = new Size(stored.Width, stored.Height);
			}
			base.OnLoad(e);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (!e.Cancel && StoresSize && WindowState == FormWindowState.Normal)
				Settings.SetCustomSetting(SizeSettingKey, new BindingDockContentSettings { Width = Width, Height = Height });
		}

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Shows or hides the fields of <paramref name="list"/> as the user's field-view settings say. The settings read
		/// "PropertyName=false;OtherName=true"; fields not named keep their visibility, unknown names are ignored.
		/// </summary>
		public static void ApplySettingsToPropertyList(string fieldViewSettings, DynamicPropertyListBase list)
		{
			if (list == null || string.IsNullOrWhiteSpace(fieldViewSettings))
				return;
			var visibility = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
			foreach (string entry in fieldViewSettings.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] pair = entry.Split('=');
				if (pair.Length == 2 && bool.TryParse(pair[1].Trim(), out bool visible))
					visibility[pair[0].Trim()] = visible;
			}
			foreach (ModelPropertyInfo property in list.Properties)
			{
				if (visibility.TryGetValue(property.Property, out bool visible))
					property.Visible = visible;
			}
		}

		/// <summary>
		/// Enables or disables editing of every row of a grid built from <paramref name="list"/> (rows of read-only model
		/// properties stay read-only) and, when given, restores the expansion of rows by display name.
		/// </summary>
		public static void EnableAllProperties(PropertyGrid grid, DynamicPropertyListBase list, bool enable, Dictionary<string, bool> expansionState = null)
		{
			if (grid == null)
				return;
			var readOnlyNames = new HashSet<string>(list?.Properties.Where(p => p.IsReadOnly).Select(p => p.DisplayName) ?? Enumerable.Empty<string>());
			var rows = new List<PropertyEnumerator>();
			foreach (PropertyEnumerator row in grid)
				rows.Add(row);
			foreach (PropertyEnumerator row in rows)
			{
				Property property = row.Property;
				if (property == null)
					continue;
				if (property.Value != null)
				{
					grid.EnableProperty(row, enable);
					if (readOnlyNames.Contains(property.DisplayName))
						row.SetPropertyReadOnly();
				}
				if (expansionState != null && row.Children.Property != null && expansionState.TryGetValue(property.DisplayName, out bool expanded))
					grid.ExpandProperty(row, expanded);
			}
		}
	}
}
