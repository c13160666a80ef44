using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using VELVATEC.Roadsoft.Culvert.DAL.SQLite.PCL;
using VELVATEC.Roadsoft.LDC;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using CulvertModel = VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert;

namespace LDC.Tests
{
    /// <summary>The modules' jobs on the sample database, through the data layers their windows set up when they open; the room their windows get in the main window.</summary>
    public class ModuleTests
    {
        /// <summary>
        /// Convert.ToInt64 lets COUNT results and bit columns compare against one integer type,
        /// whatever numeric type the provider returns.
        /// </summary>
        static long Scalar(IDBConnectionProvider db, string sql, params object[] args) =>
            Convert.ToInt64(DALUtils.Inline.GetScalar(db, sql, args));

        [Fact]
        public void CulvertInventoryEditIsSavedAndMarkedForExport()
        {
            var db = TestDatabase.Sample();
            // The model reads and writes through this static data layer, so it has to point at
            // this test's database before the culvert is constructed.
            VELVATEC.Roadsoft.Culvert.OM.PCL.DAL.OMDAL = new CulvertSQLiteDataAccessLayer(db);

            var culvert = new CulvertModel(1);
            culvert.Description = "Twin pipe under the road";
            culvert.Save();

            // Reading through a new instance checks the stored row, not the object that was
            // edited.
            Assert.Equal("Twin pipe under the road", new CulvertModel(1).Description);
            // IsUpdated = 1 is the export mark the test name refers to.
            Assert.Equal(1, Scalar(db, "SELECT IsUpdated FROM Culvert WHERE ID = @ID", "@ID", 1));
        }

        [Fact]
        public void RoadSegmentSplitEndsTheSegmentAtTheSplitAndStartsANewOneThere()
        {
            var db = TestDatabase.Sample();
            VELVATEC.Roadsoft.Road.OM.DAL.OMDAL = new VELVATEC.Roadsoft.LDC.Road.RoadSQLiteDataAccessLayer(db, false);
            VELVATEC.Roadsoft.Road.OM.RoadCustomFieldsApp.Initialize(db);
            // The manager is built only for what its constructor does; the instance is not kept.
            new DALRINOR.Entity.Storage.DBContextManager(VELVATEC.Roadsoft.Road.OM.RoadCustomFieldsApp.DBContext, SQLLanguageService.SQLite);
            long before = Scalar(db, "SELECT COUNT(*) FROM ROAD_Segment");
            double emp = Convert.ToDouble(DALUtils.Inline.GetScalar(db, "SELECT EMP FROM ROAD_Segment WHERE SegmentID = 101"));
            // Half of EMP rounded to three places, the precision the later asserts use. An EMP of
            // 2.5 gives a split at 1.25.
            double split = Math.Round(emp / 2, 3);

            long added = DALRINOR.Roadsoft.Road.OM.RoadSplitUtilities.SplitSegment(split, "Split here", 101);

            Assert.Equal(before + 1, Scalar(db, "SELECT COUNT(*) FROM ROAD_Segment"));
            // Segment 101 now ends at the split, and the added segment runs from the split to the
            // old EMP.
            Assert.Equal(split, Convert.ToDouble(DALUtils.Inline.GetScalar(db, "SELECT EMP FROM ROAD_Segment WHERE SegmentID = 101")), 3);
            Assert.Equal(split, Convert.ToDouble(DALUtils.Inline.GetScalar(db, "SELECT BMP FROM ROAD_Segment WHERE SegmentID = @ID", "@ID", added)), 3);
            Assert.Equal(emp, Convert.ToDouble(DALUtils.Inline.GetScalar(db, "SELECT EMP FROM ROAD_Segment WHERE SegmentID = @ID", "@ID", added)), 3);
        }

        [Fact]
        public void SignSupportEditIsSavedWithItsCustomFields()
        {
            var db = TestDatabase.Sample();
            VELVATEC.Roadsoft.Sign.PCL.OM.DAL.OMDAL = new VELVATEC.Roadsoft.Sign.DAL.SQLite.PCL.SignSQLiteDataAccessLayer(db);
            VELVATEC.Roadsoft.Sign.PCL.OM.SignCustomFieldsApp.Initialize(db);
            VELVATEC.Roadsoft.Sign.PCL.OM.SupportCustomFieldsApp.Initialize(db);
            new DALRINOR.Entity.Storage.DBContextManager(VELVATEC.Roadsoft.Sign.PCL.OM.SignCustomFieldsApp.DBContext, SQLLanguageService.SQLite);
            new DALRINOR.Entity.Storage.DBContextManager(VELVATEC.Roadsoft.Sign.PCL.OM.SupportCustomFieldsApp.DBContext, SQLLanguageService.SQLite);

            var support = new VELVATEC.Roadsoft.Sign.PCL.OM.SupportDetails(1);
            support.Memo = "Leaning after the storm";
            support.Save();

            Assert.Equal("Leaning after the storm", new VELVATEC.Roadsoft.Sign.PCL.OM.SupportDetails(1).Memo);
            Assert.Equal(1, Scalar(db, "SELECT COUNT(*) FROM SIGN_Support WHERE ID = 1 AND IsUpdated = 1"));
        }

        [Fact]
        public void GuardrailEditIsSavedAndMarkedForExport()
        {
            var db = TestDatabase.Sample();
            VELVATEC.Roadsoft.Guardrail.OM.GuardrailCustomFieldsApp.Initialize(db);
            new DALRINOR.Entity.Storage.DBContextManager(VELVATEC.Roadsoft.Guardrail.OM.GuardrailCustomFieldsApp.DBContext, SQLLanguageService.SQLite);
            // Unlike the road test above, the custom fields are initialized before the data layer
            // is set here.
            VELVATEC.Roadsoft.Guardrail.OM.DAL.OMDAL = new VELVATEC.Roadsoft.LDC.Guardrail.GuardrailSQLiteDataAccessLayer(db, false);

            var guardrail = new VELVATEC.Roadsoft.Guardrail.OM.Guardrail(1);
            guardrail.Memo = "End terminal bent";
            guardrail.Save();

            Assert.Equal("End terminal bent", new VELVATEC.Roadsoft.Guardrail.OM.Guardrail(1).Memo);
            Assert.Equal(1, Scalar(db, "SELECT IsUpdated FROM Grail WHERE ID = @ID", "@ID", 1));
        }

        /// <summary>The buttons of the form lie inside the main window with a width.</summary>
        static void InsideMain(ModuleWindow w, Control form, params string[] buttons)
        {
            // Both rectangles are taken in screen coordinates so that rectangles from different
            // parents can be compared.
            var main = w.Main.RectangleToScreen(w.Main.ClientRectangle);
            foreach (var name in buttons)
            {
                var button = TestWindows.Field<Button>(form, name);
                var bounds = button.RectangleToScreen(button.ClientRectangle);
                // Contains alone would accept a zero-width button, so the width is checked too.
                Assert.True(bounds.Width > 0 && main.Contains(bounds), name + " " + bounds + " outside " + main);
            }
        }

        [Fact]
        public void SignAndLinearMarkWindowsAreDockedWideEnoughForTheirButtons()
        {
            using (var w = new ModuleWindow(new VELVATEC.Roadsoft.LDC.Sign.SignPluginManager(), new VELVATEC.LDC.PavementMark.Linear.LinearPavementMarkPluginManager()))
            {
                InsideMain(w, w.Window, "_DefaultsButton", "_ReorderSignsButton", "_SaveButton");
                var linear = w.Main.InstancePluginForm(DALRINOR.Roadsoft.Shared.PCL.RoadsoftModuleType.LinearPavementMarking);
                // Lets the newly created form lay out before its buttons are measured.
                Application.DoEvents();
                InsideMain(w, TestWindows.Property<Form>(linear, "LinearMarkDataCollectForm"), "_SaveButton");

                // Find Road beside them leaves the map a fifth of the dock panel, and closing it gives the Layers pane its width back.
                var dock = TestWindows.Field<DockPanel>(w.Main, "_DockPanel");
                // The Layers pane width before Find Road opens, to compare with after it closes.
                int layers = dock.DockWindows[DockState.DockLeft].Width;
                TestWindows.Click(w.Main, "_FindRoadMenuItem_Click");
                Application.DoEvents();
                var map = TestWindows.Field<Form>(w.Main, "_MapContent");
                // With a 1000-pixel dock panel, the map must keep at least 200.
                Assert.True(map.Width >= dock.Width / 5, "map " + map.Width + " of " + dock.Width);
                TestWindows.Field<Dictionary<Type, DockContent>>(w.Main, "_ToolWindows")[typeof(FindRoadForm)].Close();
                Application.DoEvents();
                Assert.Equal(layers, dock.DockWindows[DockState.DockLeft].Width);
                // Checked last, so that errors raised anywhere in the steps above fail the test.
                w.NoErrors();
            }
        }
    }
}
