/*
 * Hosts the guardrail module in a dockable window: it lays out ten docked editor forms, follows
 * the guardrail selection on its map layer, and lets a crew place or re-place a guardrail from two
 * GPS readings. A layer selection flows through SetSelectedGuardrailFromSelection into the shared
 * data manager's CurrentGuardrail and into the neighbour buttons that SetFlankingGuardrails fills.
 * LocateGrail runs once per point: the second run builds the line from framework segments, has the
 * user confirm it, writes the database row and adds the map shape. Load restores the dock layout
 * from settings, and closing saves it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using WeifenLuo.WinFormsUI.Docking;
using VELVATEC.LDC.Guardrail;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.Utils;
using VELVATEC.Common.DB;
using VELVATEC.Roadsoft.Guardrail.OM;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Tatuk;
using Convert = System.Convert;
using DALUtils = DALRINOR.Common.DB.PCL.DALUtils;

namespace VELVATEC.Roadsoft.LDC.Guardrail
{
	public partial class GuardrailModuleDockParent : PluginDockContent
	{
		#region Public Overrides

		/// <summary>
		/// Fixed to the Guardrail module type; nothing in this class changes it.
		/// </summary>
		public override DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType ImplementsModule
		{
			get { return DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.Guardrail; }
		}

		#endregion Public Overrides

		#region Public Properties

		/// <summary>
		/// Overrides the base layer property only to move the SelectionChanged subscription. The
		/// handler is removed from the old layer before the base setter runs and is added to the
		/// new layer afterwards. At most one layer feeds _GuardrailLayer_SelectionChanged, and
		/// assigning the same layer again still leaves a single subscription.
		/// </summary>
		protected override LDCSqlMapLayer PluginMapLayer
		{
			set
			{
				// The getter is read here before the base value changes, so this is still the
				// outgoing layer.
				if(PluginMapLayer != null)
				{
					PluginMapLayer.SelectionChanged -= new EventHandler(_GuardrailLayer_SelectionChanged);
				}

				base.PluginMapLayer = value;

				// Reads the base value again, now the new layer; a null assignment leaves the
				// window with no subscription.
				if(PluginMapLayer != null)
				{
					PluginMapLayer.SelectionChanged += new EventHandler(_GuardrailLayer_SelectionChanged);
				}
			}
			// The getter only forwards to the base class, so the debugger steps over it.
			[DebuggerStepThrough]
			get
			{
				return base.PluginMapLayer;
			}
		}
		
		#endregion Public Properties

		#region Private Members

		/// <summary>
		/// Column names for the start and end offsets in the table built by
		/// CreateGrailSegmentDataTable. LocateGrail writes its rows through the same constants, so
		/// the two names stay in step.
		/// </summary>
		private const string BPTOFFSET_FIELDNAME = "BPTOffset";
		private const string EPTOFFSET_FIELDNAME = "EPTOffset";

		/// <summary>
		/// Map shape UIDs of the neighbouring guardrails on the same PR. SetFlankingGuardrails sets
		/// them to -1 when there is no neighbour, and the previous and next click handlers do
		/// nothing for -1.
		/// </summary>
		private int _PreviousGrailUID;
		private int _NextGrailUID;
		/// <summary>
		/// Collects the readings between the first and second LocateGrail call. ResetForm replaces
		/// it with a fresh default value, so Length starts from 0 for each new guardrail.
		/// </summary>
		private NewGrailLocation _NewGrail;
		/// <summary>
		/// True from the first LocateGrail call until ResetForm. It decides whether the next
		/// LocateGrail call records the start or completes the guardrail.
		/// </summary>
		private bool _IsLocatingGrail;
		/// <summary>
		/// Set by AdjustGrailLocation so that the completing LocateGrail call updates the current
		/// guardrail's row and replaces its shape instead of inserting a new guardrail. ResetForm
		/// clears it.
		/// </summary>
		private bool _IsAdjustingGrail;
		/// <summary>
		/// Work crew name, read once in the constructor and passed to the inspection, maintenance
		/// and work order forms when they are created. A later change to the setting does not reach
		/// forms that already exist.
		/// </summary>
		private string _Crew;

		#endregion Private Members
		#region Public Methods

		/// <summary>
		/// Builds the designer controls and sets the button images. It points the static OMDAL at a
		/// new SQLite data access layer for this connection, then wires the defaults event and the
		/// base class's reset and lock delegates. The dock forms and the GuardrailDataManager are
		/// not created here; that happens when Load lays out the dock panel.
		/// </summary>
		public GuardrailModuleDockParent(LDCManager ldcManager)
			: base(ldcManager)
		{
			// Must run first, because the image assignments below and every handler use the
			// controls it creates.
			InitializeComponent();

			//Set button images
			_NextGuardrailButton.Image = Properties.Resources.resultset_next;
			_PreviousGuardrailButton.Image = Properties.Resources.resultset_previous;
			_SaveButton.Image = Shared.Properties.Resources.disk;
			_AddButton.Image = Shared.Properties.Resources.add;
			_AdjustButton.Image = Properties.Resources.adjust;
			_DefaultsButton.Image = Shared.Properties.Resources.menu_defaults;

			//This is used by our processes OM forms to get MPs and overall usage
			VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL = new GuardrailSQLiteDataAccessLayer(ldcManager.ConnectionInfo, false);

			//Register with the change defaults event
			ldcManager.RaiseDefaultsForm += new RaiseDefaultFormEventHandler(RaiseDefaultsFormEvent);

			//Register the event to reset the dock panels back to default configuration
			ResetDelegate = delegate()
			{
				// ResetDockPanelState only stores the default layout XML and sets the reset flag;
				// this call leaves the visible layout unchanged.
				ResetDockPanelState();
			};

			//Register the event to lock-unlock dock panels
			LockDelegate = delegate()
			{
				// Applies the current lock setting to every pane in the dock panel at the time the
				// delegate is invoked.
				SetLockPanelState();
			};

			//init crew name
			_Crew = ldcManager.Settings.WorkCrew;
}

		#endregion Public Methods

		#region Private Properties

		/// <summary>
		/// Created with the shared GuardrailDataManager the first time it is read. Assigning null
		/// makes the next read build a new form, which ApplyDefaultDockPanelState relies on after
		/// disposing the old one. The setter only stores the value; it does not dispose the form it
		/// replaces.
		/// </summary>
		BeamForm BeamForm
		{
			get
			{
				if(_BeamForm == null)
				{
					BeamForm = new BeamForm(this.GuardrailDataManager);
				}
				return _BeamForm;
			}
			set
			{
				if(_BeamForm != value)
				{
					_BeamForm = value;
				}
			}
		}
		/// <summary>
		/// Backing field. Code that must not create a form, such as ToggleControls and the beam
		/// defaults handler, reads this field directly.
		/// </summary>
		private BeamForm _BeamForm;

		/// <summary>
		/// Same lazy pattern as BeamForm: a read creates the form, and a null assignment forgets it
		/// without disposing it.
		/// </summary>
		BlockForm BlockForm
		{
			get
			{
				if(_BlockForm == null)
				{
					BlockForm = new BlockForm(this.GuardrailDataManager);
				}
				return _BlockForm;
			}
			set
			{
				if(_BlockForm != value)
				{
					_BlockForm = value;
				}
			}
		}
		private BlockForm _BlockForm;

		/// <summary>
		/// Besides being created on first read, the setter moves the PropertyChanged subscription
		/// on the form's property grid from the old form to the new one. Any edit in that grid
		/// therefore marks the Save button as unsaved, and a replaced form no longer reaches the
		/// handler.
		/// </summary>
		CustomFieldsForm CustomFieldsForm
		{
			get
			{
				if(_CustomFieldsForm == null)
				{
					CustomFieldsForm = new CustomFieldsForm(this.GuardrailDataManager);
				}
				return _CustomFieldsForm;
			}
			set
			{
				if(_CustomFieldsForm != value)
				{
					// Unhooks the outgoing form first, so a disposed or replaced grid can no
					// longer flag unsaved changes.
					if(_CustomFieldsForm != null)
					{
						_CustomFieldsForm.PropertyGrid.PropertyChanged -= new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(CustomFieldsForm_SmartPropertyGrid_PropertyChanged);
					}

					_CustomFieldsForm = value;
					
					if(_CustomFieldsForm != null)
					{
						_CustomFieldsForm.PropertyGrid.PropertyChanged += new VisualHint.SmartPropertyGrid.PropertyGrid.PropertyChangedEventHandler(CustomFieldsForm_SmartPropertyGrid_PropertyChanged);
					}
				}
			}
		}
		private CustomFieldsForm _CustomFieldsForm;

		/// <summary>
		/// Created on first read like the other forms. _GuardrailForm_Delete calls DeleteAllDocs on
		/// the backing field, so that path uses the instance the dock layout created.
		/// </summary>
		DocsForm DocsForm
		{
            get
            {
				if (_DocsForm == null)
				{
					DocsForm = new DocsForm(this.GuardrailDataManager);
				}
                return _DocsForm;
            }
            set
            {
                if (_DocsForm != value)
                {
                    _DocsForm = value;
                }
            }
		}
		private DocsForm _DocsForm;

		/// <summary>
		/// The setter moves the DeleteRequest subscription to the new form, so deletes are
		/// requested from the guardrail form and handled by _GuardrailForm_Delete. A null
		/// assignment only unsubscribes the old form.
		/// </summary>
		GuardrailForm GuardrailForm
		{
			get
			{
				if(_GuardrailForm == null)
				{
					GuardrailForm = new GuardrailForm(GuardrailDataManager);
				}
				return _GuardrailForm;

			}
			set
			{
				if(_GuardrailForm != value)
				{
					if(_GuardrailForm != null)
					{
						_GuardrailForm.DeleteRequest -= new EventHandler(_GuardrailForm_Delete);
					}

					_GuardrailForm = value;

					if(_GuardrailForm != null)
					{
						_GuardrailForm.DeleteRequest += new EventHandler(_GuardrailForm_Delete);
					}
				}
			}
		}
		private GuardrailForm _GuardrailForm;

		/// <summary>
		/// Created from the LDCManager on first read and shared by every dock form that receives it
		/// in its constructor. The setter moves two subscriptions: ControlKeyPressed on the
		/// LDCManager and AddNewEvent on the manager itself. Assigning null, as Dispose does,
		/// unhooks both; the key event belongs to the LDCManager rather than to this window.
		/// </summary>
		GuardrailDataManager GuardrailDataManager
		{
			get
			{
				if(_GuardrailDataManager == null)
				{
					GuardrailDataManager = new GuardrailDataManager(LDCManager);
				}
				return _GuardrailDataManager;
			}
			set
			{
				if(_GuardrailDataManager != value)
				{
					// The old manager is unhooked through its own LDCManager reference before the
					// field changes.
					if(_GuardrailDataManager != null)
					{
						_GuardrailDataManager.LDCManager.ControlKeyPressed -= new ShortCutKeyEventHandler(LDCManager_ControlKeyPressed);
						_GuardrailDataManager.AddNewEvent -= new EventHandler(_GuardrailDataManager_AddNewEvent);
					}

					_GuardrailDataManager = value;
					
					if(_GuardrailDataManager != null)
					{
						_GuardrailDataManager.LDCManager.ControlKeyPressed += new ShortCutKeyEventHandler(LDCManager_ControlKeyPressed);
						_GuardrailDataManager.AddNewEvent += new EventHandler(_GuardrailDataManager_AddNewEvent);
					}
				}
			}
		}
		/// <summary>
		/// Save, delete and the defaults handlers read this field directly. It is null until
		/// something reads the property, which normally happens when Load constructs the dock
		/// forms.
		/// </summary>
		private GuardrailDataManager _GuardrailDataManager;

        /// <summary>
        /// Created with the crew name captured in the constructor; like the other forms, its setter
        /// does not dispose the form it replaces.
        /// </summary>
        InspectionForm InspectionForm
        {
            get
            {
                if (_InspectionForm == null)
                {
                    InspectionForm = new InspectionForm(GuardrailDataManager, _Crew);
                }
                return _InspectionForm;
            }
            set
            {
                if (_InspectionForm != value)
                {
                    _InspectionForm = value;
                }
            }
        }
        InspectionForm _InspectionForm;

        /// <summary>
        /// Built on first read with the shared data manager and the stored crew name.
        /// </summary>
        MaintenanceForm MaintenanceForm
        {
            get
            {
                if (_MaintenanceForm == null)
                {
                    MaintenanceForm = new MaintenanceForm(GuardrailDataManager, _Crew);
                }
                return _MaintenanceForm;
            }
            set
            {
                if (_MaintenanceForm != value)
                {
                    _MaintenanceForm = value;
                }
            }
        }
        private MaintenanceForm _MaintenanceForm;

        /// <summary>
        /// Built on first read; the post defaults handler and LocateGrail call PopulateData on it
        /// to refresh the post grid.
        /// </summary>
        PostForm PostForm
		{
			get
			{
				if(_PostForm == null)
				{
					PostForm = new PostForm(this.GuardrailDataManager);
				}
				return _PostForm;
			}
			set
			{
				if(_PostForm != value)
				{
					_PostForm = value;
				}
			}
		}
		private PostForm _PostForm;

		/// <summary>
		/// Built on first read and shown auto-hidden on the left in the default layout.
		/// </summary>
		UserDefinedForm UserDefinedForm
		{
			get
			{
				if(_UserDefinedForm == null)
				{
					UserDefinedForm = new UserDefinedForm(this.GuardrailDataManager);
				}
				return _UserDefinedForm;
			}
			set
			{
				if(_UserDefinedForm != value)
				{
					_UserDefinedForm = value;
				}
			}
		}
		private UserDefinedForm _UserDefinedForm;

        /// <summary>
        /// Built on first read with the crew name; ToggleControls enables and disables it along
        /// with the other editors.
        /// </summary>
        WorkOrderListForm WorkOrderListForm
        {
            get
            {
                if (_WorkOrderListForm == null)
                {
                    WorkOrderListForm = new WorkOrderListForm(GuardrailDataManager, _Crew);
                }
                return _WorkOrderListForm;
            }
            set
            {
                if (_WorkOrderListForm != value)
                {
                    _WorkOrderListForm = value;
                }
            }
        }
        private WorkOrderListForm _WorkOrderListForm;

        #endregion Private Properties

        #region Private Event Handlers

        /// <summary>
        /// Each click either starts or completes a guardrail through LocateGrail, which chooses by
        /// _IsLocatingGrail; the button text changes after the first point to show which step is
        /// next.
        /// </summary>
        void _AddButton_Click(object sender, EventArgs e)
		{
			AddNewGrail();
        }

        /// <summary>
        /// Starts a two-point relocation of the selected guardrail. After the first point
        /// ToggleControls disables this button, so the second point is taken with the Add button.
        /// </summary>
        void _AdjustButton_Click(object sender, EventArgs e)
        {
            AdjustGrailLocation();
        }

        /// <summary>
        /// Any property change in the custom fields grid turns the Save button red and bold; only
        /// _SaveButton_Click sets it back.
        /// </summary>
        void CustomFieldsForm_SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
		{
			Toggle_SaveButton_State(true);
		}

		void _DefaultsButton_Click(object sender, EventArgs e)
		{
			try
			{
				// Cursor.Position is in screen coordinates, which this ContextMenuStrip.Show
				// overload expects, so the menu opens at the mouse.
				_DefaultsContextMenuStrip.Show(Cursor.Position);
			}
			catch(Exception ex)
			{
				CommonUtils.DisplayException(ex, this);
			}
		}

		void _EditDefaultsMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// Opens the defaults editor modally with the shared data manager; the using block
				// disposes the dialog after it closes.
				using(GuardrailDefaultsFormDockParent form = new GuardrailDefaultsFormDockParent(_GuardrailDataManager))
				{
					form.ShowDialog(this);
				}
			}
			catch(Exception ex)
			{
				CommonUtils.DisplayException(ex, this);
			}
		}

		/// <summary>
		/// The dock layout is applied first because doing so creates the forms and, through them,
		/// the data manager that SetSelectedGuardrailFromSelection writes CurrentGuardrail to.
		/// Reversing these steps would make that call read a null _GuardrailDataManager.
		/// </summary>
		void GuardrailModuleDockParent_Load(object sender, EventArgs e)
		{
			try
			{
				//Add Dockpanel state management for columns
				ApplySavedDockPanelState();

				// An added guardrail is selected on the active layer: this module's, as for the other modules.
				LDCManager.ActiveLayer = PluginMapLayer;
				SetSelectedGuardrailFromSelection();

				//Get the saved legend states
				try
				{
					// Saved legends are keyed by layer name; with no entry for this layer the
					// layer keeps its current legend.
					if(LDCManager.Settings.MapLegends.ContainsKey(PluginMapLayer.Name))
					{
						PluginMapLayer.LegendManager.Load(LDCManager.Settings.MapLegends[PluginMapLayer.Name]);
					}
				}
				catch
				{
					// Any failure in the inner load is reported as a missing file, and the entry
					// is removed so later loads do not try it again.
					MessageBox.Show("Unable to load the legend saved at: " + LDCManager.Settings.MapLegends[PluginMapLayer.Name] + " for the Layer " + PluginMapLayer.Name + " because the File was not found.");
					LDCManager.Settings.MapLegends.Remove(PluginMapLayer.Name);
				}
			}
			catch(Exception exc)
			{
				// Failures outside the legend block, such as in layout restore or selection, are
				// shown to the user instead of stopping the load.
				CommonUtils.DisplayException(exc, this);
			}
		}

		/// <summary>
		/// Saves the dock layout each time the window closes. SaveCurrentDockPanelState skips the
		/// save after a reset, so the default it stored is kept.
		/// </summary>
		void GuardrailModuleDockParent_FormClosing(object sender, FormClosingEventArgs e)
		{
			SaveCurrentDockPanelState();
		}

		/// <summary>
		/// Runs when the guardrail form requests a delete. After the user confirms, it removes the
		/// attached documents, then the database record, then the map shape by its UID. It then
		/// clears the selection and the neighbour buttons to the same nothing-selected state that
		/// SetSelectedGuardrailFromSelection shows.
		/// </summary>
		void _GuardrailForm_Delete(object sender, EventArgs e)
		{
			try
			{
				// With nothing selected, a two-second tooltip at the Save button's location is the
				// only response.
				if(_GuardrailDataManager.CurrentGuardrail == null)
				{
					_ToolTips.Show("No Guardrail Selected", this, _SaveButton.Location, 2000);
				}
				else if(MessageBox.Show("Delete Guardrail?", "Delete Guardrail", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
				{
					//Delete any and all attached documents
					_DocsForm.DeleteAllDocs();

                    // Cascade Delete will remove all attributes
                    _GuardrailDataManager.CurrentGuardrail.Delete();

					//Remove the guardrail from the map
					base.PluginLayer.Delete(_GuardrailDataManager.CurrentGuardrail.UID);
					// SaveAll writes the shape removal to the layer's storage before the selection
					// is cleared.
					base.PluginLayer.SaveAll();
					PluginMapLayer.ClearSelections(true);

					// CurrentGuardrail is cleared only after its UID has been used to remove the
					// shape.
					_GuardrailDataManager.CurrentGuardrail = null;
					_SelectedGuardrailButton.Text = string.Format("MP: [0.000]{0}[{1}]", Environment.NewLine, "No Guardrail Selected");
					_PreviousGuardrailButton.Text = _NextGuardrailButton.Text = string.Empty;
					_PreviousGuardrailButton.Enabled = _NextGuardrailButton.Enabled = false;
					// -1 makes the previous and next handlers ignore clicks until a new selection
					// supplies real UIDs.
					_PreviousGrailUID = _NextGrailUID = -1;
				}
			}
			catch(Exception ex)
			{
				CommonUtils.DisplayException(ex, this);
			}
		}

		/// <summary>
		/// Every selection change on the guardrail layer reloads the current guardrail and its
		/// neighbours.
		/// </summary>
		void _GuardrailLayer_SelectionChanged(object sender, EventArgs e)
		{
			try
			{
				SetSelectedGuardrailFromSelection();
			}
			catch(Exception ex)
			{
				CommonUtils.DisplayException(ex, this);
			}
		}

		/// <summary>
		/// Lets the data manager start the same add flow as the Add button, including the segment
		/// check in AddNewGrail.
		/// </summary>
		void _GuardrailDataManager_AddNewEvent(object sender, EventArgs e)
		{
			AddNewGrail();
        }

		/// <summary>
		/// The module name is compared as a literal string with this class's name, so renaming the
		/// class also needs this literal changed. For this module the shortcut only moves focus to
		/// the Save button.
		/// </summary>
		void LDCManager_ControlKeyPressed(object sender, ShortCutKeyEventArgs e)
		{
			if(e.CurrentModule.Equals("GuardrailModuleDockParent"))
			{
				_SaveButton.Focus();
			}
		}

		/// <summary>
		/// The LDCManager raises this for every target; only the Guardrail target opens the dialog,
		/// the same one the Edit Defaults menu item shows.
		/// </summary>
		void RaiseDefaultsFormEvent(object sender, RaiseDefaultFormEventArgs e)
		{
			try
			{
				if(e.Target == RaiseDefaultFormEventArgs.ArgTarget.Guardrail)
				{
					using(GuardrailDefaultsFormDockParent form = new GuardrailDefaultsFormDockParent(_GuardrailDataManager))
					{
						form.ShowDialog(this);
					}
				}
			}
			catch(Exception ex)
			{
				CommonUtils.DisplayException(ex, this);
			}
		}

		/// <summary>
		/// Selects the neighbour's shape on this module's layer. When the layer raises
		/// SelectionChanged for this, _GuardrailLayer_SelectionChanged moves the current guardrail
		/// and recomputes both neighbour buttons around it.
		/// </summary>
		void _NextGuardrail_Click(object sender, EventArgs e)
		{
			try
			{
				// -1 means SetFlankingGuardrails found no guardrail later on the PR.
				if(_NextGrailUID <= -1)
					return;

				PluginMapLayer.SelectShape(_NextGrailUID, true);
				// Update redraws the layer so the new selection shows on the map.
				PluginMapLayer.Update();
			}
			catch(Exception ex)
			{
				CommonUtils.DisplayException(ex, this);
			}
		}

		/// <summary>
		/// Mirror of the next-guardrail handler, for the neighbour before the current guardrail.
		/// </summary>
		void _PreviousGuardrailButton_Click(object sender, EventArgs e)
		{
			try
			{
				if(_PreviousGrailUID <= -1)
					return;

				PluginMapLayer.SelectShape(_PreviousGrailUID, true);
				PluginMapLayer.Update();
			}
			catch(Exception ex)
			{
				CommonUtils.DisplayException(ex, this);
			}
		}

		/// <summary>
		/// Saves the current guardrail object and clears the unsaved marker; with nothing selected
		/// it only shows a tooltip for two seconds at the Save button.
		/// </summary>
		void _SaveButton_Click(object sender, EventArgs e)
		{
			try
			{
				if(_GuardrailDataManager.CurrentGuardrail == null)
				{
					_ToolTips.Show("No Guardrail Selected", this, _SaveButton.Location, 2000);
				}
				else
				{
					_GuardrailDataManager.CurrentGuardrail.Save();
					Toggle_SaveButton_State(false);
				}
			}
			catch(Exception ex)
			{
				CommonUtils.DisplayException(ex, this);
			}
		}

		/// <summary>
		/// Adds up to three beam rows from the beam defaults to the current guardrail. Three checks
		/// come first: a guardrail must be selected, GetBeamCount must be nonzero, and the user
		/// must confirm. A database failure is rethrown as GuardrailOMException instead of being
		/// displayed, so the beam grid is repopulated only on success.
		/// </summary>
		void _SetBeamDefaultsMenuItem_Click(object sender, EventArgs e)
		{
			if(_GuardrailDataManager.CurrentGuardrail == null)
			{
				// PointToClient converts the screen cursor position because this ToolTip.Show
				// overload expects a point relative to the window.
				_ToolTips.Show("No Guardrail Selected", this, PointToClient(Cursor.Position), 2000);
				return;
			}

			if(_GuardrailDataManager.GetBeamCount() == 0)
			{
				_ToolTips.Show("No beams entered", this, PointToClient(Cursor.Position), 2000);
				return;
			}

			// GetBeamCount also chooses the wording: a count above 1 adds the plural s to both the
			// prompt and the caption.
			if(MessageBox.Show("Add default beam" + (_GuardrailDataManager.GetBeamCount() > 1 ? "s" : "") + " to the current guardrail?", "Add Default Beam" + (_GuardrailDataManager.GetBeamCount() > 1 ? "s" : "") + ":", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			try
			{
				//Ready the connection
				using(DbConnection conn = VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL.ConnectionProvider.CreateConnection())
				{
					conn.Open();
					// Slots 0 to 2 are read in order. The first slot with no description, size and
					// type ends the loop, so a filled slot after an empty one is never added.
					for(int i = 0; i < 3; i++)
					{
						GuardrailDefaults_Beam tempBeam = new GuardrailDefaults_Beam(_GuardrailDataManager.LDCManager.Settings, i);

						//Don't add a beam record if the only thing specified is the quantity.
						if(tempBeam.BeamDescription.IsNullOrEmpty() && tempBeam.BeamSize.IsNullOrEmpty() && tempBeam.BeamType.ID == 0)
						{
							break;
						}

						int newID = 0;

						// Each row gets the current maximum ID plus one. An empty table returns
						// null or DBNull and so gives ID 1; a maximum of 41 gives 42. Each insert
						// raises the maximum before the next slot reads it.
						object temp = DALUtils.Inline.GetScalar(conn, "Select max(ID) from Grail_Material");
						newID = (temp == null || temp == DBNull.Value) ? 0 : Convert.ToInt32(temp);
						newID++;

						// Material holds the kind as the enum value for beam; a null size or
						// description is stored as an empty string.
						string Query = @"INSERT INTO GRAIL_Material (ID, 
                                                              GrailID, 
                                                              Material, 
                                                              [Type], 
                                                              sSize, 
                                                              Quantity, 
                                                              sDesc) 
                                  VALUES(@ID, 
                                         @GrailID, 
                                         @Material, 
                                         @Type, 
                                         @Size, 
                                         @Quantity, 
                                         @Desc)";

						//Run the query
						DALUtils.Inline.ExecuteNonQuery(conn, Query,
													 "@ID", newID,
													 "@GrailID", _GuardrailDataManager.CurrentGuardrail.ID,
													 "@Material", (int)Feature.GuardrailMaterial.GuardrailMaterialTypeChoices.beam,
													 "@Type", tempBeam.BeamType.ID,
													 "@Size", tempBeam.BeamSize ?? string.Empty,
													 "@Quantity", tempBeam.BeamQuantity,
													 "@Desc", tempBeam.BeamDescription ?? string.Empty);
					}
					conn.Close();
				}
			}
			catch(Exception ex)
			{
				// The wrapped exception leaves the handler, so the PopulateData call below runs
				// only when every insert succeeded.
				throw new GuardrailOMException("Failed inserting Guardrail Material into the database.", ex);
			}

			//Force a repopulate of the beam grid
			_BeamForm.PopulateData();
		}

		/// <summary>
		/// Same flow as the beam defaults handler, using the block default slots, GetBlockCount and
		/// the block material kind, then repopulating the block grid.
		/// </summary>
		void _SetBlockDefaultsMenuItem_Click(object sender, EventArgs e)
		{
			if(_GuardrailDataManager.CurrentGuardrail == null)
			{
				_ToolTips.Show("No Guardrail Selected", this, PointToClient(Cursor.Position), 2000);
				return;
			}

			if(_GuardrailDataManager.GetBlockCount() == 0)
			{
				_ToolTips.Show("No blocks entered", this, PointToClient(Cursor.Position), 2000);
				return;
			}

			if(MessageBox.Show("Add default block" + (_GuardrailDataManager.GetBlockCount() > 1 ? "s" : "") + " to the current guardrail?", "Add Default Block" + (_GuardrailDataManager.GetBlockCount() > 1 ? "s" : "") + ":", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			try
			{
				//Ready the connection
				using(DbConnection conn = VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL.ConnectionProvider.CreateConnection())
				{
					conn.Open();
					// Up to three block slots; the first slot with nothing but a quantity stops
					// the loop.
					for(int i = 0; i < 3; i++)
					{
						GuardrailDefaults_Block tempBlock = new GuardrailDefaults_Block(_GuardrailDataManager.LDCManager.Settings, i);

						//Don't add a block record if the only thing specified is the quantity.
						if(tempBlock.BlockDescription.IsNullOrEmpty() && tempBlock.BlockSize.IsNullOrEmpty() && tempBlock.BlockType.ID == 0)
						{
							break;
						}

						int newID = 0;

						// Beams, blocks and posts share Grail_Material, so the maximum is taken
						// across all material kinds.
						object temp = DALUtils.Inline.GetScalar(conn, "Select max(ID) from Grail_Material");
						newID = (temp == null || temp == DBNull.Value) ? 0 : Convert.ToInt32(temp);
						newID++;

						string Query = @"INSERT INTO GRAIL_Material (ID, 
                                                              GrailID, 
                                                              Material, 
                                                              [Type], 
                                                              sSize, 
                                                              Quantity, 
                                                              sDesc) 
                                  VALUES(@ID, 
                                         @GrailID, 
                                         @Material, 
                                         @Type, 
                                         @Size, 
                                         @Quantity, 
                                         @Desc)";

						//Run the query
						DALUtils.Inline.ExecuteNonQuery(conn, Query,
													 "@ID", newID,
													 "@GrailID", _GuardrailDataManager.CurrentGuardrail.ID,
													 "@Material", (int)Feature.GuardrailMaterial.GuardrailMaterialTypeChoices.block,
													 "@Type", tempBlock.BlockType.ID,
													 "@Size", tempBlock.BlockSize ?? string.Empty,
													 "@Quantity", tempBlock.BlockQuantity,
													 "@Desc", tempBlock.BlockDescription ?? string.Empty);
					}
					conn.Close();
				}
			}
			catch(Exception ex)
			{
				throw new GuardrailOMException("Failed inserting Guardrail Material into the database.", ex);
			}

			//Force a repopulate of the block grid
			_BlockForm.PopulateData();
		}

		/// <summary>
		/// Copies the guardrail defaults onto the current guardrail, saves it and refreshes the
		/// guardrail grid. Only values that look set are copied: IDs above 0, positive numbers,
		/// non-empty strings, years after 1900, and units or sides other than None. For example, a
		/// default Clearance of 0 keeps the guardrail's own clearance.
		/// </summary>
		void _SetGuardrailDefaultsMenuItem_Click(object sender, EventArgs e)
		{
			if(_GuardrailDataManager.CurrentGuardrail == null)
			{
				_ToolTips.Show("No Guardrail Selected", this, PointToClient(Cursor.Position), 2000);
				return;
			}

			if(MessageBox.Show("Apply default values to the current guardrail?", "Set Guardrail to Default:", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			try
			{
				// Built from LDCManager.Settings on each click, so it reflects whatever the
				// settings hold at that moment.
				GuardrailDefaults settings = new GuardrailDefaults(this.GuardrailDataManager.LDCManager.Settings);

				// An ID of 0 counts as no default and keeps the current approach end.
				if(settings.ApproachEnd.ID > 0)
				{
					this.GuardrailDataManager.CurrentGuardrail.ApproachEnd = settings.ApproachEnd;
				}

				if(settings.DepartingEnd.ID > 0)
				{
					this.GuardrailDataManager.CurrentGuardrail.DepartingEnd = settings.DepartingEnd;
				}

				// Booleans are copied without a check, so a default of false clears a flare the
				// guardrail already had.
				this.GuardrailDataManager.CurrentGuardrail.IsApproachFlared = settings.ApproachFlared;
				this.GuardrailDataManager.CurrentGuardrail.IsDepartingFlared = settings.DepartingFlared;

				if(settings.Clearance > 0)
				{
					this.GuardrailDataManager.CurrentGuardrail.Clearance = settings.Clearance;
				}

				if(!settings.Description.IsNullOrEmpty())
				{
					this.GuardrailDataManager.CurrentGuardrail.Description = settings.Description;
				}

				// The year test treats default dates in or before 1900, such as DateTime.MinValue
				// with year 1, as unset.
				if(settings.DateBuilt.Year > 1900)
				{
					this.GuardrailDataManager.CurrentGuardrail.DateBuilt = settings.DateBuilt;
				}

				if(settings.DateInventoried.Year > 1900)
				{
					this.GuardrailDataManager.CurrentGuardrail.DateInventoried = settings.DateInventoried;
				}

				// Like the flare flags, HasReflectors is always copied, while ReflectorCount below
				// is copied only when it is positive.
				this.GuardrailDataManager.CurrentGuardrail.HasReflectors = settings.HasReflectors;

				if(settings.LateralOffset > 0)
				{
					this.GuardrailDataManager.CurrentGuardrail.LateralOffset = settings.LateralOffset;
				}

				// Unit.None marks an unset unit, so a set offset unit is applied even when the
				// default LateralOffset is 0.
				if(settings.OffsetUnit != Unit.None)
				{
					this.GuardrailDataManager.CurrentGuardrail.OffsetUnit = settings.OffsetUnit;
				}

				if(!settings.Memo.IsNullOrEmpty())
				{
					this.GuardrailDataManager.CurrentGuardrail.Memo = settings.Memo;
				}

				if(settings.PostSpacing > 0)
				{
					this.GuardrailDataManager.CurrentGuardrail.PostSpacing = settings.PostSpacing;
				}

				if(settings.Purpose.ID > 0)
				{
					this.GuardrailDataManager.CurrentGuardrail.Purpose = settings.Purpose;
				}

				if(settings.RailHeight > 0)
				{
					this.GuardrailDataManager.CurrentGuardrail.RailHeight = settings.RailHeight;
				}

				if(settings.HeightUnit != Unit.None)
				{
					this.GuardrailDataManager.CurrentGuardrail.HeightUnit = settings.HeightUnit;
				}

				if(settings.ReflectorCount > 0)
				{
					this.GuardrailDataManager.CurrentGuardrail.ReflectorCount = settings.ReflectorCount;
				}

				// SideOfStreet.None leaves the guardrail's side unchanged.
				if(settings.SideOfStreet != SideOfStreet.None)
				{
					this.GuardrailDataManager.CurrentGuardrail.SideOfStreet = settings.SideOfStreet;
				}

				// Saves the object directly; the Save button's unsaved marker is left as it was.
				_GuardrailDataManager.CurrentGuardrail.Save();
				// Refreshes the guardrail grid through the backing field so the grid shows the
				// applied values.
				_GuardrailForm.PopulateGuardrailGrid();
			}
			catch(Exception ex)
			{
				CommonUtils.DisplayException(ex, this);
			}
		}

		/// <summary>
		/// Same flow as the beam and block defaults handlers, for post slots, GetPostCount and the
		/// post material kind.
		/// </summary>
		void _SetPostDefaultsMenuItem_Click(object sender, EventArgs e)
		{
			if(_GuardrailDataManager.CurrentGuardrail == null)
			{
				_ToolTips.Show("No Guardrail Selected", this, PointToClient(Cursor.Position), 2000);
				return;
			}

			if(_GuardrailDataManager.GetPostCount() == 0)
			{
				_ToolTips.Show("No posts entered", this, PointToClient(Cursor.Position), 2000);
				return;
			}

			if(MessageBox.Show("Add default post" + (_GuardrailDataManager.GetPostCount() > 1 ? "s" : "") + " to the current guardrail?", "Add Default Post" + (_GuardrailDataManager.GetPostCount() > 1 ? "s" : "") + ":", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}

			try
			{
				//Ready the connection
				using(DbConnection conn = VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL.ConnectionProvider.CreateConnection())
				{
					conn.Open();
					// Up to three post slots; an empty slot ends the loop and skips any later
					// slot.
					for(int i = 0; i < 3; i++)
					{
						GuardrailDefaults_Post tempPost = new GuardrailDefaults_Post(_GuardrailDataManager.LDCManager.Settings, i);

						//Don't add a post record if the only thing specified is the quantity.
						if(tempPost.PostDescription.IsNullOrEmpty() && tempPost.PostSize.IsNullOrEmpty() && tempPost.PostType.ID == 0)
						{
							break;
						}

						int newID = 0;

						// Same max-plus-one numbering as the other material handlers.
						object temp = DALUtils.Inline.GetScalar(conn, "Select max(ID) from Grail_Material");
						newID = (temp == null || temp == DBNull.Value) ? 0 : Convert.ToInt32(temp);
						newID++;

						string Query = @"INSERT INTO GRAIL_Material (ID, 
                                                              GrailID, 
                                                              Material, 
                                                              [Type], 
                                                              sSize, 
                                                              Quantity, 
                                                              sDesc) 
                                  VALUES(@ID, 
                                         @GrailID, 
                                         @Material, 
                                         @Type, 
                                         @Size, 
                                         @Quantity, 
                                         @Desc)";

						//Run the query
						DALUtils.Inline.ExecuteNonQuery(conn, Query,
													 "@ID", newID,
													 "@GrailID", _GuardrailDataManager.CurrentGuardrail.ID,
													 "@Material", (int)Feature.GuardrailMaterial.GuardrailMaterialTypeChoices.post,
													 "@Type", tempPost.PostType.ID,
													 "@Size", tempPost.PostSize ?? string.Empty,
													 "@Quantity", tempPost.PostQuantity,
													 "@Desc", tempPost.PostDescription ?? string.Empty);
					}
					conn.Close();
				}
			}
			catch(Exception ex)
			{
				throw new GuardrailOMException("Failed inserting Guardrail Material into the database.", ex);
			}

			//Force a repopulate of the post grid
			_PostForm.PopulateData();
		}

        #endregion Private Event Handlers

        #region Private Methods
        /// <summary>
        /// Refuses to start or finish a guardrail unless the GPS helper's referenced point has a PR
        /// that compares at 1 or above; otherwise it hands over to LocateGrail. The check runs on
        /// both clicks, so the end point also needs a matched segment.
        /// </summary>
        private void AddNewGrail()
        {
            try
            {
                if (LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1)
                {
                    _ToolTips.Show("No GPS specified segment selected", this, _AddButton.Location, 2000);
                }
                else
                {
                    LocateGrail();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }


        /// <summary>
        /// Needs a selected guardrail and a matched segment, then sets _IsAdjustingGrail before the
        /// first LocateGrail call. The flag stays set through the second call, so completing the
        /// two points rewrites the current guardrail instead of inserting a new one.
        /// </summary>
        private void AdjustGrailLocation()
        {
            try
            {
                if (_GuardrailDataManager.CurrentGuardrail == null)
                {
                    _ToolTips.Show("No Guardrail Selected", this, _AdjustButton.Location, 2000);
                }
                else if (LDCManager.GPSHelper.CurrentReferencedPoint.PR < 1)
                {
                    _ToolTips.Show("No GPS specified segment selected", this, _AdjustButton.Location, 2000);
                }
                else
                {
                    // The flag is set before LocateGrail, so it is already in place when that call
                    // returns early without a GPS helper and ResetForm clears it.
                    _IsAdjustingGrail = true;
                    LocateGrail();
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }
        #region Dockpanel State Management
        /// <summary>
        /// Disposes any existing dock forms and clears their properties, then reads each property
        /// again to build fresh forms and shows them in a fixed layout. The guardrail form goes in
        /// the document area. Beam, post, block, user defined and custom fields forms are
        /// auto-hidden on the left; maintenance, inspection, work order and docs forms are
        /// auto-hidden on the right.
        /// </summary>
        void ApplyDefaultDockPanelState()
        {
            Trace.WriteLine("Applying default Dock Panel state", this.GetType().Name);

            //If anything needs it be reset, ensure that it has been disposed.
            if (_DocsForm != null) { _DocsForm.Dispose(); }
            DocsForm = null;
            if (_GuardrailForm != null) { _GuardrailForm.Dispose(); } 
            // Through the property, the null assignment also unhooks DeleteRequest from the
            // disposed guardrail form.
            GuardrailForm = null;
            if (_BeamForm != null) { _BeamForm.Dispose(); } 
            BeamForm = null;
            if (_PostForm != null) { _PostForm.Dispose(); } 
            PostForm = null;
            if (_BlockForm != null) { _BlockForm.Dispose(); } 
            BlockForm = null;
            if (_MaintenanceForm != null) { _MaintenanceForm.Dispose(); } 
            MaintenanceForm = null;
            if (_InspectionForm != null) { _InspectionForm.Dispose(); } 
            InspectionForm = null;
            if (_WorkOrderListForm != null) { _WorkOrderListForm.Dispose(); } 
            WorkOrderListForm = null;
            if (_UserDefinedForm != null) { _UserDefinedForm.Dispose(); } 
            UserDefinedForm = null;
            if (_CustomFieldsForm != null) { _CustomFieldsForm.Dispose(); } 
            // Through the property, this also unhooks the property grid handler from the disposed
            // custom fields form.
            CustomFieldsForm = null;

            // Every property was set to null above, so each read here creates a new form.
            GuardrailForm.Show(_DockPanel);
            BeamForm.Show(_DockPanel, DockState.DockLeftAutoHide);
            PostForm.Show(_DockPanel, DockState.DockLeftAutoHide);
            BlockForm.Show(_DockPanel, DockState.DockLeftAutoHide);
            MaintenanceForm.Show(_DockPanel, DockState.DockRightAutoHide);
            InspectionForm.Show(_DockPanel, DockState.DockRightAutoHide);
            WorkOrderListForm.Show(_DockPanel, DockState.DockRightAutoHide);
            UserDefinedForm.Show(_DockPanel, DockState.DockLeftAutoHide);
            CustomFieldsForm.Show(_DockPanel, DockState.DockLeftAutoHide);
            DocsForm.Show(_DockPanel, DockState.DockRightAutoHide);
        }

        /// <summary>
        /// Rebuilds the layout from the XML stored in settings. The deserializer maps each
        /// persisted string, a form's full type name, to the matching form and records that type.
        /// If any of the ten expected types is missing afterwards, or loading throws, the stored
        /// XML is cleared and the default layout is applied. XML naming only nine forms loads them,
        /// finds one missing, and falls back to the default layout.
        /// </summary>
        void ApplySavedDockPanelState()
        {
            string state = Properties.Settings.Default.DockPanelStateXML;

            // An empty setting means no layout has been saved or the last one was cleared, so the
            // default layout is built instead.
            if (string.IsNullOrEmpty(state))
            {
                ApplyDefaultDockPanelState();
                return;
            }

            //Used to determine if all the proper forms were able to be constructed
            List<Type> loadedFormTypes = new List<Type>();

            // Each match reads the property, which creates the form if needed, so only forms named
            // in the XML are built here.
            DeserializeDockContent deserializer = delegate(string persistString)
            {
                //Try and match the persisted string to a form.
                if (persistString == typeof(GuardrailForm).ToString())
                {
                    // Recording the type is what later proves this form was restored.
                    loadedFormTypes.Add(typeof(GuardrailForm));
                    return GuardrailForm;
                }
                else if (persistString == typeof(BeamForm).ToString()) { 
                    loadedFormTypes.Add(typeof(BeamForm));
                    return BeamForm; }
                else if (persistString == typeof(PostForm).ToString()) { 
                    loadedFormTypes.Add(typeof(PostForm));
                    return PostForm; }
                else if (persistString == typeof(BlockForm).ToString()) { 
                    loadedFormTypes.Add(typeof(BlockForm));
                    return BlockForm; }
                else if (persistString == typeof(MaintenanceForm).ToString()) { 
                    loadedFormTypes.Add(typeof(MaintenanceForm));
                    return MaintenanceForm; }
                else if (persistString == typeof(InspectionForm).ToString()) { 
                    loadedFormTypes.Add(typeof(InspectionForm));
                    return InspectionForm; }
                else if (persistString == typeof(WorkOrderListForm).ToString()) { 
                    loadedFormTypes.Add(typeof(WorkOrderListForm));
                    return WorkOrderListForm; }
                else if (persistString == typeof(UserDefinedForm).ToString()) { 
                    loadedFormTypes.Add(typeof(UserDefinedForm));
                    return UserDefinedForm; }
                else if (persistString == typeof(CustomFieldsForm).ToString()) { 
                    loadedFormTypes.Add(typeof(CustomFieldsForm));
                    return CustomFieldsForm; }
                else if (persistString == typeof(DocsForm).ToString()) { 
                    loadedFormTypes.Add(typeof(DocsForm));
                    return DocsForm; }

                //If nothing matches, return null.
                return null;
            };

            try
            {
                Trace.WriteLine("Applying saved dock panel state.", this.GetType().Name);
                // The XML string is written as UTF-16 into a memory stream, and the stream is
                // rewound to 0 so LoadFromXml reads from the start. Flush is needed because the
                // writer buffers until it is flushed.
                using (MemoryStream ms = new MemoryStream())
                {
                    using (StreamWriter sw = new StreamWriter(ms, System.Text.Encoding.Unicode))
                    {
                        sw.Write(state);
                        sw.Flush();
                        ms.Seek(0, SeekOrigin.Begin);
                        _DockPanel.LoadFromXml(ms, deserializer);
                    }
                }

                //See if our of our forms were not saved
                Type[] expectedFormTypes = { typeof(GuardrailForm), typeof(BeamForm), typeof(PostForm), typeof(BlockForm), typeof(MaintenanceForm), typeof(InspectionForm), typeof(WorkOrderListForm), typeof(UserDefinedForm), typeof(CustomFieldsForm), typeof(DocsForm) };

                // The first missing type triggers the fallback and ends the loop, so the default
                // layout is applied at most once.
                foreach (Type possibleExpectedFormType in expectedFormTypes)
                {
                    if (!loadedFormTypes.Contains(possibleExpectedFormType))
                    {
                        Trace.WriteLine("Reverting DockPanelState to default", this.GetType().Name);
                        Properties.Settings.Default.DockPanelStateXML = string.Empty;
                        ApplyDefaultDockPanelState();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including malformed XML, is only traced; the stored layout is
                // cleared before the default layout is applied.
                Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Loading Saved DockPanelState: " + ex.ToHumanReadableString(), this.GetType().Name);
                Properties.Settings.Default.DockPanelStateXML = string.Empty;
                ApplyDefaultDockPanelState();
            }
        }

        /// <summary>
        /// SaveAsXml is called with a file path, so the layout goes to a temporary file, is read
        /// back into the DockPanelStateXML setting, and the settings are saved before the file is
        /// deleted. Nothing is written after ResetDockPanelState, so the default XML it stored
        /// survives the close. A failed delete is only traced; other failures are shown.
        /// </summary>
        void SaveCurrentDockPanelState()
        {
            try
            {
                //only save state if we've no reset
                if (!_ResetDockState)
                {
                    //Get a place to temporarily save the file.
                    string filePath = CoreUtils.LocalAppDataPath + Path.GetFileName(Path.GetTempFileName());

                    try
                    {
                        // Writes the current layout of every docked form to the file, which
                        // ApplySavedDockPanelState later reads back.
                        _DockPanel.SaveAsXml(filePath);

                        //Read the file and save it as a property string
                        string xml = File.ReadAllText(filePath);
                        // The layout is kept as a string in settings, not as a file, so the
                        // temporary file can be deleted right away.
                        Properties.Settings.Default.DockPanelStateXML = xml;

                        //Save that property
                        Properties.Settings.Default.Save();
                    }
                    finally
                    {
                        //Try to remove the temporary file.
                        try
                        {
                            File.Delete(filePath);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to delete temp dockpanel state persistance file: " + filePath + " : " + ex.ToHumanReadableString(), this.GetType().Name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex, this);
            }
        }

        /// <summary>
        /// Copies the default layout XML into the live layout setting and saves it at once. It then
        /// sets _ResetDockState so the save on closing does not overwrite it. The panel on screen
        /// is left unchanged; the reset layout is read from the setting when
        /// ApplySavedDockPanelState next runs.
        /// </summary>
        public void ResetDockPanelState()
        {
            Properties.Settings.Default.DockPanelStateXML = Properties.Settings.Default.DefaultDockPanelStateXML;
            Properties.Settings.Default.Save();
            _ResetDockState = true;
        }

        /// <summary>
        /// One row for each framework segment a new guardrail touches: the segment's PR number, its
        /// beginning and ending point IDs, and the distance from each end of the segment to the
        /// guardrail.
        /// </summary>
        private DataTable CreateGrailSegmentDataTable()
        {
            return new DataTable()
            {
                Columns =
                    {
                        { "BPT", typeof(string) },
                        { "EPT", typeof(string) },
                        { "PRNo", typeof(int) },
                        { BPTOFFSET_FIELDNAME, typeof(decimal) },
                        { EPTOFFSET_FIELDNAME, typeof(decimal) }
                    }
            };
        }

        /// <summary>
        /// Gets the Intersection point IDs for an FWSegID.
        /// </summary>
        /// <param name="fwsegID">Framework Segment ID to get the intersection point IDs for.</param>
        /// <param name="prno">Output parameter for the RIM PR encompassing the FWSegment.</param>
        /// <param name="bpt">Output parameter for the Intersection point ID at the beginning of the FWSegment</param>
        /// <param name="ept">Output parameter for the Intersection point ID at the end of the FWSegment</param>
        /// <param name="bmp">Output parameter for the beginning MP of the FWSegment</param>
        /// <param name="emp">Output parameter for the end MP of the FWSegment</param>
        private void GetIntersectionPointIDs(int fwsegID, out int prno, out string bpt, out string ept, out decimal bmp, out decimal emp)
        {
            // Reads the FWSegMst row for the segment into a table with typed columns. A segment
            // with no row throws GuardrailOMException; when there are several rows, only the first
            // is used. BPT and EPT go through ToSafeString, while PRNo, BMP and EMP are unboxed
            // directly, so a DBNull in one of those columns makes the cast throw.
            DataTable table = new DataTable();
            table.Columns.Add("PRNo", typeof(int));
            table.Columns.Add("BPT", typeof(string));
            table.Columns.Add("EPT", typeof(string));
            table.Columns.Add("BMP", typeof(decimal));
            table.Columns.Add("EMP", typeof(decimal));
            using (DbConnection conn = VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL.ConnectionProvider.CreateConnection(true))
            {
                conn.Open();

                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = @"SELECT PRNo, BPT, EPT, BMP, EMP
	                                    FROM FWSegMst
	                                    WHERE FWSegID=@FWSegID";
                    cmd.AddParameterWithValue("@FWSegID", fwsegID);
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        // Load fills the predeclared columns, so the unboxing casts below match
                        // the int and decimal column types.
                        table.Load(reader);
                    }
                }

                conn.Close();
            }

            if (table.Rows.Count == 0)
            {
                throw new GuardrailOMException(table.Rows.Count + " rows returns when at least 1 was expected.");
            }

            DataRow Row = table.Rows[0];
            prno = (int)Row["PRNo"];
            bpt = Row["BPT"].ToSafeString();
            ept = Row["EPT"].ToSafeString();
            bmp = (decimal)Row["BMP"];
            emp = (decimal)Row["EMP"];
        }

        /// <summary>
        /// Structure to hold the data for the new Grail before we have drawn
        /// the LineString for it.
        /// </summary>
        internal struct NewGrailLocation
        {
            /// <summary>
            /// Direction from the GPS at the first point. For a guardrail spanning several
            /// segments, LocateGrail may overwrite it according to how the segments meet.
            /// </summary>
            internal DirectionOfTravel BegDirectionTravel;
            /// <summary>
            /// Referenced milepoint at the first point. BMP and EMP are not ordered, so EMP can be
            /// lower than BMP.
            /// </summary>
            internal double BMP;
            internal int BegPRNo;
            internal int BegFWSegID;
            /// <summary>
            /// Milepoint range of the framework segment under the first point, used to turn BMP
            /// into a distance along that segment's arc.
            /// </summary>
            internal double BegFWSegBMP;
            internal double BegFWSegEMP;
            internal double BegLatitude;
            internal double BegLongitude;
            internal TatukGIS.NDK.TGIS_ShapePoint BegSnapPoint;
            internal DirectionOfTravel EndDirectionTravel;
            internal double EMP;
            internal int EndPRNo;
            internal int EndFWSegID;
            internal double EndFWSegBMP;
            internal double EndFWSegEMP;
            internal double EndLatitude;
            internal double EndLongitude;
            internal TatukGIS.NDK.TGIS_Shape EndSnapPoint;
            /// <summary>
            /// Sum in milepoint units that LocateGrail builds during the second call; it is 0
            /// before that.
            /// </summary>
            internal double Length;
            internal byte GrailLineOneOrTwo;
        }

        /// <summary>
        /// Called twice per guardrail; without a GPS helper it only re-enables the controls and
        /// resets. The first call stores the start reading and disables the editors. The second
        /// call builds the line from one or more segment arcs and offers offset lines in
        /// MapGuardrailAdd. It then writes the row in a transaction and adds the confirmed shape,
        /// and its finally block re-enables the controls and resets however the call ends.
        /// </summary>
        private void LocateGrail()
        {
            if (LDCManager.GPSHelper == null)
            {
                ToggleControls(true);
                ResetForm();
                return;
            }

            if (_IsLocatingGrail == false) //First Point
            {
                // Everything needed later is copied now, because the second call reads the GPS
                // helper again for the end point.
                _NewGrail.BegDirectionTravel = LDCManager.GPSHelper.CurrentDirectionOfTravel;
                _NewGrail.BegFWSegID = LDCManager.GPSHelper.CurrentReferencedPoint.FWSegID;
                _NewGrail.BegFWSegBMP = (double)LDCManager.GPSHelper.CurrentReferencedPoint.BMP;
                _NewGrail.BegFWSegEMP = (double)LDCManager.GPSHelper.CurrentReferencedPoint.EMP;
                _NewGrail.BegLatitude = LDCManager.GPSHelper.Position.Latitude;
                _NewGrail.BegLongitude = LDCManager.GPSHelper.Position.Longitude;
                _NewGrail.BegPRNo = LDCManager.GPSHelper.CurrentReferencedPoint.PR.PRNo;
                _NewGrail.BegSnapPoint = LDCManager.GPSHelper.CarShape;
                _NewGrail.BMP = (double)LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint;
                // From here until ResetForm the editors are disabled, and the Add button reads as
                // the end action.
                ToggleControls(false);
                _AddButton.Text = "End Of Guardrail";
                _IsLocatingGrail = true;
            }
            else //Second Point
            {
                try
                {
                    // Built fresh for each guardrail, so rows from an earlier attempt never carry
                    // over.
                    DataTable grailSegmentTable = CreateGrailSegmentDataTable();

                    //Calculate Location
                    //Set the values
                    _NewGrail.EndDirectionTravel = LDCManager.GPSHelper.CurrentDirectionOfTravel;
                    // End readings mirror the start readings; BegDirectionTravel and
                    // EndDirectionTravel come from the GPS here but may be replaced below.
                    _NewGrail.EndFWSegID = LDCManager.GPSHelper.CurrentReferencedPoint.FWSegID;
                    _NewGrail.EndFWSegBMP = (double)LDCManager.GPSHelper.CurrentReferencedPoint.BMP;
                    _NewGrail.EndFWSegEMP = (double)LDCManager.GPSHelper.CurrentReferencedPoint.EMP;
                    _NewGrail.EndLatitude = LDCManager.GPSHelper.Position.Latitude;
                    _NewGrail.EndLongitude = LDCManager.GPSHelper.Position.Longitude;
                    _NewGrail.EndPRNo = LDCManager.GPSHelper.CurrentReferencedPoint.PR.PRNo;
                    _NewGrail.EndSnapPoint = LDCManager.GPSHelper.CarShape;
                    _NewGrail.EMP = (double)LDCManager.GPSHelper.CurrentReferencedPoint.Milepoint;

                    // Both conditions must hold: equal milepoints on different segments still go
                    // ahead. The finally block below also runs on this return.
                    if (_NewGrail.BegFWSegID == _NewGrail.EndFWSegID && (_NewGrail.BMP == _NewGrail.EMP))
                    {
                        //Nothing can be done with a 0 length guardrail
                        ToggleControls(true);
                        ResetForm();
                        return;
                    }


                    //Get the FW Layer
                    VELVATEC.Tatuk.MapLayer fwLayer = LDCManager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(DALRINOR.Roadsoft.Shared.PCL.RoadsoftLayerType.FrameworkSegment)];
                    // The framework segment layer is used as a vector layer so shapes can be found
                    // by FWSegID and their arcs cut.
                    TatukGIS.NDK.TGIS_LayerVector layerVector = ((TatukGIS.NDK.TGIS_LayerVector)fwLayer);
                    //set the processed polyline for the start of the guardrail
                    //Find the begining point
                    TatukGIS.NDK.TGIS_ShapeArc fwLayerShapeBeg = ((TatukGIS.NDK.TGIS_ShapeArc)layerVector.FindFirst(layerVector.Extent, "FWSegID=" + _NewGrail.BegFWSegID.ToString()));
                    fwLayerShapeBeg = ((TatukGIS.NDK.TGIS_ShapeArc)fwLayerShapeBeg.MakeEditable());

                    //Vars for final geometry manipulation
                    TatukGIS.NDK.TGIS_ShapeArc geometry;
                    TatukGIS.NDK.TGIS_ShapeArc finalPolyLine;
                    // Passed empty to the add dialog.
                    VELVATEC.Tatuk.MapLayerBindingList<VELVATEC.Tatuk.MapLayer> layerList = new Tatuk.MapLayerBindingList<Tatuk.MapLayer>();


                    //Start Of Guardrail
                    TatukGIS.NDK.TGIS_Point pt;


                    // Same-segment case: the arc is cut between the lower and the higher of the
                    // two milepoints, so the direction of travel does not affect the geometry.
                    if (_NewGrail.BegFWSegID == _NewGrail.EndFWSegID) //They are on the same road
                    {
                        // The first cut keeps the arc from the lower milepoint to the segment's
                        // end; the fraction from PercentOfSegment times the arc length gives that
                        // distance. The second cut then places the higher milepoint within the
                        // remaining range, from the lower milepoint to the segment EMP, and keeps
                        // the arc from 0 up to it.
                        double m = VELVATEC.Roadsoft.Shared.SharedUtils.PercentOfSegment(_NewGrail.BegFWSegBMP, _NewGrail.BegFWSegEMP, (_NewGrail.EMP > _NewGrail.BMP ? _NewGrail.BMP : _NewGrail.EMP)) * fwLayerShapeBeg.Length();
                        TatukGIS.NDK.TGIS_ShapeArc tmpGeom = fwLayerShapeBeg.GetSegment(m, 1e100);

                        m = VELVATEC.Roadsoft.Shared.SharedUtils.PercentOfSegment((_NewGrail.EMP > _NewGrail.BMP ? _NewGrail.BMP : _NewGrail.EMP), _NewGrail.BegFWSegEMP, (_NewGrail.EMP > _NewGrail.BMP ? _NewGrail.EMP : _NewGrail.BMP)) * tmpGeom.Length();
                        geometry = tmpGeom.GetSegment(0, m);
                        // Computed in decimal so the difference keeps its three decimals: BMP
                        // 1.250 and EMP 1.100 give 0.150, while plain double subtraction gives a
                        // value just below 0.15.
                        _NewGrail.Length = Math.Abs((double)(decimal)((decimal)_NewGrail.EMP - (decimal)_NewGrail.BMP));

                        //Set the ending point on the line
                        m = VELVATEC.Roadsoft.Shared.SharedUtils.PercentOfSegment(_NewGrail.EndFWSegBMP, _NewGrail.EndFWSegEMP, _NewGrail.EMP) * fwLayerShapeBeg.Length();
                        // pt is taken at the end point on the full segment arc, with 10 when
                        // milepoints increase and -10 otherwise; it is later compared with the
                        // offset lines to choose a side.
                        if (_NewGrail.EMP > _NewGrail.BMP)
                        {
                            pt = fwLayerShapeBeg.GetPointOnLine(m, 10);
                        }
                        else
                        {
                            pt = fwLayerShapeBeg.GetPointOnLine(m, -10);
                        }

                        //Get ID values
                        int tempPRNo = 0;
                        string tempEPT = string.Empty;
                        string tempBPT = string.Empty;
                        decimal tempBMP = 0;
                        decimal tempEMP = 0;
                        // Supplies the segment's PR and end-point IDs and its milepoint range for
                        // the offsets below.
                        GetIntersectionPointIDs((int)_NewGrail.BegFWSegID, out tempPRNo, out tempBPT, out tempEPT, out tempBMP, out tempEMP);
                        decimal tempBPTOffset = 0;
                        decimal tempEPTOffset = 0;

                        // Offsets are the parts of the segment outside the guardrail. For a
                        // segment from 2.000 to 3.100 with BMP 2.300 and EMP 2.800, BPTOffset is
                        // 0.300 and EPTOffset is 0.300. With BMP and EMP swapped, the else branch
                        // gives the same values.
                        if (_NewGrail.EMP > _NewGrail.BMP)
                        {
                            tempBPTOffset = ((decimal)_NewGrail.BMP - tempBMP);
                            tempEPTOffset = ((decimal)tempEMP - (decimal)_NewGrail.EMP);
                        }
                        else
                        {
                            tempBPTOffset = ((decimal)_NewGrail.EMP - tempBMP);
                            tempEPTOffset = ((decimal)tempEMP - (decimal)_NewGrail.BMP);
                        }
                        //Save the data to the data table
                        DataRow drNew = grailSegmentTable.NewRow();
                        drNew["PRNo"] = tempPRNo;
                        drNew["BPT"] = tempBPT;
                        drNew["EPT"] = tempEPT;
                        drNew[BPTOFFSET_FIELDNAME] = tempBPTOffset;
                        drNew[EPTOFFSET_FIELDNAME] = tempEPTOffset;
                        grailSegmentTable.Rows.Add(drNew);
                    }
                    else //We have to adjust the polyline after the processing line is applyed
                    {
                        //Get the BPT and EPT of each FW Segment and determine which way we are not going to travel
                        bool notSure = false;
                        // Different segments: both segments' end-point IDs are read so the code
                        // can tell whether they meet and at which end.
                        int begPRNo;
                        string begBPT;
                        string begEPT;
                        decimal begBMP;
                        decimal begEMP;
                        GetIntersectionPointIDs((int)_NewGrail.BegFWSegID, out begPRNo, out begBPT, out begEPT, out begBMP, out begEMP);

                        int endPRNo;
                        string endBPT;
                        string endEPT;
                        decimal endBMP;
                        decimal endEMP;
                        GetIntersectionPointIDs((int)_NewGrail.EndFWSegID, out endPRNo, out endBPT, out endEPT, out endBMP, out endEMP);

                        // A shared point fixes the directions and sets notSure, which skips the
                        // path search. If the end segment touches the begin segment's BPT, the
                        // begin direction becomes Increasing, keeping the begin arc from its start
                        // to the point. Touching its EPT gives Decreasing, keeping the arc from
                        // the point to the segment's end.
                        if (endBPT == begBPT || endEPT == begBPT) { notSure = true; _NewGrail.BegDirectionTravel = DirectionOfTravel.Increasing; }
                        else if (endBPT == begEPT || endEPT == begEPT) { notSure = true; _NewGrail.BegDirectionTravel = DirectionOfTravel.Decreasing; }

                        // The end segment follows the mirrored rule: meeting at its BPT gives
                        // Decreasing, which keeps its arc from the start to the end point; meeting
                        // at its EPT gives Increasing, which keeps the arc from the point to its
                        // end.
                        if (begBPT == endBPT || begEPT == endBPT) { notSure = true; _NewGrail.EndDirectionTravel = DirectionOfTravel.Decreasing; }
                        else if (begBPT == endEPT || begEPT == endEPT) { notSure = true; _NewGrail.EndDirectionTravel = DirectionOfTravel.Increasing; }

                        // Comma-separated FWSegID list for the IN filter that later collects every
                        // segment of the guardrail; intermediate segments from the path search are
                        // appended to it.
                        string whereFilter = _NewGrail.BegFWSegID + "," + _NewGrail.EndFWSegID;

                        decimal bptOffset;
                        decimal eptOffset;

                        // Segments that do not meet: a shortest path between the first vertices of
                        // both arcs finds the segments in between.
                        if (notSure == false)
                        {
                            //Get the offset between the point by taking the MP of the first point to determine which direction
                            TatukGIS.NDK.TGIS_Point checkPoint = fwLayerShapeBeg.GetPointOnLine(0, 0);
                            //Change our Beg shape to the end shape
                            fwLayerShapeBeg = ((TatukGIS.NDK.TGIS_ShapeArc)layerVector.FindFirst(layerVector.Extent, "FWSegID=" + _NewGrail.EndFWSegID.ToString()));
                            fwLayerShapeBeg = ((TatukGIS.NDK.TGIS_ShapeArc)fwLayerShapeBeg.MakeEditable());
                            TatukGIS.NDK.TGIS_Point checkPoint2 = fwLayerShapeBeg.GetPointOnLine(0, 0);
                            TatukGIS.NDK.TGIS_ShortestPath shortestPath = new TatukGIS.NDK.TGIS_ShortestPath(layerVector.Viewer);
                            // The route data is kept in a fresh temporary file for this search.
                            shortestPath.StoragePath = System.IO.Path.GetTempFileName();
                            shortestPath.LoadTheData(layerVector);
                            // The loop below compares each item's Name with FWSegID values, which
                            // is why the road name field is FWSegID.
                            shortestPath.RoadName = "FWSegID";
                            shortestPath.UpdateTheData();
                            shortestPath.StartPos(checkPoint, 0);
                            shortestPath.StopPos(checkPoint2, 0);

                            // When no route is found, the layer edits are reverted and the
                            // guardrail is dropped without a message; the outer finally still
                            // resets the controls.
                            if (shortestPath.ItemsCount == 0)
                            {
                                layerVector.RevertAll();
                                ResetForm();
                                return;
                            }
                            else
                            {
                                for (int i = 0; i < shortestPath.ItemsCount; i++)
                                {
                                    string tmpID = shortestPath.get_Items(i).Name;

                                    // Items for the two end segments are skipped. Every other item
                                    // is an intermediate segment, which may also settle a
                                    // direction by sharing a point with the begin or end segment,
                                    // and is added whole with zero offsets.
                                    if (tmpID != _NewGrail.BegFWSegID.ToString() && tmpID != _NewGrail.EndFWSegID.ToString())
                                    {
                                        int tempID = 0;
                                        int tempPRNo = 0;
                                        string tempEPT = string.Empty;
                                        string tempBPT = string.Empty;
                                        decimal tempBMP, tempEMP;
                                        tempBMP = tempEMP = 0;
                                        // A name that does not parse leaves tempID at 0, and
                                        // GetIntersectionPointIDs throws when no FWSegMst row has
                                        // that ID.
                                        int.TryParse(tmpID, out tempID);
                                        GetIntersectionPointIDs(tempID, out tempPRNo, out tempBPT, out tempEPT, out tempBMP, out tempEMP);
                                        //See if we clarified which way we are going
                                        if (tempBPT == begBPT || tempEPT == begBPT) { _NewGrail.BegDirectionTravel = DirectionOfTravel.Increasing; }
                                        else if (tempBPT == begEPT || tempEPT == begEPT) { _NewGrail.BegDirectionTravel = DirectionOfTravel.Decreasing; }
                                        if (tempBPT == endBPT || tempEPT == endBPT) { _NewGrail.EndDirectionTravel = DirectionOfTravel.Decreasing; }
                                        else if (tempBPT == endEPT || tempEPT == endEPT) { _NewGrail.EndDirectionTravel = DirectionOfTravel.Increasing; }

                                        // Intermediate segments join the IN list, so the loop
                                        // below adds their whole arcs and milepoint lengths.
                                        whereFilter += "," + tmpID;

                                        //Save the data to the data table
                                        DataRow drNew = grailSegmentTable.NewRow();
                                        drNew["PRNo"] = tempPRNo;
                                        drNew["BPT"] = tempBPT;
                                        drNew["EPT"] = tempEPT;
                                        drNew[BPTOFFSET_FIELDNAME] = 0;
                                        drNew[EPTOFFSET_FIELDNAME] = 0;

                                        grailSegmentTable.Rows.Add(drNew);
                                    }
                                }

                                layerVector.RevertAll();
                            }
                        }

                        bptOffset = 0;
                        eptOffset = 0;
                        // Begin-segment offsets: a Decreasing begin covers from BMP to the segment
                        // end, so only the BPT side is uncovered. For a segment from 1.000 to
                        // 2.000 and BMP 1.600 this gives BPTOffset 0.600 and EPTOffset 0;
                        // Increasing gives BPTOffset 0 and EPTOffset 0.400.
                        if (_NewGrail.BegDirectionTravel == Roadsoft.Shared.DirectionOfTravel.Decreasing)
                        {
                            bptOffset = (decimal)_NewGrail.BMP - begBMP;
                            eptOffset = 0;
                        }
                        else
                        {
                            bptOffset = 0;
                            eptOffset = begEMP - (decimal)_NewGrail.BMP;
                        }

                        //Save the data to the data table
                        DataRow drBeg = grailSegmentTable.NewRow();
                        drBeg["PRNo"] = begPRNo;
                        drBeg["BPT"] = begBPT;
                        drBeg["EPT"] = begEPT;
                        drBeg[BPTOFFSET_FIELDNAME] = bptOffset;
                        drBeg[EPTOFFSET_FIELDNAME] = eptOffset;
                        grailSegmentTable.Rows.Add(drBeg);

                        //End point
                        bptOffset = 0;
                        eptOffset = 0;
                        // End-segment offsets mirror this: Increasing leaves the part before EMP
                        // uncovered, and Decreasing the part after it.
                        if (_NewGrail.EndDirectionTravel == Roadsoft.Shared.DirectionOfTravel.Increasing)
                        {
                            bptOffset = (decimal)_NewGrail.EMP - endBMP;
                            eptOffset = 0;
                        }
                        else
                        {
                            bptOffset = 0;
                            eptOffset = endEMP - (decimal)_NewGrail.EMP;
                        }

                        //Save the data to the data table
                        DataRow drEnd = grailSegmentTable.NewRow();
                        drEnd["PRNo"] = endPRNo;
                        drEnd["BPT"] = endBPT;
                        drEnd["EPT"] = endEPT;
                        drEnd[BPTOFFSET_FIELDNAME] = bptOffset;
                        drEnd[EPTOFFSET_FIELDNAME] = eptOffset;

                        grailSegmentTable.Rows.Add(drEnd);

                        // Distance along the untrimmed end arc to the end point, kept for placing
                        // pt after the loop.
                        double calclengthAdjust = 0;
                        TatukGIS.NDK.TGIS_ShapeArc end = null;

                        // Collects one trimmed or whole arc copy for each segment of the
                        // guardrail.
                        List<TatukGIS.NDK.TGIS_ShapeArc> list = new List<TatukGIS.NDK.TGIS_ShapeArc>();

                        // Walks every segment in the IN list in the order FindNext returns them;
                        // the union below joins the pieces.
                        TatukGIS.NDK.TGIS_Shape fwSegShape = layerVector.FindFirst(layerVector.Extent, "FWSegID IN (" + whereFilter + ")");
                        while (fwSegShape != null)
                        {
                            fwSegShape.MakeEditable();
                            TatukGIS.NDK.TGIS_ShapeArc tmpShape = ((TatukGIS.NDK.TGIS_ShapeArc)fwSegShape.CreateCopy());
                            decimal tmpBMP, tmpEMP;
                            tmpBMP = tmpEMP = 0;
                            // The segment's milepoint range is parsed from the shape's fields; a
                            // field that does not parse leaves 0.
                            decimal.TryParse(fwSegShape.GetField("BMP").ToString(), out tmpBMP);
                            decimal.TryParse(fwSegShape.GetField("EMP").ToString(), out tmpEMP);

                            // The begin segment is trimmed at BMP according to direction, and its
                            // covered milepoints are added to Length. For a segment from 1.000 to
                            // 2.000 and BMP 1.600, this adds 0.400 for Decreasing or 0.600 for
                            // Increasing.
                            if (fwSegShape.GetField("FWSegID").ToString() == _NewGrail.BegFWSegID.ToString())
                            {
                                double m = VELVATEC.Roadsoft.Shared.SharedUtils.PercentOfSegment(_NewGrail.BegFWSegBMP, _NewGrail.BegFWSegEMP, _NewGrail.BMP) * tmpShape.Length();
                                if (_NewGrail.BegDirectionTravel == Roadsoft.Shared.DirectionOfTravel.Decreasing)
                                {
                                    tmpShape = tmpShape.GetSegment(m, 1e100);
                                    _NewGrail.Length = (double)((decimal)_NewGrail.Length + (tmpEMP - (decimal)_NewGrail.BMP));
                                }
                                else
                                {
                                    tmpShape = tmpShape.GetSegment(0, m);
                                    _NewGrail.Length = (double)((decimal)_NewGrail.Length + ((decimal)_NewGrail.BMP - tmpBMP));
                                }

                            }
                            else if (fwSegShape.GetField("FWSegID").ToString() == _NewGrail.EndFWSegID.ToString())
                            {
                                // A copy of the untrimmed end arc is kept before trimming, so pt
                                // below is located on the full arc at calclengthAdjust.
                                end = ((TatukGIS.NDK.TGIS_ShapeArc)tmpShape.CreateCopy());
                                double m = VELVATEC.Roadsoft.Shared.SharedUtils.PercentOfSegment(_NewGrail.EndFWSegBMP, _NewGrail.EndFWSegEMP, _NewGrail.EMP) * tmpShape.Length();
                                calclengthAdjust = m;

                                // The end segment is trimmed at EMP. Increasing keeps EMP to the
                                // arc's end and adds segment EMP minus EMP; Decreasing keeps the
                                // start up to EMP and adds EMP minus segment BMP.
                                if (_NewGrail.EndDirectionTravel == Roadsoft.Shared.DirectionOfTravel.Increasing)
                                {
                                    tmpShape = tmpShape.GetSegment(m, 1e100);
                                    _NewGrail.Length = (double)((decimal)_NewGrail.Length + (tmpEMP - (decimal)_NewGrail.EMP));
                                }
                                else
                                {
                                    tmpShape = tmpShape.GetSegment(0, m);
                                    _NewGrail.Length = (double)((decimal)_NewGrail.Length + ((decimal)_NewGrail.EMP - tmpBMP));
                                }
                            }
                            else
                            {
                                // Intermediate segments count whole. Traced sum: a begin segment
                                // 1.000 to 2.000 with BMP 1.600 Decreasing adds 0.400, a middle
                                // 2.000 to 2.500 adds 0.500, and an end 0.000 to 1.000 with EMP
                                // 0.300 Increasing adds 0.700, so Length is 1.600.
                                _NewGrail.Length = (double)((decimal)_NewGrail.Length + (tmpEMP - tmpBMP));
                            }

                            list.Add(((TatukGIS.NDK.TGIS_ShapeArc)tmpShape.CreateCopy()));
                            fwSegShape = layerVector.FindNext();
                        }

                        // pt is placed 10 or -10 from the end point according to the end
                        // direction, as in the same-segment case.
                        if (_NewGrail.EndDirectionTravel == DirectionOfTravel.Decreasing)
                        {
                            pt = end.GetPointOnLine(calclengthAdjust, 10);
                        }
                        else
                        {
                            pt = end.GetPointOnLine(calclengthAdjust, -10);
                        }

                        // UnionArcs joins the trimmed copies into the single arc used for the
                        // offset lines.
                        geometry = VELVATEC.Tatuk.TatukUtils.UnionArcs(list);
                    }

                    TatukGIS.NDK.TGIS_ShapeArc leftOffSet;
                    TatukGIS.NDK.TGIS_ShapeArc rightOffSet;
                    // Left and right offset lines are built from the guardrail geometry; the side
                    // chosen below is the one whose line has an end nearest pt.
                    VELVATEC.Tatuk.TatukUtils.CreateOffsetLines(geometry, out leftOffSet, out rightOffSet);

                    double leftDist, rightDist, tempDist;

                    // For each side, the smaller of the distances from pt to the line's first and
                    // last points is kept.
                    TatukGIS.NDK.TGIS_Point p = leftOffSet.GetPointOnLine(0, 0);
                    leftDist = TatukGIS.NDK.TGIS_Utils.GisPoint2Point(pt, p);
                    p = leftOffSet.GetLastPoint();
                    tempDist = TatukGIS.NDK.TGIS_Utils.GisPoint2Point(pt, p);
                    if (tempDist < leftDist)
                    {
                        leftDist = tempDist;
                    }
                    p = rightOffSet.GetPointOnLine(0, 0);
                    rightDist = TatukGIS.NDK.TGIS_Utils.GisPoint2Point(pt, p);
                    p = rightOffSet.GetLastPoint();
                    tempDist = TatukGIS.NDK.TGIS_Utils.GisPoint2Point(pt, p);
                    if (tempDist < rightDist)
                    {
                        rightDist = tempDist;
                    }

                    // 1 goes with the left line and 2 with the right; equal distances keep 1. The
                    // dialog can still change the choice.
                    byte grailOneOrTwo = 1;
                    if (rightDist < leftDist)
                    {
                        grailOneOrTwo = 2;
                    }

                    // Framework segments within MaxAddAssetDistance of the geometry are passed to
                    // the dialog along with both offset lines and Length.
                    Dictionary<TatukGIS.NDK.TGIS_Shape, int> intersectsShapes = fwLayer.GetIntersectingShapes(geometry, LDCManager.GPSHelper.MaxAddAssetDistance, "FWSegID");

                    //Display the Guardrail Add Form
                    using (Core.MapGuardrailAdd form = new VELVATEC.Roadsoft.LDC.Core.MapGuardrailAdd(LDCManager, leftOffSet, rightOffSet, grailOneOrTwo, _NewGrail.Length, layerList, intersectsShapes))
                    {
                        // Cancelling drops the guardrail; otherwise the shape and side the user
                        // confirmed replace the computed ones.
                        if (form.ShowDialog(this) != DialogResult.OK)
                        {
                            ResetForm();
                            return;
                        }
                        finalPolyLine = ((TatukGIS.NDK.TGIS_ShapeArc)form.NewGrailShape.CreateCopy());
                        grailOneOrTwo = form.GrailOneOrTwo;
                    }


                    //Calculate Beat, End & RefEnd
                    string refEndPrefix = string.Empty;
                    string refEndMPFilter = "";
                    // The reference intersection is searched on one side of BMP: at or below it
                    // when the begin direction is Decreasing, at or above it otherwise.
                    if (_NewGrail.BegDirectionTravel == Roadsoft.Shared.DirectionOfTravel.Decreasing)
                    {
                        refEndMPFilter = " AND i.MP<=@MP ";
                    }
                    else
                    {
                        refEndMPFilter = " AND i.MP>=@MP ";
                    }

                    // Its first row's PtID becomes RefPtID; no matching intersection stops the
                    // save with an exception before any database write.
                    using (DataTable table = CoreUtils.GetNearestIntersection(VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL.ConnectionProvider, _NewGrail.BegPRNo, (decimal)_NewGrail.BMP, refEndMPFilter))
                    {
                        if (table.Rows.Count == 0)
                        {
                            throw new GuardrailOMException(table.Rows.Count + " rows returns when at least 1 was expected.");
                        }

                        DataRow row = table.Rows[0];

                        refEndPrefix = row["PtID"].ToString();
                        decimal refMp = (decimal)row["RefMP"];
                    }

                    //Create the new guardrail in the database
                    long newGuardrailID = 0;
                    // Stays -1 until a positive guardrail ID is known; SetField and the custom
                    // fields insert use this int form.
                    int newGuardrailIDInt = -1;
                    using (DbConnection conn = VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL.ConnectionProvider.CreateConnection(true))
                    {
                        conn.Open();
                        // The Grail update or insert, the custom fields row and the defaults
                        // update all run on this transaction. It is committed only when a positive
                        // guardrail ID was obtained, and it is rolled back when anything inside
                        // throws.
                        using (DbTransaction transaction = conn.BeginTransaction())
                        {
                            try
                            {
                                // Adjusting keeps the existing ID and rewrites only location,
                                // length and side, marking the row as GPS-located, adjusted and
                                // updated.
                                if (_IsAdjustingGrail)
                                {
                                    newGuardrailID = _GuardrailDataManager.CurrentGuardrail.ID;
                                    DALUtils.Inline.ExecuteNonQuery(transaction, @"UPDATE Grail 
                                                               SET FWSegID=@FWSegID, 
                                                                   RefPRNo=@RefPRNo, 
                                                                   RefEndMP=@RefEndMP, 
                                                                   RefPtID=@RefPtID, 
                                                                   AppLat=@AppLat, 
                                                                   AppLong=@AppLong,
                                                                   DepPRNo=@DepPRNo, 
                                                                   DepEndMP=@DepEndMP,
                                                                   DepLat=@DepLat,
                                                                   DepLong=@DepLong,
                                                                   CalcLength=@Length,
                                                                   GrailLine=@GrailLine,
                                                                   bGPS=1,
                                                                   IsAdjusted=1,
                                                                   IsUpdated=1
                                                               WHERE [ID] = @ID",
                                                                    "@ID", _GuardrailDataManager.CurrentGuardrail.ID,
                                                                   "@RefPRNo", _NewGrail.BegPRNo,
                                                                   "@RefPtID", refEndPrefix,
                                                                   "@FWSegID", _NewGrail.BegFWSegID,
                                                                   "@RefEndMP", (decimal)_NewGrail.BMP,
                                                                   "@AppLat", _NewGrail.BegLatitude,
                                                                   "@AppLong", _NewGrail.BegLongitude,
                                                                   "@DepPRNo", _NewGrail.EndPRNo,
                                                                   "@DepEndMP", (decimal)_NewGrail.EMP,
                                                                   "@DepLat", _NewGrail.EndLatitude,
                                                                   "@DepLong", _NewGrail.EndLongitude,
                                                                   "@Length", (decimal)_NewGrail.Length,
                                                                   "@GrailLine", grailOneOrTwo);
                                }
                                else
                                {
                                    // New rows store the computed length as both UserLength and
                                    // CalcLength. last_insert_rowid returns the new ID on the same
                                    // SQLite connection, and the long cast expects that integer
                                    // result.
                                    newGuardrailID = (long)DALUtils.Inline.GetScalar(transaction,
                                                                       @"INSERT INTO Grail (RefPRNo,RefPtID,FWSegID,RefEndMP,AppLat,AppLong,DepLat,DepLong,DepPRNo,DepEndMP,UserLength,CalcLength,GrailLine,
                                          bGPS,IsAdjusted,IsDeleted,IsUpdated,IsNew)
                              VALUES (@RefPRNo,@RefPtID,@FWSegID,@RefEndMP,@AppLat,@AppLong,@DepLat,@DepLong,@DepPRNo,@DepEndMP,@Length,@Length,@GrailLine,
                                          1,1,0,1,1);
                              SELECT last_insert_rowid() AS [ID]",
                                                            "@RefPRNo", _NewGrail.BegPRNo,
                                                            "@RefPtID", refEndPrefix,
                                                            "@FWSegID", _NewGrail.BegFWSegID,
                                                            "@RefEndMP", (decimal)_NewGrail.BMP,
                                                            "@AppLat", _NewGrail.BegLatitude,
                                                            "@AppLong", _NewGrail.BegLongitude,
                                                            "@DepPRNo", _NewGrail.EndPRNo,
                                                            "@DepEndMP", (decimal)_NewGrail.EMP,
                                                            "@DepLat", _NewGrail.EndLatitude,
                                                            "@DepLong", _NewGrail.EndLongitude,
                                                            "@Length", (decimal)_NewGrail.Length,
                                                            "@GrailLine", grailOneOrTwo
                                            );

                                    if (newGuardrailID > 0)
                                    {
                                        int.TryParse(newGuardrailID.ToString(), out newGuardrailIDInt);

                                        //create a dependent Custom Fields instance
                                        if (Core.CoreUtils.SQLiteTableExists(LDCManager.ConnectionInfo, "dbo.GrailCustomFields"))
                                        {
                                            string strFieldNameList, strFieldValueList;
                                            strFieldNameList = LDCUtils.GetFieldListWithDefault(GuardrailCustomFieldsApp.DBContext.GuardrailCustomFields.CustomFieldHelper.CustomFieldsDBSet.CustomColumns, out strFieldValueList);

                                            DALUtils.Inline.ExecuteNonQuery(transaction, @"INSERT INTO [dbo.GrailCustomFields] (ID, Guid " + strFieldNameList + @") 
                                       SELECT ID, '' " + strFieldValueList + @" FROM GRAIL 
                                       WHERE ID=@ID ",
                                                                                "@ID", newGuardrailIDInt);
                                        }
                                    }


                                    //Insert Defaults
                                    if (_GuardrailDataManager.LDCManager.Settings.UseGuardrailDefaults)
                                    {
                                        //Ready the query
                                        DALUtils.Inline.ExecuteNonQuery(transaction,
                                                            @"UPDATE Grail 
                           SET AppEndType=@ApproachEnd, 
                               DepEndType=@DepartingEnd,
                               Clearance=@Clearance, 
                               DateBuilt=@DateBuilt, 
                               sDesc=@Description, 
                               bAppFlare=@ApproachFlared, 
                               bDepFlare=@DepartingFlared,
                               Memo=@Memo,
                               PostSpace=@PostSpacing,
                               Purpose=@Purpose,
                               SideOfSt=@SideOfStreet,
                               DateInventoried=@DateInventoried,
                               LateralOffset=@LateralOffset, 
                               OffsetUnit=@OffsetUnit,
                               RailHeight=@RailHeight,
                               HeightUnit=@HeightUnit,
                               HasReflectors=@HasReflectors,
                               ReflectorCount=@ReflectorCount
                           WHERE [ID] = @ID",

                                                                            "@ID", newGuardrailID,
                                                            "@ApproachEnd", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.ApproachEnd,
                                                            "@DepartingEnd", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.DepartingEnd,
                                                            "@Clearance", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.Clearance,
                                                            "@DateBuilt", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.DateBuilt,
                                                            "@Description", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.Description,
                                                            "@ApproachFlared", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.ApproachFlared,
                                                            "@DepartingFlared", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.DepartingFlared,
                                                            "@Memo", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.Memo,
                                                            "@PostSpacing", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.PostSpacing,
                                                            "@Purpose", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.Purpose,
                                                            "@SideOfStreet", (decimal)_GuardrailDataManager.LDCManager.Settings.GuardrailDefault.SideOfStreet,
                                                            "@DateInventoried", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.DateInventoried,
                                                            "@LateralOffset", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.LateralOffset,
                                                            "@OffsetUnit", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.OffsetUnit,
                                                            "@RailHeight", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.RailHeight,
                                                            "@HeightUnit", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.HeightUnit,
                                                            "@HasReflectors", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.HasReflectors,
                                                            "@ReflectorCount", _GuardrailDataManager.LDCManager.Settings.GuardrailDefault.ReflectorCount);
                                    }

                                    //Default beams
                                    if (_GuardrailDataManager.LDCManager.Settings.UseGuardrailBeamDefaults)
                                    {
                                        // Same three-slot rule as the menu handler: the first
                                        // empty slot stops any further beam rows.
                                        for (int i = 0; i < 3; i++)
                                        {
                                            GuardrailDefaults_Beam tempBeam = new GuardrailDefaults_Beam(_GuardrailDataManager.LDCManager.Settings, i);

                                            //Don't add a beam record if the only thing specified is the quantity.
                                            if (tempBeam.BeamDescription.IsNullOrEmpty() && tempBeam.BeamSize.IsNullOrEmpty() && tempBeam.BeamType.ID == 0)
                                            {
                                                break;
                                            }

                                            int newID = 0;

                                            // Max-plus-one numbering, as in the menu handlers.
                                            object temp = DALUtils.Inline.GetScalar(conn, "Select max(ID) from Grail_Material");
                                            newID = (temp == null || temp == DBNull.Value) ? 0 : Convert.ToInt32(temp);
                                            newID++;

                                            string Query = @"INSERT INTO GRAIL_Material (ID, 
                                                              GrailID, 
                                                              Material, 
                                                              [Type], 
                                                              sSize, 
                                                              Quantity, 
                                                              sDesc) 
                                              VALUES(@ID, 
                                                     @GrailID, 
                                                     @Material, 
                                                     @Type, 
                                                     @Size, 
                                                     @Quantity, 
                                                     @Desc)";
                                            //Run the query
                                            DALUtils.Inline.ExecuteNonQuery(conn, Query,
                                                            "@ID", newID,
                                                            "@GrailID", newGuardrailID,
                                                            "@Material", (int)Feature.GuardrailMaterial.GuardrailMaterialTypeChoices.beam,
                                                            "@Type", tempBeam.BeamType.ID,
                                                            "@Size", tempBeam.BeamSize ?? string.Empty,
                                                            "@Quantity", tempBeam.BeamQuantity,
                                                            "@Desc", tempBeam.BeamDescription ?? string.Empty);
                                        }
                                    }

                                    //Default blocks
                                    if (_GuardrailDataManager.LDCManager.Settings.UseGuardrailBlockDefaults)
                                    {
                                        // Block slots follow the same rule as beams.
                                        for (int i = 0; i < 3; i++)
                                        {
                                            GuardrailDefaults_Block tempBlock = new GuardrailDefaults_Block(_GuardrailDataManager.LDCManager.Settings, i);

                                            //Don't add a block record if the only thing specified is the quantity.
                                            if (tempBlock.BlockDescription.IsNullOrEmpty() && tempBlock.BlockSize.IsNullOrEmpty() && tempBlock.BlockType.ID == 0)
                                            {
                                                break;
                                            }

                                            int newID = 0;

                                            object temp = DALUtils.Inline.GetScalar(conn, "Select max(ID) from Grail_Material");
                                            newID = (temp == null || temp == DBNull.Value) ? 0 : Convert.ToInt32(temp);
                                            newID++;

                                            string Query = @"INSERT INTO GRAIL_Material (ID, 
                                                              GrailID, 
                                                              Material, 
                                                              [Type], 
                                                              sSize, 
                                                              Quantity, 
                                                              sDesc) 
                                              VALUES(@ID, 
                                                     @GrailID, 
                                                     @Material, 
                                                     @Type, 
                                                     @Size, 
                                                     @Quantity, 
                                                     @Desc)";
                                            //Run the query
                                            DALUtils.Inline.ExecuteNonQuery(conn, Query,
                                                          "@ID", newID,
                                                          "@GrailID", newGuardrailID,
                                                          "@Material", (int)Feature.GuardrailMaterial.GuardrailMaterialTypeChoices.block,
                                                          "@Type", tempBlock.BlockType.ID,
                                                          "@Size", tempBlock.BlockSize ?? string.Empty,
                                                          "@Quantity", tempBlock.BlockQuantity,
                                                          "@Desc", tempBlock.BlockDescription ?? string.Empty);
                                        }
                                    }

                                    //Default posts
                                    if (_GuardrailDataManager.LDCManager.Settings.UseGuardrailPostDefaults)
                                    {
                                        // Post slots follow the same rule as beams.
                                        for (int i = 0; i < 3; i++)
                                        {
                                            GuardrailDefaults_Post tempPost = new GuardrailDefaults_Post(_GuardrailDataManager.LDCManager.Settings, i);

                                            //Don't add a post record if the only thing specified is the quantity.
                                            if (tempPost.PostDescription.IsNullOrEmpty() && tempPost.PostSize.IsNullOrEmpty() && tempPost.PostType.ID == 0)
                                            {
                                                break;
                                            }

                                            int newID = 0;

                                            object temp = DALUtils.Inline.GetScalar(conn, "Select max(ID) from Grail_Material");
                                            newID = (temp == null || temp == DBNull.Value) ? 0 : Convert.ToInt32(temp);
                                            newID++;

                                            string Query = @"INSERT INTO GRAIL_Material (ID, 
                                                              GrailID, 
                                                              Material, 
                                                              [Type], 
                                                              sSize, 
                                                              Quantity, 
                                                              sDesc) 
                                              VALUES(@ID, 
                                                     @GrailID, 
                                                     @Material, 
                                                     @Type, 
                                                     @Size, 
                                                     @Quantity, 
                                                     @Desc)";
                                            //Run the query
                                            DALUtils.Inline.ExecuteNonQuery(conn, Query,
                                                          "@ID", newID,
                                                          "@GrailID", newGuardrailID,
                                                          "@Material", (int)Feature.GuardrailMaterial.GuardrailMaterialTypeChoices.post,
                                                          "@Type", tempPost.PostType.ID,
                                                          "@Size", tempPost.PostSize ?? string.Empty,
                                                          "@Quantity", tempPost.PostQuantity,
                                                          "@Desc", tempPost.PostDescription ?? string.Empty);
                                        }
                                    }
                                }

                                // For an adjustment, this is the only place the int ID is set.
                                if (newGuardrailID > 0)
                                {
                                    int.TryParse(newGuardrailID.ToString(), out newGuardrailIDInt);
                                }
                            }
                            catch (Exception ex)
                            {
                                // After the rollback the ID is set to 0, so the finally block does
                                // not also commit.
                                transaction.Rollback();
                                newGuardrailID = 0;
                                throw new GuardrailOMException("Error saving Guardrail location. Guardrail not saved.", ex);
                            }
                            finally
                            {
                                if (newGuardrailID > 0)
                                {
                                    transaction.Commit();
                                }
                            }

                            conn.Close();
                        }
                    }

                    // Map changes happen only after the commit. When adjusting, the old shape is
                    // deleted before the new one is added. SetField writes the Grail ID to the
                    // shape's ID field, the column that the selection and neighbour queries join
                    // on.
                    if (newGuardrailID > 0)
                    {
                        try
                        {
                            if (_IsAdjustingGrail)
                            {
                                base.PluginLayer.Delete(_GuardrailDataManager.CurrentGuardrail.UID);
                            }
                            finalPolyLine = ((TatukGIS.NDK.TGIS_ShapeArc)base.PluginLayer.AddShape(finalPolyLine));
                            finalPolyLine.SetField("ID", newGuardrailIDInt);

                            // SaveAll writes the new shape to the layer's storage; a failure here
                            // lands in the catch below.
                            base.PluginLayer.SaveAll();
                        }
                        catch (Exception exc)
                        {
                            // For a new guardrail, a map failure deletes the committed database
                            // row and rethrows. For an adjustment, the exception is not rethrown
                            // and the updated row stays.
                            if (!_IsAdjustingGrail)
                            {
                                VELVATEC.Roadsoft.Guardrail.OM.Guardrail tempG = new VELVATEC.Roadsoft.Guardrail.OM.Guardrail(newGuardrailIDInt);
                                if (tempG != null)
                                {
                                    tempG.Delete();
                                }

                                newGuardrailID = 0;
                                throw new GuardrailOMException("Error saving new Guardrail. Guardrail not saved.", exc);
                            }
                        }
                    }

                    // Selects the new shape on the active layer, which Load set to this module's
                    // layer.
                    if (newGuardrailID > 0)
                    {
                        // select the inserted guardrail
                        LDCManager.ActiveLayer.ClearSelections(false);
                        LDCManager.ActiveLayer.SelectShape(finalPolyLine.Uid);
                        LDCManager.ActiveLayer.Update();
                    }

                    // _IsLocatingGrail is still true here because ResetForm runs only in the
                    // finally block. So whenever any material default is enabled, the apply dialog
                    // opens and the three material grids are refreshed afterwards.
                    if (_IsLocatingGrail)
                    {
                        if (_GuardrailDataManager.LDCManager.Settings.UseGuardrailBeamDefaults || _GuardrailDataManager.LDCManager.Settings.UseGuardrailPostDefaults || _GuardrailDataManager.LDCManager.Settings.UseGuardrailBlockDefaults)
                        {
                            using (DefaultMtrlApplyForm defaultMaterialApplyForm = new DefaultMtrlApplyForm(_GuardrailDataManager, newGuardrailID))
                            {
                                defaultMaterialApplyForm.ShowDialog(this);
                                this.BeamForm.PopulateData();
                                this.PostForm.PopulateData();
                                this.BlockForm.PopulateData();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonUtils.DisplayException(ex, this);
                }
                finally
                {
                    // Runs however the second call ends, so the editors come back even after an
                    // exception or an early return.
                    ToggleControls(true);
                    ResetForm();
                }
            }
        }

        /// <summary>
        /// Clears all two-point state in one place, and puts the Add button back to its starting
        /// text.
        /// </summary>
        private void ResetForm()
        {
            _NewGrail = new NewGrailLocation();
            _IsLocatingGrail = false;
            _IsAdjustingGrail = false;
            _AddButton.Text = "Add New Guardrail";
        }

        /// <summary>
        /// Clears both neighbour buttons, then fills each from one query: same PR, not deleted, not
        /// the current guardrail, taking the first row. Example: current ID 7 at 1.200; others ID 5
        /// at 1.200, ID 9 at 1.100, ID 8 at 1.200, ID 3 at 1.500. Previous is ID 5 and next is ID
        /// 8. The map UID is stored, not the Grail ID, because navigation selects shapes.
        /// </summary>
        private void SetFlankingGuardrails()
        {
            try
            {
                // SuspendLayout is paired with ResumeLayout in the finally block, which also
                // covers the early return when nothing is selected.
                this.SuspendLayout();
                _PreviousGuardrailButton.Text = _NextGuardrailButton.Text = string.Empty;
                _PreviousGuardrailButton.Enabled = _NextGuardrailButton.Enabled = false;
                _PreviousGrailUID = _NextGrailUID = -1;

                if (_GuardrailDataManager.CurrentGuardrail == null)
                {
                    return;
                }

                // Neighbours are guardrails on the same PR that are not deleted and are not the
                // current one, ordered by reference milepoint. Ties are broken by ID, so guardrails
                // at the same milepoint are stepped through in ID order.
                const string QUERY_TEMPLATE = @"
               SELECT ttk.uid, g.refendmp
                  FROM grail AS g INNER JOIN ttk_grail_fea AS ttk ON g.ID = ttk.ID 
                  WHERE g.IsDeleted = 0
                     AND g.RefPRNo = @PRNo
                     {0}
                     AND g.ID <> @ID
                  {1}
            ";

                // Previous takes lower milepoints, or equal ones with a lower ID, ordered so the
                // nearest comes first.
                string queryPrevious = string.Format(QUERY_TEMPLATE, "AND (g.RefEndMP < @MP OR (g.RefEndMP = @MP AND g.ID < @ID))", "ORDER BY g.refendmp DESC, g.id DESC");
                // Next is the mirror image: higher milepoints, or equal ones with a higher ID, in
                // ascending order.
                string queryNext = string.Format(QUERY_TEMPLATE, "AND (g.RefEndMP > @MP OR (g.RefEndMP = @MP AND g.ID > @ID))", "ORDER BY g.refendmp, g.id");

                // The same arguments serve both queries; @ID is used both to exclude the current
                // guardrail and to break ties.
                object[] arguments = { "@PRNo", _GuardrailDataManager.CurrentGuardrail.PR.PRNo, "@MP", _GuardrailDataManager.CurrentGuardrail.Milepoint, "@ID", _GuardrailDataManager.CurrentGuardrail.ID };
                using (DataTable table = DALUtils.Inline.GetDataTable(LDCManager.ConnectionInfo, queryPrevious, arguments))
                {
                    if (table.Rows.Count > 0)
                    {
                        DataRow row = table.Rows[0];
                        // Only the first row is used, because the ordering puts the nearest
                        // neighbour first.
                        _PreviousGrailUID = Convert.ToInt32(row["UID"]);
                        double refMP = Convert.ToDouble(row["refendmp"]);
                        // The button shows the neighbour's reference milepoint to three decimals,
                        // such as MP: 1.200.
                        _PreviousGuardrailButton.Text = "MP: " + refMP.ToString("0.000");
                        _PreviousGuardrailButton.Enabled = true;
                    }
                }

                using (DataTable table = DALUtils.Inline.GetDataTable(LDCManager.ConnectionInfo, queryNext, arguments))
                {
                    if (table.Rows.Count > 0)
                    {
                        DataRow row = table.Rows[0];
                        _NextGrailUID = Convert.ToInt32(row["UID"]);
                        double refMP = Convert.ToDouble(row["refendmp"]);
                        _NextGuardrailButton.Text = "MP: " + refMP.ToString("0.000");
                        _NextGuardrailButton.Enabled = true;
                    }
                }
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// LastOrDefault takes the last UID in SelectedUIDs and gives 0 for an empty selection,
        /// which the &lt;= 0 test treats as nothing selected. A selected UID is mapped through
        /// TTK_Grail_FEA to the Grail ID, and a Guardrail object is loaded. The neighbours are
        /// refreshed in both cases.
        /// </summary>
        private void SetSelectedGuardrailFromSelection()
        {
            int UID = PluginMapLayer.SelectedUIDs.LastOrDefault();
            if (UID <= 0)
            {
                _SelectedGuardrailButton.Text = string.Format("MP: [0.000]{0}[{1}]", Environment.NewLine, "No Guardrail Selected");
                _GuardrailDataManager.CurrentGuardrail = null;
            }
            else
            {
                string query = "SELECT s.ID FROM TTK_Grail_FEA s WHERE s.UID=@UID";

                VELVATEC.Roadsoft.Guardrail.OM.Guardrail grail = new VELVATEC.Roadsoft.Guardrail.OM.Guardrail(Convert.ToInt32(DALUtils.Inline.GetScalar(LDCManager.ConnectionInfo, query, "@UID", UID)));

                // Setting CurrentGuardrail on the shared manager is how the dock forms learn which
                // guardrail to show.
                _GuardrailDataManager.CurrentGuardrail = grail;
                _SelectedGuardrailButton.Text = grail.ToPrettyString();
            }

            // Runs after the current guardrail is set, since the neighbour queries use its PR,
            // milepoint and ID.
            SetFlankingGuardrails();
        }
        #endregion //Dockpanel State Management

        /// <summary>
        /// Enables or disables Save, navigation, Adjust and the dock editors together while a
        /// guardrail is being located. The Add button and the docs and custom fields forms are not
        /// in this list, so Add stays usable for the second point.
        /// </summary>
        private void ToggleControls(bool enabledFlag)
        {
            _SaveButton.Enabled = enabledFlag;
            _PreviousGuardrailButton.Enabled = enabledFlag;
            _NextGuardrailButton.Enabled = enabledFlag;
            _BeamForm.Enabled = enabledFlag;
            _PostForm.Enabled = enabledFlag;
            _BlockForm.Enabled = enabledFlag;
            _MaintenanceForm.Enabled = enabledFlag;
            _InspectionForm.Enabled = enabledFlag;
            _WorkOrderListForm.Enabled = enabledFlag;
            _UserDefinedForm.Enabled = enabledFlag;
            _GuardrailForm.Enabled = enabledFlag;
            _AdjustButton.Enabled = enabledFlag;
        }

        /// <summary>
        /// Copies the DockLockState setting straight into each pane's AllowDockDragAndDrop; panes
        /// created after this call get it only when it runs again.
        /// </summary>
        public void SetLockPanelState()
        {
            foreach (DockPane pane in _DockPanel.Panes)
            {
                pane.AllowDockDragAndDrop = _GuardrailDataManager.LDCManager.Settings.DockLockState;
            }
        }

        /// <summary>
        /// Red bold Save text marks unsaved changes; each call builds a new Font from the current
        /// one with the requested style.
        /// </summary>
        private void Toggle_SaveButton_State(bool unsavedInformation)
		{
			if(unsavedInformation == true)
			{
				_SaveButton.Font = new Font(_SaveButton.Font, FontStyle.Bold);
				_SaveButton.ForeColor = Color.Red;
			}
			else
			{
				_SaveButton.Font = new Font(_SaveButton.Font, FontStyle.Regular);
				_SaveButton.ForeColor = SystemColors.ControlText;
			}
		}

        #endregion //Private Methods

        #region Dispose Events
        /// <summary>
        /// Disposes the designer components and unhooks the LDCManager's defaults event. It unhooks
        /// the data manager's events through the null assignment, then disposes each dock form in
        /// its own try block so one failure does not stop the rest; those failures are only traced.
        /// base.Dispose runs last whether or not disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
                if (components != null)
                {
                    components.Dispose();
                }

                try
                {
                    //Have to unreference any static events before closing.
                    LDCManager.RaiseDefaultsForm -= new RaiseDefaultFormEventHandler(RaiseDefaultsFormEvent);
                    if (_GuardrailDataManager != null)
                    {
                        // Going through the property runs its setter, which removes the
                        // ControlKeyPressed and AddNewEvent handlers.
                        GuardrailDataManager = null;
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") Unhooking GuardrailDataManager events: " + ex.ToString(), this.GetType().Name);
                }

                try 
                {
                    if (_BeamForm != null) { _BeamForm.Dispose(); } 
                    BeamForm = null;
                } catch (Exception ex) { Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to close/dispose the BeamForm: " + ex.ToHumanReadableString(), this.GetType().Name); }
                
                try 
                {
                    if (_BlockForm != null) { _BlockForm.Dispose(); } 
                    BlockForm = null;
                } catch (Exception ex) { Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to close/dispose the BlockForm: " + ex.ToHumanReadableString(), this.GetType().Name); }
                
                try 
                {
                    if (_DocsForm != null) { _DocsForm.Dispose(); } 
                    DocsForm = null;
                } catch (Exception ex) { Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to close/dispose the DocsForm: " + ex.ToHumanReadableString(), this.GetType().Name); }
                
                try 
                {
                    if (_GuardrailForm != null) { _GuardrailForm.Dispose(); } 
                    GuardrailForm = null;
                } catch (Exception ex) { Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to close/dispose the GuardrailForm: " + ex.ToHumanReadableString(), this.GetType().Name); }
                
                try 
                {
                    if (_InspectionForm != null) { _InspectionForm.Dispose(); } 
                    InspectionForm = null;
                } catch (Exception ex) { Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to close/dispose the InspectionForm: " + ex.ToHumanReadableString(), this.GetType().Name); }
                
                try 
                {
                    if (_MaintenanceForm != null) { _MaintenanceForm.Dispose(); } 
                    MaintenanceForm = null;
                } catch (Exception ex) { Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to close/dispose the MaintenanceForm: " + ex.ToHumanReadableString(), this.GetType().Name); }
                
                try 
                {
                    if (_PostForm != null) { _PostForm.Dispose(); } 
                    PostForm = null;
                } catch (Exception ex) { Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to close/dispose the PostForm: " + ex.ToHumanReadableString(), this.GetType().Name); }
                
                try 
                {
                    if (_UserDefinedForm != null) { _UserDefinedForm.Dispose(); } 
                    UserDefinedForm = null;
                } catch (Exception ex) { Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to close/dispose the UserDefinedForm: " + ex.ToHumanReadableString(), this.GetType().Name); }
                
                try 
                {
                    if (_WorkOrderListForm != null) { _WorkOrderListForm.Dispose(); } 
                    WorkOrderListForm = null;
                } catch (Exception ex) { Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") trying to close/dispose the WorkOrderListForm: " + ex.ToHumanReadableString(), this.GetType().Name); }
            }   

			base.Dispose(disposing);
		}

        /// <summary>
        /// Set by ResetDockPanelState and never cleared here, so after a reset no layout is saved
        /// for the rest of this window's life.
        /// </summary>
        bool _ResetDockState = false;

        #endregion //Dispose Events
    }
}
