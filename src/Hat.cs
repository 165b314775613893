/*
 * Shows one hat of the picker. init stores the id and names the object HatMenu plus the id, for
 * example HatMenu7, so it can be found by that name. updateDisplay reads the hat's saved state
 * from PlayerInfo: the sprite is hat_{id} once unlocked, else hat_locked, and the worn mark is
 * visible only while the hat is equipped.
 */
using UnityEngine;

/// <summary>
/// One hat of the hat picker, shown locked, owned or worn.
/// </summary>
public class Hat : MonoBehaviour
{
	public exSprite equipedMark;
	
	private short id;
	
	public void init(short pId){
		id = pId;
		name = "HatMenu"+pId;
		updateDisplay();
	}
	
	public short getId(){
		return id;
	}
	
	public bool isHatUnlocked(){
		return PlayerInfo.Instance.isHatUnlocked(id);
	}
	
	public bool isHatEquiped(){
		return PlayerInfo.Instance.isHatEquiped(id);
	}
	
	public void updateDisplay(){
		exSprite sprite = GetComponent<exSprite>();
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(isHatUnlocked() ? "hat_"+id : "hat_locked"), false);
		equipedMark.renderer.enabled = isHatEquiped();
	}
}
