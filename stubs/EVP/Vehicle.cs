// Stand-in for the EVP vehicle kit: a car on flat ground driven by throttle, brake and steering.
using UnityEngine;

namespace EVP {

	public class VehicleController : MonoBehaviour {
		// The car's signed speed in m/s, forward positive.
		public static float current_speed;
		public float throttleInput;
		public float brakeInput;
		public float steerInput;
		public float acceleration = 6;
		public float braking = 12;
		public float maxSpeed = 20;
		// Degrees of yaw a second for each m/s, at full lock.
		public float turnRate = 4;
		float speed;

		void Start () {
			current_speed = 0;
		}

		void FixedUpdate () {
			if (GetComponent<Rigidbody> ().constraints == RigidbodyConstraints.FreezeAll) {
				speed = 0;
			} else {
				speed = Math.Clamp (speed + throttleInput * acceleration * Time.deltaTime, -maxSpeed, maxSpeed);
				// Braking brings the speed to 0 and never past it.
				if (brakeInput > 0)
					speed = Math.Max (Math.Abs (speed) - brakeInput * braking * Time.deltaTime, 0) * Math.Sign (speed);
				transform.eulerAngles += new Vector3 (0, steerInput * turnRate * speed * Time.deltaTime, 0);
				transform.position += transform.forward * (speed * Time.deltaTime);
			}
			current_speed = speed;
		}
	}

	public class VehicleStandardInput : MonoBehaviour {
		public static float steerInput;

		void Start () {
			steerInput = 0;
		}

		void FixedUpdate () {
			if (PlayerPrefs.GetString ("mode") == "tilt")
				steerInput = Input.acceleration.x;
			VehicleController car = GetComponent<VehicleController> ();
			car.steerInput = steerInput;
			car.throttleInput = (myPlayController.isRaceBtn ? 1 : 0) - (myPlayController.isReverseBtn ? 1 : 0);
			car.brakeInput = myPlayController.isBrakeBtn ? 1 : 0;
		}
	}
}
