using System;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DALRINOR.Common.PCL;

namespace DALRINOR.Common.Utils
{
	/// <summary>
	/// The WinForms side of the framework's utilities: showing errors to the user and running work on the
	/// UI thread.
	/// </summary>
	public static class CommonUtils
	{
		/// <summary>
		/// Hands the error display of this class to code without a user interface (PortableUtils.SetCreator).
		/// </summary>
		public static IPortableUtilsCreator Instance { get; } = new PortableUtilsCreator();

		/// <summary>Application name shown in the title of error dialogs.</summary>
		public static string ExceptionApplicationName { get; set; }

		/// <summary>Application version shown in error dialogs.</summary>
		public static string ExceptionApplicationVersion { get; set; }

		/// <summary>
		/// Traces <paramref name="exception"/> and shows it in an error dialog owned by <paramref name="owner"/>
		/// (the active form when null), on the UI thread.
		/// </summary>
		public static void DisplayException(this Exception exception, IWin32Window owner = null)
		{
			if (exception == null)
				return;
			Trace.WriteLine(Describe(exception), "DisplayException");
			Control invoker = owner as Control ?? Form.ActiveForm ?? (Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null);
			if (invoker != null && !invoker.IsDisposed && invoker.IsHandleCreated && invoker.InvokeRequired)
			{
				invoker.Invoke(new Action(() => ShowDialog(exception, owner)));
				return;
			}
			ShowDialog(exception, owner);
		}

		/// <summary>
		/// Runs <paramref name="action"/> on the thread of <paramref name="control"/>: directly when already on it,
		/// else marshalled, waiting for it to finish when <paramref name="wait"/> is true. A control without a
		/// window handle runs the action directly.
		/// </summary>
		public static void DoOnUIThread(this Control control, Action action, bool wait = false)
		{
			if (action == null)
				return;
			if (control == null || control.IsDisposed || !control.IsHandleCreated || !control.InvokeRequired)
			{
				action();
				return;
			}
			if (wait)
				control.Invoke(action);
			else
				control.BeginInvoke(action);
		}

		private sealed class PortableUtilsCreator : IPortableUtilsCreator
		{
			public void DisplayException(Exception exception)
			{
				CommonUtils.DisplayException(exception);
			}
		}

		private static string Describe(Exception exception)
		{
			var text = new StringBuilder();
			for (Exception current = exception; current != null; current = current.InnerException)
			{
				if (current != exception)
					text.AppendLine().AppendLine("---- Caused by ----");
				text.Append(current.GetType().FullName).Append(": ").AppendLine(current.Message);
				if (!string.IsNullOrEmpty(current.StackTrace))
					text.AppendLine(current.StackTrace);
			}
			return text.ToString();
		}

		private static void ShowDialog(Exception exception, IWin32Window owner)
		{
			string title = string.IsNullOrEmpty(ExceptionApplicationName) ? "Error" : ExceptionApplicationName + " - Error";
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
				if (!string.IsNullOrEmpty(ExceptionApplicationVersion))
					details = "Version " + ExceptionApplicationVersion + Environment.NewLine + details;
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
					form.ClientSize = new Size(form.ClientSize.Width, detailsBox.Visible ? 380 : 180);
				};
				form.Controls.AddRange(new Control[] { icon, message, detailsBox, okButton, copyButton, detailsButton });
				form.AcceptButton = okButton;
				form.CancelButton = okButton;
				if (owner != null)
					form.ShowDialog(owner);
				else
					form.ShowDialog();
			}
		}
	}
}
