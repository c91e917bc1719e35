// Stand-in for the engine's remote settings service: values the host sets with Set; none by default.
// ForceUpdate fetches nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class RemoteSettings
	{
		private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>
		/// Set is not part of Unity's RemoteSettings, whose values come only from the remote
		/// service; here the host fills them.
		/// </summary>
		public static void Set(string key, object value)
		{
			values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static bool GetBool(string key)
		{
			object value;
			return values.TryGetValue(key, out value) && Convert.ToBoolean(value);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) ? Convert.ToInt32(value) : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) ? Convert.ToString(value) : defaultValue;
		}

		public static void ForceUpdate()
		{
		}

		internal static void ResetForHost()
		{
			values.Clear();
		}
	}
}
