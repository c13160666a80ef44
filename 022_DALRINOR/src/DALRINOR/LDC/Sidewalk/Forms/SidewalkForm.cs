using System.Windows.Forms;
using DALRINOR.Common.PCL;
using DALRINOR.Entity.View.WinForms;
using DALRINOR.Roadsoft.Sidewalk.OM.PCL;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace DALRINOR.LDC.Sidewalk.Forms
{
    /// <summary>
    /// The fields of the current sidewalk, edited in a property grid; the module's Save button stores them.
    /// </summary>
    public class SidewalkForm : BindingDockContent
    {
        private readonly SidewalkApp _App;
        private readonly PropertyGrid _Grid = new PropertyGrid { Dock = DockStyle.Fill };

        public SidewalkForm(SidewalkApp app) : base(null)
        {
            _App = app;
            Text = TabText = "Sidewalk";
            CloseButtonVisible = false;
            _Grid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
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
            _Grid.Enabled = Permissions == ModulePermissions.ReadWrite;
        }
    }
}
