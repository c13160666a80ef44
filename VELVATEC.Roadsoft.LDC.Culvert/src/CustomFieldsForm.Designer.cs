using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Roadsoft.Culvert.Shared;
using DALRINOR.SmartPropertyGrid;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Culvert.OM.PCL;
using CommonPCL = DALRINOR.Common.PCL;

namespace VELVATEC.Roadsoft.LDC.Culvert
{
	/// <summary>
	/// Displays an inventory's custom fields.
	/// </summary>
	public class CustomFieldsForm : RSLDCBaseDockableForm
	{
        private const string CUSTOM_FIELDS = "Custom Fields";

        #region Private Variables
			
		/// <summary>
		/// The LDC's Culvert manager.
		/// </summary>
        private CulvertDataManager _CulvertDataManager;

        private CulvertCustomFieldsAddOn _InstanceData;
        /// <summary>
        /// The local details model for the property grid.
        /// </summary>
        CommonPCL.DynamicPropertyListBase _LocalModel;

        #endregion
        #region Public Constructor

        /// <summary>
        /// Create new instance of the <see cref="CustomFieldsForm"/> class.
        /// </summary>
        /// <param name="culvertDataManager">The culvert inventory manager.</param>
        public CustomFieldsForm(CulvertDataManager culvertDataManager)
            : base()
        {
            InitializeComponent();

            DataManager = culvertDataManager;
            
            _SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

            BuildModel();



        }
        #endregion
        #region Private Properties
        /// <summary>
        /// Gets or sets the _CulvertDataManager field.
        /// </summary>
        /// <value>
        /// The Culvert Manager.
        /// </value>
        private CulvertDataManager DataManager
        {
            get { return _CulvertDataManager; }
            set
            {
                if (_CulvertDataManager != value)
                {
                    if (_CulvertDataManager != null)
                    {
                    		//Unhook from the existing instance's event
                            _CulvertDataManager.CulvertSelectionChanged -= _CulvertDataManager_CulvertSelectionChanged;
                    }
                    _CulvertDataManager = value;
                    if (_CulvertDataManager != null)
                    {
                    		//Hook to the new instance's event
                            _CulvertDataManager.CulvertSelectionChanged += _CulvertDataManager_CulvertSelectionChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the data structure that's actually being 
        /// represented here.  We don't want the base class to 
        /// have to cast it back every time.
        /// </summary>
        /// <value>The instance data.</value>
        private CulvertCustomFieldsAddOn InstanceData
        {
            get { return _InstanceData; }
            set 
            {
                if (_InstanceData != value)
                {
                    _InstanceData = value;
                }
            }
        }
        public VisualHint.SmartPropertyGrid.PropertyGrid PropertyGrid => _SmartPropertyGrid;

        #endregion
        #region Private Eventhandlers
        /// <summary>
        /// A new Culvert has been selected.
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event data.</param>
        void _CulvertDataManager_CulvertSelectionChanged(object sender, EventArgs e)
        {
            PopulateData();
        }

        /// <summary>
        /// Handles the Shown event of the Form control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Form_Shown(object sender, EventArgs e)
        {
            PopulateData();
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Populate the grid with the current culvert's custom fields.
        /// </summary>
        private void PopulateData()
        {
            if (DataManager.CurrentCulvert == null) { return; }

            try
            {
                _SmartPropertyGrid.Clear();
                this._LocalModel.InstanceProperties = ((DALRINOR.Common.DB.PCL.IInstanceDataEntity)_CulvertDataManager.CurrentCulvert.CustomFields).CustomData.CustomFields;
                this.InstanceData = _CulvertDataManager.CurrentCulvert.CustomFields;
                this._SmartPropertyGrid.BuildFromModel(this._LocalModel, _CulvertDataManager.CurrentCulvert.CustomFields, true);
                this._SmartPropertyGrid.ColumnsLock = false;
                this._SmartPropertyGrid.AdjustLabelColumn();
                this._SmartPropertyGrid.ColumnsLock = true;

            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        private void BuildModel()
        {
            var type = typeof(CulvertCustomFieldsAddOn);
            _LocalModel = type.BuildModelForView(true, "", CUSTOM_FIELDS);
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Releases the unmanaged resources used by the 
        /// <see cref="T:System.Windows.Forms.UserControl"/> and optionally releases 
        /// the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
                if (_CulvertDataManager != null) 
                { 
                    try 
                    { 
                        if (_CulvertDataManager != null) { DataManager = null; } 
                    } 
                    catch (Exception e) 
                    { 
                        Trace.WriteLine("Swallowed exception (" + e.GetType().Name + ") unhooking _CulvertDataManager.SelectionChanged: " + e.ToString(), typeof(CustomFieldsForm).Name); 
                    } 
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._DockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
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
            this._SmartPropertyGrid.LabelColumnWidthRatio = 0.2D;
            this._SmartPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this._SmartPropertyGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this._SmartPropertyGrid.Name = "_SmartPropertyGrid";
            this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.PropertyGridStyle;
            this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
            this._SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
            this._SmartPropertyGrid.Size = new System.Drawing.Size(468, 609);
            this._SmartPropertyGrid.TabIndex = 6;
            this._SmartPropertyGrid.Text = "propertyGrid1";
            this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ToolTipsOnLabelsAndValues;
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
            this.Icon = global::VELVATEC.Roadsoft.LDC.Culvert.Properties.Resources.Culvert_Icon;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "CustomFieldsForm";
            this.Text = "Custom Fields";
            this.Shown += new System.EventHandler(this.Form_Shown);
            ((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
            this.ResumeLayout(false);

		}
        #endregion

        private System.ComponentModel.IContainer components;
        private WeifenLuo.WinFormsUI.Docking.DockPanel _DockPanel;
        private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;
    }
}
