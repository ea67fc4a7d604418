// Stand-in for the game engine's object model (UnityEngine 3.x era): objects, components, scripts
// and transforms, kept in one scene that host/ builds and Engine runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// As in the engine, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Engine.destroyQueue.Add(obj); }

		public static Object Instantiate(Object original)
		{
			// The engine can also clone a component or another object; this stub casts to
			// GameObject and throws for anything else.
			GameObject go = (GameObject) original;
			return Instantiate(original, go.transform.position, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject) original;
			var map = new Dictionary<object, object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (Component c in map.Values.OfType<Component>().ToList())
				foreach (FieldInfo f in Engine.Fields(c.GetType()))
					f.SetValue(c, Remap(f.GetValue(c), map));
			copy.name = source.name + "(Clone)";
			copy.active = true;
			// Only the position is applied: the rotation argument is ignored, while the engine
			// applies it.
			copy.transform.localPosition = position;
			Engine.AddRoot(copy);
			foreach (Component c in map.Values.OfType<Component>().ToList())
				Engine.Awake(c);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name, false) { active = source.active, layer = source.layer };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.angle = source.transform.angle;
			copy.transform.parentTransform = parent;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component cc = (Component) Activator.CreateInstance(c.GetType(), true);
				foreach (FieldInfo f in Engine.Fields(c.GetType()))
					f.SetValue(cc, f.GetValue(c));
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				copy.transform.children.Add(CopyTree(child.gameObject, copy.transform, map).transform);
			return copy;
		}

		// References into the copied hierarchy point at the copies; lists and arrays are copied.
		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null || value is string) return value;
			if (map.TryGetValue(value, out object mapped)) return mapped;
			if (value is Array array)
			{
				Array copy = (Array) array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList) Activator.CreateInstance(value.GetType());
				foreach (object o in list) copy.Add(Remap(o, map));
				return copy;
			}
			return value;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (inScene && !Engine.buildingPrefab) Engine.AddRoot(this);
		}

		internal bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Camera camera { get { return GetComponent<Camera>(); } }

		public static GameObject Find(string name)
		{
			// The name must match exactly; a path with '/' is not followed here as it is in the
			// engine.
			return Engine.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.children) child.gameObject.SetActiveRecursively(state);
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component { return (T) AddComponent(typeof(T)); }

		public Component AddComponent(string className)
		{
			return AddComponent(AppDomain.CurrentDomain.GetAssemblies()
				.Select(a => a.GetType(className)).First(t => t != null));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component) Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (Engine.InScene(this)) Engine.Awake(c);
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () => Engine.Call(this, methodName)));
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		internal float angle;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			// Only the parents' positions are added, so a parent's scale or rotation does not move
			// the child as it would in the engine.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				else Engine.roots.Remove(gameObject);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				else Engine.AddRoot(gameObject);
				position = world;
			}
		}

		public void Translate(Vector3 v) { localPosition = localPosition + v; }
		/// <summary>
		/// The axis is ignored and one angle is kept, where the engine rotates about the given
		/// axis.
		/// </summary>
		public void Rotate(Vector3 axis, float degrees) { angle = (angle + degrees) % 360; }
		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
	}
}
