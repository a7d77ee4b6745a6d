/*
 * Plays the intro: a sound after 0.6 s, then 1.5 s later swaps the intro camera for the gameplay
 * camera and controls, starting music if enabled.
 */
using UnityEngine;
using System.Collections;

public class IntroCat : MonoBehaviour {
	public GameObject camera;
	public GameObject controls;
	public GameObject introCamera;
	public AudioSource musicSource;
	// Use this for initialization
	void Start () {
		StartCoroutine("Intro");
	}
	
	IEnumerator Intro(){
		yield return new WaitForSeconds(0.6f); 
		GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1.5f); 
		camera.SetActive(true);
		controls.SetActive(true);
		introCamera.SetActive(false);
		if (musicSource.enabled){
			musicSource.Play();
		}
		StopCoroutine("Intro");
	}
}
