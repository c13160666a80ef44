using System;
using System.Windows.Forms;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.Utils;
using DALRINOR.SmartPropertyGrid;
using VELVATEC.Roadsoft.Shared;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace DALRINOR.Common.WinForms.EntityMirroring
{
    /// <summary>
    /// Edits the default values new assets of a module start with (<see cref="IDefaultableType.Defaults"/>) in a
    /// property grid. Save keeps the edits (a stored defaults object is saved to its table), Cancel undoes them.
    /// </summary>
    public class DefaultValuesDockContent : RSLDCBaseDockableForm
    {
        private readonly PropertyGrid _Grid = new PropertyGrid { Dock = DockStyle.Fill };
        private object _Defaultable;

        public DefaultValuesDockContent()
        {
            Text = "Default Values";
            Width = 420;
            Height = 520;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            _Grid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);

            var save = new Button { Text = "Save", AutoSize = true };
            var cancel = new Button { Text = "Cancel", AutoSize = true };
            save.Click += (sender, args) => Close(DialogResult.OK);
            cancel.Click += (sender, args) => Close(DialogResult.Cancel);
            // Right-to-left flow puts Cancel at the right edge with Save to its left.
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Bottom, Controls = { cancel, save } };
            Controls.Add(_Grid);
            Controls.Add(buttons);
            // Escape clicks Cancel, so it undoes edits the same way the button does.
            CancelButton = cancel;
        }

        /// <summary>The defaults object to edit.</summary>
        public object Defaultable
        {
            get { return _Defaultable; }
            set
            {
                _Defaultable = value;
                // The grid is cleared even for null, so a null value leaves an empty grid.
                _Grid.Clear();
                if (value == null)
                    return;
                (value as IDatabaseEntity)?.DatabaseStateInitialized();
                _Grid.BuildFromModel(value.GetType().BuildModelForView(), value, true);
            }
        }

        private void Close(DialogResult result)
        {
            try
            {
                // An object that is not an IDatabaseEntity is neither saved nor undone; the form
                // just closes. Closing from the title bar bypasses this method, so neither Save
                // nor Undo runs then.
                if (_Defaultable is IDatabaseEntity entity)
                {
                    if (result == DialogResult.OK)
                        entity.Save();
                    else
                        entity.Undo();
                }
                DialogResult = result;
                Close();
            }
            catch (Exception exception)
            {
                // If Save or Undo throws, the error is shown and the form stays open, with
                // DialogResult not yet set.
                CommonUtils.DisplayException(exception, this);
            }
        }
    }
}
