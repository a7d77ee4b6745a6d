/*
 * Pulls the camera in when a wall is behind the player and smooths its height. Each physics step
 * shortens the CamSmoothFollow distance while a backward ray within that distance hits the mask,
 * and lengthens it back toward the starting distance once the ray is clear. The camera's y becomes
 * the mean of recent player heights plus camera_height.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraAntiWall : MonoBehaviour
{

	private CamSmoothFollow camFollow;
	public Transform playerTransform;
	private float originalDistance;
	public RaycastHit ray;
	public float rayDistance;
	public LayerMask mask;
	
	private Transform cameraTransform;
	private Vector3 temp_camera_position;
	private static float speed = 1f;
	private static float threshold = .05f;
	private static int smoothListsize = 15;
	public float camera_height;
	List<float> heightList;
	
	void Start()
	{
		heightList = new List<float> ();
		cameraTransform = this.transform;
		camFollow=GetComponent<CamSmoothFollow>();
		originalDistance=camFollow.distance;
		ray = new RaycastHit ();
		heightList.Add(playerTransform.position.y);
	}
	
	void FixedUpdate()
	{
		// Caps the window at smoothListsize: dropping the oldest sample before adding keeps the
		// mean over the last 15 heights.
		if (heightList.Count == smoothListsize) {
			heightList.RemoveAt(0);
		}
		heightList.Add (playerTransform.position.y);
		Vector3 backward=playerTransform.TransformDirection(-Vector3.forward);
		RaycastHit hit;
		if (Physics.Raycast(playerTransform.position,backward,out hit,camFollow.distance,mask))
		{
			camFollow.distance-=speed*Time.fixedDeltaTime;
			// ray and rayDistance keep the last hit for the grow-back check below; a miss clears hit.
			ray=hit;
			rayDistance=ray.distance;
		} else if (camFollow.distance<originalDistance)
		{
			// Grows back only once the player is more than threshold further from the last hit
			// point than that hit was, e.g. a hit at 2.0 needs beyond 2.05.
			if (Vector3.Distance(playerTransform.position,ray.point)>rayDistance+threshold)
				camFollow.distance+=speed*Time.fixedDeltaTime;
		}
		float totalHeight = 0f, newYPosition;
		
		for (int i=0; i<heightList.Count; i++){
			totalHeight += heightList [i];
		}
		newYPosition = totalHeight / (heightList.Count);
		temp_camera_position = cameraTransform.position;
		temp_camera_position.y = newYPosition + camera_height;
		cameraTransform.position = temp_camera_position;
	}
}
