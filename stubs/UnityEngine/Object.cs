// Plain stand-in of the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model: every GameObject registers with Engine, keeps its components
	/// in a list and its Transform in a parent and child tree that decides activity, and
	/// Instantiate clones such a tree with component fields remapped into the copy.
	/// </summary>
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }

		/// <summary>Clones the hierarchy with its components; references inside the clone point into the clone.</summary>
		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var defer = Engine.deferAwake;
			Engine.deferAwake = true;
			var clone = ((GameObject)original).CloneTree(map, null);
			foreach (var pair in map)
				if (pair.Key is Component)
					Engine.CopyFields((Component)pair.Key, (Component)pair.Value, map);
			Engine.deferAwake = defer;
			clone.name += "(Clone)";
			if (!defer)
				Engine.AwakeTree(clone);
			return clone;
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = (Transform)AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (var type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
				AddComponent(type);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			var was = activeInHierarchy;
			active = value;
			Engine.OnHierarchyChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.owner = this;
			components.Add(component);
			// Unity's serializer makes the UnityEvent fields.
			foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => typeof(UnityEventBase).IsAssignableFrom(f.FieldType)))
				field.SetValue(component, Activator.CreateInstance(field.FieldType));
			if (!Engine.deferAwake && component is MonoBehaviour && activeInHierarchy)
				Engine.Awake(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (var component in components)
				if (component is T)
					return (T)(object)component;
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			var found = GetComponent<T>();
			foreach (var child in transform.children)
				if (found == null)
					found = child.gameObject.GetComponentInChildren<T>();
			return found;
		}

		/// <summary>Calls the method of that name, private ones too, on every script of the object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(behaviour, methodName, value);
		}

		/// <summary>An object by name, or by a path such as "Canvas/Top"; active objects only.</summary>
		public static GameObject Find(string name)
		{
			var parts = name.Split(new[] { '/' }, 2);
			foreach (var go in Engine.objects)
			{
				if (go.name != parts[0] || !go.activeInHierarchy)
					continue;
				var found = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
				if (found != null && found.gameObject.activeInHierarchy)
					return found.gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
		}

		internal GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
		{
			var clone = new GameObject(name, transform.GetType()) { tag = tag, layer = layer, active = active };
			clone.transform.SetParent(parent, false);
			map[this] = clone;
			map[transform] = clone.transform;
			foreach (var component in components.Where(c => !(c is Transform)))
				map[component] = clone.AddComponent(component.GetType());
			foreach (var child in transform.children)
				child.gameObject.CloneTree(map, clone.transform);
			return clone;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awakeCalled, startCalled;

		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component
	{
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;

		public Transform parent { get { return parentTransform; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 lossyScale
		{
			get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
		}

		public Vector3 position
		{
			// World position here applies the parents' scale but ignores every rotation, whereas
			// Unity also turns the local offset by the parents' rotation.
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set
			{
				if (parent == null)
				{
					localPosition = value;
					return;
				}
				var scale = parent.lossyScale;
				var offset = value - parent.position;
				localPosition = new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
			}
		}

		static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			var worldPosition = position;
			var was = gameObject.activeInHierarchy;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			if (worldPositionStays)
				position = worldPosition;
			Engine.OnHierarchyChanged(gameObject, was);
		}

		/// <summary>A child by name or by path, inactive ones too.</summary>
		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null)
					return null;
			}
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
	}
}
