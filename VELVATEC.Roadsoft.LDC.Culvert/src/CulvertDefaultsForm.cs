using System;
using System.Windows.Forms;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
    /// <summary>
    /// "Culvert Defaults": the values a new culvert gets when Use Defaults is on (the CULV_Defaults row), saved with
    /// the Save button.
    /// </summary>
    internal class CulvertDefaultsForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// There is one defaults object for the form's lifetime. The grid writes edits straight
        /// into it, and Save and the closing prompt both act on it.
        /// </summary>
        private readonly CulvertDefault _CulvertDefault = new CulvertDefault();
        private readonly VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid { Dock = DockStyle.Fill };
        private readonly Button _SaveButton = new Button { Text = "Save", Dock = DockStyle.Bottom, Image = VELVATEC.Roadsoft.Shared.Properties.Resources.disk, TextImageRelation = TextImageRelation.ImageBeforeText };

        public CulvertDefaultsForm()
        {
            Text = TabText = "Culvert Defaults";
            CloseButton = false;
            CloseButtonVisible = false;
            Controls.Add(_SmartPropertyGrid);
            Controls.Add(_SaveButton);
            _SaveButton.Click += SaveButton_Click;
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            PopulateGrid();
        }

        /// <summary>
        /// The label and description come from attributes on the named CulvertDefault property.
        /// Renaming that property means changing the string passed here.
        /// </summary>
        private PropertyEnumerator Append(PropertyEnumerator parent, string property, params Attribute[] attributes)
        {
            return _SmartPropertyGrid.AppendProperty(parent, 0,
                DALRINOR.WinForms.Controls.Utilities.GetDisplayAttribute(_CulvertDefault, property), _CulvertDefault, property,
                DALRINOR.WinForms.Controls.Utilities.GetDescriptionAttribute(_CulvertDefault, property), attributes);
        }

        /// <summary>
        /// The value and its unit are separate properties but are edited in one row through the
        /// "editunit" feel.
        /// </summary>
        private void AppendWithUnit(PropertyEnumerator parent, string property, string unitProperty)
        {
            PropertyEnumerator propEnum = Append(parent, property);
            propEnum.Property.AddValue("unit", _CulvertDefault, unitProperty, null);
            propEnum.Property.Look = new PropertyUnitLook();
            propEnum.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("editunit");
        }

        private void PopulateGrid()
        {
            PropertyEnumerator use = _SmartPropertyGrid.AppendRootCategory(0, "Defaults");
            // The flag is shown as Yes/No rather than as a raw boolean.
            Append(use, "UseDefaults").Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });

            PropertyEnumerator location = _SmartPropertyGrid.AppendRootCategory(0, "Culvert Location");
            // The choices come from the waterway lookup, so the grid shows lookup text instead of
            // the stored value.
            Append(location, "Waterway", new PropertyValueDisplayedAsAttribute(false, Lookups.WaterwayLookup.ToArray()));

            PropertyEnumerator info = _SmartPropertyGrid.AppendRootCategory(0, "Culvert Information");
            // The description is limited to 50 characters.
            Append(info, "Description").Property.Value.Validator = new PropertyValidatorStringLength(50);
            Append(info, "Material");
            Append(info, "MaterialSubtype", new PropertyValueDisplayedAsAttribute(false, Lookups.MaterialSubtypeLookup.ToArray()));
            Append(info, "Shape");
            Append(info, "NumberOfCulverts");
            Append(info, "SkewAngle");
            Append(info, "EntranceStructure", new PropertyValueDisplayedAsAttribute(false, Lookups.EndStructureLookup.ToArray()));
            Append(info, "ExitStructure", new PropertyValueDisplayedAsAttribute(false, Lookups.EndStructureLookup.ToArray()));
            AppendWithUnit(info, "Height", "HeightUnit");
            AppendWithUnit(info, "Width", "WidthUnit");
            AppendWithUnit(info, "Length", "LengthUnit");
            AppendWithUnit(info, "Span", "SpanUnit");
            AppendWithUnit(info, "Rise", "RiseUnit");
            AppendWithUnit(info, "DepthOfCover", "DepthOfCoverUnit");

            // Miscellaneous is nested under Culvert Information, not added as a root category.
            PropertyEnumerator misc = _SmartPropertyGrid.AppendSubCategory(info, 0, "Miscellaneous");
            Append(misc, "IsWetlandProtectionAct").Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });
            Append(misc, "IsInlandLakesAct").Property.Value.ResetDisplayedValues(new string[] { "Yes", "No" });

            // The label column is sized only after every row has been appended.
            _SmartPropertyGrid.AdjustLabelColumn();
            _SmartPropertyGrid.Refresh();
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A failed save is shown to the user and the form stays as it is.
                _CulvertDefault.Save();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The prompt appears only when there are unsaved changes. Answering No closes the form
            // without saving them.
            if (_CulvertDefault.DataChanged && MessageBox.Show(this, "Save the culvert defaults?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                _CulvertDefault.Save();
            base.OnFormClosing(e);
        }
    }
}
