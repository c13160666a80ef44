/*
 * Drives the culvert and driveway module windows end to end on the sample database, the way a user
 * would: selecting features on the map, adding them at a simulated GPS point, editing grid rows
 * and answering the dialogs and message boxes that appear. Each test builds a new ModuleWindow
 * through Open. It registers Answer responders before the action that opens modal dialogs, then
 * triggers that action by calling the form's handlers by name. Results are checked through the
 * window's data manager, its Errors and Shown collections, and SQL queries against the database
 * through a separate SQLiteConnectionInfo. The helpers here build responders (Filled, Typed) and
 * simulate row and drop-down clicks on the property grids (ClickRow, Pick).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Entity.Storage.SQLite;
using DALRINOR.Roadsoft.Shared.PCL;
using TatukGIS.NDK;
using VELVATEC.Roadsoft.LDC;
using VELVATEC.Roadsoft.LDC.Core;
using VELVATEC.Roadsoft.LDC.Culvert;
using VELVATEC.Roadsoft.LDC.Driveway;
using VELVATEC.Roadsoft.Shared;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using static LDC.Tests.TestWindows;
using CulvertModel = VELVATEC.Roadsoft.Culvert.OM.PCL.Culvert;
using DALUtils = VELVATEC.Common.DB.DALUtils;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;
using DrivewayModel = VELVATEC.Roadsoft.Driveway.OM.Driveway;

namespace LDC.Tests
{
    /// <summary>The culvert and driveway modules' jobs, from the main window's module windows on the sample database.</summary>
    public class CulvertDrivewayTests
    {
        /// <summary>
        /// Each call creates a new window, which every test disposes through its using block.
        /// </summary>
        static ModuleWindow Culverts() => Open(new CulvertPluginManager(), RoadsoftLayerType.Culvert);

        /// <summary>
        /// Same as Culverts, with the driveway plugin and the driveway layer.
        /// </summary>
        static ModuleWindow Driveways() => Open(new DrivewayPluginManager(), RoadsoftLayerType.Driveway);

        /// <summary>The module window with its layer the active one (as the user picks it in the layer list to select on the map).</summary>
        static ModuleWindow Open(IPluginManager plugin, RoadsoftLayerType layer)
        {
            var window = new ModuleWindow(plugin);
            // The tests' Select calls name this same layer type, so the layer the map selection
            // works on is the module's own.
            window.Manager.ActiveLayer = window.Layer(layer);
            // Lets the window process the messages queued by the layer change before the test
            // starts acting on it.
            Application.DoEvents();
            return window;
        }

        /// <summary>The culvert dialog with the given title, filled in by <paramref name="fill"/> and saved with its save handler.</summary>
        static Func<Form, bool> Filled(string title, Action<PropertyGrid> fill, string save = "_SaveButton_Click") => form =>
        {
            // Only a dialog whose caption equals the title exactly is handled; the != comparison
            // is ordinal and case-sensitive, and returning false leaves the form to other
            // responders.
            if (form.Text != title)
                return false;
            // The grid is reached through its private field name and filled before the save is
            // posted, so the save handler sees the new values.
            fill(Field<PropertyGrid>(form, "_SmartPropertyGrid"));
            // The click is posted rather than called, so it runs after this responder returns,
            // from the dialog's own message loop; the inspection tests pass OkButton_Click in
            // place of the default save handler.
            form.BeginInvoke((Action)(() => Click(form, save)));
            return true;
        };

        /// <summary>
        /// Fetches a culvert activity lookup value by ID, for the Activity rows of the maintenance
        /// and work order dialogs.
        /// </summary>
        static VELVATEC.Roadsoft.Culvert.OM.PCL.ActivityLookupValue CulvertActivity(int id) => VELVATEC.Roadsoft.Culvert.OM.PCL.Lookups.ActivityLookup.GetByID(id);

        /// <summary>Activity type and authorization, which every maintenance entry needs.</summary>
        static void MaintenanceKind(PropertyGrid grid)
        {
            // Both lookups are taken by ID 1; the same pair fills every Add Maintenance dialog in
            // these tests.
            Edit(grid, "Activity Type", VELVATEC.Roadsoft.Culvert.OM.PCL.Lookups.ActivityTypeLookup.GetByID(1));
            Edit(grid, "Authorization", VELVATEC.Roadsoft.Culvert.OM.PCL.Lookups.WorkAuthorizationLookup.GetByID(1));
        }

        /// <summary>
        /// Simulates a click on a grid row's button or hyperlink by calling the form's handler by
        /// name, with the form's grid as sender and args built on the row found by its label.
        /// </summary>
        static void ClickRow(object form, string handler, string label)
        {
            var grid = Field<PropertyGrid>(form, "_SmartPropertyGrid");
            var row = Row(grid, label);
            // The handler name picks the event-args type: names ending in HyperLinkPropertyClicked
            // get hyperlink args, and every other name gets button args.
            object args = handler.EndsWith("HyperLinkPropertyClicked")
                ? new VisualHint.SmartPropertyGrid.PropertyHyperLinkClickedEventArgs(row)
                : new VisualHint.SmartPropertyGrid.PropertyButtonClickedEventArgs(row);
            Call(form, handler, grid, args);
            // Handlers may open dialogs or post work, so DoEvents runs whatever was queued before
            // the caller asserts.
            Application.DoEvents();
        }

        /// <summary>The text typed into an input box, confirmed with its OK button.</summary>
        static Func<Form, bool> Typed(string text) => form =>
        {
            // Any other form is left alone; only an input box is answered.
            if (!(form is DALRINOR.Common.WinForms.InputBoxForm))
                return false;
            // The text is put into the input box's private text box before OK is posted, so the OK
            // handler reads it.
            Field<TextBox>(form, "_TextBox").Text = text;
            // Posted like the save in Filled, so OK runs from the input box's own message loop.
            form.BeginInvoke((Action)(() => Click(form, "OkButton_Click")));
            return true;
        };

        /// <summary>A choice picked from a row's drop-down list as the user picks it: the row's editor opened, its button pressed, the item clicked.</summary>
        static void Pick(ModuleWindow w, PropertyGrid grid, string label, string item)
        {
            // Registered before the button is pressed, because the drop-down opens as a form
            // holding a ListBox; Single throws if it holds more than one. FindStringExact returns
            // -1 when no item matches, which leaves the list with no selection.
            w.Answer(f => f.Controls.OfType<ListBox>().Any(), f =>
            {
                var list = f.Controls.OfType<ListBox>().Single();
                list.SelectedIndex = list.FindStringExact(item);
                // OnClick is protected, so it is invoked by reflection; it raises what a mouse
                // click on the list would.
                Call(list, "OnClick", EventArgs.Empty);
            });
            // The row is selected and focused first so that the grid's editor belongs to this row
            // when its button is pressed.
            grid.SelectAndFocusProperty(Row(grid, label));
            // The editor's button is reached through private fields and clicked, which opens the
            // drop-down that the responder above answers.
            Field<Button>(Field<Control>(grid, "_Editor"), "Button").PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void SelectingACulvertOnTheMapLoadsIt()
        {
            using (var culverts = Culverts())
            {
                // Feature 2 on the culvert layer must load culvert ID 2, whose user number is
                // C-002 in the sample data.
                culverts.Select(RoadsoftLayerType.Culvert, 2);

                Assert.Empty(culverts.Errors);
                var data = culverts.Get<CulvertDataManager>("_CulvertDataManager");
                Assert.Equal(2, data.CurrentCulvert.ID);
                Assert.Equal("C-002", data.CurrentCulvert.UserCulvertNo);
            }
        }

        [Fact]
        public void CulvertDateBuiltPastTheMaxDateIsPutBackOnCancel()
        {
            using (var culverts = Culverts())
            {
                culverts.Select(RoadsoftLayerType.Culvert, 2);
                var grid = Field<PropertyGrid>(culverts.Get<object>("_CulvertForm"), "_SmartPropertyGrid");
                // A valid value is stored first, so there is a known value to fall back to.
                Edit(grid, "DateBuilt", new DateTime(2001, 5, 1));
                // Cancel is registered before the out-of-range edit, whose validation shows a
                // message box.
                culverts.Answer(DialogResult.Cancel);
                Edit(grid, "DateBuilt", new DateTime(2080, 1, 15));

                Assert.Empty(culverts.Errors);
                Assert.Equal(new DateTime(2001, 5, 1), culverts.Get<CulvertDataManager>("_CulvertDataManager").CurrentCulvert.DateBuilt);
                // Exactly one message was shown, and it carried the invalid-date text.
                Assert.Equal(new[] { "Invalid Date Entered" }, culverts.Shown);
            }
        }

        [Fact]
        public void SelectingADrivewayOnTheMapLoadsIt()
        {
            using (var driveways = Driveways())
            {
                // Feature 3 on the driveway layer must load driveway ID 3 with PR.PRNo 1002.
                driveways.Select(RoadsoftLayerType.Driveway, 3);

                Assert.Empty(driveways.Errors);
                var data = driveways.Get<DrivewayDataManager>("_DrivewayDataManager");
                Assert.Equal(3, data.CurrentDriveway.ID);
                Assert.Equal(1002, data.CurrentDriveway.PR.PRNo);
            }
        }
        [Fact]
        public void CulvertAddedAtTheGpsPointIsAdjustedSavedAndDeleted()
        {
            using (var culverts = Culverts())
            {
                var data = culverts.Get<CulvertDataManager>("_CulvertDataManager");
                // The new culvert goes on the same segment as culvert 1, so the GPS point lies on
                // a segment of the road network.
                int segment = Convert.ToInt32(Scalar(culverts.Db, "SELECT FWSegID FROM Culvert WHERE ID = 1"));
                // The positions 0.2 and later 0.8 on the same segment must give stored MP values
                // that increase, as the assertion after the save checks.
                culverts.GpsAt(segment, 0.2);
                // Registered before each click because Add and Adjust open the MapPointEdit dialog
                // modally.
                culverts.AnswerMapPoint();
                culverts.Click("AddButton_Click");

                // The added row is taken to be the one with the highest ID.
                int id = Convert.ToInt32(Scalar(culverts.Db, "SELECT MAX(ID) FROM Culvert"));
                Assert.Equal(id, data.CurrentCulvert?.ID);
                // MP at the first GPS position is kept so it can be compared with the value after
                // the adjust.
                double added = Convert.ToDouble(Scalar(culverts.Db, "SELECT MP FROM Culvert WHERE ID = @ID", "@ID", id));

                culverts.GpsAt(segment, 0.8);
                culverts.AnswerMapPoint();
                culverts.Click("AdjustButton_Click");
                // The description is set on the model directly; the save must write it to the
                // sDesc column.
                data.CurrentCulvert.Description = "Added at the GPS point";
                culverts.Click("SaveButton_Click");

                // A separate connection info on the same database, so the assertions read what was
                // written to it.
                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Empty(culverts.Errors);
                // IsNew and bGPS must both be set on the added row, together with the description.
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM Culvert WHERE ID = @ID AND IsNew = 1 AND bGPS = 1 AND sDesc = 'Added at the GPS point'", "@ID", id));
                Assert.True(Convert.ToDouble(Scalar(reopened, "SELECT MP FROM Culvert WHERE ID = @ID", "@ID", id)) > added);
                // The save also writes one map feature row and one custom-fields row with the same
                // ID.
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM TTK_Culvert_FEA WHERE ID = @ID", "@ID", id));
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM [dbo.CulvertCustomFields] WHERE ID = @ID", "@ID", id));

                // Yes confirms the prompt opened by the delete request.
                culverts.Answer(DialogResult.Yes);
                culverts.Click("CulvertForm_DeleteRequest");

                Assert.Empty(culverts.Errors);
                Assert.Null(data.CurrentCulvert);
                // Counting only IsDeleted = 0 passes whether the row is removed or flagged
                // deleted, while the feature row itself must be gone.
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM Culvert WHERE ID = @ID AND IsDeleted = 0", "@ID", id));
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM TTK_Culvert_FEA WHERE ID = @ID", "@ID", id));
            }
        }
        [Fact]
        public void DrivewayAddedAtTheGpsPointIsAdjustedSavedMarkedUpdatedAndDeleted()
        {
            using (var driveways = Driveways())
            {
                var data = driveways.Get<DrivewayDataManager>("_DrivewayDataManager");
                int segment = Convert.ToInt32(Scalar(driveways.Db, "SELECT FWSegID FROM Driveway WHERE ID = 3"));
                driveways.GpsAt(segment, 0.2);
                driveways.AnswerMapPoint();
                driveways.Click("AddButton_Click");

                int id = Convert.ToInt32(Scalar(driveways.Db, "SELECT MAX(ID) FROM Driveway"));
                Assert.Equal(id, data.CurrentDriveway?.ID);
                double added = Convert.ToDouble(Scalar(driveways.Db, "SELECT MP FROM Driveway WHERE ID = @ID", "@ID", id));

                driveways.GpsAt(segment, 0.8);
                driveways.AnswerMapPoint();
                driveways.Click("AdjustButton_Click");
                // PermitNumber is stored in the PermitNum column.
                data.CurrentDriveway.PermitNumber = "P-2026-14";
                driveways.Click("SaveButton_Click");

                var reopened = new SQLiteConnectionInfo(driveways.Db.Database);
                Assert.Empty(driveways.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM Driveway WHERE ID = @ID AND IsNew = 1 AND bGPS = 1 AND PermitNum = 'P-2026-14'", "@ID", id));
                Assert.True(Convert.ToDouble(Scalar(reopened, "SELECT MP FROM Driveway WHERE ID = @ID", "@ID", id)) > added);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM TTK_Driveway_FEA WHERE ID = @ID", "@ID", id));
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM [dbo.DrivewayCustomFields] WHERE ID = @ID", "@ID", id));

                driveways.Answer(DialogResult.Yes);
                driveways.Click("DrivewayForm_DeleteRequest");
                // After the delete, driveway 1 is selected and UpdateFeature is called through
                // IModuleDataManager; the last assertion expects IsUpdated = 1 on that row.
                driveways.Select(RoadsoftLayerType.Driveway, 1);
                ((IModuleDataManager)data).UpdateFeature();

                Assert.Empty(driveways.Errors);
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM Driveway WHERE ID = @ID AND IsDeleted = 0", "@ID", id));
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM TTK_Driveway_FEA WHERE ID = @ID", "@ID", id));
                // Count returns the query's scalar, so this reads the IsUpdated flag itself rather
                // than a row count.
                Assert.Equal(1, Count(reopened, "SELECT IsUpdated FROM Driveway WHERE ID = 1"));
            }
        }
        [Fact]
        public void DrivewayDefaultsFromTheDefaultsCommandAreKeptAndGiveCtrlAItsValues()
        {
            using (var driveways = Driveways())
            {
                // Read before the toggle so the assertion holds whatever the starting state: true
                // must become false, and false must become true.
                bool parcelShown = driveways.Manager.Settings.DrivewayFields.ParcelNumber;
                // The defaults dialog is filled inside its responder: a permit, a drive type
                // picked from its drop-down, the use-defaults box checked, and the Parcel Number
                // row toggled in the embedded field settings form. Setting DialogResult closes the
                // modal dialog with OK.
                driveways.Answer(form => form.Text == "Driveway Defaults", form =>
                {
                    var grid = Field<PropertyGrid>(form, "_SmartPropertyGrid");
                    Edit(grid, "Permit No.", "P-DEFAULT");
                    Pick(driveways, grid, "Drive Type", "Commercial");
                    Field<CheckBox>(form, "_UseDefaultsCheckBox").Checked = true;
                    Toggle(Field<PropertyGrid>(Field<object>(form, "_FieldSettingsForm"), "_SmartPropertyGrid"), "Parcel Number");
                    form.DialogResult = DialogResult.OK;
                });
                Field<ToolStripMenuItem>(driveways.Main, "_DefaultsDrivewayMenuItem").PerformClick();
                Application.DoEvents();

                // Loading from the settings path checks that the choices were written out, not
                // only held in memory.
                var kept = LDCSettings.Load(LDCManager.SettingsPath);
                Assert.True(kept.UseDrivewayDefaults);
                Assert.Equal("P-DEFAULT", kept.DrivewayDefault.PermitNumber);
                Assert.Equal(!parcelShown, kept.DrivewayFields.ParcelNumber);

                driveways.GpsAt(Convert.ToInt32(Scalar(driveways.Db, "SELECT FWSegID FROM Driveway WHERE ID = 3")), 0.5);
                driveways.AnswerMapPoint();
                // OnKeyDown is protected, so Ctrl+A is delivered by reflection with the module
                // window focused; the map point responder answers the dialog that the add opens.
                driveways.Window.Focus();
                driveways.Main.GetType().GetMethod("OnKeyDown", Any).Invoke(driveways.Main, new object[] { new KeyEventArgs(Keys.Control | Keys.A) });
                Application.DoEvents();

                Assert.Empty(driveways.Errors);
                var reopened = new SQLiteConnectionInfo(driveways.Db.Database);
                // Exactly one driveway above the sample IDs must carry the default permit and
                // drive type, which shows the defaults reached the Ctrl+A add.
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM Driveway WHERE ID > 3 AND PermitNum = 'P-DEFAULT' AND DriveType = 2"));
            }
        }
        [Fact]
        public void DrivewayEditWithItsCustomFieldIsSaved()
        {
            using (var driveways = Driveways())
            {
                // The custom column is defined before the driveway is selected, so the custom
                // fields form shows a row for it.
                DefineCustomField(VELVATEC.Roadsoft.Driveway.OM.DrivewayCustomFieldsApp.DBContext.DrivewayCustomFields, "Inspector");
                driveways.Select(RoadsoftLayerType.Driveway, 2);
                // The Name row and the drive type are edited in the driveway form and Inspector in
                // the custom fields form; a single save must write all of them.
                Edit(Field<PropertyGrid>(driveways.Get<object>("_DrivewayForm"), "_SmartPropertyGrid"), "Name", "Smith farm lane");
                Pick(driveways, Field<PropertyGrid>(driveways.Get<object>("_DrivewayForm"), "_SmartPropertyGrid"), "Drive Type", "Field entrance");
                Edit(Field<PropertyGrid>(driveways.Get<object>("_CustomFieldsForm"), "_SmartPropertyGrid"), "Inspector", "J. Doe");
                driveways.Click("SaveButton_Click");

                Assert.Empty(driveways.Errors);
                var reopened = new SQLiteConnectionInfo(driveways.Db.Database);
                // The Name row is stored in the sDesc column.
                Assert.Equal("Smith farm lane", Scalar(reopened, "SELECT sDesc FROM Driveway WHERE ID = 2"));
                Assert.Equal(3, Count(reopened, "SELECT DriveType FROM Driveway WHERE ID = 2"));
                Assert.Equal(1, Count(reopened, "SELECT IsUpdated FROM Driveway WHERE ID = 2"));
                Assert.Equal("J. Doe", Scalar(reopened, "SELECT Inspector FROM [dbo.DrivewayCustomFields] WHERE ID = 2"));
            }
        }
        [Fact]
        public void CulvertWaterwayAndScheduledMaintenanceAreEditedFromTheCulvertForm()
        {
            using (var culverts = Culverts())
            {
                culverts.Select(RoadsoftLayerType.Culvert, 1);
                var form = culverts.Get<object>("_CulvertForm");
                var grid = Field<PropertyGrid>(form, "_SmartPropertyGrid");
                // The waterway list is driven from its responder: New, Edit, New, Delete, then OK,
                // posted so they run inside the list's loop. Each New and Edit opens an input box
                // and Delete opens a confirmation, answered below in that order.
                culverts.Answer(list =>
                {
                    if (list.GetType().Name != "WaterwayListForm")
                        return false;
                    list.BeginInvoke((Action)(() =>
                    {
                        foreach (var button in new[] { "_NewButton_Click", "_EditButton_Click", "_NewButton_Click", "_DeleteButton_Click", "_OKButton_Click" })
                            Click(list, button);
                    }));
                    return true;
                });
                // Traced: the first New adds Mill Creek, Edit renames it to Mill Creek Drain, the
                // second New adds Old Ditch, and Delete answered Yes removes it. Only the renamed
                // entry remains, which the assertion checks.
                culverts.Answer(Typed("Mill Creek"));
                culverts.Answer(Typed("Mill Creek Drain"));
                culverts.Answer(Typed("Old Ditch"));
                culverts.Answer(DialogResult.Yes);
                ClickRow(form, "_CulvertSmartPropertyGrid_HyperLinkPropertyClicked", "Add/Edit Waterway...");

                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                // The renamed entry's ID is read back and set as this culvert's Waterway through
                // its lookup.
                short drain = Convert.ToInt16(Scalar(reopened, "SELECT ID FROM CULV_Water WHERE Name = 'Mill Creek Drain'"));
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM CULV_Water WHERE Name IN ('Mill Creek', 'Old Ditch')"));
                Edit(grid, "Waterway", VELVATEC.Roadsoft.Culvert.OM.PCL.Lookups.WaterwayLookup.GetByID(drain));

                // The scheduled-maintenance dialog opens from the Year row's button and saves a
                // year and activity 1.
                culverts.Answer(Filled("Edit Scheduled Maintenance/Inspection Activity", scheduled =>
                {
                    Edit(scheduled, "Year", 2027);
                    Edit(scheduled, "Activity", CulvertActivity(1));
                }));
                ClickRow(form, "_SmartPropertyGrid_PropertyButtonClicked", "Year");

                Assert.Empty(culverts.Errors);
                Assert.Equal(drain, Convert.ToInt16(Scalar(reopened, "SELECT Waterway FROM Culvert WHERE ID = 1")));
                // Setting the schedule must also set IsUpdated on the culvert.
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM Culvert WHERE ID = 1 AND SMYear = 2027 AND SMActivity = 1 AND IsUpdated = 1"));

                // A button on another row must leave the schedule as it was, so SMYear is checked
                // again afterwards.
                ClickRow(form, "_SmartPropertyGrid_PropertyButtonClicked", "Milepoint");
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM Culvert WHERE ID = 1 AND SMYear = 2027"));

                // This responder takes the next form of any kind and posts a click on its Apply
                // Activity hyperlink. The two questions that follow are answered Yes, then No, and
                // the resulting Add Maintenance dialog is filled and saved.
                culverts.Answer(scheduled =>
                {
                    scheduled.BeginInvoke((Action)(() => ClickRow(scheduled, "_SmartPropertyGrid_HyperLinkPropertyClicked", "Apply Activity...")));
                    return true;
                });
                culverts.Answer(DialogResult.Yes);
                culverts.Answer(DialogResult.No);
                culverts.Answer(Filled("Add Maintenance", MaintenanceKind));
                ClickRow(form, "_SmartPropertyGrid_PropertyButtonClicked", "Year");

                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Maint WHERE CulvertID = 1 AND Activity = 1"));
                // Applying the activity must leave a maintenance row with activity 1 and clear
                // SMYear to 0.
                Assert.Equal(0, Count(reopened, "SELECT SMYear FROM Culvert WHERE ID = 1"));
            }
        }
        [Fact]
        public void CulvertRatingIsAddedEditedAndDeleted()
        {
            using (var culverts = Culverts())
            {
                culverts.Select(RoadsoftLayerType.Culvert, 2);
                // The rating form is found among the docked forms in the private _Forms array by
                // its type name.
                var ratings = culverts.Get<DockContent[]>("_Forms").First(f => f.GetType().Name == "RatingForm");
                culverts.Answer(Filled("Add Rating", grid =>
                {
                    Edit(grid, "Channel Rating", VELVATEC.Roadsoft.CulvertChannelWaterwayRatings.Good);
                    Edit(grid, "Waterway Rating", VELVATEC.Roadsoft.CulvertChannelWaterwayRatings.Fair);
                    Edit(grid, "Inspector", "R. Lee");
                }));
                // The add button opens the Add Rating dialog that the responder fills and saves.
                Click(ratings, "_AddRatingButton_Click");

                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Ratings WHERE CulvertID = 2 AND Inspector = 'R. Lee'"));

                culverts.Answer(Filled("Edit Rating", grid => Edit(grid, "Inspector", "R. Lee Jr.")));
                // Editing opens from the Inspector row's button; deleting uses the hyperlink with
                // a Yes confirmation and must leave no ratings for culvert 2.
                ClickRow(ratings, "_SmartPropertyGrid_PropertyButtonClicked", "Inspector");
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Ratings WHERE CulvertID = 2 AND Inspector = 'R. Lee Jr.'"));

                culverts.Answer(DialogResult.Yes);
                ClickRow(ratings, "_SmartPropertyGrid_HyperLinkPropertyClicked", "Delete Rating...");
                Assert.Empty(culverts.Errors);
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM CULV_Ratings WHERE CulvertID = 2"));
            }
        }

        [Fact]
        public void CulvertMaintenanceIsAddedEditedAndDeleted()
        {
            using (var culverts = Culverts())
            {
                culverts.Select(RoadsoftLayerType.Culvert, 2);
                var maintenance = culverts.Get<DockContent[]>("_Forms").First(f => f.GetType().Name == "MaintenanceForm");
                culverts.Answer(Filled("Add Maintenance", grid =>
                {
                    Edit(grid, "Activity", CulvertActivity(1));
                    MaintenanceKind(grid);
                    Edit(grid, "Memo", "Cleared debris");
                }));
                // Maintenance follows the same add, edit and delete steps as ratings, through its
                // own handlers and row labels.
                Click(maintenance, "_AddMaintenanceButton_Click");

                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Maint WHERE CulvertID = 2 AND Activity = 1 AND Memo = 'Cleared debris'"));

                culverts.Answer(Filled("Edit Maintenance", grid => Edit(grid, "Memo", "Cleared debris at the inlet")));
                ClickRow(maintenance, "_SmartPropertyGrid_PropertyButtonClicked", "Memo");
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Maint WHERE CulvertID = 2 AND Memo = 'Cleared debris at the inlet'"));

                culverts.Answer(DialogResult.Yes);
                ClickRow(maintenance, "_SmartPropertyGrid_HyperLinkPropertyClicked", "Delete Maintenance...");
                Assert.Empty(culverts.Errors);
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM CULV_Maint WHERE CulvertID = 2"));
            }
        }

        [Fact]
        public void CulvertWorkOrderCompletedOpensItsMaintenanceEntryAndIsDeleted()
        {
            using (var culverts = Culverts())
            {
                culverts.Select(RoadsoftLayerType.Culvert, 3);
                var workOrders = culverts.Get<DockContent[]>("_Forms").First(f => f.GetType().Name == "WorkOrderListForm");
                culverts.Answer(Filled("Add Work Order", grid =>
                {
                    Edit(grid, "Work Order ID", "WO-5");
                    Edit(grid, "Activity", CulvertActivity(2));
                    Edit(grid, "Assigned To", "Road crew 2");
                    Edit(grid, "Short Desc.", "Replace the outlet pipe");
                }));
                // Adding the work order must create its row and one link row in CULV_WOCulv to
                // culvert 3.
                Click(workOrders, "_AddWorkOrderButton_Click");

                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Empty(culverts.Errors);
                // The new work order's ID is found through its user ID and is used for the link
                // check and the later delete check.
                int id = Convert.ToInt32(Scalar(reopened, "SELECT ID FROM CULV_WorkOrder WHERE UserWorkOrderID = 'WO-5'"));
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_WOCulv WHERE WOItemID = @ID AND CulvertID = 3", "@ID", id));

                // Setting Status to Complete in the edit dialog opens an Add Maintenance dialog,
                // which the second responder answers.
                culverts.Answer(Filled("Edit Work Order", grid => Edit(grid, "Status", VELVATEC.Roadsoft.Culvert.OM.PCL.StatusWorkOrder.Complete)));
                culverts.Answer(Filled("Add Maintenance", MaintenanceKind));
                ClickRow(workOrders, "_SmartPropertyGrid_PropertyButtonClicked", "Status");
                Assert.Empty(culverts.Errors);
                // The maintenance row takes the work order's activity and a memo that starts with
                // the work order's user ID.
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Maint WHERE CulvertID = 3 AND Activity = 2 AND Memo LIKE 'Work Order: WO-5%'"));

                culverts.Answer(DialogResult.Yes);
                ClickRow(workOrders, "_SmartPropertyGrid_HyperLinkPropertyClicked", "Delete Work Order...");
                Assert.Empty(culverts.Errors);
                // The deleted work order stays in the table with IsDeleted set to 1.
                Assert.Equal(1, Count(reopened, "SELECT IsDeleted FROM CULV_WorkOrder WHERE ID = @ID", "@ID", id));
            }
        }
        [Fact]
        public void CulvertInspectionIsAddedEditedAndDeleted()
        {
            using (var culverts = Culverts())
            {
                culverts.Select(RoadsoftLayerType.Culvert, 1);
                var inspections = culverts.Get<DockContent[]>("_Forms").First(f => f.GetType().Name == "InspectionListForm");
                // Inspection dialogs save through OkButton_Click, passed as the third argument to
                // Filled.
                culverts.Answer(Filled("Add Inspection", grid =>
                {
                    Edit(grid, "Inspector", "A. Diaz");
                    Edit(grid, "Overall", VELVATEC.Roadsoft.Culvert.OM.PCL.InspectionRating.Fair);
                }, "OkButton_Click"));
                Click(inspections, "_AddInspectionButton_Click");

                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Inspection WHERE CulvertID = 1 AND Inspector = 'A. Diaz' AND VicinityAndAppurtenantStructures = 2"));

                culverts.Answer(Filled("Edit Inspection", grid => Edit(grid, "Memo", "Joint separation at the outlet"), "OkButton_Click"));
                ClickRow(inspections, "_SmartPropertyGrid_PropertyButtonClicked", "Inspector");
                Assert.Empty(culverts.Errors);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM CULV_Inspection WHERE CulvertID = 1 AND Memo = 'Joint separation at the outlet'"));

                culverts.Answer(DialogResult.Yes);
                ClickRow(inspections, "_SmartPropertyGrid_HyperLinkPropertyClicked", "Delete Inspection...");
                Assert.Empty(culverts.Errors);
                Assert.Equal(0, Count(reopened, "SELECT COUNT(*) FROM CULV_Inspection WHERE CulvertID = 1"));
            }
        }

        [Fact]
        public void CulvertInspectionOnADayThatHasOneAtAnotherTimeIsRefused()
        {
            using (var culverts = Culverts())
            {
                // An inspection for culvert 1 is inserted directly at 9:30 today, so an inspection
                // added today falls on the same day at another time.
                DALUtils.Inline.ExecuteNonQuery(culverts.Db, "INSERT INTO CULV_Inspection (ID, CulvertID, InspectionDate) VALUES (1, 1, @Date)", "@Date", DateTime.Today.AddHours(9.5));
                culverts.Select(RoadsoftLayerType.Culvert, 1);
                var inspections = culverts.Get<DockContent[]>("_Forms").First(f => f.GetType().Name == "InspectionListForm");
                // Three responders in turn: the Add Inspection dialog is filled and OK is posted,
                // the next form that is not InspectionAddEditForm is given OK, and the next is
                // answered Cancel.
                culverts.Answer(Filled("Add Inspection", grid => Edit(grid, "Inspector", "A. Diaz"), "OkButton_Click"));
                culverts.Answer(f => f.GetType().Name != "InspectionAddEditForm" && (f.DialogResult = DialogResult.OK) == DialogResult.OK);
                culverts.Answer(DialogResult.Cancel);
                Click(inspections, "_AddInspectionButton_Click");

                Assert.Empty(culverts.Errors);
                // All three recorded entries read Add Inspection, and the count of one shows that
                // only the inserted row remains.
                Assert.Equal(new[] { "Add Inspection", "Add Inspection", "Add Inspection" }, culverts.Shown);
                Assert.Equal(1, Count(new SQLiteConnectionInfo(culverts.Db.Database), "SELECT COUNT(*) FROM CULV_Inspection WHERE CulvertID = 1"));
            }
        }

        [Fact]
        public void CulvertCustomFieldIsSavedWithTheCulvert()
        {
            using (var culverts = Culverts())
            {
                // Defining Outlet Photo Ref creates the column named OutletPhotoRef, which is the
                // name the assertion reads.
                DefineCustomField(VELVATEC.Roadsoft.Culvert.OM.PCL.CulvertCustomFieldsApp.DBContext.CulvertCustomFields, "Outlet Photo Ref");
                culverts.Select(RoadsoftLayerType.Culvert, 3);
                var customFields = culverts.Get<DockContent[]>("_Forms").OfType<CustomFieldsForm>().Single();
                // PopulateData is called directly and the queue is drained, so the grid holds a
                // row for the new field before it is edited.
                Call(customFields, "PopulateData");
                Application.DoEvents();
                Edit(customFields.PropertyGrid, "Outlet Photo Ref", "IMG-0042");
                culverts.Click("SaveButton_Click");

                Assert.Empty(culverts.Errors);
                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Equal("IMG-0042", Scalar(reopened, "SELECT OutletPhotoRef FROM [dbo.CulvertCustomFields] WHERE ID = 3"));
                // A GUID in hyphenated text form is 36 characters long (32 hex digits and 4
                // hyphens), so the save must have stored one for the row.
                Assert.Equal(36, Scalar(reopened, "SELECT Guid FROM [dbo.CulvertCustomFields] WHERE ID = 3")?.ToString().Length);
            }
        }

        [Fact]
        public void CulvertDefaultsAndFieldVisibilityFromTheDefaultsCommandAreKeptAndGiveANewCulvertItsValues()
        {
            using (var culverts = Culverts())
            {
                // Read before the toggle, as in the driveway defaults test, so the assertion holds
                // whatever the starting state.
                bool memoShown = culverts.Manager.Settings.CulvertFields.Memo;
                culverts.Answer(form =>
                {
                    // Only the defaults dock parent is answered; its embedded defaults form is
                    // saved with its own button before the Memo row is toggled in the field
                    // settings form.
                    if (!(form is CulvertDefaultsFormDockParent))
                        return false;
                    var defaults = Field<object>(form, "_CulvertDefaultsForm");
                    var grid = Field<PropertyGrid>(defaults, "_SmartPropertyGrid");
                    Edit(grid, "UseDefaults", true);
                    Edit(grid, "Description", "Default pipe");
                    Click(defaults, "SaveButton_Click");
                    Toggle(Field<PropertyGrid>(Field<object>(form, "_CulvertFieldSettingsForm"), "_SmartPropertyGrid"), "Memo");
                    form.DialogResult = DialogResult.OK;
                    return true;
                });
                Field<ToolStripMenuItem>(culverts.Main, "_DefaultsCulvertMenuItem").PerformClick();
                Application.DoEvents();

                Assert.Empty(culverts.Errors);
                Assert.Equal(!memoShown, LDCSettings.Load(LDCManager.SettingsPath).CulvertFields.Memo);
                culverts.GpsAt(Convert.ToInt32(Scalar(culverts.Db, "SELECT FWSegID FROM Culvert WHERE ID = 2")), 0.5);
                culverts.AnswerMapPoint();
                culverts.Click("AddButton_Click");

                Assert.Empty(culverts.Errors);
                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                // A culvert added after the defaults were saved must get the default description.
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM Culvert WHERE ID > 3 AND sDesc = 'Default pipe'"));
            }
        }
        [Fact]
        public void CulvertWindowRefusesAnAddWithoutARoadAndKeepsWhatTheUserDeclines()
        {
            using (var culverts = Culverts())
            {
                long before = Count(culverts.Db, "SELECT COUNT(*) FROM Culvert");
                // With no GPS point set, Add must not insert a row.
                culverts.Click("AddButton_Click");
                Assert.Equal(before, Count(culverts.Db, "SELECT COUNT(*) FROM Culvert"));

                culverts.GpsAt(Convert.ToInt32(Scalar(culverts.Db, "SELECT FWSegID FROM Culvert WHERE ID = 1")), 0.5);
                // This responder sets Cancel on the form and answers only a MapPointEdit, so the
                // add stops at the map point step.
                culverts.Answer(f => { f.DialogResult = DialogResult.Cancel; return f is MapPointEdit; });
                culverts.Click("AddButton_Click");
                Assert.Equal(before, Count(culverts.Db, "SELECT COUNT(*) FROM Culvert"));

                culverts.Select(RoadsoftLayerType.Culvert, 1);
                // Declining the delete prompt must keep culvert 1 as the current culvert and leave
                // it undeleted.
                culverts.Answer(DialogResult.No);
                culverts.Click("CulvertForm_DeleteRequest");
                Assert.Equal(1, culverts.Get<CulvertDataManager>("_CulvertDataManager").CurrentCulvert?.ID);

                Assert.Empty(culverts.Errors);
                var reopened = new SQLiteConnectionInfo(culverts.Db.Database);
                Assert.Equal(1, Count(reopened, "SELECT COUNT(*) FROM Culvert WHERE ID = 1 AND IsDeleted = 0"));
            }
        }
    }
}
