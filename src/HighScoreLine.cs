using UnityEngine;

/// <summary>
/// One line of the leaderboard; the player's own line is shown bold.
/// </summary>
public class HighScoreLine : MonoBehaviour
{
	public exSpriteFont nameValue;
	public exSpriteFont scoreValue;
	public exSpriteFont rankValue;
	public exSprite boldBackground;
	
	public void makeMeBold(){
		boldBackground.renderer.enabled = true;
	}
	
	public void makeMeNormal(){
		boldBackground.renderer.enabled = false;
	}
}
