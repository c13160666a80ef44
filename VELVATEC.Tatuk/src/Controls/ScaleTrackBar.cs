/*
 * Shows a map scale as the denominator N of 1:N on a vertical trackbar, with a read-only text box
 * under it and an optional "Current" button. Assigning a TGIS_Viewer subscribes to its zoom,
 * layer-delete and extent events: extent changes recompute the trackbar range from the viewer's
 * full-extent scale, and zoom changes, when bound, are copied into the trackbar after a delay. A
 * user drag is recorded on each Scroll, shown in bold text, and written to the viewer only on
 * mouse release. Property setters raise their change events only when the value actually differs,
 * and Dispose detaches the viewer's handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DALRINOR.Common;
using DALRINOR.Common.Extensions.PCL;

using TatukGIS.NDK;


using FontStyle = System.Drawing.FontStyle;

namespace VELVATEC.Tatuk.Controls
{
    [DefaultEvent("ValueChanged")]
    public partial class ScaleTrackBar : UserControl
    {
        /// <summary>
        /// Starts as NaN so the first UpdateTrackBarLimits call always computes limits; afterwards
        /// it holds the last full-extent scale used, so limits are recomputed only when that scale
        /// changes.
        /// </summary>
        private double _PreviousViewerFullExtentScale = Double.NaN;
        private object _ScrollChangeSync = new object();
        /// <summary>
        /// Int32.MinValue is the sentinel for "no scroll since the last mouse release"; Scroll
        /// overwrites it, and MouseUp resets it in its finally block.
        /// </summary>
        private int _LastScrollValue = Int32.MinValue;

        #region Constants
        private const String DESIGNER_CATEGORY = "Scale TrackBar";
        #endregion

        #region Private Fields
        [NonSerialized]
        private TGIS_Viewer _Viewer = default(TGIS_Viewer);
        private bool _BoundToViewer = default(Boolean);
        #endregion

        #region Constructors
        public ScaleTrackBar()
            : base()
        {
            InitializeComponent();
        }
        #endregion

        #region Events
        public event EventHandler BoundToViewerChanged;

        public event EventHandler LargeScaleChangeChanged;

        public event EventHandler MaximumScaleChanged;

        public event EventHandler MinimumScaleChanged;

        public event EventHandler SetCurrentButtonVisibleChanged;

        public event EventHandler SmallScaleChangeChanged;

        public event EventHandler TextChanged;

        public event EventHandler ValueChanged;

        /// <summary>
        /// Calls every subscriber of the given delegate with this control as sender and
        /// EventArgs.Empty; a null delegate means nobody subscribed, so nothing is raised.
        /// </summary>
        private void OnEventHandlerEvent(EventHandler handlers)
        {
            if (handlers != null)
                handlers(this, EventArgs.Empty);
        }

        private void _SetToViewerCurrentButton_Click(object sender, EventArgs e)
        {
            // Reads the viewer's scale and adds 1 to the denominator; for example, ScaleAsFloat
            // 1/1024 gives 1024 + 1 = 1025, clamped to the trackbar range.
            UpdateControlsFromViewer(1);
        }

        private void _ScaleTrackBar_MouseUp(object sender, MouseEventArgs e)
        {
            // Unbound controls never push a dragged value back to the viewer.
            if ( !BoundToViewer )
                return;

            // A mouse release with no Scroll before it, such as a plain click, leaves the viewer
            // untouched.
            if ( _LastScrollValue == Int32.MinValue )
                return;

            try
            {
                // we should do this once per scroll event, but where we wind up is at the very end.
                _Viewer.ScaleAsFloat = 1.0/_LastScrollValue;
                // Reading back from the viewer makes the text box show the viewer's own
                // ScaleAsText and snaps the trackbar to the clamped value the viewer actually
                // took.
                UpdateControlsFromViewer();

                // Clears the bold style that Scroll applied while the drag was not yet applied.
                _ScaleTextBox.Font = new System.Drawing.Font(_ScaleTextBox.Font, FontStyle.Regular);
            }
            finally
            {
                // Resetting in finally means a failing viewer call still leaves the control ready
                // for the next drag.
                _LastScrollValue = Int32.MinValue;
            }
        }

        private void _ScaleTrackBar_Scroll(object sender, EventArgs e)
        {
            // save the most-recent setting:
            _LastScrollValue = _ScaleTrackBar.Value;

            // and update... but don't do it too well,
            // because the method below is very heavy to call.
            string eventName = "Scroll";
            // The two-argument call acts as a guard; only when it returns false is the text bolded
            // and a new delegate queued. The delegate reads _ScaleTrackBar.Value when it runs, not
            // the value captured here.
            if ( !global::DALRINOR.Common.DelayedEventHandler.DelayedEvent(this, eventName) )
            {
                _ScaleTextBox.Font = new System.Drawing.Font(_ScaleTextBox.Font, FontStyle.Bold);

                global::DALRINOR.Common.DelayedEventHandler.DelayedEvent(this, eventName, 200, delegate
                    {
                        _ScaleTextBox.Text = "1:" + _ScaleTrackBar.Value.ToString();
                    });
            }
        }

        private void _ScaleTrackBar_ValueChanged(object sender, EventArgs e)
        {
            // Changes made through the Value setter are hushed, because that setter raises
            // ValueChanged itself; only changes that come from the trackbar reach the delayed
            // event below.
            if ( global::DALRINOR.Common.PCL.HushHelper.IsKeyHushed(_ScaleTrackBar) )
                return;

            string eventName = "ValueChanged";
            if ( !global::DALRINOR.Common.DelayedEventHandler.DelayedEvent(_ScaleTrackBar, eventName) )
            {
                // The key here is the inner trackbar, not this control, so it does not share a
                // pending entry with the Scroll or ViewerZoomChange events.
                global::DALRINOR.Common.DelayedEventHandler.DelayedEvent(_ScaleTrackBar, eventName, 100, delegate
                {
                    OnEventHandlerEvent(ValueChanged);
                });
            }
        }

        private void _Viewer_ExtentChange(object sender, EventArgs e)
        {
            // Runs whether or not the control is bound, so the range always follows the viewer's
            // extent.
            UpdateTrackBarLimits();
        }

        private void _Viewer_LayerDelete(object _sender, TGIS_LayerEventArgs _e)
        {
            string eventName = "ViewerLayerDeleted";
            if ( !global::DALRINOR.Common.DelayedEventHandler.DelayedEvent(_Viewer, eventName) )
            {
                // Keyed on the viewer with a delay argument of 1000; the delegate asks the viewer
                // to recompute its extent rather than touching the trackbar directly.
                global::DALRINOR.Common.DelayedEventHandler.DelayedEvent(_Viewer, eventName, 1000, delegate
                    {
                        _Viewer.RecalcExtent();
                    });
            }
        }

        private void _Viewer_ZoomChange(object sender, EventArgs e)
        {
            if ( !this.BoundToViewer )
                return;

            string eventName = "ViewerZoomChange";
            if ( !global::DALRINOR.Common.DelayedEventHandler.DelayedEvent(this, eventName) )
            {
                global::DALRINOR.Common.DelayedEventHandler.DelayedEvent(this, eventName, 250, delegate
                {
                    // Queued with a delay argument of 250 so that a burst of zoom events is not
                    // each followed by a full UpdateControlsFromViewer call.
                    UpdateControlsFromViewer();
                });
            }
        }
        #endregion

        #region Public Properties
        [Category(DESIGNER_CATEGORY)]
        [Description("Gets/Sets whether this ScaleTrackBar is bound to the Viewer (ie: changes in the viewer's scale change the scale bar, and vice-versa.)")]
        [DefaultValue(false)]
        public bool BoundToViewer
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _BoundToViewer;
            }

            set
            {
                if ( _BoundToViewer != value )
                {
                    // Turning binding on pulls the viewer's scale at once; turning it off leaves
                    // the current value in place.
                    _BoundToViewer = value;

                    if ( _BoundToViewer )
                        UpdateControlsFromViewer();

                    OnEventHandlerEvent(BoundToViewerChanged);
                }
            }
        }

        [Category(DESIGNER_CATEGORY)]
        [Description("Gets the large-scale change made when the user clicks the scale-bar to change it's value.  This is dependant on the currently-specified Viewer.")]
        public int LargeScaleChange
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _ScaleTrackBar.LargeChange;
            }

            // Private because UpdateTrackBarLimits derives it from the viewer's full-extent scale.
            private set
            {
                if ( _ScaleTrackBar.LargeChange != value )
                {
                    _ScaleTrackBar.LargeChange = value;

                    OnEventHandlerEvent(LargeScaleChangeChanged);
                }
            }
        }

        [Category(DESIGNER_CATEGORY)]
        [Description("Gets the upper-limit of the range of the ScaleTrackBar. This value is dependant on the current state of the Viewer.")]
        public int MaximumScale
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _ScaleTrackBar.Maximum;
            }

            private set
            {
                if ( _ScaleTrackBar.Maximum != value )
                {
                    _ScaleTrackBar.Maximum = value;

                    OnEventHandlerEvent(MaximumScaleChanged);
                }
            }
        }

        [Category(DESIGNER_CATEGORY)]
        [Description("Gets the lower-limit of the range of the ScaleTrackBar. This value is almost certainly always going to be 1.")]
        public int MinimumScale
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _ScaleTrackBar.Minimum;
            }

            private set
            {
                if ( _ScaleTrackBar.Minimum != value )
                {
                    _ScaleTrackBar.Minimum = value;

                    OnEventHandlerEvent(MinimumScaleChanged);
                }
            }
        }

        [Category(DESIGNER_CATEGORY)]
        [Description("Gets/Sets the trackbar portion of the ScaleTrackBar control's color.")]
        public Color ScaleTrackBarBackColor
        {
            get
            {
                return _ScaleTrackBar.BackColor;
            }

            set
            {
                _ScaleTrackBar.BackColor = value;
                // Raises this control's BackColorChanged even though only the inner trackbar's
                // color changed.
                this.OnBackColorChanged(EventArgs.Empty);
            }
        }

        [Category(DESIGNER_CATEGORY)]
        [Description("Gets/Sets whether the 'current' button will be visible. If BoundToViewer is true, this should probably be false.")]
        [DefaultValue(false)]
        [DisplayName("Current-Button Visible")]
        public bool SetCurrentButtonVisible
        {
            get
            {
                return _SetToViewerCurrentButton.Visible;
            }

            set
            {
                if ( _SetToViewerCurrentButton.Visible != value )
                {
                    _SetToViewerCurrentButton.Visible = value;

                    OnEventHandlerEvent(SetCurrentButtonVisibleChanged);
                }
            }
        }

        [Category(DESIGNER_CATEGORY)]
        [Description("Gets the small-scale change made when the user nudges the scale-bar to change it's value. This is dependant on the current state of the Viewer.")]
        public int SmallScaleChange
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _ScaleTrackBar.SmallChange;
            }

            set
            {
                if ( _ScaleTrackBar.SmallChange != value )
                {
                    _ScaleTrackBar.SmallChange = value;

                    OnEventHandlerEvent(SmallScaleChangeChanged);
                }
            }
        }

        [Category(DESIGNER_CATEGORY)]
        [Description("Gets/Sets the text label shown above the scale bar. Setting to empty-string will make the label disappear entirely.")]
        [DefaultValue("Scale:")]
        [Browsable(true)]
        [Bindable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public override string Text
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _Label.Text;
            }

            set
            {
                if ( _Label.Text != value )
                {
                    _Label.Text = value;

                    // TextChanged is raised before the label's visibility is updated, so handlers
                    // see the old Visible state.
                    OnEventHandlerEvent(TextChanged);

                    // An empty caption hides the label, so its row in the layout panel collapses.
                    _Label.Visible = !value.IsNullOrEmpty();
                }
            }
        }

        [Category(DESIGNER_CATEGORY)]
        [Description("Gets/Sets the current value of the scale bar.")]
        public int Value
        {
            get
            {
                return _ScaleTrackBar.Value;
            }

            set
            {
                if ( _ScaleTrackBar.Value != value )
                {
                    // The hush scope stops _ScaleTrackBar_ValueChanged from queuing a second,
                    // delayed ValueChanged for this same change. TrackBar.Value throws
                    // ArgumentOutOfRangeException for values outside Minimum..Maximum, so callers
                    // must stay within the limits.
                    using ( new global::DALRINOR.Common.PCL.HushHelper(_ScaleTrackBar) )
                    {
                        _ScaleTrackBar.Value = value;
                    }

                    OnEventHandlerEvent(ValueChanged);

                    // When bound, the caller UpdateControlsFromViewer writes the viewer's own
                    // ScaleAsText right after this, so the text is only built here for unbound
                    // use.
                    if ( !this.BoundToViewer )
                        _ScaleTextBox.Text = "1:" + value.ToString();
                }
            }
        }

        [Browsable(false)]
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TGIS_Viewer Viewer
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return _Viewer;
            }

            set
            {
                if ( _Viewer != value )
                {
                    // Handlers are removed from the old viewer first, so it can no longer drive
                    // this control after being replaced.
                    if ( _Viewer != null )
                    {
                        _Viewer.ZoomChange -= _Viewer_ZoomChange;
                        _Viewer.LayerDelete -= _Viewer_LayerDelete;
                        _Viewer.ExtentChange -= _Viewer_ExtentChange;
                    }

                    _Viewer = value;

                    if ( _Viewer != null )
                    {
                        _Viewer.ZoomChange += _Viewer_ZoomChange;
                        _Viewer.LayerDelete += _Viewer_LayerDelete;
                        _Viewer.ExtentChange += _Viewer_ExtentChange;

                        // Limits are set before the controls are updated, because
                        // UpdateControlsFromViewer clamps against the new Minimum and Maximum.
                        UpdateTrackBarLimits();

                        if ( this.BoundToViewer )
                            UpdateControlsFromViewer();
                    }
                }
            }
        }
        #endregion

        #region Private Methods
        private void UpdateControlsFromViewer()
        {
            UpdateControlsFromViewer(0);
        }

        /// <summary>
        /// Update the scale bar from the viewer.
        /// </summary>
        /// <param name="delta">Adjustment (-1 or +1 are most-common) to the current 1/scale value.</param>
        private void UpdateControlsFromViewer(int delta)
        {
            // Skipped in the designer, where no live viewer state should be read.
            if ( this.DesignMode )
                return;

            if ( Viewer == null )
                return;

            // The cast truncates toward zero. For example, ScaleAsFloat 1/4096 gives 4096; with
            // delta 0 and a range of 1..65536 the value stays 4096, while 1/100000 would be
            // clamped to 65536.
            int currentScale = (int)(1.0 / _Viewer.ScaleAsFloat) + delta;
            if ( currentScale < _ScaleTrackBar.Minimum )
                currentScale = _ScaleTrackBar.Minimum;
            else if ( currentScale > _ScaleTrackBar.Maximum )
                currentScale = _ScaleTrackBar.Maximum;

            this.Value = currentScale;
            // The text shows the viewer's own wording, which can differ from the clamped trackbar
            // value.
            _ScaleTextBox.Text = _Viewer.ScaleAsText;
        }

        private void UpdateTrackBarLimits()
        {
            if ( Viewer == null )
                return;

            double fullExtentScale = _Viewer.FullExtentScale();
            // Recomputing only when the full-extent scale differs keeps repeated ExtentChange
            // events from raising the limit-change events again.
            if ( Double.IsNaN(_PreviousViewerFullExtentScale) || _PreviousViewerFullExtentScale != fullExtentScale )
            {
                _PreviousViewerFullExtentScale = fullExtentScale;

                this.MinimumScale = 1;

                // Integer truncation of the reciprocal. For example, a full-extent scale of
                // 1/65536 gives a maximum of 65536, a large change of 6553, a small change of 655
                // and a tick every 6553.
                int maximumScale = (int)(1.0 / _Viewer.FullExtentScale());
                this.MaximumScale = maximumScale;

                this.LargeScaleChange = maximumScale / 10;
                this.SmallScaleChange = maximumScale / 100;

                _ScaleTrackBar.TickFrequency = maximumScale / 10;
            }
        }
        #endregion

        #region Protected Methods
        protected override void Dispose(bool disposing)
        {
            if ( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }

                try
                {
                    // Setting Viewer to null runs the setter, which unsubscribes this control's
                    // handlers from the viewer.
                    this.Viewer = null;
                }
                catch ( Exception ex )
                {
                    // The exception is only traced, so base.Dispose below still runs.
                    System.Diagnostics.Trace.WriteLine("Swallowed exception (" + ex.GetType().Name + ") setting this.Viewer = null: " + ex.ToHumanReadableString(), typeof(ScaleTrackBar).Name);
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
