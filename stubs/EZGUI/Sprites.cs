// Stand-in for the sprite plugin (SpriteManager 2 era API): sprite state, no drawing.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public float width, height;
	public int drawLayer;
	public SpriteManager manager;
	public bool managed;
	public bool Managed { get { return managed; } set { managed = value; } }
}

public class SpriteManager : MonoBehaviour
{
	public void AddSprite(GameObject go) { AddSprite(go.GetComponent<SpriteRoot>()); }

	public void AddSprite(SpriteRoot sprite)
	{
		sprite.managed = true;
		sprite.manager = this;
	}
}

public class UVAnimation
{
	public string name;
	public int loopCycles;
}

public class PackedSprite : SpriteRoot
{
	UVAnimation curAnim;

	public void PlayAnim(string name) { curAnim = new UVAnimation { name = name }; }
	public void PlayAnim(int index) { PlayAnim(index.ToString()); }
	public void StopAnim() { curAnim = null; }
	/// <summary>
	/// Pause, unpause and framerate calls do nothing here, unlike SpriteManager 2, which pauses
	/// animations and sets their speed.
	/// </summary>
	public void PauseAnim() { }
	public void UnpauseAnim() { }
	public UVAnimation GetCurAnim() { return curAnim; }
	public void SetFramerate(float fps) { }
}

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos { Middle_Right }

	string value = "";
	public float characterSize = 1;
	public Anchor_Pos Anchor;
	public Color Color;
	public string text { get { return value; } set { this.value = value; } }
	public string Text { get { return value; } set { this.value = value; } }
	public void SetCharacterSize(float size) { characterSize = size; }
}
