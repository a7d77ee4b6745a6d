/*
 * Holds attack settings and caches its own transform in Awake.
 */
using UnityEngine;

public class AttackStats : MonoBehaviour {

	public enum AttackType {Hand, Bullet, LimitedRay};
	public AttackPlayerStatsSerial stats;	
	public Transform transform_;

	void Awake(){
		transform_ = this.transform;
	}

}
