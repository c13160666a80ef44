/*
 * Gives linear marks user-defined custom fields stored in the LMARK_Linear table, keyed by the
 * segment GUID. LinearMarkCustomFieldsApp.Initialize must run first, because each
 * LinearMarkCustomFieldsAddOn constructor passes the static DBContext and its
 * LinearMarkCustomFields set to the base entity. Edits follow a begin/end/cancel pattern: EndEdit
 * saves and clears the dirty flag, and CancelEdit reverts. The combined dirty state covers both
 * the mapped columns and the custom data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DALRINOR.Common.DB;
using DALRINOR.Common.DB.PCL;
using DALRINOR.Common.DB.PCL.CustomFields;
using DALRINOR.Entity.Storage;
using VELVATEC.Roadsoft.Shared.OM;

namespace VELVATEC.Roadsoft.PavementMark.OM
{
	public class LinearMarkDBContext : DBContext
	{
		public LinearMarkDBContext(IDBConnectionProvider connectionProvider) : base(connectionProvider, connectionProvider.LanguageService) { }

		public DBSet<LinearMarkCustomFieldsAddOn> LinearMarkCustomFields { get; set; }
	}

	[TableAttribute("LMARK_Linear", "dbo", IsDataCollectEditable = true)]
	[DisplayName("LinearMarking")]
	public class LinearMarkCustomFieldsAddOn : CustomDataEntity, IAssociatedModel<LinearMarkCustomFieldsAddOn>
	{
		public event EventHandler IsDirtyChanged;

		public void BeginEdit() { }

		/// <summary>
		/// Puts back the stored field values and clears the dirty flag.
		/// </summary>
		public void CancelEdit()
		{
			Revert();
		}

		/// <summary>
		/// The asset ID is ignored, and every call returns a fresh empty model.
		/// </summary>
		public object DefaultModel(int assetID) { return new LinearMarkCustomFieldsAddOn(); }

		LinearMarkCustomFieldsAddOn IAssociatedModel<LinearMarkCustomFieldsAddOn>.DefaultModel(int assocationID) { return new LinearMarkCustomFieldsAddOn(); }

		public IEnumerable<LinearMarkCustomFieldsAddOn> DefaultOrder(IEnumerable<LinearMarkCustomFieldsAddOn> enumerable)
		{
			// Sorts by ID, highest first.
			return enumerable.OrderByDescending(c => c.ID);
		}

		/// <summary>
		/// Save runs before the flag is cleared, so a save that throws leaves the model dirty.
		/// </summary>
		public void EndEdit()
		{
			Save();
			IsDirty = false;
		}

		/// <summary>
		/// No rule is checked: every model is valid and reason is empty.
		/// </summary>
		public bool IsValid(out string reason)
		{
			reason = "";
			return true;
		}

		/// <summary>
		/// The entity's Guid is stored in the Segment column as up to 36 characters, the length of
		/// a hyphenated GUID string.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[ColumnAttribute("Segment", SqlDbType.VarChar, 36)]
		public override string Guid {
			get { return base.Guid; }
			set { base.Guid = value; }
		}

		public LinearMarkCustomFieldsAddOn() : base(LinearMarkCustomFieldsApp.DBContext, LinearMarkCustomFieldsApp.DBContext.LinearMarkCustomFields)
		{
			HasCustomFields = true;
			AllowCustomization = true;
		}

		private void CustomFieldHelper_CustomFieldsDefinitionChanging(object sender, CustomFieldsDefinitionChangingEventArgs e)
		{
			OnCustomFieldsDefinitionChanging(e);
		}

		private EventHandler<CustomFieldsDefinitionChangingEventArgs> customFieldsDefinitionChanging;

		/// <summary>
		/// The shared helper is subscribed only while this instance has listeners of its own, so the
		/// helper does not keep every created instance alive.
		/// </summary>
		public event EventHandler<CustomFieldsDefinitionChangingEventArgs> CustomFieldsDefinitionChanging
		{
			add
			{
				// The forwarder is attached only on the change from no handlers to one, so
				// repeated adds never attach it twice.
				bool wasEmpty = customFieldsDefinitionChanging == null;
				customFieldsDefinitionChanging += value;
				if (wasEmpty && customFieldsDefinitionChanging != null)
					((DBSetInternal<LinearMarkCustomFieldsAddOn>)LinearMarkCustomFieldsApp.DBContext.LinearMarkCustomFields).CustomFieldHelper.CustomFieldsDefinitionChanging += CustomFieldHelper_CustomFieldsDefinitionChanging;
			}
			remove
			{
				// Detaching happens only on the change from some handlers to none. Removing a
				// handler while the list is already empty changes nothing.
				bool wasEmpty = customFieldsDefinitionChanging == null;
				customFieldsDefinitionChanging -= value;
				if (!wasEmpty && customFieldsDefinitionChanging == null)
					((DBSetInternal<LinearMarkCustomFieldsAddOn>)LinearMarkCustomFieldsApp.DBContext.LinearMarkCustomFields).CustomFieldHelper.CustomFieldsDefinitionChanging -= CustomFieldHelper_CustomFieldsDefinitionChanging;
			}
		}

		protected virtual void OnCustomFieldsDefinitionChanging(CustomFieldsDefinitionChangingEventArgs e)
		{
			// Copying the delegate first means a handler removed on another thread cannot null it
			// between the check and the call.
			var handler = customFieldsDefinitionChanging;
			if (handler != null) handler(this, e);
		}

		protected virtual void OnIsDirtyChanged()
		{
			var handler = IsDirtyChanged;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		[System.ComponentModel.Browsable(false)]
		public override bool IsDirty { get {
			// The model counts as dirty if either the base fields or the custom data changed.
			return base.IsDirty || CustomData.IsDirty;
		}
			protected set {
			// Both flags are set together, so clearing here also clears the custom data.
			// PropertyChanged and then IsDirtyChanged fire even when the value did not change.
			base.IsDirty = value;
			CustomData.IsDirty = value;
			OnPropertyChanged("IsDirty");
			this.OnIsDirtyChanged(); }
		}
	}

	public class LinearMarkCustomFieldsApp
	{
		public static LinearMarkDBContext DBContext { get; private set; }

		/// <summary>
		/// Must be called before any LinearMarkCustomFieldsAddOn is created. Calling it again
		/// replaces the context used by instances created afterwards.
		/// </summary>
		public static void Initialize(IDBConnectionProvider connectionProvider)
		{
			DBContext = new LinearMarkDBContext(connectionProvider);
		}
	}
}
