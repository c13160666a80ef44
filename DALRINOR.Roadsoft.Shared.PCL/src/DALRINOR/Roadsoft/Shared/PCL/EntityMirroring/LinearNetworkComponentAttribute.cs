using System;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// Names the linear network an entity lies on. Given only a component type, the entity is on
    /// the road network.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class LinearNetworkComponentAttribute : Attribute
    {
        public enum LinearNetworkComponentType
        {
            Nodes,
            Edges
        }

        public LinearNetworkComponentAttribute(int linearNetworkID)
        {
            LinearNetworkID = linearNetworkID;
            ComponentType = LinearNetworkComponentType.Edges;
        }

        public LinearNetworkComponentAttribute(LinearNetworkComponentType componentType)
        {
            LinearNetworkID = RoadsoftNetwork.Road.ID;
            ComponentType = componentType;
        }

        public int LinearNetworkID { get; }
        public LinearNetworkComponentType ComponentType { get; }
    }
}
