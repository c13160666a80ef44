/*
 * Event arguments: one carries any model object, the other carries an entity and whether it is
 * being edited or newly created.
 */
using System;

namespace VELVATEC.Roadsoft.Shared.Forms.EntityMirroring
{
    public class ModelEventArgs : EventArgs
    {
        public object Model { get; }

        public ModelEventArgs(object model)
        {
            Model = model;
        }
    }

    public class CustomEditorEventArgs : EventArgs
    {
        public CustomEditorEventArgs(DALRINOR.Common.DB.PCL.IDatabaseEntity editEntity, EditAction action)
        {
            EditEntity = editEntity;
            Action = action;
        }

        public EditAction Action { get; }

        public DALRINOR.Common.DB.PCL.IDatabaseEntity EditEntity { get; }

        /// <summary>
        /// Tells a custom editor whether EditEntity already exists or is new.
        /// </summary>
        public enum EditAction
        {
            Edit,
            New
        }
    }
}
