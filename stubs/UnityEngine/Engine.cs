// Plain stand-in of the Unity engine: the frame loop, coroutines, 2D triggers and scene loading.
// The host (the example program, the tests) registers a builder per scene, loads one and calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string scene { get; private set; }
		public static bool quit;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static string sceneToLoad;
		internal static bool deferAwake;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resumeAt;
			public int frame;
		}

		static readonly List<Routine> routines = new List<Routine>();
		static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frameCount;

		public static IEnumerable<GameObject> activeObjects { get { return objects.Where(go => go.activeInHierarchy); } }

		/// <summary>Loads the scene at once, as at the end of a frame.</summary>
		public static void Load(string name)
		{
			sceneToLoad = name;
			EndFrame();
		}

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			frameCount++;
			var behaviours = objects.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
			foreach (var b in behaviours)
			{
				if (Running(b) && !b.startCalled)
				{
					b.startCalled = true;
					Call(b, "Start");
				}
			}
			// FixedUpdate runs exactly once per Frame with the frame's deltaTime, unlike Unity,
			// which runs it at a fixed timestep zero or more times per frame.
			foreach (var b in behaviours)
				if (Running(b) && b.startCalled)
					Call(b, "FixedUpdate");
			Physics(deltaTime);
			foreach (var b in behaviours)
				if (Running(b) && b.startCalled)
					Call(b, "Update");
			foreach (var routine in routines.ToList())
			{
				if (!Running(routine.owner))
					routines.Remove(routine);
				else if (routine.frame < frameCount && Time.time >= routine.resumeAt)
					Step(routine);
			}
			Input.keysDown.Clear();
			EndFrame();
		}

		static bool Running(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		internal static void Call(MonoBehaviour target, string name, object value = null)
		{
			MethodInfo method;
			var key = (target.GetType(), name);
			if (!methods.TryGetValue(key, out method))
			{
				for (var type = target.GetType(); type != null && method == null; type = type.BaseType)
					method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				methods[key] = method;
			}
			if (method != null)
				method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
		}

		internal static void Awake(Component component)
		{
			var behaviour = component as MonoBehaviour;
			if (behaviour != null && !behaviour.awakeCalled)
			{
				behaviour.awakeCalled = true;
				Call(behaviour, "Awake");
			}
		}

		internal static void AwakeTree(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (var component in go.components.ToList())
				Awake(component);
			foreach (var child in go.transform.children.ToList())
				AwakeTree(child.gameObject);
		}

		internal static void OnHierarchyChanged(GameObject go, bool wasActive)
		{
			if (!wasActive && !deferAwake)
				AwakeTree(go);
		}

		internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
			{
				// The engine's own components copy whole; scripts copy what Unity serializes: public fields.
				var engine = type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
				foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsDefined(typeof(NonSerializedAttribute)) || (!engine && !field.IsPublic) || typeof(UnityEventBase).IsAssignableFrom(field.FieldType))
						continue;
					var value = field.GetValue(from);
					Object mapped;
					if (value is Object && map.TryGetValue((Object)value, out mapped))
						value = mapped;
					field.SetValue(to, value);
				}
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Step(routine);
		}

		static void Step(Routine routine)
		{
			if (!routine.body.MoveNext())
			{
				routines.Remove(routine);
				return;
			}
			var wait = routine.body.Current as WaitForSeconds;
			routine.frame = frameCount;
			routine.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
		}

		static void Physics(float deltaTime)
		{
			foreach (var go in activeObjects.ToList())
			{
				var body = go.GetComponent<Rigidbody2D>();
				if (body != null)
					go.transform.position += (Vector3)(body.velocity * deltaTime);
			}
			// Only CircleCollider2D pairs are tested. No Rigidbody2D, trigger flag or layer rule
			// is needed, unlike Unity, where a trigger message needs a Rigidbody2D on one of the
			// two objects. Only the enter message is sent; there is no stay or exit.
			var colliders = activeObjects.Select(go => go.GetComponent<CircleCollider2D>()).Where(c => c != null && c.enabled).ToList();
			var touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					CircleCollider2D a = colliders[i], b = colliders[j];
					var reach = a.radius * Mathf.Abs(a.transform.lossyScale.x) + b.radius * Mathf.Abs(b.transform.lossyScale.x);
					if (Vector2.Distance(a.transform.position, b.transform.position) >= reach)
						continue;
					touching.Add((a, b));
					if (!contacts.Contains((a, b)))
					{
						a.gameObject.SendMessage("OnTriggerEnter2D", b);
						b.gameObject.SendMessage("OnTriggerEnter2D", a);
					}
				}
			}
			contacts = touching;
		}

		static void EndFrame()
		{
			foreach (var obj in destroyQueue.ToList())
				Remove(obj);
			destroyQueue.Clear();
			if (sceneToLoad == null)
				return;
			foreach (var go in objects.ToList())
				Remove(go);
			routines.Clear();
			contacts.Clear();
			scene = sceneToLoad;
			sceneToLoad = null;
			Action build;
			deferAwake = true;
			if (scenes.TryGetValue(scene, out build))
				build();
			deferAwake = false;
			foreach (var go in objects.Where(go => go.transform.parent == null).ToList())
				AwakeTree(go);
		}

		static void Remove(Object obj)
		{
			var component = obj as Component;
			if (component != null)
			{
				component.gameObject.components.Remove(component);
				component.destroyed = true;
				return;
			}
			var go = (GameObject)obj;
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			objects.Remove(go);
			foreach (var component in go.components)
				component.destroyed = true;
			foreach (var child in go.transform.children)
				MarkDestroyed(child.gameObject);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}
}
