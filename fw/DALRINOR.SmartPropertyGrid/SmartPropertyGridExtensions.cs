using System;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.PCL;
using VisualHint.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace DALRINOR.SmartPropertyGrid
{
    /// <summary>The house style of the program's property grids, and the grid built from a model's attributes.</summary>
    public static partial class SmartPropertyGridExtensions
    {
        public enum DALRINORPropertyGridStyle
        {
            EditableWithComments,
            EditableWithoutComments,
            ReadOnlyWithoutComments
        }

        /// <summary>What a hyperlink row made by BuildFromModel stands for; carried by HyperLinkClicked.</summary>
        public enum PropertyTypeIDs
        {
            Lookup,
            HyperlinkLookupEdit,
            HyperlinkDelete,
            Reference,
            New,
            Nullify
        }

        /// <summary>Raised, for every grid, when a hyperlink row made by BuildFromModel is clicked.</summary>
        public static event EventHandler<SPGExtensionsHyperlinkEventArgs> HyperLinkClicked;

        internal static void OnHyperLinkClicked(object sender, SPGExtensionsHyperlinkEventArgs e)
        {
            HyperLinkClicked?.Invoke(sender, e);
        }

        public static void SetStyle(this PropertyGrid grid, DALRINORPropertyGridStyle style)
        {
            grid.BorderStyle = BorderStyle.None;
            grid.PropertyLabelBackColor = SystemColors.Window;
            grid.PropertyValueBackColor = SystemColors.Window;
            grid.GridColor = Color.LightSteelBlue;
            grid.SelectedNotFocusedBackColor = Color.LightSteelBlue;
            grid.ReadOnlyForeColor = SystemColors.GrayText;
            grid.NavigationKeyMode = PropertyGrid.NavigationKeyModes.TabKey;
            grid.ValueNotValidBehaviorMode = PropertyGrid.ValueNotValidBehaviorModes.IgnoreAndRestore;
            // Removing the handler before any add keeps at most one subscription, and the two
            // editable styles end up with none.
            grid.PropertyCreated -= MakeCreatedPropertyReadOnly;
            switch (style)
            {
                case DALRINORPropertyGridStyle.EditableWithComments:
                    grid.CommentsVisibility = true;
                    grid.ToolTipMode = PropertyGrid.ToolTipModes.ToolTipsOnLabels;
                    grid.TabKeyNavigationMode = PropertyGrid.TabKeyNavigationModes.TabKeyWithAutoFocus;
                    grid.ReadOnlyVisual = PropertyGrid.ReadOnlyVisuals.Grey;
                    break;
                case DALRINORPropertyGridStyle.EditableWithoutComments:
                    grid.CommentsVisibility = false;
                    grid.ToolTipMode = PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
                    grid.TabKeyNavigationMode = PropertyGrid.TabKeyNavigationModes.TabKeyWithAutoFocus;
                    grid.ReadOnlyVisual = PropertyGrid.ReadOnlyVisuals.Grey;
                    break;
                case DALRINORPropertyGridStyle.ReadOnlyWithoutComments:
                    grid.CommentsVisibility = false;
                    grid.ToolTipMode = PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
                    grid.TabKeyNavigationMode = PropertyGrid.TabKeyNavigationModes.NextControl;
                    grid.ReadOnlyVisual = PropertyGrid.ReadOnlyVisuals.Normal;
                    // The handler covers rows created later, and the loop below covers rows that
                    // already exist.
                    grid.PropertyCreated += MakeCreatedPropertyReadOnly;
                    foreach (PropertyEnumerator row in Rows(grid))
                        row.SetPropertyReadOnly();
                    break;
            }
        }

        private static void MakeCreatedPropertyReadOnly(object sender, PropertyCreatedEventArgs e)
        {
            e.PropertyEnum.SetPropertyReadOnly();
        }

        private static System.Collections.Generic.IEnumerable<PropertyEnumerator> Rows(PropertyGrid grid)
        {
            // The using block disposes the enumerator even when the caller stops iterating early.
            using (var rows = grid.GetEnumerator())
                while (rows.MoveNext())
                    yield return rows.Current;
        }

        /// <summary>The grid validator that checks what a data annotation asks (text length, number range); null for others.</summary>
        public static PropertyValidatorBase ToSPGValidator(this ValidationAttribute attribute)
        {
            var length = attribute as StringLengthAttribute;
            if (length != null)
                return new PropertyValidatorStringLength(length.MinimumLength, length.MaximumLength);
            var maxLength = attribute as MaxLengthAttribute;
            // A negative Length, as set by the parameterless MaxLength, gets no validator.
            if (maxLength != null && maxLength.Length >= 0)
                return new PropertyValidatorStringLength(maxLength.Length);
            var range = attribute as RangeAttribute;
            // The bounds are converted with the invariant culture, so a string bound "0.5" reads
            // as one half on any machine. A bound that is not numeric makes Convert throw.
            if (range != null)
                return new PropertyValidatorMinMaxEx(Convert.ToDecimal(range.Minimum, CultureInfo.InvariantCulture), Convert.ToDecimal(range.Maximum, CultureInfo.InvariantCulture));
            return null;
        }

        /// <summary>
        /// Lets Tab stop on the unit list of value-and-unit rows: Tab in the number moves to the unit, and Tab on the unit
        /// moves on through the grid.
        /// </summary>
        public static void SetTabStopOnUnits(this PropertyGrid grid)
        {
            // Removing before adding means calling this twice still attaches only one handler.
            grid.InPlaceCtrlVisible -= StopTabOnUnit;
            grid.InPlaceCtrlVisible += StopTabOnUnit;
        }

        private static void StopTabOnUnit(object sender, InPlaceCtrlVisibleEventArgs e)
        {
            var controls = e.InPlaceCtrl.Controls.Cast<Control>().ToList();
            var text = controls.OfType<TextBox>().FirstOrDefault();
            // Only a visible unit list counts, so rows whose unit list is hidden keep normal Tab
            // handling.
            var unit = controls.OfType<ComboBox>().FirstOrDefault(c => c.Visible);
            if (text == null || unit == null)
                return;
            // Marking Tab as an input key makes it reach KeyDown below instead of moving focus out
            // of the grid.
            text.PreviewKeyDown += (s, args) =>
            {
                if (args.KeyData == Keys.Tab)
                    args.IsInputKey = true;
            };
            text.KeyDown += (s, args) =>
            {
                if (args.KeyData != Keys.Tab)
                    return;
                args.Handled = true;
                // SuppressKeyPress keeps a tab character from being typed into the number.
                args.SuppressKeyPress = true;
                unit.Focus();
            };
        }
    }

    public class SPGExtensionsHyperlinkEventArgs : EventArgs
    {
        public SPGExtensionsHyperlinkEventArgs(PropertyGrid grid, PropertyHyperLinkClickedEventArgs args, SmartPropertyGridExtensions.PropertyTypeIDs linkClicked,
            ModelPropertyInfo linkPropertyData, object bindingContext)
        {
            Grid = grid;
            Args = args;
            LinkClicked = linkClicked;
            LinkPropertyData = linkPropertyData;
            BindingContext = bindingContext;
        }

        public PropertyGrid Grid { get; }

        public PropertyHyperLinkClickedEventArgs Args { get; }

        public SmartPropertyGridExtensions.PropertyTypeIDs LinkClicked { get; }

        /// <summary>The model member the link belongs to (null for links of the whole model).</summary>
        public ModelPropertyInfo LinkPropertyData { get; }

        /// <summary>The model the grid was built from.</summary>
        public object BindingContext { get; }
    }
}
