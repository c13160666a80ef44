// Stand-in for the SQL Server ExceptionMessageBox library: a message dialog for an exception or a text,
// with up to three custom buttons, written from the calls the program makes and shown as a small WinForms form.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.SqlServer.MessageBox
{
    public enum ExceptionMessageBoxButtons
    {
        OK,
        Custom
    }

    public enum ExceptionMessageBoxSymbol
    {
        Error,
        Warning
    }

    public enum ExceptionMessageBoxDefaultButton
    {
        Button1
    }

    public enum ExceptionMessageBoxDialogResult
    {
        None,
        Button1,
        Button2,
        Button3
    }

    public class ExceptionMessageBox
    {
        private readonly string _Text;
        private readonly string _Caption;
        private string[] _ButtonTexts = new string[0];

        public ExceptionMessageBox(Exception exception)
        {
            Exception inner = exception;
            string text = exception.Message;
            while ((inner = inner.InnerException) != null)
            {
                text += Environment.NewLine + Environment.NewLine + inner.Message;
            }
            _Text = text;
            _Caption = exception.GetType().Name;
            Symbol = ExceptionMessageBoxSymbol.Error;
        }

        public ExceptionMessageBox(string text, string caption)
        {
            _Text = text;
            _Caption = caption;
        }

        public ExceptionMessageBoxButtons Buttons { get; set; }

        public ExceptionMessageBoxSymbol Symbol { get; set; }

        public ExceptionMessageBoxDefaultButton DefaultButton { get; set; }

        /// <summary>
        /// ShowCheckBox and ShowToolBar are never read in this stub, so no check box or toolbar
        /// appears, unlike the library's dialog, which shows them when set.
        /// </summary>
        public bool ShowCheckBox { get; set; }

        public bool ShowToolBar { get; set; }

        public ExceptionMessageBoxDialogResult CustomDialogResult { get; private set; }

        public void SetButtonText(string button1Text, string button2Text, string button3Text)
        {
            _ButtonTexts = new[] { button1Text, button2Text, button3Text };
        }

        public DialogResult Show(IWin32Window owner)
        {
            CustomDialogResult = ExceptionMessageBoxDialogResult.None;
            using (var form = new Form())
            {
                form.Text = _Caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Padding = new Padding(10) };
                var icon = new PictureBox
                {
                    Image = (Symbol == ExceptionMessageBoxSymbol.Warning ? SystemIcons.Warning : SystemIcons.Error).ToBitmap(),
                    SizeMode = PictureBoxSizeMode.AutoSize
                };
                var label = new Label { Text = _Text, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(10, 3, 3, 10) };
                var buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
                layout.Controls.Add(icon, 0, 0);
                layout.Controls.Add(label, 1, 0);
                layout.Controls.Add(buttons, 0, 1);
                layout.SetColumnSpan(buttons, 2);
                form.Controls.Add(layout);

                string[] texts = Buttons == ExceptionMessageBoxButtons.Custom ? _ButtonTexts : new[] { "OK" };
                Button first = null;
                for (int i = texts.Length - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(texts[i])) continue;
                    var result = (ExceptionMessageBoxDialogResult)(i + 1);
                    var button = new Button { Text = texts[i], AutoSize = true, DialogResult = DialogResult.OK };
                    button.Click += (s, e) => CustomDialogResult = result;
                    buttons.Controls.Add(button);
                    if (i == 0) first = button;
                }
                if (first != null && DefaultButton == ExceptionMessageBoxDefaultButton.Button1)
                {
                    form.AcceptButton = first;
                    form.Shown += (s, e) => first.Focus();
                }

                return form.ShowDialog(owner);
            }
        }
    }
}

// Some callers import this namespace without using a type from it.
namespace Microsoft.ExceptionMessageBox
{
    public static class NamespaceAnchor
    {
    }
}
