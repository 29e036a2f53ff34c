/*
 * Runs the main menu, showing one dialog at a time over the main page. It stores the chosen
 * control mode, the sound state and level progress in PlayerPrefs, and loads the level scenes.
 * Start resets to the main page, highlights the saved control mode and hides the lock overlay of
 * each level the saved progress has reached. Escape closes an open dialog or toggles the quit
 * dialog. The first menu visit of an app run shows only a banner, while later visits also show an
 * interstitial, and level N is loaded as scene index N + 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class menuController : MonoBehaviour {

	public GameObject loadingImage;

	public GameObject settingDg;
	public GameObject helpDg;
	public GameObject quitDg;

	public GameObject soundOn;
	public GameObject soundOff;

	public GameObject steeringBtn;
	public GameObject buttonsBtn;
	public GameObject tiltBtn;

	public GameObject levelSelectionDg;

	public GameObject lockButton2;
	public GameObject lockButton3;
	public GameObject lockButton4;
	public GameObject lockButton5;
	public GameObject lockButton6;
	public GameObject lockButton7;
	public GameObject lockButton8;
	public GameObject lockButton9;
	public GameObject lockButton10;

	/// <summary>
	/// Records which dialog is open; Escape uses these to decide between going back and toggling
	/// the quit dialog.
	/// </summary>
	bool isQuit;
	bool isHelp;
	bool isSetting;
	bool isLevelSelection;

	public Sprite check;

	/// <summary>
	/// Static, so it survives scene loads and is true only for the first Start in the app run.
	/// </summary>
	static bool fAd = true;

	// Use this for initialization
	void Start () {
		isLevelSelection = false;
		gotoMainPage ();
		greenColor ();
		// levelComplete holds the highest completed scene index, and level N lives in scene N + 1.
		// Finishing level 1 therefore stores 2, which unlocks lockButton2 through the > 1 test;
		// level 1 has no lock.
		if(PlayerPrefs.GetInt ("levelComplete",0) > 1){
		
		    lockButton2.SetActive(false);

		}
		if(PlayerPrefs.GetInt ("levelComplete",0) > 2){
			
			lockButton3.SetActive(false);
			
		}
		if(PlayerPrefs.GetInt ("levelComplete",0) > 3){
			
			lockButton4.SetActive(false);
			
		}
		if(PlayerPrefs.GetInt ("levelComplete",0) > 4){
			
			lockButton5.SetActive(false);
			
		}
		if(PlayerPrefs.GetInt ("levelComplete",0) > 5){
			
			lockButton6.SetActive(false);
			
		}if(PlayerPrefs.GetInt ("levelComplete",0) > 6){
			
			lockButton7.SetActive(false);
			
		}if(PlayerPrefs.GetInt ("levelComplete",0) > 7){
			
			lockButton8.SetActive(false);
			
		}if(PlayerPrefs.GetInt ("levelComplete",0) > 8){
			
			lockButton9.SetActive(false);
			
		}if(PlayerPrefs.GetInt ("levelComplete",0) > 9){
			
			lockButton10.SetActive(false);
			
		}
		
		if (fAd) {
				fAd = false;

		} else {
			AdsManager.Instance.ShowInterstitial();
		}
		AdsManager.Instance.ShowBannerAtBottom ();
	}
	
	// Update is called once per frame
	void Update () {
	if (Input.GetKeyDown (KeyCode.Escape)) {
				// From any open dialog Escape returns to the main page; from the main page it
				// flips isQuit, so a second press closes the quit dialog.
				if (isHelp || isSetting || isLevelSelection)
					gotoMainPage();
		else
		{	isQuit = !isQuit;
			if(isQuit)
			quitDg.SetActive(true);
			else
			gotoMainPage();
		}
		}

	}

	public void playButton(){
		// Until a control mode has been picked once, the play button opens settings instead, since
		// choosing any mode saves firstTimePlay as false.
		if (PlayerPrefs.GetString("firstTimePlay","true") == "true") {
		settingButton();
				} else {
						isLevelSelection = true;
						levelSelectionDg.SetActive (true);
				}

	}

	public void settingButton(){
	isSetting = true;
	settingDg.SetActive(true);
	}

	public void shareButton(){
		SocialNetworks.ShareURL ("TAXI GAME", "https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	public void helpButton(){
	isHelp = true;
	helpDg.SetActive(true);
	}

	public void moreButton(){
	Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}

	/// <summary>
	/// Colours the saved mode's button green and the other two white; with no mode saved, all three
	/// keep their current colours.
	/// </summary>
	void greenColor(){
		if (PlayerPrefs.GetString ("mode") == "buttons") {
						buttonsBtn.GetComponent<Image> ().color = Color.green;
						steeringBtn.GetComponent<Image> ().color = Color.white;
			tiltBtn.GetComponent<Image>().color = Color.white;
				}
		if (PlayerPrefs.GetString ("mode") == "tilt") {
			tiltBtn.GetComponent<Image>().color = Color.green;
			steeringBtn.GetComponent<Image> ().color = Color.white;
			buttonsBtn.GetComponent<Image> ().color = Color.white;
		}if (PlayerPrefs.GetString ("mode") == "steering") {
			steeringBtn.GetComponent<Image> ().color = Color.green;
			buttonsBtn.GetComponent<Image> ().color = Color.white;
			tiltBtn.GetComponent<Image>().color = Color.white;
		}
	}

	public void steeringControl(){
	
	PlayerPrefs.SetString ("mode", "steering");
	greenColor ();
		PlayerPrefs.SetString ("firstTimePlay", "false");
	}

	public void buttonsControl(){
	
	PlayerPrefs.SetString("mode","buttons");
	greenColor ();
		PlayerPrefs.SetString ("firstTimePlay", "false");
	}
	public void tiltControl(){
		
		PlayerPrefs.SetString("mode","tilt");
		greenColor ();
		PlayerPrefs.SetString ("firstTimePlay", "false");
	}

	/// <summary>
	/// Tapping the button shown while sound is on mutes the game; volume 0 is saved at once and the
	/// button is swapped for its counterpart.
	/// </summary>
	public void soundOnButton(){
		PlayerPrefs.SetInt ("volume", 0);
		PlayerPrefs.Save ();
		AudioListener.volume = 0;
		soundOn.SetActive(false);
		soundOff.SetActive (true);

	}
	public void soundOffButton(){
		PlayerPrefs.SetInt ("volume", 1);
		PlayerPrefs.Save ();
		AudioListener.volume = 1;
		soundOn.SetActive(true);
		soundOff.SetActive (false);
		
	}

	public void yesButton(){
	Application.Quit();
	}
	public void gotoMainPage(){
	
		loadingImage.SetActive (false);
	
		settingDg.SetActive(false);
		levelSelectionDg.SetActive (false);
		helpDg.SetActive(false);
		quitDg.SetActive(false);
		
		isQuit = false;
		isHelp = false;
		isSetting = false;
		isLevelSelection = false;

		// A missing volume key reads as 1, so sound starts on; a stored value other than 0 or 1
		// leaves both buttons as they are.
		if (PlayerPrefs.GetInt ("volume", 1) == 0) {
			AudioListener.volume = 0;
			soundOn.SetActive(false);
			soundOff.SetActive (true);

				} 
		if (PlayerPrefs.GetInt ("volume", 1) == 1) {
			AudioListener.volume = 1;
			soundOn.SetActive(true);
			soundOff.SetActive (false);
		}
	}
	public void level1_Button(){
		// LoadLevel returns before the scene is replaced, so the loading image activated next
		// stays visible while the new scene loads.
		Application.LoadLevel (2);
		loadingImage.SetActive (true);
	}
	public void level2_Button(){
		Application.LoadLevel (3);
		loadingImage.SetActive (true);
	}
	public void level3_Button(){
		Application.LoadLevel (4);
		loadingImage.SetActive (true);
	}
	public void level4_Button(){
		Application.LoadLevel (5);
		loadingImage.SetActive (true);
	}

	public void level5_Button(){
		Application.LoadLevel (6);
		loadingImage.SetActive (true);
		
	}

	public void level6_Button(){
		Application.LoadLevel (7);
		loadingImage.SetActive (true);
		
	}

	public void level7_Button(){
		Application.LoadLevel (8);
		loadingImage.SetActive (true);
		
	}

	public void level8_Button(){
		Application.LoadLevel (9);
		loadingImage.SetActive (true);
		
	}

	public void level9_Button(){
		Application.LoadLevel (10);
		loadingImage.SetActive (true);
		
	}

	public void level10_Button(){
		Application.LoadLevel (11);
		loadingImage.SetActive (true);
		
	}
	
	
}
