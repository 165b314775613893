/*
 * Switches the background's sprite to the "background_light_black" element of the atlas it already
 * uses.
 */
using UnityEngine;

/// <summary>
/// The menus' background.
/// </summary>
public class Background : MonoBehaviour
{
	public void setToLightBlack(){
		exSprite sprite = GetComponent<exSprite>();
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName("background_light_black"), false);
	}
}
