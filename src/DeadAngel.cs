using UnityEngine;

public class DeadAngel : MonoBehaviour {
		private float mv_fMovementSpeed = 2f;
		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
				// Rises 2 units per second along its own up axis, independent of the frame rate.
				transform.Translate(0f, 1f * Time.deltaTime * mv_fMovementSpeed,  0f);		
		}
}
