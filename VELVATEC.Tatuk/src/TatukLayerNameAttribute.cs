/*
 * Attribute carrying one layer name string, set by its constructor and read through LayerName; it
 * can mark any target, at most once, and is not inherited.
 */
using System;

namespace VELVATEC.Tatuk
{
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
	public sealed	class TatukLayerNameAttribute : Attribute
	{
		#region constructors
		public TatukLayerNameAttribute(string layerName)
		{
			_LayerName = layerName;
		}
		#endregion

		#region private fields
		private readonly string _LayerName;
		#endregion

		#region public properties
		public string LayerName
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return _LayerName;
			}
		}
		#endregion
	}
}
