// Stand-in for the JsonFx library (JsonFx.Json): only the members the game calls, on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace JsonFx.Json
{
	/// <summary>
	/// Custom mapping for one kind of type: written as the object WriteJson returns, read from the JSON
	/// object's values (numbers as long or double).
	/// </summary>
	public abstract class JsonConverter
	{
		public abstract bool CanConvert(Type t);
		public abstract Dictionary<string, object> WriteJson(Type type, object value);
		public abstract object ReadJson(Type type, Dictionary<string, object> value);
	}

	/// <summary>
	/// The converters a reader or writer uses.
	/// </summary>
	public abstract class JsonSettings
	{
		internal readonly List<JsonConverter> Converters = new List<JsonConverter>();

		public void AddTypeConverter(JsonConverter converter)
		{
			Converters.Add(converter);
		}
	}

	public class JsonReaderSettings : JsonSettings
	{
	}

	public class JsonWriterSettings : JsonSettings
	{
	}

	internal static class JsonMembers
	{
		// Public instance fields, then public instance properties with a public getter and setter (no indexers).
		public static List<MemberInfo> Of(Type type)
		{
			List<MemberInfo> members = new List<MemberInfo>();
			members.AddRange(type.GetFields(BindingFlags.Public | BindingFlags.Instance));
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (p.GetGetMethod() != null && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0)
				{
					members.Add(p);
				}
			}
			return members;
		}

		public static Type TypeOf(MemberInfo m)
		{
			return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
		}

		public static JsonConverter Find(List<JsonConverter> converters, Type type)
		{
			foreach (JsonConverter c in converters)
			{
				if (c.CanConvert(type))
				{
					return c;
				}
			}
			return null;
		}
	}

	public class JsonReader
	{
		private readonly string _json;
		private readonly List<JsonConverter> _converters;

		public JsonReader(string json, JsonReaderSettings settings)
		{
			_json = json;
			_converters = settings != null ? settings.Converters : new List<JsonConverter>();
		}

		public static T Deserialize<T>(string json)
		{
			return new JsonReader(json, null).Deserialize<T>();
		}

		public T Deserialize<T>()
		{
			// Malformed JSON throws System.Text.Json's JsonException, from here or from Read;
			// JsonFx throws its own JsonDeserializationException instead.
			using (JsonDocument doc = JsonDocument.Parse(_json))
			{
				return (T)Read(doc.RootElement, typeof(T));
			}
		}

		private object Read(JsonElement e, Type t)
		{
			if (e.ValueKind == JsonValueKind.Null)
			{
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			}
			JsonConverter converter = JsonMembers.Find(_converters, t);
			if (converter != null && e.ValueKind == JsonValueKind.Object)
			{
				return converter.ReadJson(t, (Dictionary<string, object>)ReadAny(e));
			}
			if (t == typeof(object))
			{
				return ReadAny(e);
			}
			if (t == typeof(string))
			{
				return e.GetString();
			}
			if (t == typeof(bool))
			{
				return e.GetBoolean();
			}
			if (t.IsEnum)
			{
				return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
			}
			if (t.IsPrimitive)
			{
				return ReadNumber(e, t);
			}
			if (e.ValueKind == JsonValueKind.Array)
			{
				return ReadArray(e, t);
			}
			if (e.ValueKind != JsonValueKind.Object)
			{
				throw new JsonException("Cannot read " + e.ValueKind + " as " + t);
			}
			if (typeof(IDictionary).IsAssignableFrom(t))
			{
				IDictionary dict = (IDictionary)Activator.CreateInstance(t, true);
				Type valueType = t.IsGenericType ? t.GetGenericArguments()[1] : typeof(object);
				foreach (JsonProperty p in e.EnumerateObject())
				{
					dict[p.Name] = Read(p.Value, valueType);
				}
				return dict;
			}
			object obj = Activator.CreateInstance(t, true);
			List<MemberInfo> members = JsonMembers.Of(t);
			foreach (JsonProperty p in e.EnumerateObject())
			{
				MemberInfo m = members.Find(x => x.Name == p.Name);
				if (m is FieldInfo f)
				{
					f.SetValue(obj, Read(p.Value, f.FieldType));
				}
				else if (m is PropertyInfo prop)
				{
					prop.SetValue(obj, Read(p.Value, prop.PropertyType));
				}
			}
			return obj;
		}

		private static object ReadNumber(JsonElement e, Type t)
		{
			if (t == typeof(double))
			{
				return e.GetDouble();
			}
			if (t == typeof(float))
			{
				return e.GetSingle();
			}
			return e.TryGetInt64(out long l) ? Convert.ChangeType(l, t) : Convert.ChangeType(e.GetDouble(), t);
		}

		private object ReadArray(JsonElement e, Type t)
		{
			int length = e.GetArrayLength();
			if (t.IsArray)
			{
				Type elementType = t.GetElementType();
				Array array = Array.CreateInstance(elementType, length);
				int i = 0;
				foreach (JsonElement item in e.EnumerateArray())
				{
					array.SetValue(Read(item, elementType), i++);
				}
				return array;
			}
			Type itemType = t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
			IList list;
			if (t.IsInterface || t.IsAbstract)
			{
				list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
			}
			else
			{
				list = (IList)Activator.CreateInstance(t, true);
			}
			foreach (JsonElement item in e.EnumerateArray())
			{
				list.Add(Read(item, itemType));
			}
			return list;
		}

		// Untyped value: objects as Dictionary<string, object>, arrays as List<object>, numbers as long or double.
		private static object ReadAny(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
					{
						dict[p.Name] = ReadAny(p.Value);
					}
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
					{
						list.Add(ReadAny(item));
					}
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}

	public class JsonWriter
	{
		private readonly StringBuilder _output;
		private readonly List<JsonConverter> _converters;

		public JsonWriter(StringBuilder output, JsonWriterSettings settings)
		{
			_output = output;
			_converters = settings != null ? settings.Converters : new List<JsonConverter>();
		}

		public void Write(object value)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
				{
					WriteValue(writer, value != null ? value.GetType() : typeof(object), value);
				}
				_output.Append(Encoding.UTF8.GetString(stream.ToArray()));
			}
		}

		private void WriteValue(Utf8JsonWriter w, Type declared, object value)
		{
			if (value == null)
			{
				w.WriteNullValue();
				return;
			}
			Type t = value.GetType();
			JsonConverter converter = JsonMembers.Find(_converters, declared) ?? JsonMembers.Find(_converters, t);
			if (converter != null)
			{
				WriteValue(w, typeof(Dictionary<string, object>), converter.WriteJson(t, value));
				return;
			}
			if (value is string s)
			{
				w.WriteStringValue(s);
				return;
			}
			if (value is Enum)
			{
				w.WriteStringValue(value.ToString());
				return;
			}
			switch (Type.GetTypeCode(t))
			{
				case TypeCode.Boolean:
					w.WriteBooleanValue((bool)value);
					return;
				case TypeCode.Single:
					w.WriteNumberValue((float)value);
					return;
				case TypeCode.Double:
					w.WriteNumberValue((double)value);
					return;
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
					w.WriteNumberValue(Convert.ToInt64(value));
					return;
			}
			if (value is IDictionary dict)
			{
				Type valueType = t.IsGenericType ? t.GetGenericArguments()[1] : typeof(object);
				w.WriteStartObject();
				foreach (DictionaryEntry entry in dict)
				{
					w.WritePropertyName(entry.Key.ToString());
					WriteValue(w, valueType, entry.Value);
				}
				w.WriteEndObject();
				return;
			}
			if (value is IList list)
			{
				Type itemType = t.IsArray ? t.GetElementType() : (t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object));
				w.WriteStartArray();
				foreach (object item in list)
				{
					WriteValue(w, itemType, item);
				}
				w.WriteEndArray();
				return;
			}
			w.WriteStartObject();
			foreach (MemberInfo m in JsonMembers.Of(t))
			{
				w.WritePropertyName(m.Name);
				object memberValue = m is FieldInfo f ? f.GetValue(value) : ((PropertyInfo)m).GetValue(value);
				WriteValue(w, JsonMembers.TypeOf(m), memberValue);
			}
			w.WriteEndObject();
		}
	}
}
