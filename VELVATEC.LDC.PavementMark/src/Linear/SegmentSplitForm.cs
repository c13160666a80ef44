using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TatukGIS.NDK;
using VELVATEC.Tatuk;

namespace VELVATEC.LDC.PavementMark.Linear
{
    /// <summary>
    /// Asks where a linear mark segment is split, or where the split between two segments moves to, and cuts the
    /// segment's line there. The milepoint starts at the GPS position when the GPS is on the segment; each piece
    /// keeps at least one thousandth of a mile (the milepoint columns' precision, about five feet).
    /// </summary>
    internal sealed class SegmentSplitForm : Form
    {
        /// <summary>
        /// The smallest piece of a split segment, and the step of the milepoint box, in miles.
        /// </summary>
        private const decimal _MIN_PIECE = 0.001m;

        private readonly NumericUpDown _MilepointUpDown = new NumericUpDown { DecimalPlaces = 3, Increment = _MIN_PIECE, Width = 100 };

        private SegmentSplitForm(string title, string prompt, double bmp, double emp, double milepoint)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(340, 120);

            var promptLabel = new Label { Text = prompt, AutoSize = true, Location = new Point(12, 12) };
            var rangeLabel = new Label { Text = $"Milepoint ({bmp:0.000} - {emp:0.000})", AutoSize = true, Location = new Point(12, 46) };
            _MilepointUpDown.Location = new Point(200, 44);
            // Example: bmp 1.2 and emp 1.5 give a range of 1.201 to 1.499, so each piece keeps at
            // least 0.001.
            _MilepointUpDown.Minimum = Math.Round((decimal)bmp, 3) + _MIN_PIECE;
            _MilepointUpDown.Maximum = Math.Round((decimal)emp, 3) - _MIN_PIECE;
            // The start value is rounded to three places and clamped into the range.
            _MilepointUpDown.Value = Math.Min(_MilepointUpDown.Maximum, Math.Max(_MilepointUpDown.Minimum, Math.Round((decimal)milepoint, 3)));

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(172, 84) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(256, 84) };
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { promptLabel, rangeLabel, _MilepointUpDown, ok, cancel });
        }

        /// <summary>
        /// Splits a segment's line in two at the milepoint the user confirms (or at the GPS milepoint without asking).
        /// </summary>
        public static bool SplitSegment(TGIS_ShapeArc shape, int segmentID, double bmp, double emp, int gpsSegment, double gpsMilepoint,
            MapLayerBindingList<MapLayer> layers, Dictionary<TGIS_Shape, int> frameworkShapes, IWin32Window owner,
            out TGIS_ShapeArc newLine1, out TGIS_ShapeArc newLine2, out string splitDescription, out double splitMilepoint, bool splitAtGPSWithoutAsking)
        {
            newLine1 = null;
            newLine2 = null;
            splitDescription = string.Empty;
            bool gpsOnSegment = gpsSegment == segmentID;
            // Starts at the GPS milepoint when the GPS is on this segment, otherwise at the
            // midpoint (for example, 1.2 and 1.5 give 1.35).
            splitMilepoint = gpsOnSegment ? gpsMilepoint : (bmp + emp) / 2;

            // The dialog is skipped only when the GPS is on the segment and the caller asks for
            // that; the GPS milepoint is then used as it is, without the dialog's rounding or
            // limits.
            if (!(gpsOnSegment && splitAtGPSWithoutAsking)
                && !Ask("Split Segment", gpsOnSegment ? "Split at the GPS position, or choose another milepoint." : "Choose the milepoint to split at.",
                        bmp, emp, ref splitMilepoint, owner))
            {
                return false;
            }

            Cut(shape, bmp, emp, splitMilepoint, out newLine1, out newLine2);
            splitDescription = $"Split at milepoint {splitMilepoint:0.000}";
            return true;
        }

        /// <summary>
        /// Moves the split between two neighbouring segments: their lines are joined and cut again at the new milepoint.
        /// </summary>
        public static bool AdjustSplit(List<TGIS_Shape> shapes, int segmentID1, int segmentID2, double bmp, double emp, double originalMilepoint,
            int gpsSegment, double gpsMilepoint, MapLayerBindingList<MapLayer> layers, Dictionary<TGIS_Shape, int> frameworkShapes, IWin32Window owner,
            out TGIS_ShapeArc newLine1, out TGIS_ShapeArc newLine2, out double splitMilepoint)
        {
            newLine1 = null;
            newLine2 = null;
            bool gpsOnSegments = gpsSegment == segmentID1 || gpsSegment == segmentID2;
            // Starts at the GPS milepoint when the GPS is on either segment, otherwise at the
            // current split.
            splitMilepoint = gpsOnSegments ? gpsMilepoint : originalMilepoint;

            // Exactly two shapes are required; any other count returns false without asking.
            if (shapes.Count != 2
                || !Ask("Adjust Split", $"The split is at milepoint {originalMilepoint:0.000}. Choose where it moves to.", bmp, emp, ref splitMilepoint, owner))
            {
                return false;
            }

            // The second line is joined onto the first; Cut measures from the start of the joined
            // line.
            TGIS_ShapeArc joined = ((TGIS_ShapeArc)shapes[0]).Join((TGIS_ShapeArc)shapes[1]);
            Cut(joined, bmp, emp, splitMilepoint, out newLine1, out newLine2);
            return true;
        }

        private static bool Ask(string title, string prompt, double bmp, double emp, ref double milepoint, IWin32Window owner)
        {
            // Compared in decimal. A segment shorter than 0.002 (for example, 1.200 to 1.201)
            // cannot leave 0.001 on both sides.
            if ((decimal)emp - (decimal)bmp < 2 * _MIN_PIECE)
            {
                MessageBox.Show(owner, "The segment is too short to split.", title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            using (var form = new SegmentSplitForm(title, prompt, bmp, emp, milepoint))
            {
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }
                // The confirmed value has three decimal places and lies within the box's limits.
                milepoint = (double)form._MilepointUpDown.Value;
                return true;
            }
        }

        private static void Cut(TGIS_ShapeArc line, double bmp, double emp, double milepoint, out TGIS_ShapeArc first, out TGIS_ShapeArc second)
        {
            double length = line.Length();
            // Milepoints are mapped linearly onto the line length. Example: bmp 1.0, emp 1.5,
            // milepoint 1.1 and length 800 give a cut at 160.
            double at = (milepoint - bmp) / (emp - bmp) * length;
            first = line.GetSegment(0, at);
            second = line.GetSegment(at, length);
        }
    }
}
