using UnityEngine;

/// <summary>
/// The HUD over the menus (object named HUDButton): the player's tickets and the popup it has open,
/// if any.
/// </summary>
public class HudButtons : MonoBehaviour
{
	public PopupConfirmation currentPopup;
	public exSpriteFont ticketValue;
	
	void Start ()
	{
		updateTicket();
	}
	
	public void updateTicket(){
		ticketValue.text = PlayerInfo.Instance.getTicket().ToString();
	}
}
