using System.Runtime.Serialization;

namespace DALRINOR.Entity.View.WinForms
{
	/// <summary>
	/// What a <see cref="BindingDockContent"/> remembers between sessions: the size of its window when it is
	/// shown on its own (as a dialog or floating).
	/// </summary>
	[DataContract]
	public class BindingDockContentSettings
	{
		[DataMember]
		public int Width { get; set; }

		[DataMember]
		public int Height { get; set; }
	}
}
