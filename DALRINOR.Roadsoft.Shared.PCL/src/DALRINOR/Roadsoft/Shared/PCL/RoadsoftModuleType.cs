using System;
using System.Collections.Generic;
using System.Linq;

namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// A module of the program, tied to its map layer through LayerID. The built-in modules are
    /// listed in Modules from the start; entity-mirror modules are added at run time from
    /// [dbo.zlk_Modules]. Two instances are equal when their IDs are.
    /// </summary>
    public class RoadsoftModuleType : IEquatable<RoadsoftModuleType>
    {
        /// <summary>
        /// Reading RoadsoftLayerType members here runs that class's static initialization first, so
        /// every layer ID is already set. Modules is lazy for the same reason as
        /// RoadsoftLayerType.Modules.
        /// </summary>
        public static readonly RoadsoftModuleType Unspecified = Builtin(-1, "Unspecified", "Unspecified / invalid Modules value.", RoadsoftLayerType.Unknown);
        public static readonly RoadsoftModuleType Culvert = Builtin(3, "Culvert", "Culvert Module", RoadsoftLayerType.Culvert);
        public static readonly RoadsoftModuleType Driveway = Builtin(4, "Driveway", "Driveway Module", RoadsoftLayerType.Driveway);
        public static readonly RoadsoftModuleType Guardrail = Builtin(5, "Guardrail", "Guardrail Module", RoadsoftLayerType.Guardrail);
        public static readonly RoadsoftModuleType LinearPavementMarking = Builtin(7, "LinearPavementMarking", "Linear Pavement Marking Module", RoadsoftLayerType.LinearPavementMarking);
        public static readonly RoadsoftModuleType PointPavementMarking = Builtin(8, "PointPavementMarking", "Point Pavement Marking Module", RoadsoftLayerType.PointPavementMarking);
        public static readonly RoadsoftModuleType Road = Builtin(9, "Road", "Road Module", RoadsoftLayerType.Road);
        public static readonly RoadsoftModuleType Sidewalk = Builtin(10, "Sidewalk", "Sidewalk Module", RoadsoftLayerType.Sidewalk);
        public static readonly RoadsoftModuleType Sign = Builtin(11, "Sign", "Sign Module", RoadsoftLayerType.Sign);
        public static readonly RoadsoftModuleType URCISample = Builtin(22, "URCISample", "URCI Sample Module", RoadsoftLayerType.URCISample);
        public static readonly RoadsoftModuleType MapAnnotation = Builtin(24, "MapAnnotation", "Map Annotation Module", RoadsoftLayerType.MapAnnotation);

        private static List<RoadsoftModuleType> _Modules;

        public short ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Only the ID of the layer is kept. GetLayerForModule looks the layer up again by this ID.
        /// </summary>
        public short LayerID { get; set; }
        public byte[] UserIcon { get; set; }

        public static List<RoadsoftModuleType> Modules => _Modules ?? (_Modules = new List<RoadsoftModuleType>());

        private static RoadsoftModuleType Builtin(short id, string name, string description, RoadsoftLayerType layer)
        {
            var module = new RoadsoftModuleType { ID = id, Name = name, Description = description, LayerID = layer.ID };
            Modules.Add(module);
            return module;
        }

        /// <summary>
        /// The registered layer whose ID is this module's LayerID, or null when none is registered.
        /// </summary>
        public RoadsoftLayerType GetLayerForModule()
        {
            // Searches the current layer list, so a layer registered after this module is still
            // found. With duplicate IDs the first match is returned.
            return RoadsoftLayerType.Modules.FirstOrDefault(layer => layer.ID == LayerID);
        }

        public bool Equals(RoadsoftModuleType other)
        {
            // A null argument is never equal, and only ID is compared.
            return !ReferenceEquals(other, null) && other.ID == ID;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RoadsoftModuleType);
        }

        public override int GetHashCode()
        {
            // ID is settable, so it must not change while the instance is held in a hash set or
            // used as a dictionary key.
            return ID.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Like an enum cast: a registered ID gives the registered instance, any other ID an
        /// instance that carries only the ID.
        /// </summary>
        public static explicit operator RoadsoftModuleType(int id)
        {
            // -1 gives Unspecified. Any other unregistered ID gives a new placeholder on each
            // call, which is never added to Modules. In an unchecked context the short cast wraps
            // values beyond the short range.
            return Modules.FirstOrDefault(item => item.ID == id) ?? new RoadsoftModuleType { ID = (short)id, Name = id.ToString() };
        }

        public static explicit operator RoadsoftModuleType(short id)
        {
            return ((RoadsoftModuleType)(int)id);
        }

        public static explicit operator int(RoadsoftModuleType value)
        {
            // A null value throws.
            return value.ID;
        }

        public static explicit operator short(RoadsoftModuleType value)
        {
            return value.ID;
        }

        public static bool operator ==(RoadsoftModuleType left, RoadsoftModuleType right)
        {
            // Handles null on either side without calling Equals on a null instance.
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(RoadsoftModuleType left, RoadsoftModuleType right)
        {
            return !(left == right);
        }
    }
}
