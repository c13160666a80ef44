using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Entity.View.WinForms;
using DALRINOR.Roadsoft.Sidewalk.OM.PCL;

namespace DALRINOR.LDC.Sidewalk.Forms
{
    /// <summary>
    /// The obstructions of the current sidewalk: added from the obstruction lookup, removed, and the lookup's values edited.
    /// </summary>
    public class ObstructionForm : BindingDockContent
    {
        private readonly SidewalkApp _App;
        private readonly ListBox _List = new ListBox { Dock = DockStyle.Fill, DisplayMember = "DisplayValue" };
        private readonly ComboBox _Values = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top, DisplayMember = "Description" };
        private readonly Button _AddButton = new Button { Text = "Add", AutoSize = true };
        private readonly Button _RemoveButton = new Button { Text = "Remove", AutoSize = true };
        private readonly Button _EditListButton = new Button { Text = "Edit List...", AutoSize = true };

        public ObstructionForm(SidewalkApp app) : base(null)
        {
            _App = app;
            Text = TabText = "Obstructions";
            CloseButtonVisible = false;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, Controls = { _AddButton, _RemoveButton, _EditListButton } };
            Controls.Add(_List);
            Controls.Add(buttons);
            Controls.Add(_Values);
            _AddButton.Click += (sender, args) => AddObstruction();
            _RemoveButton.Click += (sender, args) => RemoveObstruction();
            _EditListButton.Click += (sender, args) =>
            {
                // The values are reloaded once RequestLookupEditor returns, so edits to the lookup
                // show in the drop-down.
                Lookups.Instance.RequestLookupEditor("ObstructionLookup");
                LoadValues();
            };
            // A new current sidewalk is bound through the binding context, so the list is reloaded
            // each time it changes.
            BindingContextChanged += (sender, args) => LoadObstructions();
            Load += (sender, args) => LoadValues();
        }

        private SidewalkModel Sidewalk => BindingContext as SidewalkModel;

        private void LoadValues()
        {
            // An array is taken, so the drop-down shows the lookup as it was at this call.
            _Values.DataSource = ((Lookup<ObstructionLookupValue>)Lookups.ObstructionLookup).ToArray();
        }

        private void LoadObstructions()
        {
            _List.Items.Clear();
            // A sidewalk not yet saved (ID 0 or less) has no ID to attach obstructions to, so the
            // list stays empty and Add and Remove are disabled.
            bool enabled = Sidewalk != null && Sidewalk.ID > 0;
            _AddButton.Enabled = _RemoveButton.Enabled = enabled;
            if (!enabled)
                return;
            var set = App.OM.ObstructionDBSet;
            // Soft-deleted rows (IsDeleted 1) are left out; a NULL IsDeleted counts as not
            // deleted. The ID goes in as a parameter.
            var table = DALUtils.Inline.GetDataTable(set.ConnectionProvider, set.SelectString + " WHERE SidewalkID = @id AND IFNULL(IsDeleted, 0) <> 1", "@id", Sidewalk.ID);
            foreach (var row in table.Rows.Cast<DataRow>())
            {
                var obstruction = set.ToEntity(row, false);
                obstruction.DatabaseStateInitialized();
                _List.Items.Add(obstruction);
            }
        }

        private void AddObstruction()
        {
            // Nothing is added without a chosen lookup value and a current sidewalk.
            if (!(_Values.SelectedItem is ObstructionLookupValue value) || Sidewalk == null)
                return;
            var obstruction = new Obstruction { SidewalkID = Sidewalk.ID, ObstructionID = value.ID };
            obstruction.Save();
            // After each change the feature is updated and the list is read back from the
            // database, so it shows the stored rows.
            _App.DataManager.UpdateFeature();
            LoadObstructions();
        }

        private void RemoveObstruction()
        {
            if (!(_List.SelectedItem is Obstruction obstruction))
                return;
            obstruction.Delete();
            _App.DataManager.UpdateFeature();
            LoadObstructions();
        }
    }
}
