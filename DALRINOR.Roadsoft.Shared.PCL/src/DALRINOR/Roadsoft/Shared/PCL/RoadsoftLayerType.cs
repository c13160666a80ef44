using System;
using System.Collections.Generic;
using System.Linq;

namespace DALRINOR.Roadsoft.Shared.PCL
{
    /// <summary>
    /// A map layer of the program. The built-in layers are listed in Modules from the start;
    /// entity-mirror layers are added at run time from [dbo.zlk_Modules] and [dbo.zlkMap_LayerDefaults].
    /// Two instances are equal when their IDs are.
    /// </summary>
    public class RoadsoftLayerType : IEquatable<RoadsoftLayerType>
    {
        /// <summary>
        /// Each Builtin call adds its layer to Modules in declaration order. Modules creates its
        /// list lazily because _Modules is declared below these fields: an initializer on it would
        /// run after them and replace the filled list.
        /// </summary>
        public static readonly RoadsoftLayerType Unknown = Builtin(0, "Unknown", "Unknown Layer", null);
        public static readonly RoadsoftLayerType City = Builtin(2, "City", "City Layer", "TTK_City");
        public static readonly RoadsoftLayerType Culvert = Builtin(5, "Culvert", "Culvert Layer", "TTK_Culvert");
        public static readonly RoadsoftLayerType Driveway = Builtin(6, "Driveway", "Driveway Layer", "TTK_Driveway");
        /// <summary>
        /// A legacy name is given only where it differs from Name; otherwise Name is used, e.g.
        /// City gives "City" and Guardrail gives "Grail".
        /// </summary>
        public static readonly RoadsoftLayerType Guardrail = Builtin(7, "Guardrail", "Guardrail Layer", "TTK_Grail", "Grail");
        public static readonly RoadsoftLayerType LinearPavementMarking = Builtin(11, "LinearPavementMarking", "Linear Pavement Marking Layer", "TTK_PMarkL", "PMarkL");
        public static readonly RoadsoftLayerType PointPavementMarking = Builtin(14, "PointPavementMarking", "Point Pavement Marking Layer", "TTK_PMarkP", "PMarkP");
        public static readonly RoadsoftLayerType Road = Builtin(17, "Road", "Road Layer", "TTK_RptSeg", "RptSeg");
        public static readonly RoadsoftLayerType Sidewalk = Builtin(19, "Sidewalk", "Sidewalk", "TTK_Sidewalk");
        public static readonly RoadsoftLayerType Sign = Builtin(20, "Sign", "Sign", "TTK_Sign");
        public static readonly RoadsoftLayerType Township = Builtin(21, "Township", "Township", "TTK_Township");
        public static readonly RoadsoftLayerType FrameworkSegment = Builtin(23, "FrameworkSegment", "Framework Segment Layer", "TTK_FWSeg", "FWSeg");
        public static readonly RoadsoftLayerType TrafficCount = Builtin(27, "TrafficCount", "Traffic Count", "TTK_TrafficCount");
        public static readonly RoadsoftLayerType Generic = Builtin(29, "Generic", "Generic", null);
        public static readonly RoadsoftLayerType URCISample = Builtin(31, "URCISample", "URCI Sample", "TTK_URCI");
        public static readonly RoadsoftLayerType MapAnnotation = Builtin(39, "MapAnnotation", "Map Annotation Layer", "TTK_MapAnnotation");

        private static List<RoadsoftLayerType> _Modules;

        /// <summary>
        /// Equality and the hash use ID alone, so ID must not change while the instance is held in
        /// a hash set or used as a dictionary key.
        /// </summary>
        public short ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string TatukLayerName { get; set; }
        public string LegacyName { get; set; }
        public bool IsEntityMirrorModule { get; set; }

        /// <summary>
        /// Every known layer: the built-in ones, then those registered at run time.
        /// </summary>
        public static List<RoadsoftLayerType> Modules => _Modules ?? (_Modules = new List<RoadsoftLayerType>());

        private static RoadsoftLayerType Builtin(short id, string name, string description, string tatukLayerName, string legacyName = null)
        {
            var layer = new RoadsoftLayerType
            {
                ID = id,
                Name = name,
                Description = description,
                TatukLayerName = tatukLayerName,
                LegacyName = legacyName ?? name
            };
            Modules.Add(layer);
            return layer;
        }

        public bool Equals(RoadsoftLayerType other)
        {
            // A null argument is never equal. Name and the other members are ignored, so a cast
            // placeholder equals the registered layer with the same ID.
            return !ReferenceEquals(other, null) && other.ID == ID;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RoadsoftLayerType);
        }

        public override int GetHashCode()
        {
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
        public static explicit operator RoadsoftLayerType(int id)
        {
            // A placeholder is created on each call and is never added to Modules. In an unchecked
            // context the short cast wraps: 40000 gives ID -25536, while Name stays "40000", and
            // the lookup never matches it.
            return Modules.FirstOrDefault(item => item.ID == id) ?? new RoadsoftLayerType { ID = (short)id, Name = id.ToString() };
        }

        public static explicit operator RoadsoftLayerType(short id)
        {
            return ((RoadsoftLayerType)(int)id);
        }

        public static explicit operator int(RoadsoftLayerType value)
        {
            // A null value throws.
            return value.ID;
        }

        public static explicit operator short(RoadsoftLayerType value)
        {
            return value.ID;
        }

        public static bool operator ==(RoadsoftLayerType left, RoadsoftLayerType right)
        {
            // Handles null on either side without calling Equals on a null instance.
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(RoadsoftLayerType left, RoadsoftLayerType right)
        {
            return !(left == right);
        }
    }
}
