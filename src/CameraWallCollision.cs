using UnityEngine;

/// <summary>
/// Moves and tilts the camera toward Target while a short ray behind Target hits the mask, and
/// backs it out otherwise.
/// </summary>
public class CameraWallCollision : MonoBehaviour {

	public Transform Target;
	public RaycastHit ray;
	public LayerMask mask;

	private Transform _transform; // Переменная для хранения родного transform объекта
	private float cameraStartDistance; // Дистанция между объектом и камерой
	private float currentCameraDistance; // Актуальная дистанция между объектом и камерой 
	private static float speed = 1f; // Скорость
	private static float threshold = 1f; // Порог срабатывания луча

	void Start () {
		_transform = this.transform;

		// Начальная дистанция между камерой и персонажем
		cameraStartDistance = (_transform.position - Target.position).sqrMagnitude;
		currentCameraDistance = cameraStartDistance;

		ray = new RaycastHit ();
	}

	void FixedUpdate () {

		Vector3 backward = Target.TransformDirection(-Vector3.forward);
		// The ray is only threshold long (1 unit), so only walls right behind Target trigger it.
		if (Physics.Raycast(Target.position,backward,out ray,threshold,mask)) {
			if(currentCameraDistance > cameraStartDistance / 3.5f){
				_transform.Translate(0, 0, speed * Time.fixedDeltaTime, Space.Self); // Сдвигаем камеру вперёд
				// Tilts 10 degrees per unit moved, so the matching backward steps undo it in equal
				// amounts.
				_transform.Rotate(speed * Time.fixedDeltaTime * 10f, 0, 0, Space.Self); // Поворачиваем камеру вверх
				currentCameraDistance = (_transform.position - Target.position).sqrMagnitude; // Возвращаем новое растоянние между камерой и персонажем

				// Если камера выходит за пределы - возвращаем на место
				if(currentCameraDistance < cameraStartDistance / 3.5f){
					currentCameraDistance = cameraStartDistance / 3.5f;
				}
			}
		}
		else {
			if (currentCameraDistance<cameraStartDistance) {
				_transform.Translate(0, 0, -speed*Time.fixedDeltaTime, Space.Self); // Сдвигаем камеру назад
				_transform.Rotate(-speed*Time.fixedDeltaTime * 10f, 0, 0, Space.Self); // Поворачиваем камеру обратно
				currentCameraDistance = (_transform.position - Target.position).sqrMagnitude; // Возвращаем новую позицию камеры в переменную currentCameraDistance


				if(currentCameraDistance > cameraStartDistance){
					currentCameraDistance = cameraStartDistance;
				}
			}
		}
	}
}
