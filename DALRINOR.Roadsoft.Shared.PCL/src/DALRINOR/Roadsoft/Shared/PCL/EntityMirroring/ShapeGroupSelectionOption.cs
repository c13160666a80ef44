using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// One way of grouping a map selection: the groups (through the entity property named by
    /// PropertyInfo), the shapes in each group, and the group and shape currently selected.
    /// </summary>
    public class ShapeGroupSelectionOption
    {
        public string TabTitle { get; set; }
        public PropertyInfo PropertyInfo { get; set; }
        public ObservableCollection<IShapeGroup> ShapeGroups { get; set; } = new ObservableCollection<IShapeGroup>();

        /// <summary>
        /// The groups that hold shapes, in the order they were first filled.
        /// </summary>
        public ObservableCollection<IShapeGroup> ShapeContainers { get; } = new ObservableCollection<IShapeGroup>();
        public Dictionary<IShapeGroup, ObservableCollection<object>> ShapesInGroup { get; } = new Dictionary<IShapeGroup, ObservableCollection<object>>();

        public IShapeGroup SelectedGroup { get; private set; }
        public object SelectedShape { get; private set; }

        public void AddGroupMember(IShapeGroup group, object shape)
        {
            if (!ShapesInGroup.TryGetValue(group, out var members))
            {
                members = new ObservableCollection<object>();
                ShapesInGroup.Add(group, members);
                ShapeContainers.Add(group);
            }
            if (!members.Contains(shape))
            {
                members.Add(shape);
            }
        }

        /// <summary>
        /// Selects a group and one of its shapes; with no shape given, the group's first shape.
        /// </summary>
        public void UpdateSelection(IShapeGroup group, object shape)
        {
            SelectedGroup = group;
            SelectedShape = shape ?? (group != null && ShapesInGroup.TryGetValue(group, out var members) ? members.FirstOrDefault() : null);
        }
    }
}
