/*
 * Shows a paged grid of hats, 25 at a time out of 100, and lets the player equip, unequip or buy
 * them with tickets. Start builds the first page of hat objects once. Paging then reuses those
 * same objects: it slides them off screen, gives them new ids and slides them back in. A tap on a
 * locked hat remembers it in currentHat and opens a buy popup, and a later btOk spends a ticket on
 * it.
 */
using UnityEngine;
using System.Collections;

public class HatSelectionScene : MonoBehaviour
{
	public Hat hatPrefab;
	public PopupConfirmation buyPopup;
	public exSpriteFont pageNumber;
	public exSpriteFont hatEquiped;
	
	private float hatPrefabWidth;
	private float hatPrefabHeight;
	
	private float margeX = 10;
	private float margeY = 10;
	
	private HudButtons hudButtons;
	private PopupConfirmation currentPopup;
	private Hat currentHat;
	
	/// <summary>
	/// Index of the first hat on the current page, always a multiple of numberOfHatsToDisplay: 0,
	/// 25, 50 or 75.
	/// </summary>
	private int currentIndex;
	private int numberOfHatsToDisplay = 25;
	private int numberOfHatsTotal = 100;
	
	// Use this for initialization
	void Start ()
	{
		// The sprite size must be read before createHats, because the grid spacing is built from
		// it.
		hatPrefabHeight = hatPrefab.GetComponent<exSprite>().height;
        hatPrefabWidth = hatPrefab.GetComponent<exSprite>().width;
		
		// currentIndex is still 0 here, so this creates hats 0 to 24.
		createHats(currentIndex,numberOfHatsToDisplay);
		hudButtons = FindObjectOfType(typeof(HudButtons)) as HudButtons;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Clicks are ignored while the HUD has a popup open. Only objects tagged button within 100
		// units count, and only when their clickAction accepts the click.
		if(hudButtons.currentPopup == null && Input.GetButtonDown("Fire1")){
			RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	
	        if (Physics.Raycast(ray, out hit, 100)){
				if(hit.transform.tag == "button"){
					Button pButton = hit.transform.GetComponent<Button>();
					if(pButton.clickAction()){
						buttonAction(pButton);
					}
				}
			}
		}
	}
	
	void buttonAction(Button pButton){
		if(pButton.transform.name == "btNext"){
			// With 100 hats and 25 per page, Next works up to currentIndex 50, so the last page
			// starts at 75; Prev needs at least 25.
			if(currentIndex < numberOfHatsTotal - numberOfHatsToDisplay){
				gotoToNext();
			}
		}else if(pButton.transform.name == "btPrev"){
			if(currentIndex >= numberOfHatsToDisplay){
				gotoToPrev();
			}
		}
		
		if(pButton.transform.name.Contains("HatMenu")){
			print ("la");
			Hat hat = pButton.GetComponent<Hat>();
			if(hat.isHatUnlocked()){
				if(hat.isHatEquiped()){
					PlayerInfo.Instance.unequipHat(hat.getId());
				}else{
					PlayerInfo.Instance.equipHat(hat.getId());
				}
				hatEquiped.text = PlayerInfo.Instance.getHatEquipedNumber().ToString();
			}else{
				currentHat = hat;
				// Nothing is bought yet; the hat is kept in currentHat until btOk is pressed on
				// this popup.
				currentPopup = Instantiate(buyPopup,new Vector3(0,0,-25),Quaternion.identity) as PopupConfirmation;
				currentPopup.title.text = LanguageManager.Instance.getString("buy_new_theme");
				currentPopup.description.text = LanguageManager.Instance.getString("buy_new_theme_desc");
				currentPopup.hideGold();
				currentPopup.transform.parent = this.gameObject.transform;
			}
			hat.updateDisplay();
			
		}else if(pButton.transform.name == "btOk" && currentPopup != null){
			// Buying costs one ticket. With none left, only an information message is shown.
			if(PlayerInfo.Instance.getTicket() > 0){
				PlayerInfo.Instance.buyNewHat(currentHat.getId());
				currentHat.updateDisplay();
				currentHat = null;
				PlayerInfo.Instance.spendTicket(1);
				hudButtons.updateTicket();
				hatEquiped.text = PlayerInfo.Instance.getHatEquipedNumber().ToString();
			}else{
				Camera.main.GetComponent<CameraAdapter>().createNewInformationMessage(LanguageManager.Instance.getString("need_more_ticket"));
			}
		}
	}
	
	void gotoToPrev(){
		Hat[] oldHats = FindObjectsOfType(typeof(Hat)) as Hat[];
		for (int i=0; i<numberOfHatsToDisplay; i++){
			Hat hatTmp = oldHats[i];
			// Slides each shown hat off to the right over 0.3 seconds; displayHats then brings
			// them back in from the same side.
			iTween.MoveTo(hatTmp.gameObject,iTween.Hash("position",new Vector3(1000,hatTmp.transform.position.y,hatTmp.transform.position.z),"time",0.3f));
		}
		currentIndex -= numberOfHatsToDisplay;
		
		StartCoroutine(displayHats(currentIndex,currentIndex + numberOfHatsToDisplay,-1));
	}
	
	void gotoToNext(){
		Hat[] oldHats = FindObjectsOfType(typeof(Hat)) as Hat[];
		for (int i=0; i<numberOfHatsToDisplay; i++){
			Hat hatTmp = oldHats[i];
			iTween.MoveTo(hatTmp.gameObject,iTween.Hash("position",new Vector3(-1000,hatTmp.transform.position.y,hatTmp.transform.position.z),"time",0.3f));
		}
		currentIndex += numberOfHatsToDisplay;
		StartCoroutine(displayHats(currentIndex,currentIndex + numberOfHatsToDisplay,1));
	}
	
	IEnumerator displayHats(int pFirst, int pLast, int pDirection){
		Hat[] hats = FindObjectsOfType(typeof(Hat)) as Hat[];
		
		// Waits until the 0.3 second slide-out has finished before changing ids and positions.
		yield return new WaitForSeconds(0.5f);
		int index = 0;
		for (int i=pFirst; i<pLast && index < numberOfHatsToDisplay;i++){
			Hat hatTmp = hats[index++];
			// Shifts each hat's id by one page, e.g. hat 3 becomes 28 going forward. Only x is
			// then recomputed from the new column; rows keep their y.
			hatTmp.init( (short)(hatTmp.getId()+numberOfHatsToDisplay*pDirection));
			hatTmp.transform.position = new Vector3((-2+hatTmp.getId()%5)*(hatPrefabWidth+margeX),hatTmp.transform.position.y,hatTmp.transform.position.z);
			iTween.MoveFrom(hatTmp.gameObject,iTween.Hash("position",new Vector3(1000*pDirection,hatTmp.transform.position.y,hatTmp.transform.position.z),"time",0.3f));
		}
		// Integer division gives the page, e.g. pFirst 50 shows "3/4".
		pageNumber.text = Mathf.FloorToInt(pFirst/numberOfHatsToDisplay+1).ToString() + "/"+Mathf.FloorToInt(numberOfHatsTotal/numberOfHatsToDisplay).ToString();
	}
	
	public void createHats(int pFirst, int pLast){
		pageNumber.text = Mathf.FloorToInt(pFirst/numberOfHatsToDisplay+1).ToString() + "/"+Mathf.FloorToInt(numberOfHatsTotal/numberOfHatsToDisplay).ToString();
		for (int i=pFirst; i<pLast;i++){
			// Column i%5 runs from -2 to 2 around x=0, and row i/5 steps down from the top border;
			// e.g. i=7 sits in the middle column of the second row.
			Hat hatTmp = (Hat)Instantiate(hatPrefab,new Vector3((-2+i%5)*(hatPrefabWidth+margeX),CameraAdapter.getYTopBorder()-hatPrefabHeight*5-(hatPrefabHeight+margeY)*(i/5),0),Quaternion.identity);
			hatTmp.transform.parent = this.gameObject.transform;
			hatTmp.init((short)i);
			// Staggered delays, 0.30 s for hat 0 up to 1.50 s for hat 24, make the grid fill in
			// one hat at a time.
			iTween.MoveFrom(hatTmp.gameObject,iTween.Hash("position",new Vector3(1000,hatTmp.transform.position.y,hatTmp.transform.position.z),"time",0.3f,"delay", 0.30f + 0.05 * i));
		}
		hatEquiped.text = PlayerInfo.Instance.getHatEquipedNumber().ToString();
	}
}
