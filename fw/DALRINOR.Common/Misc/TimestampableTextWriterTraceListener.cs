using System;
using System.Diagnostics;
using System.Globalization;

namespace DALRINOR.Common
{
    /// <summary>
    /// Writes trace output to a file; when <see cref="TraceListener.TraceOutputOptions"/> include
    /// <see cref="TraceOptions.DateTime"/> every line starts with the local date and time. Each line is flushed.
    /// </summary>
    public class TimestampableTextWriterTraceListener : TextWriterTraceListener
    {
        private bool _AtLineStart = true;

        public TimestampableTextWriterTraceListener(string fileName) : base(fileName)
        {
        }

        public override void Write(string message)
        {
            WriteStamp();
            base.Write(message);
            if (!string.IsNullOrEmpty(message))
                _AtLineStart = message.EndsWith("\n", StringComparison.Ordinal);
        }

        public override void WriteLine(string message)
        {
            WriteStamp();
            base.WriteLine(message);
            _AtLineStart = true;
            Flush();
        }

        private void WriteStamp()
        {
            if (_AtLineStart && (TraceOutputOptions & TraceOptions.DateTime) != 0)
                base.Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ", CultureInfo.InvariantCulture));
        }
    }
}
