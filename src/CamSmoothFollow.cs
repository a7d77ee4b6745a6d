using UnityEngine;

/// <summary>
/// Keeps the camera distance behind the target, easing its yaw and height; distance is re-read every frame.
/// </summary>
public class CamSmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 3.0f;
	public float height = 1.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;

	void LateUpdate()
	{
		if (!target)
			return;

		float currentRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
		float currentHeight = Mathf.Lerp(transform.position.y, target.position.y + height, heightDamping * Time.deltaTime);

		Vector3 position = target.position - Quaternion.Euler(0, currentRotationAngle, 0) * Vector3.forward * distance;
		position.y = currentHeight;
		transform.position = position;
		transform.LookAt(target);
	}
}
