/*
 * Exercises the main program's map, GPS, layer and annotation features from end to end. Most facts
 * open the program on a copy of the sample SQLite database and drive its WinForms controls through
 * private fields and handlers. They then check the database rows and the TatukGIS layers, often by
 * opening the program again on the same file. The private helpers find annotation shapes, click
 * the map viewer through its protected mouse handlers, open Layer Properties and locate
 * property-grid rows. Facts that write the user's settings file run inside KeepingSettings, and
 * each dialog is answered by an Answer call made before the click that shows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using static LDC.Tests.TestWindows;

namespace LDC.Tests
{
    /// <summary>The main program's map, GPS and annotation jobs, driven from the main window on the sample database.</summary>
    public class MapTests
    {
        /// <summary>
        /// Widens whatever boxed integer the query returns to long, so COUNT, MAX and PRNo results
        /// compare directly against the long literals and values used in the asserts.
        /// </summary>
        static long Scalar(IDBConnectionProvider db, string sql, params object[] args) =>
            Convert.ToInt64(DALUtils.Inline.GetScalar(db, sql, args));

        /// <summary>
        /// Walks every row of the grid held in the control's _SmartPropertyGrid field and returns
        /// the enumerator at the first row whose Property matches. Callers either set that row's
        /// value or pass the row on as an event argument.
        /// </summary>
        static PropertyEnumerator GridRow(Control window, Func<VisualHint.SmartPropertyGrid.Property, bool> match)
        {
            var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(window, "_SmartPropertyGrid");
            for (var rows = grid.GetEnumerator(); rows.MoveNext();)
                if (match(rows.Current.Property))
                    return rows.Current;
            // Having no match fails the test here, instead of returning null to a caller that
            // would dereference it.
            throw new InvalidOperationException("no such row");
        }

        /// <summary>Clicks annotation <paramref name="id"/> on the main map with the select tool.</summary>
        static MapAnnotation SelectAnnotation(PluginDockContent window, LDCManager manager, long id)
        {
            // Clicks the centroid of the annotation's shape, so the select tool hits that shape.
            // The returned value is whatever the window's data manager holds as current after the
            // click.
            ClickMap(manager, AnnotationShape(manager, id).Centroid());
            return Field<MapAnnotationDataManager>(window, "_MapAnnotationDataManager").CurrentMapAnnotation;
        }

        static void ClickMap(LDCManager manager, TGIS_Point point)
        {
            // The mouse event arguments carry screen pixels, so the map point is converted through
            // the viewer first.
            var at = manager.MainMapViewer.MapToScreen(point);
            // OnMouseDown and OnMouseUp are protected on the TatukGIS viewer window, so they are
            // invoked by reflection. The down and up calls at the same pixel make one left click.
            foreach (string press in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(TatukGIS.NDK.WinForms.TGIS_ViewerWnd).GetMethod(press, Any).Invoke(manager.MainMapViewer,
                    new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
            // Pumps the message queue so that work posted by the click runs before the caller
            // reads the selection.
            Application.DoEvents();
        }

        /// <summary>Opens Layer Properties for <paramref name="layer"/> from the Layers list; null when it does not open.</summary>
        static VELVATEC.Tatuk.LayerPropertiesUI LayerProperties(MainForm main, VELVATEC.Tatuk.MapLayer layer)
        {
            // The Layers list wraps an inner ListView whose items carry their MapLayer in Tag.
            // Single throws unless exactly one item is tagged with this layer.
            var list = Field<VELVATEC.Tatuk.Controls.MapLayersListView>(main, "_LayersListView");
            Field<ListView>(list, "_LayersListView").Items.Cast<ListViewItem>().Single(i => i.Tag == layer).Selected = true;
            // Calls the context-menu handler directly, just as choosing the menu item would.
            Click(list, "_LayerPropertiesToolStripMenuItem_Click");
            // Matches the open form by the layer it shows, so a properties form still open for
            // another layer is not picked. When the form did not open this yields null, and the
            // per-layer test reports that together with the collected errors.
            var form = Application.OpenForms.OfType<VELVATEC.Tatuk.LayerPropertiesForm>().FirstOrDefault(f => f.MapLayer == layer);
            return form == null ? null : Field<VELVATEC.Tatuk.LayerPropertiesUI>(form, "_LayerPropertiesControl");
        }

        /// <summary>
        /// Goes through two private fields: first the _RenderingUI control inside the properties
        /// panel, then its _PropertiesGrid.
        /// </summary>
        static VisualHint.SmartPropertyGrid.PropertyGrid RenderGrid(VELVATEC.Tatuk.LayerPropertiesUI properties) =>
            Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<Control>(properties, "_RenderingUI"), "_PropertiesGrid");

        /// <summary>Runs a test that writes the user's settings file, then puts the file back as it was for the other tests.</summary>
        static void KeepingSettings(Action test)
        {
            string path = LDCManager.SettingsPath;
            // A missing file is remembered as null, so it is deleted again afterwards instead of
            // being written back as an empty file.
            byte[] before = System.IO.File.Exists(path) ? System.IO.File.ReadAllBytes(path) : null;
            try
            {
                test();
            }
            finally
            {
                // This runs in finally, so the file is restored even when an assertion inside the
                // test throws.
                if (before == null)
                    System.IO.File.Delete(path);
                else
                    System.IO.File.WriteAllBytes(path, before);
            }
        }

        static TGIS_Shape AnnotationShape(LDCManager manager, long id)
        {
            // The annotation layer is looked up by the Tatuk layer name that SharedUtils gives for
            // the MapAnnotation type, and it is cast to a vector layer for the attribute search.
            var layer = (TGIS_LayerVector)manager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.MapAnnotation)].TGISLayer;
            // Searches the whole layer extent with an attribute query on ID. No match gives null,
            // which the delete test relies on.
            return layer.FindFirst(layer.Extent, "ID=" + id);
        }

        [Fact]
        public void MapAnnotationAddedAtTheGpsPointIsStoredAndOnItsLayerAfterReopening()
        {
            // Annotation 1's stored coordinates put the emulated GPS on the road that annotation
            // lies on.
            var db = TestDatabase.Sample();
            var row = DALUtils.Inline.GetDataTable(db, "SELECT Latitude, Longitude FROM MapAnnotation WHERE ID = 1").Rows[0];
            using (var w = new ModuleWindow(TestProgram.Open(db), new MapAnnotationPluginManager()))
            {
                // The GPS is positioned before Add is clicked, because the new annotation takes
                // its location from the current GPS point.
                DriveGps(w.Main, w.Manager, Convert.ToDouble(row["Latitude"]), Convert.ToDouble(row["Longitude"]));

                // Sets OK only on a MapPointEdit dialog. Comparing the assigned value makes the
                // predicate true just for that dialog, and the result is set as a side effect.
                w.Answer(edit => edit is MapPointEdit && (edit.DialogResult = DialogResult.OK) == DialogResult.OK);
                Field<Button>(w.Window, "_AddButton").PerformClick();
                w.NoErrors();
            }

            // The sample holds one annotation, so the added one must get ID 2.
            long id = Scalar(db, "SELECT MAX(ID) FROM MapAnnotation");
            Assert.Equal(2, id);
            // 1004 is the PRNo of the road at annotation 1's location (the GPS snap test finds the
            // same road), so the new annotation must reference that road.
            Assert.Equal(1004, Scalar(db, "SELECT PRNo FROM MapAnnotation WHERE ID = @ID", "@ID", id));
            // A freshly opened program on the same file reads the shape from storage, not from
            // state held by the first window.
            using (var reopened = TestProgram.Open(new SQLiteConnectionInfo(db.Database)))
                Assert.Equal(1004, Convert.ToInt32(AnnotationShape(reopened, id).GetField("PRNo")));
        }

        [Fact]
        public void CtrlAAddsOneMapAnnotationAfterItsWindowWasReopened()
        {
            var db = TestDatabase.Sample();
            var row = DALUtils.Inline.GetDataTable(db, "SELECT Latitude, Longitude FROM MapAnnotation WHERE ID = 1").Rows[0];
            using (var w = new ModuleWindow(TestProgram.Open(db), new MapAnnotationPluginManager()))
            {
                // The module window is closed and instanced again, so the shortcut must reach the
                // new instance and not the closed one.
                w.Window.Close();
                var window = w.Main.InstancePluginForm(RoadsoftModuleType.MapAnnotation);
                DriveGps(w.Main, w.Manager, Convert.ToDouble(row["Latitude"]), Convert.ToDouble(row["Longitude"]));
                w.Answer(edit => edit is MapPointEdit && (edit.DialogResult = DialogResult.OK) == DialogResult.OK);

                // The key as the main window hands it on to the active module window (Xvfb has no window manager to activate one).
                w.Manager.RaiseShortCutKeyPressed(new ShortCutKeyEventArgs(window.Name, new KeyEventArgs(Keys.Control | Keys.A)));
                w.NoErrors();
            }

            // Two rows means the sample's one plus exactly one added, so the key was handled once
            // even after the earlier instance had been closed.
            Assert.Equal(2, Scalar(db, "SELECT COUNT(*) FROM MapAnnotation"));
        }

        [Fact]
        public void MapAnnotationIsNotAddedOffTheRoadsNorWhenItsLocationIsCancelled()
        {
            var db = TestDatabase.Sample();
            var row = DALUtils.Inline.GetDataTable(db, "SELECT Latitude, Longitude FROM MapAnnotation WHERE ID = 1").Rows[0];
            using (var w = new ModuleWindow(TestProgram.Open(db), new MapAnnotationPluginManager()))
            {
                // These clicks come before any GPS position exists, so Add, Adjust and Save must
                // store nothing.
                Field<Button>(w.Window, "_AddButton").PerformClick();
                Field<Button>(w.Window, "_AdjustButton").PerformClick();
                Field<Button>(w.Window, "_SaveButton").PerformClick();

                DriveGps(w.Main, w.Manager, Convert.ToDouble(row["Latitude"]), Convert.ToDouble(row["Longitude"]));
                // This time the location dialog is cancelled; the predicate still returns true so
                // the dialog is answered.
                w.Answer(edit => edit is MapPointEdit && (edit.DialogResult = DialogResult.Cancel) == DialogResult.Cancel);
                Field<Button>(w.Window, "_AddButton").PerformClick();
                w.NoErrors();
            }

            // The MapAnnotation table and the TTK_MapAnnotation_FEA table must each still hold
            // only the sample's single row.
            Assert.Equal(1, Scalar(db, "SELECT COUNT(*) FROM MapAnnotation"));
            Assert.Equal(1, Scalar(db, "SELECT COUNT(*) FROM TTK_MapAnnotation_FEA"));
        }

        [Fact]
        public void MapAnnotationReopenedOnItsSelectionIsEditedInItsGridAndSaved()
        {
            // w is declared outside the using so that w.Db, the database this window opened, stays
            // reachable for the checks after disposal.
            var w = new ModuleWindow(new MapAnnotationPluginManager());
            using (w)
            {
                // Selects annotation 1 on the map before the window closes. The reopened window
                // must then come back with that selection as its current annotation.
                SelectAnnotation(w.Window, w.Manager, 1);
                w.Window.Close();
                var window = w.Main.InstancePluginForm(RoadsoftModuleType.MapAnnotation);
                Assert.Equal(1, Field<MapAnnotationDataManager>(window, "_MapAnnotationDataManager").CurrentMapAnnotation.ID);

                // Edits the Title through the grid row it displays, as a user would, before
                // saving.
                GridRow(window, p => p.DisplayName == "Title").Property.Value.SetValue("Washout repaired");
                Field<Button>(window, "_SaveButton").PerformClick();
                w.NoErrors();
            }

            // Reads annotation 1 back by ID and checks the saved title, then checks the title on
            // the map shape as well.
            Assert.Equal("Washout repaired", new MapAnnotation(1).Title);
            using (var reopened = TestProgram.Open(new SQLiteConnectionInfo(w.Db.Database)))
                Assert.Equal("Washout repaired", AnnotationShape(reopened, 1).GetField("Title"));
        }

        [Fact]
        public void MapAnnotationDeletedFromItsGridLeavesNeitherRowNorShape()
        {
            var w = new ModuleWindow(new MapAnnotationPluginManager());
            using (w)
            {
                SelectAnnotation(w.Window, w.Manager, 1);

                // Yes is queued for the delete confirmation before the hyperlink handler runs.
                w.Answer(DialogResult.Yes);
                // The grid's hyperlink handler is private, so it is invoked by reflection with the
                // row whose Tag is "Delete".
                w.Window.GetType().GetMethod("_SmartPropertyGrid_HyperLinkPropertyClicked", Any).Invoke(w.Window,
                    new object[] { w.Window, new PropertyHyperLinkClickedEventArgs(GridRow(w.Window, p => "Delete".Equals(p.Tag))) });
                w.NoErrors();
            }

            // Counts only rows not flagged IsDeleted, so a row that is kept but marked deleted
            // also satisfies this.
            Assert.Equal(0, Scalar(w.Db, "SELECT COUNT(*) FROM MapAnnotation WHERE ID = 1 AND IsDeleted = 0"));
            using (var reopened = TestProgram.Open(new SQLiteConnectionInfo(w.Db.Database)))
                Assert.Null(AnnotationShape(reopened, 1));
        }

        [Fact]
        public void MapAnnotationAdjustedMovesToTheGpsPointOnAnotherRoad()
        {
            var db = TestDatabase.Sample();
            // Takes the first culvert the query returns on any road other than 1004, which gives a
            // GPS point on a different road from annotation 1.
            var culvert = DALUtils.Inline.GetDataTable(db, "SELECT PRNo, Latitude, Longitude FROM Culvert WHERE PRNo <> 1004 LIMIT 1").Rows[0];
            using (var w = new ModuleWindow(TestProgram.Open(db), new MapAnnotationPluginManager()))
            {
                // The annotation is selected first, because Adjust acts on the current annotation
                // and moves it to the GPS point.
                SelectAnnotation(w.Window, w.Manager, 1);
                DriveGps(w.Main, w.Manager, Convert.ToDouble(culvert["Latitude"]), Convert.ToDouble(culvert["Longitude"]));

                w.Answer(edit => edit is MapPointEdit && (edit.DialogResult = DialogResult.OK) == DialogResult.OK);
                Field<Button>(w.Window, "_AdjustButton").PerformClick();
                w.NoErrors();
            }

            // Convert.ToInt64 matches the long returned by Scalar; the reopened shape's field is
            // compared as int instead.
            Assert.Equal(Convert.ToInt64(culvert["PRNo"]), Scalar(db, "SELECT PRNo FROM MapAnnotation WHERE ID = 1"));
            using (var reopened = TestProgram.Open(new SQLiteConnectionInfo(db.Database)))
                Assert.Equal(Convert.ToInt32(culvert["PRNo"]), Convert.ToInt32(AnnotationShape(reopened, 1).GetField("PRNo")));
        }

        [Fact]
        public void GpsEmulatorMovesTheCarOntoTheNearestRoad()
        {
            var db = TestDatabase.Sample();
            // MP is read as well, to compare with the milepoint the GPS helper works out.
            var note = DALUtils.Inline.GetDataTable(db, "SELECT Latitude, Longitude, MP FROM MapAnnotation WHERE ID = 1").Rows[0];
            using (var w = new ModuleWindow(TestProgram.Open(db)))
            {
                DriveGps(w.Main, w.Manager, Convert.ToDouble(note["Latitude"]), Convert.ToDouble(note["Longitude"]));

                var gps = w.Manager.GPSHelper;
                // The referenced point keeps the UID of the road shape it snapped to on the GPS
                // snap layer, which is used to fetch that road.
                var road = ((TGIS_LayerVector)w.Manager.GPSSnapMapLayer.TGISLayer).GetShape(gps.CurrentReferencedPoint.ReferencedShapeUID);
                Assert.Equal(1004, gps.CurrentReferencedPoint.PR.PRNo);
                // The milepoint must match the stored MP to two decimal places.
                Assert.Equal(Convert.ToDouble(note["MP"]), (double)gps.CurrentReferencedPoint.Milepoint, 2);
                // The raw GPS marker stays between 7 and 8.3 units (as Distance measures them)
                // from the road. The car marker is moved onto the road, within 0.000001.
                Assert.InRange(road.Distance(gps.GpsShape.Centroid(), 0), 7, 8.3);
                Assert.True(road.Distance(gps.CarShape.Centroid(), 0) < 0.000001);
                w.NoErrors();
            }
        }

        [Fact]
        public void GpsFollowsTheEmulatedDriveUntilItsFixIsLostAndStopsWithTheEmulator()
        {
            var db = TestDatabase.Sample();
            var note = DALUtils.Inline.GetDataTable(db, "SELECT Latitude, Longitude FROM MapAnnotation WHERE ID = 1").Rows[0];
            using (var w = new ModuleWindow(TestProgram.Open(db)))
            {
                // DriveGps returns the emulator form, which is used below to change speed, drop
                // the fix and finally close it.
                var emulator = DriveGps(w.Main, w.Manager, Convert.ToDouble(note["Latitude"]), Convert.ToDouble(note["Longitude"]));
                Assert.True(Field<ToolStripButton>(w.Main, "_GPSButton").Checked);
                var control = Field<DALRINOR.GPS.Controls.EmulationControl>(emulator, "_EmulationControl");
                var gps = w.Manager.GPSHelper;
                // The starting latitude is the baseline for detecting that the emulated drive has
                // moved.
                double start = gps.Position.Latitude;

                // A speed of 60 sets the emulator moving. The loop then pumps until the latitude
                // rises above its start.
                Field<NumericUpDown>(control, "_SpeedUpDown").Value = 60;
                PumpUntil(() => gps.Position.Latitude > start);
                // Clearing the fix checkbox must empty the position entirely, giving
                // Coordinate.Empty, rather than leave the last point in place.
                Field<CheckBox>(control, "_FixCheckBox").Checked = false;
                PumpUntil(() => gps.Position == DALRINOR.GPS.Coordinate.Empty);
                // Closing the emulator must also stop the GPS and turn emulation off in the
                // helper.
                emulator.Close();

                Assert.False(w.Manager.IsGPSRunning);
                Assert.False(gps.EmulateGPS);
                w.NoErrors();
            }
        }

        [Fact]
        public void GpsSettingsAndMarkerLooksAreKeptInTheSettingsFile()
        {
            KeepingSettings(() =>
            {
                // w is declared outside the using so that its Manager can still be disposed once
                // the window is gone.
                var w = new ModuleWindow();
                using (w)
                {
                    w.Answer(form =>
                    {
                        // Switches to the advanced tab and pumps messages before the tab's text
                        // boxes and checkbox are set.
                        Field<TabControl>(form, "_TabControl").SelectedTab = Field<TabPage>(form, "_AdvancedSettingsTabPage");
                        Application.DoEvents();
                        Field<TextBox>(form, "_TimeoutSecondsTextBox").Text = "25";
                        Field<CheckBox>(form, "_LimitPositionalEventsCheckBox").Checked = true;
                        Field<TextBox>(form, "_FeetDeltaTextBox").Text = "30";
                        var looks = Field<GPSMapSettingsUserControl>(form, "_GPSMapSettingsUserControl");
                        // The marker looks live in a separate user control with its own grid. Its
                        // private PropertyChanged handler is invoked with the edited row, as the
                        // grid would raise it.
                        var size = GridRow(looks, p => p.DisplayName == "Crosshair Size");
                        size.Property.Value.SetValue(35);
                        looks.GetType().GetMethod("_SmartPropertyGrid_PropertyChanged", Any).Invoke(looks,
                            new object[] { looks, new VisualHint.SmartPropertyGrid.PropertyChangedEventArgs(size) });
                        // Runs validation on the form's controls before it closes, so the typed
                        // text is checked and taken.
                        form.ValidateChildren();
                        form.Close();
                        return true;
                    });
                    Click(w.Main, "_GPSSettingsMenuItem_Click");

                    // The crosshair size entered as 35 is applied to the GPS marker as -35.
                    Assert.Equal(-35, w.Manager.GPSHelper.GpsShape.Params.Marker.Size);
                    w.NoErrors();
                }
                // The settings file is read only after the manager is disposed.
                w.Manager.Dispose();

                var saved = LDCSettings.Load(LDCManager.SettingsPath).GPS;
                Assert.Equal(25, saved.COMTimeoutSeconds);
                Assert.True(saved.LimitPositionalChanged);
                Assert.Equal(30, saved.PositionalChangeTolerance);
                // The file must keep the positive 35 that was entered, even though the marker
                // itself uses -35.
                Assert.Equal(35, saved.CrosshairSize);
            });
        }

        [Fact]
        public void ExternalLayerAddedAndHiddenLayersAreBackAfterReopeningAndARemovedLayerIsNot()
        {
            KeepingSettings(() =>
            {
                var db = TestDatabase.Sample();
                // The shapefile is written next to the test database, and the layer takes the
                // display name "trails" from its file name.
                string file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(db.Database), "trails.shp");
                // Writes one two-point line feature with a Name attribute, which is checked after
                // reopening.
                NetTopologySuite.IO.Esri.Shapefile.WriteAllFeatures(new[] { new NetTopologySuite.Features.Feature(
                    new NetTopologySuite.Geometries.LineString(new[] { new NetTopologySuite.Geometries.Coordinate(-85.01, 42.01), new NetTopologySuite.Geometries.Coordinate(-85.02, 42.02) }),
                    new NetTopologySuite.Features.AttributesTable { { "Name", "Creek trail" } }) }, file);
                using (var w = new ModuleWindow(TestProgram.Open(db)))
                {
                    // The add-layer dialog is answered with the shapefile path and confirmed with
                    // OK.
                    w.Answer(form =>
                    {
                        Field<DALRINOR.WinForms.Controls.FileDirectoryChooser>(form, "_LayerDirectoryChooser").Path = file;
                        Field<Button>(form, "_OKButton").PerformClick();
                        return true;
                    });
                    Click(w.Main, "_AddLayerMenuItem_Click");
                    var added = LayerProperties(w.Main, w.Manager.MapLayers.Single(l => l.DisplayName == "trails"));
                    // Width 7 set in the render grid must come back as a line width of -7 after
                    // reopening.
                    Edit(RenderGrid(added), "Width", 7);
                    Click(added, "_RenderApplyButton_Click");
                    // Hiding the culvert layer checks that the hidden state is kept across
                    // reopening too.
                    w.Manager.MapLayers["TTK_Culvert"].Visible = false;
                    w.NoErrors();
                }

                using (var reopened = new ModuleWindow(TestProgram.Open(new SQLiteConnectionInfo(db.Database))))
                {
                    var trails = reopened.Manager.MapLayers.Single(l => l.DisplayName == "trails");
                    Assert.True(trails.Visible);
                    Assert.Equal("Creek trail", ((TGIS_LayerVector)trails.TGISLayer).GetShape(1).GetField("Name"));
                    Assert.Equal(-7, ((TGIS_LayerVector)trails.TGISLayer).Params.Line.Width);
                    Assert.False(reopened.Manager.MapLayers["TTK_Culvert"].Visible);
                    var list = Field<VELVATEC.Tatuk.Controls.MapLayersListView>(reopened.Main, "_LayersListView");
                    Field<ListView>(list, "_LayersListView").Items.Cast<ListViewItem>().Single(i => i.Tag == trails).Selected = true;
                    Click(list, "_RemoveLayerToolStripMenuItem_Click");
                    // A removed layer is detached from the viewer, so its TGIS layer no longer has
                    // one.
                    Assert.Null(trails.TGISLayer.Viewer);
                    reopened.SettingsAfterClosing();
                }
                // The third opening must not bring the removed layer back.
                using (var again = TestProgram.Open(new SQLiteConnectionInfo(db.Database)))
                using (var roads = VELVATEC.Tatuk.SqlMapLayer.Load(again.ConnectionInfo, "TTK_FWSeg"))
                using (var sameRoads = VELVATEC.Tatuk.SqlMapLayer.Load(again.ConnectionInfo, "ttk_fwseg"))
                {
                    Assert.DoesNotContain(again.MapLayers, l => l.DisplayName == "trails");
                    // Layer names differing only in case must load layers that are equal and hash
                    // alike, for both SqlMapLayer and LDCSqlMapLayer, so a HashSet holding one
                    // finds the other.
                    Assert.Equal(roads, sameRoads);
                    Assert.True(new HashSet<VELVATEC.Tatuk.SqlMapLayer> { roads }.Contains(sameRoads));
                    Assert.True(new HashSet<LDCSqlMapLayer> { new LDCSqlMapLayer(again.ConnectionInfo, "TTK_FWSeg") }.Contains(new LDCSqlMapLayer(again.ConnectionInfo, "ttk_fwseg")));
                }
            });
        }

        [Fact]
        public void LegendSavedForALayerIsLoadedAgainOnReopening()
        {
            KeepingSettings(() =>
            {
                var db = TestDatabase.Sample();
                // The legend file is written beside the test database.
                string file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(db.Database), "culverts.legend");
                // w is declared outside the using so its manager can be disposed after the window,
                // before reopening.
                var w = new ModuleWindow(TestProgram.Open(db));
                using (w)
                {
                    var properties = LayerProperties(w.Main, w.Manager.MapLayers["TTK_Culvert"]);
                    w.Answer<VELVATEC.Tatuk.LegendBuilderForm>(builder =>
                    {
                        // Adds one legend entry for the culvert attribute UserCvrtNo with the
                        // value C-1, then applies it in the builder.
                        Field<VELVATEC.Tatuk.LegendManagerUI>(builder, "_LegendItems").AddItemsToLegend(new VELVATEC.Tatuk.LegendQuery(
                            new VELVATEC.Tatuk.LegendField(DALRINOR.MapComponent.LegendFieldType.Attribute, "UserCvrtNo"), new VELVATEC.Tatuk.LegendValue("C-1")));
                        Click(builder, "_ApplyButton_Click");
                    });
                    Click(properties, "_LegendBuilderButton_Click");
                    w.Answer(dialog =>
                    {
                        // In the save dialog, the first combo box with empty text receives the
                        // path, and its Save button is then pressed.
                        Descendants(dialog).OfType<ComboBox>().First(c => c.Text.Length == 0).Text = file;
                        Descendants(dialog).OfType<Button>().First(c => c.Text == "Save").PerformClick();
                        return true;
                    });
                    // Saving the legend and then applying it must leave exactly one legend item on
                    // the culvert layer after reopening.
                    Click(Field<Control>(properties, "_LegendUI"), "_LegendSaveButton_Click");
                    Click(properties, "_LegendApplyButton_Click");
                    w.NoErrors();
                }
                w.Manager.Dispose();

                using (var reopened = TestProgram.Open(new SQLiteConnectionInfo(db.Database)))
                    Assert.Single(reopened.MapLayers["TTK_Culvert"].LegendManager);
            });
        }

        [Fact]
        public void LayerPropertiesOpenForEachLayerAndTheirStyleAndLabelAreKeptAfterReopening()
        {
            using (var w = new ModuleWindow().KeepingSettings())
            {
                VELVATEC.Tatuk.LayerPropertiesUI properties = null;
                var list = Field<ListView>(Field<VELVATEC.Tatuk.Controls.MapLayersListView>(w.Main, "_LayersListView"), "_LayersListView");
                // ToList takes the tagged layers before any form opens, so the loop walks a fixed
                // list.
                foreach (var layer in list.Items.Cast<ListViewItem>().Select(i => (VELVATEC.Tatuk.MapLayer)i.Tag).ToList())
                {
                    var opened = LayerProperties(w.Main, layer);
                    Assert.True(opened != null, layer.Name + ": " + string.Join("\n", w.Errors));
                    // The road layer's form stays open for the edits below; every other form is
                    // closed once it has opened.
                    if (layer.Name == "TTK_FWSeg")
                        properties = opened;
                    else
                        opened.FindForm().Close();
                }
                // Width 5 is expected back as -5, like the -7 in the external-layer test.
                Edit(RenderGrid(properties), "Width", 5);
                Click(properties, "_RenderApplyButton_Click");
                var culvert = LayerProperties(w.Main, w.Manager.MapLayers["TTK_Culvert"]);
                Edit(RenderGrid(culvert), "Color", System.Drawing.Color.Red);
                Click(culvert, "_RenderApplyButton_Click");
                Field<ComboBox>(Field<Control>(properties, "_LabelsUI"), "_LabelFieldCombobox").SelectedValue = "Name";
                Click(properties, "_LabelApplyButton_Click");
                // Cancels the legend builder; only one form may then be recorded as shown.
                w.Answer(f => f is VELVATEC.Tatuk.LegendBuilderForm && (f.DialogResult = DialogResult.Cancel) == DialogResult.Cancel);
                Click(properties, "_LegendBuilderButton_Click");
                Assert.Single(w.Shown);
                w.NoErrors();
                // The expected style pairs road width -5, label field Name and red culvert colour
                // with the culvert marker size as it stands now, which must stay the same after
                // reopening.
                var kept = new object[] { -5, "Name", System.Drawing.Color.Red, CulvertMarker(w.Manager).Size };
                Assert.Equal(kept, Style(w.Manager));
                w.SettingsAfterClosing();
                // Reopens on the same database to check that the saved style comes back and that
                // properties still open for both layers.
                using (var reopened = new ModuleWindow(TestProgram.Open(w.Db)))
                {
                    Assert.Equal(kept, Style(reopened.Manager));
                    foreach (string layer in new[] { "TTK_FWSeg", "TTK_Culvert" })
                        Assert.True(LayerProperties(reopened.Main, reopened.Manager.MapLayers[layer]) != null, layer + ": " + string.Join("\n", reopened.Errors));
                    reopened.NoErrors();
                }
            }

            // Both local functions read the live TatukGIS parameters, so the comparison covers
            // what is drawn and not just the settings.
            TGIS_ParamsMarker CulvertMarker(LDCManager manager) => ((TGIS_LayerVector)manager.MapLayers["TTK_Culvert"].TGISLayer).Params.Marker;

            // Returns an array, so Assert.Equal compares the four values element by element.
            object[] Style(LDCManager manager)
            {
                var fwSeg = ((TGIS_LayerVector)manager.MapLayers["TTK_FWSeg"].TGISLayer).Params;
                return new object[] { fwSeg.Line.Width, fwSeg.Labels.Field, CulvertMarker(manager).Color, CulvertMarker(manager).Size };
            }
        }

        [Fact]
        public void LayerMovedUpInTheLayersListIsDrawnAboveItsNeighbour()
        {
            using (var w = new ModuleWindow())
            {
                var layers = w.Manager.MapLayers;
                // Picks the first adjacent pair of layers with the same VectorTypes. First throws
                // if there is no such pair.
                int at = Enumerable.Range(1, layers.Count - 1).First(i => layers[i].VectorTypes == layers[i - 1].VectorTypes);
                VELVATEC.Tatuk.MapLayer moved = layers[at], above = layers[at - 1];
                // A layer listed later has a lower ZOrder, so the list runs from the top of the
                // drawing downwards.
                Assert.True(moved.TGISLayer.ZOrder < above.TGISLayer.ZOrder);
                var list = Field<VELVATEC.Tatuk.Controls.MapLayersListView>(w.Main, "_LayersListView");
                Field<ListView>(list, "_LayersListView").Items.Cast<ListViewItem>().Single(i => i.Tag == moved).Selected = true;
                Click(list, "_MoveUpToolStripMenuItem_Click");
                // After Move Up, the layer takes its neighbour's list position and must also be
                // drawn above it.
                Assert.Equal(at - 1, layers.IndexOf(moved));
                Assert.True(moved.TGISLayer.ZOrder > above.TGISLayer.ZOrder);
                w.NoErrors();
            }
        }

        [Fact]
        public void FoundRoadIsZoomedTo()
        {
            using (var w = new ModuleWindow())
            {
                Click(w.Main, "_FindRoadMenuItem_Click");
                // Tool windows are kept in a dictionary keyed by their form type, and the find
                // form is taken from there after the menu opens it.
                var find = (FindRoadForm)Field<Dictionary<Type, WeifenLuo.WinFormsUI.Docking.DockContent>>(w.Main, "_ToolWindows")[typeof(FindRoadForm)];
                Field<ComboBox>(find, "_SearchOptionComboBox").SelectedIndex = (int)FindRoadForm.RoadNameSearchOption.StartsWith;
                // The search box must be at least 100 pixels wide.
                Assert.True(Field<TextBox>(find, "_SearchTextBox").Width >= 100);
                Field<TextBox>(find, "_SearchTextBox").Text = "Riv";
                Field<Button>(find, "_SearchButton").PerformClick();
                var grid = Field<DataGridView>(find, "_ResultsGrid");
                // With the StartsWith option, the prefix "Riv" must match only rows named "River
                // Rd".
                Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal("River Rd", r.Cells["Name"].Value));
                grid.SelectAll();
                // The extent before zooming is used both to search for the road and as the size to
                // shrink from.
                var full = w.Manager.MainMapViewer.VisibleExtent;

                Field<Button>(find, "_ZoomButton").PerformClick();

                // Road 1004 is looked up within the full extent, and its extent must lie wholly
                // inside the zoomed view.
                var road = ((TGIS_LayerVector)w.Manager.MapLayers["TTK_FWSeg"].TGISLayer).FindFirst(full, "PRNo=1004").Extent;
                var zoomed = w.Manager.MainMapViewer.VisibleExtent;
                // The zoom must narrow the view and still contain the road; for example, a width
                // of 10 shrinking to 2 while covering the road passes.
                Assert.True(zoomed.XMax - zoomed.XMin < full.XMax - full.XMin);
                Assert.True(zoomed.XMin <= road.XMin && zoomed.XMax >= road.XMax && zoomed.YMin <= road.YMin && zoomed.YMax >= road.YMax);
                w.NoErrors();
            }
        }

        [Fact]
        public void LockedSelectionStaysWhenTheMapIsClicked()
        {
            using (var w = new ModuleWindow(new MapAnnotationPluginManager()))
            {
                SelectAnnotation(w.Window, w.Manager, 1);
                // Locking the selection must keep annotation 1 selected when the map is then
                // clicked on a road.
                Click(w.Main, "_LockSelectionButton_Click");
                var road = (TGIS_ShapeArc)((TGIS_LayerVector)w.Manager.MapLayers["TTK_FWSeg"].TGISLayer).FindFirst(w.Manager.MainMapViewer.Extent, "FWSegID=1");
                // Clicks the midpoint of road segment 1, half its length along the line with no
                // offset.
                ClickMap(w.Manager, road.GetPointOnLine(road.Length() / 2, 0));
                Assert.True(AnnotationShape(w.Manager, 1).IsSelected);
                w.NoErrors();
            }
        }

        [Fact]
        public void SmartSelectRadiusSetInItsFormIsKept()
        {
            KeepingSettings(() =>
            {
                var w = new ModuleWindow();
                using (w)
                {
                    w.Answer(form =>
                    {
                        // The radius is set as the double 40.0 in the grid, and the saved setting
                        // must read back as 40.
                        GridRow(form, p => p.DisplayName == "Radius").Property.Value.SetValue(40.0);
                        form.Close();
                        return true;
                    });
                    Click(w.Main, "_SmartSelectMenuItem_Click");
                    w.NoErrors();
                }
                // The settings are read from the file only after the manager is disposed.
                w.Manager.Dispose();

                Assert.Equal(40, LDCSettings.Load(LDCManager.SettingsPath).SmartSelectSettings.Radius);
            });
        }

        [Fact]
        public void MapKeysZoomInAndPan()
        {
            using (var w = new ModuleWindow())
            {
                var viewer = w.Manager.MainMapViewer;
                double zoom = viewer.Zoom;
                // OnKeyDown is protected on Control, so the main form's handler is invoked by
                // reflection.
                var press = typeof(Control).GetMethod("OnKeyDown", Any);

                press.Invoke(w.Main, new object[] { new KeyEventArgs(Keys.Control | Keys.Add) });
                // Ctrl and Add doubles the zoom, to six decimal places.
                Assert.Equal(zoom * 2, viewer.Zoom, 6);

                var before = viewer.VisibleExtent;
                press.Invoke(w.Main, new object[] { new KeyEventArgs(Keys.Control | Keys.Right) });
                // Ctrl and Right pans by a quarter of the visible width. For example, an extent
                // from 0 to 100 must move its XMin to 25.
                Assert.Equal(before.XMin + (before.XMax - before.XMin) / 4, viewer.VisibleExtent.XMin, 6);
                w.NoErrors();
            }
        }

        [Fact]
        public void UpdateHistoryListsTheEmbeddedReleaseNotes()
        {
            using (var w = new ModuleWindow())
            {
                int rows = 0;
                bool latestHighlighted = false;
                // The handler reads the grid's row count and checks whether the first row's
                // background is Wheat before closing the form.
                w.Answer(form =>
                {
                    var grid = Field<DataGridView>(form, "_Grid");
                    rows = grid.Rows.Count;
                    latestHighlighted = grid.Rows[0].DefaultCellStyle.BackColor == System.Drawing.Color.Wheat;
                    form.Close();
                    return true;
                });
                Click(w.Main, "_UpdateHistoryMenuItem_Click");

                using (var history = new System.IO.StreamReader(typeof(MainForm).Assembly.GetManifestResourceStream("VELVATEC.Roadsoft.LDC.Properties.LDCHistory.txt")))
                    Assert.Equal(history.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length, rows);
                Assert.True(latestHighlighted);
                w.NoErrors();
            }
        }
    }
}
