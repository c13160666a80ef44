/*
 * Uses reflection to find the activity-typed properties of an asset type and to build a list pane
 * for each one. ActivitiesOnAsset selects the matching properties. GetActivityConstructor resolves
 * the activity element type and closes the generic CreateActivityContent factory over it.
 * MakeActivityContent invokes that factory, then wires the pane's model events to database saves
 * and deletes.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.Extensions;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using VELVATEC.Roadsoft.Shared.Forms;

namespace VELVATEC.Roadsoft.Shared.Forms
{
	[Obsolete]
	public static class HelperExtensions
	{
		public static List<PropertyInfo> ActivitiesOnAsset(Type shapeAssetType)
		{
			var props = new List<PropertyInfo>();
			// Only readable properties are kept, because a chosen property's value is later read
			// from the bound entity with GetValue.
			foreach (var propertyInfo in shapeAssetType.GetProperties().Where(prop => prop.CanRead))
			{
				Type type = propertyInfo.PropertyType;
				if (type.IsGenericTypeDefinition)
				{
					type = type.GenericTypeArguments[0];
				}
				else if (propertyInfo.PropertyType.GenericTypeArguments.Any())
				{
					type = propertyInfo.PropertyType.GenericTypeArguments[0];
				}
				if (type.IsRoadsoftActivityTypeOrCollection())
				{
					props.Add(propertyInfo);
				}
			}
			return props;
		}
		public static MethodInfo GetActivityConstructor(PropertyInfo activity, out Type type)
		{
			type = null;
			// A property whose type itself implements IRoadsoftActivity<> is used as is. Otherwise
			// the first generic argument is taken, so a collection of X yields X. If neither case
			// holds, type stays null.
			if (activity.PropertyType.GetInterfaces().Any(face => face.IsGenericType && face.GetGenericTypeDefinition() == typeof(IRoadsoftActivity<>)))
			{
				type = activity.PropertyType;
			}
			else if (activity.PropertyType.IsConstructedGenericType)
			{
				type = activity.PropertyType.GenericTypeArguments[0];
			}

			// Selects the two-parameter CreateActivityContent overload by name and closes it over
			// the resolved type.
			return typeof(ModelListContentBase).GetMethods().First(_ => _.Name == "CreateActivityContent" && _.GetParameters().Length == 2).MakeGenericMethod(type);

		}

		public static ModelListContentBase MakeActivityContent(PropertyInfo activity, IRoadsoftModuleSettings settings, out MethodInfo mi, out Type type)
		{

			mi = GetActivityConstructor(activity, out type);

			ModelListContentBase activityContent = (ModelListContentBase)mi.Invoke(null, new object[] { activity, settings });
			// The tab shows the type's DisplayName attribute when present, or the bare type name
			// otherwise.
			activityContent.TabText = type.GetAttribute<DisplayNameAttribute>()?.DisplayName ?? type.Name;
			activityContent.CloseButtonVisible = false;

			// An edited model is saved itself, while a created model is persisted by saving the
			// parent entity bound to the pane.
			activityContent.ModelSaved += (sender, args) => { var model = args.Model; ((IDatabaseEntity)model).Save(); };

			activityContent.ModelCreated += (sender, args) =>
			{
				var	val = (IList)activity.GetValue(activityContent.BindingContext);
				((IDatabaseEntity)activityContent.BindingContext).Save();
			};
			activityContent.ModelDeleted += (sender, args) =>
			{
				IList val = (IList)activity.GetValue(activityContent.BindingContext);

				// The model's position in the bound collection is looked up so that entry is
				// removed from the list before the entity is deleted from the database.
				int i = val.IndexOf(args.Model);
				var inst = val[i];
				val.RemoveAt(i);
				((IDatabaseEntity)inst).Delete();
			};

			return activityContent;
		}
	}
}
