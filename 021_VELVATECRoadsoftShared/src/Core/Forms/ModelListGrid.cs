using System;
using System.Collections.Generic;
using DALRINOR.Common.PCL;
using DALRINOR.Common.DB.PCL;
using DALRINOR.SmartPropertyGrid;
using VisualHint.SmartPropertyGrid;

namespace VELVATEC.Roadsoft.Shared.Forms.EntityMirroring
{
    /// <summary>
    /// Fills the grid of a model list: one root category per model (its rows as the model's attributes describe
    /// them, custom fields last), each root mapped to its model so an edit button on any row finds the model.
    /// </summary>
    internal static class ModelListGrid
    {
        public static void Build<T>(PropertyGrid grid, DynamicPropertyListBase list, IEnumerable<T> models, Dictionary<Property, T> rootModels,
            Action<IInstanceDataEntity> addInstanceDataAwareness)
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
                    if (root.Property != null)
                        rootModels[root.Property] = model;
                }
            }
            finally
            {
                grid.EndUpdate();
            }
        }
    }
}
