using System;
using System.Windows.Forms;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.Entity.View.WinForms;
using DALRINOR.Roadsoft.Sidewalk.OM.PCL;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared;
using VisualHint.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace DALRINOR.LDC.Sidewalk.Forms
{
    /// <summary>
    /// The fields of the current sidewalk, edited in a property grid; the module's Save button stores them.
    /// With write permission a link deletes the sidewalk and its map line.
    /// </summary>
    public class SidewalkForm : BindingDockContent
    {
        /// <summary>
        /// Only the link row with this Id triggers the delete in the click handler.
        /// </summary>
        private const int DeleteSidewalkID = -1;

        private readonly SidewalkApp _App;
        private readonly PropertyGrid _Grid = new PropertyGrid { Dock = DockStyle.Fill };

        public SidewalkForm(SidewalkApp app) : base(null)
        {
            _App = app;
            Text = TabText = "Sidewalk";
            CloseButtonVisible = false;
            _Grid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
            _Grid.HyperLinkPropertyClicked += Grid_HyperLinkPropertyClicked;
            Controls.Add(_Grid);
            BindingContextChanged += (sender, args) => ShowSidewalk(BindingContext as SidewalkModel);
        }

        public ModulePermissions Permissions { get; set; }

        private void ShowSidewalk(SidewalkModel sidewalk)
        {
            _Grid.Clear();
            if (sidewalk == null)
                return;
            _Grid.BuildFromModel(typeof(SidewalkModel).BuildModelForView(), sidewalk, true);
            // The delete link is offered only with write permission.
            if (Permissions == ModulePermissions.ReadWrite)
                _Grid.AppendHyperLinkProperty(_Grid.FirstProperty, DeleteSidewalkID, "Delete Sidewalk...", "Delete the sidewalk and its line on the map.");
            // Without write permission the whole grid is disabled, so the fields can be read but
            // not changed.
            _Grid.Enabled = Permissions == ModulePermissions.ReadWrite;
        }

        private void Grid_HyperLinkPropertyClicked(object sender, PropertyHyperLinkClickedEventArgs e)
        {
            try
            {
                var data = _App.DataManager;
                // Other link rows are ignored; nothing is deleted without a current sidewalk and a
                // Yes from the user.
                if (e.PropertyEnum.Property.Id != DeleteSidewalkID || data.CurrentSidewalk == null
                    || MessageBox.Show("Delete Sidewalk?", "Delete Sidewalk", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;
                // The UID is read before the record is deleted, because the following data.Delete
                // call needs it.
                int uid = data.CurrentItem.UID;
                data.CurrentSidewalk.Delete();
                data.Delete(uid);
                // Clearing the binding context empties the grid through ShowSidewalk(null).
                BindingContext = null;
            }
            catch (Exception exception)
            {
                // Failures are shown to the user instead of leaving the event handler.
                exception.DisplayException(this);
            }
        }
    }
}
