/*
 * Shows the custom-field values of the selected point mark in a property grid inside a dockable
 * form. The constructor builds one reusable grid model from the PointMarkCustomFieldsAddOn type.
 * It then assigns the data manager through the DataManager setter, which subscribes to selection
 * changes. Each selection change, and the form's Shown event, calls PopulateData, which points
 * that model at the current point mark's custom-field list and rebuilds the grid. Dispose sets
 * DataManager to null, so the setter removes the subscription.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.PointPMark.OM;

namespace VELVATEC.Roadsoft.LDC.PointPMark
{
    #region public class CustomFields

    /// <summary>
    /// Dockable form that contains custom field information from a PointMarkCustomFieldsAddOn
    /// </summary>
    public class CustomFieldsForm : VELVATEC.Roadsoft.Shared.RSLDCBaseDockableForm
    {
        #region Members

        /// <summary>
        /// Used both as the form caption and as the last argument to BuildModelForView.
        /// </summary>
        const string CUSTOM_FIELDS = "Custom Fields";

        private PointMarkDataManager _PointMarkDataManager;
        
        /// <summary>
        /// Holds the custom-fields object of the point mark that PopulateData last displayed.
        /// </summary>
        private PointMarkCustomFieldsAddOn _InstanceData;
        
        /// <summary>
        /// Created once by BuildModel. PopulateData swaps only its InstanceProperties, so it must
        /// exist before the first PopulateData call.
        /// </summary>
        private DynamicPropertyListBase _LocalModel;
        #endregion
        #region Constructors

        /// <summary>
        /// Constructor for custom fields form
        /// </summary>
        /// <param name="pointMarkDataManager">Pointers to point mark data</param>
        public CustomFieldsForm(PointMarkDataManager pointMarkDataManager)
        {
            InitializeComponent();
            
            // Assigned through the property rather than the field, so the selection-changed
            // handler gets subscribed.
            this.DataManager = pointMarkDataManager;

            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            // Runs in the constructor, before the Shown event or any selection change can reach
            // PopulateData, which dereferences _LocalModel.
            BuildModel();
        }

        #endregion

        #region Properties

        /// <summary>
        /// PointMark Data Manager for accessing PointMarks
        /// </summary>
        private PointMarkDataManager DataManager 
        {
            get { return _PointMarkDataManager; }
            set
            {
                // Assigning the same manager again does nothing, so the handler is never
                // subscribed twice to one manager.
                if (_PointMarkDataManager != value)
                {
                    if (_PointMarkDataManager != null)
                    {
                        // Detaches from the previous manager so its selection changes no longer
                        // repopulate this form.
                        _PointMarkDataManager.PointMarkSelectionChanged -= this._PointMarkDataManager_PointMarkSelectionChanged;
                    }
                    _PointMarkDataManager = value;
                    if (_PointMarkDataManager != null)
                    {
                        _PointMarkDataManager.PointMarkSelectionChanged += this._PointMarkDataManager_PointMarkSelectionChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Custom PointMark Data object to build the Custom Fields form from
        /// </summary>
        private PointMarkCustomFieldsAddOn InstanceData
        {
            get { return _InstanceData; }
            set
            {
                // The object casts force a reference comparison, bypassing any == overload on the
                // add-on type.
                if ((object)_InstanceData != (object)value)
                {
                    _InstanceData = value;
                }
            }
        }


        #endregion

        #region Events

        /// <summary>
        /// Event handler for PointMarkSelectionChanged; populates form data
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _PointMarkDataManager_PointMarkSelectionChanged(object sender, EventArgs e)
        {
            PopulateData();
        }

        /// <summary>
        /// Event handler for Form Shown; populates form data
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Form_Shown(object sender, EventArgs e)
        {
            PopulateData();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Update custom fields form with current state.
        /// </summary>
        private void PopulateData()
        {
            // With no selection the grid is left as it was, not cleared.
            if (_PointMarkDataManager.CurrentPointMark == null)
                return;

            try
            {
                _SmartPropertyGrid.Clear();

                // The model's dynamic properties come from this point mark's own
                // CustomData.CustomFields, so the rows shown can differ between point marks.
                _LocalModel.InstanceProperties = ((IInstanceDataEntity)_PointMarkDataManager.CurrentPointMark.CustomFields).CustomData.CustomFields;
                InstanceData = _PointMarkDataManager.CurrentPointMark.CustomFields;


                // Rebuilds the grid from the shared model, with the selected point mark's
                // custom-fields object as the edited instance.
                _SmartPropertyGrid.BuildFromModel(_LocalModel, _PointMarkDataManager.CurrentPointMark.CustomFields, true);

                // The columns are unlocked only long enough for AdjustLabelColumn to fit the
                // labels, then locked again to hold that width.
                _SmartPropertyGrid.ColumnsLock = false;
                _SmartPropertyGrid.AdjustLabelColumn();
                _SmartPropertyGrid.ColumnsLock = true;
            }
            catch (Exception ex)
            {
                // Errors are shown to the user instead of propagating out of the event handlers
                // that call this method.
                ex.DisplayException(this);
            }
        }

        /// <summary>
        /// Build the _LocalModel property list then set up the PropertyList based upon the model.  PropertyList is the dynamic properties part.
        /// </summary>
        private void BuildModel()
        {
            // Called only from the constructor, so the model's structure stays fixed for the life
            // of the form.
            _LocalModel = typeof(PointMarkCustomFieldsAddOn).BuildModelForView(true, "", CUSTOM_FIELDS);
        }


        #endregion

        #region Overridden Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        /// 
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (_PointMarkDataManager != null)
                {

                    try
                    {
                        // Setting null through the setter unsubscribes the handler. Any exception
                        // is traced and swallowed so that base.Dispose still runs.
                        if (_PointMarkDataManager != null)
                            this.DataManager = null;
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") unhooking _PointMarkDataManager.SelectionChanged: " + ex.ToString(), this.GetType().Name);
                    }
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent
        /// <summary>
        /// Both the dock panel and the grid fill the form. The label column starts at 0.2 of the
        /// grid width, and Shown is wired to Form_Shown here.
        /// </summary>
        private void InitializeComponent()
        {
            this._DockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomFieldsForm));
            this._SmartPropertyGrid = new VisualHint.SmartPropertyGrid.PropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _DockPanel
            // 
            this._DockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._DockPanel.DockBackColor = System.Drawing.SystemColors.Control;
            this._DockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingWindow;
            this._DockPanel.Location = new System.Drawing.Point(0, 0);
            this._DockPanel.Name = "_DockPanel";
            this._DockPanel.Size = new System.Drawing.Size(468, 609);
            this._DockPanel.TabIndex = 5;
            // 
            // _SmartPropertyGrid
            // 
            this._SmartPropertyGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._SmartPropertyGrid.CommentsHeight = 70;
            this._SmartPropertyGrid.CommentsVisibility = true;
            this._SmartPropertyGrid.DisabledForeColor = System.Drawing.Color.RoyalBlue;
            this._SmartPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._SmartPropertyGrid.GridColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.LabelColumnWidthRatio = ((double)(0.2));
            this._SmartPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this._SmartPropertyGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.TabKey;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(468, 609);
            this._SmartPropertyGrid.TabIndex = 6;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabels | VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnValues;
            // 
            // CustomFieldsForm
            // 
            this.AutoHidePortion = 0.4D;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(468, 609);
            this.CloseButton = false;
            this.CloseButtonVisible = false;
            this.Controls.Add(this._SmartPropertyGrid);
            this.Controls.Add(this._DockPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "CustomFieldsForm";
            this.Text = CUSTOM_FIELDS;
            this.Shown += new System.EventHandler(this.Form_Shown);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components;
        private WeifenLuo.WinFormsUI.Docking.DockPanel _DockPanel;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
        #endregion

    }
    #endregion
}
