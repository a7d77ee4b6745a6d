using UnityEngine;

/// <summary>
/// A scoring physics object: once knocked away from where it stood it scores its points, until Reset.
/// </summary>
public class Points : MonoBehaviour {

	public int points = 10;
	public string label = "MESS";
	public float messDistance = 0.2f; // how far it must be moved to count as knocked about
	public AnimationSoundSerialized soundOnCollision = new AnimationSoundSerialized();

	protected Transform _transform;
	private Vector3 startPosition;
	private Quaternion startRotation;

	/// <summary>True while the object still waits to be knocked about and can score.</summary>
	public bool CheckingMess { get; set; }

	protected virtual void Awake() {
		_transform = transform;
		startPosition = _transform.position;
		startRotation = _transform.rotation;
		CheckingMess = true;
	}

	protected virtual void OnCollisionEnter(Collision col) {
		if (CheckingMess && Vector3.Distance(_transform.position, startPosition) > messDistance) {
			TryAddPoints();
		}
	}

	protected virtual int TryAddPoints() {
		CheckingMess = false;
		PointController.GetInstance().playSound(soundOnCollision, _transform.position);
		PointController.GetInstance().addPoints(label, points, Color.yellow);
		return points;
	}

	public virtual void Reset() {
		_transform.position = startPosition;
		_transform.rotation = startRotation;
		rigidbody.velocity = Vector3.zero;
	}
}
