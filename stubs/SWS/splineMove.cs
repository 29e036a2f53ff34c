// Stand-in for the SWS waypoint mover: once enabled, moves its object through its waypoints at its speed.
using UnityEngine;

namespace SWS {

	public class splineMove : MonoBehaviour {
		public Vector3[] waypoints;
		public float speed;
		int next;

		void Update () {
			if (next < waypoints.Length) {
				transform.position = Vector3.MoveTowards (transform.position, waypoints[next], speed * Time.deltaTime);
				if (Vector3.Dot (waypoints[next] - transform.position, waypoints[next] - transform.position) == 0)
					next++;
			}
		}
	}
}
