using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace DALRINOR.ExceptionHandling.WinForms
{
	/// <summary>
	/// The error dialog of the framework: the message, a Copy button and the full details (type, message and stack
	/// of every inner exception) on demand.
	/// </summary>
	internal static class ExceptionDialog
	{
		/// <summary>
		/// Lists the outermost exception first, then each inner exception after a "Caused by" line,
		/// so the root cause comes last.
		/// </summary>
		internal static string Describe(Exception exception)
		{
			var text = new StringBuilder();
			for (Exception current = exception; current != null; current = current.InnerException)
			{
				if (current != exception)
					text.AppendLine().AppendLine("---- Caused by ----");
				text.Append(current.GetType().FullName).Append(": ").AppendLine(current.Message);
				// An exception that was created but never thrown has no stack trace, so only its
				// type and message are written.
				if (!string.IsNullOrEmpty(current.StackTrace))
					text.AppendLine(current.StackTrace);
			}
			return text.ToString();
		}

		internal static void Show(Exception exception, IWin32Window owner, string applicationName, string applicationVersion)
		{
			string title = string.IsNullOrEmpty(applicationName) ? "Error" : applicationName + " - Error";
			// CenterParent only takes effect with an owner. A dialog without an owner is centred
			// on the screen and shown in the taskbar so it can still be found.
			using (var form = new Form
			{
				Text = title,
				StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent,
				FormBorderStyle = FormBorderStyle.Sizable,
				MinimizeBox = false,
				MaximizeBox = false,
				ShowInTaskbar = owner == null,
				ClientSize = new Size(520, 180),
				MinimumSize = new Size(360, 160)
			})
			{
				var icon = new PictureBox { Image = SystemIcons.Error.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize, Location = new Point(12, 12) };
				var message = new Label
				{
					Text = exception.Message,
					Location = new Point(60, 12),
					Size = new Size(448, 110),
					Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
					AutoEllipsis = true
				};
				string details = Describe(exception);
				// The version goes at the top of the details, so both the details box and the
				// copied text carry it.
				if (!string.IsNullOrEmpty(applicationVersion))
					details = "Version " + applicationVersion + Environment.NewLine + details;
				var detailsBox = new TextBox
				{
					Multiline = true,
					ReadOnly = true,
					ScrollBars = ScrollBars.Both,
					WordWrap = false,
					Text = details,
					Visible = false,
					Location = new Point(12, 130),
					Size = new Size(496, 200),
					Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
				};
				var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(433, 140), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
				var copyButton = new Button { Text = "Copy", Location = new Point(352, 140), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
				var detailsButton = new Button { Text = "Details >>", Location = new Point(12, 140), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
				copyButton.Click += (sender, e) => Clipboard.SetText(exception.Message + Environment.NewLine + Environment.NewLine + details);
				detailsButton.Click += (sender, e) =>
				{
					detailsBox.Visible = !detailsBox.Visible;
					detailsButton.Text = detailsBox.Visible ? "Details <<" : "Details >>";
					// The buttons are anchored to the bottom, so they move down with the form. At
					// 180 they sit at y 140. At 380 they sit at y 340, just below the details box,
					// which spans y 130 to 330.
					form.ClientSize = new Size(form.ClientSize.Width, detailsBox.Visible ? 380 : 180);
				};
				form.Controls.AddRange(new Control[] { icon, message, detailsBox, okButton, copyButton, detailsButton });
				form.AcceptButton = okButton;
				// OK is also the cancel button, so Esc closes the dialog the same way Enter does.
				form.CancelButton = okButton;
				if (owner != null)
					form.ShowDialog(owner);
				else
					form.ShowDialog();
			}
		}
	}
}
