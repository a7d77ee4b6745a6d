using UnityEngine;

public class Bullet : MonoBehaviour
{
		
		float startTime;
		
		// Use this for initialization
		void Start ()
		{
				// Real time, so the lifetime keeps running while Time.timeScale is zero.
				startTime = Time.realtimeSinceStartup;
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		
				// Moves 0.8 units per second along local z for two seconds, then destroys itself.
				if ((Time.realtimeSinceStartup - startTime) < 2.0f) {
						transform.Translate (new Vector3 (0, 0, 1) * 0.8f * Time.deltaTime);
				} else {
						Destroy (gameObject);
				}
		
		
		}
}
