/*
 * Plays a pickup scene when the player vehicle stops inside this trigger. It starts the passenger
 * animation, switches to a secondary camera, and hides the player and the particle object. After 5
 * seconds reActive brings the player back, removes the passenger and taxi and disables this
 * trigger; dest then destroys this object 3 seconds later.
 */
using UnityEngine;

public class animController : MonoBehaviour {

	public GameObject secondaryCamera;
	public GameObject generalTaxi;
	public GameObject passenger;
	GameObject player;
	GameObject fixedFemale;
	public GameObject animated_female;
	// Use this for initialization
	void Start () {
	secondaryCamera.SetActive(false);
	
	player = GameObject.Find("Player");

	fixedFemale = GameObject.Find ("fixedFemale");
	fixedFemale.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerStay(Collider other){
	// Counts as stopped only with current_speed in [-0.5, 0], so slow forward motion does not
	// start the scene.
	if(other.gameObject.name == "Player" && EVP.VehicleController.current_speed <= 0 && EVP.VehicleController.current_speed >= -0.5f)
	{
		animated_female.GetComponent<Animator>().enabled = true;
		animated_female.GetComponent<myTest>().enabled = true;
		secondaryCamera.SetActive(true);
		player.SetActive(false);
		generalTaxi.SetActive(true);
		Destroy(GameObject.Find("Particle"));
		Invoke("reActive",5.0f);
	}
	}

	void OnTriggerExit(Collider other){
	

	       secondaryCamera.SetActive(false);
	}

	void reActive(){
	player.SetActive(true);
	

	fixedFemale.SetActive(true);
	secondaryCamera.SetActive(false);
	Destroy(passenger);
	Destroy(generalTaxi);
	GetComponent<Collider>().enabled = false;
	Invoke("dest", 3.0f);

	}

	void dest(){
	Destroy(this.gameObject);
	}
}
