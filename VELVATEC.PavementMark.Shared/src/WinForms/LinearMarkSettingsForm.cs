using System;
using System.Drawing;
using System.Windows.Forms;
using VELVATEC.PavementMark.Shared.Linear;
using VELVATEC.Roadsoft.LDC.Core;

namespace VELVATEC.PavementMark.Shared.WinForms
{
    /// <summary>
    /// The linear marking module's settings, opened by the main window's Defaults command. OK writes them to
    /// LinearMarkSettings and saves; Cancel leaves them as they were.
    /// </summary>
    public class LinearMarkSettingsForm : Form
    {
        private readonly CheckBox _SyncMapCheckBox = new CheckBox { Text = "Sync map with module", AutoSize = true };
        private readonly CheckBox _ReferenceIsFeetCheckBox = new CheckBox { Text = "Reference distances in feet", AutoSize = true };
        /// <summary>
        /// Minimum stays at its default of 0, so the accepted range is 0 to 9999 with three
        /// decimals.
        /// </summary>
        private readonly NumericUpDown _ReferenceMilepointUpDown = new NumericUpDown { DecimalPlaces = 3, Maximum = 9999, Width = 100 };
        private readonly CheckBox _ResetLayoutCheckBox = new CheckBox { Text = "Reset the window layout", AutoSize = true };

        public LinearMarkSettingsForm(LDCManager ldcManager)
        {
            Text = "Linear Pavement Marking Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 190);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 152) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(236, 152) };
            // Ok_Click runs before the dialog closes with OK, so the values are written and saved
            // first. Cancel has no handler and writes nothing.
            ok.Click += Ok_Click;
            AcceptButton = ok;
            CancelButton = cancel;

            _SyncMapCheckBox.Location = new Point(12, 12);
            _ReferenceIsFeetCheckBox.Location = new Point(12, 40);
            var milepointLabel = new Label { Text = "Reference milepoint", AutoSize = true, Location = new Point(12, 72) };
            _ReferenceMilepointUpDown.Location = new Point(150, 70);
            _ResetLayoutCheckBox.Location = new Point(12, 104);
            Controls.AddRange(new Control[] { _SyncMapCheckBox, _ReferenceIsFeetCheckBox, milepointLabel, _ReferenceMilepointUpDown, _ResetLayoutCheckBox, ok, cancel });

            _SyncMapCheckBox.Checked = LinearMarkSettings.SyncMapWithModule;
            _ReferenceIsFeetCheckBox.Checked = LinearMarkSettings.ReferenceIsFeet;
            // Setting Value outside 0..9999 throws ArgumentOutOfRangeException, so the stored
            // milepoint is clamped first. For example, -5 shows as 0 and 12000.5 shows as 9999.
            _ReferenceMilepointUpDown.Value = Math.Min(_ReferenceMilepointUpDown.Maximum, Math.Max(0, (decimal)LinearMarkSettings.ReferenceMilepoint));
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            LinearMarkSettings.SyncMapWithModule = _SyncMapCheckBox.Checked;
            LinearMarkSettings.ReferenceIsFeet = _ReferenceIsFeetCheckBox.Checked;
            LinearMarkSettings.ReferenceMilepoint = (double)_ReferenceMilepointUpDown.Value;
            if (_ResetLayoutCheckBox.Checked)
            {
                // Copies the saved default layout over the current one. Left unchecked, the
                // current layout is kept.
                LinearMarkSettings.DockPanelStateXML = LinearMarkSettings.DefaultDockPanelStateXML;
            }
            LinearMarkSettings.Save();
        }
    }
}
