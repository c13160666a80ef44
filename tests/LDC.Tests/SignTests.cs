/*
 * Tests drive the sign module window against the sample SQLite database: they pick supports on the
 * map, fill in the module's dialogs, call its private handlers by name, and then read the stored
 * rows back. When a step opens a dialog, the test first registers an answer for it through the
 * window's Answer methods. The helpers at the top, and PickRow, build those answers. They also
 * raise the property grids' link and button events, which cannot be raised from outside the grid.
 * Each test ends by opening a new connection to the same database file and asserting on the rows
 * written, and sometimes on the reloaded settings file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Sign;
using VELVATEC.Roadsoft.Shared;
using VELVATEC.Roadsoft.Sign.PCL.OM;
using Xunit;
using static LDC.Tests.TestWindows;
using DALUtils = VELVATEC.Common.DB.DALUtils;

namespace LDC.Tests
{
    /// <summary>The sign module's jobs, from the main window's sign window on the sample database.</summary>
    public class SignTests
    {
        /// <summary>
        /// Each test builds its own window around a new sign plugin manager inside a using block,
        /// so the window is disposed when the test ends.
        /// </summary>
        static ModuleWindow SignWindow() => new ModuleWindow(new SignPluginManager());

        /// <summary>
        /// The module's data manager is fetched by its member name at each use rather than kept. It
        /// holds the current support and current sign that most assertions read.
        /// </summary>
        static SignDataManager Data(ModuleWindow sign) => sign.Get<SignDataManager>("_SignDataManager");

        /// <summary>Slides the retro pane out, as its tab does: it loads then and follows the signs selected after.</summary>
        static WeifenLuo.WinFormsUI.Docking.DockContent RetroPane(ModuleWindow sign)
        {
            var retro = sign.Get<WeifenLuo.WinFormsUI.Docking.DockContent>("_RetroForm");
            // Setting the dock panel's active auto-hide content is what the pane's tab does.
            // Without it the pane is never shown.
            retro.DockPanel.ActiveAutoHideContent = retro;
            // Pending window messages are pumped so the pane finishes loading before the caller
            // selects a support.
            Application.DoEvents();
            return retro;
        }

        /// <summary>The sign library dialog is answered by picking the given code and pressing Select.</summary>
        static void AnswerLibrary(ModuleWindow sign, string code) => sign.Answer(nameof(SignLibraryForm), f =>
        {
            var grid = Field<DataGridView>(f, "_SignDataGridView");
            // Selection is cleared first so that only the requested code's row ends up selected.
            grid.ClearSelection();
            // Cell 1 of each row holds the sign code. First throws if no row carries the code,
            // which fails the test inside the dialog.
            grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == code).Selected = true;
            // ChangeSelectedItem is called so the form takes up the row just marked before the
            // Select button's handler runs.
            Call(f, "ChangeSelectedItem");
            Call(f, "_SelectSignButton_Click", null, EventArgs.Empty);
        });

        /// <summary>A dialog with a property grid is answered by setting the given rows (by row ID) and pressing Save.</summary>
        static void AnswerGrid(ModuleWindow sign, string formType, params (int Row, object Value)[] values) => sign.Answer(formType, f =>
        {
            // Row IDs may be negative or positive. Each pair is looked up with FindProperty and
            // its value set, and then a single Save stores all of them together.
            var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(f, "_SmartPropertyGrid");
            foreach (var (row, value) in values)
                grid.FindProperty(row).Property.Value.SetValue(value);
            Call(f, "_SaveButton_Click", null, EventArgs.Empty);
        });

        /// <summary>
        /// The same ActivityForm answer serves inspections, maintenance and work orders. Which
        /// fields a row ID reaches depends on which of those dialogs opens.
        /// </summary>
        static void AnswerActivity(ModuleWindow sign, params (int Row, object Value)[] values) => AnswerGrid(sign, "ActivityForm", values);

        /// <summary>A click on a link row of a property grid.</summary>
        static void ClickLink(VisualHint.SmartPropertyGrid.PropertyGrid grid, int id)
        {
            // The event's backing field is read by reflection with the Any binding flags. If no
            // handler has subscribed, the field is null and the DynamicInvoke call below throws.
            var clicked = (Delegate)typeof(VisualHint.SmartPropertyGrid.PropertyGrid).GetField("HyperLinkPropertyClicked", Any).GetValue(grid);
            // The grid is passed as sender and the event arguments wrap the row found by its ID,
            // just as a real link click would supply them.
            clicked.DynamicInvoke(grid, new VisualHint.SmartPropertyGrid.PropertyHyperLinkClickedEventArgs(grid.FindProperty(id)));
            // Messages are pumped so that dialogs and refreshes started by the handler finish
            // before the test goes on.
            Application.DoEvents();
        }

        /// <summary>A click on the button of a property grid row.</summary>
        static void ClickButton(VisualHint.SmartPropertyGrid.PropertyGrid grid, int id)
        {
            // This takes the same reflection route as ClickLink, but reads the backing field of
            // the row-button event.
            var clicked = (Delegate)typeof(VisualHint.SmartPropertyGrid.PropertyGrid).GetField("PropertyButtonClicked", Any).GetValue(grid);
            clicked.DynamicInvoke(grid, new VisualHint.SmartPropertyGrid.PropertyButtonClickedEventArgs(grid.FindProperty(id)));
            Application.DoEvents();
        }

        [Fact]
        public void SelectingASupportOnTheMapLoadsItAndItsSigns()
        {
            using (var sign = SignWindow())
            {
                // Support 3 in the sample database carries two signs, R2-1 and W1-4. The codes are
                // sorted before comparing because their stored order is checked in other tests.
                sign.Select(RoadsoftLayerType.Sign, 3);

                sign.NoErrors();
                Assert.Equal(3, Data(sign).CurrentSupport.ID);
                Assert.Equal(new[] { "R2-1", "W1-4" }, Data(sign).CurrentSupport.Signs.Select(s => s.MUTCDCode).OrderBy(c => c));
                // Three columns are expected for two signs. The strip test further down shows that
                // the third column's header is empty.
                Assert.Equal(3, Field<DataGridView>(sign.Window, "_SignListDataGridView").ColumnCount);
                // Selecting a support also makes one of its own signs the current sign.
                Assert.Contains(Data(sign).CurrentSign.ID, Data(sign).CurrentSupport.Signs.Select(s => s.ID));
            }
        }
    
        [Fact]
        public void SignInstallDatePastTheMaxDateIsPutBackOnCancel()
        {
            using (var sign = SignWindow())
            {
                sign.Select(RoadsoftLayerType.Sign, 3);
                var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SignForm"), "_SignSmartPropertyGrid");
                // Edit sets the grid row named DateInstalled. A valid date goes in first, so there
                // is a known value to fall back to.
                Edit(grid, "DateInstalled", new DateTime(2001, 5, 1));
                // The Cancel answer is registered before the out-of-range edit that raises the
                // invalid-date message.
                sign.Answer(DialogResult.Cancel);
                // This later date lies past the grid's maximum. Cancelling the message must
                // restore the first date rather than keep the rejected one.
                Edit(grid, "DateInstalled", new DateTime(2079, 7, 4));

                sign.NoErrors();
                Assert.Equal(new DateTime(2001, 5, 1), Data(sign).CurrentSign.DateInstalled);
                // Exactly one message is shown, and it carries this text.
                Assert.Equal(new[] { "Invalid Date Entered" }, sign.Shown);
            }
        }

        [Fact]
        public void ASupportAddedAtTheGpsPointIsStoredOnTheMapAndMovesWhenAdjusted()
        {
            using (var sign = SignWindow())
            {
                // The support count is taken first, so the add can be checked as exactly one more
                // row.
                long before = Count(sign.Db, "SELECT COUNT(*) FROM SIGN_Support");
                // The GPS is placed on support 3's segment at 0.3, and later at 0.7 for the
                // adjust. Both placements are therefore on the same segment at different points.
                sign.GpsAt(Convert.ToInt32(Scalar(sign.Db, "SELECT FWSegID FROM SIGN_Support WHERE ID = 3")), 0.3);
                // The map-point answer is registered before each Add or Adjust click that asks for
                // a point.
                sign.AnswerMapPoint();
                sign.Click("_AddButton_Click");

                var added = Data(sign).CurrentSupport;
                Assert.Equal(before + 1, Count(sign.Db, "SELECT COUNT(*) FROM SIGN_Support"));
                Assert.Equal(1001, added.PR.PRNo);
                // The stored user_y of the first placement is kept so the adjust can later be
                // shown to have changed it.
                double firstX = Convert.ToDouble(Scalar(sign.Db, "SELECT user_y FROM SIGN_Support WHERE ID = @ID", "@ID", added.ID));

                sign.GpsAt(Convert.ToInt32(Scalar(sign.Db, "SELECT FWSegID FROM SIGN_Support WHERE ID = 3")), 0.7);
                sign.AnswerMapPoint();
                sign.Click("_AdjustButton_Click");
                sign.NoErrors();

                // A new connection on the same database file is used for the checks that follow.
                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                var gps = sign.Manager.GPSHelper.Position;
                // The row must be flagged both new and adjusted. Its user_y must differ from the
                // first placement. Its user_x and user_y must each lie within 0.0005 of the GPS
                // latitude and longitude.
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM SIGN_Support WHERE ID = @ID AND IsNew = 1 AND IsAdjusted = 1 AND user_y <> @X AND ABS(user_x - @Lat) < 0.0005 AND ABS(user_y - @Lon) < 0.0005",
                    "@ID", added.ID, "@X", firstX, "@Lat", gps.Latitude, "@Lon", gps.Longitude));
                // The map feature table must hold exactly one row with the new support's ID.
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM TTK_Sign_FEA WHERE ID = @ID", "@ID", added.ID));
                // The added support stays current after the adjust.
                Assert.Equal(added.ID, Data(sign).CurrentSupport.ID);
            }
        }
    
        [Fact]
        public void SupportsArePagedAlongTheRouteSavedAndDeleted()
        {
            using (var sign = SignWindow())
            {
                sign.Select(RoadsoftLayerType.Sign, 3);
                // Support 4 follows support 3 along the route, so Next and Previous step between
                // the two.
                sign.Click("_NextSupportButton_Click");
                Assert.Equal(4, Data(sign).CurrentSupport.ID);
                sign.Click("_PreviousSupportButton_Click");
                Assert.Equal(3, Data(sign).CurrentSupport.ID);

                // The memo is set on the model directly and then saved through the window's Save
                // handler.
                Data(sign).CurrentSupport.Memo = "Post leaning";
                sign.Click("_SaveButton_Click");
                sign.Select(RoadsoftLayerType.Sign, 4);
                // Yes is registered for the delete confirmation that the link click below raises.
                sign.Answer(DialogResult.Yes);
                // Link row -1 of the support grid deletes the current support, which is support 4
                // after the selection above.
                ClickLink(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SupportForm"), "_SupportSmartPropertyGrid"), -1);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal("Post leaning", Scalar(reopened, "SELECT Memo FROM SIGN_Support WHERE ID = 3"));
                // Count reads the IsDeleted value itself here. The support row stays and is
                // flagged as deleted, while its signs and its map feature row are gone.
                Assert.Equal(1L, Count(reopened, "SELECT IsDeleted FROM SIGN_Support WHERE ID = 4"));
                Assert.Equal(0L, Count(reopened, "SELECT COUNT(*) FROM SIGN WHERE SupportID = 4"));
                Assert.Equal(0L, Count(reopened, "SELECT COUNT(*) FROM TTK_Sign_FEA WHERE ID = 4"));
                // No support is current after the delete.
                Assert.Null(Data(sign).CurrentSupport);
            }
        }
    
        [Fact]
        public void SignsAreAddedFromTheLibraryEditedMovedAndDeleted()
        {
            using (var sign = SignWindow())
            {
                sign.Select(RoadsoftLayerType.Sign, 3);
                // Both answers are queued before AddNewSign runs. The library dialog picks R1-2,
                // and No answers the question that follows it.
                AnswerLibrary(sign, "R1-2");
                sign.Answer(DialogResult.No);
                Data(sign).AddNewSign();
                Application.DoEvents();
                sign.NoErrors();
                // The new sign's ID is kept so its row can be found after the window writes it.
                int added = Data(sign).CurrentSign.ID;
                Assert.Equal("R1-2", Data(sign).CurrentSign.Mutcd.Code);

                Data(sign).CurrentSign.Memo = "New yield sign";
                sign.Click("_SaveButton_Click");
                var menu = Field<ContextMenuStrip>(sign.Window, "_SignContextMenuStrip");
                // The menu's item-clicked handler is called with the Move Left item while the new
                // R1-2 is the current sign.
                Call(sign.Window, "_SignContextMenuStrip_ItemClicked", menu, new ToolStripItemClickedEventArgs(Field<ToolStripItem>(sign.Window, "_MoveLeft")));
                // R1-2 is expected between the two original signs, with W1-4 first.
                Assert.Equal(new[] { "W1-4", "R1-2", "R2-1" }, Data(sign).CurrentSupport.Signs.Select(s => s.MUTCDCode));

                // R2-1 is made current by wrapping its list entry in a new SignDetails. Link row
                // -2 of the sign grid then deletes it once Yes confirms.
                Data(sign).CurrentSign = new SignDetails(Data(sign).CurrentSupport.Signs.First(s => s.MUTCDCode == "R2-1"));
                sign.Answer(DialogResult.Yes);
                ClickLink(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SignForm"), "_SignSmartPropertyGrid"), -2);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal("New yield sign", Scalar(reopened, "SELECT Memo FROM SIGN WHERE ID = @ID AND MUTCD = 'R1-2'", "@ID", added));
                // The support's stored code list follows the new order and leaves out the deleted
                // sign.
                Assert.Equal("W1-4,R1-2", Scalar(reopened, "SELECT signsMUTCD FROM SIGN_Support WHERE ID = 3"));
                // A fresh SupportDetails loads the same order back from the database.
                Assert.Equal(new[] { "W1-4", "R1-2" }, new SupportDetails(3).Signs.Select(s => s.MUTCDCode));
            }
        }
    
        [Fact]
        public void TheFirstSignOnTheStripMovesOnlyRight()
        {
            using (var sign = SignWindow())
            {
                sign.Select(RoadsoftLayerType.Sign, 3);
                var strip = Field<DataGridView>(sign.Window, "_SignListDataGridView");
                // Column 0 of row 0 is the first sign on the strip. The right-button press lands 2
                // pixels inside that cell so the hit test finds it.
                var cell = strip.GetCellDisplayRectangle(0, 0, false);
                Call(sign.Window, "_SignListDataGridView_MouseDown", strip, new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0));
                // The first sign cannot move further left, so Move Left is disabled and only Move
                // Right is enabled.
                Assert.False(Field<ToolStripItem>(sign.Window, "_MoveLeft").Enabled);
                var moveRight = Field<ToolStripItem>(sign.Window, "_MoveRight");
                Assert.True(moveRight.Enabled);
                // The item's owner, which is the context menu, is passed as the sender.
                Call(sign.Window, "_SignContextMenuStrip_ItemClicked", moveRight.Owner, new ToolStripItemClickedEventArgs(moveRight));
                Application.DoEvents();
                sign.NoErrors();

                // After moving the first sign right, R2-1 leads, so W1-4 was first before the
                // move. The last column keeps its empty header.
                Assert.Equal(new[] { "R2-1", "W1-4", "" }, strip.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // The stored Ordering, read highest first and joined with commas, gives the same
                // order as the strip.
                Assert.Equal("R2-1,W1-4", Scalar(reopened, "SELECT group_concat(MUTCD) FROM (SELECT MUTCD FROM SIGN WHERE SupportID = 3 ORDER BY Ordering DESC)"));
            }
        }

        [Fact]
        public void AnInspectionIsAddedThenEditedTheSameDayAndMarksTheSupportInspected()
        {
            using (var sign = SignWindow())
            {
                sign.Select(RoadsoftLayerType.Sign, 3);
                var inspections = Field<object>(sign.Window, "_InspectionForm");
                // The first ActivityForm answer sets row -7 to Replace, row 3 to Missing and row
                // -4 to Crew A for the new inspection.
                AnswerActivity(sign, (-7, Condition.Replace), (3, Condition.Missing), (-4, "Crew A"));
                Call(inspections, "_AddInspectionButton_Click", null, EventArgs.Empty);
                // The second answer changes the support condition to Repair through the model
                // field and saves. It serves the second add made on the same day.
                sign.Answer("ActivityForm", f =>
                {
                    Field<Inspection>(f, "_Inspection").SupportCondition = Condition.Repair;
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                // The second add on the same day reopens that day's inspection. The count of one
                // below checks that no second inspection was made.
                Call(inspections, "_AddInspectionButton_Click", null, EventArgs.Empty);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Inspection WHERE SupportID = 3"));
                // The one inspection must carry Repair from the edit and Crew A from the first
                // answer.
                long id = Count(reopened, "SELECT ID FROM SIGN_Inspection WHERE SupportID = 3 AND SuppCond = @Cond AND sInspectors = 'Crew A'", "@Cond", (int)Condition.Repair);
                // The support's LastInspID must point at that same inspection.
                Assert.Equal(id, Count(reopened, "SELECT LastInspID FROM SIGN_Support WHERE ID = 3"));
                // Sign 3's condition row under that inspection holds Missing, the value that was
                // set on row 3.
                Assert.Equal((long)Condition.Missing, Count(reopened, "SELECT SignCond FROM SIGN_SignCond WHERE InspectID = @ID AND SignID = 3", "@ID", id));
                // The map feature of support 3 ends with inspection status On.
                Assert.Equal((long)SignStatus.On, Count(reopened, "SELECT inspStatus FROM TTK_Sign_FEA WHERE ID = 3"));
            }
        }
    
        [Fact]
        public void MaintenanceIsRecordedWithTheInspectionOfThatVisit()
        {
            using (var sign = SignWindow())
            {
                sign.Select(RoadsoftLayerType.Sign, 3);
                // Two ActivityForm answers are queued for one add. The first gives the maintenance
                // crew and work type 2. The second rates row 3 Satisfactory, and the assertions
                // show it belongs to the inspection recorded with the visit.
                AnswerActivity(sign, (-6, "Crew B"), (3, Lookups.WorkTypeLookup.GetByID(2)));
                AnswerActivity(sign, (3, Condition.Satisfactory));
                Call(Field<object>(sign.Window, "_MaintenanceForm"), "_AddMaintenanceButton_Click", null, EventArgs.Empty);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // One maintenance row must carry support 3, sign 3, work type 2 and the crew.
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Maint WHERE SupportID = 3 AND SignID = 3 AND WorkType = 2 AND sCrew = 'Crew B'"));
                // The inspection made with it takes the maintenance crew as its inspectors.
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Inspection WHERE SupportID = 3 AND sInspectors = 'Crew B'"));
            }
        }

        [Fact]
        public void AWorkOrderIsAddedAndEditedWithoutLosingItsOtherSupportsLinks()
        {
            using (var sign = SignWindow())
            {
                sign.Select(RoadsoftLayerType.Sign, 3);
                var workOrders = Field<object>(sign.Window, "_WorkOrderListForm");
                // Row -12 takes the user work order ID, row -8 its text, and row 3 work type 2.
                AnswerActivity(sign, (-12, "WO-7"), (-8, "Replace faded sign"), (3, Lookups.WorkTypeLookup.GetByID(2)));
                Call(workOrders, "_AddWorkOrderButton_Click", null, EventArgs.Empty);
                // The new work order's ID is looked up by its user ID.
                long id = Count(sign.Db, "SELECT ID FROM SIGN_WorkOrder WHERE UserWorkOrderID = 'WO-7'");
                // A link to support 4 is written straight to the database, outside the window.
                // This gives the work order a second support that the window did not add.
                DALUtils.Inline.ExecuteNonQuery(sign.Db, "INSERT INTO SIGN_WOSuppSign (WOItemID, SignID, SupportID, WorkType) VALUES (@ID, 4, 4, 2)", "@ID", id);

                // The edit answer marks the order Completed through its model and then saves.
                sign.Answer("ActivityForm", f =>
                {
                    Field<WorkOrder>(f, "_WorkOrder").Status = StatusWorkOrder.Completed;
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                // The work-order grid's link rows are keyed by work order ID, so clicking this row
                // opens the edit.
                ClickLink(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(workOrders, "_SmartPropertyGrid"), (int)id);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal((long)StatusWorkOrder.Completed, Count(reopened, "SELECT Status FROM SIGN_WorkOrder WHERE ID = @ID", "@ID", id));
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_WOSuppSign WHERE WOItemID = @ID AND SupportID = 3 AND SignID = 3 AND WorkType = 2", "@ID", id));
                // Saving the edit must keep the support 4 link alongside the support 3 link.
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_WOSuppSign WHERE WOItemID = @ID AND SupportID = 4", "@ID", id));
            }
        }

        [Fact]
        public void InspectionsClonedForTwoWorkOrdersTheSameDayRateOnlyTheSignsOfTheirOtherSupports()
        {
            using (var sign = SignWindow())
            {
                sign.Select(RoadsoftLayerType.Sign, 3);
                // Only the inspectors row is set. The add creates the inspection that is then
                // cloned.
                AnswerActivity(sign, (-4, "Crew A"));
                Call(Field<object>(sign.Window, "_InspectionForm"), "_AddInspectionButton_Click", null, EventArgs.Empty);
                // The original inspection's ID and its number of condition rows are recorded, so
                // the test can show that cloning leaves them unchanged.
                long id = Count(sign.Db, "SELECT LastInspID FROM SIGN_Support WHERE ID = 3");
                long rated = Count(sign.Db, "SELECT COUNT(*) FROM SIGN_SignCond WHERE InspectID = @ID", "@ID", id);
                // Orders 70 and 71 both cover sign 5 on support 4. Order 70 also links sign 3 of
                // support 3, and order 71 links sign 4 of support 3.
                DALUtils.Inline.ExecuteNonQuery(sign.Db, "INSERT INTO SIGN_WorkOrder (ID, AssignedTo) VALUES (70, 'Crew C'), (71, 'Crew D'); " +
                    "INSERT INTO SIGN_WOSuppSign (WOItemID, SupportID, SignID, WorkType) VALUES (70, 3, 3, 2), (70, 4, 5, 2), (71, 3, 4, 2), (71, 4, 5, 2)");
                // Each clone is made from support 3's inspection for one order, with support 3
                // passed as the support the inspection came from.
                DAL.OMDAL.Inspection.CloneInspectionForWorkOrderAssets((int)id, 70, 3);
                DAL.OMDAL.Inspection.CloneInspectionForWorkOrderAssets((int)id, 71, 3);

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // The original inspection still has the same number of condition rows.
                Assert.Equal(rated, Count(reopened, "SELECT COUNT(*) FROM SIGN_SignCond WHERE InspectID = @ID", "@ID", id));
                // Sign 5 on support 4 must get one condition row with SignCond 1 per cloned
                // inspection. The inspectors of those inspections are each order's assignee, so in
                // inspection ID order they read Crew C and then Crew D.
                Assert.Equal("Crew C,Crew D", Scalar(reopened, "SELECT group_concat(sInspectors) FROM (SELECT i.sInspectors FROM SIGN_SignCond c JOIN SIGN_Inspection i ON i.ID = c.InspectID WHERE i.SupportID = 4 AND c.SignID = 5 AND c.SignCond = 1 ORDER BY i.ID)"));
            }
        }
    
        [Fact]
        public void SupportDefaultsFromTheDefaultsCommandAreKeptAndSetOnTheSupport()
        {
            using (var sign = SignWindow())
            {
                // The current field setting is read first, so the toggle can be checked as flipped
                // whatever its starting value.
                bool latOffsetShown = sign.Manager.Settings.SupportFields.LatOffset;
                // Inside the defaults dialog, the support defaults are turned on with a memo and
                // saved. The Lateral Offset field is then toggled in the field-settings grid
                // before the dialog is closed with OK.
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
                // The main window's Defaults menu item opens that dialog.
                Field<ToolStripMenuItem>(sign.Main, "_DefaultsSupportMenuItem").PerformClick();
                Application.DoEvents();
                sign.Select(RoadsoftLayerType.Sign, 3);
                // Yes confirms setting support 3 to the defaults.
                sign.Answer(DialogResult.Yes);
                sign.Click("_SetSupportToDefaultsToolStripMenuItem_Click");
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                Assert.Equal("Checked by defaults", Scalar(reopened, "SELECT Memo FROM SIGN_Support WHERE ID = 3"));
                // The saved default is also kept in the support defaults table.
                Assert.Equal("Checked by defaults", Scalar(reopened, "SELECT Memo FROM SIGN_SuppDef"));
                // Settings are reloaded from the settings file, so the toggle must have been
                // written there.
                Assert.Equal(!latOffsetShown, LDCSettings.Load(LDCManager.SettingsPath).SupportFields.LatOffset);
            }
        }

        [Fact]
        public void SignDefaultsFromTheDefaultsCommandAreKeptAndSetOnTheSign()
        {
            using (var sign = SignWindow())
            {
                // The field setting is read first so the toggle can be checked as flipped.
                bool descriptionShown = sign.Manager.Settings.SignFields.Description;
                // The global sign default gets an inventory number and is saved. User Description
                // is then toggled in the field-settings grid before OK.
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
                sign.Select(RoadsoftLayerType.Sign, 3);
                // The current sign's ID is kept to find its row after the defaults are applied.
                int signID = Data(sign).CurrentSign.ID;
                sign.Answer(DialogResult.Yes);
                sign.Click("_SetSignToDefaultsToolStripMenuItem_Click");
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // The global default's inventory number lands on the current sign.
                Assert.Equal("INV-G", Scalar(reopened, "SELECT UserInvNo FROM SIGN WHERE ID = @ID", "@ID", signID));
                Assert.Equal(!descriptionShown, LDCSettings.Load(LDCManager.SettingsPath).SignFields.Description);
            }
        }
    
        [Fact]
        public void SignTypeAndCodeDefaultsFromTheModuleMenuAreSetOnSignsCodeFirst()
        {
            using (var sign = SignWindow())
            {
                // Both default tabs are set in one dialog. The Warning type default gets INV-W and
                // the R2-1 code default gets INV-R2, with each tab activated before its fields are
                // set and saved.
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
                // Here the dialog is opened from the module's own menu rather than the main
                // window's.
                sign.Click("_EditSignDefaultsToolStripMenuItem_Click");
                sign.Select(RoadsoftLayerType.Sign, 3);
                // Each sign is made current in turn and set to defaults, with its own Yes answer
                // each time.
                foreach (var code in new[] { "R2-1", "W1-4" })
                {
                    Data(sign).CurrentSign = new SignDetails(Data(sign).CurrentSupport.Signs.First(s => s.MUTCDCode == code));
                    sign.Answer(DialogResult.Yes);
                    sign.Click("_SetSignToDefaultsToolStripMenuItem_Click");
                }
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // R2-1 has a code default and takes it ahead of any type default.
                Assert.Equal("INV-R2", Scalar(reopened, "SELECT UserInvNo FROM SIGN WHERE SupportID = 3 AND MUTCD = 'R2-1'"));
                // W1-4, which is in the Warning category, has no code default and takes the
                // Warning type's default.
                Assert.Equal("INV-W", Scalar(reopened, "SELECT UserInvNo FROM SIGN WHERE SupportID = 3 AND MUTCD = 'W1-4'"));
            }
        }

        [Fact]
        public void ASignsRetroRecordIsStartedPutInABlanketGroupAndVisuallyAssessed()
        {
            using (var sign = SignWindow())
            {
                // The retro pane is opened before selecting a support, so it follows the
                // selection.
                var retro = RetroPane(sign);
                sign.Select(RoadsoftLayerType.Sign, 3);
                int signID = Data(sign).CurrentSign.ID;
                var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(retro, "_SmartPropertyGrid");
                // Link row -1 starts the current sign's retro record.
                ClickLink(grid, -1);
                // The blanket group list is answered by setting its BlanketGroup property to group
                // 1 and pressing OK. Button row -7 opens that list.
                sign.Answer("RetroBlanketGroupListForm", f =>
                {
                    f.GetType().GetProperty("BlanketGroup").SetValue(f, RetroBlanketGroup.GetRetroBlanketGroup(1));
                    Call(f, "_OKButton_Click", null, EventArgs.Empty);
                });
                ClickButton(grid, -7);
                // The visual assessment's row -8 is set to a procedure type. Link row -4 then
                // opens that assessment.
                AnswerGrid(sign, "RetroAssessmentForm", (-8, RetroVisualProcedureType.CalibrationSigns));
                ClickLink(grid, -4);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // The retro row must name blanket group 1 and have both blanket and visual
                // assessment in use.
                long retroID = Count(reopened, "SELECT ID FROM SIGN_Retro WHERE SignID = @ID AND SupportID = 3 AND BlanketGroupID = 1 AND UseBlanket = 1 AND UseVisual = 1", "@ID", signID);
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_RetroVisual WHERE RetroID = @ID", "@ID", retroID));
            }
        }
    
        [Fact]
        public void ARetroMeasurementIsTakenThenEditedAndTheMapShowsTheMeasuredStatusLegend()
        {
            using (var sign = SignWindow())
            {
                // The legend starts as Status so the switch to MeasuredStatus after measuring can
                // be seen.
                sign.Manager.Settings.SignLegend = "Status";
                var retro = RetroPane(sign);
                sign.Select(RoadsoftLayerType.Sign, 3);
                Data(sign).CurrentSign = new SignDetails(Data(sign).CurrentSupport.Signs.First(s => s.MUTCDCode == "R2-1"));
                Application.DoEvents();
                int signID = Data(sign).CurrentSign.ID;
                // With R2-1 current, the add-measurement button is enabled.
                Assert.True(Field<Button>(retro, "_AddRetroMeasurementButton").Enabled);
                // Row -2 is the background reading, row -3 the legend reading and row -4 the
                // instrument, as the stored columns checked below show.
                AnswerGrid(sign, "RetroAssessmentForm", (-2, (short)20), (-3, (short)30), (-4, "RM-922"));
                Call(retro, "_AddRetroMeasurementButton_Click", null, EventArgs.Empty);
                // The edit raises the background reading from 20 to 250. Link row -3 of the retro
                // grid opens that edit.
                AnswerGrid(sign, "RetroAssessmentForm", (-2, (short)250));
                ClickLink(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(retro, "_SmartPropertyGrid"), -3);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                long retroID = Count(reopened, "SELECT ID FROM SIGN_Retro WHERE SignID = @ID AND SupportID = 3 AND UseMeasurement = 1", "@ID", signID);
                // Only the edited background value changes, while the legend reading and
                // instrument stay. A background of 250 is not marked failed.
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_RetroMeasurement WHERE RetroID = @ID AND BackgroundReading = 250 AND LegendReading = 30 AND Instrument = 'RM-922' AND IsFailed = 0", "@ID", retroID));
                // The map feature's measured status becomes 2.
                Assert.Equal(2L, Count(reopened, "SELECT MeasuredStatus FROM TTK_Sign_FEA WHERE ID = 3"));
                Assert.Equal("MeasuredStatus", LDCSettings.Load(LDCManager.SettingsPath).SignLegend);
                // The legend setting is written as MeasuredStatus, and every legend entry of the
                // sign layer queries that field.
                Assert.Equal(new[] { "MeasuredStatus" }, sign.Layer(RoadsoftLayerType.Sign).LegendManager.Select(l => l.Query.Field.Name).Distinct());
            }
        }

        [Fact]
        public void AMeasurementNeedsItsReadingsAndTheSignsAstmTypeAndALowReadingFails()
        {
            using (var sign = SignWindow())
            {
                // Support 4's signs lose their background sheeting type, so adding a measurement
                // there is refused.
                DALUtils.Inline.ExecuteNonQuery(sign.Db, "UPDATE SIGN SET BackgrdRetroType = 0 WHERE SupportID = 4");
                var retro = RetroPane(sign);
                // The texts of the messages shown are gathered in the order they appear.
                var seen = new List<string>();
                sign.Select(RoadsoftLayerType.Sign, 4);
                sign.Answer(f => f.Text == "Background ASTM type required", f => { seen.Add(f.Text); f.DialogResult = DialogResult.OK; });
                Call(retro, "_AddRetroMeasurementButton_Click", null, EventArgs.Empty);
                Application.DoEvents();

                sign.Select(RoadsoftLayerType.Sign, 3);
                Data(sign).CurrentSign = new SignDetails(Data(sign).CurrentSupport.Signs.First(s => s.MUTCDCode == "R2-1"));
                Application.DoEvents();
                // Inside the assessment dialog, Save is pressed first with only the legend reading
                // set, which raises the background-reading message answered below. Save is then
                // pressed again with a background of 20.
                sign.Answer("RetroAssessmentForm", f =>
                {
                    var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(f, "_SmartPropertyGrid");
                    grid.FindProperty(-3).Property.Value.SetValue((short)30);
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                    grid.FindProperty(-2).Property.Value.SetValue((short)20);
                    Call(f, "_SaveButton_Click", null, EventArgs.Empty);
                });
                // This answer is registered before the button below, because the message comes
                // from inside the dialog's first Save.
                sign.Answer(f => f.Text == "Enter Background Reading", f => { seen.Add(f.Text); f.DialogResult = DialogResult.OK; });
                Call(retro, "_AddRetroMeasurementButton_Click", null, EventArgs.Empty);
                Application.DoEvents();
                sign.NoErrors();

                // The two refusals appear in this order, once each.
                Assert.Equal(new[] { "Background ASTM type required", "Enter Background Reading" }, seen);
                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // Support 4 has no stored measurement.
                Assert.Equal(0L, Count(reopened, "SELECT COUNT(*) FROM SIGN_RetroMeasurement m JOIN SIGN_Retro r ON r.ID = m.RetroID WHERE r.SupportID = 4"));
                // The low background reading of 20 is stored as failed.
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_RetroMeasurement WHERE BackgroundReading = 20 AND IsFailed = 1"));
                // Support 4 keeps measured status 0.
                Assert.Equal(0L, Count(reopened, "SELECT MeasuredStatus FROM TTK_Sign_FEA WHERE ID = 4"));
            }
        }

        [Fact]
        public void ALowReadingOnTypeXiSheetingFailsAsOnTheOtherTypes()
        {
            using (var sign = SignWindow())
            {
                // A sheeting type with ID 11 is added and assigned to support 3's signs, so the
                // failure check runs against that type.
                DALUtils.Inline.ExecuteNonQuery(sign.Db, "INSERT INTO SIGN_RetroType (ID, Description, Abbreviation) VALUES (11, 'ASTM Type XI', 'Type XI')");
                DALUtils.Inline.ExecuteNonQuery(sign.Db, "UPDATE SIGN SET BackgrdRetroType = 11 WHERE SupportID = 3");
                var retro = RetroPane(sign);
                sign.Select(RoadsoftLayerType.Sign, 3);
                Data(sign).CurrentSign = new SignDetails(Data(sign).CurrentSupport.Signs.First(s => s.MUTCDCode == "R2-1"));
                Application.DoEvents();
                AnswerGrid(sign, "RetroAssessmentForm", (-2, (short)20), (-3, (short)30));
                Call(retro, "_AddRetroMeasurementButton_Click", null, EventArgs.Empty);
                Application.DoEvents();
                sign.NoErrors();

                // The same low reading of 20 as in the previous test is flagged as failed on this
                // type too.
                Assert.Equal(1L, Count(new SQLiteConnectionInfo(sign.Db.Database), "SELECT COUNT(*) FROM SIGN_RetroMeasurement WHERE BackgroundReading = 20 AND IsFailed = 1"));
            }
        }

        /// <summary>A row of a list dialog's grid is clicked, as the dialog reads a click, and OK pressed.</summary>
        static void PickRow(Form dialog, string gridName, Func<object, bool> item)
        {
            var grid = Field<DataGridView>(dialog, gridName);
            // The row is found by its bound item. First throws if no item matches.
            var row = grid.Rows.Cast<DataGridViewRow>().First(r => item(r.DataBoundItem));
            // A left press 2 pixels inside the row's first cell is sent to the grid's MouseDown
            // handler, whose name is built from the grid's name.
            var cell = grid.GetCellDisplayRectangle(0, row.Index, false);
            Call(dialog, gridName + "_MouseDown", grid, new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0));
            Call(dialog, "_OKButton_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void ASignIsPutInAControlGroupPickedFromItsList()
        {
            using (var sign = SignWindow())
            {
                var retro = RetroPane(sign);
                sign.Select(RoadsoftLayerType.Sign, 3);
                int signID = Data(sign).CurrentSign.ID;
                var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(retro, "_SmartPropertyGrid");
                // Link row -1 starts the sign's retro record. Button row -6 then opens the control
                // group list, which is answered with group 1.
                ClickLink(grid, -1);
                sign.Answer("RetroControlGroupListForm", f => PickRow(f, "_GroupDataGridView", g => ((RetroControlGroup)g).ID == 1));
                ClickButton(grid, -6);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // The retro row must name control group 1 and have the control group in use.
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Retro WHERE SignID = @ID AND SupportID = 3 AND ControlGroupID = 1 AND UseControl = 1", "@ID", signID));
            }
        }

        [Fact]
        public void ARetroProductPickedForTheLegendGivesTheSignItsTypeAndLot()
        {
            using (var sign = SignWindow())
            {
                sign.Select(RoadsoftLayerType.Sign, 3);
                int signID = Data(sign).CurrentSign.ID;
                // The product list is answered with product 1. Button row -16 of the sign grid
                // opens that list.
                sign.Answer("RetroProductListForm", f => PickRow(f, "_ProductDataGridView", p => ((RetroProduct)p).ID == 1));
                ClickButton(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SignForm"), "_SignSmartPropertyGrid"), -16);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // Product 1's ID, retro type and lot number are expected in the sign's legend
                // columns.
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN WHERE ID = @ID AND LegendProduct = 1 AND LegendRetroType = 2 AND LegendLotNo = 'L2025-04'", "@ID", signID));
            }
        }

        [Fact]
        public void SignsReorderedInTheReorderDialogKeepTheirNewOrder()
        {
            using (var sign = SignWindow())
            {
                sign.Select(RoadsoftLayerType.Sign, 3);
                var reorder = Field<Button>(sign.Window, "_ReorderSignsButton");
                // The reorder button must have a width and must not overlap the Defaults button.
                Assert.True(reorder.Width > 0 && !reorder.Bounds.IntersectsWith(Field<Button>(sign.Window, "_DefaultsButton").Bounds));
                sign.Answer("ReorderSignsForm", f =>
                {
                    var grid = Field<VisualHint.SmartPropertyGrid.PropertyGrid>(f, "_SignListSmartPropertyGrid");
                    // Up is pressed on row 3 of the dialog's sign list through its handler, and
                    // then the dialog is closed.
                    Call(f, "_SignListSmartPropertyGrid_PropertyUpDown", grid,
                        new VisualHint.SmartPropertyGrid.PropertyUpDownEventArgs(grid.FindProperty(3), VisualHint.SmartPropertyGrid.PropertyUpDownEventArgs.UpDownButtons.Up, ""));
                    f.Close();
                });
                reorder.PerformClick();
                Application.DoEvents();
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // The stored order, highest Ordering first, and a fresh SupportDetails both give
                // R2-1 before W1-4.
                Assert.Equal("R2-1,W1-4", Scalar(reopened, "SELECT group_concat(MUTCD) FROM (SELECT MUTCD FROM SIGN WHERE SupportID = 3 ORDER BY Ordering DESC)"));
                Assert.Equal(new[] { "R2-1", "W1-4" }, new SupportDetails(3).Signs.Select(s => s.MUTCDCode));
            }
        }

        [Fact]
        public void SignsRatedOnTheMoveAreStoredAsTheSupportsInspection()
        {
            using (var sign = SignWindow())
            {
                // The on-the-move pane is activated and its specs confirmed before any support is
                // selected.
                var onTheMove = Field<WeifenLuo.WinFormsUI.Docking.DockContent>(sign.Window, "_InspectionOnTheMoveForm");
                onTheMove.Activate();
                Application.DoEvents();
                Call(onTheMove, "_ConfirmSpecsButton_Click", null, EventArgs.Empty);
                sign.Select(RoadsoftLayerType.Sign, 3);
                // The side of street is toggled, and then all ratings are submitted.
                Call(onTheMove, "_ToggleSideOfStreetButton_Click", null, EventArgs.Empty);
                Call(onTheMove, "_SubmitRatingsButton_Click", null, EventArgs.Empty);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // The support is flagged adjusted and moved. Its user_x must lie within 0.001 of
                // 42.63995, and user_y + 84.55017 within 0.001 of zero, which means user_y is near
                // -84.55017.
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Support WHERE ID = 3 AND IsAdjusted = 1 AND ABS(user_x - 42.63995) < 0.001 AND ABS(user_y + 84.55017) < 0.001"));
                long id = Count(reopened, "SELECT LastInspID FROM SIGN_Support WHERE ID = 3");
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Inspection WHERE ID = @ID AND SupportID = 3", "@ID", id));
                // Both signs of support 3 get a condition row under the new inspection.
                Assert.Equal(2L, Count(reopened, "SELECT COUNT(*) FROM SIGN_SignCond WHERE InspectID = @ID", "@ID", id));
                // The feature status here is Complete, unlike the On asserted after the inspection
                // made through the dialog.
                Assert.Equal((long)SignStatus.Complete, Count(reopened, "SELECT inspStatus FROM TTK_Sign_FEA WHERE ID = 3"));
            }
        }

        [Fact]
        public void NightRatingDoesNotStartWhileSignsAreInspectedOnTheMove()
        {
            using (var sign = SignWindow())
            {
                var onTheMove = Field<WeifenLuo.WinFormsUI.Docking.DockContent>(sign.Window, "_InspectionOnTheMoveForm");
                onTheMove.Activate();
                Application.DoEvents();
                // With the specs confirmed, on-the-move inspection is under way when the night
                // rating is started.
                Call(onTheMove, "_ConfirmSpecsButton_Click", null, EventArgs.Empty);
                var rating = Field<WeifenLuo.WinFormsUI.Docking.DockContent>(sign.Window, "_RetroRatingForm");
                rating.Activate();
                Application.DoEvents();
                bool refused = false;
                // The refusal message is answered, and its appearance is recorded.
                sign.Answer(f => f.Text == "Unable to collect data.", f => { refused = true; f.DialogResult = DialogResult.OK; });
                Call(rating, "_StartButton_Click", null, EventArgs.Empty);
                sign.NoErrors();

                Assert.True(refused);
                // The rating panel stays hidden after the refusal.
                Assert.False(Field<SplitContainer>(rating, "_RatingPanel").Visible);
            }
        }

        [Fact]
        public void ASupportPickedFromTheRouteListIsSelectedOnTheMap()
        {
            using (var sign = SignWindow())
            {
                sign.Select(RoadsoftLayerType.Sign, 3);
                // The route list shown for support 3 holds two supports. Support 4 is selected and
                // the dialog is closed with OK.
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

                Assert.Equal(4, Data(sign).CurrentSupport.ID);
                // The sign layer's single selected UID must be support 4's feature UID. Single
                // throws if there is none or more than one.
                Assert.Equal(Count(sign.Db, "SELECT UID FROM TTK_Sign_FEA WHERE ID = 4"), (long)sign.Layer(RoadsoftLayerType.Sign).SelectedUIDs.Single());
            }
        }
    
        [Fact]
        public void AUserSignAddedToTheLibraryIsKept()
        {
            using (var sign = SignWindow())
            {
                sign.Select(RoadsoftLayerType.Sign, 3);
                // Inside the library, Add Sign opens the item dialog, which is answered below with
                // code X-1 and its description. The library is then cancelled.
                sign.Answer(nameof(SignLibraryForm), f =>
                {
                    Call(f, "_AddSignButton_Click", null, EventArgs.Empty);
                    f.DialogResult = DialogResult.Cancel;
                });
                AnswerGrid(sign, "AddSignLibraryItemForm", (1, "X-1"), (2, "Private Drive"));
                // Link row -12 of the sign grid opens the library.
                ClickLink(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SignForm"), "_SignSmartPropertyGrid"), -12);
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // The new code is stored in the library table with bCommon 0.
                Assert.Equal("Private Drive", Scalar(reopened, "SELECT Description FROM SIGN_MUTCD WHERE Code = 'X-1' AND bCommon = 0"));
            }
        }

        [Fact]
        public void TheSignLibraryOfAFunctionalCategoryHoldsOnlyThatCategorysSigns()
        {
            using (var sign = SignWindow())
            using (var library = new SignLibrary("ALL", "Warning", "", 0))
                Assert.Equal(new[] { "W1-4", "W3-1" }, library.Select(s => s.MUTCDCode).OrderBy(c => c));
        }
    
        [Fact]
        public void NightRetroRatingsAreSavedAsVisualAssessmentsAndMoveToTheNextSupport()
        {
            using (var sign = SignWindow())
            {
                var rating = Field<WeifenLuo.WinFormsUI.Docking.DockContent>(sign.Window, "_RetroRatingForm");
                rating.Activate();
                Application.DoEvents();
                var specs = Field<UserControl>(rating, "_SpecsControl");
                // The specs are set before Start: a vehicle name, the age box flipped from its
                // current state, and a procedure type.
                Field<ComboBox>(specs, "_VehicleCombobox").Text = "Night van 7";
                var aged = Field<CheckBox>(specs, "_AgeCheckBox");
                aged.Checked = !aged.Checked;
                Field<ComboBox>(specs, "_ProcedureCombobox").SelectedValue = RetroVisualProcedureType.ComparisonPanels;
                Call(rating, "_StartButton_Click", null, EventArgs.Empty);
                sign.Select(RoadsoftLayerType.Sign, 3);
                var grid = Field<DataGridView>(rating, "_SignGrid");
                // The grid row whose first cell is 3 gets Replace in column 3. The assertions
                // below read it back as sign 3.
                grid.Rows.Cast<DataGridViewRow>().First(r => (int)r.Cells[0].Value == 3).Cells[3].Value = RetroCondition.Replace;
                Call(rating, "_SaveButton_Click", null, EventArgs.Empty);
                Application.DoEvents();
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // The visual assessment must carry the condition, vehicle, age flag and procedure
                // that were set.
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN_RetroVisual v JOIN SIGN_Retro r ON r.ID = v.RetroID " +
                    "WHERE r.SignID = 3 AND r.SupportID = 3 AND r.UseVisual = 1 AND v.Condition = @Condition AND v.Vehicle = 'Night van 7' AND v.SixtyYearsPlus = @Aged AND v.ProcedureType = @Procedure",
                    "@Condition", (int)RetroCondition.Replace, "@Aged", aged.Checked, "@Procedure", (int)RetroVisualProcedureType.ComparisonPanels));
                // No retro rows are made for support 3's other signs, which were left unrated.
                Assert.Equal(0L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Retro WHERE SupportID = 3 AND SignID <> 3"));
                // After saving, the pane moves on to support 4.
                Assert.Equal(4, Data(sign).CurrentSupport.ID);
            }
        }
    
        [Fact]
        public void SupportAndSignCustomFieldsAreSavedWithTheSupport()
        {
            using (var sign = SignWindow())
            {
                // Custom fields named Inspector and Lot are defined for supports and signs before
                // support 3 is selected.
                DefineCustomField(SupportCustomFieldsApp.DBContext.SupportCustomFields, "Inspector");
                DefineCustomField(SignCustomFieldsApp.DBContext.SignCustomFields, "Lot");
                sign.Select(RoadsoftLayerType.Sign, 3);
                int signID = Data(sign).CurrentSign.ID;
                Edit(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SupportCustomFieldsForm"), "_SmartPropertyGrid"), "Inspector", "Post replaced 2025");
                Edit(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SignCustomFieldsForm"), "_SmartPropertyGrid"), "Lot", "L-77");
                // One Save stores both custom grids with the support.
                sign.Click("_SaveButton_Click");
                sign.NoErrors();

                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // The values are stored in the custom-field tables by support ID and sign ID.
                Assert.Equal("Post replaced 2025", Scalar(reopened, "SELECT Inspector FROM [dbo.SIGN_SupportCustomFields] WHERE ID = 3"));
                Assert.Equal("L-77", Scalar(reopened, "SELECT Lot FROM [dbo.SIGNCustomFields] WHERE ID = @ID", "@ID", signID));
            }
        }
    
        [Fact]
        public void TheLastSignOfASupportIsKeptAndNothingIsAdjustedWithoutASupport()
        {
            using (var sign = SignWindow())
            {
                // Adjust is pressed before any support has been selected.
                sign.Click("_AdjustButton_Click");
                sign.Select(RoadsoftLayerType.Sign, 4);
                bool refused = false;
                // Support 4 has a single sign, so deleting it is refused with this message.
                sign.Answer(f => f.Text == "Unable to Delete", f => { refused = true; f.DialogResult = DialogResult.OK; });
                ClickLink(Field<VisualHint.SmartPropertyGrid.PropertyGrid>(Field<object>(sign.Window, "_SignForm"), "_SignSmartPropertyGrid"), -2);
                sign.NoErrors();

                Assert.True(refused);
                var reopened = new SQLiteConnectionInfo(sign.Db.Database);
                // Support 4's only sign is still there and not flagged as deleted.
                Assert.Equal(1L, Count(reopened, "SELECT COUNT(*) FROM SIGN WHERE SupportID = 4 AND IsDeleted = 0"));
                // No support in the table is flagged adjusted afterwards.
                Assert.Equal(0L, Count(reopened, "SELECT COUNT(*) FROM SIGN_Support WHERE IsAdjusted = 1"));
            }
        }
    }
}
