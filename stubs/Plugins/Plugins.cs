// Stand-ins for the plug-ins the game uses: ex2D sprites (exSprite, exSpriteFont, exAtlas), iTween
// moves and the Flurry analytics agent. Nothing is drawn; events are printed.
using System;
using System.Collections;
using UnityEngine;

// A blank placeholder atlas: element names only, no art.
public class exAtlas
{
	public string[] elementNames;
	public int GetIndexByName(string name) { return Array.IndexOf(elementNames, name); }
}

public class exSprite : MonoBehaviour
{
	public float width, height;
	public exAtlas atlas;
	public int index = -1;
	public void SetSprite(exAtlas atlas, int index, bool useTextureOffset) { this.atlas = atlas; this.index = index; }
}

public class exSpriteFont : MonoBehaviour
{
	public string text = "";
}

// Moves an object over the frames: after "delay" seconds, from where it starts to where it ends in
// "time" seconds. MoveFrom puts the object at "position" at once and brings it back.
public class iTween : MonoBehaviour
{
	Vector3 from, to;
	float delay, time, elapsed;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}
	public static void MoveTo(GameObject target, Hashtable args) { move(target, target.transform.position, (Vector3)args["position"], args); }
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Vector3 end = target.transform.position;
		target.transform.position = (Vector3)args["position"];
		move(target, target.transform.position, end, args);
	}
	static void move(GameObject target, Vector3 from, Vector3 to, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = from;
		tween.to = to;
		tween.time = Convert.ToSingle(args["time"]);
		tween.delay = Convert.ToSingle(args["delay"] ?? 0f);
	}
	void Update()
	{
		elapsed += Time.deltaTime;
		float done = Mathf.Clamp01((elapsed - delay) / time);
		transform.position = from + (to - from) * done;
		if (done >= 1) Destroy(this);
	}
}

public class FlurryAgent
{
	static readonly FlurryAgent instance = new FlurryAgent();
	public static FlurryAgent Instance { get { return instance; } }
	public void logEvent(string eventName) { Console.WriteLine("Flurry event: " + eventName); }
}
