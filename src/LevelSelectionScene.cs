/*
 * Builds the grid of twenty level tiles for the current world and starts a level when an unlocked
 * tile is tapped. Start clears the current level, finds the HUD by object name and lays out the
 * animated tiles. It also shows the rate-it popup once, after the total score passes 100000.
 * Launching a level slides the scene's objects off to the left, waits for that, then loads the
 * level's scene by name.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectionScene : MonoBehaviour
{
	public Level LevelPrefab;
	private float levelPrefabWidth;
	private float levelPrefabHeight;
	
	private float margeX = 10;
	private float margeY = 10;
	
	private Background background;
	private HudButtons hudButtons;
	private PopupConfirmation currentPopup;
	
	public PopupConfirmation rateItPopup;
	
	// Use this for initialization
	void Start ()
	{
		PlayerInfo.Instance.currentTuesdayLevel = -1;
		
		// The HUD is found by scanning every GameObject for the name HUDButton; Update reads its
		// currentPopup on every click.
		object[] obj = FindObjectsOfType(typeof( GameObject ));
		foreach(object o in obj)
		{
			GameObject g = (GameObject)o;
			if(g.name == "HUDButton"){
				hudButtons = g.GetComponent<HudButtons>();
				break;
			}
		}
		
		PlayerInfo.Instance.setCurrentLevel(-1);
		levelPrefabHeight = LevelPrefab.GetComponent<exSprite>().height;
        levelPrefabWidth = LevelPrefab.GetComponent<exSprite>().width;
		for( short x = 1; x < 21 ; x++){
			createNewLevel(x);
		}
		
		if(!PlayerInfo.Instance.hasShownRateIt() && PlayerInfo.Instance.getTotalScore() > 100000){
			currentPopup = Instantiate(rateItPopup, new Vector3(0,0,-25),Quaternion.identity) as PopupConfirmation;
			PlayerInfo.Instance.setHasShownRateItPopupUp();
			currentPopup.transform.parent = this.gameObject.transform;
		}
			
		Camera.mainCamera.GetComponent<CameraAdapter>().background.setToLightBlack();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(hudButtons.currentPopup == null && Input.GetButtonDown("Fire1")){
			RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	
	        if (Physics.Raycast(ray, out hit, 100)){
				// Tile taps are ignored while the rate-it popup is open, and locked levels do
				// nothing.
				if(hit.transform.tag == "level" && currentPopup == null){
					Button pButton = hit.transform.GetComponent<Button>();
					if(pButton.clickAction()){
						Level level = hit.transform.GetComponent<Level>();
						if(level.isUnlocked){
							goToSelectLevel(level.getId());
						}
					}
				}
				else if(hit.transform.name == "btRateIt"){
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.calralor.gogoblins");
					currentPopup.desappear();
				}
			}
		}
	}
	
	void goToSelectLevel(short plevel){
		PlayerInfo.Instance.setCurrentLevel(plevel);
		StartCoroutine(launcheLevel(plevel));
	}
	
	IEnumerator launcheLevel(short plevel){
		goAway();
		// Matches the 0.3 second slide-out started by goAway.
		yield return new WaitForSeconds(0.3f);
		// The name joins the world and level numbers, e.g. world 2, level 7 loads "World2Level7".
		ScenesManager.Instance.changeScene("World"+PlayerInfo.Instance.currentWorld.ToString()+"Level"+plevel.ToString());
	}
	
	void createNewLevel(short pId){
		// Columns (pId-1)%4 span -2 to 1 steps, shifted by half a tile so the four columns centre
		// on x=0; rows step down by (pId-1)/4. E.g. level 6 is the second tile of the second row.
		Level level = (Level)Instantiate(LevelPrefab,new Vector3((-2+(pId-1)%4)*(levelPrefabWidth+margeX)+levelPrefabWidth/2,CameraAdapter.getYTopBorder()-levelPrefabHeight-(levelPrefabHeight+margeY)*((pId-1)/4),0),Quaternion.identity);
		level.transform.parent = this.gameObject.transform;
		level.inititialize(pId,0,PlayerInfo.Instance.getLetterForThisLevel(pId),PlayerInfo.Instance.isLevelUnlocked(pId));
		level.setMedalsType(PlayerInfo.Instance.getMedalsForThisLevel(pId));
		// Tiles fly in from the right in turn, level 1 at 0.35 s up to level 20 at 1.30 s.
		iTween.MoveFrom(level.gameObject,iTween.Hash("position",new Vector3(1000,level.transform.position.y,level.transform.position.z),"time",0.3f,"delay", 0.30f + 0.05 * pId));
	}
	
	void goAway(){
		object[] obj = FindObjectsOfType(typeof( GameObject ));
		foreach(object o in obj)
		{
			GameObject g = (GameObject)o;
			// Objects are matched by name, so anything named with Background, World or Level moves
			// off along with the HUD.
			if(g.name.Contains("Background") || g.name.Contains("World") || g.name.Contains("Level") || g.name == "HUDButton" ){
				iTween.MoveTo(g,iTween.Hash("position",new Vector3(-1000,g.transform.position.y,g.transform.position.z),"time",0.3f,"delay",0.01f));
			}
		}	
		
	}
}
