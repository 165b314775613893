using UnityEngine;

/// <summary>
/// A tappable button. A toggle button flips its state on each tap; another one only counts taps
/// while it is active.
/// </summary>
public class Button : MonoBehaviour
{
	public exSpriteFont label;
	public bool isToggle;
	
	private bool activated = true;
	
	public bool clickAction(){
		if(isToggle){
			activated = !activated;
		}
		return isToggle || activated;
	}
	
	public void setActive(bool pActive){
		activated = pActive;
	}
	
	public bool isActivated(){
		return activated;
	}
}
