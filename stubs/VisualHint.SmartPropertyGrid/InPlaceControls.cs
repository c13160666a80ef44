// Stand-in for the VisualHint SmartPropertyGrid library: the editors the grid lays over a value cell.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>A text box with a button at its right.</summary>
    public abstract class PropInPlaceTextButtonBase : UserControl
    {
        internal readonly TextBox TextBox = new TextBox { BorderStyle = BorderStyle.None, Dock = DockStyle.Fill };
        internal readonly Button Button = new Button { Dock = DockStyle.Right, Width = 24, Text = "...", FlatStyle = FlatStyle.System };

        protected PropInPlaceTextButtonBase()
        {
            Controls.Add(TextBox);
            Controls.Add(Button);
        }

        public string ButtonText
        {
            get { return Button.Text; }
            set
            {
                Button.Text = value;
                Button.Width = Math.Max(24, TextRenderer.MeasureText(value ?? "", Button.Font).Width + 12);
            }
        }
    }

    /// <summary>Shows the value as text; its button raises PropertyGrid.PropertyButtonClicked.</summary>
    public class PropInPlaceButton : PropInPlaceTextButtonBase
    {
        public PropInPlaceButton()
        {
            TextBox.ReadOnly = true;
        }
    }

    /// <summary>Edits the value as text; its button opens the UITypeEditor named by the row's EditorAttribute.</summary>
    public class PropInPlaceUITypeEditor : PropInPlaceTextButtonBase, IWindowsFormsEditorService, IServiceProvider, ITypeDescriptorContext
    {
        private readonly PropertyValue _Value;
        private Form _DropDownForm;

        internal PropInPlaceUITypeEditor(PropertyValue value)
        {
            _Value = value;
            Button.Click += (s, e) => EditWithEditor();
        }

        internal event EventHandler ValueEdited;

        /// <summary>While the editor's drop-down or dialog is open; the grid keeps the editor open until the choice is stored.</summary>
        internal bool Editing { get; private set; }

        private void EditWithEditor()
        {
            Editing = true;
            object edited;
            try
            {
                edited = _Value.Editor.EditValue(this, this, _Value.GetValue());
            }
            finally
            {
                Editing = false;
            }
            TextBox.Text = _Value.ToDisplayString(edited);
            if (!Equals(edited, _Value.GetValue()))
                ValueEdited?.Invoke(this, EventArgs.Empty);
            Tag = edited;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        void IWindowsFormsEditorService.CloseDropDown()
        {
            _DropDownForm?.Close();
        }

        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
            using (_DropDownForm = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual })
            {
                _DropDownForm.ClientSize = control.Size;
                _DropDownForm.Location = PointToScreen(new Point(0, Height));
                control.Dock = DockStyle.Fill;
                _DropDownForm.Controls.Add(control);
                _DropDownForm.Deactivate += (s, e) => _DropDownForm.Close();
                _DropDownForm.ShowDialog(FindForm());
                _DropDownForm.Controls.Remove(control);
            }
            _DropDownForm = null;
        }

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            return dialog.ShowDialog(FindForm());
        }

        IContainer ITypeDescriptorContext.Container => null;

        object ITypeDescriptorContext.Instance => _Value.TargetInstance;

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor => _Value.Descriptor;

        bool ITypeDescriptorContext.OnComponentChanging()
        {
            return true;
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
        }
    }

    /// <summary>A text box with up and down buttons; a press raises PropertyGrid.PropertyUpDown.</summary>
    public class PropInPlaceUpDown : UserControl
    {
        internal readonly TextBox TextBox = new TextBox { BorderStyle = BorderStyle.None, Dock = DockStyle.Fill };
        private readonly Button _Up = new Button { Text = "\u25B2", Font = new Font(FontFamily.GenericSansSerif, 5f), FlatStyle = FlatStyle.Flat };
        private readonly Button _Down = new Button { Text = "\u25BC", Font = new Font(FontFamily.GenericSansSerif, 5f), FlatStyle = FlatStyle.Flat };
        private readonly Panel _Buttons = new Panel { Dock = DockStyle.Right, Width = 16 };

        internal PropInPlaceUpDown()
        {
            _Up.FlatAppearance.BorderSize = 0;
            _Down.FlatAppearance.BorderSize = 0;
            _Buttons.Controls.Add(_Up);
            _Buttons.Controls.Add(_Down);
            _Buttons.Resize += (s, e) => LayoutButtons();
            Controls.Add(TextBox);
            Controls.Add(_Buttons);
            _Up.Click += (s, e) => Pressed?.Invoke(PropertyUpDownEventArgs.UpDownButtons.Up);
            _Down.Click += (s, e) => Pressed?.Invoke(PropertyUpDownEventArgs.UpDownButtons.Down);
        }

        internal event Action<PropertyUpDownEventArgs.UpDownButtons> Pressed;

        private void LayoutButtons()
        {
            int half = _Buttons.Height / 2;
            _Up.SetBounds(0, 0, _Buttons.Width, half);
            _Down.SetBounds(0, half, _Buttons.Width, _Buttons.Height - half);
        }
    }

    /// <summary>A number and its unit: a text box for the value and a list of the unit's values.</summary>
    internal class PropInPlaceUnit : UserControl
    {
        internal readonly TextBox TextBox = new TextBox { BorderStyle = BorderStyle.None, Dock = DockStyle.Fill };
        internal readonly ComboBox Units = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Right, Width = 70 };

        internal PropInPlaceUnit()
        {
            Controls.Add(TextBox);
            Controls.Add(Units);
        }
    }
}
