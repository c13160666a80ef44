/*
 * Runs the GPS settings dialog, where the user picks a serial port and baud rate, edits the GPS
 * timeout and positional-notification settings, and runs a live 15-second test against a GPS unit.
 * On load, the timeout box, tolerance box and limit checkbox are bound to the Settings.GPS object
 * owned by the LDC manager. Format and Parse handlers convert between text and numbers, and
 * Validating handlers hold focus on bad input. Toggling the test button starts a private GPS
 * instance whose events fill the read-only fix, position, course and speed boxes. The one-second
 * timer counts down; when it runs out, or when the user unchecks the button, the port is stopped
 * and, if a fix arrived, the user is offered to write the tested port and baud into settings and
 * reconnect the manager's GPS. The private instance is attached only through GPSHelper so its
 * handlers are hooked and unhooked together, and Dispose stops and clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.GPS;
using DALRINOR.Common.Utils;
using VELVATEC.Roadsoft.LDC.Core;
using DALRINOR.Common.PCL.UtilityTypes;
using VELVATEC.Roadsoft.Shared;

namespace VELVATEC.Roadsoft.LDC
{
	public class GPSSettingsForm : RSLDCBaseForm
	{
		/// <summary>
		/// Manager whose Settings.GPS object is both the binding source for the edit boxes here and
		/// the store that accepted test values are written into.
		/// </summary>
		readonly LDCManager _LDCM;
		/// <summary>
		/// Backing list for the port combo; PopulateComPortCombo refills this same instance, so the
		/// combo's DataSource is set once and never replaced.
		/// </summary>
		readonly BindingList<string> _ComPortsList;
		/// <summary>
		/// Private test GPS created on Load; assign it through GPSHelper rather than directly so
		/// its event handlers move with it.
		/// </summary>
		GPS _GPS;
		private GPSSettings _GPSSettings;
		/// <summary>
		/// Set by the FixAcquired event and cleared at each test start; read when a test stops to
		/// choose between the connect prompt and the failure message.
		/// </summary>
		private bool _FixAcquired;
		/// <summary>
		/// While true, COM port exception messages from the test GPS are dropped instead of shown.
		/// </summary>
		private bool _STFUGPSException;
		/// <summary>
		/// Seconds left in the running test, shown in the toggle button text and reset to 15 on
		/// every start.
		/// </summary>
		private int _testTime = 15;

		public GPSSettingsForm(LDCManager LDCM)
		{
			InitializeComponent();

			_RefreshPortsButton.Image = Shared.Properties.Resources.arrow_refresh;
			_ResetPositionalNotificationsButton.Image = Properties.Resources.arrow_undo;
			_ResetTimeoutButton.Image = Properties.Resources.arrow_undo;
			_LDCM = LDCM;
			_ComPortsList = new BindingList<string>();
		}

		/// <summary>
		/// Converts an integer to string for the Timeout setting's textbox.
		/// </summary>
		private void comTimeoutBinding_Format(object sender, ConvertEventArgs e)
		{
			try
			{
				// Unboxing throws if the bound value is not a boxed int, and the catch reports it
				// instead of letting the binding fail.
				var INT = (int)e.Value;
				e.Value = INT.ToString();
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Ensures only a numeric value is entered for the Timeout setting, or if nothing was good (or entered at all) the
		/// previsouly stored value is placed into the edit control.
		/// </summary>
		private void comTimeoutBinding_Parse(object sender, ConvertEventArgs e)
		{
			try
			{
				int INT;
				// Unparsable text keeps the stored value instead of writing a default into
				// settings.
				if (!Int32.TryParse(e.Value.ToString(), out INT))
				{
					e.Value = _LDCM.Settings.GPS.COMTimeoutSeconds;
				}
				else
				{
					// A boxed int is handed back so the binding writes an integer, not text, into
					// COMTimeoutSeconds.
					e.Value = INT;
				}
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		private void GPSSettingsForm_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		private void GPSSettingsForm_Load(object sender, EventArgs e)
		{
			try
			{
				// The baud box uses DropDown style, so a stored rate that is not one of the five
				// preset entries is still shown as typed text.
				_BaudRateComboBox.Text = _LDCM.Settings.GPS.Baud.ToString();
				// The DataSource is set before the list is filled so later refills reach the combo
				// through ResetBindings.
				_PortComboBox.DataSource = _ComPortsList;
				// Any LDCException thrown while listing ports lands in the catch below, and the
				// rest of Load is skipped.
				PopulateComPortCombo();
				// Selects the stored port if listed; when it is not, the selection made by
				// PopulateComPortCombo stays.
				var storedPortIndex = _PortComboBox.Items.IndexOf(_LDCM.Settings.GPS.COM);
				if (storedPortIndex >= 0)
					_PortComboBox.SelectedIndex = storedPortIndex;

				/* 'Timeout' */
				var comTimeoutBinding = new Binding("Text", _LDCM.Settings.GPS, "COMTimeoutSeconds") { FormattingEnabled = true };
				// Parse runs when the text is pushed to settings and Format when the settings
				// value is displayed.
				comTimeoutBinding.Parse += comTimeoutBinding_Parse;
				comTimeoutBinding.Format += comTimeoutBinding_Format;
				// With OnValidation the settings object only changes after the Validating handler
				// accepts the text.
				comTimeoutBinding.DataSourceUpdateMode = DataSourceUpdateMode.OnValidation;
				_TimeoutSecondsTextBox.DataBindings.Add(comTimeoutBinding);

				/* 'Limit Positional' Checkbox. */
				_LimitPositionalEventsCheckBox.DataBindings.Add(
					"Checked", _LDCM.Settings.GPS, "LimitPositionalChanged", false,
					DataSourceUpdateMode.OnPropertyChanged);

				/* Activate/Deactivate panel containing required delta!
				 * NOTE: DON'T do the Format/Parse event thing for this, since the visible property is a bool, not a string, like everything else. */
				_DeltaTableLayoutPanel.DataBindings.Add(
					"Visible", _LimitPositionalEventsCheckBox, "Checked", false,
					DataSourceUpdateMode.Never);

				/* 'Positional Tolerance' Textbox */
				var positionalToleranceBinding = new Binding("Text", _LDCM.Settings.GPS, "PositionalChangeTolerance")
				{
					FormattingEnabled = true,
					DataSourceUpdateMode = DataSourceUpdateMode.OnValidation
				};
				positionalToleranceBinding.Parse += positionalToleranceBinding_Parse;
				positionalToleranceBinding.Format += positionalToleranceBinding_Format;
				_FeetDeltaTextBox.DataBindings.Add(positionalToleranceBinding);

				// The GPS object captures the UI synchronization context so its events are raised
				// on this thread and the handlers can touch controls directly; assigning through
				// GPSHelper also wires those handlers.
				GPSHelper = new GPS(System.Threading.SynchronizationContext.Current);
				// Test runs read the real serial port rather than emulated data.
				_GPS.EmulateGPS = false;

				// The Map Settings tab edits the same manager settings object.
				_GPSMapSettingsUserControl.PopulateGrid(_LDCM);
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		void _GPS_ComPortExceptionOccurred(string humanReadableException)
		{
			if (_STFUGPSException)
			{
				return;
			}

			// The message arrives already formatted for display and is shown as a warning owned by
			// this form.
			MessageBox.Show(this, humanReadableException, "COM Port Exception Occurred", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Reports to the user that the GPS has timed out (if the settings testing is active), and
		/// disables testing of settings if it's enabled.
		/// </summary>
		private void _GPS_ComTimeout(object sender, EventArgs e)
		{
			try
			{
				// After the user dismisses this box, the test is stopped through the checkbox.
				MessageBox.Show(this, "GPS has timed out.", "Uh-oh", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// Unchecking runs the stop path in _ToggleCheckbox_CheckedChanged, which stops the
				// timer and port and reports the fix result.
				_ToggleCheckbox.Checked = false;
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Reports course changes during testing of settings.
		/// </summary>
		private void _GPS_CourseChanged(object sender, CourseEventArgs e)
		{
			try
			{
				_CourseTextBox.Text = e.Course.ToString();
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Reports GPS fix acquired by the GPS object while testing settings.
		/// </summary>
		private void _GPS_FixAcquired(object sender, EventArgs e)
		{
			try
			{
				_FixTextBox.Text = "Acquired";
				// Only acquisition sets this flag, and a later FixLost does not clear it, so a fix
				// seen at any point in the run counts as success.
				_FixAcquired = true;
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Reports GPS fix lost by the GPS object while testing settings.
		/// </summary>
		private void _GPS_FixLost(object sender, EventArgs e)
		{
			try
			{
				_FixTextBox.Text = "Lost";
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Reports position changes by the GPS object while testing settings.
		/// </summary>
		private void _GPS_PositionChanged(object sender, PositionEventArgs e)
		{
			try
			{
				// Each update replaces the previous text, so only the latest position is kept on
				// screen.
				_PositionTextBox.Text = e.Position.ToString();
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Reporting speed changes by the GPS object while testing settings.
		/// </summary>
		private void _GPS_SpeedChanged(object sender, SpeedEventArgs e)
		{
			try
			{
				_SpeedTextBox.Text = e.Speed.ToString();
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Ensures the required-delta value is valid.
		/// </summary>
		private void _FeetDeltaTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				double Result;
				// Uses the same Double.TryParse rules as positionalToleranceBinding_Parse, so text
				// accepted here always parses there too.
				if (!Double.TryParse(_FeetDeltaTextBox.Text, out Result))
				{
					// Cancelling keeps focus in the box until a number is entered, which holds off
					// the OnValidation write.
					e.Cancel = true;
					MessageBox.Show(this, "Invalid positional delta specified. Please try again.", "Invalid Entry:", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Converts from a double to a string for display in the _PositionalTolerenceTextBox.
		/// </summary>
		private void positionalToleranceBinding_Format(object sender, ConvertEventArgs e)
		{
			try
			{
				// Same unboxing rule as the timeout Format handler: the value must be a boxed
				// double.
				double DBL = (double)e.Value;
				// Shown to one decimal, so 12.34 displays as "12.3"; editing without change can
				// round the stored value.
				e.Value = DBL.ToString("0.0");
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Converts from a string to a double for storage (and also confirms the value was numeric).
		/// </summary>
		private void positionalToleranceBinding_Parse(object sender, ConvertEventArgs e)
		{
			try
			{
				double dbl;
				// Falls back to the stored tolerance when the text is not a number, so settings
				// never hold a bad value.
				if (!Double.TryParse(e.Value.ToString(), out dbl))
				{
					e.Value = _LDCM.Settings.GPS.PositionalChangeTolerance;
				}
				else
				{
					// The boxed double becomes the new PositionalChangeTolerance once validation
					// has passed.
					e.Value = dbl;
				}
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Polls the system for available COM ports to populate the COM port combo box.
		/// </summary>
		private void _RefreshPortsButton_Click(object sender, EventArgs e)
		{
			try
			{
				// Refilling also reselects the stored port, so a different port the user had
				// picked is replaced by the stored one, the placeholder or the first entry.
				PopulateComPortCombo();
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Resets the GPS logging.
		/// </summary>
		private void _ResetLogButton_Click(object sender, EventArgs e)
		{
			try
			{
				_LDCM.Settings.GPS.ResetLogging();
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Resets the positional notification settings to default.
		/// </summary>
		private void _ResetPositionalNotificationsButton_Click(object sender, EventArgs e)
		{
			try
			{
				// Restores defaults on the object that both the limit checkbox and the tolerance
				// box are bound to.
				_LDCM.Settings.GPS.ResetPositional();
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Resets the comm timeout to default.
		/// </summary>
		private void _ResetTimeoutButton_Click(object sender, EventArgs e)
		{
			try
			{
				_LDCM.Settings.GPS.ResetTimeout();
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Any grid change pushes the current crosshair and arrow size and colour onto the live map
		/// markers at once.
		/// </summary>
		private void _SmartPropertyGrid_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
		{
			// Values are read from Settings.GPS rather than from the event args, and they go to
			// the manager's live GPS shapes, not to the test instance.
			_LDCM.GPSHelper.GpsShape.Params.Marker.Size = _LDCM.Settings.GPS.CrosshairSize;
			_LDCM.GPSHelper.GpsShape.Params.Marker.Color = _LDCM.Settings.GPS.CrosshairColor;

			_LDCM.GPSHelper.CarShape.Params.Marker.Size = _LDCM.Settings.GPS.ArrowSize;
			_LDCM.GPSHelper.CarShape.Params.Marker.Color = _LDCM.Settings.GPS.ArrowColor;
		}

		/// <summary>
		/// Countdown timer shown while testing GPS settings.
		/// </summary>
		private void _TestTimer_Tick(object sender, EventArgs e)
		{
			// Unchecking _ToggleCheckbox below would otherwise rerun
			// _ToggleCheckbox_CheckedChanged and show the fix prompt twice; the hush makes that
			// handler return early.
			using (new DALRINOR.Common.PCL.HushHelper(this))
			{
				// The decrement comes first, so the first tick after a start changes the label to
				// 14.
				_testTime--;

				// Counts down once per 1000 ms tick from 15, so the test ends on the fifteenth
				// tick when the value reaches 0.
				if (_testTime < 1)
				{
					// Stopped before any prompt so no further ticks arrive while a message box is
					// open.
					_TestTimer.Stop();
					_ToggleCheckbox.Text = "Test Settings";
					_GPS.Stop();
					_ToggleCheckbox.Checked = false;

					if (_FixAcquired)
					{
						if (MessageBox.Show(
							this, "A GPS fix was acquired. Would you like to connect the GPS using the tested settings?", "Fix Acquired",
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
						{
							// Declining keeps the dialog open with the stored settings untouched.
							return;
						}

						/* Store the settings before bouncing the GPS object (which reads and uses those settings directly from the settings object)! */
						_LDCM.Settings.GPS.Baud = _GPS.ComBaudRate;
						_LDCM.Settings.GPS.COM = _GPS.ComPort;

						/* Reset GPS and reconnect. */
						_LDCM.ResetAndConnectGPS();
						// The dialog closes only after the manager has reconnected with the new
						// port and baud.
						Close();
					}
					else
					{
						MessageBox.Show(
							this,
							"A GPS fix was NOT acquired. Check the ports in Windows Device Manager to ensure that the GPS unit is assigned a COM port.",
							"Fix NOT Acquired", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				else
				{
					// For example, after the fifth tick _testTime is 10 and the button reads "Stop
					// Test 10 Seconds".
					_ToggleCheckbox.Text = "Stop Test " + _testTime.ToSafeString() + " Seconds";
				}
			}
		}

		/// <summary>
		/// Ensures the timeout is an integer.
		/// </summary>
		private void _TimeoutSecondsTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				int Result;
				// Any integer passes, including zero and negatives; only non-numeric text or
				// values outside the int range are refused.
				if (!int.TryParse(_TimeoutSecondsTextBox.Text, out Result))
				{
					MessageBox.Show(this, "Invalid timeout specified. Please try again.", "Invalid Entry:", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// Cancelling blocks focus change and the binding write until the text parses
					// as an integer.
					e.Cancel = true;
				}
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}


		private void _ToggleCheckbox_CheckedChanged(object sender, EventArgs e)
		{
			// Set while the timer tick unchecks the button itself, so the timer's own
			// stop-and-prompt path is not repeated here.
			if (HushHelper.IsKeyHushed(this))
			{
				return;
			}

			try
			{
				// Cleared on both start and stop so a stale "Acquired" or "Lost" from an earlier
				// run is never shown.
				_FixTextBox.Text = "UNKNOWN";

				if (_ToggleCheckbox.Checked)
				{
					// The cast holds because the combo is bound to a list of strings.
					var comPort = (string)_PortComboBox.SelectedItem;
					// "[None]" is the placeholder PopulateComPortCombo inserts when the system
					// reports no ports.
					if (comPort.EqualsIgnoreCase("[None]"))
					{
						MessageBox.Show(this, "No COM port Found.", "Unable to Continue:", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					// An empty port name is refused before the GPS is touched, with a separate
					// message from the no-port case.
					if (comPort.EqualsIgnoreCase(String.Empty))
					{
						MessageBox.Show(this, "Invalid COM port selected.", "Unable to Continue:", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}

					// Both are reset on every start so a fix from a previous run cannot offer
					// settings that were not tested this time.
					_testTime = 15;
					_FixAcquired = false;
					// Shown at once so the button reads "Stop Test 15 Seconds" before the first
					// tick.
					_ToggleCheckbox.Text = "Stop Test " + _testTime.ToSafeString() + " Seconds";

					_LDCM.Settings.SubmitInventoryChangesImmediately = false;

					int baud;
					if (!Int32.TryParse(_BaudRateComboBox.Text, out baud))
					{
						// A baud box holding non-numeric text falls back to 4800 rather than
						// blocking the test.
						baud = 4800;
					}

					/* Send user settings to GPS unit. */
					_GPS.ComPortTimeoutSeconds = _LDCM.Settings.GPS.COMTimeoutSeconds;
					// Copied from settings at start, so edits made during a run do not affect it.
					_GPS.PositionalChangeTolerance = _LDCM.Settings.GPS.PositionalChangeTolerance;
					_GPS.LimitPositionalChange = _LDCM.Settings.GPS.LimitPositionalChanged;
					// Must run after the tolerance and limit settings are applied so the test uses
					// them from the first sentence.
					_GPSSettings = new GPSSettings();

					// Port name and baud go straight to Start; when a fix is accepted, the tested
					// values are read back from ComPort and ComBaudRate.
					_GPS.Start(comPort, baud);
					// The timer starts only after Start returns, so a Start that throws never
					// begins the countdown.
					_TestTimer.Start();
				}
				else
				{
					// Mirrors the timer's expiry path, so the user can end a test early with the
					// same outcome.
					_TestTimer.Stop();
					_ToggleCheckbox.Text = "Test Settings";
					// Stopping the port can raise port exceptions; this flag suppresses their
					// message boxes until the stop-and-prompt sequence below finishes.
					_STFUGPSException = true;
					_GPS.Stop();

					if (_FixAcquired)
					{
						if (MessageBox.Show(
							this, "A GPS fix was acquired. Would you like to connect the GPS using the tested settings?", "Fix Acquired",
							MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
						{
							// Returning here skips the reset of _STFUGPSException below, so later
							// port exceptions stay silenced for this form.
							return;
						}

						/* Store the settings before bouncing the GPS object (which reads and uses those settings directly from the settings object)! */
						_LDCM.Settings.GPS.Baud = _GPS.ComBaudRate;
						// As in the timer path, settings are written before ResetAndConnectGPS
						// reads them.
						_LDCM.Settings.GPS.COM = _GPS.ComPort;

						/* Reset GPS and reconnect. */
						_LDCM.ResetAndConnectGPS();
						Close();
					}
					else
					{
						MessageBox.Show(
							this,
							"A GPS fix was NOT acquired. Check the ports in Windows Device Manager to ensure that the GPS unit is assigned a COM port.",
							"Fix NOT Acquired", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					// Reached after the failure message or when Close returns, so exceptions are
					// reported again for the next test.
					_STFUGPSException = false;
				}
			}
			catch (Exception Ex)
			{
				Ex.DisplayException(this);
			}
		}

		/// <summary>
		/// Took this all from the settings dialog since it appears to have been done right.
		/// </summary>
		GPS GPSHelper
		{
			// The debugger steps over this getter.
			[DebuggerStepThrough]
			get { return _GPS; }
			set
			{
				// Handlers are detached from the old object before the new one is attached, so no
				// instance ever reports to this form twice.
				if (_GPS != value)
				{
					if (_GPS != null)
					{
						_GPS.ComTimeout -= _GPS_ComTimeout;
						_GPS.CourseChanged -= _GPS_CourseChanged;
						_GPS.FixAcquired -= _GPS_FixAcquired;
						_GPS.FixLost -= _GPS_FixLost;
						_GPS.PositionChanged -= _GPS_PositionChanged;
						_GPS.SpeedChanged -= _GPS_SpeedChanged;
						_GPS.ComPortExceptionOccurred -= _GPS_ComPortExceptionOccurred;
					}

					// Assigning the same instance again does nothing, since the outer check skips
					// both the detach and the attach.
					_GPS = value;

					if (_GPS != null)
					{
						_GPS.ComTimeout += _GPS_ComTimeout;
						_GPS.CourseChanged += _GPS_CourseChanged;
						_GPS.FixAcquired += _GPS_FixAcquired;
						_GPS.FixLost += _GPS_FixLost;
						_GPS.PositionChanged += _GPS_PositionChanged;
						_GPS.SpeedChanged += _GPS_SpeedChanged;
						_GPS.ComPortExceptionOccurred += _GPS_ComPortExceptionOccurred;
					}
				}
			}
		}

		/// <summary>
		/// Refills the shared port list from GpsUtils.GetComPorts, then selects the stored port,
		/// else the "[None]" placeholder, else the first entry.
		/// </summary>
		void PopulateComPortCombo()
		{
			try
			{
				// Events are paused during Clear and AddRange so the bound combo box is rebuilt
				// once, in finally, rather than once per item.
				_ComPortsList.RaiseListChangedEvents = false;
				_ComPortsList.Clear();
				_ComPortsList.AddRange(GpsUtils.GetComPorts());
				if (_ComPortsList.Count <= 0)
				{
					// The list is never left empty, so the combo always has an item to select and
					// the test handler can detect the no-port case.
					_ComPortsList.Add("[None]");
				}
			}
			catch (Exception Ex)
			{
				// The failure is wrapped as an LDCException for the caller, and the finally below
				// still re-enables list events first.
				throw new LDCException("Failed repopulating COM port combobox", Ex);
			}
			finally
			{
				_ComPortsList.RaiseListChangedEvents = true;
				// A single reset notification rebuilds the combo's items from the refilled list.
				_ComPortsList.ResetBindings();
			}
			// The match is case-insensitive, but IndexOf is not, so a port differing only in case
			// yields index -1.
			if (_ComPortsList.Contains(_LDCM.Settings.GPS.COM, new CaselessStringComparer()))
			{
				// Selecting by index relies on the list having been refreshed and reset just
				// above.
				_PortComboBox.SelectedIndex = _ComPortsList.IndexOf(_LDCM.Settings.GPS.COM);
			}
			else if (_ComPortsList.Contains("[None]"))
			{
				// Port not found, but this safety catch is in place
				_PortComboBox.SelectedIndex = _ComPortsList.IndexOf("[None]");
			}
			else
			{
				// If all else fails, take the first port
				_PortComboBox.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Releases the designer components, then stops and detaches the private test GPS.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
				try
				{
					// The port is stopped before the handlers are removed, so events raised during
					// Stop still reach live controls.
					if (_GPS != null)
						_GPS.Stop();
					// Setting null unhooks every GPS handler so events from the port cannot reach
					// disposed controls.
					GPSHelper = null;
				}
				catch (Exception e)
				{
					// Errors while releasing the GPS are traced, not rethrown, so base.Dispose
					// below still runs.
					Trace.WriteLine("Swallowed exception (" + e.GetType().Name
						+ ") trying to release the GPSHelper from the form: " + e.ToHumanReadableString(), typeof(GPSSettingsForm).Name);
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._PortComboBox = new System.Windows.Forms.ComboBox();
			this._BaudRateComboBox = new System.Windows.Forms.ComboBox();
			this._RefreshPortsButton = new System.Windows.Forms.Button();
			this._PositionTextBox = new System.Windows.Forms.TextBox();
			this._ToggleCheckbox = new System.Windows.Forms.CheckBox();
			this._FixTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this._TimeoutSecondsTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this._CourseTextBox = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this._SpeedTextBox = new System.Windows.Forms.TextBox();
			this._LimitPositionalEventsCheckBox = new System.Windows.Forms.CheckBox();
			this._FeetDeltaTextBox = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
			this._TabControl = new System.Windows.Forms.TabControl();
			this._SettingsTabPage = new System.Windows.Forms.TabPage();
			this._MapSettingsTabPage = new System.Windows.Forms.TabPage();
            this._AdvancedSettingsTabPage = new System.Windows.Forms.TabPage();
            this._AdvancedSettingsRootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._LimitPositionalPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this._ResetPositionalNotificationsButton = new System.Windows.Forms.Button();
            this._DeltaTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._TimeoutPanel = new System.Windows.Forms.Panel();
            this._TiemoutTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._ResetTimeoutButton = new System.Windows.Forms.Button();
            this._Tooltips = new System.Windows.Forms.ToolTip(this.components);
            this._RootTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._TestPanel = new System.Windows.Forms.Panel();
            this._TestTimer = new System.Windows.Forms.Timer(this.components);
            this._GPSMapSettingsUserControl = new VELVATEC.Roadsoft.LDC.GPSMapSettingsUserControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this._TabControl.SuspendLayout();
            this._SettingsTabPage.SuspendLayout();
            this._MapSettingsTabPage.SuspendLayout();
            this._AdvancedSettingsTabPage.SuspendLayout();
            this._AdvancedSettingsRootTableLayoutPanel.SuspendLayout();
            this._LimitPositionalPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this._DeltaTableLayoutPanel.SuspendLayout();
            this._TimeoutPanel.SuspendLayout();
            this._TiemoutTableLayoutPanel.SuspendLayout();
            this._RootTableLayoutPanel.SuspendLayout();
            this._TestPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _PortComboBox
            // 
            this._PortComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._PortComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._PortComboBox.FormattingEnabled = true;
            this._PortComboBox.Location = new System.Drawing.Point(44, 5);
            this._PortComboBox.Name = "_PortComboBox";
            this._PortComboBox.Size = new System.Drawing.Size(234, 21);
            this._PortComboBox.TabIndex = 0;
            // 
            // _BaudRateComboBox
            // 
            this._BaudRateComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._BaudRateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this._BaudRateComboBox.FormattingEnabled = true;
            this._BaudRateComboBox.Items.AddRange(new object[] {
            "4800",
            "9600",
            "19200",
            "38400",
            "115200"});
            this._BaudRateComboBox.Location = new System.Drawing.Point(44, 35);
            this._BaudRateComboBox.Name = "_BaudRateComboBox";
            this._BaudRateComboBox.Size = new System.Drawing.Size(234, 21);
            this._BaudRateComboBox.TabIndex = 1;
            // 
            // _RefreshPortsButton
            // 
            this._RefreshPortsButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._RefreshPortsButton.AutoSize = true;
            this._RefreshPortsButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._RefreshPortsButton.Location = new System.Drawing.Point(284, 3);
            this._RefreshPortsButton.Name = "_RefreshPortsButton";
            this._RefreshPortsButton.Padding = new System.Windows.Forms.Padding(2);
            this._RefreshPortsButton.Size = new System.Drawing.Size(26, 26);
            this._RefreshPortsButton.TabIndex = 2;
            this._Tooltips.SetToolTip(this._RefreshPortsButton, "Re-poll the OS for COM ports,");
            this._RefreshPortsButton.UseVisualStyleBackColor = true;
            this._RefreshPortsButton.Click += new System.EventHandler(this._RefreshPortsButton_Click);
            // 
            // _PositionTextBox
            // 
            this._PositionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._PositionTextBox.Location = new System.Drawing.Point(60, 29);
            this._PositionTextBox.Name = "_PositionTextBox";
            this._PositionTextBox.ReadOnly = true;
            this._PositionTextBox.Size = new System.Drawing.Size(262, 20);
            this._PositionTextBox.TabIndex = 3;
            // 
            // _ToggleCheckbox
            // 
            this._ToggleCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._ToggleCheckbox.Appearance = System.Windows.Forms.Appearance.Button;
            this._ToggleCheckbox.AutoSize = true;
            this.tableLayoutPanel5.SetColumnSpan(this._ToggleCheckbox, 2);
            this._ToggleCheckbox.Location = new System.Drawing.Point(231, 62);
            this._ToggleCheckbox.MinimumSize = new System.Drawing.Size(0, 60);
            this._ToggleCheckbox.Name = "_ToggleCheckbox";
            this._ToggleCheckbox.Size = new System.Drawing.Size(79, 60);
            this._ToggleCheckbox.TabIndex = 4;
            this._ToggleCheckbox.Text = "Test Settings";
            this._ToggleCheckbox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._ToggleCheckbox.UseVisualStyleBackColor = true;
            this._ToggleCheckbox.CheckedChanged += new System.EventHandler(this._ToggleCheckbox_CheckedChanged);
            // 
            // _FixTextBox
            // 
            this._FixTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._FixTextBox.Location = new System.Drawing.Point(60, 3);
            this._FixTextBox.Name = "_FixTextBox";
            this._FixTextBox.ReadOnly = true;
            this._FixTextBox.Size = new System.Drawing.Size(262, 20);
            this._FixTextBox.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(31, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(23, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Fix:";
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Timeout (seconds):";
            // 
            // _TimeoutSecondsTextBox
            // 
            this._TimeoutSecondsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._TimeoutSecondsTextBox.Location = new System.Drawing.Point(106, 5);
            this._TimeoutSecondsTextBox.Name = "_TimeoutSecondsTextBox";
            this._TimeoutSecondsTextBox.Size = new System.Drawing.Size(166, 20);
            this._TimeoutSecondsTextBox.TabIndex = 8;
            this._TimeoutSecondsTextBox.Validating += new System.ComponentModel.CancelEventHandler(this._TimeoutSecondsTextBox_Validating);
            // 
            // label3
            // 
            this.label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Location:";
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 39);
            this.label4.Margin = new System.Windows.Forms.Padding(3);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = "Baud:";
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 9);
            this.label5.Margin = new System.Windows.Forms.Padding(3);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(34, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "COM:";
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(11, 58);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(43, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "Course:";
            // 
            // _CourseTextBox
            // 
            this._CourseTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._CourseTextBox.Location = new System.Drawing.Point(60, 55);
            this._CourseTextBox.Name = "_CourseTextBox";
            this._CourseTextBox.ReadOnly = true;
            this._CourseTextBox.Size = new System.Drawing.Size(262, 20);
            this._CourseTextBox.TabIndex = 12;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(13, 81);
            this.label7.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(41, 13);
            this.label7.TabIndex = 15;
            this.label7.Text = "Speed:";
            // 
            // _SpeedTextBox
            // 
            this._SpeedTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._SpeedTextBox.Location = new System.Drawing.Point(60, 81);
            this._SpeedTextBox.Name = "_SpeedTextBox";
            this._SpeedTextBox.ReadOnly = true;
            this._SpeedTextBox.Size = new System.Drawing.Size(262, 20);
            this._SpeedTextBox.TabIndex = 14;
            // 
            // _LimitPositionalEventsCheckBox
            // 
            this._LimitPositionalEventsCheckBox.AutoSize = true;
            this._LimitPositionalEventsCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._LimitPositionalEventsCheckBox.Location = new System.Drawing.Point(3, 3);
            this._LimitPositionalEventsCheckBox.Name = "_LimitPositionalEventsCheckBox";
            this._LimitPositionalEventsCheckBox.Size = new System.Drawing.Size(159, 17);
            this._LimitPositionalEventsCheckBox.TabIndex = 16;
            this._LimitPositionalEventsCheckBox.Text = "Limit Positional Notifications:";
            this._Tooltips.SetToolTip(this._LimitPositionalEventsCheckBox, "Limits internal \'Position Changed\' notifications");
            this._LimitPositionalEventsCheckBox.UseVisualStyleBackColor = true;
            // 
            // _FeetDeltaTextBox
            // 
            this._FeetDeltaTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._FeetDeltaTextBox.Location = new System.Drawing.Point(114, 3);
            this._FeetDeltaTextBox.Name = "_FeetDeltaTextBox";
            this._FeetDeltaTextBox.Size = new System.Drawing.Size(182, 20);
            this._FeetDeltaTextBox.TabIndex = 18;
            this._Tooltips.SetToolTip(this._FeetDeltaTextBox, "The positional-delta required before a position-changed notification is made.");
            this._FeetDeltaTextBox.Validating += new System.ComponentModel.CancelEventHandler(this._FeetDeltaTextBox_Validating);
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 6);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(105, 13);
            this.label8.TabIndex = 17;
            this.label8.Text = "Required Delta (feet)";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._FixTextBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this._PositionTextBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._CourseTextBox, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this._SpeedTextBox, 1, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(325, 152);
            this.tableLayoutPanel1.TabIndex = 26;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.AutoSize = true;
            this.tableLayoutPanel5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel5.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel5.ColumnCount = 3;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.Controls.Add(this.label5, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.label4, 0, 1);
            this.tableLayoutPanel5.Controls.Add(this._PortComboBox, 1, 0);
            this.tableLayoutPanel5.Controls.Add(this._RefreshPortsButton, 2, 0);
            this.tableLayoutPanel5.Controls.Add(this._BaudRateComboBox, 1, 1);
            this.tableLayoutPanel5.Controls.Add(this._ToggleCheckbox, 1, 2);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 3;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.Size = new System.Drawing.Size(313, 185);
            this.tableLayoutPanel5.TabIndex = 0;
            // 
            // _TabControl
            // 
            this._TabControl.Controls.Add(this._SettingsTabPage);
            this._TabControl.Controls.Add(this._MapSettingsTabPage);
            this._TabControl.Controls.Add(this._AdvancedSettingsTabPage);
            this._TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TabControl.Location = new System.Drawing.Point(3, 3);
            this._TabControl.Name = "_TabControl";
            this._TabControl.SelectedIndex = 0;
            this._TabControl.Size = new System.Drawing.Size(327, 217);
            this._TabControl.TabIndex = 29;
            // 
            // _SettingsTabPage
            // 
            this._SettingsTabPage.Controls.Add(this.tableLayoutPanel5);
            this._SettingsTabPage.Location = new System.Drawing.Point(4, 22);
            this._SettingsTabPage.Name = "_SettingsTabPage";
            this._SettingsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._SettingsTabPage.Size = new System.Drawing.Size(319, 191);
            this._SettingsTabPage.TabIndex = 0;
            this._SettingsTabPage.Text = "Settings";
            this._SettingsTabPage.UseVisualStyleBackColor = true;
            // 
            // _MapSettingsTabPage
            // 
            this._MapSettingsTabPage.Controls.Add(this._GPSMapSettingsUserControl);
            this._MapSettingsTabPage.Location = new System.Drawing.Point(4, 22);
            this._MapSettingsTabPage.Name = "_MapSettingsTabPage";
            this._MapSettingsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._MapSettingsTabPage.Size = new System.Drawing.Size(319, 191);
            this._MapSettingsTabPage.TabIndex = 1;
            this._MapSettingsTabPage.Text = "Map Settings";
            this._MapSettingsTabPage.UseVisualStyleBackColor = true;
            // 
            // _AdvancedSettingsTabPage
            // 
            this._AdvancedSettingsTabPage.Controls.Add(this._AdvancedSettingsRootTableLayoutPanel);
            this._AdvancedSettingsTabPage.Location = new System.Drawing.Point(4, 22);
            this._AdvancedSettingsTabPage.Name = "_AdvancedSettingsTabPage";
            this._AdvancedSettingsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._AdvancedSettingsTabPage.Size = new System.Drawing.Size(319, 191);
            this._AdvancedSettingsTabPage.TabIndex = 2;
            this._AdvancedSettingsTabPage.Text = "Advanced Settings";
            this._AdvancedSettingsTabPage.UseVisualStyleBackColor = true;
            // 
            // _AdvancedSettingsRootTableLayoutPanel
            // 
            this._AdvancedSettingsRootTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._AdvancedSettingsRootTableLayoutPanel.ColumnCount = 1;
            this._AdvancedSettingsRootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._AdvancedSettingsRootTableLayoutPanel.Controls.Add(this._LimitPositionalPanel, 0, 1);
            this._AdvancedSettingsRootTableLayoutPanel.Controls.Add(this._TimeoutPanel, 0, 0);
            this._AdvancedSettingsRootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._AdvancedSettingsRootTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this._AdvancedSettingsRootTableLayoutPanel.Name = "_AdvancedSettingsRootTableLayoutPanel";
            this._AdvancedSettingsRootTableLayoutPanel.RowCount = 2;
            this._AdvancedSettingsRootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._AdvancedSettingsRootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._AdvancedSettingsRootTableLayoutPanel.Size = new System.Drawing.Size(313, 185);
            this._AdvancedSettingsRootTableLayoutPanel.TabIndex = 30;
            // 
            // _LimitPositionalPanel
            // 
            this._LimitPositionalPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._LimitPositionalPanel.AutoSize = true;
            this._LimitPositionalPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._LimitPositionalPanel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this._LimitPositionalPanel.Controls.Add(this.tableLayoutPanel2);
            this._LimitPositionalPanel.Location = new System.Drawing.Point(3, 41);
            this._LimitPositionalPanel.Name = "_LimitPositionalPanel";
            this._LimitPositionalPanel.Padding = new System.Windows.Forms.Padding(1);
            this._LimitPositionalPanel.Size = new System.Drawing.Size(307, 64);
            this._LimitPositionalPanel.TabIndex = 1;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel2.Controls.Add(this._ResetPositionalNotificationsButton, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this._LimitPositionalEventsCheckBox, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this._DeltaTableLayoutPanel, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(1, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(305, 62);
            this.tableLayoutPanel2.TabIndex = 1;
            // 
            // _ResetPositionalNotificationsButton
            // 
            this._ResetPositionalNotificationsButton.AutoSize = true;
            this._ResetPositionalNotificationsButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ResetPositionalNotificationsButton.Location = new System.Drawing.Point(278, 3);
            this._ResetPositionalNotificationsButton.Name = "_ResetPositionalNotificationsButton";
            this._ResetPositionalNotificationsButton.Padding = new System.Windows.Forms.Padding(1);
            this._ResetPositionalNotificationsButton.Size = new System.Drawing.Size(24, 24);
            this._ResetPositionalNotificationsButton.TabIndex = 18;
            this._Tooltips.SetToolTip(this._ResetPositionalNotificationsButton, "Reset positional notification settings.");
            this._ResetPositionalNotificationsButton.UseVisualStyleBackColor = true;
            this._ResetPositionalNotificationsButton.Click += new System.EventHandler(this._ResetPositionalNotificationsButton_Click);
            // 
            // _DeltaTableLayoutPanel
            // 
            this._DeltaTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._DeltaTableLayoutPanel.AutoSize = true;
            this._DeltaTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._DeltaTableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel2.SetColumnSpan(this._DeltaTableLayoutPanel, 2);
            this._DeltaTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._DeltaTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._DeltaTableLayoutPanel.Controls.Add(this.label8, 0, 0);
            this._DeltaTableLayoutPanel.Controls.Add(this._FeetDeltaTextBox, 1, 0);
            this._DeltaTableLayoutPanel.Location = new System.Drawing.Point(3, 33);
            this._DeltaTableLayoutPanel.Name = "_DeltaTableLayoutPanel";
            this._DeltaTableLayoutPanel.RowCount = 1;
            this._DeltaTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._DeltaTableLayoutPanel.Size = new System.Drawing.Size(299, 26);
            this._DeltaTableLayoutPanel.TabIndex = 17;
            // 
            // _TimeoutPanel
            // 
            this._TimeoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._TimeoutPanel.AutoSize = true;
            this._TimeoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TimeoutPanel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this._TimeoutPanel.Controls.Add(this._TiemoutTableLayoutPanel);
            this._TimeoutPanel.Location = new System.Drawing.Point(3, 3);
            this._TimeoutPanel.Name = "_TimeoutPanel";
            this._TimeoutPanel.Padding = new System.Windows.Forms.Padding(1);
            this._TimeoutPanel.Size = new System.Drawing.Size(307, 32);
            this._TimeoutPanel.TabIndex = 0;
            // 
            // _TiemoutTableLayoutPanel
            // 
            this._TiemoutTableLayoutPanel.AutoSize = true;
            this._TiemoutTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._TiemoutTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
            this._TiemoutTableLayoutPanel.ColumnCount = 3;
            this._TiemoutTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TiemoutTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._TiemoutTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._TiemoutTableLayoutPanel.Controls.Add(this._TimeoutSecondsTextBox, 1, 0);
            this._TiemoutTableLayoutPanel.Controls.Add(this.label2, 0, 0);
            this._TiemoutTableLayoutPanel.Controls.Add(this._ResetTimeoutButton, 2, 0);
            this._TiemoutTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TiemoutTableLayoutPanel.Location = new System.Drawing.Point(1, 1);
            this._TiemoutTableLayoutPanel.Name = "_TiemoutTableLayoutPanel";
            this._TiemoutTableLayoutPanel.RowCount = 1;
            this._TiemoutTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._TiemoutTableLayoutPanel.Size = new System.Drawing.Size(305, 30);
            this._TiemoutTableLayoutPanel.TabIndex = 0;
            this._Tooltips.SetToolTip(this._TiemoutTableLayoutPanel, "Reset timeout to default value.");
            // 
            // _ResetTimeoutButton
            // 
            this._ResetTimeoutButton.AutoSize = true;
            this._ResetTimeoutButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._ResetTimeoutButton.Location = new System.Drawing.Point(278, 3);
            this._ResetTimeoutButton.Name = "_ResetTimeoutButton";
            this._ResetTimeoutButton.Padding = new System.Windows.Forms.Padding(1);
            this._ResetTimeoutButton.Size = new System.Drawing.Size(24, 24);
            this._ResetTimeoutButton.TabIndex = 9;
            this._ResetTimeoutButton.UseVisualStyleBackColor = true;
            this._ResetTimeoutButton.Click += new System.EventHandler(this._ResetTimeoutButton_Click);
            // 
            // _RootTableLayoutPanel
            // 
            this._RootTableLayoutPanel.AutoSize = true;
            this._RootTableLayoutPanel.ColumnCount = 1;
            this._RootTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RootTableLayoutPanel.Controls.Add(this._TestPanel, 0, 1);
            this._RootTableLayoutPanel.Controls.Add(this._TabControl, 0, 0);
            this._RootTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RootTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._RootTableLayoutPanel.Name = "_RootTableLayoutPanel";
            this._RootTableLayoutPanel.RowCount = 2;
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._RootTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._RootTableLayoutPanel.Size = new System.Drawing.Size(333, 383);
            this._RootTableLayoutPanel.TabIndex = 30;
            // 
            // _TestPanel
            // 
            this._TestPanel.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this._TestPanel.Controls.Add(this.tableLayoutPanel1);
            this._TestPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TestPanel.Location = new System.Drawing.Point(3, 226);
            this._TestPanel.Name = "_TestPanel";
            this._TestPanel.Padding = new System.Windows.Forms.Padding(1);
            this._TestPanel.Size = new System.Drawing.Size(327, 154);
            this._TestPanel.TabIndex = 31;
            // 
            // _TestTimer
            // 
            this._TestTimer.Interval = 1000;
            this._TestTimer.Tick += new System.EventHandler(this._TestTimer_Tick);
            // 
            // _GPSMapSettingsUserControl
            // 
            this._GPSMapSettingsUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._GPSMapSettingsUserControl.Location = new System.Drawing.Point(3, 3);
            this._GPSMapSettingsUserControl.Name = "_GPSMapSettingsUserControl";
            this._GPSMapSettingsUserControl.Size = new System.Drawing.Size(313, 185);
            this._GPSMapSettingsUserControl.TabIndex = 0;
            // 
            // GPSSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(333, 383);
            this.Controls.Add(this._RootTableLayoutPanel);
            this.Icon = Properties.Resources.flag_orange_icon;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GPSSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "GPS Setting Form";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GPSSettingsForm_FormClosing);
            this.Load += new System.EventHandler(this.GPSSettingsForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this._TabControl.ResumeLayout(false);
            this._SettingsTabPage.ResumeLayout(false);
            this._SettingsTabPage.PerformLayout();
            this._MapSettingsTabPage.ResumeLayout(false);
            this._AdvancedSettingsTabPage.ResumeLayout(false);
            this._AdvancedSettingsRootTableLayoutPanel.ResumeLayout(false);
            this._AdvancedSettingsRootTableLayoutPanel.PerformLayout();
            this._LimitPositionalPanel.ResumeLayout(false);
            this._LimitPositionalPanel.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this._DeltaTableLayoutPanel.ResumeLayout(false);
            this._DeltaTableLayoutPanel.PerformLayout();
            this._TimeoutPanel.ResumeLayout(false);
            this._TimeoutPanel.PerformLayout();
            this._TiemoutTableLayoutPanel.ResumeLayout(false);
            this._TiemoutTableLayoutPanel.PerformLayout();
            this._RootTableLayoutPanel.ResumeLayout(false);
            this._TestPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private ComboBox _PortComboBox;
		/// <summary>
		/// Preset with five rates, but the user can type any value; non-numeric text becomes 4800
		/// at test start.
		/// </summary>
		private ComboBox _BaudRateComboBox;
		private Button _RefreshPortsButton;
		private TextBox _PositionTextBox;
		/// <summary>
		/// A checkbox drawn as a button; its Checked state is the start and stop switch for the
		/// test.
		/// </summary>
		private CheckBox _ToggleCheckbox;
		private TextBox _FixTextBox;
		private Label label1;
		private Label label2;
		/// <summary>
		/// Bound to COMTimeoutSeconds, which is written only after its Validating handler accepts
		/// the text.
		/// </summary>
		private TextBox _TimeoutSecondsTextBox;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label label6;
		private TextBox _CourseTextBox;
		private Label label7;
		private TextBox _SpeedTextBox;
		private CheckBox _LimitPositionalEventsCheckBox;
		/// <summary>
		/// Bound to PositionalChangeTolerance and shown with one decimal place.
		/// </summary>
		private TextBox _FeetDeltaTextBox;
		private Label label8;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableLayoutPanel5;
		private TabControl _TabControl;
		private TabPage _SettingsTabPage;
		private TabPage _AdvancedSettingsTabPage;
		private System.Windows.Forms.ToolTip _Tooltips;
		private TableLayoutPanel _AdvancedSettingsRootTableLayoutPanel;
		private Panel _LimitPositionalPanel;
		private TableLayoutPanel tableLayoutPanel2;
		/// <summary>
		/// Its Visible property follows the limit checkbox, so the delta box shows only while
		/// limiting is on.
		/// </summary>
		private TableLayoutPanel _DeltaTableLayoutPanel;
		private Panel _TimeoutPanel;
		private TableLayoutPanel _TiemoutTableLayoutPanel;
		private TableLayoutPanel _RootTableLayoutPanel;
		private Panel _TestPanel;
		private Button _ResetPositionalNotificationsButton;
		private Button _ResetTimeoutButton;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Interval is 1000 ms, so each Tick takes one second off _testTime.
		/// </summary>
		private Timer _TestTimer;
		private TabPage _MapSettingsTabPage;
		/// <summary>
		/// Hosts the map settings grid, filled from the manager during Load.
		/// </summary>
		private GPSMapSettingsUserControl _GPSMapSettingsUserControl;
	}
}
