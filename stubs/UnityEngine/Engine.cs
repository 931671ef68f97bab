// Stand-in for Unity's player loop, for the host that plays Unity's part: it builds levels from
// the builders it was given, steps frames (due Invokes, pending Starts, Updates, coroutines, then
// the end of the frame) and starts a fresh game with everything from the last one destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal sealed class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeat;
		}

		internal sealed class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public double until;
			public bool endOfFrame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<int, Func<GameObject>> builders = new Dictionary<int, Func<GameObject>>();
		static readonly Dictionary<int, GameObject> loaded = new Dictionary<int, GameObject>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static double now;
		static int frame;
		static bool inFrame;

		/// <summary>Every live object, in the order they were made.</summary>
		public static IReadOnlyList<GameObject> Objects { get { return objects; } }

		/// <summary>Destroys everything of the last game and points PlayerPrefs at saveFolder.</summary>
		public static void NewGame(string saveFolder)
		{
			foreach (GameObject obj in objects.ToArray()) {
				Object.Destroy(obj);
			}
			behaviours.Clear();
			invokes.Clear();
			routines.Clear();
			builders.Clear();
			loaded.Clear();
			now = 0;
			Time.time = 0;
			Application.persistentDataPath = saveFolder;
			System.IO.Directory.CreateDirectory(saveFolder);
			Application.ClearReachability();
			PlayerPrefs.Load();
		}

		/// <summary>Registers what Application.LoadLevelAdditive(level) builds: one root object.</summary>
		public static void RegisterLevel(int level, Func<GameObject> builder)
		{
			builders[level] = builder;
		}

		internal static void LoadLevel(int level)
		{
			loaded[level] = builders[level]();
		}

		internal static void UnloadLevel(int level)
		{
			if (loaded.TryGetValue(level, out GameObject root)) {
				Object.Destroy(root);
				loaded.Remove(level);
			}
		}

		/// <summary>Runs one frame that advances the clock by deltaTime.</summary>
		public static void Step(float deltaTime)
		{
			frame++;
			inFrame = true;
			now += deltaTime;
			Time.time = (float)now;
			Time.deltaTime = deltaTime;
			foreach (Invocation invocation in invokes.ToArray()) {
				if (invocation.due > now + 1e-6 || !invokes.Contains(invocation)) {
					continue;
				}
				if (invocation.repeat > 0) {
					invocation.due += invocation.repeat;
				} else {
					invokes.Remove(invocation);
				}
				Call(invocation.target, invocation.method);
			}
			foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
				if (!behaviour.started && Running(behaviour)) {
					behaviour.started = true;
					Call(behaviour, "Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
				if (behaviour.started && Running(behaviour)) {
					Call(behaviour, "Update");
				}
			}
			foreach (Routine routine in routines.ToArray()) {
				if (!routine.endOfFrame && routine.frame <= frame && routine.until <= now + 1e-6 && routines.Remove(routine)) {
					Resume(routine);
				}
			}
			foreach (Routine routine in routines.ToArray()) {
				if (routine.endOfFrame && routine.frame <= frame && routines.Remove(routine)) {
					Resume(routine);
				}
			}
			inFrame = false;
		}

		static bool Running(MonoBehaviour behaviour)
		{
			return behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
		}

		/// <summary>Runs a coroutine to its next yield and decides when it goes on.</summary>
		internal static void Resume(Routine routine)
		{
			try {
				if (!routine.body.MoveNext()) {
					return;
				}
			} catch (Exception e) {
				Report(e);
				return;
			}
			object wait = routine.body.Current;
			routine.until = 0;
			routine.endOfFrame = wait is WaitForEndOfFrame;
			routine.frame = routine.endOfFrame && inFrame ? frame : frame + 1;
			if (wait is WaitForSeconds seconds) {
				routine.until = now + seconds.seconds;
			}
			routines.Add(routine);
		}

		/// <summary>A component's object became active (on) or inactive: Awake, OnEnable, OnDisable.</summary>
		internal static void Propagate(GameObject obj, bool on)
		{
			foreach (Component component in obj.components.ToArray()) {
				if (component is MonoBehaviour behaviour && obj.activeInHierarchy == on) {
					if (on) {
						Enable(behaviour);
					} else if (behaviour.enabled) {
						routines.RemoveAll(r => r.owner == behaviour);
						Call(behaviour, "OnDisable");
					}
				}
			}
			foreach (Transform child in obj.transform.children.ToArray()) {
				if (child.gameObject.activeSelf) {
					Propagate(child.gameObject, on);
				}
			}
		}

		internal static void Enable(MonoBehaviour behaviour)
		{
			if (!behaviour.awoken) {
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
			if (behaviour.enabled) {
				Call(behaviour, "OnEnable");
			}
		}

		internal static void Forget(Component component)
		{
			behaviours.Remove(component as MonoBehaviour);
			invokes.RemoveAll(i => i.target == component);
			routines.RemoveAll(r => r.owner == component);
		}

		/// <summary>Calls a method by name on the runtime type or a base type, private ones too.</summary>
		internal static object Call(Component target, string method, params object[] args)
		{
			(Type, string, int) key = (target.GetType(), method, args.Length);
			if (!methods.TryGetValue(key, out MethodInfo found)) {
				for (Type type = target.GetType(); type != null && found == null; type = type.BaseType) {
					found = Array.Find(type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
						info => info.Name == method && info.GetParameters().Length == args.Length);
				}
				methods[key] = found;
			}
			return found == null ? null : Invoke(found, target, args);
		}

		/// <summary>Invokes a script method; an exception is printed as Unity's console shows it.</summary>
		public static object Invoke(MethodInfo info, object target, object[] args)
		{
			try {
				return info.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
				return null;
			}
		}

		static void Report(Exception e)
		{
			Console.WriteLine(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}
	}
}
