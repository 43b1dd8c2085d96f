// Stand-in for the MiniJSON plugin: JSON text to and from plain dictionaries and lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>Objects become Dictionary&lt;string,object&gt;, arrays List&lt;object&gt;, integers long, other numbers double; bad input gives null.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return ToObject(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dic = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dic[p.Name] = ToObject(p.Value);
					return dic;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement i in e.EnumerateArray()) list.Add(ToObject(i));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		/// <summary>Dictionaries become objects, lists arrays, numbers and bools as JSON; anything else as its string.</summary>
		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object v)
		{
			if (v == null) sb.Append("null");
			else if (v is string || v is char) WriteString(sb, v.ToString());
			else if (v is bool) sb.Append((bool)v ? "true" : "false");
			else if (v is IDictionary)
			{
				bool first = true;
				sb.Append('{');
				foreach (DictionaryEntry de in (IDictionary)v)
				{
					if (!first) sb.Append(',');
					WriteString(sb, de.Key.ToString());
					sb.Append(':');
					Write(sb, de.Value);
					first = false;
				}
				sb.Append('}');
			}
			else if (v is IList)
			{
				bool first = true;
				sb.Append('[');
				foreach (object o in (IList)v)
				{
					if (!first) sb.Append(',');
					Write(sb, o);
					first = false;
				}
				sb.Append(']');
			}
			else if (v is float) sb.Append(((float)v).ToString("R", CultureInfo.InvariantCulture));
			else if (v is double) sb.Append(((double)v).ToString("R", CultureInfo.InvariantCulture));
			else if (!(v is Enum) && v is IConvertible && Type.GetTypeCode(v.GetType()) >= TypeCode.SByte && Type.GetTypeCode(v.GetType()) <= TypeCode.Decimal)
				sb.Append(((IConvertible)v).ToString(CultureInfo.InvariantCulture));
			else WriteString(sb, v.ToString());
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}
}
