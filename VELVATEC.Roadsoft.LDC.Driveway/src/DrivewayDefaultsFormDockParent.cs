using System;
using System.Drawing;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Driveway.OM;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.LDC.Driveway
{
    /// <summary>
    /// "Driveway Defaults": the field visibility and the values a new driveway gets when the defaults are in use.
    /// OK keeps the defaults in LDCSettings.DrivewayDefault and the Use Defaults choice in the LDC settings.
    /// </summary>
    internal class DrivewayDefaultsFormDockParent : RSLDCBaseForm
    {
        private readonly DrivewayDataManager _DrivewayDataManager;
        /// <summary>
        /// The defaults are loaded from the settings. The grid edits this object, and only OK saves
        /// it.
        /// </summary>
        private readonly DrivewayDefault _Default;
        private readonly DockPanel _DockPanel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingWindow };
        private readonly DrivewayFieldSettingsForm _FieldSettingsForm;
        /// <summary>
        /// This hosts the defaults grid and the checkbox. It is docked beside the field settings
        /// form.
        /// </summary>
        private readonly RSLDCBaseDockableForm _DefaultsForm = new RSLDCBaseDockableForm { Text = "Driveway Defaults", TabText = "Driveway Defaults", CloseButton = false, CloseButtonVisible = false };
        private readonly VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid { Dock = DockStyle.Fill };
        private readonly CheckBox _UseDefaultsCheckBox = new CheckBox { Text = "Use defaults for new driveways", AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(4) };

        public DrivewayDefaultsFormDockParent(DrivewayDataManager drivewayDataManager)
        {
            _DrivewayDataManager = drivewayDataManager;
            _Default = new DrivewayDefault(drivewayDataManager.LDCManager.Settings);
            Text = "Driveway Defaults";
            Icon = Properties.Resources.DrivewayIcon16;
            ClientSize = new Size(420, 560);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Image = VELVATEC.Roadsoft.Shared.Properties.Resources.accept, AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Image = VELVATEC.Roadsoft.Shared.Properties.Resources.cancel, AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(_DockPanel);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;

            // The checkbox starts from the data manager's current Use Defaults choice.
            _UseDefaultsCheckBox.Checked = drivewayDataManager.UseDefaults;
            _DefaultsForm.Controls.Add(_SmartPropertyGrid);
            _DefaultsForm.Controls.Add(_UseDefaultsCheckBox);
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            PopulateDefaultsGrid();
            _FieldSettingsForm = new DrivewayFieldSettingsForm(drivewayDataManager.LDCManager);

            Load += (s, e) =>
            {
                _FieldSettingsForm.Show(_DockPanel, DockState.Document);
                _DefaultsForm.Show(_DockPanel, DockState.Document);
            };
            FormClosing += DrivewayDefaultsFormDockParent_FormClosing;
        }

        private void PopulateDefaultsGrid()
        {
            PropertyEnumerator root = _SmartPropertyGrid.AppendRootCategory(0, "Driveway");
            _SmartPropertyGrid.AppendProperty(root, 0, "Drive Type", _Default, "DriveType", "",
                new PropertyValueDisplayedAsAttribute(false, Lookups.DriveTypeLookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(root, 0, "Surface Type", _Default, "SurfaceType", "",
                new PropertyValueDisplayedAsAttribute(false, Lookups.DrivewaySurfaceTypeLookup.ToArray()));
            // The parcel number is limited to 50 characters.
            _SmartPropertyGrid.AppendProperty(root, 0, "Parcel No.", _Default, "ParcelNumber", "").Property.Value.Validator = new PropertyValidatorStringLength(50);
            // The permit number is limited to 20 characters.
            _SmartPropertyGrid.AppendProperty(root, 0, "Permit No.", _Default, "PermitNumber", "").Property.Value.Validator = new PropertyValidatorStringLength(20);

            // The culvert defaults are a nested object, edited in place within the same defaults
            // object.
            VELVATEC.Roadsoft.Driveway.OM.Culvert culvert = _Default.Culvert;
            PropertyEnumerator culvertCategory = _SmartPropertyGrid.AppendRootCategory(0, "Culvert");
            _SmartPropertyGrid.AppendProperty(culvertCategory, 0, "Culvert Type", culvert, "Type", "",
                new PropertyValueDisplayedAsAttribute(false, Lookups.CulvertTypeLookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(culvertCategory, 0, "Entrance Structure", culvert, "EntranceStructure", "",
                new PropertyValueDisplayedAsAttribute(false, Lookups.EndStructureLookup.ToArray()));
            _SmartPropertyGrid.AppendProperty(culvertCategory, 0, "Exit Structure", culvert, "ExitStructure", "",
                new PropertyValueDisplayedAsAttribute(false, Lookups.EndStructureLookup.ToArray()));
            PropertyEnumerator size = _SmartPropertyGrid.AppendProperty(culvertCategory, 0, "Size", culvert, "SizeString", "");
            // The size must fit in a short between 0 and 9999.
            size.Property.Value.Validator = new PropertyValidatorMinMaxEx((short)0, (short)9999);
            // The size unit is kept in SizeUnit but edited in the same row as the size.
            size.Property.AddValue("unit", culvert, "SizeUnit");
            size.Property.Look = new PropertyUnitLook();
            size.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
            _SmartPropertyGrid.AppendProperty(culvertCategory, 0, "Condition", culvert, "Condition", "");

            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }

        private void DrivewayDefaultsFormDockParent_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Only OK stores the defaults. Cancel leaves the edited defaults object unsaved.
                if (DialogResult == DialogResult.OK)
                {
                    _Default.Save();
                    // The choice is set on both the data manager and the settings. The manager
                    // uses it for the current session, and the settings keep it after saving.
                    _DrivewayDataManager.UseDefaults = _UseDefaultsCheckBox.Checked;
                    _DrivewayDataManager.LDCManager.Settings.UseDrivewayDefaults = _UseDefaultsCheckBox.Checked;
                    // The manager's cached defaults are replaced with a fresh load from the
                    // settings, so the next new driveway gets the new values.
                    _DrivewayDataManager.DefaultDriveway = new DrivewayDefault(_DrivewayDataManager.LDCManager.Settings);
                }
                // The settings file is written whichever button closed the dialog.
                _DrivewayDataManager.LDCManager.Settings.Save(LDC.Core.LDCManager.SettingsPath);
                // The docked forms are closed here. Errors are shown, but the close is not
                // cancelled.
                _FieldSettingsForm.Close();
                _DefaultsForm.Close();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
    }
}
