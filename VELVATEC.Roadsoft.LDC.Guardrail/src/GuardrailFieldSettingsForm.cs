/*
 * Shows a property grid where each guardrail field is a Visible/Hidden checkbox bound to a
 * property of `_LDCManager.Settings.GuardrailFields`. The constructor lays out the controls,
 * styles the grid, stores the manager and then fills the grid, in that order.
 * `PopulateGuardrailGrid` clears the grid and rebuilds every row, so it can be called again to
 * redraw the rows from the current settings. The rows fall into two root categories, "Guardrail
 * Identification" and "Guardrail Specifications", and the second one holds a "Miscellaneous"
 * subcategory with the Memo row. Each row follows the same steps: append, set the checkbox feel,
 * set the checkbox look, set the displayed strings.
 */
using System.Drawing;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.LDC.Core;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Guardrail.OM;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    /// <summary>
    /// Class that allows the user to select which fields are visible on the guardrail form.
    /// </summary>
    internal class GuardrailFieldSettingsForm : RSLDCBaseDockableForm
    {
        /// <summary>
        /// Supplies `Settings.GuardrailFields`, the object every grid row reads and writes. It is
        /// set only in the constructor.
        /// </summary>
        private LDCManager _LDCManager;

        private System.ComponentModel.IContainer components;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        private System.Windows.Forms.TableLayoutPanel _RooTTableLayoutPanel;

        public GuardrailFieldSettingsForm(LDCManager ldcManager)
        {
            InitializeComponent();

            // The style is applied before any rows exist, so every row appended later is drawn
            // with it.
            SmartPropertyGridExtensions.SetStyle(_SmartPropertyGrid, SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            // `_LDCManager` must be assigned before `PopulateGuardrailGrid` runs, because every
            // `AppendProperty` call dereferences `_LDCManager.Settings`.
            _LDCManager = ldcManager;
            PopulateGuardrailGrid();
        }

        public void PopulateGuardrailGrid()
        {
            // Clearing first means repeated calls rebuild the rows instead of adding a second copy
            // of each one.
            _SmartPropertyGrid.Clear();

            PropertyEnumerator root = _SmartPropertyGrid.AppendRootCategory(0, "Guardrail Identification");

            // The string after the target object names the `GuardrailFields` property that the row
            // is bound to. It must match that property's name exactly, while the label before the
            // target is only the text shown.
            PropertyEnumerator pe0 = _SmartPropertyGrid.AppendProperty(root, 0, "User Guardrail ID", _LDCManager.Settings.GuardrailFields, "UserGrailID", "");
            // A row only shows a checkbox if it has both the "checkbox" feel, which handles
            // editing, and a `PropertyCheckboxLook`, which handles drawing; every row below
            // repeats this pair.
            pe0.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pe0.Property.Value.Look = new PropertyCheckboxLook();
            // Replaces the text shown for the checkbox's two states with "Visible" and "Hidden".
            pe0.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator pe1 = _SmartPropertyGrid.AppendProperty(root, 0, "Side of St.", _LDCManager.Settings.GuardrailFields, "SideOfStreet", "");
            pe1.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pe1.Property.Value.Look = new PropertyCheckboxLook();
            pe1.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator pe2 = _SmartPropertyGrid.AppendProperty(root, 0, "Milepoint", _LDCManager.Settings.GuardrailFields, "Milepoint", "");
            pe2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pe2.Property.Value.Look = new PropertyCheckboxLook();
            pe2.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator pe3 = _SmartPropertyGrid.AppendProperty(root, 0, "GPS Information", _LDCManager.Settings.GuardrailFields, "GPSInformation", "");
            pe3.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pe3.Property.Value.Look = new PropertyCheckboxLook();
            pe3.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            // Reusing `root` for the second category makes every `AppendProperty` call after this
            // one attach under "Guardrail Specifications".
            root = _SmartPropertyGrid.AppendRootCategory(0, "Guardrail Specifications");

            // Rows appear in the order they are appended, not in variable-name order, so "User
            // Length" (`pe5`) appears above "Calc. Length" (`pe4`).
            PropertyEnumerator pe5 = _SmartPropertyGrid.AppendProperty(root, 0, "User Length", _LDCManager.Settings.GuardrailFields, "LengthUser", "");
            pe5.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pe5.Property.Value.Look = new PropertyCheckboxLook();
            pe5.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator pe4 = _SmartPropertyGrid.AppendProperty(root, 0, "Calc. Length", _LDCManager.Settings.GuardrailFields, "LengthCalculated", "");
            pe4.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pe4.Property.Value.Look = new PropertyCheckboxLook();
            pe4.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator pe6 = _SmartPropertyGrid.AppendProperty(root, 0, "Description", _LDCManager.Settings.GuardrailFields, "Description", "");
            pe6.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pe6.Property.Value.Look = new PropertyCheckboxLook();
            pe6.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator pe7 = _SmartPropertyGrid.AppendProperty(root, 0, "Date Installed", _LDCManager.Settings.GuardrailFields, "DateBuilt", "");
            pe7.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pe7.Property.Value.Look = new PropertyCheckboxLook();
            pe7.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator pe8 = _SmartPropertyGrid.AppendProperty(root, 0, "Date Inventoried", _LDCManager.Settings.GuardrailFields, "DateInventoried", "");
            pe8.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pe8.Property.Value.Look = new PropertyCheckboxLook();
            pe8.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator pe9 = _SmartPropertyGrid.AppendProperty(root, 0, "Approach Terminal", _LDCManager.Settings.GuardrailFields, "ApproachEnd", "");
            pe9.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pe9.Property.Value.Look = new PropertyCheckboxLook();
            pe9.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator peAF = _SmartPropertyGrid.AppendProperty(root, 0, "Approach Flared", _LDCManager.Settings.GuardrailFields, "IsApproachFlared", "");
            peAF.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            peAF.Property.Value.Look = new PropertyCheckboxLook();
            peAF.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            // Unlike the other rows, this one also passes a displayed-as attribute built from
            // `Lookups.EndLookup`. The `ResetDisplayedValues` call below then sets its displayed
            // strings to the same Visible/Hidden pair as the rest.
            PropertyEnumerator pea = _SmartPropertyGrid.AppendProperty(root, 0, "Departing Terminal", _LDCManager.Settings.GuardrailFields, "DepartingEnd", "",
                                                                        new PropertyValueDisplayedAsAttribute(false, Lookups.EndLookup.ToArray()));
            pea.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pea.Property.Value.Look = new PropertyCheckboxLook();
            pea.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator peDF = _SmartPropertyGrid.AppendProperty(root, 0, "Departing Flared", _LDCManager.Settings.GuardrailFields, "IsDepartingFlared", "");
            peDF.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            peDF.Property.Value.Look = new PropertyCheckboxLook();
            peDF.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator peb = _SmartPropertyGrid.AppendProperty(root, 0, "Lateral Offset", _LDCManager.Settings.GuardrailFields, "LateralOffset", "");
            peb.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            peb.Property.Value.Look = new PropertyCheckboxLook();
            peb.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator pec = _SmartPropertyGrid.AppendProperty(root, 0, "Ground Clearance", _LDCManager.Settings.GuardrailFields, "Clearance", "");
            pec.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pec.Property.Value.Look = new PropertyCheckboxLook();
            pec.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator ped = _SmartPropertyGrid.AppendProperty(root, 0, "Rail Height", _LDCManager.Settings.GuardrailFields, "RailHeight", "");
            ped.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            ped.Property.Value.Look = new PropertyCheckboxLook();
            ped.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator pee = _SmartPropertyGrid.AppendProperty(root, 0, "Post Spacing", _LDCManager.Settings.GuardrailFields, "PostSpacing", "");
            pee.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pee.Property.Value.Look = new PropertyCheckboxLook();
            pee.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator pef = _SmartPropertyGrid.AppendProperty(root, 0, "Reflector Count", _LDCManager.Settings.GuardrailFields, "ReflectorCount", "");
            pef.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pef.Property.Value.Look = new PropertyCheckboxLook();
            pef.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            PropertyEnumerator peg = _SmartPropertyGrid.AppendProperty(root, 0, "Has Reflectors", _LDCManager.Settings.GuardrailFields, "HasReflectors", "");
            peg.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            peg.Property.Value.Look = new PropertyCheckboxLook();
            peg.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });

            // The subcategory sits inside the Specifications root, so the Memo row below nests one
            // level deeper than the other rows.
            PropertyEnumerator ph = _SmartPropertyGrid.AppendSubCategory(root, 0, "Miscellaneous");

            PropertyEnumerator pef2 = _SmartPropertyGrid.AppendProperty(ph, 0, "Memo", _LDCManager.Settings.GuardrailFields, "Memo", "");
            pef2.Property.Feel = _SmartPropertyGrid.GetRegisteredFeel("checkbox");
            pef2.Property.Value.Look = new PropertyCheckboxLook();
            pef2.Property.Value.ResetDisplayedValues(new string[] { "Visible", "Hidden" });


            // Run after all rows exist, so the label column is sized to the full set of labels
            // before the grid repaints.
            this._SmartPropertyGrid.AdjustLabelColumn();
            this._SmartPropertyGrid.Refresh();




        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid fills the first cell of a one-column, two-row table layout that fills the form,
        /// with labels taking a quarter of the width. Tab-key navigation and tooltips on labels and
        /// values are turned on. The form's close button is turned off, and its text, "Guardrail
        /// Field Visibility", is the title shown when it is docked in the defaults window.
        /// </summary>
        private void InitializeComponent()
        {
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            this._RooTTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this._RooTTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // _SmartPropertyGrid
            //
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.LabelColumnWidthRatio = 0.25;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(3, 3);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.TabKey;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(286, 484);
            this._SmartPropertyGrid.TabIndex = 22;
            this._SmartPropertyGrid.TabKeyNavigationMode = VisualHint.SmartPropertyGrid.PropertyGrid.TabKeyNavigationModes.TabKeyWithAutoFocus;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
            //
            // _RooTTableLayoutPanel
            //
            this._RooTTableLayoutPanel.ColumnCount = 1;
            this._RooTTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTTableLayoutPanel.Controls.Add(this._SmartPropertyGrid, 0, 0);
            this._RooTTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RooTTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RooTTableLayoutPanel.Name = "_RooTTableLayoutPanel";
            this._RooTTableLayoutPanel.RowCount = 2;
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RooTTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RooTTableLayoutPanel.Size = new System.Drawing.Size(292, 490);
            this._RooTTableLayoutPanel.TabIndex = 29;
            //
            // GuardrailFieldSettingsForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 490);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._RooTTableLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GuardrailFieldSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Guardrail Field Visibility";
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this._RooTTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
