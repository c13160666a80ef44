using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using DALRINOR.Common.PCL.UtilityTypes;

namespace DALRINOR.GPS
{
    public delegate void ComPortExceptionEventHandler(string humanReadableException);

    /// <summary>
    /// A GPS receiver on a serial port: reads its NMEA sentences and reports fix, position
    /// (WGS84), course (degrees) and speed (mph). Events are raised on the synchronization
    /// context given to the constructor (the UI thread), or on the reading thread without one.
    /// With EmulateGPS the port is left closed and the positions come from an EmulationControl.
    /// </summary>
    public class GPS : IDisposable
    {
        private const double FeetPerMeter = 3.280839895;
        private const double EarthRadiusMeters = 6371008.8;

        private readonly SynchronizationContext _Context;
        private SerialPort _Port;
        private Thread _ReaderThread;
        private volatile bool _Running;
        private bool _EmulateGPS;
        private bool _HasFix;
        private double _Speed = double.NaN;
        private Coordinate _Position = Coordinate.Empty;
        private double _Course = double.NaN;

        protected object _DisposeLock;

        public GPS()
            : this(null)
        {
        }

        public GPS(SynchronizationContext context)
        {
            _Context = context;
            ComPortTimeoutSeconds = 10;
        }

        public event EventHandler FixAcquired;

        public event EventHandler FixLost;

        public event EventHandler<PositionEventArgs> PositionChanged;

        public event EventHandler<CourseEventArgs> CourseChanged;

        public event EventHandler<SpeedEventArgs> SpeedChanged;

        /// <summary>
        /// Raised when no sentence has come from the open port for ComPortTimeoutSeconds.
        /// </summary>
        public event EventHandler ComTimeout;

        public event ComPortExceptionEventHandler ComPortExceptionOccurred;

        public string ComPort { get; private set; }

        public int ComBaudRate { get; private set; }

        public int ComPortTimeoutSeconds { get; set; }

        /// <summary>
        /// When set, a new position is reported only once it lies PositionalChangeTolerance feet
        /// or more from the last one reported.
        /// </summary>
        public bool LimitPositionalChange { get; set; }

        public double PositionalChangeTolerance { get; set; }

        /// <summary>
        /// The last fixed position, or Coordinate.Empty without a fix.
        /// </summary>
        public Coordinate Position => _Position;

        public double Course => _Course;

        /// <summary>
        /// True while started on an open port, or started while emulating.
        /// </summary>
        public bool IsComPortOpen => _Running && (_EmulateGPS || (_Port != null && _Port.IsOpen));

        public bool EmulateGPS
        {
            get { return _EmulateGPS; }
            set
            {
                // Setting the current value does nothing, so a running port is not closed again.
                if (_EmulateGPS == value)
                {
                    return;
                }
                // Turning emulation on closes the port but keeps _Running. IsComPortOpen stays
                // true and emulated sentences are accepted. Turning it off stops everything, so
                // Start must be called again.
                if (value)
                {
                    ClosePort();
                }
                else if (_Running)
                {
                    Stop();
                }
                _EmulateGPS = value;
            }
        }

        public bool IsDisposed { get; private set; }

        public bool IsDisposing { get; protected set; }

        public void Start(string comPort, int baudRate)
        {
            // A restart closes the previous port first. Its reader thread then exits, because that
            // port no longer matches _Port.
            if (_Running)
            {
                Stop();
            }
            ComPort = comPort;
            ComBaudRate = baudRate;
            // This is set before the emulation return so that ReceiveEmulatedSentence and Apply
            // accept sentences.
            _Running = true;
            if (_EmulateGPS)
            {
                return;
            }

            try
            {
                // The one-second ReadTimeout wakes the reader even when no data comes, so it can
                // see Stop and measure silence. Lines split at LF, and Trim in
                // NmeaSentence.TryParse removes the CR.
                _Port = new SerialPort(comPort, baudRate, Parity.None, 8, StopBits.One) { ReadTimeout = 1000, NewLine = "\n" };
                _Port.Open();
            }
            catch (Exception ex)
            {
                _Running = false;
                ClosePort();
                Dispatch(() => OnComPortException("Unable to open " + comPort + " at " + baudRate + " baud: " + ex.Message));
                return;
            }
            // The thread keeps this port and exits once _Port is cleared or replaced.
            SerialPort port = _Port;
            _ReaderThread = new Thread(() => ReadPort(port)) { IsBackground = true, Name = "GPS " + comPort };
            _ReaderThread.Start();
        }

        public void Stop()
        {
            _Running = false;
            ClosePort();
            LoseFix();
        }

        /// <summary>
        /// Takes a sentence from the emulator while emulating and started.
        /// </summary>
        internal void ReceiveEmulatedSentence(string sentence)
        {
            if (_EmulateGPS && _Running)
            {
                Process(sentence);
            }
        }

        private void ReadPort(SerialPort port)
        {
            DateTime lastData = DateTime.UtcNow;
            bool timedOut = false;
            while (_Running && ReferenceEquals(port, _Port))
            {
                string line;
                try
                {
                    line = port.ReadLine();
                }
                catch (TimeoutException)
                {
                    // A read timeout becomes a null line. It fails to parse and falls through to
                    // the silence check.
                    line = null;
                }
                catch (Exception ex) when (ex is IOException || ex is InvalidOperationException || ex is UnauthorizedAccessException)
                {
                    // After Stop or a restart the closed port throws here as well. That is not
                    // reported, and the thread just ends.
                    if (_Running && ReferenceEquals(port, _Port))
                    {
                        Dispatch(() => OnComPortException("Reading " + port.PortName + " failed: " + ex.Message));
                    }
                    return;
                }

                NmeaSentence sentence;
                if (NmeaSentence.TryParse(line, out sentence))
                {
                    lastData = DateTime.UtcNow;
                    timedOut = false;
                    Dispatch(() => Apply(sentence));
                }
                else if (!timedOut && ComPortTimeoutSeconds > 0 && (DateTime.UtcNow - lastData).TotalSeconds >= ComPortTimeoutSeconds)
                {
                    timedOut = true;
                    Dispatch(() =>
                    {
                        // Losing the fix before ComTimeout means handlers already see Position as
                        // Empty.
                        LoseFix();
                        OnComTimeout();
                    });
                }
            }
        }

        private void Process(string line)
        {
            NmeaSentence sentence;
            if (NmeaSentence.TryParse(line, out sentence))
            {
                Dispatch(() => Apply(sentence));
            }
        }

        private void Apply(NmeaSentence sentence)
        {
            // Posted actions can run after Stop, so late sentences are dropped here.
            if (!_Running)
            {
                return;
            }
            // A null HasFix (VTG) neither gains nor loses the fix. Only its course and speed are
            // used.
            if (sentence.HasFix == false)
            {
                LoseFix();
                return;
            }
            if (sentence.HasFix == true && !_HasFix)
            {
                _HasFix = true;
                FixAcquired?.Invoke(this, EventArgs.Empty);
            }
            if (sentence.HasPosition)
            {
                var position = new Coordinate(sentence.Longitude, sentence.Latitude);
                // With LimitPositionalChange the first position after Empty is always reported.
                // Later ones need to move at least PositionalChangeTolerance feet from the last
                // reported one, not from the last received.
                if (position != _Position
                    && (!LimitPositionalChange || _Position == Coordinate.Empty || DistanceFeet(_Position, position) >= PositionalChangeTolerance))
                {
                    _Position = position;
                    OnPositionChanged(position);
                }
            }
            // Only a changed course raises the event. Course and speed are kept through a lost
            // fix.
            if (!double.IsNaN(sentence.Course) && !sentence.Course.Equals(_Course))
            {
                _Course = sentence.Course;
                OnCourseChanged(_Course);
            }
            if (!double.IsNaN(sentence.SpeedMph) && !sentence.SpeedMph.Equals(_Speed))
            {
                _Speed = sentence.SpeedMph;
                SpeedChanged?.Invoke(this, new SpeedEventArgs(_Speed));
            }
        }

        private void LoseFix()
        {
            if (!_HasFix)
            {
                return;
            }
            _HasFix = false;
            // Clearing the position makes the first position of the next fix pass the tolerance
            // check.
            _Position = Coordinate.Empty;
            FixLost?.Invoke(this, EventArgs.Empty);
            OnPositionChanged(Coordinate.Empty);
        }

        private static double DistanceFeet(Coordinate from, Coordinate to)
        {
            // Haversine great-circle distance. For example, 0.0001 degree of latitude is about
            // 11.12 m, or 36.5 ft.
            double lat1 = from.Latitude * Math.PI / 180, lat2 = to.Latitude * Math.PI / 180;
            double dLat = lat2 - lat1, dLon = (to.Longitude - from.Longitude) * Math.PI / 180;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            // Rounding can push sqrt(a) just above 1, where Asin returns NaN, so it is clamped.
            return 2 * EarthRadiusMeters * Math.Asin(Math.Min(1, Math.Sqrt(a))) * FeetPerMeter;
        }

        private void Dispatch(Action action)
        {
            // Work is posted when it comes from another thread. It runs inline on the context's
            // own thread, or whenever there is no context, in which case events arrive on the
            // reader thread.
            if (_Context != null && SynchronizationContext.Current != _Context)
            {
                _Context.Post(_ => action(), null);
            }
            else
            {
                action();
            }
        }

        private void ClosePort()
        {
            SerialPort port = _Port;
            // _Port is cleared before closing so the reader loop sees the change and treats its
            // read error as expected.
            _Port = null;
            if (port != null)
            {
                try
                {
                    port.Close();
                }
                catch (IOException)
                {
                }
                port.Dispose();
            }
        }

        /// <summary>
        /// Reports a position; an empty one (fix lost) is not passed on to PositionChanged.
        /// </summary>
        protected virtual void OnPositionChanged(Coordinate position)
        {
            // A lost fix sets Position to Empty but raises only FixLost.
            if (position != Coordinate.Empty)
            {
                PositionChanged?.Invoke(this, new PositionEventArgs(position.Latitude, position.Longitude));
            }
        }

        protected virtual void OnCourseChanged(double course)
        {
            CourseChanged?.Invoke(this, new CourseEventArgs(course));
        }

        protected void OnComTimeout()
        {
            ComTimeout?.Invoke(this, EventArgs.Empty);
        }

        private void OnComPortException(string message)
        {
            ComPortExceptionOccurred?.Invoke(message);
        }

        /// <summary>
        /// Releases the port as disposal begins.
        /// </summary>
        protected void OnDisposing()
        {
            _Running = false;
            ClosePort();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only explicit disposal does work. Repeated or nested calls return at once.
            if (!disposing || IsDisposed || IsDisposing)
            {
                return;
            }
            // The lock object is created on first use. CompareExchange makes every caller share
            // the same one.
            Interlocked.CompareExchange(ref _DisposeLock, new object(), null);
            lock (_DisposeLock)
            {
                IsDisposing = true;
                OnDisposing();
                IsDisposing = false;
                IsDisposed = true;
            }
        }
    }
}
