using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using TatukGIS.NDK;
using VisualHint.SmartPropertyGrid;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using Xunit;

namespace LDC.Tests
{
    /// <summary>The main program's map, GPS and annotation jobs, driven from the main window on the sample database.</summary>
    public class MapTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        readonly List<string> _Errors = new List<string>();
        readonly Timer _ErrorCloser = new Timer { Interval = 300 };

        /// <summary>An error the program shows in its exception dialog is noted and the dialog closed, so a broken job fails instead of hanging.</summary>
        public MapTests()
        {
            _ErrorCloser.Tick += (s, e) =>
            {
                foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Visible && Descendants(f).Any(c => c.Text == "Details >>")).ToList())
                {
                    _Errors.Add(string.Join(Environment.NewLine, Descendants(dialog).OfType<TextBox>().Select(t => t.Text)));
                    dialog.DialogResult = DialogResult.OK;
                }
            };
            _ErrorCloser.Start();
        }

        public void Dispose()
        {
            _ErrorCloser.Dispose();
            Assert.Empty(_Errors);
        }

        static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, Any).GetValue(owner);

        static void Handler(object owner, string name) =>
            owner.GetType().GetMethod(name, Any).Invoke(owner, new object[] { owner, EventArgs.Empty });

        static long Scalar(IDBConnectionProvider db, string sql, params object[] args) =>
            Convert.ToInt64(DALUtils.Inline.GetScalar(db, sql, args));

        static void PumpUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(done(), "timed out");
        }

        /// <summary>Answers the next modal window of type T (once it shows) from a timer.</summary>
        static void Answer<T>(Action<T> answer, string typeName = null) where T : Form
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (typeName == null || f.GetType().Name == typeName));
                if (form == null)
                    return;
                timer.Dispose();
                answer(form);
            };
            timer.Start();
        }

        /// <summary>The GPS emulator of the main window's Settings menu, started at the given position.</summary>
        static GPSEmulatorForm DriveGps(MainForm main, LDCManager manager, double latitude, double longitude)
        {
            Handler(main, "_GPSEmulatorMenuItem_Click");
            var emulator = (GPSEmulatorForm)Field<Dictionary<Type, WeifenLuo.WinFormsUI.Docking.DockContent>>(main, "_ToolWindows")[typeof(GPSEmulatorForm)];
            var control = Field<DALRINOR.GPS.Controls.EmulationControl>(emulator, "_EmulationControl");
            Field<NumericUpDown>(control, "_LatitudeUpDown").Value = (decimal)Math.Round(latitude, 6);
            Field<NumericUpDown>(control, "_LongitudeUpDown").Value = (decimal)Math.Round(longitude, 6);
            Field<Button>(control, "_StartStopButton").PerformClick();
            PumpUntil(() => manager.GPSHelper.CurrentReferencedPoint.PR >= 1);
            return emulator;
        }

        static PropertyEnumerator GridRow(Control window, Func<VisualHint.SmartPropertyGrid.Property, bool> match)
        {
            var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(window, "_SmartPropertyGrid");
            for (var rows = grid.GetEnumerator(); rows.MoveNext();)
                if (match(rows.Current.Property))
                    return rows.Current;
            throw new InvalidOperationException("no such row");
        }

        /// <summary>Clicks annotation <paramref name="id"/> on the main map with the select tool.</summary>
        static MapAnnotation SelectAnnotation(PluginDockContent window, LDCManager manager, long id)
        {
            var at = manager.MainMapViewer.MapToScreen(AnnotationShape(manager, id).Centroid());
            foreach (string press in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(TatukGIS.NDK.WinForms.TGIS_ViewerWnd).GetMethod(press, Any).Invoke(manager.MainMapViewer,
                    new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
            Application.DoEvents();
            return Field<MapAnnotationDataManager>(window, "_MapAnnotationDataManager").CurrentMapAnnotation;
        }

        /// <summary>Runs a test that writes the user's settings file, then puts the file back as it was for the other tests.</summary>
        static void KeepingSettings(Action test)
        {
            string path = LDCManager.SettingsPath;
            byte[] before = System.IO.File.Exists(path) ? System.IO.File.ReadAllBytes(path) : null;
            try
            {
                test();
            }
            finally
            {
                if (before == null)
                    System.IO.File.Delete(path);
                else
                    System.IO.File.WriteAllBytes(path, before);
            }
        }

        static TGIS_Shape AnnotationShape(LDCManager manager, long id)
        {
            var layer = (TGIS_LayerVector)manager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.MapAnnotation)].TGISLayer;
            return layer.FindFirst(layer.Extent, "ID=" + id);
        }

        [Fact]
        public void MapAnnotationAddedAtTheGpsPointIsStoredAndOnItsLayerAfterReopening()
        {
            var db = TestDatabase.Sample();
            var row = DALUtils.Inline.GetDataTable(db, "SELECT Latitude, Longitude FROM MapAnnotation WHERE ID = 1").Rows[0];
            var manager = TestProgram.Open(db);
            using (var main = TestProgram.MainWindow(manager, new MapAnnotationPluginManager()))
            {
                main.Show();
                var window = main.InstancePluginForm(RoadsoftModuleType.MapAnnotation);
                DriveGps(main, manager, Convert.ToDouble(row["Latitude"]), Convert.ToDouble(row["Longitude"]));

                Answer<MapPointEdit>(edit => edit.DialogResult = DialogResult.OK);
                Field<Button>(window, "_AddButton").PerformClick();
                main.Close();
            }
            manager.Dispose();

            long id = Scalar(db, "SELECT MAX(ID) FROM MapAnnotation");
            Assert.Equal(2, id);
            Assert.Equal(1004, Scalar(db, "SELECT PRNo FROM MapAnnotation WHERE ID = @ID", "@ID", id));
            using (var reopened = TestProgram.Open(new SQLiteConnectionInfo(db.Database)))
                Assert.Equal(1004, Convert.ToInt32(AnnotationShape(reopened, id).GetField("PRNo")));
        }

        [Fact]
        public void CtrlAAddsOneMapAnnotationAfterItsWindowWasReopened()
        {
            var db = TestDatabase.Sample();
            var row = DALUtils.Inline.GetDataTable(db, "SELECT Latitude, Longitude FROM MapAnnotation WHERE ID = 1").Rows[0];
            var manager = TestProgram.Open(db);
            using (var main = TestProgram.MainWindow(manager, new MapAnnotationPluginManager()))
            using (var answering = new Timer { Interval = 200 })
            {
                main.Show();
                main.InstancePluginForm(RoadsoftModuleType.MapAnnotation).Close();
                var window = main.InstancePluginForm(RoadsoftModuleType.MapAnnotation);
                DriveGps(main, manager, Convert.ToDouble(row["Latitude"]), Convert.ToDouble(row["Longitude"]));
                answering.Tick += (s, e) =>
                {
                    foreach (var edit in Application.OpenForms.OfType<MapPointEdit>().Where(f => f.Visible).ToList())
                        edit.DialogResult = DialogResult.OK;
                };
                answering.Start();

                // The key as the main window hands it on to the active module window (Xvfb has no window manager to activate one).
                manager.RaiseShortCutKeyPressed(new ShortCutKeyEventArgs(window.Name, new KeyEventArgs(Keys.Control | Keys.A)));
                main.Close();
            }
            manager.Dispose();

            Assert.Equal(2, Scalar(db, "SELECT COUNT(*) FROM MapAnnotation"));
        }

        [Fact]
        public void MapAnnotationIsNotAddedOffTheRoadsNorWhenItsLocationIsCancelled()
        {
            var db = TestDatabase.Sample();
            var row = DALUtils.Inline.GetDataTable(db, "SELECT Latitude, Longitude FROM MapAnnotation WHERE ID = 1").Rows[0];
            var manager = TestProgram.Open(db);
            using (var main = TestProgram.MainWindow(manager, new MapAnnotationPluginManager()))
            {
                main.Show();
                var window = main.InstancePluginForm(RoadsoftModuleType.MapAnnotation);
                Field<Button>(window, "_AddButton").PerformClick();
                Field<Button>(window, "_AdjustButton").PerformClick();
                Field<Button>(window, "_SaveButton").PerformClick();

                DriveGps(main, manager, Convert.ToDouble(row["Latitude"]), Convert.ToDouble(row["Longitude"]));
                Answer<MapPointEdit>(edit => edit.DialogResult = DialogResult.Cancel);
                Field<Button>(window, "_AddButton").PerformClick();
                main.Close();
            }
            manager.Dispose();

            Assert.Equal(1, Scalar(db, "SELECT COUNT(*) FROM MapAnnotation"));
            Assert.Equal(1, Scalar(db, "SELECT COUNT(*) FROM TTK_MapAnnotation_FEA"));
        }

        [Fact]
        public void MapAnnotationReopenedOnItsSelectionIsEditedInItsGridAndSaved()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db);
            using (var main = TestProgram.MainWindow(manager, new MapAnnotationPluginManager()))
            {
                main.Show();
                var first = main.InstancePluginForm(RoadsoftModuleType.MapAnnotation);
                SelectAnnotation(first, manager, 1);
                first.Close();
                var window = main.InstancePluginForm(RoadsoftModuleType.MapAnnotation);
                Assert.Equal(1, Field<MapAnnotationDataManager>(window, "_MapAnnotationDataManager").CurrentMapAnnotation.ID);

                GridRow(window, p => p.DisplayName == "Title").Property.Value.SetValue("Washout repaired");
                Field<Button>(window, "_SaveButton").PerformClick();
                main.Close();
            }
            manager.Dispose();

            Assert.Equal("Washout repaired", new MapAnnotation(1).Title);
            using (var reopened = TestProgram.Open(new SQLiteConnectionInfo(db.Database)))
                Assert.Equal("Washout repaired", AnnotationShape(reopened, 1).GetField("Title"));
        }

        [Fact]
        public void MapAnnotationDeletedFromItsGridLeavesNeitherRowNorShape()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db);
            using (var main = TestProgram.MainWindow(manager, new MapAnnotationPluginManager()))
            {
                main.Show();
                var window = main.InstancePluginForm(RoadsoftModuleType.MapAnnotation);
                SelectAnnotation(window, manager, 1);

                Answer<Form>(box => box.DialogResult = DialogResult.Yes, "MessageBoxForm");
                window.GetType().GetMethod("_SmartPropertyGrid_HyperLinkPropertyClicked", Any).Invoke(window,
                    new object[] { window, new PropertyHyperLinkClickedEventArgs(GridRow(window, p => "Delete".Equals(p.Tag))) });
                main.Close();
            }
            manager.Dispose();

            Assert.Equal(0, Scalar(db, "SELECT COUNT(*) FROM MapAnnotation WHERE ID = 1 AND IsDeleted = 0"));
            using (var reopened = TestProgram.Open(new SQLiteConnectionInfo(db.Database)))
                Assert.Null(AnnotationShape(reopened, 1));
        }

        [Fact]
        public void MapAnnotationAdjustedMovesToTheGpsPointOnAnotherRoad()
        {
            var db = TestDatabase.Sample();
            var culvert = DALUtils.Inline.GetDataTable(db, "SELECT PRNo, Latitude, Longitude FROM Culvert WHERE PRNo <> 1004 LIMIT 1").Rows[0];
            var manager = TestProgram.Open(db);
            using (var main = TestProgram.MainWindow(manager, new MapAnnotationPluginManager()))
            {
                main.Show();
                var window = main.InstancePluginForm(RoadsoftModuleType.MapAnnotation);
                SelectAnnotation(window, manager, 1);
                DriveGps(main, manager, Convert.ToDouble(culvert["Latitude"]), Convert.ToDouble(culvert["Longitude"]));

                Answer<MapPointEdit>(edit => edit.DialogResult = DialogResult.OK);
                Field<Button>(window, "_AdjustButton").PerformClick();
                main.Close();
            }
            manager.Dispose();

            Assert.Equal(Convert.ToInt64(culvert["PRNo"]), Scalar(db, "SELECT PRNo FROM MapAnnotation WHERE ID = 1"));
            using (var reopened = TestProgram.Open(new SQLiteConnectionInfo(db.Database)))
                Assert.Equal(Convert.ToInt32(culvert["PRNo"]), Convert.ToInt32(AnnotationShape(reopened, 1).GetField("PRNo")));
        }

        [Fact]
        public void GpsEmulatorMovesTheCarOntoTheNearestRoad()
        {
            var db = TestDatabase.Sample();
            var note = DALUtils.Inline.GetDataTable(db, "SELECT Latitude, Longitude, MP FROM MapAnnotation WHERE ID = 1").Rows[0];
            var manager = TestProgram.Open(db);
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                DriveGps(main, manager, Convert.ToDouble(note["Latitude"]), Convert.ToDouble(note["Longitude"]));

                var gps = manager.GPSHelper;
                var road = ((TGIS_LayerVector)manager.GPSSnapMapLayer.TGISLayer).GetShape(gps.CurrentReferencedPoint.ReferencedShapeUID);
                Assert.Equal(1004, gps.CurrentReferencedPoint.PR.PRNo);
                Assert.Equal(Convert.ToDouble(note["MP"]), (double)gps.CurrentReferencedPoint.Milepoint, 2);
                Assert.True(road.Distance(gps.GpsShape.Centroid(), 0) > 0.00005);
                Assert.True(road.Distance(gps.CarShape.Centroid(), 0) < 0.000001);
                main.Close();
            }
            manager.Dispose();
        }

        [Fact]
        public void GpsFollowsTheEmulatedDriveUntilItsFixIsLostAndStopsWithTheEmulator()
        {
            var db = TestDatabase.Sample();
            var note = DALUtils.Inline.GetDataTable(db, "SELECT Latitude, Longitude FROM MapAnnotation WHERE ID = 1").Rows[0];
            var manager = TestProgram.Open(db);
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                var emulator = DriveGps(main, manager, Convert.ToDouble(note["Latitude"]), Convert.ToDouble(note["Longitude"]));
                var control = Field<DALRINOR.GPS.Controls.EmulationControl>(emulator, "_EmulationControl");
                var gps = manager.GPSHelper;
                double start = gps.Position.Latitude;

                Field<NumericUpDown>(control, "_SpeedUpDown").Value = 60;
                PumpUntil(() => gps.Position.Latitude > start);
                Field<CheckBox>(control, "_FixCheckBox").Checked = false;
                PumpUntil(() => gps.Position == DALRINOR.GPS.Coordinate.Empty);
                emulator.Close();

                Assert.False(manager.IsGPSRunning);
                Assert.False(gps.EmulateGPS);
                main.Close();
            }
            manager.Dispose();
        }

        [Fact]
        public void GpsSettingsAndMarkerLooksAreKeptInTheSettingsFile()
        {
            KeepingSettings(() =>
            {
                var manager = TestProgram.Open(TestDatabase.Sample());
                using (var main = TestProgram.MainWindow(manager))
                {
                    main.Show();
                    Answer<GPSSettingsForm>(form =>
                    {
                        Field<TabControl>(form, "_TabControl").SelectedTab = Field<TabPage>(form, "_AdvancedSettingsTabPage");
                        Application.DoEvents();
                        Field<TextBox>(form, "_TimeoutSecondsTextBox").Text = "25";
                        Field<CheckBox>(form, "_LimitPositionalEventsCheckBox").Checked = true;
                        Field<TextBox>(form, "_FeetDeltaTextBox").Text = "30";
                        var looks = Field<GPSMapSettingsUserControl>(form, "_GPSMapSettingsUserControl");
                        var size = GridRow(looks, p => p.DisplayName == "Crosshair Size");
                        size.Property.Value.SetValue(35);
                        looks.GetType().GetMethod("_SmartPropertyGrid_PropertyChanged", Any).Invoke(looks,
                            new object[] { looks, new VisualHint.SmartPropertyGrid.PropertyChangedEventArgs(size) });
                        form.ValidateChildren();
                        form.Close();
                    });
                    Handler(main, "_GPSSettingsMenuItem_Click");

                    Assert.Equal(-35, manager.GPSHelper.GpsShape.Params.Marker.Size);
                    main.Close();
                }
                manager.Dispose();

                var saved = LDCSettings.Load(LDCManager.SettingsPath).GPS;
                Assert.Equal(25, saved.COMTimeoutSeconds);
                Assert.True(saved.LimitPositionalChanged);
                Assert.Equal(30, saved.PositionalChangeTolerance);
                Assert.Equal(35, saved.CrosshairSize);
            });
        }

        [Fact]
        public void ExternalLayerAddedAndHiddenLayersAreBackAfterReopening()
        {
            KeepingSettings(() =>
            {
                var db = TestDatabase.Sample();
                string file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(db.Database), "trails.shp");
                NetTopologySuite.IO.Esri.Shapefile.WriteAllFeatures(new[] { new NetTopologySuite.Features.Feature(
                    new NetTopologySuite.Geometries.LineString(new[] { new NetTopologySuite.Geometries.Coordinate(-85.01, 42.01), new NetTopologySuite.Geometries.Coordinate(-85.02, 42.02) }),
                    new NetTopologySuite.Features.AttributesTable { { "Name", "Creek trail" } }) }, file);
                var manager = TestProgram.Open(db);
                using (var main = TestProgram.MainWindow(manager))
                {
                    main.Show();
                    Answer<AddLayerForm>(form =>
                    {
                        Field<DALRINOR.WinForms.Controls.FileDirectoryChooser>(form, "_LayerDirectoryChooser").Path = file;
                        Field<Button>(form, "_OKButton").PerformClick();
                    });
                    Handler(main, "_AddLayerMenuItem_Click");
                    manager.MapLayers["TTK_Culvert"].Visible = false;
                    main.Close();
                }
                manager.Dispose();

                using (var reopened = TestProgram.Open(new SQLiteConnectionInfo(db.Database)))
                {
                    var trails = reopened.MapLayers.Single(l => l.DisplayName == "trails");
                    Assert.True(trails.Visible);
                    Assert.Equal("Creek trail", ((TGIS_LayerVector)trails.TGISLayer).GetShape(1).GetField("Name"));
                    Assert.False(reopened.MapLayers["TTK_Culvert"].Visible);
                }
            });
        }

        [Fact]
        public void LegendSavedForALayerIsLoadedAgainOnReopening()
        {
            KeepingSettings(() =>
            {
                var db = TestDatabase.Sample();
                string file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(db.Database), "culverts.legend");
                var manager = TestProgram.Open(db);
                var legend = manager.MapLayers["TTK_Culvert"].LegendManager;
                legend.AddQuery(new VELVATEC.Tatuk.LegendQuery(
                    new VELVATEC.Tatuk.LegendField(DALRINOR.MapComponent.LegendFieldType.Attribute, "UserCvrtNo"), new VELVATEC.Tatuk.LegendValue("C-1")));
                Answer<Form>(dialog =>
                {
                    Descendants(dialog).OfType<ComboBox>().First(c => c.Text.Length == 0).Text = file;
                    Descendants(dialog).OfType<Button>().First(c => c.Text == "Save").PerformClick();
                });
                legend.Save();
                manager.Dispose();

                using (var reopened = TestProgram.Open(new SQLiteConnectionInfo(db.Database)))
                    Assert.Single(reopened.MapLayers["TTK_Culvert"].LegendManager);
            });
        }

        [Fact]
        public void FoundRoadIsZoomedTo()
        {
            var manager = TestProgram.Open(TestDatabase.Sample());
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                Handler(main, "_FindRoadMenuItem_Click");
                var find = (FindRoadForm)Field<Dictionary<Type, WeifenLuo.WinFormsUI.Docking.DockContent>>(main, "_ToolWindows")[typeof(FindRoadForm)];
                Field<ComboBox>(find, "_SearchOptionComboBox").SelectedIndex = (int)FindRoadForm.RoadNameSearchOption.StartsWith;
                Field<TextBox>(find, "_SearchTextBox").Text = "Riv";
                Field<Button>(find, "_SearchButton").PerformClick();
                var grid = Field<DataGridView>(find, "_ResultsGrid");
                Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal("River Rd", r.Cells["Name"].Value));
                grid.SelectAll();
                var full = manager.MainMapViewer.VisibleExtent;

                Field<Button>(find, "_ZoomButton").PerformClick();

                var road = ((TGIS_LayerVector)manager.MapLayers["TTK_FWSeg"].TGISLayer).FindFirst(full, "PRNo=1004").Extent;
                var zoomed = manager.MainMapViewer.VisibleExtent;
                Assert.True(zoomed.XMax - zoomed.XMin < full.XMax - full.XMin);
                Assert.True(zoomed.XMin <= road.XMin && zoomed.XMax >= road.XMax && zoomed.YMin <= road.YMin && zoomed.YMax >= road.YMax);
                main.Close();
            }
            manager.Dispose();
        }

        [Fact]
        public void SmartSelectRadiusSetInItsFormIsKept()
        {
            KeepingSettings(() =>
            {
                var manager = TestProgram.Open(TestDatabase.Sample());
                using (var main = TestProgram.MainWindow(manager))
                {
                    main.Show();
                    Answer<VELVATEC.Roadsoft.LDC.Forms.SmartSelectSettingsForm>(form =>
                    {
                        GridRow(form, p => p.DisplayName == "Radius").Property.Value.SetValue(40.0);
                        form.Close();
                    });
                    Handler(main, "_SmartSelectMenuItem_Click");
                    main.Close();
                }
                manager.Dispose();

                Assert.Equal(40, LDCSettings.Load(LDCManager.SettingsPath).SmartSelectSettings.Radius);
            });
        }

        [Fact]
        public void MapKeysZoomInAndPan()
        {
            var manager = TestProgram.Open(TestDatabase.Sample());
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                Application.DoEvents();
                var viewer = manager.MainMapViewer;
                double zoom = viewer.Zoom;
                var press = typeof(Control).GetMethod("OnKeyDown", Any);

                press.Invoke(main, new object[] { new KeyEventArgs(Keys.Control | Keys.Add) });
                Assert.Equal(zoom * 2, viewer.Zoom, 6);

                var before = viewer.VisibleExtent;
                press.Invoke(main, new object[] { new KeyEventArgs(Keys.Control | Keys.Right) });
                Assert.Equal(before.XMin + (before.XMax - before.XMin) / 4, viewer.VisibleExtent.XMin, 6);
                main.Close();
            }
            manager.Dispose();
        }

        [Fact]
        public void UpdateHistoryListsTheEmbeddedReleaseNotes()
        {
            var manager = TestProgram.Open(TestDatabase.Sample());
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                int rows = 0;
                bool latestHighlighted = false;
                Answer<UpdateHistoryForm>(form =>
                {
                    var grid = Field<DataGridView>(form, "_Grid");
                    rows = grid.Rows.Count;
                    latestHighlighted = grid.Rows[0].DefaultCellStyle.BackColor == System.Drawing.Color.Wheat;
                    form.Close();
                });
                Handler(main, "_UpdateHistoryMenuItem_Click");

                using (var history = new System.IO.StreamReader(typeof(MainForm).Assembly.GetManifestResourceStream("VELVATEC.Roadsoft.LDC.Properties.LDCHistory.txt")))
                    Assert.Equal(history.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length, rows);
                Assert.True(latestHighlighted);
                main.Close();
            }
            manager.Dispose();
        }
    }
}
