using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DALRINOR.GPS.Controls
{
    /// <summary>
    /// Drives a GPS in emulation: once a second while running it moves the position along the
    /// course at the speed given and sends the receiver's RMC and GGA sentences to the GPS.
    /// Clearing Fix sends no-fix sentences, so the GPS loses its fix.
    /// </summary>
    public class EmulationControl : UserControl
    {
        /// <summary>
        /// Converts mph to m/s: 30 mph is 13.41 m/s.
        /// </summary>
        private const double MetersPerSecondPerMph = 0.44704;
        /// <summary>
        /// Mean Earth radius. Dividing a distance by it gives the angle travelled, in radians.
        /// </summary>
        private const double EarthRadiusMeters = 6371008.8;

        private readonly NumericUpDown _LatitudeUpDown;
        private readonly NumericUpDown _LongitudeUpDown;
        private readonly NumericUpDown _CourseUpDown;
        private readonly NumericUpDown _SpeedUpDown;
        private readonly CheckBox _FixCheckBox;
        private readonly Button _StartStopButton;
        private readonly Timer _Timer;
        private GPS _GPS;

        public EmulationControl()
        {
            _LatitudeUpDown = NewUpDown(-90, 90, 6);
            _LongitudeUpDown = NewUpDown(-180, 180, 6);
            _CourseUpDown = NewUpDown(0, 359, 0);
            _SpeedUpDown = NewUpDown(0, 150, 1);
            _FixCheckBox = new CheckBox { Text = "Fix", Checked = true, AutoSize = true, Anchor = AnchorStyles.Left };
            _StartStopButton = new Button { Text = "Start", AutoSize = true, Enabled = false, Anchor = AnchorStyles.Left };
            _StartStopButton.Click += StartStopButton_Click;
            _Timer = new Timer { Interval = 1000 };
            _Timer.Tick += Timer_Tick;

            var layout = new TableLayoutPanel { ColumnCount = 4, RowCount = 3, AutoSize = true, Dock = DockStyle.Fill };
            layout.Controls.Add(NewLabel("Latitude:"), 0, 0);
            layout.Controls.Add(_LatitudeUpDown, 1, 0);
            layout.Controls.Add(NewLabel("Longitude:"), 2, 0);
            layout.Controls.Add(_LongitudeUpDown, 3, 0);
            layout.Controls.Add(NewLabel("Course:"), 0, 1);
            layout.Controls.Add(_CourseUpDown, 1, 1);
            layout.Controls.Add(NewLabel("Speed (mph):"), 2, 1);
            layout.Controls.Add(_SpeedUpDown, 3, 1);
            layout.Controls.Add(_FixCheckBox, 1, 2);
            layout.Controls.Add(_StartStopButton, 3, 2);
            Controls.Add(layout);
        }

        /// <summary>
        /// The GPS to drive; its position, when it has one, becomes the starting point.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public GPS GPS
        {
            get { return _GPS; }
            set
            {
                // Stops the timer first so no sentence reaches a GPS that has just been replaced.
                StopEmulation();
                _GPS = value;
                _StartStopButton.Enabled = value != null;
                // Coordinate.Empty means no position, so the fields keep their current values.
                if (value != null && value.Position != Coordinate.Empty)
                {
                    _LatitudeUpDown.Value = (decimal)value.Position.Latitude;
                    _LongitudeUpDown.Value = (decimal)value.Position.Longitude;
                }
            }
        }

        private static NumericUpDown NewUpDown(int minimum, int maximum, int decimals)
        {
            // The step is capped at 4 places: 6 decimals steps by 0.0001, and 1 decimal by 0.1.
            return new NumericUpDown
            {
                Minimum = minimum,
                Maximum = maximum,
                DecimalPlaces = decimals,
                Increment = decimals == 0 ? 1 : (decimal)Math.Pow(10, -Math.Min(decimals, 4)),
                Width = 90
            };
        }

        private static Label NewLabel(string text)
        {
            return new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left };
        }

        private void StartStopButton_Click(object sender, EventArgs e)
        {
            if (_Timer.Enabled)
            {
                StopEmulation();
                return;
            }
            // Emulation mode is set before the port is opened, and the port is opened only when
            // closed.
            _GPS.EmulateGPS = true;
            if (!_GPS.IsComPortOpen)
            {
                _GPS.Start(_GPS.ComPort, _GPS.ComBaudRate);
            }
            _StartStopButton.Text = "Stop";
            _Timer.Start();
            // Sends at once so the GPS has a position without waiting for the first tick.
            SendPosition();
        }

        private void StopEmulation()
        {
            _Timer.Stop();
            _StartStopButton.Text = "Start";
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // Interval is in milliseconds, so each 1000 ms tick moves one second of travel.
            MoveAlongCourse(_Timer.Interval / 1000.0);
            SendPosition();
        }

        private void MoveAlongCourse(double seconds)
        {
            // The angular distance: 60 mph for 1 s is 26.82 m, and 26.82 / 6371008.8 ≈ 4.21e-6
            // rad. Zero speed or no fix leaves the position unchanged.
            double distance = (double)_SpeedUpDown.Value * MetersPerSecondPerMph * seconds / EarthRadiusMeters;
            if (distance <= 0 || !_FixCheckBox.Checked)
            {
                return;
            }
            double course = (double)_CourseUpDown.Value * Math.PI / 180;
            double lat1 = (double)_LatitudeUpDown.Value * Math.PI / 180;
            double lon1 = (double)_LongitudeUpDown.Value * Math.PI / 180;
            // Great-circle destination from the start point, course and angular distance on a
            // sphere.
            double lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(distance) + Math.Cos(lat1) * Math.Sin(distance) * Math.Cos(course));
            double lon2 = lon1 + Math.Atan2(Math.Sin(course) * Math.Sin(distance) * Math.Cos(lat1), Math.Cos(distance) - Math.Sin(lat1) * Math.Sin(lat2));
            // Wraps the longitude into [-180, 180): 181 gives (181 + 540) % 360 - 180 = -179.
            double longitude = (lon2 * 180 / Math.PI + 540) % 360 - 180;
            _LatitudeUpDown.Value = Clamp(_LatitudeUpDown, lat2 * 180 / Math.PI);
            _LongitudeUpDown.Value = Clamp(_LongitudeUpDown, longitude);
        }

        private static decimal Clamp(NumericUpDown upDown, double value)
        {
            // Rounds to the control's decimals and clamps to its range, since setting Value
            // outside Minimum..Maximum throws.
            return Math.Max(upDown.Minimum, Math.Min(upDown.Maximum, Math.Round((decimal)value, upDown.DecimalPlaces)));
        }

        private void SendPosition()
        {
            if (_GPS == null)
            {
                return;
            }
            // With Fix unchecked, no-fix sentences are sent while the position stays put.
            foreach (string sentence in NmeaSentence.Compose(DateTime.UtcNow, _FixCheckBox.Checked,
                (double)_LatitudeUpDown.Value, (double)_LongitudeUpDown.Value, (double)_CourseUpDown.Value, (double)_SpeedUpDown.Value))
            {
                _GPS.ReceiveEmulatedSentence(sentence);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is not in Controls, so it must be disposed here.
                _Timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
