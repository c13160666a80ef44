/*
 * Shows one model as editable rows in a property grid, with Save and Cancel buttons below it.
 * Initialize clears the grid and fills it in one of two ways: from PropertyList when that is set,
 * or else from the bound object's view model plus any custom fields it carries. It then sets the
 * control's height from the number of rows. The buttons only raise Saved and Canceled. Link clicks
 * reach the control through a static SmartPropertyGridExtensions event, which is subscribed in the
 * constructor and removed in Dispose. Clicks on lookup links of this grid are passed on as
 * LookupEditRequested.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace DALRINOR.WinForms.Controls
{
	/// <summary>
	/// Edits one model in a property grid with Save and Cancel buttons. The rows come from the model's attributes
	/// (and its custom fields), or from an explicit <see cref="PropertyList"/>. Clicking a lookup's edit link raises
	/// <see cref="LookupEditRequested"/>.
	/// </summary>
	public class ModelEditControl : UserControl
	{
		private const int MinimumGridHeight = 120;

		private readonly PropertyGrid _Grid;
		private readonly FlowLayoutPanel _Buttons;

		public event EventHandler Saved;
		public event EventHandler Canceled;
		public event EventHandler<LookupEditEventArgs> LookupEditRequested;

		public ModelEditControl()
		{
			_Grid = new PropertyGrid { Dock = DockStyle.Fill };
			_Grid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
			var saveButton = new Button { Text = "Save", AutoSize = true };
			var cancelButton = new Button { Text = "Cancel", AutoSize = true };
			saveButton.Click += (sender, e) => Saved?.Invoke(this, EventArgs.Empty);
			cancelButton.Click += (sender, e) => Canceled?.Invoke(this, EventArgs.Empty);
			// The panel flows right to left, so Cancel, added first, sits at the right edge and
			// Save sits to its left.
			_Buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
			_Buttons.Controls.Add(cancelButton);
			_Buttons.Controls.Add(saveButton);
			// Docking works from the back of the z-order. The button panel, added last, therefore
			// takes the bottom strip before the grid fills the rest.
			Controls.Add(_Grid);
			Controls.Add(_Buttons);
			Dock = DockStyle.Fill;
			Size = new Size(420, 300);
			// This event is static and fires for every grid's link clicks. Grid_HyperLinkClicked
			// therefore filters by grid, and Dispose removes the handler so the static event stops
			// calling this control.
			SmartPropertyGridExtensions.HyperLinkClicked += Grid_HyperLinkClicked;
		}

		/// <summary>Rows to edit instead of the bound model's properties.</summary>
		public IEnumerable<PropertyInstanceBase> PropertyList { get; set; }

		/// <summary>
		/// Builds the rows for <paramref name="bindingContext"/> (or for <see cref="PropertyList"/> when set) and sizes
		/// the control to show them.
		/// </summary>
		public void Initialize(object bindingContext)
		{
			_Grid.Clear();
			if (PropertyList != null)
			{
				// The category is titled with the model type's display name, or "Properties" when
				// there is no binding context.
				string title = bindingContext?.GetType().DisplayName() ?? "Properties";
				var root = _Grid.AppendRootCategory(0, title);
				// Row ids start at 1 because the root category was given id 0.
				int id = 1;
				foreach (PropertyInstanceBase field in PropertyList)
				{
					// Only custom field instances get a comment (their column's description). Any
					// other field gets an empty comment.
					string comment = (field as CustomFieldInstance)?.Column.Description ?? string.Empty;
					// Each row is bound to the field's ValueAsObject, so edits are written through
					// the field instance.
					var row = _Grid.AppendProperty(root, id++, field.Label, field, nameof(PropertyInstanceBase.ValueAsObject), comment);
					// Both bool and bool? rows show Yes/No instead of True/False.
					if (field.ValueType == typeof(bool) || Nullable.GetUnderlyingType(field.ValueType) == typeof(bool))
						row.Property.Value.ResetDisplayedValues(true, true, "Yes", false, "No");
				}
			}
			else if (bindingContext != null)
			{
				var instanceData = bindingContext as IInstanceDataEntity;
				DynamicPropertyListBase list = bindingContext.GetType().BuildModelForView(instanceData != null);
				// Custom fields are attached only when the entity has custom data.
				if (instanceData?.CustomData != null)
					list.InstanceProperties = instanceData.CustomData.CustomFields;
				_Grid.BuildFromModel(list, bindingContext, true);
			}
			int rows = 0;
			foreach (var row in _Grid)
				rows++;
			int rowHeight = Font.Height + 6;
			// Each row is counted as font height plus 6, with 80 added for the grid's extra space.
			// For example, a font height of 15 gives 21 per row. Ten rows give 290, while one row
			// gives 101 and is raised to the 120 minimum. The button panel's height is added on
			// top.
			Height = Math.Max(MinimumGridHeight, rows * rowHeight + 80) + _Buttons.PreferredSize.Height;
		}

		/// <summary>Widens the label column to the longest label.</summary>
		public void AdjustLabels()
		{
			_Grid.AdjustLabelColumn();
		}

		private void Grid_HyperLinkClicked(object sender, SPGExtensionsHyperlinkEventArgs e)
		{
			// Clicks from other controls' grids, and links without property data, are ignored.
			if (e.Grid != _Grid || e.LinkPropertyData == null)
				return;
			if (e.LinkClicked == SmartPropertyGridExtensions.PropertyTypeIDs.Lookup || e.LinkClicked == SmartPropertyGridExtensions.PropertyTypeIDs.HyperlinkLookupEdit)
				LookupEditRequested?.Invoke(this, new LookupEditEventArgs(e.LinkPropertyData.PropertyInfo, e.BindingContext));
		}

		protected override void Dispose(bool disposing)
		{
			// The static subscription is removed only on explicit disposal, not from a finalizer.
			if (disposing)
				SmartPropertyGridExtensions.HyperLinkClicked -= Grid_HyperLinkClicked;
			base.Dispose(disposing);
		}
	}
}
