// Stand-in for the Unity engine (UnityEngine): JsonUtility — public and [SerializeField] fields to and from JSON
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            foreach (var f in t.GetFields(Flags))
                if (!f.IsStatic && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) yield return f;
        }

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            // Any value goes to the writer, so a top-level string, number or list comes out as
            // that JSON value here, whereas Unity's JsonUtility supports only objects of
            // serializable class, struct or script types at the top level.
            Write(sb, obj);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object v)
        {
            if (v == null) { sb.Append("null"); return; }
            var t = v.GetType();
            if (v is string) { WriteString(sb, (string)v); return; }
            if (v is bool) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t.IsEnum) { sb.Append(System.Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture)); return; }
            if (t.IsPrimitive) { sb.Append(System.Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            if (v is IList)
            {
                sb.Append('[');
                bool first = true;
                foreach (var e in (IList)v)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    Write(sb, e);
                }
                sb.Append(']');
                return;
            }
            sb.Append('{');
            bool firstField = true;
            foreach (var f in Fields(t))
            {
                if (!firstField) sb.Append(',');
                firstField = false;
                WriteString(sb, f.Name);
                sb.Append(':');
                Write(sb, f.GetValue(v));
            }
            sb.Append('}');
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < ' ') sb.AppendFormat("\\u{0:x4}", (int)c);
                else sb.Append(c);
            }
            sb.Append('"');
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            int i = 0;
            var parsed = Parse(json, ref i) as Dictionary<string, object>;
            if (parsed != null) Assign(objectToOverwrite, parsed);
        }

        static void Assign(object target, Dictionary<string, object> values)
        {
            foreach (var f in Fields(target.GetType()))
            {
                object v;
                if (values.TryGetValue(f.Name, out v)) f.SetValue(target, Convert(v, f.FieldType, f.GetValue(target)));
            }
        }

        static object Convert(object v, Type type, object current)
        {
            if (v == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return v.ToString();
            if (type.IsEnum) return Enum.ToObject(type, System.Convert.ToInt64(v, CultureInfo.InvariantCulture));
            if (type.IsPrimitive) return System.Convert.ChangeType(v, type, CultureInfo.InvariantCulture);
            var list = v as List<object>;
            if (type.IsArray && list != null)
            {
                var a = Array.CreateInstance(type.GetElementType(), list.Count);
                for (int n = 0; n < list.Count; n++) a.SetValue(Convert(list[n], type.GetElementType(), null), n);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && list != null)
            {
                var r = (IList)Activator.CreateInstance(type);
                foreach (var e in list) r.Add(Convert(e, type.GetGenericArguments()[0], null));
                return r;
            }
            var dict = v as Dictionary<string, object>;
            if (dict == null) return current;
            var obj = current ?? Activator.CreateInstance(type, true);
            Assign(obj, dict);
            return obj;
        }

        static void Skip(string s, ref int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
        }

        /// <summary>
        /// Malformed JSON is not checked here and surfaces as whatever index, cast or format
        /// exception the reading hits, whereas Unity throws an ArgumentException reporting a parse
        /// error.
        /// </summary>
        static object Parse(string s, ref int i)
        {
            Skip(s, ref i);
            char c = s[i];
            if (c == '{')
            {
                var d = new Dictionary<string, object>();
                i++;
                Skip(s, ref i);
                if (s[i] == '}') { i++; return d; }
                while (true)
                {
                    Skip(s, ref i);
                    var key = (string)Parse(s, ref i);
                    Skip(s, ref i);
                    i++;
                    d[key] = Parse(s, ref i);
                    Skip(s, ref i);
                    if (s[i++] == '}') return d;
                }
            }
            if (c == '[')
            {
                var l = new List<object>();
                i++;
                Skip(s, ref i);
                if (s[i] == ']') { i++; return l; }
                while (true)
                {
                    l.Add(Parse(s, ref i));
                    Skip(s, ref i);
                    if (s[i++] == ']') return l;
                }
            }
            if (c == '"')
            {
                var sb = new StringBuilder();
                i++;
                while (s[i] != '"')
                {
                    if (s[i] == '\\')
                    {
                        char e = s[++i];
                        if (e == 'u') { sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; }
                        else sb.Append(e == 'n' ? '\n' : e == 't' ? '\t' : e == 'r' ? '\r' : e == 'b' ? '\b' : e == 'f' ? '\f' : e);
                    }
                    else sb.Append(s[i]);
                    i++;
                }
                i++;
                return sb.ToString();
            }
            int start = i;
            while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
            string word = s.Substring(start, i - start);
            if (word == "true") return true;
            if (word == "false") return false;
            if (word == "null") return null;
            return double.Parse(word, CultureInfo.InvariantCulture);
        }
    }
}
