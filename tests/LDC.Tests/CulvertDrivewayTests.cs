using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Culvert;
using VELVATEC.Roadsoft.LDC.Driveway;
using VELVATEC.Roadsoft.Shared;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using CulvertModel = VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert;
using DALUtils = VELVATEC.Common.DB.DALUtils;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;
using DrivewayModel = VELVATEC.Roadsoft.Driveway.OM.Driveway;

namespace LDC.Tests
{
    /// <summary>The culvert and driveway modules' jobs, from the main window's module windows on the sample database.</summary>
    public class CulvertDrivewayTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// The main window with one module window open and its layer the active one (as the user picks it in the layer list
        /// to select on the map). Dialogs are answered from a timer by the queued answers; any other
        /// dialog is cancelled and, like an error the window shows, recorded in Errors.
        /// </summary>
        sealed class ModuleWindow : IDisposable
        {
            public readonly SQLiteConnectionInfo Db = TestDatabase.Sample();
            public readonly LDCManager Manager;
            public readonly MainForm Main;
            public readonly PluginDockContent Window;
            public readonly List<string> Errors = new List<string>();
            readonly RoadsoftLayerType _LayerType;
            readonly Queue<Func<Form, bool>> _Answers = new Queue<Func<Form, bool>>();
            readonly Timer _Timer = new Timer { Interval = 100 };
            readonly ErrorListener _Listener;

            public ModuleWindow(IPluginManager plugin, RoadsoftLayerType layerType)
            {
                _LayerType = layerType;
                _Listener = new ErrorListener(Errors);
                Trace.Listeners.Add(_Listener);
                Manager = TestProgram.Open(Db);
                Main = TestProgram.MainWindow(Manager, plugin);
                Main.Show();
                _Timer.Tick += (s, e) => AnswerDialogs();
                _Timer.Start();
                Window = Main.InstancePluginForm(plugin.ImplementsModule());
                Manager.ActiveLayer = Layer;
                Application.DoEvents();
            }

            public T Field<T>(string name) => CulvertDrivewayTests.Field<T>(Window, name);

            public LDCSqlMapLayer Layer => (LDCSqlMapLayer)Manager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(_LayerType)];

            public string Table => SharedUtils.GetTatukLayerNameForLayer(_LayerType) + "_FEA";

            public void Answer(Func<Form, bool> answer) => _Answers.Enqueue(answer);

            public void Answer(DialogResult result) => Answer(f => { f.DialogResult = result; return true; });

            /// <summary>Answers MapPointEdit with OK (its OK button must be enabled: a road near the GPS point).</summary>
            public void AnswerMapPoint() => Answer(f =>
            {
                if (!(f is MapPointEdit))
                    return false;
                var ok = f.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).First(b => b.Text == "OK");
                f.DialogResult = ok.Enabled ? DialogResult.OK : DialogResult.Cancel;
                return true;
            });

            public void Select(int id)
            {
                Layer.SelectShape(Convert.ToInt32(Scalar(Db, "SELECT UID FROM " + Table + " WHERE ID = @ID", "@ID", id)), true);
                Application.DoEvents();
            }

            public void Click(string handler, object target = null)
            {
                target = target ?? Window;
                target.GetType().GetMethod(handler, Any).Invoke(target, new object[] { null, EventArgs.Empty });
                Application.DoEvents();
            }

            /// <summary>Puts the emulated GPS at a point of the given framework segment, a fraction along it.</summary>
            public void GpsAt(int fwSegID, double along)
            {
                var snap = (TGIS_LayerVector)Manager.GPSSnapMapLayer.TGISLayer;
                TGIS_Shape segment = null;
                for (int uid = 1; segment == null; uid++)
                {
                    var shape = snap.GetShape(uid);
                    if (Convert.ToInt32(shape.GetField("FWSegID")) == fwSegID)
                        segment = shape;
                }
                var at = segment.GetPoint(0, 0);
                var to = segment.GetPoint(0, segment.GetPartSize(0) - 1);
                double lon = at.X + (to.X - at.X) * along, lat = at.Y + (to.Y - at.Y) * along;
                var gps = Manager.GPSHelper;
                gps.EmulateGPS = true;
                gps.Start("EMU", 4800);
                var compose = Type.GetType("DALRINOR.GPS.NmeaSentence, DALRINOR.GPS").GetMethod("Compose", Any);
                foreach (var sentence in (string[])compose.Invoke(null, new object[] { DateTime.UtcNow, true, lat, lon, 90.0, 20.0 }))
                    typeof(DALRINOR.GPS.GPS).GetMethod("ReceiveEmulatedSentence", Any).Invoke(gps, new object[] { sentence });
                Application.DoEvents();
            }

            /// <summary>
            /// The topmost dialog gets the next answer, once; an answer that acts on its dialog (clicks that open further
            /// dialogs) does so through BeginInvoke. A dialog still open 5 seconds after its answer is cancelled and recorded.
            /// </summary>
            void AnswerDialogs()
            {
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (form == null)
                    return;
                if (_Answered.TryGetValue(form, out DateTime answered))
                {
                    if (DateTime.Now - answered > TimeSpan.FromSeconds(5))
                    {
                        Errors.Add("dialog left open: " + form.Text);
                        form.DialogResult = DialogResult.Cancel;
                        form.Close();
                    }
                    return;
                }
                _Answered[form] = DateTime.Now;
                if (_Answers.Count > 0 && _Answers.Peek()(form))
                {
                    _Answers.Dequeue();
                    return;
                }
                Errors.Add("dialog: " + form.Text + " " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
                form.DialogResult = DialogResult.Cancel;
            }

            readonly Dictionary<Form, DateTime> _Answered = new Dictionary<Form, DateTime>();

            public void Dispose()
            {
                _Timer.Stop();
                Main.Close();
                Main.Dispose();
                Trace.Listeners.Remove(_Listener);
            }
        }

        sealed class ErrorListener : TraceListener
        {
            readonly List<string> _Errors;
            public ErrorListener(List<string> errors) { _Errors = errors; }
            public override void Write(string message) { }
            public override void WriteLine(string message) { }
            public override void WriteLine(string message, string category)
            {
                if (category == "DisplayException")
                    _Errors.Add(message);
            }
        }

        static ModuleWindow Culverts() => new ModuleWindow(new CulvertPluginManager(), RoadsoftLayerType.Culvert);

        static ModuleWindow Driveways() => new ModuleWindow(new DrivewayPluginManager(), RoadsoftLayerType.Driveway);

        static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, Any).GetValue(target);

        static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, Any).Invoke(target, args);
            Application.DoEvents();
        }

        /// <summary>The culvert dialog with the given title, filled in by <paramref name="fill"/> and saved with its save handler.</summary>
        static Func<Form, bool> Filled(string title, Action<PropertyGrid> fill, string save = "_SaveButton_Click") => form =>
        {
            if (form.Text != title)
                return false;
            fill(Field<PropertyGrid>(form, "_SmartPropertyGrid"));
            form.BeginInvoke((Action)(() => Call(form, save, null, EventArgs.Empty)));
            return true;
        };

        static VELVATEC.Roadsoft.Culvert.OM.PCL.ActivityLookupValue CulvertActivity(int id) => VELVATEC.Roadsoft.Culvert.OM.PCL.Lookups.ActivityLookup.GetByID(id);

        /// <summary>Activity type and authorization, which every maintenance entry needs.</summary>
        static void MaintenanceKind(PropertyGrid grid)
        {
            Edit(grid, "Activity Type", VELVATEC.Roadsoft.Culvert.OM.PCL.Lookups.ActivityTypeLookup.GetByID(1));
            Edit(grid, "Authorization", VELVATEC.Roadsoft.Culvert.OM.PCL.Lookups.WorkAuthorizationLookup.GetByID(1));
        }

        static void ClickRow(object form, string handler, string label)
        {
            var grid = Field<PropertyGrid>(form, "_SmartPropertyGrid");
            var row = Row(grid, label);
            object args = handler.EndsWith("HyperLinkPropertyClicked")
                ? new VisualHint.SmartPropertyGrid.PropertyHyperLinkClickedEventArgs(row)
                : (object)new VisualHint.SmartPropertyGrid.PropertyButtonClickedEventArgs(row);
            Call(form, handler, grid, args);
        }

        /// <summary>The text typed into an input box, confirmed with its OK button.</summary>
        static Func<Form, bool> Typed(string text) => form =>
        {
            if (!(form is DALRINOR.Common.WinForms.InputBoxForm))
                return false;
            Field<TextBox>(form, "_TextBox").Text = text;
            form.BeginInvoke((Action)(() => Call(form, "OkButton_Click", null, EventArgs.Empty)));
            return true;
        };

        static VisualHint.SmartPropertyGrid.PropertyEnumerator Row(PropertyGrid grid, string label)
        {
            foreach (var row in grid)
                if (row.Property.DisplayName == label || row.Property.Name == label)
                    return row;
            throw new ArgumentException("No row " + label);
        }

        /// <summary>A text custom field defined on an asset's custom-fields table, as an export from the office brings it.</summary>
        static void DefineCustomField(DALRINOR.Common.DB.PCL.IDBSet set, string displayName) =>
            set.CustomFieldHelper.AddCustomField(new DALRINOR.Entity.Storage.CustomColumn
            {
                DisplayName = displayName,
                CustomType = DALRINOR.Common.DB.PCL.DAL.CustomType.TypeValues.First(t => t.Name == "Text")
            });

        /// <summary>A click on a check box or choice row of a property grid, as the user toggles it.</summary>
        static void Toggle(PropertyGrid grid, string label) =>
            grid.GetType().GetMethod("ToggleValue", Any).Invoke(grid, new object[] { Row(grid, label).Property });

        /// <summary>A value typed or picked in a property grid row, committed as the grid commits an edit.</summary>
        static void Edit(PropertyGrid grid, string label, object value)
        {
            var row = Row(grid, label);
            row.Property.Value.SetValue(value);
            var changed = (Delegate)typeof(PropertyGrid).GetField("PropertyChanged", Any).GetValue(grid);
            changed?.DynamicInvoke(grid, new VisualHint.SmartPropertyGrid.PropertyChangedEventArgs(row));
        }

        static object Scalar(SQLiteConnectionInfo db, string sql, params object[] args) => DALUtils.Inline.GetScalar(db, sql, args);

        static long Count(SQLiteConnectionInfo db, string sql, params object[] args) => Convert.ToInt64(Scalar(db, sql, args));

        [Fact]
        public void SelectingACulvertOnTheMapLoadsIt()
        {
            using (var culverts = Culverts())
            {
                culverts.Select(2);

                Assert.Empty(culverts.Errors);
                var data = culverts.Field<CulvertDataManager>("_CulvertDataManager");
                Assert.Equal(2, data.CurrentCulvert.ID);
                Assert.Equal("C-002", data.CurrentCulvert.UserCulvertNo);
            }
        }

        [Fact]
        public void SelectingADrivewayOnTheMapLoadsIt()
        {
            using (var driveways = Driveways())
            {
                driveways.Select(3);

                Assert.Empty(driveways.Errors);
                var data = driveways.Field<DrivewayDataManager>("_DrivewayDataManager");
                Assert.Equal(3, data.CurrentDriveway.ID);
                Assert.Equal(1002, data.CurrentDriveway.PR.PRNo);
            }
        }
        [Fact]
        public void CulvertAddedAtTheGpsPointIsAdjustedSavedAndDeleted()
        {
            using (var culverts = Culverts())
            {
                var data = culverts.Field<CulvertDataManager>("_CulvertDataManager");
                int segment = Convert.ToInt32(Scalar(culverts.Db, "SELECT FWSegID FROM Culvert WHERE ID = 1"));
                culverts.GpsAt(segment, 0.2);
                culverts.AnswerMapPoint();
                culverts.Click("AddButton_Click");

                int id = Convert.ToInt32(Scalar(culverts.Db, "SELECT MAX(ID) FROM Culvert"));
                Assert.Equal(id, data.CurrentCulvert?.ID);
                double added = Convert.ToDouble(Scalar(culverts.Db, "SELECT MP FROM Culvert WHERE ID = @ID", "@ID", id));

                culverts.GpsAt(segment, 0.8);
                culverts.AnswerMapPoint();
                culverts.Click("AdjustButton_Click");
                data.CurrentCulvert.Description = "Added at the GPS point";
                culverts.Click("SaveButton_Click");

                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM Culvert WHERE ID = @ID AND IsNew = 1 AND bGPS = 1 AND sDesc = 'Added at the GPS point'", "@ID", id));
                Assert.True(Convert.ToDouble(Scalar(reopened, "SELECT MP FROM Culvert WHERE ID = @ID", "@ID", id)) > added);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM TTK_Culvert_FEA WHERE ID = @ID", "@ID", id));
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM [dbo.CulvertCustomFields] WHERE ID = @ID", "@ID", id));

                culverts.Answer(DialogResult.Yes);
                culverts.Click("CulvertForm_DeleteRequest");

                Assert.Empty(culverts.Errors);
                Assert.Null(data.CurrentCulvert);
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM Culvert WHERE ID = @ID AND IsDeleted = 0", "@ID", id));
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM TTK_Culvert_FEA WHERE ID = @ID", "@ID", id));
            }
        }
        [Fact]
        public void DrivewayAddedAtTheGpsPointIsAdjustedSavedMarkedUpdatedAndDeleted()
        {
            using (var driveways = Driveways())
            {
                var data = driveways.Field<DrivewayDataManager>("_DrivewayDataManager");
                int segment = Convert.ToInt32(Scalar(driveways.Db, "SELECT FWSegID FROM Driveway WHERE ID = 3"));
                driveways.GpsAt(segment, 0.2);
                driveways.AnswerMapPoint();
                driveways.Click("AddButton_Click");

                int id = Convert.ToInt32(Scalar(driveways.Db, "SELECT MAX(ID) FROM Driveway"));
                Assert.Equal(id, data.CurrentDriveway?.ID);
                double added = Convert.ToDouble(Scalar(driveways.Db, "SELECT MP FROM Driveway WHERE ID = @ID", "@ID", id));

                driveways.GpsAt(segment, 0.8);
                driveways.AnswerMapPoint();
                driveways.Click("AdjustButton_Click");
                data.CurrentDriveway.PermitNumber = "P-2026-14";
                driveways.Click("SaveButton_Click");

                var reopened = new SQLiteConnectionInfo(driveways.Db.Database);
                Assert.Empty(driveways.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM Driveway WHERE ID = @ID AND IsNew = 1 AND bGPS = 1 AND PermitNum = 'P-2026-14'", "@ID", id));
                Assert.True(Convert.ToDouble(Scalar(reopened, "SELECT MP FROM Driveway WHERE ID = @ID", "@ID", id)) > added);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM TTK_Driveway_FEA WHERE ID = @ID", "@ID", id));
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM [dbo.DrivewayCustomFields] WHERE ID = @ID", "@ID", id));

                driveways.Answer(DialogResult.Yes);
                driveways.Click("DrivewayForm_DeleteRequest");
                driveways.Select(1);
                ((IModuleDataManager)data).UpdateFeature();

                Assert.Empty(driveways.Errors);
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM Driveway WHERE ID = @ID AND IsDeleted = 0", "@ID", id));
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM TTK_Driveway_FEA WHERE ID = @ID", "@ID", id));
                Assert.Equal(1, Count(reopened, "SELECT IsUpdated FROM Driveway WHERE ID = 1"));
            }
        }
        [Fact]
        public void DrivewayDefaultsFromTheDefaultsCommandAreKeptAndGiveCtrlAItsValues()
        {
            using (var driveways = Driveways())
            {
                bool parcelShown = driveways.Manager.Settings.DrivewayFields.ParcelNumber;
                driveways.Answer(form =>
                {
                    if (form.Text != "Driveway Defaults")
                        return false;
                    var grid = Field<PropertyGrid>(form, "_SmartPropertyGrid");
                    Edit(grid, "Permit No.", "P-DEFAULT");
                    Edit(grid, "Drive Type", VELVATEC.Roadsoft.Driveway.OM.Lookups.DriveTypeLookup.GetByID(2));
                    Field<CheckBox>(form, "_UseDefaultsCheckBox").Checked = true;
                    Toggle(Field<PropertyGrid>(Field<object>(form, "_FieldSettingsForm"), "_SmartPropertyGrid"), "Parcel Number");
                    form.DialogResult = DialogResult.OK;
                    return true;
                });
                Field<ToolStripMenuItem>(driveways.Main, "_DefaultsDrivewayMenuItem").PerformClick();
                Application.DoEvents();

                var kept = LDCSettings.Load(LDCManager.SettingsPath);
                Assert.True(kept.UseDrivewayDefaults);
                Assert.Equal("P-DEFAULT", kept.DrivewayDefault.PermitNumber);
                Assert.Equal(!parcelShown, kept.DrivewayFields.ParcelNumber);

                driveways.GpsAt(Convert.ToInt32(Scalar(driveways.Db, "SELECT FWSegID FROM Driveway WHERE ID = 3")), 0.5);
                driveways.AnswerMapPoint();
                driveways.Window.Focus();
                driveways.Main.GetType().GetMethod("OnKeyDown", Any).Invoke(driveways.Main, new object[] { new KeyEventArgs(Keys.Control | Keys.A) });
                Application.DoEvents();

                Assert.Empty(driveways.Errors);
                var reopened = new SQLiteConnectionInfo(driveways.Db.Database);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM Driveway WHERE ID > 3 AND PermitNum = 'P-DEFAULT' AND DriveType = 2"));
            }
        }
        [Fact]
        public void DrivewayEditWithItsCustomFieldIsSaved()
        {
            using (var driveways = Driveways())
            {
                DefineCustomField(VELVATEC.Roadsoft.Driveway.OM.DrivewayCustomFieldsApp.DBContext.DrivewayCustomFields, "Inspector");
                driveways.Select(2);
                Edit(Field<PropertyGrid>(driveways.Field<object>("_DrivewayForm"), "_SmartPropertyGrid"), "Name", "Smith farm lane");
                Edit(Field<PropertyGrid>(driveways.Field<object>("_CustomFieldsForm"), "_SmartPropertyGrid"), "Inspector", "J. Doe");
                driveways.Click("SaveButton_Click");

                Assert.Empty(driveways.Errors);
                var reopened = new SQLiteConnectionInfo(driveways.Db.Database);
                Assert.Equal("Smith farm lane", Scalar(reopened, "SELECT sDesc FROM Driveway WHERE ID = 2"));
                Assert.Equal(1, Count(reopened, "SELECT IsUpdated FROM Driveway WHERE ID = 2"));
                Assert.Equal("J. Doe", Scalar(reopened, "SELECT Inspector FROM [dbo.DrivewayCustomFields] WHERE ID = 2"));
            }
        }
        [Fact]
        public void CulvertWaterwayAndScheduledMaintenanceAreEditedFromTheCulvertForm()
        {
            using (var culverts = Culverts())
            {
                culverts.Select(1);
                var form = culverts.Field<object>("_CulvertForm");
                var grid = Field<PropertyGrid>(form, "_SmartPropertyGrid");
                culverts.Answer(list =>
                {
                    if (list.GetType().Name != "WaterwayListForm")
                        return false;
                    list.BeginInvoke((Action)(() =>
                    {
                        foreach (var button in new[] { "_NewButton_Click", "_EditButton_Click", "_NewButton_Click", "_DeleteButton_Click", "_OKButton_Click" })
                            Call(list, button, null, EventArgs.Empty);
                    }));
                    return true;
                });
                culverts.Answer(Typed("Mill Creek"));
                culverts.Answer(Typed("Mill Creek Drain"));
                culverts.Answer(Typed("Old Ditch"));
                culverts.Answer(DialogResult.Yes);
                ClickRow(form, "_CulvertSmartPropertyGrid_HyperLinkPropertyClicked", "Add/Edit Waterway...");

                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                short drain = Convert.ToInt16(Scalar(reopened, "SELECT ID FROM CULV_Water WHERE Name = 'Mill Creek Drain'"));
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM CULV_Water WHERE Name IN ('Mill Creek', 'Old Ditch')"));
                Edit(grid, "Waterway", VELVATEC.Roadsoft.Culvert.OM.PCL.Lookups.WaterwayLookup.GetByID(drain));

                culverts.Answer(Filled("Edit Scheduled Maintenance/Inspection Activity", scheduled =>
                {
                    Edit(scheduled, "Year", 2027);
                    Edit(scheduled, "Activity", CulvertActivity(1));
                }));
                ClickRow(form, "_SmartPropertyGrid_PropertyButtonClicked", "Milepoint");

                Assert.Empty(culverts.Errors);
                Assert.Equal(drain, Convert.ToInt16(Scalar(reopened, "SELECT Waterway FROM Culvert WHERE ID = 1")));
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM Culvert WHERE ID = 1 AND SMYear = 2027 AND SMActivity = 1 AND IsUpdated = 1"));

                culverts.Answer(scheduled =>
                {
                    scheduled.BeginInvoke((Action)(() => ClickRow(scheduled, "_SmartPropertyGrid_HyperLinkPropertyClicked", "Apply Activity...")));
                    return true;
                });
                culverts.Answer(DialogResult.Yes);
                culverts.Answer(DialogResult.No);
                culverts.Answer(Filled("Add Maintenance", MaintenanceKind));
                ClickRow(form, "_SmartPropertyGrid_PropertyButtonClicked", "Milepoint");

                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Maint WHERE CulvertID = 1 AND Activity = 1"));
                Assert.Equal(0, Count(reopened, "SELECT SMYear FROM Culvert WHERE ID = 1"));
            }
        }
        [Fact]
        public void CulvertRatingIsAddedEditedAndDeleted()
        {
            using (var culverts = Culverts())
            {
                culverts.Select(2);
                var ratings = culverts.Field<DockContent[]>("_Forms").First(f => f.GetType().Name == "RatingForm");
                culverts.Answer(Filled("Add Rating", grid =>
                {
                    Edit(grid, "Channel Rating", VELVATEC.Roadsoft.CulvertChannelWaterwayRatings.Good);
                    Edit(grid, "Waterway Rating", VELVATEC.Roadsoft.CulvertChannelWaterwayRatings.Fair);
                    Edit(grid, "Inspector", "R. Lee");
                }));
                Call(ratings, "_AddRatingButton_Click", null, EventArgs.Empty);

                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Ratings WHERE CulvertID = 2 AND Inspector = 'R. Lee'"));

                culverts.Answer(Filled("Edit Rating", grid => Edit(grid, "Inspector", "R. Lee Jr.")));
                ClickRow(ratings, "_SmartPropertyGrid_PropertyButtonClicked", "Inspector");
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Ratings WHERE CulvertID = 2 AND Inspector = 'R. Lee Jr.'"));

                culverts.Answer(DialogResult.Yes);
                ClickRow(ratings, "_SmartPropertyGrid_HyperLinkPropertyClicked", "Delete Rating...");
                Assert.Empty(culverts.Errors);
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM CULV_Ratings WHERE CulvertID = 2"));
            }
        }

        [Fact]
        public void CulvertMaintenanceIsAddedEditedAndDeleted()
        {
            using (var culverts = Culverts())
            {
                culverts.Select(2);
                var maintenance = culverts.Field<DockContent[]>("_Forms").First(f => f.GetType().Name == "MaintenanceForm");
                culverts.Answer(Filled("Add Maintenance", grid =>
                {
                    Edit(grid, "Activity", CulvertActivity(1));
                    MaintenanceKind(grid);
                    Edit(grid, "Memo", "Cleared debris");
                }));
                Call(maintenance, "_AddMaintenanceButton_Click", null, EventArgs.Empty);

                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Maint WHERE CulvertID = 2 AND Activity = 1 AND Memo = 'Cleared debris'"));

                culverts.Answer(Filled("Edit Maintenance", grid => Edit(grid, "Memo", "Cleared debris at the inlet")));
                ClickRow(maintenance, "_SmartPropertyGrid_PropertyButtonClicked", "Memo");
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Maint WHERE CulvertID = 2 AND Memo = 'Cleared debris at the inlet'"));

                culverts.Answer(DialogResult.Yes);
                ClickRow(maintenance, "_SmartPropertyGrid_HyperLinkPropertyClicked", "Delete Maintenance...");
                Assert.Empty(culverts.Errors);
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM CULV_Maint WHERE CulvertID = 2"));
            }
        }

        [Fact]
        public void CulvertWorkOrderCompletedOpensItsMaintenanceEntryAndIsDeleted()
        {
            using (var culverts = Culverts())
            {
                culverts.Select(3);
                var workOrders = culverts.Field<DockContent[]>("_Forms").First(f => f.GetType().Name == "WorkOrderListForm");
                culverts.Answer(Filled("Add Work Order", grid =>
                {
                    Edit(grid, "Work Order ID", "WO-5");
                    Edit(grid, "Activity", CulvertActivity(2));
                    Edit(grid, "Assigned To", "Road crew 2");
                    Edit(grid, "Short Desc.", "Replace the outlet pipe");
                }));
                Call(workOrders, "_AddWorkOrderButton_Click", null, EventArgs.Empty);

                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Empty(culverts.Errors);
                int id = Convert.ToInt32(Scalar(reopened, "SELECT ID FROM CULV_WorkOrder WHERE UserWorkOrderID = 'WO-5'"));
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_WOCulv WHERE WOItemID = @ID AND CulvertID = 3", "@ID", id));

                culverts.Answer(Filled("Edit Work Order", grid => Edit(grid, "Status", VELVATEC.Roadsoft.Culvert.OM.PCL.StatusWorkOrder.Complete)));
                culverts.Answer(Filled("Add Maintenance", MaintenanceKind));
                ClickRow(workOrders, "_SmartPropertyGrid_PropertyButtonClicked", "Status");
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Maint WHERE CulvertID = 3 AND Activity = 2 AND Memo LIKE 'Work Order: WO-5%'"));

                culverts.Answer(DialogResult.Yes);
                ClickRow(workOrders, "_SmartPropertyGrid_HyperLinkPropertyClicked", "Delete Work Order...");
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT IsDeleted FROM CULV_WorkOrder WHERE ID = @ID", "@ID", id));
            }
        }
        [Fact]
        public void CulvertInspectionIsAddedEditedAndDeleted()
        {
            using (var culverts = Culverts())
            {
                culverts.Select(1);
                var inspections = culverts.Field<DockContent[]>("_Forms").First(f => f.GetType().Name == "InspectionListForm");
                culverts.Answer(Filled("Add Inspection", grid =>
                {
                    Edit(grid, "Inspector", "A. Diaz");
                    Edit(grid, "Overall", VELVATEC.Roadsoft.Culvert.OM.PCL.InspectionRating.Fair);
                }, "OkButton_Click"));
                Call(inspections, "_AddInspectionButton_Click", null, EventArgs.Empty);

                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Inspection WHERE CulvertID = 1 AND Inspector = 'A. Diaz' AND VicinityAndAppurtenantStructures = 2"));

                culverts.Answer(Filled("Edit Inspection", grid => Edit(grid, "Memo", "Joint separation at the outlet"), "OkButton_Click"));
                ClickRow(inspections, "_SmartPropertyGrid_PropertyButtonClicked", "Inspector");
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Inspection WHERE CulvertID = 1 AND Memo = 'Joint separation at the outlet'"));

                culverts.Answer(DialogResult.Yes);
                ClickRow(inspections, "_SmartPropertyGrid_HyperLinkPropertyClicked", "Delete Inspection...");
                Assert.Empty(culverts.Errors);
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM CULV_Inspection WHERE CulvertID = 1"));
            }
        }

        [Fact]
        public void CulvertCustomFieldIsSavedWithTheCulvert()
        {
            using (var culverts = Culverts())
            {
                DefineCustomField(VELVATEC.Roadsoft.Culvert.OM.PCL.CulvertCustomFieldsApp.DBContext.CulvertCustomFields, "Outlet Photo Ref");
                culverts.Select(3);
                var customFields = culverts.Field<DockContent[]>("_Forms").OfType<CustomFieldsForm>().Single();
                Call(customFields, "PopulateData");
                Edit(customFields.PropertyGrid, "Outlet Photo Ref", "IMG-0042");
                culverts.Click("SaveButton_Click");

                Assert.Empty(culverts.Errors);
                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Equal("IMG-0042", Scalar(reopened, "SELECT OutletPhotoRef FROM [dbo.CulvertCustomFields] WHERE ID = 3"));
            }
        }

        [Fact]
        public void CulvertDefaultsAndFieldVisibilityFromTheDefaultsCommandAreKeptAndGiveANewCulvertItsValues()
        {
            using (var culverts = Culverts())
            {
                bool memoShown = culverts.Manager.Settings.CulvertFields.Memo;
                culverts.Answer(form =>
                {
                    if (!(form is CulvertDefaultsFormDockParent))
                        return false;
                    var defaults = Field<object>(form, "_CulvertDefaultsForm");
                    var grid = Field<PropertyGrid>(defaults, "_SmartPropertyGrid");
                    Edit(grid, "UseDefaults", true);
                    Edit(grid, "Description", "Default pipe");
                    Call(defaults, "SaveButton_Click", null, EventArgs.Empty);
                    Toggle(Field<PropertyGrid>(Field<object>(form, "_CulvertFieldSettingsForm"), "_SmartPropertyGrid"), "Memo");
                    form.DialogResult = DialogResult.OK;
                    return true;
                });
                Field<ToolStripMenuItem>(culverts.Main, "_DefaultsCulvertMenuItem").PerformClick();
                Application.DoEvents();

                Assert.Empty(culverts.Errors);
                Assert.Equal(!memoShown, LDCSettings.Load(LDCManager.SettingsPath).CulvertFields.Memo);
                culverts.GpsAt(Convert.ToInt32(Scalar(culverts.Db, "SELECT FWSegID FROM Culvert WHERE ID = 2")), 0.5);
                culverts.AnswerMapPoint();
                culverts.Click("AddButton_Click");

                Assert.Empty(culverts.Errors);
                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM Culvert WHERE ID > 3 AND sDesc = 'Default pipe'"));
            }
        }
        [Fact]
        public void CulvertWindowRefusesAnAddWithoutARoadAndKeepsWhatTheUserDeclines()
        {
            using (var culverts = Culverts())
            {
                long before = Count(culverts.Db, "SELECT COUNT(*) FROM Culvert");
                culverts.Click("AddButton_Click");
                Assert.Equal(before, Count(culverts.Db, "SELECT COUNT(*) FROM Culvert"));

                culverts.GpsAt(Convert.ToInt32(Scalar(culverts.Db, "SELECT FWSegID FROM Culvert WHERE ID = 1")), 0.5);
                culverts.Answer(f => { f.DialogResult = DialogResult.Cancel; return f is MapPointEdit; });
                culverts.Click("AddButton_Click");
                Assert.Equal(before, Count(culverts.Db, "SELECT COUNT(*) FROM Culvert"));

                culverts.Select(1);
                culverts.Answer(DialogResult.No);
                culverts.Click("CulvertForm_DeleteRequest");
                Assert.Equal(1, culverts.Field<CulvertDataManager>("_CulvertDataManager").CurrentCulvert?.ID);

                Assert.Empty(culverts.Errors);
                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM Culvert WHERE ID = 1 AND IsDeleted = 0"));
            }
        }
    }
}
