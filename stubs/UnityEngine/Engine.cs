// Stand-in for the game engine's player loop: the loaded scene, Awake/Start/Update, Invoke,
// end-of-frame Destroy and level loads. host/ builds the scenes and calls Frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
		internal static bool buildingPrefab;
		internal static string pendingLevel;
		internal static Action<string> sceneLoader;
		internal static event Action OnFrame;
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }

		internal static bool InScene(GameObject go)
		{
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			return roots.Contains(go);
		}

		internal static IEnumerable<GameObject> AllObjects()
		{
			return roots.ToList().SelectMany(Tree);
		}

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
				foreach (GameObject g in Tree(child.gameObject)) yield return g;
		}

		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (; type != null && type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(All | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsLiteral) yield return f;
		}

		static MethodInfo Method(Type type, string name, int args)
		{
			for (; type != null; type = type.BaseType)
			{
				MethodInfo m = type.GetMethods(All | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				if (m != null) return m;
			}
			return null;
		}

		// Calls a script's method by name, private too; a script's exception is logged and the frame goes on.
		internal static bool Call(object target, string name, params object[] args)
		{
			MethodInfo m = Method(target.GetType(), name, args.Length);
			if (m == null) return false;
			try { m.Invoke(target, args); }
			catch (TargetInvocationException e) { Console.WriteLine("Exception: " + e.InnerException); }
			return true;
		}

		// While host/ builds a scene, Awake waits until every object of it is in place.
		internal static bool loading;
		static readonly List<Component> pendingAwake = new List<Component>();

		internal static void Awake(Component c)
		{
			if (loading) pendingAwake.Add(c);
			else Call(c, "Awake");
		}

		internal static void EndLoad()
		{
			loading = false;
			foreach (Component c in pendingAwake.ToList()) Call(c, "Awake");
			pendingAwake.Clear();
		}

		internal static void SendMessage(GameObject go, string name, params object[] args)
		{
			foreach (Component c in go.components.ToList()) Call(c, name, args);
		}

		// Sends a message to every active script of the scene, e.g. OnApplicationPause.
		internal static void Broadcast(string name, params object[] args)
		{
			foreach (GameObject go in AllObjects().Where(g => g.activeInHierarchy)) SendMessage(go, name, args);
		}

		/// <summary>
		/// Runs Start for scripts not yet started, then Update, then due Invoke calls; unlike the
		/// engine's loop, there is no FixedUpdate, LateUpdate or coroutine step.
		/// </summary>
		internal static void Frame(float step)
		{
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> scripts = AllObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour s in scripts.Where(s => !s.started))
			{
				s.started = true;
				Call(s, "Start");
			}
			foreach (MonoBehaviour s in scripts)
				if (!s.destroyed && s.gameObject.activeInHierarchy) Call(s, "Update");
			foreach (var due in invokes.Where(i => i.Key <= Time.time).ToList())
			{
				invokes.Remove(due);
				due.Value();
			}
			OnFrame?.Invoke();
			Input.EndFrame();
			EndFrame();
		}

		internal static void EndFrame()
		{
			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				// Every root is destroyed on a level load, and there is no way to keep an object
				// across loads as the engine allows.
				foreach (GameObject go in roots.ToList()) DestroyNow(go);
				invokes.Clear();
				Application.loadedLevelName = level;
				sceneLoader(level);
			}
		}

		static void DestroyNow(Object o)
		{
			if (o is GameObject go)
			{
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				else roots.Remove(go);
				foreach (GameObject g in Tree(go)) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
			}
			else if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}
	}
}
