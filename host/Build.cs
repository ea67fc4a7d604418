// Small helpers with which host/ builds scene objects and prefabs in code, as the engine's
// Inspector would have set them up.
using System;
using UnityEngine;

static class Build
{
	public static GameObject Obj(string name, Component parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(string name, Component parent = null, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Obj(name, parent, x, y, z).AddComponent<T>();
	}

	public static SpriteText Text(string name, Component parent, string text = "", float x = 0, float y = 0)
	{
		SpriteText t = Add<SpriteText>(name, parent, x, y);
		t.Text = text;
		return t;
	}

	public static PackedSprite Sprite(string name, Component parent = null, float x = 0, float y = 0, float size = 1)
	{
		PackedSprite s = Add<PackedSprite>(name, parent, x, y);
		s.width = s.height = size;
		return s;
	}

	public static T Button<T>(string name, Component parent, MonoBehaviour script, string method, float x = 0, float y = 0) where T : UIControl
	{
		T b = Add<T>(name, parent, x, y);
		b.width = b.height = 1;
		b.scriptWithMethodToInvoke = script;
		b.methodToInvoke = method;
		return b;
	}

	public static UIButton Button(string name, Component parent, MonoBehaviour script, string method, float x = 0, float y = 0)
	{
		return Button<UIButton>(name, parent, script, method, x, y);
	}

	// A prefab: built out of the scene; registered under its Resources path, or kept for a field.
	public static GameObject Prefab(string path, Action<GameObject> fill, bool register = true)
	{
		Engine.buildingPrefab = true;
		var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
		fill(go);
		Engine.buildingPrefab = false;
		if (register) Resources.prefabs[path] = go;
		return go;
	}

	public static GameObject SpritePrefab(string path, bool register = true)
	{
		return Prefab(path, go => go.AddComponent<PackedSprite>().width = 1, register);
	}
}
