/*
 * Runs the road-rating and URCI-sample modules end to end. Each test opens the sample database
 * through Open, then drives the main window's docked forms, toolbar buttons and key handler.
 * Private fields and handlers are reached by name through TestWindows helpers. Dialogs are
 * answered by queuing Answer before the click that raises them, and the tests compare Shown with
 * the titles they expect. Results are read back with raw SQL (Scalar, AppliesTo), through Reopen,
 * or by reopening the program's map layers, mostly after the window's using block has ended. The
 * last test calls URCIUtils directly, with no window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Road;
using VELVATEC.Roadsoft.Road.OM;
using VELVATEC.Roadsoft.Shared;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using static LDC.Tests.TestWindows;

namespace LDC.Tests
{
    /// <summary>The road and URCI sample modules' jobs, driven from the main window on the sample database.</summary>
    public class RoadTests
    {
        static long Scalar(string database, string sql, params object[] args) =>
            Convert.ToInt64(DALUtils.Inline.GetScalar(new SQLiteConnectionInfo(database), sql, args));

        /// <summary>A value entered in a row of a form's property grid, which tells the form as the grid does.</summary>
        static void Edit(object form, int rowID, object value)
        {
            // The grid is found by its private field name, so renaming _SmartPropertyGrid on any
            // of the forms breaks every test that edits through here.
            var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(form, "_SmartPropertyGrid");
            // Rows are found by their numeric row ID, not by caption. The tests use -1 and -3 on
            // the shoulder form, -3 on the curb form and 101 on the user-defined form.
            TestWindows.Edit(grid, grid.FindProperty(rowID), value);
        }

        /// <summary>
        /// Lists the grid's rows in enumeration order, each as "DisplayName=DisplayString", or just
        /// DisplayName when the row has no value. Tests match a placeholder row exactly, a first
        /// row against a date string, and others by prefix such as "Surface=7".
        /// </summary>
        static List<string> Rows(object form)
        {
            var rows = new List<string>();
            foreach (var row in Field<VisualHint.SmartPropertyGrid.PropertyGrid>(form, "_SmartPropertyGrid"))
                rows.Add(row.Property.DisplayName + (row.Property.Value == null ? "" : "=" + row.Property.Value.DisplayString));
            return rows;
        }

        /// <summary>
        /// Activates the docked rating form, clicks the radio button whose field name ends in the
        /// rating, then saves. For example, Rate(road, 8) clicks _RatingButton8 and then
        /// _SaveButton.
        /// </summary>
        static void Rate(ModuleWindow road, int rating)
        {
            var form = Form<RoadRatingForm>(road);
            form.Activate();
            Field<RadioButton>(form, "_RatingButton" + rating).PerformClick();
            Field<Button>(form, "_SaveButton").PerformClick();
        }

        /// <summary>The framework segments a URCI sample applies to (URCI_SampleAppliesTo).</summary>
        static long[] AppliesTo(SQLiteConnectionInfo db, object sampleID) =>
            DALUtils.Inline.GetDataTable(db, "SELECT FWSegID FROM URCI_SampleAppliesTo WHERE SampleID = @ID ORDER BY FWSegID", "@ID", sampleID)
                .Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt64(r[0])).ToArray();

        /// <summary>
        /// Looks up the map layer by the Tatuk name that SharedUtils gives the layer type. The cast
        /// throws if that layer is not a vector layer.
        /// </summary>
        static TGIS_LayerVector Layer(LDCManager manager, RoadsoftLayerType type) => (TGIS_LayerVector)manager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(type)].TGISLayer;

        /// <summary>The segment read back through the road data layer on a new connection to the database.</summary>
        static Segment Reopen(SQLiteConnectionInfo db, int segmentID)
        {
            // This replaces the static OMDAL, so every Segment built later in the process reads
            // through this new connection until it is replaced again. The Segment on the next line
            // is loaded through it.
            VELVATEC.Roadsoft.Road.OM.DAL.OMDAL = new RoadSQLiteDataAccessLayer(new SQLiteConnectionInfo(db.Database), false);
            return new Segment(segmentID);
        }

        /// <summary>The sample database (the SQL run on it first) opened as the program opens it, its main window with the road and URCI modules, the module's window open.</summary>
        static ModuleWindow Open(RoadsoftModuleType module, params string[] sqlBeforeOpening)
        {
            // The SQL runs before TestProgram.Open, so schema or setting changes, such as the data
            // collection type, are in place when the program loads the database.
            var db = TestDatabase.Sample();
            foreach (string sql in sqlBeforeOpening)
                DALUtils.Inline.ExecuteNonQuery(db, sql);
            var manager = TestProgram.Open(db);
            // WorkCrew is set after opening and before any module is created.
            manager.Settings.WorkCrew = "Crew 2"; // as the login form asks it
            IPluginManager road = new RoadPluginManager(), urci = new URCISamplePluginManager();
            // The requested module's plugin manager is passed first and the other module's second.
            // For URCISample, the URCI manager comes first and road second.
            return module == RoadsoftModuleType.Road ? new ModuleWindow(manager, road, urci) : new ModuleWindow(manager, urci, road);
        }

        static ModuleWindow Road(params string[] sqlBeforeOpening) => Open(RoadsoftModuleType.Road, sqlBeforeOpening);

        /// <summary>
        /// Reads the window's private _RoadDataManager, which holds the current segment and the
        /// copied default shoulders and curbs.
        /// </summary>
        static RoadDataManager Data(ModuleWindow road) => road.Get<RoadDataManager>("_RoadDataManager");

        /// <summary>
        /// Single throws if the dock panel holds no content of type T, or more than one.
        /// </summary>
        static T Form<T>(ModuleWindow road) => road.Get<DockPanel>("_DockPanel").Contents.OfType<T>().Single();

        /// <summary>Selects the segment's shape on the road layer (TTK_RptSeg_FEA UID = segment - 100 in the sample).</summary>
        static void Select(ModuleWindow road, int segmentID) => road.Layer(RoadsoftLayerType.Road).SelectShape(segmentID - 100, true);

        /// <summary>Splits the selected segment with the window's command, entering the milepoint (null keeps the middle it offers) and the description.</summary>
        static void Split(ModuleWindow road, string milepoint, string description)
        {
            // Two answers are queued in order: the first for the milepoint prompt and the second
            // for the description prompt. A null keeps the text already in the box, and the
            // description is always typed.
            foreach (string typed in new[] { milepoint, description })
                road.Answer(box =>
                {
                    var text = box.Controls[0].Controls.OfType<TextBox>().Single();
                    // For a null entry the box is assigned its own text, which leaves the offered
                    // value as it was.
                    text.Text = typed ?? text.Text;
                    box.AcceptButton.PerformClick();
                    box.DialogResult = DialogResult.OK;
                    return true;
                });
            // The split command is found by its caption prefix. Single throws if no toolbar
            // button, or more than one, starts with "Split".
            road.Get<ToolStrip>("_ToolStrip").Items.OfType<ToolStripButton>().Single(b => b.Text.StartsWith("Split")).PerformClick();
        }

        [Fact]
        public void SelectingASegmentOnTheMapLoadsItInTheRoadWindow()
        {
            using (var road = Road())
            {
                // Selecting shape 2 on the road layer is enough for the data manager to load
                // segment 102 and its descriptions.
                Select(road, 102);

                Assert.Equal(102, Data(road).CurrentSegment.ID);
                Assert.Equal("River Rd", Data(road).CurrentSegment.FromDescription);
                road.NoErrors();
            }
        }

        [Fact]
        public void RatingASegmentSavesItsRatingAndShowsItsStatusOnTheMap()
        {
            // The window is kept in a variable so that road.Db is still reachable after the using
            // block has disposed it.
            var road = Road();
            using (road)
            {
                Select(road, 102);
                var form = Form<RoadRatingForm>(road);
                // The buttons are numbered: surface 7, base 8 and ride 6. The checks after the
                // block expect these to come back as FairPlus, SlightlyDeteriorated and
                // Deteriorated.
                Field<RadioButton>(form, "_RatingButton7").PerformClick();
                Field<RadioButton>(form, "_BaseButton8").PerformClick();
                Field<RadioButton>(form, "_RideButton6").PerformClick();
                Field<TextBox>(form, "_NumberOfLanesTextBox").Text = "3";
                Field<CheckBox>(form, "_TreatmentCheckBox").Checked = true;
                // Treatment ID 2 is selected as a short, and it is read back as "Mill and
                // overlay".
                Field<ComboBox>(form, "_TreatmentComboBox").SelectedValue = (short)2;
                Field<Button>(form, "_SaveButton").PerformClick();
                road.NoErrors();
            }
            var saved = Reopen(road.Db, 102);
            Assert.Equal((PavementPaserRatings.FairPlus, BaseDrainRideRatings.SlightlyDeteriorated, BaseDrainRideRatings.Deteriorated, LDCRatingStatus.Rated),
                (saved.LDCRating.SurfaceRating, saved.LDCRating.BaseRating, saved.LDCRating.RideRating, saved.LDCRating.Status));
            Assert.Equal((3, "Mill and overlay"), (saved.Lanes, saved.LDCRating.Treatment.Description));
            Assert.Equal(DateTime.Today, saved.LDCRating.Date.Date);
            // Besides the segment row, a save sets ROAD_Segment.IsUpdated to 1 and copies the
            // rating status into the map feature table TTK_RptSeg_FEA, which is what the map
            // draws.
            Assert.Equal(1, Scalar(road.Db.Database, "SELECT IsUpdated FROM ROAD_Segment WHERE SegmentID = 102"));
            Assert.Equal((long)LDCRatingStatus.Rated, Scalar(road.Db.Database, "SELECT Status FROM TTK_RptSeg_FEA WHERE SegmentID = 102"));
        }

        [Fact]
        public void LanesSetByShiftDigitAndSteppedWithinEightByUpAndDownAreSavedWithTheRating()
        {
            var road = Road();
            using (road)
            {
                Select(road, 104);
                var form = Form<RoadRatingForm>(road);
                // Ctrl+Shift+digit goes through the main form's protected OnKeyDown, invoked by
                // reflection, and sets the lane count to the digit: here 8.
                typeof(MainForm).GetMethod("OnKeyDown", Any).Invoke(road.Main, new object[] { new KeyEventArgs(Keys.Control | Keys.Shift | Keys.D8) });
                // Lanes are stepped within eight. Up from 8 stays at 8, then the two Down clicks
                // give 7 and then 6, which is the value asserted and saved.
                Field<Button>(form, "_UpButton").PerformClick();
                Field<Button>(form, "_DownButton").PerformClick();
                Field<Button>(form, "_DownButton").PerformClick();
                Assert.Equal("6", Field<TextBox>(form, "_NumberOfLanesTextBox").Text);
                Rate(road, 8);
                road.NoErrors();
            }
            Assert.Equal((byte)6, Reopen(road.Db, 104).Lanes);
        }

        [Fact]
        public void ShortcutKeysRateAndSaveClearUndoesItAndIBRModeNeedsAllThreeRatings()
        {
            var road = Road();
            using (road)
            {
                Select(road, 101);
                // Each shortcut is Ctrl plus a key, sent to the main form's OnKeyDown the way a
                // real key press would be.
                Action<Keys> press = key => typeof(MainForm).GetMethod("OnKeyDown", Any).Invoke(road.Main, new object[] { new KeyEventArgs(Keys.Control | key) });
                // As the following assertion expects, Ctrl+4 sets the surface rating to
                // MarginalMinus, Ctrl+B sets the base to ExtremelyDeteriorated, Ctrl+S sets the
                // subtype to "Plain concrete" and Ctrl+Enter saves.
                press(Keys.D4);
                press(Keys.B);
                press(Keys.S);
                press(Keys.Enter);
                var rated = Reopen(road.Db, 101);
                Assert.Equal((PavementPaserRatings.MarginalMinus, BaseDrainRideRatings.ExtremelyDeteriorated, LDCRatingStatus.Rated, "Plain concrete"),
                    (rated.LDCRating.SurfaceRating, rated.LDCRating.BaseRating, rated.LDCRating.Status, rated.SurfaceSubtype.Description));

                var form = Form<RoadRatingForm>(road);
                // Clear writes to the database at once, resetting the surface rating to None and
                // the status to Deleted, with no separate save.
                Field<Button>(form, "_ClearButton").PerformClick();
                Assert.Equal((PavementPaserRatings.None, LDCRatingStatus.Deleted), (Reopen(road.Db, 101).LDCRating.SurfaceRating, Reopen(road.Db, 101).LDCRating.Status));

                // In IBR mode the width, drainage and structure ratings replace the PASER surface
                // rating.
                road.Manager.Settings.IBRMode = true;
                Select(road, 108);
                Field<RadioButton>(form, "_IBRWidthButtonGood").PerformClick();
                // With only the width rated, the save shows "Invalid IBR Rating". The queued
                // Cancel answers it, and the segment keeps InNetworkToBeRated.
                road.Answer(DialogResult.Cancel);
                Field<Button>(form, "_SaveButton").PerformClick();
                Assert.Equal(LDCRatingStatus.InNetworkToBeRated, Reopen(road.Db, 108).LDCRating.Status);
                Assert.Contains("Invalid IBR Rating", road.Shown);

                Field<RadioButton>(form, "_IBRDrainageButtonFair").PerformClick();
                Field<RadioButton>(form, "_IBRStructureButtonPoor").PerformClick();
                // This OK answers a dialog raised by the complete IBR save. The memo answer below
                // only matches if the dialog is an IBRMemoForm.
                road.Answer(DialogResult.OK);
                Field<Button>(form, "_SaveButton").PerformClick();
                road.Answer(memo =>
                {
                    Field<TextBox>(memo, "_MemoTextBox").Text = "Ditch washed out";
                    memo.DialogResult = DialogResult.OK;
                    return memo is IBRMemoForm;
                });
                Field<Button>(form, "_IBRMemoButton").PerformClick();
                road.NoErrors();
                road.Manager.Settings.IBRMode = false;
            }
            // The memo typed through the memo form is stored on the rating itself, and the surface
            // rating stays None for an IBR-rated segment.
            var ibr = Reopen(road.Db, 108).LDCRating;
            Assert.Equal((IBRRatings.Good, IBRRatings.Fair, IBRRatings.Poor, PavementPaserRatings.None, LDCRatingStatus.Rated, "Ditch washed out"),
                (ibr.WidthRating, ibr.DrainageRating, ibr.StructureRating, ibr.SurfaceRating, ibr.Status, ibr.Memo));
        }

        [Fact]
        public void AQuickRatingIsLoggedOnceInPaserQRWithItsComments()
        {
            // DataCollectionType 4 switches the rating form to quick rating, which logs into
            // ROAD_PaserQR. That table is created here before opening so the program can write to
            // it.
            var road = Road("UPDATE DBVersion SET DataCollectionType = 4",
                "CREATE TABLE ROAD_PaserQR (SegmentID INTEGER, RatingDate SmallDateTime, Rating SMALLINT, Rater varchar(50), Latitude FLOAT, Longitude FLOAT, Comments TEXT, IsNew BIT)");
            using (road)
            {
                Select(road, 108);
                var form = Form<RoadRatingForm>(road);
                // In this mode rating button 5 is not visible.
                Assert.False(Field<RadioButton>(form, "_RatingButton5").Visible);
                Field<RadioButton>(form, "_RatingButton6").PerformClick();
                var comments = Field<TextBox>(form, "_CommentsTextBox");
                comments.Text = "Cracks at the joints";
                // Validation commits the comment text to the form before Save reads it.
                form.ValidateChildren();
                Field<Button>(form, "_SaveButton").PerformClick();
                // Save is clicked twice, yet exactly one new row with rating 6 and the comment is
                // expected in ROAD_PaserQR.
                Field<Button>(form, "_SaveButton").PerformClick();
                road.NoErrors();
            }
            Assert.Equal(1, Scalar(road.Db.Database, "SELECT COUNT(*) FROM ROAD_PaserQR WHERE SegmentID = 108 AND IsNew = 1 AND Rating = 6 AND Comments = 'Cracks at the joints'"));
            // Quick rating 6 is also stored on the segment as FairMinus.
            Assert.Equal(PavementPaserRatings.FairMinus, Reopen(road.Db, 108).LDCRating.SurfaceRating);
        }

        [Fact]
        public void ShouldersCurbAndUserFieldsAreSavedWithTheSegmentAndOfferedAsDefaultsForTheNext()
        {
            var road = Road();
            using (road)
            {
                Select(road, 101);
                var shoulders = Form<ShoulderForm>(road);
                // Shoulder row -1 is the left shoulder's type and row -3 is its width. On the curb
                // form, row -3 is the left curb's type.
                Edit(shoulders, -1, Lookups.ShoulderTypeLookup.GetByID(1));
                Edit(shoulders, -3, "4");
                Edit(Form<CurbGutterForm>(road), -3, Lookups.CurbGutterTypeLookup.GetByID(1));
                Edit(Form<UserDefinedForm>(road), 101, Lookups.Generic1Lookup.GetByID(1));
                shoulders.Activate();
                // Copies segment 101's shoulder data into the data manager's defaults before the
                // segment is rated and left.
                Field<Button>(shoulders, "_CopyDataAsDefault").PerformClick();
                Rate(road, 8);

                Select(road, 102);
                // Carry Forward on segment 102 asks "Overwrite Data?", and the queued Yes accepts
                // it.
                road.Answer(DialogResult.Yes);
                shoulders.Activate();
                Field<Button>(shoulders, "_CarryForward").PerformClick();
                Rate(road, 8);
                road.NoErrors();
                Assert.Contains("Overwrite Data?", road.Shown);
            }
            var first = Reopen(road.Db, 101);
            Assert.Equal((1, 4m, 1, 1), (first.Shoulders.Left1.Type.ID, first.Shoulders.Left1.Width, first.CurbGutters.Left.Type.ID, first.GenericFields.Generic1.ID));
            var next = Reopen(road.Db, 102);
            // Only the shoulders are carried forward: segment 102 gets shoulder type 1 and width
            // 4, but its curb type stays 0.
            Assert.Equal((1, 4m, 0), (next.Shoulders.Left1.Type.ID, next.Shoulders.Left1.Width, next.CurbGutters.Left.Type.ID));
        }

        [Fact]
        public void CurbAndShoulderDefaultsKeepTheCopiedValuesWhenTheSegmentIsEditedAfter()
        {
            using (var road = Road())
            {
                Select(road, 101);
                var curb = Form<CurbGutterForm>(road);
                var shoulders = Form<ShoulderForm>(road);
                Edit(curb, -3, Lookups.CurbGutterTypeLookup.GetByID(1));
                Edit(shoulders, -1, Lookups.ShoulderTypeLookup.GetByID(1));
                curb.Activate();
                Field<Button>(curb, "_CopyDataAsDefault").PerformClick();
                shoulders.Activate();
                Field<Button>(shoulders, "_CopyDataAsDefault").PerformClick();
                // Both forms are edited to type 2 after their data was copied as defaults.
                Edit(curb, -3, Lookups.CurbGutterTypeLookup.GetByID(2));
                Edit(shoulders, -1, Lookups.ShoulderTypeLookup.GetByID(2));

                // The defaults still hold type 1, so the copy does not follow later edits to the
                // segment.
                Assert.Equal((1, 1), (Data(road).PreviousCurbGutters.Left.Type.ID, Data(road).PreviousShoulders.Left1.Type.ID));
                road.NoErrors();
            }
        }

        [Fact]
        public void RatingHistoryIsFilledOnRequestOrAutomaticallyWhenShown()
        {
            using (var road = Road())
            {
                var history = Form<RatingHistoryForm>(road);
                history.Activate();
                Select(road, 101);
                // Before the button is pressed, the history form shows a single placeholder row
                // rather than loading data.
                Assert.Equal(new[] { "Click 'Populate Rating History' Button" }, Rows(history));
                Field<Button>(history, "_PopulateHistoryButton").PerformClick();
                // After populating, the first row is the date of the sample's earlier rating, and
                // a later row holds Surface=7.
                Assert.Equal(new DateTime(2022, 6, 1).ToShortDateString(), Rows(history)[0]);
                Assert.Contains(Rows(history), r => r.StartsWith("Surface=7"));

                // With auto-populate on, selecting a segment fills the history without the button.
                // Segment 108's history shows an IBR structure rating.
                road.Manager.AutoPopulateRoadRatingHistory = true;
                Select(road, 108);
                Assert.Contains(Rows(history), r => r.StartsWith("Structure=Good"));
                road.NoErrors();
            }
        }

        [Fact]
        public void UnpavedSegmentsAreValidatedInBulk()
        {
            var road = Road();
            using (road)
            {
                // The validation dialog is handled in place: it must list only segment 108, then
                // all rows are checked and validated before the dialog is cancelled.
                road.Answer(form =>
                {
                    var rows = Field<System.Data.DataTable>(form, "_SegmentDataTable").Rows;
                    Assert.Equal(new object[] { 108 }, rows.Cast<System.Data.DataRow>().Select(r => r["SegmentID"]).ToArray());
                    // Click invokes the named event handlers on the dialog, so the check-all menu
                    // item and the Validate button run without being shown.
                    Click(form, "_CheckAllToolStripMenuItem_Click");
                    Click(form, "_ValidateButton_Click");
                    form.DialogResult = DialogResult.Cancel;
                    return true;
                });
                Field<ToolStrip>(road.Window, "_ToolStrip").Items.OfType<ToolStripButton>().Single(b => b.Text.StartsWith("Unvalidated")).PerformClick();
                road.NoErrors();
                Assert.Equal(new[] { "Unvalidated Non-Paved Segments" }, road.Shown);
            }
            var validated = Reopen(road.Db, 108).LDCRating;
            // Validation marks the unpaved segment Validated, with surface rating NA and today's
            // date, and copies the status to the map feature table.
            Assert.Equal((LDCRatingStatus.Validated, PavementPaserRatings.NA, DateTime.Today), (validated.Status, validated.SurfaceRating, validated.Date.Date));
            Assert.Equal((long)LDCRatingStatus.Validated, Scalar(road.Db.Database, "SELECT Status FROM TTK_RptSeg_FEA WHERE SegmentID = 108"));
        }

        [Fact]
        public void ASegmentSplitAtItsMiddleGivesTheRestToANewSegmentWithItsData()
        {
            var road = Road();
            // The highest SegmentID is read before the split, so the new segment is expected to be
            // exactly one above it.
            long before = Scalar(road.Db.Database, "SELECT MAX(SegmentID) FROM ROAD_Segment");
            Segment original;
            using (road)
            {
                Select(road, 101);
                original = Data(road).CurrentSegment;
                Split(road, null, "Culvert crossing");
                road.NoErrors();
                // The split shows two prompts, both titled "Split Segment": one for the milepoint
                // and one for the description.
                Assert.Equal(new[] { "Split Segment", "Split Segment" }, road.Shown);
            }
            int added = (int)Scalar(road.Db.Database, "SELECT MAX(SegmentID) FROM ROAD_Segment");
            Assert.Equal(before + 1, added);
            // The offered middle is the average of BMP and EMP rounded to three places. Math.Round
            // on a decimal rounds half to even, so BMP 1.000 and EMP 2.005 give 1.5025, which
            // becomes 1.502.
            decimal middle = Math.Round((original.BMP + original.EMP) / 2, 3);
            var first = Reopen(road.Db, 101);
            var rest = Reopen(road.Db, added);
            Assert.Equal((original.BMP, middle, "Culvert crossing"), (first.BMP, first.EMP, first.ToDescription));
            // The description typed at the split becomes the first part's To and the new part's
            // From. The first part keeps its own From.
            Assert.Equal((middle, original.EMP, "Culvert crossing", original.FromDescription), (rest.BMP, rest.EMP, rest.FromDescription, first.FromDescription));
            Assert.Equal((original.Lanes, original.SurfaceSubtype.ID, original.DefaultAlias?.Name), (rest.Lanes, rest.SurfaceSubtype.ID, rest.DefaultAlias?.Name));
            // The new segment gets exactly one ROAD_AliasSegment row, matching the alias copied
            // from the original.
            Assert.Equal(1, Scalar(road.Db.Database, "SELECT COUNT(*) FROM ROAD_AliasSegment WHERE SegmentID = @ID", "@ID", added));
        }

        [Fact]
        public void ARatingIsAlsoSavedOnAShortPieceSplitOffTheSegmentButNotOnItsOtherNeighbour()
        {
            var road = Road();
            using (road)
            {
                Select(road, 102);
                // Splitting 0.002 before the end leaves a short piece. For example, EMP 1.250 is
                // typed as "1.248".
                Split(road, (Data(road).CurrentSegment.EMP - 0.002m).ToString("0.000"), "Bridge deck");
                Rate(road, 6);
                road.NoErrors();
            }
            int piece = (int)Scalar(road.Db.Database, "SELECT MAX(SegmentID) FROM ROAD_Segment");
            // The new, highest SegmentID is the short piece, and it is expected to carry the
            // rating given after the split.
            var rating = Reopen(road.Db, piece).LDCRating;
            Assert.Equal((PavementPaserRatings.FairMinus, LDCRatingStatus.Rated), (rating.SurfaceRating, rating.Status));
            // The neighbouring segment 101 is left unrated.
            Assert.Equal(LDCRatingStatus.InNetworkToBeRated, Reopen(road.Db, 101).LDCRating.Status);
        }

        [Fact]
        public void AURCISampleAddedAtASampleLocationTakesDistressesAndItsURCIIsComputed()
        {
            var urci = Open(RoadsoftModuleType.URCISample);
            using (urci)
            {
                // Selects URCI sample shape 1 so that Add can offer to reuse its location, which
                // the queued Yes accepts.
                urci.Manager.MapLayers[SharedUtils.GetTatukLayerNameForLayer(RoadsoftLayerType.URCISample)].SelectShape(1, true);
                urci.Answer(DialogResult.Yes);
                Field<Button>(urci.Window, "_AddButton").PerformClick();
                urci.NoErrors();
                Assert.Equal(new[] { "Enter Sample using same location?" }, urci.Shown);

                urci.Answer(form =>
                {
                    // The distress dialog is filled in with Potholes, High severity and quantity
                    // 30, then accepted.
                    Field<ComboBox>(form, "_DistressTypeComboBox").SelectedItem = URCI_DistressType.Potholes;
                    Field<ComboBox>(form, "_SeverityComboBox").SelectedItem = URCI_Severity.High;
                    Field<NumericUpDown>(form, "_QuantityUpDown").Value = 30;
                    form.AcceptButton.PerformClick();
                    form.DialogResult = DialogResult.OK;
                    return true;
                });
                var sampleForm = Field<URCISampleForm>(urci.Window, "_URCISampleForm");
                var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(sampleForm, "_URCISmartPropertyGrid");
                VisualHint.SmartPropertyGrid.PropertyEnumerator add = null;
                // The grid's "Add New Distress..." hyperlink row is found by caption. If no row
                // has that caption, add stays null.
                foreach (var row in grid)
                    if (row.Property.DisplayName == "Add New Distress...")
                        add = row;
                // The grid's hyperlink handler is invoked by reflection with that row, as a click
                // on the link would do, which raises the distress dialog answered above.
                sampleForm.GetType().GetMethod("_URCISmartPropertyGrid_HyperLinkPropertyClicked", Any)
                    .Invoke(sampleForm, new object[] { grid, new VisualHint.SmartPropertyGrid.PropertyHyperLinkClickedEventArgs(add) });
                Field<Button>(urci.Window, "_SaveButton").PerformClick();
                Field<Button>(urci.Window, "_PreviousURCISampleButton").PerformClick();
                // After saving, Previous moves back to the sample database's first sample, ID 1.
                Assert.Equal(1, Field<URCISampleDataManager>(urci.Window, "_URCISampleDataManager").CurrentURCISample.ID);
                urci.NoErrors();
            }
            var db = new SQLiteConnectionInfo(urci.Db.Database);
            // Exactly one sample beyond ID 1 must exist. Single throws if the add wrote none or
            // more than one.
            var sample = DALUtils.Inline.GetDataTable(db, "SELECT * FROM URCI_Sample WHERE ID > 1").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal((1L, 0.1m, 0.2m), (Convert.ToInt64(sample["IsNew"]), Convert.ToDecimal(sample["BMP"]), Convert.ToDecimal(sample["EMP"])));
            var distress = DALUtils.Inline.GetDataTable(db, "SELECT * FROM URCI_SampleData WHERE SampleID = @ID", "@ID", sample["ID"]).Rows.Cast<System.Data.DataRow>().Single();
            // Severity is stored by its database code, so High is "H".
            Assert.Equal(((long)URCI_DistressType.Potholes, "H"), (Convert.ToInt64(distress["DistressType"]), distress["Severity"].ToString()));
            // The expected URCI and rating are recomputed from the sample's stored total deduct
            // value and q value, then compared with the URCI and rating saved in the row.
            URCIUtils.GetURCIValues(Convert.ToInt16(sample["TotalDeductValue"]), Convert.ToInt16(sample["qValue"]), out short expected, out string rating);
            Assert.True(Convert.ToInt16(distress["DeductValue"]) > 0);
            Assert.Equal((expected, rating), (Convert.ToInt16(sample["URCI"]), sample["Rating"].ToString()));
            Assert.Equal(1, Scalar(urci.Db.Database, "SELECT COUNT(*) FROM TTK_URCI_FEA WHERE ID = @ID AND IsNew = 1", "@ID", sample["ID"]));
        }

        [Fact]
        public void AURCISampleIsLocatedFromTheGPSStartAndEndAdjustedAndReachedByPreviousAndNext()
        {
            var urci = Open(RoadsoftModuleType.URCISample);
            // The test uses the road segment on the route of sample 1. Its BMP and EMP turn the
            // GPS fractions below into milepoints.
            int pine = (int)Scalar(urci.Db.Database, "SELECT SegmentID FROM ROAD_Segment WHERE PRNo = (SELECT PRNo FROM URCI_Sample WHERE ID = 1)");
            var segment = DALUtils.Inline.GetDataTable(urci.Db, "SELECT FWSegID, BMP, EMP FROM ROAD_Segment WHERE SegmentID = @ID", "@ID", pine).Rows[0];
            double bmp = Convert.ToDouble(segment["BMP"]), length = Convert.ToDouble(segment["EMP"]) - bmp;
            int added;
            using (urci)
            {
                // Two OK answers are queued for the two "Confirm Location" prompts this test
                // raises.
                urci.Answer(DialogResult.OK);
                urci.Answer(DialogResult.OK);
                var add = Field<Button>(urci.Window, "_AddButton");
                // GpsAt places the GPS at a fraction along the road shape, whose UID is the
                // segment ID minus 100. The first Add marks the start and the second marks the
                // end.
                urci.GpsAt(pine - 100, 0.5);
                add.PerformClick();
                urci.GpsAt(pine - 100, 0.8);
                add.PerformClick();
                var data = Field<URCISampleDataManager>(urci.Window, "_URCISampleDataManager");
                added = data.CurrentURCISample.ID;
                // The start milepoint is BMP plus the fraction times the length. For example, BMP
                // 2.0 and length 1.0 at 0.5 give 2.5.
                Assert.Equal(bmp + 0.5 * length, (double)data.CurrentURCISample.BMP, 3);

                urci.GpsAt(pine - 100, 0.6);
                // Adjust resets the new sample's start to the GPS point at 0.6, and the next Add
                // sets its end at 0.9.
                Field<Button>(urci.Window, "_AdjustButton").PerformClick();
                urci.GpsAt(pine - 100, 0.9);
                add.PerformClick();
                Field<Button>(urci.Window, "_PreviousURCISampleButton").PerformClick();
                Assert.Equal(1, data.CurrentURCISample.ID);
                Field<Button>(urci.Window, "_NextURCISampleButton").PerformClick();
                Assert.Equal(added, data.CurrentURCISample.ID);
                Assert.Equal(new[] { "Confirm Location", "Confirm Location" }, urci.Shown);
                urci.NoErrors();
            }
            var db = new SQLiteConnectionInfo(urci.Db.Database);
            var sample = DALUtils.Inline.GetDataTable(db, "SELECT * FROM URCI_Sample WHERE ID = @ID", "@ID", added).Rows[0];
            // The saved milepoints are rounded to three places and compared with bmp + 0.6 *
            // length and bmp + 0.9 * length.
            Assert.Equal((1L, bmp + 0.6 * length, bmp + 0.9 * length), (Convert.ToInt64(sample["IsNew"]), Math.Round(Convert.ToDouble(sample["BMP"]), 3), Math.Round(Convert.ToDouble(sample["EMP"]), 3)));
            // The sample lies within one framework segment, so URCI_SampleAppliesTo lists only
            // that segment's FWSegID.
            Assert.Equal(new[] { Convert.ToInt64(segment["FWSegID"]) }, AppliesTo(db, added));

            using (var reopened = TestProgram.Open(db))
            {
                var road = (TGIS_ShapeArc)Layer(reopened, RoadsoftLayerType.Road).GetShape(pine - 100);
                var samples = Layer(reopened, RoadsoftLayerType.URCISample);
                var shapes = new List<TGIS_Shape>();
                // All shapes on the sample layer with this ID are collected, and Single then
                // requires exactly one.
                for (var shape = samples.FindFirst(samples.Extent, "ID=" + added); shape != null; shape = samples.FindNext())
                    shapes.Add(shape);
                var located = (TGIS_ShapeArc)shapes.Single();
                // The drawn sample covers 0.9 - 0.6 = 0.3 of the road shape's length, checked to
                // two places.
                Assert.Equal(0.3, located.Length() / road.Length(), 2);
                var pastTheFirstEnd = road.GetPointOnLine(road.Length() * 0.85, 0);
                // A point at 0.85 of the road, which lies between the sample's ends, must sit on
                // the sample arc. The sample's first point must also sit on the road, both within
                // a thousandth of the road's length.
                Assert.True(located.Distance(pastTheFirstEnd, 0) < road.Length() / 1000 && road.Distance(located.GetPoint(0, 0), 0) < road.Length() / 1000);
            }
        }

        [Fact]
        public void AURCISampleOverTwoFrameworkSegmentsAppliesToBothAndOneEndingOnAnotherRoadIsRefused()
        {
            var urci = Open(RoadsoftModuleType.URCISample);
            using (urci)
            {
                urci.Answer(DialogResult.OK);
                urci.Answer(DialogResult.OK);
                var add = Field<Button>(urci.Window, "_AddButton");
                // A start at 0.8 of shape 1 with an end at 0.5 of shape 3 is refused as "Invalid
                // Sample Location", and no sample is written.
                urci.GpsAt(1, 0.8);
                add.PerformClick();
                urci.GpsAt(3, 0.5);
                add.PerformClick();
                urci.GpsAt(1, 0.8);
                add.PerformClick();
                // A start at 0.8 of shape 1 with an end at 0.3 of shape 2 is accepted after
                // "Confirm Location". The two queued OK answers cover the two messages.
                urci.GpsAt(2, 0.3);
                add.PerformClick();
                Assert.Equal(new[] { "Invalid Sample Location", "Confirm Location" }, urci.Shown);
                urci.NoErrors();
            }
            var db = new SQLiteConnectionInfo(urci.Db.Database);
            var sample = DALUtils.Inline.GetDataTable(db, "SELECT * FROM URCI_Sample WHERE ID > 1").Rows.Cast<System.Data.DataRow>().Single();
            // On route 1001 the sample runs from 0.8 to 1.3, so it spans framework segments 1 and
            // 2, and both are listed in URCI_SampleAppliesTo.
            Assert.Equal((1001L, 0.8, 1.3), (Convert.ToInt64(sample["PRNo"]), Math.Round(Convert.ToDouble(sample["BMP"]), 3), Math.Round(Convert.ToDouble(sample["EMP"]), 3)));
            Assert.Equal(new long[] { 1, 2 }, AppliesTo(db, sample["ID"]));
            using (var reopened = TestProgram.Open(db))
            {
                var samples = Layer(reopened, RoadsoftLayerType.URCISample);
                var located = (TGIS_ShapeArc)samples.FindFirst(samples.Extent, "ID=" + sample["ID"]);
                // The drawn sample is 1.3 - 0.8 = 0.5 times as long as road shape 1.
                Assert.Equal(0.5, located.Length() / ((TGIS_ShapeArc)Layer(reopened, RoadsoftLayerType.Road).GetShape(101 - 100)).Length(), 2);
            }
        }

        [Fact]
        public void ASaveWithoutSurfaceRatingOrWithBadLanesOrUndefinedSubtypeIsRefusedAndWritesNothing()
        {
            var road = Road();
            using (road)
            {
                Select(road, 104);
                var form = Form<RoadRatingForm>(road);
                var save = Field<Button>(form, "_SaveButton");
                // Each refused save shows a message, answered Cancel. The three saves fail for no
                // surface rating, for 9 lanes (above eight), and for an undefined surface subtype.
                road.Answer(DialogResult.Cancel);
                save.PerformClick();
                Field<RadioButton>(form, "_RatingButton5").PerformClick();
                Field<TextBox>(form, "_NumberOfLanesTextBox").Text = "9";
                road.Answer(DialogResult.Cancel);
                save.PerformClick();
                Field<TextBox>(form, "_NumberOfLanesTextBox").Text = "2";
                Field<ComboBox>(form, "_SurfaceTypeComboBox").SelectedItem = Lookups.SurfaceSubTypeLookup.GetByID(SurfaceSubtype.UndefinedValue.ID);
                road.Answer(DialogResult.Cancel);
                save.PerformClick();
                Assert.Equal(new[] { "Invalid Surface Rating", "Invalid Number of Lanes", "Invalid Surface Type" }, road.Shown);
            }
            var segment = Reopen(road.Db, 104);
            // After all three refusals, the segment keeps its status and two lanes, and its
            // IsUpdated flag stays 0.
            Assert.Equal((LDCRatingStatus.InNetworkToBeRated, (byte)2), (segment.LDCRating.Status, segment.Lanes));
            Assert.Equal(0, Scalar(road.Db.Database, "SELECT IsUpdated FROM ROAD_Segment WHERE SegmentID = 104"));
        }

        [Fact]
        public void ASurfaceTypeItsSubtypesStillUseIsInUse()
        {
            using (var road = Road())
                Assert.True(Lookups.SurfaceTypeLookup.LookupValueInUse(Lookups.SurfaceTypeLookup.GetByID(32)));
        }

        [Fact]
        public void URCIDeductsFollowSeverityAndDensityAndTheURCIIsCorrectedForSeveralDistresses()
        {
            // An undefined severity gives no deduct. Dust's deduct does not change with density
            // between 1 and 50.
            Assert.Equal(0, URCIUtils.GetDeductValue(URCI_DistressType.Potholes, URCI_Severity.Und, 5));
            Assert.Equal(URCIUtils.GetDeductValue(URCI_DistressType.Dust, URCI_Severity.High, 1), URCIUtils.GetDeductValue(URCI_DistressType.Dust, URCI_Severity.High, 50));
            // For potholes, a higher severity gives a larger deduct. For rutting, a higher density
            // gives a larger deduct.
            Assert.True(URCIUtils.GetDeductValue(URCI_DistressType.Potholes, URCI_Severity.High, 5) > URCIUtils.GetDeductValue(URCI_DistressType.Potholes, URCI_Severity.Low, 5));
            Assert.True(URCIUtils.GetDeductValue(URCI_DistressType.Rutting, URCI_Severity.Med, 20) > URCIUtils.GetDeductValue(URCI_DistressType.Rutting, URCI_Severity.Med, 2));
            // GetDBSeverity maps Low, Med and High to "L", "M" and "H", and Und to null.
            Assert.Equal(new[] { "L", "M", "H", null }, new[] { URCI_Severity.Low, URCI_Severity.Med, URCI_Severity.High, URCI_Severity.Und }.Select(URCIUtils.GetDBSeverity));

            // A total deduct of 40 with q 1 gives URCI 60, rated Good. The same total with q 3
            // must give a higher URCI, and a total of 100 gives 0, rated Failed.
            URCIUtils.GetURCIValues(40, 1, out short single, out string singleRating);
            URCIUtils.GetURCIValues(40, 3, out short several, out _);
            URCIUtils.GetURCIValues(100, 1, out short failed, out string failedRating);
            Assert.Equal((60, "Good"), (single, singleRating));
            Assert.True(several > single);
            Assert.Equal((0, "Failed"), (failed, failedRating));
        }
    }
}
