using UnityEngine;

/// <summary>
/// Changes from one scene to another.
/// </summary>
public class ScenesManager
{
	private static readonly ScenesManager instance;
	
	static ScenesManager()
	{
		instance = new ScenesManager ();
	}
	
	public static ScenesManager Instance {
		get {
			return instance;
		}
	}
	
	public void changeScene(string pSceneName){
		Application.LoadLevel(pSceneName);
	}
}
