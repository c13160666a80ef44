/*
 * Drives the guardrail and point pavement marking modules end to end through their windows on the
 * sample database, then checks the stored rows and map shapes with SQL and fresh layer reads. Each
 * test opens a ModuleWindow and selects an asset or feeds GPS positions. It queues an answer for
 * each dialog before the click that opens it, then calls the handler by name. The private helpers
 * reach into forms by field and method name, so renaming any of those members breaks the tests at
 * run time rather than at build. Every test calls NoErrors on its window before finishing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Guardrail;
using VELVATEC.Roadsoft.LDC.PointPMark;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Shared.Forms;
using TatukGIS.NDK;
using Xunit;
using static LDC.Tests.TestWindows;

namespace LDC.Tests
{
    /// <summary>The guardrail and point marking modules' jobs, from their windows opened by the main window on the sample database.</summary>
    public class GuardrailPointMarkTests
    {
        /// <summary>Sets the value of a dialog's property-grid row, as the user does in the grid.</summary>
        static void Grid(Form form, int id, object value) => GridOf(form).FindProperty(id).Property.Value.SetValue(value);

        /// <summary>
        /// Reads the form's private "_SmartPropertyGrid" field; the Grid, Edit and Toggle calls in
        /// the tests all work on the grid returned here, so a form keeping its grid under another
        /// field name fails at this point.
        /// </summary>
        static VisualHint.SmartPropertyGrid.PropertyGrid GridOf(object form) => Field<VisualHint.SmartPropertyGrid.PropertyGrid>(form, "_SmartPropertyGrid");

        /// <summary>The main window's Defaults command for one module.</summary>
        static void MainDefaults(ModuleWindow w, string menuItem) => TestWindows.Click(w.Main, "DefaultsMenuItem_Click", Field<ToolStripItem>(w.Main, menuItem));

        /// <summary>A photo added in the module's documents form for the current asset, as the file dialog hands it over.</summary>
        static void AddPhoto(ModuleWindow w, DocsForm docs, string name)
        {
            // Makes sure the file store directory exists before the documents form stores anything
            // in it; CreateDirectory does nothing when the directory is already there.
            Directory.CreateDirectory(w.Manager.FileStoreDirectory);
            // The source photo sits in the database file's directory under the given name, and
            // Save overwrites any earlier file of that name.
            string photo = Path.Combine(Path.GetDirectoryName(w.Db.Database), name);
            // A blank 40 by 30 bitmap saved as JPEG is enough to be a real image file; the using
            // block disposes the bitmap once it is written.
            using (var image = new System.Drawing.Bitmap(40, 30))
                image.Save(photo, System.Drawing.Imaging.ImageFormat.Jpeg);
            // The private AddItems overload is looked up by its exact parameter list, a single
            // string array, so no other overload is picked; it gets a one-element array holding
            // the photo path.
            typeof(DocsForm).GetMethod("AddItems", Any, null, new[] { typeof(string[]) }, null).Invoke(docs, new object[] { new[] { photo } });
            // The documents form's own data manager then updates the current feature, and the
            // tests count the document only after this step.
            Field<IModuleDataManager>(docs, "_DataManager").UpdateFeature();
        }

        /// <summary>
        /// Counts file store rows linked to one feature of one module, leaving out links whose
        /// Status is 2; after a delete, the tests expect this count to be zero.
        /// </summary>
        static long Documents(ModuleWindow w, RoadsoftModuleType module, int id) => Count(w.Db,
            "SELECT COUNT(*) FROM FS_FileStore s JOIN FS_Features f ON f.FSID = s.ID WHERE f.ModuleID = @Module AND f.FeatureID = @ID AND f.Status <> 2",
            "@Module", module.ID, "@ID", id);

        /// <summary>A shape of a map layer, read from the database on a fresh connection.</summary>
        static TGIS_ShapeArc Shape(SQLiteConnectionInfo db, string layer, string filter)
        {
            // A new SQLiteConnectionInfo for the same database path gives the read its own
            // connection, so it sees what was written rather than the window's open layer.
            var read = VELVATEC.Tatuk.SqlMapLayer.InstanceTGISLayer(new SQLiteConnectionInfo(db.Database), layer);
            read.Open();
            // FindFirst with no extent and a filter such as "ID=4" returns the first matching
            // shape; the cast expects an arc, and a missing shape comes back as null.
            return (TGIS_ShapeArc)read.FindFirst(null, filter);
        }

        /// <summary>
        /// Half of Length() is passed as the distance along the arc, giving the point halfway along
        /// it.
        /// </summary>
        static TGIS_Point Middle(TGIS_ShapeArc line) => line.GetPointOnLine(line.Length() / 2, 0);

        /// <summary>Records the two ends of a guardrail with the GPS driving up the milepoints, pressing Add (or Adjust) at each.</summary>
        static void LocateGuardrail(ModuleWindow w, string button, int fwSegID, double from, double to)
        {
            // The first fix lies 0.05 before the start, for example 0.15 when from is 0.2, so the
            // GPS already has a previous position running up the milepoints when the button is
            // pressed at from.
            w.GpsAt(fwSegID, from - 0.05);
            w.GpsAt(fwSegID, from);
            // Each press records the current GPS position as one end: first the start, then, after
            // the move to to, the far end.
            w.Click(button);
            w.GpsAt(fwSegID, to);
            w.Click(button);
        }

        static ModuleWindow Guardrails() => new ModuleWindow(new GuardrailPluginManager()).KeepingSettings();

        /// <summary>
        /// The window's private data manager; the tests read its CurrentGuardrail after each step.
        /// </summary>
        static GuardrailDataManager GuardrailData(ModuleWindow w) => w.Get<GuardrailDataManager>("_GuardrailDataManager");

        static ModuleWindow PointMarks() => new ModuleWindow(new PointPavementMarkPluginManager()).KeepingSettings();

        static PointMarkDataManager PointMarkData(ModuleWindow w) => w.Get<PointMarkDataManager>("_PointMarkDataManager");

        /// <summary>
        /// Picks the first docked form in the window's "_Forms" list whose runtime type name
        /// matches, such as "MaintenanceForm"; First throws if none matches.
        /// </summary>
        static Form PointMarkForm(ModuleWindow w, string type) => w.Get<List<WeifenLuo.WinFormsUI.Docking.DockContent>>("_Forms").First(f => f.GetType().Name == type);

        [Fact]
        public void GuardrailWindowLoadsTheGuardrailSelectedOnTheMapAndStepsToTheNextOnTheRoad()
        {
            using (var w = Guardrails())
            {
                // Selecting guardrail 1 on the map loads it; Next lands on guardrail 3 in the
                // sample data, and Previous must come back to 1 with its user ID loaded again.
                w.Select(RoadsoftLayerType.Guardrail, 1);
                Assert.Equal(1, GuardrailData(w).CurrentGuardrail.ID);

                w.Click("_NextGuardrail_Click");
                Assert.Equal(3, GuardrailData(w).CurrentGuardrail.ID);
                w.Click("_PreviousGuardrailButton_Click");

                w.NoErrors();
                Assert.Equal(1, GuardrailData(w).CurrentGuardrail.ID);
                Assert.Equal("GR-001", GuardrailData(w).CurrentGuardrail.UserGrailID);
            }
        }

        [Fact]
        public void GuardrailAddedFromTheGpsLiesOnTheLineClickedOnTheMapTenMetersBesideTheRoad()
        {
            using (var w = Guardrails())
            {
                // Both locals are filled inside the dialog handler and read by the assertions
                // after Save.
                byte clicked = 0;
                TGIS_Point picked = null;
                w.Answer<MapGuardrailAdd>(f =>
                {
                    // 3 - GrailOneOrTwo turns 1 into 2 and 2 into 1, so the test clicks the line
                    // other than the one the dialog holds, and the stored GrailLine shows whether
                    // the click was taken.
                    clicked = (byte)(3 - f.GrailOneOrTwo);
                    // _Lines is indexed from zero, hence clicked - 1; the midpoint of that line
                    // becomes the clicked map point.
                    picked = Middle(Field<TGIS_ShapeArc[]>(f, "_Lines")[clicked - 1]);
                    var viewer = Field<TatukGIS.NDK.WinForms.TGIS_ViewerWnd>(f, "_Viewer");
                    // The map point is turned into screen pixels so the MouseUp handler can map it
                    // back, as it would for a real click.
                    var at = viewer.MapToScreen(picked);
                    Call(f, "Viewer_MouseUp", viewer, new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
                    f.DialogResult = DialogResult.OK;
                });
                // The rail goes on segment 3 from milepoint 0.2 to 0.5, so the stored CalcLength
                // should be 0.5 - 0.2 = 0.3.
                LocateGuardrail(w, "_AddButton_Click", 3, 0.2, 0.5);
                GuardrailData(w).CurrentGuardrail.Description = "New rail";
                w.Click("_SaveButton_Click");

                w.NoErrors();
                // ID 4 follows the three guardrails of the sample database.
                Assert.Equal(4, GuardrailData(w).CurrentGuardrail?.ID);
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM Grail WHERE ID = 4 AND FWSegID = 3 AND RefPRNo = 1002 AND GrailLine = @Line AND IsNew = 1 AND sDesc = 'New rail' "
                    + "AND ABS(RefEndMP - 0.2) < 0.01 AND ABS(DepEndMP - 0.5) < 0.01 AND ABS(CalcLength - 0.3) < 0.01", "@Line", clicked));
                // The stored shape must pass within 1 of the clicked point, have its middle 9.5 to
                // 10.5 from the road, and measure 0.29 to 0.31 miles in meters, about 466.7 to
                // 498.9.
                var rail = Shape(w.Db, "TTK_Grail", "ID=4");
                Assert.InRange(rail.Distance(picked, 0), 0, 1);
                Assert.InRange(Shape(w.Db, "TTK_FWSeg", "FWSegID=3").Distance(Middle(rail), 0), 9.5, 10.5);
                Assert.InRange(rail.Length(), 0.29 * 1609.344, 0.31 * 1609.344);
            }
        }

        [Fact]
        public void GuardrailAdjustedAtTheGpsMovesItsRowAndItsShape()
        {
            using (var w = Guardrails())
            {
                // Guardrail 1 is moved to segment 7 between 0.1 and 0.25, and the MapGuardrailAdd
                // dialog is accepted as offered.
                w.Select(RoadsoftLayerType.Guardrail, 1);
                w.Answer<MapGuardrailAdd>(f => f.DialogResult = DialogResult.OK);
                LocateGuardrail(w, "_AdjustButton_Click", 7, 0.1, 0.25);

                w.NoErrors();
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM Grail WHERE ID = 1 AND FWSegID = 7 AND IsAdjusted = 1 AND bGPS = 1 "
                    + "AND ABS(RefEndMP - 0.1) < 0.01 AND ABS(DepEndMP - 0.25) < 0.01 AND ABS(CalcLength - 0.15) < 0.01"));
                // The row count stays at 3 and ID 1 keeps a single feature row, so an adjust
                // rewrites the existing row and shape instead of adding new ones.
                Assert.Equal(3, Count(w.Db, "SELECT COUNT(*) FROM Grail"));
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM TTK_Grail_FEA WHERE ID = 1"));
                var rail = Shape(w.Db, "TTK_Grail", "ID=1");
                var road = Shape(w.Db, "TTK_FWSeg", "FWSegID=7");
                Assert.InRange(road.Distance(Middle(rail), 0), 9.5, 10.5);
                // 0.175 is halfway between 0.1 and 0.25, taken as a fraction of the road's length;
                // the wider 9.5 to 12 range leaves slack for the rail's middle lying a little
                // along the road from that point.
                Assert.InRange(TGIS_Utils.GisPoint2Point(road.GetPointOnLine(0.175 * road.Length(), 0), Middle(rail)), 9.5, 12);
            }
        }

        [Fact]
        public void DefaultMaterialsOfferedAfterAnAddAreKeptOrDroppedAsTheCrewFoundThem()
        {
            using (var w = Guardrails())
            {
                // The beam and post defaults are set on the manager's settings before the Add, and
                // DefaultMtrlApplyForm offers them once the Add has recorded both ends.
                var settings = w.Manager.Settings;
                settings.UseGuardrailBeamDefaults = true;
                settings.GuardrailBeamDefault.BeamType = 2;
                settings.GuardrailBeamDefault.BeamSize = "12 ft";
                settings.GuardrailBeamDefault.BeamQuantity = 4;
                settings.UseGuardrailPostDefaults = true;
                settings.GuardrailPostDefault.PostType = 1;
                settings.GuardrailPostDefault.PostQuantity = 6;
                w.Answer<MapGuardrailAdd>(f => f.DialogResult = DialogResult.OK);
                w.Answer<DefaultMtrlApplyForm>(f =>
                {
                    // The dialog's rows are edited directly in its private table: the beam
                    // quantity goes from the default 4 to 5, and the post row's Keep flag is
                    // cleared before OK.
                    var materials = Field<System.Data.DataTable>(f, "_Materials").Rows.Cast<System.Data.DataRow>().ToList();
                    materials.Single(r => (string)r["Material"] == "Beam")["Quantity"] = (short)5;
                    materials.Single(r => (string)r["Material"] == "Post")["Keep"] = false;
                    Call(f, "OkButton_Click", null, EventArgs.Empty);
                });
                LocateGuardrail(w, "_AddButton_Click", 4, 0.3, 0.4);

                w.NoErrors();
                // Only the beam row is stored, with the edited quantity; the dropped post leaves
                // no material row.
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM GRAIL_Material WHERE GrailID = 4 AND Material = 1 AND Type = 2 AND sSize = '12 ft' AND Quantity = 5"));
                Assert.Equal(0, Count(w.Db, "SELECT COUNT(*) FROM GRAIL_Material WHERE GrailID = 4 AND Material = 2"));
            }
        }

        [Fact]
        public void GuardrailIsSavedWithItsCustomFieldAndDeletedWithItsShapeAndDocuments()
        {
            using (var w = Guardrails())
            {
                // A Contractor column is added to the guardrail custom fields before the guardrail
                // is selected.
                DefineCustomField(VELVATEC.Roadsoft.Guardrail.OM.GuardrailCustomFieldsApp.DBContext.GuardrailCustomFields, "Contractor");
                w.Select(RoadsoftLayerType.Guardrail, 1);
                GuardrailData(w).CurrentGuardrail.Description = "Rail by the lake";
                // The custom field is edited in the custom fields form's grid, and one Save stores
                // it together with the description.
                Edit(GridOf(w.Get<Form>("_CustomFieldsForm")), "Contractor", "Acme Rail");
                w.Click("_SaveButton_Click");
                w.Select(RoadsoftLayerType.Guardrail, 2);
                // Guardrail 2 gets a photo, counted once, so the delete that follows has a
                // document to remove.
                AddPhoto(w, w.Get<DocsForm>("_DocsForm"), "bent post.jpg");
                Assert.Equal(1, Documents(w, RoadsoftModuleType.Guardrail, 2));
                // Yes is queued for the delete confirmation before the click that asks for it.
                w.Answer(DialogResult.Yes);
                w.Click("_GuardrailForm_Delete");

                w.NoErrors();
                Assert.Null(GuardrailData(w).CurrentGuardrail);
                Assert.Equal("Rail by the lake", Scalar(w.Db, "SELECT sDesc FROM Grail WHERE ID = 1"));
                Assert.Equal("Acme Rail", Scalar(w.Db, "SELECT Contractor FROM [dbo.GrailCustomFields] WHERE ID = 1"));
                // Guardrail 2 may stay as a flagged row, but none is left with IsDeleted = 0, and
                // its shape and document links are gone.
                Assert.Equal(0, Count(w.Db, "SELECT COUNT(*) FROM Grail WHERE ID = 2 AND IsDeleted = 0"));
                Assert.Equal(0, Count(w.Db, "SELECT COUNT(*) FROM TTK_Grail_FEA WHERE ID = 2"));
                Assert.Equal(0, Documents(w, RoadsoftModuleType.Guardrail, 2));
            }
        }

        [Fact]
        public void GuardrailCustomFieldEditCancelledIsNotSavedWithTheGuardrail()
        {
            using (var w = Guardrails())
            {
                DefineCustomField(VELVATEC.Roadsoft.Guardrail.OM.GuardrailCustomFieldsApp.DBContext.GuardrailCustomFields, "Contractor");
                w.Select(RoadsoftLayerType.Guardrail, 1);
                Edit(GridOf(w.Get<Form>("_CustomFieldsForm")), "Contractor", "Acme Rail");
                ((System.ComponentModel.IEditableObject)GuardrailData(w).CurrentGuardrail.CustomFields).CancelEdit();
                // The CancelEdit just above goes through IEditableObject and undoes the grid edit
                // on the custom fields object, so this Save writes the description but no
                // Contractor value.
                GuardrailData(w).CurrentGuardrail.Description = "Rail by the lake";
                w.Click("_SaveButton_Click");

                w.NoErrors();
                Assert.Equal("Rail by the lake", Scalar(w.Db, "SELECT sDesc FROM Grail WHERE ID = 1"));
                Assert.Equal(0, Count(w.Db, "SELECT COUNT(*) FROM [dbo.GrailCustomFields] WHERE Contractor IS NOT NULL"));
            }
        }

        [Fact]
        public void GuardrailDateInstalledPastTheMaxDateIsPutBackOnCancelAndClampedOnOk()
        {
            using (var w = Guardrails())
            {
                w.Select(RoadsoftLayerType.Guardrail, 1);
                var grid = GridOf(w.Get<Form>("_GuardrailForm"));
                // A valid date is set first, so the cancelled edit has a value to fall back to.
                Edit(grid, "Date Installed", new DateTime(2001, 5, 1));
                // Cancel answers the Invalid Date Entered message that the next, too-late date
                // raises, and the earlier date stays in place.
                w.Answer(DialogResult.Cancel);
                Edit(grid, "Date Installed", new DateTime(2080, 1, 15));
                Assert.Equal(new DateTime(2001, 5, 1), GuardrailData(w).CurrentGuardrail.DateBuilt);
                // OK answers the second message, and a date past the maximum is then clamped to
                // the maximum rather than put back; the last assertions pin that value.
                w.Answer(DialogResult.OK);
                Edit(grid, "Date Installed", new DateTime(2079, 6, 20));

                w.NoErrors();
                Assert.Equal(new DateTime(2079, 6, 6), GuardrailData(w).CurrentGuardrail.DateBuilt);
                // Each of the two out-of-range edits showed the message once.
                Assert.Equal(2, w.Shown.Count(t => t == "Invalid Date Entered"));
            }
        }

        [Fact]
        public void GuardrailBeamsDefaultPostsAndUserDefinedFieldsAreSaved()
        {
            using (var w = Guardrails())
            {
                w.Select(RoadsoftLayerType.Guardrail, 1);
                // The beam's MaterialForm is answered by filling three grid rows and pressing its
                // save; the type, quantity and size set here are the values the first assertion
                // looks for.
                w.Answer("MaterialForm", f =>
                {
                    Grid(f, -1, VELVATEC.Roadsoft.Guardrail.OM.Lookups.BeamLookup.GetByID(2));
                    Grid(f, -2, (short)4);
                    Grid(f, -3, "12 ft");
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                // The add handler is called on the beam form itself rather than on the module
                // window.
                w.Click("_AddBeamButton_Click", w.Get<Form>("_BeamForm"));
                // The post defaults are changed on the settings just before Set Post Defaults,
                // confirmed with Yes, so these values become the guardrail's post row.
                w.Manager.Settings.GuardrailPostDefault.PostType = 1;
                w.Manager.Settings.GuardrailPostDefault.PostQuantity = 6;
                w.Answer(DialogResult.Yes);
                w.Click("_SetPostDefaultsMenuItem_Click");
                // Generic1 set to lookup 2 is written to GRAIL_GenericFields by the same Save.
                GuardrailData(w).CurrentGuardrail.GenericFields.Generic1 = VELVATEC.Roadsoft.Guardrail.OM.Lookups.Generic1Lookup.GetByID(2);
                w.Click("_SaveButton_Click");

                w.NoErrors();
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM GRAIL_Material WHERE GrailID = 1 AND Material = 1 AND Type = 2 AND Quantity = 4 AND sSize = '12 ft'"));
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM GRAIL_Material WHERE GrailID = 1 AND Material = 2 AND Type = 1 AND Quantity = 6"));
                Assert.Equal(2L, Convert.ToInt64(Scalar(w.Db, "SELECT Generic1 FROM GRAIL_GenericFields WHERE GrailID = 1")));
            }
        }

        [Fact]
        public void GuardrailInspectionMaintenanceAndACompletedWorkOrderAreRecorded()
        {
            using (var w = Guardrails())
            {
                w.Select(RoadsoftLayerType.Guardrail, 1);
                // Each answer is queued before the click that opens its ActivityForm, and each
                // click goes to the sub form that owns the button.
                w.Answer("ActivityForm", f =>
                {
                    // The inspection is marked Fair; the assertion expects it stored as Condition
                    // 2.
                    Field<VELVATEC.Roadsoft.Guardrail.OM.Inspection>(f, "_Inspection").Condition = VELVATEC.Roadsoft.Guardrail.OM.GuardrailCondition.Fair;
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                w.Click("_AddInspectionButton_Click", w.Get<Form>("_InspectionForm"));
                w.Answer("ActivityForm", f =>
                {
                    Field<VELVATEC.Roadsoft.Guardrail.OM.Maintenance>(f, "_Maintenance").WorkType = VELVATEC.Roadsoft.Guardrail.OM.Lookups.WorkTypeLookup.GetByID(1);
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                w.Click("_AddMaintenanceButton_Click", w.Get<Form>("_MaintenanceForm"));
                // Two ActivityForm answers are queued for the work order add: the first fills and
                // saves the order, and the second picks work type 2 for a further activity form,
                // which the assertions find as a second maintenance row.
                w.Answer("ActivityForm", f =>
                {
                    Grid(f, -12, "WO-7");
                    Grid(f, -11, VELVATEC.Roadsoft.Guardrail.OM.Lookups.ActivityLookup.GetByID(1));
                    Grid(f, -8, "Replace end terminal");
                    Grid(f, -3, VELVATEC.Roadsoft.Guardrail.OM.StatusWorkOrder.Assigned);
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                w.Answer("ActivityForm", f =>
                {
                    Field<VELVATEC.Roadsoft.Guardrail.OM.Maintenance>(f, "_Maintenance").WorkType = VELVATEC.Roadsoft.Guardrail.OM.Lookups.WorkTypeLookup.GetByID(2);
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                w.Click("_AddWorkOrderButton_Click", w.Get<Form>("_WorkOrderListForm"));

                w.NoErrors();
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM GRAIL_Inspection WHERE GrailID = 1 AND Condition = 2"));
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM GRAIL_Maintenance WHERE GrailID = 1 AND WorkType = 1"));
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM GRAIL_WorkOrder o JOIN GRAIL_WOGrail l ON l.WOItemID = o.ID WHERE l.GrailID = 1 AND o.UserWorkOrderID = 'WO-7'"));
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM GRAIL_Maintenance WHERE GrailID = 1 AND WorkType = 2"));
                // Adding these records also marks the guardrail itself as updated.
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM Grail WHERE ID = 1 AND IsUpdated = 1"));
            }
        }

        [Fact]
        public void GuardrailInspectionWithoutACrashDateIsListed()
        {
            using (var w = Guardrails())
            {
                // The inspection row is written straight into the table with no crash date column
                // set, so the guardrail loads an inspection whose crash date is empty.
                VELVATEC.Common.DB.DALUtils.Inline.ExecuteNonQuery(w.Db, "INSERT INTO GRAIL_Inspection (ID, GrailID, InspectDate, Inspectors, Condition, EstimRadius, Posts, Terminals, Reflectors, " +
                    "ReplaceAttenuator, IsNew) VALUES (1, 1, @Date, 'J. Rivera', 2, 0, 0, 0, 0, 0, 0)", "@Date", new DateTime(2025, 5, 28));
                w.Select(RoadsoftLayerType.Guardrail, 1);
                w.NoErrors();
                // Exactly one inspection must appear in the inspection form's list.
                Assert.Single(Field<IEnumerable<VELVATEC.Roadsoft.Guardrail.OM.Inspection>>(w.Get<Form>("_InspectionForm"), "_Inspections"));
            }
        }

        [Fact]
        public void PointMarkWindowLoadsThePointMarkSelectedOnTheMap()
        {
            using (var w = PointMarks())
            {
                w.Select(RoadsoftLayerType.PointPavementMarking, 2);

                w.NoErrors();
                Assert.Equal(2, PointMarkData(w).CurrentPointMark.ID);
                Assert.Equal("Straight arrow", PointMarkData(w).CurrentPointMark.Description);
            }
        }

        /// <summary>Settings > Lock Module Layout leaves no pane of the window's <paramref name="panel"/> movable; a second click unlocks it again, as the settings file had it.</summary>
        internal static void LockModuleLayout(MainForm main, WeifenLuo.WinFormsUI.Docking.DockPanel panel)
        {
            // Every pane of the panel must refuse drag and drop while the layout is locked;
            // Assert.All passes on an empty pane list.
            var lockLayout = Field<ToolStripMenuItem>(main, "_LockLayoutMenuItem");
            lockLayout.PerformClick();
            Assert.All(panel.Panes, pane => Assert.False(pane.AllowDockDragAndDrop));
            lockLayout.PerformClick();
        }

        /// <summary>Settings > Reset Module Layout puts <paramref name="form"/>, floated, back <paramref name="placed"/>.</summary>
        internal static void ResetModuleLayout(MainForm main, WeifenLuo.WinFormsUI.Docking.DockContent form, WeifenLuo.WinFormsUI.Docking.DockState placed)
        {
            // The form is floated first, so a reset that left it in place fails the check against
            // placed.
            form.DockState = WeifenLuo.WinFormsUI.Docking.DockState.Float;
            Field<ToolStripMenuItem>(main, "_ResetLayoutMenuItem").PerformClick();
            Assert.Equal(placed, form.DockState);
        }

        [Fact]
        public void PointMarkWindowFollowsLockAndResetModuleLayout()
        {
            using (var w = PointMarks())
            {
                // The lock check uses the module window's own dock panel; the reset check expects
                // the maintenance form back as a document tab.
                LockModuleLayout(w.Main, w.Get<WeifenLuo.WinFormsUI.Docking.DockPanel>("_DockPanel"));
                ResetModuleLayout(w.Main, (WeifenLuo.WinFormsUI.Docking.DockContent)PointMarkForm(w, "MaintenanceForm"), WeifenLuo.WinFormsUI.Docking.DockState.Document);
                w.NoErrors();
            }
        }

        [Fact]
        public void PointMarkAddedAtTheGpsPointWithDefaultsIsAdjustedSavedAndDeleted()
        {
            using (var w = PointMarks())
            {
                // The same data manager reference is checked after the add, the adjust and the
                // delete.
                var data = PointMarkData(w);
                // With defaults on, the new mark takes its Description from these settings, as the
                // later query expects.
                w.Manager.Settings.PointMarkDefault.UseDefaults = true;
                w.Manager.Settings.PointMarkDefault.Description = "Default mark";
                // Count returns the single value as a long, here the segment of mark 2, so the GPS
                // stands on a road that already carries a mark.
                int segment = (int)Count(w.Db, "SELECT FWSegID FROM PMARK_Point WHERE ID = 2");
                w.GpsAt(segment, 0.3);
                // AnswerMapPoint is queued before each Add or Adjust that asks for a map point.
                w.AnswerMapPoint();
                w.Click("AddButton_Click");

                // MAX(ID) is the new mark, 3 after the two sample marks.
                int id = (int)Count(w.Db, "SELECT MAX(ID) FROM PMARK_Point");
                w.NoErrors();
                Assert.Equal(3, id);
                Assert.Equal(id, data.CurrentPointMark?.ID);
                // The milepoint is kept so it can be compared after the adjust at 0.7.
                double added = Convert.ToDouble(Scalar(w.Db, "SELECT MP FROM PMARK_Point WHERE ID = 3"));

                w.GpsAt(segment, 0.7);
                w.AnswerMapPoint();
                w.Click("AdjustButton_Click");
                data.CurrentPointMark.Memo = "Faded";
                // Ctrl+Enter, raised as a shortcut for the point mark dock parent, must save the
                // memo along with the adjusted position.
                w.Manager.RaiseShortCutKeyPressed(new ShortCutKeyEventArgs("PointMarkModuleDockParent", new KeyEventArgs(Keys.Control | Keys.Enter)));

                w.NoErrors();
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM PMARK_Point WHERE ID = 3 AND IsNew = 1 AND GPS = 1 AND Description = 'Default mark' AND Memo = 'Faded'"));
                // Moving the GPS from 0.3 to 0.7 must raise the stored milepoint.
                Assert.True(Convert.ToDouble(Scalar(w.Db, "SELECT MP FROM PMARK_Point WHERE ID = 3")) > added);
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM TTK_PMarkP_FEA WHERE ID = 3"));
                // The new mark also has a map feature and a custom fields row.
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM [dbo.PMARK_PointCustomFields] WHERE ID = 3"));

                w.Answer(DialogResult.Yes);
                // The delete is confirmed with the Yes queued just before it; the mark is left
                // with no live row and no feature.
                w.Click("PointMarkForm_DeleteRequest");

                w.NoErrors();
                Assert.Null(data.CurrentPointMark);
                Assert.Equal(0, Count(w.Db, "SELECT COUNT(*) FROM PMARK_Point WHERE ID = 3 AND IsDeleted = 0"));
                Assert.Equal(0, Count(w.Db, "SELECT COUNT(*) FROM TTK_PMarkP_FEA WHERE ID = 3"));
            }
        }

        [Fact]
        public void GuardrailDefaultsAndFieldVisibilityFromTheMainWindowAreKeptAndApplied()
        {
            using (var w = Guardrails())
            {
                // The handler runs when the Defaults command opens the defaults dock parent; it
                // works on the two child forms, then closes the parent.
                w.Answer("GuardrailDefaultsFormDockParent", f =>
                {
                    var defaults = Field<Form>(f, "_GuardrailDefaultForm");
                    Field<VELVATEC.LDC.Guardrail.GuardrailDefaults>(defaults, "_GuardrailDefault").Description = "Default rail";
                    Field<CheckBox>(defaults, "_UseDefaultsCheckbox").Checked = true;
                    Call(defaults, "_SaveButton_Click", null, EventArgs.Empty);
                    // Toggling the Description row's visibility is checked only as a difference
                    // from a fresh LDCSettings.
                    Toggle(GridOf(Field<Form>(f, "_GuardrailFieldSettingsForm")), "Description");
                    f.Close();
                });
                MainDefaults(w, "_DefaultsGuardrailMenuItem");
                // Guardrail 3 takes the new default description through Set Guardrail Defaults,
                // confirmed with Yes.
                w.Select(RoadsoftLayerType.Guardrail, 3);
                w.Answer(DialogResult.Yes);
                w.Click("_SetGuardrailDefaultsMenuItem_Click");

                w.NoErrors();
                Assert.Equal("Default rail", Scalar(w.Db, "SELECT sDesc FROM Grail WHERE ID = 3"));
                // SettingsAfterClosing reads the settings as they stand after the window closes,
                // showing that the defaults and visibility outlive it.
                var kept = w.SettingsAfterClosing();
                Assert.True(kept.UseGuardrailDefaults);
                Assert.Equal("Default rail", kept.GuardrailDefault.Description);
                Assert.NotEqual(new LDCSettings().GuardrailFields.Description, kept.GuardrailFields.Description);
            }
        }

        [Fact]
        public void PointMarkEditWithItsCustomFieldAndAPhotoIsSaved()
        {
            using (var w = PointMarks())
            {
                DefineCustomField(VELVATEC.Roadsoft.PointPMark.OM.PointMarkCustomFieldsApp.DBContext.PointMarkCustomFields, "Crew");
                w.Select(RoadsoftLayerType.PointPavementMarking, 1);
                PointMarkData(w).CurrentPointMark.Memo = "Worn at the edges";
                Edit(GridOf(PointMarkForm(w, "CustomFieldsForm")), "Crew", "North crew");
                w.Click("SaveButton_Click");
                var docs = (DocsForm)PointMarkForm(w, "DocsForm");
                AddPhoto(w, docs, "faded bar.jpg");
                string note = Path.Combine(Path.GetDirectoryName(w.Db.Database), "crew note.txt");
                File.WriteAllText(note, "Repaint in spring");
                // The note goes through the same AddItems call as the photo; unlike AddPhoto, no
                // UpdateFeature follows, yet both files are counted for mark 1.
                typeof(DocsForm).GetMethod("AddItems", Any, null, new[] { typeof(string[]) }, null).Invoke(docs, new object[] { new[] { note } });
                // Another mark and then this one again: the list shows both stored files, once its thumbnails are loaded.
                var thumbnails = Field<System.ComponentModel.BackgroundWorker>(docs, "backgroundWorker");
                // The test waits for the thumbnail worker to finish before changing the selection,
                // and again before switching back.
                PumpUntil(() => !thumbnails.IsBusy);
                w.Select(RoadsoftLayerType.PointPavementMarking, 2);
                PumpUntil(() => !thumbnails.IsBusy);
                w.Select(RoadsoftLayerType.PointPavementMarking, 1);
                // Cells[1] holds the file name, and the rows must keep the order in which the
                // files were added.
                Assert.Equal(new[] { "faded bar.jpg", "crew note.txt" }, Field<DataGridView>(docs, "dataGrid").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value));

                w.NoErrors();
                Assert.Equal("Worn at the edges", Scalar(w.Db, "SELECT Memo FROM PMARK_Point WHERE ID = 1"));
                // Count reads IsUpdated itself here, so 1 means the flag is set on mark 1.
                Assert.Equal(1, Count(w.Db, "SELECT IsUpdated FROM PMARK_Point WHERE ID = 1"));
                Assert.Equal("North crew", Scalar(w.Db, "SELECT Crew FROM [dbo.PMARK_PointCustomFields] WHERE ID = 1"));
                Assert.Equal(2, Documents(w, RoadsoftModuleType.PointPavementMarking, 1));
            }
        }

        [Fact]
        public void PointMarkMaintenanceIsRecordedWithAWorkTypeAddedInTheLookupEditor()
        {
            using (var w = PointMarks())
            {
                w.Select(RoadsoftLayerType.PointPavementMarking, 2);
                var maintenance = PointMarkForm(w, "MaintenanceForm");
                // The lookup editor's add is answered by filling in the new value's description
                // and abbreviation.
                w.AnswerLookupAdd<DALRINOR.Common.DB.PCL.EnhancedLookupValue>(value =>
                {
                    value.Description = "Re-stripe";
                    value.Abbreviation = "RS";
                });
                // Edit Work Types is clicked on the maintenance form; the new value is then found
                // by its description in WorkTypeLookup.
                w.Click("_EditWorkTypesToolStripMenuItem_Click", maintenance);
                w.Answer("ActivityForm", f =>
                {
                    Grid(f, -3, VELVATEC.Roadsoft.PointPMark.OM.Lookups.WorkTypeLookup.First(t => t.Description == "Re-stripe"));
                    Grid(f, -1, DateTime.Today);
                    Grid(f, -2, "South crew");
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                w.Click("_AddMaintenanceButton_Click", maintenance);

                w.NoErrors();
                // The new work type's ID is read back from the table because the editor assigns
                // it.
                int workType = (int)Count(w.Db, "SELECT ID FROM zlkPMARK_WorkType WHERE Description = 'Re-stripe'");
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM PMARK_Maintenance WHERE PMarkID = 2 AND WorkType = @T AND Crew = 'South crew'", "@T", workType));
            }
        }

        [Fact]
        public void PointMarkWorkOrderIsAddedAndCompletingItAddsMaintenance()
        {
            using (var w = PointMarks())
            {
                w.Select(RoadsoftLayerType.PointPavementMarking, 1);
                w.Answer("ActivityForm", f =>
                {
                    // Here the work order ID and the activity go into grid rows -11 and -12, the
                    // reverse of the guardrail activity form's rows.
                    Grid(f, -11, "WO-P1");
                    Grid(f, -12, VELVATEC.Roadsoft.PointPMark.OM.Lookups.ActivityLookup.GetByID(1));
                    Grid(f, -8, "Repaint stop bar");
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                var list = PointMarkForm(w, "WorkOrderListForm");
                w.Click("_AddWorkOrderButton_Click", list);
                // The stored ID of the new order is read so its row can be found in the list's
                // grid.
                int order = (int)Count(w.Db, "SELECT ID FROM PMARK_WorkOrder WHERE UserWorkOrderID = 'WO-P1'");
                // Two answers are queued for the edit: the first marks the order Completed, and
                // the second fills the maintenance activity that follows, which must store work
                // type 2.
                w.Answer("ActivityForm", f =>
                {
                    Field<VELVATEC.Roadsoft.PointPMark.OM.WorkOrder>(f, "_WorkOrder").Status = VELVATEC.Roadsoft.PointPMark.OM.StatusWorkOrder.Completed;
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                w.Answer("ActivityForm", f =>
                {
                    Grid(f, -1, DateTime.Today);
                    Grid(f, -3, VELVATEC.Roadsoft.PointPMark.OM.Lookups.WorkTypeLookup.GetByID(2));
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                VisualHint.SmartPropertyGrid.PropertyEnumerator edit = null;
                // The loop keeps the first grid row whose property ID equals the order's ID; if
                // none matches, edit stays null.
                foreach (var row in GridOf(list))
                    edit = edit ?? (row.Property.Id == order ? row : null);
                // The row's button handler is called as the grid would call it on a click, opening
                // the order for editing.
                Call(list, "_SmartPropertyGrid_PropertyButtonClicked", null, new VisualHint.SmartPropertyGrid.PropertyButtonClickedEventArgs(edit));
                // DoEvents lets pending window messages run before the checks.
                Application.DoEvents();

                w.NoErrors();
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM PMARK_WorkOrder o JOIN PMARK_WOPMark l ON l.WOItemID = o.ID WHERE l.PointMarkID = 1 AND o.UserWorkOrderID = 'WO-P1' AND l.Activity = 1"));
                // Activity 1 must now count as in use in its lookup.
                Assert.True(VELVATEC.Roadsoft.PointPMark.OM.Lookups.ActivityLookup.LookupValueInUse(VELVATEC.Roadsoft.PointPMark.OM.Lookups.ActivityLookup.GetByID(1)));
                Assert.Equal((long)VELVATEC.Roadsoft.PointPMark.OM.StatusWorkOrder.Completed, Count(w.Db, "SELECT Status FROM PMARK_WorkOrder WHERE ID = @ID", "@ID", order));
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM PMARK_Maintenance WHERE PMarkID = 1 AND WorkType = 2"));
            }
        }

        [Fact]
        public void PointMarkDefaultsAndFieldVisibilityFromTheMainWindowAreKept()
        {
            using (var w = PointMarks())
            {
                // As in the guardrail test, the handler edits the defaults form's grid, saves it,
                // toggles visibility and closes the parent.
                w.Answer("PointMarkDefaultsFormDockParent", f =>
                {
                    var defaults = Field<Form>(f, "_PtMarkDefaultsForm");
                    Edit(GridOf(defaults), "Description", "Arrow default");
                    Field<CheckBox>(defaults, "_UseDefaultsCheckbox").Checked = true;
                    Call(defaults, "_SaveButton_Click", null, EventArgs.Empty);
                    Toggle(GridOf(Field<Form>(f, "_PtMarkFieldSettingsForm")), "Description");
                    f.Close();
                });
                MainDefaults(w, "_DefaultsMarkingMenuItem");

                w.NoErrors();
                var kept = w.SettingsAfterClosing();
                Assert.True(kept.PointMarkDefault.UseDefaults);
                Assert.Equal("Arrow default", kept.PointMarkDefault.Description);
                Assert.NotEqual(new LDCSettings().PointMarkFields.Description, kept.PointMarkFields.Description);
            }
        }

        [Fact]
        public void GuardrailEntriesMissingTheirRequiredChoiceAreRefusedAndAnOpenWorkOrderAddsNoMaintenance()
        {
            using (var w = Guardrails())
            {
                w.Select(RoadsoftLayerType.Guardrail, 1);
                var refusals = new List<string>();
                // refuse records each message box's title and closes the box with OK.
                Action<Form> refuse = box => { refusals.Add(box.Text); box.DialogResult = DialogResult.OK; };
                w.Answer("ActivityForm", f =>
                {
                    // Registered inside the handler, this catch-all answer takes whatever box the
                    // save shows; the dialog is then cancelled so no inspection is added.
                    w.Answer(f2 => true, refuse);
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                    f.DialogResult = DialogResult.Cancel;
                });
                w.Click("_AddInspectionButton_Click", w.Get<Form>("_InspectionForm"));
                w.Answer("MaterialForm", f =>
                {
                    // Only a quantity is set, so with no type chosen the save is refused.
                    Grid(f, -2, (short)3);
                    w.Answer(f2 => true, refuse);
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                    f.DialogResult = DialogResult.Cancel;
                });
                // The block form's add opens a MaterialForm, which is answered like the
                // inspection.
                w.Click("_AddBlockButton_Click", w.Get<Form>("_BlockForm"));
                w.Answer("ActivityForm", f =>
                {
                    // The work order keeps its initial status; the assertions expect Status 0 and
                    // no maintenance row.
                    Grid(f, -12, "WO-8");
                    Grid(f, -11, VELVATEC.Roadsoft.Guardrail.OM.Lookups.ActivityLookup.GetByID(2));
                    Grid(f, -8, "Check anchors");
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                w.Click("_AddWorkOrderButton_Click", w.Get<Form>("_WorkOrderListForm"));

                w.NoErrors();
                // The refusal titles arrive in the order of the two saves.
                Assert.Equal(new[] { "Choose a Condition", "Choose Type" }, refusals);
                Assert.Equal(0, Count(w.Db, "SELECT COUNT(*) FROM GRAIL_Inspection"));
                Assert.Equal(0, Count(w.Db, "SELECT COUNT(*) FROM GRAIL_Material"));
                Assert.Equal(1, Count(w.Db, "SELECT COUNT(*) FROM GRAIL_WorkOrder WHERE UserWorkOrderID = 'WO-8' AND Status = 0"));
                Assert.Equal(0, Count(w.Db, "SELECT COUNT(*) FROM GRAIL_Maintenance"));
            }
        }

        [Fact]
        public void PointMarkIsNotAddedWithoutARoadAtTheGpsAndNothingIsSavedWithoutASelection()
        {
            using (var w = PointMarks())
            {
                // No GPS position is set, so Add and Adjust have no road to work on, and Save has
                // no current mark.
                w.Click("AddButton_Click");
                w.Click("AdjustButton_Click");
                w.Click("SaveButton_Click");

                w.NoErrors();
                Assert.Null(PointMarkData(w).CurrentPointMark);
                // The sample's two marks remain, and none is flagged as updated or adjusted.
                Assert.Equal(2, Count(w.Db, "SELECT COUNT(*) FROM PMARK_Point"));
                Assert.Equal(0, Count(w.Db, "SELECT COUNT(*) FROM PMARK_Point WHERE IsUpdated = 1 OR IsAdjusted = 1"));
            }
        }
    }
}
