using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALRINOR.Common.WinForms.EntityMirroring;
using DALRINOR.Entity.View.WinForms;
using DALRINOR.WinForms.Controls;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.Forms;
using VELVATEC.Roadsoft.Shared.Forms.EntityMirroring;
using VisualHint.SmartPropertyGrid;
using TatukGIS.NDK;
using VELVATEC.LDC.PavementMark.Linear;
using VELVATEC.PavementMark.Shared.Linear;
using VELVATEC.PavementMark.Shared.Linear.Forms;
using VELVATEC.Roadsoft.PavementMark.OM.Linear;
using DALRINOR.LDC.Sidewalk;
using DALRINOR.LDC.Sidewalk.Controls;
using DALRINOR.LDC.Sidewalk.Forms;
using DALRINOR.Roadsoft.Sidewalk.OM.PCL;
using Xunit;
using DALUtils = VELVATEC.Common.DB.DALUtils;
using Inspection = VELVATEC.Roadsoft.PavementMark.OM.Linear.Inspection;
using SidewalkInspection = DALRINOR.Roadsoft.Sidewalk.OM.PCL.Inspection;

namespace LDC.Tests
{
    /// <summary>The linear pavement marking and sidewalk modules' jobs, from the main window on the sample database.</summary>
    public class LinearSidewalkTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// The main window with a module window open. The newest dialog is answered from a timer by the queued answers; any
        /// other dialog is cancelled and, like an error the window shows, recorded in Errors.
        /// </summary>
        sealed class ModuleWindow : IDisposable
        {
            public readonly SQLiteConnectionInfo Db = TestDatabase.Sample();
            public readonly LDCManager Manager;
            public readonly MainForm Main;
            public readonly PluginDockContent Window;
            public readonly List<string> Errors = new List<string>();
            readonly Queue<Func<Form, bool>> _Answers = new Queue<Func<Form, bool>>();
            readonly Timer _Timer = new Timer { Interval = 100 };
            readonly ErrorListener _Listener;

            public ModuleWindow(IPluginManager plugin)
            {
                _Listener = new ErrorListener(Errors);
                Trace.Listeners.Add(_Listener);
                Manager = TestProgram.Open(Db);
                Main = TestProgram.MainWindow(Manager, plugin);
                Main.Show();
                _Timer.Tick += (s, e) => AnswerDialogs();
                _Timer.Start();
                try
                {
                    Window = Main.InstancePluginForm(plugin.ImplementsModule());
                    Application.DoEvents();
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Join("\n", Errors), ex);
                }
            }

            public T Get<T>(string field) => Field<T>(Window, field);

            public LDCSqlMapLayer Layer(RoadsoftLayerType type) => (LDCSqlMapLayer)Manager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(type)];

            public void Answer(Func<Form, bool> answer) => _Answers.Enqueue(answer);

            public void Answer(DialogResult result) => Answer(f => { f.DialogResult = result; return true; });

            public void AnswerOk(string title) => Answer(f => f.Text == title && (f.DialogResult = DialogResult.OK) == DialogResult.OK);

            public void Click(string handler, object target = null)
            {
                target = target ?? Window;
                var type = target.GetType();
                while (type.GetMethod(handler, Any) == null)
                    type = type.BaseType;
                var method = type.GetMethod(handler, Any);
                method.Invoke(target, new object[] { null, method.GetParameters()[1].ParameterType == typeof(EventArgs) ? EventArgs.Empty : null });
                Application.DoEvents();
            }

            /// <summary>Puts the emulated GPS (running, as the GPS emulator window sets it) at a point of the given framework segment, a fraction along it.</summary>
            public void GpsAt(int fwSegID, double along, double course = 90)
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
                Manager.IsGPSRunning = true;
                var compose = Type.GetType("DALRINOR.GPS.NmeaSentence, DALRINOR.GPS").GetMethod("Compose", Any);
                foreach (var sentence in (string[])compose.Invoke(null, new object[] { DateTime.UtcNow, true, lat, lon, course, 20.0 }))
                    typeof(DALRINOR.GPS.GPS).GetMethod("ReceiveEmulatedSentence", Any).Invoke(gps, new object[] { sentence });
                Application.DoEvents();
            }

            void AnswerDialogs()
            {
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (form == null)
                    return;
                if (_Answers.Count > 0 && _Answers.Peek()(form))
                {
                    _Answers.Dequeue();
                    return;
                }
                Errors.Add("dialog: " + form.Text + " " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
                form.DialogResult = DialogResult.Cancel;
            }

            public void NoErrors() => Assert.True(Errors.Count == 0, string.Join("\n", Errors));

            public void Dispose()
            {
                Main.Close();
                Main.Dispose();
                _Timer.Stop();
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

        static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, Any).GetValue(target);

        static object Scalar(SQLiteConnectionInfo db, string sql, params object[] args) => DALUtils.Inline.GetScalar(db, sql, args);

        static string Marks(SQLiteConnectionInfo db, int segment) => string.Join(",", DALUtils.Inline.GetDataTable(db,
            "SELECT MarkType FROM LMARK_Linear WHERE Segment = @ID ORDER BY LtoROffset", "@ID", segment).Rows.Cast<System.Data.DataRow>().Select(r => r[0]));

        static long Count(SQLiteConnectionInfo db, string sql, params object[] args) => Convert.ToInt64(Scalar(db, sql, args));

        [Fact]
        public void LinearSelectingASegmentOnTheMapLoadsItsMarks()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                var layer = w.Layer(RoadsoftLayerType.LinearPavementMarking);
                layer.SelectShape(1, true);
                Application.DoEvents();
                var data = w.Get<LinearMarkDataManager>("_LinearMarkDataManager");

                Assert.Equal(1, data.CurrentSegment.ID);
                Assert.Equal(3, data.MarkList.Count);
                Assert.True(w.Manager.IsSelectionLocked);
                w.Click("ButtonSegment2_Click");
                Assert.Equal(2, data.CurrentSegment.ID);
                w.Click("ButtonSegment1_Click");
                Assert.Equal(1, data.CurrentSegment.ID);

                w.GpsAt(2, 0.5);
                Assert.Equal(1, data.CurrentSegment.ID);
                w.Window.GetType().GetMethod("ToggleSegmentLock", Any).Invoke(w.Window, null);
                Assert.False(w.Manager.IsSelectionLocked);
                w.GpsAt(2, 0.6);
                Assert.Equal(2, data.CurrentSegment.ID);
                Assert.Equal(2, layer.SelectedUIDs.Single());
                w.NoErrors();
            }
        }

        [Fact]
        public void LinearSplitAtTheGpsIsAdjustedDeletedAndAllSplitsDeleted()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                var data = w.Get<LinearMarkDataManager>("_LinearMarkDataManager");
                w.GpsAt(1, 0.25);
                w.GpsAt(1, 0.3);
                Assert.Equal(1, data.CurrentSegment.ID);
                w.AnswerOk("Split Segment");
                w.Click("SplitButton_Click");

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                const string parts = "SELECT COUNT(*) FROM LMARK_LinearSegment WHERE FWSegID = 1";
                Assert.Equal(2, Count(saved, parts));
                int added = Convert.ToInt32(Scalar(saved, "SELECT MAX(ID) FROM LMARK_LinearSegment"));
                double split = Convert.ToDouble(Scalar(saved, "SELECT BMP FROM LMARK_LinearSegment WHERE ID = @ID", "@ID", added));
                Assert.Equal(Convert.ToDouble(Scalar(saved, "SELECT EMP FROM LMARK_LinearSegment WHERE ID = 1")), split, 3);
                Assert.Equal(0.3, split, 1);
                Assert.Equal(3, Count(saved, "SELECT COUNT(*) FROM LMARK_Linear WHERE Segment = @ID", "@ID", added));
                Assert.Equal(3, Count(saved, "SELECT COUNT(*) FROM TTK_PMarkL_FEA"));

                w.GpsAt(1, 0.45);
                Assert.Equal(added, data.CurrentSegment.ID);
                w.Answer(f => f.Text == "Adjust Split" && (SetAndOk(f, 0.5m)));
                w.Click("AdjustButton_Click");
                Assert.Equal(0.5, Convert.ToDouble(Scalar(saved, "SELECT EMP FROM LMARK_LinearSegment WHERE ID = 1")), 3);
                Assert.Equal(0.5, Convert.ToDouble(Scalar(saved, "SELECT BMP FROM LMARK_LinearSegment WHERE ID = @ID", "@ID", added)), 3);

                w.Answer(DialogResult.Yes);
                w.Click("DeleteButton_Click");
                Assert.Equal(1, Count(saved, parts));
                Assert.Equal(1.0, Convert.ToDouble(Scalar(saved, "SELECT EMP - BMP FROM LMARK_LinearSegment WHERE FWSegID = 1")), 3);

                w.AnswerOk("Split Segment");
                w.Click("SplitButton_Click");
                Assert.Equal(2, Count(saved, parts));
                w.Answer(DialogResult.Yes);
                w.Click("_DeleteAllButton_Click");
                Assert.Equal(1, Count(saved, parts));
                Assert.Equal(0, Count(saved, "SELECT COUNT(*) FROM LMARK_Linear l JOIN LMARK_LinearSegment s ON s.ID = l.Segment WHERE s.FWSegID = 1"));
                Assert.Equal(2, Count(saved, "SELECT COUNT(*) FROM TTK_PMarkL_FEA"));
                w.NoErrors();
            }
        }

        static bool SetAndOk(Form form, decimal milepoint)
        {
            form.Controls.OfType<NumericUpDown>().Single().Value = milepoint;
            form.DialogResult = DialogResult.OK;
            return true;
        }

        [Fact]
        public void LinearSplitCancelledOrDeleteOnAnUnsplitSegmentChangesNothing()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                w.GpsAt(1, 0.25);
                w.GpsAt(1, 0.3);
                Assert.False(w.Manager.IsSelectionLocked);
                w.Answer(f => f.Text == "Split Segment" && (f.DialogResult = DialogResult.Cancel) == DialogResult.Cancel);
                w.Click("SplitButton_Click");
                w.Click("DeleteButton_Click");
                w.Click("AdjustButton_Click");

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                Assert.Equal(1, Count(saved, "SELECT COUNT(*) FROM LMARK_LinearSegment WHERE FWSegID = 1"));
                Assert.Equal(2, Count(saved, "SELECT COUNT(*) FROM TTK_PMarkL_FEA"));
                Assert.Equal(3, Count(saved, "SELECT COUNT(*) FROM LMARK_Linear WHERE Segment = 1"));
                Assert.True(w.Manager.IsSelectionLocked);
                w.NoErrors();
            }
        }

        [Fact]
        public void LinearMarksCollectedOnASegmentAreSavedInTheirOrderAndType()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.LinearPavementMarking).SelectShape(1, true);
                Application.DoEvents();
                var form = w.Get<LinearMarkDataCollectForm>("_LinearMarkDataCollectForm");
                var saved = new SQLiteConnectionInfo(w.Db.Database);

                form.AddMarkByOrder(3);
                Assert.Equal("3,1,3,4", Marks(saved, 1));
                w.Click("InvertOrderPerspectiveButton_Click", form);
                Assert.Equal("4,3,1,3", Marks(saved, 1));

                w.Click("SmartPropertyGrid_PropertyButtonClicked", form);
                var picker = Application.OpenForms.OfType<EditMarkTypeForm>().Single();
                picker.Controls.Find("_AddNewFlowLayoutPanel", true).Single().Controls.OfType<Button>()
                    .Single(b => (b.Tag as LinearMarkType)?.ID == 2).PerformClick();
                w.Click("SaveButton_Click", form);
                Assert.Equal("4,2,1,3", Marks(saved, 1));

                w.Click("ButtonSegment2_Click");
                w.Click("UseLastMarksButton_Click", form);
                Assert.Equal("3,1,3,4", Marks(saved, 2));

                w.Answer(DialogResult.Yes);
                w.Click("_SetToNoneButton_Click", form);
                Assert.Equal(0, Count(saved, "SELECT COUNT(*) FROM LMARK_Linear WHERE Segment = 2"));
                Assert.Equal((int)MarkingStatus.None, Count(saved, "SELECT MarkingStatus FROM LMARK_LinearSegment WHERE ID = 2"));
                w.NoErrors();
            }
        }

        [Fact]
        public void LinearInspectionIsCreatedAndEditedForTheFrameworkSegment()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.LinearPavementMarking).SelectShape(2, true);
                Application.DoEvents();
                var data = w.Get<LinearMarkDataManager>("_LinearMarkDataManager");
                var conditions = VELVATEC.Roadsoft.PavementMark.OM.Lookups.ConditionLookup;
                using (var create = new CreateInspectionForm(data, data.CurrentSegment))
                {
                    var inspection = Field<Inspection>(create, "_Inspection");
                    w.Answer(DialogResult.OK);
                    w.Click("_SaveButton_Click", create);
                    Assert.Equal(0, Count(w.Db, "SELECT COUNT(*) FROM LMARK_Inspection"));
                    inspection.Inspector = "Crew 7";
                    inspection.Condition = conditions.GetByID(3);
                    inspection.Memo = "Faded centre line";
                    w.Click("_SaveButton_Click", create);
                }
                var saved = new SQLiteConnectionInfo(w.Db.Database);
                Assert.Equal("Crew 7", Scalar(saved, "SELECT Inspector FROM LMARK_Inspection WHERE FWSegID = 2 AND Condition = 3 AND Memo = 'Faded centre line'"));

                var stored = Inspection.Retrieve(data.CurrentSegment).Single();
                using (var edit = new CreateInspectionForm(data, data.CurrentSegment, stored))
                {
                    stored.Condition = conditions.GetByID(1);
                    w.Click("_SaveButton_Click", edit);
                }
                Assert.Equal(1, Count(saved, "SELECT Condition FROM LMARK_Inspection WHERE FWSegID = 2"));
                w.NoErrors();
            }
        }

        [Fact]
        public void LinearProjectOfTheSegmentIsEditedAndCompleted()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.LinearPavementMarking).SelectShape(1, true);
                Application.DoEvents();
                var data = w.Get<LinearMarkDataManager>("_LinearMarkDataManager");
                var projects = new ProjectForm(data);
                projects.GetType().GetMethod("PopulateSmartPropertyGrid", Any, null, Type.EmptyTypes, null).Invoke(projects, null);
                var project = Field<Dictionary<int, Project>>(projects, "_ProjectsByEditLink").Values.Single();
                Assert.Equal("Restripe Main St", project.ShortDesc);

                using (var edit = new EditProject(data, project))
                {
                    project.ShortDesc = "Restripe Main St centre line";
                    w.Click("_SaveButton_Click", edit);
                }
                using (var complete = new CompleteProjectForm(project))
                {
                    project.ActualCost = 3980;
                    w.Click("ApplyButton_Click", complete);
                }
                var saved = new SQLiteConnectionInfo(w.Db.Database);
                Assert.Equal("Restripe Main St centre line", Scalar(saved, "SELECT ShortDesc FROM LMARK_Project WHERE ID = 1"));
                Assert.Equal(3980, Convert.ToDecimal(Scalar(saved, "SELECT ActualCost FROM LMARK_Project WHERE ID = 1")));
                Assert.Equal(DateTime.Today, Convert.ToDateTime(Scalar(saved, "SELECT CompletionDate FROM LMARK_Project WHERE ID = 1")).Date);
                w.NoErrors();
            }
        }

        [Fact]
        public void LinearSettingsFromTheMainWindowsDefaultsCommandAreSavedToTheSettingsFile()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                bool feet = !LinearMarkSettings.ReferenceIsFeet;
                w.Answer(f =>
                {
                    if (!(f is VELVATEC.PavementMark.Shared.WinForms.LinearMarkSettingsForm))
                        return false;
                    f.Controls.OfType<CheckBox>().Single(c => c.Text == "Reference distances in feet").Checked = feet;
                    f.Controls.OfType<NumericUpDown>().Single().Value = 1.25m;
                    f.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                    return true;
                });
                Field<ToolStripMenuItem>(w.Main, "_DefaultsMarkingMenuItem").PerformClick();
                Application.DoEvents();

                string file = System.IO.Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "user.config", System.IO.SearchOption.AllDirectories)
                    .Where(f => System.IO.File.ReadAllText(f).Contains("ReferenceMilepoint")).OrderBy(System.IO.File.GetLastWriteTimeUtc).Last();
                var settings = System.Xml.Linq.XDocument.Load(file).Descendants("setting").GroupBy(e => (string)e.Attribute("name")).ToDictionary(g => g.Key, g => g.Last().Value.Trim());
                Assert.Equal(feet.ToString(), settings["ReferenceIsFeet"]);
                Assert.Equal(1.25, double.Parse(settings["ReferenceMilepoint"], System.Globalization.CultureInfo.InvariantCulture));
                w.NoErrors();
            }
        }

        [Fact]
        public void LinearMarkTypesAreReorderedByDragAndDrop()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                var saved = new SQLiteConnectionInfo(w.Db.Database);
                var types = VELVATEC.Roadsoft.PavementMark.OM.Lookups.LinearMarkTypeLookup;
                using (var order = new EditDisplayOrderForm(types))
                {
                    order.Show();
                    Application.DoEvents();
                    var buttons = Field<Dictionary<Button, IOrderable>>(order, "_ButtonMap");
                    order.GetType().GetField("_CurrentlyDraggedButton", Any).SetValue(order, buttons.Single(b => b.Value.ID == 4).Key);
                    order.GetType().GetField("_CurrentDropLocationButton", Any).SetValue(order, buttons.Single(b => b.Value.ID == 1).Key);
                    w.Click("OrderableButtonLayoutPanel_DragDrop", order);
                    w.Click("_SaveButton_Click", order);
                }
                w.NoErrors();
                Assert.Equal("4,1,2,3", string.Join(",", DALUtils.Inline.GetDataTable(saved, "SELECT ID FROM LMARK_LinearType WHERE ID <= 4 ORDER BY DisplayPriority")
                    .Rows.Cast<System.Data.DataRow>().Select(r => r[0])));
                w.NoErrors();
            }
        }

        [Fact]
        public void SidewalkSplitAtTheGpsAndSavedWithCtrlEnter()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                var data = Field<SidewalkApp>(w.Window, "_App").DataManager;
                w.GpsAt(3, 0.5);
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(1, true);
                Application.DoEvents();
                w.AnswerOk("Split Sidewalk");
                w.Click("_SplitButton_Click");

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                w.NoErrors();
                Assert.Equal(2, Count(saved, "SELECT COUNT(*) FROM [dbo.Sidewalk] WHERE FWSegID = 3"));
                int added = Convert.ToInt32(Scalar(saved, "SELECT MAX(ID) FROM [dbo.Sidewalk]"));
                double split = Convert.ToDouble(Scalar(saved, "SELECT EMP FROM [dbo.Sidewalk] WHERE ID = 3"));
                Assert.Equal(0.5, split, 1);
                Assert.Equal(split, Convert.ToDouble(Scalar(saved, "SELECT BMP FROM [dbo.Sidewalk] WHERE ID = @ID", "@ID", added)), 3);
                Assert.Equal(1, Count(saved, "SELECT COUNT(*) FROM TTK_Sidewalk_FEA WHERE ID = @ID", "@ID", added));
                Assert.Equal(added, data.CurrentSidewalk.ID);

                data.CurrentSidewalk.Memo = "Heaved near the hydrant";
                data.GetType().GetMethod("_LDCManager_ShortCutKeyEvent", Any).Invoke(data,
                    new object[] { null, new ShortCutKeyEventArgs("SidewalkModuleDockParent", new KeyEventArgs(Keys.Control | Keys.Return)) });
                Assert.Equal("Heaved near the hydrant", Scalar(saved, "SELECT Memo FROM [dbo.Sidewalk] WHERE ID = @ID", "@ID", added));
                w.NoErrors();
            }
        }

        [Fact]
        public void SidewalkLocatedFromTheGpsIsStoredWithItsShape()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                w.GpsAt(3, 0.3);
                w.Answer(f =>
                {
                    if (!(f is MapLineAddEditForm))
                        return false;
                    var side = Field<ComboBox>(f, "_Side");
                    side.SelectedItem = side.Items.Cast<object>().Single(i => i.ToString() == "Left");
                    Field<NumericUpDown>(f, "_BottomMP").Value = 0.2m;
                    Field<NumericUpDown>(f, "_TopMP").Value = 0.6m;
                    Field<Button>(f, "_OKButton").PerformClick();
                    return true;
                });
                w.Click("_AddButton_Click");
                w.NoErrors();

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                var added = Convert.ToInt32(Scalar(saved, "SELECT ID FROM [dbo.Sidewalk] WHERE FWSegID = 3 AND Side = @Left", "@Left", (int)SideOfStreetOffset.Left));
                Assert.Equal(0.2, Convert.ToDouble(Scalar(saved, "SELECT BMP FROM [dbo.Sidewalk] WHERE ID = @ID", "@ID", added)), 3);
                Assert.Equal(0.6, Convert.ToDouble(Scalar(saved, "SELECT EMP FROM [dbo.Sidewalk] WHERE ID = @ID", "@ID", added)), 3);
                Assert.Equal(1, Count(saved, "SELECT COUNT(*) FROM TTK_Sidewalk_FEA WHERE ID = @ID", "@ID", added));
                Assert.Equal(added, Field<SidewalkApp>(w.Window, "_App").DataManager.CurrentSidewalk.ID);
            }
        }

        [Fact]
        public void SidewalkEditAndItsObstructionsAreSaved()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                var data = Field<SidewalkApp>(w.Window, "_App").DataManager;
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(2, true);
                Application.DoEvents();
                Assert.Equal(4, data.CurrentSidewalk.ID);
                data.CurrentSidewalk.Width = 6;
                Assert.True(w.Get<Button>("_SaveButton").Enabled);
                w.Click("_SaveButton_Click");

                var obstructions = w.Get<ObstructionForm>("_ObstructionForm");
                var values = Field<ComboBox>(obstructions, "_Values");
                foreach (var name in new[] { "Utility pole", "Heaved slab" })
                {
                    values.SelectedItem = values.Items.Cast<ObstructionLookupValue>().Single(v => v.Description == name);
                    Field<Button>(obstructions, "_AddButton").PerformClick();
                }
                var list = Field<ListBox>(obstructions, "_List");
                list.SelectedItem = list.Items.Cast<object>().Single(o => o.ToString() == "Utility pole");
                Field<Button>(obstructions, "_RemoveButton").PerformClick();

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                Assert.Equal(6, Convert.ToDouble(Scalar(saved, "SELECT Width FROM [dbo.Sidewalk] WHERE ID = 4")));
                Assert.Equal(1, Count(saved, "SELECT IsUpdated FROM [dbo.Sidewalk] WHERE ID = 4"));
                Assert.Equal("Heaved slab", Scalar(saved, "SELECT GROUP_CONCAT(z.Description) FROM [dbo.Sidewalk_Obstruction] o " +
                    "JOIN [dbo.zlkSidewalk_Obstruction] z ON z.Code = o.ObstructionID WHERE o.SidewalkID = 4 AND IFNULL(o.IsDeleted, 0) = 0"));
                Assert.Equal(new[] { "Heaved slab" }, list.Items.Cast<object>().Select(o => o.ToString()));
                w.NoErrors();
            }
        }

        [Fact]
        public void SidewalkDefaultsEditedFromTheMainWindowAreSavedAndApplied()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                var data = Field<SidewalkApp>(w.Window, "_App").DataManager;
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(1, true);
                Application.DoEvents();
                w.Answer(f =>
                {
                    if (!(f is DefaultValuesDockContent editor))
                        return false;
                    var defaults = (SidewalkDefaults)editor.Defaultable;
                    defaults.UseDefaults = true;
                    defaults.Width = 7;
                    defaults.Contractor = "Curb & Walk Co.";
                    f.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == "Save").PerformClick();
                    return true;
                });
                Field<ToolStripMenuItem>(w.Main, "_DefaultsSidewalkMenuItem").PerformClick();
                Application.DoEvents();

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                Assert.Equal("Curb & Walk Co.", Scalar(saved, "SELECT Contractor FROM [dbo.Sidewalk_Defaults] WHERE UseDefaults = 1 AND Width = 7"));
                w.Answer(DialogResult.Yes);
                ((ToolStripMenuItem)w.Window.GetType().GetProperty("ApplyDefaultsMenuItem", Any).GetValue(w.Window)).PerformClick();
                Assert.Equal(7, Convert.ToDouble(Scalar(saved, "SELECT Width FROM [dbo.Sidewalk] WHERE ID = 3")));
                Assert.Equal("Curb & Walk Co.", Scalar(saved, "SELECT Contractor FROM [dbo.Sidewalk] WHERE ID = 3"));
                Assert.Equal(5, Convert.ToDouble(Scalar(saved, "SELECT Width FROM [dbo.Sidewalk] WHERE ID = 4")));
                w.NoErrors();
            }
        }

        [Fact]
        public void SidewalkPhotoAddedInTheDocumentsIsStoredForTheSidewalk()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                System.IO.Directory.CreateDirectory(w.Manager.FileStoreDirectory);
                string photo = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(w.Db.Database), "heaved slab.jpg");
                using (var image = new System.Drawing.Bitmap(40, 30))
                    image.Save(photo, System.Drawing.Imaging.ImageFormat.Jpeg);
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(1, true);
                Application.DoEvents();
                var docs = (DocsForm)w.Window.GetType().GetProperty("DocsForm", Any).GetValue(w.Window);
                typeof(DocsForm).GetMethod("AddItems", Any, null, new[] { typeof(string[]) }, null).Invoke(docs, new object[] { new[] { photo } });
                Field<SidewalkApp>(w.Window, "_App").DataManager.UpdateFeature();

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                Assert.Equal("heaved slab.jpg", Scalar(saved, "SELECT s.OriginalFileName FROM FS_FileStore s JOIN FS_Features f ON f.FSID = s.ID " +
                    "WHERE f.ModuleID = @Module AND f.FeatureID = 3", "@Module", RoadsoftModuleType.Sidewalk.ID));
                Assert.Equal(1, Count(saved, "SELECT IsUpdated FROM [dbo.Sidewalk] WHERE ID = 3"));
                w.NoErrors();
            }
        }

        [Fact]
        public void SidewalkSelectingOnTheMapLoadsIt()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                var data = Field<SidewalkApp>(w.Window, "_App").DataManager;
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(1, true);
                Application.DoEvents();
                Assert.Equal(3, data.CurrentSidewalk.ID);
                Assert.False(data.CurrentSidewalk.IsDirty);
                Assert.Equal(1002, data.CurrentItem.PRNo.PRNo);

                var right = w.Get<NextPrevControl>("_RightSidewalkControl");
                var left = w.Get<NextPrevControl>("_LeftSidewalkControl");
                Assert.False(Field<Button>(right, "_PreviousSidewalkButton").Enabled);
                Assert.False(Field<Button>(left, "_SelectedSidewalkButton").Enabled);
                w.Click("_NextSidewalkButton_Click", right);
                Assert.Equal(4, data.CurrentSidewalk.ID);
                Assert.False(Field<Button>(right, "_NextSidewalkButton").Enabled);
                w.Click("_PreviousSidewalkButton_Click", right);
                Assert.Equal(3, data.CurrentSidewalk.ID);
                w.NoErrors();
            }
        }

        static ActivityContent<T> Activities<T>(ModuleWindow w) where T : DALRINOR.Common.DB.PCL.IRoadsoftActivity<T>, new() =>
            w.Get<Dictionary<string, BindingDockContent>>("_Forms").Values.OfType<ActivityContent<T>>().Single();

        static PropertyEnumerator Row(ModelListContentBase content, string label)
        {
            PropertyEnumerator found = null;
            foreach (var row in (VisualHint.SmartPropertyGrid.PropertyGrid)content.GetType().GetProperty("SmartPropertyGrid", Any).GetValue(content))
                if (row.Property?.DisplayName == label)
                    found = row;
            return found;
        }

        static bool SaveModel<T>(Form form, Action<T> edit)
        {
            if (!(form is ModelAddEditWindow window))
                return false;
            edit((T)window.BindingContext);
            form.Controls.OfType<ModelEditControl>().Single().Controls.OfType<FlowLayoutPanel>().Single()
                .Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
            return true;
        }

        [Fact]
        public void SidewalkInspectionIsAddedEditedAndDeleted()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(1, true);
                Application.DoEvents();
                var content = Activities<SidewalkInspection>(w);
                w.Answer(f => SaveModel<SidewalkInspection>(f, i => { i.ConditionID = 2; i.Memo = "Cracked slab"; }));
                w.Click("AddButton_Click", content);
                var saved = new SQLiteConnectionInfo(w.Db.Database);
                const string stored = "SELECT Memo FROM [dbo.Sidewalk_Inspection] WHERE SidewalkID = 3 AND ConditionID = 2 AND IFNULL(IsDeleted, 0) = 0";
                Assert.Equal("Cracked slab", Scalar(saved, stored));

                w.Answer(f => SaveModel<SidewalkInspection>(f, i => i.Memo = "Cracked slab, trip hazard"));
                typeof(ModelListContent<SidewalkInspection>).GetMethod("_SmartPropertyGrid_PropertyButtonClicked", Any)
                    .Invoke(content, new object[] { null, new PropertyButtonClickedEventArgs(Row(content, "Memo")) });
                Application.DoEvents();
                Assert.Equal("Cracked slab, trip hazard", Scalar(new SQLiteConnectionInfo(w.Db.Database), stored));
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(2, true);
                Application.DoEvents();
                Assert.Null(Row(content, "Memo"));
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(1, true);
                Application.DoEvents();
                Assert.Equal("Cracked slab, trip hazard", Row(content, "Memo").Property.Value.GetValue());

                w.Answer(DialogResult.Yes);
                ((System.Windows.Input.ICommand)Row(content, "Delete Inspection...").Property.Tag).Execute(null);
                Application.DoEvents();
                Assert.Null(Row(content, "Memo"));
                Assert.Equal(0, Count(new SQLiteConnectionInfo(w.Db.Database), "SELECT COUNT(*) FROM [dbo.Sidewalk_Inspection] WHERE IFNULL(IsDeleted, 0) = 0"));
                w.NoErrors();
            }
        }

        [Fact]
        public void SidewalkWorkOrderCoversTheSidewalkItIsAddedFor()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(2, true);
                Application.DoEvents();
                var content = Activities<WorkOrder>(w);
                w.Answer(f => f is ModelAddEditWindow && (f.DialogResult = DialogResult.Cancel) == DialogResult.Cancel);
                w.Click("AddButton_Click", content);
                w.Answer(f => SaveModel<WorkOrder>(f, o => { o.Description = "Grind heaved joint"; o.AssignedTo = "Crew 7"; }));
                w.Click("AddButton_Click", content);

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                Assert.Equal(1, Count(saved, "SELECT COUNT(*) FROM [dbo.Sidewalk_WorkOrder]"));
                Assert.Equal("Grind heaved joint", Scalar(saved, "SELECT o.Description FROM [dbo.Sidewalk_WorkOrder] o " +
                    "JOIN [dbo.Sidewalk_WOSidewalk] i ON i.WOItemID = o.ID WHERE i.SidewalkID = 4 AND o.AssignedTo = 'Crew 7'"));
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(1, true);
                Application.DoEvents();
                Assert.Null(Row(content, "Description"));
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(2, true);
                Application.DoEvents();
                Assert.Equal("Grind heaved joint", Row(content, "Description").Property.Value.GetValue());
                w.NoErrors();
            }
        }
    }
}
