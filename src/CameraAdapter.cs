using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the main camera: loads the languages when a screen starts, knows the screen's top
/// border and shows the achievement and information messages.
/// </summary>
public class CameraAdapter : MonoBehaviour
{
	public Background background;
	public PopupConfirmation messagePopup;
	
	private float messageDuration = 2;
	
	void Awake ()
	{
		// English first, then the device's language over it; English alone when that file is missing.
		TextAsset english = Resources.Load("Languages/English") as TextAsset;
		TextAsset current = Resources.Load("Languages/"+Application.systemLanguage.ToString()) as TextAsset;
		LanguageManager.Instance.loadLanguages(english, current == null ? english : current);
	}
	
	void Start ()
	{
		mustDisableSound();
	}
	
	public static float getYTopBorder(){
		return Camera.main.transform.position.y + Camera.main.orthographicSize;
	}
	
	public void createNewAchievement(Achievements pAchievement){
		displayMessage(LanguageManager.Instance.getString("achievement_unlocked"), LanguageManager.Instance.getStringArray("achievements", pAchievement.index));
	}
	
	public void createNewInformationMessage(string pMessage){
		displayMessage(LanguageManager.Instance.getString("information"), pMessage).hideGold();
	}
	
	/// <summary>
	/// Mutes the sound effects, played on the camera, when the player turned sound off.
	/// </summary>
	public void mustDisableSound(){
		GetComponent<AudioSource>().mute = !PlayerInfo.Instance.isSoundOn();
	}
	
	private PopupConfirmation displayMessage(string pTitle, string pDescription){
		// z of -30 keeps the message in front of the screens' popups.
		PopupConfirmation message = Instantiate(messagePopup,new Vector3(0,0,-30),Quaternion.identity) as PopupConfirmation;
		message.title.text = pTitle;
		message.description.text = pDescription;
		StartCoroutine(hideMessage(message));
		return message;
	}
	
	IEnumerator hideMessage(PopupConfirmation pMessage){
		yield return new WaitForSeconds(messageDuration);
		pMessage.desappear();
	}
}
