using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Sign;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using Xunit;
using TatukGIS.NDK;
using DALUtils = VELVATEC.Common.DB.DALUtils;

namespace LDC.Tests
{
    /// <summary>The sign module's jobs, from the main window's sign window on the sample database.</summary>
    public class SignTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// The main window with the sign window open. Dialogs the jobs open are answered from a timer by the queued answers;
        /// any other dialog is cancelled and, like an error the window shows, recorded in Errors.
        /// </summary>
        sealed class SignWindow : IDisposable
        {
            public readonly SQLiteConnectionInfo Db = TestDatabase.Sample();
            public readonly LDCManager Manager;
            public readonly MainForm Main;
            public readonly SignModuleDockParent Window;
            public readonly List<string> Errors = new List<string>();
            readonly List<(Func<Form, bool> Match, Action<Form> Act)> _Answers = new List<(Func<Form, bool> Match, Action<Form> Act)>();
            readonly Dictionary<Form, DateTime> _Handled = new Dictionary<Form, DateTime>();
            readonly Timer _Timer = new Timer { Interval = 100 };
            readonly ErrorListener _Listener;

            public SignWindow()
            {
                _Listener = new ErrorListener(Errors);
                Trace.Listeners.Add(_Listener);
                Manager = TestProgram.Open(Db);
                Main = TestProgram.MainWindow(Manager, new SignPluginManager());
                Main.Show();
                _Timer.Tick += (s, e) => AnswerDialogs();
                _Timer.Start();
                try
                {
                    Window = (SignModuleDockParent)Main.InstancePluginForm(RoadsoftModuleType.Sign);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Join("\n", Errors), ex);
                }
            }

            public SignDataManager Data => Field<SignDataManager>(Window, "_SignDataManager");

            public LDCSqlMapLayer Layer => (LDCSqlMapLayer)Manager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Sign)];

            /// <summary>
            /// Queues the answer to the next dialog the match accepts; the answer runs once the timer's tick is over, so that
            /// dialogs it opens in turn are answered too.
            /// </summary>
            public void Answer(Func<Form, bool> match, Action<Form> answer) => _Answers.Add((match, answer));

            public void Answer(DialogResult result) => Answer(f => true, f => f.DialogResult = result);

            /// <summary>The next dialog of the given form type is answered by the action.</summary>
            public void Answer(string formType, Action<Form> answer) => Answer(f => f.GetType().Name == formType, answer);

            public void Select(int supportID)
            {
                Layer.SelectShape(Convert.ToInt32(Scalar(Db, "SELECT UID FROM TTK_Sign_FEA WHERE ID = @ID", "@ID", supportID)), true);
                Application.DoEvents();
            }

            public void Click(string handler, object sender = null)
            {
                Window.GetType().GetMethod(handler, Any).Invoke(Window, new[] { sender, EventArgs.Empty });
                Application.DoEvents();
            }

            /// <summary>The emulated GPS reports the given point of a framework segment, a little off the road.</summary>
            public void DriveTo(int fwSegID, double percent)
            {
                var snap = (TGIS_LayerVector)Manager.GPSSnapMapLayer.TGISLayer;
                var segment = (TGIS_ShapeArc)snap.FindFirst(null, "FWSegID=" + fwSegID);
                TGIS_Point point = VELVATEC.Tatuk.TatukUtils.GetGPSPointFromMapPoint(snap.CS, segment.GetPointOnLine(percent * segment.Length(), 0));
                var gps = Manager.GPSHelper;
                if (!gps.EmulateGPS)
                {
                    gps.EmulateGPS = true;
                    gps.Start("EMU", 4800);
                }
                var compose = Type.GetType("DALRINOR.GPS.NmeaSentence, DALRINOR.GPS").GetMethod("Compose", Any);
                foreach (string sentence in (string[])compose.Invoke(null, new object[] { DateTime.UtcNow, true, point.Y + 0.00005, point.X, 90.0, 20.0 }))
                    typeof(DALRINOR.GPS.GPS).GetMethod("ReceiveEmulatedSentence", Any).Invoke(gps, new object[] { sentence });
                Application.DoEvents();
            }

            /// <summary>The map point dialog is answered with its OK button, which is enabled once the point lies on a road.</summary>
            public void AnswerMapPoint() => Answer(f => f is MapPointEdit, f =>
            {
                var ok = f.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).First(b => b.Text == "OK");
                f.DialogResult = ok.Enabled ? DialogResult.OK : DialogResult.Abort;
            });

            /// <summary>The sign library dialog is answered by picking the given code and pressing Select.</summary>
            public void AnswerLibrary(string code) => Answer(nameof(SignLibraryForm), f =>
            {
                var grid = Field<DataGridView>(f, "_SignDataGridView");
                grid.ClearSelection();
                grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == code).Selected = true;
                Call(f, "ChangeSelectedItem");
                Call(f, "_SelectSignButton_Click", null, EventArgs.Empty);
            });

            /// <summary>A dialog with a property grid is answered by setting the given rows (by row ID) and pressing Save.</summary>
            public void AnswerGrid(string formType, params (int Row, object Value)[] values) => Answer(formType, f =>
            {
                var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(f, "_SmartPropertyGrid");
                foreach (var (row, value) in values)
                    grid.FindProperty(row).Property.Value.SetValue(value);
                Call(f, "_SaveButton_Click", null, EventArgs.Empty);
            });

            public void AnswerActivity(params (int Row, object Value)[] values) => AnswerGrid("ActivityForm", values);

            void AnswerDialogs()
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!form.Modal || !form.Visible)
                        continue;
                    if (_Handled.TryGetValue(form, out DateTime since))
                    {
                        if (DateTime.Now - since > TimeSpan.FromSeconds(20))
                        {
                            Errors.Add("left open: " + form.Text);
                            form.DialogResult = DialogResult.Cancel;
                        }
                        continue;
                    }
                    _Handled[form] = DateTime.Now;
                    if (_Answers.Count > 0 && _Answers[0].Match(form))
                    {
                        var answer = _Answers[0].Act;
                        _Answers.RemoveAt(0);
                        form.BeginInvoke((Action)(() =>
                        {
                            try
                            {
                                answer(form);
                            }
                            catch (Exception ex)
                            {
                                Errors.Add("answer to " + form.Text + ": " + ex);
                                form.DialogResult = DialogResult.Cancel;
                            }
                        }));
                        continue;
                    }
                    Errors.Add("dialog: " + form.GetType().Name + " " + form.Text + " " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
                    form.DialogResult = DialogResult.Cancel;
                }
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

        static object Call(object target, string name, params object[] args) => target.GetType().GetMethod(name, Any).Invoke(target, args);

        static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, Any).GetValue(target);

        /// <summary>A click on a link row of a property grid.</summary>
        static void ClickLink(VisualHint.SmartPropertyGrid.PropertyGrid grid, int id)
        {
            var clicked = (Delegate)typeof(VisualHint.SmartPropertyGrid.PropertyGrid).GetField("HyperLinkPropertyClicked", Any).GetValue(grid);
            clicked.DynamicInvoke(grid, new VisualHint.SmartPropertyGrid.PropertyHyperLinkClickedEventArgs(grid.FindProperty(id)));
            Application.DoEvents();
        }

        /// <summary>A click on a check box row of a property grid, found by its label.</summary>
        static void Toggle(VisualHint.SmartPropertyGrid.PropertyGrid grid, string label)
        {
            foreach (var row in grid)
                if (row.Property.DisplayName == label)
                {
                    grid.GetType().GetMethod("ToggleValue", Any).Invoke(grid, new object[] { row.Property });
                    return;
                }
            throw new ArgumentException("No row " + label);
        }

        /// <summary>A click on the button of a property grid row.</summary>
        static void ClickButton(VisualHint.SmartPropertyGrid.PropertyGrid grid, int id)
        {
            var clicked = (Delegate)typeof(VisualHint.SmartPropertyGrid.PropertyGrid).GetField("PropertyButtonClicked", Any).GetValue(grid);
            clicked.DynamicInvoke(grid, new VisualHint.SmartPropertyGrid.PropertyButtonClickedEventArgs(grid.FindProperty(id)));
            Application.DoEvents();
        }

        /// <summary>A value typed in a property grid row, found by its label, committed as the grid commits an edit.</summary>
        static void Edit(VisualHint.SmartPropertyGrid.PropertyGrid grid, string label, object value)
        {
            VisualHint.SmartPropertyGrid.PropertyEnumerator row = null;
            foreach (var candidate in grid)
                if (candidate.Property.DisplayName == label)
                    row = candidate;
            row.Property.Value.SetValue(value);
            var changed = (Delegate)typeof(VisualHint.SmartPropertyGrid.PropertyGrid).GetField("PropertyChanged", Any).GetValue(grid);
            changed?.DynamicInvoke(grid, new VisualHint.SmartPropertyGrid.PropertyChangedEventArgs(row));
        }

        static void DefineTextField(DALRINOR.Common.DB.PCL.IDBSet set, string displayName) =>
            set.CustomFieldHelper.AddCustomField(new DALRINOR.Entity.Storage.CustomColumn
            {
                DisplayName = displayName,
                CustomType = DALRINOR.Common.DB.PCL.DAL.CustomType.TypeValues.First(t => t.Name == "Text")
            });

        static object Scalar(SQLiteConnectionInfo db, string sql, params object[] args) => DALUtils.Inline.GetScalar(db, sql, args);

        static long Count(SQLiteConnectionInfo db, string sql, params object[] args) => Convert.ToInt64(Scalar(db, sql, args));

        [Fact]
        public void SelectingASupportOnTheMapLoadsItAndItsSigns()
        {
            using (var sign = new SignWindow())
            {
                sign.Select(3);

                sign.NoErrors();
                Assert.Equal(3, sign.Data.CurrentSupport.ID);
                Assert.Equal(new[] { "R2-1", "W1-4" }, sign.Data.CurrentSupport.Signs.Select(s => s.MUTCDCode).OrderBy(c => c));
                Assert.Equal(3, Field<DataGridView>(sign.Window, "_SignListDataGridView").ColumnCount);
                Assert.Contains(sign.Data.CurrentSign.ID, sign.Data.CurrentSupport.Signs.Select(s => s.ID));
            }
        }
    
        [Fact]
        public void ASupportAddedAtTheGpsPointIsStoredOnTheMapAndMovesWhenAdjusted()
        {
            using (var sign = new SignWindow())
            {
                long before = Count(sign.Db, "SELECT COUNT(*) FROM SIGN_Support");
                sign.DriveTo(Convert.ToInt32(Scalar(sign.Db, "SELECT FWSegID FROM SIGN_Support WHERE ID = 3")), 0.3);
                sign.AnswerMapPoint();
                sign.Click("_AddButton_Click");

                var added = sign.Data.CurrentSupport;
                Assert.Equal(before + 1, Count(sign.Db, "SELECT COUNT(*) FROM SIGN_Support"));
                Assert.Equal(1001, added.PR.PRNo);
                double firstX = Convert.ToDouble(Scalar(sign.Db, "SELECT user_y FROM SIGN_Support WHERE ID = @ID", "@ID", added.ID));

                sign.DriveTo(Convert.ToInt32(Scalar(sign.Db, "SELECT FWSegID FROM SIGN_Support WHERE ID = 3")), 0.7);
                sign.AnswerMapPoint();
                sign.Click("_AdjustButton_Click");
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM SIGN_Support WHERE ID = @ID AND IsNew = 1 AND IsAdjusted = 1 AND user_y <> @X", "@ID", added.ID, "@X", firstX));
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM TTK_Sign_FEA WHERE ID = @ID", "@ID", added.ID));
                Assert.Equal(added.ID, sign.Data.CurrentSupport.ID);
            }
        }
    
        [Fact]
        public void SupportsArePagedAlongTheRouteSavedAndDeleted()
        {
            using (var sign = new SignWindow())
            {
                sign.Select(3);
                sign.Click("_NextSupportButton_Click");
                Assert.Equal(4, sign.Data.CurrentSupport.ID);
                sign.Click("_PreviousSupportButton_Click");
                Assert.Equal(3, sign.Data.CurrentSupport.ID);

                sign.Data.CurrentSupport.Memo = "Post leaning";
                sign.Click("_SaveButton_Click");
                sign.Select(4);
                sign.Answer(DialogResult.Yes);
                ClickLink(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SupportForm"), "_SupportSmartPropertyGrid"), -1);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal("Post leaning", Scalar(reopened, "SELECT Memo FROM SIGN_Support WHERE ID = 3"));
                Assert.Equal(1L, Count(reopened, "SELECT IsDeleted FROM SIGN_Support WHERE ID = 4"));
                Assert.Equal(0L, Count(reopened, "SELECT COUNT(*) FROM SIGN WHERE SupportID = 4"));
                Assert.Equal(0L, Count(reopened, "SELECT COUNT(*) FROM TTK_Sign_FEA WHERE ID = 4"));
                Assert.Null(sign.Data.CurrentSupport);
            }
        }
    
        [Fact]
        public void SignsAreAddedFromTheLibraryEditedMovedAndDeleted()
        {
            using (var sign = new SignWindow())
            {
                sign.Select(3);
                sign.AnswerLibrary("R1-2");
                sign.Answer(DialogResult.No);
                sign.Data.AddNewSign();
                Application.DoEvents();
                sign.NoErrors();
                int added = sign.Data.CurrentSign.ID;
                Assert.Equal("R1-2", sign.Data.CurrentSign.Mutcd.Code);

                sign.Data.CurrentSign.Memo = "New yield sign";
                sign.Click("_SaveButton_Click");
                var menu = Field<ContextMenuStrip>(sign.Window, "_SignContextMenuStrip");
                sign.Window.GetType().GetMethod("_SignContextMenuStrip_ItemClicked", Any).Invoke(sign.Window,
                    new object[] { menu, new ToolStripItemClickedEventArgs(Field<ToolStripItem>(sign.Window, "_MoveLeft")) });
                Assert.Equal(new[] { "W1-4", "R1-2", "R2-1" }, sign.Data.CurrentSupport.Signs.Select(s => s.MUTCDCode));

                sign.Data.CurrentSign = new SignDetails(sign.Data.CurrentSupport.Signs.First(s => s.MUTCDCode == "R2-1"));
                sign.Answer(DialogResult.Yes);
                ClickLink(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SignForm"), "_SignSmartPropertyGrid"), -2);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal("New yield sign", Scalar(reopened, "SELECT Memo FROM SIGN WHERE ID = @ID AND MUTCD = 'R1-2'", "@ID", added));
                Assert.Equal("W1-4,R1-2", Scalar(reopened, "SELECT signsMUTCD FROM SIGN_Support WHERE ID = 3"));
                Assert.Equal(new[] { "W1-4", "R1-2" }, new SupportDetails(3).Signs.Select(s => s.MUTCDCode));
            }
        }
    
        [Fact]
        public void TheFirstSignOnTheStripMovesOnlyRight()
        {
            using (var sign = new SignWindow())
            {
                sign.Select(3);
                var strip = Field<DataGridView>(sign.Window, "_SignListDataGridView");
                var cell = strip.GetCellDisplayRectangle(0, 0, false);
                Call(sign.Window, "_SignListDataGridView_MouseDown", strip, new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0));
                Assert.False(Field<ToolStripItem>(sign.Window, "_MoveLeft").Enabled);
                var moveRight = Field<ToolStripItem>(sign.Window, "_MoveRight");
                Assert.True(moveRight.Enabled);
                Call(sign.Window, "_SignContextMenuStrip_ItemClicked", moveRight.Owner, new ToolStripItemClickedEventArgs(moveRight));
                Application.DoEvents();
                sign.NoErrors();

                Assert.Equal(new[] { "R2-1", "W1-4", "" }, strip.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal("R2-1,W1-4", Scalar(reopened, "SELECT group_concat(MUTCD) FROM (SELECT MUTCD FROM SIGN WHERE SupportID = 3 ORDER BY Ordering DESC)"));
            }
        }

        [Fact]
        public void AnInspectionIsAddedThenEditedTheSameDayAndMarksTheSupportInspected()
        {
            using (var sign = new SignWindow())
            {
                sign.Select(3);
                var inspections = Field<object>(sign.Window, "_InspectionForm");
                sign.AnswerActivity((-7, Condition.Replace), (3, Condition.Missing), (-4, "Crew A"));
                Call(inspections, "_AddInspectionButton_Click", null, EventArgs.Empty);
                sign.Answer("ActivityForm", f =>
                {
                    Field<Inspection>(f, "_Inspection").SupportCondition = Condition.Repair;
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                Call(inspections, "_AddInspectionButton_Click", null, EventArgs.Empty);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Inspection WHERE SupportID = 3"));
                long id = Count(reopened, "SELECT ID FROM SIGN_Inspection WHERE SupportID = 3 AND SuppCond = @Cond AND sInspectors = 'Crew A'", "@Cond", (int)Condition.Repair);
                Assert.Equal(id, Count(reopened, "SELECT LastInspID FROM SIGN_Support WHERE ID = 3"));
                Assert.Equal((long)Condition.Missing, Count(reopened, "SELECT SignCond FROM SIGN_SignCond WHERE InspectID = @ID AND SignID = 3", "@ID", id));
                Assert.Equal((long)SignStatus.On, Count(reopened, "SELECT inspStatus FROM TTK_Sign_FEA WHERE ID = 3"));
            }
        }
    
        [Fact]
        public void MaintenanceIsRecordedWithTheInspectionOfThatVisit()
        {
            using (var sign = new SignWindow())
            {
                sign.Select(3);
                sign.AnswerActivity((-6, "Crew B"), (3, Lookups.WorkTypeLookup.GetByID(2)));
                sign.AnswerActivity((3, Condition.Satisfactory));
                Call(Field<object>(sign.Window, "_MaintenanceForm"), "_AddMaintenanceButton_Click", null, EventArgs.Empty);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Maint WHERE SupportID = 3 AND SignID = 3 AND WorkType = 2 AND sCrew = 'Crew B'"));
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Inspection WHERE SupportID = 3 AND sInspectors = 'Crew B'"));
            }
        }

        [Fact]
        public void AWorkOrderIsAddedAndEditedWithoutLosingItsOtherSupportsLinks()
        {
            using (var sign = new SignWindow())
            {
                sign.Select(3);
                var workOrders = Field<object>(sign.Window, "_WorkOrderListForm");
                sign.AnswerActivity((-12, "WO-7"), (-8, "Replace faded sign"), (3, Lookups.WorkTypeLookup.GetByID(2)));
                Call(workOrders, "_AddWorkOrderButton_Click", null, EventArgs.Empty);
                long id = Count(sign.Db, "SELECT ID FROM SIGN_WorkOrder WHERE UserWorkOrderID = 'WO-7'");
                DALUtils.Inline.ExecuteNonQuery(sign.Db, "INSERT INTO SIGN_WOSuppSign (WOItemID, SignID, SupportID, WorkType) VALUES (@ID, 4, 4, 2)", "@ID", id);

                sign.Answer("ActivityForm", f =>
                {
                    Field<WorkOrder>(f, "_WorkOrder").Status = StatusWorkOrder.Completed;
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                ClickLink(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(workOrders, "_SmartPropertyGrid"), (int)id);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal((long)StatusWorkOrder.Completed, Count(reopened, "SELECT Status FROM SIGN_WorkOrder WHERE ID = @ID", "@ID", id));
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_WOSuppSign WHERE WOItemID = @ID AND SupportID = 3 AND SignID = 3 AND WorkType = 2", "@ID", id));
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_WOSuppSign WHERE WOItemID = @ID AND SupportID = 4", "@ID", id));
            }
        }
    
        [Fact]
        public void SupportDefaultsFromTheDefaultsCommandAreKeptAndSetOnTheSupport()
        {
            using (var sign = new SignWindow())
            {
                bool latOffsetShown = sign.Manager.Settings.SupportFields.LatOffset;
                sign.Answer("SupportDefaultsFormDockParent", f =>
                {
                    var defaults = Field<object>(f, "_SupportDefaultsForm");
                    var model = Field<SupportDefault>(defaults, "_SupportDefault");
                    model.UseDefaults = true;
                    model.Memo = "Checked by defaults";
                    Call(defaults, "_SaveButton_Click", null, EventArgs.Empty);
                    Toggle(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(f, "_SupportFieldSettingsForm"), "_SmartPropertyGrid"), "Lateral Offset");
                    f.DialogResult = DialogResult.OK;
                });
                Field<ToolStripMenuItem>(sign.Main, "_DefaultsSupportMenuItem").PerformClick();
                Application.DoEvents();
                sign.Select(3);
                sign.Answer(DialogResult.Yes);
                sign.Click("_SetSupportToDefaultsToolStripMenuItem_Click");
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal("Checked by defaults", Scalar(reopened, "SELECT Memo FROM SIGN_Support WHERE ID = 3"));
                Assert.Equal("Checked by defaults", Scalar(reopened, "SELECT Memo FROM SIGN_SuppDef"));
                Assert.Equal(!latOffsetShown, LDCSettings.Load(LDCManager.SettingsPath).SupportFields.LatOffset);
            }
        }

        [Fact]
        public void SignDefaultsFromTheDefaultsCommandAreKeptAndSetOnTheSign()
        {
            using (var sign = new SignWindow())
            {
                bool descriptionShown = sign.Manager.Settings.SignFields.Description;
                sign.Answer("SignDefaultsFormDockParent", f =>
                {
                    var global = Field<object>(f, "_SignGlobalDefaultsForm");
                    Field<SignDefault>(global, "_SignDefault").InventoryNumber = "INV-G";
                    Call(global, "_SaveButton_Click", null, EventArgs.Empty);
                    Toggle(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(f, "_SignFieldSettingsForm"), "_SmartPropertyGrid"), "User Description");
                    f.DialogResult = DialogResult.OK;
                });
                Field<ToolStripMenuItem>(sign.Main, "_DefaultsSignMenuItem").PerformClick();
                Application.DoEvents();
                sign.Select(3);
                int signID = sign.Data.CurrentSign.ID;
                sign.Answer(DialogResult.Yes);
                sign.Click("_SetSignToDefaultsToolStripMenuItem_Click");
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal("INV-G", Scalar(reopened, "SELECT UserInvNo FROM SIGN WHERE ID = @ID", "@ID", signID));
                Assert.Equal(!descriptionShown, LDCSettings.Load(LDCManager.SettingsPath).SignFields.Description);
            }
        }
    
        [Fact]
        public void SignTypeAndCodeDefaultsFromTheModuleMenuAreSetOnSignsCodeFirst()
        {
            using (var sign = new SignWindow())
            {
                sign.Answer("SignDefaultsFormDockParent", f =>
                {
                    var type = Field<WeifenLuo.WinFormsUI.Docking.DockContent>(f, "_SignTypeDefaultsForm");
                    type.Activate();
                    Field<ComboBox>(type, "_SignDefaultComboBox").SelectedValue = SignType.Warning;
                    Field<SignTypeDefault>(type, "_SignTypeDefault").InventoryNumber = "INV-W";
                    Call(type, "_SaveButton_Click", null, EventArgs.Empty);
                    var code = Field<WeifenLuo.WinFormsUI.Docking.DockContent>(f, "_SignCodeDefaultsForm");
                    code.Activate();
                    var codes = Field<ComboBox>(code, "_SignDefaultComboBox");
                    codes.SelectedItem = codes.Items.Cast<MUTCD>().First(m => m.Code == "R2-1");
                    Field<SignCodeDefault>(code, "_SignCodeDefault").InventoryNumber = "INV-R2";
                    Call(code, "_SaveButton_Click", null, EventArgs.Empty);
                    f.DialogResult = DialogResult.OK;
                });
                sign.Click("_EditSignDefaultsToolStripMenuItem_Click");
                sign.Select(3);
                foreach (var code in new[] { "R2-1", "W1-4" })
                {
                    sign.Data.CurrentSign = new SignDetails(sign.Data.CurrentSupport.Signs.First(s => s.MUTCDCode == code));
                    sign.Answer(DialogResult.Yes);
                    sign.Click("_SetSignToDefaultsToolStripMenuItem_Click");
                }
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal("INV-R2", Scalar(reopened, "SELECT UserInvNo FROM SIGN WHERE SupportID = 3 AND MUTCD = 'R2-1'"));
                Assert.Equal("INV-W", Scalar(reopened, "SELECT UserInvNo FROM SIGN WHERE SupportID = 3 AND MUTCD = 'W1-4'"));
            }
        }

        [Fact]
        public void ASignsRetroRecordIsStartedPutInABlanketGroupAndVisuallyAssessed()
        {
            using (var sign = new SignWindow())
            {
                sign.Select(3);
                int signID = sign.Data.CurrentSign.ID;
                var retro = Field<object>(sign.Window, "_RetroForm");
                var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(retro, "_SmartPropertyGrid");
                ClickLink(grid, -1);
                sign.Answer("RetroBlanketGroupListForm", f =>
                {
                    f.GetType().GetProperty("BlanketGroup").SetValue(f, RetroBlanketGroup.GetRetroBlanketGroup(1));
                    Call(f, "_OKButton_Click", null, EventArgs.Empty);
                });
                ClickButton(grid, -7);
                sign.AnswerGrid("RetroAssessmentForm", (-8, RetroVisualProcedureType.CalibrationSigns));
                ClickLink(grid, -4);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                long retroID = Count(reopened, "SELECT ID FROM SIGN_Retro WHERE SignID = @ID AND SupportID = 3 AND BlanketGroupID = 1 AND UseBlanket = 1 AND UseVisual = 1", "@ID", signID);
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_RetroVisual WHERE RetroID = @ID", "@ID", retroID));
            }
        }
    
        [Fact]
        public void ARetroMeasurementIsTakenThenEditedAndTheMapShowsTheMeasuredStatusLegend()
        {
            using (var sign = new SignWindow())
            {
                sign.Manager.Settings.SignLegend = "Status";
                sign.Select(3);
                sign.Data.CurrentSign = new SignDetails(sign.Data.CurrentSupport.Signs.First(s => s.MUTCDCode == "R2-1"));
                Application.DoEvents();
                int signID = sign.Data.CurrentSign.ID;
                var retro = Field<object>(sign.Window, "_RetroForm");
                sign.AnswerGrid("RetroAssessmentForm", (-2, (short)20), (-3, (short)30), (-4, "RM-922"));
                Call(retro, "_AddRetroMeasurementButton_Click", null, EventArgs.Empty);
                sign.AnswerGrid("RetroAssessmentForm", (-2, (short)250));
                ClickLink(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(retro, "_SmartPropertyGrid"), -3);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                long retroID = Count(reopened, "SELECT ID FROM SIGN_Retro WHERE SignID = @ID AND SupportID = 3 AND UseMeasurement = 1", "@ID", signID);
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_RetroMeasurement WHERE RetroID = @ID AND BackgroundReading = 250 AND LegendReading = 30 AND Instrument = 'RM-922' AND IsFailed = 0", "@ID", retroID));
                Assert.Equal(2L, Count(reopened, "SELECT MeasuredStatus FROM TTK_Sign_FEA WHERE ID = 3"));
                Assert.Equal("MeasuredStatus", LDCSettings.Load(LDCManager.SettingsPath).SignLegend);
                Assert.Equal(new[] { "MeasuredStatus" }, sign.Layer.LegendManager.Select(l => l.Query.Field.Name).Distinct());
            }
        }

        [Fact]
        public void AMeasurementNeedsItsReadingsAndTheSignsAstmTypeAndALowReadingFails()
        {
            using (var sign = new SignWindow())
            {
                DALUtils.Inline.ExecuteNonQuery(sign.Db, "UPDATE SIGN SET BackgrdRetroType = 0 WHERE SupportID = 4");
                var retro = Field<object>(sign.Window, "_RetroForm");
                var seen = new List<string>();
                sign.Select(4);
                sign.Answer(f => f.Text == "Background ASTM type required", f => { seen.Add(f.Text); f.DialogResult = DialogResult.OK; });
                Call(retro, "_AddRetroMeasurementButton_Click", null, EventArgs.Empty);
                Application.DoEvents();

                sign.Select(3);
                sign.Data.CurrentSign = new SignDetails(sign.Data.CurrentSupport.Signs.First(s => s.MUTCDCode == "R2-1"));
                Application.DoEvents();
                sign.Answer("RetroAssessmentForm", f =>
                {
                    var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(f, "_SmartPropertyGrid");
                    grid.FindProperty(-3).Property.Value.SetValue((short)30);
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                    grid.FindProperty(-2).Property.Value.SetValue((short)20);
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                sign.Answer(f => f.Text == "Enter Background Reading", f => { seen.Add(f.Text); f.DialogResult = DialogResult.OK; });
                Call(retro, "_AddRetroMeasurementButton_Click", null, EventArgs.Empty);
                Application.DoEvents();
                sign.NoErrors();

                Assert.Equal(new[] { "Background ASTM type required", "Enter Background Reading" }, seen);
                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal(0L, Count(reopened, "SELECT COUNT(*) FROM SIGN_RetroMeasurement m JOIN SIGN_Retro r ON r.ID = m.RetroID WHERE r.SupportID = 4"));
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_RetroMeasurement WHERE BackgroundReading = 20 AND IsFailed = 1"));
                Assert.Equal(0L, Count(reopened, "SELECT MeasuredStatus FROM TTK_Sign_FEA WHERE ID = 4"));
            }
        }

        /// <summary>A row of a list dialog's grid is clicked, as the dialog reads a click, and OK pressed.</summary>
        static void PickRow(Form dialog, string gridName, Func<object, bool> item)
        {
            var grid = Field<DataGridView>(dialog, gridName);
            var row = grid.Rows.Cast<DataGridViewRow>().First(r => item(r.DataBoundItem));
            var cell = grid.GetCellDisplayRectangle(0, row.Index, false);
            Call(dialog, gridName + "_MouseDown", grid, new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0));
            Call(dialog, "_OKButton_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void ASignIsPutInAControlGroupPickedFromItsList()
        {
            using (var sign = new SignWindow())
            {
                sign.Select(3);
                int signID = sign.Data.CurrentSign.ID;
                var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_RetroForm"), "_SmartPropertyGrid");
                ClickLink(grid, -1);
                sign.Answer("RetroControlGroupListForm", f => PickRow(f, "_GroupDataGridView", g => ((RetroControlGroup)g).ID == 1));
                ClickButton(grid, -6);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Retro WHERE SignID = @ID AND SupportID = 3 AND ControlGroupID = 1 AND UseControl = 1", "@ID", signID));
            }
        }

        [Fact]
        public void ARetroProductPickedForTheLegendGivesTheSignItsTypeAndLot()
        {
            using (var sign = new SignWindow())
            {
                sign.Select(3);
                int signID = sign.Data.CurrentSign.ID;
                sign.Answer("RetroProductListForm", f => PickRow(f, "_ProductDataGridView", p => ((RetroProduct)p).ID == 1));
                ClickButton(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SignForm"), "_SignSmartPropertyGrid"), -16);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN WHERE ID = @ID AND LegendProduct = 1 AND LegendRetroType = 2 AND LegendLotNo = 'L2025-04'", "@ID", signID));
            }
        }

        [Fact]
        public void SignsReorderedInTheReorderDialogKeepTheirNewOrder()
        {
            using (var sign = new SignWindow())
            {
                sign.Select(3);
                sign.Answer("ReorderSignsForm", f =>
                {
                    var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(f, "_SignListSmartPropertyGrid");
                    Call(f, "_SignListSmartPropertyGrid_PropertyUpDown", grid,
                        new VisualHint.SmartPropertyGrid.PropertyUpDownEventArgs(grid.FindProperty(3), VisualHint.SmartPropertyGrid.PropertyUpDownEventArgs.UpDownButtons.Up, ""));
                    f.Close();
                });
                sign.Click("_ReorderSignsButton_Click");
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal("R2-1,W1-4", Scalar(reopened, "SELECT group_concat(MUTCD) FROM (SELECT MUTCD FROM SIGN WHERE SupportID = 3 ORDER BY Ordering DESC)"));
                Assert.Equal(new[] { "R2-1", "W1-4" }, new SupportDetails(3).Signs.Select(s => s.MUTCDCode));
            }
        }

        [Fact]
        public void SignsRatedOnTheMoveAreStoredAsTheSupportsInspection()
        {
            using (var sign = new SignWindow())
            {
                var onTheMove = Field<WeifenLuo.WinFormsUI.Docking.DockContent>(sign.Window, "_InspectionOnTheMoveForm");
                onTheMove.Activate();
                Application.DoEvents();
                Call(onTheMove, "_ConfirmSpecsButton_Click", null, EventArgs.Empty);
                sign.Select(3);
                Call(onTheMove, "_SubmitRatingsButton_Click", null, EventArgs.Empty);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                long id = Count(reopened, "SELECT LastInspID FROM SIGN_Support WHERE ID = 3");
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Inspection WHERE ID = @ID AND SupportID = 3", "@ID", id));
                Assert.Equal(2L, Count(reopened, "SELECT COUNT(*) FROM SIGN_SignCond WHERE InspectID = @ID", "@ID", id));
                Assert.Equal((long)SignStatus.Complete, Count(reopened, "SELECT inspStatus FROM TTK_Sign_FEA WHERE ID = 3"));
            }
        }

        [Fact]
        public void NightRatingDoesNotStartWhileSignsAreInspectedOnTheMove()
        {
            using (var sign = new SignWindow())
            {
                var onTheMove = Field<WeifenLuo.WinFormsUI.Docking.DockContent>(sign.Window, "_InspectionOnTheMoveForm");
                onTheMove.Activate();
                Application.DoEvents();
                Call(onTheMove, "_ConfirmSpecsButton_Click", null, EventArgs.Empty);
                var rating = Field<WeifenLuo.WinFormsUI.Docking.DockContent>(sign.Window, "_RetroRatingForm");
                rating.Activate();
                Application.DoEvents();
                bool refused = false;
                sign.Answer(f => f.Text == "Unable to collect data.", f => { refused = true; f.DialogResult = DialogResult.OK; });
                Call(rating, "_StartButton_Click", null, EventArgs.Empty);
                sign.NoErrors();

                Assert.True(refused);
                Assert.False(Field<SplitContainer>(rating, "_RatingPanel").Visible);
            }
        }

        [Fact]
        public void ASupportPickedFromTheRouteListIsSelectedOnTheMap()
        {
            using (var sign = new SignWindow())
            {
                sign.Select(3);
                sign.Answer("SupportListForm", f =>
                {
                    var grid = Field<DataGridView>(f, "_SupportsDataGridView");
                    Assert.Equal(2, grid.Rows.Count);
                    grid.ClearSelection();
                    grid.Rows.Cast<DataGridViewRow>().First(r => ((SupportBasic)r.DataBoundItem).ID == 4).Selected = true;
                    f.DialogResult = DialogResult.OK;
                });
                sign.Click("_SelectedSignButton_Click");
                sign.NoErrors();

                Assert.Equal(4, sign.Data.CurrentSupport.ID);
                Assert.Equal(Count(sign.Db, "SELECT UID FROM TTK_Sign_FEA WHERE ID = 4"), (long)sign.Layer.SelectedUIDs.Single());
            }
        }
    
        [Fact]
        public void AUserSignAddedToTheLibraryIsKept()
        {
            using (var sign = new SignWindow())
            {
                sign.Select(3);
                sign.Answer(nameof(SignLibraryForm), f =>
                {
                    Call(f, "_AddSignButton_Click", null, EventArgs.Empty);
                    f.DialogResult = DialogResult.Cancel;
                });
                sign.AnswerGrid("AddSignLibraryItemForm", (1, "X-1"), (2, "Private Drive"));
                ClickLink(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SignForm"), "_SignSmartPropertyGrid"), -12);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal("Private Drive", Scalar(reopened, "SELECT Description FROM SIGN_MUTCD WHERE Code = 'X-1' AND bCommon = 0"));
            }
        }
    
        [Fact]
        public void NightRetroRatingsAreSavedAsVisualAssessmentsAndMoveToTheNextSupport()
        {
            using (var sign = new SignWindow())
            {
                var rating = Field<WeifenLuo.WinFormsUI.Docking.DockContent>(sign.Window, "_RetroRatingForm");
                rating.Activate();
                Application.DoEvents();
                var specs = Field<UserControl>(rating, "_SpecsControl");
                Field<ComboBox>(specs, "_VehicleCombobox").Text = "Night van 7";
                var aged = Field<CheckBox>(specs, "_AgeCheckBox");
                aged.Checked = !aged.Checked;
                Field<ComboBox>(specs, "_ProcedureCombobox").SelectedValue = RetroVisualProcedureType.ComparisonPanels;
                Call(rating, "_StartButton_Click", null, EventArgs.Empty);
                sign.Select(3);
                var grid = Field<DataGridView>(rating, "_SignGrid");
                grid.Rows.Cast<DataGridViewRow>().First(r => (int)r.Cells[0].Value == 3).Cells[3].Value = RetroCondition.Replace;
                Call(rating, "_SaveButton_Click", null, EventArgs.Empty);
                Application.DoEvents();
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_RetroVisual v JOIN SIGN_Retro r ON r.ID = v.RetroID " +
                    "WHERE r.SignID = 3 AND r.SupportID = 3 AND r.UseVisual = 1 AND v.Condition = @Condition AND v.Vehicle = 'Night van 7' AND v.SixtyYearsPlus = @Aged AND v.ProcedureType = @Procedure",
                    "@Condition", (int)RetroCondition.Replace, "@Aged", aged.Checked, "@Procedure", (int)RetroVisualProcedureType.ComparisonPanels));
                Assert.Equal(0L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Retro WHERE SupportID = 3 AND SignID <> 3"));
                Assert.Equal(4, sign.Data.CurrentSupport.ID);
            }
        }
    
        [Fact]
        public void SupportAndSignCustomFieldsAreSavedWithTheSupport()
        {
            using (var sign = new SignWindow())
            {
                DefineTextField(SupportCustomFieldsApp.DBContext.SupportCustomFields, "Inspector");
                DefineTextField(SignCustomFieldsApp.DBContext.SignCustomFields, "Lot");
                sign.Select(3);
                int signID = sign.Data.CurrentSign.ID;
                Edit(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SupportCustomFieldsForm"), "_SmartPropertyGrid"), "Inspector", "Post replaced 2025");
                Edit(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SignCustomFieldsForm"), "_SmartPropertyGrid"), "Lot", "L-77");
                sign.Click("_SaveButton_Click");
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal("Post replaced 2025", Scalar(reopened, "SELECT Inspector FROM [dbo.SIGN_SupportCustomFields] WHERE ID = 3"));
                Assert.Equal("L-77", Scalar(reopened, "SELECT Lot FROM [dbo.SIGNCustomFields] WHERE ID = @ID", "@ID", signID));
            }
        }
    
        [Fact]
        public void TheLastSignOfASupportIsKeptAndNothingIsAdjustedWithoutASupport()
        {
            using (var sign = new SignWindow())
            {
                sign.Click("_AdjustButton_Click");
                sign.Select(4);
                bool refused = false;
                sign.Answer(f => f.Text == "Unable to Delete", f => { refused = true; f.DialogResult = DialogResult.OK; });
                ClickLink(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SignForm"), "_SignSmartPropertyGrid"), -2);
                sign.NoErrors();

                Assert.True(refused);
                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN WHERE SupportID = 4 AND IsDeleted = 0"));
                Assert.Equal(0L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Support WHERE IsAdjusted = 1"));
            }
        }
    }
}
