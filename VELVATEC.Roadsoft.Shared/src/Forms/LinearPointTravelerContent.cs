/*
 * Hosts a PointTraveler control in a dockable panel and keeps it in step with a map layer and a
 * shape data manager. PopulateMap fills the traveler for one PR, fetches that PR's linear points
 * from the provider into a cached list and draws each one. Traveler events carry only an ID, which
 * the provider resolves to a shape before it is selected or deselected on the map layer or made
 * current on the manager. Manager events for created, deleted and selection-changed shapes update
 * the cached list, the drawn points and the traveler's pointer. The data manager is set in the
 * public constructor so its events get hooked, and Dispose unhooks them by setting it to null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using VELVATEC.Tatuk;
using VELVATEC.Tatuk.Forms;
using TatukGIS.NDK;

using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.Shared.Forms;

namespace VELVATEC.Roadsoft.Shared.Forms
{
	public class	LinearPointTravelerContent : RSLDCBaseDockableForm
	{
		private readonly    IContainer                  components;
		private             TableLayoutPanel            _TableLayoutPanel;

		// map and point traveler
		private             PointTraveler               _PointTraveler;
		private readonly    MapLayer                    _MapLayer;
		private readonly    ILinearPointProvider         _ShapeProvider;

		// manager / storage for the shapes in PointTraveler form
		private             IShapeDataManager        _ShapeDataManager;
		/// <summary>
		/// Linear points on the current PR; null until PopulateMap runs, then kept in step by the
		/// created and deleted handlers.
		/// </summary>
		private             List<ILinearPoint>           _ShapesOnPR;

		public event EventHandler       AddNewPointEvent;
		public event EventHandler       SimpleSelectionChanged;

		#region Constructor

		/// <summary>
		/// Only reachable through the public constructor's this() chain, so the traveler events are
		/// wired before any dependency is assigned.
		/// </summary>
		private LinearPointTravelerContent()
		{
			InitializeComponent();

			// point traveler control events
			_PointTraveler.PointDeselected          += _PointTraveler_DeselectPointEvent;
			_PointTraveler.PointSelected            += _PointTraveler_SelectPointEvent;
			_PointTraveler.CurrentPointChanged      += _PointTraveler_ChangeCurrentPointEvent;

			_PointTraveler.AddNewPoint              += _PointTraveler_AddNewPointEvent;
			_PointTraveler.SimpleSelectionChanged   += _PointTraveler_SimpleSelectionChanged;
		}
		#region Constructors
		public LinearPointTravelerContent( IShapeDataManager shapeObserver, MapLayer mapLayer, ILinearPointProvider shapeProvider, bool simpleSelection )
			: this()
		{
			this.Name = "Point Traveler";

			// Assigned through the property rather than the field so the manager's events get
			// subscribed.
			DataManager   = shapeObserver;
			_MapLayer = mapLayer;
			_ShapeProvider = shapeProvider;
			_PointTraveler.SimpleSelection = simpleSelection;
		}
        #endregion
        #endregion

        #region Public members
        #region DataManager property
		/// <summary>
		/// The old manager is unsubscribed before the new one is subscribed, so no handler is
		/// attached twice; assigning the same instance does nothing and assigning null only
		/// detaches.
		/// </summary>
		IShapeDataManager       DataManager
		{
			get
			{
				return _ShapeDataManager;
			}
			set
			{
				if ( _ShapeDataManager != value )
				{
					if( _ShapeDataManager != null )
					{
						_ShapeDataManager.ShapeSelectionChanged -= _ShapeDataManager_SupportSelectionChanged;
						_ShapeDataManager.ShapeDeleted -= _ShapeDataManager_SupportDeleted;
						_ShapeDataManager.ShapeCreated -= _ShapeDataManager_SupportCreated;
					}

					_ShapeDataManager = value;

					if( _ShapeDataManager!= null)
					{
						_ShapeDataManager.ShapeSelectionChanged += _ShapeDataManager_SupportSelectionChanged;
						_ShapeDataManager.ShapeDeleted += _ShapeDataManager_SupportDeleted;
						_ShapeDataManager.ShapeCreated += _ShapeDataManager_SupportCreated;
					}
				}
			}
		}
        #endregion

		#region DeselectShape(int id)
		public void	DeselectShape( int id )
		{
			// Finds the drawn point by an attribute filter over the whole layer extent, e.g. id 42
			// gives "ID = 42"; when nothing matches, the selection is left unchanged.
			TGIS_Shape	DrawnPoint = _PointTraveler.PointLayer.FindFirst( _PointTraveler.PointLayer.Extent, "ID = " + id.ToString() );

			if( DrawnPoint != null )
				((MapLayer)_PointTraveler.PointLayerScratch).DeselectShape( DrawnPoint );
		}
		#endregion
		#region PopulateMap(PRDetails pr)
		/// <summary>
		/// This populates the map with both an autopointer and all linear point shapes on the PR
		/// </summary>
		/// <param name="pr"></param>
		public void PopulateMap(PRDetails pr)
		{
			// populates point layer shapes
			_PointTraveler.PopulateMap(pr, _MapLayer);
			
			// stores linear points on the PR here
			_ShapesOnPR = _ShapeProvider.GetLinearPoints(new PR(pr.PRNo, pr.Name));

			// Drawing comes after the list is fetched because DrawSigns iterates it.
			DrawSigns();
		}
		#endregion
        #endregion

        #region Overrides
        #region Dispose( bool disposing )
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
			if (disposing)
			{
				components?.Dispose();

				// set data manager to null to unregister from its events
				try
				{
					if (this.DataManager != null)
					{
						// Going through the setter detaches this form's handlers, so the manager's
						// events stop holding references to this form.
						this.DataManager = null;
					}
				}
				catch (Exception ex)
				{
					// A failure while unhooking is traced and swallowed so base.Dispose still
					// runs.
					System.Diagnostics.Trace.WriteLine($"Swallowed exception ({ex.GetType().Name}) setting DataManager=null: {ex}", nameof(LinearPointTravelerContent));
				}
			}

			base.Dispose(disposing);
        }
        #endregion
        #endregion

        #region Private members
        #region DrawSigns()
        /// <summary>
        /// Draws each linear point by its UID, its ID as text, its milepoint and its drawn offset,
        /// then refreshes the map once after the loop rather than once per point.
        /// </summary>
        private void DrawSigns()
        {
            // draw linear point sign shapes
            foreach (var sign in _ShapesOnPR)
                _PointTraveler.DrawPoint(sign.UID, sign.ID.ToString(), sign.Milepoint, sign.DrawnShapeOffset);

            _PointTraveler.Map.Update();
        }
        #endregion

        #region InitializeComponent()
        private void InitializeComponent()
        {
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(LinearPointTravelerContent));
			this._TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._PointTraveler = new VELVATEC.Roadsoft.Shared.Forms.PointTraveler();
			this._TableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _TableLayoutPanel
			// 
			this._TableLayoutPanel.ColumnCount = 1;
			this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._TableLayoutPanel.Controls.Add(this._PointTraveler, 0, 0);
			this._TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._TableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._TableLayoutPanel.Name = "_TableLayoutPanel";
			this._TableLayoutPanel.RowCount = 1;
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 462F));
			this._TableLayoutPanel.Size = new System.Drawing.Size(284, 568);
			this._TableLayoutPanel.TabIndex = 0;
			// 
			// _PointTraveler
			// 
			this._PointTraveler.CurrentPR = null;
			this._PointTraveler.Dock = System.Windows.Forms.DockStyle.Fill;
			this._PointTraveler.Location = new System.Drawing.Point(0, 0);
			this._PointTraveler.Margin = new System.Windows.Forms.Padding(0);
			this._PointTraveler.Name = "_PointTraveler";
			this._PointTraveler.RoadLayer = null;
			this._PointTraveler.SimpleSelection = true;
			this._PointTraveler.Size = new System.Drawing.Size(284, 568);
			this._PointTraveler.TabIndex = 1;
			// 
			// LinearPointTravelerContent
			// 
			this.AutoHidePortion = 0.45;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 568);
			this.CloseButton = false;
			this.CloseButtonVisible = false;
			this.Controls.Add(this._TableLayoutPanel);
			this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)(((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft)
            | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)));
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.HideOnClose = true;
			this.Name = "Traveler";
			this.TabText = "Traveler";
			this.Text = "Traveler";
			this._TableLayoutPanel.ResumeLayout(false);
			this.ResumeLayout(false);

        }
        #endregion

        #region Events proxies

        private void OnAddNewPoint()
        {
            // Skips raising when no handler is subscribed.
            if (AddNewPointEvent != null)
                AddNewPointEvent(this, EventArgs.Empty);
        }

        private void OnSimpleSelectionChanged()
		{
			SimpleSelectionChanged?.Invoke(this, EventArgs.Empty);
		}

		#endregion

		#region Events handlers
		#region _PointTraveler event handlers
		private void _PointTraveler_AddNewPointEvent(object sender, EventArgs e)
		{
			OnAddNewPoint();
		}
		#region _PointTraveler_ChangeCurrentPointEvent(PointEventArgs e)
		void _PointTraveler_ChangeCurrentPointEvent(PointEventArgs e)
		{
			// The traveler supplies only an ID, so the provider resolves it to the full shape
			// before it becomes current on the manager.
			var shape = _ShapeProvider.GetShape( e.ID );
			DataManager.CurrentShape = shape;	// current shape is changed
		}
        #endregion
        #region _PointTraveler_DeselectPointEvent(PointEventArgs e)
        void _PointTraveler_DeselectPointEvent(PointEventArgs e)
		{
			var shape = _ShapeProvider.GetShape( e.ID );
			// A deselection on the traveler is mirrored on the main map layer by shape UID, and
			// the layer is then redrawn.
			_MapLayer.DeselectShape( shape.UID );
            _MapLayer.Update();
		}
        #endregion
        #region _PointTraveler_SelectPointEvent(PointEventArgs e)
        void _PointTraveler_SelectPointEvent(PointEventArgs e)
		{
			var shape = _ShapeProvider.GetShape( e.ID );
			// A selection on the traveler is mirrored on the main map layer by shape UID in the
			// same way.
			_MapLayer.SelectShape( shape.UID );
            _MapLayer.Update();
		}
		#endregion
		#region _PointTraveler_SimpleSelectionChanged(object sender, EventArgs e)
		void _PointTraveler_SimpleSelectionChanged(object sender, EventArgs e)
		{
			OnSimpleSelectionChanged();
		}
        #endregion
        #endregion
        #region _ShapeDataManager_Support event handlers

        private void _ShapeDataManager_SupportCreated(object sender, EventArgs e)
        {
            // Events from senders that are not shape data managers are ignored; the created shape
            // is read from the manager's CurrentShape.
            if (!(sender is IShapeDataManager shape))
                return;

            // Add shape to local list _ShapesOnPR
            _ShapesOnPR.Add((ILinearPoint)shape.CurrentShape);
        }

        private void _ShapeDataManager_SupportDeleted(object sender, EventArgs e)
        {
            if (!(sender is IShapeDataManager shape))
                return;

            // The shape to remove is read from the manager's CurrentShape, as in the created
            // handler.
            _ShapesOnPR.Remove((ILinearPoint)shape.CurrentShape);

            // The drawn point is deleted from the layer. A shape with no drawn point, such as one
            // created after the PR was drawn, leaves the layer unchanged.
            var DrawnPoint = _PointTraveler.PointLayer.FindFirst(_PointTraveler.PointLayer.Extent, "ID = " + shape.CurrentShape.ID.ToString());
            if (DrawnPoint != null)
            {
                _PointTraveler.PointLayer.Delete(DrawnPoint.Uid);
                _PointTraveler.Map.Update();
            }
        }

        private void _ShapeDataManager_SupportSelectionChanged(object sender, EventArgs e)
        {
            // With a current shape that has a drawn point, the pointer moves onto that point; a
            // current shape with no drawn point leaves the pointer where it is; a null current
            // shape clears it. The map is refreshed in every case.
            if (DataManager.CurrentShape != null)
            {
                var DrawnPoint = _PointTraveler.PointLayer.FindFirst(_PointTraveler.PointLayer.Extent, "ID = " + DataManager.CurrentShape.ID.ToString());
                if (DrawnPoint != null)
                    _PointTraveler.DrawPointer(DrawnPoint, DataManager.CurrentShape.ID);
            }
            else
            {
                _PointTraveler.ClearPointer();
            }

            _PointTraveler.Map.Update();
        }
        #endregion

        #endregion
        #endregion
    }
}
