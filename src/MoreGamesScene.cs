/*
 * Lists other games. Tapping a game's button logs an analytics event and opens that game's store
 * page. Start logs one event for showing the scene, and Update runs buttonAction as a coroutine so
 * that it can wait.
 */
using UnityEngine;
using System.Collections;

public class MoreGamesScene : MonoBehaviour
{
	private Transform currentPopup;

	void Start (){
		FlurryAgent.Instance.logEvent("[More Games] Display");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetButtonDown("Fire1")){
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	
	        if (Physics.Raycast(ray, out hit, 100)){
				if(hit.transform.tag == "button"){
					Button pButton = hit.transform.GetComponent<Button>();
					// Only objects tagged button count, and only when their clickAction accepts
					// the tap.
					if(pButton.clickAction()){
						string buttonName = hit.transform.name;
			        	StartCoroutine(buttonAction(buttonName));
					}
				}
			}
		}
	}
	
	IEnumerator buttonAction(string pButtonName){
		if(pButtonName == "btPuzzleForge" && currentPopup == null){
			// Both the event and the page are delayed by 0.3 seconds after the tap.
			yield return new WaitForSeconds(0.3f);
			FlurryAgent.Instance.logEvent("[More Games] Puzzle Forge");
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.calralor.puzzleforge");
		}
		else if(pButtonName == "btHungryCat" && currentPopup == null){
			yield return new WaitForSeconds(0.3f);
			FlurryAgent.Instance.logEvent("[More Games] Hungry Cat");
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.calralor.hungrycat");
		
		}else if(pButtonName == "btGoblinsRush" && currentPopup == null){
			yield return new WaitForSeconds(0.3f);
			FlurryAgent.Instance.logEvent("[More Games] Goblins Rush");
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.partnerstudio.goblinsrush");
		}
	}
}
