using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Road.OM;

namespace VELVATEC.Roadsoft.LDC.Road
{
    /// <summary>
    /// Adds a distress to a URCI sample: its type, severity and quantity, with the density and deduct value computed
    /// from the sample's area, written to URCI_SampleData on OK.
    /// </summary>
    public class URCIAddDistressForm : Form
    {
        private readonly URCISample _Sample;
        private readonly ComboBox _DistressTypeComboBox;
        private readonly ComboBox _SeverityComboBox;
        private readonly NumericUpDown _QuantityUpDown;
        private readonly Label _CalculationLabel;

        public URCIAddDistressForm(URCISample sample)
        {
            _Sample = sample;
            Text = "Add New Distress";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            _DistressTypeComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
            _DistressTypeComboBox.Items.AddRange(Enum.GetValues(typeof(URCI_DistressType)).Cast<object>().Where(v => (URCI_DistressType)v != URCI_DistressType.Undefined).ToArray());
            _DistressTypeComboBox.SelectedIndex = 0;
            _SeverityComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
            _SeverityComboBox.Items.AddRange(new object[] { URCI_Severity.Low, URCI_Severity.Med, URCI_Severity.High });
            _SeverityComboBox.SelectedIndex = 0;
            _QuantityUpDown = new NumericUpDown { DecimalPlaces = 1, Maximum = 99999, Width = 220 };
            _CalculationLabel = new Label { AutoSize = true };

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            okButton.Click += (s, e) => AddDistress();

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            layout.Controls.Add(new Label { Text = "Distress:", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(_DistressTypeComboBox);
            layout.Controls.Add(new Label { Text = "Severity:", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(_SeverityComboBox);
            layout.Controls.Add(new Label { Text = "Quantity:", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(_QuantityUpDown);
            layout.Controls.Add(new Label());
            layout.Controls.Add(_CalculationLabel);
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            layout.Controls.Add(buttons);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);
            AcceptButton = okButton;
            CancelButton = cancelButton;

            _DistressTypeComboBox.SelectedIndexChanged += (s, e) => UpdateCalculation();
            _SeverityComboBox.SelectedIndexChanged += (s, e) => UpdateCalculation();
            _QuantityUpDown.ValueChanged += (s, e) => UpdateCalculation();
            UpdateCalculation();
        }

        private URCI_DistressType DistressType => (URCI_DistressType)_DistressTypeComboBox.SelectedItem;

        private URCI_Severity Severity => (URCI_Severity)_SeverityComboBox.SelectedItem;

        /// <summary>
        /// Ruts are rated by the deduct value of their quantity, but their density is kept at 0 (as the sample form does).
        /// </summary>
        private double Density => DistressType == URCI_DistressType.Rutting ? 0 : URCIUtils.GetDensity(_Sample.Area, (double)_QuantityUpDown.Value);

        private short DeductValue => URCIUtils.GetDeductValue(DistressType, Severity, _Sample.Area, (double)_QuantityUpDown.Value);

        private void UpdateCalculation()
        {
            _CalculationLabel.Text = string.Format("Density: {0:0.0} - Deduct Value: {1}", Density, DeductValue);
        }

        private void AddDistress()
        {
            VELVATEC.Common.DB.DALUtils.Inline.ExecuteNonQuery(DAL.OMDAL.ConnectionProvider,
                "INSERT INTO URCI_SampleData (SampleID, DistressType, Severity, Quantity, Density, DeductValue) VALUES (@SampleID, @DistressType, @Severity, @Quantity, @Density, @DeductValue)",
                "@SampleID", _Sample.ID, "@DistressType", (short)DistressType, "@Severity", URCIUtils.GetDBSeverity(Severity),
                "@Quantity", _QuantityUpDown.Value, "@Density", (decimal)Density, "@DeductValue", DeductValue);
        }
    }
}
