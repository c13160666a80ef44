using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Roadsoft.Shared.PCL.EntityMirroring
{
    /// <summary>
    /// What kind of related model a type is, for the lists shown beside an asset.
    /// </summary>
    public static class RoadsoftTypeExtensions
    {
        /// <summary>
        /// Whether the type, or the item type of a collection type, is an activity of an asset.
        /// </summary>
        public static bool IsRoadsoftActivityTypeOrCollection(this Type type)
        {
            // The open generic types match any type arguments.
            var itemType = ItemType(type);
            return ImplementsGeneric(itemType, typeof(IRoadsoftActivity<>))
                   || DerivesFromGeneric(itemType, typeof(InspectionBase<,>))
                   || DerivesFromGeneric(itemType, typeof(WorkOrderBase<>));
        }

        /// <summary>
        /// Takes a TypeInfo, unlike the other checks, and looks through collection types the same
        /// way.
        /// </summary>
        public static bool IsRoadsoftWorkOrderType(this TypeInfo type)
        {
            return DerivesFromGeneric(ItemType(type.AsType()), typeof(WorkOrderBase<>));
        }

        public static bool IsRoadsoftSubAssetType(this Type type)
        {
            return ImplementsGeneric(ItemType(type), typeof(IRoadsoftSubAsset<>));
        }

        private static Type ItemType(Type type)
        {
            // Only generic collection types give their first type argument, e.g. List<Sign> gives
            // Sign and Dictionary<K, V> gives K. Arrays and non-generic types are returned
            // unchanged.
            if (type != typeof(string) && type.GetTypeInfo().IsGenericType
                && type.GetTypeInfo().ImplementedInterfaces.Any(i => i.GetTypeInfo().IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)))
            {
                return type.GenericTypeArguments[0];
            }
            return type;
        }

        private static bool ImplementsGeneric(Type type, Type genericInterface)
        {
            // ImplementedInterfaces includes interfaces inherited from base types.
            return type.GetTypeInfo().ImplementedInterfaces.Any(i => i.GetTypeInfo().IsGenericType && i.GetGenericTypeDefinition() == genericInterface);
        }

        private static bool DerivesFromGeneric(Type type, Type genericBase)
        {
            // The type itself is checked first, then each base class up to object. Interfaces are
            // not walked.
            for (var current = type; current != null && current != typeof(object); current = current.GetTypeInfo().BaseType)
            {
                if (current.GetTypeInfo().IsGenericType && current.GetGenericTypeDefinition() == genericBase)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
