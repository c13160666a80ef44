/*
 * Base dock pane that lists models, with an Add button above a property grid, plus static
 * factories that build activity or sub-asset panes for a related type. The generic
 * Create...Content methods construct the concrete pane and set its name and icon. The
 * Create...DockContent methods pick that generic factory by reflection for a runtime type, then
 * set the icon, tab text, permissions and settings. Derived panes report user actions through the
 * protected On... methods, which raise the public model and edit-request events for the host to
 * handle.
 */
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Common.Extensions.PCL;
using DALRINOR.Common.PCL;
using DALRINOR.Entity.Storage;
using DALRINOR.Roadsoft.Shared.PCL;
using DALRINOR.Roadsoft.Shared.PCL.EntityMirroring;
using DALRINOR.SmartPropertyGrid;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using VELVATEC.Roadsoft.Shared.Forms.EntityMirroring;

namespace VELVATEC.Roadsoft.Shared.Forms
{
	public partial class ModelListContentBase : RoadsoftBindingDockContent
	{
		/// <summary>
		/// Starting height used until ButtonHeight is assigned; later changes are reported as a
		/// difference from this value.
		/// </summary>
		private int _ButtonHeight = 23;

		public bool ShowEditLink { get; set; } = true;

		public ModelListContentBase()
		{
			// The designer layout must run first, because the add button and grid fields stay null
			// until InitializeComponent creates them.
			InitializeComponent();
			_AddButton.Image = Properties.Resources.add;
			_SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
		}

		protected ModelListContentBase(IRoadsoftModuleSettings settings) : base(settings)
		{
			InitializeComponent();
			_AddButton.Image = Properties.Resources.add;
			_SmartPropertyGrid.SetStyle(SmartPropertyGridExtensions.DALRINORPropertyGridStyle.EditableWithComments);
		}

		public int ButtonHeight
		{
			get { return _ButtonHeight; }
			set
			{
				// Assigning the current value raises nothing. Otherwise ButtonResized receives the
				// signed change, so going from 23 to 30 passes 7.
				if (value != _ButtonHeight)
				{
					int difference = value - _ButtonHeight;
					_ButtonHeight = value;
					ButtonResized?.Invoke(this, difference);
				}
			}
		}

		public bool ShowAddButton
		{
			get { return _AddButton.Visible; }
			set
			{
				_AddButton.Visible = value;
				// The change notification is raised on every assignment, even when visibility does
				// not change.
				OnPropertyChanged("ShowAddButton");
			}
		}

		public bool UseCustomEditor { get; set; }

		protected Button AddButton => _AddButton;

		protected TableLayoutPanel MainPanel => _MainPanel;

		protected VisualHint.SmartPropertyGrid.PropertyGrid SmartPropertyGrid => _SmartPropertyGrid;

		/// <summary>
		/// Joins the form type name, a fixed marker and the model type's full name, so form Foo and
		/// model A.B give FooPropertyConfigA.B.
		/// </summary>
		public static string BuildGridSettingsKey(Type type, Type formType)
		{
			return formType.Name + "PropertyConfig" + type.FullName;
		}

		public static ModelListContent<T> CreateActivityContent<T>(IRelationshipResolver activityCollectionPropertyBinding, IRoadsoftModuleSettings settings) where T : IRoadsoftActivity<T>, new()
		{
			var content = new ActivityContent<T>(activityCollectionPropertyBinding, settings);
			content.Name = typeof(T).DisplayName();
			SetIcon(content, typeof(T));
			return content;
		}

		public static ModelListContentBase CreateActivityDockContent(IRelationshipResolver foreign, ModulePermissions permissions, ICTTSettings settings)
		{
			Type type = foreign.ForeignRelationshipPropertyType;
			// The type is known only at run time, so the generic factory is closed by reflection.
			// MakeGenericMethod throws if the type does not meet the factory's constraints.
			var content = (ModelListContentBase)typeof(ModelListContentBase).GetMethods()
				.First(me => me.Name == "CreateActivityContent" && me.GetParameters().Length == 2)
				.MakeGenericMethod(type)
				.Invoke(null, new object[] { foreign, settings });
			bool isCollection = foreign.IsCollection;
			// The Add button is shown only for collection relationships; a single related activity
			// gets no Add button.
			content.ShowAddButton = isCollection;
			content.Icon = type.GetIcon();
			content.TabText = type.DisplayName();
			content.Permissions = permissions;
			content.Settings = settings;
			content.CloseButtonVisible = false;
			return content;
		}

		public static ModelListContent<T> CreateSubAssetContent<T>(IRelationshipResolver activityCollectionPropertyBinding, IRoadsoftModuleSettings settings) where T : IRoadsoftSubAsset<T>, new()
		{
			var content = new SubAssetContent<T>(activityCollectionPropertyBinding, settings);
			content.Name = typeof(T).DisplayName();
			SetIcon(content, typeof(T));
			return content;
		}

		public static ModelListContentBase CreateSubAssetDockContent(IRelationshipResolver foreign, ModulePermissions permissions, ICTTSettings settings)
		{
			// The sub-asset type comes from the foreign initializer, not from the relationship
			// property type as with activities. ShowAddButton is left at its default here.
			Type type = foreign.ForeignInitializer.Type;
			var content = (ModelListContentBase)typeof(ModelListContentBase).GetMethods()
				.First(me => me.Name == "CreateSubAssetContent" && me.GetParameters().Length == 2)
				.MakeGenericMethod(type)
				.Invoke(null, new object[] { foreign, settings });
			content.Icon = type.GetIcon();
			content.TabText = type.DisplayName();
			content.Permissions = permissions;
			content.Settings = settings;
			content.CloseButtonVisible = false;
			return content;
		}

		private static void SetIcon(ModelListContentBase content, Type type)
		{
			// The attribute is read before the icon helper is tried. Any exception from that
			// helper is swallowed, so the attribute fallback still runs.
			IconAttribute iconAttribute = type.GetCustomAttribute<IconAttribute>(false);
			try
			{
				Icon icon = type.GetIcon();
				if (icon != null)
				{
					content.Icon = icon;
					content.ShowIcon = true;
					return;
				}
			}
			catch (Exception)
			{
			}

			// Fallback path: the attribute's Icon value is looked up as a string in the type
			// assembly's Properties.Resources, and the result names an embedded resource under
			// that namespace's Resources folder.
			if (iconAttribute != null)
			{
				bool iconSet = false;
				try
				{
					var resourceManager = new ResourceManager(type.Namespace + ".Properties.Resources", type.Assembly);
					string resourceName = type.Namespace + ".Resources." + resourceManager.GetString(iconAttribute.Icon, Properties.Resources.Culture);
					content.Icon = new Icon(type.Assembly.GetManifestResourceStream(resourceName));
					iconSet = true;
				}
				catch (Exception ex)
				{
					Trace.WriteLine("An exception occurred while trying to set the icon for " + type.Name + ".");
					Trace.WriteLine("  Exception: " + ex.ToString());
				}
				finally
				{
					// ShowIcon records whether loading succeeded, so a failure is traced and hides
					// the icon instead of propagating.
					content.ShowIcon = iconSet;
				}
				return;
			}

			// Reached only when the helper found no icon and the type has no Icon attribute.
			content.ShowIcon = false;
		}

		protected void InstanceData_CustomFieldsLookupEditRequested(object sender, CustomFieldForeignEntityEditEventArgs e)
		{
			OnCustomFieldLookupEditRequested(e);
		}

		protected virtual void OnCustomEditorRequested(IDatabaseEntity entity, CustomEditorEventArgs.EditAction action)
		{
			CustomEditorRequested?.Invoke(this, new CustomEditorEventArgs(entity, action));
		}

		private void OnCustomFieldLookupEditRequested(CustomFieldForeignEntityEditEventArgs e)
		{
			CustomFieldLookupEditRequested?.Invoke(this, e);
		}

		protected void OnLookupEditRequested(PropertyInfo propertyInfo, object targetInstance)
		{
			LookupEditRequested?.Invoke(this, new LookupEditEventArgs(propertyInfo, targetInstance));
		}

		protected virtual void OnModelCreated(object activity)
		{
			ModelCreated?.Invoke(this, new ModelEventArgs(activity));
		}

		protected virtual void OnModelCreating(object activity)
		{
			ModelCreating?.Invoke(this, new ModelEventArgs(activity));
		}

		protected virtual void OnModelDeleted(object activity)
		{
			ModelDeleted?.Invoke(this, new ModelEventArgs(activity));
		}

		protected virtual void OnModelSaved(object activity)
		{
			ModelSaved?.Invoke(this, new ModelEventArgs(activity));
		}

		public event EventHandler<CustomEditorEventArgs> CustomEditorRequested;
		public event EventHandler<CustomFieldForeignEntityEditEventArgs> CustomFieldLookupEditRequested;
		public event EventHandler<LookupEditEventArgs> LookupEditRequested;
		public event EventHandler<ModelEventArgs> ModelCreating;
		public event EventHandler<ModelEventArgs> ModelCreated;
		public event EventHandler<ModelEventArgs> ModelSaved;
		public event EventHandler<ModelEventArgs> ModelDeleted;
		/// <summary>
		/// The int argument is the signed height change computed in the ButtonHeight setter.
		/// </summary>
		internal event EventHandler<int> ButtonResized;
	}
}
