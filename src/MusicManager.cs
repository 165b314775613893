using UnityEngine;

/// <summary>
/// Plays the menu music through its AudioSource while the player has music on.
/// </summary>
public class MusicManager : MonoBehaviour
{
	void Start ()
	{
		if(PlayerInfo.Instance.isMusicOn()){
			playMenuMusic();
		}
	}
	
	public void playMenuMusic(){
		AudioSource music = GetComponent<AudioSource>();
		if(!music.isPlaying){
			music.Play();
		}
	}
	
	public void pauseMusic(){
		GetComponent<AudioSource>().Pause();
	}
}
