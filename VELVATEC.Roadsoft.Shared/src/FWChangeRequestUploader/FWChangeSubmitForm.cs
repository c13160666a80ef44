using System;
using System.Drawing;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Shared.OM;

namespace DALRINOR.Roadsoft.FWChangeRequestUploader
{
    /// <summary>
    /// Asks for the contact details sent with a correction request. OK (with a first and last name and an e-mail
    /// address) copies them into the contact; Cancel leaves it unchanged.
    /// </summary>
    public class FWChangeSubmitForm : Form
    {
        private readonly FWChangeContactInfo _ContactInfo;
        private readonly TextBox _FirstName = new TextBox();
        private readonly TextBox _LastName = new TextBox();
        private readonly TextBox _Email = new TextBox();
        private readonly TextBox _Employer = new TextBox();

        public FWChangeSubmitForm(FWChangeContactInfo contactInfo)
        {
            // A null contact throws before any control is built.
            _ContactInfo = contactInfo ?? throw new ArgumentNullException(nameof(contactInfo));
            Text = "Submit Map Correction Request";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Padding = new Padding(8);

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            AddRow(layout, "First name:", _FirstName, contactInfo.FirstName);
            AddRow(layout, "Last name:", _LastName, contactInfo.LastName);
            AddRow(layout, "E-mail:", _Email, contactInfo.Email);
            AddRow(layout, "Employer:", _Employer, contactInfo.Employer);

            var ok = new Button { Text = "Submit", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // After the four AddRow calls RowCount is 4, so the buttons go into row 4, spanning
            // both columns.
            layout.Controls.Add(buttons, 0, layout.RowCount);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private static void AddRow(TableLayoutPanel layout, string caption, TextBox box, string value)
        {
            // The post-increment returns the old count, so the first field lands in row 0 and the
            // panel grows by one row per call.
            int row = layout.RowCount++;
            layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            box.Text = value ?? string.Empty;
            // Only the width is fixed; the height stays the text box's own.
            box.Size = new Size(260, box.Height);
            layout.Controls.Add(box, 1, row);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Checks run only on Submit. Cancel closes without them and leaves the contact
            // unchanged.
            if (DialogResult == DialogResult.OK)
            {
                // Checked in order, and only the first problem is shown. The e-mail check only
                // requires an "@", so "a@" passes.
                string problem = _FirstName.Text.Trim().Length == 0 ? "Please enter your first name."
                    : _LastName.Text.Trim().Length == 0 ? "Please enter your last name."
                    : !_Email.Text.Trim().Contains("@") ? "Please enter a valid e-mail address."
                    : null;
                if (problem != null)
                {
                    MessageBox.Show(this, problem, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Keeps the dialog open so the user can correct the field.
                    e.Cancel = true;
                    return;
                }
                // Values are stored trimmed; Employer is not required and may be stored empty.
                _ContactInfo.FirstName = _FirstName.Text.Trim();
                _ContactInfo.LastName = _LastName.Text.Trim();
                _ContactInfo.Email = _Email.Text.Trim();
                _ContactInfo.Employer = _Employer.Text.Trim();
            }
            base.OnFormClosing(e);
        }
    }
}
