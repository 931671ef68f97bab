using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds scene objects in code, as a Unity scene would hold them: objects are made under an
/// inactive root and their fields filled before the root is activated, so Awake sees them filled.
/// </summary>
public static class Scene
{
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static GameObject Child(Transform parent, string name, bool active = true)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent;
		obj.SetActive(active);
		return obj;
	}

	public static T Add<T>(Transform parent, string name, bool active = true) where T : Component
	{
		return Child(parent, name, active).AddComponent<T>();
	}

	static FieldInfo Field(Type type, string name)
	{
		for (; type != null; type = type.BaseType) {
			FieldInfo field = type.GetField(name, Fields);
			if (field != null) {
				return field;
			}
		}
		throw new ArgumentException("no field " + name);
	}

	/// <summary>Sets a serialized field, private ones too.</summary>
	public static void Set(object target, string field, object value)
	{
		Field(target.GetType(), field).SetValue(target, value);
	}

	public static T Get<T>(object target, string field)
	{
		return (T)Field(target.GetType(), field).GetValue(target);
	}

	/// <summary>
	/// Gives every null serialized field of the component what Unity would: an object named after
	/// the field (under the component's object), an empty string, or an array with the size given
	/// in sizes ("field=n ...", else none) of objects named field0, field1, ... or zero values.
	/// Fields named in skip stay null.
	/// </summary>
	public static void Fill(Component component, string sizes, params string[] skip)
	{
		string[] pairs = sizes.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
			foreach (FieldInfo field in type.GetFields(Fields)) {
				bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
				if (!serialized || field.IsDefined(typeof(HideInInspector)) || skip.Contains(field.Name) || field.GetValue(component) != null) {
					continue;
				}
				if (!field.FieldType.IsArray) {
					field.SetValue(component, Make(field.FieldType, field.Name, component.transform));
					continue;
				}
				string pair = pairs.FirstOrDefault(p => p.StartsWith(field.Name + "="));
				Type element = field.FieldType.GetElementType();
				Array array = Array.CreateInstance(element, pair == null ? 0 : int.Parse(pair.Substring(field.Name.Length + 1)));
				for (int i = 0; i < array.Length; i++) {
					array.SetValue(Make(element, field.Name + i, component.transform), i);
				}
				field.SetValue(component, array);
			}
		}
	}

	static object Make(Type type, string name, Transform parent)
	{
		if (type == typeof(GameObject)) {
			return Child(parent, name);
		}
		if (type == typeof(Transform)) {
			return Child(parent, name).transform;
		}
		if (typeof(Component).IsAssignableFrom(type)) {
			return Child(parent, name).AddComponent(type);
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type)) {
			UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
			asset.name = name;
			return asset;
		}
		return type == typeof(string) ? string.Empty : type.IsValueType ? Activator.CreateInstance(type) : null;
	}

	/// <summary>Sets a field that Fill gave a placeholder object, and destroys the placeholder.</summary>
	public static void Replace(Component owner, string field, object value)
	{
		UnityEngine.Object.Destroy(Get<GameObject>(owner, field));
		Set(owner, field, value);
	}

	/// <summary>The objects of the named fields, single or arrays.</summary>
	static GameObject[] Objects(Component owner, string[] fields)
	{
		return fields.Select(name => Get<object>(owner, name))
			.SelectMany(value => value is Array array ? array.Cast<object>() : new[] { value })
			.Select(part => part is GameObject obj ? obj : ((Component)part).gameObject).ToArray();
	}

	/// <summary>Moves the objects of the named fields under the object of field panel.</summary>
	public static void Group(Component owner, string panel, params string[] fields)
	{
		Transform to = Objects(owner, new[] { panel })[0].transform;
		foreach (GameObject obj in Objects(owner, fields)) {
			obj.transform.parent = to;
		}
	}

	/// <summary>Deactivates the objects of the named fields.</summary>
	public static void Hide(Component owner, params string[] fields)
	{
		foreach (GameObject obj in Objects(owner, fields)) {
			obj.SetActive(false);
		}
	}
}
