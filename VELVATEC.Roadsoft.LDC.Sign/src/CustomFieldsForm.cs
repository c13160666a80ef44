/*
 * Shows the custom fields of either the current support or the current sign in a docked property
 * grid, with the choice fixed by the isSupport flag. The constructor builds a grid model from the
 * matching add-on type. The grid is filled when the form is first shown and again whenever the
 * data manager raises the selection event for that same mode. Selection handlers are attached
 * through the DataManager property and detached on dispose by setting it to null.
 */
using System;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using WeifenLuo.WinFormsUI.Docking;
using VisualHint.SmartPropertyGrid;
using System.Diagnostics;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace VELVATEC.Roadsoft.LDC.Sign
{
    public class CustomFieldsForm : RSLDCBaseDockableForm
    {
        public CustomFieldsForm(SignDataManager signDataManager, bool isSupport)
        {
            this.InitializeComponent();
            // Set before DataManager and Text so the handlers, the caption and BuildModel all see
            // the right mode.
            _IsSupport = isSupport;
            this.DataManager = signDataManager;

            this._SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            if (_IsSupport)
            {
                this.Text = "Support Custom Fields";
            }
            else
            {
                this.Text = "Sign Custom Fields";
            }

            // Runs after Text is set because the model is named from this.Text.
            this.BuildModel();
        }

        private SignDataManager DataManager
        {
            get { return _SignDataManager; }
            set
            {
                // Reassigning the same manager does nothing, so handlers are never attached twice;
                // for a different manager, the old one's handlers are removed before the new one's
                // are added.
                if (!ReferenceEquals(_SignDataManager, value))
                {
                    if (_SignDataManager != null)
                    {
                        _SignDataManager.SupportSelectionChanged -= this._SignDataManager_SupportSelectionChanged;
                        _SignDataManager.SignSelectionChanged -= _SignDataManager_SignSelectionChanged;
                    }
                    this._SignDataManager = value;
                    if (_SignDataManager != null)
                    {
                        _SignDataManager.SupportSelectionChanged += this._SignDataManager_SupportSelectionChanged;
                        _SignDataManager.SignSelectionChanged += _SignDataManager_SignSelectionChanged;
                    }
                }
            }
        }

        public VisualHint.SmartPropertyGrid.PropertyGrid PropertyGrid
        {
            get { return this._SmartPropertyGrid; }
        }

        private SupportCustomFieldsAddOn SupportInstanceData
        {
            get { return _SupportInstanceData; }
            set
            {
                if (!ReferenceEquals(_SupportInstanceData, value))
                {
                    _SupportInstanceData = value;
                }
            }
        }

        private SignCustomFieldsAddOn SignInstanceData
        {
            get { return _SignInstanceData; }
            set
            {
                if (!ReferenceEquals(_SignInstanceData, value))
                {
                    _SignInstanceData = value;
                }
            }
        }

        private void _SignDataManager_SupportSelectionChanged(object sender, EventArgs e)
        {
            // Only the support-mode form reacts; the sign-mode form waits for
            // SignSelectionChanged.
            if (_IsSupport)
            {
                this.PopulateData();
            }
        }

        private void _SignDataManager_SignSelectionChanged(object sender, EventArgs e)
        {
            if (!_IsSupport)
            {
                this.PopulateData();
            }
        }

        private void Form_Shown(object sender, EventArgs e)
        {
            this.PopulateData();
        }

        private void PopulateData()
        {
            // Clearing first means the grid stays empty when there is no current support.
            this._SmartPropertyGrid.Clear();
            //support is null when no supports in project
            if (this.DataManager.CurrentSupport == null)
            {
                // This check applies in sign mode too, so a sign-mode form shows nothing when the
                // project has no support.
                return;
            }

            try
            {
                if (_IsSupport)
                {
                    // The model's instance properties come from the entity's custom data before
                    // BuildFromModel binds the grid to that same add-on object.
                    this._LocalModel.InstanceProperties = ((IInstanceDataEntity)this._SignDataManager.CurrentSupport.CustomFields).CustomData.CustomFields;
                    this.SupportInstanceData = this._SignDataManager.CurrentSupport.CustomFields;
                    this._SmartPropertyGrid.BuildFromModel(this._LocalModel, this._SignDataManager.CurrentSupport.CustomFields, true);
                }
                else
                {
                    this._LocalModel.InstanceProperties = ((IInstanceDataEntity)this._SignDataManager.CurrentSign.CustomFields).CustomData.CustomFields;
                    this.SignInstanceData = this._SignDataManager.CurrentSign.CustomFields;
                    this._SmartPropertyGrid.BuildFromModel(this._LocalModel, this._SignDataManager.CurrentSign.CustomFields, true);
                }
                // Unlocks the columns so AdjustLabelColumn can size the label column, then locks
                // them again.
                this._SmartPropertyGrid.ColumnsLock = false;
                this._SmartPropertyGrid.AdjustLabelColumn();
                this._SmartPropertyGrid.ColumnsLock = true;
            }
            catch (Exception ex)
            {
                // Errors while binding are shown to the user instead of propagating to the event
                // source.
                CommonUtils.DisplayException(ex, this);
            }
        }

        private void BuildModel()
        {
            if (_IsSupport)
            {
                // The model is built from the add-on type; PopulateData later sets its
                // InstanceProperties from the current entity.
                this._LocalModel = typeof(SupportCustomFieldsAddOn).BuildModelForView(canDynamicallyExtendType: true, EditorCategoryName: "", OverrideModelName: this.Text);
            }
            else
            {
                this._LocalModel = typeof(SignCustomFieldsAddOn).BuildModelForView(canDynamicallyExtendType: true, EditorCategoryName: "", OverrideModelName: this.Text);
            }

        }

        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (this._SignDataManager != null)
                {
                    try
                    {
                        if (_SignDataManager != null)
                        {
                            // Setting the property to null detaches both selection handlers, so
                            // the manager stops calling into a disposed form; any failure here is
                            // traced and ignored.
                            this.DataManager = null;
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") unhooking _SignDataManager.SelectionChanged: " + ex.ToString(), typeof(CustomFieldsForm).Name);
                    }
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomFieldsForm));
            this._DockPanel = new DockPanel();
            this._SmartPropertyGrid = new PropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();

            // _DockPanel
            this._DockPanel.Dock = DockStyle.Fill;
            this._DockPanel.DockBackColor = System.Drawing.SystemColors.Control;
            this._DockPanel.Location = new System.Drawing.Point(0, 0);
            this._DockPanel.Name = "_DockPanel";
            this._DockPanel.Size = new System.Drawing.Size(468, 609);
            this._DockPanel.TabIndex = 5;

            // _SmartPropertyGrid
            this._SmartPropertyGrid.BorderStyle = BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.CommentsVisibility = true;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.LabelColumnWidthRatio = 0.2D;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this._SmartPropertyGrid.Margin = new Padding(3, 4, 3, 4);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = PropertyGrid.NavigationKeyModes.Enter;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(468, 609);
            this._SmartPropertyGrid.TabIndex = 6;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = PropertyGrid.ToolTipModes.OverwritingToolTip;

            this.AutoHidePortion = 0.4D;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(468, 609);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.ControlBox = false;
            this.Controls.Add(this._SmartPropertyGrid);
            this.Controls.Add(this._DockPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "CustomFieldsForm";
            this.Text = "Custom Fields";
            this.Shown += new EventHandler(this.Form_Shown);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);
        }

        #region Fields

        private SignDataManager _SignDataManager;
        private SupportCustomFieldsAddOn _SupportInstanceData;
        private SignCustomFieldsAddOn _SignInstanceData;
        private DynamicPropertyListBase _LocalModel; //local model used as the grid's data source
        /// <summary>
        /// Fixed at construction; it selects support or sign for the model, the events handled and
        /// the data shown.
        /// </summary>
        private bool _IsSupport;
        private System.ComponentModel.IContainer components;
        private DockPanel _DockPanel;
        private PropertyGrid _SmartPropertyGrid;

        #endregion
    }
}
