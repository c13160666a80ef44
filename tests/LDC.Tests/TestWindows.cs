using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.OM;
using VisualHint.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using DALUtils = VELVATEC.Common.DB.DALUtils;

namespace LDC.Tests
{
    /// <summary>What the tests do to the program's windows: its non-public members (found on the type or a base type), the GPS.</summary>
    internal static class TestWindows
    {
        public const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        static T Member<T>(object target, string name, Func<Type, T> find) where T : class
        {
            for (var type = target as Type ?? target.GetType(); type != null; type = type.BaseType)
                if (find(type) is T member)
                    return member;
            throw new MissingMemberException(target.GetType().Name, name);
        }

        public static T Field<T>(object target, string name) => (T)Member(target, name, t => t.GetField(name, Any)).GetValue(target);

        public static void SetField(object target, string name, object value) => Member(target, name, t => t.GetField(name, Any)).SetValue(target, value);

        public static T Property<T>(object target, string name) => (T)Member(target, name, t => t.GetProperty(name, Any)).GetValue(target);

        /// <summary>Calls a method (of a type: a static one) that takes the arguments given.</summary>
        public static object Call(object target, string name, params object[] args) =>
            Member(target, name, t => t.GetMethods(Any).FirstOrDefault(m => m.Name == name && m.DeclaringType == t && m.GetParameters().Length == args.Length))
                .Invoke(target is Type ? null : target, args);

        /// <summary>Calls an event handler as its control calls it, then lets the window handle what it posted.</summary>
        public static void Click(object target, string handler, object sender = null)
        {
            var method = Member(target, handler, t => t.GetMethod(handler, Any));
            method.Invoke(target, new[] { sender, method.GetParameters()[1].ParameterType == typeof(EventArgs) ? EventArgs.Empty : null });
            Application.DoEvents();
        }

        public static object Scalar(SQLiteConnectionInfo db, string sql, params object[] args) => DALUtils.Inline.GetScalar(db, sql, args);

        public static long Count(SQLiteConnectionInfo db, string sql, params object[] args) => Convert.ToInt64(Scalar(db, sql, args));

        /// <summary>The property grid's row with the label (display name or name).</summary>
        public static PropertyEnumerator Row(PropertyGrid grid, string label)
        {
            foreach (var row in grid)
                if (row.Property.DisplayName == label || row.Property.Name == label)
                    return row;
            throw new ArgumentException("No row " + label);
        }

        /// <summary>A value typed or picked in a property grid row, committed as the grid commits an edit.</summary>
        public static void Edit(PropertyGrid grid, PropertyEnumerator row, object value)
        {
            row.Property.Value.SetValue(value);
            var changed = (Delegate)typeof(PropertyGrid).GetField("PropertyChanged", Any).GetValue(grid);
            changed?.DynamicInvoke(grid, new PropertyChangedEventArgs(row));
        }

        public static void Edit(PropertyGrid grid, string label, object value) => Edit(grid, Row(grid, label), value);

        /// <summary>A click on a check box or choice row of a property grid, as the user toggles it.</summary>
        public static void Toggle(PropertyGrid grid, string label) => Call(grid, "ToggleValue", Row(grid, label).Property);

        /// <summary>A text custom field defined on an asset's custom-fields table, as an export from the office brings it.</summary>
        public static void DefineCustomField(DALRINOR.Common.DB.PCL.IDBSet set, string displayName) =>
            set.CustomFieldHelper.AddCustomField(new DALRINOR.Entity.Storage.CustomColumn
            {
                DisplayName = displayName,
                CustomType = DALRINOR.Common.DB.PCL.DAL.CustomType.TypeValues.First(t => t.Name == "Text")
            });

        public static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        public static void PumpUntil(Func<bool> done, string what = "timed out", int milliseconds = 10000)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(done(), what);
        }

        /// <summary>
        /// The GPS emulator of the main window's Settings menu, started (if it is not) at the position; waits until the GPS is there
        /// and its referenced point is <paramref name="reached"/> (by default: on a road).
        /// </summary>
        public static GPSEmulatorForm DriveGps(MainForm main, LDCManager manager, double latitude, double longitude, Func<ReferencedPoint, bool> reached = null, decimal? course = null)
        {
            Click(main, "_GPSEmulatorMenuItem_Click");
            var emulator = (GPSEmulatorForm)Field<Dictionary<Type, DockContent>>(main, "_ToolWindows")[typeof(GPSEmulatorForm)];
            var control = Field<DALRINOR.GPS.Controls.EmulationControl>(emulator, "_EmulationControl");
            Field<NumericUpDown>(control, "_LatitudeUpDown").Value = (decimal)Math.Round(latitude, 6);
            Field<NumericUpDown>(control, "_LongitudeUpDown").Value = (decimal)Math.Round(longitude, 6);
            if (course != null)
                Field<NumericUpDown>(control, "_CourseUpDown").Value = course.Value;
            var start = Field<Button>(control, "_StartStopButton");
            if (start.Text == "Start")
                start.PerformClick();
            var gps = manager.GPSHelper;
            reached = reached ?? (point => point.PR >= 1);
            PumpUntil(() => Math.Abs(gps.Position.Latitude - latitude) < 2e-6 && Math.Abs(gps.Position.Longitude - longitude) < 2e-6 && reached(gps.CurrentReferencedPoint),
                "the GPS did not reach " + latitude + ", " + longitude);
            return emulator;
        }

        /// <summary>
        /// Drives the GPS emulator (heading east) to the point a fraction along framework segment <paramref name="fwSegID"/> on the
        /// GPS snap layer, the map point turned into a GPS position by the program's own conversion; waits until the GPS is referenced there.
        /// </summary>
        public static void GpsAt(MainForm main, LDCManager manager, int fwSegID, double along)
        {
            var snap = (TGIS_LayerVector)manager.GPSSnapMapLayer.TGISLayer;
            var segment = (TGIS_ShapeArc)snap.FindFirst(snap.Extent, "FWSegID=" + fwSegID);
            var at = VELVATEC.Tatuk.TatukUtils.GetGPSPointFromMapPoint(snap.CS, segment.GetPointOnLine(segment.Length() * along, 0));
            double bmp = Convert.ToDouble(segment.GetField("BMP")), mp = bmp + (Convert.ToDouble(segment.GetField("EMP")) - bmp) * along;
            DriveGps(main, manager, at.Y, at.X, point => point.ReferencedShapeUID == segment.Uid && Math.Abs((double)point.Milepoint - mp) <= 0.001, 90);
        }
    }

    /// <summary>
    /// The main window of a database opened as the program opens it (by default the sample database), with the given module
    /// plugins, the first one's module window open. The newest dialog is answered from a timer by the queued answers, one at a
    /// time; a dialog the next answer does not take is left open for a while (the answer may be for a dialog about to open), then
    /// cancelled and, like an error the window shows, recorded in Errors. Shown lists the titles of the dialogs answered.
    /// </summary>
    internal sealed class ModuleWindow : TraceListener
    {
        public readonly SQLiteConnectionInfo Db;
        public readonly LDCManager Manager;
        public readonly MainForm Main;
        public readonly PluginDockContent Window;
        public readonly List<string> Errors = new List<string>();
        public readonly List<string> Shown = new List<string>();
        readonly Queue<Func<Form, bool>> _Answers = new Queue<Func<Form, bool>>();
        readonly HashSet<Form> _AnsweredOnTheirLoop = new HashSet<Form>();
        readonly Timer _Timer = new Timer { Interval = 100 };
        static readonly TimeSpan Patience = TimeSpan.FromSeconds(20);
        bool _Answering, _Closing;
        Form _Waiting;
        DateTime _WaitingSince;
        Action _RestoreSettings;

        public ModuleWindow(params IPluginManager[] plugins) : this(TestProgram.Open(TestDatabase.Sample()), plugins) { }

        public ModuleWindow(LDCManager manager, params IPluginManager[] plugins)
        {
            Trace.Listeners.Add(this);
            Manager = manager;
            Db = manager.ConnectionInfo;
            Main = TestProgram.MainWindow(Manager, plugins);
            _Timer.Tick += (s, e) => AnswerDialogs();
            _Timer.Start();
            try
            {
                Main.Show();
                if (plugins.Length > 0)
                    Window = Main.InstancePluginForm(plugins[0].ImplementsModule());
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Dispose();
                throw new Exception(string.Join("\n", Errors), ex);
            }
        }

        public T Get<T>(string field) => TestWindows.Field<T>(Window, field);

        public LDCSqlMapLayer Layer(RoadsoftLayerType type) => (LDCSqlMapLayer)Manager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(type)];

        /// <summary>Selects on the layer the feature with the ID (its shape found by its row in the layer's table).</summary>
        public void Select(RoadsoftLayerType type, int id)
        {
            Layer(type).SelectShape(Convert.ToInt32(DALUtils.Inline.GetScalar(Db, "SELECT UID FROM " + SharedUtils.GetTatukLayerNameForLayer(type) + "_FEA WHERE ID = @ID", "@ID", id)), true);
            Application.DoEvents();
        }

        /// <summary>Queues an answer: it gets the newest dialog and returns whether it took it.</summary>
        public void Answer(Func<Form, bool> answer) => _Answers.Enqueue(answer);

        /// <summary>
        /// Queues an answer to the dialog <paramref name="match"/> takes, run by that dialog's own message loop once the timer's
        /// tick is over (so that the dialogs it opens are answered too); that dialog gets no other answer. What it throws is recorded.
        /// </summary>
        public void Answer(Func<Form, bool> match, Action<Form> answer) => Answer(f =>
        {
            if (!match(f))
                return false;
            _AnsweredOnTheirLoop.Add(f);
            f.BeginInvoke((Action)(() =>
            {
                try
                {
                    answer(f);
                }
                catch (Exception ex)
                {
                    Errors.Add("answer to " + f.Text + ": " + ex);
                    f.DialogResult = DialogResult.Cancel;
                }
            }));
            return true;
        });

        /// <summary>Answers the next dialog of the named (module-internal) form type on its own message loop.</summary>
        public void Answer(string formType, Action<Form> answer) => Answer(f => f.GetType().Name == formType, answer);

        public void Answer<T>(Action<T> answer) where T : Form => Answer(f => f is T, f => answer((T)f));

        /// <summary>
        /// Answers the lookup editor the next step opens: Add, the new value filled by <paramref name="fill"/> and saved, then
        /// the editor closed with OK.
        /// </summary>
        public void AnswerLookupAdd<TValue>(Action<TValue> fill) where TValue : DALRINOR.Common.DB.PCL.EnhancedLookupValue
        {
            Answer<VELVATEC.Roadsoft.Shared.Forms.EnhancedLookupTableEditForm>(table =>
            {
                Click("_AddButton_Click", table);
                table.DialogResult = DialogResult.OK;
            });
            Answer<VELVATEC.Roadsoft.Shared.Forms.EnhancedLookupValueEditForm>(editor =>
            {
                fill((TValue)editor.LookupValue);
                Click("_SaveButton_Click", editor);
            });
        }

        public void Answer(DialogResult result) => Answer(f => { f.DialogResult = result; return true; });

        public void AnswerOk(string title) => Answer(f => f.Text == title && (f.DialogResult = DialogResult.OK) == DialogResult.OK);

        /// <summary>Answers MapPointEdit with OK (its OK button is enabled once the point lies on a road; else Cancel, recorded).</summary>
        public void AnswerMapPoint() => Answer(f =>
        {
            if (!(f is MapPointEdit))
                return false;
            bool onRoad = f.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).First(b => b.Text == "OK").Enabled;
            if (!onRoad)
                Errors.Add("MapPointEdit without a road");
            f.DialogResult = onRoad ? DialogResult.OK : DialogResult.Cancel;
            return true;
        });

        /// <summary>Calls a handler of the module window (or of the target) as its control calls it.</summary>
        public void Click(string handler, object target = null) => TestWindows.Click(target ?? Window, handler);

        public void GpsAt(int fwSegID, double along) => TestWindows.GpsAt(Main, Manager, fwSegID, along);

        void AnswerDialogs()
        {
            var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (form == null || _Answering)
                return;
            _Answering = true;
            try
            {
                string title = form.Text;
                if (_Answers.Count > 0 && !_AnsweredOnTheirLoop.Contains(form) && _Answers.Peek()(form))
                {
                    _Answers.Dequeue();
                    Shown.Add(title);
                    _Waiting = null;
                    return;
                }
                if (form != _Waiting)
                {
                    _Waiting = form;
                    _WaitingSince = DateTime.UtcNow;
                }
                if (!_Closing && DateTime.UtcNow - _WaitingSince < Patience)
                    return;
                Errors.Add("dialog: " + title + " " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
                form.DialogResult = DialogResult.Cancel;
            }
            finally
            {
                _Answering = false;
            }
        }

        public void NoErrors() => Assert.True(Errors.Count == 0, string.Join("\n", Errors));

        /// <summary>The user's settings file, as it is now, is put back when the window is disposed.</summary>
        public ModuleWindow KeepingSettings()
        {
            string path = LDCManager.SettingsPath, kept = File.Exists(path) ? File.ReadAllText(path) : null;
            _RestoreSettings = () =>
            {
                if (kept == null)
                    File.Delete(path);
                else
                    File.WriteAllText(path, kept);
            };
            return this;
        }

        /// <summary>Closes the program (it writes its settings as it closes) and reads its settings file as the next start does.</summary>
        public LDCSettings SettingsAfterClosing()
        {
            CloseMain();
            Manager.Dispose();
            return LDCSettings.Load(LDCManager.SettingsPath);
        }

        public override void Write(string message) { }

        public override void WriteLine(string message) { }

        public override void WriteLine(string message, string category)
        {
            if (category == "DisplayException")
                Errors.Add(message);
        }

        /// <summary>Closes the main window while the timer still cancels (and records) the dialogs its closing windows open.</summary>
        void CloseMain()
        {
            _Closing = true;
            if (!Main.IsDisposed)
            {
                Main.Close();
                Main.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            CloseMain();
            _Timer.Dispose();
            Trace.Listeners.Remove(this);
            _RestoreSettings?.Invoke();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Answers the modal dialogs (message boxes, error dialogs) that open while it lives: presses the first button named in the
    /// answers, else the dialog's first button; keeps each dialog's title and message.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        readonly Timer _Timer = new Timer { Interval = 100 };
        readonly string[] _Answers = new string[0];
        public readonly List<string> Seen = new List<string>();
        public IEnumerable<string> Titles => Seen.Select(d => d.Substring(0, d.IndexOf(" | ")));

        readonly Func<Form, bool?> _Handle;

        public Dialogs(params string[] answers)
        {
            _Answers = answers;
            _Timer.Tick += (s, e) => Answer();
            _Timer.Start();
        }

        /// <summary>Hands the newest dialog to <paramref name="handle"/>, which answers it, at each tick while it is open.</summary>
        public Dialogs(Action<Form> handle) : this(f => { handle(f); return true; }) { }

        /// <summary>
        /// Hands each dialog to <paramref name="handle"/> first: true when it dealt with it, null to leave it to another
        /// Dialogs (one answering the dialogs opened inside its handling), false to answer it as an unexpected dialog.
        /// </summary>
        public Dialogs(Func<Form, bool?> handle)
        {
            _Handle = handle;
            _Timer.Tick += (s, e) => Answer();
            _Timer.Start();
        }

        /// <summary>What a dialog says: a message box's message, else the text of its labels.</summary>
        public static string Message(Form form) => form.GetType().GetField("msgbox_text", TestWindows.Any)?.GetValue(form) as string
            ?? string.Join(" ", TestWindows.Descendants(form).OfType<Label>().Select(l => l.Text));

        void Answer()
        {
            var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
            if (form != null)
            {
                bool? handled = _Handle?.Invoke(form);
                if (handled != false && _Handle != null)
                    return;
                Seen.Add(form.Text + " | " + Message(form));
                var buttons = TestWindows.Descendants(form).OfType<Button>().ToList();
                var button = buttons.FirstOrDefault(b => _Answers.Contains(b.Text.Replace("&", string.Empty))) ?? buttons.FirstOrDefault();
                if (button != null)
                    button.PerformClick();
                else
                    form.Close();
            }
        }

        public void Dispose() => _Timer.Dispose();
    }
}
