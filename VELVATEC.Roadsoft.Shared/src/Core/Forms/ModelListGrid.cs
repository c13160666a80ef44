using System;
using System.Collections.Generic;
using System.Windows.Input;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Common.DB.PCL;
using DALRINOR.SmartPropertyGrid;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.Shared.Forms.EntityMirroring
{
    /// <summary>
    /// Fills the grid of a model list: one root category per model (its rows as the model's attributes describe
    /// them, custom fields last), each root mapped to its model so an edit button on any row finds the model; given a
    /// delete command, each root ends with a link that runs it for its model.
    /// </summary>
    internal static class ModelListGrid
    {
        public static void Build<T>(PropertyGrid grid, DynamicPropertyListBase list, IEnumerable<T> models, Dictionary<Property, T> rootModels,
            Action<IInstanceDataEntity> addInstanceDataAwareness, Func<T, ICommand> delete = null)
        {
            grid.BeginUpdate();
            try
            {
                grid.Clear();
                rootModels.Clear();
                foreach (T model in models)
                {
                    if (model is IInstanceDataEntity instance)
                        addInstanceDataAwareness(instance);
                    else
                        list.InstanceProperties = null;

                    grid.BuildFromModel(list, model, false);

                    var root = grid.LastProperty;
                    while (root.Parent.Property != null)
                        root = root.Parent;
                    if (root.Property == null)
                        continue;
                    rootModels[root.Property] = model;
                    if (delete != null)
                        grid.AppendHyperLinkProperty(root, 0, "Delete " + typeof(T).DisplayName() + "...").Property.Tag = delete(model);
                }
            }
            finally
            {
                grid.EndUpdate();
            }
        }
    }
}
