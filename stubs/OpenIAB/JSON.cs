// Stand-in for OpenIAB's JSON class (OnePF), see README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace OnePF
{
	// A JSON object as a field table: objects become Dictionary<string, object>, arrays List<object>,
	// numbers long or double. Text that is no JSON object gives no fields.
	public class JSON
	{
		public Dictionary<string, object> fields = new Dictionary<string, object>();

		public JSON()
		{
		}

		public JSON(string jsonString)
		{
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(jsonString ?? ""))
				{
					Dictionary<string, object> parsed = Read(doc.RootElement) as Dictionary<string, object>;
					if (parsed != null)
						fields = parsed;
				}
			}
			catch (JsonException)
			{
			}
		}

		JSON(Dictionary<string, object> values)
		{
			fields = values;
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> obj = new Dictionary<string, object>();
				foreach (JsonProperty p in e.EnumerateObject())
					obj[p.Name] = Read(p.Value);
				return obj;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(Read(item));
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				long n;
				return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		object Field(string fieldName)
		{
			object value;
			fields.TryGetValue(fieldName, out value);
			return value;
		}

		public string ToString(string fieldName)
		{
			return Convert.ToString(Field(fieldName), CultureInfo.InvariantCulture);
		}

		public int ToInt(string fieldName)
		{
			try
			{
				return Convert.ToInt32(Field(fieldName), CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return 0;
			}
		}

		public bool ToBoolean(string fieldName)
		{
			try
			{
				return Convert.ToBoolean(Field(fieldName), CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return false;
			}
		}

		public JSON ToJSON(string fieldName)
		{
			Dictionary<string, object> value = Field(fieldName) as Dictionary<string, object>;
			return value != null ? new JSON(value) : null;
		}

		public T[] ToArray<T>(string fieldName)
		{
			List<T> items = new List<T>();
			List<object> list = Field(fieldName) as List<object>;
			if (list != null)
				foreach (object item in list)
				{
					Dictionary<string, object> obj = item as Dictionary<string, object>;
					items.Add(obj != null && typeof(T) == typeof(JSON) ? (T)(object)new JSON(obj) : (T)Convert.ChangeType(item, typeof(T), CultureInfo.InvariantCulture));
				}
			return items.ToArray();
		}

		public override string ToString()
		{
			return JsonSerializer.Serialize(fields);
		}
	}
}
