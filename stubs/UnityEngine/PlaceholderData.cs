// Stands in for the Unity engine: the serialized data of blank placeholder assets. A blank asset of a
// ScriptableObject type T (art that is not here) takes its serialized fields from the JSON file
// Resources/Placeholders/T.json when there is one, as Unity fills an asset from its serialized data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	static class PlaceholderData
	{
		static readonly Dictionary<Type, object> s_Data = new Dictionary<Type, object>();

		public static void Apply(Object o, string resourcesRoot)
		{
			Type type = o.GetType();
			object data;
			if (!s_Data.TryGetValue(type, out data))
			{
				string file = Path.Combine(Path.Combine(resourcesRoot, "Placeholders"), type.Name + ".json");
				s_Data[type] = data = File.Exists(file) ? new Reader(File.ReadAllText(file)).Value() : null;
			}
			if (data is Dictionary<string, object>) Fill(o, (Dictionary<string, object>)data);
		}

		// Sets the fields (any visibility) or, failing that, the settable properties named by the keys.
		static object Fill(object target, Dictionary<string, object> data)
		{
			// Unity's serializer fills only public or [SerializeField] fields and never
			// properties; this stub sets an instance field of any visibility and otherwise falls
			// back to a writable property.
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (KeyValuePair<string, object> kv in data)
			{
				FieldInfo f = null;
				for (Type t = target.GetType(); t != null && f == null; t = t.BaseType)
					f = t.GetField(kv.Key, all | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(target, Convert(kv.Value, f.FieldType)); continue; }
				PropertyInfo p = target.GetType().GetProperty(kv.Key, all);
				if (p != null && p.CanWrite) p.SetValue(target, Convert(kv.Value, p.PropertyType), null);
			}
			return target;
		}

		static object Convert(object value, Type type)
		{
			if (value == null) return null;
			if (type.IsEnum) return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, System.Convert.ToInt64(value));
			if (type == typeof(string) || type.IsPrimitive) return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(type)) return Resources.Placeholder(type == typeof(Texture) ? typeof(Texture2D) : type);
			List<object> list = value as List<object>;
			if (list != null)
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				IList result = type.IsArray ? (IList)Array.CreateInstance(element, list.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < list.Count; i++)
				{
					if (type.IsArray) result[i] = Convert(list[i], element);
					else result.Add(Convert(list[i], element));
				}
				return result;
			}
			return Fill(Activator.CreateInstance(type, true), (Dictionary<string, object>)value);
		}

		// JSON: objects become dictionaries, arrays lists, numbers doubles.
		sealed class Reader
		{
			readonly string s;
			int i;

			public Reader(string text) { s = text; }

			public object Value()
			{
				Skip();
				char c = s[i];
				if (c == '{')
				{
					Dictionary<string, object> o = new Dictionary<string, object>();
					i++;
					for (Skip(); s[i] != '}'; Skip())
					{
						string key = (string)Value();
						Skip();
						i++;	// ':'
						o[key] = Value();
						Skip();
						if (s[i] == ',') i++;
					}
					i++;
					return o;
				}
				if (c == '[')
				{
					List<object> a = new List<object>();
					i++;
					for (Skip(); s[i] != ']'; Skip())
					{
						a.Add(Value());
						Skip();
						if (s[i] == ',') i++;
					}
					i++;
					return a;
				}
				if (c == '"')
				{
					StringBuilder sb = new StringBuilder();
					for (i++; s[i] != '"'; i++)
					{
						if (s[i] != '\\') { sb.Append(s[i]); continue; }
						char e = s[++i];
						if (e == 'u') { sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; }
						else sb.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e == 'r' ? '\r' : e);
					}
					i++;
					return sb.ToString();
				}
				int start = i;
				while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
				string word = s.Substring(start, i - start);
				if (word == "true" || word == "false") return word == "true";
				if (word == "null") return null;
				return double.Parse(word, CultureInfo.InvariantCulture);
			}

			void Skip()
			{
				while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
			}
		}
	}
}
