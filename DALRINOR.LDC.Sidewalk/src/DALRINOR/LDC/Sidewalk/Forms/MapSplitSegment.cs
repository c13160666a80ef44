using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TatukGIS.NDK;
using VELVATEC.Tatuk;

namespace DALRINOR.LDC.Sidewalk
{
    /// <summary>
    /// Asks where to divide a sidewalk line (a mile point between its BMP and EMP, the GPS position when the vehicle is
    /// on it, else the middle) and gives the two pieces of the line.
    /// </summary>
    public class MapSplitSegment : Form
    {
        private readonly TGIS_ShapeArc _Shape;
        private readonly double _BMP;
        private readonly double _EMP;
        private readonly NumericUpDown _Milepoint = new NumericUpDown { DecimalPlaces = 3, Increment = 0.001m, Width = 120 };

        public MapSplitSegment(TGIS_ShapeArc shape, int id, double bmp, double emp, int gpsID, double gpsMilepoint,
            MapLayerBindingList<MapLayer> layers, Dictionary<TGIS_Shape, int> intersectingShapes, bool gpsOn)
        {
            _Shape = shape;
            _BMP = bmp;
            _EMP = emp;
            Text = "Split Sidewalk";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Min and Max keep the range valid when the line's BMP is greater than its EMP.
            _Milepoint.Minimum = (decimal)Math.Min(bmp, emp);
            _Milepoint.Maximum = (decimal)Math.Max(bmp, emp);
            // The GPS mile point is used only when GPS is on and the vehicle is on this very line;
            // otherwise the midpoint, e.g. BMP 1.2 and EMP 1.8 give 1.5.
            double initial = gpsOn && gpsID == id ? gpsMilepoint : (bmp + emp) / 2;
            // Rounded to the control's three decimals and clamped, since setting Value outside
            // Minimum..Maximum throws.
            _Milepoint.Value = Math.Max(_Milepoint.Minimum, Math.Min(_Milepoint.Maximum, Math.Round((decimal)initial, 3)));

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
            // The pieces are made only when the form closes with OK; after Cancel NewLine1,
            // NewLine2 and SplitMilepoint keep their defaults.
            FormClosing += (sender, args) =>
            {
                if (DialogResult == DialogResult.OK)
                    Divide();
            };
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(new FlowLayoutPanel
            {
                AutoSize = true,
                FlowDirection = FlowDirection.TopDown,
                Controls =
                {
                    new Label { Text = "Split at mile point (" + bmp.ToString("0.000") + " - " + emp.ToString("0.000") + "):", AutoSize = true },
                    _Milepoint,
                    new FlowLayoutPanel { AutoSize = true, Controls = { ok, cancel } }
                }
            });
        }

        public TGIS_ShapeArc NewLine1 { get; private set; }
        public TGIS_ShapeArc NewLine2 { get; private set; }
        public double SplitMilepoint { get; private set; }

        private void Divide()
        {
            SplitMilepoint = (double)_Milepoint.Value;
            double length = _Shape.Length();
            // The mile point maps linearly onto the shape's length from its start: BMP 2.0, EMP
            // 3.0, split 2.25 and length 400 give 100. With BMP 3.0 and EMP 2.0, a split at 2.75
            // also gives 100. An equal BMP and EMP puts the split at the start instead of dividing
            // by zero.
            double at = _EMP == _BMP ? 0 : length * (SplitMilepoint - _BMP) / (_EMP - _BMP);
            NewLine1 = _Shape.GetSegment(0, at);
            NewLine2 = _Shape.GetSegment(at, length);
            // Both pieces carry the attribute fields of the original line.
            NewLine1.CopyFields(_Shape);
            NewLine2.CopyFields(_Shape);
        }
    }
}
