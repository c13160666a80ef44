using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Common.DB;
using DALRINOR.Common.Utils;
using DALRINOR.Common.WinForms;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Road.OM;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Road.OM;
using WeifenLuo.WinFormsUI.Docking;

namespace VELVATEC.Roadsoft.LDC.Road
{
    /// <summary>
    /// The road module's window: the segment selected on the road layer, docked tabs for its rating, shoulders, curb
    /// and gutter, user-defined fields and rating history, and the commands to validate unpaved segments in bulk and
    /// to split the segment. It sets up the road data layer on the open database when it is built.
    /// </summary>
    public class RoadModuleDockParent : PluginDockContent
    {
        private readonly ToolStrip _ToolStrip;
        private readonly ToolStripLabel _SelectedSegmentLabel;
        private readonly DockPanel _DockPanel;
        private readonly ToolTip _ToolTips = new ToolTip();
        private RoadDataManager _RoadDataManager;

        public RoadModuleDockParent(LDCManager ldcManager)
            : base(ldcManager)
        {
            Name = RoadDataManager.MODULE_DOCK_PARENT;
            Text = "Road";
            Icon = Properties.Resources.ratings_icon;

            // The road data layer and lookups are set up here, before OnLoad creates the forms
            // that read through them.
            VELVATEC.Roadsoft.Road.OM.DAL.OMDAL = new RoadSQLiteDataAccessLayer(ldcManager.ConnectionInfo, false);
            Lookups.ResetLookups();
            RoadCustomFieldsApp.Initialize(ldcManager.ConnectionInfo);
            // The instance is not kept; only the effect of its constructor is used.
            new DBContextManager(RoadCustomFieldsApp.DBContext, SQLLanguageService.SQLite);

            _DockPanel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingWindow };
            _SelectedSegmentLabel = new ToolStripLabel(NoSegmentText);
            _ToolStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
            _ToolStrip.Items.Add(_SelectedSegmentLabel);
            _ToolStrip.Items.Add(new ToolStripSeparator());
            _ToolStrip.Items.Add(new ToolStripButton("Split Segment...", null, (s, e) => SplitCurrentSegment()));
            _ToolStrip.Items.Add(new ToolStripButton("Unvalidated Non-Paved Segments...", null, (s, e) => ShowUnvalidatedNonPavedSegments()));
            Controls.Add(_DockPanel);
            Controls.Add(_ToolStrip);
        }

        public override RoadsoftModuleType ImplementsModule => RoadsoftModuleType.Road;

        protected override LDCSqlMapLayer PluginMapLayer
        {
            get { return base.PluginMapLayer; }
            set
            {
                // The old layer is unhooked first, so a replaced layer no longer drives this
                // window and the handler is never attached twice.
                if (PluginMapLayer != null)
                    PluginMapLayer.SelectionChanged -= RoadLayer_SelectionChanged;
                base.PluginMapLayer = value;
                if (PluginMapLayer != null)
                    PluginMapLayer.SelectionChanged += RoadLayer_SelectionChanged;
            }
        }

        private static string NoSegmentText => "No Segment Selected";

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // The data manager and the tabs are built here, not in the constructor. Until then
                // SetCurrentSegmentFromSelection returns early.
                LDCManager.ActiveLayer = PluginMapLayer;
                _RoadDataManager = new RoadDataManager(LDCManager);
                var ratingForm = new RoadRatingForm(_RoadDataManager);
                ratingForm.SaveEvent += RatingForm_SaveEvent;
                // Tabs open in this order. The rating tab is activated afterwards so it is in
                // front.
                ratingForm.Show(_DockPanel, DockState.Document);
                new ShoulderForm(_RoadDataManager).Show(_DockPanel, DockState.Document);
                new CurbGutterForm(_RoadDataManager).Show(_DockPanel, DockState.Document);
                new UserDefinedForm(_RoadDataManager).Show(_DockPanel, DockState.Document);
                new RatingHistoryForm(_RoadDataManager).Show(_DockPanel, DockState.Document);
                ratingForm.Activate();
                // Picks up a segment that was already selected before the window opened.
                SetCurrentSegmentFromSelection();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
                // A failure while building the tabs closes the window.
                Close();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (PluginMapLayer != null)
                PluginMapLayer.SelectionChanged -= RoadLayer_SelectionChanged;
            // Null-safe because OnLoad may have failed before the data manager was created.
            _RoadDataManager?.Detach();
            base.OnFormClosed(e);
        }

        private void RoadLayer_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                SetCurrentSegmentFromSelection();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// The last shape selected on the road layer names the segment (TTK_RptSeg_FEA.UID -> SegmentID).
        /// </summary>
        private void SetCurrentSegmentFromSelection()
        {
            if (_RoadDataManager == null || PluginMapLayer == null)
                return;
            // The last selected shape wins. An empty selection gives 0, which clears the segment.
            int uid = PluginMapLayer.SelectedUIDs.LastOrDefault();
            object segmentID = uid <= 0 ? null : VELVATEC.Common.DB.DALUtils.Inline.GetScalar(LDCManager.ConnectionInfo,
                "SELECT SegmentID FROM TTK_RptSeg_FEA WHERE UID=@UID", "@UID", uid);
            // A UID with no row, or a row whose SegmentID is null, also clears the segment.
            if (segmentID == null || segmentID == DBNull.Value)
            {
                _SelectedSegmentLabel.Text = NoSegmentText;
                _RoadDataManager.CurrentSegment = null;
                return;
            }
            LoadSegment(Convert.ToInt32(segmentID));
        }

        private void LoadSegment(int segmentID)
        {
            var segment = new Segment(segmentID);
            _SelectedSegmentLabel.Text = segment.ToString();
            _RoadDataManager.CurrentSegment = segment;
        }

        /// <summary>
        /// The segment's inventory (shoulders, curb and gutter, user-defined fields) is saved with its rating, and
        /// the rating shows on the map: the segment's shape takes the rating status.
        /// </summary>
        private void RatingForm_SaveEvent(object sender, EventArgs e)
        {
            try
            {
                Segment segment = _RoadDataManager.CurrentSegment;
                if (segment == null)
                    return;
                // The segment is saved as a whole, so the other tabs' changes are written together
                // with the rating.
                VELVATEC.Roadsoft.Road.OM.DAL.OMDAL.Segment.Save(segment);
                // Segments without a shape on the layer are saved but leave the map as it is.
                if (segment.UID <= 0 || PluginMapLayer == null)
                    return;
                PluginMapLayer.GetShape(segment.UID).MakeEditable().SetField("Status", segment.LDCRating.Status);
                PluginMapLayer.SaveAll();
                PluginMapLayer.Update();
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        private void ShowUnvalidatedNonPavedSegments()
        {
            try
            {
                using (var form = new UnvalidatedNonPavedSegmentsForm(LDCManager, PluginMapLayer))
                    form.ShowDialog(this);
                // The current segment is reloaded so changes made in the dialog show.
                if (_RoadDataManager.CurrentSegment != null)
                    LoadSegment(_RoadDataManager.CurrentSegment.ID);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }

        /// <summary>
        /// Splits the current segment at a milepoint inside it; the segment keeps the part before the milepoint
        /// and the new segment (a copy of its data) takes the rest.
        /// </summary>
        private void SplitCurrentSegment()
        {
            try
            {
                Segment segment = _RoadDataManager.CurrentSegment;
                if (segment == null)
                {
                    _ToolTips.Show(NoSegmentText, this, _ToolStrip.Location, 2000);
                    return;
                }
                // The suggested milepoint is the segment's midpoint. Example: BMP 1.000 and EMP
                // 2.500 suggest 1.750.
                string milepointText = ((segment.BMP + segment.EMP) / 2).ToString("0.000", CultureInfo.CurrentCulture);
                InputBoxValidatingHandler milepointValidator = a =>
                {
                    // The bounds are strict: with BMP 1.000 and EMP 2.500, both 1.000 and 2.500
                    // are rejected. It parses with the current culture, like the Parse below, so
                    // accepted text always parses there.
                    if (!decimal.TryParse(a.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal mp) || mp <= segment.BMP || mp >= segment.EMP)
                    {
                        a.Cancel = true;
                        a.Message = string.Format("Enter a milepoint between {0:0.000} and {1:0.000}.", segment.BMP, segment.EMP);
                    }
                };
                if (InputBoxForm.Show("Split Segment", "Split milepoint:", milepointValidator, ref milepointText, this) != DialogResult.OK)
                    return;
                string description = string.Empty;
                if (InputBoxForm.Show("Split Segment", "Description of the split point:", a => { }, ref description, this) != DialogResult.OK)
                    return;

                // The split is told whether this database has the ROAD_PaserQR table.
                bool paserQRExists = CommonDBUtils.TableExists(LDCManager.ConnectionInfo, "ROAD_PaserQR");
                RoadSplitUtilities.SplitSegment((double)decimal.Parse(milepointText, CultureInfo.CurrentCulture), description, segment.ID, paserQRExists);
                // Reloaded so the label and tabs show the shortened range.
                LoadSegment(segment.ID);
            }
            catch (Exception ex)
            {
                CommonUtils.DisplayException(ex);
            }
        }
    }
}
