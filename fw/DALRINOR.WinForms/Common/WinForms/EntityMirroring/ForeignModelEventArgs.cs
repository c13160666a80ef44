using System;
using System.Collections.Generic;
using DALRINOR.Common.DB.PCL;

namespace DALRINOR.Common.WinForms.EntityMirroring
{
	/// <summary>
	/// Tells a handler of foreign models (activities or sub-assets edited beside an asset) which model changed, the
	/// models of its list after the change and the relationship that links them to the asset.
	/// </summary>
	public class ForeignModelEventArgs : EventArgs
	{
		public ForeignModelEventArgs(object model, IEnumerable<object> models, IRelationshipResolver resolver)
		{
			Model = model;
			Models = models;
			Resolver = resolver;
		}

		public object Model { get; }

		public IEnumerable<object> Models { get; }

		public IRelationshipResolver Resolver { get; }
	}

	/// <summary>
	/// A window that edits an asset together with its foreign models and reports their life cycle.
	/// </summary>
	public interface IForeignModelHandler
	{
		event EventHandler<ForeignModelEventArgs> ForeignModelCreating;
		event EventHandler<ForeignModelEventArgs> ForeignModelCreated;
		event EventHandler<ForeignModelEventArgs> ForeignModelSaved;
		event EventHandler<ForeignModelEventArgs> ForeignModelDeleted;
	}

	/// <summary>
	/// Names the editor a model type is edited with when it is a foreign model: the framework's list editor, or a
	/// custom editor that saves the model itself.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
	public sealed class ModelEditorAttribute : Attribute
	{
		public enum EditorType
		{
			Default,
			Custom
		}

		public ModelEditorAttribute(EditorType editor)
		{
			Editor = editor;
		}

		public EditorType Editor { get; }
	}
}
