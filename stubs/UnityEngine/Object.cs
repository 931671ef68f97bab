// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour and Transform:
// the scene graph the scripts walk. A destroyed object compares equal to null and is false,
// as in Unity. Transforms carry no rotation into their children's positions.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool IsDestroyed { get { return destroyed; } }

		public static void Destroy(Object obj)
		{
			if (obj) {
				// The object is destroyed at once, and no OnDisable or OnDestroy message reaches
				// its scripts; Unity waits until the end of the frame and sends both.
				obj.OnDestroy();
			}
		}

		internal virtual void OnDestroy()
		{
			destroyed = true;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.IsDestroyed;
			bool bNull = b is null || b.IsDestroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return !(obj is null) && !obj.IsDestroyed;
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform objectTransform;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			objectTransform = new Transform();
			Attach(objectTransform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return objectTransform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get; private set; }

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value || destroyed) {
				return;
			}
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was != activeInHierarchy) {
				Engine.Propagate(this, value);
			}
		}

		public Component GetComponent(System.Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component[] GetComponents(System.Type type)
		{
			return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}

		/// <summary>For the host: adds a component; on an active object it wakes at once.</summary>
		public Component AddComponent(System.Type type)
		{
			Component component = (Component)System.Activator.CreateInstance(type);
			Attach(component);
			if (component is MonoBehaviour behaviour) {
				Engine.behaviours.Add(behaviour);
				if (activeInHierarchy) {
					Engine.Enable(behaviour);
				}
			}
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined just gives an empty array here, where Unity throws.
			return Engine.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		/// <summary>Calls the named method, private ones too, on each component of this object.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component component in components.ToArray()) {
				// A component without the method is skipped silently; Unity's SendMessage by
				// default logs an error when no component receives it.
				Engine.Call(component, methodName, value);
			}
		}

		internal override void OnDestroy()
		{
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.OnDestroy();
			}
			foreach (Component component in components.ToArray()) {
				component.OnDestroy();
			}
			if (transform.parent != null) {
				transform.parent.children.Remove(transform);
			}
			Engine.objects.Remove(this);
			destroyed = true;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal override bool IsDestroyed { get { return destroyed || gameObject.destroyed; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal override void OnDestroy()
		{
			destroyed = true;
			gameObject.components.Remove(this);
			Engine.Forget(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		/// <summary>The stand-in keeps one set of angles: a parent's rotation is not added in.</summary>
		public Vector3 eulerAngles { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) {
					parentTransform.children.Remove(this);
				}
				// localPosition is kept, so the world position moves with the new parent; Unity's
				// parent setter keeps the world position instead.
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
				}
			}
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Quaternion localRotation {
			get { return Quaternion.Euler(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}
	}
}
