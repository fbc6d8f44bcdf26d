// Stand-in of the engine: the copy that Instantiate makes of a component's fields. As the engine's
// serializer: the scripts' public and [SerializeField] fields (not [NonSerialized]), nested
// [Serializable] classes, arrays and lists by value; the engine's own components copy all their
// fields but the [NonSerialized] ones. References to objects inside the copied tree point at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialization
	{
		private static readonly object Skip = new object();
		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			CopyFields(source, target, map, 0);
		}

		private static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
		{
			for(Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach(FieldInfo field in t.GetFields(Fields))
				{
					if(!IsSerialized(field, engineType))
						continue;
					object value = Clone(field.GetValue(source), field.FieldType, map, depth);
					if(value != Skip)
						field.SetValue(target, value);
				}
			}
		}

		private static bool IsSerialized(FieldInfo field, bool engineType)
		{
			if(field.IsStatic || field.IsLiteral || field.IsNotSerialized || field.IsInitOnly)
				return false;
			if(typeof(Delegate).IsAssignableFrom(field.FieldType))
				return false;
			if(engineType)
				return field.DeclaringType != typeof(Component) && field.DeclaringType != typeof(Transform);
			return field.IsPublic || field.IsDefined(typeof(SerializeField), false);
		}

		private static object Clone(object value, Type declared, Dictionary<object, object> map, int depth)
		{
			// A null field stays null in the copy, while the engine's serializer gives a null
			// field of a serializable class a new default instance.
			if(value == null)
				return null;
			Object obj = value as Object;
			if(obj != null)
			{
				object copy;
				return map.TryGetValue(obj, out copy) ? copy : obj;
			}
			Type type = value.GetType();
			if(type.IsPrimitive || type.IsEnum || value is string || value is decimal)
				return value;
			if(depth > 10)
				return Skip;
			if(type.IsArray)
			{
				Array source = (Array)value;
				Array array = Array.CreateInstance(type.GetElementType(), source.Length);
				for(int i = 0; i < source.Length; i++)
				{
					object element = Clone(source.GetValue(i), type.GetElementType(), map, depth + 1);
					array.SetValue(element == Skip ? null : element, i);
				}
				return array;
			}
			if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach(object element in (IList)value)
				{
					object copy = Clone(element, type.GetGenericArguments()[0], map, depth + 1);
					list.Add(copy == Skip ? null : copy);
				}
				return list;
			}
			// Any struct from outside the engine is copied field by field, with or without
			// [Serializable], which the engine requires of custom structs.
			if(type.IsValueType)
			{
				if(type.Assembly == typeof(Object).Assembly)
					return value;
				object boxed = Activator.CreateInstance(type);
				CopyFields(value, boxed, map, depth + 1);
				return boxed;
			}
			if(type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && !(value is IDictionary))
			{
				object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true)
					: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return Skip;
		}
	}
}
