using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Road;
using VELVATEC.Roadsoft.Road.OM;
using VELVATEC.Roadsoft.Shared;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace LDC.Tests
{
    /// <summary>The road and URCI sample modules' jobs, driven from the main window on the sample database.</summary>
    public class RoadTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, Any).GetValue(target);

        /// <summary>Answers the modal dialogs the windows open and keeps the errors they show (traced by DisplayException).</summary>
        sealed class Dialogs : TraceListener
        {
            readonly Timer _Timer = new Timer { Interval = 300 };
            public readonly List<string> Errors = new List<string>();
            public readonly List<string> Shown = new List<string>();
            public DialogResult Answer = DialogResult.Cancel;
            /// <summary>What the user does in a dialog before it is answered.</summary>
            public Action<Form> Use = form => { };

            public Dialogs()
            {
                Trace.Listeners.Add(this);
                _Timer.Tick += (s, e) =>
                {
                    foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        Shown.Add(form.Text);
                        Use(form);
                        form.DialogResult = Answer;
                    }
                };
                _Timer.Start();
            }

            public override void Write(string message) { }
            public override void WriteLine(string message) { }
            public override void WriteLine(string message, string category)
            {
                if (category == "DisplayException")
                    Errors.Add(message);
            }

            protected override void Dispose(bool disposing)
            {
                Trace.Listeners.Remove(this);
                _Timer.Dispose();
                base.Dispose(disposing);
            }
        }

        static long Scalar(string database, string sql, params object[] args) =>
            Convert.ToInt64(DALUtils.Inline.GetScalar(new SQLiteConnectionInfo(database), sql, args));

        /// <summary>A value entered in a row of a form's property grid, which tells the form as the grid does.</summary>
        static void Edit(object form, int rowID, object value)
        {
            var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(form, "_SmartPropertyGrid");
            var row = grid.FindProperty(rowID);
            row.Property.Value.SetValue(value);
            var changed = (Delegate)typeof(VisualHint.SmartPropertyGrid.PropertyGrid).GetField("PropertyChanged", Any).GetValue(grid);
            changed?.DynamicInvoke(grid, new VisualHint.SmartPropertyGrid.PropertyChangedEventArgs(row));
        }

        static void Call(object target, string method) => target.GetType().GetMethod(method, Any).Invoke(target, new object[] { null, EventArgs.Empty });

        static List<string> Rows(object form)
        {
            var rows = new List<string>();
            foreach (var row in Field<VisualHint.SmartPropertyGrid.PropertyGrid>(form, "_SmartPropertyGrid"))
                rows.Add(row.Property.DisplayName + (row.Property.Value == null ? "" : "=" + row.Property.Value.DisplayString));
            return rows;
        }

        static void Rate(RoadWindow road, int rating)
        {
            var form = road.Form<RoadRatingForm>();
            form.Activate();
            Field<RadioButton>(form, "_RatingButton" + rating).PerformClick();
            Field<Button>(form, "_SaveButton").PerformClick();
        }

        /// <summary>The segment read back through the road data layer on a new connection to the database.</summary>
        static Segment Reopen(SQLiteConnectionInfo db, int segmentID)
        {
            VELVATEC.Roadsoft.Road.OM.DAL.OMDAL = new RoadSQLiteDataAccessLayer(new SQLiteConnectionInfo(db.Database), false);
            return new Segment(segmentID);
        }

        /// <summary>The sample database opened as the program opens it, its main window with the road and URCI modules, a module window open.</summary>
        sealed class RoadWindow : IDisposable
        {
            public readonly SQLiteConnectionInfo Db = TestDatabase.Sample();
            public readonly LDCManager Manager;
            public readonly MainForm Main;
            public readonly PluginDockContent Window;
            public readonly Dialogs Dialogs = new Dialogs();

            public RoadWindow(params string[] sqlBeforeOpening) : this(RoadsoftModuleType.Road, sqlBeforeOpening) { }

            public RoadWindow(RoadsoftModuleType module, params string[] sqlBeforeOpening)
            {
                foreach (string sql in sqlBeforeOpening)
                    DALUtils.Inline.ExecuteNonQuery(Db, sql);
                Manager = TestProgram.Open(Db);
                Manager.Settings.WorkCrew = "Crew 2"; // as the login form asks it
                Main = TestProgram.MainWindow(Manager, new RoadPluginManager(), new URCISamplePluginManager());
                try
                {
                    Main.Show();
                    Window = Main.InstancePluginForm(module);
                }
                catch
                {
                    Dispose();
                    throw;
                }
            }

            public void AssertNoErrors() => Assert.True(Dialogs.Errors.Count == 0, string.Join("\n", Dialogs.Errors));

            public RoadDataManager Data => Field<RoadDataManager>(Window, "_RoadDataManager");

            public T Form<T>() => Field<DockPanel>(Window, "_DockPanel").Contents.OfType<T>().Single();

            /// <summary>Selects the segment's shape on the road layer (TTK_RptSeg_FEA UID = segment - 100 in the sample).</summary>
            public void Select(int segmentID) =>
                Manager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.Road)].SelectShape(segmentID - 100, true);

            public void Dispose()
            {
                Main.Close();
                Main.Dispose();
                Dialogs.Dispose();
            }
        }

        [Fact]
        public void SelectingASegmentOnTheMapLoadsItInTheRoadWindow()
        {
            using (var road = new RoadWindow())
            {
                road.Select(102);

                Assert.Equal(102, road.Data.CurrentSegment.ID);
                Assert.Equal("River Rd", road.Data.CurrentSegment.FromDescription);
                road.AssertNoErrors();
            }
        }

        [Fact]
        public void RatingASegmentSavesItsRatingAndShowsItsStatusOnTheMap()
        {
            var road = new RoadWindow();
            using (road)
            {
                road.Select(102);
                var form = road.Form<RoadRatingForm>();
                Field<RadioButton>(form, "_RatingButton7").PerformClick();
                Field<RadioButton>(form, "_BaseButton8").PerformClick();
                Field<RadioButton>(form, "_RideButton6").PerformClick();
                Field<TextBox>(form, "_NumberOfLanesTextBox").Text = "3";
                Field<CheckBox>(form, "_TreatmentCheckBox").Checked = true;
                Field<ComboBox>(form, "_TreatmentComboBox").SelectedValue = (short)2;
                Field<Button>(form, "_SaveButton").PerformClick();
                road.AssertNoErrors();
            }
            var saved = Reopen(road.Db, 102);
            Assert.Equal((PavementPaserRatings.FairPlus, BaseDrainRideRatings.SlightlyDeteriorated, BaseDrainRideRatings.Deteriorated, LDCRatingStatus.Rated),
                (saved.LDCRating.SurfaceRating, saved.LDCRating.BaseRating, saved.LDCRating.RideRating, saved.LDCRating.Status));
            Assert.Equal((3, "Mill and overlay"), (saved.Lanes, saved.LDCRating.Treatment.Description));
            Assert.Equal(DateTime.Today, saved.LDCRating.Date.Date);
            Assert.Equal(1, Scalar(road.Db.Database, "SELECT IsUpdated FROM ROAD_Segment WHERE SegmentID = 102"));
            Assert.Equal((long)LDCRatingStatus.Rated, Scalar(road.Db.Database, "SELECT Status FROM TTK_RptSeg_FEA WHERE SegmentID = 102"));
        }

        [Fact]
        public void ShortcutKeysRateAndSaveClearUndoesItAndIBRModeNeedsAllThreeRatings()
        {
            var road = new RoadWindow();
            using (road)
            {
                road.Select(101);
                Action<Keys> press = key => typeof(MainForm).GetMethod("OnKeyDown", Any).Invoke(road.Main, new object[] { new KeyEventArgs(Keys.Control | key) });
                press(Keys.D4);
                press(Keys.B);
                press(Keys.Enter);
                var rated = Reopen(road.Db, 101);
                Assert.Equal((PavementPaserRatings.MarginalMinus, BaseDrainRideRatings.ExtremelyDeteriorated, LDCRatingStatus.Rated),
                    (rated.LDCRating.SurfaceRating, rated.LDCRating.BaseRating, rated.LDCRating.Status));

                var form = road.Form<RoadRatingForm>();
                Field<Button>(form, "_ClearButton").PerformClick();
                Assert.Equal((PavementPaserRatings.None, LDCRatingStatus.Deleted), (Reopen(road.Db, 101).LDCRating.SurfaceRating, Reopen(road.Db, 101).LDCRating.Status));

                road.Manager.Settings.IBRMode = true;
                road.Select(108);
                Field<RadioButton>(form, "_IBRWidthButtonGood").PerformClick();
                Field<Button>(form, "_SaveButton").PerformClick();
                Assert.Equal(LDCRatingStatus.InNetworkToBeRated, Reopen(road.Db, 108).LDCRating.Status);
                Assert.Contains("Invalid IBR Rating", road.Dialogs.Shown);

                Field<RadioButton>(form, "_IBRDrainageButtonFair").PerformClick();
                Field<RadioButton>(form, "_IBRStructureButtonPoor").PerformClick();
                road.Dialogs.Answer = DialogResult.OK;
                Field<Button>(form, "_SaveButton").PerformClick();
                road.Dialogs.Use = memo =>
                {
                    if (memo is IBRMemoForm)
                        Field<TextBox>(memo, "_MemoTextBox").Text = "Ditch washed out";
                };
                Field<Button>(form, "_IBRMemoButton").PerformClick();
                road.AssertNoErrors();
                road.Manager.Settings.IBRMode = false;
            }
            var ibr = Reopen(road.Db, 108).LDCRating;
            Assert.Equal((IBRRatings.Good, IBRRatings.Fair, IBRRatings.Poor, PavementPaserRatings.None, LDCRatingStatus.Rated, "Ditch washed out"),
                (ibr.WidthRating, ibr.DrainageRating, ibr.StructureRating, ibr.SurfaceRating, ibr.Status, ibr.Memo));
        }

        [Fact]
        public void AQuickRatingIsLoggedOnceInPaserQRWithItsComments()
        {
            var road = new RoadWindow("UPDATE DBVersion SET DataCollectionType = 4",
                "CREATE TABLE ROAD_PaserQR (SegmentID INTEGER, RatingDate SmallDateTime, Rating SMALLINT, Rater varchar(50), Latitude FLOAT, Longitude FLOAT, Comments TEXT, IsNew BIT)");
            using (road)
            {
                road.Select(108);
                var form = road.Form<RoadRatingForm>();
                Assert.False(Field<RadioButton>(form, "_RatingButton5").Visible);
                Field<RadioButton>(form, "_RatingButton6").PerformClick();
                var comments = Field<TextBox>(form, "_CommentsTextBox");
                comments.Text = "Cracks at the joints";
                form.ValidateChildren();
                Field<Button>(form, "_SaveButton").PerformClick();
                Field<Button>(form, "_SaveButton").PerformClick();
                road.AssertNoErrors();
            }
            Assert.Equal(1, Scalar(road.Db.Database, "SELECT COUNT(*) FROM ROAD_PaserQR WHERE SegmentID = 108 AND IsNew = 1 AND Rating = 6 AND Comments = 'Cracks at the joints'"));
            Assert.Equal(PavementPaserRatings.FairMinus, Reopen(road.Db, 108).LDCRating.SurfaceRating);
        }

        [Fact]
        public void ShouldersCurbAndUserFieldsAreSavedWithTheSegmentAndOfferedAsDefaultsForTheNext()
        {
            var road = new RoadWindow();
            using (road)
            {
                road.Select(101);
                var shoulders = road.Form<ShoulderForm>();
                Edit(shoulders, -1, Lookups.ShoulderTypeLookup.GetByID(1));
                Edit(shoulders, -3, "4");
                Edit(road.Form<CurbGutterForm>(), -3, Lookups.CurbGutterTypeLookup.GetByID(1));
                Edit(road.Form<UserDefinedForm>(), 101, Lookups.Generic1Lookup.GetByID(1));
                shoulders.Activate();
                Field<Button>(shoulders, "_CopyDataAsDefault").PerformClick();
                Rate(road, 8);

                road.Select(102);
                road.Dialogs.Answer = DialogResult.Yes;
                shoulders.Activate();
                Field<Button>(shoulders, "_CarryForward").PerformClick();
                Rate(road, 8);
                road.AssertNoErrors();
                Assert.Contains("Overwrite Data?", road.Dialogs.Shown);
            }
            var first = Reopen(road.Db, 101);
            Assert.Equal((1, 4m, 1, 1), (first.Shoulders.Left1.Type.ID, first.Shoulders.Left1.Width, first.CurbGutters.Left.Type.ID, first.GenericFields.Generic1.ID));
            var next = Reopen(road.Db, 102);
            Assert.Equal((1, 4m, 0), (next.Shoulders.Left1.Type.ID, next.Shoulders.Left1.Width, next.CurbGutters.Left.Type.ID));
        }

        [Fact]
        public void RatingHistoryIsFilledOnRequestOrAutomaticallyWhenShown()
        {
            using (var road = new RoadWindow())
            {
                var history = road.Form<RatingHistoryForm>();
                history.Activate();
                road.Select(101);
                Assert.Equal(new[] { "Click 'Populate Rating History' Button" }, Rows(history));
                Field<Button>(history, "_PopulateHistoryButton").PerformClick();
                Assert.Equal(new DateTime(2022, 6, 1).ToShortDateString(), Rows(history)[0]);
                Assert.Contains(Rows(history), r => r.StartsWith("Surface=7"));

                road.Manager.AutoPopulateRoadRatingHistory = true;
                road.Select(108);
                Assert.Contains(Rows(history), r => r.StartsWith("Structure=Good"));
                road.AssertNoErrors();
            }
        }

        [Fact]
        public void UnpavedSegmentsAreValidatedInBulk()
        {
            var road = new RoadWindow();
            using (road)
            {
                road.Dialogs.Use = form =>
                {
                    if (!(form is UnvalidatedNonPavedSegmentsForm))
                        return;
                    var rows = Field<System.Data.DataTable>(form, "_SegmentDataTable").Rows;
                    Assert.Equal(new object[] { 108 }, rows.Cast<System.Data.DataRow>().Select(r => r["SegmentID"]).ToArray());
                    Call(form, "_CheckAllToolStripMenuItem_Click");
                    Call(form, "_ValidateButton_Click");
                };
                Field<ToolStrip>(road.Window, "_ToolStrip").Items.OfType<ToolStripButton>().Single(b => b.Text.StartsWith("Unvalidated")).PerformClick();
                road.AssertNoErrors();
                Assert.Equal(new[] { "Unvalidated Non-Paved Segments" }, road.Dialogs.Shown);
            }
            var validated = Reopen(road.Db, 108).LDCRating;
            Assert.Equal((LDCRatingStatus.Validated, PavementPaserRatings.NA, DateTime.Today), (validated.Status, validated.SurfaceRating, validated.Date.Date));
            Assert.Equal((long)LDCRatingStatus.Validated, Scalar(road.Db.Database, "SELECT Status FROM TTK_RptSeg_FEA WHERE SegmentID = 108"));
        }

        [Fact]
        public void AURCISampleAddedAtASampleLocationTakesDistressesAndItsURCIIsComputed()
        {
            var urci = new RoadWindow(RoadsoftModuleType.URCISample);
            using (urci)
            {
                urci.Manager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.URCISample)].SelectShape(1, true);
                urci.Dialogs.Answer = DialogResult.Yes;
                Field<Button>(urci.Window, "_AddButton").PerformClick();
                urci.AssertNoErrors();
                Assert.Equal(new[] { "Enter Sample using same location?" }, urci.Dialogs.Shown);

                urci.Dialogs.Use = form =>
                {
                    if (!(form is URCIAddDistressForm))
                        return;
                    Field<ComboBox>(form, "_DistressTypeComboBox").SelectedItem = URCI_DistressType.Potholes;
                    Field<ComboBox>(form, "_SeverityComboBox").SelectedItem = URCI_Severity.High;
                    Field<NumericUpDown>(form, "_QuantityUpDown").Value = 30;
                    ((Button)form.AcceptButton).PerformClick();
                };
                urci.Dialogs.Answer = DialogResult.OK;
                var sampleForm = Field<URCISampleForm>(urci.Window, "_URCISampleForm");
                var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(sampleForm, "_URCISmartPropertyGrid");
                VisualHint.SmartPropertyGrid.PropertyEnumerator add = null;
                foreach (var row in grid)
                    if (row.Property.DisplayName == "Add New Distress...")
                        add = row;
                sampleForm.GetType().GetMethod("_URCISmartPropertyGrid_HyperLinkPropertyClicked", Any)
                    .Invoke(sampleForm, new object[] { grid, new VisualHint.SmartPropertyGrid.PropertyHyperLinkClickedEventArgs(add) });
                Field<Button>(urci.Window, "_SaveButton").PerformClick();
                Field<Button>(urci.Window, "_PreviousURCISampleButton").PerformClick();
                Assert.Equal(1, Field<URCISampleDataManager>(urci.Window, "_URCISampleDataManager").CurrentURCISample.ID);
                urci.AssertNoErrors();
            }
            var db = new SQLiteConnectionInfo(urci.Db.Database);
            var sample = DALUtils.Inline.GetDataTable(db, "SELECT * FROM URCI_Sample WHERE ID > 1").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal((1L, 0.1m, 0.2m), (Convert.ToInt64(sample["IsNew"]), Convert.ToDecimal(sample["BMP"]), Convert.ToDecimal(sample["EMP"])));
            var distress = DALUtils.Inline.GetDataTable(db, "SELECT * FROM URCI_SampleData WHERE SampleID = @ID", "@ID", sample["ID"]).Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal((85L, "H"), (Convert.ToInt64(distress["DistressType"]), distress["Severity"].ToString()));
            URCIUtils.GetURCIValues(Convert.ToInt16(sample["TotalDeductValue"]), Convert.ToInt16(sample["qValue"]), out short expected, out string rating);
            Assert.True(Convert.ToInt16(distress["DeductValue"]) > 0);
            Assert.Equal((expected, rating), (Convert.ToInt16(sample["URCI"]), sample["Rating"].ToString()));
            Assert.Equal(1, Scalar(urci.Db.Database, "SELECT COUNT(*) FROM TTK_URCI_FEA WHERE ID = @ID AND IsNew = 1", "@ID", sample["ID"]));
        }

        [Fact]
        public void ASaveWithoutSurfaceRatingOrWithBadLanesOrUndefinedSubtypeIsRefusedAndWritesNothing()
        {
            var road = new RoadWindow();
            using (road)
            {
                road.Select(104);
                var form = road.Form<RoadRatingForm>();
                var save = Field<Button>(form, "_SaveButton");
                save.PerformClick();
                Field<RadioButton>(form, "_RatingButton5").PerformClick();
                Field<TextBox>(form, "_NumberOfLanesTextBox").Text = "9";
                save.PerformClick();
                Field<TextBox>(form, "_NumberOfLanesTextBox").Text = "2";
                Field<ComboBox>(form, "_SurfaceTypeComboBox").SelectedItem = Lookups.SurfaceSubTypeLookup.GetByID(SurfaceSubtype.UndefinedValue.ID);
                save.PerformClick();
                Assert.Equal(new[] { "Invalid Surface Rating", "Invalid Number of Lanes", "Invalid Surface Type" }, road.Dialogs.Shown);
            }
            var segment = Reopen(road.Db, 104);
            Assert.Equal((LDCRatingStatus.InNetworkToBeRated, (byte)2), (segment.LDCRating.Status, segment.Lanes));
            Assert.Equal(0, Scalar(road.Db.Database, "SELECT IsUpdated FROM ROAD_Segment WHERE SegmentID = 104"));
        }

        [Fact]
        public void URCIDeductsFollowSeverityAndDensityAndTheURCIIsCorrectedForSeveralDistresses()
        {
            Assert.Equal(0, URCIUtils.GetDeductValue(URCI_DistressType.Potholes, URCI_Severity.Und, 5));
            Assert.Equal(URCIUtils.GetDeductValue(URCI_DistressType.Dust, URCI_Severity.High, 1), URCIUtils.GetDeductValue(URCI_DistressType.Dust, URCI_Severity.High, 50));
            Assert.True(URCIUtils.GetDeductValue(URCI_DistressType.Potholes, URCI_Severity.High, 5) > URCIUtils.GetDeductValue(URCI_DistressType.Potholes, URCI_Severity.Low, 5));
            Assert.True(URCIUtils.GetDeductValue(URCI_DistressType.Rutting, URCI_Severity.Med, 20) > URCIUtils.GetDeductValue(URCI_DistressType.Rutting, URCI_Severity.Med, 2));
            Assert.Equal(new[] { "L", "M", "H", null }, new[] { URCI_Severity.Low, URCI_Severity.Med, URCI_Severity.High, URCI_Severity.Und }.Select(URCIUtils.GetDBSeverity));

            URCIUtils.GetURCIValues(40, 1, out short single, out string singleRating);
            URCIUtils.GetURCIValues(40, 3, out short several, out _);
            URCIUtils.GetURCIValues(100, 1, out short failed, out string failedRating);
            Assert.Equal((60, "Good"), (single, singleRating));
            Assert.True(several > single);
            Assert.Equal((0, "Failed"), (failed, failedRating));
        }
    }
}
