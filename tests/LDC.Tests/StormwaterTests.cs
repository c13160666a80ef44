using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.LDC.Core;
using DALRINOR.Roadsoft.Custom.OM.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.Roadsoft.Stormwater.OM.PCL.Stormwater01;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared.Forms;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using DALUtils = VELVATEC.Common.DB.DALUtils;

namespace LDC.Tests
{
    /// <summary>The stormwater and custom asset modules' jobs, from the main window's entity-mirror windows on the sample database.</summary>
    public class StormwaterTests
    {
        /// <summary>
        /// Handlers, fields and helpers reached here are mostly private or protected, so every
        /// lookup takes all four flags.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        static readonly Type[] Providers = { typeof(EntityMirrorDrainageStructureProvider), typeof(CustomPointModuleProvider), typeof(CustomLineModuleProvider) };

        /// <summary>
        /// Single throws when the name matches no module or more than one.
        /// </summary>
        static RoadsoftModuleType Module(string name) => RoadsoftModuleType.Modules.Single(m => m.Name == name);

        /// <summary>
        /// Reads the first cell of the first row, so the query must return a row; COUNT(*) always
        /// does, a bare SELECT of a missing ID throws.
        /// </summary>
        static object Scalar(SQLiteConnectionInfo db, string sql, params object[] nameValues) =>
            DALUtils.Inline.GetDataTable(db, sql, nameValues).Rows[0][0];

        /// <summary>
        /// GetField searches the runtime type, which does not return private fields declared on a
        /// base class, so the field must be declared on the object's own type.
        /// </summary>
        static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, Any).GetValue(target);

        static void Click(object target, string handler)
        {
            var type = target.GetType();
            // Walks up from the runtime type because DeclaredOnly hides handlers declared on a
            // base class. A handler found nowhere ends the walk on a null type and throws.
            while (type.GetMethod(handler, Any | BindingFlags.DeclaredOnly) == null)
                type = type.BaseType;
            // Calls the handler as the event would, with a null sender; DoEvents then lets the
            // messages it posted run before the test goes on.
            type.GetMethod(handler, Any | BindingFlags.DeclaredOnly).Invoke(target, new object[] { null, EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>Answers every modal dialog with <paramref name="result"/> from a timer while <paramref name="action"/> runs; an error shown fails the test.</summary>
        static void Answering(DialogResult result, Action action)
        {
            var errors = new System.Collections.Generic.List<string>();
            // A WinForms timer ticks on the UI thread whenever messages are pumped, including
            // inside a modal dialog's own loop. That is how a dialog opened by the action gets
            // answered while the action still waits on it.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // The last visible modal form in OpenForms is taken as the one on top.
                    // Returning early when there is none keeps the timer waiting for the dialog.
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (form == null)
                        return;
                    // An error dialog is recorded, then closed like any other, so the action
                    // finishes and the test fails at the assert below instead of hanging.
                    if (form.Text == "Error")
                        errors.Add(string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
                    // Setting DialogResult on a modal form closes it and returns that result to
                    // ShowDialog.
                    form.DialogResult = result;
                };
                timer.Start();
                action();
            }
            // Checked only after the timer is disposed, so no dialog is answered after the action.
            Assert.Empty(errors);
        }

        /// <summary>Answers the map line dialog the add and adjust buttons open: the line begins <paramref name="fromBottom"/> miles up its segment.</summary>
        static void AnsweringLine(decimal fromBottom, Action action)
        {
            // Only the map line dialog is answered here. Any other dialog the action opens is left
            // open, and errors are not collected.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<MapLineAddEditForm>().LastOrDefault(f => f.Visible);
                    if (form == null)
                        return;
                    var bottom = Field<NumericUpDown>(form, "_BottomMP");
                    // The offset is added to the control's minimum, for example a minimum of 9 and
                    // 0.05 gives 9.05. NumericUpDown throws if the sum passes its maximum.
                    bottom.Value = bottom.Minimum + fromBottom;
                    Field<Button>(form, "_OKButton").PerformClick();
                };
                timer.Start();
                action();
            }
        }

        /// <summary>
        /// Maps the asset ID to the shape's UID through the layer's _FEA table and selects that
        /// shape. The layer name is concatenated into the SQL, so only this file's fixed names are
        /// passed.
        /// </summary>
        static void Select(LDCManager manager, string layer, int id)
        {
            manager.MapLayers[layer].SelectShape(Convert.ToInt32(Scalar(manager.ConnectionInfo, "SELECT UID FROM " + layer + "_FEA WHERE ID = @ID", "@ID", id)), true);
            Application.DoEvents();
        }

        static void Press(object window, string button)
        {
            // The button is read through a property of the window, not a field.
            var control = (Control)window.GetType().GetProperty(button, Any).GetValue(window);
            // OnClick is called directly so the Click event is raised for any control type,
            // without going through PerformClick.
            typeof(Control).GetMethod("OnClick", Any).Invoke(control, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>Puts the emulated GPS on the first segment of road <paramref name="prNo"/>, a fraction along it.</summary>
        static void GpsAt(LDCManager manager, int prNo, double along)
        {
            var snap = (TatukGIS.NDK.TGIS_LayerVector)manager.GPSSnapMapLayer.TGISLayer;
            TatukGIS.NDK.TGIS_Shape segment = null;
            // UIDs are scanned from 1 with no upper bound until a segment with this road number is
            // found, so the road must be on the GPS snap layer.
            for (int uid = 1; segment == null; uid++)
                if (Convert.ToInt32(snap.GetShape(uid).GetField("PRNo")) == prNo)
                    segment = snap.GetShape(uid);
            // along is a fraction of the segment's length between 0 and 1, for example 0.5 for its
            // middle. The map point is turned into a GPS point in the snap layer's coordinate
            // system.
            var at = VELVATEC.Tatuk.TatukUtils.GetGPSPointFromMapPoint(snap.CS,
                VELVATEC.Tatuk.TatukUtils.CreatePointFromMilepoint((TatukGIS.NDK.TGIS_ShapeArc)segment, 0, 1, along));
            var gps = manager.GPSHelper;
            gps.EmulateGPS = true;
            gps.Start("EMU", 4800);
            // The sentence composer is reached by name in the DALRINOR.GPS assembly. Type.GetType
            // returns null if that assembly or type cannot be found.
            var compose = Type.GetType("DALRINOR.GPS.NmeaSentence, DALRINOR.GPS").GetMethod("Compose", Any);
            // Each composed sentence is fed to the emulated receiver as if it came from the port,
            // then DoEvents lets the position reach the map.
            foreach (var sentence in (string[])compose.Invoke(null, new object[] { DateTime.UtcNow, true, at.Y, at.X, 90.0, 20.0 }))
                typeof(DALRINOR.GPS.GPS).GetMethod("ReceiveEmulatedSentence", Any).Invoke(gps, new object[] { sentence });
            Application.DoEvents();
        }

        [Fact]
        public void EachStormwaterAndCustomAssetWindowOpensFromTheMainWindow()
        {
            var manager = TestProgram.Open(TestDatabase.Sample(), Providers);
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                foreach (var name in new[] { "Drainage Structure", "Drainage Pipe", "Drainage Basin", "Custom Point", "Custom Line" })
                {
                    var window = main.InstancePluginForm(Module(name));
                    Application.DoEvents();
                    Assert.True(window.Visible, name);
                    var content = TestWindows.Property<AssetContent>(window, "AssetContent");
                    // The asset content's client area must be exactly the property grid plus the
                    // buttons panel's height, with nothing left over and nothing cut off.
                    Assert.Equal(content.ClientSize, content.SmartPropertyGrid.Size + new System.Drawing.Size(0, TestWindows.Property<Control>(content, "ButtonsPanel").Height));
                }
                main.Close();
            }
        }

        [Fact]
        public void TheDrainageWindowRestoresItsSavedDockLayoutAndFallsBackToTheDefaultOnABrokenOne()
        {
            var manager = TestProgram.Open(TestDatabase.Sample(), Providers);
            var settings = manager.Settings.DrainageStructureSettings;
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                var window = (EntityMirrorPluginDockContent<DrainageStructure>)main.InstancePluginForm(Module("Drainage Structure"));
                Application.DoEvents();
                Assert.Equal(DockState.DockBottomAutoHide, window.DocumentAttachments.DockState);
                // The layout is locked and reset to its default first, so the saved layout differs
                // from the default only in the attachments' dock state.
                GuardrailPointMarkTests.LockModuleLayout(main, Field<DockPanel>(window, "_DockPanel"));
                GuardrailPointMarkTests.ResetModuleLayout(main, window.DocumentAttachments, DockState.DockBottomAutoHide);
                window.DocumentAttachments.DockState = DockState.DockRight;
                using (var stream = new System.IO.MemoryStream())
                {
                    Field<DockPanel>(window, "_DockPanel").SaveAsXml(stream, System.Text.Encoding.Unicode);
                    // Encoding.Unicode writes a byte order mark, which GetString keeps as a
                    // leading U+FEFF character. It is trimmed so the stored XML starts with '<'.
                    settings.DockPanelStateXML = System.Text.Encoding.Unicode.GetString(stream.ToArray()).TrimStart('\uFEFF');
                }
                main.Close();
            }
            // The first pass reopens with the layout saved above and must restore DockRight. The
            // second gives unreadable XML and must fall back to the bottom auto-hide default.
            foreach (var (layout, expected) in new[] { (settings.DockPanelStateXML, DockState.DockRight), ("<broken", DockState.DockBottomAutoHide) })
            {
                manager = TestProgram.Open(TestDatabase.Sample(), Providers);
                manager.Settings.DrainageStructureSettings.DockPanelStateXML = layout;
                using (var main = TestProgram.MainWindow(manager))
                {
                    main.Show();
                    var window = (EntityMirrorPluginDockContent<DrainageStructure>)main.InstancePluginForm(Module("Drainage Structure"));
                    Application.DoEvents();
                    Assert.Equal(expected, window.DocumentAttachments.DockState);
                    // In both passes the asset content stays the document, whatever layout is
                    // restored.
                    Assert.Equal(DockState.Document, ((DockContent)window.GetType().GetProperty("AssetContent", Any).GetValue(window)).DockState);
                    main.Close();
                }
            }
            // After the broken layout the stored layout is left empty, not kept.
            Assert.Equal(string.Empty, manager.Settings.DrainageStructureSettings.DockPanelStateXML);
        }

        [Fact]
        public void ACustomPointAddedAtTheGpsPointIsSavedWithItsShape()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db, Providers);
            int id;
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                var window = (EntityMirrorPluginDockContent<CustomPoint>)main.InstancePluginForm(Module("Custom Point"));
                // The custom point layer is made active before the GPS point is set and Add is
                // pressed. The shape is checked in this layer's _FEA table below.
                manager.ActiveLayer = manager.MapLayers["GALBETIA_Custom_Point"];
                Application.DoEvents();
                GpsAt(manager, 1001, 0.3);
                Answering(DialogResult.OK, () => Press(window, "AddButton"));
                id = window.DataManager.CurrentEntity.ID;
                Click(window, "SaveButton_Click");
                main.Close();
            }
            var reopened = new SQLiteConnectionInfo(db.Database);
            // The reference's corridor is the road number given to GpsAt.
            Assert.Equal(1001L, Convert.ToInt64(Scalar(reopened, "SELECT r.CorridorID FROM [CustomModule.Point] p JOIN [Network.PointReference] r ON r.AssetID = p.ID AND r.LayerTypeID = 1000 WHERE p.ID = @ID", "@ID", id)));
            Assert.Equal(1L, Convert.ToInt64(Scalar(reopened, "SELECT COUNT(*) FROM GALBETIA_Custom_Point_FEA WHERE ID = @ID", "@ID", id)));
        }

        [Fact]
        public void APipeEntranceAddedToAStructureIsSavedWithIt()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db, Providers);
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                var window = (EntityMirrorPluginDockContent<DrainageStructure>)main.InstancePluginForm(Module("Drainage Structure"));
                // Cancel answers whatever dialog selecting the structure raises.
                Answering(DialogResult.Cancel, () => Select(manager, "TTK_Storm_DrainageStructure", 1));
                var structure = window.DataManager.CurrentEntity;
                var entrance = (DrainageStructurePipe)structure.CreateNode();
                // The edge becomes the pipe row's DrainagePipeID, and the structure's ID becomes
                // its NodeID.
                entrance.EdgeID = 7;
                structure.AddNode(entrance);
                Click(window, "SaveButton_Click");
                main.Close();
            }
            var reopened = new SQLiteConnectionInfo(db.Database);
            Assert.Equal(1L, Convert.ToInt64(Scalar(reopened, "SELECT COUNT(*) FROM [Stormwater01.DrainageStructurePipe] WHERE NodeID = 1 AND DrainagePipeID = 7 AND IsDrainagePipeDefined = 1")));
        }

        /// <summary>
        /// An entity saved, read back and deleted through its DBSet on a second database opened in the same
        /// session; the change flags the program added to the first database's tables must not be assumed in the second
        /// (it threw "no such column: IsDeleted" while the database statistics were read).
        /// </summary>
        [Fact]
        public void AnEntityIsSavedReadAndDeletedThroughItsDBSetOnASecondDatabaseOfTheSession()
        {
            TestProgram.Open(TestDatabase.Sample(), Providers);
            var db = TestDatabase.Sample();
            TestProgram.Open(db, Providers);
            // The set comes from the static plugin manager, so it works on the database opened
            // last.
            var set = (RoadsoftShapeDBSet<DrainageStructure>)ModuleProviderManager.GetEntityMirrorPluginManager(Module("Drainage Structure")).ShapeDBSet;
            var structure = new DrainageStructure { ExternalUniqueID = "CB-300" };
            set.Create(structure);
            structure.GroupName = "Elm St";
            structure.Save();
            var read = set.Retrieve(structure.ID);
            Assert.Equal(("CB-300", "Elm St"), (read.ExternalUniqueID, read.GroupName));
            // A structure created and saved in this session is stored flagged new.
            Assert.Equal(1L, Convert.ToInt64(Scalar(new SQLiteConnectionInfo(db.Database), "SELECT IsNew FROM [Stormwater01.DrainageStructure] WHERE ID = @ID", "@ID", structure.ID)));
            read.Delete();
            Assert.Null(set.Retrieve(structure.ID));
            // Deleting an entity created in this session removes its row outright.
            Assert.Equal(0L, Convert.ToInt64(Scalar(new SQLiteConnectionInfo(db.Database), "SELECT COUNT(*) FROM [Stormwater01.DrainageStructure] WHERE ID = @ID", "@ID", structure.ID)));
        }

        [Fact]
        public void ADrainageStructureAddedAtTheGpsPointIsEditedSavedAndDeletedAndAnotherAdjusted()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db, Providers);
            int id;
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                var window = (EntityMirrorPluginDockContent<DrainageStructure>)main.InstancePluginForm(Module("Drainage Structure"));
                manager.ActiveLayer = manager.MapLayers["TTK_Storm_DrainageStructure"];
                Application.DoEvents();
                GpsAt(manager, 1002, 0.5);
                Answering(DialogResult.OK, () => Press(window, "AddButton"));
                id = window.DataManager.CurrentEntity.ID;
                // The sample holds structures 1 to 3, so a new one gets a higher ID.
                Assert.True(id > 3);
                window.DataManager.CurrentEntity.ExternalUniqueID = "CB-200";
                Click(window, "SaveButton_Click");
                Press(window, "PrevButton");
                Assert.Equal(1, window.DataManager.CurrentEntity.ID);
                main.Close();
            }
            var reopened = new SQLiteConnectionInfo(db.Database);
            Assert.Equal("CB-200", Scalar(reopened, "SELECT ExternalUniqueID FROM [Stormwater01.DrainageStructure] WHERE ID = @ID", "@ID", id));
            Assert.Equal(1002L, Convert.ToInt64(Scalar(reopened, "SELECT r.CorridorID FROM [Stormwater01.DrainageStructure] s JOIN [Network.PointReference] r ON r.ID = s.PointReferenceID WHERE s.ID = @ID", "@ID", id)));
            Assert.Equal(1L, Convert.ToInt64(Scalar(reopened, "SELECT COUNT(*) FROM TTK_Storm_DrainageStructure_FEA WHERE ID = @ID", "@ID", id)));

            // Reopens with the connection made for the checks above, on the same file.
            manager = TestProgram.Open(reopened, Providers);
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                var window = (EntityMirrorPluginDockContent<DrainageStructure>)main.InstancePluginForm(Module("Drainage Structure"));
                Select(manager, "TTK_Storm_DrainageStructure", id);
                Assert.Equal("CB-200", window.DataManager.CurrentEntity.ExternalUniqueID);
                // Deletes the location of the selected structure, which is the one added above.
                Click(window, "_AssetContent_DeleteLocationRequested");
                manager.ActiveLayer = manager.MapLayers["TTK_Storm_DrainageStructure"];
                // Structure 2 is then moved by Adjust to the GPS point on road 1001; the checks
                // below expect corridor 1001 and IsAdjusted set.
                Answering(DialogResult.Cancel, () => Select(manager, "TTK_Storm_DrainageStructure", 2));
                GpsAt(manager, 1001, 0.5);
                Answering(DialogResult.OK, () => Press(window, "AdjustButton"));
                Click(window, "SaveButton_Click");
                main.Close();
            }
            Assert.Equal(1001L, Convert.ToInt64(Scalar(new SQLiteConnectionInfo(db.Database), "SELECT r.CorridorID FROM [Stormwater01.DrainageStructure] s JOIN [Network.PointReference] r ON r.ID = s.PointReferenceID WHERE s.ID = 2")));
            Assert.Equal(1L, Convert.ToInt64(Scalar(new SQLiteConnectionInfo(db.Database), "SELECT IsAdjusted FROM [Stormwater01.DrainageStructure] WHERE ID = 2")));
            reopened = new SQLiteConnectionInfo(db.Database);
            // A structure added in the field and then deleted leaves neither its row nor its
            // shape. Compare the structure from the office below, which is kept flagged deleted.
            Assert.Equal(0L, Convert.ToInt64(Scalar(reopened, "SELECT COUNT(*) FROM [Stormwater01.DrainageStructure] WHERE ID = @ID", "@ID", id)));
            Assert.Equal(0L, Convert.ToInt64(Scalar(reopened, "SELECT COUNT(*) FROM TTK_Storm_DrainageStructure_FEA WHERE ID = @ID", "@ID", id)));
        }

        [Fact]
        public void AnInspectionAddedInTheDrainageStructureWindowTurnsItsStructureGreen()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db, Providers);
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                var window = (EntityMirrorPluginDockContent<DrainageStructure>)main.InstancePluginForm(Module("Drainage Structure"));
                Application.DoEvents();
                var layer = (TatukGIS.NDK.TGIS_LayerVector)manager.MapLayers["TTK_Storm_DrainageStructure"].TGISLayer;
                // Reads the marker each shape is drawn with through the layer's non-public
                // ParamsFor, looked up by the structure's ID.
                Func<int, TatukGIS.NDK.TGIS_ParamsMarker> marker = id => ((TatukGIS.NDK.TGIS_ParamsSectionVector)typeof(TatukGIS.NDK.TGIS_LayerVector).GetMethod("ParamsFor", Any)
                    .Invoke(layer, new object[] { layer.GetShape(Convert.ToInt32(Scalar(db, "SELECT UID FROM TTK_Storm_DrainageStructure_FEA WHERE ID = @ID", "@ID", id))) })).Marker;
                // Structure 2 starts red. After an inspection is added and saved it must turn lime
                // green, while uninspected structure 1 stays red.
                Assert.Equal((System.Drawing.Color.Red, TatukGIS.NDK.TGIS_BrushStyle.Solid), (marker(2).Color, marker(2).Pattern));
                Answering(DialogResult.Cancel, () => Select(manager, "TTK_Storm_DrainageStructure", 2));
                Assert.Equal(2, window.DataManager.CurrentEntity.ID);
                var helpers = (System.Collections.IDictionary)Field<object>(window, "_ModelListHelper");
                // Exactly one child list must have DrainageStructureInspection among its type
                // arguments; Single throws on none or several.
                var inspections = helpers.Values.Cast<ModelListInitializationHelper>().Select(h => h.Content).Single(c => c.GetType().GetGenericArguments().Contains(typeof(DrainageStructureInspection)));
                Answering(DialogResult.OK, () => Click(inspections, "AddButton_Click"));
                Click(window, "SaveButton_Click");
                Assert.Equal((System.Drawing.Color.LimeGreen, TatukGIS.NDK.TGIS_BrushStyle.Solid), (marker(2).Color, marker(2).Pattern));
                Assert.Equal(System.Drawing.Color.Red, marker(1).Color);
                main.Close();
            }
            Assert.Equal(1L, Convert.ToInt64(Scalar(new SQLiteConnectionInfo(db.Database), "SELECT COUNT(*) FROM [Stormwater01.DrainageStructureInspection] WHERE AssetID = 2")));
            Assert.Equal(1L, Convert.ToInt64(Scalar(new SQLiteConnectionInfo(db.Database), "SELECT Inspected FROM TTK_Storm_DrainageStructure_FEA WHERE ID = 2")));
        }

        /// <summary>
        /// A database last prepared by an earlier release (2019.9), so lacking the columns the 2020.3 step adds and
        /// the road filter fields of the 2019.10 step, is brought up to the program's release by the providers the program
        /// makes when it opens the database.
        /// </summary>
        [Fact]
        public void OpeningADatabaseOfAnEarlierReleaseRunsTheStormwaterUpgradeSteps()
        {
            var db = TestDatabase.Sample();
            TestProgram.Open(db, Providers);
            var older = new SQLiteConnectionInfo(db.Database);
            // Marks the drainage structure provider as last run at 2019.9 and removes what later
            // steps add, so reopening must run those steps again.
            DALUtils.Inline.ExecuteNonQuery(older, "UPDATE [EntityMirror.ModuleVersion] SET Version = @Version WHERE Provider = @Provider",
                "@Version", "2019.9", "@Provider", typeof(EntityMirrorDrainageStructureProvider).FullName);
            foreach (var column in new[] { "GroupName", "StructureDepth", "StructureDepthUnitID", "SumpCapacity", "SumpCapacityUnitID" })
                DALUtils.Inline.ExecuteNonQuery(older, "DROP INDEX IF EXISTS IX_Stormwater01_DrainageStructure_" + column + "; ALTER TABLE [Stormwater01.DrainageStructure] DROP COLUMN " + column);
            DALUtils.Inline.ExecuteNonQuery(older, "ALTER TABLE [Stormwater01.DrainageStructurePipe] DROP COLUMN IsDrainagePipeDefined");

            TestProgram.Open(db, Providers);

            var reopened = new SQLiteConnectionInfo(db.Database);
            // After the upgrade the provider's recorded version is the program assembly's version.
            Assert.Equal(typeof(MainForm).Assembly.GetName().Version.ToString(), Scalar(reopened, "SELECT Version FROM [EntityMirror.ModuleVersion] WHERE Provider = @Provider", "@Provider", typeof(EntityMirrorDrainageStructureProvider).FullName));
            Assert.Equal(5L, Convert.ToInt64(Scalar(reopened, "SELECT COUNT(*) FROM pragma_table_info('Stormwater01.DrainageStructure') WHERE name IN ('GroupName', 'StructureDepth', 'StructureDepthUnitID', 'SumpCapacity', 'SumpCapacityUnitID')")));
            Assert.Equal(1L, Convert.ToInt64(Scalar(reopened, "SELECT COUNT(*) FROM pragma_table_info('Stormwater01.DrainageStructurePipe') WHERE name = 'IsDrainagePipeDefined'")));
            Assert.Equal(1L, Convert.ToInt64(Scalar(reopened, "SELECT COUNT(*) FROM [EntityMirror.FilterField] WHERE FieldName = 'GroupName' AND LayerTypeID = @Layer", "@Layer", Module("Drainage Structure").LayerID)));
            Assert.Equal("[Network.Road]", Scalar(reopened, "SELECT SourceTable FROM [EntityMirror.FilterField] WHERE FieldName = 'Road_Name' AND Relationship = 'Corridor' AND LayerTypeID = @Layer", "@Layer", Module("Drainage Structure").LayerID));
        }

        [Fact]
        public void DrainagePipesAddedOnTheMapLineAreAdjustedSteppedThroughSavedAndDeleted()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db, Providers);
            int first, second;
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                var window = (EntityMirrorPluginDockContent<DrainagePipe>)main.InstancePluginForm(Module("Drainage Pipe"));
                manager.ActiveLayer = manager.MapLayers["TTK_Storm_DrainageLine"];
                Application.DoEvents();
                GpsAt(manager, 1002, 0.5);
                // An offset of 0 starts the line at the segment's minimum mile point.
                AnsweringLine(0m, () => Press(window, "AddButton"));
                first = window.DataManager.CurrentEntity.ID;
                // Adds a reference under the first pipe's ID but with another layer type and road.
                // The pipe's own reference is read below by layer type as well as asset ID.
                DALUtils.Inline.ExecuteNonQuery(db, "INSERT INTO [Network.LineSingleLinkReference] (BMP, EMP, AssetID, LayerTypeID, CorridorID, OffsetPosition, IsDeleted) VALUES (9, 9.1, @ID, 2000, 1002, 0, 0)", "@ID", first);
                AnsweringLine(0m, () => Press(window, "AddButton"));
                second = window.DataManager.CurrentEntity.ID;
                Assert.NotEqual(first, second);
                // Moves the second pipe's start 0.05 miles up its segment. Its saved BMP minus the
                // segment's BMP must then come to 0.05, compared to 3 decimal places.
                AnsweringLine(0.05m, () => Press(window, "AdjustButton"));
                window.DataManager.CurrentEntity.GroupName = "Outfall 4";
                Click(window, "SaveButton_Click");
                // The second pipe is the last one, so Next is disabled after saving.
                Assert.False(TestWindows.Property<Button>(window, "NextButton").Enabled);
                Press(window, "PrevButton");
                Assert.Equal(first, window.DataManager.CurrentEntity.ID);
                Click(window, "_AssetContent_DeleteLocationRequested");
                main.Close();
            }
            var reopened = new SQLiteConnectionInfo(db.Database);
            Assert.Equal("Outfall 4", Scalar(reopened, "SELECT GroupName FROM [Stormwater01.DrainagePipe] WHERE ID = @ID AND IsAdjusted = 1", "@ID", second));
            Assert.Equal(0.05, Convert.ToDouble(Scalar(reopened, "SELECT r.BMP - s.BMP FROM [Network.LineSingleLinkReference] r JOIN FWSegMst s ON s.FWSegID = r.LinkID WHERE r.AssetID = @ID AND r.LayerTypeID = 40", "@ID", second)), 3);
            Assert.Equal(1L, Convert.ToInt64(Scalar(reopened, "SELECT COUNT(*) FROM TTK_Storm_DrainageLine_FEA WHERE ID = @ID", "@ID", second)));
            Assert.Equal(0L, Convert.ToInt64(Scalar(reopened, "SELECT COUNT(*) FROM [Stormwater01.DrainagePipe] WHERE ID = @ID", "@ID", first)));
            Assert.Equal(0L, Convert.ToInt64(Scalar(reopened, "SELECT COUNT(*) FROM TTK_Storm_DrainageLine_FEA WHERE ID = @ID", "@ID", first)));
        }

        [Fact]
        public void AWorkOrderAndAPhotoAddedToADrainageStructureAreSavedWithIt()
        {
            var db = TestDatabase.Sample();
            var manager = TestProgram.Open(db, Providers);
            // The file store directory is created before a photo is attached to it.
            System.IO.Directory.CreateDirectory(manager.FileStoreDirectory);
            string photo = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(db.Database), "grate.jpg");
            // A small JPEG beside the database stands in as the photo to attach.
            using (var image = new System.Drawing.Bitmap(40, 30))
                image.Save(photo, System.Drawing.Imaging.ImageFormat.Jpeg);
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                var window = (EntityMirrorPluginDockContent<DrainageStructure>)main.InstancePluginForm(Module("Drainage Structure"));
                Answering(DialogResult.Cancel, () => Select(manager, "TTK_Storm_DrainageStructure", 3));
                var helpers = (System.Collections.IDictionary)Field<object>(window, "_ModelListHelper");
                var workOrders = helpers.Values.Cast<ModelListInitializationHelper>().Select(h => h.Content).Single(c => c.GetType().GetGenericArguments().Contains(typeof(DrainageStructureWorkOrder)));
                Answering(DialogResult.OK, () => Click(workOrders, "AddButton_Click"));
                window.DataManager.CurrentEntity.WorkOrders.Single().SedimentRemoved = 2.5;
                Click(window, "SaveButton_Click");
                // AddItems is picked by its string[] parameter so the right overload is called.
                typeof(DocsForm).GetMethod("AddItems", Any, null, new[] { typeof(string[]) }, null).Invoke(window.DocumentAttachments, new object[] { new[] { photo } });
                // The feature is updated after the attachment; IsUpdated is checked on structure 3
                // below.
                window.DataManager.UpdateFeature();
                main.Close();
            }
            var reopened = new SQLiteConnectionInfo(db.Database);
            Assert.Equal(2.5, Convert.ToDouble(Scalar(reopened, "SELECT SedimentRemoved FROM [Stormwater01.DrainageStructureWorkOrder] WHERE AssetID = 3")));
            Assert.Equal(1L, Convert.ToInt64(Scalar(reopened, "SELECT COUNT(*) FROM FS_FileStore s JOIN FS_Features f ON f.FSID = s.ID WHERE f.ModuleID = @Module AND f.FeatureID = 3 AND s.OriginalFileName = 'grate.jpg'", "@Module", Module("Drainage Structure").ID)));
            Assert.Equal(1L, Convert.ToInt64(Scalar(reopened, "SELECT IsUpdated FROM [Stormwater01.DrainageStructure] WHERE ID = 3")));
        }

        /// <summary>Answers the Default Values dialog: the row set to the value, then the button (Save or Cancel) pressed.</summary>
        static Func<Form, bool> DefaultValues(string row, object value, string button) => form =>
        {
            // Returns false for any other form so the answerer leaves it; true once this dialog is
            // filled in and closed.
            if (!(form is DALRINOR.Common.WinForms.EntityMirroring.DefaultValuesDockContent))
                return false;
            TestWindows.Edit(TestWindows.Field<VisualHint.SmartPropertyGrid.PropertyGrid>(form, "_Grid"), row, value);
            TestWindows.Descendants(form).OfType<Button>().Single(b => b.Text == button).PerformClick();
            return true;
        };

        /// <summary>A default saved from the drainage structure window's Defaults button is applied there to a structure after the program is reopened.</summary>
        [Fact]
        public void ADefaultSavedInTheDrainageStructureWindowIsAppliedToAStructureAfterReopening()
        {
            var db = TestDatabase.Sample();
            using (var program = new ModuleWindow(TestProgram.Open(db, Providers)))
            {
                var window = program.Main.InstancePluginForm(Module("Drainage Structure"));
                program.Answer(DefaultValues("Group Name", "Elm St", "Save"));
                TestWindows.Property<Button>(window, "DefaultsButton").PerformClick();
                TestWindows.Property<ToolStripMenuItem>(window, "EditDefaultsMenuItem").PerformClick();
                program.NoErrors();
            }
            using (var program = new ModuleWindow(TestProgram.Open(db, Providers)))
            {
                var window = (EntityMirrorPluginDockContent<DrainageStructure>)program.Main.InstancePluginForm(Module("Drainage Structure"));
                Select(program.Manager, "TTK_Storm_DrainageStructure", 2);
                // Yes is set as the answer before the apply is clicked, for the dialog it raises.
                program.Answer(DialogResult.Yes);
                TestWindows.Property<ToolStripMenuItem>(window, "ApplyDefaultsMenuItem").PerformClick();
                Assert.Equal("Elm St", window.DataManager.CurrentEntity.GroupName);
                TestWindows.Click(window, "SaveButton_Click");
                program.NoErrors();
            }
            Assert.Equal("Elm St", Scalar(new SQLiteConnectionInfo(db.Database), "SELECT GroupName FROM [Stormwater01.DrainageStructure] WHERE ID = 2"));
        }

        /// <summary>
        /// Cancel in the Default Values dialog undoes the edit; an asset takes only the defaults set for its own type (blank ones, or
        /// those of another type, leave it unchanged), a hosted lookup's among them.
        /// </summary>
        [Fact]
        public void DefaultsCancelledAreUndoneAndAnAssetTakesOnlyTheValuesSetInItsOwnTypesDefaults()
        {
            var db = TestDatabase.Sample();
            // Adds material 5 so the pipe's hosted lookup default refers to an existing row.
            DALUtils.Inline.ExecuteNonQuery(db, "INSERT INTO [Stormwater01.DrainagePipe_Materials] (ID, Name, Abbreviation, Description) VALUES (5, @Name, @Name, @Name)", "@Name", "Concrete");
            using (var program = new ModuleWindow(TestProgram.Open(db, Providers)))
            {
                var window = (EntityMirrorPluginDockContent<DrainageStructure>)program.Main.InstancePluginForm(Module("Drainage Structure"));
                Select(program.Manager, "TTK_Storm_DrainageStructure", 2);
                var structure = window.DataManager.CurrentEntity;
                var pipeDefaults = (DrainagePipe)new DrainagePipe().Defaults;
                pipeDefaults.GroupName = "Outfall 4";
                pipeDefaults.Material = new DALRINOR.Entity.Storage.EntityHostedLookupValue<DrainagePipe, DrainagePipe.MaterialRedirect> { ID = 5 };
                pipeDefaults.Save();
                // Pipe defaults must not reach a structure: applying them leaves it unchanged and
                // not dirty.
                structure.ApplyDefaultsToModel();
                Assert.False(structure.IsDirty);

                var edit = TestWindows.Property<ToolStripMenuItem>(window, "EditDefaultsMenuItem");
                program.Answer(DefaultValues("Group Name", "Elm St", "Save"));
                edit.PerformClick();
                DrainageStructure cancelled = null;
                // Captures the object being edited only when this dialog was answered. The &&
                // means capture happens only after the Cancel press succeeded.
                program.Answer(form => DefaultValues("Group Name", "Pine St", "Cancel")(form) && (cancelled = TestWindows.Field<DrainageStructure>(form, "_Defaultable")) != null);
                edit.PerformClick();
                // After Cancel the object shows the saved Elm St, not the cancelled Pine St.
                Assert.Equal("Elm St", cancelled.GroupName);
                structure.ApplyDefaultsToModel();
                // Only the group name is set in the structure defaults, so ID and depth keep
                // structure 2's own values.
                Assert.Equal(("Elm St", "CB-102", 4.5), (structure.GroupName, structure.ExternalUniqueID, structure.StructureDepth));
                program.NoErrors();
            }
            TestProgram.Open(db, Providers);
            var pipe = new DrainagePipe();
            pipe.ApplyDefaultsToModel();
            // Reopened with a new pipe, the pipe defaults apply, including the lookup's ID 5.
            Assert.Equal(("Outfall 4", 5), (pipe.GroupName, pipe.Material.ID));
        }

        /// <summary>Previous and next step along the road to the neighbouring structures by mile point, passing a custom point with a structure's ID; the one stepped to is edited and saved.</summary>
        [Fact]
        public void PreviousAndNextStepAlongTheRoadToTheNeighbouringStructures()
        {
            var db = TestDatabase.Sample();
            // A custom point, layer type 1000 as in the custom point test above, with asset ID 1
            // like structure 1. It sits on road 1002 at 0.763, between structures 2 and 3.
            DALUtils.Inline.ExecuteNonQuery(db, "INSERT INTO [Network.PointReference] (MeasurePoint, AssetID, LayerTypeID, CorridorID, IsDeleted) VALUES (@MP, 1, @Layer, 1002, 0)",
                "@MP", 0.763, "@Layer", 1000);
            var manager = TestProgram.Open(db, Providers);
            using (var main = TestProgram.MainWindow(manager))
            {
                main.Show();
                var window = (EntityMirrorPluginDockContent<DrainageStructure>)main.InstancePluginForm(Module("Drainage Structure"));
                manager.ActiveLayer = manager.MapLayers["TTK_Storm_DrainageStructure"];
                Select(manager, "TTK_Storm_DrainageStructure", 1);
                Button next = TestWindows.Property<Button>(window, "NextButton"), previous = TestWindows.Property<Button>(window, "PrevButton");
                Assert.Equal(("MP: 0.600", true, false), (next.Text, next.Enabled, previous.Enabled));
                Press(window, "NextButton");
                // On road 1002, structures 1, 2 and 3 sit at 0.200, 0.600 and 1.300. From 2, Next
                // reads 1.300, skipping the custom point at 0.763.
                Assert.Equal((2, "MP: 1.300", "MP: 0.200"), (window.DataManager.CurrentEntity.ID, next.Text, previous.Text));
                Press(window, "NextButton");
                // Structure 3 is the last on the road, so Next is disabled.
                Assert.Equal((3, false), (window.DataManager.CurrentEntity.ID, next.Enabled));
                Press(window, "PrevButton");
                window.DataManager.CurrentEntity.GroupName = "Oak St north";
                Click(window, "SaveButton_Click");
                main.Close();
            }
            Assert.Equal("Oak St north", Scalar(new SQLiteConnectionInfo(db.Database), "SELECT GroupName FROM [Stormwater01.DrainageStructure] WHERE ID = 2"));
        }

        /// <summary>A structure that came from the office, deleted in the window, stays as a row flagged deleted for the office, without its shape, and is no longer stepped to.</summary>
        [Fact]
        public void AStructureFromTheOfficeDeletedInTheWindowIsKeptFlaggedDeletedForTheOffice()
        {
            var db = TestDatabase.Sample();
            // Structure 3 is deleted in the first session. The second session selects 2 and
            // expects Next disabled, since 3 can no longer be stepped to.
            foreach (var id in new[] { 3, 2 })
            {
                // Each session opens its own connection to the same file.
                var manager = TestProgram.Open(new SQLiteConnectionInfo(db.Database), Providers);
                using (var main = TestProgram.MainWindow(manager))
                {
                    main.Show();
                    var window = (EntityMirrorPluginDockContent<DrainageStructure>)main.InstancePluginForm(Module("Drainage Structure"));
                    manager.ActiveLayer = manager.MapLayers["TTK_Storm_DrainageStructure"];
                    Select(manager, "TTK_Storm_DrainageStructure", id);
                    if (id == 3)
                        Click(window, "_AssetContent_DeleteLocationRequested");
                    else
                        Assert.False(TestWindows.Property<Button>(window, "NextButton").Enabled);
                    main.Close();
                }
            }
            var reopened = new SQLiteConnectionInfo(db.Database);
            // A structure from the office keeps its row, flagged deleted for the office, while its
            // shape is removed.
            Assert.Equal(1L, Convert.ToInt64(Scalar(reopened, "SELECT IsDeleted FROM [Stormwater01.DrainageStructure] WHERE ID = 3")));
            Assert.Equal(0L, Convert.ToInt64(Scalar(reopened, "SELECT COUNT(*) FROM TTK_Storm_DrainageStructure_FEA WHERE ID = 3")));
        }
    }
}
