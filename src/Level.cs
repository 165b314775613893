using UnityEngine;

/// <summary>
/// One level of the level grid, with its number, its letter and its medals; a locked level is
/// shown without its number.
/// </summary>
public class Level : MonoBehaviour
{
	public exSpriteFont number;
	public exSprite letter;
	public exSprite medals;
	public bool isUnlocked;
	
	private short id;
	
	public void inititialize(short pId, int pType, bool pHasLetter, bool pIsUnlocked){
		id = pId;
		name = "Level"+pId;
		isUnlocked = pIsUnlocked;
		number.text = isUnlocked ? pId.ToString() : string.Empty;
		exSprite sprite = GetComponent<exSprite>();
		sprite.SetSprite(sprite.atlas, sprite.atlas.GetIndexByName(isUnlocked ? "level" : "level_locked"), false);
		letter.renderer.enabled = pHasLetter;
	}
	
	public void setMedalsType(int pMedals){
		medals.SetSprite(medals.atlas, medals.atlas.GetIndexByName("medals_"+pMedals), false);
	}
	
	public short getId(){
		return id;
	}
}
