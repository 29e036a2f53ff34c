/*
 * Tracks the outcome of a level for the player car and exposes it through the static
 * isLevelComplete and isGameOver flags. Holding still inside the stop trigger drains a progress
 * bar. When the bar runs out, the airport camera and plane start, and the level completes 5.3
 * seconds later. Entering a restricted trigger or turning upside down fails the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class myCar : MonoBehaviour {
	public static bool isLevelComplete;
	public GameObject airPortCam;
	GameObject gameController;

	public GameObject progressBar;
	float progressValue;
	public Image fg;

	public static bool isGameOver;

	/// <summary>
	/// Guards levelFail so the game-over flag is raised at most once per scene load.
	/// </summary>
	bool isAd;
	// Use this for initialization
	void Start () {
	isAd = true;
	isGameOver = false;
	progressValue = 100;
	progressBar.SetActive (false);
	isLevelComplete = false;
	airPortCam.SetActive(false);
	gameController = GameObject.Find ("controllerDg");
	gameController.SetActive(true);
	}
	
	void Update() {

		// A negative dot product means the car's up axis points below the horizontal, so the car
		// is tilted past 90 degrees.
		if(Vector3.Dot (transform.up, Vector3.up) < 0 &&isAd){
		      
			levelFail();
			isAd = false;


			print ("upside Down");
				}
	}

	void OnTriggerStay(Collider other) {
		if (other.gameObject.name == "stop" && progressValue > 0 && EVP.VehicleController.current_speed <= 0 && EVP.VehicleController.current_speed >= -0.5f) {
						// Drains 20 units per second from 100, so the car must stay stopped about
						// 5 seconds; fillAmount maps 100 to a full bar.
						progressValue -= 20 * Time.deltaTime;		
						fg.fillAmount = progressValue * 0.01f;
			GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
						progressBar.SetActive (true);
			gameController.SetActive(false);
		}

		if (progressValue <= 0) {

			progressBar.SetActive(false);
			airPortCam.SetActive(true);
			Invoke("levelCompl",5.3f);
			GameObject.Find ("airPlane").GetComponent<SWS.splineMove>().enabled = true;
						
				}
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.name == "restricted")
		{

		Invoke ("levelFail",.5f);

		}


		if(other.gameObject.name == "secondTarget")
		{
				Destroy(other.gameObject);
		}
		if (other.gameObject.name == "Female1") {
			GetComponent<AudioSource>().Play();
			other.GetComponent<Collider>().enabled = false;
		}
	}

	void levelFail(){
					if(isAd)
					{isGameOver = true;
			isAd = false;
		}
	}

	void levelCompl(){
		isLevelComplete = true;
		// Saves the scene index only when it is higher, so replaying an earlier level never lowers
		// progress; a missing key reads as 0.
		if (PlayerPrefs.GetInt ("levelComplete") < Application.loadedLevel) {
			PlayerPrefs.SetInt("levelComplete",Application.loadedLevel);
			}
		}


}
