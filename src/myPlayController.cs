/*
 * Runs the in-level HUD. It shows the control set matching the saved mode and counts the level
 * timer down once a second. It pauses with timeScale 0 for the pause, game-over and level-complete
 * dialogs, opening the last two by polling myCar's static flags. The on-screen button callbacks
 * set public static flags. Left and right are turned by FixedUpdate into a steerInput that ramps
 * up while held and resets on release.
 */
using UnityEngine;
using UnityEngine.UI;

public class myPlayController : MonoBehaviour {

	public GameObject steeringControls;
	public GameObject buttonControls;

	public static bool isRaceBtn;
	public static bool isBrakeBtn;
	public static bool isReverseBtn;
	public static bool isLeftBtn;
	public static bool isRightBtn;

	public GameObject pauseDg;
	public GameObject controllerDg;
	public GameObject levelCompleteDg;

	bool isPause;
	public int levelTime;
	public Text timerText;

	/// <summary>
	/// Cleared whenever a dialog opens and set back only by resumeButton, which keeps Update from
	/// reopening dialogs and their ads every frame.
	/// </summary>
	bool firstTimeAd;

	public GameObject gameOverDg;
	// Use this for initialization
	void Start () {
		gameOverDg.SetActive (false);
		firstTimeAd = true;
		// Invoke timing follows scaled time, so the countdown stops while timeScale is 0.
		InvokeRepeating ("dec",1.0f,1.0f);
		Time.timeScale = 1;
	levelCompleteDg.SetActive (false);
	isPause = false;
	controllerDg.SetActive (true);
		Time.timeScale = 1;
	if (PlayerPrefs.GetString ("mode") == "steering") {
						steeringControls.SetActive (true);
						buttonControls.SetActive (false);
				}
		if (PlayerPrefs.GetString ("mode") == "buttons") {
						steeringControls.SetActive (false);
						buttonControls.SetActive (true);
				}if (PlayerPrefs.GetString ("mode") == "tilt") {
			steeringControls.SetActive (false);
			buttonControls.SetActive (false);
		}
		isRaceBtn = false;
		isBrakeBtn = false;
		isReverseBtn = false;
		isLeftBtn = false;
		isRightBtn = false;
		
		AdsManager.Instance.HideBanner ();

	}
	
	// Update is called once per frame
	void Update () {
		if (myCar.isGameOver && firstTimeAd) {
				gameOverDg.SetActive(true);
				firstTimeAd = false;
			Time.timeScale = 0;
			AdsManager.Instance.ShowHeyzappadd();

		}
		timerText.text = "" +levelTime;
		if (Input.GetKeyDown (KeyCode.Escape)) {
			isPause = !isPause;
						// When pause cannot open, because the game is unpausing, Escape resumes instead;
						// over the game-over or level-complete dialog it does nothing.
						if (isPause && firstTimeAd) {
							controllerDg.SetActive(false);
							pauseDg.SetActive(true);
							firstTimeAd = false;
							Time.timeScale = 0;
							AdsManager.Instance.ShowStartApp();
			
							
				} else if (!myCar.isGameOver && !myCar.isLevelComplete) {
						resumeButton ();
				}	
						
			}

		if (myCar.isLevelComplete && firstTimeAd) {
						Time.timeScale = 0;
						firstTimeAd = false;
						levelCompleteDg.SetActive (true);
						AdsManager.Instance.ShowHeyzappadd ();
				}

	}

	void FixedUpdate() {
		if (isLeftBtn) {
			// Ramps toward -1 by deltaTime per fixed step, which takes one second at a 0.02 s
			// step. A rightward value such as 0.3 first clamps to 0, so switching direction starts
			// from the centre.
			EVP.VehicleStandardInput.steerInput = -Mathf.Clamp01(-EVP.VehicleStandardInput.steerInput + Time.deltaTime);
		}
		if (isRightBtn) {
			EVP.VehicleStandardInput.steerInput = Mathf.Clamp01(EVP.VehicleStandardInput.steerInput + Time.deltaTime);
		}
		}
	
	public void raceBtnUp(){
		isRaceBtn = false;
	}

	public void raceBtnDown(){
		isRaceBtn = true;
	}

	public void reverseBtnUp(){
		isReverseBtn = false;
	}
	
	public void reverseBtnDown(){
		isReverseBtn = true;
	}

	public void brakeBtnUp(){
		isBrakeBtn = false;
	}
	
	public void brakeBtnDown(){
		isBrakeBtn = true;
	}

	public void leftSteerBtnUp(){
		isLeftBtn = false;
		EVP.VehicleStandardInput.steerInput = 0.0f;
	}
	
	public void leftSteerBtnDown(){
	    isLeftBtn = true;
	}

	public void rightSteerBtnUp(){
		isRightBtn = false;
		EVP.VehicleStandardInput.steerInput = 0.0f;
	}
	
	public void rightSteerDown(){
		isRightBtn = true;
	}

	public void pauseButton(){
		Time.timeScale = 0;

		isPause = true;
		controllerDg.SetActive (false);
		pauseDg.SetActive(true);

	AdsManager.Instance.ShowStartApp();
		
	}

	public void homeButton(){
	Application.LoadLevel (1);
	}

	public void restartButton(){
	Application.LoadLevel (Application.loadedLevel);
	}

	public void resumeButton(){
		Time.timeScale = 1;

		firstTimeAd = true;
		controllerDg.SetActive (true);
		pauseDg.SetActive(false);
		
		isPause = false;
	}

	public void nextButtonMethod(){
	Application.LoadLevel (Application.loadedLevel + 1);
	}

	void dec(){

		// Reaching zero ends the level through the same flag as a fail, which Update turns into
		// the game-over dialog.
		levelTime--;
		if (levelTime <= 0) {
			myCar.isGameOver = true;
				}
		}

}
