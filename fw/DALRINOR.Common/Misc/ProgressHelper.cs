using System;
using System.Drawing;
using System.Windows.Forms;

namespace DALRINOR.Common.PCL.Gui
{
    /// <summary>
    /// A small status window shown while a long task runs on the UI thread: <c>using (var p = new ProgressHelper("Importing..."))</c>.
    /// The window closes and the cursor returns when the helper is disposed.
    /// </summary>
    public sealed class ProgressHelper : IDisposable
    {
        private readonly Form _Window;
        private readonly Label _Status;
        private readonly ProgressBar _Bar;
        private readonly Cursor _PreviousCursor;

        public ProgressHelper(string title, IWin32Window owner = null)
        {
            // The current cursor is saved before switching to the wait cursor, so Dispose can
            // restore it.
            _PreviousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            _Status = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Text = title };
            _Bar = new ProgressBar { Dock = DockStyle.Bottom, Height = 18, Style = ProgressBarStyle.Marquee };
            // Without a control box the user cannot close the window. It closes only on Dispose.
            _Window = new Form
            {
                Text = title,
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ControlBox = false,
                ShowInTaskbar = false,
                StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen,
                ClientSize = new Size(360, 70),
                Padding = new Padding(8)
            };
            _Window.Controls.Add(_Status);
            // The bar is added after the label so it docks first at the bottom. The Fill label
            // then takes only the space above it.
            _Window.Controls.Add(_Bar);
            if (owner != null)
                _Window.Show(owner);
            else
                _Window.Show();
            // Paints at once, since the busy UI thread does not process paint messages while the
            // task runs.
            _Window.Refresh();
        }

        public void SetMainStatus(string status)
        {
            _Status.Text = status;
            Update();
        }

        /// <summary>Shows the status with the progress in percent (0-100).</summary>
        public void SetMainStatus(string status, int percent)
        {
            _Status.Text = status;
            SetMainStatus(percent);
        }

        public void SetMainStatus(int percent)
        {
            _Bar.Visible = true;
            // The first percentage turns the marquee into a continuous bar. After
            // HideMainProgress, the next percentage shows the bar again.
            _Bar.Style = ProgressBarStyle.Continuous;
            // Clamped to the bar's range, 0 to 100 by default: 150 shows 100 and -5 shows 0.
            _Bar.Value = Math.Max(_Bar.Minimum, Math.Min(_Bar.Maximum, percent));
            Update();
        }

        public void HideMainProgress()
        {
            _Bar.Visible = false;
            Update();
        }

        public void Dispose()
        {
            _Window.Close();
            _Window.Dispose();
            Cursor.Current = _PreviousCursor;
        }

        private void Update()
        {
            // Refresh is skipped once the window has been disposed.
            if (!_Window.IsDisposed)
                _Window.Refresh();
        }
    }
}
