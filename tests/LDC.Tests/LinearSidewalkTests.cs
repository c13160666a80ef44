/*
 * Drives the linear pavement marking and sidewalk modules through a ModuleWindow, the way a user
 * would, and checks the results in the stored SQLite file. Tests reach private handlers, fields
 * and properties by reflection (Click, Field, Property, GetMethod with Any) instead of sending
 * real input. Dialog answers are queued with Answer, AnswerOk or AnswerLookupAdd before the call
 * that raises the dialog. Afterwards a new SQLiteConnectionInfo on w.Db.Database reads back rows,
 * counts and feature shapes, and every test reaches NoErrors. Expected IDs and counts come from
 * the sample data: linear segments 1 and 2, sidewalks 3 to 6, and project 1 on segment 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using static LDC.Tests.TestWindows;
using DALUtils = VELVATEC.Common.DB.DALUtils;
using Inspection = VELVATEC.Roadsoft.PavementMark.OM.Linear.Inspection;
using SidewalkInspection = DALRINOR.Roadsoft.Sidewalk.OM.PCL.Inspection;

namespace LDC.Tests
{
    /// <summary>The linear pavement marking and sidewalk modules' jobs, from the main window on the sample database.</summary>
    public class LinearSidewalkTests
    {
        /// <summary>
        /// Lists the MarkType of each LMARK_Linear row of one segment, sorted by LtoROffset and
        /// joined with commas, so one assertion checks both left-to-right order and types, e.g.
        /// "3,1,3,4". A segment with no marks yields an empty string.
        /// </summary>
        static string Marks(SQLiteConnectionInfo db, int segment) => string.Join(",", DALUtils.Inline.GetDataTable(db,
            "SELECT MarkType FROM LMARK_Linear WHERE Segment = @ID ORDER BY LtoROffset", "@ID", segment).Rows.Cast<System.Data.DataRow>().Select(r => r[0]));

        /// <summary>
        /// Map selection loads segment 1 with its three sample marks and locks the selection. While
        /// locked, the segment buttons still switch segments but a GPS fix does not; once the lock
        /// is toggled off, a GPS fix moves both the current segment and the map selection.
        /// </summary>
        [Fact]
        public void LinearSelectingASegmentOnTheMapLoadsItsMarks()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                // The layer is kept so that the map's selected UIDs can be compared with the data
                // manager at the end.
                var layer = w.Layer(RoadsoftLayerType.LinearPavementMarking);
                layer.SelectShape(1, true);
                // Pumps pending window messages so that anything the selection posts to the
                // message loop has run before the data manager is read.
                Application.DoEvents();
                var data = w.Get<LinearMarkDataManager>("_LinearMarkDataManager");

                Assert.Equal(1, data.CurrentSegment.ID);
                Assert.Equal(3, data.MarkList.Count);
                // The lock set by the map selection is what makes the GPS fix at 2, 0.5 below
                // leave segment 1 current.
                Assert.True(w.Manager.IsSelectionLocked);
                // The segment buttons change the current segment directly, and they work while the
                // lock is on.
                w.Click("ButtonSegment2_Click");
                Assert.Equal(2, data.CurrentSegment.ID);
                w.Click("ButtonSegment1_Click");
                Assert.Equal(1, data.CurrentSegment.ID);

                w.GpsAt(2, 0.5);
                Assert.Equal(1, data.CurrentSegment.ID);
                // ToggleSegmentLock takes no arguments and is reached by reflection; after it the
                // lock is off, so the next fix can move the segment.
                w.Window.GetType().GetMethod("ToggleSegmentLock", Any).Invoke(w.Window, null);
                Assert.False(w.Manager.IsSelectionLocked);
                w.GpsAt(2, 0.6);
                Assert.Equal(2, data.CurrentSegment.ID);
                // Single() also requires that exactly one shape is selected on the layer, so the
                // earlier selection of segment 1 has been replaced rather than extended.
                Assert.Equal(2, layer.SelectedUIDs.Single());
                w.NoErrors();
            }
        }

        /// <summary>
        /// Splits segment 1 at the GPS position, moves the split with Adjust, deletes the split
        /// piece, then splits again and removes all splits. Each step is checked in
        /// LMARK_LinearSegment, LMARK_Linear and the TTK_PMarkL_FEA shape table.
        /// </summary>
        [Fact]
        public void LinearSplitAtTheGpsIsAdjustedDeletedAndAllSplitsDeleted()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                var data = w.Get<LinearMarkDataManager>("_LinearMarkDataManager");
                // Two fixes are given on segment 1. The split lands near the later one, 0.3, as
                // the assertion on split shows.
                w.GpsAt(1, 0.25);
                w.GpsAt(1, 0.3);
                Assert.Equal(1, data.CurrentSegment.ID);
                // Queued before the click, so the "Split Segment" dialog is answered OK as soon as
                // SplitButton_Click shows it.
                w.AnswerOk("Split Segment");
                w.Click("SplitButton_Click");

                // A separate connection info on the same database file reads what was written, not
                // what the window holds in memory.
                var saved = new SQLiteConnectionInfo(w.Db.Database);
                const string parts = "SELECT COUNT(*) FROM LMARK_LinearSegment WHERE FWSegID = 1";
                // Both pieces keep FWSegID 1, so two rows here mean the framework segment now has
                // exactly two pieces.
                Assert.Equal(2, Count(saved, parts));
                // The highest ID is taken to be the piece the split just added.
                int added = Convert.ToInt32(Scalar(saved, "SELECT MAX(ID) FROM LMARK_LinearSegment"));
                double split = Convert.ToDouble(Scalar(saved, "SELECT BMP FROM LMARK_LinearSegment WHERE ID = @ID", "@ID", added));
                // The added piece's BMP must equal the original piece's EMP to 3 decimals, so the
                // two pieces meet with no gap or overlap.
                Assert.Equal(Convert.ToDouble(Scalar(saved, "SELECT EMP FROM LMARK_LinearSegment WHERE ID = 1")), split, 3);
                Assert.Equal(0.3, split, 1);
                // The added piece carries three marks, the same number segment 1 has in the sample
                // data.
                Assert.Equal(3, Count(saved, "SELECT COUNT(*) FROM LMARK_Linear WHERE Segment = @ID", "@ID", added));
                // The sample has 2 shapes in TTK_PMarkL_FEA (see the cancelled-split test), so 3
                // means one shape was added for the new piece.
                Assert.Equal(3, Count(saved, "SELECT COUNT(*) FROM TTK_PMarkL_FEA"));

                // A fix at 0.45 lies past the split at about 0.3, so the added piece becomes
                // current and Adjust acts on its boundary.
                w.GpsAt(1, 0.45);
                Assert.Equal(added, data.CurrentSegment.ID);
                // The predicate matches the dialog by its title, and SetAndOk enters 0.5 and
                // closes it with OK.
                w.Answer(f => f.Text == "Adjust Split" && (SetAndOk(f, 0.5m)));
                w.Click("AdjustButton_Click");
                // Adjust moves the shared boundary: the first piece's EMP and the added piece's
                // BMP both become 0.5.
                Assert.Equal(0.5, Convert.ToDouble(Scalar(saved, "SELECT EMP FROM LMARK_LinearSegment WHERE ID = 1")), 3);
                Assert.Equal(0.5, Convert.ToDouble(Scalar(saved, "SELECT BMP FROM LMARK_LinearSegment WHERE ID = @ID", "@ID", added)), 3);

                // Yes confirms the delete of the current (added) piece.
                w.Answer(DialogResult.Yes);
                w.Click("DeleteButton_Click");
                Assert.Equal(1, Count(saved, parts));
                // After the delete the one remaining piece spans 1.0 again, e.g. BMP 0 to EMP 1.0,
                // so it took back the length of the removed piece.
                Assert.Equal(1.0, Convert.ToDouble(Scalar(saved, "SELECT EMP - BMP FROM LMARK_LinearSegment WHERE FWSegID = 1")), 3);

                // Splits again at the last GPS position, 0.45, to give Delete All a split to
                // remove.
                w.AnswerOk("Split Segment");
                w.Click("SplitButton_Click");
                Assert.Equal(2, Count(saved, parts));
                w.Answer(DialogResult.Yes);
                // Delete All, confirmed with Yes, leaves one piece, no marks on any piece of
                // FWSegID 1, and the sample's 2 shapes.
                w.Click("_DeleteAllButton_Click");
                Assert.Equal(1, Count(saved, parts));
                Assert.Equal(0, Count(saved, "SELECT COUNT(*) FROM LMARK_Linear l JOIN LMARK_LinearSegment s ON s.ID = l.Segment WHERE s.FWSegID = 1"));
                Assert.Equal(2, Count(saved, "SELECT COUNT(*) FROM TTK_PMarkL_FEA"));
                w.NoErrors();
            }
        }

        /// <summary>
        /// Answers a single-value dialog by setting its one NumericUpDown and closing with OK.
        /// Single() throws if the form has no NumericUpDown or more than one, and NumericUpDown
        /// throws ArgumentOutOfRangeException for a value outside its Minimum and Maximum. It
        /// returns true so that it can end an &amp;&amp; predicate passed to Answer.
        /// </summary>
        static bool SetAndOk(Form form, decimal milepoint)
        {
            form.Controls.OfType<NumericUpDown>().Single().Value = milepoint;
            // Setting DialogResult on a modally shown form closes it with that result.
            form.DialogResult = DialogResult.OK;
            return true;
        }

        /// <summary>
        /// A cancelled split, and Delete and Adjust on a segment that was never split, leave the
        /// sample rows as they were: one piece, 2 shapes and 3 marks on segment 1. The selection,
        /// made by GPS rather than on the map, stays unlocked, so a later fix still moves to
        /// segment 2.
        /// </summary>
        [Fact]
        public void LinearSplitCancelledOrDeleteOnAnUnsplitSegmentChangesNothing()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                w.GpsAt(1, 0.25);
                w.GpsAt(1, 0.3);
                // Selecting by GPS does not lock, unlike the map selection in the first test.
                Assert.False(w.Manager.IsSelectionLocked);
                // The assignment inside the comparison sets Cancel and yields true, which lets the
                // lambda both close the dialog and report that it matched.
                w.Answer(f => f.Text == "Split Segment" && (f.DialogResult = DialogResult.Cancel) == DialogResult.Cancel);
                w.Click("SplitButton_Click");
                // No answer is queued for Delete or Adjust; the counts below show that neither
                // changed anything on the unsplit segment.
                w.Click("DeleteButton_Click");
                w.Click("AdjustButton_Click");

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                Assert.Equal(1, Count(saved, "SELECT COUNT(*) FROM LMARK_LinearSegment WHERE FWSegID = 1"));
                Assert.Equal(2, Count(saved, "SELECT COUNT(*) FROM TTK_PMarkL_FEA"));
                Assert.Equal(3, Count(saved, "SELECT COUNT(*) FROM LMARK_Linear WHERE Segment = 1"));
                Assert.False(w.Manager.IsSelectionLocked);
                w.GpsAt(2, 0.5);
                w.GpsAt(2, 0.6);
                Assert.Equal(2, w.Get<LinearMarkDataManager>("_LinearMarkDataManager").CurrentSegment.ID);
                w.NoErrors();
            }
        }

        /// <summary>
        /// Mark editing on segment 1: adding, reversing the order, changing a mark's type, copying
        /// the last marks to segment 2, and clearing segment 2. Each result is read back through
        /// Marks.
        /// </summary>
        [Fact]
        public void LinearMarksCollectedOnASegmentAreSavedInTheirOrderAndType()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.LinearPavementMarking).SelectShape(1, true);
                Application.DoEvents();
                var form = w.Get<LinearMarkDataCollectForm>("_LinearMarkDataCollectForm");
                var saved = new SQLiteConnectionInfo(w.Db.Database);

                // After the add, the stored order is "3,1,3,4": the new type-3 mark is the
                // leftmost by LtoROffset.
                form.AddMarkByOrder(3);
                Assert.Equal("3,1,3,4", Marks(saved, 1));
                // Inverting rewrites the stored offsets, not only the display, because Marks reads
                // LtoROffset from the database: "3,1,3,4" becomes "4,3,1,3".
                w.Click("InvertOrderPerspectiveButton_Click", form);
                Assert.Equal("4,3,1,3", Marks(saved, 1));

                // The property button opens EditMarkTypeForm. The test finds it among the open
                // forms and clicks the button whose Tag is mark type 2.
                w.Click("SmartPropertyGrid_PropertyButtonClicked", form);
                var picker = Application.OpenForms.OfType<EditMarkTypeForm>().Single();
                // The `as` cast with ?. skips buttons whose Tag is not a LinearMarkType, and
                // Single requires exactly one button for type 2.
                picker.Controls.Find("_AddNewFlowLayoutPanel", true).Single().Controls.OfType<Button>()
                    .Single(b => (b.Tag as LinearMarkType)?.ID == 2).PerformClick();
                // After the save the second mark from the left is type 2: "4,3,1,3" becomes
                // "4,2,1,3".
                w.Click("SaveButton_Click", form);
                Assert.Equal("4,2,1,3", Marks(saved, 1));

                w.Click("ButtonSegment2_Click");
                // On segment 2, Use Last Marks stores "3,1,3,4". That is the order segment 1 had
                // before the inversion and the type change.
                w.Click("UseLastMarksButton_Click", form);
                Assert.Equal("3,1,3,4", Marks(saved, 2));

                // Yes confirms Set To None for segment 2.
                w.Answer(DialogResult.Yes);
                w.Click("_SetToNoneButton_Click", form);
                Assert.Equal(0, Count(saved, "SELECT COUNT(*) FROM LMARK_Linear WHERE Segment = 2"));
                // Count reads the integer MarkingStatus of segment 2 here, not a row count. It
                // must equal MarkingStatus.None, and the segment must have no marks left.
                Assert.Equal((int)MarkingStatus.None, Count(saved, "SELECT MarkingStatus FROM LMARK_LinearSegment WHERE ID = 2"));
                w.NoErrors();
            }
        }

        /// <summary>
        /// A default added through the lookup editor is stored in LMARK_LinearDefaults. A mark
        /// added afterwards on segment 1 gets that default's type, material and width.
        /// </summary>
        [Fact]
        public void LinearMarkDefaultAddedInTheLookupEditorIsAppliedToANewMark()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.LinearPavementMarking).SelectShape(1, true);
                Application.DoEvents();
                var form = w.Get<LinearMarkDataCollectForm>("_LinearMarkDataCollectForm");
                // The callback fills the new LinearMarkDefaultLookupValue that the editor opened
                // by the menu item creates.
                w.AnswerLookupAdd<LinearMarkDefaultLookupValue>(value =>
                {
                    // The chained assignment gives Name, Abbreviation and Description the same
                    // text.
                    value.Name = value.Abbreviation = value.Description = "Thermo lane line";
                    value.MarkType = VELVATEC.Roadsoft.PavementMark.OM.Lookups.LinearMarkTypeLookup.GetByID(4);
                    value.Material = VELVATEC.Roadsoft.PavementMark.OM.Lookups.MaterialLookup.GetByID(2);
                    value.Width = 6;
                });
                w.Click("EditMarkTypeDefaultsToolStripMenuItem_Click", form);

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                Assert.Equal(1, Count(saved, "SELECT COUNT(*) FROM LMARK_LinearDefaults WHERE MarkType = 4 AND Material = 2 AND Width = 6"));
                // The stored mark has type 4, material 2 and width 6, the values of the default
                // just added.
                form.AddMarkByOrder(3);
                Assert.Equal(1, Count(saved, "SELECT COUNT(*) FROM LMARK_Linear WHERE Segment = 1 AND MarkType = 4 AND Material = 2 AND Width = 6"));
                w.NoErrors();
            }
        }

        /// <summary>
        /// Creates an inspection for framework segment 2 through CreateInspectionForm, first trying
        /// an empty save that stores nothing, then edits its condition from 3 to 1 in a second
        /// form.
        /// </summary>
        [Fact]
        public void LinearInspectionIsCreatedAndEditedForTheFrameworkSegment()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.LinearPavementMarking).SelectShape(2, true);
                Application.DoEvents();
                var data = w.Get<LinearMarkDataManager>("_LinearMarkDataManager");
                var conditions = VELVATEC.Roadsoft.PavementMark.OM.Lookups.ConditionLookup;
                // The form is built directly for the current segment rather than opened from a
                // menu, and it is disposed by the using block after the saves.
                using (var create = new CreateInspectionForm(data, data.CurrentSegment))
                {
                    // Field reads the form's private inspection so the test fills the same object
                    // the form saves.
                    var inspection = Field<Inspection>(create, "_Inspection");
                    // The OK answer dismisses the dialog raised by saving the unfilled inspection;
                    // no LMARK_Inspection row is written for it.
                    w.Answer(DialogResult.OK);
                    w.Click("_SaveButton_Click", create);
                    Assert.Equal(0, Count(w.Db, "SELECT COUNT(*) FROM LMARK_Inspection"));
                    // With inspector, condition and memo filled, the second save writes one row,
                    // found below by FWSegID 2, Condition 3 and Memo.
                    inspection.Inspector = "Crew 7";
                    inspection.Condition = conditions.GetByID(3);
                    inspection.Memo = "Faded centre line";
                    w.Click("_SaveButton_Click", create);
                }
                var saved = new SQLiteConnectionInfo(w.Db.Database);
                Assert.Equal("Crew 7", Scalar(saved, "SELECT Inspector FROM LMARK_Inspection WHERE FWSegID = 2 AND Condition = 3 AND Memo = 'Faded centre line'"));

                // Single() also checks that exactly one inspection exists for the segment.
                var stored = Inspection.Retrieve(data.CurrentSegment).Single();
                // This overload opens the form on an existing inspection, so the save updates that
                // row instead of adding one.
                using (var edit = new CreateInspectionForm(data, data.CurrentSegment, stored))
                {
                    stored.Condition = conditions.GetByID(1);
                    w.Click("_SaveButton_Click", edit);
                }
                // Count reads the Condition value of the segment's inspection here, which must now
                // be 1.
                Assert.Equal(1, Count(saved, "SELECT Condition FROM LMARK_Inspection WHERE FWSegID = 2"));
                w.NoErrors();
            }
        }

        /// <summary>
        /// Edits project 1's short description through EditProject, then completes it from
        /// ProjectForm's "Complete Project" link with an actual cost. Afterwards the link is gone
        /// and the row holds the new text, the cost, today's completion date and Status 2.
        /// </summary>
        [Fact]
        public void LinearProjectOfTheSegmentIsEditedAndCompleted()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.LinearPavementMarking).SelectShape(1, true);
                Application.DoEvents();
                var data = w.Get<LinearMarkDataManager>("_LinearMarkDataManager");
                // ProjectForm is built on the data manager directly and filled by
                // PopulateSmartPropertyGrid without being shown.
                var projects = new ProjectForm(data);
                // Type.EmptyTypes selects the parameterless overload of PopulateSmartPropertyGrid.
                projects.GetType().GetMethod("PopulateSmartPropertyGrid", Any, null, Type.EmptyTypes, null).Invoke(projects, null);
                // Single() checks that segment 1 has exactly one project with an edit link.
                var project = Field<Dictionary<int, Project>>(projects, "_ProjectsByEditLink").Values.Single();
                Assert.Equal("Restripe Main St", project.ShortDesc);

                using (var edit = new EditProject(data, project))
                {
                    project.ShortDesc = "Restripe Main St centre line";
                    w.Click("_SaveButton_Click", edit);
                }
                // Yes answers the confirmation before CompleteProjectForm opens.
                w.Answer(DialogResult.Yes);
                // The handler enters the actual cost and clicks Apply inside the answer, then
                // returns true to show it dealt with the form.
                w.Answer(f =>
                {
                    if (!(f is CompleteProjectForm))
                        return false;
                    Field<Project>(f, "_Project").ActualCost = 3980;
                    w.Click("ApplyButton_Click", f);
                    return true;
                });
                // The hyperlink handler is called with the "Complete Project" row found by Row, as
                // a click on that link would do.
                projects.GetType().GetMethod("_SmartPropertyGrid_HyperLinkPropertyClicked", Any)
                    .Invoke(projects, new object[] { null, new PropertyHyperLinkClickedEventArgs(Row(projects, "Complete Project", "_SmartPropertyGrid")) });
                Application.DoEvents();
                // Row returns null when no row carries the label, so this checks that the
                // completed project no longer offers the link.
                Assert.Null(Row(projects, "Complete Project", "_SmartPropertyGrid"));

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                Assert.Equal("Restripe Main St centre line", Scalar(saved, "SELECT ShortDesc FROM LMARK_Project WHERE ID = 1"));
                Assert.Equal(3980, Convert.ToDecimal(Scalar(saved, "SELECT ActualCost FROM LMARK_Project WHERE ID = 1")));
                // Only the date part is compared with DateTime.Today.
                Assert.Equal(DateTime.Today, Convert.ToDateTime(Scalar(saved, "SELECT CompletionDate FROM LMARK_Project WHERE ID = 1")).Date);
                // Count reads the Status value of project 1 here; 2 is the status the completion
                // writes.
                Assert.Equal(2, Count(saved, "SELECT Status FROM LMARK_Project WHERE ID = 1"));
                w.NoErrors();
            }
        }

        /// <summary>
        /// Answering No to the confirmation, or cancelling CompleteProjectForm after typing a cost,
        /// leaves project 1 open: the link stays, Status stays 0 and the typed cost is not stored.
        /// </summary>
        [Fact]
        public void LinearProjectCompletionRefusedOrCancelledLeavesItOpen()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.LinearPavementMarking).SelectShape(1, true);
                Application.DoEvents();
                var projects = new ProjectForm(w.Get<LinearMarkDataManager>("_LinearMarkDataManager"));
                projects.GetType().GetMethod("PopulateSmartPropertyGrid", Any, null, Type.EmptyTypes, null).Invoke(projects, null);
                // The action looks up the "Complete Project" row again on each call, so the second
                // call still works after the first one runs.
                Action complete = () => projects.GetType().GetMethod("_SmartPropertyGrid_HyperLinkPropertyClicked", Any)
                    .Invoke(projects, new object[] { null, new PropertyHyperLinkClickedEventArgs(Row(projects, "Complete Project", "_SmartPropertyGrid")) });
                // First attempt: No refuses the confirmation.
                w.Answer(DialogResult.No);
                complete();
                // Second attempt: Yes, then the form gets a cost of 3980 and is closed with
                // Cancel.
                w.Answer(DialogResult.Yes);
                w.Answer(f =>
                {
                    if (!(f is CompleteProjectForm))
                        return false;
                    Field<Project>(f, "_Project").ActualCost = 3980;
                    w.Click("CancelButton_Click", f);
                    return true;
                });
                complete();

                // NotNull shows the link row is still present after both attempts.
                Assert.NotNull(Row(projects, "Complete Project", "_SmartPropertyGrid"));
                var saved = new SQLiteConnectionInfo(w.Db.Database);
                Assert.Equal(0, Count(saved, "SELECT Status FROM LMARK_Project WHERE ID = 1"));
                Assert.NotEqual(3980, Convert.ToDecimal(Scalar(saved, "SELECT ActualCost FROM LMARK_Project WHERE ID = 1")));
                w.NoErrors();
            }
        }

        /// <summary>
        /// Three open projects share segment 1: project 1 and two copies of it with IDs 23 and 25.
        /// Refusing to complete project 23 with a single No must leave all three with Status 0.
        /// </summary>
        [Fact]
        public void LinearProjectCompletionRefusedAsksNothingAboutAnotherProject()
        {
            var db = TestDatabase.Sample();
            // The temporary table copies project 1's row, and each copy is inserted under a new
            // ID, 23 and then 25. Both are then linked to framework segment 1 in
            // LMARK_ProjectFWSegMst.
            DALUtils.Inline.ExecuteNonQuery(db, "CREATE TEMP TABLE p AS SELECT * FROM LMARK_Project WHERE ID = 1; UPDATE p SET ID = 23; INSERT INTO LMARK_Project SELECT * FROM p; "
                + "UPDATE p SET ID = 25; INSERT INTO LMARK_Project SELECT * FROM p; INSERT INTO LMARK_ProjectFWSegMst (ProjectID, FWSegID) VALUES (23, 1), (25, 1)");
            // This overload opens the window on the modified database instead of the default
            // sample.
            using (var w = new ModuleWindow(TestProgram.Open(db), new LinearPavementMarkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.LinearPavementMarking).SelectShape(1, true);
                Application.DoEvents();
                var projects = new ProjectForm(w.Get<LinearMarkDataManager>("_LinearMarkDataManager"));
                projects.GetType().GetMethod("PopulateSmartPropertyGrid", Any, null, Type.EmptyTypes, null).Invoke(projects, null);
                // The key is the grid property ID of project 23's "complete" link; FindProperty
                // below turns it back into a row for the click.
                int complete = Field<Dictionary<int, Project>>(projects, "_ProjectsByCompleteLink").Single(p => p.Value.ID == 23).Key;
                w.Answer(DialogResult.No);
                projects.GetType().GetMethod("_SmartPropertyGrid_HyperLinkPropertyClicked", Any).Invoke(projects, new object[] { null,
                    new PropertyHyperLinkClickedEventArgs(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(projects, "_SmartPropertyGrid").FindProperty(complete)) });
                Application.DoEvents();

                // The copies have project 1's Status, 0, so all three projects are still open if
                // three rows have Status 0.
                Assert.Equal(3, Count(new SQLiteConnectionInfo(db.Database), "SELECT COUNT(*) FROM LMARK_Project WHERE Status = 0"));
                w.NoErrors();
            }
        }

        /// <summary>
        /// Changes the linear marking settings through the main window's defaults menu item and
        /// checks the values written to the user.config file under LocalApplicationData.
        /// </summary>
        [Fact]
        public void LinearSettingsFromTheMainWindowsDefaultsCommandAreSavedToTheSettingsFile()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                // Uses the opposite of the current value, so the check below can only pass if the
                // form actually saved.
                bool feet = !LinearMarkSettings.ReferenceIsFeet;
                w.Answer(f =>
                {
                    if (!(f is VELVATEC.PavementMark.Shared.WinForms.LinearMarkSettingsForm))
                        return false;
                    f.Controls.OfType<CheckBox>().Single(c => c.Text == "Reference distances in feet").Checked = feet;
                    // Single() requires that the settings form has exactly one NumericUpDown; 1.25
                    // is checked below as ReferenceMilepoint.
                    f.Controls.OfType<NumericUpDown>().Single().Value = 1.25m;
                    f.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                    return true;
                });
                // The dialog is answered by the handler queued above while the menu item's click
                // runs.
                Field<ToolStripMenuItem>(w.Main, "_DefaultsMarkingMenuItem").PerformClick();
                Application.DoEvents();

                // Searches every user.config below LocalApplicationData, keeps those that mention
                // ReferenceMilepoint and takes the most recently written. Last() throws if no file
                // matches.
                string file = System.IO.Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "user.config", System.IO.SearchOption.AllDirectories)
                    .Where(f => System.IO.File.ReadAllText(f).Contains("ReferenceMilepoint")).OrderBy(System.IO.File.GetLastWriteTimeUtc).Last();
                // Groups setting elements by name attribute and keeps the last one, so a name that
                // appears more than once does not break ToDictionary; the value text is trimmed.
                var settings = System.Xml.Linq.XDocument.Load(file).Descendants("setting").GroupBy(e => (string)e.Attribute("name")).ToDictionary(g => g.Key, g => g.Last().Value.Trim());
                Assert.Equal(feet.ToString(), settings["ReferenceIsFeet"]);
                // Parsed with the invariant culture so that the written "1.25" reads the same
                // under any regional settings.
                Assert.Equal(1.25, double.Parse(settings["ReferenceMilepoint"], System.Globalization.CultureInfo.InvariantCulture));
                w.NoErrors();
            }
        }

        /// <summary>
        /// Reorders mark types in EditDisplayOrderForm by simulating one drag and drop: type 4 onto
        /// type 1's button. After the save, types 1 to 4 sorted by DisplayPriority read "4,1,2,3".
        /// </summary>
        [Fact]
        public void LinearMarkTypesAreReorderedByDragAndDrop()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                var saved = new SQLiteConnectionInfo(w.Db.Database);
                var types = VELVATEC.Roadsoft.PavementMark.OM.Lookups.LinearMarkTypeLookup;
                // The form is shown and messages are pumped so that its buttons, and the button
                // map read next, exist before the drag is simulated.
                using (var order = new EditDisplayOrderForm(types))
                {
                    order.Show();
                    Application.DoEvents();
                    // Maps each button on the form to the orderable item it stands for.
                    var buttons = Field<Dictionary<Button, IOrderable>>(order, "_ButtonMap");
                    // Setting the dragged and drop-target fields stands in for the mouse steps;
                    // the DragDrop handler then works from these two fields.
                    SetField(order, "_CurrentlyDraggedButton", buttons.Single(b => b.Value.ID == 4).Key);
                    SetField(order, "_CurrentDropLocationButton", buttons.Single(b => b.Value.ID == 1).Key);
                    w.Click("OrderableButtonLayoutPanel_DragDrop", order);
                    w.Click("_SaveButton_Click", order);
                }
                w.NoErrors();
                // The dragged type moves in front of the drop target and the others keep their
                // relative order.
                Assert.Equal("4,1,2,3", string.Join(",", DALUtils.Inline.GetDataTable(saved, "SELECT ID FROM LMARK_LinearType WHERE ID <= 4 ORDER BY DisplayPriority")
                    .Rows.Cast<System.Data.DataRow>().Select(r => r[0])));
                w.NoErrors();
            }
        }

        /// <summary>Checks that sidewalk 3 was split in two and that the added piece begins where it now ends.</summary>
        static (SQLiteConnectionInfo saved, int added, double split) SplitOfSidewalk3(ModuleWindow w)
        {
            // Returns the read connection, the added piece's ID (the highest ID) and the split
            // milepoint, which is sidewalk 3's new EMP. NoErrors runs first, so a split that
            // raised an error fails here before the row checks.
            var saved = new SQLiteConnectionInfo(w.Db.Database);
            w.NoErrors();
            // Counts rows on FWSegID 3 with Side 1: sidewalk 3 plus the piece split from it.
            Assert.Equal(2, Count(saved, "SELECT COUNT(*) FROM [dbo.Sidewalk] WHERE FWSegID = 3 AND Side = 1"));
            int added = Convert.ToInt32(Scalar(saved, "SELECT MAX(ID) FROM [dbo.Sidewalk]"));
            double split = Convert.ToDouble(Scalar(saved, "SELECT EMP FROM [dbo.Sidewalk] WHERE ID = 3"));
            Assert.Equal(split, Convert.ToDouble(Scalar(saved, "SELECT BMP FROM [dbo.Sidewalk] WHERE ID = @ID", "@ID", added)), 3);
            return (saved, added, split);
        }

        /// <summary>
        /// Splits sidewalk 3 at a GPS fix at 0.5, so the added piece starts near 0.5, gets a map
        /// shape and becomes current. A memo typed on it is then saved through the Ctrl+Enter
        /// shortcut.
        /// </summary>
        [Fact]
        public void SidewalkSplitAtTheGpsAndSavedWithCtrlEnter()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                // The data manager is reached through the window's private _App field.
                var data = Field<SidewalkApp>(w.Window, "_App").DataManager;
                w.GpsAt(3, 0.5);
                // Shape 1 on the sidewalk layer is sidewalk 3.
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(1, true);
                Application.DoEvents();
                // The split dialog is answered OK before the click that shows it.
                w.AnswerOk("Split Sidewalk");
                w.Click("_SplitButton_Click");

                var (saved, added, split) = SplitOfSidewalk3(w);
                Assert.Equal(0.5, split, 1);
                // The new piece has its own shape in TTK_Sidewalk_FEA.
                Assert.Equal(1, Count(saved, "SELECT COUNT(*) FROM TTK_Sidewalk_FEA WHERE ID = @ID", "@ID", added));
                Assert.Equal(added, data.CurrentSidewalk.ID);

                // Editing the current sidewalk's Memo only changes the object; the shortcut below
                // is what writes it.
                data.CurrentSidewalk.Memo = "Heaved near the hydrant";
                // The shortcut handler is called directly with Ctrl+Return and the
                // SidewalkModuleDockParent name, as the LDC manager's key event would pass them.
                data.GetType().GetMethod("_LDCManager_ShortCutKeyEvent", Any).Invoke(data,
                    new object[] { null, new ShortCutKeyEventArgs("SidewalkModuleDockParent", new KeyEventArgs(Keys.Control | Keys.Return)) });
                Assert.Equal("Heaved near the hydrant", Scalar(saved, "SELECT Memo FROM [dbo.Sidewalk] WHERE ID = @ID", "@ID", added));
                w.NoErrors();
            }
        }

        /// <summary>
        /// With the GPS helper disposed, Adjust and Split on sidewalk 3 still split it. The split
        /// lands at the midpoint of the combined range, to 2 decimals.
        /// </summary>
        [Fact]
        public void SidewalkAdjustedAndSplitWithoutAGpsAtTheMiddle()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                // Removes the GPS source so that the split position cannot come from a fix.
                Call(w.Manager, "DisposeGPSHelper");
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(1, true);
                Application.DoEvents();
                // Each click gets a Yes and then an OK for its "Split Sidewalk" dialog, queued in
                // the order the dialogs appear.
                w.Answer(DialogResult.Yes);
                w.AnswerOk("Split Sidewalk");
                w.Click("_AdjustButton_Click");
                w.Answer(DialogResult.Yes);
                w.AnswerOk("Split Sidewalk");
                w.Click("_SplitButton_Click");

                var (saved, added, split) = SplitOfSidewalk3(w);
                // The expected split is the midpoint of sidewalk 3's BMP and the added piece's
                // EMP. For example, BMP 0.0 and EMP 1.0 give 0.5.
                Assert.Equal((Convert.ToDouble(Scalar(saved, "SELECT BMP FROM [dbo.Sidewalk] WHERE ID = 3"))
                    + Convert.ToDouble(Scalar(saved, "SELECT EMP FROM [dbo.Sidewalk] WHERE ID = @ID", "@ID", added))) / 2, split, 2);
            }
        }

        /// <summary>
        /// Adds a sidewalk from the GPS on segment 3 through MapLineAddEditForm, with the left side
        /// and 0.2 to 0.6 typed in. The new row keeps those milepoints, gets one shape and becomes
        /// current.
        /// </summary>
        [Fact]
        public void SidewalkLocatedFromTheGpsIsStoredWithItsShape()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                w.GpsAt(3, 0.3);
                // Only MapLineAddEditForm is handled; any other form makes the predicate return
                // false.
                w.Answer(f =>
                {
                    if (!(f is MapLineAddEditForm))
                        return false;
                    // The side is chosen by its display text, so Single throws if "Left" is
                    // missing or appears twice.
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
                // Rows with IDs above 6 are added by the test. The filter on FWSegID 3 and the
                // Left side picks the one just stored.
                var added = Convert.ToInt32(Scalar(saved, "SELECT ID FROM [dbo.Sidewalk] WHERE ID > 6 AND FWSegID = 3 AND Side = @Left", "@Left", (int)SideOfStreetOffset.Left));
                Assert.Equal(0.2, Convert.ToDouble(Scalar(saved, "SELECT BMP FROM [dbo.Sidewalk] WHERE ID = @ID", "@ID", added)), 3);
                Assert.Equal(0.6, Convert.ToDouble(Scalar(saved, "SELECT EMP FROM [dbo.Sidewalk] WHERE ID = @ID", "@ID", added)), 3);
                Assert.Equal(1, Count(saved, "SELECT COUNT(*) FROM TTK_Sidewalk_FEA WHERE ID = @ID", "@ID", added));
                // The added sidewalk becomes the data manager's current sidewalk.
                Assert.Equal(added, Field<SidewalkApp>(w.Window, "_App").DataManager.CurrentSidewalk.ID);
            }
        }

        /// <summary>
        /// Adds a sidewalk on both sides of segment 3 by clicking two points on the add form's map.
        /// This stores two rows, one left and one right, each spanning the clicked milepoints and
        /// each with its own shape.
        /// </summary>
        [Fact]
        public void SidewalkLocatedByClicksOnTheMapIsStoredOnBothSides()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                w.GpsAt(3, 0.5);
                var saved = new SQLiteConnectionInfo(w.Db.Database);
                // Segment 3's framework range is read so that the click points can be placed by
                // fraction along it.
                double bmp = Convert.ToDouble(Scalar(saved, "SELECT BMP FROM FWSegMst WHERE FWSegID = 3"));
                double emp = Convert.ToDouble(Scalar(saved, "SELECT EMP FROM FWSegMst WHERE FWSegID = 3"));
                // Points at 20% and 70% of the range: with BMP 1.0 and EMP 2.0 they are 1.2 and
                // 1.7.
                double from = bmp + (emp - bmp) * 0.2, to = bmp + (emp - bmp) * 0.7;
                w.Answer(f =>
                {
                    if (!(f is MapLineAddEditForm))
                        return false;
                    var side = Field<ComboBox>(f, "_Side");
                    side.SelectedItem = side.Items.Cast<object>().Single(i => i.ToString() == "Both sides");
                    // Each milepoint becomes a point on the form's segment arc, then a screen
                    // position in the form's viewer.
                    var viewer = Field<TatukGIS.NDK.WinForms.TGIS_ViewerWnd>(f, "_Viewer");
                    foreach (var milepoint in new[] { from, to })
                    {
                        var at = viewer.MapToScreen(VELVATEC.Tatuk.TatukUtils.CreatePointFromMilepoint(Field<TGIS_ShapeArc>(f, "_Segment"), bmp, emp, milepoint));
                        var click = new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0);
                        // OnMouseDown and OnMouseUp are protected members of Control, so they are
                        // called by reflection to deliver a left click at that position.
                        typeof(Control).GetMethod("OnMouseDown", Any).Invoke(viewer, new object[] { click });
                        typeof(Control).GetMethod("OnMouseUp", Any).Invoke(viewer, new object[] { click });
                    }
                    Field<Button>(f, "_OKButton").PerformClick();
                    return true;
                });
                w.Click("_AddButton_Click");
                w.NoErrors();

                var added = DALUtils.Inline.GetDataTable(saved, "SELECT ID, BMP, EMP, Side FROM [dbo.Sidewalk] WHERE ID > 6 ORDER BY Side").Rows.Cast<System.Data.DataRow>().ToList();
                // Both sides are sorted (the SQL by Side, the expected array by OrderBy), so the
                // comparison holds whatever numbers Left and Right have.
                Assert.Equal(new[] { (int)SideOfStreetOffset.Left, (int)SideOfStreetOffset.Right }.OrderBy(x => x), added.Select(r => Convert.ToInt32(r["Side"])));
                foreach (var row in added)
                {
                    // To 2 decimals, since the clicked positions only approximate the computed
                    // milepoints.
                    Assert.Equal(from, Convert.ToDouble(row["BMP"]), 2);
                    Assert.Equal(to, Convert.ToDouble(row["EMP"]), 2);
                    Assert.Equal(1, Count(saved, "SELECT COUNT(*) FROM TTK_Sidewalk_FEA WHERE ID = @ID", "@ID", row["ID"]));
                }
            }
        }

        /// <summary>
        /// Add before any GPS fix, and Add cancelled in MapLineAddEditForm, both leave the sample's
        /// 4 sidewalks and 4 shapes.
        /// </summary>
        [Fact]
        public void SidewalkLocateWithoutARunningGpsOrCancelledStoresNothing()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                // This click comes before GpsAt, so there is no GPS position, and no answer is
                // queued for it.
                w.Click("_AddButton_Click");
                w.GpsAt(3, 0.5);
                // Cancel is set inside the predicate the same way as in the cancelled linear
                // split.
                w.Answer(f => f is MapLineAddEditForm && (f.DialogResult = DialogResult.Cancel) == DialogResult.Cancel);
                w.Click("_AddButton_Click");
                var saved = new SQLiteConnectionInfo(w.Db.Database);
                Assert.Equal(4, Count(saved, "SELECT COUNT(*) FROM [dbo.Sidewalk]"));
                Assert.Equal(4, Count(saved, "SELECT COUNT(*) FROM TTK_Sidewalk_FEA"));
                w.NoErrors();
            }
        }

        /// <summary>
        /// Deletes sidewalk 4 from its form's grid link: No keeps it, Yes clears it from the form,
        /// the map and the shape table and marks the row IsDeleted. The sidewalk list then ends at
        /// sidewalk 3. An export after saving sidewalk 3 still writes INSERT lines for sidewalks 3
        /// and 4.
        /// </summary>
        [Fact]
        public void SidewalkDeletedFromItsFormLeavesTheMapAndTheList()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                var data = Field<SidewalkApp>(w.Window, "_App").DataManager;
                var layer = w.Layer(RoadsoftLayerType.Sidewalk);
                layer.SelectShape(2, true);
                Application.DoEvents();
                // Shape 2 on the sidewalk layer is sidewalk 4.
                Assert.Equal(4, data.CurrentSidewalk.ID);
                var form = w.Get<SidewalkForm>("_SidewalkForm");
                // Clicks the "Delete Sidewalk..." link through the grid's hyperlink handler and
                // pumps messages so that the deletion's follow-up has run.
                Action delete = () =>
                {
                    form.GetType().GetMethod("Grid_HyperLinkPropertyClicked", Any)
                        .Invoke(form, new object[] { null, new PropertyHyperLinkClickedEventArgs(Row(form, "Delete Sidewalk...", "_Grid")) });
                    Application.DoEvents();
                };
                var saved = new SQLiteConnectionInfo(w.Db.Database);
                // No cancels: sidewalk 4 stays current and keeps its shape.
                w.Answer(DialogResult.No);
                delete();
                Assert.Equal(4, data.CurrentSidewalk.ID);
                Assert.Equal(1, Count(saved, "SELECT COUNT(*) FROM TTK_Sidewalk_FEA WHERE ID = 4"));

                w.Answer(DialogResult.Yes);
                delete();
                Assert.Null(data.CurrentSidewalk);
                Assert.Null(Row(form, "Delete Sidewalk...", "_Grid"));
                // GetShape returns null once the shape is removed from the layer.
                Assert.Null(layer.GetShape(2));
                Assert.Equal(0, Count(saved, "SELECT COUNT(*) FROM TTK_Sidewalk_FEA WHERE ID = 4"));
                // The row stays with IsDeleted = 1 rather than being removed.
                Assert.Equal(1, Count(saved, "SELECT COUNT(*) FROM [dbo.Sidewalk] WHERE ID = 4 AND IsDeleted = 1"));
                layer.SelectShape(1, true);
                Application.DoEvents();
                Assert.Equal(3, data.CurrentSidewalk.ID);
                // Sidewalk 4 came after 3 on the right side, so with it deleted the right side's
                // Next button is disabled on sidewalk 3.
                Assert.False(Field<Button>(w.Get<NextPrevControl>("_RightSidewalkControl"), "_NextSidewalkButton").Enabled);

                // Width is edited on the grid and saved, so sidewalk 3 is changed before the
                // export.
                Edit(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(form, "_Grid"), "Width", 6.0);
                w.Click("_SaveButton_Click");
                // A fresh exports folder beside the database; the export below must be the only
                // file in it.
                string target = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(w.Db.Database), "exports");
                System.IO.Directory.CreateDirectory(target);
                // ExportForm is answered by typing the folder and calling its export handler;
                // "Export Created" is then acknowledged with OK.
                w.Answer("ExportForm", f => { Field<ComboBox>(f, "_PathComboBox").Text = target; Click(f, "_ExportButton_Click"); });
                w.AnswerOk("Export Created");
                Field<ToolStripMenuItem>(w.Main, "_ExportMenuItem").PerformClick();
                // Reads LDCtoRS.sql from the zip and takes the first value after "VALUES (" on
                // each INSERT into [#LDC_dbo.Sidewalk]; the expected IDs are 3 and 4, in that
                // order.
                using (var zip = System.IO.Compression.ZipFile.OpenRead(System.IO.Directory.GetFiles(target).Single()))
                using (var script = new System.IO.StreamReader(zip.GetEntry("LDCtoRS.sql").Open()))
                    Assert.Equal(new[] { "3", "4" }, script.ReadToEnd().Split('\n').Where(l => l.StartsWith("INSERT INTO [#LDC_dbo.Sidewalk] "))
                        .Select(l => l.Split(new[] { "VALUES (" }, StringSplitOptions.None)[1].Split(',')[0]));
                w.NoErrors();
            }
        }

        /// <summary>
        /// Width 6 typed on sidewalk 4 enables Save and marks the row IsUpdated. Two obstructions
        /// are then added and one removed; the stored and listed obstructions must match the one
        /// left.
        /// </summary>
        [Fact]
        public void SidewalkEditAndItsObstructionsAreSaved()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                var data = Field<SidewalkApp>(w.Window, "_App").DataManager;
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(2, true);
                Application.DoEvents();
                Assert.Equal(4, data.CurrentSidewalk.ID);
                Edit(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(w.Get<SidewalkForm>("_SidewalkForm"), "_Grid"), "Width", 6.0);
                // The grid edit alone must enable the Save button.
                Assert.True(w.Get<Button>("_SaveButton").Enabled);
                w.Click("_SaveButton_Click");
                var saved = new SQLiteConnectionInfo(w.Db.Database);
                // Count reads the IsUpdated flag of sidewalk 4 here.
                Assert.Equal(1, Count(saved, "SELECT IsUpdated FROM [dbo.Sidewalk] WHERE ID = 4"));

                var obstructions = w.Get<ObstructionForm>("_ObstructionForm");
                var values = Field<ComboBox>(obstructions, "_Values");
                // Each obstruction is picked by Description, then added with the Add button.
                foreach (var name in new[] { "Utility pole", "Heaved slab" })
                {
                    values.SelectedItem = values.Items.Cast<ObstructionLookupValue>().Single(v => v.Description == name);
                    Field<Button>(obstructions, "_AddButton").PerformClick();
                }
                var list = Field<ListBox>(obstructions, "_List");
                list.SelectedItem = list.Items.Cast<object>().Single(o => o.ToString() == "Utility pole");
                // Removes "Utility pole". No save follows, so the checks below require Add and
                // Remove to write to the database themselves.
                Field<Button>(obstructions, "_RemoveButton").PerformClick();

                // The list must be at least three items tall; the message gives its actual height.
                Assert.True(list.Height >= 3 * list.ItemHeight, "list " + list.Height + " px");
                Assert.Equal(6, Convert.ToDouble(Scalar(saved, "SELECT Width FROM [dbo.Sidewalk] WHERE ID = 4")));
                // IFNULL treats a null IsDeleted as not deleted, so only "Heaved slab" may remain
                // among active obstructions.
                Assert.Equal("Heaved slab", Scalar(saved, "SELECT GROUP_CONCAT(z.Description) FROM [dbo.Sidewalk_Obstruction] o " +
                    "JOIN [dbo.zlkSidewalk_Obstruction] z ON z.Code = o.ObstructionID WHERE o.SidewalkID = 4 AND IFNULL(o.IsDeleted, 0) = 0"));
                Assert.Equal(new[] { "Heaved slab" }, list.Items.Cast<object>().Select(o => o.ToString()));
                w.NoErrors();
            }
        }

        /// <summary>
        /// An obstruction added with the lookup editor, opened from the form's edit-list button,
        /// appears among the form's values and can be stored for sidewalk 4.
        /// </summary>
        [Fact]
        public void SidewalkObstructionAddedInTheLookupEditorIsOfferedAndStored()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(2, true);
                Application.DoEvents();
                var obstructions = w.Get<ObstructionForm>("_ObstructionForm");
                // The new lookup value gets the same text as its name, abbreviation and
                // description.
                w.AnswerLookupAdd<ObstructionLookupValue>(value => value.Name = value.Abbreviation = value.Description = "Tree root");
                Field<Button>(obstructions, "_EditListButton").PerformClick();

                var values = Field<ComboBox>(obstructions, "_Values");
                // Single() requires that the new value is offered exactly once after the lookup
                // edit.
                values.SelectedItem = values.Items.Cast<ObstructionLookupValue>().Single(v => v.Description == "Tree root");
                Field<Button>(obstructions, "_AddButton").PerformClick();
                Assert.Equal("Tree root", Scalar(new SQLiteConnectionInfo(w.Db.Database), "SELECT z.Description FROM [dbo.Sidewalk_Obstruction] o " +
                    "JOIN [dbo.zlkSidewalk_Obstruction] z ON z.Code = o.ObstructionID WHERE o.SidewalkID = 4"));
                w.NoErrors();
            }
        }

        /// <summary>
        /// Sidewalk defaults are set from the main window's menu (use defaults, width 7, a
        /// contractor) and saved. Applying them from the module's defaults button changes sidewalk
        /// 3, the current one, and leaves sidewalk 4 at its sample width 5.
        /// </summary>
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
                    // The pattern match both filters for the defaults editor and gives the typed
                    // variable used below.
                    if (!(f is DefaultValuesDockContent editor))
                        return false;
                    // The editor edits a SidewalkDefaults object; the cast throws for any other
                    // Defaultable.
                    var defaults = (SidewalkDefaults)editor.Defaultable;
                    defaults.UseDefaults = true;
                    defaults.Width = 7;
                    defaults.Contractor = "Curb & Walk Co.";
                    // Save is the button with that text in the editor's FlowLayoutPanels; Single
                    // throws if there is not exactly one.
                    f.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == "Save").PerformClick();
                    return true;
                });
                Field<ToolStripMenuItem>(w.Main, "_DefaultsSidewalkMenuItem").PerformClick();
                Application.DoEvents();

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                Assert.Equal("Curb & Walk Co.", Scalar(saved, "SELECT Contractor FROM [dbo.Sidewalk_Defaults] WHERE UseDefaults = 1 AND Width = 7"));
                // The defaults button opens the window's DefaultContextMenuStrip, which must be
                // visible before Apply is clicked.
                w.Click("_DefaultsButton_Click");
                var menu = Property<ContextMenuStrip>(w.Window, "DefaultContextMenuStrip");
                Assert.True(menu.Visible);
                // Yes confirms the apply.
                w.Answer(DialogResult.Yes);
                menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Apply").PerformClick();
                Assert.Equal(7, Convert.ToDouble(Scalar(saved, "SELECT Width FROM [dbo.Sidewalk] WHERE ID = 3")));
                Assert.Equal("Curb & Walk Co.", Scalar(saved, "SELECT Contractor FROM [dbo.Sidewalk] WHERE ID = 3"));
                // Sidewalk 4 was not current, so it keeps width 5.
                Assert.Equal(5, Convert.ToDouble(Scalar(saved, "SELECT Width FROM [dbo.Sidewalk] WHERE ID = 4")));
                // Reuses the layout lock from GuardrailPointMarkTests on this module's dock panel
                // before the final error check.
                GuardrailPointMarkTests.LockModuleLayout(w.Main, ((SidewalkModuleDockParent)w.Window).ContentDockPanel);
                w.NoErrors();
            }
        }

        /// <summary>
        /// A photo added through the documents form for sidewalk 3 is stored in the file store with
        /// its original name, and the sidewalk is marked IsUpdated.
        /// </summary>
        [Fact]
        public void SidewalkPhotoAddedInTheDocumentsIsStoredForTheSidewalk()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                // The file store directory is created first because the document add copies into
                // it.
                System.IO.Directory.CreateDirectory(w.Manager.FileStoreDirectory);
                // A 40 by 30 JPEG written beside the database serves as the photo.
                string photo = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(w.Db.Database), "heaved slab.jpg");
                using (var image = new System.Drawing.Bitmap(40, 30))
                    image.Save(photo, System.Drawing.Imaging.ImageFormat.Jpeg);
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(1, true);
                Application.DoEvents();
                var docs = Property<DocsForm>(w.Window, "DocsForm");
                // Picks the AddItems overload that takes a string array of file paths.
                typeof(DocsForm).GetMethod("AddItems", Any, null, new[] { typeof(string[]) }, null).Invoke(docs, new object[] { new[] { photo } });
                // UpdateFeature saves the current sidewalk together with the added document.
                Field<SidewalkApp>(w.Window, "_App").DataManager.UpdateFeature();

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                // FS_Features links the stored file to a module ID and feature ID; sidewalk 3
                // under the sidewalk module must be linked to "heaved slab.jpg".
                Assert.Equal("heaved slab.jpg", Scalar(saved, "SELECT s.OriginalFileName FROM FS_FileStore s JOIN FS_Features f ON f.FSID = s.ID " +
                    "WHERE f.ModuleID = @Module AND f.FeatureID = 3", "@Module", RoadsoftModuleType.Sidewalk.ID));
                Assert.Equal(1, Count(saved, "SELECT IsUpdated FROM [dbo.Sidewalk] WHERE ID = 3"));
                w.NoErrors();
            }
        }

        /// <summary>
        /// Selecting sidewalk 3 on the map loads it unchanged with PR 1002. The right and left
        /// NextPrev controls step along their sides: 3 then 4 on the right, 5 then 6 on the left.
        /// The selected button returns to sidewalk 3.
        /// </summary>
        [Fact]
        public void SidewalkSelectedOnTheMapLoadsAndStepsAlongEachSide()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                var data = Field<SidewalkApp>(w.Window, "_App").DataManager;
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(1, true);
                Application.DoEvents();
                Assert.Equal(3, data.CurrentSidewalk.ID);
                Assert.False(data.CurrentSidewalk.IsDirty);
                // CurrentItem.PRNo.PRNo is the road number that sidewalk 3 is on in the sample
                // data.
                Assert.Equal(1002, data.CurrentItem.PRNo.PRNo);

                var right = w.Get<NextPrevControl>("_RightSidewalkControl");
                var left = w.Get<NextPrevControl>("_LeftSidewalkControl");
                // The selected button's text ends with the road's name.
                Assert.EndsWith("on PR - Oak St", Field<Button>(right, "_SelectedSidewalkButton").Text);
                Assert.False(Field<Button>(right, "_PreviousSidewalkButton").Enabled);
                Assert.False(Field<Button>(left, "_PreviousSidewalkButton").Enabled);
                // Right side: Next from 3 goes to 4, and 4 is the last, so Next is then disabled.
                w.Click("_NextSidewalkButton_Click", right);
                Assert.Equal(4, data.CurrentSidewalk.ID);
                Assert.False(Field<Button>(right, "_NextSidewalkButton").Enabled);
                w.Click("_PreviousSidewalkButton_Click", right);
                Assert.Equal(3, data.CurrentSidewalk.ID);
                // Left side: Next from sidewalk 3 goes to 6, where Next is disabled, and Previous
                // from 6 goes to 5.
                w.Click("_NextSidewalkButton_Click", left);
                Assert.Equal(6, data.CurrentSidewalk.ID);
                Assert.False(Field<Button>(left, "_NextSidewalkButton").Enabled);
                w.Click("_PreviousSidewalkButton_Click", left);
                Assert.Equal(5, data.CurrentSidewalk.ID);
                // The right control's selected button brings back sidewalk 3 even though 5 is
                // current.
                w.Click("_SelectedSidewalkButton_Click", right);
                Assert.Equal(3, data.CurrentSidewalk.ID);
                w.NoErrors();
            }
        }

        /// <summary>
        /// Returns the one ActivityContent for model T among the window's _Forms values; Single
        /// throws if there is none or more than one.
        /// </summary>
        static ActivityContent<T> Activities<T>(ModuleWindow w) where T : DALRINOR.Common.DB.PCL.IRoadsoftActivity<T>, new() =>
            w.Get<Dictionary<string, BindingDockContent>>("_Forms").Values.OfType<ActivityContent<T>>().Single();

        /// <summary>
        /// Finds a grid row by label. The grid is read from a property named grid or, if that
        /// property is missing or null, from a field of that name. The loop does not stop at a
        /// match, so the last row with the label wins. Null means no row has it, which tests use to
        /// show that a row is gone.
        /// </summary>
        static PropertyEnumerator Row(object owner, string label, string grid = "SmartPropertyGrid")
        {
            PropertyEnumerator found = null;
            var type = owner.GetType();
            foreach (var row in (VisualHint.SmartPropertyGrid.PropertyGrid)(type.GetProperty(grid, Any)?.GetValue(owner) ?? type.GetField(grid, Any).GetValue(owner)))
                if (row.Property?.DisplayName == label)
                    found = row;
            // Rows whose Property is null are skipped by the ?. test.
            return found;
        }

        /// <summary>
        /// Answers a ModelAddEditWindow by letting edit change its bound model and then clicking
        /// Save. For any other form it returns false, so Answer goes on waiting.
        /// </summary>
        static bool SaveModel<T>(Form form, Action<T> edit)
        {
            if (!(form is ModelAddEditWindow window))
                return false;
            // BindingContext is cast to T, so an InvalidCastException results if the window edits
            // a different model type.
            edit((T)window.BindingContext);
            // Save is found in the FlowLayoutPanel of the single ModelEditControl.
            form.Controls.OfType<ModelEditControl>().Single().Controls.OfType<FlowLayoutPanel>().Single()
                .Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
            return true;
        }

        /// <summary>
        /// A sidewalk inspection is added for sidewalk 3, its memo is edited from the grid, and it
        /// is shown only while sidewalk 3 is selected. It is then deleted through its row's
        /// command, which leaves no active inspections.
        /// </summary>
        [Fact]
        public void SidewalkInspectionIsAddedEditedAndDeleted()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(1, true);
                Application.DoEvents();
                var content = Activities<SidewalkInspection>(w);
                // The add window is answered by SaveModel with condition 2 and a memo.
                w.Answer(f => SaveModel<SidewalkInspection>(f, i => { i.ConditionID = 2; i.Memo = "Cracked slab"; }));
                w.Click("AddButton_Click", content);
                var saved = new SQLiteConnectionInfo(w.Db.Database);
                const string stored = "SELECT Memo FROM [dbo.Sidewalk_Inspection] WHERE SidewalkID = 3 AND ConditionID = 2 AND IFNULL(IsDeleted, 0) = 0";
                Assert.Equal("Cracked slab", Scalar(saved, stored));

                w.Answer(f => SaveModel<SidewalkInspection>(f, i => i.Memo = "Cracked slab, trip hazard"));
                // The button handler is looked up on ModelListContent<SidewalkInspection>, the
                // declaring type, and called with the Memo row to open the edit window answered
                // above.
                typeof(ModelListContent<SidewalkInspection>).GetMethod("_SmartPropertyGrid_PropertyButtonClicked", Any)
                    .Invoke(content, new object[] { null, new PropertyButtonClickedEventArgs(Row(content, "Memo")) });
                Application.DoEvents();
                Assert.Equal("Cracked slab, trip hazard", Scalar(new SQLiteConnectionInfo(w.Db.Database), stored));
                // Selecting sidewalk 4 hides the inspection, so no Memo row is shown; selecting
                // sidewalk 3 again brings it back with the new memo.
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(2, true);
                Application.DoEvents();
                Assert.Null(Row(content, "Memo"));
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(1, true);
                Application.DoEvents();
                Assert.Equal("Cracked slab, trip hazard", Row(content, "Memo").Property.Value.GetValue());

                // Yes confirms the delete. The "Delete Inspection..." row's Tag holds an ICommand
                // that is executed directly.
                w.Answer(DialogResult.Yes);
                ((System.Windows.Input.ICommand)Row(content, "Delete Inspection...").Property.Tag).Execute(null);
                Application.DoEvents();
                Assert.Null(Row(content, "Memo"));
                // IFNULL treats a null IsDeleted as active, so zero means every inspection is
                // deleted.
                Assert.Equal(0, Count(new SQLiteConnectionInfo(w.Db.Database), "SELECT COUNT(*) FROM [dbo.Sidewalk_Inspection] WHERE IFNULL(IsDeleted, 0) = 0"));
                w.NoErrors();
            }
        }

        /// <summary>
        /// A cancelled add stores nothing, and a saved work order is linked to sidewalk 4 through
        /// Sidewalk_WOSidewalk. The list shows it only while sidewalk 4 is selected.
        /// </summary>
        [Fact]
        public void SidewalkWorkOrderCoversTheSidewalkItIsAddedFor()
        {
            using (var w = new ModuleWindow(new SidewalkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(2, true);
                Application.DoEvents();
                var content = Activities<WorkOrder>(w);
                // The first add is cancelled; the count of 1 below shows that it wrote no row.
                w.Answer(f => f is ModelAddEditWindow && (f.DialogResult = DialogResult.Cancel) == DialogResult.Cancel);
                w.Click("AddButton_Click", content);
                w.Answer(f => SaveModel<WorkOrder>(f, o => { o.Description = "Grind heaved joint"; o.AssignedTo = "Crew 7"; }));
                w.Click("AddButton_Click", content);

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                // Only the second add produced a work order.
                Assert.Equal(1, Count(saved, "SELECT COUNT(*) FROM [dbo.Sidewalk_WorkOrder]"));
                Assert.Equal("Grind heaved joint", Scalar(saved, "SELECT o.Description FROM [dbo.Sidewalk_WorkOrder] o " +
                    "JOIN [dbo.Sidewalk_WOSidewalk] i ON i.WOItemID = o.ID WHERE i.SidewalkID = 4 AND o.AssignedTo = 'Crew 7'"));
                // Sidewalk 3 has no work order, so no Description row is shown.
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(1, true);
                Application.DoEvents();
                Assert.Null(Row(content, "Description"));
                w.Layer(RoadsoftLayerType.Sidewalk).SelectShape(2, true);
                Application.DoEvents();
                Assert.Equal("Grind heaved joint", Row(content, "Description").Property.Value.GetValue());
                w.NoErrors();
            }
        }

        /// <summary>
        /// The mark type editor previews the current type as two lines that each lie 25 units,
        /// after rounding, from the default segment. It then adds "Bike lane line", makes it
        /// single-line, and the preview shows one line on the segment. After Save All the new type
        /// is stored and can be added as a fourth mark on segment 1.
        /// </summary>
        [Fact]
        public void LinearMarkTypeEditorPreviewsTheTypeBesideTheSegmentAndSavesANewSingleLineType()
        {
            using (var w = new ModuleWindow(new LinearPavementMarkPluginManager()))
            {
                w.Layer(RoadsoftLayerType.LinearPavementMarking).SelectShape(1, true);
                Application.DoEvents();
                // The editor gets the linear layer and the current user's pavement permissions.
                using (var editor = new MarkTypeEditorForm(w.Layer(RoadsoftLayerType.LinearPavementMarking), w.Manager.CurrentUserPermissions.Pavement))
                {
                    editor.Show();
                    Application.DoEvents();
                    // The default segment's shape, looked up on the linear layer by its UID, is
                    // the reference for the preview distances.
                    var segment = ((TGIS_LayerVector)w.Layer(RoadsoftLayerType.LinearPavementMarking).TGISLayer)
                        .GetShape(Field<VELVATEC.Roadsoft.PavementMark.OM.Linear.Segment>(editor, "_DefaultSegment").UID);
                    // The editor's own preview layer holds the lines drawn for the selected type.
                    var preview = (TGIS_LayerVector)Field<VELVATEC.Tatuk.MapLayer>(editor, "_LinearMarkSegmentLayer").TGISLayer;
                    Func<string> metersBeside = () => string.Join(" ", preview.Loop().Cast<TGIS_ShapeArc>()
                        .Select(line => Math.Round(segment.Distance(line.GetPointOnLine(line.Length() / 2, 0), 0))));
                    Assert.Equal("25 25", metersBeside());

                    // The input box for the new type's name is filled in and accepted with its
                    // AcceptButton.
                    w.Answer(f =>
                    {
                        if (!(f is DALRINOR.Common.WinForms.InputBoxForm))
                            return false;
                        Field<TextBox>(f, "_TextBox").Text = "Bike lane line";
                        f.AcceptButton.PerformClick();
                        return true;
                    });
                    w.Click("_AddNewButton_Click", editor);
                    var quantity = Row(editor, "Line Quantity", "_SmartPropertyGrid");
                    // Setting the grid value alone does not update the preview; the change handler
                    // is called next with the same row.
                    quantity.Property.Value.SetValue(LinearMarkType.Count.Single);
                    editor.GetType().GetMethod("_SmartPropertyGrid_PropertyChanged", Any)
                        .Invoke(editor, new object[] { null, new VisualHint.SmartPropertyGrid.PropertyChangedEventArgs(quantity) });
                    // One line on the segment after the change to Single.
                    Assert.Equal("0", metersBeside());
                    w.Click("_SaveAllButton_Click", editor);
                }

                var saved = new SQLiteConnectionInfo(w.Db.Database);
                // The new type is stored as user defined and not double.
                Assert.Equal(1, Count(saved, "SELECT COUNT(*) FROM LMARK_LinearType WHERE Description = 'Bike lane line' AND UserDefined = 1 AND IsDouble = 0"));
                var form = w.Get<LinearMarkDataCollectForm>("_LinearMarkDataCollectForm");
                // The collect form offers a button for the new type, found by the Description on
                // its Tag; clicking it adds the mark.
                form.Controls.Find("_AddNewFlowLayoutPanel", true).Single().Controls.OfType<Button>()
                    .Single(b => (b.Tag as LinearMarkType)?.Description == "Bike lane line").PerformClick();
                // Four mark entries: the three sample marks plus the new one.
                Assert.Equal(4, Field<FlowLayoutPanel>(form, "_CurrentMarksFlowLayoutPanel").Controls.Count);
                w.Click("InvertOrderPerspectiveButton_Click", form);
                // Scalar returns the new type's ID as an object, which the concatenation turns
                // into text. After the inversion that type is the leftmost mark, followed by
                // "3,1,3".
                Assert.Equal(Scalar(saved, "SELECT ID FROM LMARK_LinearType WHERE Description = 'Bike lane line'") + ",3,1,3", Marks(saved, 1));
                w.NoErrors();
            }
        }
    }
}
