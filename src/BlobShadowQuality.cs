/*
 * At startup, either switches the shadow projector off when QualityController reports shadows
 * enabled, or scales its orthographic size and far clip by the parent's Y scale.
 */
using UnityEngine;

public class BlobShadowQuality : MonoBehaviour{
	private Projector shadowProjector;

	void Start() {
		shadowProjector = gameObject.GetComponent<Projector>();		
		adjustSizeAndVisibility( base.transform.parent.localScale.y);
	}

	public void adjustSizeAndVisibility(float scale){
		if(QualityController.Instance.getShadowsEnabled()){
			shadowProjector.enabled = false;
		}else{
			shadowProjector.orthographicSize *= scale;
			shadowProjector.farClipPlane *= scale;
		}
	}
}
