using UnityEngine;

public class CameraCullingQuality : MonoBehaviour {
	// Use this for initialization
	void Start () {
    // Uses the legacy camera shortcut property; it is null when this object has no Camera.
    QualityController.Instance.setUpCameraDistances(camera);
	}
}
