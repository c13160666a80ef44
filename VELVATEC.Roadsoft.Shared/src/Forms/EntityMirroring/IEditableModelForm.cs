using System;
using DALRINOR.Entity;
using DALRINOR.Entity.Storage;

namespace VELVATEC.Roadsoft.Shared.Forms.EntityMirroring
{
    /// <summary>
    /// Interface for a form editing an IHaveModel form.
    /// </summary>
    public interface IEditableModelForm
    {
        /// <summary>
        /// Event fired whenever a model value is created by our form.
        /// </summary>
        event EventHandler<ModelEventArgs> ModelCreated;

        /// <summary>
        /// Event fired whenever the model is saved.
        /// </summary>
        event EventHandler<ModelEventArgs> ModelSaved;

        /// <summary>
        /// Event fired when the model is deleted.
        /// </summary>
        event EventHandler<ModelEventArgs> ModelDeleted;

        /// <summary>
        /// Event fired whenever a lookup edit is requested by an action on the UI.
        /// Other code should respond to this request to display the lookup edit UI.
        /// And finally tell us what entity that was edited or if it was canceled.
        /// </summary>
        event EventHandler<LookupEditEventArgs> LookupEditRequested;
    }
}
