using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace DALRINOR.Entity.View.WinForms
{
    /// <summary>
    /// Asks the user for the administrator (sa or equivalent) login of a database server.
    /// </summary>
    public class SACredentialsForm : Form
    {
        private readonly TextBox _UserName;
        private readonly TextBox _Password;

        private SACredentialsForm(string prompt, string username)
        {
            Text = "Administrator Credentials";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
            _UserName = new TextBox { Text = username ?? string.Empty, Width = 240 };
            _Password = new TextBox { UseSystemPasswordChar = true, Width = 240 };

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8), Dock = DockStyle.Fill };
            layout.Controls.Add(new Label { Text = prompt, AutoSize = true, MaximumSize = new Size(360, 0), Margin = new Padding(3, 3, 3, 9) }, 0, 0);
            // The prompt label is the control just placed at (0, 0); it spans both columns so a
            // long prompt wraps across the dialog.
            layout.SetColumnSpan(layout.GetControlFromPosition(0, 0), 2);
            layout.Controls.Add(new Label { Text = "User name:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            layout.Controls.Add(_UserName, 1, 1);
            layout.Controls.Add(new Label { Text = "Password:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            layout.Controls.Add(_Password, 1, 2);
            // With right-to-left flow the first control added is rightmost, so Cancel sits at the
            // right edge and OK to its left.
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill, Controls = { cancel, ok } };
            layout.Controls.Add(buttons, 0, 3);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);

            AcceptButton = ok;
            CancelButton = cancel;
            // The password gets the focus when a user name was passed in; otherwise the empty user
            // name box does.
            Shown += (sender, args) => (_UserName.Text.Length == 0 ? _UserName : _Password).Focus();
        }

        /// <summary>
        /// Shows the prompt on the thread of <paramref name="context"/> (the UI thread) and, when the user confirms,
        /// hands back the entered user name and password; false when the user cancels.
        /// </summary>
        public static bool GetCredentials(ref string username, ref string password, SynchronizationContext context, string prompt)
        {
            // Ref parameters cannot be captured by the lambda, so it works on copies; the caller's
            // values change only when the user confirms.
            string enteredUser = username;
            string enteredPassword = password;
            bool accepted = false;

            SendOrPostCallback ask = state =>
            {
                using (var form = new SACredentialsForm(prompt, enteredUser))
                {
                    // Cancel or closing the window leaves accepted false, so username and password
                    // come back as they were passed in.
                    if (form.ShowDialog() != DialogResult.OK) return;
                    enteredUser = form._UserName.Text;
                    enteredPassword = form._Password.Text;
                    accepted = true;
                }
            };

            // Send blocks until the dialog closes on the context's thread; with no context, or
            // when already on it, the dialog opens on the calling thread.
            if (context != null && context != SynchronizationContext.Current)
                context.Send(ask, null);
            else
                ask(null);

            if (!accepted) return false;
            username = enteredUser;
            password = enteredPassword;
            return true;
        }

        /// <summary>
        /// The program keeps no built-in server passwords to try, so the user is always asked.
        /// </summary>
        public static bool GetCredentials(ref string username, ref string password, SynchronizationContext context, string prompt, bool tryVELVATECPasswords)
        {
            return GetCredentials(ref username, ref password, context, prompt);
        }
    }
}
