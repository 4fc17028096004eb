// Stand-in for the game engine's API: copies the serialized fields of a script, as the engine does when it instantiates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialization
	{
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();

		// The fields the engine keeps: public or [SerializeField], not static, readonly or [NonSerialized]; found once a type.
		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (!serialized.TryGetValue(type, out FieldInfo[] fields)) serialized[type] = fields = FindSerializedFields(type).ToArray();
			return fields;
		}

		private static IEnumerable<FieldInfo> FindSerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType))
						yield return f;
		}

		// The engine's own components keep their whole state.
		private static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields)) yield return f;
		}

		// Copies the serialized fields of one object onto another; references found in the map point at the copies.
		internal static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			bool engine = from is Component && !(from is MonoBehaviour);
			foreach (FieldInfo f in engine ? AllFields(from.GetType()) : SerializedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		private static object CopyValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || depth > 7) return value;
			if (value is Array array)
			{
				Array result = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return result;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			bool engine = type.Namespace == "UnityEngine" && !type.IsGenericType;
			if (!engine && !type.IsDefined(typeof(SerializableAttribute), false)) return value;
			// A serializable class runs its constructor first, so that fields the engine does not keep get their defaults.
			object clone = !engine && !type.IsValueType && type.GetConstructor(Type.EmptyTypes) != null
				? Activator.CreateInstance(type)
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			foreach (FieldInfo f in engine ? AllFields(type) : SerializedFields(type))
				f.SetValue(clone, CopyValue(f.GetValue(value), map, depth + 1));
			return clone;
		}
	}
}
