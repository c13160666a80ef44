using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TatukGIS.NDK;
using TatukGIS.NDK.WinForms;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Tatuk;

namespace VELVATEC.Roadsoft.LDC.Core
{
    /// <summary>
    /// Lets the crew confirm a new linear asset (a guardrail, or a road sample) on a small map of the road segments
    /// around it. For a guardrail the two lines beside the road are offered (1 = left, 2 = right of the direction the
    /// road is drawn); the crew picks one with the radio buttons or a click near it. A single line is only confirmed.
    /// </summary>
    public class MapGuardrailAdd : RSLDCBaseForm
    {
        private readonly LDCManager _LDCManager;
        private readonly TGIS_ShapeArc[] _Lines;
        private readonly MapLayerBindingList<MapLayer> _Layers;
        private readonly Dictionary<TGIS_Shape, int> _Segments;
        private readonly bool _SingleLine;
        private readonly TGIS_ViewerWnd _Viewer = new TGIS_ViewerWnd { Dock = DockStyle.Fill, Mode = TGIS_ViewerMode.Select };
        private readonly RadioButton _LineOneRadio = new RadioButton { Text = "Line 1 (left)", AutoSize = true };
        private readonly RadioButton _LineTwoRadio = new RadioButton { Text = "Line 2 (right)", AutoSize = true };
        private readonly Label _LengthLabel = new Label { AutoSize = true };
        private readonly TGIS_Shape[] _Drawn = new TGIS_Shape[2];
        private ScratchMapLayer _EditLayer;

        public MapGuardrailAdd(LDCManager ldcManager, TGIS_ShapeArc left, TGIS_ShapeArc right, byte grailOneOrTwo, double length,
            MapLayerBindingList<MapLayer> layers, Dictionary<TGIS_Shape, int> foundShapes, bool singleLine = false)
        {
            _LDCManager = ldcManager;
            _Lines = new[] { left, right };
            _Layers = layers;
            // Only the keys are used, as extra shapes to draw; a null dictionary draws none.
            _Segments = foundShapes ?? new Dictionary<TGIS_Shape, int>();
            _SingleLine = singleLine;
            GrailOneOrTwo = singleLine || grailOneOrTwo != 2 ? (byte)1 : (byte)2;

            Text = singleLine ? "Confirm Location" : "Guardrail Location";
            Size = new Size(640, 520);
            StartPosition = FormStartPosition.CenterParent;

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            AcceptButton = okButton;
            CancelButton = cancelButton;
            _LengthLabel.Text = string.Format("Length: {0:0.000} mi ({1:0} ft)", length, SharedUtils.Convert.Miles.ToFeet(length));

            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, Padding = new Padding(4), WrapContents = false };
            if (!singleLine)
            {
                bottom.Controls.Add(_LineOneRadio);
                bottom.Controls.Add(_LineTwoRadio);
            }
            bottom.Controls.Add(_LengthLabel);
            bottom.Controls.Add(okButton);
            bottom.Controls.Add(cancelButton);
            Controls.Add(_Viewer);
            Controls.Add(bottom);

            // The initial state is set before the handlers are attached, so SelectLine does not
            // run before OnLoad has drawn the lines.
            _LineOneRadio.Checked = GrailOneOrTwo == 1;
            _LineTwoRadio.Checked = GrailOneOrTwo == 2;
            _LineOneRadio.CheckedChanged += (s, e) => { if (_LineOneRadio.Checked) SelectLine(1); };
            _LineTwoRadio.CheckedChanged += (s, e) => { if (_LineTwoRadio.Checked) SelectLine(2); };
            _Viewer.MouseUp += Viewer_MouseUp;
        }

        /// <summary>The chosen line: 1 (left) or 2 (right).</summary>
        public byte GrailOneOrTwo { get; private set; }

        /// <summary>The shape of the chosen line.</summary>
        public TGIS_ShapeArc NewGrailShape
        {
            get { return _Lines[GrailOneOrTwo - 1]; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Uses the main map's coordinate system so the passed shapes and layers line up.
            _Viewer.CS = _LDCManager.MainMapViewer.CS;
            _Layers.AddLayersToViewer(_Viewer);
            _EditLayer = new ScratchMapLayer(true);
            _EditLayer.AddLayerToViewer(_Viewer);

            var editLayer = (TGIS_LayerVector)_EditLayer.TGISLayer;
            foreach (var segment in _Segments.Keys)
                editLayer.AddShape(segment, false);
            // _Drawn keeps the added shapes for SelectLine to restyle; in single-line mode
            // _Drawn[1] stays null and is skipped.
            _Drawn[0] = editLayer.AddShape(_Lines[0], false);
            if (!_SingleLine)
                _Drawn[1] = editLayer.AddShape(_Lines[1], false);

            // Null lines are left out; if nothing remains the extent stays null and the viewer
            // keeps its own.
            TGIS_Extent extent = _Segments.Keys.Concat(_Lines).Where(s => s != null)
                .Aggregate((TGIS_Extent)null, (all, s) => all == null ? s.Extent : TGIS_Utils.GisMaxExtent(all, s.Extent));
            if (extent != null)
                _Viewer.VisibleExtent = extent;

            SelectLine(GrailOneOrTwo);
        }

        private void Viewer_MouseUp(object sender, MouseEventArgs e)
        {
            if (_SingleLine || e.Button != MouseButtons.Left)
                return;
            TGIS_Point location = _Viewer.ScreenToMap(e.Location);
            if (_Lines[1].Distance(location, 0) < _Lines[0].Distance(location, 0))
                _LineTwoRadio.Checked = true;
            else
                _LineOneRadio.Checked = true;
        }

        /// <summary>Draws the chosen line wide and red, the other thin and grey.</summary>
        private void SelectLine(byte oneOrTwo)
        {
            GrailOneOrTwo = oneOrTwo;
            for (int i = 0; i < _Drawn.Length; i++)
            {
                if (_Drawn[i] == null)
                    continue;
                bool chosen = i == oneOrTwo - 1;
                _Drawn[i].Params.Line.Color = chosen ? Color.Red : Color.Gray;
                _Drawn[i].Params.Line.Width = chosen ? 3 : 1;
            }
            _Viewer.Update();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The caller's layers were added to this viewer in OnLoad; they are removed but
                // not disposed here.
                foreach (var layer in _Layers)
                    layer.RemoveLayerFromMap();
                if (_EditLayer != null)
                {
                    _EditLayer.RemoveLayerFromMap();
                    _EditLayer.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
