/*
 * Dockable window that shows, in a property grid, the custom fields of the linear mark currently
 * selected in a LinearMarkDataManager. The constructor builds one grid model from the
 * LinearMarkCustomFieldsAddOn type. PopulateData refills the grid from the current mark's custom
 * data each time the manager raises a selection change and when the form is first shown. The
 * DataManager setter attaches the handler to the event, and Dispose removes it by setting the
 * property to null, so the manager no longer holds the form through that handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DALRINOR.Common.PCL;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.PavementMark.OM;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;

namespace VELVATEC.LDC.PavementMark.Linear
{
	/// <summary> Displays the custom fields of the current linear pavement mark</summary>
	public class CustomFieldsForm : RSLDCBaseDockableForm
	{
		#region Fields -----------------------------------------------------------

		const string CUSTOM_FIELDS = "Custom Fields";

		/// <summary>
		/// Built once and reused; each refresh only replaces its InstanceProperties with the
		/// current mark's definitions.
		/// </summary>
		private DynamicPropertyListBase _LocalModel;
		
		#endregion

		#region Public Constructors

		/// <summary>
		/// The contsructor needing the Linear Mark DataManager
		/// </summary>
		/// <param name="linearMarkDataManager"></param>
		public CustomFieldsForm(LinearMarkDataManager linearMarkDataManager)
		{
			InitializeComponent();
			DataManager = linearMarkDataManager;

			_SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
			
			// Create local model to display
			BuildModel();
		}

		#endregion

		#region Public Properties
		/// <summary>
		/// Moves the selection-change handler from the old manager to the new one; assigning the
		/// same instance does nothing, so the handler is never attached twice.
		/// </summary>
		private LinearMarkDataManager DataManager
		{
			get => _DataManager;
			set
			{
				if(_DataManager != value)
				{
					if(_DataManager != null)
					{
						_DataManager.LinearMarkSelectionChanged -= _LinearMarkDataManager_LinearMarkSelectionChanged;
					}
					_DataManager = value;
					if(_DataManager != null)
					{
						_DataManager.LinearMarkSelectionChanged += _LinearMarkDataManager_LinearMarkSelectionChanged;
					}
				}
			}
		}
		private LinearMarkDataManager _DataManager;

		private LinearMarkCustomFieldsAddOn InstanceData
		{
			get => _InstanceData;
			set
			{
				if(_InstanceData != value)
				{
					_InstanceData = value;
				}
			}
		}
		private LinearMarkCustomFieldsAddOn _InstanceData;
		

		public VisualHint.SmartPropertyGrid.PropertyGrid PropertyGrid => this._SmartPropertyGrid;

		

		#endregion

		#region Event handlers

		private void _LinearMarkDataManager_LinearMarkSelectionChanged(object sender, EventArgs e)
		{
			PopulateData();
		}
		
		private void Form_Shown(System.Object sender, System.EventArgs e)
		{
			PopulateData();
		}

		#endregion
		
		#region Private Methods

		/// <summary>
		/// Populates the local model with the Properties definitions and generates the Smart Property grid
		/// </summary>
		private void PopulateData()
		{
			// With nothing selected, the grid keeps whatever it showed last.
			if (DataManager.CurrentLinearMark == null)
				return;

			try
			{
				this._SmartPropertyGrid.Clear();
                // The model's property definitions come from the current mark's own custom data,
                // so the grid rows follow the fields that mark carries.
                this._LocalModel.InstanceProperties = ((IInstanceDataEntity)DataManager.CurrentLinearMark.CustomFields).CustomData.CustomFields;
				InstanceData = DataManager.CurrentLinearMark.CustomFields;
				// The grid is built from the shared model, with the mark's CustomFields object as
				// the source of the displayed values.
				this._SmartPropertyGrid.BuildFromModel(this._LocalModel, DataManager.CurrentLinearMark.CustomFields, true);
				// Columns are unlocked only while the label column is resized, then locked again.
				this._SmartPropertyGrid.ColumnsLock = false;
				// Do this to make sure the label is fully displayed, it may widen the column, but it is good.
				this._SmartPropertyGrid.AdjustLabelColumn();
				this._SmartPropertyGrid.ColumnsLock = true;
			}
			catch (Exception e2)
			{
				// Any failure during the refresh is shown to the user against this form instead of
				// reaching the event source.
				CommonUtils.DisplayException(e2, this);
			}
		}

		/// <summary>
		/// Creates the PropertyListBase model.
		/// </summary>
		private void BuildModel()
		{
			_LocalModel = typeof(LinearMarkCustomFieldsAddOn).BuildModelForView(true, "", CUSTOM_FIELDS);
		}

		#endregion Private Methods
		
		#region Windows Form Designer ---------------------------------------------------------------------------------
		/// <summary> Clean up any resources being used.</summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}

				// Unhook the DataManager
				if(_DataManager != null)
				{
					try
					{
						if(_DataManager != null)
						{
							// Assigning through the property rather than the field runs the
							// setter, which detaches the handler from the manager.
							DataManager = null;
						}
					}
					catch(Exception ex)
					{
						System.Diagnostics.Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) unhooking _PointMarkDataManager.SelectionChanged: {ex.ToString()}", nameof(CustomFieldsForm));
					}
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code --------------------------------------------------------------
		/// <summary> Required designer variable. </summary>
		private System.ComponentModel.IContainer components;
		


		/// <summary> Required method for Designer support - do not modify the contents of this method with the code editor.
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
			this._SmartPropertyGrid.NavigationKeyMode = VisualHint.SmartPropertyGrid.PropertyGrid.NavigationKeyModes.Tab;
			this._SmartPropertyGrid.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
			this._SmartPropertyGrid.PropertyValueBackColor = System.Drawing.SystemColors.Window;
			this._SmartPropertyGrid.ReadOnlyForeColor = System.Drawing.SystemColors.GradientActiveCaption;
			this._SmartPropertyGrid.SelectedNotFocusedBackColor = System.Drawing.Color.LightSteelBlue;
			this._SmartPropertyGrid.Size = new System.Drawing.Size(468, 609);
			this._SmartPropertyGrid.TabIndex = 6;
			this._SmartPropertyGrid.Text = "propertyGrid1";
			this._SmartPropertyGrid.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.PropertyValueEllipsed;
			// 
			// CustomFieldsForm
			// 
			this.AllowEndUserDocking = false;
			this.AutoHidePortion = 0.4D;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(468, 609);
			this.CloseButton = false;
			this.CloseButtonVisible = false;
			this.Controls.Add(this._SmartPropertyGrid);
			this.Controls.Add(this._DockPanel);
			this.ControlBox = false;
			this.Font = new System.Drawing.Font("Segoe UI", 10F);
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomFieldsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = CUSTOM_FIELDS;
			this.Shown += new System.EventHandler(this.Form_Shown);
			((System.ComponentModel.ISupportInitialize)(this._SmartPropertyGrid)).EndInit();
			this.ResumeLayout(false);

		}

		private WeifenLuo.WinFormsUI.Docking.DockPanel _DockPanel;
		private VisualHint.SmartPropertyGrid.PropertyGrid _SmartPropertyGrid;

		#endregion
	}
		#endregion
}
