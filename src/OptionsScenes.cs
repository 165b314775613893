/*
 * Shows the music and sound toggles and a credits popup, and stores each toggle in PlayerInfo.
 * Start sets both buttons from the saved preferences and switches their labels to the off text
 * when they are off. A tap then saves the button's new state, updates its label and applies the
 * setting.
 */
using UnityEngine;
using System.Collections;

public class OptionsScenes : MonoBehaviour
{
	private MusicManager musicManager;
	private PopupConfirmation currentPopup;
	
	public PopupConfirmation creditPopup;
	public Button musicButton;
	public Button soundButton;
	
	void Start (){
		Background background = FindObjectOfType(typeof(Background)) as Background;
		background.setToLightBlack();
		
		musicManager = FindObjectOfType(typeof(MusicManager)) as MusicManager;
		
		musicButton.setActive(PlayerInfo.Instance.isMusicOn());
		if(!musicButton.isActivated()){
			musicButton.label.text = LanguageManager.Instance.getString("music_off");
		}
		soundButton.setActive(PlayerInfo.Instance.isSoundOn());
		if(!soundButton.isActivated()){
			soundButton.label.text = LanguageManager.Instance.getString("sound_off");
		}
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
					if(pButton.clickAction()){
						string buttonName = hit.transform.name;
			        	StartCoroutine(buttonAction(buttonName));
					}
				}
			}
		}
	}
	
	IEnumerator buttonAction(string pButtonName){
		if(pButtonName == "btMusic" && currentPopup == null){
			
			// The state read here is the button's state after clickAction handled the tap. Music
			// is then restarted with the menu music or paused to match.
			PlayerInfo.Instance.setMusicOn(musicButton.isActivated());
			if(musicButton.isActivated()){
				musicButton.label.text = LanguageManager.Instance.getString("music_on");
				musicManager.playMenuMusic();
			}else{
				musicButton.label.text = LanguageManager.Instance.getString("music_off");
				musicManager.pauseMusic();
			}
		}
		if(pButtonName == "btSound" && currentPopup == null){
			PlayerInfo.Instance.setSoundOn(soundButton.isActivated());
			if(soundButton.isActivated()){
				soundButton.label.text = LanguageManager.Instance.getString("sound_on");
			}else{
				soundButton.label.text = LanguageManager.Instance.getString("sound_off");
			}
			// Once the preference is saved, the camera adapter is told to apply the sound setting.
			Camera.mainCamera.GetComponent<CameraAdapter>().mustDisableSound();
		}
		else if(pButtonName == "btCredits" && currentPopup == null){
			// Waits 0.3 seconds before opening the credits. While currentPopup refers to a live
			// popup, every button here is ignored.
			yield return new WaitForSeconds(0.3f);
			currentPopup = Instantiate(creditPopup,new Vector3(0,0,-25),Quaternion.identity) as PopupConfirmation;
			currentPopup.transform.parent = this.gameObject.transform;
		}
	}
}
