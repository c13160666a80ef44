using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DALRINOR.SmartPropertyGrid
{
    /// <summary>Edits a long text (comments, notes) in a resizable dialog with a multi-line text box.</summary>
    public class TextBoxEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // The service may be missing, in which case the dialog is shown without an owner from
            // it (see below).
            var service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            using (var form = new Form())
            using (var text = new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Text = value as string ?? "" })
            using (var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true })
            using (var ok = new Button { Text = "OK", DialogResult = DialogResult.OK })
            using (var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel })
            {
                form.Text = context?.PropertyDescriptor?.DisplayName ?? "Edit Text";
                form.StartPosition = FormStartPosition.CenterParent;
                form.ShowInTaskbar = false;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ClientSize = new Size(420, 240);
                // With right-to-left flow the first control added sits rightmost, so Cancel is on
                // the right and OK is to its left.
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                // The Fill control is added before the bottom-docked panel. WinForms docks from
                // the last added control, so the panel takes the bottom first and the text box
                // fills the rest.
                form.Controls.Add(text);
                form.Controls.Add(buttons);
                // There is no AcceptButton, so Enter inserts a new line while Escape cancels.
                form.CancelButton = cancel;
                var result = service != null ? service.ShowDialog(form) : form.ShowDialog();
                // Any result other than OK returns the original value unchanged, even when it is
                // not a string.
                return result == DialogResult.OK ? text.Text : value;
            }
        }
    }
}
