/*
 * Holds the current quality level and applies per-level render settings taken from
 * androidSettings. Instance finds or creates a QualityController object and caches it. Awake then
 * loads the level from prefs, falls back to the engine's active level on a mismatch, and sets the
 * skybox. setUpCameraDistances, called by camera scripts, relies on that level to set the far
 * clip, the per-layer cull distances and the clear mode. The getters return defaults when the
 * level has no params.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class QualityController : MonoBehaviour {

	private static QualityController instance;

	private int qualityLevel;
	public List<LayerMask> qualityCullingMasks;

	public List<QualityLevelParams> iosSettings;
	public List<QualityLevelParams> androidSettings;
	public List<QualityLevelParams> otherSettings;

	public string skyboxName;
	public Color backgroundColor;

	void Awake() {
		Instance.loadQuality();
	}

	/// <summary>
	/// Lazy lookup: reuses a scene object named QualityController, adding the component if it is
	/// missing, or creates that object; the result is cached in instance.
	/// </summary>
	public static QualityController Instance {
		get {
			if (instance == null) {
				GameObject controller = GameObject.Find("QualityController");

				if(controller != null){
					QualityController script = controller.GetComponent<QualityController>();

					if(script != null){
						instance = script;
					} else {
						instance = controller.AddComponent<QualityController>();
					}
				} else {
					controller = new GameObject("QualityController");
					instance = controller.AddComponent<QualityController>();
				}
			}

			return instance;
		}
	}

	public int QualityLevel {
		get { return qualityLevel; }
	}

	private List<QualityLevelParams> ActiveListOfLevelParams {
		get {
			return androidSettings;
		}
	}

	/// <summary>
	/// Count &lt;= qualityLevel guards the index: with 3 entries, levels 0 to 2 read params and
	/// level 3 returns false.
	/// </summary>
	public bool getShadowsEnabled(){
		if(ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel){
			return false;
		}

		return ActiveListOfLevelParams[qualityLevel].shadowsEnabled;
	}

	public float getTimeToLaunchGame(){
		if(ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel){
			return 5;
		}

		return ActiveListOfLevelParams[qualityLevel].sceneLoadTime;
	}

	public void setQualityParams(QualityLevelParams paramz){
		if(paramz.useCubemap){
			Material cubeMap = Resources.Load("Skyboxes/"+skyboxName) as Material;
			RenderSettings.skybox = cubeMap;
		} else {
			RenderSettings.skybox = null;
		}
	}

	/**
		Method for camera script to call
	*/
	public void setUpCameraDistances(Camera cam){
		// Like the getters, this leaves the camera as it is when there are no params for the current level.
		if(ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel){
			return;
		}
		QualityLevelParams paramz = ActiveListOfLevelParams[qualityLevel];

		cam.farClipPlane = paramz.cameraDistance;

		int masksNumber = qualityCullingMasks.Count;
		if(masksNumber < 1){
			return;
		}
		int realLayers = 32;

		float[] layerCullingArray = new float[realLayers];

		// For each mask k, every layer whose bit is set gets cullingDistances[k], so
		// cullingDistances needs an entry per mask. A layer set in several masks keeps the last
		// value, and unset layers stay 0, which Unity treats as using the far clip plane.
		for(int layerIdx = 0; layerIdx<masksNumber; layerIdx++){

			// 32 -- real layers number
			for(int i = 0; i<realLayers; i++){
				// pow(2(i) & mask -- means i layer is enabled
				if(((1 << i) & qualityCullingMasks[layerIdx]) != 0){
					layerCullingArray[i] = paramz.cullingDistances[layerIdx];
				}
			}
		}

		if(paramz.useCubemap){
			cam.clearFlags = CameraClearFlags.Skybox;
		} else {
			cam.clearFlags = CameraClearFlags.SolidColor;
			cam.backgroundColor = backgroundColor;

		}

		cam.layerCullDistances = layerCullingArray;
	}

	public void loadQuality(){
		qualityLevel = PrefsKeysMain.getQuality(0);

//		if our quality level not the same as expected from prefs -- show warning
		if(qualityLevel != QualitySettings.GetQualityLevel()){
			Debug.LogWarning("QualityController : quality settings don't match player prefs");
			qualityLevel = QualitySettings.GetQualityLevel();
		}
		
		// With no params for the current level, the skybox is left as it is.
		if(ActiveListOfLevelParams == null || ActiveListOfLevelParams.Count <= qualityLevel){
			return;
		}

		setQualityParams(ActiveListOfLevelParams[qualityLevel]);
	}
}

/// <summary>
/// Per-level settings serialized for the inspector lists; cameraDistance becomes the far clip plane
/// and cullingDistances pairs by index with qualityCullingMasks.
/// </summary>
[Serializable]
public class QualityLevelParams {
	public float sceneLoadTime;

	public bool shadowsEnabled;

	public bool useCubemap = true;

	public float cameraDistance = 20;

	public float fogStart = 15;

	public float fogEnd = 25;

	public float fogDensity = 0.02f;

	public bool fogEnabled = true;

	/**
		Max distance to render things in Nth layer
	*/
	public List<float> cullingDistances;

}
