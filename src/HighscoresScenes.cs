/*
 * Runs the online leaderboard. It makes sure the player has a registered name, uploads the total
 * score when needed and pages through the downloaded board ten rows at a time. A player named
 * "default" is first asked for a name through the touch keyboard, which Update polls each frame.
 * createUser then registers that name and, on success, calls displayHighScores. displayHighScores
 * starts four independent requests whose answers fill the rank, the score count and the cached
 * board. The paging buttons only read that cached board and never go back to the network.
 */
using UnityEngine;
using System.Xml;
using System.Collections;

public class HighscoresScenes : MonoBehaviour
{
	public exSpriteFont rankValue;
	public exSpriteFont totalRankValue;
	public HighScoreLine[] highScoreLines;
	public exSprite rankImage;
	public exSpriteFont leagueName;

	/// <summary>
	/// Read once when the component is created; listenKeyboard later overwrites it with the typed
	/// name.
	/// </summary>
	private string playerName = PlayerInfo.Instance.getPlayerName();
	private TouchScreenKeyboard keyboard;
	private bool mustListenKeyboard;
	private bool mustCreateUser;
	
	/// <summary>
	/// firstLine and lastLine bound the shown window as a half-open range of board positions.
	/// </summary>
	private int firstLine;
	private int lastLine = 10;
	private int numberOflines = 10;
	private int numberOfScores;
	
	private PopupConfirmation currentPopup;
	public PopupConfirmation namePopup;
	
	private Background background;
	private XmlDocument xmlDocScores;
	
	// Use this for initialization
	void Start (){
		rankImage.renderer.enabled = false;
		if(playerName == "default"){
			NamePlayer();
			mustCreateUser = true;
		}else{
			StartCoroutine(displayHighScores());
		}
		
		background = FindObjectOfType(typeof(Background)) as Background;
		background.setToLightBlack();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(mustListenKeyboard){
			listenKeyboard();
		}
		if(Input.GetButtonDown("Fire1")){
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	
	        if (Physics.Raycast(ray, out hit, 100)){
				if(hit.transform.tag == "button"){
					Button pButton = hit.transform.GetComponent<Button>();
					if(pButton.clickAction()){
						string buttonName = hit.transform.name;
			        	buttonAction(buttonName);
					}
				}
			}
		}
	}
	
	private void findMe(){
		// Until getRank has filled rankValue with a number (or when it failed), me stays 0 and the
		// top ten are shown.
		int me;
		int.TryParse(rankValue.text, out me);
		print("rank : "+me);
		// Centres ten rows on the rank, e.g. rank 37 shows positions 32 to 41.
		firstLine = me - numberOflines/2;
		lastLine = firstLine + numberOflines;
		if(firstLine < 0){
			firstLine = 0;
			lastLine = numberOflines;
		}
		displayScores(firstLine,lastLine);
	}
	
	void buttonAction(string pButtonName){
		// None of the paging buttons act while a popup is open.
		if(pButtonName == "btMe" && currentPopup == null){
			findMe();
		}
		else if(pButtonName == "btNext" && currentPopup == null){
			firstLine += numberOflines;
			lastLine += numberOflines;
			// At the end the window is pinned to the last ten scores, or starts at 0 with fewer than
			// ten scores.
			if(lastLine > numberOfScores){
				lastLine = numberOfScores;
				firstLine = Mathf.Max(0, lastLine - numberOflines);
				
			}
			displayScores(firstLine,lastLine);		
		}else if(pButtonName == "btPrev" && currentPopup == null){
			firstLine -= numberOflines;
			lastLine -= numberOflines;
			if(firstLine < 0){
				firstLine = 0;
				lastLine = numberOflines;
			}
			displayScores(firstLine,lastLine);
		}
		else if(pButtonName == "btTop10" && currentPopup == null){
			firstLine = 0;
			lastLine = numberOflines;
			displayScores(firstLine,lastLine);
		}
		
	}
	 
	void listenKeyboard(){
		// While the player types, the text is mirrored into the popup each frame. Once typing is
		// done, the name is kept, polling stops, the account request is sent if needed and the
		// popup is dismissed.
		if(keyboard.done){
			playerName = keyboard.text;
			mustListenKeyboard = false;
			if(mustCreateUser){
				StartCoroutine(createUser());
			}
			currentPopup.desappear();
		}else {
			playerName = keyboard.text;
			currentPopup.description.text = playerName;
		}
	}
	
	private void NamePlayer(){
		displayPopup(LanguageManager.Instance.getString("enter_name"),"name");
		keyboard = TouchScreenKeyboard.Open(playerName, TouchScreenKeyboardType.Default, false, false,false,false,"Enter Name");
		mustListenKeyboard = true;
	}
	
	IEnumerator displayHighScores(){
		// The score is uploaded only when PlayerInfo reports it must be and the player has a real
		// name.
		if(PlayerInfo.Instance.mustUploadScore(PlayerInfo.Instance.getTotalScore()) && playerName != "default"){	
			StartCoroutine(createScore());
		}
		// The method has no yield, so these requests start as soon as it is called. The
		// getTopScores enumerator it returns is what StartCoroutine actually runs.
		StartCoroutine(countBestScore());
		StartCoroutine(getRank());
		// The three other requests run on their own; findMe at the end of getTopScores shows the
		// top ten if getRank has not filled rankValue yet.
		return getTopScores();
	}
	
	IEnumerator createUser(){
	  string urlCreatePlayer = "https://www.scoreoid.com/api/createPlayer";
      WWWForm form = new WWWForm();
      form.AddField( "api_key", "YOUR_API_KEY");
      form.AddField( "game_id", "YOUR_GAME_ID");
      form.AddField( "response", "xml");
      form.AddField( "username", playerName);
      form.AddField( "score", PlayerInfo.Instance.getTotalScore());

      WWW www = new WWW(urlCreatePlayer, form);
      // Wait until the download is done
      yield return www;
	
      if (www.error == null)
      {
		  Debug.Log( "request completed!: " +  www.text );
		  // If the server answers with an error node, the player is asked again and mustCreateUser
		  // stays set, so the next name is also registered.
		  if(!userAlreadyUsed(www.text)){
			// The name is saved locally only after the server accepted it.
			PlayerInfo.Instance.setPlayerName(playerName);
			StartCoroutine(displayHighScores());
		  }
		  else{
			NamePlayer();
			mustCreateUser = true;
		  }
      }
      else
      {
		displayPopup("Error",www.error);
        Debug.Log("WWW Error: "+ www.error);
      }
    }
	
	IEnumerator getRank(){
	  string urlPlayerRank = "https://www.scoreoid.com/api/getPlayerRank";
      WWWForm form = new WWWForm();
      form.AddField( "api_key", "YOUR_API_KEY");
      form.AddField( "game_id", "YOUR_GAME_ID");
      form.AddField( "response", "xml");
      // Asks by the name stored in PlayerInfo, not by the playerName field.
      form.AddField( "username", PlayerInfo.Instance.getPlayerName());

      WWW www = new WWW(urlPlayerRank, form);
      // Wait until the download is done
      yield return www;
	
      if (www.error == null)
      {
		  Debug.Log( "request completed!: " +  www.text );
		  displayRank(www.text);
      }
      else
      {
        Debug.Log("WWW Error: "+ www.error);
      }
    }
	
	public void displayRank(string pXmlFile){
		XmlDocument xmlDoc = new XmlDocument();
		// A null XmlResolver keeps LoadXml from fetching external DTDs or entities referenced by
		// the response.
		xmlDoc.XmlResolver = null;
      	xmlDoc.LoadXml(pXmlFile);
		XmlNode rankNode = xmlDoc.SelectSingleNode("//rank");
		// A refused request (e.g. an unknown player) answers an error node instead: no rank is shown.
		if(rankNode == null){
			return;
		}
		rankValue.text = rankNode.InnerText;
		
		int rank = int.Parse(rankNode.InnerText);
		// The league from Constants.getLeague picks both the badge sprite, named "rank_" plus the
		// league number, and the league name, whose array is looked up at league minus one.
		rankImage.SetSprite(rankImage.atlas,(rankImage.atlas.GetIndexByName("rank_"+Constants.getLeague(rank))),false);
		rankImage.renderer.enabled = true;
		leagueName.text = LanguageManager.Instance.getStringArray("leagues",Constants.getLeague(rank)-1);
	}
	
	IEnumerator createScore(){
		string urlCreateScore = "https://www.scoreoid.com/api/createScore";
      WWWForm form = new WWWForm();
	  int score = PlayerInfo.Instance.getTotalScore();
      form.AddField( "api_key", "YOUR_API_KEY");
      form.AddField( "game_id", "YOUR_GAME_ID");
      form.AddField( "response", "xml");
      form.AddField( "username", PlayerInfo.Instance.getPlayerName());
      form.AddField( "score", score);

      WWW www = new WWW(urlCreateScore, form);
      // Wait until the download is done
      yield return www;
	
      if (www.error == null)
      {
		  // Records the score captured before sending, and only once the request has succeeded.
		  PlayerInfo.Instance.setLastScoreUploaded(score);
		  Debug.Log( "request completed!: " +  www.text );
      }
      else
      {
        displayPopup("Error",www.error);
        Debug.Log("WWW Error: "+ www.error);
      }
    }
	
	IEnumerator countBestScore(){
		string urlCountBestScores = "https://www.scoreoid.com/api/countBestScores";
      	WWWForm form = new WWWForm();
      	form.AddField( "api_key", "YOUR_API_KEY");
      	form.AddField( "game_id", "YOUR_GAME_ID");
      	form.AddField( "response", "xml");

      	WWW www = new WWW(urlCountBestScores, form);
      	// Wait until the download is done
      	yield return www;
	
      	if (www.error == null)
      	{
		  Debug.Log( "request completed!: " +  www.text);
		  XmlDocument xmlDoc = new XmlDocument();
		  xmlDoc.XmlResolver = null;
      	  xmlDoc.LoadXml(www.text);
		  	XmlNode scoreNode = xmlDoc.SelectSingleNode("//scores");
		  	// The count is read as a float and truncated to int. btNext uses it as the end of the
		  	// board.
		  	numberOfScores=(int)(float.Parse(scoreNode.InnerText));
			totalRankValue.text = numberOfScores.ToString();	
      	}
     	else
      	{
        	Debug.Log("WWW Error: "+ www.error);
      	}
    }
	
	IEnumerator getTopScores(){
		
		string urlGetBestScores = "https://www.scoreoid.com/api/getBestScores";
		
      	WWWForm form = new WWWForm();
      	form.AddField( "api_key", "YOUR_API_KEY");
      	form.AddField( "game_id", "YOUR_GAME_ID");
      	form.AddField( "response", "xml");
      	// Requests every score, best first, in one response; the whole document is kept in
      	// xmlDocScores for later paging.
      	form.AddField( "order_by", "score");
      	form.AddField( "order", "desc");
      	form.AddField( "limit", "10000000");

      	WWW www = new WWW(urlGetBestScores, form);
      	// Wait until the download is done
      	yield return www;
	
      	if (www.error == null)
      	{
		  Debug.Log( "request completed!: " +  www.text);
		  xmlDocScores = new XmlDocument();
		  xmlDocScores.XmlResolver = null;
      	  xmlDocScores.LoadXml(www.text);
		  
		  findMe();
      	}
     	else
      	{
        	Debug.Log("WWW Error: "+ www.error);
      	}
    }
	
	 public bool userAlreadyUsed(string pXmlFile){
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
      		xmlDoc.LoadXml(pXmlFile);
		XmlNode errorNode = xmlDoc.SelectSingleNode("//error");
		// Any error node counts as a refusal, and its text is shown to the player.
		if(errorNode != null){
			Camera.main.GetComponent<CameraAdapter>().createNewInformationMessage(errorNode.InnerText);
			return true;
		}
		return false;
		
	}
	
	public void displayScores(int pFirst,int pLast){
		// Nothing to page through until getTopScores has loaded the board.
		if(xmlDocScores == null){
			return;
		}
		XmlNode root = xmlDocScores.SelectSingleNode("//scores");
	    XmlNodeList scores = root.SelectNodes("player");
		int line = 0;
		int index = 0;
		// Tied scores share a rank. rank starts at pFirst; a lower score adds the number of rows
		// since the last change, and an equal score only grows that number. E.g. scores 500, 500,
		// 400 from pFirst 0 get ranks 1, 1, 3.
		int lineScore = -1;
		int rank = pFirst;
		
		int rankScore = -1;
		int ajoute = 1;
		foreach (XmlNode score in scores){
			if(index >=pFirst && index < pLast){
				if(line < numberOflines){
					highScoreLines[line].nameValue.text = score.Attributes["username"].Value;
					
					XmlNode highScore = score.SelectSingleNode("score");
					lineScore = int.Parse(highScore.Attributes["score"].Value);
					
					highScoreLines[line].scoreValue.text = highScore.Attributes["score"].Value;
					if(rankScore > lineScore || rankScore == -1){
						rank+=ajoute;
						rankScore = lineScore;
						ajoute = 1;
					}else{
						ajoute++;
					}
					highScoreLines[line].rankValue.text = rank.ToString();
					// The same line objects are reused across pages, so each row is set explicitly
					// to bold for the player's own name and to normal otherwise.
					if(score.Attributes["username"].Value == playerName){
						highScoreLines[line].makeMeBold();
					}else{
						highScoreLines[line].makeMeNormal();
					}
					line++;
				}else{
					break;
				}
			}
			else if (index > pLast)
			{
				break;
			}
			index++;
		}
		
		// Blanks rows left unfilled, e.g. rows 4 to 9 when the window holds only four scores.
		for(;line < numberOflines;line++){
			highScoreLines[line].nameValue.text = string.Empty;
			highScoreLines[line].rankValue.text = string.Empty;
			highScoreLines[line].scoreValue.text = string.Empty;
		}
    }
	
	private void displayPopup(string pTitle, string pDescription){
		// Only one popup is kept: an existing one is dismissed before the new one takes its place
		// in currentPopup.
		if(currentPopup != null){
			currentPopup.desappear();
		}
		currentPopup = Instantiate(namePopup,new Vector3(0,0,-25),Quaternion.identity) as PopupConfirmation;
		currentPopup.title.text = pTitle;
		currentPopup.description.text = pDescription;
		currentPopup.hideGold();
		currentPopup.transform.parent = this.gameObject.transform;
	}
}
