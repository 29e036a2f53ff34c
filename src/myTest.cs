/*
 * Moves this object toward target at speed units per second. At 3.95 seconds after Start it opens
 * the object named door, and at 4 seconds it sets the animator's set flag and turns the object.
 * The yaw chosen depends on the loaded scene index: 270 for scene 1, and 180 or 90 for the listed
 * level scenes.
 */
using UnityEngine;

public class myTest : MonoBehaviour {
	// Use this for initialization

	public int speed;
	public Transform target;
	void Start () {
	Invoke("door",3.95f);
	Invoke ("secondAnim",4.0f);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.MoveTowards (transform.position, target.position, speed * Time.deltaTime);

	}

	void secondAnim(){
		GetComponent<Animator>().SetBool("set",true);
		if(Application.loadedLevel == 1){
	
		transform.localEulerAngles = new Vector3(transform.eulerAngles.x, 270, transform.eulerAngles.z);
		}

		if(Application.loadedLevel == 2 || Application.loadedLevel == 3 || Application.loadedLevel == 5 || Application.loadedLevel== 6 || Application.loadedLevel== 7){
		
			transform.localEulerAngles = new Vector3(transform.eulerAngles.x, 180, transform.eulerAngles.z);
		}
		
		if(Application.loadedLevel == 4 || Application.loadedLevel== 8 || Application.loadedLevel== 9 || Application.loadedLevel== 10){
			
			transform.localEulerAngles = new Vector3(transform.eulerAngles.x, 90, transform.eulerAngles.z);
		}



		}

	void door(){
		GameObject.Find("door").transform.localEulerAngles = new Vector3(GameObject.Find("door").transform.eulerAngles.x, 120, GameObject.Find("door").transform.eulerAngles.z);

		}


}
