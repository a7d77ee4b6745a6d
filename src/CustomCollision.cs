/*
 * Sends custom messages when a collision comes from a chosen layer and, if required, a chosen tag.
 * The messages go to one main receiver and to any extra receivers, each given this game object.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomCollision : MonoBehaviour {

	public LayerMask collisionMask;
	public bool tagRequired;
	public string tagIfRequired;
	public GameObject eventReceiver;
	public string methodName;
	public List<EventReceiverData> otherObjectsToCall;
	public bool isActive = true;

	//use layermask and check if we should send message
	public void OnCollisionEnter (Collision collision) {
		if (!isActive) {
			return;
		}

	    // Layer.
		int layer = collision.collider.gameObject.layer;
		// Shifting 1 by the layer number gives that layer's bit. For example, layer 8 gives 256,
		// which passes only if bit 8 is set in collisionMask.
		if( (1 << layer & collisionMask.value) != 0 ) {
			if (tagRequired == false || tagIfRequired == collision.collider.tag) {
				processCustomCollision();
			}
	    }

	}

	public void processCustomCollision() {

		if (eventReceiver != null) {
			StaticHelpers.SendCustomMessage(eventReceiver,methodName, gameObject);
		}

		// Null entries in the extra list are skipped.
		if (otherObjectsToCall != null && otherObjectsToCall.Count > 0) {
			for (int i = 0; i < otherObjectsToCall.Count; i++) {
				if (otherObjectsToCall[i] != null) {
					StaticHelpers.SendCustomMessage(otherObjectsToCall[i].receiver,otherObjectsToCall[i].method, gameObject);
				}
			}
		}

	}


}
