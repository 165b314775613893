using UnityEngine;

/// <summary>
/// A popup with a title, a description, a gold icon and its own buttons; a tap on one of its
/// buttons closes it, after the screen has read that tap.
/// </summary>
public class PopupConfirmation : MonoBehaviour
{
	public exSpriteFont title;
	public exSpriteFont description;
	public exSprite gold;
	
	void Update ()
	{
		if(Input.GetButtonDown("Fire1")){
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			if (Physics.Raycast(ray, out hit, 100) && hit.transform.parent == transform && hit.transform.tag == "button"){
				desappear();
			}
		}
	}
	
	public void hideGold(){
		gold.renderer.enabled = false;
	}
	
	public void desappear(){
		Destroy(gameObject);
	}
}
