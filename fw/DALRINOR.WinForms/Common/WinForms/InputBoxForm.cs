using System;
using System.Drawing;
using System.Windows.Forms;

namespace DALRINOR.Common.WinForms
{
	/// <summary>
	/// Passed to an <see cref="InputBoxValidatingHandler"/> when the user accepts the input box. Setting
	/// Cancel keeps the box open and shows Message to the user.
	/// </summary>
	public class InputBoxValidatingArgs : EventArgs
	{
		public InputBoxValidatingArgs(string text)
		{
			// Null becomes empty text, so validators never receive null.
			Text = text ?? string.Empty;
		}

		public string Text { get; }

		public bool Cancel { get; set; }

		public string Message { get; set; }
	}

	public delegate void InputBoxValidatingHandler(InputBoxValidatingArgs e);

	/// <summary>
	/// A small modal dialog that asks for one line of text and validates it before closing.
	/// </summary>
	public sealed class InputBoxForm : Form
	{
		private readonly TextBox _TextBox;
		private readonly Label _ErrorLabel;
		private readonly InputBoxValidatingHandler _Validator;

		private InputBoxForm(string title, string prompt, string defaultText, InputBoxValidatingHandler validator)
		{
			_Validator = validator;

			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			AutoSize = true;
			// The form sizes itself to the layout. The labels wrap at 360 pixels because a
			// MaximumSize height of 0 leaves their height unbounded.
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			Padding = new Padding(10);

			var layout = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Dock = DockStyle.Fill };
			var promptLabel = new Label { Text = prompt, AutoSize = true, MaximumSize = new Size(360, 0), Margin = new Padding(0, 0, 0, 6) };
			_TextBox = new TextBox { Text = defaultText ?? string.Empty, Width = 360, Margin = new Padding(0, 0, 0, 4) };
			_ErrorLabel = new Label { AutoSize = true, ForeColor = Color.Firebrick, MaximumSize = new Size(360, 0), Visible = false };

			// DialogResult.None keeps a click from closing the form before validation.
			// OkButton_Click sets OK only once the text passes.
			var okButton = new Button { Text = "OK", DialogResult = DialogResult.None };
			var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			okButton.Click += OkButton_Click;
			var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill, Margin = new Padding(0, 8, 0, 0) };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			layout.Controls.Add(promptLabel);
			layout.Controls.Add(_TextBox);
			layout.Controls.Add(_ErrorLabel);
			layout.Controls.Add(buttons);
			Controls.Add(layout);

			// Enter triggers the same Click handler, so text accepted with Enter is validated too.
			AcceptButton = okButton;
			CancelButton = cancelButton;
			// Selecting everything on show means typing replaces the default text.
			Shown += (sender, e) => _TextBox.SelectAll();
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			if (_Validator != null)
			{
				var args = new InputBoxValidatingArgs(_TextBox.Text);
				_Validator(args);
				if (args.Cancel)
				{
					// Cancel with a null or empty Message keeps the box open without showing any
					// error.
					_ErrorLabel.Text = args.Message ?? string.Empty;
					_ErrorLabel.Visible = !string.IsNullOrEmpty(args.Message);
					_TextBox.Focus();
					_TextBox.SelectAll();
					return;
				}
			}
			// Setting DialogResult on a modal form closes it.
			DialogResult = DialogResult.OK;
		}

		public static DialogResult Show(string title, string prompt, string defaultText, InputBoxValidatingHandler validator, out string result)
		{
			using (var form = new InputBoxForm(title, prompt, defaultText, validator))
			{
				DialogResult dialogResult = form.ShowDialog();
				// On cancel the result is empty text, not the default text.
				result = dialogResult == DialogResult.OK ? form._TextBox.Text : string.Empty;
				return dialogResult;
			}
		}

		public static DialogResult Show(string title, string prompt, InputBoxValidatingHandler validator, out string result)
		{
			return Show(title, prompt, string.Empty, validator, out result);
		}

		/// <summary>
		/// Shows the box pre-filled with <paramref name="text"/>; the text is replaced only when the user accepts.
		/// </summary>
		public static DialogResult Show(string title, string prompt, InputBoxValidatingHandler validator, ref string text, IWin32Window owner = null)
		{
			using (var form = new InputBoxForm(title, prompt, text, validator))
			{
				// Without an owner, ShowDialog uses the active window as the owner.
				DialogResult dialogResult = owner == null ? form.ShowDialog() : form.ShowDialog(owner);
				if (dialogResult == DialogResult.OK)
					text = form._TextBox.Text;
				return dialogResult;
			}
		}
	}
}
