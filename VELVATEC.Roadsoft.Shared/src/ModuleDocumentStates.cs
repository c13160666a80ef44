/*
 * Records, for each module, whether its document is floating, and converts the whole list to a
 * single string and back. Each item writes itself as "Module,Floating", and the list follows every
 * item with '|', so two items give "A,True|B,False|". The type converters named in the attributes
 * apply that format in both directions. Items raise PropertyChanged on real changes, which
 * BindingList passes on as item-changed notifications.
 */
namespace VELVATEC.Roadsoft.Shared
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using System.Globalization;

	using DALRINOR.Roadsoft.Shared.PCL;

	[TypeConverter(typeof(ModuleDocumentStates.ModuleDocumentStatesTypeConverter))]
	public class ModuleDocumentStates : BindingList<ModuleDocumentState>
	{
		#region Constructors

		public ModuleDocumentStates() : base()
		{
		}

		public ModuleDocumentStates(IList<ModuleDocumentState> list) : base(list)
		{ }

		#endregion

		/// <summary>
		/// Returns the first entry for the module, or null if there is none.
		/// </summary>
		public ModuleDocumentState this[RoadsoftModuleType module]
		{
			get
			{
				return this.FirstOrDefault(item => item.Module.Equals(module));
			}
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ModuleDocumentStates);
		}

		/// <summary>
		/// Equality compares GetHashCode results, which come from the base object implementation,
		/// so it follows instance identity rather than the items held.
		/// </summary>
		public bool Equals(ModuleDocumentStates other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}
			return GetHashCode() == other.GetHashCode();
		}

		/// <summary>
		/// A null left side equals only a null right side; otherwise Equals decides, and it returns
		/// false for a null argument.
		/// </summary>
		public static bool operator ==(ModuleDocumentStates lhs, ModuleDocumentStates rhs)
		{
			if (ReferenceEquals(lhs, null))
			{
				return ReferenceEquals(rhs, null);
			}

			return lhs.Equals(rhs);
		}
		public static bool operator !=(ModuleDocumentStates lhs, ModuleDocumentStates rhs)
		{
			return !(lhs == rhs);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			var s = string.Empty;
			foreach (var module in this)
			{
				s += module + "|";
			}
			return s;
		}

		#region Nested Types

		public class ModuleDocumentStatesTypeConverter : TypeConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				if (destinationType == typeof(string))
					return true;

				return base.CanConvertTo(context, destinationType);
			}

			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				if (sourceType == typeof(string))
					return true;

				return base.CanConvertFrom(context, sourceType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				if (value is string)
				{
					var results = new ModuleDocumentStates();

					// RemoveEmptyEntries drops the empty piece after the trailing '|' that
					// ToString writes, so the string round-trips. Null items are skipped.
					var stringresults = ((string)value).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
					var mdsc = new ModuleDocumentState.ModuleDocumentStateTypeConverter();
					foreach (var s in stringresults)
					{
						var mds = (ModuleDocumentState)mdsc.ConvertFrom(s);
						if (mds != null)
						{
							results.Add(mds);
						}
					}

					return results;
				}

				return base.ConvertFrom(context, culture, value);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(string))
				{
					return ((ModuleDocumentStates)value).ToString();
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
		#endregion
	}

	[TypeConverter(typeof(ModuleDocumentState.ModuleDocumentStateTypeConverter))]
	public class ModuleDocumentState : INotifyPropertyChanged
	{
		#region Fields and Properties

		private RoadsoftModuleType _Module;
		private bool _Floating;

		public bool Floating
		{
			get { return _Floating; }
			set
			{
				// PropertyChanged is raised only on an actual change; setting the same value is
				// silent.
				if (_Floating != value)
				{
					_Floating = value;
					OnPropertyChanged("Floating");
				}
			}
		}

		public RoadsoftModuleType Module
		{
			get { return _Module; }
			set
			{
				if (_Module != value)
				{
					_Module = value;
					OnPropertyChanged("Module");

				}
			}
		}

		#endregion

		/// <summary>
		/// Needs exactly two comma-separated fields: a RoadsoftModuleType name matched
		/// case-insensitively, then a value bool.TryParse accepts. Any failure returns false with
		/// mds null; for example, "X,True,1" fails on the field count.
		/// </summary>
		public static bool TryParse(String csvString, out ModuleDocumentState mds)
		{
			mds = null;
			var fields = csvString.Split(',');
			if (fields != null && fields.Length == 2)
			{
				RoadsoftModuleType module;
				try
				{
					module = (RoadsoftModuleType)Enum.Parse(typeof(RoadsoftModuleType), fields[0], true);
				}
				catch
				{
					return false;
				}

				bool floating;
				if (!bool.TryParse(fields[1], out floating))
				{
					return false;
				}

				mds = new ModuleDocumentState(module, floating);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The fields are set directly, so construction raises no PropertyChanged.
		/// </summary>
		public ModuleDocumentState(RoadsoftModuleType module, bool floating)
		{
			this._Module = module;
			this._Floating = floating;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ModuleDocumentState);
		}

		public bool Equals(ModuleDocumentState other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}

			return GetHashCode() == other.GetHashCode();
		}

		public static bool operator ==(ModuleDocumentState lhs, ModuleDocumentState rhs)
		{
			if (ReferenceEquals(lhs, null))
			{
				return ReferenceEquals(rhs, null);
			}

			return lhs.Equals(rhs);
		}
		public static bool operator !=(ModuleDocumentState lhs, ModuleDocumentState rhs)
		{
			return !(lhs == rhs);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return String.Format("{0},{1}", _Module.ToString(), _Floating.ToString());
		}

		#region Nested Types
		public class ModuleDocumentStateTypeConverter : TypeConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				if (destinationType == typeof(string))
					return true;

				return base.CanConvertTo(context, destinationType);
			}

			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				if (sourceType == typeof(string))
					return true;

				return base.CanConvertFrom(context, sourceType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				if (value is string)
				{
					ModuleDocumentState mds = null;
					// A string that TryParse rejects falls through to the base converter instead
					// of producing null.
					if (TryParse((string)value, out mds))
					{
						return mds;
					}
				}

				return base.ConvertFrom(context, culture, value);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(string))
				{
					return ((ModuleDocumentState)value).ToString();
				}

				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
		#endregion

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged(String propertyName)
		{
			// The delegate is copied first, so a handler removed between the check and the call
			// cannot cause a null invocation.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
