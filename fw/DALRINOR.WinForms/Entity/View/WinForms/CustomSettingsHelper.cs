using System;
using System.Collections.Generic;
using System.Globalization;

namespace DALRINOR.Entity.View.WinForms
{
	/// <summary>
	/// Reads and writes the custom settings of a settings object that keeps form settings
	/// (<see cref="BindingDockContentSettings"/>) and plain values in two dictionaries.
	/// </summary>
	public static class CustomSettingsHelper
	{
		/// <summary>
		/// The value stored under <paramref name="key"/>, converted to <typeparamref name="T"/> when it was stored
		/// as another type (e.g. a number read back as long), or <paramref name="def"/> when absent or not convertible.
		/// </summary>
		public static T GetCustomSetting<T>(string key, T def, Dictionary<string, object> settings, Dictionary<string, BindingDockContentSettings> formSettings)
		{
			if (key == null)
				return def;
			if (typeof(T) == typeof(BindingDockContentSettings))
				return formSettings != null && formSettings.TryGetValue(key, out BindingDockContentSettings form) && form != null ? (T)(object)form : def;
			if (settings == null || !settings.TryGetValue(key, out object value) || value == null)
				return def;
			if (value is T typed)
				return typed;
			try
			{
				Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
				if (target.IsEnum)
					return (T)(value is string name ? Enum.Parse(target, name) : Enum.ToObject(target, value));
				return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
			}
			catch (Exception exception) when (exception is InvalidCastException || exception is FormatException || exception is OverflowException || exception is ArgumentException)
			{
				return def;
			}
		}

		/// <summary>
		/// Stores <paramref name="value"/> under <paramref name="key"/>; form settings go to
		/// <paramref name="formSettings"/>, everything else to <paramref name="settings"/>.
		/// </summary>
		public static void SetCustomSetting<T>(string key, T value, Dictionary<string, object> settings, Dictionary<string, BindingDockContentSettings> formSettings)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key));
			if (value is BindingDockContentSettings form)
				formSettings[key] = form;
			else
				settings[key] = value;
		}
	}
}
